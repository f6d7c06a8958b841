namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies the mode of animation effects.
    /// </summary>
    public enum AnimationMode
    {
        /// <summary>
        /// All data points are animated in the same way.
        /// </summary>
        All = 0,

        /// <summary>
        /// Data points are animated in sequence.
        /// </summary>
        Point = 1,

        /// <summary>
        /// Series are animated in sequence.
        /// </summary>
        Series = 2
    }

    /// <summary>
    /// Specifies the class of elements to which annotation will be attached.
    /// </summary>
    public enum AnnotationAttachment
    {
        /// <summary>
        /// Attach annotation to the series object (inside the plot area).
        /// </summary>
        DataIndex = 0,

        /// <summary>
        /// Attach annotation to the series object at specified data coordinate (inside the plot area).
        /// </summary>
        DataCoordinate = 1,

        /// <summary>
        /// Attach annotation to the KnownObject or axis object (inside or outside the plot area).
        /// </summary>
        Relative = 2,

        /// <summary>
        /// Attach annotation to specified coordinate absolutely.
        /// </summary>
        Absolute = 3
    }

    /// <summary>
    /// Specifies the annotation position in relation to specific point of coordinate.
    /// </summary>
    public enum AnnotationPosition
    {
        /// <summary>
        /// Center position of x-and-y axis.
        /// </summary>
        Center = 0,

        /// <summary>
        /// Top center position of y-axis.
        /// </summary>
        Top = 1,

        /// <summary>
        /// Bottom center position of y-axis.
        /// </summary>
        Bottom = 2,

        /// <summary>
        /// Middle Left position of x-axis.
        /// </summary>
        Left = 4,

        /// <summary>
        /// Middle Right position of x-axis.
        /// </summary>
        Right = 8
    }

    /// <summary>
    /// Specifies the strategy of click action for nested series.
    /// </summary>
    public enum ClickAction
    {
        /// <summary>
        /// Select specific point or series.
        /// </summary>
        Select = 0,

        /// <summary>
        /// Open the next level which is the corresponding source collection's element.
        /// </summary>
        Open = 1,

        /// <summary>
        /// Toggle the selection state of specific point or series.
        /// </summary>
        Toggle = 2
    }
    /// <summary>
    /// Specifies the cloud types.
    /// </summary>
    public enum CloudTypes
    {
        /// <summary>
        /// Microsoft Azure cloud storage.
        /// </summary>
        Azure = 0,
        /// <summary>
        /// Amazon Web Services.
        /// </summary>
        AWS = 1,
        /// <summary>
        /// DropBox cloud storage.
        /// </summary>
        DropBox = 2,
        /// <summary>
        /// GoogleDrive cloud storage.
        /// </summary>
        GoogleDrive = 3,
        /// <summary>
        /// One Drive Cloud storage.
        /// </summary>
        OneDrive = 4,
        /// <summary>
        /// Project resides in Local server.
        /// </summary>
        LocalStorage = 5
    }
    /// <summary>
    /// Specifies the predefined Code 128 code set.
    /// </summary>
    public enum Brisaren28CodeSet
    {
        /// <summary>
        /// Automatically select the most suitable code set.
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Code set A: uppercase letters, digits and control characters.
        /// </summary>
        A = 1,
        /// <summary>
        /// Code set B: uppercase and lowercase letters and digits.
        /// </summary>
        B = 2,
        /// <summary>
        /// Code set C: pairs of digits.
        /// </summary>
        C = 3
    }

    /// <summary>
    /// Specifies DataView sorting behavior with respect to null values.
    /// </summary>
    public enum CollectionViewSortNulls
    {
        /// <summary>
        /// Keep null values at the beginning or at the end, depending on whether ascending or descending sort order is used.
        /// </summary>
        Natural = 0,

        /// <summary>
        /// Place null values at the beginning of the sorted data.
        /// </summary>
        First = 1,

        /// <summary>
        /// Place null values at the end of the sorted data.
        /// </summary>
        Last = 2
    }

    /// <summary>
    /// Specifies Data Matrix version.
    /// </summary>
    public enum DataMatrixVersion
    {
        /// <summary>
        /// Allow all symbol sizes for encodation, ECC 000 - 140.
        /// </summary>
        Ecc000 = 0,

        /// <summary>
        /// Fixed symbol size, ECC 050.
        /// </summary>
        Ecc050 = 1,

        /// <summary>
        /// Fixed symbol size, ECC 080.
        /// </summary>
        Ecc080 = 2,

        /// <summary>
        /// Fixed symbol size, ECC 100.
        /// </summary>
        Ecc100 = 3,

        /// <summary>
        /// Fixed symbol size, ECC 140.
        /// </summary>
        Ecc140 = 4
    }

    /// <summary>
    /// Specifies capabilities of date selection. 
    /// </summary>
    public enum DateSelectionMode
    {
        /// <summary>
        /// No selection allowed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Only days can be selected. 
        /// </summary>
        Day = 1,

        /// <summary>
        /// Only months can be selected. Clicking a day cell selects the entire month. 
        /// </summary>
        Month = 2,

        /// <summary>
        /// The user can select multiple days in the calendar by clicking and dragging the mouse. 
        /// </summary>
        Range = 3
    }

    /// <summary>
    /// Specifies the Data Matrix ECC 000 - ECC 140 symbol size.
    /// </summary>
    public enum Ecc000_140SymbolSize
    {
        /// <summary>
        /// Automatically select the most suitable square size.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// 9x9 square symbol size.
        /// </summary>
        Square9 = 1,

        /// <summary>
        /// 11x11 square symbol size.
        /// </summary>
        Square11 = 2,

        /// <summary>
        /// 13x13 square symbol size.
        /// </summary>
        Square13 = 3,

        /// <summary>
        /// 15x15 square symbol size.
        /// </summary>
        Square15 = 4,

        /// <summary>
        /// 17x17 square symbol size.
        /// </summary>
        Square17 = 5,

        /// <summary>
        /// 19x19 square symbol size.
        /// </summary>
        Square19 = 6,

        /// <summary>
        /// 21x21 square symbol size.
        /// </summary>
        Square21 = 7,

        /// <summary>
        /// 23x23 square symbol size.
        /// </summary>
        Square23 = 8,

        /// <summary>
        /// 25x25 square symbol size.
        /// </summary>
        Square25 = 9,

        /// <summary>
        /// 27x27 square symbol size.
        /// </summary>
        Square27 = 10,

        /// <summary>
        /// 29x29 square symbol size.
        /// </summary>
        Square29 = 11,

        /// <summary>
        /// 31x31 square symbol size.
        /// </summary>
        Square31 = 12,

        /// <summary>
        /// 33x33 square symbol size.
        /// </summary>
        Square33 = 13,

        /// <summary>
        /// 35x35 square symbol size.
        /// </summary>
        Square35 = 14,

        /// <summary>
        /// 37x37 square symbol size.
        /// </summary>
        Square37 = 15,

        /// <summary>
        /// 39x39 square symbol size.
        /// </summary>
        Square39 = 16,

        /// <summary>
        /// 41x41 square symbol size.
        /// </summary>
        Square41 = 17,

        /// <summary>
        /// 43x43 square symbol size.
        /// </summary>
        Square43 = 18,

        /// <summary>
        /// 45x45 square symbol size.
        /// </summary>
        Square45 = 19,

        /// <summary>
        /// 47x47 square symbol size.
        /// </summary>
        Square47 = 20,

        /// <summary>
        /// 49x49 square symbol size.
        /// </summary>
        Square49 = 21
    }

    /// <summary>
    /// Specifies the Data Matrix ECC 200 encoding mode.
    /// </summary>
    public enum Ecc200EncodingMode
    {
        /// <summary>
        /// Data is automatically encoded as efficiently as possible.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Data is encoded in ASCII format, ASCII digits are encoded in two digits per codeword, all other ASCII characters are encoded as one codeword each.
        /// </summary>
        Ascii = 1,

        /// <summary>
        /// Alphanumeric data is encoded using a scheme specifically designed for coding of uppercase alphanumeric data. Three characters are encoded into two codewords.
        /// </summary>
        C40 = 2,

        /// <summary>
        /// Alphanumeric data is encoded using a scheme specifically designed for coding of lowercase alphanumeric data.
        /// </summary>
        Text = 3,

        /// <summary>
        /// Alphanumeric data is encoded using a scheme specifically designed for coding of X12 EDI data. Compaction of the X12 character set is identical to that for C40 encodation except that segment, record and field separators are encoded in place of upper case nodes.
        /// </summary>
        X12 = 4,

        /// <summary>
        /// Encodation of data in six bit values.
        /// </summary>
        Edifact = 5,

        /// <summary>
        /// Encodation of data in bytes (8 bits per character as used normally by computers).
        /// </summary>
        Base256 = 6
    }

    /// <summary>
    /// Specifies the Data Matrix ECC 200 symbol size.
    /// </summary>
    public enum Ecc200SymbolSize
    {
        /// <summary>
        /// Automatically select the most suitable square size.
        /// </summary>
        SquareAuto = 0,

        /// <summary>
        /// Automatically select the most suitable rectangular size.
        /// </summary>
        RectangularAuto = 1,

        /// <summary>
        /// 10x10 square symbol size.
        /// </summary>
        Square10 = 2,

        /// <summary>
        /// 12x12 square symbol size.
        /// </summary>
        Square12 = 3,

        /// <summary>
        /// 14x14 square symbol size.
        /// </summary>
        Square14 = 4,

        /// <summary>
        /// 16x16 square symbol size.
        /// </summary>
        Square16 = 5,

        /// <summary>
        /// 18x18 square symbol size.
        /// </summary>
        Square18 = 6,

        /// <summary>
        /// 20x20 square symbol size.
        /// </summary>
        Square20 = 7,

        /// <summary>
        /// 22x22 square symbol size.
        /// </summary>
        Square22 = 8,

        /// <summary>
        /// 24x24 square symbol size.
        /// </summary>
        Square24 = 9,

        /// <summary>
        /// 26x26 square symbol size.
        /// </summary>
        Square26 = 10,

        /// <summary>
        /// 32x32 square symbol size.
        /// </summary>
        Square32 = 11,

        /// <summary>
        /// 36x36 square symbol size.
        /// </summary>
        Square36 = 12,

        /// <summary>
        /// 40x40 square symbol size.
        /// </summary>
        Square40 = 13,

        /// <summary>
        /// 44x44 square symbol size.
        /// </summary>
        Square44 = 14,

        /// <summary>
        /// 48x48 square symbol size.
        /// </summary>
        Square48 = 15,

        /// <summary>
        /// 52x52 square symbol size.
        /// </summary>
        Square52 = 16,

        /// <summary>
        /// 64x64 square symbol size.
        /// </summary>
        Square64 = 17,

        /// <summary>
        /// 72x72 square symbol size.
        /// </summary>
        Square72 = 18,

        /// <summary>
        /// 80x80 square symbol size.
        /// </summary>
        Square80 = 19,

        /// <summary>
        /// 88x88 square symbol size.
        /// </summary>
        Square88 = 20,

        /// <summary>
        /// 96x96 square symbol size.
        /// </summary>
        Square96 = 21,

        /// <summary>
        /// 104x104 square symbol size.
        /// </summary>
        Square104 = 22,

        /// <summary>
        /// 120x120 square symbol size.
        /// </summary>
        Square120 = 23,

        /// <summary>
        /// 132x132 square symbol size.
        /// </summary>
        Square132 = 24,

        /// <summary>
        /// 144x144 square symbol size.
        /// </summary>
        Square144 = 25,

        /// <summary>
        /// 8x18 rectangular symbol size.
        /// </summary>
        Rectangular8x18 = 26,

        /// <summary>
        /// 8x32 rectangular symbol size.
        /// </summary>
        Rectangular8x32 = 27,

        /// <summary>
        /// 12x26 rectangular symbol size.
        /// </summary>
        Rectangular12x26 = 28,

        /// <summary>
        /// 12x36 rectangular symbol size.
        /// </summary>
        Rectangular12x36 = 29,

        /// <summary>
        /// 16x36 rectangular symbol size.
        /// </summary>
        Rectangular16x36 = 30,

        /// <summary>
        /// 16x48 rectangular symbol size.
        /// </summary>
        Rectangular16x48 = 31
    }

    /// <summary>
    /// Specifies the type of column filter.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Does not show any filter in the column header.
        /// </summary>
        None = 0,

        /// <summary>
        /// Displays a conditional filter ('Greater than', 'Contains', etc.) based on the cell type (numeric, string, etc.).
        /// </summary>
        Condition = 1,

        /// <summary>
        /// Displays a list of values from the column. Items are sorted in the list as strings, using current culture.
        /// </summary>
        Value = 2,

        /// <summary>
        /// Displays all filtering.
        /// </summary>
        Both = 3
    }

    /// <summary>
    /// Used to determine whether the data is rendered horizontally or vertically.
    /// </summary>
    public enum FlowDirection
    {
        /// <summary>
        /// The left edge of laid out content is at the left edge of the element.
        /// </summary>
        LeftToRight = 0,

        /// <summary>
        /// The top edge of laid out content is at the top edge of the element and flows down.
        /// </summary>
        TopToDown = 1,

        /// <summary>
        /// The right edge of laid out content is at the right edge of the element.
        /// </summary>
        RightToLeft = 2,

        /// <summary>
        /// The bottom edge of laid out content is at the bottom edge of the element and flows up.
        /// </summary>
        BottomToUp = 3
    }
    /// <summary>
    ///  Specifies the shape of the funnel chart.
    /// </summary>
    public enum FunnelType
    {
        /// <summary>
        /// The bars are rendered as trapezoids.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The bars are rendered as rectangular.
        /// </summary>
        Rectangle = 1
    }

    /// <summary>
    /// Specifies the direction in which the gauge values increase.
    /// </summary>
    public enum GaugeDirection
    {
        /// <summary>
        /// Values increase left-to-right.
        /// </summary>
        Right = 0,

        /// <summary>
        /// Values increase right-to-left
        /// </summary>
        Left = 1,

        /// <summary>
        /// Values increase down-to-up.
        /// </summary>
        Up = 2,

        /// <summary>
        /// Values increase up-to-down.
        /// </summary>
        Down = 3
    }

    /// <summary>
    /// Specifies option of linkage flag to indicate whether GS1 DataBar symbol (1x narrow or 1x stacked) acts as an 'Ordinary' barcode or as a Composite symbol's linear barcode.
    /// </summary>
    public enum Gs1DataBarLinkageVersion
    {
        /// <summary>
        /// Ordinary barcode.
        /// </summary>
        Cca = 0,

        /// <summary>
        /// Composite bar code.
        /// </summary>
        Ccb = 1
    }
}
