/*
 * Collects expression terms as constraints in an untyped CollectionBase list, appended in call
 * order.
 */
using System.Collections;

namespace C1.Data
{
	internal class ConstraintCollection2 : CollectionBase
	{
		public ConstraintCollection2() { }

		internal void AddConstraint(ExpressionTerm term)
		{
			this.List.Add(term);
		}
	}
}
