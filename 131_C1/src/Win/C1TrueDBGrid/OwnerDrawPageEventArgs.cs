using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Provides data for the OwnerDrawPageHeader and OwnerDrawPageFooter events.
	/// </summary>
	public class OwnerDrawPageEventArgs : EventArgs 
	{
		/// <summary>
		/// The owner draw print object for the operation.
		/// </summary>
		private C1OwnerDrawPrint _ownerDrawPrint;

		/// <summary>
		/// Only wraps the print object; everything a handler needs for the page comes through it.
		/// </summary>
		internal OwnerDrawPageEventArgs(C1OwnerDrawPrint odp) 
		{
			_ownerDrawPrint = odp;
		}

		/// <summary>
		/// Gets the <see cref="C1OwnerDrawPrint">C1OwnerDrawPrint</see> object raising this event.
		/// </summary>
		public C1OwnerDrawPrint OwnerDrawPrint 
		{
			get 
			{
				return _ownerDrawPrint;
			}
		}


	}
}
