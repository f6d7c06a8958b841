/*
 * Extends IBarDesigner with mouse-down, mouse-leave and link hit-test hooks for a root bar.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	internal interface IRootBarDesigner : IBarDesigner
	{
		void OnBarMouseDown(MouseEventArgs e);
		void OnBarMouseLeave();
		bool IsOverLink(CalviNixLink cl);
	}
}
