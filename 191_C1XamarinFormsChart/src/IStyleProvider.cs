namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;
    using Xamarin.Forms;

    /// <summary>
    /// Provides the methods and properties required to support stylizing and binding of visual elements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IStyleProvider
    {
        /// <summary>
        /// Gets a <see cref="_Style"/> object by its name. If name is not specified, a default style object is returned.
        /// </summary>
        /// <param name="name">The style name.</param>
        /// <returns>The <see cref="_Style"/> object.</returns>
        _Style GetStyle(string name = null);

        /// <summary>
        /// Sets a <see cref="_Style"/> object by its name.
        /// </summary>
        /// <param name="style">The specified <see cref="_Style"/> object.</param>
        /// <param name="name">The style name.</param>
        void SetStyle(_Style style, string name);
    }
}
