namespace TimeCard
{
    partial class formTimeCard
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formTimeCard));
            this.btnSignIn = new DevExpress.XtraEditors.SimpleButton();
            this.txtUsername = new DevExpress.XtraEditors.TextEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.lblUser = new DevExpress.XtraEditors.LabelControl();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.lblstore = new DevExpress.XtraEditors.LabelControl();
            this.lblUserFullName = new DevExpress.XtraEditors.LabelControl();
            this.btnClockOut = new DevExpress.XtraEditors.SimpleButton();
            this.btnSignOut = new DevExpress.XtraEditors.SimpleButton();
            this.btnClockIn = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabLogin = new DevExpress.XtraTab.XtraTabPage();
            this.lblEmployeeIdError = new DevExpress.XtraEditors.LabelControl();
            this.lblPasswordError = new DevExpress.XtraEditors.LabelControl();
            this.tabTimeCard = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabLogin.SuspendLayout();
            this.tabTimeCard.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSignIn
            // 
            this.btnSignIn.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.btnSignIn.Appearance.Options.UseFont = true;
            this.btnSignIn.Location = new System.Drawing.Point(605, 220);
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.Size = new System.Drawing.Size(100, 87);
            this.btnSignIn.TabIndex = 7;
            this.btnSignIn.Text = "Sign In";
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(418, 221);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.txtUsername.Properties.Appearance.Options.UseFont = true;
            this.txtUsername.Size = new System.Drawing.Size(165, 30);
            this.txtUsername.TabIndex = 8;
            this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            this.txtUsername.Leave += new System.EventHandler(this.txtUsername_Leave);
            // 
            // txtPassword
            // 
            this.txtPassword.EditValue = "";
            this.txtPassword.Location = new System.Drawing.Point(418, 277);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.txtPassword.Properties.Appearance.Options.UseFont = true;
            this.txtPassword.Properties.UseSystemPasswordChar = true;
            this.txtPassword.Size = new System.Drawing.Size(165, 30);
            this.txtPassword.TabIndex = 9;
            this.txtPassword.Leave += new System.EventHandler(this.txtPassword_Leave);
            // 
            // lblUser
            // 
            this.lblUser.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.lblUser.Appearance.Options.UseFont = true;
            this.lblUser.Location = new System.Drawing.Point(338, 224);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(70, 23);
            this.lblUser.TabIndex = 10;
            this.lblUser.Text = "User ID:";
            // 
            // lblPassword
            // 
            this.lblPassword.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.lblPassword.Appearance.Options.UseFont = true;
            this.lblPassword.Location = new System.Drawing.Point(325, 280);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(85, 23);
            this.lblPassword.TabIndex = 11;
            this.lblPassword.Text = "Password:";
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.lblstore);
            this.panelControl2.Controls.Add(this.lblUserFullName);
            this.panelControl2.Controls.Add(this.btnClockOut);
            this.panelControl2.Controls.Add(this.btnSignOut);
            this.panelControl2.Controls.Add(this.btnClockIn);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl2.Location = new System.Drawing.Point(0, 0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(1026, 617);
            this.panelControl2.TabIndex = 0;
            // 
            // lblstore
            // 
            this.lblstore.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblstore.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.lblstore.Appearance.Options.UseFont = true;
            this.lblstore.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblstore.Location = new System.Drawing.Point(19, 20);
            this.lblstore.Name = "lblstore";
            this.lblstore.Size = new System.Drawing.Size(0, 23);
            this.lblstore.TabIndex = 9;
            // 
            // lblUserFullName
            // 
            this.lblUserFullName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUserFullName.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.lblUserFullName.Appearance.Options.UseFont = true;
            this.lblUserFullName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblUserFullName.Location = new System.Drawing.Point(428, 220);
            this.lblUserFullName.Name = "lblUserFullName";
            this.lblUserFullName.Size = new System.Drawing.Size(0, 23);
            this.lblUserFullName.TabIndex = 7;
            // 
            // btnClockOut
            // 
            this.btnClockOut.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnClockOut.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.btnClockOut.Appearance.Options.UseFont = true;
            this.btnClockOut.Location = new System.Drawing.Point(450, 260);
            this.btnClockOut.Name = "btnClockOut";
            this.btnClockOut.Size = new System.Drawing.Size(100, 88);
            this.btnClockOut.TabIndex = 5;
            this.btnClockOut.Text = "Clock Out";
            this.btnClockOut.Click += new System.EventHandler(this.btnClockOut_Click_1);
            // 
            // btnSignOut
            // 
            this.btnSignOut.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSignOut.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.btnSignOut.Appearance.Options.UseFont = true;
            this.btnSignOut.Location = new System.Drawing.Point(569, 260);
            this.btnSignOut.Name = "btnSignOut";
            this.btnSignOut.Size = new System.Drawing.Size(100, 88);
            this.btnSignOut.TabIndex = 6;
            this.btnSignOut.Text = "Sign Out";
            this.btnSignOut.Click += new System.EventHandler(this.btnSignOut_Click);
            // 
            // btnClockIn
            // 
            this.btnClockIn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnClockIn.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
            this.btnClockIn.Appearance.Options.UseFont = true;
            this.btnClockIn.Location = new System.Drawing.Point(331, 260);
            this.btnClockIn.Name = "btnClockIn";
            this.btnClockIn.Size = new System.Drawing.Size(100, 88);
            this.btnClockIn.TabIndex = 4;
            this.btnClockIn.Text = "Clock In";
            this.btnClockIn.Click += new System.EventHandler(this.btnClockIn_Click);
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabLogin;
            this.xtraTabControl1.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            this.xtraTabControl1.Size = new System.Drawing.Size(1032, 623);
            this.xtraTabControl1.TabIndex = 12;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabLogin,
            this.tabTimeCard});
            this.xtraTabControl1.TabIndexChanged += new System.EventHandler(this.xtraTabControl1_TabIndexChanged);
            // 
            // xtraTabLogin
            // 
            this.xtraTabLogin.Controls.Add(this.lblEmployeeIdError);
            this.xtraTabLogin.Controls.Add(this.lblPasswordError);
            this.xtraTabLogin.Controls.Add(this.btnSignIn);
            this.xtraTabLogin.Controls.Add(this.txtPassword);
            this.xtraTabLogin.Controls.Add(this.lblUser);
            this.xtraTabLogin.Controls.Add(this.txtUsername);
            this.xtraTabLogin.Controls.Add(this.lblPassword);
            this.xtraTabLogin.Name = "xtraTabLogin";
            this.xtraTabLogin.Size = new System.Drawing.Size(1026, 617);
            this.xtraTabLogin.Text = "xtraTabPage1";
            // 
            // lblEmployeeIdError
            // 
            this.lblEmployeeIdError.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblEmployeeIdError.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblEmployeeIdError.Appearance.Options.UseFont = true;
            this.lblEmployeeIdError.Appearance.Options.UseForeColor = true;
            this.lblEmployeeIdError.Location = new System.Drawing.Point(376, 253);
            this.lblEmployeeIdError.Name = "lblEmployeeIdError";
            this.lblEmployeeIdError.Size = new System.Drawing.Size(207, 16);
            this.lblEmployeeIdError.TabIndex = 13;
            this.lblEmployeeIdError.Text = "*Required, User Id cannot be empty";
            // 
            // lblPasswordError
            // 
            this.lblPasswordError.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblPasswordError.Appearance.ForeColor = System.Drawing.Color.Red;
            this.lblPasswordError.Appearance.Options.UseFont = true;
            this.lblPasswordError.Appearance.Options.UseForeColor = true;
            this.lblPasswordError.Location = new System.Drawing.Point(362, 313);
            this.lblPasswordError.Name = "lblPasswordError";
            this.lblPasswordError.Size = new System.Drawing.Size(221, 16);
            this.lblPasswordError.TabIndex = 12;
            this.lblPasswordError.Text = "*Required, Password cannot be empty";
            // 
            // tabTimeCard
            // 
            this.tabTimeCard.Controls.Add(this.panelControl2);
            this.tabTimeCard.Name = "tabTimeCard";
            this.tabTimeCard.Size = new System.Drawing.Size(1026, 617);
            this.tabTimeCard.Text = "xtraTabPage2";
            // 
            // formTimeCard
            // 
            this.AcceptButton = this.btnSignIn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1032, 623);
            this.Controls.Add(this.xtraTabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Office 2010 Blue";
            this.Name = "formTimeCard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TimeCard";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabLogin.ResumeLayout(false);
            this.xtraTabLogin.PerformLayout();
            this.tabTimeCard.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnSignIn;
        private DevExpress.XtraEditors.TextEdit txtUsername;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.LabelControl lblUser;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.LabelControl lblUserFullName;
        private DevExpress.XtraEditors.SimpleButton btnClockOut;
        private DevExpress.XtraEditors.SimpleButton btnSignOut;
        private DevExpress.XtraEditors.SimpleButton btnClockIn;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabLogin;
        private DevExpress.XtraTab.XtraTabPage tabTimeCard;
        private DevExpress.XtraEditors.LabelControl lblPasswordError;
        private DevExpress.XtraEditors.LabelControl lblEmployeeIdError;
        private DevExpress.XtraEditors.LabelControl lblstore;
    }
}
