/*
 * Modal dialog that shows this machine's license ID and verifies license codes through License. On
 * load it fills the ID, reads a saved code from rKey and verifies it when it has at least 24
 * characters. Validate checks the typed code, saves it to the registry on success and sets
 * bLicensed, which OpenLicenseForm reads after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace BraroTra
{
    public partial class MainFrm : Form
    {
        /// <summary>
        /// false = Unlicensed; true = licensed
        /// </summary>
        public bool bLicensed = false;
        /// <summary>
        /// Must be set before the form loads. A null key throws inside Load's try block, which
        /// shows the error and skips verification.
        /// </summary>
        public Microsoft.Win32.RegistryKey rKey;
        public string ProgramName = "Lakeside Store Software";
        /// <summary>
        /// Prefixes the generated license ID, so changing it changes the ID and invalidates codes
        /// made for the old value.
        /// </summary>
        public string ProgramCode = "LKSS";

        public MainFrm()
        {
            InitializeComponent();
        }

        private void btnValidate_Click(object sender, EventArgs e)
        {
            string sError = "";
            this.bLicensed = License.VerifyLicense(this.tbLicenseCode.Text, this.tbLicenseID.Text, out sError);
            if (sError != "")
                MessageBox.Show(sError, ProgramName);

            if (this.bLicensed)
            {
                try
                {
                    // bLicensed is already true here, so if this write fails the caller still sees
                    // licensed, though the label is not updated.
                    this.rKey.SetValue("License Code", this.tbLicenseCode.Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was an error writing to the registry. Please ensure permissions are properly set. " + ex.Message, ProgramName);
                    return;
                }

                this.lValid.Text = "Licensed";
                MessageBox.Show("Validated.", ProgramName);
            }
            else
            {
                this.lValid.Text = "Unlicensed";
                MessageBox.Show("Not Validated.", ProgramName);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MainFrm_Load(object sender, EventArgs e)
        {
            this.lValid.Text = "Unlicensed";
                Cursor.Current = Cursors.WaitCursor;
            this.tbLicenseID.Text = License.GenerateLicenseID(this.ProgramCode);

            string sError;
 
            try
            {
                object setting = this.rKey.GetValue("License Code");
                if (setting != null)
                {
                    this.tbLicenseCode.Text = (string)setting;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was an error: " + ex.Message, this.ProgramName);
                return;
            }

            // A missing or short stored code skips verification, so no length error is shown when
            // the form opens.
            if (this.tbLicenseCode.Text.Length < 24)
            {
                return;
            }

            this.bLicensed = License.VerifyLicense(this.tbLicenseCode.Text, this.tbLicenseID.Text, out sError);
            if (sError != "")
                MessageBox.Show(sError, ProgramName);

            if (this.bLicensed)
            {
                this.lValid.Text = "Licensed";
            }
        }
    }
}
