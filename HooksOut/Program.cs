/*
 * Removes the "Email Receipts Addin" entries from the Store Operations hook list in the local
 * machine registry. Main first ends running SOPOSUSER and SOMANAGER processes. It then walks the
 * numbered slots under the Hooks key and hands each matching slot to RemoveHook, which fills that
 * slot from a later non-matching slot and lowers the stored Count. A closing message box appears
 * unless the first argument is "Q".
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

namespace HooksOut
{
    static class Program
    {
        /// <summary>
        /// Hook slots whose Caption contains this text anywhere are the ones removed.
        /// </summary>
        public const string progname = "Email Receipts Addin";
        [STAThread]
        static void Main(string[] args)
        {
            bool prompt = true;
            if (args.Length != 0)
            {
                try
                {
                    // Only an exact "Q" as first argument silences the closing message; any other
                    // value keeps it.
                    prompt = args[0]!="Q";
                }
                catch
                {
                }
            }

            bool waitbit = false;
            Process[] proc;
            proc = Process.GetProcessesByName("SOPOSUSER");
            if (proc.Length != 0)
            {
                proc = Process.GetProcessesByName("SOPOSUSER");
                if (proc.Length != 0)
                {
                    // Only the first process found with each name is killed, and WaitForExit
                    // blocks until it is gone.
                    proc[0].Kill();
                    proc[0].WaitForExit();
                    waitbit = true;
                }
            }

            proc = Process.GetProcessesByName("SOMANAGER");
            if (proc.Length != 0)
            {
                proc = Process.GetProcessesByName("SOMANAGER");
                if (proc.Length != 0)
                {
                    proc[0].Kill();
                    proc[0].WaitForExit();
                    waitbit = true;
                }
            }

            // The pause runs only if a process was killed, so it has time to end before the
            // registry is edited.
            if (waitbit)
                Thread.Sleep(2500);

            // A missing level ends the program with a message. Only Hooks is opened writable,
            // because its values are changed.
            RegistryKey Key = Registry.LocalMachine.OpenSubKey("SOFTWARE");
            if (Key == null)
            {
                MessageBox.Show("There appears to be a serious problem in the registry. Cannot load registry settings.");
                return;
            }
            Key = Key.OpenSubKey("Microsoft");
            if (Key == null)
            {
                MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings. (Microsoft)");
                return;
            }
            Key = Key.OpenSubKey("Retail Management System");
            if (Key == null)
            {
                MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings. (Retail Management System)");
                return;
            }
            Key = Key.OpenSubKey("Store Operations");
            if (Key == null)
            {
                MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings. (Store Operations)");
                return;
            }
            RegistryKey HooksKey = Key.OpenSubKey("Hooks", true);
            // Without a Hooks key there is nothing to remove.
            int count = HooksKey == null ? 0 : Convert.ToInt32((string)HooksKey.GetValue("Count"));
            // The bound is the Count read here; RemoveHook lowers the stored Count, but this loop
            // keeps the old value.
            for (int i = 0; i < count; i++)
            {
                // Slots are named by their index padded to three digits, so 7 becomes "007".
                string number = i.ToString().PadLeft(3, '0');
                RegistryKey Check = HooksKey.OpenSubKey(number);
                if (((string)Check.GetValue("Caption")).Contains(progname))
                {
                    RemoveHook(HooksKey, i);
                }
            }

            if (prompt)
                MessageBox.Show("RMS Registry Hooks Removed");
        }

        static void RemoveHook(RegistryKey hooksKey, int number)
        {
            int Count = Convert.ToInt32((string)hooksKey.GetValue("Count"));

            string n = number.ToString().PadLeft(3, '0');
            RegistryKey Target = hooksKey.OpenSubKey(n, true);

            // Scans from the last slot down toward the removed one and moves the first slot whose
            // caption lacks progname into it. With Count "5" and number 1, slots 004, 003 and 002
            // are tried in turn; if 004 qualifies, its values go to 001 and the loop stops.
            for (int i = Count - 1; i > number; i--)
            {
                string newnum = i.ToString().PadLeft(3, '0');
                RegistryKey From = hooksKey.OpenSubKey(newnum, true);
                // A missing slot ends the method before Count is lowered.
                if (From == null)
                    return;

                if (!((string)From.GetValue("Caption")).Contains(progname))
                {
                    foreach (string valueName in From.GetValueNames())
                    {
                        Target.SetValue(valueName, From.GetValue(valueName));
                        // After its values are copied, the source slot is blanked: HookType and
                        // Parameter get "0", and every other value gets an empty string.
                        if (valueName == "HookType" || valueName == "Parameter")
                            From.SetValue(valueName, "0");
                        else
                            From.SetValue(valueName, "");
                    }
                    break;
                }
            }
            // Count drops by one whether or not a slot was moved, as long as no missing slot was
            // met.
            hooksKey.SetValue("Count", (Count - 1).ToString());
        }
    }
}
