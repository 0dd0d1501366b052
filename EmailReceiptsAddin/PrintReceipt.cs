/*
 * For sales, layaway, work order and back order transactions with a positive purchase total, this
 * add-in renders the transaction's receipt to a PDF and emails it to the customer. Process filters
 * the transaction, checks the registry licence, ensures a tracking table exists, works out the
 * address from the customer record and an optional prompt, gathers session-variable text and hands
 * off to EmailReceipt. EmailReceipt builds the connection string from registry values, has
 * ReportFrm write the PDF next to the add-in assembly, and sends it with SMTP settings read
 * through the session. The qs and ConnectionString fields are shared across these steps, so
 * EmailReceipt depends on Process having set qs first. Errors are shown in message boxes rather
 * than thrown to the host.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using QSRulesInterface;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace EmailReceiptsAddin {
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("EmailReceiptsAddin.PrintReceipt")]
    [ComVisible(true)]
    public class PrintReceipt {
        public const string AddinName = "RMS Email Receipts";

        /// <summary>
        /// Created at the start of each Process call and read later by EmailReceipt for settings,
        /// register, store and transaction data, so EmailReceipt needs Process to have run first.
        /// </summary>
        private QSSession qs;

        /// <summary>
        /// Filled by UpdateConnectionString and passed to both ReportFrm and the SqlConnection in
        /// EmailReceipt.
        /// </summary>
        private string ConnectionString;

        /// <summary>
        /// Returns true when the transaction is skipped, unlicensed, cancelled at the prompt or
        /// left with no address. It returns false only when an exception is caught here or when
        /// EmailReceipt returns false.
        /// </summary>
        public bool Process(object session) {
            bool bRetVal = false;
            try {
                qs = new QSSession(session, "TRSEmailReceiptSettings");
                //don't run for anything except sales
                if (qs.Transaction.TransactionType != TransactionTypeEnum.Sales
                    && qs.Transaction.TransactionType != TransactionTypeEnum.Layaway
                    && qs.Transaction.TransactionType != TransactionTypeEnum.WorkOrder
                    && qs.Transaction.TransactionType != TransactionTypeEnum.BackOrder
                    )
                    return true;
                //don't run for return
                if (qs.Transaction.TotalPurchased <= 0)
                    return true;

                if (!IsLicensed()) {
                    MessageBox.Show("Add-in must be licensed", AddinName);
                    return true;
                }

                //create the table if it doesn't exist
                qs.SQLCommand = @"IF NOT EXISTS (SELECT * FROM sysobjects WHERE id = object_id(N'[dbo].[TRSEmailReceiptHQ]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)
                    CREATE TABLE TRSEmailReceiptHQ (ID INT IDENTITY PRIMARY KEY, StoreID INT DEFAULT 0, CustomerID INT DEFAULT 0,
                    HQID INT DEFAULT 0, AccountNumber NVARCHAR(20), EmailAddress NVARCHAR(255), Updated INT DEFAULT 0, DBTimeStamp TIMESTAMP)
                    ";
                // The IF NOT EXISTS guard lets this run on every call without failing once the
                // table exists.
                qs.ExecSQLQuery();
                
                string sEmailAddress = "";
                // A CustomerID of zero or less means no customer record is attached, so the
                // address starts out empty.
                bool bCustomerExists = qs.Transaction.Customer.CustomerID > 0;
                if (bCustomerExists)
                    sEmailAddress = qs.Transaction.Customer.EmailAddress;
                // The prompt is on unless the setting is exactly "false" in any case, so a blank
                // setting still prompts. The other flags need an explicit "true".
                bool bUsePrompt = qs.GetSetting("Email Prompt").ToLower() != "false";
                bool bNoSavePrompt = qs.GetSetting("Do Not Prompt to Save").ToLower() == "true";

                //check email address and prompt for new one
                bool bIgnoreFailures = qs.GetSetting("Ignore No Email Customers").ToLower() == "true";
                bool bValidEmail = (sEmailAddress.Contains("@") && sEmailAddress.Contains("."));
                bool bUpdateCustomer = false;

                //skip email if ignore failures and no address
                if (!bValidEmail && bIgnoreFailures)
                    return true;

                if (bUsePrompt) {
                    // The dialog is seeded from the customer record, not from sEmailAddress, and
                    // gets the flags it needs to decide whether to offer saving the address.
                    var frm = new PromptFrm { bCustomerExists = bCustomerExists, bNoSavePrompt = bNoSavePrompt, sEmailAddress = qs.Transaction.Customer.EmailAddress };
                    var result = frm.ShowDialog();
                    if (result != DialogResult.OK)
                        //exit if they cancelled email form
                        return true;
                    //new email address supplied
                    sEmailAddress = frm.sEmailAddress;
                    bUpdateCustomer = frm.bUpdateCustomer;
                }

                //either we don't prompt or they've entered a different email address
                if (bUpdateCustomer && qs.Transaction.Customer.EmailAddress != sEmailAddress)
                    qs.Transaction.Customer.EmailAddress = sEmailAddress;
                //still no email? shouldn't get here
                if (sEmailAddress == "")
                    bRetVal = true;
                else {
                    //see if we need to add session variables
                    string sVars = qs.GetSetting("Session Variables");
                    // Each non-blank variable's text ends up on its own line and is passed to the
                    // report as custom text. For example, "3, x,7" appends variable 3, skips "x"
                    // because it fails to convert and stays 0, then on "7" finds no comma, appends
                    // variable 7 and stops. A trailing comma, as in "3,", leaves an empty string
                    // and ends the loop.
                    string sSessionVars = "";
                    while (sVars.Length > 0) {
                        int iPos = sVars.IndexOf(",");
                        int iVar = 0;
                        if (iPos == -1) {
                            //no comma - just one value and leave
                            try {
                                iVar = Convert.ToInt32(sVars.Trim());
                            } catch {
                            }
                            // In the last-value branch both a zero and a blank text end the loop,
                            // just as the normal path does.
                            if (iVar == 0)
                                break;
                            string sText = qs.GetStrVariable(iVar);
                            if (sText.Trim() == "")
                                break;
                            sSessionVars += sText + Environment.NewLine;
                            break;
                        }
                        //get the first variable for processing
                        try {
                            iVar = Convert.ToInt32(sVars.Substring(0, iPos).Trim());
                        } catch {
                        }
                        //grab the session variable
                        if (iVar != 0) {
                            string sText = qs.GetStrVariable(iVar);
                            if (sText.Trim() != "")
                                sSessionVars += sText + Environment.NewLine;
                        }
                        //position to the next value
                        sVars = sVars.Substring(iPos + 1).Trim();
                    }

                    //try to email the receipt
                    bRetVal = EmailReceipt(sEmailAddress, sSessionVars);
                }
            }
            catch (Exception ex) {
                MessageBox.Show("There was an error: " + ex.Message, AddinName);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Checks the machine level registry key to see if the license is valid
        /// </summary>
        /// <returns></returns>
        public bool IsLicensed() {
            // Returns false when the Add Ins key is absent or the stored code is shorter than 24
            // characters. A missing RMSEmailReceiptsConfig key fails on GetValue and lands in the
            // catch, which shows the message and returns false.
            string sLicense = "";
            try {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE");
                rk = rk.OpenSubKey("Microsoft").OpenSubKey("Retail Management System").OpenSubKey("Add Ins");
                if (rk == null)
                    return false;
                rk = rk.OpenSubKey("RMSEmailReceiptsConfig");
                object oVal = rk.GetValue("License Code");
                if (oVal != null)
                    sLicense = (string) oVal;
            }
            catch (Exception ex) {
                MessageBox.Show("There was an error: " + ex.Message, AddinName);
                return false;
            }
            //minimum size is 24 bytes
            if (sLicense.Length < 24)
                return false;
            // The stored code is checked against an ID made from the fixed string "HQER2".
            return BraroTra.License.VerifyLicense(sLicense, BraroTra.License.GenerateLicenseID("HQER2"));
        }

        private static string CleanInput(string strIn) {
            // Replace invalid characters with empty strings.
            try {
                // Any character that is not a word character, dot, @ or hyphen becomes "_", so a
                // store name such as "Main St. #1" becomes "Main_St.__1". A null name throws, and
                // the catch returns the fixed "__-__".
                return Regex.Replace(strIn, @"[^\w\.@-]", "_", RegexOptions.None);
            }
            catch {
                return "__-__";
            }
        }

        /// <summary>
        /// Returns false if the connection string cannot be built, settings are missing, the PDF
        /// was not produced, or an exception reaches the outer catch. A failed Send is only
        /// reported, and the method still returns true.
        /// </summary>
        public bool EmailReceipt(string sEmailAddr, string sCustomText="") {
            //first, update the connection string
            if (!UpdateConnectionString())
                return false;

            string sAppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) ?? "";
            // The file is named store_register_transaction.pdf, for example
            // "Main_St.__1_2_1045.pdf" for register 2, transaction 1045, and it is placed in the
            // add-in's own folder.
            string sPDF = CleanInput(qs.Configuration.storeName) + "_" + qs.Register.Number + "_" + qs.Transaction.TransactionNumber + ".pdf";
            string sPDFPath = sAppFolder + @"\" + sPDF;

            //remove previous attempts - locked by receipt printer in use
            foreach (string sFile in Directory.GetFiles(sAppFolder, "*.pdf")) {
                // Only PDFs last written more than a month ago are removed. A delete that throws
                // here is outside this method's try and reaches the catch in Process.
                if (File.GetLastWriteTime(sFile) < DateTime.Now.AddMonths(-1))
                    File.Delete(sFile);
            }

            var frm = new ReportFrm {
                ConnectionString = ConnectionString,
                TransactionNumber = qs.Transaction.TransactionNumber,
                sEmailReceiptFilePath = sPDFPath,
                sCustomText = sCustomText
            };
            var objConn = new SqlConnection(ConnectionString);
            Cursor.Current = Cursors.WaitCursor;

            // Opening the connection first means an unreachable database lands in the catch below
            // and returns false before any report or mail work starts.
            try {
                objConn.Open();

                string sTemplate = qs.GetSetting("Receipt Template");
                string sFromEmail = qs.GetSetting("From Email");
                string sEmailUser = qs.GetSetting("Email username");
                string sEmailPass = SydaNia.Lib.Decode(qs.GetSetting("Email password"));
                string sHost = qs.GetSetting("SMTP Server");
                // Port 25 is kept whenever the SMTP Port setting fails to convert, for example
                // when it is empty.
                int iPort = 25;
                string sPort = qs.GetSetting("SMTP Port");
                try {
                    iPort = Convert.ToInt32(sPort);
                }
                catch {
                }
                bool bUseSSL = qs.GetSetting("Use SSL").ToLower() == "true";
                string sComment = qs.GetSetting("Email Comment");
                string sSubject = qs.GetSetting("Email Subject");
                string sReplyTo = qs.GetSetting("Reply-To");

                // The password is checked after decoding, and port, subject, comment, reply-to and
                // SSL are allowed to be blank.
                if (sTemplate == "" || sEmailPass == "" || sEmailUser == "" || sHost == "" || sFromEmail == "") {
                    MessageBox.Show("E-Mail settings have not been set. Cannot email.", AddinName);
                    return false;
                }

                frm.sFilename = sTemplate;
                // The existence check that follows relies on the report writing its output to
                // sEmailReceiptFilePath.
                frm.Go();

                if (!File.Exists(sPDFPath)) {
                    MessageBox.Show("PDF not found", AddinName);
                    return false;
                }

                // ServicePointManager is static, so this callback applies to every TLS connection
                // in the process from here on.
                ServicePointManager.ServerCertificateValidationCallback = OurCertificateValidation;

                var objMail = new MailMessage();
                string[] sEmails = sEmailAddr.Split(';');
                foreach (string sAddress in sEmails.Where(sAddress => sAddress.Trim() != ""))
                    objMail.To.Add(sAddress.Trim());
                objMail.From = new MailAddress(sFromEmail);
                objMail.Subject = sSubject;
                objMail.Body = sComment;
                if (!string.IsNullOrWhiteSpace(sReplyTo))
                    objMail.ReplyToList.Add(sReplyTo);

                var objAttachment = new Attachment(sPDFPath);
                objMail.Attachments.Add(objAttachment);

                var objSmtp = new SmtpClient(sHost) { EnableSsl = bUseSSL, Credentials = new NetworkCredential { UserName = sEmailUser, Password = sEmailPass }, Port = iPort };
                try {
                    objSmtp.Send(objMail);
                }
                catch (Exception ex) {
                    MessageBox.Show("There was an error: " + ex.Message, AddinName);
                }
                // Disposing the attachment closes its stream on the PDF, so the file is no longer
                // held open by this method.
                objMail.Attachments.Clear();
                objAttachment.Dispose();
            }
            catch (Exception ex) {
                MessageBox.Show("There was an error: " + ex.Message, AddinName);
                return false;
            }
            finally {
                // Runs on every exit path after the connection object is created, including the
                // early returns for missing settings or a missing PDF.
                objConn.Close();
            }
            return true;
        }

        private static bool OurCertificateValidation(object s, X509Certificate certificate,
                                                    X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            // A certificate is accepted only when the platform reported no policy errors at all.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Pulls the database connection information from the registry to create the connection string
        /// </summary>
        /// <returns></returns>
        private bool UpdateConnectionString() {
            // Each of the five registry values is required. A missing one clears bSuccess, and all
            // are read before the single exception that reports the problem.
            string sRMSUser = "";
            string sRMSPass = "";
            string sInstance = "";
            string sDatabase = "";
            string sTimeout = "";
            try {
                bool bSuccess = true;
                RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE");
                if (rk == null)
                    throw new Exception("There appears to be a serious problem in the registry. Cannot load registry settings.");
                // A missing "Microsoft" key makes the chained OpenSubKey call throw, and that
                // exception also ends in the catch below.
                RegistryKey rkRMS = rk.OpenSubKey("Microsoft").OpenSubKey("Retail Management System");
                if (rkRMS == null)
                    throw new Exception("There appears to be a problem in the registry. Cannot load registry settings.");
                RegistryKey rkAddIns = rkRMS.OpenSubKey("Add Ins");
                if (rkAddIns == null)
                    throw new Exception("Program not yet configured.");
                RegistryKey rkConfig = rkAddIns.OpenSubKey("RMSEmailReceiptsConfig");
                if (rkConfig == null)
                    throw new Exception("Program not yet configured.");

                object oVal = rkConfig.GetValue("RMS Password");
                if (oVal != null)
                    sRMSPass = SydaNia.Lib.Decode((string) oVal);
                else
                    bSuccess = false;

                oVal = rkConfig.GetValue("RMS Username");
                if (oVal != null)
                    sRMSUser = (string) oVal;
                else
                    bSuccess = false;
                oVal = rkConfig.GetValue("RMS Instance");
                if (oVal != null)
                    sInstance = (string) oVal;
                else
                    bSuccess = false;
                oVal = rkConfig.GetValue("RMS Database");
                if (oVal != null)
                    sDatabase = (string) oVal;
                else
                    bSuccess = false;
                oVal = rkConfig.GetValue("DB Timeout");
                // "30" is only a placeholder here, because a missing DB Timeout value still clears
                // bSuccess and the method returns false.
                sTimeout = "30";
                if (oVal != null)
                    sTimeout = (string) oVal;
                else
                    bSuccess = false;

                if (!bSuccess)
                    throw new Exception("Registry access is required to continue");

            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AddinName);
                return false;
            }
            // The connection string is only replaced after every value was read, so a failed call
            // leaves the previous value in place.
            ConnectionString = BuildConnectionString(sRMSUser, sRMSPass, sInstance, sDatabase, sTimeout);
            return true;
        }

        /// <summary>
        /// The SQL Server connection string for these values, also used by the configuration program.
        /// The builder quotes a value holding ';', '=' or quotes, so it stays one value.
        /// </summary>
        public static string BuildConnectionString(string sUser, string sPassword, string sServer, string sDatabase, string sTimeout) {
            // With timeout "30" the result includes Connect Timeout=30, and integrated security is
            // off, so the SQL login from the registry is used.
            return new System.Data.Common.DbConnectionStringBuilder { ["integrated security"] = false, ["User ID"] = sUser, ["server"] = sServer,
                ["Password"] = sPassword, ["persist security info"] = false, ["Database"] = sDatabase, ["Connect Timeout"] = sTimeout }.ConnectionString;
        }

    }
}
