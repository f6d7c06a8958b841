using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines data for C1FilterRowEventHandler.
	/// </summary>
	public class C1ViewFilterRowEventArgs : EventArgs
	{
		private C1ViewRow _row;

		internal static C1ViewFilterRowEventArgs Create()
		{
			return new C1ViewFilterRowEventArgs();
		}

		/// <summary>
		/// Starts true, so a row stays in the view unless a handler sets Accept to false.
		/// </summary>
		private bool _accept = true;

		protected C1ViewFilterRowEventArgs()
		{
		}

		/// <summary>
		/// Only the row is set here; Accept keeps its current value.
		/// </summary>
		internal void Initialize(C1ViewRow row)
		{
			_row = row;
		}

		/// <summary>
		/// When true, the row will be filtered into data view; otherwise, the
		/// row is removed from data view.
		/// </summary>
		public bool Accept
		{
			get { return _accept; }
			set { _accept = value; }
		}

		/// <summary>
		/// Gets the row involved with filtering.
		/// </summary>
		public C1ViewRow Row
		{
			get { return _row; }
		}
	}
}
