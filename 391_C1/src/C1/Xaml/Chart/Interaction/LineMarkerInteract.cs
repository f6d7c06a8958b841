namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Defines whether the <see cref="LineMarker"/> can be moved or dragged.
    /// </summary>
    public enum LineMarkerInteraction
    {
        /// <summary>The <see cref="LineMarker"/> is fixed and cannot be moved or dragged.</summary>
        None,
		/// <summary> The <see cref="LineMarker"/> can be moved.</summary>
        Move,
		/// <summary>The <see cref="LineMarker"/> can be dragged.</summary>
		Drag
    }

    /// <summary>
    /// Defines which lines in the <see cref="LineMarker"/> are visible.
    /// </summary>
    public enum LineMarkerLines
    {
        /// <summary>The line markers are not visible.</summary>
        None,
        /// <summary>Draw only the vertical line markers.</summary>
        Vertical,
        /// <summary>Draw only the horizontal line markers.</summary>
        Horizontal,
        /// <summary>Draw both line markers.</summary>
        Both
    }

    /// <summary>
    /// Defines the allowed alignment of the <see cref="LineMarker"/>
    /// that displays information about value of a datapoint.
    /// </summary>
    public enum LineMarkerAlignment
    {
        /// <summary>Align to left of datapoint.</summary>
        Left = 1,
        /// <summary>Align right of datapoint.</summary>
        Right = 0,
        /// <summary>Align to top of datapoint.</summary>
        Top = 6,
        /// <summary>Align to bottom of datapoint.</summary>
        Bottom = 4,
        /// <summary>Align to inside of plot rectangle.</summary>
        Auto = 2        
    }
}
