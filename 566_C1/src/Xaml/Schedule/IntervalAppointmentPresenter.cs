/*
 * Shows one IntervalAppointment as a templated control and keeps its visual states and display
 * flags in step with the underlying Appointment. Setting IntervalAppointment runs Update, which
 * binds IsSelected two-way to the interval appointment, attaches a weak property-changed listener
 * to the Appointment and recomputes the all-day, show-time, label-brush and recurrence flags for
 * the template. Pointer, tap, double-tap and key handlers drive selection, inline editing of the
 * subject in PART_Subject, and the edit dialog. StartEditing, OnKeyDown and Subject_LostFocus all
 * lock the same Subject text box, and StartEditing must run before Subject_LostFocus can undo what
 * it set up. A tooltip lists the time, subject and location only while the wrap panel reports
 * clipped content.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Popups;

using C1.MisaVia;
using Windows.UI.Xaml.Automation.Peers;
using System.ComponentModel;
using Windows.UI.Input;
using Windows.UI.Xaml.Input;
using Windows.Devices.Input;
using Windows.System;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Control to display appointments in the calendar.
  /// </summary>
  [TemplatePart(Name = "PART_AppointmentWrapPanel", Type = typeof(AppointmentWrapPanel))]
  [TemplatePart(Name = "PART_Subject", Type = typeof(TextBox))]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
  [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
  [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
  [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
  public class IntervalAppointmentPresenter : Control, IPropertyChangedListener
  {
    #region Fields
    /// <summary>
    /// Cached PART_Subject text box, resolved lazily by the Subject property.
    /// </summary>
    private TextBox _box;
    /// <summary>
    /// Cached PART_AppointmentWrapPanel, resolved lazily and read by the tooltip to decide whether
    /// content is cut off.
    /// </summary>
    private AppointmentWrapPanel _wrapPanel;
    /// <summary>
    /// Weak listener on the current Appointment; Update disconnects it before attaching to a new
    /// appointment.
    /// </summary>
    private WeakPropertyChangedListener _propertyChangedListener;
    /// <summary>
    /// Tooltip whose content is rebuilt each time it opens.
    /// </summary>
    private ToolTip _tip;

    #endregion

    #region DependencyProperties

    /// <summary>
    /// Identifies the <see cref="IsReadOnly"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
        "IsReadOnly",
        typeof(bool),
        typeof(IntervalAppointmentPresenter),
        new PropertyMetadata(false, OnIsReadOnlyChanged)
        );

    /// <summary>
    /// Identifies the <see cref="IntervalAppointment"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IntervalAppointmentProperty = DependencyProperty.Register(
        "IntervalAppointment",
        typeof(IntervalAppointment),
        typeof(IntervalAppointmentPresenter),
        new PropertyMetadata(null, OnIntervalAppointmentChanged)
        );

    /// <summary>
    /// Identifies the <see cref="IsSelected"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
        "IsSelected",
        typeof(bool),
        typeof(IntervalAppointmentPresenter),
        new PropertyMetadata(false, OnIsSelectedChanged)
        );

		/// <summary>
		/// Identifies the <see cref="IsNotAllDayEvent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsNotAllDayEventProperty = DependencyProperty.Register(
				"IsNotAllDayEvent",
				typeof(bool),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(true)
				);

		/// <summary>
		/// Identifies the <see cref="ShowTimeBorderThickness"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTimeBorderThicknessProperty = DependencyProperty.Register(
				"ShowTimeBorderThickness",
				typeof(Thickness),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(new Thickness(6))
				);

		/// <summary>
		/// Identifies the <see cref="LabelBrush"/> dependency property.
		/// </summary>
		private static readonly DependencyProperty LabelBrushProperty = DependencyProperty.Register(
				"LabelBrush",
				typeof(Brush),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(new SolidColorBrush(Windows.UI.Colors.Transparent))
				);

		/// <summary>
		/// Identifies the <see cref="ShowTime"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTimeProperty = DependencyProperty.Register(
				"ShowTime",
				typeof(bool),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(false)
				);

		/// <summary>
		/// Identifies the <see cref="IsOccurrence"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsOccurrenceProperty = DependencyProperty.Register(
				"IsOccurrence",
				typeof(bool),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(false)
				);

		/// <summary>
		/// Identifies the <see cref="IsException"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsExceptionProperty = DependencyProperty.Register(
				"IsException",
				typeof(bool),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(false)
				);

		/// <summary>
		/// Identifies the <see cref="TextWrapping"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
				"TextWrapping",
				typeof(TextWrapping),
				typeof(IntervalAppointmentPresenter),
				new PropertyMetadata(TextWrapping.NoWrap)
				);
		#endregion

		#region ObjectModel

		/// <summary>
		/// Gets or sets a value indicating whether the appointment presenter is read-only.
		/// </summary>
		public bool IsReadOnly
    {
      get { return (bool)GetValue(IsReadOnlyProperty); }
      set { SetValue(IsReadOnlyProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="C1.Xaml.Schedule.IntervalAppointment"/> object displayed by this presenter.
    /// </summary>
    public IntervalAppointment IntervalAppointment
    {
      get { return (IntervalAppointment)GetValue(IntervalAppointmentProperty); }
      set { SetValue(IntervalAppointmentProperty, value); }
    }

    /// <summary>
    /// Gets the Appointment object to which this presenter is attached.
    /// </summary>
    public Appointment Appointment
    {
      // Null whenever no IntervalAppointment is set, so callers must check before use.
      get
      {
        if (IntervalAppointment != null)
          return IntervalAppointment.Appointment;
        return null;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating if the appointment is selected in the calendar.
    /// </summary>
    public bool IsSelected
    {
      get { return (bool)GetValue(IsSelectedProperty); }
      set { SetValue(IsSelectedProperty, value); }
    }

		/// <summary>
		/// Gets or sets <see cref="ShowTimeBorderThickness"/> property.
		/// </summary>
		public Thickness ShowTimeBorderThickness
		{
			get { return (Thickness)GetValue(ShowTimeBorderThicknessProperty); }
			set { SetValue(ShowTimeBorderThicknessProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="IntervalAppointment.Start"/> or <see cref="IntervalAppointment.Finish"/> time
		/// of appointment should be shown.
		/// </summary>
		public bool ShowTime
		{
			get { return (bool)GetValue(ShowTimeProperty); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether appointment's text should be automatically wrapped.
		/// </summary>
		public TextWrapping TextWrapping
		{
			get { return (TextWrapping)GetValue(TextWrappingProperty); }
			set { SetValue(TextWrappingProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether appointment is not an all day event.
		/// </summary>
		public bool IsNotAllDayEvent
		{
			get { return (bool)GetValue(IsNotAllDayEventProperty); }
		}

		/// <summary>
		/// Gets a value indicating whether appointment is an occurrence.
		/// </summary>
		public bool IsOccurrence
		{
			get { return (bool)GetValue(IsOccurrenceProperty); }
		}

		/// <summary>
		/// Gets a value indicating whether appointment is an exception.
		/// </summary>
		public bool IsException
		{
			get { return (bool)GetValue(IsExceptionProperty); }
		}

		/// <summary>
		/// Gets a value indicating the brush which is shown as appointment's border.
		/// </summary>
		public Brush LabelBrush
		{
			get { return (Brush)GetValue(LabelBrushProperty); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Template text box used for inline editing of the appointment subject.
		/// </summary>
		TextBox Subject
    {
      get
      {
        // A missing part yields null, and because null is never cached by ??, the lookup is
        // retried on each access until the template supplies it.
        return _box ?? (_box = GetTemplateChild("PART_Subject") as TextBox);
      }
    }

    /// <summary>
    /// Gets an <see cref="AppointmentWrapPanel"/> that is a parent container of the <see cref="IntervalAppointmentPresenter"/>.
    /// </summary>
    private AppointmentWrapPanel AppointmentWrapPanel
    {
      get
      {
        // Same lazy caching as Subject; stays null if the template has no such part.
        return _wrapPanel ?? (_wrapPanel = GetTemplateChild("PART_AppointmentWrapPanel") as AppointmentWrapPanel);
      }
    }


    #endregion

    #region Methods

    /// <summary>
    /// Shows the subject text box and gives it focus; a later loss of focus is undone by
    /// Subject_LostFocus.
    /// </summary>
    internal void StartEditing()
    {
      if (Subject != null)
      {
        // Locks the text box object itself, the same object OnKeyDown and Subject_LostFocus lock.
        lock (Subject)
        {
        // Does nothing if the text box already has focus, so the LostFocus handler is never
        // attached twice.
        if (!Subject.HasFocus())
        {
          if (Subject.Visibility != Visibility.Visible)
            Subject.Visibility = Visibility.Visible;
          // The handler is attached before focusing so the editor is hidden again when focus later
          // leaves.
          Subject.LostFocus += Subject_LostFocus;
          bool focused = Subject.Focus();
          // If focus could not be taken, detach the handler and clear the local Visibility so the
          // template's own value applies again.
          if (!focused)
          {
            Subject.LostFocus -= Subject_LostFocus;
            Subject.ClearValue(UIElement.VisibilityProperty);
          }
          else
          {
            ChangeVisualStateFocus(true);
          }
        }
      }
      }
    }

    private void ChangeVisualStateSelection()
    {
      if (IsSelected)
        VisualStateHelper.GoToState(this, "Selected", false);
      else
        VisualStateHelper.GoToState(this, "Unselected", false);

      // Resize thumbs live on the enclosing CoverElementChunk found by walking up the visual tree.
      var c = VTreeHelper.GetParentOfType(this, typeof(CoverElementChunk)) as CoverElementChunk;
      // Because of && short-circuiting, IntervalAppointment is only dereferenced when IsSelected
      // is true; thumbs show only for a selected appointment when the scheduler allows drag and
      // drop.
      if (c != null)
        c.ShowResizeThumbs(IsSelected && !IntervalAppointment.Interval.Scheduler.IsDragDropDisabled);
    }

    private void ChangeVisualStateFocus(bool focus)
    {
      if (focus)
        VisualStateHelper.GoToState(this, "Focused", false);
      else
        VisualStateHelper.GoToState(this, "Unfocused", false);
    }

    private void ChangeVisualStatePointerOver(bool pointerOver)
    {
      // Pointer-over states use animated transitions, unlike the selection and focus states.
      if (pointerOver)
        VisualStateHelper.GoToState(this, "PointerOver", true);
      else
        VisualStateHelper.GoToState(this, "Normal", true);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    protected override void OnPointerEntered(PointerRoutedEventArgs e)
    {
      ChangeVisualStatePointerOver(true);
      base.OnPointerEntered(e);
    }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    protected override void OnPointerExited(PointerRoutedEventArgs e)
    {
      ChangeVisualStatePointerOver(false);
      base.OnPointerExited(e);
    }



    private void _tip_Opened(object sender, RoutedEventArgs e)
    {
      // Content is cleared first so a stale text never shows if the checks below fail.
      _tip.Content = null;
      var app = Appointment;
      // Text is only offered when the wrap panel reports clipped content; otherwise the tooltip is
      // closed at once.
      if (app != null && AppointmentWrapPanel != null && AppointmentWrapPanel._clipped)
      {
        ToolTipService.SetPlacementTarget(this, IntervalAppointment.Interval.Scheduler);
        // Parts are joined with newlines, for example a timed appointment gives the short time,
        // the subject and the location on three lines, while an all-day one with no location gives
        // only the subject.
        var content = "";
        if (!app.AllDayEvent)
          content += app.Start.ToString("t", IntervalAppointment.Interval.Culture);
        if (!string.IsNullOrEmpty(app.Subject))
        {
          if (content.Length > 0)
            content += "\n";
          content += app.Subject;
        }
        if (!string.IsNullOrEmpty(app.Location))
        {
          if (content.Length > 0)
            content += "\n";
          content += app.Location;
        }
        _tip.Content = content;
      }
      else
        _tip.IsOpen = false;
    }

    /// <summary>
    /// One-shot handler: it unsubscribes itself, then applies read-only state and selection state
    /// now that the control is in the tree.
    /// </summary>
    private void IntervalAppointmentPresenter_Loaded(object sender, RoutedEventArgs e)
    {
      if (IntervalAppointment != null)
      {
        // Anchors tooltips to the scheduler rather than to this small presenter.
        ToolTipService.SetPlacementTarget(this, IntervalAppointment.Interval.Scheduler);
      }
      Loaded -= IntervalAppointmentPresenter_Loaded;
      SetIsReadonly(IsReadOnly);
      ChangeVisualStateSelection();
    }

    private static void OnIntervalAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (IntervalAppointmentPresenter)d;
      control.Update();
    }

    private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (IntervalAppointmentPresenter)d;
      control.ChangeVisualStateSelection();
    }

    /// <summary>
    /// Show-time depends on several appointment values, so it is recomputed on every change; label
    /// and recurrence flags only on their own property names.
    /// </summary>
    void IPropertyChangedListener.OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
			UpdateShowTime();
			if (args.PropertyName == "Label")
				UpdateLabelBrush();
			if (args.PropertyName == "RecurrenceState")
				UpdateRecurrenceProperties();
    }

    /// <summary>
    /// Runs whenever IntervalAppointment changes, including when it is set to null.
    /// </summary>
    private void Update()
    {
      if (_propertyChangedListener != null)
      {
        _propertyChangedListener.Disconnect();
        _propertyChangedListener = null;
        // Drops the two-way binding to the previous interval appointment so IsSelected falls back
        // to its default false.
        ClearValue(IsSelectedProperty);
      }
      if (IntervalAppointment != null)
      {
        //Selection
        var binding = new Windows.UI.Xaml.Data.Binding().From<IntervalAppointment>(IntervalAppointment, x => (object)x.IsSelectedAppointment, null);
        // Two-way, so selecting through this control also marks the interval appointment as
        // selected.
        binding.Mode = BindingMode.TwoWay;
        SetBinding(IsSelectedProperty, binding);

        //PropertyChangedListener
        _propertyChangedListener = WeakPropertyChangedListener.CreateIfNecessary(Appointment, this);

        // The three updates seed the template flags that the listener later keeps current.
        UpdateShowTime();
				UpdateRecurrenceProperties();
				UpdateLabelBrush();
      }
    }

    private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (IntervalAppointmentPresenter)d;
      control.SetIsReadonly(control.IsReadOnly);
    }

    /// <summary>
    /// Sets IsReadOnly on each TextBox descendant found at the time of the call; Loaded calls this
    /// again once the control is in the tree.
    /// </summary>
    private void SetIsReadonly(bool value)
    {
      IList<DependencyObject> descendants = new List<DependencyObject>();
      VTreeHelper.GetChildrenOfType(this, typeof(TextBox), ref descendants);
      foreach (TextBox textBox in descendants)
      {
        textBox.IsReadOnly = value;
      }
    }

		private void UpdateShowTime()
		{
			// While the appointment is being edited, the flags keep their last values.
			if (Appointment.IsEdit)
				return;

			bool show = !Appointment.AllDayEvent; //IsNotAllDayEvent
			SetValue(IsNotAllDayEventProperty, show);

			// The time is shown for short or carried-over appointments: with a 30 minute time
			// scale, a 15 minute appointment shows it, a 60 minute one starting at the interval
			// start does not, and one that started before the interval start does.
			show = show && (Appointment.Duration < IntervalAppointment.Interval.TimeScale || Appointment.Start < IntervalAppointment.Interval.StartTime); //ShowTime
			SetValue(ShowTimeProperty, show);
		}

		private void UpdateLabelBrush()
		{
			// With no label the brush keeps its previous value rather than resetting.
			if (Appointment != null && Appointment.Label != null)
				SetValue(LabelBrushProperty, Appointment.Label.Brush.Brush);
		}

		private void UpdateRecurrenceProperties()
		{
			// A null appointment is treated as not recurring, which clears both flags.
			var state = Appointment == null ? RecurrenceStateEnum.NotRecurring : Appointment.RecurrenceState;
			// At most one of IsException and IsOccurrence is true after this switch.
			switch (state)
			{
				case RecurrenceStateEnum.Exception:
					SetValue(IsExceptionProperty, true);
					SetValue(IsOccurrenceProperty, false);
					break;
				case RecurrenceStateEnum.Occurrence:
					SetValue(IsExceptionProperty, false);
					SetValue(IsOccurrenceProperty, true);
					break;
				default:
					SetValue(IsExceptionProperty, false);
					SetValue(IsOccurrenceProperty, false);
					break;
			}
		}
		#endregion

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		protected override void OnTapped(TappedRoutedEventArgs e)
		{
			base.OnTapped(e);
			// Takes focus first so the key handling in OnKeyDown applies to this presenter.
			Focus(FocusState.Programmatic);
			// A touch or pen tap on an already selected appointment opens the dialog, since those
			// devices have no mouse double-tap path.
			if (e.PointerDeviceType != PointerDeviceType.Mouse && IsSelected)
			{
				EditAppInDialog();
				return;
			}

			if (IntervalAppointment != null)
			{
				var calendar = this.IntervalAppointment.Interval.Scheduler;
				// Selection is read before assigning, so a single tap either selects the
				// appointment or, if it was already selected, starts inline editing, never both.
				bool selected = Appointment == calendar.SelectedAppointment;
				if (!selected)
					calendar.SelectedIntervalAppointment = this.IntervalAppointment;

				if (selected)
					StartEditing();
			}
		}

		/// <summary>
		/// <inheritdoc />
		/// </summary>
		protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
		{
			base.OnDoubleTapped(e);
			// Double-tap opens the dialog only for the mouse; other devices use the
			// tap-on-selected path above.
			if (e.PointerDeviceType == PointerDeviceType.Mouse)
				EditAppInDialog();
		}

		private void EditAppInDialog()
		{
			if (IntervalAppointment != null)
			{
				var calendar = this.IntervalAppointment.Interval.Scheduler;
				calendar.EditAppointmentDialog(Appointment);
			}
		}

		/// <summary>
		/// Occurs when a keyboard key is pressed while a UI element has focus.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnKeyDown(KeyRoutedEventArgs e)
    {
      base.OnKeyDown(e);
      // Enter moves focus from the subject box back to the presenter and sets the scheduler's
      // _needFocusSelectedAppointment flag.
      if (e.Key == VirtualKey.Enter && Subject != null)
        lock (Subject)
        {
        Focus(FocusState.Programmatic);
        e.Handled = true;
        if (IntervalAppointment != null)
        {
          var calendar = IntervalAppointment.Interval.Scheduler;
          calendar._needFocusSelectedAppointment = true;
        }
      }
      // Escape first restores the box text from the appointment subject, then cancels the
      // appointment edit, so the typed text is discarded.
      if (e.Key == VirtualKey.Escape && Subject != null)
        lock (Subject)
        {
        Focus(FocusState.Programmatic);
        e.Handled = true;
        if (Appointment != null)
        {
          Subject.Text = Appointment.Subject;            
          Appointment.CancelEdit();
        }
      }
    }


    /// <summary>
    /// Undoes StartEditing: the handler removes itself so it runs once per edit, local Visibility
    /// is cleared back to the template value and the Unfocused state is entered.
    /// </summary>
    private void Subject_LostFocus(object sender, RoutedEventArgs e)
    {
      if (Subject != null)
        lock (Subject)
      {
        Subject.LostFocus -= Subject_LostFocus;
        Subject.ClearValue(UIElement.VisibilityProperty);
        ChangeVisualStateFocus(false);
      }
    }
    
  }
}
