using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents <b>MonthCalendar</b> derived control used by <see cref="DateEdit"/> control as dropdown calendar.
	/// </summary>
	[ToolboxItem(false)]
	public class DateEditMonthCalendar : MonthCalendar
	{
		#region ** ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="DateEditMonthCalendar"/> class.
		/// </summary>
		public DateEditMonthCalendar() : this(null)
		{
		}

		#endregion

		#region ** fields

		/// <summary>
		/// Both buttons start visible, and the date starts as a real (non-null) value.
		/// </summary>
		bool _showTodayButton = true, _showClearButton = true, _dateIsNull = false;

		UIStrings _uiStrings = new UIStrings();
		bool _inChangeCode = false;
		/// <summary>
		/// This is set by the drop-down that hosts this calendar. It is told about layout, button
		/// visibility, button text and enabled-state changes.
		/// </summary>
		internal CalendarDropDown ownerCalendar;
		bool _mouse_active = false;
		/// <summary>
		/// These two flags are read only in the paint step of WndProc. They decide whether the
		/// lower line and the bottom strip are drawn.
		/// </summary>
		internal bool drawBottomStrip;
		internal bool drawBottomLine;

		static readonly object _EVT_TODAYBUTTONCLICK = new object();
		static readonly object _EVT_CLEARBUTTONCLICK = new object();
		static readonly object _EVT_TODAYBUTTONVISIBILITYCHANGED = new object();
		static readonly object _EVT_CLEARBUTTONVISIBILITYCHANGED = new object();
		static readonly object _EVT_DATECHANGED = new object();
		static readonly object _EVT_DATESELECTED = new object();
		#endregion

		#region ** internal ctors

		/// <summary>
		/// ownerCalendar may be null when the public constructor is used. Every use of it below is
		/// guarded.
		/// </summary>
		internal DateEditMonthCalendar(CalendarDropDown baseCalendar)
		{
			ownerCalendar = baseCalendar;
			
			// CalendarButtonLabels is a two-column array, so Length/2 gives the row count. Each
			// row supplies a key and a default text.
			for (int i = 0; i < InputResources.CalendarButtonLabels.Length / 2; i++)
			{
				_uiStrings.AddInOrder(InputResources.CalendarButtonLabels[i, 0], InputResources.CalendarButtonLabels[i, 1], InputResources.LocalizableInterfaceText);
			}

			// The handler is attached after the defaults are added, so filling the collection here
			// does not call back into ownerCalendar.
			_uiStrings.CollectionChanged += new EventHandler(_UIStringsCollectionChanged);

			// The base Today link is turned off because Today is offered as a separate button. The
			// new ShowToday property writes base.ShowToday directly.
			base.ShowToday = false;
			// A single-day selection is assumed everywhere Date and the handlers read
			// SelectionStart.
			MaxSelectionCount = 1;

			base.DateChanged += new DateRangeEventHandler(MonthCalendar_DateChanged);
			base.DateSelected += new DateRangeEventHandler(MonthCalendar_DateSelected);
		}

		#endregion

		#region ** public properties

		/// <summary>
		/// Gets or sets a value indicating whether the dropdown calendar displays the Today to the bottom.
		/// </summary>
		[Localizable(true), RefreshProperties(RefreshProperties.All), DefaultValue(true)]
		[Localization("DateEditMonthCalendar.ShowTodayButton", "Determines if the Today button of the dropdown calendar is visible.")]
		[C1Category("Calendar")]
		public bool ShowTodayButton
		{
			get
			{
				return _showTodayButton;
			}
			set
			{
				// The event fires only on an actual change, so assigning the same value does not
				// trigger a re-layout in the owner.
				if (_showTodayButton != value)
				{
					_showTodayButton = value;
					this.OnTodayButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the dropdown calendar displays the Clear button to the bottom.
		/// </summary>
		[Localizable(true), RefreshProperties(RefreshProperties.All), DefaultValue(true)]
		[Localization("DateEditMonthCalendar.ShowClearButton", "Determines if the Clear button of the dropdown calendar is visible.")]
		[C1Category("Calendar")]
		public bool ShowClearButton
		{
			get
			{
				return _showClearButton;
			}
			set
			{
				if (_showClearButton != value)
				{
					_showClearButton = value;
					OnClearButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the calendar displays the Today at the bottom.
		/// </summary>
		[DefaultValue(false)]
		public new bool ShowToday
		{
			get
			{
				return base.ShowToday;
			}
			set
			{
				if (base.ShowToday != value)
				{
					base.ShowToday = value;
					// Both ShowToday and ShowTodayButton raise the same visibility event, so the
					// owner re-evaluates the buttons for either one.
					OnTodayButtonVisibilityChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the date currently selected.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime Date
		{
			get
			{
				// When DateIsNull is true, this returns the placeholder date, not a user value.
				return SelectionStart.Date;
			}
			set
			{
				// A null date always counts as a change, even if value equals the stored
				// selection. That is because DateIsNull keeps a placeholder date (today) in the
				// selection.
				if (_dateIsNull || value != SelectionStart)
				{
					_dateIsNull = false;

					// _inChangeCode keeps the base DateChanged/DateSelected handlers from raising
					// a second event. The single event is raised explicitly after the try block.
					_inChangeCode = true;
					try
					{
						// value is passed as given. It is not clamped here, so a date outside
						// MinDate..MaxDate is left to the base class to handle.
						SetSelectionRange(value, value);
					}
					finally
					{
						_inChangeCode = false;
					}

					// The event carries the value that was assigned, not SelectionStart. If the
					// base class adjusts the date, the two can differ.
					OnDateChanged(new NullableDateTimeEventArgs(value, false));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the null value present in the dropdown calendar.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DateIsNull
		{
			get
			{
				return _dateIsNull;
			}
			set
			{
				// Setting false never does anything here. The null state is cleared only by
				// assigning Date or by a user selection.
				if (value && !_dateIsNull)
				{
					_dateIsNull = true;

					// While null, the selection still needs a real date, so today is used, clamped
					// into MinDate..MaxDate.
					DateTime today = GetTodayClamped();

					_inChangeCode = true;
					try
					{
						SetSelectionRange(today, today);
					}
					finally
					{
						_inChangeCode = false;
					}

					// DateChanged is raised with the placeholder date and the null flag true.
					// Handlers must check the flag rather than trust the date.
					OnDateChanged(new NullableDateTimeEventArgs(today, true));
				}
			}
		}

		/// <summary>
		/// Gets the collection of user interface strings.
		/// </summary>
		[Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localization("DateEditMonthCalendar.UIStrings", "Gets the collection of user interface strings.")]
		public UIStrings UIStrings
		{
			get
			{
				return _uiStrings;
			}
		}

		/// <summary>
		/// Determines if the UIStrings collection should be serialized.
		/// </summary>
		/// <returns>true, if UIStrings collection should be serialized; otherwise false.</returns>
		protected bool ShouldSerializeUIStrings()
		{
			// The collection itself decides whether it holds non-default strings that the designer
			// should write out.
			return _uiStrings.ShouldSerialize();
		}

		/// <summary>
		/// Resets the UIStrings collection.
		/// </summary>
		protected void ResetUIStrings()
		{
			_uiStrings.Reset();
		}

		/// <summary>
		/// Overridden. See <see cref="Control.ContextMenu"/>.
		/// </summary>
		[TypeConverter(typeof(ReferenceConverter))]
		public override ContextMenu ContextMenu
		{
			get
			{
				return base.ContextMenu;
			}
			set
			{
				base.ContextMenu = value;
			}
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Occurs when the control is rezised.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			// The base resize runs first, so the owner arranges its layout using the new size.
			base.OnResize(e);

			if (ownerCalendar != null)
			{
				ownerCalendar.ArrangeLayout();
			}
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		protected override void WndProc(ref Message m)
		{
			#region ... WM_REFLECT | WM_NOTIFY ... MCN_SELECT

			if (!InternalUtils.IsWindowsMe)
			{
				if (m.Msg == 0x204E && this.IsHandleCreated && m.HWnd == this.Handle)
				{
					// The notification data is read from LParam as a NativeBlob and, on one branch
					// below, written back to the same memory. Its field layout must match what the
					// native control sends.
					NativeMethods.NativeBlob s = (NativeMethods.NativeBlob)m.GetLParam(typeof(NativeMethods.NativeBlob));
					// Only the notification with code -746 is rewritten here. Code -749 is handled
					// in the else branch below, and every other message falls through to
					// base.WndProc unchanged.
					if (s.ThirdUint == unchecked((uint)-746))
					{
						// MousePosition is in screen coordinates. It is converted to client
						// coordinates because that is where the hit test below looks for an item.
						Point mousePos = PointToClient(MousePosition);
						NativeMethods.ItemInfo hi = new NativeMethods.ItemInfo();
						// The first field carries the structure size. The native side reads it
						// before it fills in the result, so it must be set before SendMessage.
						hi.ItemX = Marshal.SizeOf(typeof(NativeMethods.ItemInfo));
						hi.ItemY = mousePos.X;
						hi.ItemWidth = mousePos.Y;
						NativeMethods.SendMessage(this.Handle, 0x100E, IntPtr.Zero, ref hi);

						// These two result values make the code use a date taken either from the
						// notification (after a drag) or from the hit-test result. It then selects
						// that date itself and lets the base class handle the message.
						if (hi.ItemHeight == 0x2020001 || hi.ItemHeight == 0x1020001)
						{
							DateTime date;

							// While _mouse_active is set, the date comes from the notification
							// fields Ushort1/2/4 (year, month, day) instead of from the hit-test
							// result.
							if (_mouse_active)
							{
								date = new DateTime(s.Ushort1, s.Ushort2, s.Ushort4, 0, 0, 0, 0);
							}
							else
							{
								date = new DateTime((int)hi.Flag1, (int)hi.Flag2, (int)hi.Flag4, 0, 0, 0, 0);
							}

							// A date outside MinDate..MaxDate ends processing here, with no
							// base.WndProc. The message is swallowed and the selection stays as it
							// was.
							if (date < MinDate || date > MaxDate)
							{
								return;
							}

							// The selection is set without raising _inChangeCode.
							// MonthCalendar_DateChanged therefore runs and raises DateChanged, as
							// if the user had picked the date.
							SetSelectionRange(date, date);

							// The flag is cleared before base.WndProc, so the next notification
							// starts from a fresh state.
							_mouse_active = false;

							base.WndProc(ref m);

							return;
						}
						else
						{
							// With any other result after a drag, the notification goes through
							// unchanged and only the flag is cleared.
							if (_mouse_active)
							{
								_mouse_active = false;
								base.WndProc(ref m);
								return;
							}

							// For these two results, the code rewrites the notification's date
							// fields in place and then falls through to the base.WndProc at the
							// end of the method. The base class then sees a single-day range.
							if (hi.ItemHeight == 0x20001 || hi.ItemHeight == 0x30000)
							{
								DateTime date;

								if (hi.ItemHeight == 0x20001)
								{
									date = new DateTime((int)hi.Flag1, (int)hi.Flag2, (int)hi.Flag4, 0, 0, 0, 0);
								}
								else
								{
									// For this result the hit-test fields are not used, and
									// TodayDate becomes the target date.
									date = this.TodayDate;

								}

								if (date < MinDate || date > MaxDate)
								{
									return;
								}

								// Start (Ushort1..8) and end (Ushort9..16) get the same date with
								// the time fields zeroed, so the range is exactly one day.
								s.Ushort1 = s.Ushort9 = (ushort)date.Year;
								s.Ushort2 = s.Ushort10 = (ushort)date.Month;
								s.Ushort4 = s.Ushort12 = (ushort)date.Day;
								s.Ushort5 = s.Ushort13 = 0;
								s.Ushort6 = s.Ushort14 = 0;
								s.Ushort7 = s.Ushort15 = 0;
								s.Ushort8 = s.Ushort16 = 0;
								// The modified copy is written back into the caller's LParam
								// memory. Without this, only the local struct would change and the
								// base class would read the original data.
								Marshal.StructureToPtr(s, m.LParam, true);
							}
							else
							{
								base.WndProc(ref m);
								return;
							}
						}
					}
					else
					{
						// This notification only records state for the next -746 notification; the
						// message itself is passed on to the base class below.
						if (s.ThirdUint == unchecked((uint)-749))
						{
							DateTime date = this.SelectionStart;
							// The flag is set only while the left button is held and the notified
							// year/month differs from the selected one. year*4+month is used as
							// the month key. For example, 2010 with month 3 gives 8043, but so do
							// 2009 with month 7, so that comparison can treat different months as
							// equal.
							_mouse_active = ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left && !(date.Year * 4 + date.Month == s.Ushort1 * 4 + s.Ushort2));
						}
					}
				}
			}

			#endregion

			// Custom painting must run after base.WndProc, so that these lines are drawn over what
			// the native control has just painted.
			base.WndProc(ref m);

			if (m.Msg == 0x000F)
			{
				// This is a window DC, not a client DC. ReleaseDC below must run for every
				// GetWindowDC, or a DC handle leaks on each paint.
				IntPtr hdc = NativeMethods.GetWindowDC(this.Handle);
				System.Drawing.Graphics g = System.Drawing.Graphics.FromHdc(hdc);

				Rectangle r = this.ClientRectangle;
					
				// Lines span from X+1 to X+Width-1, so the leftmost and rightmost pixel columns
				// are left untouched. For Width 180 the lines run from x=1 to x=179.
				int left = r.X + 1, right = r.X + r.Width - 1;

				using (Pen pen = new Pen(SystemColors.Window, 1))
				{
					// A Window-coloured line is drawn over the top edge of the window DC.
					g.DrawLine(pen, left, 0, right, 0);

					if (drawBottomLine)
					{
						// The lower line sits 13 pixels above the bottom. For Height 160 it is
						// drawn at y=147.
						int bottom = r.Y + r.Height - 13;
						g.DrawLine(pen, left, bottom, right, bottom);
					}
				}

				if (drawBottomStrip)
				{
					// Alpha is forced to 255 so that a translucent BackColor still fully covers
					// the bottom strip.
					using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, this.BackColor)))
					{
						// This fills the last 3 pixel rows, Width-2 pixels wide, starting at the
						// same left offset as the lines.
						g.FillRectangle(brush, left, r.Y + r.Height - 3, r.Width - 2, 3);
					}
				}

				// The Graphics is disposed before ReleaseDC, because it wraps the same hdc.
				g.Dispose();
				NativeMethods.ReleaseDC(this.Handle, hdc);
			}
		}

		#endregion

		#region ** events

		/// <summary>
		/// Occurs when the Today button is clicked.
		/// </summary>
		[Localization("DateEditMonthCalendar.TodayButtonClick", "Occurs when Today button is clicked.")]
		public event EventHandler TodayButtonClick
		{
			add
			{
				Events.AddHandler(_EVT_TODAYBUTTONCLICK, value);
			}
			remove
			{
				Events.RemoveHandler(_EVT_TODAYBUTTONCLICK, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="TodayButtonClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnTodayButtonClick(EventArgs e)
		{
			EventHandler eh = Events[_EVT_TODAYBUTTONCLICK] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}
		/// <summary>
		/// These are internal entry points, so the owner can raise the protected events when its
		/// buttons are used.
		/// </summary>
		internal void InvokeTodayButtonClick()
		{
			this.OnTodayButtonClick(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the Clear button is clicked.
		/// </summary>
		[Localization("DateEditMonthCalendar.ClearButtonClick", "Occurs when Clear button is clicked.")]
		public event EventHandler ClearButtonClick
		{
			add
			{
				Events.AddHandler(_EVT_CLEARBUTTONCLICK, value);
			}
			remove
			{
				Events.RemoveHandler(_EVT_CLEARBUTTONCLICK, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="ClearButtonClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnClearButtonClick(EventArgs e)
		{
			EventHandler eh = Events[_EVT_CLEARBUTTONCLICK] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}
		internal void InvokeClearButtonClick()
		{
			this.OnClearButtonClick(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the Today button is made visible or invisible.
		/// </summary>
		[Localization("DateEditMonthCalendar.TodayButtonVisibilityChanged", "Occurs when Today button visibility is changed.")]
		public event EventHandler TodayButtonVisibilityChanged
		{
			add
			{
				Events.AddHandler(_EVT_TODAYBUTTONVISIBILITYCHANGED, value);
			}
			remove
			{
				Events.RemoveHandler(_EVT_TODAYBUTTONVISIBILITYCHANGED, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="TodayButtonVisibilityChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnTodayButtonVisibilityChanged(EventArgs e)
		{
			// The owner updates before outside handlers run, so handlers see the buttons already
			// laid out.
			if (ownerCalendar != null)
			{
				ownerCalendar.UpdateButtonVisibility();
			}

			EventHandler eh = Events[_EVT_TODAYBUTTONVISIBILITYCHANGED] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		/// <summary>
		/// Occurs when the Clear button is made visible or invisible.
		/// </summary>
		[Localization("DateEditMonthCalendar.ClearButtonVisibilityChanged", "Occurs when Clear button visibility is changed.")]
		public event EventHandler ClearButtonVisibilityChanged
		{
			add
			{
				Events.AddHandler(_EVT_CLEARBUTTONVISIBILITYCHANGED, value);
			}
			remove
			{
				Events.RemoveHandler(_EVT_CLEARBUTTONVISIBILITYCHANGED, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="ClearButtonVisibilityChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnClearButtonVisibilityChanged(EventArgs e)
		{
			if (ownerCalendar != null)
			{
				ownerCalendar.UpdateButtonVisibility();
			}

			EventHandler eh = Events[_EVT_CLEARBUTTONVISIBILITYCHANGED] as EventHandler;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Date"/> property changes.
		/// </summary>
		[Localization("DateEditMonthCalendar.DateChanged", "Occurs when the value of the Date property is changed.")]
		public event NullableDateTimeEventHandler DateChanged
		{
			add
			{
				Events.AddHandler(_EVT_DATECHANGED, value);
			}
			remove
			{
				Events.RemoveHandler(_EVT_DATECHANGED, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="DateChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="NullableDateTimeEventArgs"/> that contains the event data.</param>
		protected virtual void OnDateChanged(NullableDateTimeEventArgs e)
		{
			NullableDateTimeEventHandler handler = Events[_EVT_DATECHANGED] as NullableDateTimeEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when the user selects a new value for the <see cref="Date"/> property.
		/// </summary>
		[Localization("DateEditMonthCalendar.DateSelected", "Occurs when the user selects a new value for the Date property.")]
		public event NullableDateTimeEventHandler DateSelected
		{
			add
			{
				Events.AddHandler(_EVT_DATESELECTED, value);
			}
			remove
			{
				Events.RemoveHandler(_EVT_DATESELECTED, value);
			}
		}
		/// <summary>
		/// Raises the <see cref="DateSelected"/> event.
		/// </summary>
		/// <param name="e">A <see cref="NullableDateTimeEventArgs"/> that contains the event data.</param>
		protected virtual void OnDateSelected(NullableDateTimeEventArgs e)
		{
			NullableDateTimeEventHandler handler = Events[_EVT_DATESELECTED] as NullableDateTimeEventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		internal void InvokeDateSelected(NullableDateTimeEventArgs args)
		{
			this.OnDateSelected(args);
		}

		#endregion

		#region ** internal

		/// <summary>
		/// This returns TodayDate bounded by MinDate and MaxDate. For example, with MaxDate before
		/// today, MaxDate is returned. It serves as a date the control can actually select.
		/// </summary>
		internal DateTime GetTodayClamped()
		{
			DateTime today = this.TodayDate;
			if (today < this.MinDate)
				return this.MinDate;
			if (today > this.MaxDate)
				return this.MaxDate;
			return today;
		}

		#endregion

		#region ** private

		/// <summary>
		/// A change in the strings collection is pushed to the owner's button captions. Without an
		/// owner nothing happens.
		/// </summary>
		void _UIStringsCollectionChanged(object sender, EventArgs e)
		{
			if (ownerCalendar != null)
			{
				ownerCalendar.ApplyButtonTexts();
			}
		}

		new void MonthCalendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			// These handlers run for every base selection change. Changes made by this class
			// inside _inChangeCode are skipped so each one raises a single event.
			if (!_inChangeCode)
			{
				_dateIsNull = false;
				// This collapses any range to a single day, which keeps the selection one date
				// even if the native control reports a range.
				this.SelectionEnd = this.SelectionStart;
				// e.Start from the base event is reported, and the null flag is always false
				// because the user picked a real date.
				this.OnDateSelected(new NullableDateTimeEventArgs(e.Start, false));
			}
		}

		new void MonthCalendar_DateChanged(object sender, DateRangeEventArgs e)
		{
			if (!_inChangeCode)
			{
				_dateIsNull = false;
				this.SelectionEnd = this.SelectionStart;
				this.OnDateChanged(new NullableDateTimeEventArgs(e.Start, false));
			}
		}

		#endregion

		#region... ignored properties

		/// <summary>
		/// Gets the size used when the control is reinitialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new System.Drawing.Size Size
		{
			get 
			{
				return base.Size; 
			}
			set 
			{
				base.Size = value; 
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the MonthCalendar can accept data that the user drags onto it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}

		/// <summary>
		/// Gets or sets a value determining whether the MonthCalendar causes validation to be performed on any controls that require a validation when it receives focus.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool CausesValidation
		{
			get 
			{
				return base.CausesValidation; 
			}
			set 
			{
				base.CausesValidation = value; 
			}
		}

		/// <summary>
		/// Gets or sets which border of its container the MonthCalendar is docked to, and determines how the MonthCalendar is resized with its parent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Windows.Forms.DockStyle Dock
		{
			get 
			{
				return base.Dock; 
			}
			set 
			{
				base.Dock = value; 
			}
		}

		/// <summary>
		/// Gets or sets edges of the container to which a MonthCalendar is bound and determines how a MonthCalendar is resized with its parent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Windows.Forms.AnchorStyles Anchor
		{
			get 
			{
				return base.Anchor; 
			}
			set 
			{
				base.Anchor = value; 
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the upper-left corner of the MonthCalendar relative to the upper-left corner of its container.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.Drawing.Point Location
		{
			get 
			{
				return base.Location; 
			}
			set 
			{
				base.Location = value; 
			}
		}

		/// <summary>
		/// Used for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new int MaxSelectionCount
		{
			get
			{
				return base.MaxSelectionCount;
			}
			set
			{
				base.MaxSelectionCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the tab order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int TabIndex
		{
			get 
			{
				return base.TabIndex; 
			}
			set 
			{
				base.TabIndex = value; 
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to the MonthCalendar by using the TAB key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object Tag
		{
			get 
			{
				return base.Tag; 
			}
			set 
			{
				base.Tag = value; 
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the MonthCalendar and all its child controls are displayed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Used for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new SelectionRange SelectionRange
		{
			get
			{
				return base.SelectionRange;
			}
			set
			{
				base.SelectionRange = value;
			}
		}

		/// <summary>
		/// Used for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new DateTime SelectionStart
		{
			get
			{
				return base.SelectionStart;
			}
			set
			{
				base.SelectionStart = value;
			}
		}

		/// <summary>
		/// Used for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new DateTime SelectionEnd
		{
			get
			{
				return base.SelectionEnd;
			}
			set
			{
				base.SelectionEnd = value;
			}
		}

		/// <summary>
		/// Gets the data bindings for the MonthCalendar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new ControlBindingsCollection DataBindings
		{
			get
			{
				return base.DataBindings;
			}
		}

		/// <summary>
		/// Used for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new System.Windows.Forms.Control.ControlCollection Controls
		{
			get
			{
				return base.Controls;
			}
		}

		/// <summary>
		/// Gets or sets the name of the MonthCalendar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		/// <summary>
		/// Occurs when the value of the BackgroundImage property changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler BackgroundImageChanged
		{
			add
			{
				base.BackgroundImageChanged += value;
			}
			remove
			{
				base.BackgroundImageChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the BindingContext property changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler BindingContextChanged
		{
			add
			{
				base.BindingContextChanged += value;
			}
			remove
			{
				base.BindingContextChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the CausesValidation property changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler CausesValidationChanged
		{
			add
			{
				base.CausesValidationChanged += value;
			}
			remove
			{
				base.CausesValidationChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the Dock property changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler DockChanged
		{
			add
			{
				base.DockChanged += value;
			}
			remove
			{
				base.DockChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when a drag-and-drop operation is completed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event System.Windows.Forms.DragEventHandler DragDrop
		{
			add
			{
				base.DragDrop += value;
			}
			remove
			{
				base.DragDrop -= value;
			}
		}

		/// <summary>
		/// Occurs when the MonthCalendar is dragged into its bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event System.Windows.Forms.DragEventHandler DragEnter
		{
			add
			{
				base.DragEnter += value;
			}
			remove
			{
				base.DragEnter -= value;
			}
		}

		/// <summary>
		/// Occurs when the MonthCalendar is dragged out of its bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler DragLeave
		{
			add
			{
				base.DragLeave += value;
			}
			remove
			{
				base.DragLeave -= value;
			}
		}

		/// <summary>
		/// Occurs when the MonthCalendar is dragged completely over its bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event System.Windows.Forms.DragEventHandler DragOver
		{
			add
			{
				base.DragOver += value;
			}
			remove
			{
				base.DragOver -= value;
			}
		}

		/// <summary>
		/// Occurs when the input focus enters the MonthCalendar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler Enter
		{
			add
			{
				base.Enter += value;
			}
			remove
			{
				base.Enter -= value;
			}
		}

		/// <summary>
		/// Occurs when the input focus leaves the MonthCalendar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler Leave
		{
			add
			{
				base.Leave += value;
			}
			remove
			{
				base.Leave -= value;
			}
		}

		/// <summary>
		/// Occurs during a drag-and-drop operation and enables the drag source to modify the appearance of the cursor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event System.Windows.Forms.GiveFeedbackEventHandler GiveFeedback
		{
			add
			{
				base.GiveFeedback += value;
			}
			remove
			{
				base.GiveFeedback -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the ImeMode property changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler ImeModeChanged
		{
			add
			{
				base.ImeModeChanged += value;
			}
			remove
			{
				base.ImeModeChanged -= value;
			}
		}

		/// <summary>
		/// Occurs during a drag-and-drop operation and enables the drag source to determine whether the drag-and-drop operation should be canceled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event System.Windows.Forms.QueryContinueDragEventHandler QueryContinueDrag
		{
			add
			{
				base.QueryContinueDrag += value;
			}
			remove
			{
				base.QueryContinueDrag -= value;
			}
		}

		/// <summary>
		/// Occurs when the TabIndex property has changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler TabIndexChanged
		{
			add
			{
				base.TabIndexChanged += value;
			}
			remove
			{
				base.TabIndexChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the TabStop property has changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler TabStopChanged
		{
			add
			{
				base.TabStopChanged += value;
			}
			remove
			{
				base.TabStopChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the Text property value changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value;
			}
			remove
			{
				base.TextChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the MonthCalendar is validating.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event System.ComponentModel.CancelEventHandler Validating
		{
			add
			{
				base.Validating += value;
			}
			remove
			{
				base.Validating -= value;
			}
		}

		/// <summary>
		/// Occurs when the MonthCalendar is finished validating.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new event EventHandler Validated
		{
			add
			{
				base.Validated += value;
			}
			remove
			{
				base.Validated -= value;
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			// Here the owner is updated before the base raises EnabledChanged, so its buttons
			// match the new state when handlers run.
			if (ownerCalendar != null)
			{
				ownerCalendar.UpdateEnabledState();
			}
			base.OnEnabledChanged(e);
		}


		#endregion

	}

}
