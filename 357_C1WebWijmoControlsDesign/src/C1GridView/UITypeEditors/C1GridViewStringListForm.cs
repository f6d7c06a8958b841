/*
 * Dialog that edits a list of strings as text box lines. Load joins the values with CRLF, and OK
 * splits them back, drops empty lines and trims each one before SetEditValues.
 */
using System;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
{
	internal partial class C1GridViewStringListForm : C1GridViewFieldNamesBaseForm
	{
		public C1GridViewStringListForm()
		{
			InitializeComponent();
		}

		public C1GridViewStringListForm(string[] editValues)
			: base(editValues)
		{
			InitializeComponent();
		}

		private void StringListForm_Load(object sender, EventArgs e)
		{
			tbLines.Text = String.Join("\r\n", this.EditValues);
		}

		private void _btnOK_Click(object sender, EventArgs e)
		{
			// Empty entries are dropped before trimming, so a line of only spaces still yields an
			// empty string, while "a\r\n\r\n b" gives "a" and "b".
			string[] lines = this.tbLines.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = lines[i].Trim();
			}
			SetEditValues(lines);
		}
	} // end class StringListForm
} // end namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
