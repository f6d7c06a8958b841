using System;
using C1.DataCollection;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.DataFilter
{
    [Serializable]
    public class CombinationExpression : Expression
    {
        public CombinationExpression()
        {
            // The list is created here because the property is get-only. XmlSerializer adds items
            // to this existing list instead of replacing it.
            Expressions = new List<Expression>();
        }

        /// <summary>Gets the list of expressions to be processed.</summary>
        [XmlArrayItem(typeof(OperationExpression))]
        [XmlArrayItem(typeof(CombinationExpression))]
        public List<Expression> Expressions { get; }

        /// <summary>Gets or set the type of the logical operation between the <see cref="Expressions"/>.</summary>
        public FilterCombination FilterCombination { get; set; }

        protected override FilterExpression GetFilterExpression()
        {
            // An empty list makes Combine return a null filter expression.
            return Combine(FilterCombination, Expressions
                       .Select(x => x.ToFilterExpression())
                       .ToList());
        }
    }
}
