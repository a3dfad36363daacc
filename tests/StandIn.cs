using System;
using System.IO;
using SqlServer;

namespace SPDbFileExtractor.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once, on a free loopback port, with the scripts in data/.
    /// </summary>
    internal static class StandIn
    {
        private static readonly Lazy<int> port = new Lazy<int>(() =>
        {
            TdsServer server = new TdsServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            server.Start(0);
            return server.Port;
        });

        public static string ConnectionString(string database)
        {
            return string.Format("Data Source=localhost,{0};Initial Catalog={1};User ID=sa;Password=any", port.Value, database);
        }
    }
}
