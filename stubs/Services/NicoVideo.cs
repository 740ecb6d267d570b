// Stand-in for the NicoVideo live API that 009_NicoVideo calls (see its NicoVideo.config.xml): sign-in
// for a ticket, then the publish status of the ticket's account. Not the service's code.
using System.Collections.Generic;

namespace Services
{
    public class NicoVideo : Service
    {
        public static readonly string[] HostNames = { "secure.nicovideo.jp", "live.nicovideo.jp" };
        readonly Dictionary<string, Account> _tickets = new Dictionary<string, Account>();
        int _streams;

        public NicoVideo(ServiceServer server) : base(server, "nicovideo") { }

        public override string[] Hosts { get { return HostNames; } }

        public override Reply Handle(Call call)
        {
            if (call.Path == "/secure/login" && call.Method == "POST")
            {
                var account = Find(call.Form["mail"], call.Form["password"]);
                if (account == null)
                    return Reply.Xml("<nicovideo_user_response status=\"fail\"><error><code>invalid_login</code><description>The e-mail address or password is wrong.</description></error></nicovideo_user_response>");
                var ticket = "nicolive_" + NewToken();
                _tickets[ticket] = account;
                return Reply.Xml("<nicovideo_user_response status=\"ok\"><ticket>" + ticket + "</ticket></nicovideo_user_response>");
            }
            if (call.Path == "/api/getpublishstatus")
            {
                Account account;
                if (!_tickets.TryGetValue(call.Query["ticket"] ?? "", out account))
                    return Reply.Xml("<getpublishstatus status=\"fail\"><error><code>notlogin</code></error></getpublishstatus>");
                var id = "lv" + (++_streams + 1000);
                return Reply.Xml("<getpublishstatus status=\"ok\"><stream><id>" + id + "</id></stream><rtmp><url>rtmp://publish.live.nicovideo.jp/origin/" + Escape(account.channel) +
                    "</url><ticket>" + Escape(account.user) + ":" + id + "</ticket></rtmp></getpublishstatus>");
            }
            return new Reply { Status = 404 };
        }
    }
}
