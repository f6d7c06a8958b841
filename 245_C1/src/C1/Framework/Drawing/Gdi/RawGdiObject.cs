namespace C1.Framework.Drawing.Gdi
{
	using System;

	/// <summary>
	/// Handle of gdi obejct already have handle,
	/// so this object never delete the handle
	/// </summary>
	public sealed class RawGdiObject : GdiObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RawGdiObject"/> class. 
		/// </summary>
		/// <param name="handle">The handle of the existing Gdi object.</param>
		public RawGdiObject(IntPtr handle)
		{
			// The setter only deletes a previous nonzero handle, and a new object has none, so
			// this assignment deletes nothing.
			this.Handle = handle;
			// With no finalizer and an empty Dispose, this object never deletes the handle it
			// wraps; whoever created the handle must release it.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Release the unmanaged resources used by the <see cref="RawGdiObject"/> and optionally releases the managed resources. 
		/// </summary>
		/// <param name="disposing"> This parameter is not used. </param>
		protected override void Dispose(bool disposing)
		{
			//do nothing
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// The copy refers to the same handle.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone()
		{
			// The copy shares the same handle, and since neither copy deletes it, sharing it does
			// no harm here.
			return this.MemberwiseClone();
		}
	}
}
