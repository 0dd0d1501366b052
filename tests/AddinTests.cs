/*
 * xUnit tests for the e-mail receipt add-in. Each test builds a sale session, creates the add-in,
 * and runs it with Run. The actions passed after the call answer, in order, each dialog or message
 * box the call opens. The tests then check the result, the texts collected in Shown, the PDF
 * written, and the mail caught by a local SMTP server.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EmailReceiptsAddin;
using QSRulesInterface;
using StoreOperations;
using Xunit;

namespace Tests
{
    public class AddinTests : Ui
    {
        /// <summary>
        /// By default this is a sale: type 1 is TransactionTypeEnum.Sales. It uses transaction 1045
        /// on register 2 in store "Main St #1". These three values give the PDF name
        /// Main_St__1_2_1045.pdf, where the space and '#' of the store name each become '_'.
        /// </summary>
        static Session Sale(int type = 1, decimal total = 12.5m) => new Session
        {
            ConnectionString = Servers.ConnectionString,
            Transaction = { TransactionNumber = 1045, TransactionType = type, TotalPurchased = total, Customer = { CustomerID = 7, EmailAddress = "old@example.com" } },
            Register = { Number = 2, ID = 2 },
            Configuration = { StoreName = "Main St #1" },
        };

        /// <summary>The add-in as the POS creates it, with its session set as Process sets it.</summary>
        static PrintReceipt Addin(Session s)
        {
            // The add-in is created by type name from the base directory, the way the POS loads
            // it, not with new.
            var addin = (PrintReceipt)StoreOperations.Program.Create("EmailReceiptsAddin.PrintReceipt", AppDomain.CurrentDomain.BaseDirectory);
            // Sets the private qs field directly, so EmailReceipt can run without going through
            // Process. The table name must match the one Servers.Settings writes to.
            typeof(PrintReceipt).GetField("qs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(addin, new QSSession(s, "TRSEmailReceiptSettings"));
            return addin;
        }

        [Fact]
        public void ProcessLetsNonSalesReturnsAndUnlicensedSalesGoOn()
        {
            // Stores a license code that the check rejects, as the last assertion below shows.
            Key(@"Add Ins\RMSEmailReceiptsConfig").SetValue("License Code", new string('1', 24));
            var addin = new PrintReceipt();
            bool result = false;

            // Type 0 is not a TransactionTypeEnum member. Process returns true and shows nothing,
            // as it does for a layaway with a negative total.
            Run(() => result = addin.Process(Sale(type: 0)));
            Assert.True(result);
            Run(() => result = addin.Process(Sale(type: (int)TransactionTypeEnum.Layaway, total: -3)));
            Assert.True(result);
            Assert.Empty(Shown);

            // A normal sale reaches the license check. Ok answers its one message, and Process
            // still returns true, so the sale goes on.
            Run(() => result = addin.Process(Sale()), Ok);
            Assert.True(result);
            Assert.Equal(new[] { "Add-in must be licensed" }, Shown);
        }

        [Fact]
        public void EmailReceiptMailsThePdfOfTheSale()
        {
            using (var smtp = new Servers.Smtp())
            {
                Servers.Registry();
                var s = Sale();
                // Two item lines. The stub PDF prints each row's values joined by " | ", which is
                // what the Contains checks below look for.
                StoreOperations.Program.RecordSale(s, new[] { "Blue widget|2|3.75", "Gadget|1|5.00" });
                // Settings are given as field/value pairs. The e-mail password is stored encoded,
                // as the configuration program saves it.
                Servers.Settings("Receipt Template", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RMSReceipt.rdl"),
                    "From Email", "shop@example.com", "Email username", "shop", "Email password", SydaNia.Lib.Encode("pw"),
                    "SMTP Server", "127.0.0.1", "SMTP Port", smtp.Port.ToString(), "Email Subject", "Your receipt",
                    "Email Comment", "Thank you", "Reply-To", "help@example.com");
                string pdf = Path.Combine(Path.GetDirectoryName(typeof(PrintReceipt).Assembly.GetModules()[0].FullyQualifiedName), "Main_St__1_2_1045.pdf");
                // Deleting the PDF first makes the later read prove that this run wrote it, next
                // to the add-in assembly.
                File.Delete(pdf);
                bool result = false;

                // Two addresses are separated by ';' and a space, and each must appear as its own
                // RCPT TO command below. The custom text's trailing newline is split by the stub
                // into an empty line.
                Run(() => result = Addin(s).EmailReceipt("a@example.com; b@example.com", "Loyalty points: 12\n"));

                Assert.Empty(Shown);
                Assert.True(result);
                string text = File.ReadAllText(pdf);
                Assert.StartsWith("%PDF-", text);
                Assert.Contains("(Blue widget | 2 | 3.75) Tj", text);
                Assert.Contains("(Gadget | 1 | 5) Tj", text);
                Assert.Contains("(CustomText: Loyalty points: 12) Tj", text);
                string mail = smtp.Wait();
                Assert.Contains("RCPT TO:<a@example.com>", mail);
                Assert.Contains("RCPT TO:<b@example.com>", mail);
                Assert.Contains("Subject: Your receipt", mail);
                Assert.Contains("Reply-To: help@example.com", mail);
                Assert.Contains("Thank you", mail);
                Assert.Contains("Main_St__1_2_1045.pdf", mail);
            }
        }

        [Fact]
        public void EmailReceiptRefusesMissingEmailSettings()
        {
            // Only two settings are stored, so the add-in finds its e-mail settings incomplete,
            // shows one message (answered by Ok) and returns false.
            Servers.Registry();
            Servers.Settings("Receipt Template", "x.rdl", "From Email", "shop@example.com");
            bool result = true;
            Run(() => result = Addin(Sale()).EmailReceipt("a@example.com"), Ok);
            Assert.False(result);
            Assert.Equal(new[] { "E-Mail settings have not been set. Cannot email." }, Shown);
        }

        [Fact]
        public void GetSettingReadsStoredValueOrEmpty()
        {
            Servers.Settings("Email Subject", "Hello");
            var qs = new QSSession(Sale(), "TRSEmailReceiptSettings");
            Assert.Equal("Hello", qs.GetSetting("Email Subject"));
            // A field that is not stored gives "": ExecuteScalar yields null and Convert.ToString
            // turns that into "".
            Assert.Equal("", qs.GetSetting("Reply-To"));
        }

        PromptFrm Prompt(bool exists, bool noSavePrompt, string typed, params Action<Form>[] answers)
        {
            var frm = new PromptFrm { bCustomerExists = exists, bNoSavePrompt = noSavePrompt, sEmailAddress = "old@example.com" };
            DialogResult result = DialogResult.None;
            Action<Form> type = f => { Get<TextBox>(f, "tbEmail").Text = typed; Click(f, "btnOK"); };
            Run(() => result = frm.ShowDialog(), new[] { type }.Concat(answers).ToArray());
            Assert.Equal(DialogResult.OK, result);
            return frm;
        }

        [Fact]
        public void PromptRefusesEmptyAddressAndDecidesWhetherToSave()
        {
            var frm = new PromptFrm { sEmailAddress = "old@example.com" };
            DialogResult result = DialogResult.None;
            // A blank entry trims to "", so OK shows the message and the dialog stays open. The
            // explicit Close then ends it with Cancel. The message is at index 1, after the
            // dialog's own entry.
            Run(() => result = frm.ShowDialog(), f => { Get<TextBox>(f, "tbEmail").Text = " "; Click(f, "btnOK"); f.Close(); }, Ok);
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal("Please enter an email address", Shown[1]);

            // Customer exists and the address changed: Yes sets bUpdateCustomer and No clears it.
            // With bNoSavePrompt set, no question is asked, so Shown keeps a single entry.
            Assert.True(Prompt(true, false, "new@example.com", Yes).bUpdateCustomer);
            Assert.Equal("Save this email address to the customer?", Shown[1]);
            Assert.False(Prompt(true, false, "new@example.com", No).bUpdateCustomer);
            Assert.True(Prompt(true, true, "new@example.com").bUpdateCustomer);
            Assert.Single(Shown);
            // Typing the stored address again asks nothing and updates nothing, and sEmailAddress
            // keeps the typed value.
            var unchanged = Prompt(true, false, "old@example.com");
            Assert.False(unchanged.bUpdateCustomer);
            Assert.Equal("old@example.com", unchanged.sEmailAddress);
            // Without a customer, the save question is skipped and no update is flagged.
            Assert.False(Prompt(false, false, "new@example.com").bUpdateCustomer);
        }
    }
}
