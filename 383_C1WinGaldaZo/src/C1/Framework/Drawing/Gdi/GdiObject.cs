using System;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Owns a native GDI handle and deletes it on Dispose or in the finalizer.
	/// </summary>
	public abstract class GdiObject : MarshalByRefObject, IDisposable, ICloneable
	{
		IntPtr		_handle = IntPtr.Zero;

		public GdiObject()
		{
		}

		~GdiObject()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			// Finalization is suppressed before the handle is released, so an exception from
			// Dispose(true) leaves the finalizer unable to try again.
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		// Gets or sets handle.
		// If value is different from original handle, original handle will be destroy first.
		public virtual IntPtr Handle
		{
			get { return _handle; }
			// Assigning a new handle deletes the old one, so the object always owns at most one
			// handle.
			protected set
			{
				// if the value is the same, return directly.
				if (((IntPtr)_handle) == value)
					return;

				// delete original handle.
				if (_handle != IntPtr.Zero)
				{
					if (!UnsafeNativeMethods.DeleteObject(_handle))
						throw new SystemErrorException();
				}

				_handle = value;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_handle != IntPtr.Zero)
			{
				if (!UnsafeNativeMethods.DeleteObject(_handle) && disposing)
					throw new SystemErrorException();
				_handle = IntPtr.Zero;
			}
		}

		public abstract object Clone();
    }

	/// <summary>
	/// Wraps a handle that it does not own: disposing does nothing and finalization is turned off.
	/// </summary>
	public sealed class RawGdiObject : GdiObject
	{
		public RawGdiObject(IntPtr handle)
		{
			Handle = handle;
			GC.SuppressFinalize(this);
		}

		protected override void Dispose(bool disposing)
		{
			// do not need to do anything
		}

		public override object Clone()
		{
			// The clone holds the same handle value; neither copy ever deletes it.
			return MemberwiseClone();
		}
	}
}
