/*
 * Holds the boundary dates of a task split into alternating work and suspension parts, where the
 * dates at i and i+1 bracket part i of the owning task's Parts. Parts.CalculateFinish builds a new
 * instance each time the dates are recomputed. Dragging an inner boundary through the internal
 * indexer moves, shortens or merges parts here, then calls the task's UpdateParts so its durations
 * follow the new dates.
 */
using System.Collections.Generic;
using System;

namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Provides dates for task duration parts.
  /// </summary>
  public class PartDates : IEnumerable<DateTime>
  {
    private List<DateTime> _partDates;
    private BaseTask _task;

    internal PartDates(IEnumerable<DateTime> dates, BaseTask task)
    {
      _partDates = new List<DateTime>(dates);
      _task = task;
    }

    /// <summary>
    /// Defines the date of the task duration part.
    /// </summary>
    /// <param name="index">The date index.</param>
    public DateTime this[int index]
    {
      get
      {
        return _partDates[index];
      }
      internal set
      {
        DateTime date = _partDates[index];
        if (date == value)
          return;

        // The first and last dates are the task start and finish, so this indexer ignores them.
        if (index == 0 || index == _partDates.Count - 1)
        {
          return;
        }
        else
        {
          // An even inner index starts a work part. Moving it onto or before the preceding date
          // swallows the suspension: both of that part's boundaries are dropped, and the end of
          // the merged work part is recomputed from the prior work start using the two work
          // durations added together.
          if (index % 2 == 0)
          {
            if (value <= _partDates[index - 1])
            {
              _partDates.RemoveAt(index);
              _partDates.RemoveAt(index);
              _partDates[index - 1] = GanttHelpers.SubtractWorkingDuration(_task.Calendar, _task.Project.View.Schedule, _partDates[index - 2], _task.Parts[index - 2] + _task.Parts[index], _task.DurationUnits);
            }
            else if (index < _partDates.Count - 2 && GanttHelpers.SubtractWorkingDuration(_task.Calendar, _task.Project.View.Schedule, value, _task.Parts[index], _task.DurationUnits) >= _partDates[index + 2])
            {
              _partDates.RemoveAt(index);
              _partDates.RemoveAt(index);
              _partDates[index] = GanttHelpers.AddWorkingDuration(_task.Calendar, _task.Project.View.Schedule, _partDates[index], _task.Parts[index], _task.DurationUnits);
            }
            else
            {
              // Otherwise the work part keeps its duration and only shifts, so its end is
              // recomputed from the new start.
              _partDates[index] = value;
              _partDates[index + 1] = GanttHelpers.SubtractWorkingDuration(_task.Calendar, _task.Project.View.Schedule, _partDates[index], _task.Parts[index], _task.DurationUnits);
            }
          }
          else
          {
            // An odd index starts a suspension. If it reaches the next date the suspension
            // vanishes; if it reaches the previous date the preceding work part vanishes instead.
            if (value >= _partDates[index + 1])
            {
              _partDates.RemoveAt(index);
              _partDates.RemoveAt(index);
            }
            else if (value <= _partDates[index - 1])
            {
              _partDates.RemoveAt(index - 1);
              _partDates.RemoveAt(index - 1);
            }
            else
              _partDates[index] = value;
          }
          _task.UpdateParts();
        }
      }
    }

    /// <summary>
    /// Gets the number of parts of the task duration.
    /// </summary>
    public int Count
    {
      get { return _partDates.Count; }
    }

    #region IEnumerable<DateTime> Members

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    public IEnumerator<DateTime> GetEnumerator()
    {
      return _partDates.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _partDates.GetEnumerator();
    }

    #endregion
  }
}
