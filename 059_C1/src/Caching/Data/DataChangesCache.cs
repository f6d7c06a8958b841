/*
 * Keeps the pending changes of a C1DataSet between calls, keyed by data set name, diagram name,
 * session and application. When the data set's container is a Page the entries live in ASP.NET
 * session state; for any other container they live in a private Hashtable. Store, fetch and remove
 * each lock the object, call SetPage to switch the backing store if the container changed, build
 * the key with GetCacheKey, and then read or write a CacheEntry. A CacheEntry holds its changes in
 * memory or in a temporary file, as chosen by the diagram's CacheProperties. File contents and
 * session serialization share one binary layout, which can be deflate-compressed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web.SessionState;
using System.Runtime.Serialization;
using C1.Data;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Web.Data;

namespace Caching.Data
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Related with Session writing/reading.")]
	internal class DataChangesCache : IC1DataChangesCache, IDisposable
	{
		/// <summary>
		/// Taken from the page in SetPage and only used while _page is non-null.
		/// </summary>
		private HttpSessionState _session;
		private System.Web.UI.Page _page;
		/// <summary>
		/// Paths of temporary files made by file-mode entries; in session mode this is the list
		/// stored in session under RowsetChangesCacheTempFilesKey.
		/// </summary>
		private ArrayList _tempFiles = new ArrayList();
		/// <summary>
		/// Null selects session mode and a Hashtable selects instance mode; a new object starts in
		/// instance mode.
		/// </summary>
		private Hashtable _instance = new Hashtable();
		private string _applicationName = "";
		/// <summary>
		/// Empty means the key parts are not yet computed for the current container.
		/// </summary>
		private string _sessionID = "";

		internal DataChangesCache()
		{

		}

		void IDisposable.Dispose()
		{
			// Files are deleted only in instance mode; in session mode their paths stay listed in
			// the session.
			if (_instance != null)
			{
				SessionStateInterop.DeleteTempFiles(_tempFiles);
			}
		}

		void IC1DataChangesCache.CacheChanges(C1DataSet dataSet)
		{
			StoreChanges(dataSet);
		}

		DataSetChanges IC1DataChangesCache.GetChanges(C1DataSet dataSet)
		{
			return FetchChanges(dataSet);
		}

		void IC1DataChangesCache.RemoveFromCache(C1DataSet dataSet)
		{
			RemoveChanges(dataSet);
		}

		/// <summary>
		/// Does nothing while the container is the same page. For example, the first call with a
		/// Page finds _page null, deletes any instance-mode temp files, then loads the session's
		/// file list, creating an empty list if the session has none.
		/// </summary>
		private void SetPage(object container)
		{
			System.Web.UI.Page page = container as System.Web.UI.Page;
			if (_page != page)
			{
				if (_instance != null)
				{
					SessionStateInterop.DeleteTempFiles(_tempFiles);
				}
				_page = page;
				// Clearing this makes GetCacheKey recompute the session ID and application name
				// for the new container.
				_sessionID = "";
				if (_page != null)
				{
					_session = _page.Session;
					if (_session.Mode == SessionStateMode.Off)
					{
						// Session mode needs usable session state, so an Off mode fails here
						// instead of on first access.
						throw new C1DataException(CacheConstants.CacheRequiresSessionStateMessage);
					}
					_tempFiles = (ArrayList)_session[CacheConstants.RowsetChangesCacheTempFilesKey];
					if (_tempFiles == null)
					{
						_tempFiles = new ArrayList();
					}
					_instance = null;
				}
				else
				{
					_tempFiles.Clear();
					_instance = new Hashtable();
				}
			}
		}

		/// <summary>
		/// The session and application parts are computed once per container and reused. The
		/// application name therefore comes from the first data set seen: its BindingContextCtrl
		/// type, otherwise the page type, otherwise "Class".
		/// </summary>
		private string GetCacheKey(C1DataSet dataSet)
		{
			if (_sessionID.Length == 0)
			{
				if (_page != null)
					_sessionID = _session.SessionID;
				else
					_sessionID = "Instance";

				if (dataSet.BindingContextCtrl != null)
					_applicationName = dataSet.BindingContextCtrl.GetType().ToString();
				else if (_page != null)
					_applicationName = _page.GetType().ToString();
				else
					_applicationName = "Class";

			}
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, CacheConstants.ChangesCacheKeyFormat, dataSet.Name, dataSet.DiagramSession.OwnerDiagram.Name, _sessionID, _applicationName);
		}

		internal void StoreChanges(C1DataSet dataSet)
		{
			// Serializes the shared fields across StoreChanges, FetchChanges and RemoveChanges.
			lock (this)
			{
				SetPage(dataSet.ContainerObject);
				string key = GetCacheKey(dataSet);
				CacheEntry changes;
				if (_instance == null)
				{
					changes = (CacheEntry)_session[key];
				}
				else
				{
					changes = (CacheEntry)_instance[key];
				}
				// When an entry is replaced, its old file is deleted first, so each key keeps at
				// most one temp file.
				if (changes != null &&
					changes.storageMode == CacheStorageEnum.File)
				{
					SessionStateInterop.DeleteTempFile(changes.fileName, _tempFiles);
				}
				// Takes a snapshot of the current diagram changes; in file mode the file is
				// written here.
				changes = new CacheEntry(dataSet, _tempFiles);
				if (_instance == null)
				{
					_session[key] = changes;
					if (changes.storageMode == CacheStorageEnum.File)
					{
						// Storing the list back into session after a file entry keeps the session
						// copy in step with the new path.
						_session[CacheConstants.RowsetChangesCacheTempFilesKey] = _tempFiles;
					}
				}
				else
				{
					_instance[key] = changes;
				}
			}
		}

		/// <summary>
		/// Returns null for a null data set or a missing key. File-mode entries are read from disk
		/// again on each call, so each call returns a new DataSetChanges.
		/// </summary>
		internal DataSetChanges FetchChanges(C1DataSet dataSet)
		{
			if (dataSet == null)
				return null;

			DataSetChanges res = null;
			lock (this)
			{
				SetPage(dataSet.ContainerObject);
				string key = GetCacheKey(dataSet);
				CacheEntry changes;
				if (_instance == null)
				{
					changes = (CacheEntry)_session[key];
				}
				else
				{
					changes = (CacheEntry)_instance[key];
				}
				if (changes != null)
				{
					res = changes.GetDataSetChanges();
				}
			}
			return res;
		}

		/// <summary>
		/// A missing key is a no-op. The entry is removed from the store before its file is
		/// deleted.
		/// </summary>
		internal void RemoveChanges(C1DataSet dataSet)
		{
			lock (this)
			{
				SetPage(dataSet.ContainerObject);
				string key = GetCacheKey(dataSet);
				CacheEntry changes;
				if (_instance == null)
				{
					changes = (CacheEntry)_session[key];
					if (changes == null)
						return;
					_session.Remove(key);
				}
				else
				{
					changes = (CacheEntry)_instance[key];
					if (changes == null)
						return;
					_instance.Remove(key);
				}
				if (changes.storageMode == CacheStorageEnum.File)
				{
					SessionStateInterop.DeleteTempFile(changes.fileName, _tempFiles);
				}
			}
		}

		#region Serializable classes
		/// <summary>
		/// On session serialization, Memory entries become a byte buffer in the binary layout,
		/// while File entries keep only the path and the file stays on disk.
		/// </summary>
		[Serializable]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Related with Session writing/reading.")]
		private class CacheEntry : ISerializable
		{
			internal CacheStorageEnum storageMode;
			internal string fileName = "";
			DataSetChanges _changes;
			bool _compressed;

			/// <summary>
			/// The storage mode and compression come from the diagram's CacheProperties. Memory
			/// keeps a reference to the changes object; any mode other than Memory or File stores
			/// nothing.
			/// </summary>
			internal CacheEntry(C1DataSet dataSet, ArrayList tempFiles)
			{
				DataSetChanges changes = dataSet.DiagramSession.GetChanges();
				CacheProperties prop = ((DataSetDef)dataSet.Diagram).CacheProperties;
				storageMode = prop.ChangesCacheStorage;
				_compressed = prop.ChangesCacheCompressed;
				switch (storageMode)
				{
					case CacheStorageEnum.Memory:
						_changes = changes;
						break;
					case CacheStorageEnum.File:
						fileName = SessionStateInterop.CreateTempFilePath(prop.ChangesCacheStoragePath, tempFiles);
						FileStream fs = new FileStream(fileName, FileMode.Create);
						BinaryWriter writer;
						if (!_compressed)
						{
							writer = new BinaryWriter(fs, Encoding.UTF8);
						}
						else
						{
							SessionStateInterop.DeflateWriteStream s = new SessionStateInterop.DeflateWriteStream(fs);
							writer = new BinaryWriter(s, Encoding.UTF8);
						}
						// WriteToBinaryWriter closes the writer when it finishes.
						WriteToBinaryWriter(changes, writer);
						break;
				}
			}

			/// <summary>
			/// Returns null for a storage mode other than Memory or File.
			/// </summary>
			internal DataSetChanges GetDataSetChanges()
			{
				switch (storageMode)
				{
					case CacheStorageEnum.Memory:
						return _changes;
					case CacheStorageEnum.File:
						FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
						BinaryReader reader;
						if (!_compressed)
						{
							reader = new BinaryReader(fs, Encoding.UTF8);
						}
						else
						{
							// The inflating stream is given the compressed length, here the whole
							// file length.
							SessionStateInterop.InflateReadStream s = new SessionStateInterop.InflateReadStream(fs, fs.Length);
							reader = new BinaryReader(s, Encoding.UTF8);
						}
						return ReadFromBinaryReader(reader);
				}
				return null;
			}

			/// <summary>
			/// Mirrors GetObjectData; the value names and their order of meaning must match it.
			/// </summary>
			private CacheEntry(SerializationInfo info, StreamingContext context)
			{
				storageMode = (CacheStorageEnum)info.GetValue("CacheStorage", typeof(CacheStorageEnum));
				_compressed = info.GetBoolean("Compressed");
				switch (storageMode)
				{
					case CacheStorageEnum.Memory:
						byte[] buff = (byte[])info.GetValue("MemoryBuffer", typeof(byte[]));
						MemoryStream ms = new MemoryStream(buff, false);
						BinaryReader reader;
						if (!_compressed)
						{
							reader = new BinaryReader(ms, Encoding.UTF8);
						}
						else
						{
							SessionStateInterop.InflateReadStream s = new SessionStateInterop.InflateReadStream(ms, buff.Length);
							reader = new BinaryReader(s, Encoding.UTF8);
						}
						_changes = ReadFromBinaryReader(reader);
						break;
					case CacheStorageEnum.File:
						fileName = info.GetString("FileName");
						break;
				}
			}

			void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue("CacheStorage", storageMode);
				info.AddValue("Compressed", _compressed);
				switch (storageMode)
				{
					case CacheStorageEnum.Memory:
						MemoryStream ms = new MemoryStream();
						BinaryWriter writer;
						if (!_compressed)
						{
							writer = new BinaryWriter(ms, Encoding.UTF8);
						}
						else
						{
							SessionStateInterop.DeflateWriteStream s = new SessionStateInterop.DeflateWriteStream(ms);
							writer = new BinaryWriter(s, Encoding.UTF8);
						}
						WriteToBinaryWriter(_changes, writer);
						// GetBuffer returns the stream's internal array, which can be longer than
						// the bytes written; the reader is driven by the stored counts.
						info.AddValue("MemoryBuffer", ms.GetBuffer());
						break;
					case CacheStorageEnum.File:
						info.AddValue("FileName", fileName);
						break;
				}
			}

			[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = ".")]
			private void WriteToBinaryWriter(DataSetChanges changes, BinaryWriter writer)
			{
				SessionStateInterop.WriteDataSet(changes.EntityAddsAndUpdates, writer);
				SessionStateInterop.WriteDataSet(changes.EntityDeletes, writer);

				ListDictionary diagEntityAdds = changes.DiagEntityAdds;
				if (diagEntityAdds != null)
				{
					// diagram entities added
					writer.Write(diagEntityAdds.Count);
					IDictionaryEnumerator enume = diagEntityAdds.GetEnumerator();
					while (enume.MoveNext())
					{
						// entity name
						writer.Write((string)enume.Key);
						IList list = (IList)enume.Value;
						if (list != null)
						{
							writer.Write(list.Count);
							// list
							for (int i=0; i<list.Count; i++)
							{
								DataSetChanges.DiagramEntityRow row = (DataSetChanges.DiagramEntityRow)list[i];
								int count;
								int j;
								// main entities keys
								if (row.MainEntityKeys != null)
								{
									count = row.MainEntityKeys.Length;
									writer.Write(count);
									for (j=0; j<count; j++)
									{
										SessionStateInterop.WriteObject(row.MainEntityKeys[j], writer);
									}
								}
								else
								{
									writer.Write(0);
								}
								// unmatched fields
								ListDictionary dict = row.CalcFieldValues;
								if (dict != null)
								{
									writer.Write(dict.Count);
									IDictionaryEnumerator enume2 = dict.GetEnumerator();
									while (enume2.MoveNext())
									{
										writer.Write((string)enume2.Key);
										SessionStateInterop.WriteObject(enume2.Value, writer);
									}
								}
								else
								{
									writer.Write(0);
								}
							}
						}
						else
						{
							writer.Write(0);
						}
					}
				}
				else
				{
					// no diagram entities added
					writer.Write(0);
				}
				writer.Close();
			}

			[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = ".")]
			private DataSetChanges ReadFromBinaryReader(BinaryReader reader)
			{
				System.Data.DataSet dsChanges = SessionStateInterop.ReadDataSet(reader);
				System.Data.DataSet dsDeletes = SessionStateInterop.ReadDataSet(reader);
				DataSetChanges res = new DataSetChanges(dsChanges, dsDeletes);

				int count = reader.ReadInt32();
				if (count > 0)
				{
					// diagram entities added
					for (int i=0; i<count; i++)
					{
						// read name
						string entityName = reader.ReadString();
						int count2 = reader.ReadInt32();
						ArrayList list = new ArrayList(count2);
						for (int j=0; j<count2; j++)
						{
							// read main keys
							object[] keys = null;
							int count3 = reader.ReadInt32();
							if (count3 > 0)
							{
								keys = new object[count3];
								for (int k=0; k<count3; k++)
								{
									keys[k] = SessionStateInterop.ReadObject(reader);
								}
							}

							ListDictionary dict = null;
							int count4 = reader.ReadInt32();
							if (count4 > 0)
							{
								dict = new ListDictionary();
								for (int l=0; l<count4; l++)
								{
									string fieldName = reader.ReadString();
									// Field names were written from one dictionary and so are
									// unique, which means Add does not meet a duplicate key.
									dict.Add(fieldName, SessionStateInterop.ReadObject(reader));
								}
							}
							DataSetChanges.DiagramEntityRow row = new DataSetChanges.DiagramEntityRow();
							row.MainEntityKeys = keys;
							row.CalcFieldValues = dict;
							list.Add(row);
						}
						res.DiagEntityAdds.Add(entityName, list);
					}
				}
				// The reader is closed only after a complete read; an exception earlier leaves it
				// open.
				reader.Close();
				return res;
			}
		}
		#endregion
	}
}
