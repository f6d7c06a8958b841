/*
 * Static timing log that holds a queue of checkpoint and message entries. CheckPoint enqueues only
 * when IsEnabled is set, and it resets the start and current times at that moment. The Print
 * methods drain the queue as they read it, so each entry is consumed once. PrintStatistics groups
 * messages under the most recent checkpoint name, times the step between consecutive messages and
 * takes a median of each section's laps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.DataGrid 
{
  internal class PerformanceClock
  {
    static Queue<Log> logs = new Queue<Log>();

    /// <summary>
    /// The CheckPoint call runs while IsEnabled still has its default false, so it enqueues
    /// nothing; IsEnabled is then set false explicitly.
    /// </summary>
    static PerformanceClock()
    {
      CheckPoint("");
      IsEnabled = false;
    }
    
    public static bool IsEnabled { set; get; }

    private enum LogType { Message, Checkpoint };

    private class Log
    {
      public double Time { set; get; }

      public string Message { set; get; }

      public LogType Type { get; set; }

      public override string ToString()
      {
        if (Type == LogType.Checkpoint)
        {
          return string.Format("**********************{0}**********************", Message);
        }
        else
        {
          // Messages show their time rounded to four decimals.
          return string.Format("[{0}]:\t{1}", Message, Math.Round(Time, 4));  
        }
        
      }
    }

    public static void PrintAll()
    {
      // Only dequeues, leaving the queue empty.
      while (logs.Count > 0)
      {
        logs.Dequeue();
      }
    }

    public static void PrintSlowPeriods()
    {
      Log prev = null;
      bool collect = false;
      while (logs.Count > 0)
      {
        var log = logs.Dequeue();
        if (prev != null)
        {
          // A pair is taken when time rises, or when the previous pair was taken. Example with
          // times 1, 2, 2, 2: the pair 1→2 sets collect true, the first 2→2 is taken and clears
          // it, and the last 2→2 is skipped.
          if (log.Time > prev.Time || collect)
          {
            collect = log.Time > prev.Time;
          }
        }
        prev = log;
      }
    }

    class Statistic
    {
      public Dictionary<string, List<double>> Transitions;
      public List<double> Laps;
      public Statistic()
      {
        Transitions = new Dictionary<string, List<double>>();
        Laps = new List<double>();
      }
    }

    public static void PrintStatistics()
    {
      Dictionary<string, double> map = new Dictionary<string, double>();
      Dictionary<string, Statistic> sections = new Dictionary<string, Statistic>();
      Log prev = null;
      bool collect = false;
      Statistic statistic = null;
      double lastCheckTime = 0;
      while (logs.Count > 0)
      {
        var log = logs.Dequeue();
        // Counts every entry by message text, including checkpoints and messages logged before the
        // first checkpoint.
        if (!map.ContainsKey(log.Message))
        {
          map.Add(log.Message, 0);
        }
        map[log.Message]++;

        if (log.Type == LogType.Checkpoint)
        {
          // A new checkpoint closes the previous section and records as its lap the time of the
          // last message seen.
          if (statistic != null)
          {
            statistic.Laps.Add(lastCheckTime);
          }
          if (!sections.TryGetValue(log.Message, out statistic))
          {
            statistic = new Statistic();
            sections[log.Message] = statistic;
          }
        }
        else
        {
          // Messages before the first checkpoint are not added to any section. prev is not reset
          // at checkpoints, so the first message of a section pairs with the last message of the
          // one before.
          if (statistic != null)
          {
            if (prev != null)
            {
              // collect is never set in this method, so a transition is recorded only when the
              // later time is greater.
              if (log.Time > prev.Time || collect)
              {
                var what = string.Format("[{0}] -> [{1}]", prev.Message, log.Message);
                List<double> list;
                if (!statistic.Transitions.ContainsKey(what))
                {
                  list = new List<double>();
                  statistic.Transitions.Add(what, list);
                }
                else
                {
                  list = statistic.Transitions[what];
                }
                list.Add(log.Time - prev.Time);
              }
              
            }
            lastCheckTime = log.Time;
            prev = log;
          }
        }
      }
      // Closes the last open section, which no following checkpoint closed.
      if (statistic != null)
      {
        statistic.Laps.Add(lastCheckTime);
      }
      foreach (var section in sections)
      {
        double median = double.NaN;
        var laps = section.Value.Laps;
        if (laps.Count > 0)
        {
          // Takes the element at index Count/2 of the sorted laps; for example, laps {3, 1, 2}
          // sort to {1, 2, 3} and give a median of 2.
          median = laps.OrderBy(i => i).ToList()[laps.Count / 2];
          // Laps below a quarter of the median become null, and Average over nullable doubles
          // ignores them.
          laps.Average(p => { if (p >= median / 4) return p; else return null; });
        }

        foreach (var statPair in section.Value.Transitions.OrderByDescending(pair => pair.Value.Count))
        {
        }
      }
      foreach (var x in map)
      {
      }
    }

    public static void CheckPoint(string checkPoint)
    {
      if (IsEnabled)
      {
        // Both fields get the same time, so GetElapsedTime returns zero until Current changes.
        StartTime = DateTime.Now;
        Current = DateTime.Now;

        EnqueueLog(new Log() { Type = LogType.Checkpoint, Message = checkPoint });
      }
    }

    // start capture time
    static DateTime StartTime;
    static DateTime Current;

    static TimeSpan GetElapsedTime()
    {
      return Current.Subtract(StartTime);
    }

    public static void EnqueueLog(Func<string> msgFunc)
    {
      // msgFunc is called straight away, at the point of logging.
      EnqueueLog(new Log() { Message = msgFunc().ToString(), Type = LogType.Message });
    }

    public static void EnqueueLog(string message)
    {
      EnqueueLog(new Log() { Message = message, Type = LogType.Message });
    }

    static void EnqueueLog(Log log)
    {
    }

    public static void Clear()
    {
      logs.Clear();
    }
  }
}
