using System.ComponentModel;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
   partial class LoginForm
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
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
         this.tableLayoutPanel1 = new TableLayoutPanel();
         this.tableLayoutPanel2 = new TableLayoutPanel();
         this.lblUsername = new Label();
         this.lblDwp = new Label();
         this.lblDomain = new Label();
         this.txtbxDomain = new TextBox();
         this.txtbxDwp = new TextBox();
         this.txtbxUsername = new TextBox();
         this.lblMsg = new Label();
         this.tableLayoutPanel3 = new TableLayoutPanel();
         this.btnCancel = new Button();
         this.btnOk = new Button();
         this.errorProviderWrong = new System.Windows.Forms.ErrorProvider(this.components);
         this.tableLayoutPanel1.SuspendLayout();
         this.tableLayoutPanel2.SuspendLayout();
         this.tableLayoutPanel3.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.errorProviderWrong)).BeginInit();
         this.SuspendLayout();
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.CausesValidation = false;
         resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
         this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
         this.tableLayoutPanel1.Controls.Add(this.lblMsg, 0, 0);
         this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         // 
         // tableLayoutPanel2
         // 
         resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
         this.tableLayoutPanel2.Controls.Add(this.lblUsername, 0, 2);
         this.tableLayoutPanel2.Controls.Add(this.lblDwp, 0, 4);
         this.tableLayoutPanel2.Controls.Add(this.lblDomain, 0, 0);
         this.tableLayoutPanel2.Controls.Add(this.txtbxDomain, 1, 0);
         this.tableLayoutPanel2.Controls.Add(this.txtbxDwp, 1, 4);
         this.tableLayoutPanel2.Controls.Add(this.txtbxUsername, 1, 2);
         this.tableLayoutPanel2.Name = "tableLayoutPanel2";
         // 
         // lblUsername
         // 
         resources.ApplyResources(this.lblUsername, "lblUsername");
         this.lblUsername.Name = "lblUsername";
         // 
         // lblDwp
         // 
         resources.ApplyResources(this.lblDwp, "lblDwp");
         this.lblDwp.Name = "lblDwp";
         // 
         // lblDomain
         // 
         resources.ApplyResources(this.lblDomain, "lblDomain");
         this.lblDomain.Name = "lblDomain";
         // 
         // txtbxDomain
         // 
         resources.ApplyResources(this.txtbxDomain, "txtbxDomain");
         this.txtbxDomain.Name = "txtbxDomain";
         // 
         // txtbxDwp
         // 
         resources.ApplyResources(this.txtbxDwp, "txtbxDwp");
         this.txtbxDwp.Name = "txtbxDwp";
         this.txtbxDwp.Leave += new System.EventHandler(this.txtbxDwp_Leave);
         // 
         // txtbxUsername
         // 
         resources.ApplyResources(this.txtbxUsername, "txtbxUsername");
         this.txtbxUsername.Name = "txtbxUsername";
         this.txtbxUsername.Leave += new System.EventHandler(this.txtbxUsername_Leave);
         // 
         // lblMsg
         // 
         resources.ApplyResources(this.lblMsg, "lblMsg");
         this.lblMsg.ForeColor = System.Drawing.Color.Blue;
         this.lblMsg.Name = "lblMsg";
         // 
         // tableLayoutPanel3
         // 
         resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
         this.tableLayoutPanel3.Controls.Add(this.btnCancel, 2, 0);
         this.tableLayoutPanel3.Controls.Add(this.btnOk, 1, 0);
         this.tableLayoutPanel3.Name = "tableLayoutPanel3";
         // 
         // btnCancel
         // 
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // btnOk
         // 
         resources.ApplyResources(this.btnOk, "btnOk");
         this.btnOk.Name = "btnOk";
         this.btnOk.UseVisualStyleBackColor = true;
         this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
         // 
         // errorProviderWrong
         // 
         this.errorProviderWrong.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
         this.errorProviderWrong.ContainerControl = this;
         // 
         // LoginForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.tableLayoutPanel1);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "LoginForm";
         this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoginForm_FormClosed);
         this.Load += new System.EventHandler(this.LoginForm_Load);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.tableLayoutPanel2.ResumeLayout(false);
         this.tableLayoutPanel2.PerformLayout();
         this.tableLayoutPanel3.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.errorProviderWrong)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private TableLayoutPanel tableLayoutPanel1;
      private Label lblMsg;
      private TableLayoutPanel tableLayoutPanel2;
      private Label lblUsername;
      private Label lblDomain;
      private Label lblDwp;
      private System.Windows.Forms.ErrorProvider errorProviderWrong;
      private TableLayoutPanel tableLayoutPanel3;
      private Button btnCancel;
      private Button btnOk;
      private TextBox txtbxDwp;
      private TextBox txtbxUsername;
      private TextBox txtbxDomain;
   }
}
