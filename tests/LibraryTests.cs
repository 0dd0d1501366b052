/*
 * Calls the licensing and password helpers directly. It covers password encoding, licence ID
 * generation, code verification, the licence form driven through Run, and the package check.
 */
using BraroTra;
using Xunit;

namespace Tests
{
    public class LibraryTests : Ui
    {
        [Fact]
        public void PasswordRoundTripsAndBadTextDecodesEmpty()
        {
            // The sample holds a space and a non-ASCII letter, and the encoded text must differ
            // from the input.
            string s = SydaNia.Lib.Encode("p@ss wörd");
            Assert.NotEqual("p@ss wörd", s);
            Assert.Equal("p@ss wörd", SydaNia.Lib.Decode(s));
            Assert.Equal("", SydaNia.Lib.Decode("not base64!"));
        }

        [Fact]
        public void LicenceIdIsStableAndWrongCodesAreRefused()
        {
            // The ID must be all digits, at least 20 long, and the same on every call for the same
            // product code.
            string id = License.GenerateLicenseID("HQER2");
            Assert.Matches("^[0-9]{20,}$", id);
            Assert.Equal(id, License.GenerateLicenseID("HQER2"));

            Assert.False(License.VerifyLicense("123", id, out string err));
            Assert.Equal("License Code needs to be 24 digits long", err);
            // A 24-digit code passes the length check, so a wrong one is refused with an empty
            // error text.
            Assert.False(License.VerifyLicense(new string('0', 24), id, out err));
            Assert.Equal("", err);
        }

        [Fact]
        public void LicenceFormShowsIdAndStoredCodeAndRefusesWrongCode()
        {
            var key = Key(@"Add Ins\Other");
            key.SetValue("License Code", new string('1', 24));
            bool licensed = true;
            string id = null, code = null, label = null;
            // The first step drives the licence form. Clicking Validate opens the "Not Validated."
            // message box inside that step, and the second step, Ok, answers it before the form is
            // closed.
            Run(() => licensed = License.OpenLicenseForm(key, "Other", "OTHR", out _), f =>
            {
                id = Get<System.Windows.Forms.TextBox>(f, "tbLicenseID").Text;
                code = Get<System.Windows.Forms.TextBox>(f, "tbLicenseCode").Text;
                Get<System.Windows.Forms.TextBox>(f, "tbLicenseCode").Text = new string('2', 24);
                Click(f, "btnValidate");
                label = Get<System.Windows.Forms.Label>(f, "lValid").Text;
                f.Close();
            }, Ok);

            Assert.False(licensed);
            Assert.Equal(License.GenerateLicenseID("OTHR"), id);
            Assert.Equal(new string('1', 24), code);
            Assert.Equal("Unlicensed", label);
            Assert.Contains("Not Validated.", Shown);
            // Refusing the typed code must leave the stored code unchanged.
            Assert.Equal(new string('1', 24), key.GetValue("License Code"));
        }

        [Fact]
        public void UnsignedPackageIsRefused()
        {
            // The file is checked first, so an empty result cannot come from a missing file.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "RMSEmailReceiptsConfig.exe")));
            Assert.Equal("", License.IsValidPackage("RMSEmailReceiptsConfig"));
        }
    }
}
