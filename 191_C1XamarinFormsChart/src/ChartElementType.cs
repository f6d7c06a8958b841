namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies chart's elements.
    /// </summary>
    public enum ChartElementType
    {
        /// <summary>
        /// Plot area element.
        /// </summary>
        PlotArea,
        /// <summary>
        /// X axis element.
        /// </summary>
        AxisX,
        /// <summary>
        /// Y axis element.
        /// </summary>
        AxisY,
        /// <summary>
        /// Chart area element.
        /// </summary>
        ChartArea,
        /// <summary>
        /// Legend element.
        /// </summary>
        Legend,
        /// <summary>
        /// Chart header element.
        /// </summary>
        Header,
        /// <summary>
        /// Chart footer element.
        /// </summary>
        Footer,

        // for hit-test
        /// <summary>
        /// Indicates that the element can be that of any type.
        /// </summary>
        Series,
        /// <summary>
        /// These last members carry no documentation comments. They follow Series in the block used
        /// for hit-testing.
        /// </summary>
        SeriesSymbol,
        DataLabel,
        /// <summary>
        /// None follows every other member, so its value is the largest in the enumeration.
        /// </summary>
        None
    }
}
