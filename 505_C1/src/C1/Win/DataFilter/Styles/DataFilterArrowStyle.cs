namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Gets an instance of the <see cref="DataFilterArrowStyle"/> class representing
    /// the style of the arrow buttons in <see cref="DataFilterEditor"/> control.
    /// </summary>
    public class DataFilterArrowStyle : BaseItemStyle
    {
        /// <summary>
        /// An inner belongs class constructor.
        /// </summary>
        internal DataFilterArrowStyle() : base()
        {
            // Hot and Pressed are assigned here, through members that BaseItemStyle supplies. They
            // exist from construction so that later callers can read their values without a null
            // check.
            this.Hot = new DataFilterArrowHotStyle();
            this.Pressed = new DataFilterArrowPressedStyle();
        }
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterArrowHotStyle"/> class representing
    /// the style of the arrow buttons when the cursor is over it.
    /// </summary>
    public class DataFilterArrowHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterArrowHotStyle"/> class.
        /// </summary>
        public DataFilterArrowHotStyle() : base()
        {
        }
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterArrowPressedStyle"/> class representing
    /// the style of the pressed arrow button in <see cref="DataFilterEditor"/>.
    /// </summary>
    public class DataFilterArrowPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterArrowPressedStyle"/> class.
        /// </summary>
        public DataFilterArrowPressedStyle() : base()
        {
        }
    }
}
