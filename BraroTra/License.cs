/*
 * Builds a machine-bound license ID, derives a 24-character license code from it and checks
 * entered codes against that derivation. GenerateLicenseID turns the program code plus hardware
 * text from UniqueMachineId into a digit string. GenerateLicenseCode turns that string into 16
 * derived digits interleaved with 8 random ones. VerifyLicense regenerates a code from the same ID
 * and compares only the derived positions. The static ErrorMessage carries the last failure out to
 * callers, and OpenLicenseForm runs the flow through a modal MainFrm.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Management;
using System.Security.Cryptography.X509Certificates;

namespace BraroTra
{
    public class License
    {
        /// <summary>
        /// Holds the last error text. VerifyLicense, GenerateLicenseCode and GenerateLicenseID
        /// clear it on entry, so it reflects only the latest of those calls and whatever they
        /// invoked.
        /// </summary>
        public static string ErrorMessage = "";

        /// <summary>
        /// Entry point to show the License validation form from a 
        /// separate client.
        /// </summary>
        public static bool OpenLicenseForm(
            Microsoft.Win32.RegistryKey rkey, 
            string sProgramName, 
            string sProgramCode, 
            out string sError)
        {
            sError = "";
            try
            {
                MainFrm licForm = new MainFrm();
                licForm.rKey = rkey;
                licForm.ProgramName = sProgramName;
                licForm.ProgramCode = sProgramCode;

                // ShowDialog blocks until the form closes. The form's Load and Validate handlers
                // set bLicensed and may set ErrorMessage, and both are read afterward.
                licForm.ShowDialog();

                sError = License.ErrorMessage;
                return licForm.bLicensed;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Validate the license
        /// </summary>
        public static bool VerifyLicense(string sLicCode, string sLicID, out string sError)
        {
            sError = "";
            ErrorMessage = "";
            bool bValid = false;

            try
            {
                // A null code throws here and is caught below, so it also yields false with the
                // exception text. Characters past the 24th are ignored.
                if (sLicCode.Length < 24)
                {
                    bValid = false;
                    throw new Exception("License Code needs to be 24 digits long");
                }

                // If the ID cannot be converted, this returns an empty string and indexing it
                // below throws, so the index error replaces the conversion message.
                string sTestLicCode = GenerateLicenseCode(sLicID);
                bValid = true;
                for (int i = 0; i < 24; i++)
                {
                    // Positions 0, 3, 6 … 21 hold random digits, so only the other 16 positions,
                    // which depend on the ID, are compared. For example, codes differing only at
                    // position 3 both pass.
                    if ((i % 3) != 0)
                    {
                        if (sTestLicCode[i] != sLicCode[i])
                        {
                            bValid = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                License.ErrorMessage = ex.Message;
            }

            sError = License.ErrorMessage;

            return bValid;
        }
        /// <summary>
        /// Validate the license
        /// </summary>
        public static bool VerifyLicense(string sLicCode, string sLicID)
        {
            string sError = "";
            return VerifyLicense(sLicCode, sLicID, out sError);
        }

        /// <summary>
        /// Returns an ID specific to this machine
        /// </summary>
        private static string UniqueMachineId()
        {
            bool bHardwareIDError = false;

            string sUniqueID = "";

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM " + "Win32_BIOS");
                foreach (ManagementObject share in searcher.Get())
                {
                    sUniqueID += Convert.ToString(share["SerialNumber"]);
                }
            }
            catch
            {
                bHardwareIDError = true;
            }

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM " + "Win32_Processor");
                foreach (ManagementObject share in searcher.Get())
                {
                    sUniqueID += Convert.ToString(share["ProcessorID"]);
                }
            }
            catch
            {
                bHardwareIDError = true;
            }

            // MAC addresses are added only when a query threw, not when it merely returned
            // nothing, so the ID depends on whether those queries succeed.
            if (bHardwareIDError)
            {
                // Use MAC address(es)
                try
                {
                    NetworkInterface[] NetInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                    if (NetInterfaces == null || NetInterfaces.Length < 1)
                    {
                        // This returns an empty ID even if BIOS or processor text was already
                        // collected.
                        return "";
                    }

                    string sTemp = "";
                    foreach (NetworkInterface NetInterface in NetInterfaces)
                    {
                        byte[] bytes = NetInterface.GetPhysicalAddress().GetAddressBytes();
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            // Each address byte becomes two uppercase hex digits, e.g. bytes 0A-1B
                            // give "0A1B". Interfaces with no address add nothing.
                            sTemp += bytes[i].ToString("X2");
                        }
                    }
                    sUniqueID += sTemp;
                }
                catch (Exception ex)
                {
                    // The message survives to GenerateLicenseID's caller, because that method
                    // cleared ErrorMessage before calling here.
                    License.ErrorMessage = "Error generating License ID: " + ex.Message;
                }
            }

            return sUniqueID.Replace(" ", "");
        }

        /// <summary>
        /// Generate license code based on license ID
        /// </summary>
        public static string GenerateLicenseCode(string sLID)
        {
            License.ErrorMessage = "";
            string sRet = "";

            try
            {
                string sNewID = sLID;
                // Short IDs are padded with '7' to 24 characters, so an empty ID becomes 24
                // sevens. Non-digit text makes ToDecimal throw, and the method returns an empty
                // string.
                if (sNewID.Length < 24)
                {
                    sNewID = sNewID.PadRight(24, '7');
                }

                // Multiplying by 1234 and taking the remainder mod 10^16 keeps the last 16 digits.
                // A 24-digit ID fits in decimal after multiplying, while a longer one can overflow
                // and is caught.
                decimal dLID = Convert.ToDecimal(sNewID) * 1234 % 10000000000000000;
                string sEncrypt = dLID.ToString();

                // Pad with zeros
                int foo = 0;
                // When the remainder lost leading zeros, it is filled to 16 characters with
                // cycling digits, e.g. a 14-digit remainder gains "01".
                for (int i = sEncrypt.Length; i < 16; i++)
                {
                    sEncrypt += foo.ToString();
                    foo += 1;
                    if (foo == 10)
                    {
                        foo = 0;
                    }
                }

                // Next's upper bound is exclusive, so the value is 10000000 to 99999998 and always
                // has the 8 digits read below.
                decimal dRand = new Random().Next(10000000, 99999999);
                string sRand = dRand.ToString();
                int iEncrypt = 0;
                // Index j with j % 3 == 0 takes random digit j/3 and the rest take derived digits
                // in order: R0 D0 D1 R1 D2 D3 … R7 D14 D15.
                for (int j = 0; j < 24; j++)
                {
                    if (j % 3 == 0)
                    {
                        sRet += sRand[j / 3];
                    }
                    else
                    {
                        sRet += sEncrypt[iEncrypt];
                        iEncrypt += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                License.ErrorMessage = ex.Message;
                sRet = "";
            }

            return sRet;
        }

        /// <summary>
        /// Generate license ID
        /// </summary>
        public static string GenerateLicenseID(string sProgramCode = "")
        {
            License.ErrorMessage = "";
            string sMachineId = "";
            string sNewMachineId = "";
            string sLID;

            try
            {
                sMachineId = sProgramCode + UniqueMachineId();

                int foo = 0;
                // Short IDs are padded with cycling digits so the three slices below exist, e.g.
                // "AB" becomes "AB0123456789012345678".
                for (int i = sMachineId.Length; i < 21; i++)
                {
                    sMachineId = sMachineId + foo.ToString();
                    foo += 1;
                    if (foo == 10)
                        foo = 0;
                }

                string tempID = sMachineId.ToUpper();
                string sAssigned = "";
                string sCreate = "";
                string sProduct = "";

                // Each character becomes its decimal character code, so 'A' adds "65" and '0' adds
                // "48". Only the first 21 characters are used, split 9/9/3.
                for (int i = 0; i < 9; i++)
                {
                    int c = tempID[i];
                    sAssigned += c.ToString();
                }

                for (int i = 9; i < 18; i++)
                {
                    int c = tempID[i];
                    sCreate += c.ToString();
                }

                for (int i = 18; i < 21; i++)
                {
                    int c = tempID[i];
                    sProduct += c.ToString();
                }

                // With two-digit codes each slice is an 18-digit number. A character code of 100
                // or more can push a slice past Int64, which throws and leaves the returned ID
                // empty.
                Int64 sACSum = Convert.ToInt64(sAssigned) + Convert.ToInt64(sCreate);
                string sACNum = sACSum.ToString();
                // Two 18-digit values can sum to 19 digits, and dropping the first digit keeps 18.
                // For example, 6e17 + 5e17 = 1100…0 (19 digits) becomes 100…0.
                if (sACNum.Length > 18)
                {
                    sACNum = sACNum.Substring(1);
                }

                // With two-digit codes this gives 18 + 6 = 24 digits, the length
                // GenerateLicenseCode pads to.
                sLID = sACNum + sProduct;
                sNewMachineId = sLID;
            }
            catch (Exception ex)
            {
                License.ErrorMessage = ex.Message;
            }

            return sNewMachineId;
        }

        /// <summary>
        /// Package check: returns the product name of the installed program file sProgram (.exe
        /// in this program's folder) when it carries a valid digital signature from Fabrikam
        /// Software, otherwise "".
        /// </summary>
        public static string IsValidPackage(string sProgram)
        {
            try
            {
                string sPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sProgram + ".exe");
                // CreateFromSignedFile reads the file's Authenticode signer certificate and throws
                // for an unsigned file, which the catch turns into an empty result.
                var cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(sPath));
                // The signer's simple name must equal the fixed text and the chain must build
                // under default policy; otherwise no product name is returned.
                if (cert.GetNameInfo(X509NameType.SimpleName, false) != "Fabrikam Software" || !new X509Chain().Build(cert))
                    return "";
                return System.Diagnostics.FileVersionInfo.GetVersionInfo(sPath).ProductName ?? "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Writes an entry for this program to the event log; fails quietly where the log can't be written.
        /// </summary>
        public static void WriteEventLogEntry(string sMessage, System.Diagnostics.EventLogEntryType type)
        {
            try
            {
                // The application domain's friendly name serves as the event source, and any
                // exception is swallowed.
                System.Diagnostics.EventLog.WriteEntry(AppDomain.CurrentDomain.FriendlyName, sMessage, type);
            }
            catch
            {
            }
        }
    }

}
