using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Display a <see cref="ColorGenerationButton"/> control.
	/// Use with <see cref="ColorGenerationCell"/>.
	/// </summary>
	internal class ColorGenButton : ListButton
	{
        private const int extraHeight = 4;

        public ColorGenButton()
		{
			// list the last two values first
			ColorGeneration[] cgs = (ColorGeneration[])System.Enum.GetValues(typeof(ColorGeneration));
			ColorGeneration[] cgs2 = new ColorGeneration[cgs.Length];
			// The last two enum values are moved to the front, then the rest follow in order; this
			// needs at least two values.
			Array.Copy(cgs, cgs.Length - 2, cgs2, 0, 2);
			Array.Copy(cgs, 0, cgs2, 2, cgs.Length - 2);
			cgs = null;
			this.Items = cgs2;
			_lb.DrawMode = DrawMode.OwnerDrawFixed;
			// make room for color rects
			_lb.ItemHeight += extraHeight;
			_lb.DrawItem += new DrawItemEventHandler(_lb_DrawItem);
		}

		public ColorGeneration ColorGeneration
		{
			get 
			{
				// Throws if nothing is selected, because null cannot be unboxed to the enum.
				return (ColorGeneration)_lb.SelectedItem;
			}

			set
			{
				_lb.SelectedItem = value;
			}
		}
		/// <summary>
		/// Draw the color sample of an item
		/// </summary>
		private void _drawItemRect(Graphics g, Rectangle r, Color forecolor, int index)
		{
			ColorGeneration cg = (ColorGeneration)LBItems[index];
			ColorGenerationEditor.PaintCGValue(g, r, cg);

			// draw border
			using(Pen pen = new Pen(forecolor))
			{
				g.DrawRectangle(pen, r);
			}
		}

		/// <summary>
        /// Handle list item paint.
        /// </summary>
		private void _lb_DrawItem(object sender, DrawItemEventArgs e)
		{
			// paint list item background
			e.DrawBackground();

			// color gradient
			Rectangle rc = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 30, e.Bounds.Height - extraHeight);
			_drawItemRect(e.Graphics, rc, e.ForeColor, e.Index);
			
			// label
			using(SolidBrush brushText = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(_lb.Items[e.Index].ToString(),
					e.Font, brushText, e.Bounds.X + rc.Width + 4, e.Bounds.Y + 2);
			}

			// draw focus rect
			if (e.State == DrawItemState.Selected)
				e.DrawFocusRectangle();
		}

        /// <summary>
        /// Handle paint.
        /// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// draw current color generation
			int index = _lb.SelectedIndex;
			// Draws nothing when no item is selected.
			if (index >= 0 && index < _lb.Items.Count)
			{
				Size sz = new Size(30, this.ClientRectangle.Height - 10);
				// The 30-pixel sample is placed 34 pixels from the right edge and centered
				// vertically, one pixel higher.
				Point pt = new Point(
                    this.ClientRectangle.Right - 34 - sz.Width, 
                    this.ClientRectangle.Y - 1 + (this.ClientRectangle.Height - sz.Height) / 2);
				Rectangle rc = new Rectangle(pt, sz);
                _drawItemRect(e.Graphics, rc, this.ForeColor, _lb.SelectedIndex);
			}
		}
	}
}
