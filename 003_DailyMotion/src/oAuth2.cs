/*
 * Runs a browser-based sign-in on the Dailymotion authorization page and, when it succeeds, trades
 * the returned code for an access token. Load points the embedded browser at the entry URL.
 * Navigating shows the loading panel, notices a cancel click and keeps the typed user name.
 * Navigated looks at each landing URL for a code or an error, posts the code to the token
 * endpoint, then tests the token by creating a live video. DocumentCompleted rewrites each loaded
 * page, and mErrorCode and mUsername carry state from one handler and page load to the next until
 * CloseAsync ends the dialog.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;

namespace DailyMotion
{
    public partial class oAuth2 : Form
    {
        /// <summary>
        /// Holds a parsed token only after both the code exchange and the identity check pass; a
        /// cancel, a failed check or a reply without a code sets it back to null.
        /// </summary>
        private AccessTokenJson auJson;
        public AccessTokenJson AccessTokenJson { get { return auJson; } }

        /// <summary>
        /// Failure text for the caller. Navigated clears it on each pass that gets past its early
        /// return, and DocumentCompleted clears it once the text is shown in the page.
        /// </summary>
        public string ErrorCode { get { return mErrorCode; } }

        /// <summary>
        /// Authorization page that the browser loads first and loads again after a failed check.
        /// </summary>
        private string _entryUrl = "";
        private string mClientId = "";
        private string mClientSecret = "";
        /// <summary>
        /// Starts as the caller's name, is read from the page's dm_username field before each
        /// navigation and is written back into that field on each loaded page.
        /// </summary>
        private string mUsername = "";
        private string mErrorCode = "";

        public oAuth2(string uri, string clientId, string clientSecret, string username)
        {
            _entryUrl = uri;
            mClientId = clientId;
            mClientSecret = clientSecret;
            mUsername = username;
            InitializeComponent();
            CenterToParent();
        }

        private void oAuth2_Load(object sender, EventArgs e)
        {
            // Setting Url starts the first navigation, so the chain of browser handlers begins
            // only after the form has loaded.
            webBrowser2.Url = new Uri(_entryUrl);
        }

        private void webBrowser2_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Navigating away from the cancel control ends the dialog with no token. The first
            // navigation comes before any document exists.
            HtmlDocument document = webBrowser2.Document;
            if (document != null && document.ActiveElement != null && document.ActiveElement.OuterHtml.Contains("cancel"))
            {
                auJson = null;
                // CloseAsync only unhooks the handlers and queues the close, so the rest of this
                // handler still runs for this navigation.
                CloseAsync();
            }

            // The panel hides the browser behind a loading image while the next page loads;
            // Navigated hides the panel again only on the authorize page.
            panel1.Visible = true;

            // The name is read before the page is left so that DocumentCompleted can put it back
            // into the next page; with no document yet, the collection is null and mUsername keeps
            // its value.
            HtmlElementCollection usernameInputs = document == null ? null : document.GetElementsByTagName("input").GetElementsByName("dm_username");
            if (usernameInputs != null && usernameInputs.Count > 0)
            {
                mUsername = usernameInputs[0].GetAttribute("value");
            }
        }

        private void webBrowser2_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            Uri url = e.Url;

            // The authorize page is where the user types, so only there does the browser show. On
            // other pages, a query that contains the text "error" anywhere ends the dialog with a
            // connection message.
            if (url.AbsolutePath.Contains("/oauth/authorize"))
            {
                panel1.Visible = false;
            }
            else if (url.Query.Contains("error"))
            {
                mErrorCode = "There was an error connecting to DailyMotion.";
                CloseAsync();
            }

            // For a query such as "?code=abc&state=x", queryValues["code"] is "abc"; with no code
            // it is null.
            NameValueCollection queryValues = HttpUtility.ParseQueryString(url.Query);
            // A pending error is kept for the reloaded page to show, unless a code has come since.
            if (!string.IsNullOrEmpty(mErrorCode) && queryValues["code"] == null)
                return;

            bool canClose = false;
            string response = "";
            string parameters = "";
            // An error left from an earlier pass is cleared before this pass.
            mErrorCode = "";

            // Only a code in the query starts the exchange. Any other page falls through with
            // canClose false and reaches the else branch, which nulls the token.
            if (queryValues["code"] != null)
                canClose = true;

            if (canClose)
            {
                canClose = false;
                parameters = "scope=manage_videos userinfo&grant_type=authorization_code&client_id=" + mClientId + "&client_secret=" + mClientSecret + "&redirect_uri=http://www.broadcaster.example&code=" + queryValues["code"];
                response = Utils.GenerateHttpWebRequestResponse("https://api.dailymotion.com/oauth/token", parameters, "POST");
                if (!string.IsNullOrEmpty(response))
                {
                    // A non-empty reply without "access_token" leaves canClose false and sets no
                    // message, so the dialog stays open on the current page.
                    if (response.Contains("access_token"))
                    {
                        canClose = true;
                        auJson = Utils.FromJson<AccessTokenJson>(response);
                    }
                }
                else
                {
                    mErrorCode = "There was an error connecting to DailyMotion.";
                }
            }

            if (canClose)
            {
                canClose = false;
                // The new token is tested by creating a live video titled CheckIdentity; a
                // returned id counts as proof that the account may stream.
                parameters = "title=CheckIdentity&channel=people&mode=live&tags=CheckIdentity&access_token=" + auJson.access_token;
                response = Utils.GenerateHttpWebRequestResponse("https://api.dailymotion.com/videos?" + parameters, "", "POST");
                if (!string.IsNullOrEmpty(response))
                {
                    CheckIdentity identity = Utils.FromJson<CheckIdentity>(response);
                    if (!string.IsNullOrEmpty(identity.id))
                        canClose = true;

                    // On a 403 or access_forbidden reply, the server's message is kept and the
                    // entry page is loaded again. That next Navigated pass returns early, so
                    // DocumentCompleted can show the message.
                    if (identity.error != null && (identity.error.code == "403" || identity.error.type == "access_forbidden"))
                    {
                        mErrorCode = identity.error.message;
                        canClose = false;
                        webBrowser2.Url = new Uri(_entryUrl);
                    }
                }
                else
                {
                    // An empty reply from the test is treated as missing live-stream permission.
                    mErrorCode = "You are not allowed to create live streams.";
                }
            }

            if (canClose)
            {
                CloseAsync();
            }
            else
            {
                // Only these two fixed messages load the entry page here; a server message already
                // caused a reload at the 403 branch.
                if (mErrorCode.Contains("You are not allowed to create live streams."))
                {
                    webBrowser2.Url = new Uri(_entryUrl);
                }
                else if (mErrorCode.Contains("There was an error connecting to DailyMotion."))
                {
                    webBrowser2.Url = new Uri(_entryUrl);
                }

                auJson = null;
            }
        }

        /// <summary>
        /// Removes all three browser handlers first so that no later browser event runs the sign-in
        /// logic again. It then queues Dispose and Close on the form's message loop so they run
        /// after the current handler has returned.
        /// </summary>
        private void CloseAsync()
        {
            webBrowser2.DocumentCompleted -= webBrowser2_DocumentCompleted;
            webBrowser2.Navigated -= webBrowser2_Navigated;
            webBrowser2.Navigating -= webBrowser2_Navigating;

            this.BeginInvoke(new Action(() =>
            {
                webBrowser2.Dispose();
                Close();
            }));
        }

        private void webBrowser2_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HtmlDocument document = webBrowser2.Document;
            if (document == null)
                return;

            HtmlElement body = document.Body;
            if (body == null)
                return;

            // The browser gets focus before the empty-body check, so even a blank page takes
            // keyboard input.
            webBrowser2.Focus();

            if (string.IsNullOrEmpty(body.InnerHtml))
                return;

            // Each href gets target='_blank' so links open in a new window instead of replacing
            // the sign-in page. The marker check stops the text from being added twice when the
            // same body is processed again.
            if (!body.InnerHtml.Contains("target='_blank'"))
                body.InnerHtml = body.InnerHtml.Replace("href", "target='_blank' href");

            if (!string.IsNullOrEmpty(mErrorCode))
            {
                // A pending message goes between the form table and the button container, and only
                // an exact text match with CRLF is rewritten. The message is cleared only once it
                // has been inserted, so it stays pending for a later page otherwise.
                if (body.InnerHtml.Contains("</TABLE>\r\n<DIV class=button_cont>"))
                {
                    body.InnerHtml = body.InnerHtml.Replace("</TABLE>\r\n<DIV class=button_cont>", "</table><div class=\"error_message\">" + mErrorCode + "</div><div class=\"button_cont\">");
                    mErrorCode = "";
                }
            }

            HtmlElementCollection inputs = document.GetElementsByTagName("input");
            HtmlElementCollection elements = inputs.GetElementsByName("dm_username");
            if (elements.Count > 0)
            {
                // Puts the remembered name back and focuses the field; the next block moves focus
                // to the password field when a name is known.
                elements[0].SetAttribute("value", mUsername);
                elements[0].Focus();
            }

            // With a remembered name, focus goes to the password field.
            if (!string.IsNullOrEmpty(mUsername))
            {
                elements = inputs.GetElementsByName("dm_password");
                if (elements.Count > 0)
                    elements[0].Focus();
            }

            foreach (HtmlElement div in body.GetElementsByTagName("div"))
            {
                // Sign-up blocks are hidden by an inline display:none on each div whose class ends
                // in "signup_cont"; the div's markup is left as it is.
                if (Regex.IsMatch(div.GetAttribute("className") ?? "", ".+? signup_cont$"))
                    div.Style = "display: none";
            }
        }
    }
}
