/*
 * Serializes access to groups of columns by taking .NET monitors on every column in a set, all or
 * none. A caller blocks in LockColumns until the whole set can be entered. Waiters sleep on a
 * shared object, and UnlockColumns wakes them after any release so each waiter retries its set.
 */
using System;
using System.Linq;
using System.Threading;

namespace C1.DataEngine
{
  internal static class Locker
  {
    static object LockObject = new object();
    static object TryLockObject = new object();

    /// <summary>
    /// Tries Monitor.TryEnter on each column. If any one fails, the monitors already taken are
    /// released again, so the caller either holds all of them or none. A null array counts as
    /// success. Monitors are reentrant, so a thread that already holds a column succeeds on it
    /// again.
    /// </summary>
    internal static bool TryLockColumns(ColumnImpl[] columns)
    {
      // Only one thread at a time attempts a set, so two callers cannot each take part of the
      // other's set.
      lock (TryLockObject)
      {
        if (columns == null) return true;
        var locked = new bool[columns.Length];
        for (int n = 0; n < columns.Length; n++)
          locked[n] = Monitor.TryEnter(columns[n]);
        if (locked.Contains(false))
        {
          for (int n = 0; n < columns.Length; n++)
          {
            if (locked[n]) Monitor.Exit(columns[n]);
          }
          return false;
        }
        return true;
      }
    }

    internal static void LockColumn(ColumnImpl column)
    {
      LockColumns(new[] { column });
    }

    internal static void UnlockColumn(ColumnImpl column)
    {
      UnlockColumns(new[] { column });
    }

    /// <summary>
    /// Monitor.Wait releases LockObject while sleeping, which lets UnlockColumns enter it and
    /// PulseAll the waiters. After waking, each waiter retries the whole set.
    /// </summary>
    internal static void LockColumns(ColumnImpl[] columns)
    {
      lock (LockObject)
      {
        while (!TryLockColumns(columns)) Monitor.Wait(LockObject);
      }
    }

    /// <summary>
    /// Must run on the thread that locked the columns, because Monitor.Exit throws
    /// SynchronizationLockException for a non-owner. A null array still pulses the waiters.
    /// </summary>
    internal static void UnlockColumns(ColumnImpl[] columns)
    {
      lock (LockObject)
      {
        if (columns != null)
        {
          for (int n = 0; n < columns.Length; n++) Monitor.Exit(columns[n]);
        }
        Monitor.PulseAll(LockObject);
      }
    }
  }
}
