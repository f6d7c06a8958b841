using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines the data for event of a row instance created.
	/// </summary>
	public class C1ViewRowAddNewEventArgs : EventArgs
	{
		private C1ViewRow _row;

		internal static C1ViewRowAddNewEventArgs Create()
		{
			return new C1ViewRowAddNewEventArgs();
		}

		protected C1ViewRowAddNewEventArgs()
		{
		}

		/// <summary>
		/// Row is the only data and stays null until Initialize runs.
		/// </summary>
		internal void Initialize(C1ViewRow row)
		{
			_row = row;
		}

		/// <summary>
		/// Gets the row object created.
		/// </summary>
		public C1ViewRow Row
		{
			get { return _row; }
		}
	}
}
