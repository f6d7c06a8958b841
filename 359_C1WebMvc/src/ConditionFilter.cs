using C1.Web.Mvc.Grid;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Combines two optional conditions. An unset operator means the condition is ignored, not
    /// failed.
    /// </summary>
    public class ConditionFilter
    {
        private FilterCondition _condition1;
        private FilterCondition _condition2;

        internal bool Apply(object value, string format)
        {
            // Both are evaluated up front. A condition with no operator returns true cheaply.
            bool cond1Result = Condition1.Apply(value, format);
            bool cond2Result = Condition2.Apply(value, format);

            // And or Or matters only when both operators are set. With one set, its result is used
            // alone.
            if (Condition1.Operator.HasValue && Condition2.Operator.HasValue)
            {
                // Dual condition
                if (And)
                    return cond1Result && cond2Result;
                else
                    return cond1Result || cond2Result;
            }
            else if (Condition1.Operator.HasValue)
            {
                return cond1Result;
            }
            else if (Condition2.Operator.HasValue)
            {
                return cond2Result;
            }
            // No operators set means no restriction, so every value passes.
            return true;
        }

        /// <summary>
        /// Gets or sets the Boolean value that indicates whether two filter conditions of this column are combined by 
        /// 'AND' or 'OR'
        /// </summary>
        public bool And { get; set; }

        private FilterCondition _GetCondition1()
        {
            return _condition1 ?? (_condition1 = new FilterCondition());
        }
        private FilterCondition _GetCondition2()
        {
            return _condition2 ?? (_condition2 = new FilterCondition());
        }

        internal ConditionFilter()
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        /// <summary>
        /// Gets or sets the first filter condition for the column filter.
        /// </summary>
        /// <remarks>
        /// Usually a filter condition is a simple relational operator such as &lt; or &gt;=. 
        /// Like: Condition1.Operator = Operator.EQ, Condition1.Value = 300.
        /// </remarks>
        public FilterCondition Condition1 { get => _GetCondition1(); }

        /// <summary>
        /// Gets or sets the second filter condition for the column filter.
        /// </summary>
        /// <remarks>
        /// Usually a filter condition is a simple relational operator such as &lt; or &gt;=. 
        /// Like: Condition1.Operator = Operator.LE, Condition2.Value = 1000.
        /// </remarks>
        public FilterCondition Condition2 { get => _GetCondition2(); }
    }
}
