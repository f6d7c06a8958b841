namespace C1.BarCode
{
    /// <summary>
    /// Represents the whitespace that occurs around the barcode.
    /// </summary>
    ///  <seealso cref="ModuleSize"/>
    public class QuietZone
    {
        /// <summary>
        /// The margins are not limited, so negative or fractional values are stored as given.
        /// </summary>
        private double _left;
        private double _right;
        private double _top;
        private double _bottom;
        private INotify _notify;

        /// <summary>
        /// Gets or sets quiet zone's left margin.
        /// </summary>
        public double Left
        {
            get { return _left; }
            set
            {
                _left = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets quiet zone's right margin.
        /// </summary>
        public double Right
        {
            get { return _right; }
            set
            {
                _right = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets quiet zone's top margin.
        /// </summary>
        public double Top
        {
            get { return _top; }
            set
            {
                _top = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets quiet zone's bottom margin. 
        /// </summary>
        public double Bottom
        {
            get { return _bottom; }
            set
            {
                _bottom = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets a value indicating whether quiet zone is empty.
        /// <returns>true if Bottom == Top == Left == Right == 0;
        /// otherwise false.</returns>
        /// </summary>
        public bool IsEmpty
        {
            // This is exact floating-point equality, so a very small nonzero margin makes the zone
            // non-empty.
            get { return Bottom == 0 && Top == 0 && Left == 0 && Right == 0; }
        }

        /// <summary>
        /// Only one listener is kept; passing null stops notification.
        /// </summary>
        internal void SetChangeListener(INotify notify)
        {
            _notify = notify;
        }

        /// <summary>
        /// Notifies attached controls of a value change.
        /// </summary>
        protected void NotifyChangeValue()
        {
            if (_notify != null)
            {
                _notify.ChangeValue(this);
            }
        }

        /// <summary>
        /// Converts the value of this <see cref="QuietZone"/> to its equivalent string representation.
        /// </summary>
        /// <returns>A string representation of this <see cref="QuietZone"/> instance.</returns>
        public override string ToString()
        {
            // Order is Bottom;Left;Right;Top, which is not the constructor order, and the numbers
            // use the current culture's format.
            return string.Format("{0};{1};{2};{3}", Bottom, Left, Right, Top);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuietZone"/> class.
        /// </summary>
        /// <param name="left">The left margin.</param>
        /// <param name="top">The top margin.</param>
        /// <param name="right">The right margin.</param>
        /// <param name="bottom">The bottom margin.</param>
        public QuietZone(double left, double top, double right, double bottom)
        {
            // These go through the property setters, but no listener has been attached yet, so
            // nothing is notified.
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuietZone"/> class.
        /// </summary>
        public QuietZone()
        {
            this.Left = 0;
            this.Right = 0;
            this.Top = 0;
            this.Bottom = 0;
        }
    }
}
