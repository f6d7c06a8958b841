namespace C1.Xamarin.Forms.Chart.Interaction
{
    /// <summary>
    /// Internal, so it can change without affecting code outside the assembly.
    /// </summary>
    enum DragElement
    {
        None = 0,
        Content = 1,
        Lines = 2
    }

    /// <summary>
    /// Specifies the alignment for label content plane when using a label marker
    /// </summary>
    public enum LineMarkerAlignment
    {
        /// <summary>
        /// Vertically aligns LineMarker Content to the right
        /// </summary>
        Right = 0x00,
        /// <summary>
        /// Aligns label content plane to the left
        /// </summary>
        Left = 0x01,
        /// <summary>
        /// Aligns label content plane automatically
        /// </summary>
        Auto = 0x02,
        /// <summary>
        /// Aligns label content plane at the bottom
        /// </summary>
        Bottom = 0x04,
        /// <summary>
        /// Aligns label content plane at the top
        /// </summary>
        Top = 0x06
    }

    /// <summary>
    /// Specifies whether or not the LineMarker responds to selection by changing its appearance and what concept regarding selection is used.
    /// </summary>
    public enum LineMarkerInteraction
    {
        /// <summary>
        /// LineMarker does not respond to selection at all, position is set explicitly.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// LineMarker's position is changed only when mouse hovers over it or selecting within, ideally to mouse position, i.e. hovering over the chart will result in moving LineMarker to the mouse position.
        /// </summary>
        Move = 0x01,
        /// <summary>
        /// LineMarker's position is changed by dragging it.
        /// </summary>
        Drag = 0x02
    }

    /// <summary>
    /// Represent the markers that are visible when setting line markers as lines
    /// </summary>
    public enum LineMarkerLines
    {
        /// <summary>
        /// None is 0, which is also the value of an unset LineMarkerLines.
        /// </summary>
        None = 0x00,
        Vertical = 0x01,
        Horizontal = 0x02,
        /// <summary>
        /// Both is 3, the OR of Vertical (1) and Horizontal (2), so a bit test for either line also
        /// matches Both.
        /// </summary>
        Both = 0x03
    }
}
