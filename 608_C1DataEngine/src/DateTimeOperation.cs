using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal partial class DateTimeOperation : BinaryOperation
    {
        /// <summary>
        /// The table is filled once per type, before any instance is used.
        /// </summary>
        static DateTimeOperation()
        {
            // The table is indexed by part, and the first two entries are zero.
            TicksPerPart = new long[] { 0, 0, 864000000000, 36000000000, 600000000, 10000000, 10000 };
        }
        /// <summary>
        /// The part given here is stored and fixes which date/time part the operation works on.
        /// </summary>
        public DateTimeOperation(ColumnImpl column1, ColumnImpl column2, Parts part, string resultColumn)
            : base(column1, column2, resultColumn)
        {
            _part = part;
        }
        /// <summary>
        /// This constructor sets only the part, leaving columns and the result name to the base
        /// defaults.
        /// </summary>
        public DateTimeOperation(Parts part)
        {
            _part = part;
        }
        /// <summary>
        /// Results are shown as DateTime whatever the stored column type is.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            return typeof(DateTime);
        }
        /// <summary>
        /// Appends the part after any base properties, as in "partParam: Hour", so that it is
        /// saved and a cached result of another part is not taken for this one.
        /// </summary>
        public override string GetProperties()
        {
            string s = base.GetProperties();
            return string.Format("{0}partParam: {1}", string.IsNullOrEmpty(s) ? "" : s + ", ", _part);
        }
        /// <summary>
        /// Rebuilds the operation from stored metadata. The two operand columns are looked up by
        /// full name, and the argument types listed must match the four-argument constructor.
        /// The part is read from the properties; one saved without it is taken as Day.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match m = Regex.Match(info.OperationProperties ?? "", @"(.*,\s)?partParam:\s(Year|Month|Day|Hour|Minute|Second|Millisecond)$");
            return Utils.GetOperation(info,
                new Type[] { typeof(ColumnImpl), typeof(ColumnImpl), typeof(Parts), typeof(string) },
                new object[] { info.Meta.FindByFullname(info.OperationColumns[0]), info.Meta.FindByFullname(info.OperationColumns[1]), m.Success ? (Parts)Enum.Parse(typeof(Parts), m.Groups[2].Value) : Parts.Day, info.FullName });
        }
    }
}
