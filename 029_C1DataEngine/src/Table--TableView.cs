/*
 * Exposes one row of a TableView as a record object, both for property-based data binding and for
 * data-reader style access. TableItem stores only its view and a row offset, so every read goes
 * back to the view or to a column of its table and returns the column data as it is at that
 * moment. The typed IDataRecord getters fetch a column by ordinal, bracket one read with BeginRead
 * and EndRead, and return the value at the offset. DataEnginePropertyDescriptor presents a column
 * as a read-only property whose value comes from TableView.GetValue, and TableItem builds one such
 * descriptor per table column.
 */
namespace C1.DataEngine {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Common;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Text;

	internal partial class TableItem : ICustomTypeDescriptor, IDataRecord {
		/// <summary>
		/// Stores no values, only a view and a row position, so many items can share one view.
		/// </summary>
		internal TableItem (TableView tableView, long offset) {
			TableView = tableView;
			Offset = offset;
		}
		/// <summary>
		/// Compares row values column by column, reading both offsets through this item's view, so
		/// two different rows with the same values count as equal.
		/// </summary>
		public override bool Equals (object obj) {
			TableItem t = obj as TableItem;
			if (t == null)
				return false;
			foreach (var col in TableView.Table.Columns) {
				if (!TableView.GetValue (col, Offset).Equals (TableView.GetValue (col, t.Offset)))
					return false;
			}
			return true;
		}
		/// <summary>
		/// XOR of per-column hashes keeps equal rows hashing alike, but ignores column order:
		/// values hashing 5 and 3 give 6 whichever column holds which.
		/// </summary>
		public override int GetHashCode () {
			int code = 0;
			foreach (var col in TableView.Table.Columns) {
				code ^= TableView.GetValue (col, Offset).GetHashCode ();
			}
			return code;
		}

		/// <summary>
		/// Passing true makes TypeDescriptor use the default reflected metadata instead of calling
		/// back into this custom descriptor.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes () {
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName () {
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName () {
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter () {
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent () {
			return TypeDescriptor.GetDefaultEvent(this, true);
		}
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty () {
			return TypeDescriptor.GetDefaultProperty (this, true);
		}
		object ICustomTypeDescriptor.GetEditor (Type editorBaseType) {
			return TypeDescriptor.GetEditor (this, editorBaseType, true);
		}
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents (Attribute [] attributes) {
			return TypeDescriptor.GetEvents (this, attributes, true);
		}
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents () {
			return TypeDescriptor.GetEvents (this, true);
		}
		/// <summary>
		/// The attribute filter is ignored, so every column is returned.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties (Attribute [] attributes) {
			return ((ICustomTypeDescriptor)this).GetProperties();
		}

		/// <summary>
		/// Builds a new collection on each call, with one descriptor per column in table column
		/// order.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties () {
				return new PropertyDescriptorCollection (
					(from col in TableView.Table.Columns
					select new DataEnginePropertyDescriptor (TableView, col)).ToArray());
		}

		/// <summary>
		/// Descriptors expect the component to be a TableItem, so the item itself is the owner.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner (PropertyDescriptor pd) {
			return this;
		}

		int IDataRecord.FieldCount {
			get {
				return ((IDataRecord) TableView).FieldCount;
			}
		}

