/*
 * Shows a fixed warning dialog with a "don't show again" checkbox and keeps that choice in a
 * current-user registry key. Callers set AlertMessage, can change RegistryKeyPath, and call
 * IsAlertEnabled before showing the dialog. Pressing OK writes the checkbox state to the key's
 * default value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using C1.Win.CalviNix.Localization;
using Microsoft.Win32;

internal class DockAlertDialog : Form {
    private CheckBox chkAlert;
    private Label lblAlert;
    private Button btnOk;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container components = null;
    private string text = "";

    // some keys, used in registry
    private string _regKeyPath = @"Software\VelteNor\CalviNix\C1DockingTabDockAlert";

    public DockAlertDialog() {
        InitializeComponent();
        this.Text = DesignStrings.DsgnWarnWarning;
        this.chkAlert.Text = DesignStrings.DsgnWarnDontShowAgain;
        this.btnOk.Text = Strings.DialogOK;
    }

    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the key if it is missing and reads its default value with "0" as the fallback, so an
    /// unset key means show the alert and "1" means stay quiet.
    /// </summary>
    public bool IsAlertEnabled() {
        RegistryKey regKey = Registry.CurrentUser.CreateSubKey(_regKeyPath);
        string showMessage = (string)regKey.GetValue("", "0");
        return showMessage == "0";
    }

    /// <summary>
    /// The path is read on each registry access, so set it before IsAlertEnabled or OK.
    /// </summary>
    public string RegistryKeyPath {
        get { return _regKeyPath; }
        set { _regKeyPath = value; }
    }

    public string AlertMessage {
        get {
            return this.text;
        }
        set {
            this.text = value;
            this.lblAlert.Text = this.text;
        }
    }

    /// <summary>
    /// OpenSubKey does not create the key, so this step counts on IsAlertEnabled having created it
    /// first.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e) {
        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(_regKeyPath, true);
        regKey.SetValue("", this.chkAlert.Checked ? "1" : "0");
    }

    private void InitializeComponent() {
        this.lblAlert = new System.Windows.Forms.Label();
        this.btnOk = new System.Windows.Forms.Button();
        this.chkAlert = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // lblAlert
        // 
        this.lblAlert.Dock = System.Windows.Forms.DockStyle.Top;
        this.lblAlert.Location = new System.Drawing.Point(0, 0);
        this.lblAlert.Name = "lblAlert";
        this.lblAlert.Size = new System.Drawing.Size(386, 64);
        this.lblAlert.TabIndex = 0;
        this.lblAlert.Text = "";
        this.lblAlert.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // btnOk
        // 
        this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.btnOk.Location = new System.Drawing.Point(298, 90);
        this.btnOk.Name = "btnOk";
        this.btnOk.TabIndex = 1;
        this.btnOk.Text = "OK";
        this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
        // 
        // chkAlert
        // 
        this.chkAlert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.chkAlert.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.chkAlert.Location = new System.Drawing.Point(8, 74);
        this.chkAlert.Name = "chkAlert";
        this.chkAlert.Size = new System.Drawing.Size(224, 40);
        this.chkAlert.TabIndex = 2;
        this.chkAlert.Text = "Don\'t show this message again.";
        // 
        // AlertWithRegistryKey
        // 
        this.AcceptButton = this.btnOk;
        this.ClientSize = new System.Drawing.Size(386, 119);
        this.ControlBox = false;
        this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.chkAlert,
                                                                      this.btnOk,
                                                                      this.lblAlert});
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AlertWithRegistryKey";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Warning";
        this.ResumeLayout(false);

    }
}
