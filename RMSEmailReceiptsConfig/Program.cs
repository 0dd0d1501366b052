/*
 * Starts the configuration tool. A package check runs first and ends the process when it fails;
 * then visual styles are set and MainFrm runs as the main window.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace RMSEmailReceiptsConfig {
    static class Program {
        /// <summary>
        /// Validate installation file
        /// </summary>
        static void AntiTamper() {
            // The check result also becomes the caption of MainFrm's message boxes, and an empty
            // result means the check failed.
            MainFrm.ProgramName = BraroTra.License.IsValidPackage("RMSEmailReceiptsConfig");
            if (MainFrm.ProgramName == "") {
                BraroTra.License.WriteEventLogEntry("Installed software was not produced by Fabrikam Software. You must have a digitally signed licensed from Fabrikam Software to use this software.", System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show("Installed software was not produced by Fabrikam Software. You must have a digitally signed licensed from Fabrikam Software to use this software.", "WARNING!");
                // The process ends here with exit code 0; Kill follows it.
                Environment.Exit(0);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            AntiTamper();
            Application.EnableVisualStyles();
            // This must be called before any window is created, so it comes before MainFrm is
            // constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFrm());
        }
    }
}
