/*
 * Windows XP look-and-feel color table. It reports WindowsXP, gives a C1MainMenu owner
 * SystemColors.Menu as its default back color, and exposes SystemMenuColor, read through
 * ThemeInterop.ColorFromWin32 with a fixed index.
 */
using System.Drawing;
using System.Windows.Forms;
using App.Util.Win;

namespace C1.Win.CalviNix
{
	internal sealed class WindowsXPColorTable : ColorTable
	{
		public WindowsXPColorTable(IBarStyle bar) : base(bar)
		{
		}

		#region Overrides

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.WindowsXP;
			}
		}

		 override public Color DefaultBackColor
		{
			get
			{
				if(this.Owner is C1MainMenu)
				{
					return SystemColors.Menu;
				} 
				return base.DefaultBackColor;
			}
		}

		#endregion

		public Color SystemMenuColor
		{
			get
			{
				return ThemeInterop.ColorFromWin32(30);
			}
		}

	}

}
