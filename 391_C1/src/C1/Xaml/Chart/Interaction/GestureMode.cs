namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Specifies the kind of zooming performed with the mouse.
    /// </summary>
    public enum GestureMode
    {
        /// <summary>Neither axis can be zoomed with the mouse.</summary>
        None = 0,
        /// <summary>Only the X axis can be zoomed with the mouse.</summary>
        X = 1,
        /// <summary>Only the Y axis can be zoomed with the mouse.</summary>
        Y = 2,
        /// <summary>Both the X and Y axes can be zoomed with the mouse.</summary>
        XY = 3,
    }
}
