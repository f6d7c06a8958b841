/*
 * Leaf expression whose condition is an arbitrary delegate, passed unchanged into a
 * FilterPredicateExpression when the tree is converted.
 */
using System;
using C1.DataCollection;
using System.Xml.Serialization;

namespace C1.DataFilter
{
    public class PredicateExpression : Expression
    {        
        public Func<object, bool> Predicate { get; set; }                                      

        protected override FilterExpression GetFilterExpression()
        {
            return new FilterPredicateExpression(Predicate);
        }
    }
}
