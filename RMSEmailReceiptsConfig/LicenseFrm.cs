using Microsoft.Win32;

namespace RMSEmailReceiptsConfig
{
    /// <summary>
    /// The licence form for this program: its code is kept in the Add Ins\RMSEmailReceiptsConfig key.
    /// </summary>
    public class LicenseFrm : BraroTra.MainFrm
    {
        public LicenseFrm()
        {
            rKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Retail Management System\Add Ins\RMSEmailReceiptsConfig");
            ProgramCode = "HQER2";
            ProgramName = MainFrm.ProgramName;
        }
    }
}
