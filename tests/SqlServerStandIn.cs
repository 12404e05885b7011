using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace CustomComboDataBinding.Tests
{
    [CollectionDefinition("SQL Server stand-in")]
    public class SqlServerStandInCollection : ICollectionFixture<SqlServerStandIn> { }

    /// <summary>
    /// Runs stubs/sqlserver.py with src/Accounting.sql for the whole test run.
    /// </summary>
    public class SqlServerStandIn : IDisposable
    {
        public const string ConnectionString = "Integrated Security=SSPI;Persist Security Info=False;Initial Catalog=Accounting;Data Source=.\\sqlexpress";

        readonly Process _server;

        public SqlServerStandIn()
        {
            // Four levels up from the test binaries' folder is taken as the repository root, so
            // the relative script and SQL paths resolve.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            _server = Process.Start(new ProcessStartInfo("python3", "stubs/sqlserver.py src/Accounting.sql")
            {
                WorkingDirectory = root,
                UseShellExecute = false
            });
            // Polls every 100 ms, since a refused connect means nothing is listening yet. On
            // attempt 100 (after about ten seconds of sleeps), or once the process has exited, the
            // SocketException is rethrown so the fixture fails instead of waiting forever.
            for (int i = 0; ; i++)
            {
                try
                {
                    // The client only probes the port and is disposed immediately.
                    using (new TcpClient("127.0.0.1", 1433))
                        return;
                }
                catch (SocketException)
                {
                    if (i == 100 || _server.HasExited)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Runs one statement whose values are passed as @p0, @p1, ...
        /// </summary>
        public void Execute(string sql, params object[] values)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                // Values bind by position: values[0] becomes @p0, values[1] becomes @p1, and so
                // on, so the SQL text must use those names in that order.
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // WaitForExit follows Kill so that the process has ended before Dispose returns.
            _server.Kill();
            _server.WaitForExit();
        }
    }
}
