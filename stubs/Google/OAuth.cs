// Stand-in for the Google client libraries' OAuth 2 parts (DotNetOpenAuth.OAuth2 and
// Google.Apis.Authentication.OAuth2): the authorization address is built from the client id and
// scopes; a sign-in code naming an account is exchanged for that account's tokens, kept by the
// in-memory Cloud instead of Google's servers. Not the libraries' code.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.StandIn;

namespace DotNetOpenAuth.OAuth2
{
    public interface IAuthorizationState
    {
        string AccessToken { get; }
        string RefreshToken { get; set; }
        DateTime? AccessTokenExpirationUtc { get; }
        DateTime? AccessTokenIssueDateUtc { get; }
    }

    public class AuthorizationState : IAuthorizationState
    {
        public AuthorizationState(IEnumerable<string> scopes)
        {
            Scope = new List<string>(scopes ?? new string[0]);
        }

        public List<string> Scope { get; private set; }
        public Uri Callback { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime? AccessTokenExpirationUtc { get; set; }
        public DateTime? AccessTokenIssueDateUtc { get; set; }
    }

    /// <summary>The authorization and token endpoints of a server.</summary>
    public class AuthorizationServerDescription
    {
        public Uri AuthorizationEndpoint { get; set; }
        public Uri TokenEndpoint { get; set; }
    }

    /// <summary>A refusal of the token endpoint.</summary>
    public class ProtocolException : Exception
    {
        public ProtocolException(string message) : base(message) { }
    }
}

namespace Google.Apis.Authentication.OAuth2
{
    using global::DotNetOpenAuth.OAuth2;

    public static class GoogleAuthenticationServer
    {
        /// <summary>Google's token revoke is answered by the stand-in, as the token endpoint is, before any client is made.</summary>
        static GoogleAuthenticationServer()
        {
            System.Net.WebRequest.RegisterPrefix(RevokeRequest.Url, new RevokeRequest());
        }

        public static readonly AuthorizationServerDescription Description = new AuthorizationServerDescription
        {
            AuthorizationEndpoint = new Uri("https://accounts.google.com/o/oauth2/auth"),
            TokenEndpoint = new Uri("https://accounts.google.com/o/oauth2/token"),
        };
    }

    /// <summary>Adds the bearer token of the client's current state to each request.</summary>
    public class OAuth2Authenticator<TClient>
    {
        readonly TClient _client;
        readonly Func<TClient, IAuthorizationState> _getState;

        public OAuth2Authenticator(TClient client, Func<TClient, IAuthorizationState> getState)
        {
            _client = client;
            _getState = getState;
        }

        internal string AccessToken { get { return _getState(_client).AccessToken; } }
    }
}

namespace Google.Apis.Authentication.OAuth2.DotNetOpenAuth
{
    using global::DotNetOpenAuth.OAuth2;

    public class NativeApplicationClient
    {
        readonly AuthorizationServerDescription _server;

        public NativeApplicationClient(AuthorizationServerDescription server)
        {
            _server = server;
        }

        public string ClientIdentifier { get; set; }
        public string ClientSecret { get; set; }

        public Uri RequestUserAuthorization(IAuthorizationState state)
        {
            var s = (AuthorizationState)state;
            return new Uri(_server.AuthorizationEndpoint + "?response_type=code&client_id=" + Uri.EscapeDataString(ClientIdentifier ?? "") +
                "&redirect_uri=" + Uri.EscapeDataString(s.Callback == null ? "" : s.Callback.ToString()) + "&scope=" + Uri.EscapeDataString(string.Join(" ", s.Scope)));
        }

        static void Grant(AuthorizationState state, Account account, string refreshToken)
        {
            state.AccessToken = Cloud.IssueAccessToken(account, refreshToken);
            state.RefreshToken = refreshToken;
            state.AccessTokenIssueDateUtc = DateTime.UtcNow;
            state.AccessTokenExpirationUtc = state.AccessTokenIssueDateUtc + Cloud.TokenLifetime;
        }

        /// <summary>Exchanges a sign-in code for the named account's tokens; an empty or unknown code is refused.</summary>
        public IAuthorizationState ProcessUserAuthorization(string authCode, IAuthorizationState state)
        {
            if (string.IsNullOrEmpty(ClientIdentifier))
                throw new ProtocolException("invalid_client");
            var account = string.IsNullOrEmpty(authCode) ? null : Cloud.ForCode(authCode);
            if (account == null)
                throw new ProtocolException("invalid_grant: the authorization code is not valid");
            Grant((AuthorizationState)state, account, Cloud.IssueRefreshToken(account));
            return state;
        }

        public bool RefreshToken(IAuthorizationState state)
        {
            var account = Cloud.ForRefreshToken(state.RefreshToken);
            if (account == null)
                throw new ProtocolException("invalid_grant: the refresh token is not valid");
            Grant((AuthorizationState)state, account, state.RefreshToken);
            return true;
        }
    }
}

namespace Google.Apis.Services
{
    public class BaseClientService
    {
        public class Initializer
        {
            public object Authenticator { get; set; }

            /// <summary>The account the initializer's current token belongs to; a refused token throws.</summary>
            internal Account Account()
            {
                var authenticator = Authenticator as Authentication.OAuth2.OAuth2Authenticator<Authentication.OAuth2.DotNetOpenAuth.NativeApplicationClient>;
                var account = authenticator == null ? null : Cloud.ForAccessToken(authenticator.AccessToken);
                if (account == null)
                    throw new GoogleApiException(401, "Invalid Credentials");
                return account;
            }
        }
    }
}

namespace Google
{
    /// <summary>An error reply of a Google API.</summary>
    public class GoogleApiException : Exception
    {
        public GoogleApiException(int code, string message) : base(code + " " + message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}

namespace Google.Apis.Util
{
    public static class Utilities
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
