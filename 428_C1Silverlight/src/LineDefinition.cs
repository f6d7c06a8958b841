using System.Windows;

namespace C1.Silverlight
{
    /// <summary>
    /// Specifies the Length to allot for a C1LinePanel line
    /// </summary>
    /// <remarks>
    /// Unlike Grid columns/rows, the length must
    /// be set to either Auto or *
    /// </remarks>
    public class LineDefinition
    {
        /// <summary>
        /// Gets or sets the Length to allot
        /// </summary>
        public GridLength Length { get; set; }
    }
}
