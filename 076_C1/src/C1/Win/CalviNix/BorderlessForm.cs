using System.Windows.Forms;

namespace C1.Win.CalviNix {
	/// <summary>
	/// Form without border that is not shown in the taskbar.
	/// </summary>
	internal class BorderlessForm : Form
	{
		public BorderlessForm()
		{
            // No border, manual placement and no taskbar button let the form work as a floating
            // overlay.
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
        }
	}
}
