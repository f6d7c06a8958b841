using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Pop-up that shows the whole display text of the cell under the mouse when it does not fit;
	/// it hides itself whenever the cell has no overflow, is a check box, is empty or uses
	/// non-horizontal text.
	/// </summary>
	internal class CellOverflowLabel : Util.BaseControls.ControlDispatcher
	{
		private BrateTraBase _g;
		private Point _crd;

		public CellOverflowLabel(BrateTraBase g)
		{
			_g = g;
			// Hide the pop-up as soon as the grid loses focus so it never stays over another
			// window.
			_g.LostFocus += new EventHandler(_g_LostFocus);

			BackColor = System.Drawing.SystemColors.Info;
			ForeColor = System.Drawing.SystemColors.InfoText;

			ControlObject.TextAlign = ContentAlignment.MiddleLeft;
			// Cell text is shown literally, so an ampersand must not turn into a mnemonic
			// underline.
			ControlObject.UseMnemonic = false;
		}

		// word-wrap modal textbox editing
		static char[] Newline = new char[] { '\n', '\r' };
		public void ShowForCell()
		{
			// calculate clip rectangle
			C1.Win.BrateTra.HitTestInfo ht = _g.HitTest();
			int row = ht.Row; int col = ht.Column;
			// Any pressed mouse button or an open editor hides the label, so it never covers
			// scroll buttons during a drag or competes with editing.
			if (row < 0 || col < 0 || System.Windows.Forms.Control.MouseButtons != System.Windows.Forms.MouseButtons.None || _g.Editor != null)
			{
				Visible = false; return; // ignore requests for non-cells, or while dragging (so scrollbuttons will work)
			}
			if (!_g.CanFocus)
			{
				Visible = false; return;
			}
			// The cell is cached in _crd as (column, row), so repeated mouse moves over the same
			// visible cell do no work.
			if (row == _crd.Y && col == _crd.X && Visible) return; // same cell?
			_crd = new Point(col, row);

			// do not support checkboxes
			CheckEnum chk = _g.GetCellCheck(row, col);
			if (chk != CheckEnum.None)
			{
				Visible = false; return; // no editing for checkboxes
			}

			// otherwise, edit normally
			string txt = _g.GetDataDisplay(row, col);
			if (txt.Length == 0)
			{
				Visible = false; return; // no editing empty cells
			}
			Rectangle rc = _g.GetCellRect(row, col, false);
			SellaRex cs = _g.GetSellaRexDisplay(row, col);

			if (cs.TextDirection != TextDirectionEnum.Normal)
			{
				Visible = false; return;
			}
			switch (cs.TextAlign)
			{
				case TextAlignEnum.LeftBottom:
				case TextAlignEnum.CenterBottom:
				case TextAlignEnum.RightBottom:
				case TextAlignEnum.GeneralBottom:
					ControlObject.TextAlign = (_g.Rtl) ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft;
					break;
				case TextAlignEnum.LeftCenter:
				case TextAlignEnum.CenterCenter:
				case TextAlignEnum.RightCenter:
				case TextAlignEnum.GeneralCenter:
					ControlObject.TextAlign = (_g.Rtl) ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
					break;
				default:
					ControlObject.TextAlign = (_g.Rtl) ? ContentAlignment.TopRight : ContentAlignment.TopLeft;
					break;
			}

			Font = cs.Font;
			ControlObject.Text = txt;

			// respect word-wrap style, including multi-line text
			rc = cs.GetContentRectangle(rc); // get inside padding, border, etc.;

			int indent = _g.Core.Tree.GetRowIndent(row, col);
			// Tree indentation is only subtracted when the content rectangle still starts within
			// 12 pixels of the cell edge, that is when padding has not already cleared the tree
			// area.
			if (indent > 0 && rc.Width > 12)
			{
				Rectangle gridRect = _g.GetCellRectDisplay(row, col, false, false);

				if (rc.X - gridRect.X < 12)
				{
					//.Adjust for cell lines and border
					rc = cs.nativeStyle.GetBounds(rc, null);
					if (!_g.Rtl)
					{
						rc.X += indent;
					}
					rc.Width -= indent;
				}
			}

			Size sz = MeasureContentSize(rc, cs, row, col);
			// Two pixels of height slack stop a label from appearing for text that only rounds
			// over the cell height.
			if (sz.Width <= rc.Width && sz.Height <= rc.Height + 2)
			{ // no word-wrap, nor multi-line text
				Visible = false; return;
			}
			else
			{
				// special case: if RTL, adjust text position to left of text displayed before
				if (_g.Rtl && sz.Width > rc.Width)
				{
					// In right-to-left layout the label grows leftwards, so its right edge stays
					// where the cell text ends.
					rc.X -= sz.Width - rc.Width;
				}
				// use minimum size required to display all text
				rc.Width = Math.Max(rc.Width, sz.Width);
				rc.Height = Math.Max(rc.Height, sz.Height);

				// convert grid-rc to screen points if necessary (in case we are parenting to the outside world)
				Control tlc = _g.TopLevelControl;
				if (tlc != null)
					rc = _g.RectangleToScreen(rc);

				ControlObject.Size = rc.Size;
				// Inflating by one pixel after sizing the inner control leaves a one-pixel frame
				// around the text.
				rc.Inflate(1, 1);

				// size and show
				Bounds = rc;

				// we don't want top-level forms to pop up on top of us...
				Form form = tlc as Form;
				if (form != null && form.IsHandleCreated)
				{
					// Index -8 is the owner window slot; owning the pop-up by the top-level form
					// keeps it above that form.
					Util.GridControlHelper.SetWindowLong(Handle, -8, form.Handle);
				}
				UpdateDispatcher();
			}
		}
		/// <summary>
		/// Returns the size needed to show all of the text, never smaller than rc clipped to the
		/// grid client area and raised to one line height.
		/// </summary>
		public Size MeasureContentSize(Rectangle rc, SellaRex cs, int row, int col)
		{
			rc.Intersect(_g.ClientRectangle); // never go outside of the grid

			using (Graphics g = CreateGraphics())
			{
				Util.Styles.Style sty = cs.nativeStyle;

				int oneLine = sty.MeasureText(g, 32000, "a"); // single-line height for this field
				oneLine -= 2; // two-pixel fudge
				if (rc.Height < oneLine) rc.Height = oneLine; // make control at least of that size

				// check if word wrap is on:
				bool hasWrap = false;
				string txt = ControlObject.Text;

				if (cs.WordWrap && rc.Height > oneLine)
				{
					hasWrap = true; // assert wordwrap true, so we can leave Width at what it was.
					int minH = sty.MeasureText(g, rc.Width, txt);
					if (minH > rc.Height + 2)
					{ // yes we are in multi-line mode:
						// Width probe of 600 pixels: if the text at that width is no shorter than
						// at the cell width, widening does not help and only the height grows.
						int d_81 = 600;
						int d_h = sty.MeasureText(g, d_81, txt);
						if (d_h >= minH)
						{ // all on one line
							rc.Height = minH; // not going to increase horizontal width - just vertical top.
						}
						else
						{
							rc.Height = d_h;
							rc.Width = d_81;
							// Reduce the Width to free up space on the left side
							while (rc.Width > 10)
							{
								d_h = sty.MeasureText(g, rc.Width - 10, txt);
								if (d_h > rc.Height) break;
								rc.Width -= 10;
							}
						}
					}
				}

				// multiple lines take priority over word-wrap being off when height is 0
				if (txt.IndexOfAny(Newline) > -1)
				{
					SizeF msfSz = g.MeasureString(txt, Font);
					Size tsSz = Size.Ceiling(msfSz);
					// Ensure size is wide enough to show the last line
					rc.Height = Math.Max(rc.Height, tsSz.Height);
					rc.Width = Math.Max(rc.Width, tsSz.Width);
					hasWrap = true;
				}

				// get minimal width for individual lines
				if (!hasWrap)
				{
					// Without wrapping, AutoSize is toggled briefly to read the single-line text
					// width, then turned off so the explicit size applies.
					ControlObject.AutoSize = true;
					rc.Width = ControlObject.Width;
					ControlObject.AutoSize = false;
				}

				return rc.Size;
			}
		}
		void _g_LostFocus(object sender, EventArgs e)
		{
			if (!IsDisposed)
			{
				Visible = false;
			}
		}
	}
}
