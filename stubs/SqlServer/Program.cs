// Stand-in for SQL Server, which can't be had on these machines: it answers the TDS that Mono's
// SqlClient speaks and runs each batch on SQLite, one database a SQL script in the data folder.
// Usage: SqlServer.exe [port] [data folder]
using System;
using System.IO;
using System.Threading;

namespace SqlServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string dataDir = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            TdsServer server = new TdsServer(dataDir);
            server.Start(port);
            Console.WriteLine("SQL Server stand-in listening on localhost:{0}, databases from {1}", server.Port, dataDir);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
