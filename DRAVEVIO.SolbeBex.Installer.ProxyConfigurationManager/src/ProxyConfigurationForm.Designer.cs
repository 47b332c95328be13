using System;
using System.Windows.Forms;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{

	partial class ProxyConfigurationForm : Form
	{
	    private System.Net.HttpWebResponse httpWebResponse;
        private System.Net.WebRequest webRequest;
        private System.Text.StringBuilder sbMsg;
        private string destinationDownloadUrl;
        private int numberOfAttempts;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProxyConfigurationForm));
			this.tblPnlTopConfigPanel = new System.Windows.Forms.TableLayoutPanel();
			this.gbProxySettings = new System.Windows.Forms.GroupBox();
			this.tblLytPnlProxyConfig = new System.Windows.Forms.TableLayoutPanel();
			this.rbManualConfig = new System.Windows.Forms.RadioButton();
			this.tblLytPnlManualSetting = new System.Windows.Forms.TableLayoutPanel();
			this.lblMnaualProxyAdrs = new System.Windows.Forms.Label();
			this.lblPort = new System.Windows.Forms.Label();
			this.tbProxyAddress = new System.Windows.Forms.TextBox();
			this.tbPortAddress = new System.Windows.Forms.TextBox();
            this.rbPACScript = new System.Windows.Forms.RadioButton();
            this.tblLytPACsetting = new System.Windows.Forms.TableLayoutPanel();
            this.lblPACScriptAdrs = new System.Windows.Forms.Label();
            this.tbPACScriptAddress = new System.Windows.Forms.TextBox();
			this.lblConfigStatusResult = new System.Windows.Forms.Label();
			this.tblLytPnlButton = new System.Windows.Forms.TableLayoutPanel();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tblPnlTopConfigPanel.SuspendLayout();
			this.gbProxySettings.SuspendLayout();
			this.tblLytPnlProxyConfig.SuspendLayout();
			this.tblLytPnlManualSetting.SuspendLayout();
            this.tblLytPACsetting.SuspendLayout();
			this.tblLytPnlButton.SuspendLayout();
			this.SuspendLayout();
			//
			// tblPnlTopConfigPanel
			//
            resources.ApplyResources(this.tblPnlTopConfigPanel, "tblPnlTopConfigPanel");
            this.tblPnlTopConfigPanel.Controls.Add(this.gbProxySettings, 0, 0);
			this.tblPnlTopConfigPanel.Controls.Add(this.tblLytPnlButton, 0, 1);
			this.tblPnlTopConfigPanel.Name = "tblPnlTopConfigPanel";
			//
			// gbProxySettings
			//
			this.gbProxySettings.Controls.Add(this.tblLytPnlProxyConfig);
            resources.ApplyResources(this.gbProxySettings, "gbProxySettings");
            this.gbProxySettings.Name = "gbProxySettings";
			this.gbProxySettings.TabStop = false;
			//
			// tblLytPnlProxyConfig
			//
            resources.ApplyResources(this.tblLytPnlProxyConfig, "tblLytPnlProxyConfig");
            this.tblLytPnlProxyConfig.Controls.Add(this.rbManualConfig, 0, 1);
			this.tblLytPnlProxyConfig.Controls.Add(this.tblLytPnlManualSetting, 0, 2);
            this.tblLytPnlProxyConfig.Controls.Add(this.rbPACScript, 0, 3);
            this.tblLytPnlProxyConfig.Controls.Add(this.tblLytPACsetting, 0, 4);
			this.tblLytPnlProxyConfig.Controls.Add(this.lblConfigStatusResult, 0, 0);
			this.tblLytPnlProxyConfig.Name = "tblLytPnlProxyConfig";
			//
			// rbManualConfig
			//
            resources.ApplyResources(this.rbManualConfig, "rbManualConfig");
            this.rbManualConfig.Name = "rbManualConfig";
			this.rbManualConfig.TabStop = true;
			this.rbManualConfig.UseVisualStyleBackColor = true;
			//
			// tblLytPnlManualSetting
			//
            resources.ApplyResources(this.tblLytPnlManualSetting, "tblLytPnlManualSetting");
            this.tblLytPnlManualSetting.Controls.Add(this.lblMnaualProxyAdrs, 0, 0);
			this.tblLytPnlManualSetting.Controls.Add(this.lblPort, 2, 0);
			this.tblLytPnlManualSetting.Controls.Add(this.tbProxyAddress, 1, 0);
			this.tblLytPnlManualSetting.Controls.Add(this.tbPortAddress, 3, 0);
			this.tblLytPnlManualSetting.Name = "tblLytPnlManualSetting";
			//
			// lblMnaualProxyAdrs
			//
            resources.ApplyResources(this.lblMnaualProxyAdrs, "lblMnaualProxyAdrs");
            this.lblMnaualProxyAdrs.Name = "lblMnaualProxyAdrs";
			//
			// lblPort
			//
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
			//
			// tbProxyAddress
			//
            resources.ApplyResources(this.tbProxyAddress, "tbProxyAddress");
            this.tbProxyAddress.Name = "tbProxyAddress";
			//
			// tbPortAddress
			//
            resources.ApplyResources(this.tbPortAddress, "tbPortAddress");
            this.tbPortAddress.Name = "tbPortAddress";
            //
            // rbPACScript
            //
            resources.ApplyResources(this.rbPACScript, "rbPACScript");
            this.rbPACScript.Name = "rbPACScript";
            this.rbPACScript.TabStop = true;
            this.rbPACScript.UseVisualStyleBackColor = true;
            //
            // tblLytPACsetting
            //
            resources.ApplyResources(this.tblLytPACsetting, "tblLytPACsetting");
            this.tblLytPACsetting.Controls.Add(this.lblPACScriptAdrs, 0, 0);
            this.tblLytPACsetting.Controls.Add(this.tbPACScriptAddress, 1, 0);
            this.tblLytPACsetting.Name = "tblLytPACsetting";
            //
            // lblPACScriptAdrs
            //
            resources.ApplyResources(this.lblPACScriptAdrs, "lblPACScriptAdrs");
            this.lblPACScriptAdrs.Name = "lblPACScriptAdrs";
            //
            // tbPACScriptAddress
            //
            resources.ApplyResources(this.tbPACScriptAddress, "tbPACScriptAddress");
            this.tbPACScriptAddress.Name = "tbPACScriptAddress";
			//
			// lblConfigStatusResult
			//
            resources.ApplyResources(this.lblConfigStatusResult, "lblConfigStatusResult");
            this.lblConfigStatusResult.ForeColor = System.Drawing.Color.Blue;
            this.lblConfigStatusResult.Name = "lblConfigStatusResult";
			//
			// tblLytPnlButton
			//
            resources.ApplyResources(this.tblLytPnlButton, "tblLytPnlButton");
            this.tblLytPnlButton.Controls.Add(this.btnOk, 1, 0);
			this.tblLytPnlButton.Controls.Add(this.btnCancel, 2, 0);
			this.tblLytPnlButton.Name = "tblLytPnlButton";
			//
			// btnOk
			//
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			//
			// btnCancel
			//
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// ProxyConfigurationForm
			//
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tblPnlTopConfigPanel);
			this.MaximizeBox = false;
			this.Name = "ProxyConfigurationForm";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProxyConfigurationForm_FormClosed);
			this.Load += new System.EventHandler(this.ProxyConfigurationForm_Load);
			this.tblPnlTopConfigPanel.ResumeLayout(false);
			this.gbProxySettings.ResumeLayout(false);
			this.tblLytPnlProxyConfig.ResumeLayout(false);
			this.tblLytPnlProxyConfig.PerformLayout();
			this.tblLytPnlManualSetting.ResumeLayout(false);
			this.tblLytPnlManualSetting.PerformLayout();
            this.tblLytPACsetting.ResumeLayout(false);
            this.tblLytPACsetting.PerformLayout();
			this.tblLytPnlButton.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		private System.Windows.Forms.TableLayoutPanel tblPnlTopConfigPanel;
		private System.Windows.Forms.GroupBox gbProxySettings;
		private System.Windows.Forms.TableLayoutPanel tblLytPnlProxyConfig;
		private System.Windows.Forms.RadioButton rbManualConfig;
		private System.Windows.Forms.TableLayoutPanel tblLytPnlManualSetting;
		private System.Windows.Forms.Label lblMnaualProxyAdrs;
		private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.RadioButton rbPACScript;
		private System.Windows.Forms.TextBox tbProxyAddress;
		private System.Windows.Forms.TextBox tbPortAddress;
        private System.Windows.Forms.TableLayoutPanel tblLytPACsetting;
		private System.Windows.Forms.Label lblPACScriptAdrs;
        private System.Windows.Forms.TextBox tbPACScriptAddress;
		private System.Windows.Forms.TableLayoutPanel tblLytPnlButton;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblConfigStatusResult;
	}
}
