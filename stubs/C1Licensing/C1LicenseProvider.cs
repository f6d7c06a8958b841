// Stand-in for the maker's licence service (C1LicenseProvider) that the data library's and the schema
// designer's licence check (C1.Util.Licensing.LicenseDisplay in 562_C1) asks. The real service and its
// licence store cannot be had here; this one holds no licence and grants none: GetLicense answers
// "not licensed", so every check refuses, and the about box says so. Members are those the check calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
	public class C1LicenseProvider : LicenseProvider
	{
		/// <summary>No licence is held: none is given.</summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return null;
		}

		/// <summary>No licence key is held.</summary>
		public string GetLicenseKey()
		{
			return null;
		}

		/// <summary>There is no trial: no days are left.</summary>
		public int RemainingDays()
		{
			return 0;
		}

		/// <summary>The about box: names the product asked for and that it is not licensed.</summary>
		public void ShowAboutBox(object instance)
		{
			using (Form form = new Form())
			{
				form.Text = "About";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.ClientSize = new Size(320, 110);
				form.MinimizeBox = form.MaximizeBox = false;
				Label label = new Label();
				label.SetBounds(12, 12, 296, 50);
				label.Text = (instance == null ? "" : instance.GetType().FullName) + "\nNot licensed.";
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(232, 72, 76, 26);
				form.Controls.Add(label);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				form.ShowDialog();
			}
		}
	}
}
