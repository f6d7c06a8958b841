using System;
using System.Collections.ObjectModel;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Represents working days.
  /// </summary>
  public class WorkDays : ObservableCollection<DayOfWeek>
  {
  }
}
