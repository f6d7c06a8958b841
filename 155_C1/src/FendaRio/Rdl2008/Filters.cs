using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents a filter to apply to DataSet or grouped data in the DataRegion, when report is rendered.
	/// </summary>
	[C1ClassSerialization(true)]
	public class Filter : IOwnedCollectionItem, ICollectionOwner, IScriptHostOwner
	{
		[C1ParentReference]
		Filters _owner;
		[XmlElement("FilterExpression")]
		RdlObject _expression;
		[XmlElement("Operator")]
		Operator _operator;
		[XmlElement("FilterValues")]
		[C1CollectionSerialization("FilterValue", typeof(Value))]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		Values _values;
		FilterHostBase _host;

		public Filter()
		{
			// Values is created with this filter as its owner, so the collection exists from
			// construction and never becomes null.
			_values = new Values(this);
		}

		#region public
		/// <summary>
		/// Expression and operator are copied by reference, while the values are copied through the
		/// collection's own AssignFrom so this filter keeps its own Values instance.
		/// </summary>
		public void AssignFrom(Filter source)
		{
			_expression = source._expression;
			_operator = source._operator;
			_values.AssignFrom(source._values);
		}

		public Filters Owner
		{
			get { return _owner; }
		}
		/// <summary>
		/// Represents an expression that contains a field name to compare.
		/// </summary>
		public RdlObject Expression
		{
			get { return _expression; }
			set { _expression = value; }
		}
		/// <summary>
		/// Represents an enumeration of comparison operations.
		/// </summary>
		public Operator Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}
		/// <summary>
		/// Represents an array of valuse to compare.
		/// </summary>
		public Values Values
		{
			get { return _values; }
		}
		#endregion

		#region ICollectionItemOwner
		/// <summary>
		/// The collection sets this when the filter is added; the cast throws if the owner is not a
		/// Filters collection.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (Filters)value; }
		}
		#endregion
		#region ICollectionOwner
		/// <summary>
		/// Changes to the Values collection need no reaction from the filter, so all owner
		/// notifications are empty.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion

		#region IScriptHostOwner
		Type IScriptHostOwner.HostType
		{
			get { return typeof(FilterHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// The cast throws if the engine hands over a host of any type other than
			// FilterHostBase.
			_host = (FilterHostBase)host;
		}

		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}
		#endregion
	}

    #region serialization helpers
    /// <summary>
    /// Represetns a list of filters to apply to the raw data of <see cref="DataRegion"/>, when the report is rendered.
    /// </summary>
    [C1ClassSerialization(true)]
	public class Filters : OwnedCollection
	{
		#region ctor
		public Filters(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region public
		/// <summary>
		/// Always reports an error, whatever the script context holds.
		/// </summary>
		internal FilterResult FilterRecord(IScriptContext scriptContext)
		{
			return FilterResult.Error;
		}

		protected internal override Type GetItemType()
		{
			return typeof(Filter);
		}

		public new Filter this[int index]
		{
			get { return (Filter)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
		#endregion
	}
    #endregion
}
