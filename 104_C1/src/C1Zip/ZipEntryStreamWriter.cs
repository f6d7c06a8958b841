using System;
using System.Collections.Generic;
using System.IO;

namespace C1.C1Zip
{
	// instances of this class are returned by C1ZipFile.OpenInMemory and OpenInFile methods.
	// Data written into this stream becomes a new zip entry in the zip file associated with the stream.
	// It is typically used to generate textual data (e.g. text files) put into a zip file.
	internal class ZipEntryStreamWriter : C1ZStreamWriter
	{
		C1ZipFile	zipFileObject;
		string		fileNameComment;
		string		tempFileName;
		string		entryName;

		bool		cancelFlag;
		
		DateTime	addTime;

		/// <summary>
		/// With memory true the entry is buffered in a MemoryStream. Otherwise it goes to a temp
		/// file: the archive's own temp name when set, else a new one from Path.GetTempFileName.
		/// </summary>
		internal ZipEntryStreamWriter(
			C1ZipFile zipFile,
			string fileName, string entryName, DateTime dateTime, bool memory)
		{
			Stream destStream;
			if (memory) 
			{
				tempFileName = null;
				destStream = new MemoryStream();
			} 
			else 
			{
				// create temporary file name
				tempFileName = zipFile._tempFileName;
				if (tempFileName == null || tempFileName.Length == 0)
					tempFileName = Path.GetTempFileName();

				// FileMode.Create truncates anything already at that path.
				destStream = new FileStream(tempFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			}
			Init(zipFile, fileName, entryName, dateTime, destStream);
		}

		void Init(C1ZipFile zipFile, string fileName, string entryName, DateTime dateTime, Stream destStream)
		{		
			zipFileObject = zipFile;
			this.entryName = entryName;
			fileNameComment = fileName;
			addTime = dateTime;
		
			cancelFlag = false;
			InitStream(destStream, zipFile.CompressionLevel, false, true);
			// keep the temp stream opened after closing this writer because it will be copied to the 
			// destination zip file in Close method
			OwnsBaseStream = false;
		}

		// cancels adding this entry to the zip archive
		public void Cancel()
		{
			cancelFlag = true;
		}

		// adds this entry into the zip archive
		public override void Close()
		{
			// The writer is closed before the merge. The base stream stays open because
			// OwnsBaseStream is false.
			base.Close();
			
			try
			{
				if (!cancelFlag ) 
				{
					BaseStream.Position = 0;
					ZipEntryMerge();
				}
			}
			finally
			{
				// Runs when cancelled and when the merge throws, so the temp stream is always
				// closed.
				BaseStream.Close();
				
				if (BaseStream is FileStream)
					// according to doc says that BaseStream.Close() may not close underlying
					// file stream, so delete it here.
					File.Delete(tempFileName);
			}
		}

		private void ZipEntryMerge()
		{
			C1ZipEntry newEntry = new C1ZipEntry(zipFileObject);
			newEntry.SetNameAndFlags(fileNameComment, entryName, addTime);

			//remove the entry first if it exists
			int entryIndex = zipFileObject.Entries.IndexOf(newEntry.FileName);
			// Only one entry per name is kept in the archive.
			if (entryIndex >= 0){
				//remove the entry
				zipFileObject.Remove(entryIndex);
			}

			Stream zipStream = null;

			// merge!!
			try 
			{
				zipStream = zipFileObject.OpenInternal(zipFileObject.FileName);

				zipFileObject.Entries.Add(newEntry);
				newEntry._offset = zipFileObject._bytesBeforeZip + zipFileObject._offset;
				// New data starts where the central directory began. Truncating there drops the
				// old directory, which is rewritten at the end.
				zipStream.SetLength(newEntry._offset);
				newEntry._szComp = 
					SizeCompressedLong +
					(newEntry.IsEncrypted ? 12 : 0);
					
				newEntry._szOriginal = SizeUncompressedLong;

				zipStream.Position = newEntry._offset;
				// This first header only reserves space using provisional sizes. It is rewritten
				// below once sizes and CRC are final.
				newEntry.WriteLocalHeader(zipStream);

				Stream subStream = BaseStream;
				subStream.Position = 0;
				
				if (newEntry.IsEncrypted) 
				{
					C1CryptStream cryptStream = new C1CryptStream(newEntry, zipStream);
					byte[] cryptHeader = new byte[12];

					// The crypt header is seeded with the modification time shifted into the upper
					// 16 bits. Its 12 bytes count toward the compressed size.
					long time = newEntry._modTime << (sizeof(ushort) * 8);
					cryptStream.CryptCryptHeader(time, cryptHeader);
					zipStream.Write(cryptHeader, 0, cryptHeader.Length);
						
					C1ZipFile.StreamCopy(cryptStream, subStream, subStream.Length);

					newEntry._szComp = SizeCompressedLong + 12;
				}
				else 
				{
					C1ZipFile.StreamCopy(zipStream, subStream, subStream.Length);
					newEntry._szComp = SizeCompressedLong;
				}
				
				newEntry._szOriginal = SizeUncompressedLong;
				newEntry._crc32 = Checksum;

				zipStream.Position = newEntry._offset;
				newEntry.WriteLocalHeader(zipStream);

				zipStream.Position = zipStream.Length;
				// The central directory starts at the new end of data. The next merge truncates
				// back to this offset.
				zipFileObject._offset = zipStream.Position - zipFileObject._bytesBeforeZip;

				zipFileObject.WriteCentralDir(zipStream);
			}
			finally 
			{
				zipFileObject.CloseInternal(zipStream);
			}
		}
	}
}
