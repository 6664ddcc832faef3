// Stand-in for SQL Server, the local database of DSM (DSMConnection in config/DSMConfig.xml:
// "Data Source=127.0.0.1,14330;Initial Catalog=DSM;User ID=dsm;Password=dsm").
// It listens on 127.0.0.1, speaks TDS 7.4 (MS-TDS) to System.Data.SqlClient without encryption,
// accepts any SQL login, and runs the T-SQL it gets (batches and sp_executesql) on SQLite through
// Microsoft.Data.Sqlite: one file <database>.db per database in the data folder, so data lasts
// between starts. On start, a database file that is absent is created from the schema script.
//
// Start:
//   dotnet run --project stubs/SqlServer -- --port 14330 --data <dir> \
//       --schema "BelraTix/run/setup/Populate DB Tables.sql" [--database DSM]
// It prints "ready" once it listens; stop it by ending the process.
//
// T-SQL understood beyond SQLite's own: N'..' literals, [names], dbo./master.. prefixes,
// GetDate()/GETUTCDATE()/CURRENT_TIMESTAMP, SET DATEFORMAT (date strings set into, compared with
// or inserted into datetime columns are read in that order; datetimes are stored as
// 'yyyy-MM-dd HH:mm:ss.fff'), SET NOCOUNT, '+' on strings, INSERT without INTO, TOP n,
// IsNull, Len, Convert/Cast, @@IDENTITY/SCOPE_IDENTITY(), TRUNCATE TABLE, USE, sysdatabases,
// statements with or without ';', GO lines in the schema script, and CREATE TABLE/INDEX with
// IDENTITY, (max), COLLATE, CLUSTERED, WITH (...), ON [PRIMARY] and ALTER TABLE ... ADD
// CONSTRAINT (folded into the CREATE TABLE in the schema script). Text columns compare
// case-insensitively (COLLATE NOCASE). Columns come back with their declared types.
// Not supported: variables (DECLARE, SET @x), IF/WHILE, stored procedures, output parameters.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 14330;
            string data = "sqldata", schema = null, database = "DSM";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--schema": schema = args[i + 1]; break;
                    case "--database": database = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            var server = new Server(data);
            if (schema != null && !File.Exists(server.PathOf(database)))
            {
                try
                {
                    server.CreateFromScript(database, File.ReadAllText(schema));
                    Console.WriteLine($"created database {database} from {schema}");
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"cannot create database {database} from {schema}: {e.Message}");
                    return 1;
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, data in {server.Dir}: ready");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var session = new Session(server, client);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
