/*
 * Specializes the Google authorization wrapper for Google+ with fixed login and profile scopes.
 * The consent link also requests permission to write AddActivity moments, and a successful
 * Authorize immediately loads the signed-in user's profile into UserProfile. Profile reads and
 * moment inserts each check Authorized, build a fresh PlusService from the shared Initializer, and
 * after a first failure refresh the access token and retry once.
 */
using System;
using Google.Apis.Plus.v1;
using Google.Apis.Authentication.OAuth2;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;
using DotNetOpenAuth.OAuth2;
using Google.Apis.Plus.v1.Data;
using Google.Apis.Util;

namespace GoogleServicesAPI.Plus
{
    public class GooglePlusClient : GoogleAuth
    {
        public Person UserProfile;

        private PlusService _service;

        public GooglePlusClient(String clientIdentifier, String clientSecret)
            : this(clientIdentifier, clientSecret, null, null, null, null)
        {

        }

        /// <summary>
        /// Scopes are fixed here; callers supply only client credentials and any stored tokens.
        /// </summary>
        public GooglePlusClient(String clientIdentifier, String clientSecret, string accessToken, string refreshToken, DateTime? accessTokenIssued, DateTime? accessTokenExpiry)
            : base(clientIdentifier, clientSecret, new[] { "https://www.googleapis.com/auth/plus.login", "https://www.googleapis.com/auth/plus.me" }, accessToken, refreshToken, accessTokenIssued, accessTokenExpiry)
        {

        }

        public override string GetAuthorizationUri()
        {
            // Adds the visible-actions setting with & as an extra query parameter on the URI the
            // base class builds.
            return base.GetAuthorizationUri() + "&request_visible_actions=http://schemas.google.com/AddActivity";
        }

        public override bool Authorize(string authCode)
        {
            // Loading the profile does not affect the result: true is returned even if UserProfile
            // ends up null.
            if (base.Authorize(authCode))
            {
                RefreshUserProfile();
                return true;
            }
            return false;
        }

        public bool RefreshUserProfile()
        {
            // Null when not authorized or when the lookup fails, and the return value reports
            // which.
            UserProfile = GetDefaultProfile();
            return UserProfile != null;
        }

        public Person GetDefaultProfile()
        {
            // "me" asks for the account the current tokens belong to.
            return GetUserProfile("me");
        }

        public Person GetUserProfile(string userName)
        {
            if (Authorized)
            {
                _service = new PlusService(Initializer);

                try
                {
                    var request = _service.People.Get(userName);
                    return request.Fetch();
                }
                catch (Exception)
                {
                    // Any exception on the first fetch is treated as a possibly stale token. The
                    // retry sits outside a try, so its exception reaches the caller.
                    if (RefreshAccessToken())
                    {
                        var request = _service.People.Get(userName);
                        return request.Fetch();
                    }
                }
            }
            return null;
        }

        public bool AddMoment(string id, string name, string description, string imageUri, string type)
        {
            if (Authorized)
            {
                _service = new PlusService(Initializer);
                
                var moment = new Moment();
                var target = new ItemScope();
                target.Id = id;
                target.Name = name;
                target.Description = description;
                // Image and Type are set only when given and are left unset otherwise.
                if (Utilities.IsNotNullOrEmpty(imageUri))
                {
                    target.Image = imageUri;
                }
                if (Utilities.IsNotNullOrEmpty(type))
                {
                    target.Type = type;
                }
                    moment.Target = target;
                moment.Type = "http://schemas.google.com/AddActivity";

                // Inserted for the authorized user into the vault collection, with the AddActivity
                // type matching the permission requested in GetAuthorizationUri.
                var request = new MomentsResource.InsertRequest(_service, moment, "me", MomentsResource.Collection.Vault);
                Moment result = null;
                try
                {
                    result = request.Fetch();
                    if (result != null)
                        return true;
                }
                catch (Exception)
                {
                    // refresh the token and try again
                    if (RefreshAccessToken())
                    {
                        // Unlike GetUserProfile, a failing retry is swallowed and reported as
                        // false.
                        try
                        {
                            result = request.Fetch();
                            if (result != null)
                                return true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            
            return false;
        }   
    }
}
