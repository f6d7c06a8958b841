/*
 * Defines a borderless form that is positioned by code through StartPosition.Manual and does not
 * appear in the taskbar.
 */
using System.Security.Permissions;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using System.Xml.Serialization;

using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Design;
using C1.Win.C1Themes;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal class TabDummyForm : Form
	{
		public TabDummyForm()
			: base()
		{
			this.FormBorderStyle = FormBorderStyle.None;

			// A manual start position means a Location set before showing is honored rather than
			// replaced by the default placement.
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
		}
	}
}
