namespace DRAVEVIO.TELRINIA.Personalization
{
    partial class UserPersonalizationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPersonalizationControl));
            this.picTop = new System.Windows.Forms.PictureBox();
            this.lblWelcome = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblStreet = new System.Windows.Forms.Label();
            this.txtCompany = new System.Windows.Forms.MaskedTextBox();
            this.txtStreet = new System.Windows.Forms.MaskedTextBox();
            this.txtFirstName = new System.Windows.Forms.MaskedTextBox();
            this.txtLastName = new System.Windows.Forms.MaskedTextBox();
            this.cboTitle = new System.Windows.Forms.ComboBox();
            this.txtZipCode = new System.Windows.Forms.MaskedTextBox();
            this.txtCity = new System.Windows.Forms.MaskedTextBox();
            this.txtPhone = new System.Windows.Forms.MaskedTextBox();
            this.txtFax = new System.Windows.Forms.MaskedTextBox();
            this.txtEmail = new System.Windows.Forms.MaskedTextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblFirstName = new System.Windows.Forms.Label();
            this.lblLastName = new System.Windows.Forms.Label();
            this.lblZipCode = new System.Windows.Forms.Label();
            this.lblCity = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.lblPhone = new System.Windows.Forms.Label();
            this.lblFax = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblCustomerInfo = new System.Windows.Forms.Label();
            this.cboCountry = new System.Windows.Forms.ComboBox();
            this.linkPrivacyStatement = new System.Windows.Forms.LinkLabel();
            this.btnDataPrivacyNotice = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picTop)).BeginInit();
            this.SuspendLayout();
            // 
            // picTop
            // 
            this.picTop.Image = global::DRAVEVIO.TELRINIA.Personalization.Properties.Resources.DRAVEVIO_AboutPage;
            resources.ApplyResources(this.picTop, "picTop");
            this.picTop.Name = "picTop";
            this.picTop.TabStop = false;
            // 
            // lblWelcome
            // 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            // 
            // lblCompany
            // 
            resources.ApplyResources(this.lblCompany, "lblCompany");
            this.lblCompany.Name = "lblCompany";
            // 
            // lblStreet
            // 
            resources.ApplyResources(this.lblStreet, "lblStreet");
            this.lblStreet.Name = "lblStreet";
            // 
            // txtCompany
            // 
            resources.ApplyResources(this.txtCompany, "txtCompany");
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.TextChanged += new System.EventHandler(this.txtCompany_TextChanged);
            this.txtCompany.Leave += new System.EventHandler(this.txtCompany_Leave);
            // 
            // txtStreet
            // 
            resources.ApplyResources(this.txtStreet, "txtStreet");
            this.txtStreet.Name = "txtStreet";
            this.txtStreet.TextChanged += new System.EventHandler(this.txtStreet_TextChanged);
            this.txtStreet.Leave += new System.EventHandler(this.txtStreet_Leave);
            // 
            // txtFirstName
            // 
            resources.ApplyResources(this.txtFirstName, "txtFirstName");
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.TextChanged += new System.EventHandler(this.txtFirstName_TextChanged);
            this.txtFirstName.Leave += new System.EventHandler(this.txtFirstName_Leave);
            // 
            // txtLastName
            // 
            resources.ApplyResources(this.txtLastName, "txtLastName");
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.TextChanged += new System.EventHandler(this.txtLastName_TextChanged);
            this.txtLastName.Leave += new System.EventHandler(this.txtLastName_Leave);
            // 
            // cboTitle
            // 
            this.cboTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTitle.FormattingEnabled = true;
            this.cboTitle.Items.AddRange(new object[] {
            resources.GetString("cboTitle.Items"),
            resources.GetString("cboTitle.Items1")});
            resources.ApplyResources(this.cboTitle, "cboTitle");
            this.cboTitle.Name = "cboTitle";
            // 
            // txtZipCode
            // 
            resources.ApplyResources(this.txtZipCode, "txtZipCode");
            this.txtZipCode.Name = "txtZipCode";
            this.txtZipCode.TextChanged += new System.EventHandler(this.txtZipCode_TextChanged);
            this.txtZipCode.Leave += new System.EventHandler(this.txtZipCode_Leave);
            // 
            // txtCity
            // 
            resources.ApplyResources(this.txtCity, "txtCity");
            this.txtCity.Name = "txtCity";
            this.txtCity.TextChanged += new System.EventHandler(this.txtCity_TextChanged);
            this.txtCity.Leave += new System.EventHandler(this.txtCity_Leave);
            // 
            // txtPhone
            // 
            resources.ApplyResources(this.txtPhone, "txtPhone");
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.TextChanged += new System.EventHandler(this.txtPhone_TextChanged);
            this.txtPhone.Leave += new System.EventHandler(this.txtPhone_Leave);
            // 
            // txtFax
            // 
            resources.ApplyResources(this.txtFax, "txtFax");
            this.txtFax.Name = "txtFax";
            this.txtFax.TextChanged += new System.EventHandler(this.txtFax_TextChanged);
            this.txtFax.Leave += new System.EventHandler(this.txtFax_Leave);
            // 
            // txtEmail
            // 
            resources.ApplyResources(this.txtEmail, "txtEmail");
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.TextChanged += new System.EventHandler(this.txtEmail_TextChanged);
            this.txtEmail.Leave += new System.EventHandler(this.txtEmail_Leave);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // lblFirstName
            // 
            resources.ApplyResources(this.lblFirstName, "lblFirstName");
            this.lblFirstName.Name = "lblFirstName";
            // 
            // lblLastName
            // 
            resources.ApplyResources(this.lblLastName, "lblLastName");
            this.lblLastName.Name = "lblLastName";
            // 
            // lblZipCode
            // 
            resources.ApplyResources(this.lblZipCode, "lblZipCode");
            this.lblZipCode.Name = "lblZipCode";
            // 
            // lblCity
            // 
            resources.ApplyResources(this.lblCity, "lblCity");
            this.lblCity.Name = "lblCity";
            // 
            // lblCountry
            // 
            resources.ApplyResources(this.lblCountry, "lblCountry");
            this.lblCountry.Name = "lblCountry";
            // 
            // lblPhone
            // 
            resources.ApplyResources(this.lblPhone, "lblPhone");
            this.lblPhone.Name = "lblPhone";
            // 
            // lblFax
            // 
            resources.ApplyResources(this.lblFax, "lblFax");
            this.lblFax.Name = "lblFax";
            // 
            // lblEmail
            // 
            resources.ApplyResources(this.lblEmail, "lblEmail");
            this.lblEmail.Name = "lblEmail";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblCustomerInfo
            // 
            resources.ApplyResources(this.lblCustomerInfo, "lblCustomerInfo");
            this.lblCustomerInfo.Name = "lblCustomerInfo";
            // 
            // cboCountry
            // 
            this.cboCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCountry.FormattingEnabled = true;
            resources.ApplyResources(this.cboCountry, "cboCountry");
            this.cboCountry.Name = "cboCountry";
            this.cboCountry.SelectedIndexChanged += new System.EventHandler(this.cboCountry_SelectedIndexChanged);
            this.cboCountry.TextChanged += new System.EventHandler(this.cboCountry_TextChanged);
            this.cboCountry.Leave += new System.EventHandler(this.cboCountry_Leave);
            // 
            // linkPrivacyStatement
            // 
            resources.ApplyResources(this.linkPrivacyStatement, "linkPrivacyStatement");
            this.linkPrivacyStatement.Name = "linkPrivacyStatement";
            this.linkPrivacyStatement.TabStop = true;
            this.linkPrivacyStatement.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPrivacyStatement_LinkClicked);
            // 
            // btnDataPrivacyNotice
            // 
            resources.ApplyResources(this.btnDataPrivacyNotice, "btnDataPrivacyNotice");
            this.btnDataPrivacyNotice.Name = "btnDataPrivacyNotice";
            this.btnDataPrivacyNotice.UseVisualStyleBackColor = true;
            this.btnDataPrivacyNotice.Click += new System.EventHandler(this.btnDataPrivacyNotice_Click);
            // 
            // UserPersonalizationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnDataPrivacyNotice);
            this.Controls.Add(this.linkPrivacyStatement);
            this.Controls.Add(this.cboCountry);
            this.Controls.Add(this.lblCustomerInfo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblFax);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.lblCountry);
            this.Controls.Add(this.lblCity);
            this.Controls.Add(this.lblZipCode);
            this.Controls.Add(this.lblLastName);
            this.Controls.Add(this.lblFirstName);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.txtFax);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.txtZipCode);
            this.Controls.Add(this.cboTitle);
            this.Controls.Add(this.txtLastName);
            this.Controls.Add(this.txtFirstName);
            this.Controls.Add(this.txtStreet);
            this.Controls.Add(this.txtCompany);
            this.Controls.Add(this.lblStreet);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.picTop);
            this.Name = "UserPersonalizationControl";
            this.Load += new System.EventHandler(this.UserPersonalizationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picTop)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox picTop;
        private System.Windows.Forms.Label lblWelcome;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblStreet;
        private System.Windows.Forms.MaskedTextBox txtCompany;
        private System.Windows.Forms.MaskedTextBox txtStreet;
        private System.Windows.Forms.MaskedTextBox txtFirstName;
        private System.Windows.Forms.MaskedTextBox txtLastName;
        private System.Windows.Forms.ComboBox cboTitle;
        private System.Windows.Forms.MaskedTextBox txtZipCode;
        private System.Windows.Forms.MaskedTextBox txtCity;
        private System.Windows.Forms.MaskedTextBox txtPhone;
        private System.Windows.Forms.MaskedTextBox txtFax;
        private System.Windows.Forms.MaskedTextBox txtEmail;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblFirstName;
        private System.Windows.Forms.Label lblLastName;
        private System.Windows.Forms.Label lblZipCode;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.Label lblCountry;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.Label lblFax;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblCustomerInfo;
        private System.Windows.Forms.ComboBox cboCountry;
        private System.Windows.Forms.LinkLabel linkPrivacyStatement;
        private System.Windows.Forms.Button btnDataPrivacyNotice;
    }
}
