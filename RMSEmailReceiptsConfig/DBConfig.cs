/*
 * Dialog for the database login: callers set the public fields before showing it and read them
 * back after it returns OK. On OK it builds ConnectionString from the typed values and stores them
 * under the Add Ins\RMSEmailReceiptsConfig registry key, closing only when that write succeeds.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RMSEmailReceiptsConfig
{
    /// <summary>
    /// Database connection dialog. OK saves the values to the registry, where MainFrm and the add-in read them.
    /// </summary>
    public partial class DBConfig : Form
    {
        public string susername = "";
        public string unencryptedpwd = "";
        public string sserver = "";
        public string sdb = "";
        /// <summary>
        /// Kept as the text typed; no number check is made here, so it goes as-is to
        /// BuildConnectionString and the registry.
        /// </summary>
        public string sdbTimeout = "30";
        public string ConnectionString;

        public DBConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load copies the fields into the boxes, so they must be set before ShowDialog to be
        /// shown.
        /// </summary>
        private void DBConfig_Load(object sender, EventArgs e)
        {
            tbUsername.Text = susername;
            tbPassword.Text = unencryptedpwd;
            tbServer.Text = sserver;
            tbDatabase.Text = sdb;
            tbTimeout.Text = sdbTimeout;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            susername = tbUsername.Text;
            unencryptedpwd = tbPassword.Text;
            sserver = tbServer.Text;
            sdb = tbDatabase.Text;
            sdbTimeout = tbTimeout.Text;
            // Built before the registry write, so ConnectionString holds the new values even when
            // that write fails and the dialog stays open.
            ConnectionString = EmailReceiptsAddin.PrintReceipt.BuildConnectionString(susername, unencryptedpwd, sserver, sdb, sdbTimeout);
            try
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Retail Management System\Add Ins\RMSEmailReceiptsConfig");
                rk.SetValue("RMS Username", susername);
                // Only the password is encoded before storing; the tests read it back with
                // SydaNia.Lib.Decode.
                rk.SetValue("RMS Password", SydaNia.Lib.Encode(unencryptedpwd));
                rk.SetValue("RMS Instance", sserver);
                rk.SetValue("RMS Database", sdb);
                rk.SetValue("DB Timeout", sdbTimeout);
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error writing to the registry. Please ensure permissions are properly set. " + ex.Message, MainFrm.ProgramName);
                // Leaving without setting DialogResult keeps the dialog open, so the user can
                // correct the values or cancel.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
