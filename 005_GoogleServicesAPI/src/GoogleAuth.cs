/*
 * Wraps an OAuth 2.0 installed-application flow against Google. GetAuthorizationUri yields the
 * consent page, Authorize exchanges the code the user pastes back, and the resulting tokens are
 * mirrored both in public properties and in one shared authorization state. Every Authenticator
 * built here reads that same state through GetAuthentication, so later refreshes reach any service
 * already holding the Initializer. Reading Authorized is not passive: a missing or expired access
 * token triggers a refresh. A failed refresh, exchange or revoke stores its exception in
 * LastException instead of throwing.
 */
using System;
using System.Collections.Generic;
using Google.Apis.Plus.v1;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;
using DotNetOpenAuth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Authentication.OAuth2;
using System.Security.Cryptography;
using System.Net;
using Google.Apis.Util;

namespace GoogleServicesAPI
{
    public class GoogleAuth
    {
        private NativeApplicationClient _nativeClient;
        /// <summary>
        /// Single authorization state shared with the client library; the constructor seeds it from
        /// stored tokens, and Authorize and RefreshAccessToken read new tokens back from it.
        /// </summary>
        private IAuthorizationState _state;
        public IEnumerable<string> Scopes { get; protected set; }

        public string AccessToken { get; protected set; }

        public DateTime? AccessTokenExpiry { get; protected set; }

        public DateTime? AccessTokenIssued { get; protected set; }

        public string RefreshToken { get; protected set; }

        public string ClientIdentifier { 
            get
            {
                return _nativeClient.ClientIdentifier;
            }
            set
            {
                _nativeClient.ClientIdentifier = value;
            }
        }

        public string ClientSecret
        {
            get
            {
                return _nativeClient.ClientSecret;
            }
            set
            {
                _nativeClient.ClientSecret = value;
            }
        }

        public BaseClientService.Initializer Initializer;

        /// <summary>
        /// A refresh token is required first, so the result is false without one even if an access
        /// token exists. A present, unexpired access token gives true. A missing or expired one
        /// returns the outcome of a refresh, which clears all token fields on failure.
        /// </summary>
        public bool Authorized
        {
            get
            {
                if (String.IsNullOrEmpty(RefreshToken))
                    return false;

                if (!String.IsNullOrEmpty(AccessToken))
                {
                    // If AccessTokenExpiry is null the lifted comparison is false, so a token with
                    // no known expiry counts as valid.
                    if (DateTime.UtcNow >= AccessTokenExpiry)
                    {
                        // refresh access token
                        return RefreshAccessToken();
                    }
                    return true;
                }
                else
                {
                    // refresh access token
                    return RefreshAccessToken();
                }
            }
        }

        public Exception LastException;

        /// <summary>
        /// Each read builds a new authenticator, but all of them fetch the same _state through
        /// GetAuthentication.
        /// </summary>
        public OAuth2Authenticator<NativeApplicationClient> Authenticator
        {
            get 
            {
                return new OAuth2Authenticator<NativeApplicationClient>(_nativeClient, GetAuthentication);
            }
        }

        public string APIKey;

        public GoogleAuth(String clientIdentifier, String clientSecret, IEnumerable<string> scopes)
            : this(clientIdentifier, clientSecret, scopes, null, null, null, null)
        {
            
        }

        /// <summary>
        /// Stored tokens let a caller resume without asking the user again; with null tokens
        /// Authorized stays false until Authorize succeeds.
        /// </summary>
        public GoogleAuth(String clientIdentifier, String clientSecret, IEnumerable<string> scopes, string accessToken, string refreshToken, DateTime? accessTokenIssued, DateTime? accessTokenExpiry)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            AccessTokenIssued = accessTokenIssued;
            AccessTokenExpiry = accessTokenExpiry;

            _nativeClient = new NativeApplicationClient(GoogleAuthenticationServer.Description)
            {
                ClientIdentifier = clientIdentifier,
                ClientSecret = clientSecret
            };

