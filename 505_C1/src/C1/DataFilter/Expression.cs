/*
 * Base of the serializable filter expression tree. ToFilterExpression turns a node into a
 * DataCollection FilterExpression by asking the subclass for its expression, then wrapping it in a
 * negation when Not is set.
 */
using System.Collections.Generic;
using C1.DataCollection;
using System.Xml.Serialization;

namespace C1.DataFilter
{
    [XmlInclude(typeof(CombinationExpression))]
    [XmlInclude(typeof(OperationExpression))]
    public abstract class Expression
    {
        /// <summary>Gets or sets whether an expression will be inverted or not.</summary>
        public bool Not { get; set; }

        internal FilterExpression ToFilterExpression()
        {
            var value = GetFilterExpression();
            if (Not)
                value = new C1.DataCollection.FilterNotExpression(value);
            return value;
        }

        protected abstract FilterExpression GetFilterExpression();

        /// <summary>
        /// Chains the list into right-nested binary nodes; for three items with one combination it
        /// yields Binary(e0, Binary(e1, e2)). An empty list gives null, and a single item is
        /// returned unwrapped.
        /// </summary>
        internal static FilterExpression Combine(FilterCombination combination, IList<FilterExpression> expressions)
        {
            if (expressions.Count == 0)
                return null;
            else if (expressions.Count == 1)
                return expressions[0];
            else
                return new FilterBinaryExpression(combination, expressions[0], Combine(combination, expressions, 1));
        }
        /// <summary>
        /// Called only with at least two items, so index stops at the last element.
        /// </summary>
        static FilterExpression Combine(FilterCombination combination, IList<FilterExpression> expressions, int index)
        {
            if (expressions.Count - 1 == index)
                return expressions[index];
            else
                return new FilterBinaryExpression(combination, expressions[index], Combine(combination, expressions, ++index));
        }
    }
}
