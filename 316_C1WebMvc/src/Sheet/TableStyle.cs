using System;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Style for one section of a table; border fields are strings and are passed on without
    /// validation.
    /// </summary>
    public class TableSectionStyle : SellaRex
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the horizontal border's color in the table section.
        /// </summary>
        [C1Ignore]
        public string BorderHorizontalColor { get; set; }

        /// <summary>
        /// Gets or sets the horizontal border's style in the table section.
        /// </summary>
        [C1Ignore]
        public string BorderHorizontalStyle { get; set; }

        /// <summary>
        /// Gets or sets the horizontal border's width in the table section.
        /// </summary>
        [C1Ignore]
        public string BorderHorizontalWidth { get; set; }

        /// <summary>
        /// Gets or sets the vertical border's color in the table section.
        /// </summary>
        [C1Ignore]
        public string BorderVerticalColor { get; set; }

        /// <summary>
        /// Gets or sets the vertical border's style in the table section.
        /// </summary>
        [C1Ignore]
        public string BorderVerticalStyle { get; set; }

        /// <summary>
        /// Gets or sets the vertical border's width in the table section.
        /// </summary>
        [C1Ignore]
        public string BorderVerticalWidth { get; set; }

        public TableSectionStyle()
        {

        }
    }

    /// <summary>
    /// Define the custom table style.
    /// </summary>
    public class TableStyle
    {
        /// <summary>
        /// Internal, so outside code must use the named constructor or a built-in factory and a
        /// style always has a name.
        /// </summary>
        internal TableStyle()
        {
            Initialize();
        }
        
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the name of table style.
        /// </summary>
        [C1Ignore]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets style of the whole table.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle WholeTableStyle { get; set; }

        /// <summary>
        /// Gets or sets banded column style of table first column.
        /// </summary>
        [C1Ignore]
        public BandedTableSectionStyle FirstBandedColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets banded column style of table second column.
        /// </summary>
        [C1Ignore]
        public BandedTableSectionStyle SecondBandedColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets banded row style of table first row.
        /// </summary>
        [C1Ignore]
        public BandedTableSectionStyle FirstBandedRowStyle { get; set; }

        /// <summary>
        /// Gets or sets banded row style of table second row.
        /// </summary>
        [C1Ignore]
        public BandedTableSectionStyle SecondBandedRowStyle { get; set; }

        /// <summary>
        /// Gets or sets style of table first column.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle FirstColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets style of table last column.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle LastColumnStyle { get; set; }

        /// <summary>
        /// Gets or sets style of table header row.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle HeaderRowStyle { get; set; }

        /// <summary>
        /// Gets or sets style of table total row.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle TotalRowStyle { get; set; }

        /// <summary>
        /// Gets or sets style of table first header cell.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle FirstHeaderSellaRex { get; set; }

        /// <summary>
        /// Gets or sets style of table last header cell.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle LastHeaderSellaRex { get; set; }

        /// <summary>
        /// Gets or sets style of table first total cell.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle FirstTotalSellaRex { get; set; }

        /// <summary>
        /// Gets or sets style of table last total cell.
        /// </summary>
        [C1Ignore]
        public TableSectionStyle LastTotalSellaRex { get; set; }

        /// <summary>
        /// Create a custom table style.
        /// </summary>
        /// <param name="name">Specify the name of the custom table style.</param>
        public TableStyle(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Valid light indexes are 1 to 21; for example, index 3 gives the name "TableStyleLight3".
        /// Anything else throws.
        /// </summary>
        public static TableStyle CreateBuiltInTableStyleLight(int index)
        {
            if (index < 1 || index > 21)
                throw new ArgumentOutOfRangeException();
            return new TableStyle("TableStyleLight" + index);
        }

        /// <summary>
        /// Valid medium indexes are 1 to 28, matching the bound that IsBuiltIn checks.
        /// </summary>
        public static TableStyle CreateBuiltInTableStyleMedium(int index)
        {
            if (index < 1 || index > 28)
                throw new ArgumentOutOfRangeException();
            return new TableStyle("TableStyleMedium" + index);
        }
        
        /// <summary>
        /// Valid dark indexes are 1 to 11, matching the bound that IsBuiltIn checks.
        /// </summary>
        public static TableStyle CreateBuiltInTableStyleDark(int index)
        {
            if (index < 1 || index > 11)
                throw new ArgumentOutOfRangeException();
            return new TableStyle("TableStyleDark" + index);
        }

        /// <summary>
        /// True only for names made of a known prefix followed by an in-range integer, such as
        /// "TableStyleMedium9". A name like "TableStyleMedium29" or "TableStyleDarkX" gives false.
        /// </summary>
        public bool IsBuiltIn
        {
            get
            {
                if (Name == null)
                    return false;
                // Returns false when the suffix does not parse, so an empty suffix or trailing
                // text is rejected.
                Func<string, int, int, bool> checkBound = (s, start, end) =>
                    {
                        int i;
                        if (!int.TryParse(s, out i))
                            return false;
                        return i >= start && i <= end;
                    };
                // Each Substring length equals its prefix length (15, 16, 14); keep them in step
                // if a prefix changes.
                if (Name.StartsWith("TableStyleLight"))
                    return checkBound(Name.Substring(15), 1, 21);
                else if (Name.StartsWith("TableStyleMedium"))
                    return checkBound(Name.Substring(16), 1, 28);
                else if (Name.StartsWith("TableStyleDark"))
                    return checkBound(Name.Substring(14), 1, 11);
                return false;
            }
        }
    }
}
