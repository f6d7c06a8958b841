// Written from its callers (C1StatusBarDesigner's "About" verb and action): the about box of a control's designer
// stood in no part. It shows the product's name, its assembly's version and copyright, and closes on OK.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design
{
	internal static class AboutDialog
	{
		/// <summary>The text the about box shows for a control type: its name, assembly version and copyright.</summary>
		internal static string GetAboutText(Type type)
		{
			Assembly asm = type.Assembly;
			string text = type.Name + Environment.NewLine + asm.GetName().Name + " " + asm.GetName().Version;
			AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyCopyrightAttribute));
			if (copyright != null && copyright.Copyright.Length > 0)
				text += Environment.NewLine + copyright.Copyright;
			return text;
		}

		/// <summary>Shows the about box of a control type as a modal dialog.</summary>
		internal static void ShowAboutBox(Type type)
		{
			using (Form form = new Form())
			{
				form.Text = "About " + type.Name;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
				form.ClientSize = new Size(320, 120);
				Label label = new Label { Text = GetAboutText(type), Location = new Point(12, 12), Size = new Size(296, 64) };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(233, 85) };
				form.Controls.Add(label);
				form.Controls.Add(ok);
				form.AcceptButton = form.CancelButton = ok;
				form.ShowDialog();
			}
		}
	}
}
