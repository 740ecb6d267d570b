// The example host: `Host.exe <ServiceName>` opens that add-in's channel form as the broadcaster does.
// With SERVICES_URL set (http://127.0.0.1:PORT/), the add-ins' service requests go to the stand-in.
using System;
using System.Linq;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;

namespace Host
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            var services = Environment.GetEnvironmentVariable("SERVICES_URL");
            if (!string.IsNullOrEmpty(services))
                Services.ServiceRoute.Register(services);
            var addIns = Broadcaster.FindAddIns();
            Type type;
            if (args.Length == 0 || !addIns.TryGetValue(args[0], out type))
            {
                Console.WriteLine((args.Length == 0 ? "" : "Unknown service " + args[0] + ". ") + "Services: " + string.Join(", ", addIns.Keys.OrderBy(k => k)));
                return args.Length == 0 ? 0 : 1;
            }
            Application.EnableVisualStyles();
            // As the broadcaster's "edit channel": the saved channel reopens as often as the user presses OK.
            var host = new AddinHost();
            for (var channel = Broadcaster.Run(type, host, Console.Out); channel != null; )
                channel = Broadcaster.Run(type, host, Console.Out, null, channel);
            return 0;
        }
    }
}
