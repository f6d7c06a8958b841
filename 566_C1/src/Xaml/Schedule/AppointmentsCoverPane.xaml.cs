using C1.MisaVia;
using C1.Util.Localization;
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a view that displays <see cref="MisaVia.Appointment"/> objects within the host control.
    /// </summary>
    public class AppointmentsCoverPane : CoverElementsPane
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentsCoverPane"/> class.
        /// </summary>
        public AppointmentsCoverPane()
            : base()
        {
            // The constructor turns on the simple layout, so IsPaneElementInternal skips its
            // per-element position probe unless a caller sets this to false.
            UseSimpleLayout = true;
        }

        #endregion

        #region Public Members
        #region Properties

        #region UseSimpleLayout

        /// <summary> Gets or sets a value indicating whether the simple layout is used. </summary>
        public bool UseSimpleLayout { get; set; }

        #endregion

        #region IntervalAppointmentTemplate

        /// <summary> IntervalAppointmentTemplate dependency property. </summary>
        [C1Category("View")]
        [C1Description("MisaViar.IntervalAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.")]
        public DataTemplate IntervalAppointmentTemplate
        {
            get { return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty); }
            set { SetValue(IntervalAppointmentTemplateProperty, value); }
        }

        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified appointment can be displayed by the specified filter.
        /// </summary>
        /// <param name="appointment">The appointment to test.</param>
        /// <param name="filter">The filter.</param>
        /// <returns><c>true</c> if the appointment can be displayed by the specified filter; otherwise, <c>false.</c></returns>
        public virtual bool IsPaneAppointment(C1.MisaVia.Appointment appointment, AppointmentFilterEnum filter)
        {
            // The unnamed default shares the All branch, so any filter value outside the three
            // cases lets every appointment through.
            switch (filter)
            {
                default:
                case AppointmentFilterEnum.All:
                    return true;
                case AppointmentFilterEnum.Appointment:
                    // Timed appointments pass here. An all-day or multi-day item drops through to
                    // the false return.
                    if (!appointment.IsAllDayOrMultiDay)
                    {
                        return true;
                    }
                    break;
                case AppointmentFilterEnum.Event:
                    // This is the reverse of the Appointment case, so every appointment matches
                    // exactly one of the two filters.
                    if (appointment.IsAllDayOrMultiDay)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Initializes the specified appointment.
        /// Called when new appointment is going to be created by the dragging operation.
        /// </summary>
        /// <param name="appointment">The appointment.</param>
        public virtual void InitializeAppointment(C1.MisaVia.Appointment appointment)
        {
        }

        /// <summary>
        /// Gets or sets the kind of elements that this pane contains.
        /// </summary>
        /// <value>
        /// The kind of the content.
        /// </value>
        /// <remarks>
        /// This method serves as an application extensibility point.
        /// </remarks>
        /// <seealso cref="CoverElementsPane.ContentKind" />
        public override object ContentKind
        {
            // The kind is fixed to IntervalAppointment and the setter ignores assigned values, so
            // the pane always reports the same content type.
            get { return typeof(IntervalAppointment); }
            set 
            { 
            }
        }
        #endregion
        #endregion
        #region Static

        #region Properties

        /// <summary>
        /// Identifies the AppointmentFilter dependency property. 
        /// </summary>
        public static readonly DependencyProperty AppointmentFilterProperty = DependencyProperty.RegisterAttached("AppointmentFilter",
            typeof(AppointmentFilterEnum), typeof(AppointmentsCoverPane), new PropertyMetadata(AppointmentFilterEnum.All));

        /// <summary>
        /// Identifies the KeepTimesAtDrop dependency property. 
        /// </summary>
        public static readonly DependencyProperty KeepTimesAtDropProperty = DependencyProperty.RegisterAttached("KeepTimesAtDrop",
            typeof(bool), typeof(AppointmentsCoverPane), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the IntervalAppointmentTemplate dependency property. 
        /// </summary>
        public static readonly DependencyProperty IntervalAppointmentTemplateProperty = DependencyProperty.Register("IntervalAppointmentTemplate",
            typeof(DataTemplate), typeof(AppointmentsCoverPane), new PropertyMetadata(null));

        #endregion

        #region Methods

        /// <summary>
        /// Gets the value of the <see cref="AppointmentFilterProperty"/> attached property 
        /// for a specified <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="element">The element from which the property value is read.</param>
        /// <returns>The Appointment filter of the element.</returns>
        public static AppointmentFilterEnum GetAppointmentFilter(FrameworkElement element)
        {
            if (element == null)
            {
                // The attached-property accessors reject a null element up front rather than
                // failing inside GetValue or SetValue.
                throw new ArgumentNullException("element");
            }

            // If the property was never set on the element, the registered default All comes back,
            // so an unmarked element shows every appointment.
            return (AppointmentFilterEnum)element.GetValue(AppointmentFilterProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="AppointmentFilterProperty"/> attached property 
        /// to a specified <see cref="FrameworkElement"/>.
        /// </summary>
        /// <param name="element">The element on which to set the Appointment filter property.</param>
        /// <param name="value">The appointment filter property value to set.</param>
        public static void SetAppointmentFilter(FrameworkElement element, AppointmentFilterEnum value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            element.SetValue(AppointmentFilterProperty, value);
        }

        /// <summary>
        /// Gets a value that indicates whether appointment keeps its times when it's dropped over element associated with current pane.
        /// </summary>
        /// <param name="element">The actual drop target.</param>
        /// <returns><c>true</c> if appointment keeps its times on drop; otherwise, <c>false.</c></returns>
        public static bool GetKeepTimesAtDrop(FrameworkElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // The registered default is false, so an element that is not marked lets a dropped
            // appointment take new times.
            return (bool)element.GetValue(KeepTimesAtDropProperty);
        }

        /// <summary>
        /// Sets a value indicating whether appointment keeps its times when it's dropped over element associated with current pane.
        /// </summary>
        /// <param name="element">The actual drop target.</param>
        /// <param name="value">if set to <c>true</c> appointment keeps its times; otherwise, <c>false.</c></param>
        public static void SetKeepTimesAtDrop(FrameworkElement element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(KeepTimesAtDropProperty, value);
        }

        #endregion

        #endregion

        #region Protected members

        /// <summary>
        /// Gets the hosts for this view.
        /// </summary>
        protected override IList<DependencyObject> GetHosts()
        {
            IList<DependencyObject> hosts = new List<DependencyObject>();
            // Hosts are every VisualIntervalsPresenter found under HostControl, and a fresh list
            // is built on each call.
            VTreeHelper.GetChildrenOfType(HostControl, typeof(VisualIntervalsPresenter), ref hosts);
            return hosts;
        }

        /// <summary>
        /// Determines whether the specified element is pane element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>True if the element is pane element; otherwise false.</returns>
        /// <remarks>This method is a part of template method pattern.</remarks>
        protected override bool IsPaneElementInternal(FrameworkElement element)
        {
            // An element that names a different pane belongs to that pane. An element with no pane
            // name is open to any pane.
            var paneName = GetPaneName(element);
            if (!String.IsNullOrEmpty(paneName) && !paneName.Equals(Name))
                return false;

            var i = element.DataContext as VisualInterval;
            // The interval must belong to the same Owner as this pane, so cells of another
            // scheduler are ignored.
            if (i == null || !ReferenceEquals(i.Owner, Owner))
                return false;

            if (!UseSimpleLayout)
            {
                var root = ElementsCanvas;
                try
                {
                    // TransformToVisual throws when the element is not connected to the canvas's
                    // visual tree, which the catch below handles.
                    var t = element.TransformToVisual(root);
                    var p = t.Transform(probePoint);
                    // Elements whose probe point lands outside the canvas bounds are not counted
                    // as pane elements.
                    if (p.X < 0 || p.X > root.ActualWidth || p.Y < 0 || p.Y > root.ActualHeight)
                        return false;
                }
                catch
                {
                    // A failed transform is taken to mean the element is leaving the tree. The
                    // flag is raised and the element is rejected.
                    _isAboutToUnload = true;
                    return false;
                }
            }

            // An interval starting earlier than the last recorded start means the elements arrived
            // out of order, so a sort is requested.
            if (i.StartTime < _lastStart)
                _needSort = true;

            return true;
        }

        /// <summary>
        /// Determines whether the specified element is host element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>True if the element is host element; otherwise false.</returns>
        /// <remarks>This method is a part of template method pattern.</remarks>
        protected override bool IsHostElementInternal(FrameworkElement element)
        {
            if (element is VisualIntervalsPresenter)
            {
                // A presenter bound to a different scheduler view model belongs to another host.
                // Presenters with any other DataContext are accepted.
                if (element.DataContext is MisaViarViewModel && !ReferenceEquals(element.DataContext, Host))
                    return false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the thickness of each lane of the chunk.
        /// </summary>
        /// <param name="sizingType">An indicating how to lay out chunk's lanes.</param>
        /// <param name="dataContext">A chunk's data context.</param>
        /// <param name="availableSpace">Determines the available space for the lanes.</param>
        /// <param name="totalLanes">A total number of lanes</param>
        /// <returns>A thickness of each lane of the chunk.</returns>
        protected override double GetLaneSize(SizingType sizingType, object dataContext, double availableSpace, int totalLanes)
        {
            if (sizingType == SizingType.ExtendedSingle)
            {
                var scheduler = HostControl as MisaViar;
                if (scheduler != null)
                {
                    // Below a one-day scale, all-day and multi-day items get fixed-size lanes
                    // instead of the extended single lane that timed items use.
                    if (scheduler.VisualIntervalScale.TotalDays < 1d)
                    {
                        var intervalAppointment = dataContext as IntervalAppointment;
                        if (intervalAppointment != null && intervalAppointment.Appointment.IsAllDayOrMultiDay)
                        {
                            sizingType = SizingType.Fixed;
                        }
                    }
                }
            }

            return base.GetLaneSize(sizingType, dataContext, availableSpace, totalLanes);
        }

        #endregion
    }
}
