using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines data for <see cref="C1ViewRowChangeEventHandler"/>.
	/// </summary>
	public class C1ViewRowChangeEventArgs : EventArgs
	{
		private C1ViewRow _row;
		private C1ViewRowActionEnum _action;

		/// <summary>
		/// The protected constructor means instances come from Create, or from derived types, and
		/// are then filled by Initialize.
		/// </summary>
		internal static C1ViewRowChangeEventArgs Create()
		{
			return new C1ViewRowChangeEventArgs();
		}

		protected C1ViewRowChangeEventArgs()
		{
		}

		/// <summary>
		/// Both fields are overwritten on each call; row is not checked for null here.
		/// </summary>
		internal void Initialize(C1ViewRow row, C1ViewRowActionEnum action)
		{
			_row = row;
			_action = action;
		}

		/// <summary>
		/// Gets the row involved the event.
		/// </summary>
		public C1ViewRow Row
		{
			get { return _row; }
		}

		/// <summary>
		/// Gets the action of changing.
		/// </summary>
		public C1ViewRowActionEnum Action
		{
			get { return _action; }
		}
	}
}
