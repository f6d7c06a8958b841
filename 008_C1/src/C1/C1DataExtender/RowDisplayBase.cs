/*
 * Row display settings for a table owner: a column collection, a format string, a
 * sort-by-display-value flag and an internal inherit flag. The owner is required and fixed at
 * construction, and the column collection is created with this object as its owner. The
 * ExpandableObjectConverter lets a property grid expand these settings in place.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;

using System.Data.Common;

namespace C1.C1DataExtender
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class RowDisplayBase
	{
		#region Fields

		readonly ITableOwner _owner;
		readonly RowDisplayColumnCollection _columns;
		/// <summary>
		/// Reachable only through the internal InheritImpl; it has no public property, so the
		/// designer does not serialize it.
		/// </summary>
		bool _inherit = false;
		string _rowDisplayFormat = "";
		bool _sortByDisplayValue = true;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of a RowDisplayBase object.
		/// </summary>
		internal RowDisplayBase(ITableOwner owner)
		{
			// A null owner throws ArgumentNullException, so Owner is never null afterwards.
			if (owner == null)
				throw new ArgumentNullException();

			_owner = owner;
			_columns = new RowDisplayColumnCollection(this);
		}

		#endregion Constructors

		#region Public members

		/// <summary>
		/// Content serialization makes the designer write the items into the existing collection;
		/// the property has no setter.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RowDisplayColumnCollection RowDisplayColumns
		{
			get { return _columns; }
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string RowDisplayFormat
		{
			get { return _rowDisplayFormat; }
			// Stored through NullHelper.CanonString, so the "" default stays comparable with
			// DefaultValue("").
			set { _rowDisplayFormat = NullHelper.CanonString(value); }
		}

		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool SortByDisplayValue
		{
			get { return _sortByDisplayValue; }
			set { _sortByDisplayValue = value; }
		}

		#endregion Public members

		#region Internal members

		internal bool InheritImpl
		{
			get { return _inherit; }
			set { _inherit = value; }
		}

		internal ITableOwner Owner
		{
			get { return _owner; }
		}

		#endregion Internal members
	}
}
