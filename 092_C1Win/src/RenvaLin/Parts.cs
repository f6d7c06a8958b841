/*
 * Keeps the durations of a split task as an alternating list, with work at even indices and
 * suspensions at odd ones, and owns the matching PartDates. Writing a part sets the task's
 * Duration to the work sum, recomputes Finish from Start, rebuilds the dates and raises a Parts
 * change. The dates are derived from this list, so the list must change first.
 */
using System.Collections.Generic;
using System;

namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Retrieves the task duration parts.
  /// </summary>
  public class Parts : IEnumerable<double>
  {
    private List<double> _parts;
    private PartDates _partDates;
    private BaseTask _task;

    internal Parts(IEnumerable<double> parts, BaseTask ownerTask)
    {
      if (parts != null)
      {
        _parts = new List<double>(parts);
      }
      else
      {
        // With no parts given, the whole task duration forms a single work part.
        _parts = new List<double>();
        _parts.Add(ownerTask.Duration);
      }
      _task = ownerTask;
      UpdateDates();
    }

    /// <summary>
    /// Defines the task duration part.
    /// </summary>
    /// <param name="index">The part index.</param>
    public double this[int index]
    {
      get
      {
        return _parts[index];
      }
      set
      {
        double part = _parts[index];
        if (value != part)
        {
          if (value < 0)
          {
            throw new ArgumentException();
          }
          else if (value == 0)
          {
            _parts.RemoveAt(index);
            if (index <= _parts.Count - 1)
            {
              double nextPart = _parts[index];
              _parts.RemoveAt(index);
              if (index > 0)
              {
                _parts[index - 1] += nextPart;
              }
            }
            else
            {
              _parts.RemoveAt(index - 1);
            }
            _task.Duration = WorkDuration;
            // A single remaining part means the task is no longer split, so its Parts are cleared.
            if (_parts.Count == 1)
            {
              _task.Parts = null;
            }
          }
          else
          {
            _parts[index] = value;
            _task.Duration = WorkDuration;
          }
          _task.Finish = CalculateFinish(_task.Start.Value, null);

          _task.RaisePropertyChanged("Parts");
        }
      }
    }

    /// <summary>
    /// Gets the number of task duration parts.
    /// </summary>
    public int Count
    {
      get { return _parts.Count; }
    }

    /// <summary>
    /// Gets the task duration parts dates.
    /// </summary>
    public PartDates PartDates
    {
      get { return _partDates; }
    }

    internal double CommonDuration
    {
      get
      {
        double result = 0;
        foreach (double part in _parts)
        {
          result += part;
        }
        return result;
      }
    }

    internal double SuspensionDuration
    {
      get
      {
        double result = 0;
        for (int i = 1; i < _parts.Count; i += 2)
        {
          result += _parts[i];
        }
        return result;
      }
    }

    /// <summary>
    /// Sums only even indices, so [3,1,2] gives 5, while SuspensionDuration gives 1 and
    /// CommonDuration gives 6.
    /// </summary>
    internal double WorkDuration
    {
      get
      {
        double result = 0;
        for (int i = 0; i < _parts.Count; i += 2)
        {
          result += _parts[i];
        }
        return result;
      }
    }

    internal void UpdateDates()
    {
      // Dates cannot be laid out without both ends of the task.
      if (!_task.Start.HasValue || !_task.Finish.HasValue)
        return;

      CalculateFinish(_task.Start.Value, _task.Finish.Value);
    }

    /// <summary>
    /// Walks the parts from start, taking each boundary from GanttHelpers.SubtractWorkingDuration
    /// on the previous one with the task's calendar and duration units. When a finish is given, the
    /// walk stops at the first boundary not before it, adds finish only if a work part was cut, and
    /// forces the last date to finish. It replaces the PartDates and returns the last date.
    /// </summary>
    internal DateTime CalculateFinish(DateTime? start, DateTime? finish)
    {
      List<DateTime> dates = new List<DateTime>();
      dates.Add(start.Value);
      if (_parts != null && _task.Project != null)
      {
        bool isWork = true;
        foreach (double part in _parts)
        {
          start = GanttHelpers.SubtractWorkingDuration(_task.Calendar, _task.Project.View.Schedule, start.Value, part, _task.DurationUnits);
          if (!finish.HasValue || start.Value < finish.Value)
          {
            dates.Add(start.Value);
          }
          else
          {
            if (isWork)
              dates.Add(finish.Value);
            break;
          }
          isWork = !isWork;
        }
        if (finish.HasValue)
        {
          dates[dates.Count - 1] = finish.Value;
        }
      }
      else
      {
        dates.Add(finish.Value);
      }
      _partDates = new PartDates(dates, _task);
      return dates[dates.Count - 1];
    }

    #region IEnumerable<double> Members

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    public IEnumerator<double> GetEnumerator()
    {
      return _parts.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _parts.GetEnumerator();
    }

    #endregion
  }
}
