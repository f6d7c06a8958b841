namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;

    /// <summary>
    /// Provides the methods and properties required to format the content and position of data labels attached to an <see cref="IChart"/> entity.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartDataLabel : IStyleProvider
    {
        /// <summary>
        /// Gets or sets a string representing the default content of data labels.
        /// </summary>
        string Content { get; set; }

        /// <summary>
        /// Gets or sets the position of data labels.
        /// </summary>
        ChartLabelPosition Position { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether data labels are drawn with border.
        /// </summary>
        bool Border { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether data labels are drawn with connecting lines.
        /// </summary>
        bool ConnectingLine { get; set; }

        /// <summary>
        /// Gets or sets the offset in pixels from the default label position.
        /// </summary>
        int Offset { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether data labels are drawn even if they overlap other visual elements.
        /// </summary>
        ChartLabelOverlapping Overlapping { get; set; }

        /// <summary>
        /// Gets or sets a value determining the options for rendering labels in case they overlap
        /// </summary>
        ChartLabelOverlappingOptions OverlappingOptions { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether the point X or Y value, or both are shown.
        /// </summary>
        ContentOptions ContentOptions { get; set; }

        /// <summary>
        /// Gets or sets a value to rotate the label(s).
        /// </summary>
        int Angle { get; set; }

        /// <summary>
        /// Gets or sets the maximum width for labels, after which the content will be wrapped or trimmed.
        /// </summary>
        int MaxWidth { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of lines of wrapped text to display; sets the option to clip text at the specified height. 
        /// </summary>
        int MaxLines { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of labels shown, when not all labels can be shown due to plot width.
        /// </summary>
        int MaxAutoLabels { get; set; }
    }
}
