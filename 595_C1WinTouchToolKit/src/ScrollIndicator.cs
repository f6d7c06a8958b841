/*
 * Draws a borderless form that stays off the taskbar, outlined in light gray, used as a floating
 * scroll position marker that does not take activation when clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.TouchToolKit
{
	internal class ScrollIndicator : Form
	{
		private bool isVertical;
		private bool isVisibleInValidRectangle;

		public ScrollIndicator(bool isVertical)
		{
			this.isVertical = isVertical;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
		}

		public bool IsVertical
		{
			get { return this.isVertical; }
			set { this.isVertical = value; }
		}
		public bool IsVisibleInValidRectangle
		{
			get { return this.isVisibleInValidRectangle; }
			set { this.isVisibleInValidRectangle = value; }
		}
		protected override void WndProc(ref Message m)
		{
			// Answering WM_MOUSEACTIVATE with MA_NOACTIVATE stops a click on the indicator from
			// activating it and taking focus from its owner form.
			if (m.Msg == ((int)Msgs.WM_MOUSEACTIVATE))
			{
				m.Result = (IntPtr)(MARights.MA_NOACTIVATE);
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Pen pen = new Pen(Color.FromArgb(205, 205, 205));
			e.Graphics.DrawRectangle(pen, this.ClientRectangle);
			pen.Dispose();
		}
	}
}
