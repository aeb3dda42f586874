// Stand-in for Microsoft SQL Server. It speaks as much TDS 7.4 on 127.0.0.1 as the System.Data.SqlClient of Mono needs
// (PRELOGIN without encryption, LOGIN7 with any login, SQL batches, RPC sp_executesql, ATTENTION) and runs the SQL on a
// SQLite file through Microsoft.Data.Sqlite, translating only the T-SQL of the project that SQLite lacks.
//
// Usage: dotnet SqlServerStandIn.dll [--port 14330] [--db sqlserver-standin.db] [--schema file]... [--seed file]...
//   --schema  T-SQL run at every start; CREATE TABLE becomes "IF NOT EXISTS", so only what is missing is made.
//   --seed    T-SQL run only when the database file did not exist before this start.
// Scripts are split at ';'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        internal static string DbPath = "sqlserver-standin.db";

        static int Main(string[] pArgs)
        {
            int lPort = 14330;
            List<string> lSchemas = new List<string>();
            List<string> lSeeds = new List<string>();
            for (int i = 0; i + 1 < pArgs.Length; i += 2)
            {
                string lValue = pArgs[i + 1];
                switch (pArgs[i])
                {
                    case "--port": lPort = int.Parse(lValue); break;
                    case "--db": DbPath = lValue; break;
                    case "--schema": lSchemas.Add(lValue); break;
                    case "--seed": lSeeds.Add(lValue); break;
                    default: Console.Error.WriteLine("unknown option " + pArgs[i]); return 2;
                }
            }
            if (pArgs.Length % 2 != 0)
            {
                Console.Error.WriteLine("option without value: " + pArgs[pArgs.Length - 1]);
                return 2;
            }

            bool lNewDb = !File.Exists(DbPath);
            try
            {
                using (var lConn = SqlRunner.Open())
                {
                    SqlRunner.ExecPlain(lConn, "PRAGMA journal_mode=WAL");
                    foreach (string lFile in lSchemas)
                        SqlRunner.RunScript(lConn, File.ReadAllText(lFile), true);
                    if (lNewDb)
                        foreach (string lFile in lSeeds)
                            SqlRunner.RunScript(lConn, File.ReadAllText(lFile), false);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("SQL Server stand-in: could not prepare the database: " + ex.Message);
                return 1;
            }

            TcpListener lListener = new TcpListener(IPAddress.Loopback, lPort);
            lListener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + lPort + ", database " + Path.GetFullPath(DbPath));
            int lSpid = 50;
            while (true)
            {
                TcpClient lClient = lListener.AcceptTcpClient();
                int lId = Interlocked.Increment(ref lSpid);
                new Thread(() => new TdsSession(lClient, lId).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
