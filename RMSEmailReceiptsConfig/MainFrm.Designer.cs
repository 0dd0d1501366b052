namespace RMSEmailReceiptsConfig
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
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbReplyTo = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.tbSMTPPort = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbSMTPServer = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbEmailPwd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbEmailUsername = new System.Windows.Forms.TextBox();
            this.tbFromEmail = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbEmailComment = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbEmailSubject = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkPrompt = new System.Windows.Forms.CheckBox();
            this.tbReceiptTemplate = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnBrowseImg = new System.Windows.Forms.Button();
            this.tbLogoFile = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnDBSetup = new System.Windows.Forms.Button();
            this.chkNoPrompt = new System.Windows.Forms.CheckBox();
            this.btnLicense = new System.Windows.Forms.Button();
            this.chkIgnoreNoEmail = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbSessionVariables = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnEmailTest = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(7, 526);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(40, 13);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "0.0.0.0";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(350, 516);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.Location = new System.Drawing.Point(250, 516);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbReplyTo);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.chkSSL);
            this.groupBox1.Controls.Add(this.tbSMTPPort);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbSMTPServer);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbEmailPwd);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbEmailUsername);
            this.groupBox1.Controls.Add(this.tbFromEmail);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Location = new System.Drawing.Point(10, 183);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(313, 221);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Email sent from:";
            // 
            // tbReplyTo
            // 
            this.tbReplyTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReplyTo.Location = new System.Drawing.Point(97, 92);
            this.tbReplyTo.MaxLength = 1024;
            this.tbReplyTo.Name = "tbReplyTo";
            this.tbReplyTo.Size = new System.Drawing.Size(200, 20);
            this.tbReplyTo.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(42, 95);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "Reply to:";
            // 
            // chkSSL
            // 
            this.chkSSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSSL.AutoSize = true;
            this.chkSSL.Location = new System.Drawing.Point(226, 188);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(68, 17);
            this.chkSSL.TabIndex = 6;
            this.chkSSL.Text = "Use SSL";
            this.chkSSL.UseVisualStyleBackColor = true;
            // 
            // tbSMTPPort
            // 
            this.tbSMTPPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSMTPPort.Location = new System.Drawing.Point(97, 185);
            this.tbSMTPPort.MaxLength = 1024;
            this.tbSMTPPort.Name = "tbSMTPPort";
            this.tbSMTPPort.Size = new System.Drawing.Size(83, 20);
            this.tbSMTPPort.TabIndex = 5;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(30, 188);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 19;
            this.label6.Text = "SMTP Port:";
            // 
            // tbSMTPServer
            // 
            this.tbSMTPServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSMTPServer.Location = new System.Drawing.Point(97, 154);
            this.tbSMTPServer.MaxLength = 1024;
            this.tbSMTPServer.Name = "tbSMTPServer";
            this.tbSMTPServer.Size = new System.Drawing.Size(200, 20);
            this.tbSMTPServer.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 157);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 17;
            this.label5.Text = "SMTP Server:";
            // 
            // tbEmailPwd
            // 
            this.tbEmailPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEmailPwd.Location = new System.Drawing.Point(97, 123);
            this.tbEmailPwd.MaxLength = 1024;
            this.tbEmailPwd.Name = "tbEmailPwd";
            this.tbEmailPwd.Size = new System.Drawing.Size(200, 20);
            this.tbEmailPwd.TabIndex = 3;
            this.tbEmailPwd.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 126);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Email password:";
            // 
            // tbEmailUsername
            // 
            this.tbEmailUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEmailUsername.Location = new System.Drawing.Point(97, 61);
            this.tbEmailUsername.MaxLength = 1024;
            this.tbEmailUsername.Name = "tbEmailUsername";
            this.tbEmailUsername.Size = new System.Drawing.Size(200, 20);
            this.tbEmailUsername.TabIndex = 1;
            // 
            // tbFromEmail
            // 
            this.tbFromEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFromEmail.Location = new System.Drawing.Point(97, 30);
            this.tbFromEmail.MaxLength = 1024;
            this.tbFromEmail.Name = "tbFromEmail";
            this.tbFromEmail.Size = new System.Drawing.Size(200, 20);
            this.tbFromEmail.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Email address:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 64);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(84, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Email username:";
            // 
            // tbEmailComment
            // 
            this.tbEmailComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEmailComment.Location = new System.Drawing.Point(10, 76);
            this.tbEmailComment.MaxLength = 1024;
            this.tbEmailComment.Multiline = true;
            this.tbEmailComment.Name = "tbEmailComment";
            this.tbEmailComment.Size = new System.Drawing.Size(656, 103);
            this.tbEmailComment.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Email Comment:";
            // 
            // tbEmailSubject
            // 
            this.tbEmailSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEmailSubject.Location = new System.Drawing.Point(10, 26);
            this.tbEmailSubject.MaxLength = 1024;
            this.tbEmailSubject.Name = "tbEmailSubject";
            this.tbEmailSubject.Size = new System.Drawing.Size(656, 20);
            this.tbEmailSubject.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Email Subject Line:";
            // 
            // chkPrompt
            // 
            this.chkPrompt.AutoSize = true;
            this.chkPrompt.Location = new System.Drawing.Point(336, 195);
            this.chkPrompt.Name = "chkPrompt";
            this.chkPrompt.Size = new System.Drawing.Size(159, 17);
            this.chkPrompt.TabIndex = 3;
            this.chkPrompt.Text = "Prompt before sending email";
            this.chkPrompt.UseVisualStyleBackColor = true;
            // 
            // tbReceiptTemplate
            // 
            this.tbReceiptTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReceiptTemplate.Location = new System.Drawing.Point(8, 435);
            this.tbReceiptTemplate.MaxLength = 1024;
            this.tbReceiptTemplate.Name = "tbReceiptTemplate";
            this.tbReceiptTemplate.Size = new System.Drawing.Size(654, 20);
            this.tbReceiptTemplate.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 416);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(113, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "Receipt Template File:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(607, 410);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(57, 23);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnBrowseImg
            // 
            this.btnBrowseImg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseImg.Location = new System.Drawing.Point(607, 461);
            this.btnBrowseImg.Name = "btnBrowseImg";
            this.btnBrowseImg.Size = new System.Drawing.Size(57, 23);
            this.btnBrowseImg.TabIndex = 8;
            this.btnBrowseImg.Text = "Browse";
            this.btnBrowseImg.UseVisualStyleBackColor = true;
            this.btnBrowseImg.Click += new System.EventHandler(this.btnBrowseImg_Click);
            // 
            // tbLogoFile
            // 
            this.tbLogoFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLogoFile.Location = new System.Drawing.Point(6, 487);
            this.tbLogoFile.MaxLength = 1024;
            this.tbLogoFile.Name = "tbLogoFile";
            this.tbLogoFile.Size = new System.Drawing.Size(656, 20);
            this.tbLogoFile.TabIndex = 7;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 468);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(85, 13);
            this.label10.TabIndex = 19;
            this.label10.Text = "Logo Image File:";
            // 
            // btnDBSetup
            // 
            this.btnDBSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDBSetup.Location = new System.Drawing.Point(557, 195);
            this.btnDBSetup.Name = "btnDBSetup";
            this.btnDBSetup.Size = new System.Drawing.Size(109, 23);
            this.btnDBSetup.TabIndex = 11;
            this.btnDBSetup.Text = "Database Setup";
            this.btnDBSetup.UseVisualStyleBackColor = true;
            this.btnDBSetup.Click += new System.EventHandler(this.btnDBSetup_Click);
            // 
            // chkNoPrompt
            // 
            this.chkNoPrompt.AutoSize = true;
            this.chkNoPrompt.Location = new System.Drawing.Point(336, 267);
            this.chkNoPrompt.Name = "chkNoPrompt";
            this.chkNoPrompt.Size = new System.Drawing.Size(198, 17);
            this.chkNoPrompt.TabIndex = 4;
            this.chkNoPrompt.Text = "Do not prompt to save email address";
            this.chkNoPrompt.UseVisualStyleBackColor = true;
            // 
            // btnLicense
            // 
            this.btnLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLicense.Location = new System.Drawing.Point(557, 228);
            this.btnLicense.Name = "btnLicense";
            this.btnLicense.Size = new System.Drawing.Size(109, 23);
            this.btnLicense.TabIndex = 20;
            this.btnLicense.Text = "Program License";
            this.btnLicense.UseVisualStyleBackColor = true;
            this.btnLicense.Click += new System.EventHandler(this.btnLicense_Click);
            // 
            // chkIgnoreNoEmail
            // 
            this.chkIgnoreNoEmail.AutoSize = true;
            this.chkIgnoreNoEmail.Location = new System.Drawing.Point(336, 231);
            this.chkIgnoreNoEmail.Name = "chkIgnoreNoEmail";
            this.chkIgnoreNoEmail.Size = new System.Drawing.Size(211, 17);
            this.chkIgnoreNoEmail.TabIndex = 21;
            this.chkIgnoreNoEmail.Text = "Ignore customers with no email address";
            this.chkIgnoreNoEmail.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbSessionVariables);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Location = new System.Drawing.Point(327, 301);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(339, 103);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Session variables to include (in order)";
            // 
            // tbSessionVariables
            // 
            this.tbSessionVariables.Location = new System.Drawing.Point(6, 66);
            this.tbSessionVariables.Name = "tbSessionVariables";
            this.tbSessionVariables.Size = new System.Drawing.Size(326, 20);
            this.tbSessionVariables.TabIndex = 1;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(6, 27);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(326, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "For example: 3, 5, 2, 1";
            // 
            // btnEmailTest
            // 
            this.btnEmailTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEmailTest.Location = new System.Drawing.Point(557, 261);
            this.btnEmailTest.Name = "btnEmailTest";
            this.btnEmailTest.Size = new System.Drawing.Size(109, 23);
            this.btnEmailTest.TabIndex = 23;
            this.btnEmailTest.Text = "Send Test Email";
            this.btnEmailTest.UseVisualStyleBackColor = true;
            this.btnEmailTest.Click += new System.EventHandler(this.btnEmailTest_Click);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(676, 548);
            this.Controls.Add(this.btnEmailTest);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.chkIgnoreNoEmail);
            this.Controls.Add(this.btnLicense);
            this.Controls.Add(this.chkNoPrompt);
            this.Controls.Add(this.btnDBSetup);
            this.Controls.Add(this.btnBrowseImg);
            this.Controls.Add(this.tbLogoFile);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.tbReceiptTemplate);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.chkPrompt);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tbEmailComment);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbEmailSubject);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblVersion);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RMS Email Receipts Addin Configuration";
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbReplyTo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkSSL;
        private System.Windows.Forms.TextBox tbSMTPPort;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbSMTPServer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbEmailPwd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbEmailUsername;
        private System.Windows.Forms.TextBox tbFromEmail;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbEmailComment;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbEmailSubject;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkPrompt;
        private System.Windows.Forms.TextBox tbReceiptTemplate;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnBrowseImg;
        private System.Windows.Forms.TextBox tbLogoFile;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnDBSetup;
        private System.Windows.Forms.CheckBox chkNoPrompt;
        private System.Windows.Forms.Button btnLicense;
        private System.Windows.Forms.CheckBox chkIgnoreNoEmail;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbSessionVariables;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnEmailTest;
    }
}
