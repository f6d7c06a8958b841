using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using C1.Util.Localization;
using C1.Xaml.Calendar;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents a pane that visualizes the appointments and events of schedule objects and supports drag-and-drop operations.
  /// </summary>
  public class AppointmentsCoverPane : CoverElementsPane
  {
    /// <summary>
    /// Identifies the <see cref="AppointmentFilter"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AppointmentFilterProperty = DependencyProperty.RegisterAttached(
      "AppointmentFilter", typeof(AppointmentFilterEnum), typeof(AppointmentsCoverPane), new PropertyMetadata(AppointmentFilterEnum.All));

    /// <summary>
    /// Identifies the <see cref="KeepTimesAtDrop"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty KeepTimesAtDropProperty = DependencyProperty.RegisterAttached(
      "KeepTimesAtDrop", typeof(bool), typeof(AppointmentsCoverPane), new PropertyMetadata(false));

    /// <summary>
    /// Identifies the <see cref="IntervalAppointmentTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IntervalAppointmentTemplateProperty = DependencyProperty.Register(
      "IntervalAppointmentTemplate", typeof(DataTemplate), typeof(AppointmentsCoverPane), new PropertyMetadata((object)null));

    /// <summary>
    /// Gets or sets a DataTemplate that defines a UI representation of an <see cref="C1.MisaVia.IntervalAppointment"/> object.
    /// </summary>
    [C1Category("View")]
    [C1Description("MisaViar.IntervalAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.")]
    public DataTemplate IntervalAppointmentTemplate
    {
      get { return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty); }
      set { SetValue(IntervalAppointmentTemplateProperty, value); }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="AppointmentsCoverPane"/> class.
    /// </summary>
    public AppointmentsCoverPane()
    {
      // Simple layout is on by default, so elements are not checked against canvas bounds in
      // IsPaneElementInternal.
      UseSimpleLayout = true;
    }

    /// <summary>
    /// When overriden in a derived class, indicates whether the <see cref="C1.Xaml.Schedule.AppointmentFilterEnum"/> object is a pane appointment.
    /// </summary>
    /// <param name="appointment">The <see cref="C1.MisaVia.Appointment"/> object.</param>
    /// <param name="filter">One of the enumeration values that specifies the type of the filter.</param>
    /// <returns>true if the given filter parameter is a pane appointment; otherwise, false. </returns>
    public virtual bool IsPaneAppointment(Appointment appointment, AppointmentFilterEnum filter)
    {
      // Appointment keeps only tiles that are not all-day or multi-day, Event keeps only all-day
      // or multi-day tiles, and any other filter accepts all of them.
      switch (filter)
      {
        case AppointmentFilterEnum.Appointment:  
          if (!appointment.IsAllDayOrMultiDay) 
            return true;
          break;
        case AppointmentFilterEnum.Event:
          if (appointment.IsAllDayOrMultiDay) 
            return true;
          break;
        default:
          return true;
      }

      return false;
    }

    /// <summary>
    /// When overriden in a derived class, initializes properties of the <see cref="C1.MisaVia.Appointment"/> object.
    /// </summary>
    /// <param name="appointment">The <see cref="C1.MisaVia.Appointment"/> object.</param>
    public virtual void InitializeAppointment(Appointment appointment)
    {
    }

    /// <summary>
    /// Gets the type of content that this pane displays.
    /// </summary>
    public override object ContentKind
    {
      get
      {
        // The kind is fixed and the setter ignores any value it is given.
        return typeof(IntervalAppointment);
      }
      set 
      {
      }
    }

    /// <summary>
    /// Gets the value of the <see cref="AppointmentFilterProperty"/> attached property for a given object.
    /// </summary>
    /// <param name="element">Element from which to read the property value. </param>
    /// <returns>The value that was obtained from the <see cref="AppointmentFilterProperty"/> attached property for the specific object. </returns>
    public static AppointmentFilterEnum GetAppointmentFilter(FrameworkElement element)
    {
      if (element == null)
        throw new ArgumentNullException("element");

      return (AppointmentFilterEnum)element.GetValue(AppointmentFilterProperty);
    }

    /// <summary>
    /// Sets the <see cref="AppointmentFilterProperty"/> attached property to a given object and sets its value.
    /// </summary>
    /// <param name="element">Element to which the <see cref="AppointmentFilterProperty"/> attached property is written. </param>
    /// <param name="value">The property value to be written to the <see cref="AppointmentFilterProperty"/> attached property of the given element. </param>
    public static void SetAppointmentFilter(FrameworkElement element, AppointmentFilterEnum value)
    {
      if (element == null)
        throw new ArgumentNullException("element");

      element.SetValue(AppointmentFilterProperty, value);
    }

    /// <summary>
    /// Gets the value of the <see cref="KeepTimesAtDropProperty"/> attached property for a given object.
    /// </summary>
    /// <param name="element">Element from which to read the property value. </param>
    /// <returns>The value that was obtained from the <see cref="KeepTimesAtDropProperty"/> attached property for the specific object. </returns>
    public static bool GetKeepTimesAtDrop(FrameworkElement element)
    {
      if (element == null)
        throw new ArgumentNullException("element");

      return (bool)element.GetValue(KeepTimesAtDropProperty);
    }

    /// <summary>
    /// Sets the <see cref="KeepTimesAtDropProperty"/> attached property to a given object and sets its value.
    /// </summary>
    /// <param name="element">Element to which the <see cref="KeepTimesAtDropProperty"/> attached property is written. </param>
    /// <param name="value">The property value to be written to the <see cref="KeepTimesAtDropProperty"/> attached property of the given element. </param>
    public static void SetKeepTimesAtDrop(FrameworkElement element, bool value)
    {
      if (element == null)
        throw new ArgumentNullException("element");

      element.SetValue(KeepTimesAtDropProperty, value);
    }

    /// <summary>
    /// Gets or sets whether to use the simple layout for the appointments. With simple layout the appointments are showed inside its host panel bounds.
    /// </summary>
    /// <value>
    /// The default value is <c>true</c>.
    /// </value>
    public bool UseSimpleLayout { get; set; }

    /// <summary>
    /// Creates an instance of the <see cref="C1.Xaml.Schedule.AppointmentElement"/> class.
    /// </summary>
    /// <param name="dataObject">The <see cref="C1.MisaVia.Appointment"/> object.</param>
    /// <returns>A new instance of the <see cref="C1.Xaml.Schedule.AppointmentElement"/> class.</returns>
    protected override CoverElement GetCoverElement(object dataObject)
    {
      // Fixed sizing uses the base cover element. Every other sizing type wraps the data object as
      // an Appointment, which becomes null if it is not one.
      return SizingType == SizingType.Fixed 
        ? base.GetCoverElement(dataObject)
        : new AppointmentElement(dataObject as C1.MisaVia.Appointment);
    }

    /// <summary>
    /// Returns the list of the panel objects that host appointments.
    /// </summary>
    /// <returns>The list of the panel objects that host appointments. </returns>
    protected override IList<DependencyObject> GetHosts()
    {
      IList<DependencyObject> list = new List<DependencyObject>();

      VTreeHelper.GetChildrenOfType((DependencyObject)HostControl, typeof(VisualIntervalsPresenter), ref list);
      return list;
    }

    /// <summary>
    /// Checks whether the specified element belongs to the <see cref="VisualIntervalElementsPane.ItemsPanel"/> panel. 
    /// </summary>
    /// <param name="element">The <see cref="Windows.UI.Xaml.FrameworkElement"/> object.</param>
    /// <returns>true if element is the content element that belongs to the cover elements pane; otherwise, false. </returns>
    /// <remarks>
    /// This element is used internally.
    /// </remarks>
    protected override bool IsPaneElementInternal(FrameworkElement element)
    {
      // An element that names a different pane belongs to that pane. An element with no pane name
      // is accepted by any pane.
      string paneName = GetPaneName(element);
      if (!string.IsNullOrEmpty(paneName) && !paneName.Equals(Name))
        return false;

      VisualInterval visualInterval = element.DataContext as VisualInterval;
      // Only elements whose interval belongs to the same owner are covered by this pane.
      if (visualInterval == null || visualInterval.Owner != this.Owner)
        return false;

      if (!UseSimpleLayout)
      {
        var canvas = ElementsCanvas;

        try
        {
          // The probe point is mapped into canvas space, and elements that fall outside the canvas
          // are rejected.
          var p = element.TransformToVisual(canvas).Transform(probePoint);
          if (p.X < 0 || p.X > canvas.ActualWidth || p.Y < 0 || p.Y > canvas.ActualHeight)
            return false;
        }
        catch
        { //if element detaches from visual tree it generates an exception
          // The failure is recorded, and the element is rejected rather than letting the exception
          // escape the layout pass.
          _isAboutToUnload = true;
          return false;
        }
      }

      // An interval that starts earlier than the last one seen means the items came out of order,
      // so a re-sort is flagged.
      if (visualInterval.StartTime < _lastStart)
      {
        _needSort = true;
      }

      return true;
    }

    /// <summary>
    /// Determines whether the specified <see cref="Windows.UI.Xaml.FrameworkElement"/> object is an <see cref="VisualIntervalElementsPane.ItemsPanel"/> object.
    /// </summary>
    /// <param name="element">The <see cref="Windows.UI.Xaml.FrameworkElement"/> object.</param>
    /// <returns>true if the element is an element of the <see cref="VisualIntervalElementsPane.ItemsPanel"/>; otherwise, false. </returns>
    /// <remarks>
    /// This element is used internally.
    /// </remarks>
    protected override bool IsHostElementInternal(FrameworkElement element)
    {
      if (element is VisualIntervalsPresenter)
      {
        // A presenter with no view model is still accepted. One bound to a different view model is
        // not.
        MisaViarViewModel host = element.DataContext as MisaViarViewModel;
        if (host != null && host != Host)
          return false;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Gets an estimated value of the lane's size. Override GetLaneSize  and return non-zero value (usually actual height or width) to improve the timing and efficiency of the CoverPane calculating the LanesCount.
    /// </summary>
    /// <param name="sizingType">The value specifies the content sizing style.</param>
    /// <param name="dataContext">The data object of the pane.</param>
    /// <param name="availableSpace">The size of the space in which pane can accommodate its elements.</param>
    /// <param name="totalLanes">The total count of the lanes.</param>
    /// <returns>Estimated lane size.</returns>
    /// <remarks>
    /// This element is used internally.
    /// </remarks>
    protected override double GetLaneSize(SizingType sizingType, object dataContext, double availableSpace, int totalLanes)
    {
      // When the scale is shorter than a day, all-day and multi-day appointments use the fixed
      // lane size instead of ExtendedSingle.
      if (sizingType == C1.Xaml.Schedule.SizingType.ExtendedSingle)
      {
        var scheduler = HostControl as C1.Xaml.Schedule.MisaViar;
        if (scheduler != null)
        {
          if (scheduler.VisualIntervalScale.TotalDays < 1)
          {
            var ii = dataContext as IntervalAppointment;
            if (ii != null && ii.Appointment.IsAllDayOrMultiDay)
              sizingType = C1.Xaml.Schedule.SizingType.Fixed;
          }
        }
      }
      return base.GetLaneSize(sizingType, dataContext, availableSpace, totalLanes);
    }
  }

 
}
