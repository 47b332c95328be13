/*
 * Modal WinForms dialog that shows a message with an optional system icon and one to three
 * buttons, and returns the choice as a MessageBoxDialogResult. ShowMessage resets the click flag,
 * sets icon, buttons, caption and text, sizes the form from the auto-sized label, then blocks in
 * base.ShowDialog. Button_Click turns the clicked button's text into the result and marks the
 * click before closing. FormClosing turns any other way of closing into Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities.View
{
  /// <summary>
  /// Modal dialog with up to three buttons, and the result is taken from the text of the clicked
  /// button.
  /// </summary>
  public class MessageBoxDialog : Form
  {
    /// <summary>
    /// These texts are parsed back into MessageBoxDialogResult on click, so changing one changes
    /// what ShowMessage returns.
    /// </summary>
    private const string CONTINUE = "Continue";
    private const string RETRY = "Retry";
    private const string ABORT = "Abort";

    private MessageBoxDialogResult _MessageBoxDialogResult;
    /// <summary>
    /// Reset at the start of each ShowMessage and set only in Button_Click, so FormClosing can tell
    /// a button close from closing the window any other way.
    /// </summary>
    private bool _ButtonClicked;

    private IContainer components;
    private PictureBox pbIcon;
    private Panel panel02;
    private Button btn01;
    private Button btn03;
    private Button btn02;
    private Label lblMessage;
    private Panel panel01;


    /// <summary>
    /// Each read creates a new dialog, so two callers never share result or click state.
    /// </summary>
    public static MessageBoxDialog GetInstance
    {
      get
      {
        return new MessageBoxDialog();
      }
    }

    public MessageBoxDialog()
    {
      InitializeComponent();
    }


    /// <summary>
    /// The label grows up to 450 pixels wide, and the form is sized from the label: a 300x40 label
    /// gives a form of 450 by 40 plus the button panel height plus 100.
    /// </summary>
    public MessageBoxDialogResult ShowMessage(string message, string caption, MessageBoxDialogButtons messageBoxDialogButtons, MessageBoxDialogIcon messageBoxDialogIcon)
    {
      _ButtonClicked = false;
      // The limit is set before the text so that AutoSize wraps a long message at 450 pixels
      // instead of widening the label.
      lblMessage.MaximumSize = new Size(450, 2000);
      SetMessageBoxDialogIcon(messageBoxDialogIcon);
      SetCustomMessageBoxButtons(messageBoxDialogButtons);
      Text = caption;
      lblMessage.Text = message;
      Size = new Size(lblMessage.Size.Width + 150, lblMessage.Size.Height + panel02.Height + 100);
      // Calls base.ShowDialog directly because the hidden ShowDialog throws.
      base.ShowDialog();
      return _MessageBoxDialogResult;
    }


    private void SetMessageBoxDialogIcon(MessageBoxDialogIcon messageBoxDialogIcon)
    {
      switch (messageBoxDialogIcon)
      {
        // None leaves pbIcon's current image untouched, which on a fresh instance is no image.
        case MessageBoxDialogIcon.None: { break; }
        case MessageBoxDialogIcon.Information: { pbIcon.Image = SystemIcons.Information.ToBitmap(); break; }
        case MessageBoxDialogIcon.Warning: { pbIcon.Image = SystemIcons.Warning.ToBitmap(); break; }
        case MessageBoxDialogIcon.Error: { pbIcon.Image = SystemIcons.Error.ToBitmap(); break; }
      }
    }

    private void SetCustomMessageBoxButtons(MessageBoxDialogButtons messageBoxDialogButtons)
    {
      switch (messageBoxDialogButtons)
      {
        // Only btn01 stays visible, and it is the right-most button at x 452.
        case MessageBoxDialogButtons.Continue:
          {
            btn01.Text = CONTINUE;
            btn02.Visible = false;
            btn03.Visible = false;
            break;
          }
        case MessageBoxDialogButtons.AbortRetry:
          {
            // The right-most button is btn01, which shows the first choice.
            btn01.Text = RETRY;
            btn02.Text = ABORT;
            btn03.Visible = false;
            break;
          }
        // Read left to right, the buttons show Abort, Retry, Continue, because btn03, btn02 and
        // btn01 sit at x 242, 347 and 452.
        case MessageBoxDialogButtons.AbortRetryContinue:
          {
            btn03.Text = ABORT;
            btn02.Text = RETRY;
            btn01.Text = CONTINUE;
            break;
          }
      };
    }

    /// <summary>
    /// Hides Show and ShowDialog so that callers must use ShowMessage, which returns the result;
    /// calling through a Form reference still reaches the base methods.
    /// </summary>
    new public void Show()
    {
      throw new NotSupportedException("Method 'Show()' not valid for MessageBoxDialog");
    }

    new public void ShowDialog()
    {
      throw new NotSupportedException("Method 'ShowDialog()' not valid for MessageBoxDialog");
    }

    private void Button_Click(object sender, EventArgs e)
    {
      // The button text must match a MessageBoxDialogResult name; if it does not, the result is
      // the enum's default value.
      Enum.TryParse((sender as Control).Text, out MessageBoxDialogResult messageBoxDialogResult);
      _MessageBoxDialogResult = messageBoxDialogResult;
      _ButtonClicked = true;
      Close();
    }

    /// <summary>
    /// FormClosing also runs after Close() in Button_Click, so it sets Cancel only when no button
    /// was clicked.
    /// </summary>
    private void MessageBoxDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!_ButtonClicked)
        _MessageBoxDialogResult = MessageBoxDialogResult.Cancel;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The buttons are anchored bottom-right inside the bottom-docked panel02, so they stay at the
    /// right edge when ShowMessage resizes the form, and all three share Button_Click.
    /// </summary>
    private void InitializeComponent()
    {
      this.pbIcon = new System.Windows.Forms.PictureBox();
      this.lblMessage = new System.Windows.Forms.Label();
      this.panel02 = new System.Windows.Forms.Panel();
      this.btn03 = new System.Windows.Forms.Button();
      this.btn02 = new System.Windows.Forms.Button();
      this.btn01 = new System.Windows.Forms.Button();
      this.panel01 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
      this.panel02.SuspendLayout();
      this.panel01.SuspendLayout();
      this.SuspendLayout();
      // 
      // pbIcon
      // 
      this.pbIcon.Dock = System.Windows.Forms.DockStyle.Left;
      this.pbIcon.Location = new System.Drawing.Point(0, 0);
      this.pbIcon.Name = "pbIcon";
      this.pbIcon.Size = new System.Drawing.Size(70, 147);
      this.pbIcon.TabIndex = 0;
      this.pbIcon.TabStop = false;
      // 
      // lblMessage
      // 
      this.lblMessage.AutoSize = true;
      this.lblMessage.Dock = System.Windows.Forms.DockStyle.Left;
      this.lblMessage.Font = new System.Drawing.Font("Segoe UI", 8.5F);
      this.lblMessage.Location = new System.Drawing.Point(70, 0);
      this.lblMessage.Name = "lblMessage";
      this.lblMessage.Size = new System.Drawing.Size(67, 20);
      this.lblMessage.TabIndex = 0;
      this.lblMessage.Text = "Message";
      // 
      // panel02
      // 
      this.panel02.BackColor = System.Drawing.SystemColors.Control;
      this.panel02.Controls.Add(this.btn03);
      this.panel02.Controls.Add(this.btn02);
      this.panel02.Controls.Add(this.btn01);
      this.panel02.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel02.Location = new System.Drawing.Point(0, 168);
      this.panel02.Name = "panel02";
      this.panel02.Size = new System.Drawing.Size(564, 55);
      this.panel02.TabIndex = 2;
      // 
      // btn03
      // 
      this.btn03.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btn03.Location = new System.Drawing.Point(242, 12);
      this.btn03.Name = "btn03";
      this.btn03.Size = new System.Drawing.Size(100, 30);
      this.btn03.TabIndex = 2;
      this.btn03.Text = "button3";
      this.btn03.UseVisualStyleBackColor = true;
      this.btn03.Click += new System.EventHandler(this.Button_Click);
      // 
      // btn02
      // 
      this.btn02.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btn02.Location = new System.Drawing.Point(347, 12);
      this.btn02.Name = "btn02";
      this.btn02.Size = new System.Drawing.Size(100, 30);
      this.btn02.TabIndex = 1;
      this.btn02.Text = "button2";
      this.btn02.UseVisualStyleBackColor = true;
      this.btn02.Click += new System.EventHandler(this.Button_Click);
      // 
      // btn01
      // 
      this.btn01.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btn01.Location = new System.Drawing.Point(452, 12);
      this.btn01.Name = "btn01";
      this.btn01.Size = new System.Drawing.Size(100, 30);
      this.btn01.TabIndex = 0;
      this.btn01.Text = "button1";
      this.btn01.UseVisualStyleBackColor = true;
      this.btn01.Click += new System.EventHandler(this.Button_Click);
      // 
      // panel01
      // 
      this.panel01.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel01.Controls.Add(this.lblMessage);
      this.panel01.Controls.Add(this.pbIcon);
      this.panel01.Location = new System.Drawing.Point(20, 20);
      this.panel01.Name = "panel01";
      this.panel01.Size = new System.Drawing.Size(544, 147);
      this.panel01.TabIndex = 3;
      // 
      // MessageBoxDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.ClientSize = new System.Drawing.Size(564, 223);
      this.Controls.Add(this.panel01);
      this.Controls.Add(this.panel02);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MessageBoxDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "MessageBoxDialog";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageBoxDialog_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
      this.panel02.ResumeLayout(false);
      this.panel01.ResumeLayout(false);
      this.panel01.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
