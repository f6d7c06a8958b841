using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines data for delegates of changing ViewColumns in a C1ViewRow.
	/// </summary>
	public class C1ViewColumnChangeEventArgs : EventArgs
	{
		private C1ViewColumn _column;
		private C1ViewRow _row;
		private object _oldValue;
		private object _newValue;

		internal static C1ViewColumnChangeEventArgs Create()
		{
			return new C1ViewColumnChangeEventArgs();
		}

		protected C1ViewColumnChangeEventArgs()
		{
		}

		internal void Initialize(C1ViewColumn column, C1ViewRow row, object oldValue, object newValue)
		{
			// Column and row must both be non-null. Either one missing throws before any field
			// changes, so a failed call leaves the earlier values as they were.
			if (column == null || row == null)
				throw new ArgumentNullException();

			_column = column;
			_row = row;
			_oldValue = oldValue;
			_newValue = newValue;
		}

		/// <summary>
		/// Gets the C1ViewColumn changing.
		/// </summary>
		public C1ViewColumn Column
		{
			get { return _column; }
		}

		/// <summary>
		/// Gets the row holds column changing.
		/// </summary>
		public C1ViewRow Row
		{
			get { return _row; }
		}

		/// <summary>
		/// Gets old value of column.
		/// </summary>
		public object OldValue
		{
			get { return _oldValue; }
		}

		/// <summary>
		/// Gets or sets new value of the column.
		/// </summary>
		public object NewValue
		{
			get { return _newValue; }
			// Handlers may replace NewValue. OldValue has no setter, so only Initialize changes
			// it.
			set { _newValue = value; }
		}
	}
}
