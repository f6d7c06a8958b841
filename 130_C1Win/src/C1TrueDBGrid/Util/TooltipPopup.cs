/*
 * A popup that shows one string in a given style at a given point, sized to fit the text. ShowAt
 * stores the style, measures the text, and sets the bounds and Text. OnPaint then draws Text with
 * the stored style, so nothing is painted before the first ShowAt.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>
	/// ToolTip control.
	/// </summary>
	internal class TooltipPopup : C1.Util.BaseControls.PopupHostControl
	{
        //------------------------------------------------------------------
        #region ** fields
        private C1.Win.C1TrueDBGrid.Styles.Style2 style = null;
        #endregion
        //------------------------------------------------------------------

        internal TooltipPopup()
        {
            BackColor = SystemColors.Info;
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        //------------------------------------------------------------------
        internal void ShowAt(string value, Point pt, C1.Win.C1TrueDBGrid.Styles.Style2 style, SizeF minSize)
        {
            ShowAt(value, pt, style, minSize, 0);
        }

        //------------------------------------------------------------------
        internal void ShowAt(string value, Point pt, C1.Win.C1TrueDBGrid.Styles.Style2 style, SizeF minSize, int tipWidth)
        {
            this.style = style;
            var g = CreateGraphics();
            var sz = style.MeasureTextSize(g, value, minSize);

            // Adds two pixels of width and then rounds up; a measured width of 40.3 becomes 42.3
            // and then 43.
            sz.Width += 2;

            var size = Size.Ceiling(sz);

            // A tipWidth of 0 means no minimum; any other value can only widen the popup, never
            // narrow it.
            if (tipWidth != 0 && size.Width < tipWidth)
                size.Width = tipWidth;

            SetBounds(pt.X, pt.Y, size.Width, size.Height);
            Text = value;
        }
        //--------------------------------------------------------------------
        protected override void OnPaint(PaintEventArgs e)
		{
            if(style != null)
			    style.PaintText(e.Graphics, ClientRectangle, Text);
		}

        protected override CreateParams CreateParams
        {
            get
            {
                var parms = base.CreateParams;
                // At design time the base window styles are kept; otherwise fixed Style and
                // ExStyle values replace them entirely.
                if (!DesignMode)
                {
                    parms.Style = -2139095040;
                    parms.ExStyle = 136;
                }
                return parms;
            }
        }
	}
}
