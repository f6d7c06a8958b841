using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal partial class DateTimeOperation : BinaryOperation
    {
        internal Parts _part;
        internal enum Parts { Year, Month, Day, Hour, Minute, Second, Millisecond }
        /// <summary>
        /// Year and month have no fixed tick length, so they map to 0. The other entries follow the
        /// order of Parts.
        /// </summary>
#if REPEATED_MEMBER
        internal static long[] TicksPerPart = new long[] { 0, 0,
            TimeSpan.TicksPerDay,
            TimeSpan.TicksPerHour,
            TimeSpan.TicksPerMinute,
            TimeSpan.TicksPerSecond,
            TimeSpan.TicksPerMillisecond };
#endif

#if REPEATED_MEMBER
        public DateTimeOperation(Column column1, Column column2, Parts part, Column resultColumn)
            : base(column1, column2, resultColumn)
        {
            _part = part;
        }
#endif

#if REPEATED_MEMBER
        public DateTimeOperation(string column1, string column2, Parts part, Column resultColumn)
            : base(column1, column2, resultColumn)
        {
            _part = part;
        }
#endif

#if REPEATED_MEMBER
        public DateTimeOperation(string column1, string column2, Parts part, string resultColumn)
            : base(column1, column2, resultColumn)
        {
            _part = part;
        }
#endif

        /// <summary>
        /// Results are shown as dates, whatever the stored type.
        /// </summary>
#if REPEATED_MEMBER
        public override Type GetResultDisplayType()
        {
            return typeof(DateTime);
        }
#endif

#if REPEATED_MEMBER
        public override string GetProperties()
        {
            string s = base.GetProperties();
            return String.Format("{0}partParam: {1}", String.IsNullOrEmpty(s) ? "" : s + ", ", _part);
        }
#endif

        /// <summary>
        /// The part is read from the properties that GetProperties wrote; one saved without it is
        /// taken as Day.
        /// </summary>
#if REPEATED_MEMBER
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match match = Regex.Match(info.OperationProperties ?? "", "(.*,\\s)?partParam:\\s(Year|Month|Day|Hour|Minute|Second|Millisecond)$");
            return Utils.GetOperation(info, new Type[] { typeof(string), typeof(string), typeof(Parts), typeof(string) }, new object[] { info.OperationColumns[0], info.OperationColumns[1], match.Success ? (Parts)Enum.Parse(typeof(Parts), match.Groups[2].Value) : DateTimeOperation.Parts.Day, info.FullName });
        }
#endif
    }
}
