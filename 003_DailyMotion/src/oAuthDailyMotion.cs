/*
 * Links a streaming channel to Dailymotion. It keeps the OAuth token, reads it from and saves it
 * to per-user profile storage through the parent form's host, and turns it into an RTMP publish
 * URL and stream name. GetRtmp(StartStreamArgs) loads a stored token when none is held, tests the
 * token by asking for the user name and refreshes it when that fails. It then creates a live video
 * when the channel has no endpoint or its title or category changed, reads that video's publish
 * URL and splits it into server and stream name. GetChannels fills the category choice, and the
 * small classes at the end are the shapes that replies are parsed into.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Diagnostics;
using System.Xml.Xsl;
using System.Xml.XPath;
using BriviRa.Quamelix.AddinFramework;
using BriviRa.StreamingSdk;
using AddinFramework = BriviRa.Quamelix.AddinFramework;

namespace DailyMotion
{
    class oAuthDailyMotion : StreamAuth
    {
        /// <summary>
        /// Gives access to Host storage, the ServiceProfiles list and localized texts; Dispose and
        /// the finalizer both set it to null.
        /// </summary>
        private ChannelPropsForm1 mParent;

        /// <summary>
        /// The storage key is this Guid's text directly followed by the user name, so each user has
        /// a separate profile list.
        /// </summary>
        private Guid _serviceId = new Guid("f339db49-5268-4333-8a7e-060b3b13928a");

        /// <summary>
        /// Starts empty, so access_token is null until LoadToken or a refresh fills it;
        /// GetNewOAuth2Token replaces the whole object.
        /// </summary>
        private AccessTokenJson mAuJson = new AccessTokenJson();
        public AccessTokenJson AccessTokenJson { get { return mAuJson; } set { mAuJson = value; } }

        private bool mIsAuthorized = false;
        public bool IsAuthorized { get { return mIsAuthorized; } set { mIsAuthorized = value; } }

        private string mTitle = "";
        public string Title { get { return mTitle; } set { mTitle = value; } }

        private string mChannelCategory = "";
        public string ChannelCategory { get { return mChannelCategory; } set { mChannelCategory = value; } }

        private string mVideoId = "";
        public string VideoId { get { return mVideoId; } set { mVideoId = value; } }

        public oAuthDailyMotion(ChannelPropsForm1 parent)
        {
            mParent = parent;
        }

        ~oAuthDailyMotion()
        {
            mParent = null;
        }

        public void Dispose()
        {
            mParent = null;
        }


        public override bool CheckRtmp()
        {
            Debug.WriteLine("CheckRtmp() called");
            // Reports success without any check.
            return true;
        }



        /// <summary>
        /// Makes one GET for up to 100 channels and parses the reply only when it contains "list".
        /// Each item is read as a dictionary for its name and id. An item is added when either
        /// value is non-empty, so an item with only an id gets an empty-string key, and
        /// Dictionary.Add throws on a repeated name.
        /// </summary>
        public override Dictionary<string, string> GetChannels()
        {
            Debug.WriteLine("GetChannels() called");
            Dictionary<string, string> myCategories = new Dictionary<string, string>();
            bool parsed = false;

            CategoryChannel jsonData = null;
            string response = Utils.GenerateHttpWebRequestResponse("https://api.dailymotion.com/channels?limit=100", "", "GET");
            if (!string.IsNullOrEmpty(response))
            {
                if (response.Contains("list"))
                {
                    parsed = true;
                    jsonData = Utils.FromJson<CategoryChannel>(response);
                }
            }

            if (parsed)
            {

                foreach(Dictionary<string, object> item in jsonData.list)
                {
                    string name = "";
                    string id = "";

                    foreach (KeyValuePair<string, object> kvp in item)
                    {
                        if (kvp.Key == "name")
                            name = kvp.Value.ToString();

                        if (kvp.Key == "id")
                            id = kvp.Value.ToString();
                    }

                    if (!string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(id))
                    {
                        myCategories.Add(name, id);
                    }
                }                
            }
            

            return myCategories;
        }

        /// <summary>
        /// Copies the three token fields and the given name into a new profile; LoadToken reads the
        /// same three keys, and GetRtmp matches profiles on "username".
        /// </summary>
        internal AddinFramework.ServiceProperties CreateNewAccount(string username)
        {
            AddinFramework.ServiceProperties profile = new AddinFramework.ServiceProperties();
            profile.SetStringProperty("access_token", mAuJson.access_token);
            profile.SetStringProperty("refresh_token", mAuJson.refresh_token);
            profile.SetIntegerProperty("expires_in", mAuJson.expires_in);
            profile.SetStringProperty("username", username);
            return profile;
        }

        internal void LoadToken(AddinFramework.ServiceProperties profile)
        {
            // A null profile leaves the held token unchanged.
            if (profile == null) return;
            mAuJson.access_token = profile.GetStringProperty("access_token");
            mAuJson.refresh_token = profile.GetStringProperty("refresh_token");
            mAuJson.expires_in = profile.GetIntegerProperty("expires_in");
        }

        /// <summary>
        /// Uses the refresh_token grant. On success the whole token object is replaced by the
        /// parsed reply, so a field missing from the reply gets its default value; on failure the
        /// old token is kept and false is returned.
        /// </summary>
        internal bool GetNewOAuth2Token()
        {
            bool refreshed = false;
            string parameters = "scope=manage_videos userinfo&grant_type=refresh_token&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET&refresh_token=" + mAuJson.refresh_token;
            string response = Utils.GenerateHttpWebRequestResponse("https://api.dailymotion.com/oauth/token", parameters, "POST");
            if (!string.IsNullOrEmpty(response))
            {
                if (response.Contains("access_token"))
                {
                    refreshed = true;
                    mAuJson = Utils.FromJson<AccessTokenJson>(response);
                }
            }

            return refreshed;
        }

        /// <summary>
        /// Serves as a token test. An empty result means no token, a failed request or a reply
        /// without "username".
        /// </summary>
        internal string GetUserNameByToken()
        {
            if (string.IsNullOrEmpty(mAuJson.access_token))
                return "";

            string url = "https://api.dailymotion.com/user/me?access_token=" + mAuJson.access_token + "&fields=username";
            string response = Utils.GenerateHttpWebRequestResponse(url, "", "GET");
            if (!string.IsNullOrEmpty(response))
            {
                if (response.Contains("username"))
                {
                    UserInfo jsonData = Utils.FromJson<UserInfo>(response);
                    return jsonData.username;
                }
            }

            return "";
        }

        /// <summary>
        /// Reads only what the channel already stores and makes no network call; true needs both
        /// values non-empty.
        /// </summary>
        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            Debug.WriteLine("GetRtmp() called");

            streamName = Channel.StreamName; 
            rtmpUrl = Channel.RtmpUrl;
            return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);

        }

        public override bool GetRtmp(AddinFramework.StartStreamArgs streamArgs)
        {
            base.GetRtmp(streamArgs);

            bool bSuccess = true;
            bool proceed = false;

            // A stored token is looked up only when none is held. Title, Username, category and
            // VideoId are copied from the channel only in this case, so later calls keep the
            // values from the first load.
            if (string.IsNullOrEmpty(this.AccessTokenJson.access_token))
            {                 
                Title = Channel.StreamChannel;
                Username = Channel.Username;
                ChannelCategory = Channel.GetRtmpConfig("channel_category");
                VideoId = Channel.GetRtmpConfig("videoId");
                
                // Loads the first profile stored under this user's key whose username equals the
                // channel's.
                AddinFramework.ServicePropertiesList profiles = AddinFramework.ServicePropertiesList.Deserialize(mParent.Host.LoadShareServiceData(_serviceId + Username));

            
                if (profiles.Count > 0)
                {
                    foreach (var p in profiles)
                    {
                        if (p.GetStringProperty("username").Equals(Channel.Username))
                        {
                            LoadToken(p);
                            IsAuthorized = true;
                            break;
                        }
                    }
                }
            }

            //lets get username by token if it is empty it means that either the token is invalid or expire
            if (bSuccess)
            {
                // A missing title, user or category skips all network steps. The result then
                // depends only on the endpoint the channel already stores, because bSuccess is
                // worked out again at the end.
                if (string.IsNullOrEmpty(Title) || string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(ChannelCategory))
                {
                    bSuccess = false;
                }                
            }
            

            if (bSuccess)
            {                
                // No endpoint or video id yet means a video has to be created.
                if (string.IsNullOrEmpty(Channel.RtmpUrl) || string.IsNullOrEmpty(Channel.StreamName) || string.IsNullOrEmpty(VideoId))
                {                    
                    proceed = true;
                }
            }


            if (bSuccess)
            {
                // A failed name lookup clears the stored endpoint so that a new video is made
                // after the refresh; if the refresh fails, the cleared fields make the final check
                // fail.
                if (string.IsNullOrEmpty(GetUserNameByToken()))
                {
                    streamArgs.RtmpUrl = Channel.RtmpUrl = string.Empty;
                    streamArgs.StreamName = Channel.StreamName = string.Empty;
                    if (GetNewOAuth2Token())
                    {
                        proceed = true;
                        IsAuthorized = true;                        
                        // A refreshed token replaces the user's profile and the whole list is
                        // stored again under the service id joined with the user name.
                        mParent.ServiceProfiles.RemoveAll(p => p.GetStringProperty("username") == Username);
                        mParent.ServiceProfiles.Add(CreateNewAccount(Username));
                        mParent.Host.StoreShareServiceData(_serviceId + Username, mParent.ServiceProfiles.Serialize());
                    }
                }
            }
            
            if (proceed)
            {
                string postWebDataParam;
                string url;
                string response;
                
                proceed = false;

                // A new video is needed when the endpoint is missing or the channel's title or
                // category no longer matches the values held here.
                if (string.IsNullOrEmpty(Channel.RtmpUrl)) proceed = true;
                if (string.IsNullOrEmpty(Channel.StreamName)) proceed = true;
                if (!string.Equals(Channel.StreamChannel, mTitle)) proceed = true;
                if (!string.Equals(Channel.GetRtmpConfig("channel_category"), mChannelCategory)) proceed = true;

                if (proceed)
                {
                    bSuccess = false; //okay lets revert
                    proceed = false;

                    // Creates a live-mode video in the chosen category, with the URL-encoded title
                    // also used as its tags.
                    postWebDataParam = "title=" + HttpUtility.UrlEncode(mTitle) + "&channel=" + mChannelCategory + "&mode=live&tags=" + HttpUtility.UrlEncode(mTitle) + "&access_token=" + mAuJson.access_token;                      
                    url = "https://api.dailymotion.com/videos?" + postWebDataParam;

                    response = Utils.GenerateHttpWebRequestResponse(url, "", "POST");
                    if (!string.IsNullOrEmpty(response))
                    {
                        if (response.Contains("id"))
                        {                                
                            proceed = true;
                            
                            VideoIdJson jsonData = Utils.FromJson<VideoIdJson>(response);
                            mVideoId = jsonData.id;
                        }
                    }
                   
                }

                if (proceed)
                {
                    proceed = false;
                    // Asks for the new video's publish URL and its page URL.
                    postWebDataParam = "fields=live_publish_url,url&access_token=" + mAuJson.access_token;
                    url = "https://api.dailymotion.com/video/" + mVideoId + "?" + postWebDataParam;

                    response = Utils.GenerateHttpWebRequestResponse(url, "", "GET");
                    if (!string.IsNullOrEmpty(response))
                    {
                        if (response.Contains("live_publish_url"))
                        {                            
                            bSuccess = true;

                            RtmpJson jsonData = Utils.FromJson<RtmpJson>(response);

                            //lets check server and stream name from server
                            if (!string.IsNullOrEmpty(jsonData.live_publish_url) && !string.IsNullOrEmpty(mVideoId))
                            {
                                // Splits the publish URL at the video id. With id "v1",
                                // "server/app/v1?key" becomes "server/app/" and "?key", giving
                                // RtmpUrl "server/app" and StreamName "v1?key". The id is used as
                                // a regex pattern here.
                                string[] serverKey = Regex.Split(jsonData.live_publish_url, mVideoId);                                
                                streamArgs.RtmpUrl = Channel.RtmpUrl = serverKey[0].TrimEnd('/');
                                streamArgs.StreamName = Channel.StreamName = mVideoId + serverKey[1];
                                streamArgs.ShareLink = Channel.Link = jsonData.url;
                            }
                        }
                    }
                }

            }


            // The result comes only from the channel's endpoint fields, whatever the earlier steps
            // set.
            bSuccess = !(string.IsNullOrEmpty(Channel.RtmpUrl) || string.IsNullOrEmpty(Channel.StreamName));
            
            if (!bSuccess)
            {
                streamArgs.Exception = new BriviRa.Quamelix.AddinFramework.ShowMessageException(mParent.GetLocalizedText("msgAuthExpiredOrInvalid"));
            }            
            else
            {
                string[] coreAssemblyVersion = AddinFramework.Utils.CoreAssemblyFileVersion.Split('.');
                streamArgs.FlashUserAgent = Application.ProductName + '/' + coreAssemblyVersion[0] + '.' + coreAssemblyVersion[1];
            }


            return bSuccess;
        }
    }

    public class AccessTokenJson
    {
        public string access_token;
        public int expires_in;
        public string refresh_token;
        public string scope;
        public string uid;
    }

    public class VideoIdJson
    {
        public string id;
    }

    public class RtmpJson
    {
        public string live_publish_url;
        public string url;
    }

    public class UserInfo
    {
        public string username;
    }

    public class CategoryChannel
    {
        public int page;
        public int limit;
        public int total;
        public bool has_more;
        /// <summary>
        /// Items are read by GetChannels as Dictionary&lt;string, object&gt; with "name" and "id"
        /// keys.
        /// </summary>
        public ArrayList list;
    }

    /// <summary>
    /// Reply of the identity test in oAuth2: id is set on success and error on refusal.
    /// </summary>
    public class CheckIdentity
    {
        public string id;
        public Error error;
    }

    public class Error
    {
        public string code;
        public string message;
        public string type;
    }

}
