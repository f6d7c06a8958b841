namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Defines the interface for filter. (Deprecated)
    /// </summary>
    [System.Obsolete("Use DataGridFilterType instead.", true)]
    public enum FilterType
    {
        /// <summary>
        /// The filter of check box type.
        /// </summary>
        CheckBox = DataGridFilterType.CheckBox,
#pragma warning disable CS0612
        /// <summary>
        /// The filter of combo box type.
        /// </summary>
        [System.Obsolete("Use MultiValue instead.", true)]
        ComboBox = DataGridFilterType.ComboBox,
#pragma warning restore CS0612
        /// <summary>
        /// The filter of multi value box type.
        /// </summary>
        MultiValue = DataGridFilterType.MultiValue,
        /// <summary>
        /// The filter of date time type.
        /// </summary>
        DateTime = DataGridFilterType.DateTime,
#pragma warning disable CS0612
        /// <summary>
        /// The filter of image type. No longer used.
        /// </summary>
        [System.Obsolete("This field is not longer used.", true)]
        Image = DataGridFilterType.Image,
#pragma warning restore CS0612
        /// <summary>
        /// The filter of numeric type.
        /// </summary>
        Numeric = DataGridFilterType.Numeric,
        /// <summary>
        /// The filter of text type.
        /// </summary>
        Text = DataGridFilterType.Text,
        /// <summary>
        /// The filter field is custom created, that can be used for custom editor.
        /// </summary>
        Other = DataGridFilterType.Other 
    }

    /// <summary>
    /// Specifies how the column filter value is combined with the next value. (Deprecated)
    /// </summary>
    [System.Obsolete("Use DataGridFilterCombination instead.", true)]
    public enum FilterCombination
    {
        /// <summary>
        /// No combination.
        /// </summary>
        None = 0,
        /// <summary>
        /// Both conditions must hold.
        /// </summary>
        And = 1,
        /// <summary>
        /// Either condition must hold.
        /// </summary>
        Or = 2
    }

    /// <summary>
    /// Determines the filter operation for column filtering. (Deprecated)
    /// </summary>
    [System.Obsolete("Use DataGridFilterOperation instead.", true)]
    public enum FilterOperation
    {
        /// <summary>
        /// The value contains the filter text.
        /// </summary>
        Contains = 0,
        /// <summary>
        /// The value equals the filter value.
        /// </summary>
        Equal = 1,
        /// <summary>
        /// The value is greater than the filter value.
        /// </summary>
        GreaterThan = 2,
        /// <summary>
        /// The value is greater than or equal to the filter value.
        /// </summary>
        GreaterThanOrEqual = 3,
        /// <summary>
        /// The value is empty.
        /// </summary>
        IsEmpty = 4,
        /// <summary>
        /// The value is not empty.
        /// </summary>
        IsNotEmpty = 5,
        /// <summary>
        /// The value is one of the specified values.
        /// </summary>
        IsOneOf = 6,
        /// <summary>
        /// The value is less than the filter value.
        /// </summary>
        LessThan = 7,
        /// <summary>
        /// The value is less than or equal to the filter value.
        /// </summary>
        LessThanOrEqual = 8,
        /// <summary>
        /// The value differs from the filter value.
        /// </summary>
        NotEqual = 9,
        /// <summary>
        /// The value starts with the filter text.
        /// </summary>
        StartsWith = 10,
        /// <summary>
        /// All data is shown.
        /// </summary>
        All = 11,
        /// <summary>
        /// All data is hidden.
        /// </summary>
        None = 12,
        /// <summary>
        /// Some data is shown.
        /// </summary>
        Some = 13
    }

    /// <summary>
    /// Specifies how the grid contents can be dragged. (Deprecated)
    /// </summary>
    [System.Obsolete("Use DataGridScrollMode instead.", true)]
    public enum C1DataGridScrollMode
    {
        /// <summary>
        /// The grid scrolls its contents while tracking.
        /// </summary>
        RealTime = 0,
        /// <summary>
        /// The grid scrolls its contents after tracking.
        /// </summary>
        Deferred = 1
    }

    /// <summary>
    /// Specifies how the date time column creates a cell editing element. (Deprecated)
    /// </summary>
    [System.Obsolete("Use DataGridDateTimeColumnEditMode instead.", true)]
    public enum C1DateTimeColumnEditMode
    {
        /// <summary>
        /// Date editor.
        /// </summary>
        Date = 0,
        /// <summary>
        /// Time editor.
        /// </summary>
        Time = 1,
        /// <summary>
        /// Date and time editor.
        /// </summary>
        DateTime = 2,
        /// <summary>
        /// Custom editing element.
        /// </summary>
        Custom = 3
    }
}
