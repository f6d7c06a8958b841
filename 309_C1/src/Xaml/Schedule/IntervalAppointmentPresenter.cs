/*
 * Presents one interval appointment of the scheduler as a templated control and copies the
 * appointment's state into dependency properties that the template can bind to. Setting
 * IntervalAppointment runs Update. Update binds IsSelected one way to the interval appointment's
 * IsSelectedAppointment, replaces the property-changed listener with one for the new appointment,
 * and refreshes the show-time, recurrence and label-brush values. Later appointment changes arrive
 * through OnPropertyChanged, which refreshes the same values. Selection and pointer-over become
 * visual states. Taps select, edit in place or open the edit dialog, and Enter or Escape in the
 * subject box ends or cancels editing. The tooltip handler shows time, subject and location only
 * while the wrap panel reports its content as clipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.MisaVia;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Text.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.ViewManagement;
using Windows.Foundation.Metadata;
using Windows.Storage;
using Windows.System;
using Point = Windows.Foundation.Point;
using Size = Windows.Foundation.Size;
using Rect = Windows.Foundation.Rect;

namespace C1.Xaml.Schedule
{
    [TemplatePart(Name = "PART_Subject", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_AppointmentWrapPanel", Type = typeof(AppointmentWrapPanel))]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
    public partial class IntervalAppointmentPresenter : Control, IPropertyChangedListener
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="IntervalAppointmentPresenter.IsReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(IntervalAppointmentPresenter), new PropertyMetadata(false, OnIsReadOnlyChanged));
        /// <summary>
        /// Identifies the <see cref="IntervalAppointmentPresenter.IntervalAppointment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalAppointmentProperty =
            DependencyProperty.Register("IntervalAppointment", typeof(IntervalAppointment), typeof(IntervalAppointmentPresenter), new PropertyMetadata(null, OnIntervalAppointmentChanged));
        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
         DependencyProperty.Register("IsSelected", typeof(bool), typeof(IntervalAppointmentPresenter), new PropertyMetadata(false, OnIsSelectedChanged));
        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public static readonly DependencyProperty IsNotAllDayEventProperty =
          DependencyProperty.Register("IsNotAllDayEvent", typeof(bool), typeof(IntervalAppointmentPresenter), new PropertyMetadata(true));
        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public static readonly DependencyProperty ShowTimeBorderThicknessProperty =
          DependencyProperty.Register("ShowTimeBorderThickness", typeof(Thickness), typeof(IntervalAppointmentPresenter), new PropertyMetadata(new Thickness(6d)));
        /// <summary>
        /// Filled only by UpdateLabelBrush from the appointment label's brush.
        /// </summary>
        private static readonly DependencyProperty LabelBrushProperty =
         DependencyProperty.Register("LabelBrush", typeof(Brush), typeof(IntervalAppointmentPresenter), new PropertyMetadata((Brush)null));

        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public static readonly DependencyProperty ShowTimeProperty =
         DependencyProperty.Register("ShowTime", typeof(bool), typeof(IntervalAppointmentPresenter), new PropertyMetadata(false));

        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public static readonly DependencyProperty IsOccurrenceProperty =
          DependencyProperty.Register("IsOccurrence", typeof(bool), typeof(IntervalAppointmentPresenter), new PropertyMetadata(false));
        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public static readonly DependencyProperty IsExceptionProperty =
          DependencyProperty.Register("IsException", typeof(bool), typeof(IntervalAppointmentPresenter), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IntervalAppointmentPresenter.TextWrapping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(IntervalAppointmentPresenter), new PropertyMetadata(TextWrapping.NoWrap));

        /// <summary>
        /// Cached template parts, looked up lazily by the Subject and AppointmentWrapPanel
        /// properties.
        /// </summary>
        TextBox _box;
        AppointmentWrapPanel _wrapPanel;
        /// <summary>
        /// Listener for the current Appointment; Update disconnects it before it attaches to a new
        /// appointment.
        /// </summary>
        WeakPropertyChangedListener _propertyChangedListener;
        /// <summary>
        /// Tooltip whose content is rebuilt in _tip_Opened each time it opens.
        /// </summary>
        ToolTip _tip;
        #endregion

        #region ** object model
        /// <summary>
        /// Gets or sets whether or not the control is in read-only mode.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// Gets or sets interval appointment.
        /// </summary>
        public IntervalAppointment IntervalAppointment
        {
            get { return (IntervalAppointment)GetValue(IntervalAppointmentProperty); }
            set { SetValue(IntervalAppointmentProperty, value); }
        }
        /// <summary>
        /// Gets appointment.
        /// </summary>
        public Appointment Appointment
        {
            // Null when no interval appointment is set; most helpers below read the appointment
            // through this property.
            get { return IntervalAppointment != null ? IntervalAppointment.Appointment : null; }
        }
        /// <summary>
        /// Gets or sets whether or not the control is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public Thickness ShowTimeBorderThickness
        {
            get { return (Thickness)GetValue(ShowTimeBorderThicknessProperty); }
            set { SetValue(ShowTimeBorderThicknessProperty, value); }
        }

        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public bool ShowTime
        {
            // Read-only to callers; only UpdateShowTime writes the value.
            get { return (bool)GetValue(ShowTimeProperty); }
        }

        /// <summary>
        /// Gets or sets the text wrapping setting of the control.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }


        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public bool IsNotAllDayEvent
        {
            // Defaults to true until UpdateShowTime first runs; it is written even when ShowTime
            // turns out false.
            get { return (bool)GetValue(IsNotAllDayEventProperty); }
        }
        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public bool IsOccurrence
        {
            // Written only by UpdateRecurrenceProperties, together with IsException; at most one
            // of the two is true.
            get { return (bool)GetValue(IsOccurrenceProperty); }
        }
        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public bool IsException
        {
            get { return (bool)GetValue(IsExceptionProperty); }
        }

        /// <summary>
        /// To utilize application resources, do not use.
        /// </summary>
        public Brush LabelBrush
        {
            get { return (Brush)GetValue(LabelBrushProperty); }
            set { SetValue(LabelBrushProperty, value); }
        }


        TextBox Subject
        {
            // The ?? retries GetTemplateChild on every access while the part is missing, so a
            // template without PART_Subject makes this return null each time.
            get { return _box ?? (_box = GetTemplateChild("PART_Subject") as TextBox); }
        }

        AppointmentWrapPanel AppointmentWrapPanel
        {
            // Same lazy lookup as Subject; a null result means the tooltip never treats the
            // content as clipped.
            get { return _wrapPanel ?? (_wrapPanel = GetTemplateChild("PART_AppointmentWrapPanel") as AppointmentWrapPanel); }
        }
        #endregion


        #region ** private

        /// <summary>
        /// Selection states switch without transitions (useTransitions false), unlike pointer-over.
        /// </summary>
        private void ChangeVisualStateSelection()
        {
            // change visual state to signal selection
            if (IsSelected)
            {
                VisualStateHelper.GoToState(this, "Selected", false);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unselected", false);
            }

            // Resize thumbs live on the nearest CoverElementChunk ancestor, so a presenter outside
            // such a chunk only changes its visual state.
            var part = VTreeHelper.GetParentOfType(this, typeof(CoverElementChunk)) as CoverElementChunk;
            if (part != null)
            {
                // When IsSelected is false, the && short-circuits and IntervalAppointment is not
                // read, so deselection hides the thumbs even without an appointment; selection
                // also requires that drag-drop is not disabled on the scheduler.
                part.ShowResizeThumbs(IsSelected && !IntervalAppointment.Interval.Scheduler.IsDragDropDisabled);
            }

        }

        private void ChangeVisualStateFocus(bool focus)
        {
            // change visual state to signal focus
            if (focus)
            {
                VisualStateHelper.GoToState(this, "Focused", false);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", false);
            }
        }

        /// <summary>
        /// Pointer-over states use animated transitions (useTransitions true).
        /// </summary>
        private void ChangeVisualStatePointerOver(bool pointerOver)
        {
            if (pointerOver)
            {
                VisualStateHelper.GoToState(this, "PointerOver", true);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Normal", true);
            }
        }

        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            ChangeVisualStatePointerOver(true);
            base.OnPointerEntered(e);
        }

        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            ChangeVisualStatePointerOver(false);
            base.OnPointerExited(e);
        }

        void _tip_Opened(object sender, RoutedEventArgs e)
        {
            // Content is cleared first so that text from an earlier appointment or an earlier open
            // never shows again.
            _tip.Content = null;
            Appointment app = Appointment;
            // The tip has content only when the wrap panel flags its content as clipped; otherwise
            // the else branch closes it at once, so an appointment that is fully visible shows no
            // tooltip.
            if (app != null && AppointmentWrapPanel != null && AppointmentWrapPanel._clipped)
            {
                // The tooltip is placed relative to the whole scheduler rather than this
                // presenter.
                ToolTipService.SetPlacementTarget(this, IntervalAppointment.Interval.Scheduler);
                // The text is built line by line, and a newline is added only when earlier text
                // exists. For example, a timed appointment with subject "Call" and no location
                // gives the short time in the interval's culture, then "\nCall"; an all-day event
                // with only a location gives just the location.
                string text = "";
                if (!app.AllDayEvent)
                    text += app.Start.ToString("t", IntervalAppointment.Interval.Culture);
                if (!String.IsNullOrEmpty(app.Subject))
                {
                    if (text.Length > 0)
                        text += "\n";
                    text += app.Subject;
                }
                if (!String.IsNullOrEmpty(app.Location))
                {
                    if (text.Length > 0)
                        text += "\n";
                    text += app.Location;
                }
                _tip.Content = text;
            }
            else
                _tip.IsOpen = false;
        }

        /// <summary>
        /// Every IntervalAppointment assignment, including null, goes through Update.
        /// </summary>
        private static void OnIntervalAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IntervalAppointmentPresenter)d).Update();
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IntervalAppointmentPresenter)d).ChangeVisualStateSelection();
        }

        /// <summary>
        /// UpdateShowTime runs for every property name because it depends on several appointment
        /// properties (IsEdit, AllDayEvent, Duration, Start); Label and RecurrenceState changes
        /// also refresh their own properties.
        /// </summary>
        void IPropertyChangedListener.OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            UpdateShowTime();
            if (args.PropertyName == "Label")
            {
                UpdateLabelBrush();
            }

            if (args.PropertyName == "RecurrenceState")
            {
                UpdateRecurrenceProperties();
            }
        }

        private void Update()
        {
            // The old appointment's listener is disconnected first so that the previous
            // appointment no longer drives this presenter.
            if (_propertyChangedListener != null)
            {
                _propertyChangedListener.Disconnect();
                _propertyChangedListener = null;
                // Removes the old IsSelected binding so that no selection state from the previous
                // appointment remains.
                ClearValue(IsSelectedProperty);
            }

            if (IntervalAppointment != null)
            {
                // IsSelected follows IsSelectedAppointment of the new interval appointment;
                // ChangeVisualStateSelection then runs through OnIsSelectedChanged.
                Binding b = new Binding().From(IntervalAppointment, x => (object)x.IsSelectedAppointment);
                b.Mode = BindingMode.OneWay;//avoid appointment and banded appointment rendering delay
                SetBinding(IsSelectedProperty, b);

                // The listener is kept so that the next Update can disconnect it.
                _propertyChangedListener = WeakPropertyChangedListener.CreateIfNecessary(Appointment, this);
                // Derived values are refreshed at once because no property-changed event has fired
                // yet for the new appointment.
                UpdateShowTime();
                UpdateRecurrenceProperties();
                UpdateLabelBrush();
            }
        }

        private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var iapresenter = (IntervalAppointmentPresenter)d;
            // Re-applies the flag from the property itself to all text boxes in the visual tree.
            iapresenter.SetIsReadonly(iapresenter.IsReadOnly);
        }

        private void SetIsReadonly(bool value)
        {
            IList<DependencyObject> textBoxes = new List<DependencyObject>();
            // Collects TextBox descendants present at this moment; text boxes created later do not
            // get the flag from this call.
            VTreeHelper.GetChildrenOfType(this, typeof(TextBox), ref textBoxes);
            foreach (var box in textBoxes)
                ((TextBox)box).IsReadOnly = value;
        }

        private void UpdateShowTime()
        {
            // While the appointment is being edited, both properties keep their previous values.
            if (Appointment.IsEdit)
                return;

            bool showTime = !Appointment.AllDayEvent;
            SetValue(IsNotAllDayEventProperty, showTime);//do this before showTime check

            //if large multiday appointment there's only one header so no need to show time
            showTime = showTime && (Appointment.Duration < IntervalAppointment.Interval.TimeScale || Appointment.Start < IntervalAppointment.Interval.StartTime);
            // Example with a 30-minute TimeScale: a 2-hour appointment that starts at the
            // interval's StartTime gives false, because its duration is not shorter and its start
            // is not earlier. A 15-minute appointment gives true, and so does a long appointment
            // that began before this interval.
            SetValue(ShowTimeProperty, showTime);
        }

        private void UpdateLabelBrush()
        {
            // A null label leaves the last brush in place instead of clearing it.
            if (Appointment != null && Appointment.Label != null)
            {
                this.SetValue(LabelBrushProperty, Appointment.Label.Brush.Brush);
            }
        }

        private void UpdateRecurrenceProperties()
        {
            // With no appointment, state stays NotRecurring and both flags are cleared.
            RecurrenceStateEnum state = RecurrenceStateEnum.NotRecurring;
            if (Appointment != null)
            {
                state = this.Appointment.RecurrenceState;
            }

            switch (state)
            {
                // Maps the state to two exclusive flags; any state other than Occurrence or
                // Exception clears both.
                case RecurrenceStateEnum.Occurrence:
                    SetValue(IsExceptionProperty, false);
                    SetValue(IsOccurrenceProperty, true);
                    break;
                case RecurrenceStateEnum.Exception:
                    SetValue(IsExceptionProperty, true);
                    SetValue(IsOccurrenceProperty, false);
                    break;
                default:
                    SetValue(IsExceptionProperty, false);
                    SetValue(IsOccurrenceProperty, false);
                    break;
            }
        }
        #endregion

        #region ** events override
        protected override void OnTapped(TappedRoutedEventArgs e)
        {
            base.OnTapped(e);
            // Focus is taken before any selection or editing decision.
            this.Focus();
            // On touch or pen, a tap on an item that is already selected opens the edit dialog
            // instead of editing in place; for mouse input this is done by OnDoubleTapped.
            if (e.PointerDeviceType != PointerDeviceType.Mouse && IsSelected)
            {
                EditAppInDialog();
                return;
            }

            if (IntervalAppointment != null)
            {
                MisaViar c1s = IntervalAppointment.Interval.Scheduler;
                // The comparison is by Appointment, not by interval, so tapping another segment of
                // an appointment that is already selected starts editing without changing
                // SelectedIntervalAppointment.
                bool alreadySelected = (Appointment == c1s.SelectedAppointment);
                if (!alreadySelected)
                {
                    // The first tap only selects. IsSelected then updates through the binding set
                    // in Update.
                    c1s.SelectedIntervalAppointment = IntervalAppointment;
                }

                if (alreadySelected)
                {//start editing
                    StartEditing();
                }
            }

        }

        protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
        {
            base.OnDoubleTapped(e);
            // Only mouse double-taps open the dialog; touch reaches the dialog through OnTapped on
            // an item that is already selected.
            if (e.PointerDeviceType == PointerDeviceType.Mouse)
            {
                EditAppInDialog();
            }
        }

        /// <summary>
        /// open default edit appointment dialog
        /// </summary>
        private void EditAppInDialog()
        {
            // Does nothing when no interval appointment is set.
            if (IntervalAppointment != null)
                IntervalAppointment.Interval.Scheduler.EditAppointmentDialog(Appointment);
        }

        /// <summary>
        /// handle keyboard press.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyUp(e);
            
            //if press enter, End edit appointment
            if (e.Key == VirtualKey.Enter && Subject != null)
            {
                lock (Subject)
                {
                    // Enter moves focus from the subject box to the control, marks the key as
                    // handled, and sets the scheduler's _needFocusSelectedAppointment flag.
                    this.Focus();
                    e.Handled = true;
                    if (IntervalAppointment != null)
                        IntervalAppointment.Interval.Scheduler._needFocusSelectedAppointment = true;
                }
            }

            //if press escape, Cancel edit appointment
            if (e.Key == VirtualKey.Escape && Subject != null)
            {
                lock (Subject)
                {
                    this.Focus();
                    e.Handled = true;
                    if (Appointment != null)
                    {
                        // Escape copies the appointment's Subject back into the box and then calls
                        // CancelEdit on the appointment.
                        Subject.Text = Appointment.Subject;
                        Appointment.CancelEdit();
                    }
                }
            }
        }
        #endregion
    }
}
