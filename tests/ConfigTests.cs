/*
 * xUnit tests for the configuration program's main form. Each test seeds the registry and the
 * TRSEmailReceiptSettings table through Servers, then opens MainFrm with Config. Config is passed
 * one action per form or message box it opens, in the order they appear. Each test then checks the
 * texts in Shown, the Add Ins\RMSEmailReceiptsConfig registry key, the stored setting rows or the
 * files written.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RMSEmailReceiptsConfig;
using Xunit;

namespace Tests
{
    public class ConfigTests : Ui
    {
        /// <summary>
        /// Base directory, where the shipped RMSReceipt.rdl template lies.
        /// </summary>
        static readonly string Exe = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Opens the configuration program's main form; steps answer the forms it opens.</summary>
        DialogResult Config(params Action<Form>[] steps)
        {
            var result = DialogResult.None;
            // MainFrm runs modally. The steps answer the windows it opens one by one, so their
            // count and order must match what the form shows.
            Run(() => result = new MainFrm().ShowDialog(), steps);
            return result;
        }

        static string Text(Form f, string box) => Get<TextBox>(f, box).Text;
        static void Type(Form f, string box, string text) => Get<TextBox>(f, box).Text = text;

        static string Setting(string field) => (string)Servers.Sql("SELECT Setting FROM TRSEmailReceiptSettings WHERE Field = @P0", field);

        [Fact]
        public void LoadShowsStoredSettingsAndCreatesTables()
        {
            Servers.Registry();
            // Email Prompt is stored as "" yet the assertion below expects the box checked, so an
            // empty value counts as true. "TRUE" in capitals also checks the SSL box.
            Servers.Settings("Email Subject", "Your receipt", "Email password", SydaNia.Lib.Encode("pw"), "Email Prompt", "", "Use SSL", "TRUE", "Session Variables", "3, 5");
            string subject = null, pwd = null, template = null, vars = null;
            bool prompt = false, ssl = false;
            Config(f =>
            {
                subject = Text(f, "tbEmailSubject");
                pwd = Text(f, "tbEmailPwd");
                template = Text(f, "tbReceiptTemplate");
                vars = Text(f, "tbSessionVariables");
                prompt = Get<CheckBox>(f, "chkPrompt").Checked;
                ssl = Get<CheckBox>(f, "chkSSL").Checked;
                f.Close();
            });
            // Only the main form appears, so loading raised no message.
            Assert.Equal(new[] { "RMS Email Receipts Addin Configuration" }, Shown);
            Assert.Equal("Your receipt", subject);
            Assert.Equal("pw", pwd);
            Assert.Equal("3, 5", vars);
            Assert.True(prompt);
            Assert.True(ssl);
            // No Receipt Template is stored, so the field falls back to RMSReceipt.rdl beside the
            // MainFrm assembly.
            Assert.Equal(Path.GetDirectoryName(typeof(MainFrm).Assembly.GetModules()[0].FullyQualifiedName) + "\\RMSReceipt.rdl", template);
            // This query throws if the TRSEmailReceiptHQ table is missing, so it checks that
            // loading created the table.
            Servers.Sql("SELECT * FROM TRSEmailReceiptHQ");
        }

        [Fact]
        public void MissingRegistryOpensDbSetupAndCancelCloses()
        {
            // Only the Store Operations key exists, so the program has no database values.
            // Database Setup is the only window shown, and the result is Cancel.
            Key("Store Operations");
            Assert.Equal(DialogResult.Cancel, Config());
            Assert.Equal(new[] { "Database Setup" }, Shown);
        }

        [Fact]
        public void RefusedConnectionAsksAgainAndDbSetupSavesToRegistry()
        {
            // The registry holds the wrong password, so the first connection fails. Ok answers
            // that message, and Database Setup then shows the stored password.
            Servers.Registry("wrong");
            string shownPassword = null;
            Config(Ok, f =>
            {
                shownPassword = Text(f, "tbPassword");
                // A ';' in the password checks that BuildConnectionString keeps it inside the
                // password value. The connection then succeeds and the main form opens.
                Type(f, "tbPassword", "se;cret");
                Click(f, "btnOK");
            }, f => f.Close());
            Assert.Equal(new[] { "Database connection failed", "Database Setup", "RMS Email Receipts Addin Configuration" }, Shown);
            Assert.Equal("wrong", shownPassword);
            var k = Key(@"Add Ins\RMSEmailReceiptsConfig");
            // The registry holds the encoded form; Decode gives back the typed text.
            Assert.Equal("se;cret", SydaNia.Lib.Decode((string)k.GetValue("RMS Password")));
            Assert.Equal(Servers.SqlInstance, k.GetValue("RMS Instance"));
        }

        [Fact]
        public void DbSetupButtonSavesNewValuesAndReloadsOnYes()
        {
            Servers.Registry();
            Servers.Settings("Email Subject", "Stored");
            string subject = null;
            // The edited subject is replaced by the stored one. The setup dialog saves timeout 9,
            // and answering Yes to the reload question reads the settings again.
            Config(f =>
            {
                Type(f, "tbEmailSubject", "Edited");
                Click(f, "btnDBSetup");
                subject = Text(f, "tbEmailSubject");
                f.Close();
            }, d => { Type(d, "tbTimeout", "9"); Click(d, "btnOK"); }, Yes);
            Assert.Equal("9", Key(@"Add Ins\RMSEmailReceiptsConfig").GetValue("DB Timeout"));
            Assert.Equal("Stored", subject);
            Assert.Contains("Would you like to load settings from the database, overwriting the values present now?", Shown);
        }

        [Fact]
        public void UnlicensedSaveIsDisabledAndWrongCodeKeepsItSo()
        {
            Servers.Registry();
            Servers.Settings();
            bool before = true, after = true, bold = false;
            string id = null;
            Config(f =>
            {
                // Without a valid license, btnOK starts disabled and btnLicense is bold.
                before = Get<Button>(f, "btnOK").Enabled;
                bold = Get<Button>(f, "btnLicense").Font.Bold;
                Click(f, "btnLicense");
                after = Get<Button>(f, "btnOK").Enabled;
                f.Close();
            }, l =>
            {
                id = Text(l, "tbLicenseID");
                // The validator rejects this code. Ok answers "Not Validated.", btnOK stays
                // disabled, and no License Code value is written.
                Type(l, "tbLicenseCode", new string('4', 24));
                Click(l, "btnValidate");
                l.Close();
            }, Ok);
            Assert.False(before);
            Assert.True(bold);
            Assert.False(after);
            // The license ID comes from ProgramCode "HQER2", which LicenseFrm sets.
            Assert.Equal(BraroTra.License.GenerateLicenseID("HQER2"), id);
            Assert.Contains("Not Validated.", Shown);
            Assert.Null(Key(@"Add Ins\RMSEmailReceiptsConfig").GetValue("License Code"));
        }

        /// <summary>
        /// Fills every field the save checks and clicks OK. btnOK is enabled by hand because no
        /// license is stored, so each call reaches the save checks.
        /// </summary>
        static void Fill(Form f, string template, string logo = "", string vars = "")
        {
            Type(f, "tbEmailPwd", "pw");
            Type(f, "tbEmailUsername", "shop");
            Type(f, "tbFromEmail", "shop@example.com");
            Type(f, "tbSMTPPort", "25");
            Type(f, "tbSMTPServer", "127.0.0.1");
            Type(f, "tbReplyTo", "help@example.com");
            Type(f, "tbReceiptTemplate", template);
            Type(f, "tbLogoFile", logo);
            Type(f, "tbSessionVariables", vars);
            Get<Button>(f, "btnOK").Enabled = true;
            Click(f, "btnOK");
        }

        [Fact]
        public void SaveRefusesBadInput()
        {
            Servers.Registry();
            Servers.Settings();
            string rdl = Path.Combine(Exe, "RMSReceipt.rdl");
            Config(f =>
            {
                // With the e-mail fields empty, the first click stops at the e-mail check.
                Type(f, "tbReplyTo", "");
                Get<Button>(f, "btnOK").Enabled = true;
                Click(f, "btnOK");
                // Each Fill clears the previous fault and adds the next one, so the messages
                // follow the form's check order. The template is empty, then missing, then the
                // logo is missing, then "3,,5" has an empty item between its commas.
                Fill(f, "");
                Fill(f, "/nowhere.rdl");
                Fill(f, rdl, "/nowhere.png");
                Fill(f, rdl, "", "3,,5");
                f.Close();
            }, Ok, Ok, Ok, Ok, Ok);
            Assert.Equal(new[] { "RMS Email Receipts Addin Configuration", "Email information must be entered", "Receipt template file not set",
                "Receipt template file not found", "Logo image file not found", "Invalid session variable settings" }, Shown);
            // Nothing was saved, so the SMTP Server row is still absent.
            Assert.Null(Setting("SMTP Server"));
        }

        [Fact]
        public void SaveStoresSettingsAndPointsTemplateAtLogo()
        {
            Servers.Registry();
            Servers.Settings();
            string rdl = Path.Combine(Ui.Scratch, "Receipt.rdl"), logo = Path.Combine(Ui.Scratch, "logo.png");
            string shipped = File.ReadAllText(Path.Combine(Exe, "RMSReceipt.rdl"));
            // The copy moves FROM TransactionEntry onto a new line. The StartsWith check below
            // shows that saving keeps the query text with its newline.
            File.WriteAllText(rdl, shipped.Replace(" FROM TransactionEntry", "\nFROM TransactionEntry"));
            // An empty file passes the logo check.
            File.WriteAllText(logo, "");
            var result = Config(f =>
            {
                Type(f, "tbEmailSubject", "Your receipt");
                Get<CheckBox>(f, "chkPrompt").Checked = false;
                Get<CheckBox>(f, "chkNoPrompt").Checked = true;
                Fill(f, rdl, logo, "3, 5");
            });
            Assert.Equal(DialogResult.OK, result);
            // Saving writes 15 setting rows.
            Assert.Equal("15", Servers.Sql("SELECT COUNT(*) FROM TRSEmailReceiptSettings"));
            Assert.Equal("Your receipt", Setting("Email Subject"));
            Assert.Equal("pw", SydaNia.Lib.Decode(Setting("Email password")));
            Assert.NotEqual("pw", Setting("Email password"));
            // Checkbox states are stored as lower-case "true" or "false".
            Assert.Equal("false", Setting("Email Prompt"));
            Assert.Equal("true", Setting("Do Not Prompt to Save"));
            Assert.Equal("false", Setting("Use SSL"));
            Assert.Equal(rdl, Setting("Receipt Template"));
            Assert.Equal("3, 5", Setting("Session Variables"));
            var x = new System.Xml.XmlDocument();
            x.Load(rdl);
            var image = x.GetElementsByTagName("Image")[0];
            Assert.Equal("=\"file:///" + logo + "\"", image["Value"].InnerText);
            Assert.Equal("false", image["Visibility"]["Hidden"].InnerText);
            // The second CommandText is the item query of the edited template.
            Assert.StartsWith("SELECT Description, Quantity, Price\nFROM", x.GetElementsByTagName("CommandText")[1].InnerText);

            // A template whose images have another name is saved unchanged.
            string other = shipped.Replace("\"LogoImage\"", "\"Banner\"");
            // The image is renamed from LogoImage to Banner. The file is then expected to stay
            // exactly the same after saving, so the edit finds the image by that name.
            File.WriteAllText(rdl, other);
            Assert.Equal(DialogResult.OK, Config(f => { Fill(f, rdl, logo); f.Close(); }));
            Assert.Equal(new[] { "RMS Email Receipts Addin Configuration" }, Shown);
            Assert.Equal(other, File.ReadAllText(rdl));
        }

        [Fact]
        public void EmailTestSendsToEachAddressOrShowsTheError()
        {
            Servers.Registry();
            Servers.Settings();
            using (var smtp = new Servers.Smtp())
            {
                string asked = null;
                Config(f =>
                {
                    Type(f, "tbFromEmail", "shop@example.com");
                    Type(f, "tbReplyTo", "help@example.com");
                    Type(f, "tbEmailSubject", "Test subject");
                    Type(f, "tbSMTPServer", "127.0.0.1");
                    Type(f, "tbSMTPPort", smtp.Port.ToString());
                    Click(f, "btnEmailTest");
                    Type(f, "tbSMTPPort", "1");
                    Click(f, "btnEmailTest");
                    f.Close();
                }, p =>
                {
                    asked = Text(p, "tbEmail");
                    Type(p, "tbEmail", "a@example.com;b@example.com");
                    Click(p, "btnOK");
                }, Ok, p => Click(p, "btnOK"), Ok);
                Assert.Equal("shop@example.com", asked);
                // Shown[0] is the main form and Shown[1] the first prompt, so indexes 2 and 4 hold
                // the results of the two test sends. Port 1 makes the second send fail.
                Assert.Equal("Email sent", Shown[2]);
                Assert.StartsWith("There was an error: ", Shown[4]);
                string mail = smtp.Wait();
                Assert.Contains("RCPT TO:<a@example.com>", mail);
                Assert.Contains("RCPT TO:<b@example.com>", mail);
                Assert.Contains("Subject: Test subject", mail);
                Assert.Contains("Reply-To: help@example.com", mail);
            }
        }

        [Fact]
        public void BrowsePutsChosenFileInItsField()
        {
            Servers.Registry();
            Servers.Settings();
            string chosen = null;
            Config(f =>
            {
                Click(f, "btnBrowse");
                chosen = Text(f, "tbReceiptTemplate");
                f.Close();
            }, d =>
            {
                // The file dialog's editable name box is the ComboBox with DropDown style. Typing
                // a full path there and pressing Open chooses that file.
                var names = d.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                names.Text = Path.Combine(Exe, "RMSReceipt.rdl");
                d.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            });
            Assert.Equal(Path.Combine(Exe, "RMSReceipt.rdl"), chosen);
        }

        [Fact]
        public void CancelClosesWithCancel()
        {
            Servers.Registry();
            Servers.Settings();
            // Clicking btnCancel ends the dialog with Cancel.
            Assert.Equal(DialogResult.Cancel, Config(f => Click(f, "btnCancel")));
        }
    }
}
