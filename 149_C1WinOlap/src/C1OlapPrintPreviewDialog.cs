// Written from its callers (no part holds it): the print preview C1OlapPage opens from its Report button and menu
// (made with the page's top-level control, given the page's print document, shown over the page).
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Olap
{
	/// <summary>
	/// The print preview of an OLAP page's report: a <see cref="PrintPreviewDialog"/> that takes the size, place and
	/// icon of the form the page stands on.
	/// </summary>
	internal class C1OlapPrintPreviewDialog : PrintPreviewDialog
	{
		public C1OlapPrintPreviewDialog(Control topLevel)
		{
			Form form = topLevel as Form;
			if (form != null && form.WindowState == FormWindowState.Normal)
			{
				// over the page's form, as large as it
				StartPosition = FormStartPosition.Manual;
				Bounds = form.Bounds;
				if (form.Icon != null)
				{
					Icon = form.Icon;
				}
			}
			else
			{
				// no form (or a maximized one): centred on the screen, most of it
				StartPosition = FormStartPosition.CenterScreen;
				Rectangle screen = Screen.PrimaryScreen != null ? Screen.PrimaryScreen.WorkingArea : new Rectangle(0, 0, 1024, 768);
				Size = new Size(screen.Width * 3 / 4, screen.Height * 3 / 4);
			}
			ShowIcon = form != null && form.Icon != null;
		}
	}
}
