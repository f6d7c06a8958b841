using System;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace C1.ZenraFen
{
	/// <summary>
	/// Manages compound files.
	/// </summary>
	internal class CompoundStorage : IDisposable
	{
		#region Constants
		internal const int StgDirect = 0x00000000;
		internal const int StgTransacted = 0x00010000;
		internal const int StgSimple = 0x08000000;
		/// <summary>
		/// The read mode value is zero, so leaving out any access flag opens the storage read-only.
		/// </summary>
		internal const int StgRead = 0x00000000;
		internal const int StgWrite = 0x00000001;
		internal const int StgReadWrite = 0x00000002;
		internal const int StgShareDenyNone = 0x00000040;
		internal const int StgShareDenyRead = 0x00000030;
		internal const int StgShareDenyWrite = 0x00000020;
		internal const int StgShareExclusive = 0x00000010;
		internal const int StgPriority = 0x00040000;
		internal const int StgDeleteOnRelease = 0x04000000;
		internal const int StgCreate = 0x00001000;
		internal const int StgConvert = 0x00020000;
		internal const int StgFailIfThere = 0x00000000;
		internal const int StgNoSnapshot = 0x00200000;

		/// <summary>
		/// Bulids a new structured storage file.
		/// </summary>
		[DllImport("OLE32.DLL", EntryPoint = "StgCreateDocfileOnILockBytes")]
		static extern int StgCreateDocfileOnILockBytes(
			ILockBytes ppv,
			int grfMode,
			int reserved,
			out IStorage stgOpen
		);

		/// <summary>
		/// Opens an existing compound document.
		/// </summary>
		[DllImport("OLE32.DLL", EntryPoint = "StgOpenStorageOnILockBytes")]
		static extern int StgOpenStorageOnILockBytes(
			ILockBytes lockBytes,
			IStorage stgPriority,
			int grfMode,
			System.IntPtr snbExclude,
			int reserved,
			out IStorage stgOpen
		);

		[DllImport("OLE32.DLL", EntryPoint = "StgCreateDocfile")]
		static extern int StgCreateDocfile([MarshalAs(UnmanagedType.LPWStr)]
            string fileName,
			int grfMode,
			int reserved,
			out IStorage stgOpen
		);

		[DllImport("OLE32.DLL", EntryPoint = "StgOpenStorage")]
		static extern int StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)]
            string fileName,
			System.IntPtr stgPriority,
            int grfMode,
			System.IntPtr snbExclude,
			int reserved,
			out IStorage stgOpen
		);
		#endregion

		#region CTOR-D/TOR
		CompoundStorage(IStorage stgOpen)
		{
			this._storage = stgOpen;
		}

		/// <summary>
		/// Returns a CompoundStorage object, that holds the opened compound storage file.
		/// </summary>
		/// <param name="fileName"> A string value, that is a name of the storage file.</param>
		/// <returns>A CompoundStorage instance, that is requested.</returns>
		internal static CompoundStorage OpenFile(string fileName)
		{
			// Priority mode only, which is direct, read-only access with no share flags.
			int STGM_FLAGS_OPEN = CompoundStorage.StgPriority;

			IStorage stgOpen = null;
			int nResult = CompoundStorage.StgOpenStorage(fileName, System.IntPtr.Zero, STGM_FLAGS_OPEN, System.IntPtr.Zero, 0, out stgOpen);
			// Any nonzero HRESULT counts as failure, including positive success codes.
			if (nResult != 0 || stgOpen == null) throw new System.IO.IOException(Strings.CannotOpenStorageFile);
			return new CompoundStorage(stgOpen);
		}

		/// <summary>
		/// Creates a new storage file.
		/// </summary>
		/// <param name="fileName">A string value, that is a name of the storage file.</param>
		/// <returns>A CompoundStorage instance, that is requested.</returns>
		internal static CompoundStorage CreateFile(string fileName)
		{
			// Creating replaces an existing file, and gives exclusive read and write access.
			int STGM_FLAGS_CREATE = CompoundStorage.StgCreate | CompoundStorage.StgShareExclusive | CompoundStorage.StgReadWrite;

			IStorage stgOpen = null;
			int nResult = CompoundStorage.StgCreateDocfile(fileName, STGM_FLAGS_CREATE, 0, out stgOpen);
			if (nResult != 0 || stgOpen == null) throw new System.IO.IOException(Strings.CannotCreateStorageFile);
			return new CompoundStorage(stgOpen);
		}

		/// <summary>
		/// Returns a CompoundStorage object, that holds the opened Stream storage.
		/// </summary>
		/// <param name="stream">Stream representing the storage file.</param>
		/// <returns>A CompoundStorage instance, that is requested.</returns>
		internal static CompoundStorage OpenFromStream(System.IO.Stream stream)
		{
			int STGM_FLAGS_OPEN = CompoundStorage.StgPriority;

			IStorage stgOpen = null;

			// The stream is used through ILockBytes, so it must stay open for as long as this
			// storage is in use.
			ILockBytes iLockBytes = new StreamLockBytes(stream);
			int nResult = CompoundStorage.StgOpenStorageOnILockBytes(iLockBytes, null, STGM_FLAGS_OPEN, System.IntPtr.Zero, 0, out stgOpen);
			if (nResult != 0 || stgOpen == null) throw new System.IO.IOException(Strings.CannotOpenStorageFile);
			return new CompoundStorage(stgOpen);
		}

		/// <summary>
		/// Creates a new storage stream.
		/// </summary>
		/// <param name="stream">Stream representing the storage file.</param>
		/// <returns>A CompoundStorage instance, that is requested.</returns>
		internal static CompoundStorage CreateFromStream(System.IO.Stream stream)
		{
			int STGM_FLAGS_CREATE = CompoundStorage.StgCreate | CompoundStorage.StgShareExclusive | CompoundStorage.StgReadWrite;

			IStorage stgOpen = null;

			ILockBytes iLockBytes = new StreamLockBytes(stream);
			int nResult = CompoundStorage.StgCreateDocfileOnILockBytes(iLockBytes, STGM_FLAGS_CREATE, 0, out stgOpen);
			if (nResult != 0 || stgOpen == null) throw new System.IO.IOException(Strings.CannotCreateStorageStream);
			return new CompoundStorage(stgOpen);
		}

		/// <summary>
		/// Commits the storage and releases the underlying COM object.
		/// </summary>
		public void Dispose()
		{
			// Errors from the commit are ignored so that the COM object is always released, even
			// for read-only storages where commit may fail.
			try
			{
				this._storage.Commit(0);
			}
			catch (System.Exception)
			{

			}
			finally
			{
				Marshal.FinalReleaseComObject(this._storage);
				// Any later call on this instance fails after disposal.
				this._storage = null;
			}
		}
		#endregion

		#region Streams

		/// <summary>
		/// Creates a stream in the compound storage file.
		/// </summary>
		/// <param name="storageName">The name of the new stream.</param>
		/// <returns>Returns a wrapper that represents the new storage stream.</returns>
		internal StorageStream CreateStream(string storageName)
		{
			int STGM_FLAGS_CREATE = CompoundStorage.StgCreate | CompoundStorage.StgShareExclusive | CompoundStorage.StgReadWrite;

			IStream iStream = null;

			int nResult = this._storage.CreateStream(storageName, STGM_FLAGS_CREATE, 0, 0, out iStream);

			if (nResult != 0 || iStream == null)
			{
				string msg = string.Format("{0} ({1}).", Strings.CannotCreateStream, storageName);
				throw new System.ArgumentException(msg);
			}

			return new StorageStream(iStream);
		}

		/// <summary>
		/// Opens an existing storage stream.
		/// </summary>
		/// <param name="streamName">Name of the storage stream to open.</param>
		/// <returns>A wrapper around the opened stream.</returns>
		internal StorageStream OpenStream(string streamName)
		{
			IStream iStream = null;

			// Structured storage requires streams to be opened with exclusive sharing. Only the
			// read mode is requested here, so the returned stream is read-only.
			int nResult = this._storage.OpenStream(streamName, IntPtr.Zero, CompoundStorage.StgShareExclusive, 0, out iStream);

			if (nResult != 0 || iStream == null)
			{
				string msg = string.Format("{0} ({1}).", Strings.CannotOpenStream, streamName);
				throw new System.ArgumentException(msg);
			}

			return new StorageStream(iStream);
		}

		#endregion

		#region Private data

		IStorage _storage;

		#endregion
	}
}
