using System;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Provides data for the <see cref="ElteRo.BeginResizeFieldSection"/> event.
	/// </summary>
	/// <remarks>Set the <b>Cancel</b> property to <b>true</b> to lock the field edges.</remarks>
	public class ResizeFieldSectionEventArgs : EventArgs
	{
		/// <summary>
		/// Section and position of the hit test
		/// </summary>
		public readonly HitTestInfo HitTestInfo;
		/// <summary>
		/// Setting this property to <b>true</b> results in locking the field edges.
		/// By default, <b>false</b> is set.
		/// </summary>
		public bool Cancel;
		public ResizeFieldSectionEventArgs(HitTestInfo ht)
		{
			this.HitTestInfo = ht;
			// Resizing is allowed unless a handler sets Cancel; the hit test info is stored
			// unchecked and may be null.
			Cancel = false;
		}
	}
}
