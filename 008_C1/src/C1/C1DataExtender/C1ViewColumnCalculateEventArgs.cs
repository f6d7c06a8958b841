using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines data for C1ViewColumnCalculateEvent.
	/// </summary>
	public class C1ViewColumnCalculateEventArgs : EventArgs
	{
		private C1ViewColumn _column;
		private C1ViewRow _row;
		private object _value;

		/// <summary>
		/// Instances come from Create and are filled by Initialize. Initialize overwrites every
		/// field, so nothing from an earlier call survives.
		/// </summary>
		internal static C1ViewColumnCalculateEventArgs Create()
		{
			return new C1ViewColumnCalculateEventArgs();
		}

		protected C1ViewColumnCalculateEventArgs()
		{
		}

		internal void Initialize(C1ViewColumn column, C1ViewRow row, object value)
		{
			_column = column;
			_row = row;
			_value = value;
		}

		/// <summary>
		/// Gets the calculated C1ViewColumn.
		/// </summary>
		public C1ViewColumn Column
		{
			get { return _column; }
		}

		/// <summary>
		/// Gets the C1ViewRow of the calculated column.
		/// </summary>
		public C1ViewRow Row
		{
			get { return _row; }
		}

		/// <summary>
		/// Gets or sets calculated value.
		/// </summary>
		public object Value
		{
			get { return _value; }
			// Handlers set Value to supply the result; it starts as the value passed to
			// Initialize.
			set { _value = value; }
		}
	}
}
