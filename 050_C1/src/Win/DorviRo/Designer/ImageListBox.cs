/*
 * An owner-drawn list box whose items are indexes into an ImageList. Each row draws the image at a
 * small margin and the item's text beside it. Assigning ImageList refills the items with 0..n-1
 * when counts differ. The box takes ownership of the list and disposes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo.Designer
{
	internal class ImageListBox : ListBox
	{
		private Size _marg = new Size(4, 4);
		private ImageList _il;
		private bool _drawImage = true;

		internal bool DrawImage
		{
			get {return _drawImage;}
			set {_drawImage = value;}
		}

		public ImageList ImageList
		{
			get { return _il; }
			set
			{
				if (_il == value)
					return;
				_il = value;
				// Items are rebuilt only outside design mode and only when the counts differ, so
				// items added in the designer survive.
				if (_il != null && _il.Images.Count != Items.Count && !DesignMode)
				{
					BeginUpdate();
					Items.Clear();
					for (int i = 0; i < _il.Images.Count; i++)
						Items.Add(i);
					EndUpdate();
				}
				Invalidate();
			}
		}
 
		public ImageListBox()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DrawItem += new DrawItemEventHandler(_DrawItem);
		}
 
		protected virtual void _DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(_drawImage)
            {
				Rectangle r = Rectangle.Empty;
				Rectangle bounds = e.Bounds;
				if (_il != null && _il.Images.Count > 0
					&& e.Index >= 0 && e.Index < _il.Images.Count)
				{
					// With a 4-pixel margin, a 16-pixel image and a 200-pixel row, the image sits
					// at x+4 and the text area starts at x+24 and is 200 - 16 - 8 = 176 wide.
					r = new Rectangle(e.Bounds.X + _marg.Width, e.Bounds.Y + _marg.Height,
						_il.Images[e.Index].Width, _il.Images[e.Index].Height);
					// Draw the image
					e.Graphics.DrawImage(_il.Images[e.Index], r);
					bounds = new Rectangle(r.Right + _marg.Width, e.Bounds.Y,
						e.Bounds.Width - r.Width - _marg.Width*2, e.Bounds.Height);
				}
				if (bounds.Width > 0 && e.Index >= 0 && e.Index < Items.Count)
				{
					SolidBrush blueBrush = new SolidBrush(e.ForeColor);
					StringFormat sf = new StringFormat ();
					sf.LineAlignment = StringAlignment.Center;
					e.Graphics.DrawString(Items[e.Index].ToString(), this.Font, blueBrush, bounds, sf);
					blueBrush.Dispose();
				}
				// An exact equality test: states combining Selected with other flags such as Focus
				// do not match.
				if ((e.State == DrawItemState.Selected))
					e.DrawFocusRectangle();
			}
		}

		void DrawRoundedRectangle(Graphics g, Brush br, Rectangle r)
		{
			int dx = _marg.Width, dy = _marg.Height;
			System.Drawing.Drawing2D.GraphicsPath gp = new GraphicsPath();
			gp.AddArc(r.Left, r.Bottom - dy*2, dx*2, dy*2, 90, 90);
			gp.AddArc(r.Left, r.Top, dx*2, dy*2, 180, 90);
			gp.AddArc(r.Right - dx*2, r.Top, dx*2, dy*2, 270, 90);
			gp.AddArc(r.Right - dx*2, r.Bottom - dy*2, dx*2, dy*2, 0, 90);
			g.FillPath (br, gp);
			gp.Dispose();
		}

		/// <summary>
		/// The assigned ImageList is disposed here, so it must not be shared with controls that
		/// outlive this box.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _il != null)
			{
				_il.Dispose();
				_il = null;
			}
			base.Dispose(disposing);
		}
	}
}
