/*
 * A popup tip that measures its text with a given style, sizes and places itself from that
 * measurement, and paints the text with the same style. ReadyDisplay sets the style and bounds;
 * until it runs, OnPaint draws nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using C1.Util;
using C1.Util.BaseControls;


namespace C1.Win.C1List.Util
{
	internal class CellTip : PopUpControl
	{
		private C1.Win.C1List.Styles.BaseStyle _style;

				
		internal CellTip()
		{
			BackColor = System.Drawing.SystemColors.Info;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
		}

		internal void ReadyDisplay(string text, Point p
			,C1.Win.C1List.Styles.BaseStyle style, SizeF layout)
		{
			ReadyDisplay(text,p,style,layout,0,false);
		}

		internal void ReadyDisplay(string text, Point p
			,C1.Win.C1List.Styles.BaseStyle style, SizeF layout, int minwidth, bool rtl)
		{
			_style=style;

			// Calc the text rectangle
			Graphics g = CreateGraphics();

			// The text is measured on the tip's own Graphics, within the given layout size.
			SizeF proposed = style.GetTextSize(g,text,layout);

			// little bit wider
			proposed.Width+=2;

			// Rounds each dimension up. For example, a measured width of 40.3 becomes 42.3 after
			// the widening and then 43; with minwidth 60 the width becomes 60, while a minwidth of
			// 0 means no minimum.
			Size csize = Size.Ceiling(proposed);
			if(minwidth!=0 && csize.Width<minwidth) csize.Width=minwidth;

			if(rtl)
			{
				// In right-to-left mode p marks the right edge, so the tip is moved left by its
				// full width.
				p.X-=csize.Width;
			}

			// Show the tip
			SetBounds(p.X,p.Y,csize.Width,csize.Height);
			Text=text;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(_style!=null)
			{
				_style.Render(e.Graphics,ClientRectangle,Text);
			}
		}

		/// <summary>
		/// Applies the same popup style replacement as PopUpControl.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if(!DesignMode)
				{
					// WS_POPUP | WS_BORDER, WS_EX_TOPMOST | WS_EX_TOOLWINDOW
					cp.Style = unchecked((int)((long)0x80000000L | (long)0x00800000L));
					cp.ExStyle = 0x00000008 | 0x00000080;
				}
				return cp;
			}
		}
	}
}
