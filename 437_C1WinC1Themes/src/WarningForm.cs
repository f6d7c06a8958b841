// Written for this build from its callers (C1ThemeController): a warning the user sees once, with a choice not
// to see it again; that choice is kept in the current user's registry under the key the caller names.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace C1.Win.C1Themes
{
	internal class WarningForm : Form
	{
		const string DontShowValue = "DontShow";

		readonly CheckBox m_DontShow;

		WarningForm(string message)
		{
			Text = Strings.Error;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new Size(420, 160);

			Label label = new Label();
			label.Text = message;
			label.SetBounds(12, 12, 396, 90);
			m_DontShow = new CheckBox();
			m_DontShow.Text = "Do not show this message again";
			m_DontShow.SetBounds(12, 118, 260, 24);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(332, 118, 76, 26);
			AcceptButton = ok;
			Controls.AddRange(new Control[] { label, m_DontShow, ok });
		}

		/// <summary>
		/// Shows the warning unless the user chose not to see the warning of this key again.
		/// </summary>
		internal static void ShowWarning(string message, string registryKey)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
			{
				if (key != null && key.GetValue(DontShowValue) != null)
				{
					return;
				}
			}
			using (WarningForm form = new WarningForm(message))
			{
				form.ShowDialog();
				if (form.m_DontShow.Checked)
				{
					using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
					{
						key.SetValue(DontShowValue, 1);
					}
				}
			}
		}
	}
}
