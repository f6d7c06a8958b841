/*
 * Buffers one zip entry's data as compressed bytes in a temporary stream, in memory or in a temp
 * file, and then adds that data to the owning zip when the writer is closed. Close rewinds the
 * temp stream and calls AddCompressed, unless Cancel was called first. AddCompressed removes any
 * entry with the same name, truncates the zip where its central directory began, and writes a
 * local header followed by the data, encrypted when the entry requires it. It then rewrites the
 * header with the final sizes and CRC and appends a new central directory.
 */
using System;
using System.IO;

namespace C1.C1Zip
{
    internal class ZipEntryStreamWriter : C1ZStreamWriter
    {
        // object state
        C1ZipFile _owner;
        string _entryName;
        string _tempFileName;
        string _fileName;
        bool _cancel;

        // ** ctor

        internal ZipEntryStreamWriter(C1ZipFile zipFile, string fileName, string entryName, bool memory)
        {
            Stream s;
            if (memory)
            {
                _tempFileName = null;
                s = new MemoryStream();
            }
            else
            {
                // A temp file name set on the owning zip takes precedence; otherwise the system
                // creates one.
                _tempFileName = zipFile._tempFileName;
                if (_tempFileName == null || _tempFileName.Length == 0)
                    _tempFileName = Path.GetTempFileName();
                s = new FileStream(_tempFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            }

            _owner = zipFile;
            _entryName = entryName;
            _fileName = fileName;
            _cancel = false;
            InitStream(s, zipFile.CompressionLevel, false, true);
            // Close reads the temp stream back after base.Close, so it must stay open until then;
            // Close's finally block closes it itself.
            OwnsBaseStream = false;
        }

        // ** methods

        public void Cancel()
        {
            _cancel = true;
        }

        public override void Close()
        {
            // The base class is closed before the temp stream is rewound and read back.
            base.Close();
            try
            {
                if (!_cancel)
                {
                    // set position to read compressed data
                    BaseStream.Position = 0;

                    // add as a new entry
                    AddCompressed();
                }
            }
            finally
            {
                // This runs even when adding fails or was cancelled, so the temp file is deleted
                // in every case.
                BaseStream.Close();
                if (BaseStream is FileStream)
                    File.Delete(_tempFileName);
            }
        }

        // expects compressed data to be resident in the temporary stream
        private void AddCompressed()
        {
            // create an entry to hold the flags, etc
            C1ZipEntry entry = new C1ZipEntry(_owner);
            entry.SetNameAndFlags(_fileName, _entryName);

            // delete exisiting entry with the same name
            int index = _owner.Entries.IndexOf(entry.FileName);
            // An entry with the same name is replaced rather than duplicated.
            if (index >= 0)
            {
                _owner.Remove(index);
            }

            // check size
            if (_owner.Entries.Count >= 65535)
            {
                string s = StringTables.GetString("Zip files cannot contain more than 65,535 entries.");
                throw new ZipFileException(s, _owner.FileName);
            }

            // open file and seek to offset where entry will be written
            Stream zipFile = null;
            try
            {
                zipFile = _owner.OpenInternal(_owner.FileName);
                _owner._headers.Add(entry);
                // The new entry starts where the old central directory began. SetLength cuts that
                // directory off, so the data overwrites it and a fresh directory is written after
                // the data.
                entry._offset = _owner._bytesBeforeZip + _owner._offset;
                zipFile.SetLength(entry._offset);
                zipFile.Position = entry._offset;
                // This first header only reserves space; it is written again below once the sizes
                // and CRC are known.
                entry.WriteLocalHeader(zipFile);

                // output compressed data
                Stream s = BaseStream;
                s.Position = 0;
                if (entry.IsEncrypted)
                {
                    C1CryptStream scrambler = new C1CryptStream(entry, zipFile);

                    // Encrypted entries get a 12-byte header built from the modification time
                    // shifted left 16 bits, which is why 12 is added to the compressed size.
                    byte[] buff = new byte[12];
                    long modtime = ((long)entry._modTime) << 16;
                    scrambler.CryptCryptHeader(modtime, buff);
                    zipFile.Write(buff, 0, buff.Length);

                    C1ZipFile.StreamCopy(scrambler, s, (uint)s.Length);

                    entry._comprSize = SizeCompressed + 12;
                }
                else
                {
                    C1ZipFile.StreamCopy(zipFile, s, (uint)s.Length);
                    entry._comprSize = SizeCompressed;
                }

                // update sizes and checksum of entry
                entry._uncomprSize = SizeUncompressed;
                entry._crc32 = Checksum;

                // write entry header
                zipFile.Position = entry._offset;
                entry.WriteLocalHeader(zipFile);

                // write new central directory
                zipFile.Position = zipFile.Length;
                // The owner's offset is stored relative to _bytesBeforeZip, the same base used for
                // entry._offset above.
                _owner._offset = (uint)(zipFile.Position - _owner._bytesBeforeZip);
                _owner.WriteCentralDir(zipFile);
            }
            finally
            {
                // The zip stream is handed back to the owner even if writing throws.
                _owner.CloseInternal(zipFile);
            }
        }
    }
}
