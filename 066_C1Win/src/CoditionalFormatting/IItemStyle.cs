using System.ComponentModel;

#if WPF
using System.Windows.Media;
#else
using System.Drawing;
#endif

namespace C1.Win.CoditionalFormatting
{
    /// <summary>
    /// Implements the interface for the style formatting section for conditional formatting
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IItemStyle :INotifyPropertyChanged, System.ICloneable
    {
        #region ** properties

        /// <summary>
        /// Gets or sets the font style for the condition formatted item.
        /// </summary>
#if !AVALONIA
        FontStyle FontStyle { get; set; }
#endif

        /// <summary>
        /// Gets or sets the item content's alignment.
        /// </summary>
        ContentAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the icon image.
        /// </summary>
#if WPF
        ImageSource Icon { get; set; }
#else
        Image Icon { get; set; }
#endif
        /// <summary>
        /// Gets or sets the font color of the conditional formatted item.
        /// </summary>
        Color ForeColor { get; set; }

        /// <summary>
        /// Gets or sets the fill color of the conditional formatted item.
        /// </summary>
        Color BackColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the conditional formatted item's edge.
        /// </summary>
        Color BorderColor { get; set; }
        #endregion

        #region ** methods
        /// <summary>
        /// Represents histogram image.
        /// </summary>
        /// <param name="rect">Rectangle area to draw image</param>
#if WPF
        ImageSource GetHistogramImage(System.Windows.Rect rect);
#else
        Image GetHistogramImage(Rectangle rect);
#endif

        #endregion


    }
}
