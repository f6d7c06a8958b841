using System;
using System.IO;
using System.Runtime.InteropServices;

using C1.Util.Localization;

namespace C1.ZenraFen
{
	// Class to wrap an OLE structured storage file.
	internal class OleStorage : IDisposable
	{
		// Storage access mode flags (STGM).
		internal const int ModeRead = 0;
		internal const int ModeTransacted = 0x00010000;
		internal const int ModeSimple = 0x08000000;
		/// <summary>
		/// ModeRead, ModeDirect and ModeFailIfThere are all zero, so OR-ing them into a flag set
		/// changes nothing. They only name the default.
		/// </summary>
		internal const int ModeDirect = 0;
		internal const int ModeWrite = 1;
		internal const int ModeReadWrite = 2;
		internal const int ShareDenyNone = 0x40;
		internal const int ShareDenyRead = 0x30;
		internal const int ShareDenyWrite = 0x20;
		internal const int ShareExclusive = 0x10;
		internal const int ModePriority = 0x00040000;
		internal const int ModeDeleteOnRelease = 0x04000000;
		internal const int ModeCreate = 0x00001000;
		internal const int ModeConvert = 0x00020000;
		internal const int ModeFailIfThere = 0;
		internal const int ModeNoSnapshot = 0x00200000;


		// Make a file into a storage.

		[DllImport("OLE32.DLL")]
		private static extern int StgCreateDocfile([MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
			int grfMode,
			int reserved,
			out ComStorage storage);


		// Open a storage object from a file.

		[DllImport("OLE32.DLL")]
		private static extern int StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName,
			IntPtr pstgPriority,
			int grfMode,
			IntPtr snbExclude,
			int reserved,
			out ComStorage storage);

		private ComStorage stgRoot = null;

		private OleStorage(ComStorage stg)
		{
			stgRoot = stg;
		}

		// Open a storage object from a file.
		internal static OleStorage OpenStorageFile(string fileName)
		{
			// Because ModeRead is zero, this is just 0x00040000 (ModePriority).
			int flags = ModeRead | ModePriority;
			ComStorage storage = null;

			int res = 
				StgOpenStorage(
					fileName, 
					IntPtr.Zero,
					flags,
					IntPtr.Zero,
					0,
					out storage);

			// Failure is either a nonzero HRESULT or a null storage; both raise the same
			// IOException.
			if (res != 0 || storage == null)
				throw new IOException(Localizer.eok("Failed to open storage file."));

			return new OleStorage(storage);
		}

		// Create a new OLE storage.
		internal static OleStorage CreateStorageFile(string fileName)
		{
			// 0x1000 | 0x10 | 2 = 0x1012, which creates the file, replacing any existing one, with
			// exclusive read/write access.
			int flags = ModeCreate | ShareExclusive | ModeReadWrite;
			ComStorage storage = null;

			int res = StgCreateDocfile(fileName, flags, 0, out storage);

			if (res != 0 || storage == null)
				throw new IOException(Localizer.eok("Failed to create storage file."));

			return new OleStorage(storage);
		}

		// Implements IDisposable.Dispose method.
		public void Dispose()
		{
			try
			{
                // Any exception from this call is swallowed so that the COM object below is still
                // released.
                stgRoot.TP(0);
			}
			catch (Exception)
			{
            }

            // The root storage is released here and the field nulled, so the instance cannot be
            // used after Dispose.
            Marshal.ReleaseComObject(stgRoot);
            stgRoot = null;

            // Collect until the amount of allocated memory settles.
            long total = GC.GetTotalMemory(true);
            // At most ten further forced collections run, stopping early once two successive
            // totals match, so Dispose never loops without bound.
            for (int i = 0; i < 10; i++)
            {
                long previous = total;
                total = GC.GetTotalMemory(true);
                if (total == previous)
                    return;
            }
		}

		// Create a stream within this storage.
		// This method will create or overwrite a stream.
		internal OleStream CreateStream(string name)
		{
			// Same 0x1012 combination as file creation, so an existing stream of this name is
			// replaced.
			int flags = ModeCreate | ShareExclusive | ModeReadWrite;

			UCOMIStream stm = null;

			int res = 
				stgRoot.TJ(
					name,
					flags,
					0,
					0,
					out stm);

			if (res != 0 || stm == null)
				throw new System.ArgumentException(
					string.Format("{0} ({1}).", 
						Localizer.eok("Failed to create stream."), 
						name));

			return new OleStream(stm);
		}

