using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using C1.DataCollection;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides combination <see cref="Expression"/> class to represent the combination relation of operation or combination kind of expressions.
    /// </summary>
	[System.Serializable]
    public class CombinationExpression : Expression
    {
    	#region - Fields
    	private C1.DataCollection.FilterCombination _filterCombination;
    	#endregion
    	
    	#region ** Ctor.
    	/// <summary>
    	/// Initializes a new instance of the <see cref="C1.WPF.DataFilter.CombinationExpression"/> class.
    	/// </summary>
    	public CombinationExpression() : this(FilterCombination.And, null)
    	{
    	}
    	
    	/// <summary>
    	/// Initializes a new instance of the <see cref="C1.WPF.DataFilter.CombinationExpression"/> class with the specified <see cref="C1.DataCollection.FilterCombination"/> and <see cref="C1.WPF.DataFilter.Expression"/> collection values.
    	/// </summary>
    	/// <param name="filterCombination">The specified <see cref="C1.DataCollection.FilterCombination"/> to initialize <see cref="FilterCombination"/> property.</param>
    	/// <param name="expressions">The specified <see cref="C1.WPF.DataFilter.Expression"/> collection to initialize <see cref="Expressions"/> property.</param>
    	public CombinationExpression(FilterCombination filterCombination = FilterCombination.And, IEnumerable<Expression> expressions = null)
    	{
    		// A new combination is never negated.
    		Not = false;
    		FilterCombination = filterCombination;
    		// A null argument gives an empty list, so Expressions is never null. The given
    		// sequence is copied, so later changes to the caller's collection do not affect this
    		// node.
    		Expressions = expressions != null ? expressions.ToList() : null ?? new List<Expression>();
    	}
    	#endregion
    
    	#region ** Properties

        /// <summary>
        /// Gets a collection of sub expressions.
        /// </summary>
		[XmlArrayItem(Type = typeof(OperationExpression))]
		[XmlArrayItem(Type = typeof(CombinationExpression))]
		public List<Expression> Expressions { get; }

    	/// <summary>
    	/// Gets or sets the type of <see cref="CombinationExpression"/> object for its sub expressions.
    	/// </summary>
    	public FilterCombination FilterCombination
    	{
    		get { return _filterCombination; }
    		set
    		{
    			this.SetField(ref _filterCombination, value, nameof(FilterCombination));
    		}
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
    		// Each child applies its own Not through GetExpression before the children are
    		// combined with FilterCombination.
    		return FilterExpression.Combine(FilterCombination, Expressions.Select(x => x.GetExpression()).ToArray());
    	}
    	#endregion

    	#region ** Internal methods

        /// <summary>
        /// Adds a sub expression and notifies about the change of <see cref="Expressions"/>.
        /// </summary>
    	internal void AddExpression(Expression expression)
    	{
    		// List<T> raises no notifications itself, so the change of Expressions is announced
    		// explicitly.
    		Expressions.Add(expression);
    		OnPropertyChanged(nameof(Expressions));
    	}

        /// <summary>
        /// Removes a sub expression and notifies about the change of <see cref="Expressions"/>.
        /// </summary>
    	internal void RemoveExpression(Expression expression)
    	{
    		// Removing an expression that is not present is a no-op, but PropertyChanged is still
    		// raised.
    		Expressions.Remove(expression);
    		OnPropertyChanged(nameof(Expressions));
    	}

        /// <summary>
        /// Removes all sub expressions and notifies about the change of <see cref="Expressions"/>.
        /// </summary>
    	internal void ClearExpressions()
    	{
    		Expressions.Clear();
    		OnPropertyChanged(nameof(Expressions));
    	}
    	#endregion
    }
}
