namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
    partial class LoginUserControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblDwp = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtbxDomain = new System.Windows.Forms.TextBox();
            this.txtbxDwp = new System.Windows.Forms.TextBox();
            this.txtbxUsername = new System.Windows.Forms.TextBox();
            this.errorProviderWrong = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWrong)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.lblUsername, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblDwp, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblDomain, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtbxDomain, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtbxDwp, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.txtbxUsername, 1, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Enabled = false;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(592, 77);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblUsername.Location = new System.Drawing.Point(3, 26);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(114, 26);
            this.lblUsername.TabIndex = 2;
            this.lblUsername.Text = "User Name";
            this.lblUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDwp
            // 
            this.lblDwp.AutoSize = true;
            this.lblDwp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDwp.Location = new System.Drawing.Point(3, 52);
            this.lblDwp.Name = "lblDwp";
            this.lblDwp.Size = new System.Drawing.Size(114, 26);
            this.lblDwp.TabIndex = 3;
            this.lblDwp.Text = "Password";
            this.lblDwp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDomain.Location = new System.Drawing.Point(3, 0);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(114, 26);
            this.lblDomain.TabIndex = 1;
            this.lblDomain.Text = "Domain [Optional]";
            this.lblDomain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtbxDomain
            // 
            this.txtbxDomain.Location = new System.Drawing.Point(123, 3);
            this.txtbxDomain.MaximumSize = new System.Drawing.Size(468, 20);
            this.txtbxDomain.MinimumSize = new System.Drawing.Size(468, 20);
            this.txtbxDomain.Name = "txtbxDomain";
            this.txtbxDomain.Size = new System.Drawing.Size(468, 20);
            this.txtbxDomain.TabIndex = 4;
            // 
            // txtbxDwp
            // 
            this.txtbxDwp.Location = new System.Drawing.Point(123, 55);
            this.txtbxDwp.MaximumSize = new System.Drawing.Size(468, 20);
            this.txtbxDwp.MinimumSize = new System.Drawing.Size(468, 20);
            this.txtbxDwp.Name = "txtbxDwp";
            this.txtbxDwp.PasswordChar = '*';
            this.txtbxDwp.Size = new System.Drawing.Size(468, 20);
            this.txtbxDwp.TabIndex = 6;
            this.txtbxDwp.Leave += new System.EventHandler(this.txtbxDwp_Leave);
            // 
            // txtbxUsername
            // 
            this.txtbxUsername.Location = new System.Drawing.Point(123, 29);
            this.txtbxUsername.MaximumSize = new System.Drawing.Size(468, 20);
            this.txtbxUsername.MinimumSize = new System.Drawing.Size(468, 20);
            this.txtbxUsername.Name = "txtbxUsername";
            this.txtbxUsername.Size = new System.Drawing.Size(468, 20);
            this.txtbxUsername.TabIndex = 5;
            this.txtbxUsername.Leave += new System.EventHandler(this.txtbxUsername_Leave);
            // 
            // errorProviderWrong
            // 
            this.errorProviderWrong.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProviderWrong.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Location = new System.Drawing.Point(3, 26);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 3, 13, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(598, 100);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Proxy Authentication Credentials";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.checkBox1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(603, 130);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(3, 3);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(128, 17);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "Configure credentials.";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // LoginUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximumSize = new System.Drawing.Size(603, 130);
            this.MinimumSize = new System.Drawing.Size(603, 130);
            this.Name = "LoginUserControl";
            this.Size = new System.Drawing.Size(603, 130);
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWrong)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.ErrorProvider errorProviderWrong;
        private System.Windows.Forms.TextBox txtbxDomain;
        private System.Windows.Forms.Label lblDwp;
        private System.Windows.Forms.TextBox txtbxDwp;
        private System.Windows.Forms.TextBox txtbxUsername;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBox1;


    }
}
