/*
 * Parameter names for OAuth-style requests: response type, redirect, token, user credentials,
 * client identity, requested scope and refresh token, each kept as a string constant.
 */
namespace LorreTia
{
    static class UrlParams
    {
        public const string ResponseType = "response_type";
        public const string RedirectUri = "redirect_uri";
        public const string OauthToken = "oauth_token";
        public const string Username = "username";
        public const string Password = "password";
        public const string ClientID = "client_id";
        public const string ClientSecret = "client_secret";
        public const string Scope = "scope";
        public const string RefreshToken = "refresh_token";
    }
}
