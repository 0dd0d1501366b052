namespace BraroTra
{
    partial class MainFrm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this.label5 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lValid = new System.Windows.Forms.Label();
            this.tbLicenseID = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbLicenseCode = new System.Windows.Forms.TextBox();
            this.btnValidate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(137, 13);
            this.label5.TabIndex = 123;
            this.label5.Text = "Auto-generated License ID:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(111, 143);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 122;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lValid
            // 
            this.lValid.AutoSize = true;
            this.lValid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lValid.Location = new System.Drawing.Point(138, 79);
            this.lValid.Name = "lValid";
            this.lValid.Size = new System.Drawing.Size(48, 15);
            this.lValid.TabIndex = 121;
            this.lValid.Text = "             ";
            // 
            // tbLicenseID
            // 
            this.tbLicenseID.Location = new System.Drawing.Point(16, 39);
            this.tbLicenseID.Name = "tbLicenseID";
            this.tbLicenseID.ReadOnly = true;
            this.tbLicenseID.Size = new System.Drawing.Size(170, 20);
            this.tbLicenseID.TabIndex = 120;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 82);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 119;
            this.label6.Text = "License Code";
            // 
            // tbLicenseCode
            // 
            this.tbLicenseCode.Location = new System.Drawing.Point(16, 102);
            this.tbLicenseCode.Name = "tbLicenseCode";
            this.tbLicenseCode.Size = new System.Drawing.Size(170, 20);
            this.tbLicenseCode.TabIndex = 118;
            // 
            // btnValidate
            // 
            this.btnValidate.Location = new System.Drawing.Point(15, 143);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(75, 23);
            this.btnValidate.TabIndex = 117;
            this.btnValidate.Text = "Validate";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(202, 179);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lValid);
            this.Controls.Add(this.tbLicenseID);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbLicenseCode);
            this.Controls.Add(this.btnValidate);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(218, 218);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(218, 218);
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Program License";
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lValid;
        private System.Windows.Forms.TextBox tbLicenseID;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbLicenseCode;
        private System.Windows.Forms.Button btnValidate;

    }
}
