namespace C1.TalleRen
{
    /// <summary>
    /// Specifies the type of a shape drawn within a report.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// No shape is available.
        /// </summary>
        None,

        /// <summary>
        /// Line shape. To draw lines, TalleRen.Graph.DrawLine is typically used.
        /// </summary>
        Line,

        /// <summary>
        /// Isosceles triangle shape, with base (width) half of height.
        /// </summary>
        IsoscelesTriangle,

        /// <summary>
        /// Right triangle shape.
        /// </summary>
        RightTriangle,

        /// <summary>
        /// Rectangle shape.
        /// </summary>
        Rectangle,

        /// <summary>
        /// Ellipse shape.
        /// </summary>
        Ellipse,

        /// <summary>
        /// Arc shape.
        /// </summary>
        Arc,

        /// <summary>
        /// Pie shape.
        /// </summary>
        Pie,
    }
}
