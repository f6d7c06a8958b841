/*
 * Gives the control fixed native window style values at run time, replacing the base class's
 * values; in the designer the base values are kept.
 */
using System.Windows.Forms;

namespace C1.Util.BaseControls
{
	internal class PopUpControl : Control
	{
		internal PopUpControl() : base()
		{
		}

		protected override CreateParams CreateParams
		{
			get
			{
				var pms = base.CreateParams;

				if (!this.DesignMode)
				{
					pms.Style = unchecked((int)0x80800000);
					pms.ExStyle = 0x08000088;
				}

				return pms;
			}
		}
	}
}
