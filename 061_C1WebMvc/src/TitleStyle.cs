namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Represents the highly customizable object used to specify the Title appearance and position.
    /// </summary>
    public class TitleStyle
    {
        internal TitleStyle()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the Title font size.
        /// </summary>
        public string FontSize { get; set; }

        /// <summary>
        /// Gets or sets the font foreground color.
        /// </summary>
        public string Foreground { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public string Fill { get; set; }

        /// <summary>
        /// Gets or sets the font family used to render titles.
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the horizontal position of the Title.
        /// </summary>
        public string Halign { get; set; }
    }
}
