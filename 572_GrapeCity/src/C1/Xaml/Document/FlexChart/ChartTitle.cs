namespace C1.Xaml.Document.FlexChart
{
    /// <summary>Represents the FlexChart's title.</summary>
    /// <remarks>This class is under development and may be changed.</remarks>
    public class ChartTitle
    {
        private const bool c_DefBorder = false;
        private const HorizontalAlignment c_DefHorizontalAlignment = HorizontalAlignment.Center;

        /// <summary>
        /// Plain holder for title settings. By default there is no border and the text is centered.
        /// </summary>
        private string _content;
        private bool _border = c_DefBorder;
        private HorizontalAlignment _horizontalAlignment = c_DefHorizontalAlignment;
        /// <summary>
        /// Style and BorderStyle are created once and exposed without setters. Callers change them
        /// in place rather than replacing them, so neither is ever null.
        /// </summary>
        private ChartStyle _style = new ChartStyle();
        private ChartStyle _borderStyle = new ChartStyle();

        /// <summary>Gets or sets the title text.</summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        /// <summary>Gets or sets whether the text is surrounded by the border.</summary>
        public bool Border
        {
            get
            {
                return _border;
            }
            set
            {
                _border = value;
            }
        }

        /// <summary>Gets or sets a value that indicates horizontal position of the title relative to the exporting chart.</summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _horizontalAlignment;
            }
            set
            {
                _horizontalAlignment = value;
            }
        }

        /// <summary>Gets the title text style.</summary>
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>Gets the title text border style.</summary>
        public ChartStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
        }
    }
}
