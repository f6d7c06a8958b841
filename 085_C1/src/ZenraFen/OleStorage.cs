namespace C1.ZenraFen {
	using System;
	using System.Runtime.InteropServices;
	using System.IO;

	/// <summary>
	/// An C# wrapper class for OLE structured storage.
	/// Use the class to access the UCOMIStorage and UCOMIStream interface.
	/// </summary>
	internal class OleStorage : IDisposable
	{
		internal const int ModeDefault = 0;
		internal const int ModeSimple = 65536;
		internal const int ModeConvert = 134217728;
		internal const int ShareNone = 0;
		internal const int ModeRead = 1;
		internal const int ModeWrite = 2;
		internal const int ShareDenyNone = 64;
		internal const int ShareExclusive = 48;
		internal const int ShareDenyWrite = 32;
		internal const int ShareDenyRead = 16;
		internal const int ModeDirect = 262144;
		internal const int ModeNoScratch = 67108864;
		internal const int ModeCreate = 4096;
		internal const int ModePriority = 131072;
		internal const int AccessNone = 0;
		internal const int ModeNoSnapshot = 2097152;

		// An IStorage hanlder
		UCOMIStorage storage;

		#region Methods in Win32OLE native library

		// A native dll function that creates a compound file storage object on an ILockBytes object
		[DllImport("OLE32.DLL")]
		private static extern int StgCreateDocfileOnILockBytes(
			ILockBytes ilb,	// 1st param, a compound file
			int grfMode,	// 2nd param, the access mode flags
			int reserved,	// 3rd param, reserved for future use
			out UCOMIStorage ppstgOpen	//4th param, a pointer to the storage
			);

		// A native dll function that opens a storage object
		// on an existing compound file
		[DllImport("OLE32.DLL")]
		private static extern int StgOpenStorageOnILockBytes(
			ILockBytes ilb,	// 1st param, a compound file
			UCOMIStorage pstgPriority, // 2nd param, a previously opened storage object, or null
			int grfMode, // 3rd param, the bit-flags for controlling the access mode to the stream/storage object
			IntPtr snbExclude, // 4th param, reserved, must be NULL
			int reserved, // 5th param, reserved for future use, must be zero
			out UCOMIStorage ppstgOpen // 6th param, a docfile or the opened storage
			);

		// A native dll function that creates a new compound file storage object
		[DllImport("OLE32.DLL")]
		private static extern int StgCreateDocfile(
			[MarshalAs(UnmanagedType.LPWStr)]
			string pwcsName,	// 1st param, a file name
			int grfMode,	// 2nd param, the bit-flags for controlling the access mode to the storage object
			int reserved,	// 3rd param, reserved for future use
			out UCOMIStorage ppstgOpen	// 4th param, a docfile
			);

		// A native dll function that opens a storage object that encapsulates the
		// root level storage or a substorage within a compond file
		[DllImport("OLE32.DLL")]
		private static extern int StgOpenStorage(
			[MarshalAs(UnmanagedType.LPWStr)]
			string pwcsName, // 1st param, a pathname to an existing docfile
			IntPtr pstgPriority, // 2nd param, NULL for direct-mode or a pointer to the higher parent
			int grfMode, // 3rd param, the bit-flags for controlling the access mode to the object
			IntPtr snbExclude, // 4th param, reserved, must be NULL
			int reserved, // 5th param, reserved for future use
			out UCOMIStorage ppstgOpen // 6th param, a docfile that encapsulates the storage object 
			);

		#endregion


		#region Ctros/Dtros

		// Cannot call this from outside
		private OleStorage(UCOMIStorage storage)
		{
			this.storage = storage;
		}

		// Open IStorage object from a file
		internal static OleStorage OpenFile(string filename)
		{
			int mode = ModeDirect;
			UCOMIStorage storage = null;
			int res = StgOpenStorage(filename, IntPtr.Zero, mode, IntPtr.Zero, 0, out storage);

			if (res != 0 || storage == null)
				throw new IOException(C1.Util.Localization.Localizer.a("Failed to open storage file."));

			return new OleStorage(storage);
		}

		/// <summary>
		/// Creates an IStorage object in a file 
		/// </summary>
		internal static OleStorage CreateFile(string filename)
		{
			int mode = ModeCreate | ModeWrite | ShareDenyRead; // 4114
			UCOMIStorage storage = null;
			int res = StgCreateDocfile(filename, mode, 0, out storage);

			if (res != 0 || storage == null)
				throw new IOException(C1.Util.Localization.Localizer.a("Failed to create storage file."));

			return new OleStorage(storage);
		}

		/// <summary>
		/// Opens an IStorage object from a Stream instance
		/// </summary>
		internal static OleStorage OpenStorage(Stream stream)
		{
			int mode = ModeDirect;
			UCOMIStorage storage = null;
			ILockBytes ilb = new StreamLockBytes(stream);
			int res = StgOpenStorageOnILockBytes(ilb, null, mode, IntPtr.Zero, 0, out storage);

			if (res != 0 || storage == null)
				throw new IOException(C1.Util.Localization.Localizer.a("Failed to open storage file."));

			return new OleStorage(storage);
		}

		/// <summary>
		/// Creates an Istorage object in a Stream instance 
		/// </summary>
		internal static OleStorage CreateStorage(Stream stream)
		{
			int mode = ModeCreate | ModeWrite | ShareDenyRead; // 4114
			UCOMIStorage storage = null;
			ILockBytes ilb = new StreamLockBytes(stream);
			int res = StgCreateDocfileOnILockBytes(ilb, mode, 0, out storage);

			if (res != 0 || storage == null)
				throw new IOException(C1.Util.Localization.Localizer.a("Failed to create storage stream."));

			return new OleStorage(storage);
		}

		#region IDisposable Members

		// This method here is an Dispose for IDisposable interface
		// Explicitly called when this class object is destroyed
		public void Dispose()
		{
			// Commit the IStorage object; a failure here cannot be handled, so it is ignored
			try
			{
				this.storage.Commit(0);
			}
			catch (Exception) { }

			// Release IStorage object instance (the COM dup of the object C#-way)
			Marshal.FinalReleaseComObject(this.storage);
			this.storage = null;
		}

		#endregion

		#endregion

		#region Methods below

		// Create a substream controller
		internal ComStream CreateSubStream(string name)
		{
			int mode = ModeCreate | ModeWrite | ShareDenyRead; //4114
			System.Runtime.InteropServices.ComTypes.IStream ss = null;

			int res = this.storage.CreateStream(name, mode, 0, 0, out ss);

			if (res != 0 || ss == null)
			{
				string s = string.Format("{0} ({1}).", C1.Util.Localization.Localizer.a("Failed to create stream."), name);
				throw new ArgumentException(s);
			}

			return new ComStream(ss);
		}

		// Open a substream
		internal ComStream OpenSubStream(string name)
		{
			System.Runtime.InteropServices.ComTypes.IStream ss = null;
			int res = this.storage.CreateStreamLarge(name, IntPtr.Zero,
				ShareDenyRead, 0, out ss);

			if (res != 0 || ss == null)
			{
				string s = string.Format("{0} ({1}).", C1.Util.Localization.Localizer.a("Failed to open stream."), name);
				throw new ArgumentException(s);
			}

			return new ComStream(ss);
		}
		#endregion

	}
}
