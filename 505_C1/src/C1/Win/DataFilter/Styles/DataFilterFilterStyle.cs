using C1.Win.C1Themes;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Gets an instance of the <see cref="DataFilterFilterStyle"/> class representing
    /// the style of the <see cref="DataFilterItemEditor"/> control.
    /// </summary>
    public class DataFilterFilterStyle : BaseTextElementStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterFilterStyle"/> class.
        /// </summary>
        public DataFilterFilterStyle() : base()
        {
        }
    }
}
