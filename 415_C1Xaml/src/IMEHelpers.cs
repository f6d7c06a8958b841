/*
 * Each class stores a number or a name, plus a display string that is fixed at construction and
 * returned by ToString.
 */
using System;

namespace C1.Xaml
{
  internal class HourItem
  {
    public HourItem(int hourNumber, string format)
    {
      Hour = hourNumber;
      // The hour is formatted as a time of today, so date-time specifiers apply: 13 with "hh"
      // gives "01".
      HourNumber = DateTime.Today.AddHours(hourNumber).ToString(format);
    }

    public int Hour {
      get;
      private set;
    }

    public string HourNumber
    {
      get;
      private set;
    }

    public override string ToString()
    {
      return HourNumber;
    }
  }

  internal class MinuteItem
  {
    public MinuteItem(int minuteNumber, string format)
    {
      Minute = minuteNumber;
      // The minute uses numeric formatting: 5 with "00" gives "05".
      MinuteNumber = minuteNumber.ToString(format);
    }

    public int Minute {
      get;
      private set;
    }

    public string MinuteNumber
    {
      get;
      private set;
    }

    public override string ToString()
    {
      return MinuteNumber;
    }
  }

  internal class AMPMItem
  {
    public AMPMItem(string AMPM)
    {
      AMPMName = AMPM;
    }

    public string AMPMName
    {
      get;
      private set;
    }

    public override string ToString()
    {
      return AMPMName;
    }
  }
}
