/*
 * Bridges .NET streams and COM storage in both directions. ComStream presents a native IStream as
 * a seekable Stream and keeps its own position counter, which moves with each seek, read and
 * write. StreamLockBytes presents any Stream as ILockBytes, so native storage code can read and
 * write at absolute offsets. Before each transfer it sets the target's Position, which on a
 * ComStream target becomes an absolute native seek.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using C1.Util.Localization;

#pragma warning disable 1591

namespace C1.ZenraFen
{
	#region Stream Interface

	/// <summary>
	/// A .NET <see cref="Stream"/> wrapper class over <see cref="IStream"/>
	/// </summary>
	internal class ComStream : Stream, IDisposable
	{
		#region Class Constants

		/// <summary>
		/// Origin codes for the native Seek; only the set-from-start code is used here.
		/// </summary>
		const int STREAM_SEEK_SET = 0;
		const int STREAM_SEEK_CUR = 1;
		const int STREAM_SEEK_END = 2;

		#endregion //Class Constants

		#region Fields

		IStream iStreamRef;
		/// <summary>
		/// Updated by the Position setter and the read and write helpers rather than queried from
		/// the native stream.
		/// </summary>
		long currentPosition;

		#endregion //Fields

		#region Construction and Disposition

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="iStreamData">native <see cref="IStream"/> implementation</param>
		internal ComStream(IStream iStreamData)
		{
			iStreamRef = iStreamData;
		}

		/// <summary>
		/// After base disposal the COM object is fully released and the reference cleared, so the
		/// wrapper cannot be used afterwards.
		/// </summary>
		public void Dispose()
		{
			base.Dispose();

			Marshal.FinalReleaseComObject(iStreamRef);
			iStreamRef = null;
		}

		#endregion //Construction and Disposition

		#region Properties

		public override bool CanRead
		{ get { return true; } }

		public override bool CanWrite
		{ get { return true; } }

		public override bool CanSeek
		{ get { return true; } }

		public override void Flush()
		{
		}

		public override long Length
		{
			get
			{
                return -1;
			}
		}

		public override long Position
		{
			get { return currentPosition; }
			set
			{
				currentPosition = value;
				// Every assignment becomes an absolute native seek; the zero pointer asks for no
				// resulting position back.
				iStreamRef.Seek(currentPosition, STREAM_SEEK_SET, IntPtr.Zero);
			}
		}

		#endregion //Proeprties

		#region Methods

		public override int Read(byte[] buffer, int offset, int count)
		{
			// At offset zero the native call fills the caller's array directly; otherwise bytes go
			// through a temporary array, e.g. offset 4 with 10 bytes read fills buffer[4] to
			// buffer[13].
			if (offset == 0)
			{
				return ReadCountFromComStream(buffer, count);
			}

			byte[] buf = new byte[count];
			int read = ReadCountFromComStream(buf, count);
			for (int i = 0; i < read; i++)
			{
				buffer[i + offset] = buf[i];
			}

			return read;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (offset == 0)
			{
				WriteToComStream(buffer, count);
				return;
			}

			// The native Write takes data from the array start, so count bytes from offset are
			// first copied into a fresh array.
			byte[] buf = new byte[count];
			for (int i = 0; i < count; i++)
			{
				buf[i] = buffer[i + offset];
			}
			WriteToComStream(buf, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					this.Position = offset;
					break;
				case SeekOrigin.Current:
					// Adds to the cached position, e.g. position 100 with offset -20 seeks
					// natively to 80.
					this.Position += offset;
					break;
				case SeekOrigin.End:
                    // Only Begin and Current origins are handled; End always throws.
                    throw new NotSupportedException(Localizer.GetString("Cannot seek to end of stream."));
			}
			return this.Position;
		}

		public override void SetLength(long value)
		{
            throw new NotSupportedException(Localizer.GetString("Cannot set stream length."));
		}

		internal void ReadFromComStream(byte[] pv, int cb)
		{
			// The cached position moves by the count the native call actually transferred.
			ReadCountFromComStream(pv, cb);
		}

		private int ReadCountFromComStream(byte[] pv, int cb)
		{
			// Holds the native byte-count out-parameter; it is zeroed first, so a call that leaves
			// it unwritten counts as zero bytes, and it is freed even if Read throws.
			IntPtr pcbRead = Marshal.AllocHGlobal(sizeof(int));
			try
			{
				Marshal.WriteInt32(pcbRead, 0);
				iStreamRef.Read(pv, cb, pcbRead);
				int read = Marshal.ReadInt32(pcbRead);
				currentPosition += read;
				return read;
			}
			finally
			{
				Marshal.FreeHGlobal(pcbRead);
			}
		}

		internal void WriteToComStream(byte[] pv, int cb)
		{
			iStreamRef.Write(pv, cb, IntPtr.Zero);
			// No written count is requested, so the position advances by the full requested cb.
			currentPosition += cb;
		}

		#endregion //Methods

	}

	#endregion //Stream

	#region ILockByte interface

	/// <summary>
	/// Lets native storage code use a .NET Stream as its byte store.
	/// </summary>
	internal class StreamLockBytes : ILockBytes
	{
		Stream target;
		internal StreamLockBytes(Stream target)
		{
			this.target = target;
		}
		void ILockBytes.ReadAt(long offset, IntPtr buffer, int count, out int bytesRead)
		{
			// Each transfer first moves the target to the absolute offset it was given.
			target.Position = offset;

			byte[] buf = new byte[count];
			bytesRead = target.Read(buf, 0, count);

			// Only the bytes actually read are copied into the native buffer.
			Marshal.Copy(buf, 0, buffer, bytesRead);
		}

		void ILockBytes.WriteAt(long offset, IntPtr buffer, int count, out int bytesWritten)
		{
			target.Position = offset;

			byte[] buf = new byte[count];
			Marshal.Copy(buffer, buf, 0, count);

			target.Write(buf, 0, count);

			// Reports the full requested count as written.
			bytesWritten = count;
		}

		void ILockBytes.Flush()
		{
			target.Flush();
		}

		void ILockBytes.SetSize(long cb)
		{
			target.SetLength(cb);
		}

		/// <summary>
		/// Lock and unlock requests are accepted and do nothing.
		/// </summary>
		void ILockBytes.LockRegion(long libOffset, long cb, int dwLockType) { }
		void ILockBytes.UnlockRegion(long libOffset, long cb, int dwLockType) { }

		void ILockBytes.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
		{
			pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
			// Only the size is filled; the other STATSTG fields keep their defaults.
			pstatstg.cbSize = target.Length;
		}
	}
	#endregion //ILockByte
}
