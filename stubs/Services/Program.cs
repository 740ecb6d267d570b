// Stand-in for the streaming services: `Services.exe PORT` serves them on 127.0.0.1:PORT until stopped.
using System;
using System.Threading;

namespace Services
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: Services.exe PORT");
                return 2;
            }
            var server = new ServiceServer(port);
            Console.WriteLine("Service stand-in on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
