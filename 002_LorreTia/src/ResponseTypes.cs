/*
 * OAuth response type value for the token flow, kept as a constant.
 */
namespace LorreTia
{
    public static class ResponseTypes
    {
        public const string Token = "token";
    }
}
