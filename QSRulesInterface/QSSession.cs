using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace QSRulesInterface
{
	/// <summary>
	/// Wraps the session object that the POS hands to a hook, reading it by late binding.
	/// </summary>
	public class QSSession
	{
		public object Session;
		public string SQLCommand = "";
		private string settingsTable;

		public QSSession(object session, string settingsTable)
		{
			this.Session = session;
			this.settingsTable = settingsTable;
		}

		/// <summary>
		/// Reads the property name of a host object; args index a parameterized property.
		/// </summary>
		public static object Get(object o, string name, object[] args)
		{
			return o.GetType().InvokeMember(name, BindingFlags.GetProperty, null, o, args);
		}

		public QSTransaction Transaction
		{
			get
			{
				return new QSTransaction(Get(this.Session, "Transaction", null));
			}
		}

		public QSConfiguration Configuration
		{
			get
			{
				return new QSConfiguration(Get(this.Session, "Configuration", null));
			}
		}

		public QSRegister Register
		{
			get
			{
				return new QSRegister(this);
			}
		}

		/// <summary>
		/// The host's session variable n, "" when it has none.
		/// </summary>
		public string GetStrVariable(int n)
		{
			return Convert.ToString(Get(this.Session, "Variable", new object[] { n }));
		}

		private SqlConnection Open()
		{
			SqlConnection conn = new SqlConnection((string) Get(this.Session, "ConnectionString", null));
			conn.Open();
			return conn;
		}

		/// <summary>
		/// Runs SQLCommand on the host's database.
		/// </summary>
		public void ExecSQLQuery()
		{
			using (SqlConnection conn = this.Open())
				new SqlCommand(this.SQLCommand, conn).ExecuteNonQuery();
		}

		/// <summary>
		/// The Setting stored for sField in the settings table, "" when absent.
		/// </summary>
		public string GetSetting(string sField)
		{
			using (SqlConnection conn = this.Open())
			{
				SqlCommand cmd = new SqlCommand("SELECT Setting FROM " + this.settingsTable + " WHERE Field = @FLD", conn);
				cmd.Parameters.Add("@FLD", SqlDbType.NVarChar).Value = sField;
				return Convert.ToString(cmd.ExecuteScalar());
			}
		}
	}
}
