/*
 * Edits the email-receipt settings that are stored in a SQL Server table, and points the logo
 * image in a receipt template file at a chosen file. On load, the form reads database credentials
 * from the registry and tests a connection, asking again through DBConfig until a connection works
 * or the user cancels. It then checks the stored license code, creates the settings tables if they
 * are absent, and fills the controls through GetSetting. OK checks the input, writes each value
 * back through SetSetting, and rewrites the template through UpdateRDLFile. The fields below hold
 * the connection parts that MainFrm_Load, btnDBSetup_Click and UpdateConnectionString all read and
 * replace.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Xml;
using System.IO;
using EmailReceiptsAddin;

namespace RMSEmailReceiptsConfig
{
    public partial class MainFrm : Form
    {
        /// <summary>
        /// Connection parts read from the registry or returned by DBConfig; UpdateConnectionString
        /// combines them into ConnectionString.
        /// </summary>
        string susername = "";
        string unencryptedpwd = "";
        string sserver = "";
        string sdb = "";
        /// <summary>
        /// Kept as text. It defaults to "30" when the registry has no value.
        /// </summary>
        string sdbTimeout = "";
        /// <summary>
        /// Used by every database call in this form. It is set by UpdateConnectionString or copied
        /// from DBConfig.ConnectionString.
        /// </summary>
        public string ConnectionString;
        /// <summary>
        /// Compared in MainFrm_Load against a generated code; codes shorter than 24 characters are
        /// rejected outright.
        /// </summary>
        string sLicCode = "";
        /// <summary>
        /// Used as the caption of this form's message boxes; Program replaces it at startup with
        /// the result of the package check.
        /// </summary>
        public static string ProgramName = "RMS Email Receipts Configuration";

        public MainFrm()
        {
            InitializeComponent();
        }

        private void MainFrm_Load(object sender, EventArgs e)
        {
            lblVersion.Text = "HQ " + GetType().Assembly.GetName().Version.ToString();
            Boolean bValidLicense;
            SqlConnection conn;

            try
            {
                // populate the connection string
                Boolean bGotRegistry = true;

                RegistryKey subKey;
                subKey = Registry.LocalMachine.OpenSubKey("SOFTWARE");
                if (subKey == null)
                {
                    MessageBox.Show("There appears to be a serious problem in the registry. Cannot load registry settings.");
                    return;
                }
                // If the "Microsoft" key is absent, the chained call throws before the null check,
                // and the outer catch shows the message and closes the form.
                subKey = subKey.OpenSubKey("Microsoft").OpenSubKey("Retail Management System");
                if (subKey == null)
                {
                    MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings.");
                    return;
                }
                // A missing add-in key opens DBConfig first. After OK the key is opened again; if
                // it is still missing, the next OpenSubKey throws into the outer catch.
                RegistryKey addInkey = subKey.OpenSubKey("Add Ins");
                if (addInkey == null)
                {
                    DBConfig dlg = new DBConfig();
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        this.Close();
                        return;
                    }
                    addInkey = subKey.OpenSubKey("Add Ins");
                }
                subKey = addInkey.OpenSubKey("RMSEmailReceiptsConfig");
                if (subKey == null)
                {
                    DBConfig dlg = new DBConfig();
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        this.Close();
                        return;
                    }
                    subKey = addInkey.OpenSubKey("RMSEmailReceiptsConfig");
                }

                // Each missing value clears bGotRegistry, so a single absent entry is enough to
                // open the DBConfig dialog below.
                Object o = subKey.GetValue("RMS Password");
                if (o != null)
                {
                    // The password is stored encoded; SydaNia.Lib.Decode turns it back into the
                    // plain text used in the connection string.
                    unencryptedpwd = SydaNia.Lib.Decode((String)o);
                }
                else
                {
                    bGotRegistry = false;
                }
                o = subKey.GetValue("RMS Username");
                if (o != null)
                {
                    susername = (String)o;
                }
                else
                {
                    bGotRegistry = false;
                }
                o = subKey.GetValue("RMS Instance");
                if (o != null)
                {
                    sserver = (String)o;
                }
                else
                {
                    bGotRegistry = false;
                }
                o = subKey.GetValue("RMS Database");
                if (o != null)
                {
                    sdb = (String)o;
                }
                else
                {
                    bGotRegistry = false;
                }
                sdbTimeout = "30";
                o = subKey.GetValue("DB Timeout");
                if (o != null)
                {
                    sdbTimeout = (String)o;
                }
                else
                {
                    bGotRegistry = false;
                }
                o = subKey.GetValue("License Code");
                if (o != null)
                {
                    // The license code is optional here; a missing value leaves sLicCode empty,
                    // which the check below treats as invalid.
                    sLicCode = ((String)o);
                }

                // The string is built even from partial values; if any were missing, the dialog
                // below replaces it.
                UpdateConnectionString();

                // DBConfig is prefilled with whatever was found, and on OK its five parts and
                // ready-made connection string replace the local ones.
                if (!bGotRegistry)
                {
                    // we need a connection string
                    DBConfig dlg = new DBConfig();
                    dlg.unencryptedpwd = unencryptedpwd;
                    dlg.sdb = sdb;
                    dlg.sserver = sserver;
                    dlg.susername = susername;
                    dlg.sdbTimeout = sdbTimeout;
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        this.Close();
                        return;
                    }
                    ConnectionString = dlg.ConnectionString;
                    unencryptedpwd = dlg.unencryptedpwd;
                    susername = dlg.susername;
                    sserver = dlg.sserver;
                    sdb = dlg.sdb;
                    sdbTimeout = dlg.sdbTimeout;
                }

            } catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.Close();
                return;
            }
            
            // Repeats until the test query succeeds or the user cancels DBConfig. Each round
            // rebuilds the connection from the latest ConnectionString.
            while(true)
            {
                SqlConnection conn2;
                try
                {
                    conn2 = new SqlConnection(ConnectionString);
                } catch
                {
                    // A malformed string ends the load without closing the form, so it stays open
                    // with empty fields.
                    MessageBox.Show("Invalid connection string", ProgramName);
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                Boolean bConnected = false;
                try
                {
                    conn2.Open();
                    SqlCommand cmd2 = conn2.CreateCommand();
                    // Any database has rows in sysobjects, so HasRows is true exactly when the
                    // login and database are usable.
                    cmd2.CommandText = "SELECT top 1 * FROM sysobjects";
                    SqlDataReader reader = cmd2.ExecuteReader();
                    bConnected = reader.HasRows;
                    reader.Close();
                }
                catch (Exception)
                {
                    bConnected = false;
                }
                finally
                {
                    conn2.Close();
                }
                if (bConnected)
                {
                    break;
                }
                else
                {
                    MessageBox.Show("Database connection failed", ProgramName);
                    DBConfig dlg = new DBConfig();
                    dlg.unencryptedpwd = unencryptedpwd;
                    dlg.sdb = sdb;
                    dlg.sserver = sserver;
                    dlg.susername = susername;
                    dlg.sdbTimeout = sdbTimeout;
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        this.Close();
                        return;
                    }
                    ConnectionString = dlg.ConnectionString;
                    unencryptedpwd = dlg.unencryptedpwd;
                    susername = dlg.susername;
                    sserver = dlg.sserver;
                    sdb = dlg.sdb;
                    sdbTimeout = dlg.sdbTimeout;
                }
            }

            // validate the license
            if (sLicCode.Length < 24)
            {
                bValidLicense = false;
            }
            else
            {
                bValidLicense = true;
                String ssLicenseCode = BraroTra.License.GenerateLicenseCode(BraroTra.License.GenerateLicenseID("HQER2"));
                // Only positions where i % 3 is not 0 are compared (1, 2, 4, 5, 7, …, 23).
                // Characters at 0, 3, 6, … 21 may differ, and any mismatch at a compared position
                // makes the license invalid.
                for (int i = 0; i < 24; i++)
                {
                    if (i % 3 != 0 && ssLicenseCode[i] != sLicCode[i])
                    {
                        bValidLicense = false;
                    }
                }
            }

            // Without a valid license, settings can be viewed but not saved; the license button is
            // shown in bold as the way to fix that.
            btnOK.Enabled = bValidLicense;
            if (!bValidLicense)
            {
                btnLicense.Font = new Font(btnLicense.Font, FontStyle.Bold);
            }

            conn = new SqlConnection(ConnectionString);
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                conn.Open();

                SqlCommand cmd = conn.CreateCommand();
                // Both tables are created only when absent, in one batch, so later GetSetting and
                // SetSetting calls can assume TRSEmailReceiptSettings exists.
                cmd.CommandText = "IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'[dbo].[TRSEmailReceiptSettings]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) CREATE TABLE TRSEmailReceiptSettings (ID INT IDENTITY, Field NVARCHAR(256), Setting NVARCHAR(1024)) ";
                cmd.CommandText += 
                    @"IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'[dbo].[TRSEmailReceiptHQ]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1) 
                    CREATE TABLE TRSEmailReceiptHQ (ID INT IDENTITY PRIMARY KEY, StoreID INT DEFAULT 0, CustomerID INT DEFAULT 0,
                    HQID INT DEFAULT 0, AccountNumber NVARCHAR(20), EmailAddress NVARCHAR(255), Updated INT DEFAULT 0, DBTimeStamp TIMESTAMP)";
                cmd.ExecuteNonQuery();

                tbEmailSubject.Text = GetSetting(conn, "Email Subject");
                tbEmailComment.Text = GetSetting(conn, "Email Comment");
                // This mirrors the Encode call in btnOK_Click; the stored password is never shown
                // in its encoded form.
                tbEmailPwd.Text = SydaNia.Lib.Decode(GetSetting(conn, "Email password"));
                tbEmailUsername.Text = GetSetting(conn, "Email username");
                tbFromEmail.Text = GetSetting(conn, "From Email");
                tbSMTPPort.Text = GetSetting(conn, "SMTP Port");
                tbSMTPServer.Text = GetSetting(conn, "SMTP Server");
                // Missing settings come back as "", so SSL defaults to off, while Email Prompt
                // defaults to on because only an explicit "false" clears it.
                chkSSL.Checked = GetSetting(conn, "Use SSL").ToLower() == "true";
                chkPrompt.Checked = GetSetting(conn, "Email Prompt").ToLower() != "false";
                tbReplyTo.Text = GetSetting(conn, "Reply-To");
                String sRecTemplate = GetSetting(conn, "Receipt Template");
                if (sRecTemplate == "")
                {
                    // With no stored template, the path defaults to RMSReceipt.rdl in the folder
                    // of this program's main module.
                    sRecTemplate = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\RMSReceipt.rdl";
                }
                tbReceiptTemplate.Text = sRecTemplate;
                tbLogoFile.Text = GetSetting(conn, "Receipt Logo");
                chkNoPrompt.Checked = GetSetting(conn, "Do Not Prompt to Save").ToLower() == "true";
                chkIgnoreNoEmail.Checked = GetSetting(conn, "Ignore No Email Customers").ToLower() == "true";
                tbSessionVariables.Text = GetSetting(conn, "Session Variables");
            }
            catch (Exception ex)
            {
                // The form stays open after an error; controls filled before the failing call keep
                // their new values.
                MessageBox.Show("There was an error: " + ex.Message, ProgramName);
                return;
            }
            finally
            {
                conn.Close();
            }
        }

        void UpdateConnectionString()
        {
            // Called whenever one of the five connection fields changes, so ConnectionString never
            // lags behind them.
            ConnectionString = PrintReceipt.BuildConnectionString(susername, unencryptedpwd, sserver, sdb, sdbTimeout);
        }

        /// <summary>
        /// Inserts the row when the field is new and updates it otherwise, so saving twice never
        /// adds a second row. A null value is stored as "".
        /// </summary>
        private void SetSetting(SqlConnection conn, String sField, String sSetting)
        {
            if (sSetting == null)
            {
                sSetting = "";
            }
            SqlCommand cmd = conn.CreateCommand();
            // If duplicate rows for one field already exist, the UPDATE changes all of them.
            cmd.CommandText = "IF NOT EXISTS (SELECT ID FROM TRSEmailReceiptSettings WHERE Field = @FLD) INSERT INTO TRSEmailReceiptSettings (Field, Setting) VALUES (@FLD, @VAL) ELSE UPDATE TRSEmailReceiptSettings SET Setting = @VAL WHERE Field = @FLD ";
            cmd.Parameters.Add("@FLD", SqlDbType.NVarChar).Value = sField;
            cmd.Parameters.Add("@VAL", SqlDbType.NVarChar).Value = sSetting;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns "" when the field has no row; a NULL Setting also becomes "" through
        /// DBNull.ToString. Callers use that empty result to choose their defaults. The connection
        /// must already be open.
        /// </summary>
        private String GetSetting(SqlConnection conn, String sField)
        {
            String sSetting = "";
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "SELECT Setting FROM TRSEmailReceiptSettings WHERE Field = @FLD ";
            cmd.Parameters.Add("@FLD", SqlDbType.NVarChar).Value = sField;
            SqlDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // Only the first row is read if several share the field name.
                sSetting = reader[0].ToString();
            }
            reader.Close();
            return sSetting;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // All six email fields are required, even though the test email can be sent without
            // saving.
            if(tbEmailPwd.Text == "" || tbEmailUsername.Text == "" || tbFromEmail.Text == "" || tbSMTPPort.Text == "" || tbSMTPServer.Text == "" || tbReplyTo.Text == "") 
            {
                MessageBox.Show("Email information must be entered", ProgramName);
                return;
            }

            if (tbReceiptTemplate.Text == "")
            {
                MessageBox.Show("Receipt template file not set", ProgramName);
                return;
            }

            // The template must exist because UpdateRDLFile reads and rewrites it after the
            // settings are saved. The logo is optional, but a path that is given must exist.
            if (!File.Exists(tbReceiptTemplate.Text))
            {
                MessageBox.Show("Receipt template file not found", ProgramName);
                return;
            }

            if (tbLogoFile.Text != "" && !File.Exists(tbLogoFile.Text))
            {
                MessageBox.Show("Logo image file not found", ProgramName);
                return;
            }

            // Checks the comma-separated list of integers. For "3, 5, 2, 1", the loop parses 3, 5
            // and 2 at each comma, then parses 1 when no comma is left. A trailing comma ("3,")
            // empties s and is accepted; an empty item ("3,,5") fails to convert and is rejected.
            // The text is saved as typed.
            if (tbSessionVariables.Text != "")
            {
                String s = tbSessionVariables.Text;
                while (s.Length > 0)
                {
                    int i = s.IndexOf(",");
                    if (i == -1)
                    {
                        try
                        {
                            Convert.ToInt32(s.Trim());
                        }
                        catch
                        {
                            MessageBox.Show("Invalid session variable settings", ProgramName);
                            return;
                        }
                        break;
                    }
                    try
                    {
                        Convert.ToInt32(s.Substring(0, i).Trim());
                    }
                    catch
                    {
                        MessageBox.Show("Invalid session variable settings", ProgramName);
                        return;
                    }
                    s = s.Substring(i + 1).Trim();
                }
            }

            SqlConnection conn;
            conn = new SqlConnection(ConnectionString);
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                conn.Open();

                SetSetting(conn, "Email Subject", tbEmailSubject.Text);
                SetSetting(conn, "Email Comment", tbEmailComment.Text);
                SetSetting(conn, "From Email", tbFromEmail.Text);
                SetSetting(conn, "Email username", tbEmailUsername.Text);
                // Encoded here and decoded in MainFrm_Load, so the table never holds the plain
                // password.
                SetSetting(conn, "Email password", SydaNia.Lib.Encode(tbEmailPwd.Text));
                SetSetting(conn, "SMTP Server", tbSMTPServer.Text);
                SetSetting(conn, "SMTP Port", tbSMTPPort.Text);
                // Booleans are stored as lowercase "true"/"false", the form that MainFrm_Load
                // compares against.
                SetSetting(conn, "Use SSL", chkSSL.Checked.ToString().ToLower());
                SetSetting(conn, "Email Prompt", chkPrompt.Checked.ToString().ToLower());
                SetSetting(conn, "Reply-To", tbReplyTo.Text);
                SetSetting(conn, "Receipt Template", tbReceiptTemplate.Text);
                SetSetting(conn, "Receipt Logo", tbLogoFile.Text);
                SetSetting(conn, "Do Not Prompt to Save", chkNoPrompt.Checked.ToString().ToLower());
                SetSetting(conn, "Ignore No Email Customers", chkIgnoreNoEmail.Checked.ToString().ToLower());
                SetSetting(conn, "Session Variables", tbSessionVariables.Text);

                // Runs after all settings are written; if the template rewrite throws, the
                // settings stay saved but the dialog remains open with the error shown.
                UpdateRDLFile();
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error: " + ex.Message, ProgramName);
                return;
            }
            finally
            {
                conn.Close();
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Points the template's logo image at tbLogoFile and sets its Hidden flag, then saves the
        /// file in place. Templates without an Image element named LogoImage are left unchanged.
        /// </summary>
        void UpdateRDLFile()
        {
            String sImageFilename;
            if (tbLogoFile.Text != "")
            {
                sImageFilename = "=\"file:///" + tbLogoFile.Text.Replace("\\", "/") + "\"";
            }
            else
            {
                sImageFilename = "";
            }
            String sRDLfilename = tbReceiptTemplate.Text;
            String sRDLContents = File.ReadAllText(sRDLfilename);

            XmlDocument xdRDL = new XmlDocument();
            // With no resolver, loading does not fetch any external DTDs or entities that the
            // template refers to.
            xdRDL.XmlResolver = null;
            xdRDL.LoadXml(sRDLContents);

            XmlNodeList imageNodes = xdRDL.GetElementsByTagName("Image");
            if (imageNodes == null || imageNodes.Count == 0)
            {
                return;
            }
            XmlNode imageNodeToChange = null;
            XmlNode visibilityNode = null;
            // Picks the first Image element with children whose first attribute value is
            // "LogoImage". Only the first attribute is examined, because the inner loop breaks
            // after it.
            foreach (XmlNode xn in imageNodes)
            {
                if (xn.HasChildNodes)
                {
                    if (xn.Attributes != null && xn.Attributes.Count > 0)
                    {
                        foreach(Object attr in xn.Attributes) {
                            if(((XmlAttribute)attr).Value == "LogoImage") {
                                imageNodeToChange = xn;
                            }
                            break;
                        }
                    }
                    if (imageNodeToChange != null)
                    {
                        break;
                    }
                }
            }
            // A template with no LogoImage element is left untouched too.
            if (imageNodeToChange == null)
            {
                return;
            }
            foreach (XmlNode inner in imageNodeToChange.ChildNodes)
            {
                if (inner.Name == "Value")
                {
                    // The existing Value text is kept when no logo is set, so clearing the logo
                    // only changes the Hidden flag.
                    if (inner.FirstChild != null && inner.FirstChild.Value != sImageFilename && sImageFilename != "")
                    {
                        inner.FirstChild.Value = sImageFilename;
                    }
                }
                else if (inner.Name == "Visibility")
                {
                    visibilityNode = inner;
                }
            }
            String sVisible = "";
            // Hidden is "true" when no logo file is set and "false" when one is.
            if (sImageFilename == "")
            {
                sVisible = "true";
            }
            else
            {
                sVisible = "false";
            }
            if (visibilityNode == null)
            {
                // New nodes take the Image element's namespace so they fall under the same report
                // schema as their parent.
                XmlNode vNode = xdRDL.CreateNode(XmlNodeType.Element, "Visibility", imageNodeToChange.NamespaceURI);
                XmlNode hNode = xdRDL.CreateNode(XmlNodeType.Element, "Hidden", imageNodeToChange.NamespaceURI);

                hNode.InnerText = sVisible;
                vNode.AppendChild(hNode);
                imageNodeToChange.AppendChild(vNode);
            }
            else
            {
                // Any other content of an existing Visibility element is replaced by the single
                // Hidden element.
                visibilityNode.InnerXml = "<Hidden>" + sVisible + "</Hidden>";
            }

            MemoryStream memStream = new MemoryStream();
            // Saves to memory as indented UTF-8, so the text can be reworked before the file is
            // overwritten.
            XmlTextWriter xtw = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);

            xtw.IndentChar = ' ';
            xtw.Formatting = Formatting.Indented;
            xdRDL.Save(xtw);
            // Everything up to and including the first line feed of the saved text is dropped, and
            // this declaration line is put in front instead. Saved text with no line feed would
            // leave only the declaration.
            sRDLContents = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";

            String sWritten = System.Text.Encoding.UTF8.GetString(memStream.ToArray());
            Boolean bPastFirstLine = false;
            for (int i = 0; i < sWritten.Length; i++)
            {
                char c;
                c = sWritten[i];
                if (c == 10 && !bPastFirstLine)
                {
                    bPastFirstLine = true;
                    continue;
                }
                if (bPastFirstLine)
                {
                    sRDLContents += c;
                }
            }

            // Overwrites the template that was read, so the file given by the user must be
            // writable.
            File.WriteAllText(sRDLfilename, sRDLContents);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            // Opens at the current path; Cancel leaves the text box unchanged.
            dlg.FileName = tbReceiptTemplate.Text;
            dlg.Filter = "Reports (*.rdl)|*.rdl;|All files (*.*)|*.*";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            tbReceiptTemplate.Text = dlg.FileName;
        }

        private void btnBrowseImg_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = tbLogoFile.Text;
            dlg.Filter = "Image Files(*.bmp;*.jpg;*.gif;*.png)|*.bmp;*.jpg;*.gif;*.png|All files (*.*)|*.*";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            tbLogoFile.Text = dlg.FileName;
        }

        /// <summary>
        /// Replaces the connection parts only when DBConfig returns OK. Answering Yes then reruns
        /// the whole load sequence, including the registry read, connection test, license check and
        /// field refresh.
        /// </summary>
        private void btnDBSetup_Click(object sender, EventArgs e)
        {
            DBConfig dlg = new DBConfig();
            dlg.susername = susername;
            dlg.unencryptedpwd = unencryptedpwd;
            dlg.sserver = sserver;
            dlg.sdb = sdb;
            dlg.sdbTimeout = sdbTimeout;
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            susername = dlg.susername;
            unencryptedpwd = dlg.unencryptedpwd;
            sserver = dlg.sserver;
            sdb = dlg.sdb;
            sdbTimeout = dlg.sdbTimeout;
            UpdateConnectionString();

            if (MessageBox.Show("Would you like to load settings from the database, overwriting the values present now?", ProgramName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MainFrm_Load(sender, e);
            }
        }

        private void btnLicense_Click(object sender, EventArgs e)
        {
            LicenseFrm dlg = new LicenseFrm();
            dlg.ShowDialog();
            // Button emphasis and the OK button follow the license dialog's outcome, whatever the
            // earlier check found.
            if (!dlg.bLicensed)
            {
                btnLicense.Font = new Font(btnLicense.Font, FontStyle.Bold);
            }
            else
            {
                btnLicense.Font = new Font(btnLicense.Font, FontStyle.Regular);
            }
            btnOK.Enabled = dlg.bLicensed;
        }

        static bool OurCertificateValidation(Object s,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors) { 
            // Accepts a server certificate only when the platform reports no policy errors.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Sends the current, unsaved settings as a test message to addresses that the user
        /// confirms in PromptFrm, prefilled with the sender address.
        /// </summary>
        private void btnEmailTest_Click(object sender, EventArgs e)
        {

            Cursor = Cursors.WaitCursor;
            try
            {
                PromptFrm dlg = new PromptFrm();
                dlg.sEmailAddress = tbFromEmail.Text;
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // ServicePointManager is static, so this callback applies to every later TLS
                // connection in the process, not only this send.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(OurCertificateValidation);
                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();

                String sEmailAddress = dlg.sEmailAddress;
                // Splits on semicolons and skips empty entries. "a@x; b@y;" adds a@x and b@y, and
                // the empty remainder after the last semicolon is ignored.
                while (sEmailAddress.Contains(";")) {
                    int nSemi = sEmailAddress.IndexOf(";");
                    String sEmail = sEmailAddress.Substring(0, nSemi).Trim();
                    if (sEmail != "")
                    {
                        message.To.Add(sEmail);
                    }
                    sEmailAddress = sEmailAddress.Substring(nSemi+1);
                }
                String sOneEmail = sEmailAddress.Trim();
                if (sOneEmail != "")
                {
                    message.To.Add(sOneEmail);
                }
                message.From = new System.Net.Mail.MailAddress(tbFromEmail.Text);
                message.Subject = tbEmailSubject.Text;
                message.Body = tbEmailComment.Text;
                message.ReplyToList.Add(tbReplyTo.Text);
                // A non-numeric port, or an address that MailAddress or ReplyToList rejects,
                // throws into the outer catch before any send is tried.
                int nSMTPPort = Convert.ToInt32(tbSMTPPort.Text);
                System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(tbSMTPServer.Text)
                {
                    EnableSsl = chkSSL.Checked,
                    Credentials = new System.Net.NetworkCredential()
                    {
                        UserName = tbEmailUsername.Text,
                        Password = tbEmailPwd.Text
                    },
                    Port = nSMTPPort
                };

                try
                {
                    smtpClient.Send(message);
                    MessageBox.Show("Email sent", ProgramName);
                }
                catch (Exception ex)
                {
                    // Send failures are reported here, so only the setup errors above reach the
                    // outer handler.
                    MessageBox.Show("There was an error: " + ex.Message, ProgramName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error: " + ex.Message, ProgramName);
                return;
            }
            finally
            {
                // Restores the cursor on every path, including when the prompt is cancelled.
                Cursor = Cursors.Default;
            }

        }
    }
}
