/*
 * Shows a popup label over a grid cell whose display text does not fit inside the cell, sized to
 * fit the whole text. ShowCellLabel either builds the label at once or starts a one-shot timer
 * whose Tick does it after CellLabelDelay milliseconds. ShowLabel hit-tests the mouse, rejects
 * cells it does not handle, gets the text (through the owner-draw handler when one is set up), and
 * asks GetLabelSize for the needed size. It then places the popup in screen coordinates and makes
 * the grid's form its owner. _ptCell remembers the last cell shown so repeated calls over it can
 * be skipped.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Win;
using System.Drawing;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;
using C1.Text;
using C1.Win.BrateTra.Util.Win;

namespace C1.Win.BrateTra
{
    internal class CellLabelControl : C1.Win.BrateTra.Util.BaseControls.PopUpControl
    {
        const int GWL_HWNDPARENT = (-8);
        BrateTraBase _flex;

        System.Drawing.Point _ptCell;
        int _cellLabelDelay;
        System.Windows.Forms.Timer _cellLabelTimer;

        /// <summary>
        /// A positive value creates the timer on first use and sets its interval. Zero or a
        /// negative value drops the timer, and ShowCellLabel then shows the label only when the
        /// value is exactly zero.
        /// </summary>
        public int CellLabelDelay 
        {
            get
            {
                return _cellLabelDelay;
            }
            set
            {
                if (value != _cellLabelDelay)
                {
                    _cellLabelDelay = value;
                    if (_cellLabelDelay > 0)
                    {
                        if (_cellLabelTimer == null)
                        {
                            _cellLabelTimer = new Timer();
                            _cellLabelTimer.Tick += new EventHandler(_cellLabelTimer_Tick);
                        }
                        _cellLabelTimer.Interval = _cellLabelDelay;
                    }
                    else
                    {
                        if (_cellLabelTimer != null)
                        {
                            _cellLabelTimer.Tick -= new EventHandler(_cellLabelTimer_Tick);
                            _cellLabelTimer = null;
                        }
                    }
                }
            }
        }
        
        public CellLabelControl(BrateTraBase flex) : base()
        {
            _flex = flex;
      
            // Hides the popup when the grid loses focus. The IsDisposed check is needed because
            // the handler stays on the grid after this control is disposed.
            _flex.LostFocus += delegate
            {
                    if (!IsDisposed)
                    {
                        Visible = false;
                    }
            };
        
            BackColor = System.Drawing.SystemColors.Info;
            ForeColor = System.Drawing.SystemColors.InfoText;
            Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Label.UseMnemonic = false;
        }

        static char[] _wrapChars = new char[] { '\n', '\r', ' ' };
        static char[] _breakChars = new char[] { '\n', '\r' };


        /// <summary>
        /// Each early exit sets Visible to false, so a label from an earlier cell never stays up
        /// over a cell that does not qualify.
        /// </summary>
        void ShowLabel()
        {
                Label.UseCompatibleTextRendering = _flex.UseCompatibleTextRendering;

                HitTestInfo hti = _flex.HitTest();
                
                int r = hti.Row;
                int c = hti.Column;
                
                if (r < 0 || c < 0)
                {
                    Visible = false;
                    return;
                }

                // If a mouse button is down
                if (Control.MouseButtons != (MouseButtons)0)
                {
                    Visible = false;
                    return;
                }

                // If a cell editor is up
                if (_flex.Editor != null)
                {
                    Visible = false;
                    return;
                }

                // if we can't get the focus
                if (!_flex.CanFocus)
                {
                    Visible = false;
                    return;
                }

                // if over the same cell, don't do any thing unless
                // we are handling mouse movement as well
                if (r == _ptCell.Y 
                  && c == _ptCell.X
                  && this.Visible && this.CellLabelDelay == 0)
                {
                    return;
                }
                _ptCell = new Point(c, r);
                
                // When cells are owner drawn, the handler may change the text, so the label must
                // show eg.Text rather than the raw display text.
                bool hasOwnerDraw = _flex.DrawMode == DrawModeEnum.OwnerDraw || _flex.GetRenderer() != null;

                // check if this cell has a check box displayed 
                // we have decided not to handle those cases
                if (_flex.GetCellCheck(r, c) != CheckEnum.None)
                {
                    Visible = false;
                    return;
                }

                string txt = String.Empty;
                if (hasOwnerDraw)
                {
                    using (System.Drawing.Graphics g = _flex.CreateGraphics())
                    { 
                        System.Drawing.Image img = null;
                        CheckEnum chkEnm;
                        txt = _flex.GetDataDisplay(
                                r, c, out img, out chkEnm);
                        // The event arguments use an empty rectangle, so the handler is only asked
                        // for its text and nothing is drawn on the grid.
                        var eg = 
                            new OwnerDrawCellEventArgs(_flex,
                                                      g,
                                                      r, c,
                                                      new SellaRex(_flex.GetStyleDisplay(r, c)),
                                                      Rectangle.Empty,
                                                      txt,
                                                      img,
                                                      DrawColorMode.Color);
                        _flex.OnOwnerDrawCellInternal(eg);
                        txt = eg.Text;
                    }
                }
                else
                {
                    txt = _flex.GetDataDisplay(r, c);
                }
                // no text, don't show anything
                if (txt.Length == 0)
                {
                    Visible = false;
                    return;
                }

                Rectangle rc;
                rc = _flex.GetCellRect(r, c, false);

                SellaRex cs = _flex.GetSellaRexDisplay(r, c);
                if (cs.TextDirection != TextDirectionEnum.Horizontal)
                {
                    Visible = false;
                    return;
                }

                // Only the vertical part of the cell alignment is kept. Text always starts at the
                // near edge (right in RTL) because the label grows past the cell on the far side.
                switch (cs.TextAlign)
                {
                    case TextAlignEnum.LeftBottom:
                    case TextAlignEnum.CenterBottom:
                    case TextAlignEnum.RightBottom:
                    case TextAlignEnum.GeneralBottom:
                        Label.TextAlign = _flex.Rtl ? System.Drawing.ContentAlignment.BottomRight : System.Drawing.ContentAlignment.BottomLeft;
                        break;

                    case TextAlignEnum.LeftCenter:
                    case TextAlignEnum.CenterCenter:
                    case TextAlignEnum.RightCenter:
                    case TextAlignEnum.GeneralCenter:
                        Label.TextAlign = _flex.Rtl ? System.Drawing.ContentAlignment.MiddleRight : System.Drawing.ContentAlignment.MiddleLeft;
                        break;

                    default:
                        Label.TextAlign = _flex.Rtl ? System.Drawing.ContentAlignment.TopRight : System.Drawing.ContentAlignment.TopLeft;
                        break;
                }

                Font = cs.Font;
                Label.Text = txt;

                // check if the wrapped text is taller than the cell
                if (cs.WordWrap)
                {
                    using (Graphics g = this.CreateGraphics())
                    {
                        int ht = cs._style.GetHeight(g, rc.Width, txt);
                        if (rc.Height >= ht)
                        {
                            Visible = false;
                            return;
                        }
                    }
                }
                rc = cs.GetContentRectangle(rc);

                // check for tree leveling
                int indent = _flex.Tree.GetCellIndent(r, c);
                if (indent > 0 && rc.Width > 12)
                {
                    var tmpCell = _flex.GetCellRectDisplay(r, c, false, false);
                    if (rc.X - tmpCell.X < 12)
                    {
                        rc = cs._style.GetTextRectangle(rc, null, null);
                        if (_flex.Rtl == false)
                            rc.X += indent;
                        rc.Width -= indent;
                    }
                }

                Size sz = GetLabelSize(rc, cs, r, c);

                // if the text in the cell fits exactly, then no need for us
                if (sz.Width <= rc.Width
                    && sz.Height <= rc.Height + 2)
                {
                    Visible = false;
                    return;
                }

                // In RTL the label grows to the left so its right edge stays on the cell. For
                // example, rc.X 100 with width 50 and a needed width of 80 gives X 70, still
                // ending at 150.
                if (_flex.Rtl 
                  && sz.Width > rc.Width)
                {
                    rc.X = rc.X - (sz.Width - rc.Width);
                }
                rc.Width = Math.Max(rc.Width, sz.Width);
                rc.Height = Math.Max(rc.Height, sz.Height);
            Control topLevel = _flex.TopLevelControl;
                if (topLevel != null)
                {
                    rc = _flex.RectangleToScreen(rc);
                }
                // The label gets the unpadded size, and the window is then inflated by 1 pixel on
                // each side.
                this.Label.Size = rc.Size;
                rc.Inflate(1, 1);
                Bounds = rc;

                //set owner
                var ownerForm = topLevel as Form;
                // Setting GWL_HWNDPARENT makes the grid's form the owner of the popup window, but
                // only once that form has a handle.
                if (ownerForm != null && ownerForm.IsHandleCreated)
                Win32.SetWindowLong(this.Handle, GWL_HWNDPARENT, ownerForm.Handle);

                ShowNoActivate();
        }

        //Make calculations of Labels size
        public Size GetLabelSize(Rectangle rc, SellaRex cs, int row, int col)
        {
            rc.Intersect(_flex.ClientRectangle);
            using (Graphics g = this.CreateGraphics())
            {
                var style = cs._style;
                // hSingle is the height of one line, measured with a width wide enough that
                // nothing wraps, less 2 pixels.
                int hSingle = style.GetHeight(g, 32000, "a");

                hSingle -= 2;
                if (rc.Height < hSingle)
                {
                    rc.Height = hSingle;
                }

                bool handled = false;
                var txt = this.Label.Text;
                if (cs.WordWrap && rc.Height > hSingle)
                {
                    const int INCR = 10;
                    handled = true;
                    // check this against the newline next,
                    // if don't properly fit newlines,
                    // this won't properly compute either.
                    int h = style.GetHeight(g, rc.Width, txt);
                    // The text is too tall at the cell width, so it is measured at 600 pixels. If
                    // that does not lower the height, the cell width is kept with height h.
                    if (h > rc.Height + 2)
                    {
                        var h2 = style.GetHeight(g, 600, txt);
                        if (h2 >= h)
                        {
                            rc.Height = h;
                        }
                        else
                        {
                            rc.Height = h2;
                            rc.Width = 600;
                            // Narrows from 600 in 10-pixel steps and stops at the first step where
                            // the height would grow. rc.Height takes that larger height, and
                            // rc.Width keeps the last width that still gave the smaller one.
                            while (rc.Width > INCR)
                            {
                                h2 = style.GetHeight(g, rc.Width - INCR, txt);
                                if (h2 > rc.Height)
                                {
                                    rc.Height = h2;
                                    break;
                                }
                                rc.Width -= INCR;
                            }
                        }
                    }
                }
                if (txt.IndexOfAny(_breakChars) > -1)
                {
                    System.Drawing.Size sz;
                    // Measures with the same engine the label draws with, GDI through TextRenderer
                    // or GDI+ through MeasureString, so the size matches what the label will show.
                    if (!this.Label.UseCompatibleTextRendering)
                        sz = TextRenderer.MeasureText(txt, this.Font, rc.Size, TextFormatFlags.WordBreak);
                    else
                    sz = Size.Ceiling(g.MeasureString(txt, this.Font, rc.Width));
                    rc.Height = Math.Max(rc.Height, sz.Height);
                    rc.Width = Math.Max(rc.Width, sz.Width);
                    handled = true;
                }
                // Toggling AutoSize lets the label report its natural single-line width, then
                // returns it to the fixed size set by ShowLabel.
                if (!handled)
                {
                    Label.AutoSize = true;
                    rc.Width = Label.Width;
                    Label.AutoSize = false;
                }
                return rc.Size;
            }
        }

        internal void ShowCellLabel()
        {
            if (CellLabelDelay == 0)
            {
                ShowLabel();
                return;
            }
            if (_cellLabelTimer != null)
            {
                _cellLabelTimer.Start();
            }
        }

        internal void Hide()
        {
            if (_cellLabelTimer != null)
            {
                _cellLabelTimer.Stop();
            }
            HideWindow();
            Visible = false;
        }

        /// <summary>
        /// Stopping first makes the timer one-shot, so each ShowCellLabel call shows the label at
        /// most once per delay.
        /// </summary>
        void _cellLabelTimer_Tick(object sender, EventArgs e)
        {
            _cellLabelTimer.Stop();
            ShowLabel();
        }

        /// <summary>
        /// Unhooks and disposes the timer only on an explicit dispose, then leaves the rest to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _cellLabelTimer != null)
            {
                _cellLabelTimer.Tick -= new EventHandler(_cellLabelTimer_Tick);
                _cellLabelTimer.Dispose();
                _cellLabelTimer = null;
            }
            base.Dispose(disposing);
        }

    }
}
