/*
 * Provides a ListBox that draws its own rows with an optional check box, keeps a check state per
 * item, and adds type-ahead search and drag detection. Check state goes through the virtual
 * GetCheckState/SetCheckState pair, which by default use a dictionary and can be overridden to
 * keep state on the items themselves. SetItemCheckState is the path that compares old and new
 * states, raises ItemCheck and repaints the row. Mouse handlers record the pressed row in fields
 * so that a later move or release can start a drag or toggle the box. Row height depends on Font
 * and ShowCheckBoxes, so a change to either recomputes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Olap;

namespace C1.Win.Olap {
	internal class OwnerDrawCheckListBox : ListBox {
		/// <summary>
		/// Milliseconds allowed between key presses before the typed search prefix starts over.
		/// </summary>
		private const int KEY_TIME = 400;
		/// <summary>
		/// Pixels added on every side of the check box glyph for layout; GetCheckBoxNeighborhood
		/// adds them and takes them off again for hit tests.
		/// </summary>
		private const int CHECK_BOX_MARGIN = 3;

		/// <summary>
		/// Drawn at the right end of any row whose C1OlapField has an active filter; loaded from
		/// C1OlapPanel's resources.
		/// </summary>
		private Image _filterImage;

		#region Constructor/Destructor
		public OwnerDrawCheckListBox() {
			_stringFormat = new StringFormat();
			_stringFormat.LineAlignment = StringAlignment.Center;
			_stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			// Checked rows are drawn in this bold font; OnFontChanged rebuilds it because it
			// derives from Font.
			_checkedItemFont = new Font(this.Font, FontStyle.Bold);

			// In fixed owner-draw mode every row uses ItemHeight, which AdjustItemHeight sets;
			// IntegralHeight is off so the control can show a partial last row.
			IntegralHeight = false;
			OwnerDrawMode = DrawMode.OwnerDrawFixed;
			// ShowCheckBoxes is still false here, so the height starts at font height plus 2.
			this.AdjustItemHeight();

			// grab filter image used to indicate filter active for fields
			System.ComponentModel.ComponentResourceManager rsrc = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPanel));
			_filterImage = (Image)rsrc.GetObject("_filter.Image");
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Returns the first item whose bottom edge is at or below the mouse's client Y, which is
		/// the row under the cursor; -1 when the cursor is below the last item. E.g. rows 16 high
		/// from Y=0 and the mouse at Y=20: item 0's bottom 16 is less, item 1's bottom 32 matches,
		/// so 1.
		/// </summary>
		public int ItemIndexAtCursor() {
			Point ptMouse = this.PointToClient(Control.MousePosition);

			for (int i = 0; i < Items.Count; i++) {
				if (GetItemRectangle(i).Bottom >= ptMouse.Y)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Insertion index for a drop: the row under the cursor, or Items.Count to append when the
		/// cursor is past the last row.
		/// </summary>
		public int DropIndex() {
			int index = this.ItemIndexAtCursor();
			return index >= 0 ? index : Items.Count;
		}

		public bool IsItemChecked(int index) {
			return GetItemCheckState(index) == CheckState.Checked;
		}

		public void SetItemChecked(int index, bool state) {
			SetItemCheckState(index, state ? CheckState.Checked : CheckState.Unchecked);
		}

		public CheckState GetItemCheckState(int index) {
			return GetCheckState(Items[index]);
		}

		/// <summary>
		/// Only a real change stores the state, raises ItemCheck with both states and repaints the
		/// row, so setting the same state twice fires no event.
		/// </summary>
		public void SetItemCheckState(int index, CheckState state) {
			CheckState oldState = GetItemCheckState(index);
			if (state != oldState) {
				// store new state
				SetCheckState(Items[index], state);

				// notify listeners
				CheckStateChangedEventArgs e = new CheckStateChangedEventArgs(index, oldState, state);
				OnItemCheck(e);

				// update invalidated rectangle of list box item
				Rectangle rcItem = this.GetItemRectangle(index);
				this.Invalidate(rcItem);
			}
		}

		/// <summary>
		/// Checking true raises ItemCheck for the new index; false on an item that already reads
		/// unchecked raises nothing.
		/// </summary>
		public void AddItem(object item, bool check) {
			int index = Items.Add(item);
			SetItemChecked(index, check);
		}

		public event OlapChangeHandler ItemCheck;

		/// <summary>
		/// Raised from OnMouseMove once a left-button press on the selected row moves at least the
		/// system drag size.
		/// </summary>
		public event MouseEventHandler DragStarted;
		#endregion

		#region implementation

		/// <summary>Returns the text for the specified item.</summary>
		/// <param name="item">The item for which the text will be determined.</param>
		/// <returns>The text for the given item.</returns>
		protected new virtual string GetItemText(object item) {
			return item.ToString();
		}

		/// <summary>
		/// The dictionary is created on first use; an item that was never set, or was set to
		/// Unchecked, is absent, and TryGetValue then leaves cs at its default, Unchecked.
		/// </summary>
		protected virtual CheckState GetCheckState(object item) {
			if (_checkStateByItem == null)
				_checkStateByItem = new Dictionary<object, CheckState>();

			CheckState cs = CheckState.Unchecked;
			_checkStateByItem.TryGetValue(item, out cs);
			return cs;
		}

		protected virtual void SetCheckState(object item, CheckState state) {
			if (_checkStateByItem == null)
				_checkStateByItem = new Dictionary<object, CheckState>();

			// Unchecked items are removed rather than stored, so the dictionary only holds Checked
			// or Indeterminate entries.
			if (state != CheckState.Unchecked) {
				_checkStateByItem[item] = state;
			} else {
				if (_checkStateByItem.ContainsKey(item))
					_checkStateByItem.Remove(item);
			}
		}

		protected virtual void OnItemCheck(CheckStateChangedEventArgs e) {
			if (ItemCheck != null)
				ItemCheck(this, e);
		}
		#endregion

		#region overrides

		protected virtual void OnDragStarted(MouseEventArgs e) {
			if (DragStarted != null) {
				DragStarted(this, e);
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			// Indices outside the item range, such as -1 for an empty list, are skipped.
			if (e.Index > -1 && e.Index < Items.Count) {
				object item = Items[e.Index];
				string text = GetItemText(item);
				CheckState state = GetCheckState(item);

				using (SolidBrush brush = new SolidBrush(e.ForeColor)) {
					e.DrawBackground();

					if (ShowCheckBoxes) {
						// The text starts after the inflated box, e.g. a 13-pixel glyph plus two
						// 3-pixel margins moves it 19 pixels right.
						Rectangle rcCheck = GetCheckBoxNeighborhood(e.Bounds, true);
						DrawCheckBox(e.Graphics, rcCheck, state);

						Rectangle rcText = e.Bounds;
						rcText.X += rcCheck.Width;
						rcText.Width -= rcCheck.Width;

						e.Graphics.DrawString(text, (state == CheckState.Checked) ? _checkedItemFont : this.Font,
							brush, rcText, _stringFormat);
					}
					else {
						e.Graphics.DrawString(text, this.Font, brush, e.Bounds, _stringFormat);
					}

					// Draw the filter image in the right part of the line if the field has an active filter
					C1OlapField field = item as C1OlapField;
					// The filter image is placed flush with the row's right edge at its top, on
					// top of any text already drawn there.
					if(null != field && field.Filter.IsActive) {
						Point pt = new Point();
						pt.X = e.Bounds.Width - _filterImage.Width;
						pt.Y = e.Bounds.Y;
						e.Graphics.DrawImage(_filterImage, pt);
					}
				}
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e) {
			base.OnMeasureItem(e);
		}

		/// <summary>
		/// ItemHeight is recomputed from the new font before the base handler runs.
		/// </summary>
		protected override void OnFontChanged(EventArgs e) {
			this.AdjustItemHeight();
			_checkedItemFont = new Font(this.Font, FontStyle.Bold);
			base.OnFontChanged(e);
		}

		#region mouse/keyboard handlers

		protected override void OnMouseDown(MouseEventArgs e) {
			// Both indices are reset on every press, so values from an earlier press cannot
			// trigger a toggle or a drag.
			_mouseDownIndex = -1;
			_mouseCheckIndex = -1;
			int index = this.SelectedIndex;
			if (index > -1) {
				Point pt = new Point(e.X, e.Y);
				if (ShowCheckBoxes && e.Button == MouseButtons.Left) {
					// if mouse is within selected item's checkbox square, then
					// check/uncheck item when mouse button released
					Rectangle rcItem = GetItemRectangle(index);
					// The hit test uses the glyph without its margin; OnMouseUp repeats the same
					// test before toggling.
					if (GetCheckBoxNeighborhood(rcItem, false).Contains(pt)) {
						_mouseCheckIndex = index;
					}
				}
				if (DragEnabled && e.Button == MouseButtons.Left) {
					// store state for starting drag
					_mouseLast = pt;
					_mouseDownIndex = this.SelectedIndex;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			// A drag starts only while the left button stays down on the row it was pressed on,
			// the pointer is still inside that row, and it has moved at least the system drag
			// width or height from the press point; e.g. with a 4x4 drag size, moving from (10,5)
			// to (14,6) starts it.
			if (_mouseDownIndex > -1 && DragEnabled
				&& e.Button == MouseButtons.Left
				&& this.SelectedIndex == _mouseDownIndex) {
				Point pt = new Point(e.X, e.Y);
				if (GetItemRectangle(this.SelectedIndex).Contains(pt)) {
					Size szDrag = SystemInformation.DragSize;
					if (Math.Abs(pt.X - _mouseLast.X) >= szDrag.Width
						|| Math.Abs(pt.Y - _mouseLast.Y) >= szDrag.Height)
						OnDragStarted(e);
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			// The check flips only when press and release both land on the glyph of the same
			// selected row, so pressing the box and releasing elsewhere changes nothing.
			if (this.ShowCheckBoxes && e.Button == MouseButtons.Left
				&& this.SelectedIndex == _mouseCheckIndex) {
				int index = this.SelectedIndex;
				if (index > -1) {
					Point pt = new Point(e.X, e.Y);
					Rectangle rcItem = GetItemRectangle(index);
					if (GetCheckBoxNeighborhood(rcItem, false).Contains(pt)) {
						SetItemChecked(index, !IsItemChecked(index));
					}
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			base.OnKeyPress(e);

			// reset search prefix when time-out expires or special key pressed
			if (DateTime.Now.Subtract(_dateLastKey).TotalMilliseconds > KEY_TIME || e.KeyChar < 32)
				_searchPrefix = string.Empty;
			_dateLastKey = DateTime.Now;

			if (!e.Handled) {
				// toggle checked state if user hit spacebar
				if (e.KeyChar == 32 && this.ShowCheckBoxes
					&& this.SelectedItem != null && _searchPrefix.Length == 0) {
					bool check = !IsItemChecked(this.SelectedIndex);
					foreach (int i in this.SelectedIndices)
						SetItemChecked(i, check);
					e.Handled = true;
				}
				// else search for matching item
				else if (e.KeyChar >= 32) {
					_searchPrefix += e.KeyChar;
					int index = FindMatchingItem();
					if (index >= 0) {
						this.SelectedIndex = index;
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Tries each item once, from the selected row (or 0 when none) with wraparound, for text
		/// containing the prefix anywhere, ignoring case; with 5 items and selection 3 the order is
		/// 3, 4, 0, 1, 2.
		/// </summary>
		private int FindMatchingItem() {
			int start = Math.Max(0, this.SelectedIndex);
			for (int i = 0; i < this.Items.Count; i++) {
				int pos = (start + i) % this.Items.Count;
				string text = GetItemText(this.Items[pos]);
				if (text.IndexOf(_searchPrefix, StringComparison.OrdinalIgnoreCase) > -1) {
					return pos;
				}
			}
			return -1;
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			// Ctrl+Up and Ctrl+Down jump to the nearest checked row above or below; if there is
			// none the selection stays, and the key is still marked handled.
			if (ShowCheckBoxes && e.Modifiers == Keys.Control) {
				switch (e.KeyCode) {
					case Keys.Up:
						for (int i = this.SelectedIndex - 1; i >= 0; i--) {
							if (IsItemChecked(i)) { this.SelectedIndex = i; break; }
						}
						e.Handled = true;
						break;
					case Keys.Down:
						for (int i = this.SelectedIndex + 1; i < Items.Count; i++) {
							if (IsItemChecked(i)) { this.SelectedIndex = i; break; }
						}
						e.Handled = true;
						break;
				}
			}
			base.OnKeyDown(e);
		}
		#endregion

		#region implementation of drawing the checkbox
		/// <summary>
		/// Returns the rectangle surrounding the check box portion of a list item.
		/// </summary>
		/// <param name="rcItem">The item's rectangle.</param>
		/// <param name="inflated">true to include extra space around item's checkbox.  The extra spaces
		/// makes it more forgiving when the user clicks the checkbox.</param>
		/// <returns>A rectangle</returns>
		private Rectangle GetCheckBoxNeighborhood(Rectangle rcItem, bool inflated) {
			// The glyph rectangle is grown by the margin, anchored at the row's left edge and
			// centred vertically, then shrunk back when not inflated. E.g. a 13x13 glyph in a row
			// at Y=0 and 20 high gives 19x19 at (0,0) since (20-19)/2=0, or 13x13 at (3,3) without
			// the margin.
			Rectangle rc = new Rectangle(Point.Empty, CheckBoxSize);
			rc.Inflate(CHECK_BOX_MARGIN, CHECK_BOX_MARGIN);
			rc.X = rcItem.X;
			rc.Y = rcItem.Y + (rcItem.Height - rc.Height) / 2;
			if (!inflated) {
				rc.Inflate(-CHECK_BOX_MARGIN, -CHECK_BOX_MARGIN);
			}
			return rc;
		}

		private void AdjustItemHeight() {
			if (ShowCheckBoxes) {
				// Check-box rows must fit the glyph plus 6 pixels: font height 15 and glyph 13
				// give 19.
				ItemHeight = Math.Max(this.Font.Height, CheckBoxSize.Height + 6);
			} else {
				ItemHeight = this.Font.Height + 2;
			}
		}

		private static Size CheckBoxSize {
			get {
				// The size is measured once and cached in the static m_checkBoxSize; a 1x1 bitmap
				// supplies a Graphics for the renderer. Without visual styles it is 13x13.
				if (m_checkBoxSize.IsEmpty) {
					if (Application.RenderWithVisualStyles) {
						using (Bitmap bmp = new Bitmap(1, 1)) {
							using (Graphics g = Graphics.FromImage(bmp)) {
								m_checkBoxSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
							}
						}
					} else {
						m_checkBoxSize = new Size(13, 13);
					}
				}
				return m_checkBoxSize;
			}
		}

		private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState state) {
			if (Application.RenderWithVisualStyles) {
				CheckBoxState vss = (state == CheckState.Checked)
					? CheckBoxState.CheckedNormal
					: (state == CheckState.Unchecked) ? CheckBoxState.UncheckedNormal
					: CheckBoxState.MixedNormal;
				// Centres the glyph in the inflated rectangle, since the renderer draws at a point
				// in its own size; it reads the cached m_checkBoxSize, which OnDrawItem fills
				// through GetCheckBoxNeighborhood just before.
				rc.Offset((rc.Width - m_checkBoxSize.Width) / 2, (rc.Height - m_checkBoxSize.Height) / 2);
				CheckBoxRenderer.DrawCheckBox(g, rc.Location, vss);
			} else {
				ButtonState bs = ButtonState.Normal;
				if (state == CheckState.Checked) {
					bs = ButtonState.Checked;
				}
				// The classic painter has no mixed state, so Indeterminate is shown with the
				// inactive look.
				if (state == CheckState.Indeterminate) {
					bs = ButtonState.Inactive;
				}
				ControlPaint.DrawCheckBox(g, rc, bs);
			}
		}
		#endregion
		#endregion

		#region variables
		DateTime _dateLastKey;

		StringFormat _stringFormat;
		Dictionary<object, CheckState> _checkStateByItem;

		/// <summary>
		/// Press point that OnMouseMove measures drag distance from.
		/// </summary>
		Point _mouseLast;
		/// <summary>
		/// Row indices recorded by OnMouseDown; -1 means no pending drag or toggle.
		/// </summary>
		int _mouseDownIndex, _mouseCheckIndex;
		Font _checkedItemFont;
		bool _showCheckBoxes;

		private static Size m_checkBoxSize = Size.Empty;

		private string _searchPrefix = String.Empty;

		public DrawMode OwnerDrawMode { get { return base.DrawMode; } set { base.DrawMode = value; } }
		public bool DragEnabled { get; set; }
		public bool ShowCheckBoxes {
			get { return _showCheckBoxes; }
			// A change recomputes the row height, since rows with check boxes need room for the
			// glyph, and repaints the whole list.
			set {
				if (value != _showCheckBoxes) {
					_showCheckBoxes = value;
					this.AdjustItemHeight();
					this.Invalidate();
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Carries the row index and the check state before and after a change, as raised through
	/// ItemCheck.
	/// </summary>
	internal class CheckStateChangedEventArgs : EventArgs {
		public readonly CheckState OldState;
		public readonly CheckState NewState;
		public readonly int Index;
		public CheckStateChangedEventArgs(int index, CheckState oldState, CheckState newState) {
			Index = index;
			OldState = oldState;
			NewState = newState;
		}
	}
}
