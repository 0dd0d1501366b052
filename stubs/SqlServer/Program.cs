// STAND-IN for Microsoft SQL Server, which can't be had here: a small TDS server on 127.0.0.1 that
// accepts one user name and password and hands the SQL to SQLite (Mono.Data.Sqlite). It speaks just
// enough TDS for Mono's System.Data.SqlClient and translates just the T-SQL the project sends.
// Usage: mono SqlServer.exe PORT USER PASSWORD SQLITE-FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public static class Program
    {
        static string user, password;
        static readonly Regex Keyword = new Regex(@"\G(IF|ELSE)\b", RegexOptions.IgnoreCase);
        static SqliteConnection db;

        public static void Main(string[] args)
        {
            user = args[1];
            password = args[2];
            db = new SqliteConnection("Data Source=" + args[3]);
            db.Open();
            // sysobjects lists every table and view, itself included, so it is never empty.
            Run("CREATE VIEW IF NOT EXISTS sysobjects AS SELECT name AS id, name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype FROM sqlite_master", null);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + args[0]);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (var s = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        int type = Read(s, out byte[] msg);
                        if (type < 0)
                            return;
                        var w = new MemoryStream();
                        // A message of any type this loop does not handle gets no reply at all,
                        // whereas SQL Server acknowledges a client's cancel (attention) message
                        // with a reply of its own.
                        if (type == 0x12)
                            w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 10, 0, 0, 0, 0, 0, 2 }, 0, 18);
                        else if (type == 0x10 && !Login(msg, w))
                        {
                            Send(s, w);
                            return;
                        }
                        else if (type == 0x01)
                        {
                            int skip = BitConverter.ToInt32(msg, 0);
                            Execute(Encoding.Unicode.GetString(msg, skip, msg.Length - skip), null, w);
                        }
                        else if (type == 0x03)
                            Rpc(msg, w);
                        else if (type != 0x10)
                            continue;
                        Send(s, w);
                    }
                }
                catch (IOException) { }
            }
        }

        // Reads one message (all its packets); returns its type, or -1 at end of stream.
        static int Read(Stream s, out byte[] msg)
        {
            var body = new MemoryStream();
            var head = new byte[8];
            int type;
            do
            {
                if (!Fill(s, head))
                {
                    msg = null;
                    return -1;
                }
                type = head[0];
                var part = new byte[(head[2] << 8 | head[3]) - 8];
                Fill(s, part);
                body.Write(part, 0, part.Length);
            } while ((head[1] & 1) == 0);
            msg = body.ToArray();
            return type;
        }

        static bool Fill(Stream s, byte[] b)
        {
            for (int n = 0, r; n < b.Length; n += r)
                if ((r = s.Read(b, n, b.Length - n)) == 0)
                    return false;
            return true;
        }

        static void Send(Stream s, MemoryStream w)
        {
            byte[] data = w.ToArray();
            int pos = 0;
            do
            {
                int n = Math.Min(4088, data.Length - pos);
                bool last = pos + n == data.Length;
                s.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 }, 0, 8);
                s.Write(data, pos, n);
                pos += n;
            } while (pos < data.Length);
        }

        static string Field(byte[] m, int at, bool scrambled = false)
        {
            int off = BitConverter.ToUInt16(m, at), len = BitConverter.ToUInt16(m, at + 2) * 2;
            var b = new byte[len];
            Array.Copy(m, off, b, 0, len);
            if (scrambled)
                for (int i = 0; i < len; i++)
                {
                    int x = b[i] ^ 0xA5;
                    b[i] = (byte)((x << 4 | x >> 4) & 0xFF);
                }
            return Encoding.Unicode.GetString(b);
        }

        static bool Login(byte[] m, MemoryStream w)
        {
            if (Field(m, 40) != user || Field(m, 44, true) != password)
            {
                Error(w, 18456, 14, "Login failed for user '" + Field(m, 40) + "'.");
                Done(w, 2, 0);
                return false;
            }
            w.Write(new byte[] { 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 }, 0, 11);
            byte[] name = Encoding.Unicode.GetBytes("SqlServer");
            w.WriteByte(0xAD);
            Short(w, 1 + 4 + 1 + name.Length + 4);
            w.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(name.Length / 2) }, 0, 6);
            w.Write(name, 0, name.Length);
            w.Write(new byte[] { 1, 0, 0, 0 }, 0, 4);
            Done(w, 0, 0);
            return true;
        }

        // sp_executesql: the statement, its declarations, then the named parameters.
        static void Rpc(byte[] m, MemoryStream w)
        {
            int p = BitConverter.ToInt32(m, 0) + 6;
            string sql = null;
            var pars = new Dictionary<string, object>();
            for (int n = 0; p < m.Length; n++)
            {
                string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
                p += 1 + m[p] * 2 + 1;
                byte t = m[p];
                int max = t == 0x63 ? BitConverter.ToInt32(m, p + 1) : BitConverter.ToUInt16(m, p + 1);
                p += t == 0x63 ? 10 : 8;
                object v;
                if (t == 0x63)
                {
                    int len = BitConverter.ToInt32(m, p);
                    v = Encoding.Unicode.GetString(m, p + 4, len);
                    p += 4 + len;
                }
                else if (max == 0xFFFF)
                {
                    bool isNull = BitConverter.ToUInt64(m, p) == ulong.MaxValue;
                    p += 8;
                    var sb = new StringBuilder();
                    for (int len; !isNull && (len = BitConverter.ToInt32(m, p)) != 0; p += len)
                        sb.Append(Encoding.Unicode.GetString(m, p += 4, len));
                    p += isNull ? 0 : 4;
                    v = isNull ? (object)DBNull.Value : sb.ToString();
                }
                else
                {
                    int len = BitConverter.ToUInt16(m, p);
                    p += 2;
                    v = len == 0xFFFF ? (object)DBNull.Value : Encoding.Unicode.GetString(m, p, len);
                    p += len == 0xFFFF ? 0 : len;
                }
                if (n == 0)
                    sql = (string)v;
                else if (n > 1)
                    pars[name] = v;
            }
            Execute(sql, pars, w);
        }

        static void Execute(string sql, Dictionary<string, object> pars, MemoryStream w)
        {
            var results = new MemoryStream();
            int count = 0;
            try
            {
                // Statements from every client connection run one at a time on the single shared
                // SQLite connection, unlike SQL Server, which runs separate sessions concurrently.
                lock (db)
                    foreach (string stmt in Split(Translate(sql), pars))
                        count += Run(stmt, pars, results);
                results.WriteTo(w);
                Done(w, 0x10, count);
            }
            catch (Exception ex)
            {
                // Every failure, whatever its cause, is reported as error number 50000 with
                // severity 16 and SQLite's own message text, unlike SQL Server, which reports a
                // specific error number for each kind of fault.
                Error(w, 50000, 16, ex.Message);
                Done(w, 2, 0);
            }
        }

        static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"(?<![\w'])N'", "'");
            // object_id is replaced by the bare table name, which the sysobjects view uses as its
            // id, whereas in SQL Server object_id returns an integer object id; likewise the
            // OBJECTPROPERTY test becomes a check on xtype.
            sql = Regex.Replace(sql, @"object_id\(\s*'\[dbo\]\.\[(\w+)\]'\s*\)", "'$1'", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"OBJECTPROPERTY\(\s*id\s*,\s*'IsUserTable'\s*\)\s*=\s*1", "xtype = 'U'", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bINT\s+IDENTITY(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            return sql;
        }

        // Splits a batch into the statements to run, deciding each IF [NOT] EXISTS (...) ... [ELSE ...]
        // as it goes.
        static IEnumerable<string> Split(string sql, Dictionary<string, object> pars)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i <= sql.Length; i++)
            {
                char c = i < sql.Length ? sql[i] : ';';
                if (c == '\'')
                    quoted = !quoted;
                if (quoted)
                    continue;
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                bool keyword = depth == 0 && i > start && Keyword.IsMatch(sql, i)
                    && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_' && sql[i - 1] != '@');
                if ((c == ';' && depth == 0) || keyword)
                {
                    if (sql.Substring(start, i - start).Trim() != "")
                        parts.Add(sql.Substring(start, i - start).Trim());
                    start = c == ';' ? i + 1 : i;
                }
            }
            for (int i = 0; i < parts.Count; i++)
            {
                var m = Regex.Match(parts[i], @"^IF\s+(NOT\s+)?EXISTS\s*\(", RegexOptions.IgnoreCase);
                if (!m.Success)
                {
                    yield return parts[i];
                    continue;
                }
                int end = m.Length;
                for (int d = 1; d > 0; end++)
                    d += parts[i][end] == '(' ? 1 : parts[i][end] == ')' ? -1 : 0;
                string cond = parts[i].Substring(m.Length - 1, end - m.Length + 1), then = parts[i].Substring(end).Trim();
                bool hasElse = i + 1 < parts.Count && Regex.IsMatch(parts[i + 1], @"^ELSE\b", RegexOptions.IgnoreCase);
                string other = hasElse ? parts[++i].Substring(4).Trim() : "";
                bool exists;
                using (var cmd = Command("SELECT EXISTS " + cond, pars))
                    exists = Convert.ToInt64(cmd.ExecuteScalar()) == 1;
                string chosen = exists != (m.Groups[1].Value != "") ? then : other;
                if (chosen != "")
                    yield return chosen;
            }
        }

        // Runs one statement; a query's rows are written to w as NVARCHAR columns. Returns the rows changed.
        static int Run(string stmt, Dictionary<string, object> pars, MemoryStream w = null)
        {
            // SELECT TOP n is rewritten to LIMIT only when it opens the statement; TOP anywhere
            // else, as in a subquery, reaches SQLite unchanged, while SQL Server accepts it in
            // those places too.
            stmt = Regex.Replace(stmt, @"^SELECT\s+TOP\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            using (var cmd = Command(stmt, pars))
            {
                if (!Regex.IsMatch(stmt, @"^\s*SELECT\b", RegexOptions.IgnoreCase))
                    return cmd.ExecuteNonQuery();
                using (var rd = cmd.ExecuteReader())
                {
                    // Every column is described and sent as Unicode text whatever its SQLite type,
                    // with numbers formatted in the invariant culture, unlike SQL Server, which
                    // sends each column in its own data type.
                    w.WriteByte(0x81);
                    Short(w, rd.FieldCount);
                    for (int i = 0; i < rd.FieldCount; i++)
                    {
                        w.Write(new byte[] { 0, 0, 0, 0, 1, 0, 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 }, 0, 14);
                        Text(w, rd.GetName(i), true);
                    }
                    int rows = 0;
                    for (; rd.Read(); rows++)
                    {
                        w.WriteByte(0xD1);
                        for (int i = 0; i < rd.FieldCount; i++)
                            if (rd.IsDBNull(i))
                                Short(w, 0xFFFF);
                            else
                                Text(w, Convert.ToString(rd.GetValue(i), System.Globalization.CultureInfo.InvariantCulture), false);
                    }
                    Done(w, 0x11, rows);
                    return 0;
                }
            }
        }

        static SqliteCommand Command(string stmt, Dictionary<string, object> pars)
        {
            var cmd = new SqliteCommand(stmt, db);
            if (pars != null)
                foreach (var p in pars)
                    if (stmt.Contains(p.Key))
                        cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value));
            return cmd;
        }

        static void Short(Stream w, int v)
        {
            w.WriteByte((byte)v);
            w.WriteByte((byte)(v >> 8));
        }

        // A name (1-byte character count) or a column value (2-byte byte count), UTF-16LE.
        static void Text(Stream w, string s, bool name)
        {
            byte[] b = Encoding.Unicode.GetBytes(s);
            if (name)
                w.WriteByte((byte)s.Length);
            else
                Short(w, b.Length);
            w.Write(b, 0, b.Length);
        }

        static void Done(Stream w, int status, long rows)
        {
            w.WriteByte(0xFD);
            Short(w, status);
            Short(w, 0);
            w.Write(BitConverter.GetBytes(rows), 0, 8);
        }

        static void Error(Stream w, int number, byte severity, string message)
        {
            var b = new MemoryStream();
            b.Write(BitConverter.GetBytes(number), 0, 4);
            b.WriteByte(1);
            b.WriteByte(severity);
            Short(b, message.Length);
            byte[] t = Encoding.Unicode.GetBytes(message);
            b.Write(t, 0, t.Length);
            Text(b, "SqlServer", true);
            b.WriteByte(0);
            b.Write(new byte[4], 0, 4);
            w.WriteByte(0xAA);
            Short(w, (int)b.Length);
            b.WriteTo(w);
        }
    }
}
