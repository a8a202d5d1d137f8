using System;
using System.Configuration;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// Starts the update web service stand-in: UpdateServiceStandIn.exe [versions file]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var prefix = ConfigurationManager.AppSettings["UpdateServerPrefix"] ?? "http://localhost:8731/";
            var server = new UpdateServer(args.Length > 0 ? args[0] : "versions.txt", prefix);
            server.Start();
            Console.WriteLine("Update service stand-in listening on {0}; press Ctrl+C to stop.", prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
