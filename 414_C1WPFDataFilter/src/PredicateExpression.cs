using System;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides lambda function based <see cref="Expression"/> class to create a new <see cref="PredicateExpression"/> object.
    /// </summary>
    public class PredicateExpression : Expression
    {
    	#region ** Properties
        /// <summary>
        /// Gets or sets the <see cref="Predicate"/> function.
        /// </summary>
        public Func<object, bool> Predicate
        {
        	get;
        	set;
        }
		#endregion
    
		#region ** Protected methods
		
        /// <summary>
        /// Gets the encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </summary>
        /// <returns>
        /// The encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </returns>
        protected override C1.DataCollection.FilterExpression GetFilterExpression()
        {
            // The delegate is passed as set. This type is not among the item types
            // CombinationExpression declares for XML, so it is not part of a serialized tree.
            return new C1.DataCollection.FilterPredicateExpression(this.Predicate);
        }
		#endregion
    }
}
