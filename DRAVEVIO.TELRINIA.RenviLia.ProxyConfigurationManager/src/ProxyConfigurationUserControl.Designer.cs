namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
 internal partial class ProxyConfigurationUserControl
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
   this.gbProxySettings = new System.Windows.Forms.GroupBox();
   this.tblPnlTopConfigPanel = new System.Windows.Forms.TableLayoutPanel();
   this.tbPACScriptAddress = new System.Windows.Forms.TextBox();
   this.lblPACScriptAdrs = new System.Windows.Forms.Label();
   this.rbPACScript = new System.Windows.Forms.RadioButton();
   this.tbPortAddress = new System.Windows.Forms.TextBox();
   this.lblMnaualProxyAdrs = new System.Windows.Forms.Label();
   this.rbManualConfig = new System.Windows.Forms.RadioButton();
   this.lblConfigStatusResult = new System.Windows.Forms.Label();
   this.tbProxyAddress = new System.Windows.Forms.TextBox();
   this.lblPort = new System.Windows.Forms.Label();
   this.gbProxySettings.SuspendLayout();
   this.tblPnlTopConfigPanel.SuspendLayout();
   this.SuspendLayout();
   // 
   // gbProxySettings
   // 
   this.gbProxySettings.Controls.Add(this.tblPnlTopConfigPanel);
   this.gbProxySettings.Dock = System.Windows.Forms.DockStyle.Top;
   this.gbProxySettings.Location = new System.Drawing.Point(3, 3);
   this.gbProxySettings.Margin = new System.Windows.Forms.Padding(3, 3, 13, 3);
   this.gbProxySettings.Name = "gbProxySettings";
   this.gbProxySettings.Size = new System.Drawing.Size(597, 136);
   this.gbProxySettings.TabIndex = 0;
   this.gbProxySettings.TabStop = false;
   this.gbProxySettings.Text = "Proxy Configuration";
   // 
   // tblPnlTopConfigPanel
   // 
   this.tblPnlTopConfigPanel.ColumnCount = 4;
   this.tblPnlTopConfigPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
   this.tblPnlTopConfigPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
   this.tblPnlTopConfigPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
   this.tblPnlTopConfigPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
   this.tblPnlTopConfigPanel.Controls.Add(this.tbPACScriptAddress, 1, 5);
   this.tblPnlTopConfigPanel.Controls.Add(this.lblPACScriptAdrs, 0, 5);
   this.tblPnlTopConfigPanel.Controls.Add(this.rbPACScript, 0, 4);
   this.tblPnlTopConfigPanel.Controls.Add(this.tbPortAddress, 3, 3);
   this.tblPnlTopConfigPanel.Controls.Add(this.lblMnaualProxyAdrs, 0, 3);
   this.tblPnlTopConfigPanel.Controls.Add(this.rbManualConfig, 0, 2);
   this.tblPnlTopConfigPanel.Controls.Add(this.lblConfigStatusResult, 0, 0);
   this.tblPnlTopConfigPanel.Controls.Add(this.tbProxyAddress, 1, 3);
   this.tblPnlTopConfigPanel.Controls.Add(this.lblPort, 2, 3);
   this.tblPnlTopConfigPanel.Dock = System.Windows.Forms.DockStyle.Top;
   this.tblPnlTopConfigPanel.Location = new System.Drawing.Point(3, 16);
   this.tblPnlTopConfigPanel.Name = "tblPnlTopConfigPanel";
   this.tblPnlTopConfigPanel.RowCount = 6;
   this.tblPnlTopConfigPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tblPnlTopConfigPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tblPnlTopConfigPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tblPnlTopConfigPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tblPnlTopConfigPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tblPnlTopConfigPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
   this.tblPnlTopConfigPanel.Size = new System.Drawing.Size(591, 115);
   this.tblPnlTopConfigPanel.TabIndex = 0;
   // 
   // tbPACScriptAddress
   // 
   this.tblPnlTopConfigPanel.SetColumnSpan(this.tbPACScriptAddress, 3);
   this.tbPACScriptAddress.Location = new System.Drawing.Point(120, 88);
   this.tbPACScriptAddress.Margin = new System.Windows.Forms.Padding(0);
   this.tbPACScriptAddress.Name = "tbPACScriptAddress";
   this.tbPACScriptAddress.Size = new System.Drawing.Size(468, 20);
   this.tbPACScriptAddress.TabIndex = 1;
   // 
   // lblPACScriptAdrs
   // 
   this.lblPACScriptAdrs.AutoSize = true;
   this.lblPACScriptAdrs.Dock = System.Windows.Forms.DockStyle.Top;
   this.lblPACScriptAdrs.Location = new System.Drawing.Point(3, 91);
   this.lblPACScriptAdrs.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
   this.lblPACScriptAdrs.Name = "lblPACScriptAdrs";
   this.lblPACScriptAdrs.Size = new System.Drawing.Size(114, 13);
   this.lblPACScriptAdrs.TabIndex = 0;
   this.lblPACScriptAdrs.Text = "Address";
   this.lblPACScriptAdrs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
   // 
   // rbPACScript
   // 
   this.rbPACScript.AutoSize = true;
   this.tblPnlTopConfigPanel.SetColumnSpan(this.rbPACScript, 4);
   this.rbPACScript.Dock = System.Windows.Forms.DockStyle.Fill;
   this.rbPACScript.Location = new System.Drawing.Point(3, 68);
   this.rbPACScript.Name = "rbPACScript";
   this.rbPACScript.Size = new System.Drawing.Size(697, 17);
   this.rbPACScript.TabIndex = 4;
   this.rbPACScript.Text = "Use Proxy Automatic Configuration Script (url)";
   this.rbPACScript.UseVisualStyleBackColor = true;
   // 
   // tbPortAddress
   // 
   this.tbPortAddress.Location = new System.Drawing.Point(527, 42);
   this.tbPortAddress.Name = "tbPortAddress";
   this.tbPortAddress.Size = new System.Drawing.Size(61, 20);
   this.tbPortAddress.TabIndex = 3;
   // 
   // lblMnaualProxyAdrs
   // 
   this.lblMnaualProxyAdrs.AutoSize = true;
   this.lblMnaualProxyAdrs.Dock = System.Windows.Forms.DockStyle.Top;
   this.lblMnaualProxyAdrs.Location = new System.Drawing.Point(3, 42);
   this.lblMnaualProxyAdrs.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
   this.lblMnaualProxyAdrs.Name = "lblMnaualProxyAdrs";
   this.lblMnaualProxyAdrs.Size = new System.Drawing.Size(114, 13);
   this.lblMnaualProxyAdrs.TabIndex = 0;
   this.lblMnaualProxyAdrs.Text = "Proxy Http Address";
   this.lblMnaualProxyAdrs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
   // 
   // rbManualConfig
   // 
   this.rbManualConfig.AutoSize = true;
   this.rbManualConfig.Checked = true;
   this.tblPnlTopConfigPanel.SetColumnSpan(this.rbManualConfig, 4);
   this.rbManualConfig.Dock = System.Windows.Forms.DockStyle.Fill;
   this.rbManualConfig.Location = new System.Drawing.Point(3, 16);
   this.rbManualConfig.MaximumSize = new System.Drawing.Size(697, 20);
   this.rbManualConfig.MinimumSize = new System.Drawing.Size(697, 20);
   this.rbManualConfig.Name = "rbManualConfig";
   this.rbManualConfig.Size = new System.Drawing.Size(697, 20);
   this.rbManualConfig.TabIndex = 2;
   this.rbManualConfig.TabStop = true;
   this.rbManualConfig.Text = "Manualy set Proxy Configuration";
   this.rbManualConfig.UseVisualStyleBackColor = true;
   // 
   // lblConfigStatusResult
   // 
   this.lblConfigStatusResult.AutoSize = true;
   this.tblPnlTopConfigPanel.SetColumnSpan(this.lblConfigStatusResult, 4);
   this.lblConfigStatusResult.Dock = System.Windows.Forms.DockStyle.Top;
   this.lblConfigStatusResult.ForeColor = System.Drawing.Color.Gray;
   this.lblConfigStatusResult.Location = new System.Drawing.Point(3, 0);
   this.lblConfigStatusResult.Name = "lblConfigStatusResult";
   this.lblConfigStatusResult.Size = new System.Drawing.Size(697, 13);
   this.lblConfigStatusResult.TabIndex = 6;
   this.lblConfigStatusResult.Text = "Enter proxy address to download packages!";
   this.lblConfigStatusResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
   // 
   // tbProxyAddress
   // 
   this.tbProxyAddress.Dock = System.Windows.Forms.DockStyle.Fill;
   this.tbProxyAddress.Location = new System.Drawing.Point(120, 39);
   this.tbProxyAddress.Margin = new System.Windows.Forms.Padding(0);
   this.tbProxyAddress.Name = "tbProxyAddress";
   this.tbProxyAddress.Size = new System.Drawing.Size(372, 20);
   this.tbProxyAddress.TabIndex = 2;
   // 
   // lblPort
   // 
   this.lblPort.AutoSize = true;
   this.lblPort.Dock = System.Windows.Forms.DockStyle.Top;
   this.lblPort.Location = new System.Drawing.Point(495, 42);
   this.lblPort.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
   this.lblPort.Name = "lblPort";
   this.lblPort.Size = new System.Drawing.Size(26, 13);
   this.lblPort.TabIndex = 1;
   this.lblPort.Text = "Port";
   this.lblPort.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
   // 
   // ProxyConfigurationUserControl
   // 
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.Controls.Add(this.gbProxySettings);
   this.Name = "ProxyConfigurationUserControl";
   this.Padding = new System.Windows.Forms.Padding(3);
   this.Size = new System.Drawing.Size(603, 140);
   this.Load += new System.EventHandler(this.ProxyConfigurationForm_Load);
   this.gbProxySettings.ResumeLayout(false);
   this.tblPnlTopConfigPanel.ResumeLayout(false);
   this.tblPnlTopConfigPanel.PerformLayout();
   this.ResumeLayout(false);

  }

  #endregion

  private System.Windows.Forms.GroupBox gbProxySettings;
  private System.Windows.Forms.RadioButton rbManualConfig;
  private System.Windows.Forms.Label lblMnaualProxyAdrs;
  private System.Windows.Forms.Label lblPort;
  private System.Windows.Forms.TextBox tbProxyAddress;
  private System.Windows.Forms.TextBox tbPortAddress;
  private System.Windows.Forms.RadioButton rbPACScript;
  private System.Windows.Forms.Label lblPACScriptAdrs;
  private System.Windows.Forms.TextBox tbPACScriptAddress;
  private System.Windows.Forms.TableLayoutPanel tblPnlTopConfigPanel;
  private System.Windows.Forms.Label lblConfigStatusResult;
 }
}
