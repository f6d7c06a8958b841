/*
 * Provides a month picker that shows the current date as text and, on a left click, opens a popup
 * listing neighbouring months. DateListPicker owns the text element and the drop-down pane. Each
 * change to the date, format, culture, step or item count rebuilds both through
 * UpdateContentElements, unless a BeginUpdate/EndUpdate pair defers the rebuild.
 * TextDropDownElement toggles IsDroppedDown, which creates the popup form on first use and shows
 * the text element as pressed; OnCloseUp clears that pressed state. Each listed month is a
 * DateElement holding its date, and OnUserChangedCurrentDate applies a picked date and raises
 * UserChangedCurrentDate.
 */
using System;
using System.Globalization;

namespace C1.Win.MisaVia.UI
{
	internal class DateListPicker : C1.Framework.StackPanel, IDisposable
	{
		#region Internal events

		/// <summary>
		/// Raised, with null event args, only from OnUserChangedCurrentDate, so assigning
		/// CurrentDate in code does not raise it.
		/// </summary>
		internal event EventHandler UserChangedCurrentDate;

		internal void OnUserChangedCurrentDate(DateTime date)
		{
			// Sets the field directly instead of going through CurrentDate, and rebuilds the
			// displayed text and drop-down list here.
			_currentDate = date;
			UpdateContentElements();
			if (UserChangedCurrentDate != null)
				UserChangedCurrentDate(this, null);
		}
		#endregion

		#region Member variables

		/// <summary>
		/// Shared by every DateElement of every picker; the Hot clone supplies the highlight
		/// colours.
		/// </summary>
		static C1.Framework.Style DefaultStyle;

		int _step = 1;
		int _itemCount = 9;
		/// <summary>
		/// Index of the list item that shows the current date. The ItemCount setter keeps it equal
		/// to ItemCount / 2, which matches the initial count of nine.
		/// </summary>
		int _midItemIndex = 4;
		string _format = "MMMM yyy";
		CultureInfo _culture = CultureInfo.CurrentCulture;

		TextDropDownElement _contentElement; // date string
		DateListPickerDropDownPane _dropDownPane; // list of DateElement

		DateListPickerPopupForm _popupForm;

		object _tag;

		DateTime _currentDate;

		bool _updating;
		#endregion

		#region Constructor

		static DateListPicker()
		{
			// prepare default style here
			DefaultStyle = new C1.Framework.Style();
			DefaultStyle.Font = System.Drawing.SystemFonts.DefaultFont;

			// common that should be the same for all date elements
			DefaultStyle.Padding = new C1.Framework.Thickness(4, 0);
			DefaultStyle.HorizontalAlignment = C1.Framework.Alignment.Center;

			DefaultStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			DefaultStyle.BackColor = System.Drawing.SystemColors.Window;

			// Hot copies the normal style first, so font, padding and alignment carry over and
			// only the colours differ.
			DefaultStyle.Hot = DefaultStyle.Clone();
			DefaultStyle.Hot.ForeColor = System.Drawing.SystemColors.HighlightText;
			DefaultStyle.Hot.BackColor = System.Drawing.SystemColors.Highlight;
		}

		/// <summary>
		/// step is the number of months between adjacent list items. Both elements are created
		/// before UpdateContentElements runs because it writes to each of them.
		/// </summary>
		internal DateListPicker(DateTime currentDate, int step)
		{
			_step = step;
			_currentDate = currentDate;

			Orientation = System.Windows.Forms.Orientation.Horizontal;
			Focusable = true;
			ShowFocusRectangle = false;
			HitTestable = true;

			_contentElement = new TextDropDownElement(this);
			_dropDownPane = new DateListPickerDropDownPane(this);
			UpdateContentElements();

			Children.Add(_contentElement);
		}
		#endregion

		#region Public functions

		// Selected date, updates drop down pane content with CurrentDate
		internal DateTime CurrentDate
		{
			get { return _currentDate; }
			set
			{
				// The equality check avoids rebuilding every list element when the same date is
				// assigned again.
				if (_currentDate != value)
				{
					_currentDate = value;
					UpdateContentElements(); // update current element
				}
			}
		}

		// Date format string
		internal string Format
		{
			get { return _format; }
			set
			{
				if (_format != value)
				{
					_format = value;
					UpdateContentElements();
				}
			}
		}

		// Culture info
		internal CultureInfo Culture
		{
			get { return _culture; }
			set
			{
				if (_culture != value)
				{
					_culture = value;
					UpdateContentElements();
				}
			}
		}

		// Between each item when browsing
		internal int Step
		{
			get { return _step; }
			set
			{
				if (_step != value)
				{
					_step = value;
					UpdateContentElements();
				}
			}
		}

		// Drop down items count
		internal int ItemCount
		{
			get { return _itemCount; }
			set
			{
				if (_itemCount != value)
				{
					_itemCount = value;
					// Integer division: 9 items put the current date at index 4, and 8 items also
					// put it at index 4, so one fewer month follows it than precedes it.
					_midItemIndex = value / 2;
					UpdateContentElements();
				}
			}
		}

		/// <summary>
		/// Returns early while updates are deferred. Otherwise it rewrites the shown text and
		/// replaces every list element, starting _midItemIndex steps before the current date.
		/// Example: step 2 with 9 items gives months -8, -6, ..., 0, ..., +8 relative to the
		/// current date, with the current date at index 4.
		/// </summary>
		void UpdateContentElements()
		{
			if (_updating)
				return;

			_contentElement.Text = _currentDate.ToString(_format, _culture);
			_dropDownPane.Children.Clear();

			DateTime date = _currentDate.AddMonths(- _midItemIndex * _step);
			for (int i = 0; i < _itemCount; i++)
				_dropDownPane.Children.Add(new DateElement(DefaultStyle, date.AddMonths(i * _step), _format, _culture));
		}

