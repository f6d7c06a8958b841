/*
 * Borderless form positioned by code and kept out of the taskbar.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class TabDummyForm : Form
	{
		public TabDummyForm ()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
		}
	}
}
