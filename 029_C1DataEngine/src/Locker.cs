/*
 * Takes monitor locks on a set of column objects on an all-or-nothing basis. TryLockColumns
 * attempts each column once without blocking. LockColumns waits on a shared object and retries
 * until the whole set is held. UnlockColumns releases the set and wakes every waiting caller so
 * each retries.
 */
using System.Linq;
using System.Threading;

namespace C1.DataEngine
{
    internal static class Locker
    {
        private static object LockObject = new object();
        private static object TryLockObject = new object();

        internal static bool TryLockColumns(ColumnImpl[] columns)
        {
            lock (TryLockObject)
            {
                // A null array counts as success, with nothing locked.
                if (columns == null)
                    return true;

                bool[] aLocks = new bool[columns.Length];
                for (int c = 0; c < columns.Length; ++c)
                    aLocks[c] = Monitor.TryEnter((object)columns[c]);

                // If any single attempt failed, the monitors already acquired are released, so a
                // partial set is never kept.
                if (aLocks.Contains(false))
                {
                    for (int c = 0; c < columns.Length; ++c)
                        if (aLocks[c])
                            Monitor.Exit((object)columns[c]);
                    return false;
                }
                return true;
            }
        }

        internal static void LockColumn(ColumnImpl column)
        {
            LockColumns(new ColumnImpl[] { column });
        }

        internal static void UnlockColumn(ColumnImpl column)
        {
            UnlockColumns(new ColumnImpl[] { column });
        }

        internal static void LockColumns(ColumnImpl[] columns)
        {
            lock (LockObject)
            {
                while (!TryLockColumns(columns))
                {
                    // Wait releases LockObject until UnlockColumns pulses, then the whole set is
                    // tried again.
                    Monitor.Wait(LockObject);
                }
            }
        }

        internal static void UnlockColumns(ColumnImpl[] columns)
        {
            lock (LockObject)
            {
                if (columns != null)
                {
                    for (int c = 0; c < columns.Length; ++c)
                        Monitor.Exit((object)columns[c]);
                }
                // PulseAll rather than Pulse, because waiters want different column sets and any
                // of them may now succeed.
                Monitor.PulseAll(LockObject);
            }
        }


    }
}
