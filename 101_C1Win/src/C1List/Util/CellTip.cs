/*
 * Shows a cell's text in a topmost, bordered popup window sized to fit it, painted through the
 * BaseStyle passed to ReadyDisplay.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util;
using C1.Util.BaseControls;
using C1.Win.C1List.Styles;

namespace C1.Win.C1List.Util
{
	internal class CellTip : PopUpControl
	{
		private BaseStyle m_style = null;

		internal CellTip()
		{
			this.BackColor = SystemColors.Info;
		}
	
		internal void ReadyDisplay(string text, Point p, BaseStyle style, SizeF layout)
		{
			ReadyDisplay(text, p, style, layout, 0);
		}
		/// <summary>
		/// Sizes the tip from the style's measured text, rounded up to whole pixels; a nonzero
		/// minwidth can widen it, so text measuring 37.2 pixels becomes 39.2, then 40, then 50 with
		/// minwidth 50. The style is kept for OnPaint.
		/// </summary>
		internal void ReadyDisplay(string text, Point p, BaseStyle style, SizeF layout, int minwidth)
		{
			m_style = style;
			Graphics g = CreateGraphics();
			SizeF s = style.GetTextSize(g, text, layout);
			s.Width += 2; // Add 2 px to the size to display the text on one line
			
			Location = p;
			Size new_s = Size.Ceiling(s);
			if(minwidth != 0 && new_s.Width < minwidth)
				new_s.Width = minwidth;
			Size = new_s;
			Text = text;
		}

		/// <summary>
		/// Nothing is drawn until ReadyDisplay has supplied a style.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if(m_style != null)
				m_style.Render(e.Graphics, ClientRectangle, Text);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams p = base.CreateParams;
				if(!DesignMode)
				{
					p.Style = unchecked((int)(Win32.WS_BORDER | Win32.WS_POPUP));
					p.ExStyle = (int)(Win32.WS_EX_TOPMOST | Win32.WS_EX_TOOLWINDOW);
				}
				return p;
			}
		}
	}
}
