/*
 * Registers this add-in's hook entries in the POS program's registry settings under LocalMachine.
 * Main first ends any running SOPOSUSER and SOMANAGER process. It then walks down to the Store
 * Operations key, opens or creates its Hooks subkey and reads the Count value. It scans numbered
 * subkeys 000 up to Count-1, using IsHookIn to recognise captions this add-in wrote before. For
 * each wanted type not found, HookIn appends a new numbered subkey, and Count is rewritten
 * afterwards to cover the new entries. IsHookIn and HookIn must build captions the same way, or a
 * rerun adds duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace HooksIn
{
    static class Program
    {
        /// <summary>
        /// progname prefixes every caption and description written, and IsHookIn matches on that
        /// prefix, so changing it leaves earlier entries unrecognised.
        /// </summary>
        public const string progname = "Email Receipts Addin";
        /// <summary>
        /// dllName names the Add Ins subkey and is the prefix of every ObjectName value written.
        /// </summary>
        public const string dllName = "EmailReceiptsAddin";

        /// <summary>
        /// Each numeric value is written as the HookType registry value, and Main's scan steps from
        /// PostTransaction through TenderEnd, so the values must stay contiguous and end at
        /// TenderEnd.
        /// </summary>
        public enum HookType
        {
            PostTransaction = 0,
            PrintReceipt = 1,
            TenderBegin = 2,
            ExportAccounting = 3,
            AddItem = 4,
            RefreshDisplay = 5,
            InitializeTransaction = 6,
            StartPOS = 7,
            QuitPOS = 8,
            SavePurchaseOrder = 9,
            SaveSupplier = 10,
            SaveCustomer = 11,
            StartManager = 12,
            QuitManager = 13,
            SaveItem = 14,
            TenderEnd = 15
        }

        /// <summary>
        /// Rebuilds the caption HookIn would write for hType and compares it exactly, case
        /// included. For PrintReceipt that caption is "Email Receipts Addin: Print Receipt". A null
        /// caption, or one written by another add-in, gives false.
        /// </summary>
        static bool IsHookIn(string sCap, HookType hType)
        {
            string sHookCap = "";

            switch (hType)
            {
                case HookType.PostTransaction: sHookCap = "Post Transaction"; break;
                case HookType.PrintReceipt: sHookCap = "Print Receipt"; break;
                case HookType.TenderBegin: sHookCap = "Tender Begin"; break;
                case HookType.ExportAccounting: sHookCap = "Export Accounting"; break;
                case HookType.AddItem: sHookCap = "Add Item"; break;
                case HookType.RefreshDisplay: sHookCap = "Refresh Display"; break;
                case HookType.InitializeTransaction: sHookCap = "Initialize Transaction"; break;
                case HookType.StartPOS: sHookCap = "Start POS"; break;
                case HookType.QuitPOS: sHookCap = "Quit POS"; break;
                case HookType.SavePurchaseOrder: sHookCap = "Save Purchase Order"; break;
                case HookType.SaveSupplier: sHookCap = "Save Supplier"; break;
                case HookType.SaveCustomer: sHookCap = "Save Customer"; break;
                case HookType.StartManager: sHookCap = "Start Manager"; break;
                case HookType.QuitManager: sHookCap = "Quit Manager"; break;
                case HookType.SaveItem: sHookCap = "Save Item"; break;
                case HookType.TenderEnd: sHookCap = "Tender End"; break;
            }

            return (sCap == (progname + ": " + sHookCap));
        }

        /// <summary>
        /// Names the subkey by its index padded to three digits, so 7 becomes "007". The caller
        /// must pass the next free index and update Count itself.
        /// </summary>
        static void HookIn(RegistryKey hKey, HookType hType, int HookNumber)
        {
            string HookNum = HookNumber.ToString().PadLeft(3, '0');
            RegistryKey k = hKey.CreateSubKey(HookNum);
            string sHookCap = "";
            // Parameter defaults to "1". The save hooks get "5", and the manager start and quit
            // hooks get "4", but nothing here interprets these values.
            string sParamMask = "1";

            switch (hType)
            {
                case HookType.PostTransaction: sHookCap = "Post Transaction"; break;
                case HookType.PrintReceipt: sHookCap = "Print Receipt"; break;
                case HookType.TenderBegin: sHookCap = "Tender Begin"; break;
                case HookType.ExportAccounting: sHookCap = "Export Accounting"; break;
                case HookType.AddItem: sHookCap = "Add Item"; break;
                case HookType.RefreshDisplay: sHookCap = "Refresh Display"; break;
                case HookType.InitializeTransaction: sHookCap = "Initialize Transaction"; break;
                case HookType.StartPOS: sHookCap = "Start POS"; break;
                case HookType.QuitPOS: sHookCap = "Quit POS"; break;
                case HookType.SavePurchaseOrder: sHookCap = "Save Purchase Order"; sParamMask = "5"; break;
                case HookType.SaveSupplier: sHookCap = "Save Supplier"; sParamMask = "5"; break;
                case HookType.SaveCustomer: sHookCap = "Save Customer"; sParamMask = "5"; break;
                case HookType.StartManager: sHookCap = "Start Manager"; sParamMask = "4"; break;
                case HookType.QuitManager: sHookCap = "Quit Manager"; sParamMask = "4"; break;
                case HookType.SaveItem: sHookCap = "Save Item"; sParamMask = "5"; break;
                case HookType.TenderEnd: sHookCap = "Tender End"; break;
            }

            k.SetValue("Caption", progname + ": " + sHookCap);
            k.SetValue("Description", progname + ": " + sHookCap);
            k.SetValue("HookType", ((int)hType).ToString());
            // Joins dllName with the enum member name, giving for example
            // "EmailReceiptsAddin.PrintReceipt", so renaming a member changes the written value.
            k.SetValue("ObjectName", dllName + "." + hType.ToString());
            k.SetValue("Parameter", sParamMask);
        }

        [STAThread]
        static void Main(string[] args)
        {
            // A first argument of exactly "Q" suppresses the final message box; any other
            // argument, or none, shows it.
            bool bConfirm = true;
            if (args.Length != 0)
            {
                try
                {
                    bConfirm = (args[0] != "Q");
                }
                catch { }
            }

            bool bPosFound = false;
            // Only the first process with each name is killed, and the code waits for it to exit
            // before the registry is edited.
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName("SOPOSUSER");
            if (procs.Length != 0)
            {
                procs = System.Diagnostics.Process.GetProcessesByName("SOPOSUSER");
                if (procs.Length != 0)
                {
                    procs[0].Kill();
                    procs[0].WaitForExit();
                    bPosFound = true;
                }
            }

            procs = System.Diagnostics.Process.GetProcessesByName("SOMANAGER");
            if (procs.Length != 0)
            {
                procs = System.Diagnostics.Process.GetProcessesByName("SOMANAGER");
                if (procs.Length != 0)
                {
                    procs[0].Kill();
                    procs[0].WaitForExit();
                    bPosFound = true;
                }
            }

            // Pauses 2.5 seconds after any kill before touching the registry.
            if (bPosFound)
                System.Threading.Thread.Sleep(2500);

            RegistryKey k;
            // Each level is opened read-only down to Store Operations, which is opened writable so
            // Hooks can be created and written. A missing level shows a message and exits with no
            // hooks written.
            k = Registry.LocalMachine.OpenSubKey("SOFTWARE");
            if (k == null)
            {
                System.Windows.Forms.MessageBox.Show("There appears to be a serious problem in the registry. Cannot load registry settings.");
                return;
            }
            k = k.OpenSubKey("Microsoft");
            if (k == null)
            {
                System.Windows.Forms.MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings. (Microsoft)");
                return;
            }

            // Ensures the Add Ins subkey for dllName exists. Any exception, such as a missing key
            // or no write access, is swallowed, and a missing key is then reported by the check
            // below.
            try
            {
                RegistryKey rms = k.OpenSubKey("Retail Management System", true);
                RegistryKey addIns = rms.CreateSubKey("Add Ins");
                addIns.CreateSubKey(dllName);
            }
            catch { }

            k = k.OpenSubKey("Retail Management System");
            if (k == null)
            {
                System.Windows.Forms.MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings. (Retail Management System)");
                return;
            }
            k = k.OpenSubKey("Store Operations", true);
            if (k == null)
            {
                System.Windows.Forms.MessageBox.Show("There appears to be a problem in the registry. Cannot load registry settings. (Store Operations)");
                return;
            }

            RegistryKey hKey;
            // Opens the hook list, or creates it when the POS has none yet.
            hKey = k.CreateSubKey("Hooks");
            // Count is stored as a string. A missing value yields null, which Convert.ToInt32
            // turns into 0, so a newly created list starts at index 0.
            int HookCount = Convert.ToInt32((string)hKey.GetValue("Count"));

            // Holds the hook types already registered, each listed once.
            List<HookType> hookIns = new List<HookType>();

            for (int i = 0; i < HookCount; i++)
            {
                string sHookNum = i.ToString().PadLeft(3, '0');
                string sHookCap = (string)hKey.OpenSubKey(sHookNum).GetValue("Caption");

                for (HookType thisHookType = HookType.PostTransaction; thisHookType <= HookType.TenderEnd; ++thisHookType)
                {
                    if (IsHookIn(sHookCap, thisHookType))
                    {
                        if (!hookIns.Contains(thisHookType))
                            hookIns.Add(thisHookType);
                    }
                }
            }

            // Only PrintReceipt is requested; any type added to this list is registered on the
            // next run.
            List<HookType> hooks = new List<HookType>();
            hooks.Add(HookType.PrintReceipt);

            foreach (HookType hType in hooks)
            {
                if (!hookIns.Contains(hType))
                    HookIn(hKey, hType, HookCount++);
            }

            // Written back as a string so that the appended entries fall inside the range that
            // later scans read.
            hKey.SetValue("Count", HookCount.ToString());

            if (bConfirm)
                System.Windows.Forms.MessageBox.Show("RMS Registry Hooks Added");
        }
    }
}
