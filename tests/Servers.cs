/*
 * Starts SqlServer.Program once per test process on a free loopback port, with its database file
 * in the scratch directory, and waits until that port accepts connections. Registry, Sql and
 * Settings all target that one server. Smtp is a separate listener that serves one client at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>The SQL Server stand-in (started once, in this process) and a small SMTP listener.</summary>
    public static class Servers
    {
        public static readonly string SqlInstance = "127.0.0.1," + FreePort();
        public static readonly string ConnectionString;

        static Servers()
        {
            string db = Path.Combine(Ui.Scratch, "rms.db");
            // The arguments are port, user, password and database file. The thread is a background
            // thread, so it cannot keep the test run alive.
            new Thread(() => SqlServer.Program.Main(new[] { SqlInstance.Split(',')[1], "sa", "se;cret", db })) { IsBackground = true }.Start();
            // The password is quoted because its semicolon would otherwise end the keyword.
            ConnectionString = "User ID=sa;server=" + SqlInstance + ";Password='se;cret';Database=rms;Connect Timeout=5;";
            // Polls up to 100 times, 50 ms apart, for about five seconds. If the port never opens,
            // the constructor returns anyway.
            for (int i = 0; i < 100; i++)
                try { new TcpClient("127.0.0.1", int.Parse(SqlInstance.Split(',')[1])).Close(); break; }
                catch (SocketException) { Thread.Sleep(50); }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Writes the connection values where the add-in and the configuration program read them.</summary>
        public static void Registry(string password = "se;cret")
        {
            var k = Ui.Key(@"Add Ins\RMSEmailReceiptsConfig");
            k.SetValue("RMS Username", "sa");
            // Stored encoded so that Decode can reverse it. Passing another password stores
            // credentials that do not match the server.
            k.SetValue("RMS Password", SydaNia.Lib.Encode(password));
            k.SetValue("RMS Instance", SqlInstance);
            k.SetValue("RMS Database", "rms");
            k.SetValue("DB Timeout", "5");
        }

        /// <summary>Runs sql with parameters @P0, @P1, ...; returns the first column of the first row, if any.</summary>
        public static object Sql(string sql, params string[] pars)
        {
            // Each call opens and disposes its own connection, and ExecuteScalar yields null when
            // there is no row.
            using (var conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                var cmd = new SqlCommand(sql, conn);
                for (int i = 0; i < pars.Length; i++)
                    cmd.Parameters.Add("@P" + i, SqlDbType.NVarChar).Value = pars[i];
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Stores the e-mail settings as the configuration program does.</summary>
        public static void Settings(params string[] fieldsAndValues)
        {
            // The table is created only if absent and is then emptied, so each call replaces all
            // settings.
            Sql("IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'[dbo].[TRSEmailReceiptSettings]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) CREATE TABLE TRSEmailReceiptSettings (ID INT IDENTITY, Field NVARCHAR(256), Setting NVARCHAR(1024)); DELETE FROM TRSEmailReceiptSettings");
            // The arguments are field and value pairs, so an odd count throws on the last index.
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                Sql("INSERT INTO TRSEmailReceiptSettings (Field, Setting) VALUES (@P0, @P1)", fieldsAndValues[i], fieldsAndValues[i + 1]);
        }

        /// <summary>Accepts mail on a local port; each message's envelope and data go to Mail.</summary>
        public sealed class Smtp : IDisposable
        {
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Mail = new List<string>();
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

            public Smtp()
            {
                listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        // Clients are served one after another on this thread. Stop in Dispose
                        // makes AcceptTcpClient throw, and the empty catch then ends the thread.
                        while (true)
                            using (var c = listener.AcceptTcpClient())
                            {
                                var r = new StreamReader(c.GetStream());
                                var w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                                w.WriteLine("220 localhost");
                                string text = "", line;
                                // Each command line is kept and answered with 250 until QUIT or
                                // end of stream. After DATA, lines up to the lone dot are kept,
                                // and that whole block gets a single 250.
                                while ((line = r.ReadLine()) != null && !line.StartsWith("QUIT"))
                                {
                                    if (line == "DATA")
                                    {
                                        w.WriteLine("354 go on");
                                        while ((line = r.ReadLine()) != ".")
                                            text += line + "\n";
                                    }
                                    else
                                        text += line + "\n";
                                    w.WriteLine("250 ok");
                                }
                                lock (Mail)
                                    Mail.Add(text);
                                w.WriteLine("221 bye");
                            }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public string Wait()
            {
                // Waits about five seconds at most for the first session, then returns its text or
                // an empty string.
                for (int i = 0; i < 100 && Mail.Count == 0; i++)
                    Thread.Sleep(50);
                return Mail.Count == 0 ? "" : Mail[0];
            }

            public void Dispose() => listener.Stop();
        }
    }
}
