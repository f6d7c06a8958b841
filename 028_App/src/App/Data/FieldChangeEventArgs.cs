using System;
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>
	/// Provides data for the C1DataRow. FieldChanged event.
	/// </summary>
	public class FieldChangeEventArgs : EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldChangeEventArgs(C1DataTable table, C1DataRow row, DataField field, object newVal, object oldVal)
		{
			_rowset=table;
			_row = row;
			_field = field;
			_newValue = newVal;
			_oldValue = oldVal;
		}

		C1DataTable _rowset;
		/// <summary>
		/// The table containing the changed row.
		/// </summary>
		public C1DataTable DataTable
		{
			get
			{
				return _rowset;
			}
		}
		
		C1DataRow _row;
		/// <summary>
		/// The C1DataRow with the changed value.
		/// </summary>
		public C1DataRow Row 
		{
			get 
			{
				return _row;
			}
		}

		DataField _field;
		/// <summary>
		/// The DataField affected by the change.
		/// </summary>
		public DataField Field 
		{
			get 
			{
				return _field;	
			}
		}

		object _newValue;
		/// <summary>
		/// The new value.
		/// </summary>
		public object NewValue 
		{
			get
			{
				return _newValue;
			}
			// NewValue is the only settable member, so handlers can change the value being stored
			// but not the row, field or old value.
			set 
			{
				_newValue = value;
			}
		}

		object _oldValue;
		/// <summary>
		/// The old value.
		/// </summary>
		public object OldValue 
		{
			get
			{
				return _oldValue;
			}
		}
	}
}