            // The out-of-band callback makes the server show the code to the user, who pastes it
            // into Authorize instead of being redirected. Stored tokens go into the state that
            // the authenticator reads.
            _state = new AuthorizationState(scopes) {
                Callback = new Uri("urn:ietf:wg:oauth:2.0:oob"),
                AccessToken = accessToken,
                RefreshToken = refreshToken,
                AccessTokenIssueDateUtc = accessTokenIssued,
                AccessTokenExpirationUtc = accessTokenExpiry
            };

            Initializer = new BaseClientService.Initializer();
            Initializer.Authenticator = Authenticator;
                       
            LastException = null;
        }

        public virtual string GetAuthorizationUri()
        {
            Uri authorizationUri = _nativeClient.RequestUserAuthorization(_state);
            return authorizationUri.ToString();
        }

        public virtual bool Authorize(string authCode)
        {
            try
            {
                var authState = _nativeClient.ProcessUserAuthorization(authCode, _state);
                if (authState != null)
                {
                    // Keeps the server-reported lifetime but re-anchors it to the local clock:
                    // issued 10:00 and expiring 11:00 gives 60 minutes, so expiry becomes UtcNow
                    // plus 60 minutes. A null date on the state makes the cast throw, which the
                    // catch below turns into false.
                    var expiresIn = ((DateTime)_state.AccessTokenExpirationUtc).Subtract((DateTime)_state.AccessTokenIssueDateUtc).TotalMinutes;
                    AccessTokenIssued = DateTime.UtcNow;
                    AccessTokenExpiry = ((DateTime)AccessTokenIssued).AddMinutes(expiresIn);
                    AccessToken = _state.AccessToken;
                    RefreshToken = _state.RefreshToken;
                    // Reassigned so the initializer holds an authenticator for the updated state.
                    Initializer.Authenticator = Authenticator;
                }

                // Returns Authorized rather than true, so a response without a refresh token still
                // counts as failure.
                return Authorized;
            }
            catch (Exception ex)
            {
                LastException = ex;
                return false;
            }
        }

        protected bool RefreshAccessToken()
        {
            // make sure the refresh token is set on the state
            _state.RefreshToken = RefreshToken;

            try
            {
                // On success the lifetime is re-anchored to the local clock the same way as in
                // Authorize.
                if (_nativeClient.RefreshToken(_state))
                {
                    var expiresIn = ((DateTime)_state.AccessTokenExpirationUtc).Subtract((DateTime)_state.AccessTokenIssueDateUtc).TotalMinutes;
                    AccessTokenIssued = DateTime.UtcNow;
                    AccessTokenExpiry = ((DateTime)AccessTokenIssued).AddMinutes(expiresIn);
                    AccessToken = _state.AccessToken;
                    RefreshToken = _state.RefreshToken;

                    return true;
                }
            }
            catch (Exception ex)
            {
                LastException = ex;
            }

            // Reached on a false result or an exception. Clearing the refresh token makes
            // Authorized report false, with no further refresh attempts, until Authorize succeeds
            // again.
            AccessToken = null;
            AccessTokenIssued = null;
            AccessTokenExpiry = null;
            RefreshToken = null;
            return false;
        }

        public bool RevokeToken()
        {
            // Checking Authorized may refresh first, so the access token sent is current; on an
            // exception the tokens are kept and false is returned.
            if (Authorized)
            {
                try
                {
                    var request = WebRequest.Create("https://accounts.google.com/o/oauth2/revoke?token=" + AccessToken);
                    request.GetResponse().Close();
                    AccessToken = null;
                    AccessTokenIssued = null;
                    AccessTokenExpiry = null;
                    RefreshToken = null;

                    return true;
                }
                catch (Exception ex) 
                {
                    LastException = ex;
                }
            }
            return false;
        }

        private IAuthorizationState GetAuthentication(NativeApplicationClient client)
        {
            return _state;
        }
    }



}
