/*
 * Assembly-level attribute holding a reminder interval in days. The parameterless constructor uses
 * 45, and DefDays exposes that same constant so callers can read the default without an instance.
 */
using System;

namespace C1.Win
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    internal class C1ReminderAttribute : Attribute
    {
        public C1ReminderAttribute()
        {
            _Days = _defDays;
        }

        public C1ReminderAttribute(int days)
        {
            _Days = days;
        }

        public int Days
        {
            get { return _Days; }
        }

        public static int DefDays
        {
            get { return _defDays; }
        }

        private int _Days;
        private const int _defDays = 45;
    }
}
