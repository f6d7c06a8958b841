using System;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Provides data for the <see cref="ElteRo.BeginMoveCopyFields"/> event.
	/// </summary>
	/// <remarks>
	/// Changes made to the parameters of this event take effect until the window is resized or <see cref="ElteRo.Report"/> is changed.
	/// To restore edit capability, call <see cref="ElteRo.InitMoveCopyCapabilities"/>.
	/// </remarks>
	public class MoveCopyFieldsEventArgs : EventArgs
	{
		/// <summary>
		/// Setting this field to <b>false</b> results in locking the current fields.
		/// By default, <b>true</b> is set.
		/// </summary>
		public bool AllowMove;
		/// <summary>
		/// Setting this field to <b>false</b> results in current fields being non-copyable.
		/// By default, <b>true</b> is set.
		/// </summary>
		public bool AllowCopy;
		internal MoveCopyFieldsEventArgs()
		{
			// Both permissions start granted, so a handler that leaves this untouched permits both
			// moving and copying.
			AllowMove = AllowCopy = true;
		}
	} 
}
