namespace C1.Framework.Drawing.Gdi
{
	using System;

	/// <summary>
	/// Gdi object.
	/// </summary>
	public abstract class GdiObject : MarshalByRefObject, IDisposable, ICloneable
	{
		/// <summary>
		/// Zero means no handle is owned; both the Handle setter and Dispose skip DeleteObject when
		/// the field is zero.
		/// </summary>
		private IntPtr _handle = System.IntPtr.Zero;

		/// <summary>
		/// Initializes a new instance of the <see cref="GdiObject"/> class.
		/// </summary>
		public GdiObject()
		{
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public abstract object Clone();

		/// <summary>
		/// Gets a <see cref="IntPtr"/> representing the handle to the object.
		/// </summary>
		public virtual IntPtr Handle
		{
			get { return _handle; }
			protected set
			{
				if (_handle == value)
					return;

				// Assigning a new handle deletes the one held before, so a subclass must not keep
				// using the old handle after setting Handle again.
				if (_handle != System.IntPtr.Zero)
					if (!UnsafeNativeMethods.DeleteObject(_handle))
						throw new SystemErrorException();

				_handle = value;
			}
		}

		/// <summary>
		/// Finalizes the object.
		/// </summary>
		~GdiObject()
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases all resources used by the <see cref="GdiObject"/>.
		/// </summary>
		public void Dispose()
		{
			// The finalizer is suppressed before disposing, so if DeleteObject fails and throws
			// here, the finalizer will not run later.
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="GdiObject"/> and optionally releases the managed resources. 
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// After the handle is deleted the field is reset to zero, so a second Dispose does
			// nothing.
			if (_handle != System.IntPtr.Zero)
			{
				if (!UnsafeNativeMethods.DeleteObject(_handle) && disposing)
					throw new SystemErrorException();

				_handle = System.IntPtr.Zero;
			}
		}
	}
}
