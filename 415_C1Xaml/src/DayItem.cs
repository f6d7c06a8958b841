using System;
using System.ComponentModel ;

namespace C1.Xaml
{
  /// <summary>
  /// Represents the day in a month view
  /// </summary>
  internal class DayItem : INotifyPropertyChanged
  {
    private string _format;
    private string _dayName = String.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="DayItem" /> class.
    /// </summary>
    /// <param name="dayNumber">The number that should be shown to the user as the number of that day.</param>
    /// <param name="format">The format that should be use to display the number to the user.</param>
    public DayItem(int dayNumber, string format)
    {
      // The format is stored before Day is set, so DayNumber already has its format the first time
      // it is read.
      this._format = format;
      Day = dayNumber;
    }

    /// <summary>
    /// Gets the number of the day.
    /// </summary>
    public int Day
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the number of the day as it should be displayed to the user.
    /// </summary>
    public string DayNumber
    {
      get
      {
        // This is computed on every read, so a new Format takes effect at once. For example, Day 5
        // with "D2" gives "05".
        return Day.ToString(this._format);
      }
    }

    /// <summary>
    /// Returns the <see cref="DayNumber"/> property as the <see cref="String"/> representation of this instance.
    /// </summary>
    /// <returns>
    /// The <see cref="DayNumber"/> property.
    /// </returns>
    public override string ToString()
    {
      return this.DayNumber;
    }

    /// <summary>
    /// Gets or sets the format that should be used to display the <see cref="DayNumber"/> to the user.
    /// </summary>
    public string Format
    {
      get
      {
        return this._format;
      }

      set
      {
        // The event is raised only on a real change, and it names DayNumber rather than Format
        // because bindings show the formatted text.
        if (this._format != value)
        {
          this._format = value;
          RaisePropertyChanged("DayNumber");
        }
      }
    }

    public string DayName
    {
      get
      {
        return this._dayName;
      }
      set
      {
        // Assigning the same name again raises no event.
        if (this._dayName != value)
        {
          this._dayName = value;
          RaisePropertyChanged("DayName");
        }
      }
    }

    protected void RaisePropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
  }
}
