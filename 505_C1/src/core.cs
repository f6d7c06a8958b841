/*
 * Models a filter as an editable tree: FilterCondition leaves hold a property, operation and
 * value, and FilterGroup nodes hold a combination and a bindable list of children. Any property
 * change raises PropertyChanged, and a group re-raises changes in its list as a change of Filters.
 * The tree converts recursively either to FilterExpression objects or to Expression objects.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using C1.DataFilter;
using C1.DataCollection;
using System.Collections.Generic;
using System.Linq;
using NodeType = C1.Win.DataFilter.Model.NodeType;

internal abstract class FilterNode : INotifyPropertyChanged
{
	private readonly NodeType _nodeType;

	protected FilterNode(NodeType nodeType)
	{
		_nodeType = nodeType;
	}

	#region ** methods
	public NodeType NodeType
	{
		get
		{
			return _nodeType;
		}
	}

	/// <summary>
	/// Gets a filter expression that represents the node
	/// </summary>
	public virtual FilterExpression ToFilterExpression()
	{
		return null;
	}

	public virtual Expression ToExpression()
	{
		return null;
	}
	#endregion

	#region ** INotifyPropertyChanged

	public event PropertyChangedEventHandler PropertyChanged;
	protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
	internal bool SetField<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
	{
		// Equal values are rejected without an event, so assigning a property its current value
		// returns false and notifies nobody; the caller's member name, e.g. "PropertyName",
		// becomes the event's name.
		if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
		storage = value;
		OnPropertyChanged(propertyName);
		return true;
	}
	#endregion
}

internal class FilterCondition : FilterNode
{
	private object _value;
	private string _propertyName;
	private FilterOperation _filterOperation;

	public FilterCondition()
		: base(NodeType.Operation)
	{ }

	public FilterCondition(OperationExpression expression)
		: this()
	{
		FilterOperation = expression.FilterOperation;
		PropertyName = expression.PropertyName;
		Value = expression.Value;
	}

	public FilterOperation FilterOperation
	{
		get
		{
			return _filterOperation;
		}
		set
		{
			SetField(ref _filterOperation, value);
		}
	}

	public string PropertyName
	{
		get
		{
			return _propertyName;
		}
		set
		{
			SetField(ref _propertyName, value);
		}
	}

	public object Value
	{
		get
		{
			return _value;
		}
		set
		{
			SetField(ref _value, value);
		}
	}

	public override FilterExpression ToFilterExpression()
	{
		// A condition with no property name yields null, which a parent group then drops.
		if (string.IsNullOrEmpty(PropertyName))
			return null;

		object value = Value;
		// For IsOneOf a null value becomes an empty array and a string is split on commas without
		// trimming, so "a, b" gives "a" and " b"; any other value passes through unchanged.
		if (FilterOperation == FilterOperation.IsOneOf)
		{
			if (value == null)
				value = new string[0];
			else if (value.GetType() == typeof(string))
				value = value.ToString().Split(',');
		}

		return new FilterOperationExpression(PropertyName, FilterOperation, value);
	}

	public override Expression ToExpression()
	{
		return new OperationExpression
		{
			FilterOperation = FilterOperation,
			PropertyName = PropertyName,
			Value = Value
		};
	}
}

internal class FilterGroup : FilterNode
{
	private FilterCombination _filterCombination;
	public FilterGroup()
		: base(C1.Win.DataFilter.Model.NodeType.Combination)
	{
		Filters = new BindingList<FilterNode>();
		Filters.ListChanged += Filters_ListChanged;
	}

	public FilterGroup(CombinationExpression expression)
		: this()
	{
		NodeType = expression.FilterCombination;
	}

	/// <summary>
	/// BindingList also raises ListChanged when a child node reports a property change, so an edit
	/// deep in the tree surfaces as a Filters change on every enclosing group.
	/// </summary>
	private void Filters_ListChanged(object sender, ListChangedEventArgs e)
	{
		OnPropertyChanged(nameof(Filters));
	}

	/// <summary>
	/// Hides the base NodeType: through a FilterGroup reference it returns the combination, while
	/// through a FilterNode reference it still returns NodeType.Combination.
	/// </summary>
	public new FilterCombination NodeType
	{
		get
		{
			return _filterCombination;
		}
		set
		{
			SetField(ref _filterCombination, value);
		}
	}

	public BindingList<FilterNode> Filters
	{
		get;
	}

	public override FilterExpression ToFilterExpression()
	{
		var combination = NodeType;
		var filters = Filters.Select(x => x.ToFilterExpression()).Where(x => x != null)?.ToList();
		return Expression.Combine(combination, filters);
	}

	public override Expression ToExpression()
	{
		var expression = new CombinationExpression { FilterCombination = NodeType };
		expression.Expressions.AddRange(Filters.Select(x => x.ToExpression()).Where(x => x != null));
		return expression;
	}
}
