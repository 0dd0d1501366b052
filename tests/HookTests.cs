/*
 * Seeds numbered hook subkeys in a scratch registry, runs HooksIn or HooksOut in this process
 * through its assembly's entry point, and reads the keys back. The Ui constructor wipes the Retail
 * Management System tree for each test instance, so every test starts from an empty tree.
 */
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class HookTests : Ui
    {
        /// <summary>
        /// The args array is wrapped as the single invocation argument, so the entry point must
        /// take a string array.
        /// </summary>
        static void Main(string program, params string[] args) => Assembly.Load(program).EntryPoint.Invoke(null, new object[] { args });

        static RegistryKey Hooks() => Key(@"Store Operations\Hooks");

        static void AddHook(int n, string caption)
        {
            // Subkey names pad the index to three digits, so 1 gives "001". Count becomes n + 1,
            // so hooks must be added in rising order for Count to match the number of entries.
            var k = Hooks().CreateSubKey(n.ToString("000"));
            k.SetValue("Caption", caption);
            k.SetValue("HookType", "7");
            k.SetValue("Parameter", "1");
            Hooks().SetValue("Count", (n + 1).ToString());
        }

        [Fact]
        public void HooksInAppendsPrintReceiptHookOnce()
        {
            AddHook(0, "Other: Start POS");
            // The second run must append nothing. "Q" is omitted only in the last test, where a
            // closing message is expected.
            Main("HooksIn", "Q");
            Main("HooksIn", "Q");

            Assert.Equal("2", Hooks().GetValue("Count"));
            var k = Hooks().OpenSubKey("001");
            Assert.Equal("Email Receipts Addin: Print Receipt", k.GetValue("Caption"));
            Assert.Equal("Email Receipts Addin: Print Receipt", k.GetValue("Description"));
            Assert.Equal("1", k.GetValue("HookType"));
            Assert.Equal("EmailReceiptsAddin.PrintReceipt", k.GetValue("ObjectName"));
            Assert.Equal("1", k.GetValue("Parameter"));
            Assert.Null(Hooks().OpenSubKey("002"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(Rms + @"\Add Ins\EmailReceiptsAddin"));
        }

        [Fact]
        public void HooksOutMovesForeignHookIntoTheGap()
        {
            AddHook(0, "Other: Start POS");
            AddHook(1, "Email Receipts Addin: Print Receipt");
            AddHook(2, "Third: Quit POS");
            // The add-in's hook at 001 goes and the hook at 002 shifts down. The freed last slot
            // keeps a blank entry with HookType 0 while Count drops to 2.
            Main("HooksOut", "Q");

            Assert.Equal("2", Hooks().GetValue("Count"));
            Assert.Equal("Other: Start POS", Hooks().OpenSubKey("000").GetValue("Caption"));
            Assert.Equal("Third: Quit POS", Hooks().OpenSubKey("001").GetValue("Caption"));
            Assert.Equal("", Hooks().OpenSubKey("002").GetValue("Caption"));
            Assert.Equal("0", Hooks().OpenSubKey("002").GetValue("HookType"));
        }

        [Fact]
        public void WithoutQTheClosingMessageShowsAndAMissingHookListIsCreated()
        {
            Key("Store Operations");
            // Ok answers the closing message box, and Run records that box's text in Shown.
            Run(() => Main("HooksIn"), Ok);
            Assert.Equal(new[] { "RMS Registry Hooks Added" }, Shown);
            Assert.Equal("1", Hooks().GetValue("Count"));
        }
    }
}
