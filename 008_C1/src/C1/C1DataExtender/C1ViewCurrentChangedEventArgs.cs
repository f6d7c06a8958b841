using System;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Defines data for event of current element or current edit element changed.
	/// </summary>
	public class C1ViewCurrentChangedEventArgs : EventArgs
	{
		private C1DataView _view;
		private C1CurrentChangedReasonEnum _reason;

		/// <summary>
		/// Created through Create, or by derived types, and then filled by Initialize.
		/// </summary>
		internal static C1ViewCurrentChangedEventArgs Create()
		{
			return new C1ViewCurrentChangedEventArgs();
		}

		protected C1ViewCurrentChangedEventArgs()
		{
		}

		/// <summary>
		/// Neither argument is checked, so View is null if the caller passes null.
		/// </summary>
		internal void Initialize(C1DataView view, C1CurrentChangedReasonEnum reason)
		{
			_view = view;
			_reason = reason;
		}

		/// <summary>
		/// Type of reson causing current element to change.
		/// </summary>
		public C1CurrentChangedReasonEnum Reason
		{
			get { return _reason; }
		}

		/// <summary>
		/// View holding the changed item.
		/// </summary>
		public C1DataView View
		{
			get { return _view; }
		}
	}
}
