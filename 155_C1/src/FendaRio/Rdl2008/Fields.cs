using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Specifies the field from the dataset used in the report.
	/// </summary>
	[C1ClassSerialization(true)]
	public class Field : NamedCollectionItem, IScriptHostOwner
	{
		#region fields
		[XmlElement("DataField")]
		string _dataField;
		[XmlElement("Value")]
		RdlObject _value;
		FieldHostBase _host;
		#endregion

		/// <summary>
		/// Calculates the field value for the specified DataSets.
		/// </summary>
		/// <param name="context">RdlScriptContext for computing the field.</param>
		/// <param name="v">The Rdl value.</param>
		/// <returns>true if tge field value is specified, false otherwise.</returns>
		internal bool GetValue(IScriptContext context, out Object v)
		{
			// The trailing 0 and the host are passed through unchanged; the script engine decides
			// whether the expression or the data field supplies the value.
			return RdlReportScriptEngine.GetObject(this, _value, context, _host, 0, out v);
		}

		#region public

		/// <summary>
		/// Only a Field source is copied; any other item type leaves this field untouched, and the
		/// script host is never copied.
		/// </summary>
		public override void AssignFrom(NamedCollectionItem source)
		{
			Field s = source as Field;
			if (s != null)
			{
				_dataField = s._dataField;
				// The value object is shared with the source, not cloned.
				_value = s._value;
			}
		}

		/// <summary>
		/// Represents the field name in the database table.
		/// </summary>
		public String DataField
		{
			get { return _dataField; }
			set { _dataField = value; }
		}
		/// <summary>
		/// Represents an RdlValue expression. If the value of this expression isn't placed in context of <see cref="DataField"/>, the <see cref="DataField"/> will be used directly.
		/// </summary>
		public RdlObject Value
		{
			get { return _value; }
			set { _value = value; }
		}

		#endregion

		#region IScriptHostOwner
		Type IScriptHostOwner.HostType
		{
			get { return typeof(FieldHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (FieldHostBase)host;
		}

		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// A field has no nested script host owners.
			return null;
		}
		#endregion
	}

    #region serialization helpers
    /// <summary>
    /// Represents a list of fields from the <see cref="FendaRioReport.DataSets"/> object.
    /// </summary>
    [C1ClassSerialization(true)]
	public class Fields : NamedCollection
	{
		#region ctor
		public Fields(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region public
		protected internal override Type GetItemType()
		{
			return typeof(Field);
		}

		/// <summary>
		/// Hides the base indexer so callers get a typed Field; the cast throws if a non-Field item
		/// was stored.
		/// </summary>
		public new Field this[int index]
		{
			get { return (Field)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
		#endregion
	}
    #endregion
}
