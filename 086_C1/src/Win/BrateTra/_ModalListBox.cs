/*
 * An owner-drawn list box that can show a check box beside each item and keeps each item's check
 * state in a dictionary keyed by the item object rather than by index. Check changes go through
 * SetCheckState, which raises ItemCheckChanged and repaints only that row. A left press and
 * release on the check box of the selected item toggles it, and space toggles every selected item.
 * Typed characters build an incremental substring search, and Ctrl+Up/Down jumps to the nearest
 * checked item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace C1.Win.BrateTra
{
	#region class CheckableListBox
	internal class CheckableListBox : ListBox
	{
		private StringFormat _format;
		private Font _boldFont;
		/// <summary>
		/// Time of the last key press; keys arriving within _kBorder milliseconds of it extend
		/// _keySearch instead of starting a new search.
		/// </summary>
		private DateTime _keyTime;
		private string _keySearch = string.Empty;
		/// <summary>
		/// Index whose check box received the left press, or -1; OnMouseUp toggles only when the
		/// release matches it.
		/// </summary>
		private int _mouseItem;
		/// <summary>
		/// Created lazily and holds only states other than Unchecked, so a missing key means
		/// Unchecked; items that compare equal share one state.
		/// </summary>
		private Dictionary<object, CheckState> _itemsStates;
		private bool _boldCheckedItems = true;
		private bool _checkBoxes;

		/// <summary>
		/// Shared by all instances and filled on the first GetCheckBoxSize call; DrawCheckBox reads
		/// it directly.
		/// </summary>
		private static Size _checkBoxSize = Size.Empty;

		private const int _kBorder = 400; // time to let the key build
		private const int _kCheckBoxMargin = 3;

		#region ctor
		public CheckableListBox()
		{
			_format = new StringFormat();
			_format.LineAlignment = StringAlignment.Center;
			_format.FormatFlags |= StringFormatFlags.NoWrap;
			// Used for checked rows when BoldCheckedItems is on; OnFontChanged rebuilds it so it
			// follows Font.
			_boldFont = new Font(this.Font, FontStyle.Bold);

			IntegralHeight = false;
			OwnerDrawMode = DrawMode.OwnerDrawFixed;
			SetItemHeight();
		}
		#endregion

		#region properties
		#region OwnerDrawMode
		public DrawMode OwnerDrawMode
		{
			get { return base.DrawMode; }
			set { base.DrawMode = value; }
		}
		#endregion

		#region CheckBoxes
		public bool CheckBoxes
		{
			get
			{
				return _checkBoxes;
			}
			set
			{
				if (value != _checkBoxes)
				{
					_checkBoxes = value;
					SetItemHeight();
					Invalidate();
				}
			}
		}
		#endregion

		#region BoldCheckedItems
		public bool BoldCheckedItems
		{
			get
			{
				return _boldCheckedItems;
			}
			set
			{
				if (value != _boldCheckedItems)
				{
					_boldCheckedItems = value;
					Invalidate();
				}
			}
		}
		#endregion

		#endregion properties

		#region public methods
		#region IsItemChecked
		/// <summary>
		/// Looks the string up as a dictionary key, so it matches only items equal to that string.
		/// </summary>
		public bool IsItemChecked(string item)
		{
			return GetItemCheckState((object)item) == CheckState.Checked;
		}
		#endregion

		#region IsItemChecked
		public bool IsItemChecked(int index)
		{
			return GetCheckState(index) == CheckState.Checked;
		}
		#endregion

		#region SetItemChecked
		public void SetItemChecked(int index, bool value)
		{
			SetCheckState(index, value ? CheckState.Checked : CheckState.Unchecked);
		}
		#endregion

		#region GetCheckState
		public CheckState GetCheckState(int index)
		{
			return GetItemCheckState(Items[index]);
		}
		#endregion

		#region SetCheckState
		public void SetCheckState(int index, CheckState value)
		{
			// When the state is unchanged, nothing is stored, no event is raised and nothing is
			// repainted.
			CheckState oldState = GetCheckState(index);
			if (value != oldState)
			{
				SetItemCheckState(Items[index], value);
				ItemCheckChangedEventArgs e
					= new ItemCheckChangedEventArgs(index, oldState, value);
				OnItemCheckChanged(e);
				Rectangle itemRect = GetItemRectangle(index);
				Invalidate(itemRect);
			}
		}
		#endregion

		#region AddItem
		public void AddItem(object item, bool value)
		{
			// Passing true routes through SetCheckState, so ItemCheckChanged fires for the new
			// index; passing false stores nothing.
			int index = Items.Add(item);
			SetItemChecked(index, value);
		}
		#endregion

		#region ItemCheckChanged
		public event ItemCheckChangedEventHandler ItemCheckChanged;
		#endregion

		#endregion

		#region protected/overrides
		#region GetItemText override this to format items differently
		/// <summary>
		/// Hides rather than overrides the ListBox method, so only this class's drawing uses it;
		/// FindMatchingIndex still matches on ToString.
		/// </summary>
		protected new virtual string GetItemText(object item)
		{
			return item.ToString();
		}
		#endregion

		#region GetItemCheckState
		protected virtual CheckState GetItemCheckState(object item)
		{
			if (_itemsStates == null)
			{
				_itemsStates = new Dictionary<object, CheckState>();
			}
			// TryGetValue also leaves chk as Unchecked (the default) when the item has no entry.
			CheckState chk = CheckState.Unchecked;
			_itemsStates.TryGetValue(item, out chk);
			return chk;
		}
		#endregion

		#region SetItemCheckState
		protected virtual void SetItemCheckState(object item, CheckState value)
		{
			if (_itemsStates == null)
			{
				_itemsStates = new Dictionary<object, CheckState>();
			}

			// Unchecked removes the entry instead of storing it, keeping the dictionary limited to
			// checked and indeterminate items.
			if (value != CheckState.Unchecked)
			{
				_itemsStates[item] = value;
			}
			else
			{
				if (_itemsStates.ContainsKey(item))
					_itemsStates.Remove(item);
			}
		}
		#endregion

		#region OnItemCheckChanged
		protected virtual void OnItemCheckChanged(ItemCheckChangedEventArgs e)
		{
			if (this.ItemCheckChanged != null)
			{
				this.ItemCheckChanged(this, e);
			}
		}
		#endregion

		#region OnDrawItem, OnMeasureItem
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// the following event fails under XP display settings
			// (large fonts, small icons). add index check
			if (e.Index < 0 || e.Index >= Items.Count)
				return;

			object item = Items[e.Index];
			string itemTxt = GetItemText(item);
			CheckState itemState = GetItemCheckState(item);
			using (SolidBrush foreBrush = new SolidBrush(e.ForeColor))
			{
				e.DrawBackground();
				if (CheckBoxes)
				{
					// Includes the margin, so the text starts after the full check box cell; with
					// a 13x13 glyph that cell is 19 pixels wide.
					Rectangle checkBoxRect = GetCheckBoxRectangle(e.Bounds, true);
					DrawCheckBox(e.Graphics, checkBoxRect, itemState);

					Rectangle textRect = e.Bounds;
					textRect.X += checkBoxRect.Width;
					textRect.Width -= checkBoxRect.Width;

					Font font = (itemState == CheckState.Checked && BoldCheckedItems)
						? _boldFont : this.Font;
					e.Graphics.DrawString(itemTxt, font, foreBrush, textRect, _format);
				}
				else
				{
					e.Graphics.DrawString(itemTxt, this.Font, foreBrush, e.Bounds, _format);
				}
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);
		}
		#endregion

		#region OnFontChanged
		protected override void OnFontChanged(EventArgs e)
		{
			SetItemHeight();
			_boldFont = new Font(this.Font, FontStyle.Bold);
			base.OnFontChanged (e);
		}
		#endregion

		#region OnMouseDown, OnMouseUp
		protected override void OnMouseDown(MouseEventArgs e)
		{
			_mouseItem = -1;
			// Only the currently selected row is tested for a check box hit.
			int index = SelectedIndex;
			if (index > -1 && CheckBoxes && e.Button == MouseButtons.Left)
			{
				Rectangle itemRect = GetItemRectangle(index);
				Rectangle chkRect = GetCheckBoxRectangle(itemRect, false);
				if (chkRect.Contains(e.X, e.Y))
				{
					_mouseItem = index;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Toggling needs the release to land on the same selected row as the press and inside
			// its check box.
			if (CheckBoxes && e.Button == MouseButtons.Left
				&& SelectedIndex == this._mouseItem)
			{
				int index = SelectedIndex;
				if (index > -1)
				{
					Point pt = new Point(e.X, e.Y);
					Rectangle itemRect = GetItemRectangle(index);
					if (GetCheckBoxRectangle(itemRect, false).Contains(pt))
					{
						SetItemChecked(index, !IsItemChecked(index));
					}
				}
			}
			base.OnMouseUp(e);
		}
		#endregion

		#region OnKeyPress, OnKeyDown
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// The search restarts after a gap longer than _kBorder milliseconds or on any control
			// character.
			if ((DateTime.Now.Subtract(_keyTime).TotalMilliseconds > _kBorder) || (e.KeyChar < ' '))
				_keySearch = string.Empty;
			_keyTime = DateTime.Now;

			if (!e.Handled)
			{
				// Space toggles only when no search is being typed; the new state is the inverse
				// of the selected index's state and is applied to every selected index.
				if ((' ' == e.KeyChar) && CheckBoxes && (null != SelectedItem) && (0 == _keySearch.Length))
				{
					// space key toggles multiple selected items to checked state
					bool bNewState = !IsItemChecked(this.SelectedIndex);
					foreach (int i in this.SelectedIndices)
					{
						SetItemChecked(i, bNewState);
					}
					e.Handled = true;
				}
				else if (e.KeyChar >= ' ')
				{
					_keySearch += e.KeyChar.ToString();
					int searchIndex = FindMatchingIndex();
					if (searchIndex >= 0)
					{
						this.SelectedIndex = searchIndex;
						e.Handled = true;
					}
				}
			}
		}

		private int FindMatchingIndex()
		{
			// Scans from the current selection and wraps around for a case-insensitive substring
			// match: with items "Apple" and "Banana", index 1 selected and "an" typed, index 1 is
			// tested first and matches.
			int start = Math.Max(0, this.SelectedIndex);
			for (int i = 0; i < Items.Count; i++)
			{
				int index = (start + i) % Items.Count;
				if (Items[index].ToString().IndexOf(
					_keySearch, StringComparison.OrdinalIgnoreCase) > -1)
				{
					return index;
				}
			}
			return -1;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (CheckBoxes && e.Modifiers == Keys.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						// If no checked item lies above, the selection stays put, but the key is
						// still marked handled.
						for (int i = this.SelectedIndex - 1; i >= 0; i--)
						{
							if (IsItemChecked(i))
							{
								this.SelectedIndex = i;
								break;
							}
						}
						e.Handled = true;
						break;

					case Keys.Down:
						for (int i = this.SelectedIndex + 1; i < Items.Count; i++)
						{
							if (IsItemChecked(i))
							{
								this.SelectedIndex = i;
								break;
							}
						}
						e.Handled = true;
						break;
				}
			}
			base.OnKeyDown(e);
		}
		#endregion

		#endregion

		#region private
		private Rectangle GetCheckBoxRectangle(Rectangle itemRect, bool includingMargin)
		{
			// A 13x13 glyph inflated by 3 gives a 19x19 cell at the item's left edge, centred
			// vertically in the row.
			Rectangle chkRect = new Rectangle(Point.Empty, GetCheckBoxSize());
			chkRect.Inflate(_kCheckBoxMargin, _kCheckBoxMargin);
			chkRect.X = itemRect.X;
			chkRect.Y = itemRect.Y + (itemRect.Height - chkRect.Height) / 2;
			if (!includingMargin)
			{
				// Without the margin, the hit area is the glyph itself, inset by the margin from
				// the item's left edge.
				chkRect.Inflate(-_kCheckBoxMargin, -_kCheckBoxMargin);
			}
			return chkRect;
		}

		private void SetItemHeight()
		{
			if (CheckBoxes)
			{
				// The row must fit both the font and the glyph plus its margins above and below,
				// for example 13 + 2 * 3 = 19.
				ItemHeight = Math.Max(
					this.Font.Height,
					GetCheckBoxSize().Height + 2 * _kCheckBoxMargin);
			}
			else
			{
				ItemHeight = this.Font.Height + 2;
			}
		}

		private static Size GetCheckBoxSize()
		{
			if (_checkBoxSize.IsEmpty)
			{
				if (Application.RenderWithVisualStyles)
				{
					// The renderer needs a Graphics object to measure the glyph, so a 1x1 bitmap
					// supplies one.
					using (Bitmap bmp = new Bitmap(1, 1))
					{
						using (Graphics g = Graphics.FromImage(bmp))
						{
							_checkBoxSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
						}
					}
				}
				else
				{
					// Without visual styles, a fixed 13x13 box is used.
					_checkBoxSize = new Size(13, 13);
				}
			}
			return _checkBoxSize;
		}

		private static void DrawCheckBox(System.Drawing.Graphics g, System.Drawing.Rectangle rect, CheckState state)
		{
			if (Application.RenderWithVisualStyles)
			{
				CheckBoxState boxState = state == CheckState.Checked
					? CheckBoxState.CheckedNormal
					: state == CheckState.Unchecked ? CheckBoxState.UncheckedNormal : CheckBoxState.MixedNormal;
				// Centres the glyph within the given rectangle using the cached size, which
				// GetCheckBoxRectangle has already filled.
				rect.Offset((rect.Width - _checkBoxSize.Width) / 2, (rect.Height - _checkBoxSize.Height) / 2);
				CheckBoxRenderer.DrawCheckBox(g, rect.Location, boxState);
				return;
			}
			ButtonState buttonState = ButtonState.Normal;
			if (state == CheckState.Checked)
			{
				buttonState = ButtonState.Checked;
			}
			if (state == CheckState.Indeterminate)
			{
				// In classic drawing, an indeterminate state is shown as an inactive box.
				buttonState = ButtonState.Inactive;
			}
			ControlPaint.DrawCheckBox(g, rect, buttonState);
		}
		#endregion

	}
	#endregion

	#region class ItemCheckChangedEventArgs
	/// <summary>
	/// Carries the row index and the old and new states for ItemCheckChanged; SetCheckState raises
	/// it only when the two states differ.
	/// </summary>
	internal class ItemCheckChangedEventArgs : EventArgs
	{
		public readonly CheckState OldValue;
		public readonly CheckState NewValue;
		public readonly int Index;
		public ItemCheckChangedEventArgs(int index, CheckState oldValue, CheckState newValue)
		{
			this.Index = index;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}
	}
	#endregion
}
