/*
 * Shows a warning dialog with a "don't show again" box, whose choice is kept as the default value
 * of a per-user registry key. ShowWarning checks the global switch and the key, raises
 * ShowingDialog, shows the dialog and writes the flag if the box was checked. IsWarningDisabled
 * only reads the key.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using C1.Win.Localization;

namespace C1.FenleVel.Forms
{
  [EndUserLocalizeOptions]
  public class WarningForm : BaseForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    protected System.Windows.Forms.CheckBox m_chkDisableWarning;
    protected System.Windows.Forms.Button m_btnOk;
    protected System.Windows.Forms.Label m_lblWarningText;
    /// <summary>
    /// This event is intended for internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static public event EventHandler ShowingDialog;

    /// <summary>
    /// Value stored in the key's default entry to mean the warning is suppressed.
    /// </summary>
    private const string c_DisableValue = "1";

    public WarningForm()
    {
      InitializeComponent();

      // Localize the form.
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(WarningForm));
    }

    private static void OnShowingDialog()
    {
      if (ShowingDialog != null)
        ShowingDialog.Invoke(null, EventArgs.Empty);
    }

    /// <summary>
    /// Shows the warning message unless the user has disabled it.
    /// </summary>
    static public void ShowWarning(string warningText, string warningDisableRegistryKey)
    {
      if (!C1PrintDocument.WarningsEnabled)
        return;

      // Check the registry key for the suppress warning flag.
      RegistryKey key;
      try
      {
        // CreateSubKey opens the key writable, creating it if needed, so the flag can be stored
        // after the dialog closes. Any registry error skips the warning entirely.
        key = Registry.CurrentUser.CreateSubKey(warningDisableRegistryKey);
        if (key.GetValue(string.Empty, null) as string == c_DisableValue)
          return;
      }
      catch
      {
        return;
      }

      using (WarningForm dlg = new WarningForm())
      {
        dlg.m_lblWarningText.Text = warningText;
        OnShowingDialog();
        dlg.ShowDialog();

        // m_btnOk is both accept and cancel button, so closing with Enter, Esc or OK still honors
        // the checkbox.
        if (dlg.m_chkDisableWarning.Checked)
          key.SetValue(string.Empty, c_DisableValue);
      }
    }

    static public bool IsWarningDisabled(string warningDisableRegistryKey)
    {
      try
      {
        // OpenSubKey does not create the key. A missing key counts as not disabled, while a
        // registry error counts as disabled.
        RegistryKey key = Registry.CurrentUser.OpenSubKey(warningDisableRegistryKey);
        return key == null ? false : key.GetValue(string.Empty, null) as string == c_DisableValue;
      }
      catch
      {
        return true;
      }

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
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
      this.m_chkDisableWarning = new System.Windows.Forms.CheckBox();
      this.m_btnOk = new System.Windows.Forms.Button();
      this.m_lblWarningText = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_chkDisableWarning
      // 
      this.m_chkDisableWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_chkDisableWarning.AutoSize = true;
      this.m_chkDisableWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkDisableWarning.Location = new System.Drawing.Point(12, 131);
      this.m_chkDisableWarning.Name = "m_chkDisableWarning";
      this.m_chkDisableWarning.Size = new System.Drawing.Size(178, 18);
      this.m_chkDisableWarning.TabIndex = 0;
      this.m_chkDisableWarning.Text = "Don\'t show this message again";
      // 
      // m_btnOk
      // 
      this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnOk.Location = new System.Drawing.Point(303, 128);
      this.m_btnOk.Name = "m_btnOk";
      this.m_btnOk.Size = new System.Drawing.Size(75, 23);
      this.m_btnOk.TabIndex = 1;
      this.m_btnOk.Text = "OK";
      // 
      // m_lblWarningText
      // 
      this.m_lblWarningText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_lblWarningText.Location = new System.Drawing.Point(13, 13);
      this.m_lblWarningText.Name = "m_lblWarningText";
      this.m_lblWarningText.Size = new System.Drawing.Size(365, 100);
      this.m_lblWarningText.TabIndex = 2;
      this.m_lblWarningText.Text = "lblWarningText";
      // 
      // WarningForm
      // 
      this.AcceptButton = this.m_btnOk;
      this.CancelButton = this.m_btnOk;
      this.ClientSize = new System.Drawing.Size(390, 163);
      this.Controls.Add(this.m_lblWarningText);
      this.Controls.Add(this.m_btnOk);
      this.Controls.Add(this.m_chkDisableWarning);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "WarningForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Warning";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
