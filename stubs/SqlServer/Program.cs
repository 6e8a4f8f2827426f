// Stand-in for Microsoft SQL Server: starts the TDS server of TdsServer.cs on 127.0.0.1.
// Usage: SqlServer.exe <port> [database ...]   (master is always there; Ctrl+C stops it)
using System;
using System.Linq;
using System.Threading;

namespace SqlServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length == 0 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: SqlServer.exe <port> [database ...]");
                return 1;
            }
            var server = new TdsServer(port, args.Skip(1));
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0} with the databases {1}; Ctrl+C stops it.", server.Port, string.Join(", ", server.Databases));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
