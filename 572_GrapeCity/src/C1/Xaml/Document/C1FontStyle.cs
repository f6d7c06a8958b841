using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the style of a <see cref="C1.Win.BeldaTor.RenderText"/> font.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum C1FontStyle
    {
        /// <summary>
        /// No style information or inheritance.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Oblique font style.
        /// </summary>
        Oblique = 1,

        /// <summary>
        /// Italic font style.
        /// </summary>
        Italic = 2,
    }
}
