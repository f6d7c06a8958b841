/*
 * Defines one sort key of a report object, made of a direction and an expression value read from
 * the Direction and Value elements, and a typed collection of such keys. A host is assigned to
 * each key through IScriptHostOwner.SetHost. GetValue then evaluates the expression through that
 * host against the current entry of a script context.
 */
using System;
using System.Collections.Generic;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization( true )]
	public class SortExpression : IOwnedCollectionItem, IScriptHostOwner
	{
		const SortDirection c_DefDirection = SortDirection.Ascending;

		/// <summary>
		/// Set by the owning collection through IOwnedCollectionItem.Owner.
		/// </summary>
		[C1ParentReference]
		SortExpressions _owner;

		[XmlElement( "Direction" )]
		[System.ComponentModel.DefaultValue( SortDirection.Ascending )]
		SortDirection _direction;

		[XmlElement( "Value" )]
		RdlObject _value;

		SortExpressionHostBase _host;

		public SortExpression()
		{
		}

		internal bool GetValue( IScriptContext context, out object v )
		{
			// Evaluation uses the host given by SetHost; when this returns false, SortData
			// abandons the whole sort and returns null.
			return RdlReportScriptEngine.GetObject( this, _value, context, _host, SortExpressionHostBase.c_Value, out v );
		}

		public void AssignFrom( SortExpression source )
		{
			// Copies only the direction and the expression; the owner and host of this item stay
			// as they were.
			_direction = source._direction;
			_value = source._value;
		}

		//Public members
		//=====================================================================
		//
		public SortDirection Direction
		{
			get
			{
				return _direction;
			}
			set
			{
				_direction = value;
			}
		}
		public RdlObject Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		//IOwnedCollectionItem
		//=====================================================================
		//
		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (SortExpressions)value;
			}
		}

		//IScriptHostOwner
		Type IScriptHostOwner.HostType
		{
			get
			{
				return typeof( SortExpressionHostBase );
			}
		}

		void IScriptHostOwner.SetHost( ExpressionHostBase host )
		{
			_host = (SortExpressionHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// A sort expression has no child host owners of its own.
			return null;
		}

	}

	[C1ClassSerialization( true )]
	public class SortExpressions : OwnedCollection
	{
		public SortExpressions( ICollectionOwner owner )
			: base( owner )
		{ }

		internal void GetScriptHostOwners( List<IScriptHostOwner> owners )
		{
			// Adds each item, in collection order, to owners.
			foreach ( SortExpression se in this )
				owners.Add( se );
		}

		protected internal override Type GetItemType()
		{
			// Tells the base collection which item type it holds.
			return typeof( SortExpression );
		}

		//Public members
		//=====================================================================
		//
		public SortExpression this[ int index ]
		{
			get
			{
				return (SortExpression)this.GetByIndex( index );
			}
			set
			{
				this.SetByIndex( index, value );
			}
		}
	}
}
