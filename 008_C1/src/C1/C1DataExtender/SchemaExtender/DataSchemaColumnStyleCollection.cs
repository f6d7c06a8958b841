/*
 * Concrete global column style collection for the schema extender. Its indexers cast the base
 * results to DataSchemaGlobalColumnStyle, and OnValidate accepts only that type. Both
 * ColumnStyleOwner lookups are answered with nothing: no base style and no style names.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;

namespace C1.C1DataExtender.SchemaExtender
{
	/// <summary>
	/// Represents a collection of DataSchemaGlobalColumnStyle objects.
	/// </summary>
	public class DataSchemaColumnStyleCollection : GlobalColumnStyleCollectionBase
	{
		#region Constructors

		internal DataSchemaColumnStyleCollection(DefaultColumnStyles owner)
			: base(owner)
		{
		}

		#endregion Constructors

		#region Public members

		/// <summary>
		/// Returns the DataSchemaGlobalColumnStyle at the specified index.
		/// </summary>
		new public DataSchemaGlobalColumnStyle this[int index]
		{
			// The cast cannot fail, because OnValidate admits only DataSchemaGlobalColumnStyle
			// items.
			get { return (DataSchemaGlobalColumnStyle)base[index]; }
		}

		/// <summary>
		/// Returns the DataSchemaGlobalColumnStyle with the matching name.
		/// </summary>
		new public DataSchemaGlobalColumnStyle this[string name]
		{
			get { return (DataSchemaGlobalColumnStyle)base[name]; }
		}

		#endregion Public members

		#region GlobalColumnStyleCollectionBase overrides

		protected override ColumnStyleBase GetBaseStyle(ColumnStyleBase forStyle)
		{
			// No base style exists for any style here, so ColumnStyleOwner.GetBaseColumnStyle
			// always returns null.
			return null;
		}

		protected override string[] GetBaseStyleNames()
		{
			// Always an empty array, so the list of base-style names is empty.
			return new string[0];
		}

		protected override void OnValidate(object value)
		{
			// Base validation runs first (non-null GlobalColumnStyleBase), then this narrower
			// check. Any other GlobalColumnStyleBase subclass throws ArgumentException.
			base.OnValidate(value);
			if (!(value is DataSchemaGlobalColumnStyle))
				throw new ArgumentException();
		}

		#endregion GlobalColumnStyleCollectionBase overrides
	}
}
