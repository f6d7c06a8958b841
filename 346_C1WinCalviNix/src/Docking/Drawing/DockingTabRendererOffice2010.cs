/*
 * Reuses all of the Office 2007 tab drawing unchanged and only reports Office2010 as its look and
 * feel.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.CalviNix.Docking.Drawing
{
	internal class DockingTabRendererOffice2010 : DockingTabRendererOffice2007
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2010; }
		}
	}
}
