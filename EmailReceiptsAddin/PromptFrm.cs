using System;
using System.Windows.Forms;

namespace EmailReceiptsAddin {
    /// <summary>
    /// Asks for the e-mail address to send the receipt to.
    /// </summary>
    public partial class PromptFrm : Form {
        public bool bCustomerExists = false;
        /// <summary>
        /// true = a changed address is saved to the customer without asking
        /// </summary>
        public bool bNoSavePrompt = false;
        public string sEmailAddress = "";
        /// <summary>
        /// true = the address was changed and is to be saved to the customer
        /// </summary>
        public bool bUpdateCustomer = false;

        public PromptFrm() {
            InitializeComponent();
        }

        private void PromptFrm_Load(object sender, EventArgs e) {
            tbEmail.Text = sEmailAddress ?? "";
        }

        private void btnOK_Click(object sender, EventArgs e) {
            string sNewAddress = tbEmail.Text.Trim();
            if (sNewAddress == "") {
                MessageBox.Show("Please enter an email address", PrintReceipt.AddinName);
                return;
            }
            if (bCustomerExists && sNewAddress != sEmailAddress)
                bUpdateCustomer = bNoSavePrompt || MessageBox.Show("Save this email address to the customer?", PrintReceipt.AddinName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            sEmailAddress = sNewAddress;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
