namespace C1.Web.MiviTo
{
    /// <summary>
    /// Indicates how to determine whether a mouse event occurred within a hot region based on the x,y coordinates of a mouse event.
    /// </summary>
    public enum AreaShapeEnum
    {
        /// <summary>
        /// A rectangular region.
        /// </summary>
        Rectangle,
        /// <summary>
        /// A circular region.
        /// </summary>
        Circle,
        /// <summary>
        /// A polygonal region.
        /// </summary>
        Polygon
    }
}
