namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies a custom filter condition for a <see cref="GridColumn"/>.
    /// </summary>
    public class ConditionFilter
    {

        #region ** fields

        FilterCondition _condition1;
        FilterCondition _condition2;

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets a value indicating whether both conditions in this
        /// <see cref="ConditionFilter"/> must be true (AND) or whether just one
        /// or the other must be true (OR).
        /// </summary>
        public bool And { get; set; }

        private FilterCondition _GetCondition1()
        {
            // Created on first access, so Condition1 never returns null and callers can fill it in
            // without constructing one.
            return _condition1 ?? (_condition1 = new FilterCondition());
        }

        private FilterCondition _GetCondition2()
        {
            return _condition2 ?? (_condition2 = new FilterCondition());
        }

        #endregion

        #region ** methods

        internal ConditionFilter()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion

        #region ** conditions

        /// <summary>
        /// Gets the first filter condition.
        /// </summary>
        public FilterCondition Condition1
        {
            get { return _GetCondition1(); }
        }

        /// <summary>
        /// Gets the second filter condition.
        /// </summary>
        public FilterCondition Condition2
        {
            get { return _GetCondition2(); }
        }

        internal bool Apply(object value, string format)
        {
            // Both conditions are evaluated up front, even one with no operator; such a result is
            // simply ignored below.
            bool b00 = Condition1.Apply(value, format);
            bool b01 = Condition2.Apply(value, format);
            // And only matters when both conditions have an operator; otherwise the single one
            // that is set decides alone.
            if (Condition1.Operator != null &&
                Condition2.Operator != null)
            {
                return And ? b00 && b01 : b00 || b01;
            }
            if (Condition1.Operator != null)
            {
                return b00;
            }
            if (Condition2.Operator != null)
            {
                return b01;
            }
            // Neither condition is set, so every value passes.
            return true;
        }

        #endregion
    }
}
