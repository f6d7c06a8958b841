namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Specifies the unit of measure of the given data.
    /// </summary>
    public enum GraphicsUnit
    {
        /// <summary>
        /// Indicates that a GraphicsPath contains shapes that have different units.
        /// </summary>
        Complex = -1,

        /// <summary>
        /// Specifies the world coordinate system unit as the unit of measure.
        /// </summary>
        World = 0,

        /// <summary>
        /// Specifies the display as the unit of measure.
        /// </summary>
        Display = 1,

        /// <summary>
        /// Specifies a device pixel as the unit of measure.
        /// </summary>
        Pixel = 2,

        /// <summary>
        /// Specifies a printer's point (1/72 inch) as the unit of measure.
        /// </summary>
        Point = 3,

        /// <summary>
        /// Specifies the inch as the unit of measure.
        /// </summary>
        Inch = 4,

        /// <summary>
        /// Specifies the document unit (1/300 inch) as the unit of measure.
        /// </summary>
        Document = 5,

        /// <summary>
        /// Specifies the millimeter as the unit of measure.
        /// </summary>
        Millimeter = 6
    }
}
