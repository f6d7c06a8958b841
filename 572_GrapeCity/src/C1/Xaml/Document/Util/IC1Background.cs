using System.ComponentModel;
using Windows.UI;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// This interface provides information about a rectangle backgorund.
    /// </summary>
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1Background
    {
        /// <summary>
        /// Returns color of the background.
		/// </summary>
		Color GetColor();

        /// <summary>
        /// Returns brush of background.
        /// </summary>
        C1Brush GetBrush();

        /// <summary>
        /// Returns image of background.
        /// </summary>
        C1Image GetImage();

        /// <summary>
        /// Returns background image properties.
        /// </summary>
        IImageAlign GetImageAlign();

    }
}
