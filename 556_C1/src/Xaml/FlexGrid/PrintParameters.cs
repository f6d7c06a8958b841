using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Configuration of BrateTra exporting content to a Print Form when printing.
    /// </summary>
    public class PrintParameters
    {
        /// <summary>
        /// A default margin of 96 units on each side. At 96 device-independent pixels per inch that
        /// is one inch.
        /// </summary>
        private Thickness _margin = new Thickness(96);
        /// <summary>
        /// Preview output is capped at 100 pages unless this is changed.
        /// </summary>
        private int _maxPages = 100;
        private ScaleMode _scaleMode;

        /// <summary>
        /// Title of document that will be printed.
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Scale mode.
        /// </summary>
        public ScaleMode ScaleMode
        {
            get
            {
                return _scaleMode;
            }
            set
            {
                _scaleMode = value;
            }
        }

        /// <summary>
        /// Margin of printing document.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                _margin = value;
            }
        }

        /// <summary>
        /// Maximum total pages of preview.
        /// </summary>
        public int MaxPages
        {
            get
            {
                return _maxPages;
            }
            set
            {
                _maxPages = value;
            }
        }
    }
}
