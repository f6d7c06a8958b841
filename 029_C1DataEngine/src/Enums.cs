/*
 * Internal codes for comparison conditions and operators, and the public list of date and time
 * parts.
 */
using System;
using System.Dynamic;

namespace C1.DataEngine
{
    /// <summary>
    /// Numbered differently from ConditionOperator: Gt is 1 while GreaterThan is 3, so converting
    /// between them by cast does not match by name.
    /// </summary>
    internal enum ConditionCode
    {
        Eq = 0,
        Gt = 1,
        Lt = 2,
        Gte = 3,
        Lte = 4,
        Ne = 5,
        Cnt = 6,
        Nc = 7,
        Bw = 8,
        Ew = 9
    }
    internal enum ConditionOperator
    {
        None = 0,
        Equals = 1,
        NotEquals = 2,
        GreaterThan = 3,
        LessThan = 4,
        GreaterThanOrEqualTo = 5,
        LessThanOrEqualTo = 6,
        Contains = 7,
        DoesNotContain = 8,
        BeginsWith = 9,
        EndsWith = 10,
    }
    public enum DateTimeParts
    {
        Year = 0,
        Month = 1,
        Day = 2,
        DayOfYear = 3,
        DayOfWeek = 4,
        Hour = 5,
        Minute = 6,
        Second = 7,
        Millisecond = 8
    }  
}
