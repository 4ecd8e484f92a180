// Stands in for SQL Server: a TDS listener on 127.0.0.1 that runs each statement it receives on a
// SQLite database (Mono.Data.Sqlite) and answers with typed result sets.
//
// mono SqlServer.exe --port 14330 --user U --password P --database school.db [--seed school.sql]
//   --port N         TCP port on 127.0.0.1 to listen on (default 14330).
//   --user U         SQL login name the clients must log in with (compared case-insensitively).
//   --password P     its password (compared exactly). A wrong login gets error 18456.
//   --database F     the SQLite database file; created when missing. Any Initial Catalog is accepted.
//   --seed F.sql     optional SQLite script run on the database before listening (e.g. school.sql,
//                    which drops and recreates its tables).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    class Program
    {
        static int Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-').ToLowerInvariant()] = args[i + 1];
            string user, password, database, port, seed;
            options.TryGetValue("port", out port);
            options.TryGetValue("seed", out seed);
            if (!options.TryGetValue("user", out user) || !options.TryGetValue("password", out password) || !options.TryGetValue("database", out database))
            {
                Console.Error.WriteLine("usage: SqlServer.exe --port 14330 --user U --password P --database file.db [--seed file.sql]");
                return 2;
            }
            string connectionString = "Data Source=" + Path.GetFullPath(database);

            if (seed != null)
            {
                using (SqliteConnection db = new SqliteConnection(connectionString))
                using (SqliteCommand command = db.CreateCommand())
                {
                    db.Open();
                    command.CommandText = File.ReadAllText(seed);
                    command.ExecuteNonQuery();
                }
                Console.WriteLine("Seeded " + database + " from " + seed);
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port == null ? 14330 : int.Parse(port));
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            int spid = 51;
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Session session = new Session(client, user, password, connectionString, Interlocked.Increment(ref spid));
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
