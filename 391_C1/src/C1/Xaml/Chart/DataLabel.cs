using DorviRo;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Defines style and content of a data label.
    /// </summary>
    /// <seealso cref="PieDataLabel"/>
    public class DataLabel : DataLabelBase, IDataLabel
    {
        private LabelPosition _position;
        private LabelOverlapping _overlapping;
        /// <summary>
        /// Labels start with overlaps allowed outside the plot area and with wrapped content.
        /// </summary>
        private LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.OutsidePlotArea;
        private ContentOptions _contentOptions = ContentOptions.WordWrap;
        private int _angle;
        private int _maxWidth;
        private int _maxLines;
        /// <summary>
        /// The default of 100 is used until it is set.
        /// </summary>
        private int _maxAutoLabels = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLabel"/> class.
        /// </summary>
        public DataLabel()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating position where labels are placed.
        /// </summary>
        public LabelPosition Position
        {
            get
            {
                return _position;
            }

            set
            {
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how overlapping labels are handled.
        /// </summary>
        public LabelOverlapping Overlapping
        {
            get
            {
                return _overlapping;
            }

            set
            {
                if (_overlapping != value)
                {
                    _overlapping = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how overlapping labels are handled.
        /// Available when Overlapping = Auto.
        /// </summary>
        public LabelOverlappingOptions OverlappingOptions
        {
            get
            {
                return _overlappingOptions;
            }

            set
            {
                if (_overlappingOptions != value)
                {
                    _overlappingOptions = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value which determines how the text handles trimming.
        /// </summary>
        public ContentOptions ContentOptions
        {
            get
            {
                return _contentOptions;
            }
            set
            {
                if (_contentOptions != value)
                {
                    _contentOptions = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets value which determines the angle (in degrees clockwise) of the labels.
        /// </summary>
        public int Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (_angle != value)
                {
                    _angle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum width of the label, specified in pixels.
        /// </summary>
        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }
            set
            {
                if (_maxWidth != value)
                {
                    _maxWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of lines of the label content.
        /// </summary>
        public int MaxLines
        {
            get
            {
                return _maxLines;
            }
            set
            {
                if (_maxLines != value)
                {
                    _maxLines = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of labels that will be displayed automatically when no explicit content is specified.
        /// </summary>
        public int MaxAutoLabels
        {
            get
            {
                return _maxAutoLabels;
            }
            set
            {
                if (_maxAutoLabels != value)
                {
                    _maxAutoLabels = value;
                    Invalidate();
                }
            }
        }
    }
}
