#if (WINFORMS || WPF)
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;

namespace C1.ZenraFen
{
	/// <summary>
	/// Stores stream data.
	/// </summary>
	internal class C1OleStorage : System.IDisposable
	{
		#region Internal constants

		internal const int STGM_DIRECT = 0x00000000;              // Default
		internal const int STGM_TRANSACTED = 0x00010000;
		internal const int STGM_SIMPLE = 0x08000000;
		internal const int STGM_READ = 0x00000000;
		internal const int STGM_WRITE = 0x00000001;
		internal const int STGM_READWRITE = 0x00000002;           // Read-write storage file
		internal const int STGM_SHARE_DENY_NONE = 0x00000040;
		internal const int STGM_SHARE_DENY_READ = 0x00000030;
		internal const int STGM_SHARE_DENY_WRITE = 0x00000020;
		internal const int STGM_SHARE_EXCLUSIVE = 0x00000010;     // Prevent other files from using this storage file
		internal const int STGM_PRIORITY = 0x00040000;            // Priority access
		internal const int STGM_DELETEONRELEASE = 0x04000000;     // Delete the storage on release
		internal const int STGM_CREATE = 0x00001000;
		internal const int STGM_CONVERT = 0x00020000;
		internal const int STGM_FAILIFTHERE = 0x00000000;
		internal const int STGM_NOSNAPSHOT = 0x00200000;          // Do not snapshot on transacted storage files

		#endregion

		private UCOMIStorage _s;

		[DllImport("OLE32.DLL")]
		private static extern int StgCreateDocfileOnILockBytes(ILockBytes lpLockBytes, int grfMode, int reserved, out UCOMIStorage ppstgOpen);

		[DllImport("OLE32.DLL")]
		private static extern int StgOpenStorageOnILockBytes(ILockBytes lpLockBytes, UCOMIStorage pstgPriority, int grfMode,
			IntPtr snbExclude, int reserved, out UCOMIStorage ppstgOpen);

		[DllImport("OLE32.DLL", CharSet = CharSet.Unicode)]
		private static extern int StgCreateDocfile([MarshalAs(UnmanagedType.LPWStr)]string lpwName, int grfMode, int reserved, out UCOMIStorage ppstgOpen);

		[DllImport("OLE32.DLL", CharSet = CharSet.Unicode)]
		private static extern int StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)]string lpwName, IntPtr lpPriority, int grfMode,
			IntPtr snbExclude, int reserved, out UCOMIStorage ppstgOpen);

		private C1OleStorage(UCOMIStorage s)
		{
			_s = s;
		}

		/// <summary>
		/// Opens an existing OLE storage.
		/// </summary>
		/// <param name="fileName">The pathname of the file.</param>
		/// <returns>An <see cref="C1OleStorage"/> object that represents an OLE document (i.e. data file).</returns>
		internal static C1OleStorage Open(string fileName)
		{
			int mode = STGM_PRIORITY;
			UCOMIStorage usg = null;
			if (StgOpenStorage(fileName, IntPtr.Zero, mode, IntPtr.Zero, 0, out usg) != 0 || usg == null)
				throw new IOException(Strings.CannotOpenStorageFile);
			return new C1OleStorage(usg);
		}

		/// <summary>
		/// Creates an new OLE storage.
		/// </summary>
		/// <param name="fileName">The pathname of the file.</param>
		/// <returns>An <see cref="C1OleStorage"/> object that represents an OLE document (i.e. data file).</returns>
		internal static C1OleStorage Create(string fileName)
		{
			int mode = STGM_SHARE_EXCLUSIVE | STGM_CREATE | STGM_READWRITE;
			UCOMIStorage usg = null;
			if (StgCreateDocfile(fileName, mode, 0, out usg) != 0 || usg == null)
				throw new IOException(Strings.CannotCreateStorageFile);
			return new C1OleStorage(usg);
		}

		/// <summary>
		/// Opens an existing OLE storage in a stream.
		/// </summary>
		/// <param name="stream">The stream with an OLE storage to open.</param>
		/// <returns>An <see cref="C1OleStorage"/> object that represents an OLE document (i.e. data file).</returns>
		internal static C1OleStorage Open(Stream stream)
		{
			int mode = STGM_PRIORITY | STGM_READ;
			UCOMIStorage usg = null;
			if (StgOpenStorageOnILockBytes(new LockByteStream(stream), null, mode, IntPtr.Zero, 0, out usg) != 0 || usg == null)
				throw new IOException(Strings.CannotOpenStorageFile);
			return new C1OleStorage(usg);
		}

		/// <summary>
		/// Creates a new OLE storage in a stream.
		/// </summary>
		/// <param name="stream">The stream in which to create an OLE storage.</param>
		/// <returns>An <see cref="C1OleStorage"/> object that represents an OLE document (i.e. data file).</returns>
		internal static C1OleStorage Create(Stream stream)
		{
			int mode = STGM_SHARE_EXCLUSIVE | STGM_CREATE | STGM_READWRITE;
			UCOMIStorage usg = null;
			if (StgCreateDocfileOnILockBytes(new LockByteStream(stream), mode, 0, out usg) != 0 || usg == null)
				throw new IOException(Strings.CannotCreateStorageStream);
			return new C1OleStorage(usg);
		}

		#region IDisposable Members

		public void Dispose()
		{
			try
			{
				_s.Commit(0);
			}
			catch (Exception) { }
			Marshal.FinalReleaseComObject(_s);
			_s = null;
		}

		#endregion

		/// <summary>
		/// Creates a named stream.
		/// </summary>
		/// <param name="streamName">The name of the stream.</param>
		/// <returns>An <see cref="C1OleStream"/> object that represents the new stream.</returns>
		internal C1OleStream CreateStream(string streamName)
		{
			int mode = STGM_SHARE_EXCLUSIVE | STGM_CREATE | STGM_READWRITE;
			System.Runtime.InteropServices.ComTypes.IStream _stream = null;
			if (_s.CreateStream(streamName, mode, 0, 0, out _stream) != 0 || _stream == null)
				throw new ArgumentException(string.Format("{0} ({1}).", Strings.CannotCreateStream, streamName));
			return new C1OleStream(_stream);
		}

		/// <summary>
		/// Opens an existing stream.
		/// </summary>
		/// <param name="streamName">The name of the stream.</param>
		/// <returns>An <see cref="C1OleStream"/> object that represents the stream.</returns>
		internal C1OleStream OpenStream(string streamName)
		{
			System.Runtime.InteropServices.ComTypes.IStream _stream = null;
			if (_s.OpenStream(streamName, IntPtr.Zero, STGM_SHARE_EXCLUSIVE, 0, out _stream) != 0 || _stream == null)
				throw new ArgumentException(string.Format("{0} ({1}).", Strings.CannotOpenStream, streamName));
			return new C1OleStream(_stream);
		}
	}
}
#endif
