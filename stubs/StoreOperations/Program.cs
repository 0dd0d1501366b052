// STAND-IN for the POS program (the host that loads the add-in), which can't be had here. It does the
// host's part and no more: creates the host's registry keys when missing, records a sale given on its
// command line in its database (through the SQL Server stand-in), builds the session object that the
// add-in reads, and calls Process(session) on each registered Print Receipt hook.
// Usage: mono StoreOperations.exe db=CONNECTION-STRING addins=DIR number=1045 type=1 total=12.50
//        store="Main St #1" register=2 customer=7 email=a@b.com "line=Widget|2|3.75" ... "var3=text" ...
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace StoreOperations
{
    public class Customer
    {
        public int CustomerID { get; set; }
        public string EmailAddress { get; set; } = "";
    }

    public class Transaction
    {
        public int TransactionNumber { get; set; }
        public int TransactionType { get; set; }
        public decimal TotalPurchased { get; set; }
        public Customer Customer { get; set; } = new Customer();
    }

    public class Register
    {
        public int Number { get; set; }
        public int ID { get; set; }
    }

    public class Configuration
    {
        public string StoreName { get; set; } = "";
    }

    /// <summary>The session object handed to hooks.</summary>
    public class Session
    {
        public string ConnectionString { get; set; }
        public Transaction Transaction { get; set; } = new Transaction();
        public Register Register { get; set; } = new Register();
        public Configuration Configuration { get; set; } = new Configuration();
        public Dictionary<int, string> Variables = new Dictionary<int, string>();

        [IndexerName("Variable")]
        public string this[int n] => Variables.TryGetValue(n, out string s) ? s : "";
    }

    public static class Program
    {
        const string Hooks = @"SOFTWARE\Microsoft\Retail Management System\Store Operations\Hooks";

        [STAThread]
        public static void Main(string[] args)
        {
            var a = args.Select(x => x.Split(new[] { '=' }, 2)).ToLookup(x => x[0], x => x[1]);
            string Arg(string name, string dflt = "") => a[name].DefaultIfEmpty(dflt).First();
            var s = new Session { ConnectionString = Arg("db") };
            s.Transaction.TransactionNumber = int.Parse(Arg("number", "1"));
            s.Transaction.TransactionType = int.Parse(Arg("type", "1"));
            s.Transaction.TotalPurchased = decimal.Parse(Arg("total", "0"), CultureInfo.InvariantCulture);
            s.Transaction.Customer.CustomerID = int.Parse(Arg("customer", "0"));
            s.Transaction.Customer.EmailAddress = Arg("email");
            s.Configuration.StoreName = Arg("store");
            s.Register.Number = s.Register.ID = int.Parse(Arg("register", "1"));
            foreach (var v in a.Where(g => g.Key.StartsWith("var")))
                s.Variables[int.Parse(v.Key.Substring(3))] = v.First();

            RegistryKey hooks = Registry.LocalMachine.OpenSubKey(Hooks, true);
            if (hooks == null)
            {
                hooks = Registry.LocalMachine.CreateSubKey(Hooks);
                hooks.SetValue("Count", "0");
            }
            RecordSale(s, a["line"]);

            for (int i = 0; i < Convert.ToInt32((string)hooks.GetValue("Count")); i++)
            {
                RegistryKey hook = hooks.OpenSubKey(i.ToString("000"));
                if ((string)hook?.GetValue("HookType") != "1")
                    continue;
                object addin = Create((string)hook.GetValue("ObjectName"), Arg("addins", "."));
                object result = addin.GetType().InvokeMember("Process", BindingFlags.InvokeMethod, null, addin, new object[] { s });
                Console.WriteLine(hook.GetValue("Caption") + " returned " + result);
            }
            Console.WriteLine("Customer e-mail: " + s.Transaction.Customer.EmailAddress);
        }

        /// <summary>Creates the class whose ProgId is progId from the assemblies in folder.</summary>
        public static object Create(string progId, string folder)
        {
            // The add-in class is found by scanning the DLLs in folder for a matching ProgId
            // attribute, not looked up in the registry as COM creation by ProgId does.
            foreach (string dll in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try { types = Assembly.LoadFrom(dll).GetExportedTypes(); }
                catch { continue; }
                foreach (Type t in types)
                    if (t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId)
                        return Activator.CreateInstance(t);
            }
            throw new Exception("No class has the ProgId " + progId);
        }

        /// <summary>Stores the sale and its lines ("description|quantity|price").</summary>
        public static void RecordSale(Session s, IEnumerable<string> lines)
        {
            using (var conn = new SqlConnection(s.ConnectionString))
            {
                conn.Open();
                new SqlCommand(@"IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'[dbo].[Transaction]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    CREATE TABLE [Transaction] (TransactionNumber INT PRIMARY KEY, StoreName NVARCHAR(50), RegisterNumber INT, CustomerID INT, Total MONEY)
                    IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'[dbo].[TransactionEntry]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    CREATE TABLE TransactionEntry (ID INT IDENTITY PRIMARY KEY, TransactionNumber INT, Description NVARCHAR(255), Quantity FLOAT, Price MONEY)", conn).ExecuteNonQuery();
                var cmd = new SqlCommand("INSERT INTO [Transaction] (TransactionNumber, StoreName, RegisterNumber, CustomerID, Total) VALUES (@N, @S, @R, @C, @T)", conn);
                cmd.Parameters.AddWithValue("@N", s.Transaction.TransactionNumber.ToString());
                cmd.Parameters.AddWithValue("@S", s.Configuration.StoreName);
                cmd.Parameters.AddWithValue("@R", s.Register.Number.ToString());
                cmd.Parameters.AddWithValue("@C", s.Transaction.Customer.CustomerID.ToString());
                cmd.Parameters.AddWithValue("@T", s.Transaction.TotalPurchased.ToString(CultureInfo.InvariantCulture));
                cmd.ExecuteNonQuery();
                foreach (string line in lines)
                {
                    string[] f = line.Split('|');
                    cmd = new SqlCommand("INSERT INTO TransactionEntry (TransactionNumber, Description, Quantity, Price) VALUES (@N, @D, @Q, @P)", conn);
                    cmd.Parameters.AddWithValue("@N", s.Transaction.TransactionNumber.ToString());
                    cmd.Parameters.AddWithValue("@D", f[0]);
                    cmd.Parameters.AddWithValue("@Q", f.Length > 1 ? f[1] : "1");
                    cmd.Parameters.AddWithValue("@P", f.Length > 2 ? f[2] : "0");
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
