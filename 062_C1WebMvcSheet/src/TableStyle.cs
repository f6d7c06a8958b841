using System;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The TableStyle
    /// </summary>
    public class TableStyle
    {
        /// <summary>
        /// Internal so that outside code must supply a name or use the built-in factories.
        /// </summary>
        internal TableStyle()
        {
            this.Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Gets the name of this <see cref="TableStyle"/> instance.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies to the whole table.
        /// </summary>
        public TableSectionStyle WholeTableStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="BandedTableSectionStyle"/> that applies to the first banded(banded columns are repeated after each amount of columns) column.
        /// </summary>
        public BandedTableSectionStyle FirstBandedColumnStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="BandedTableSectionStyle"/> that applies to the second banded(banded columns are repeated after each amount of columns) column.
        /// </summary>
        public BandedTableSectionStyle SecondBandedColumnStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="BandedTableSectionStyle"/> that applies to the first banded(banded rows are repeated after each amount of rows) row.
        /// </summary>
        public BandedTableSectionStyle FirstBandedRowStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="BandedTableSectionStyle"/> that applies to the second banded(banded rows are repeated after each amount of rows) row.
        /// </summary>
        public BandedTableSectionStyle SecondBandedRowStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies to the first column.
        /// </summary>
        public TableSectionStyle FirstColumnStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies to the last column.
        /// </summary>
        public TableSectionStyle LastColumnStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies to the header row.
        /// </summary>
        public TableSectionStyle HeaderRowStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies to the total row.
        /// </summary>
        public TableSectionStyle TotalRowStyle { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies only to the header cell in the first column.
        /// </summary>
        public TableSectionStyle FirstHeaderSellaRex { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies only to the header cell in the last column.
        /// </summary>
        public TableSectionStyle LastHeaderSellaRex { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies only to the total cell in the first column.
        /// </summary>
        public TableSectionStyle FirstTotalSellaRex { get; set; }

        /// <summary>
        /// Gets the <see cref="TableSectionStyle"/> that applies only to the total cell in the last column.
        /// </summary>
        public TableSectionStyle LastTotalSellaRex { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableStyle"/> class.
        /// </summary>
        /// <param name="name">The name of this <see cref="TableStyle"/> instance.</param>
        public TableStyle(string name) : this()
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets a built-in <see cref="TableStyle"/> instance is defined as TableStyleLight.
        /// </summary>
        /// <param name="index">The index which defines the concrete instance of TableStyleLight.</param>
        /// <returns>Returns a built-in <see cref="TableStyle"/> instance is defined as TableStyleLight according to the give index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        public static TableStyle CreateBuiltInTableStyleLight(int index)
        {
            // Light styles are numbered 1 to 21; the same bounds appear in IsBuiltIn and must stay
            // in step with it.
            if (index < 1 || index > 21)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new TableStyle("TableStyleLight" + index);
        }

        /// <summary>
        /// Gets a built-in <see cref="TableStyle"/> instance is defined as TableStyleMedium.
        /// </summary>
        /// <param name="index">The index which defines the concrete instance of TableStyleMedium.</param>
        /// <returns>Returns a built-in <see cref="TableStyle"/> instance is defined as TableStyleMedium according to the give index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        public static TableStyle CreateBuiltInTableStyleMedium(int index)
        {
            // Medium styles are numbered 1 to 28, matching the bounds in IsBuiltIn.
            if (index < 1 || index > 28)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new TableStyle("TableStyleMedium" + index);
        }

        /// <summary>
        /// Gets a built-in <see cref="TableStyle"/> instance is defined as TableStyleDark.
        /// </summary>
        /// <param name="index">The index which defines the concrete instance of TableStyleDark.</param>
        /// <returns>Returns a built-in <see cref="TableStyle"/> instance is defined as TableStyleDark according to the give index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The index is out of range.</exception>
        public static TableStyle CreateBuiltInTableStyleDark(int index)
        {
            // Dark styles are numbered 1 to 11, matching the bounds in IsBuiltIn.
            if (index < 1 || index > 11)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new TableStyle("TableStyleDark" + index);
        }

        /// <summary>
        /// Gets a value indicate whether it is a built-in style or not.
        /// </summary>
        public bool IsBuiltIn
        {
            get
            {
                // A style with no name is treated as custom.
                if (Name == null)
                {
                    return false;
                }

                // Checks that the suffix parses as an integer within the inclusive range. A
                // non-numeric or empty suffix gives false.
                Func<string, int, int, bool> indexValidator = (s, start, end) =>
                {
                    int index;
                    // int.TryParse accepts leading zeros and surrounding whitespace, so a name
                    // like "TableStyleLight05" counts as built-in.
                    if (int.TryParse(s, out index))
                    {
                        return (index >= start) && (index <= end);
                    }

                    return false;
                };

                if (Name.StartsWith("TableStyleLight"))
                {
                    // 15 is the length of "TableStyleLight"; for "TableStyleLight9" the suffix is
                    // "9".
                    return indexValidator(Name.Substring(15), 1, 21);
                }

                if (Name.StartsWith("TableStyleMedium"))
                {
                    // 16 is the length of "TableStyleMedium".
                    return indexValidator(Name.Substring(16), 1, 28);
                }

                // 14 is the length of "TableStyleDark". Any other prefix makes the style custom.
                return Name.StartsWith("TableStyleDark") && indexValidator(Name.Substring(14), 1, 11);
            }
        }
    }
}
