using System.Windows.Forms;
using System.Drawing;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
    //----------------------------------------------------------------------------
    // a simple tooltip to show the full contents of a cell
    internal class CellLabelControl : C1.Win.BrateTra.Util.BaseControls.PopUpControl
    {
        static private char[] _wrapChars = new char[] { '\n', '\r', ' ' };
        static private char[] _breakChars = new char[] { '\n', '\r' };

        private BrateTraBase _flex;
        /// <summary>
        /// X holds the column and Y holds the row.
        /// </summary>
        private Point _ptCell; // row, col
        public CellLabelControl(BrateTraBase flex)
        {
            _flex = flex;
            // The label is a WS_POPUP window, so it is positioned in screen coordinates even
            // though the grid owns it.
            _flex.Controls.Add(this);

            // label look
            this.BackColor = SystemColors.Info;
            this.ForeColor = SystemColors.InfoText;
            this.TextAlign = ContentAlignment.MiddleLeft;
        }

        // show label, or hide if not needed or if current cell contains no text
        public void ShowLabel()
        {
            int r = _flex.MouseRow;
            int c = _flex.MouseCol;

            // no label: if not in a cell, the mouse buttons are down,
            // or an editor control is open
            if (r < 0 || c < 0 || Control.MouseButtons != 0 || _flex.Editor != null)
            {
                this.Visible = false;
                return;
            }

            // don't repaint the same thing
            if (r == _ptCell.Y && c == _ptCell.X && this.Visible)
                return;
            // Set before the checks below. A hidden label fails the Visible test above, so the
            // same cell is evaluated again next time.
            _ptCell = new Point(c, r);

            // no text in checkbox cells
            CheckEnum check = _flex.GetCellCheck(r, c);
            if (check != CheckEnum.None)
            {
                this.Visible = false;
                return;
            }

            // get data and return if nothing to display
            string text = _flex.GetDataDisplay(r, c);
            if (text.Length == 0)
            {
                this.Visible = false;
                return;
            }

            // get size of cell in client coordinates
            Rectangle rc = _flex.GetCellRect(r, c, false);

            // no label for cells with vertical text
            SellaRex cs = _flex.GetSellaRexDisplay(r, c);
            if (cs.TextDirection != TextDirectionEnum.Horizontal)
            {
                this.Visible = false;
                return;
            }

            // assume no word wrap
            switch (cs.TextAlign)
            {
                case TextAlignEnum.LeftBottom:
                case TextAlignEnum.CenterBottom:
                case TextAlignEnum.RightBottom:
                case TextAlignEnum.GeneralBottom:
                    this.TextAlign = ContentAlignment.BottomLeft;
                    break;
                case TextAlignEnum.LeftCenter:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.GeneralCenter:
                    this.TextAlign = ContentAlignment.MiddleLeft;
                    break;
                default:
                    this.TextAlign = ContentAlignment.TopLeft;
                    break;
            }

            // initialize control
            this.Font = cs.Font;
            this.Text = text;

            // account for borders, padding and paddings
            rc = cs.GetContentRectangle(rc);

            // account for indent in tree column
            int indent = _flex.Tree.GetCellIndent(r, c);
            if (indent > 0 && rc.Width > 12)
            {
                Rectangle rcAll = _flex.GetCellRectDisplay(r, c, false, false);
                if (rc.X - rcAll.X < 12)
                {
                    // use TextRectangle, not TextIndentRectangle since the tree
                    // doesn't indent after the end of the caption
                    rc = cs._style.GetTextRectangle(rc, null);
                    rc.X += indent;
                    rc.Width -= indent;
                }
            }

            // check whether the text fits in the cell
            Size sz = GetLabelSize(rc, cs, r, c);
            // Two pixels of extra height are tolerated before the text counts as cut off.
            if (sz.Width <= rc.Width && sz.Height <= rc.Height + 2)
            {
                this.Visible = false;
                return;
            }

            // reposition label over cell, account for border
            rc.Width = System.Math.Max(rc.Width, sz.Width);
            rc.Height = System.Math.Max(rc.Height, sz.Height);
            // Grows the label by one pixel on each side for WS_BORDER. For example, a 100x20 area
            // becomes 102x22.
            rc.Inflate(1, 1);

            // show label
            rc = _flex.RectangleToScreen(rc);
            this.Bounds = rc;
            this.Visible = true;
        }

        // get bounds for label (in client coordinates)
        public Size GetLabelSize(Rectangle rc, SellaRex cs, int row, int col)
        {
            rc.Intersect(_flex.ClientRectangle);
            using (Graphics g = _flex.CreateGraphics())
            {
                Style styleTemp = cs._style;

                // word-wrap with preferences
                int lnHeight = styleTemp.GetHeight(g, 32000, "a");
                // The text area always keeps at least one line of height.
                lnHeight -= 2;
                if (rc.Height < lnHeight)
                    rc.Height = lnHeight;
                bool wrapped = false;
                string text = this.Text;
                // Wrapping is tried only for word-wrap cells that contain a space or line break
                // and are taller than one line.
                if (cs.WordWrap && text.IndexOfAny(_wrapChars) > -1 && rc.Height > lnHeight)
                {
                    // can wrap, see if text fits in the cell width
                    wrapped = true;
                    int height = styleTemp.GetHeight(g, rc.Width, text);
                    if (height > rc.Height + 2)
                    {
                        int height35 = styleTemp.GetHeight(g, 600, text);
                        if (height35 < height)
                        {
                            // use a 600 pixel width, then narrow it while the height stays the same
                            rc.Height = height35;
                            rc.Width = 600;
                            // Narrows in 10-pixel steps while the height stays the same. For
                            // example, if the height is 40 at 300 pixels and 60 at 290 pixels, the
                            // width stops at 300.
                            while (rc.Width > 10)
                            {
                                height35 = styleTemp.GetHeight(g, rc.Width - 10, text);
                                if (height35 > rc.Height)
                                    break;
                                rc.Width -= 10;
                            }
                        }
                    }
                }

                // explicit CR/LFs always get multiline
                if (text.IndexOfAny(_breakChars) > -1)
                {
                    // Text with explicit line breaks is measured as a whole, and the result only
                    // ever grows the rectangle.
                    Size size = Size.Ceiling(g.MeasureString(this.Text, this.Font));
                    rc.Height = System.Math.Max(rc.Height, size.Height);
                    rc.Width = System.Math.Max(rc.Width, size.Width);
                    wrapped = true;
                }

                // single line: do it the simple way
                if (!wrapped)
                {
                    // An AutoSize label sizes itself to its Text and Font. It is switched off
                    // again so the Bounds set by ShowLabel are not overridden.
                    this.AutoSize = true;
                    rc.Width = this.Width;
                    this.AutoSize = false;
                }

                // return required size
                return rc.Size;
            }
        }
    }
}
