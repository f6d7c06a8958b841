using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Implements supporting BrowsableAttribute, since BrowsableAttribute is not available in Windows Store and Window Phone.
    /// </summary>
    internal class BrowsableAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableAttribute"/> class.
        /// </summary>
        public BrowsableAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableAttribute"/> class.
        /// </summary>
        /// <param name="boolean">if set to <c>true</c> [boolean].</param>
        public BrowsableAttribute(bool boolean)
        {

        }
    }
}
