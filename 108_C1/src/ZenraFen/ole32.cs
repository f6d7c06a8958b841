/*
 * Reads and writes OLE compound (structured storage) files through OLE32. StorageFile opens or
 * creates a docfile with StgOpenStorage or StgCreateDocfile, then hands out named streams, each
 * wrapped in a ComStream so callers can use it as a System.IO.Stream. Storage failures raise
 * IOException, and stream failures raise ArgumentException with the stream name appended.
 * ComStream keeps its own position, advances it by each read and write, and seeks the COM stream
 * only when Position is set. Disposing a StorageFile commits the storage and releases it.
 */
namespace C1.ZenraFen
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal class StorageFile : IDisposable
    {
        /// <summary>
        /// Mode bits for the OLE32 calls. They have distinct bits, so the code combines them by
        /// adding: CreateFlag + ModeWrite + ShareExclusive = 0x1000 + 0x2 + 0x10 = 0x1012. Only
        /// those three and OpenPriority are used in this class.
        /// </summary>
        internal const int FlagNone = 0x00000;
        internal const int FlagFormatDirect = 0x00010000;
        internal const int FlagDirectSwmr = 0x08000000;
        internal const int FlagZero = 0x00000;
        internal const int ModeRead = 0x00001;
        internal const int ModeWrite = 0x00002;
        internal const int ShareDenyNone = 0x00040;
        internal const int ShareDenyRead = 0x00030;
        internal const int ShareDenyWrite = 0x00020;
        internal const int ShareExclusive = 0x00010;
        internal const int OpenPriority = 0x00040000;
        internal const int DeleteOnRelease = 0x04000000;
        internal const int CreateFlag = 0x00001000;
        internal const int NoSnapshot = 0x00020000;
        internal const int FlagDefault = 0x00000;
        internal const int NoScratch = 0x00200000;

        //Initialising the interface
        private UCOMIStorage storage = null;

        /// <summary>
        /// Private, so instances come only from OpenStorage or CreateStorage, which reject a failed
        /// COM call before wrapping the interface.
        /// </summary>
        private StorageFile(UCOMIStorage storage)
        {
            this.storage = storage;
        }

        [DllImport("OLE32.DLL")]
        private static extern int StgCreateDocfile([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, int grfMode, int reserved, out UCOMIStorage storageInstance);

        [DllImport("OLE32.DLL")]
        private static extern int StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)]string pwcsName, IntPtr pstgPriority, int grfMode, IntPtr snbExclude, int reserved, out UCOMIStorage storageInstance);

        internal static StorageFile OpenStorage(string file)
        {
            // OpenPriority (0x40000) is passed alone, with no priority storage and no exclusion
            // list.
            int nResultMode = OpenPriority;
            UCOMIStorage s = null;
            int i = StgOpenStorage(file, IntPtr.Zero, nResultMode, IntPtr.Zero, 0, out s);
            // A nonzero HRESULT and a null interface are both treated as failure, so a StorageFile
            // never holds a null storage at creation.
            if (i != 0 || s == null)
            {
                throw new IOException(Metafile.Util.Localization.C1Localizer.GetString("Failed to open storage file."));
            }
            return new StorageFile(s);
        }

        internal static StorageFile CreateStorage(string file)
        {
            // Adds to 0x1012: create the file, open it for writing and deny all other access.
            int nResultMode = CreateFlag + ModeWrite + ShareExclusive;
            UCOMIStorage s = null;
            int result = StgCreateDocfile(file, nResultMode, 0, out s);
            if (result != 0 || s == null)
            {
                throw new IOException(Metafile.Util.Localization.C1Localizer.GetString("Failed to create storage file."));
            }
            return new StorageFile(s);
        }
        
        public void Dispose()
        {
            int i;
            // A failed commit is swallowed so that the COM object is still released and the file
            // handle can be freed.
            try
            {
                //Commits the Ole32 compound doc object
                i = storage.Commit(0);
            }
            catch (Exception)
            {
                // ignore commit exception
            }

            //Releases the storage object so the file can be accessed
            Marshal.ReleaseComObject(this.storage);
            // After this, any other method on the instance fails because it finds no storage.
            this.storage = null;

            // repeat collecting memory until amount of memory is unchanged
            long m2 = GC.GetTotalMemory(true);
            // Runs at most ten more forced collections and stops as soon as two consecutive totals
            // match. For example, totals of 5000, 4200 and 4200 stop after the second pass in the
            // loop.
            for (int i2 = 0; i2 < 10; i2++)
            {
                long m1 = m2;
                m2 = GC.GetTotalMemory(true);
                if (m2 == m1)
                    break;
            };
        }

        internal ComStream CreateStream(string name)
        {
            // Uses the same 0x1012 mode as CreateStorage, so the stream is created for exclusive
            // writing.
            int rmode = CreateFlag + ModeWrite + ShareExclusive;
            UCOMIStream st = null;
            int i = this.storage.OpenStream(name, rmode, 0, 0, out st);
            if (i != 0 || st == null)
            {
                string message = string.Format("{0} ({1}).", Metafile.Util.Localization.C1Localizer.GetString("Failed to create stream."), name);
                throw new ArgumentException(message);
            }
            return new ComStream(st);
        }

        internal ComStream OpenStream(string name)
        {
            UCOMIStream st = null;
            // Only the exclusive-share bit (0x10) is set. The reserved pointer goes in the second
            // argument, unlike the call in CreateStream.
            int rmode = ShareExclusive;
            int i = this.storage.OpenStream(name, IntPtr.Zero, rmode, 0, out st);
            if (i != 0 || st == null)
            {
                string message = string.Format("{0} ({1}).", Metafile.Util.Localization.C1Localizer.GetString("Failed to open stream."), name);
                throw new ArgumentException(message);
            }
            return new ComStream(st);
        }
    }


    /// <summary>
    /// Diese Klasse kapselt einen COM-Stream in einen Common-Stream.
    /// </summary>
    internal class ComStream : Stream, IDisposable
    {
        private const int STREAM_SEEK_SET = 0;      // constants to use as Origin for seeks
        private const int STREAM_SEEK_CUR = 1;
        private const int STREAM_SEEK_END = 2;
        private UCOMIStream streamWrapped = null;

        /// <summary>
        /// Kept locally and advanced by the byte counts moved. The COM stream is only seeked
        /// when Position is assigned.
        /// </summary>
        private Int64 position = 0;

        /// <summary>
        /// Erzeugt einen neuen Stream-Wrapper.
        /// </summary>
        /// <param name="stream">leistet den gekapselten Stream.</param>
        internal ComStream(UCOMIStream stream)
        {
            streamWrapped = stream;
        }


        public void Dispose()
        {
            // Only drops the reference and forces a collection. No ReleaseComObject is called, and
            // later reads, writes or seeks hit a null field.
            this.streamWrapped = null;
            GC.Collect();
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override Int64 Length
        {
            get
            {
                return -1;
            }
        }

        public override Int64 Position
        {
            // Returns the locally tracked value without querying the COM stream.
            get { return position; }
            set
            {
                position = value;
                // Always seeks from the start (STREAM_SEEK_SET), so the COM stream is brought in
                // line with the local value.
                this.streamWrapped.Seek(position, ComStream.STREAM_SEEK_SET, IntPtr.Zero);
            }
        }

        public override int Read(Byte[] buffer, int offset, int count)
        {
            // The COM read fills its array from index 0, so a zero offset can read straight into
            // the caller's buffer.
            if (offset == 0)
            {
                return this.ReadBytes(buffer, count);
            }
            else
            {
                // For example, with offset 4 and count 10, a read returning 6 bytes copies them
                // into buffer[4] through buffer[9].
                Byte[] rgh = new Byte[count];
                int read = this.ReadBytes(rgh, count);
                for (int i = 0; i < read; i++)
                    buffer[i + offset] = rgh[i];
                return read;
            }
        }

        public override void Write(Byte[] buffer, int offset, int count)
        {
            // As with Read, a nonzero offset needs a copy, because WriteBytes always sends from
            // index 0.
            if (offset == 0)
            {
                WriteBytes(buffer, count);
            }
            else
            {
                Byte[] rgh = new Byte[count];
                for (int i = 0; i < count; i++)
                    rgh[i] = buffer[i + offset];
                WriteBytes(rgh, count);
            }
        }

        public override Int64 Seek(Int64 offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    this.Position = (Int64)offset;
                    break;

                case System.IO.SeekOrigin.Current:
                    // The getter reads the local position and the setter seeks absolutely. For
                    // example, a position of 100 and an offset of 20 seek the COM stream to 120
                    // from the start.
                    this.Position += (Int64)offset;
                    break;

                case System.IO.SeekOrigin.End:
                    // Seeking from the end is refused, consistent with Length giving no real size.
                    throw new NotSupportedException(Metafile.Util.Localization.C1Localizer.GetString("Cannot seek to end of stream."));
            }
            return this.Position;
        }

        public override void SetLength(Int64 length)
        {
            throw new NotSupportedException(Metafile.Util.Localization.C1Localizer.GetString("Cannot set stream length."));
        }

        internal int ReadBytes(Byte[] buffer, int bytesToRead)
        {
            // A zeroed unmanaged int receives the byte count. If the COM read leaves it untouched,
            // 0 is reported.
            IntPtr pcbRead = Marshal.AllocHGlobal(sizeof(int));
            Marshal.WriteInt32(pcbRead, 0);
            this.streamWrapped.Read(buffer, bytesToRead, pcbRead);
            int read = Marshal.ReadInt32(pcbRead);
            Marshal.FreeHGlobal(pcbRead);
            // The position advances by the bytes actually read, so the local position stays
            // aligned after a short read.
            this.position += read;
            return read;
        }

        internal void WriteBytes(Byte[] buffer, int bytesToWrite)
        {
            // No pointer is given for the written count, so the position advances by the requested
            // count rather than a confirmed one.
            this.streamWrapped.Write(buffer, bytesToWrite, IntPtr.Zero);
            this.position += bytesToWrite;

        }
    }
}
