using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// This interface provide information about the borders of a rectangle.
    /// <seealso cref="C1TableCell"/>
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IBorder
    {
        /// <summary>
        /// Left line style..
        /// </summary>
        ILine Left { get; set; }
        /// <summary>
        /// Top line style.
        /// </summary>
        ILine Top { get; set; }
        /// <summary>
        /// Right line style.
        /// </summary>
        ILine Right { get; set; }
        /// <summary>
        /// Bottom line style.
        /// </summary>
        ILine Bottom { get; set; }
        /// <summary>
        /// Corner radius of borders.
        /// </summary>
        CornerRadius CornerRadius { get; set; }
    }
}
