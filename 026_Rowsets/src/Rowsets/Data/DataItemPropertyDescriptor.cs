using System;
using System.ComponentModel;
using System.Data;

namespace C1.Data
{
	/// <summary>
	/// Describes one field of the owning rowset for data binding; one descriptor is built per field
	/// each time the list's item properties are requested.
	/// </summary>
	internal class DataItemPropertyDescriptor : PropertyDescriptor
	{
		#region ** fields

		RowsetField _col;
		int _colIndex;

		#endregion

		#region ** ctors

		internal DataItemPropertyDescriptor(RowsetField col) :
			base(col.FieldName(), null)				// never defined attributes for column...
		{
			_col = col;
			// The ordinal is cached here, so a descriptor keeps reading the same column slot even
			// if the field is later reordered.
			_colIndex = col.Ordinal();
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Gets the type of the component this property is bound to.
		/// </summary>
		public override Type ComponentType
		{
			get
			{
				return typeof(C1DataRow);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this property is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				return _col.IsUserReadOnly();
			}
		}

		// type of the property
		public override Type PropertyType
		{
			get
			{
				return _col.FieldType();
			}
		}

		// display name for the property
		public override string DisplayName
		{
			get
			{
				// An empty caption falls back to the field name, so the displayed name is never
				// blank.
				if (_col.SchemaField().Caption.Length == 0)
					return _col.FieldName();
				return _col.SchemaField().Caption;
			}
		}

		// gets the value of the component
		public override object GetValue(object component)
		{
			// Errors never propagate to the binding caller when the table has a data set; they are
			// routed to its error handler and the getter answers DBNull.
			try
			{
				// check component type
				DataItem row = component as DataItem;

				// check DataItem state: critical issue for Adding new DataItem process.
				if ((row == null) || (row.Detached))
					return DBNull.Value;

				// return item value
				return row.GetCurrentValue(_colIndex);
			}
			catch (System.Exception x)
			{
				// if there is an exception, display message to user (#18776)
				Exception(x);
			}

			return DBNull.Value;
		}

		// sets the value of the component
		public override void SetValue(object component, object value)
		{
			try
			{
				// A component that is not a DataItem throws an invalid cast here, which is
				// reported through the same error path as a failed write.
				DataItem row = (DataItem)component;
				row.SetValue(_colIndex, value);
			}
			catch (System.Exception x)
			{
				// if there is an exception, display message to user (#18776)
				Exception(x);
			}
		}

		// always returns false
		public override bool CanResetValue(object component)
		{
			return false;
		}
		// do nothing
		public override void ResetValue(object component)
		{
		}
		// always returns false
		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		private void Exception(System.Exception e)
		{
			// Without a data set there is nowhere to report, so the exception is rethrown to the
			// caller instead.
			C1DataSet dataSet = _col.Table().DataSet;
			if (dataSet == null)
				throw e;

			dataSet.HandleError(DataSetEventStatusEnum.ErrorsOccured, e);
		}

		#endregion
	}
}
