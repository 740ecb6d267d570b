// Stand-in for Google's accounts server, for the token revoke that 005_GoogleServicesAPI sends
// (GoogleAuth.RevokeToken). The Google client libraries' own stand-in (stubs/Google) keeps the
// tokens; this answers the revoke call. Not Google's code.
namespace Services
{
    public class GoogleAccounts : Service
    {
        public static readonly string[] HostNames = { "accounts.google.com" };

        public GoogleAccounts(ServiceServer server) : base(server, "google") { }

        public override string[] Hosts { get { return HostNames; } }

        public override Reply Handle(Call call)
        {
            if (call.Path != "/o/oauth2/revoke")
                return new Reply { Status = 404 };
            return string.IsNullOrEmpty(call.Query["token"])
                ? Reply.Json(new { error = "invalid_token" }, 400)
                : Reply.Json(new { revoked = call.Query["token"] });
        }
    }
}
