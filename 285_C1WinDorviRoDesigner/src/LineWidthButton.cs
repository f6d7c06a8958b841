using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Display a <see cref="LineWidthButton"/> control.
	/// Use with <see cref="LineWidthButton"/>.
	/// </summary>
    internal class LineWidthButton : LineButton
	{
        /// <summary>
        /// Create a new instance of a <see cref="LineWidthButton"/>.
        /// </summary>
        public LineWidthButton()
		{
            // Widths 1 to 10; the pen width is clipped later to fit the button height.
            this.Items = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
			_lb.SelectedIndex = 0;
		}

        /// <summary>
        /// Override to define pen.
        /// </summary>
		protected override Pen CreatePen(Color clr, int index)
		{
			int width = 0;
			// called by drawing code to color chip on current item
            if (index == -1)
            {
                if (_value != null)
                    width = (int)_value;
            }
                // called by drawing code to color chip on a list item
			else
			{
				width = (int)_lb.Items[index];
			}
			// limit the width so the pen doesn't fall off the picture box
			width = limitPen(width);
            
			return new Pen(clr, width);
		}

	}
}
