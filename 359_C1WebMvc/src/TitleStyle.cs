using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// style of the title.
    /// </summary>
    [DoNotObfuscate]
    public partial class TitleStyle
    {
        #region ** ctor

        /// <summary>
        /// All style values are strings passed through as given; none are set by default.
        /// </summary>
        internal TitleStyle()
        {
            Initialize();
        }
        private void Initialize()
        {
        }
        #endregion
        #region object models
        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public string FontSize { get; set; }

        /// <summary>
        /// Gets or sets the title foreground. 
        /// </summary>
        public string Foreground { get; set; }

        /// <summary>
        /// Gets or sets the title fill.
        /// </summary>
        public string Fill { get; set; }

        /// <summary>
        /// Gets or sets the font family name.
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment of title's content.
        /// </summary>
        public string Halign { get; set; }
        #endregion
    }
}