		bool IDataRecord.GetBoolean (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			bool v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		byte IDataRecord.GetByte (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			byte v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		/// <summary>
		/// Serializes the boxed value with BinaryFormatter and returns a window into those bytes. A
		/// null buffer returns the full serialized length. With a 100-byte stream, fieldOffset 90
		/// and length 20, the result is min(10, 20) = 10.
		/// </summary>
		long IDataRecord.GetBytes (int i, long fieldOffset, byte [] buffer, int bufferoffset, int length) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			object v = col.Read (Offset);
			col.EndRead ();
			var binary = new BinaryFormatter ();
			using (MemoryStream stm = new MemoryStream()) {
				binary.Serialize (stm, v);
				if (buffer == null) return stm.Length;

				stm.Seek (fieldOffset, SeekOrigin.Begin);
				stm.Read (buffer, bufferoffset, length);
				return (Math.Min (stm.Length - fieldOffset, length)); // actual count returned
			}
		}

		char IDataRecord.GetChar (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			char v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		/// <summary>
		/// A null buffer returns the string's full length; otherwise it copies min(remaining,
		/// length) chars. For a 10-char value, fieldoffset 4 and length 8, that is 6 chars.
		/// </summary>
		long IDataRecord.GetChars (int i, long fieldoffset, char [] buffer, int bufferoffset, int length) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			string v;
			col.Read (Offset, out v);
			col.EndRead ();
			if (buffer == null) return v.Length;

			StringBuilder stm = new StringBuilder (v);
			int count = (int) Math.Min (v.Length - fieldoffset, length);
			stm.CopyTo ((int) fieldoffset, buffer, bufferoffset, count);
			return count; // actual number returned
		}

		/// <summary>
		/// Nested readers are not provided; this always yields null.
		/// </summary>
		IDataReader IDataRecord.GetData (int i) {
			return null;
		}

		/// <summary>
		/// Type.ToString gives the full type name, for example "System.Int32".
		/// </summary>
		string IDataRecord.GetDataTypeName (int i) {
			return ((IDataRecord)this).GetFieldType(i).ToString();
		}

		DateTime IDataRecord.GetDateTime (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			DateTime v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		decimal IDataRecord.GetDecimal (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			decimal v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		double IDataRecord.GetDouble (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			double v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		Type IDataRecord.GetFieldType (int i) {
			return TableView.Table.GetColumn (i).DisplayType;
		}

		float IDataRecord.GetFloat (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			float v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		Guid IDataRecord.GetGuid (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			Guid v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		short IDataRecord.GetInt16 (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			short v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		int IDataRecord.GetInt32 (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			int v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		long IDataRecord.GetInt64 (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			long v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		string IDataRecord.GetName (int i) {
			return TableView.Table.GetColumn (i).Name;
		}

		/// <summary>
		/// Linear scan with case-sensitive equality; with duplicate names the first column wins,
		/// and an unknown name throws.
		/// </summary>
		int IDataRecord.GetOrdinal (string name) {
			int i = 0;
			foreach (var col in TableView.Table.Columns) {
				if (col.Name == name)
					return i;
				i++;
			}
			throw new IndexOutOfRangeException ();
		}

		string IDataRecord.GetString (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			string v;
			col.Read (Offset, out v);
			col.EndRead ();
			return v;
		}

		object IDataRecord.GetValue (int i) {
			var col = TableView.Table.GetColumn (i);
			col.BeginRead ();
			var v = col.Read (Offset);
			col.EndRead ();
			return v;
		}

		/// <summary>
		/// Fills only as many slots as both sides allow: a 3-slot array against 5 fields fills and
		/// returns 3.
		/// </summary>
		int IDataRecord.GetValues (object [] values) {
			var cnt = Math.Min (values.Length, ((IDataRecord)this).FieldCount);
			for (int i = 0; i < cnt; i++)
				values[i] = ((IDataRecord)this).GetValue(i);
			return cnt;
		}

		/// <summary>
		/// Asks the column directly, without the BeginRead/EndRead bracket used by the value
		/// getters.
		/// </summary>
		bool IDataRecord.IsDBNull (int i) {
			return TableView.Table.GetColumn (i).IsDBNull (Offset);
		}

		/// <summary>
		/// Resolves the name through GetOrdinal, so an unknown name throws
		/// IndexOutOfRangeException.
		/// </summary>
		object IDataRecord.this [string name] {
			get { return ((IDataRecord)this).GetValue(((IDataRecord)this).GetOrdinal(name)); }
		}

		object IDataRecord.this [int i] {
			get { return ((IDataRecord)this).GetValue(i); }
		}
	}

	internal partial class DataEnginePropertyDescriptor : PropertyDescriptor {
		/// <summary>
		/// Registers the column name with no attributes and keeps the view for reading values
		/// later.
		/// </summary>
		internal DataEnginePropertyDescriptor(TableView tableView, ColumnImpl col) : base(col.Name, null) {
			_tableView = tableView;
			_col = col;  
		}
		
		public override string Name {
			get {
				return _col.Name;
			}
		}
		/// <summary>
		/// Only a TableItem is accepted; its offset is read through this descriptor's view, not the
		/// item's own.
		/// </summary>
		public override object GetValue(object component) {
			TableItem t = component as TableItem;
			if (t == null)
				throw new ArgumentException();
			return _tableView.GetValue (_col, t.Offset);
		}

		public override Type PropertyType {
			get {
				return _col.DisplayType;
			}
		}
		/// <summary>
		/// Writes are refused, matching IsReadOnly returning true.
		/// </summary>
		public override void SetValue(object component, object value) {
			throw new NotSupportedException();
		}

		public override bool CanResetValue(object component) {
			return false;
		}

		/// <summary>
		/// Left empty, since CanResetValue always reports false.
		/// </summary>
		public override void ResetValue(object component) {
			
		}

		public override bool ShouldSerializeValue(object component) {
			return false;
		}

		public override Type ComponentType {
			get {
				return typeof(TableItem);
			}
		}

		public override bool IsReadOnly {
			get {
				return true;
			}
		}
	}
}