		// Open a stream within this storage.
		internal OleStream OpenStream(string name)
		{
			// 0 | 0x10 = 0x10, which opens the stream read-only with exclusive sharing.
			int flags = ModeRead | ShareExclusive;

			UCOMIStream stm = null;

			int res = stgRoot.TK(name, IntPtr.Zero, flags, 0, out stm);

			if (res != 0 || stm == null)
				throw new System.ArgumentException(
					string.Format("{0} ({1}).", 
						Localizer.eok("Failed to open stream."), 
						name));

			return new OleStream(stm);
		}

	}

	// Stream class.
	internal class OleStream : System.IO.Stream, IDisposable
	{
		// seek origins:
		private const int STREAM_SEEK_SET = 0;
		private const int STREAM_SEEK_CUR = 1;
		private const int STREAM_SEEK_END = 2;

		private UCOMIStream stm;
		private Int64 pos = 0;

		internal OleStream(UCOMIStream stream)
		{
			stm = stream;
		}

		// Implements IDisposable.Dispose method.
		public void Dispose()
		{
			// Only the reference is dropped here; nothing is released explicitly.
			stm = null;
			GC.Collect();
		}

		// Implements stream.CanRead.
		public override bool CanRead
		{
			get { return true; }
		}

		// Implements stream.CanWrite.
		public override bool CanWrite
		{
			get { return true; }
		}

		// Implements stream.CanSeek.
		public override bool CanSeek
		{
			get { return true; }
		}

		// Implements stream.Flush.
		public override void Flush()
		{
			// nothing to do here...
		}

		// Implements stream.Length.
		public override Int64 Length
		{
			get { return -1; }
		}

		// Implements stream.Position.
		// We simply maintain a position; we seek for reads and writes.
		public override Int64 Position
		{
			get { return pos; }
			set
			{
				pos = value;
				// Every reposition is an absolute seek from the start of the stream. The field is
				// assigned before the seek call.
				stm.Seek(pos, STREAM_SEEK_SET, IntPtr.Zero);
			}
		}

		// Read bytes into array.
		public override int Read(byte[] buf, int offset, int count)
		{
			if (offset == 0)
				return ReadCount(buf, count);

			// For a nonzero offset, the data goes through a temporary array of count bytes and is
			// then copied, so buf must hold offset + count bytes.
			byte[] buff1 = new byte[count];

			int read = ReadCount(buff1, count);

			for (int i = 0; i < read; i++)
				buf[i + offset] = buff1[i];

			return read;
		}


		// Write bytes from array.
		public override void Write(byte[] buf, int offset, int count)
		{
			if (offset == 0)
			{
				WriteBytes(buf, count);
				return;
			}

			// The bytes from offset to offset + count - 1 are copied to a zero-based array before
			// writing.
			byte[] buff1 = new byte[count];

			for (int i = 0; i < count; i++)
				buff1[i] = buf[i + offset];

			WriteBytes(buff1, count);
		}

		// Implements stream.Seek.
		public override Int64 Seek(Int64 offset, System.IO.SeekOrigin origin)
		{
			switch(origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					// This reads the cached position and seeks absolutely. For example, a position
					// of 100 with an offset of -20 seeks to 80.
					Position += offset;
					break;
				case SeekOrigin.End:

					throw new System.NotSupportedException(
						Localizer.eok("Cannot seek to end of stream."));
			}

			return Position;
		}

		// Implements stream.SetLength.
		public override void SetLength(Int64 value)
		{
			throw new System.NotSupportedException(
				Localizer.eok("Cannot set stream length."));
		}

		// Read bytes from stream and return the number actually read.
		private int ReadCount(byte[] buf, int count)
		{
			IntPtr pcbRead = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				Marshal.WriteInt32(pcbRead, 0);
				stm.Read(buf, count, pcbRead);
				int read = Marshal.ReadInt32(pcbRead);
				pos += read;
				return read;
			}
			finally
			{
				Marshal.FreeHGlobal(pcbRead);
			}
		}


		// Write bytes to stream.
		internal void WriteBytes(byte[] buf, int count)
		{
			stm.Write(buf, count, IntPtr.Zero);
			pos += count;
		}
	}
}
