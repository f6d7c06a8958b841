/*
 * Modal warning dialog with a "don't show this message again" check box whose choice is kept in
 * the current user's registry. A caller checks ShouldShow before displaying it. Pressing OK stores
 * "1" when the box is checked, or "0" otherwise, as the default value of the key at
 * RegistryKeyPath.
 */
using System;using System.ComponentModel;using System.Drawing;using System.Collections;using System.Windows.Forms;using System.Data;using Microsoft.Win32;using System.Globalization;
namespace C1.Win.CalviNix.Design{
#pragma warning disable 1591
internal class AlertWithRegistryKey:Form{private Label lblAlert;private Button btnOk;private CheckBox chkAlert;private Container components;private string alertText="";private string registryKeyPath="Software\\VelteNor\\CalviNix\\C1DockingTabDockAlert";
/// <summary>
/// Localised captions are assigned after InitializeComponent so they replace the English defaults
/// it sets.
/// </summary>
public AlertWithRegistryKey(){this.InitializeComponent();Text=CommandStrings.Strings.DsgnWarnWarning;chkAlert.Text=CommandStrings.Strings.DsgnWarnDontShowAgain;btnOk.Text=CommandStrings.Strings.DialogOK;}
/// <summary>
/// CreateSubKey opens the key, creating it if absent, so a first run reads the fallback "0" and the
/// alert is shown. Any stored value other than "0" suppresses it.
/// </summary>
protected override void Dispose(bool disposing){if (disposing&&this.components!=null){components.Dispose();}base.Dispose(disposing);}public bool ShouldShow(){return (string)Registry.CurrentUser.CreateSubKey(registryKeyPath).GetValue("","0")=="0";}
public string RegistryKeyPath{get{return registryKeyPath;}set{registryKeyPath=value;}}
/// <summary>
/// Setting AlertText updates the label at once. The OK handler uses OpenSubKey, which gives null
/// when the key is absent, so it relies on ShouldShow having created the key first.
/// </summary>
public string AlertText{get{return alertText;}set{alertText=value;lblAlert.Text=alertText;}}private void btnOk_Click(object sender,EventArgs e){Registry.CurrentUser.OpenSubKey(registryKeyPath,true).SetValue("",chkAlert.Checked?"1":"0");}private void InitializeComponent(){this.lblAlert=new Label();this.btnOk=new Button();this.chkAlert=new CheckBox();this.SuspendLayout();this.lblAlert.Dock=DockStyle.Top;this.lblAlert.Location=new System.Drawing.Point(0,0);this.lblAlert.Name="lblAlert";this.lblAlert.Size=new System.Drawing.Size(386,64);this.lblAlert.TabIndex=0;this.lblAlert.Text="";this.lblAlert.TextAlign=ContentAlignment.MiddleCenter;this.btnOk.Anchor=((AnchorStyles)((AnchorStyles.Bottom|AnchorStyles.Right)));this.btnOk.DialogResult=DialogResult.OK;this.btnOk.FlatStyle=FlatStyle.System;this.btnOk.Location=new System.Drawing.Point(298,90);this.btnOk.Name="btnOk";this.btnOk.TabIndex=1;this.btnOk.Text="OK";this.btnOk.Click += new EventHandler(this.btnOk_Click);this.chkAlert.Anchor=((AnchorStyles)((AnchorStyles.Bottom|AnchorStyles.Left)));this.chkAlert.FlatStyle=FlatStyle.System;this.chkAlert.Location=new System.Drawing.Point(8,74);this.chkAlert.Name="chkAlert";this.chkAlert.Size=new System.Drawing.Size(224,40);this.chkAlert.TabIndex=2;this.chkAlert.Text="Don\'t show this message again.";this.AcceptButton=this.btnOk;this.ClientSize=new System.Drawing.Size(386,119);this.ControlBox=false;this.Controls.Add(this.chkAlert);this.Controls.Add(this.btnOk);this.Controls.Add(this.lblAlert);this.FormBorderStyle=FormBorderStyle.FixedDialog;this.MaximizeBox=false;this.MinimizeBox=false;this.Name="AlertWithRegistryKey";this.ShowInTaskbar=false;this.StartPosition=FormStartPosition.CenterParent;this.Text="Warning";this.ResumeLayout(false);}}
#pragma warning restore 1591
}
