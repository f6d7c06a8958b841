using DorviRo;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Defines style and content of a pie data label.
    /// </summary>
    /// <seealso cref="DataLabel"/>
    public class PieDataLabel : DataLabelBase, IPieDataLabel
    {
        /// <summary>
        /// Both start at the enums' default values until set. Every change redraws the owning
        /// chart.
        /// </summary>
        private PieLabelPosition _position;
        private PieLabelOverlapping _overlapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="PieDataLabel"/> class.
        /// </summary>
        public PieDataLabel()
        {
        }

        /// <summary>
        /// Gets or sets a value that determines the position of data labels.
        /// </summary>
        public PieLabelPosition Position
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
        /// Gets or sets a value that determines whether to adjust data labels to prevent overlapping.
        /// </summary>
        public PieLabelOverlapping Overlapping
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
    }
}
