namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides the base class to represent a node of a <see cref="C1.DataCollection.FilterExpression"/> filter expression tree.
    /// </summary>
    public abstract class Expression : NotifyPropertyChanged
    {
        /// <summary>
        /// Subclasses return the un-negated expression; Not wraps it in a FilterNotExpression here,
        /// so negation is never applied twice.
        /// </summary>
        internal C1.DataCollection.FilterExpression GetExpression()
        {
            var expression = GetFilterExpression();
            return Not ? new C1.DataCollection.FilterNotExpression(expression) : expression;
        }
        /// <summary>
        /// Gets the encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </summary>
        /// <returns>
        /// The encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </returns>
        protected abstract C1.DataCollection.FilterExpression GetFilterExpression();
        /// <summary>
        /// Gets or sets a value indicating whether the result filter is suppressed (negated) through the logical operator Not.
        /// </summary>
        public bool Not { get; set; }
    }
}
