using C1.DataCollection;


namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a filter supports the given property text to be compared to the given text to the <see cref="Filter.Value"/> property.
    /// </summary>
    public partial class TextFilter : ConditionalFilter
    {
        /// <summary>
        /// Gets or sets the default <see cref="FilterOperation"/> that will be applied to user input as a query filter. <br/>
        /// For the <see cref="TextFilter"/> this parameter can accept all <see cref="FilterOperation"/> values.
        /// </summary>
        ///  <example>
        ///  <code>
        ///  TextFilter textFilter = new TextFilter()
        ///  {
        ///      DefaultFilterOperation = FilterOperation.GreaterThenOrEqual
        ///  };
        ///  </code>
        ///  </example>
        public override FilterOperation DefaultFilterOperation 
        { 
            get
            {
                return base.DefaultFilterOperation;
            }
            set
            {
                // Goes through the base setter, which rejects operations missing from
                // SupportedFilterOperations and updates the empty leading operations.
                base.DefaultFilterOperation = value;
            }
        }

        /// <summary>
        /// An empty string is the unset text, and FetchValidExpressions skips operations whose
        /// value is an empty string.
        /// </summary>
        internal override object DefaultValue => "";

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFilter"/> class. Initializes a new instance of the <see cref="Filter"/> class. Allows to setup property name and auto-generating state of this filter.
        /// </summary>
        public TextFilter()
        {
            // Contains must be listed in SupportedFilterOperations, or this constructor throws.
            DefaultFilterOperation = FilterOperation.Contains;

        }


        #endregion
    }
}
