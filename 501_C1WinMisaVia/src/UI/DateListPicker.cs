/*
 * Shows a date as text and, on a left click, toggles a popup listing nearby dates. The list holds
 * ItemCount DateElements spaced Step months apart, starting half the count before the current
 * date. Every setter that changes a value calls Rebuild, which rewrites the text and refills the
 * list. BeginUpdate defers rebuilding until EndUpdate, which rebuilds once.
 * OnUserChangedCurrentDate stores a chosen date, rebuilds and raises UserChangedCurrentDate. The
 * popup form is created on the first drop-down and is disposed in Dispose.
 */
using System;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.MisaVia.UI
{
	internal class DateListPicker : StackPanel, IDisposable
	{
		private TextDropDownElement _dropDownElement;
		private DateListPickerDropDownPane _dropDownPane;
		private DateListPickerPopupForm _popupForm;
		private object _tag;
		private DateTime _currentDate;
		/// <summary>
		/// Static, so one style instance is shared by the date items of every picker.
		/// </summary>
		private static Style _textStyle;
		private bool _inUpdate;

		internal event EventHandler UserChangedCurrentDate;

		/// <summary>
		/// Stores the date and calls Rebuild, so the text and list are refreshed by this call.
		/// </summary>
		internal void OnUserChangedCurrentDate(DateTime date)
		{
			// Unlike the CurrentDate setter there is no equality check, so the event fires even
			// when the same date is chosen again; it is raised with null EventArgs.
			this._currentDate = date;
			Rebuild();
			if (this.UserChangedCurrentDate != null)
				this.UserChangedCurrentDate(this, null);
		}

		static DateListPicker()
		{
			_textStyle = new Style();
			_textStyle.Font = SystemFonts.DefaultFont;
			_textStyle.Padding = new Thickness(4, 0);
			_textStyle.HorizontalAlignment = Alignment.Center;

			_textStyle.ForeColor = SystemColors.WindowText;
			_textStyle.BackColor = SystemColors.Window;

			// Hot is a clone, so changing its colors leaves the normal colors as they are.
			_textStyle.Hot = _textStyle.Clone();
			_textStyle.Hot.ForeColor = SystemColors.HighlightText;
			_textStyle.Hot.BackColor = SystemColors.Highlight;
		}

		private int _step = 1;
		/// <summary>
		/// With 9 items and half of 4, the current date sits at index 4, with four entries before
		/// and four after.
		/// </summary>
		private int _itemCount = 9;
		private int _itemHalfCount = 4;
		private string _format = "MMMM yyy";
		private CultureInfo _culture = CultureInfo.CurrentCulture;

		internal DateListPicker(DateTime currentDate, int step)
		{
			this._step = step;
			this._currentDate = currentDate;
			this.Orientation = Orientation.Horizontal;
			this.Focusable = true;
			this.ShowFocusRectangle = false;
			this.HitTestable = true;
			this._dropDownElement = new TextDropDownElement(this);
			this._dropDownPane = new DateListPickerDropDownPane(this);
			// Rebuild sets the text and fills the drop-down list once the pane exists.
			Rebuild();
			this.Children.Add(this._dropDownElement);
		}

		internal DateTime CurrentDate
		{
			get
			{
				return this._currentDate;
			}
			set
			{
				if (this._currentDate != value)
				{
					this._currentDate = value;
					Rebuild();
				}
			}
		}

		internal string Format
		{
			get
			{
				return this._format;
			}
			set
			{
				if (this._format != value)
				{
					this._format = value;
					Rebuild();
				}
			}
		}

		internal CultureInfo Culture
		{
			get
			{
				return this._culture;
			}
			set
			{
				if (this._culture != value)
				{
					this._culture = value;
					Rebuild();
				}
			}
		}

		internal int Step
		{
			get
			{
				return this._step;
			}
			set
			{
				if(this._step != value)
				{
					this._step = value;
					Rebuild();
				}
			}
		}

		internal int ItemCount
		{
			get
			{
				return this._itemCount;
			}
			set
			{
				if (this._itemCount != value)
				{
					this._itemCount = value;
					// Integer halving: for 10 items the half is 5, so the list runs from 5 steps
					// before to 4 steps after the current date.
					_itemHalfCount = value / 2;
					Rebuild();
				}
			}
		}

		private void Rebuild()
		{
			// Skipped while inside BeginUpdate; EndUpdate catches up.
			if (this._inUpdate)
				return;

			this._dropDownElement.Text = this._currentDate.ToString(this._format, this._culture);
			this._dropDownPane.Children.Clear();
			// With the defaults the list starts 4 months back; with Step 3 it starts 12 months
			// back and moves in 3-month steps.
			DateTime dt = this._currentDate.AddMonths(- this._itemHalfCount * this._step);
			for (int i = 0; i < this._itemCount; i++)
				this._dropDownPane.Children.Add(new DateElement(_textStyle, dt.AddMonths(i * this._step), this._format, this._culture));
		}

		internal void BeginUpdate()
		{
			this._inUpdate = true;
		}

		/// <summary>
		/// There is no nesting count, so one EndUpdate ends every earlier BeginUpdate.
		/// </summary>
		internal void EndUpdate()
		{
			this._inUpdate = false;
			Rebuild();
		}

		internal DateListPickerDropDownPane DropDownPane
		{
			get
			{
				return _dropDownPane;
			}
		}

		internal bool IsDroppedDown
		{
			get
			{
				// Dropped down only while a popup exists and is visible.
				return (this._popupForm != null && this._popupForm.Visible);
			}
			set
			{
				if (value != IsDroppedDown)
				{
					if (value)
					{
						if (this._popupForm == null)
						{
							this._popupForm = new DateListPickerPopupForm(this);

							if (this._popupForm == null)
								return;
						}
						// A disposed popup is not recreated, so the picker cannot open again after
						// that.
						if (this._popupForm.IsDisposed)
							return;

						// The pressed look is set before opening and cleared again in OnCloseUp.
						this._dropDownElement.IsPressed = true;
						this._popupForm.OpenPopup();
					}
					else
					{
						if (this._popupForm != null)
							this._popupForm.ClosePopup();
					}
				}
			}
		}

		internal int ElementHeight
		{
			get
			{
				// -1 means the height is automatic; the setter assigns the value directly.
				if (!this._dropDownElement.AutoHeight)
					return this._dropDownElement.Height;
				return -1;
			}
			set
			{
				this._dropDownElement.Height = value;
			}
		}

		internal int ElementWidth
		{
			get
			{
				if (!this._dropDownElement.AutoWidth)
					return this._dropDownElement.Width;
				return -1;
			}
			set
			{
				this._dropDownElement.Width = value;
			}
		}

		internal Element ContentElement
		{
			get
			{
				return this._dropDownElement;
			}
		}

		internal object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		#region events processing

		/// <summary>
		/// Clears the pressed look set when the popup opened.
		/// </summary>
		internal void OnCloseUp()
		{
			this._dropDownElement.IsPressed = false;
		}

		internal virtual bool HandleMouseWheel(MouseEventArgs e)
		{
			return false;
		}

		internal virtual bool WantsMnemonic(char charCode)
		{
			return false;
		}

		/// <summary>
		/// Processes a mnemonic character.
		/// </summary>
		/// <param name="charCode">The character to process.</param>
		/// <returns><c>true</c> if the character was processed as a mnemonic by this element, otherwise, <c>false</c>.</returns>
		internal virtual bool ProcessMnemonic(char charCode)
		{
			return false;
		}


		#endregion

		void IDisposable.Dispose()
		{
			Dispose();
		}

		/// <summary>
		/// Disposes the popup and drops the pane reference; the pane's children are not cleared.
		/// </summary>
		internal virtual void Dispose()
		{
			if (this._popupForm != null)
			{
				this._popupForm.Dispose();
				this._popupForm = null;
			}
			if (this._dropDownPane != null)
				this._dropDownPane = null;
		}
	}

	/// <summary>
	/// Text part of the picker; a left mouse press toggles the owner's popup.
	/// </summary>
	internal class TextDropDownElement : TextElement
	{
		protected DateListPicker _owner;

		internal TextDropDownElement(DateListPicker owner)
		{
			this.HitTestable = true;
			this._owner = owner;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				this._owner.IsDroppedDown = !this._owner.IsDroppedDown;
		}
	}

	/// <summary>
	/// One row of the list: formatted date text, with Date kept for reading back the chosen value.
	/// </summary>
	internal class DateElement : RowPanel
	{
		private DateTime _date;

		internal DateElement(Style s, DateTime currentDate, string format, CultureInfo culture)
			: base(s)
		{
			this._date = currentDate;
			HitTestable = true;

			this.Children.Add(new TextElement(currentDate.ToString(format, culture)));
		}

		internal DateTime Date
		{
			get
			{
				return _date;
			}
		}
	}
}