		/// <summary>
		/// Suppresses rebuilding so several properties can be set and then rebuilt once in
		/// EndUpdate.
		/// </summary>
		internal void BeginUpdate()
		{
			_updating = true;	
		}

		/// <summary>
		/// Always rebuilds, even if nothing changed. Calls do not nest, because the flag is a plain
		/// bool, so the first EndUpdate ends the deferral.
		/// </summary>
		internal void EndUpdate()
		{
			_updating = false;
			UpdateContentElements();
		}

		// used to add / remove to / from Children on drop down request
		internal DateListPickerDropDownPane DropDownPane
		{
			get { return _dropDownPane; }
		}

		// developer has to decide to fire drop down to show or close
		internal bool IsDroppedDown
		{
			// The picker counts as open only when the popup form exists and is visible.
			get { return _popupForm != null && _popupForm.Visible; }
			set
			{
				if (value != IsDroppedDown)
				{
					if (value)
					{
						// Create popup form 
						if (_popupForm == null)
						{
							_popupForm = new DateListPickerPopupForm(this);
							if (_popupForm == null) 
								return;
						}
						// A form that has already been disposed is not recreated here, so the
						// drop-down stays closed.
						if (_popupForm.IsDisposed) 
							return;

						// set content element IsPressed to show it as pressed
						_contentElement.IsPressed = true;

						// Now call public API
						_popupForm.OpenPopup();
					}
					else
					{
						if (_popupForm != null)
							_popupForm.ClosePopup();
					}
				}
			}
		}

		internal int ElementHeight
		{
			// -1 means the element sizes itself automatically rather than using a fixed height.
			get { return _contentElement.AutoHeight ? -1 : _contentElement.Height; }
			set { _contentElement.Height = value; }
		}

		internal int ElementWidth
		{
			get { return _contentElement.AutoWidth ? -1 : _contentElement.Width; }
			set { _contentElement.Width = value; }
		}

		// UI, can be used for customization
		internal C1.Framework.Element ContentElement
		{
			get { return _contentElement; }
		}

		internal object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
		#endregion

		// Internal methods

		// Reset hot-tracking
		internal void OnCloseUp()
		{
			_contentElement.IsPressed = false;
		}

		/// <summary>
		/// The default does not handle the wheel; a derived picker can override this and return
		/// true to claim it.
		/// </summary>
		internal virtual bool HandleMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			return false;
		}

		internal virtual bool WantsMnemonic(char charCode)
		{
			return false;
		}

		internal virtual bool ProcessMnemonic(char charCode)
		{
			return false;
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			Dispose();
		}

		/// <summary>
		/// Disposes the popup form and drops the reference, so a later IsDroppedDown = true creates
		/// a new form.
		/// </summary>
		internal virtual void Dispose()
		{
			if (_popupForm != null)
			{
				_popupForm.Dispose();
				_popupForm = null;
			}

			// release elements
			if (_dropDownPane != null)
				_dropDownPane = null;
		}
		#endregion
	}

	internal class TextDropDownElement : C1.Framework.TextElement
	{
		protected DateListPicker _owner;

		internal TextDropDownElement(DateListPicker owner)
		{
			HitTestable = true;
			_owner = owner;
		}

		/// <summary>
		/// Reacts to the left button only; each press flips the drop-down between open and closed.
		/// </summary>
		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
				_owner.IsDroppedDown = !_owner.IsDroppedDown;
		}
	}

	internal class DateElement : C1.Framework.RowPanel
	{
		DateTime _date;

		/// <summary>
		/// The caption is formatted once here. A later format or culture change shows up only
		/// because the picker rebuilds every DateElement.
		/// </summary>
		internal DateElement(C1.Framework.Style s, DateTime currentDate, string format, System.Globalization.CultureInfo culture) : base(s)
		{
			_date = currentDate;
			HitTestable = true;
			Children.Add(new C1.Framework.TextElement(currentDate.ToString(format, culture)));
		}

		internal DateTime Date
		{
			get { return _date; }
		}
	}

	internal class DateListPickerDropDownPane : C1.Framework.ColumnPanel
	{
		#region Static variables

		static C1.Framework.Style DefaultStyle;

		static DateListPickerDropDownPane()
		{
			// prepare style 
			DefaultStyle = new C1.Framework.Style();
			DefaultStyle.Padding = new C1.Framework.Thickness(0, 3);
			DefaultStyle.ChildSpacing = new System.Drawing.Size(2, 2);
			DefaultStyle.BackBrush = System.Drawing.SystemBrushes.Window;
			DefaultStyle.HorizontalAlignment = C1.Framework.Alignment.Stretch;
		}
		#endregion

		DateListPicker _monthPicker;

		internal DateListPickerDropDownPane(DateListPicker ownerMonthPicker)
		{
			// mask ColumnPanel flags to indicate children were declared static
			SetFlags(ElementFlags.StaticChildren, true);

			Style = DefaultStyle;
			_monthPicker = ownerMonthPicker;
		}

		internal DateListPicker OwnerDropDown
		{
			get { return _monthPicker; }
		}

		internal static C1.Framework.ElementList GetElements()
		{
			return new C1.Framework.ElementList(null); // dummy
		}
	}
}
