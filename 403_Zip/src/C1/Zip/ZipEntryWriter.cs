/*
 * A compressing write stream that buffers one archive entry's compressed bytes in memory or in a
 * temporary file, then adds them to the owner archive when closed. Close drives the whole
 * sequence: the buffer is rewound, any entry with the same name is removed, and a local header,
 * optional 12-byte encryption header and data are written where the central directory began. The
 * header is then rewritten with the final sizes and checksum, and the central directory is written
 * after the data. Discard makes Close skip the archive write, but the buffer is still closed and a
 * temporary file deleted.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;

namespace C1.Zip
{
	#region inner classes

    internal class ZipEntryWriter : C1ZStreamWriter
    {
        C1ZipFile _owner;
        string _path;
        string _tempPath;
        string _comment;
        bool _canceled;
        DateTime _time;

        /// <summary>
        /// With memoryStream false, the buffer file is the owner's TempPath, or a random name in
        /// the system temp folder when that is null or empty; it is opened with FileShare.None.
        /// </summary>
        internal ZipEntryWriter(C1ZipFile owner, string path, string comment, DateTime time, bool memoryStream)
        {
            Stream targetStream;
            if (memoryStream)
            {
                _tempPath = null;
                targetStream = new MemoryStream();
            }
            else
            {
                _tempPath = owner.TempPath;
                if (_tempPath == null || _tempPath.Length == 0)
                    _tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                targetStream = new FileStream(_tempPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            }
            Init(owner, path, comment, time, targetStream);
        }

        void Init(C1ZipFile owner, string path, string comment, DateTime time, Stream targetStream)
        {
            _owner = owner;
            _comment = comment;
            _path = path;
            _time = time;
            _canceled = false;
            Init(targetStream, owner.CompressionLevel, false, true);
            // The base stream is not owned, so base.Close in Close flushes compression without
            // closing the buffer that Add must still read.
            OwnsBaseStream = false;
        }

        public void Discard()
        {
            _canceled = true;
        }

        public override void Close()
        {
            // Compression must be finished before Add reads SizeCompressedLong,
            // SizeUncompressedLong, Checksum and the buffered bytes.
            base.Close ();

            try
            {
                if (!_canceled)
                {
                    BaseStream.Position = 0;
                    Add();
                }
            }
            finally
            {
                // close stream
                BaseStream.Close();
                // and delete it
                if (BaseStream is FileStream)
                {
                    // Only file buffers need deleting; a memory buffer is just closed.
                    File.Delete(_tempPath);
                }
            }
        }

        void Add()
        {
            // make 'new' entry
            C1ZipEntry ci = new C1ZipEntry(_owner);
            ci.InitializeFromFile(_path, _comment, _time);

            // remove 'duplicate'
            int ii = _owner.Entries.IndexOf(ci.FileName);
            // Removing the old entry keeps the archive from holding two entries with the same
            // name.
            if (ii >= 0)
                _owner.RemoveAt(ii);

            // create workStream in the Archive
            Stream workStream = null;
            try
            {
                // if in-archive workStream exists then use it else get temporary workStream
                workStream = _owner.GetArchiveStream(_owner.FileName);

                // now write entry to the Archive. Archive is open for R/W

                // add it
                _owner.Entries.Add(ci);

                // set entry HeaderOffset
                ci.HeaderOffset = _owner.CentralDirOffset;

                // Truncating at the old central directory offset lets the new entry overwrite that
                // directory, which is rewritten after the data.
                workStream.SetLength(_owner.ArchiveOffset + ci.HeaderOffset);

                // Provisional sizes for the first header; an encrypted entry of 1000 compressed
                // bytes is recorded as 1012.
                ci.CompressedSize = SizeCompressedLong + (ci.IsEncrypted ? 12 : 0);
                ci.UncompressedSize = SizeUncompressedLong;

                // write LocalHeader
                workStream.Position = _owner.ArchiveOffset + ci.HeaderOffset;
                // This header reserves space before the data; it is written again once the CRC and
                // final sizes are known.
                ci.WriteLocalHeader(workStream);

                Stream ms = this.BaseStream;
                // position
                ms.Position = 0;
                // write data
                if (ci.IsEncrypted)
                {
                    // Salt
                    ZipDecryptionStream pwd = new ZipDecryptionStream(ci, workStream);
                    byte[] enc = new byte[12];
                    // Init encript
                    long il = ci.LastModifiedTime << 16;
                    // The 12-byte header is filled from the modification time shifted left 16 bits
                    // and written unencrypted, while the data itself goes through pwd.
                    pwd.WriteEncryptionHeader(il, enc);
                    workStream.Write(enc, 0, enc.Length);
                    // write data
                    C1ZipFile.CopyStream(pwd, ms, ms.Length);
                    ci.CompressedSize = SizeCompressedLong + 12;
                }
                else
                {
                    // write data
                    C1ZipFile.CopyStream(workStream, ms, ms.Length);
                    ci.CompressedSize = SizeCompressedLong;
                }
                ci.UncompressedSize = SizeUncompressedLong;
                ci.Crc32Value = Checksum;

                // rewrite LocalHeader 
                workStream.Position = _owner.ArchiveOffset + ci.HeaderOffset;
                ci.WriteLocalHeader(workStream);

                // return to the end of workStream
                workStream.Position = workStream.Length;

                // set CentralDir offset
                _owner.CentralDirOffset = workStream.Position - _owner.ArchiveOffset;

                // write CDR
                _owner.WriteCentralDir(workStream);
            }
            finally
            {
                // close workStream
                _owner.CloseArchiveStream(workStream);
            }
        }
    }
	#endregion
	}
