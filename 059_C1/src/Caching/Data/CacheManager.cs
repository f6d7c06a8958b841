/*
 * Caches data sets fetched for diagrams, keyed by diagram name plus filter conditions, and hands
 * them back to the data layer through IC1DataCache. Each key maps to a list of CacheEntry objects;
 * each entry holds copies of the exposed and internal data sets, either in memory or in a temp
 * file, along with the sorted entity names that were fetched with them. IsCached has to run first,
 * because it records the data set and chooses where the table lives: Application state for InProc
 * or Off sessions, an exclusively locked session item for StateServer or Custom, or a private
 * table when there is no Page. In session mode the expected order is LoadStateAndLock, then Add or
 * GetData, then SaveState and UnlockState.
 */
#region вкилючаемые пространства имен

using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.SessionState;

using C1.Data;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Web.Data;
#endregion

namespace Caching.Data
{
  //--------------------------------------------------------------
  // CacheManager
  //--------------------------------------------------------------
  internal class CacheManager : IC1DataCache, IDisposable
  {
    //--------------------------------------------------------------
    // Data Cache structure:
    //	 m_dataCache [CacheKey] -> ArrayList 
    //	 ArrayList [index] -> CacheEntry
    //	 CacheEntry -> cached data sets + CachedDataSetInfo + fetched entity names
    //	 Cache Key = diagram name + FilterConditions stuff
    //
    //	 if SessionStateMode.StateServer or Custom the data cache root is a Session object,
    //	 else (SessionStateMode.InProc or SessionStateMode.Off) - the data cache is in the application memory.
    //---------------------------------------------------------------
    #region Дополнительные классы CacheKey + CacheEntry

    [Serializable]
    private class CacheKey : ISerializable
    {
      /// <summary>
      /// Keys hash on the diagram name alone, so every filter variant of one diagram falls into the
      /// same hash bucket and Equals tells them apart.
      /// </summary>
      internal string diagramName = "";
      private FilterConditions m_filterConditions;

      internal CacheKey(string diagramName, FilterConditions filter)
      {
        this.diagramName = diagramName;
        m_filterConditions = filter;
      }

      // Creates a new instance of CacheKey, populated with serialized data held in the SerializationInfo object.
      private CacheKey(SerializationInfo info, StreamingContext context)
      {
        // Field names read here must match the names GetObjectData writes, or a key stored in
        // session state cannot be rebuilt.
        diagramName = info.GetString("DiagramName");
        m_filterConditions = (FilterConditions)info.GetValue("Filter", typeof(FilterConditions));
      }

      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
        info.AddValue("DiagramName", diagramName);
        info.AddValue("Filter", m_filterConditions);
      }

      /// <summary>
      /// The hash uses only the diagram name, which stays consistent with Equals because keys that
      /// are equal always share a name.
      /// </summary>
      public override int GetHashCode()
      {
        return diagramName.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        CacheKey keyObj = obj as CacheKey;
        if (obj == null)
          return base.Equals(obj);
        // Filters are compared pairwise in stored order by table or view name and condition text,
        // so the same conditions in a different order give a different key.
        if (diagramName != keyObj.diagramName ||
          m_filterConditions.Count != keyObj.m_filterConditions.Count)
          return false;
        for (int i = 0; i < m_filterConditions.Count; i++)
        {
          FilterCondition f1 = m_filterConditions[i]; ;
          FilterCondition f2 = keyObj.m_filterConditions[i];
          if (f1.TableViewName != f2.TableViewName ||
            f1.ConditionText != f2.ConditionText)
            return false;
        }
        return true;
      }
    }

    /// <summary>
    /// A single cached fetch: the data set info, both data sets, the entity names fetched, and an
    /// age counter that AddEntry uses for eviction.
    /// </summary>
    [Serializable]
    internal class CacheEntry : ISerializable
    {
      internal string[] entityNames;
      internal CacheStorageEnum storage;
      internal string fileName = "";
      private bool Compressed;
      private CachedDataSetInfo Info;
      private DataSet MemtDS;
      private DataSet MemiDS;
      /// <summary>
      /// Starts at 0 and is raised by one for each entry of the same diagram every time a new entry
      /// is added to that diagram, so larger values mean older entries.
      /// </summary>
      internal int timeStamp = 0;

      /// <summary>
      /// Takes the storage mode and the compression flag from the diagram's cache properties when
      /// the entry is created, so changing those properties later does not affect entries that
      /// already exist.
      /// </summary>
      internal CacheEntry(C1.Data.InternalImpl.CachedDataSet cachedDataSet, string[] fetchedDiagEntities, C1DataSet dataSet, ArrayList tempFiles)
      {
        //Store cached dataset to PersistentCache
        CacheProperties cacheProp = ((DataSetDef)dataSet.Diagram).CacheProperties;
        storage = cacheProp.CacheStorage;
        Compressed = cacheProp.CacheCompressed;
        entityNames = fetchedDiagEntities;
        Info = cachedDataSet.Info;

        DataSet dsT = cachedDataSet.Data.ExposedDataSet;
        DataSet dsI = cachedDataSet.Data.InternalDataSet;
        switch (storage)
        {
            //Make persistent dataset copies
          case CacheStorageEnum.Memory:
            // Copies are stored, so later edits to the live data sets do not change what the cache
            // returns.
            MemtDS = dsT.Copy();
            MemiDS = dsI.Copy();
            break;
          case CacheStorageEnum.File:
            // The new path is handed to CreateTempFilePath along with the shared temp file list,
            // which lets Dispose, eviction and InitDataCacheRoot delete the file later.
            fileName = SessionStateInterop.CreateTempFilePath(cacheProp.CacheStoragePath, tempFiles);
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BinaryWriter writer;
            if (!Compressed)
              writer = new BinaryWriter(fs, Encoding.UTF8);
            else
            {
              SessionStateInterop.DeflateWriteStream stream = new SessionStateInterop.DeflateWriteStream(fs);
              writer = new BinaryWriter(stream, Encoding.UTF8);
            }
            //Mem.DataSets Save
            SessionStateInterop.WriteDataSet(dsT, writer);
            // The exposed data set is written first and the internal one second; Restore reads
            // them back in the same order.
            SessionStateInterop.WriteDataSet(dsI, writer);
            // Closing the writer flushes the wrapping stream; in compressed mode that is the
            // deflate stream, which must be closed before its output on disk is complete.
            writer.Close();
            break;
        }
      }

      /// <summary>
      /// Memory entries are wrapped in a new CachedDataSet around the stored copies, while file
      /// entries are read back from disk on every call, which is why FindCachedData keeps the last
      /// result it restored.
      /// </summary>
      internal C1.Data.InternalImpl.CachedDataSet Restore()
      {
        switch (storage)
        {
          case CacheStorageEnum.Memory:
            return new C1.Data.InternalImpl.CachedDataSet(new SerializableDataSet(MemtDS, MemiDS), Info);
          case CacheStorageEnum.File:
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader reader;
            if (!Compressed)
              reader = new BinaryReader(fs, Encoding.UTF8);
            else
            { 
              SessionStateInterop.InflateReadStream stream = new SessionStateInterop.InflateReadStream(fs, fs.Length);
              reader = new BinaryReader(stream, Encoding.UTF8);
            }
            //Mem.DataSets Load
            DataSet dsT = SessionStateInterop.ReadDataSet(reader);
            DataSet dsI = SessionStateInterop.ReadDataSet(reader);
            reader.Close();
            return new C1.Data.InternalImpl.CachedDataSet(new SerializableDataSet(dsT, dsI), Info);
          default:
            // Any storage value other than Memory or File cannot be restored, and the lookup
            // treats that as a miss.
            return null;
        }
      }

      // Creates a new instance of CacheEntry, populated with serialized data held in the SerializationInfo object.
      private CacheEntry(SerializationInfo info, StreamingContext context)
      {
        // File entries keep only the file name in session state and read the data from disk later
        // in Restore. Memory entries carry both data sets as one byte buffer, which is decoded
        // here.
        storage = (CacheStorageEnum)info.GetValue("CacheStorage", typeof(CacheStorageEnum));
        Compressed = info.GetBoolean("Compressed");
        entityNames = (string[])info.GetValue("EntityNames", typeof(string[]));
        Info = (CachedDataSetInfo)info.GetValue("Info", typeof(CachedDataSetInfo));
        timeStamp = info.GetInt32("TimeStamp");
        switch (storage)
        {
          case CacheStorageEnum.Memory:
            byte[] buffer = (byte[])info.GetValue("MemoryBuffer", typeof(byte[]));
            MemoryStream ms = new System.IO.MemoryStream(buffer, false);
            BinaryReader reader;
            if (!Compressed)
              reader = new BinaryReader(ms, System.Text.Encoding.UTF8);
            else {
              SessionStateInterop.InflateReadStream stream = new SessionStateInterop.InflateReadStream(ms, buffer.Length);
              reader = new BinaryReader(stream, System.Text.Encoding.UTF8);
            }
            // Read order (exposed first, then internal) must match the write order in
            // GetObjectData.
            MemtDS = SessionStateInterop.ReadDataSet(reader);
            MemiDS = SessionStateInterop.ReadDataSet(reader);
            reader.Close();
            break;
          case CacheStorageEnum.File:
            fileName = info.GetString("FileName");
            break;
        }
      }


      /// <summary>
      /// Memory entries write both data sets into one buffer, compressed when Compressed is set.
      /// File entries store only the file path, so that file has to outlast the session item.
      /// </summary>
      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
        info.AddValue("CacheStorage", storage);
        info.AddValue("Compressed", Compressed);
        info.AddValue("EntityNames", entityNames);
        info.AddValue("Info", Info);
        info.AddValue("TimeStamp", timeStamp);
        switch (storage)
        {
          case CacheStorageEnum.Memory:
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer;
            if (!Compressed)
              writer = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            else {
              SessionStateInterop.DeflateWriteStream stream = new SessionStateInterop.DeflateWriteStream(ms);
              writer = new BinaryWriter(stream, System.Text.Encoding.UTF8);
            }
            SessionStateInterop.WriteDataSet(MemtDS, writer);
            SessionStateInterop.WriteDataSet(MemiDS, writer);
            writer.Close();
            // The buffer is taken after writer.Close so that any compressed output has been fully
            // flushed into the MemoryStream.
            info.AddValue("MemoryBuffer", ms.GetBuffer());
            break;
          case CacheStorageEnum.File:
            info.AddValue("FileName", fileName);
            break;
        }
      }

      /// <summary>
      /// A linear scan with ordinal string equality. It assumes entityNames is not null, which
      /// holds for entries built by AddEntry.
      /// </summary>
      internal bool ContainsEntity(string entityName)
      {
        for (int i = 0; i < entityNames.Length; i++)
          if (entityNames[i] == entityName)
            return true;
        return false;
      }
    }
    #endregion

    /// <summary>
    /// Set only when the table lives in Application state. Code that deletes temp files checks it
    /// for null, because Application-level files are shared across requests.
    /// </summary>
    private HttpApplicationState m_appCache;
    /// <summary>
    /// Maps CacheKey to an ArrayList of CacheEntry. In InProc or Off mode this same object is
    /// stored in Application state and shared by concurrent requests, which is why AddEntry locks
    /// it.
    /// </summary>
    private Hashtable m_dataCache = new Hashtable();
    private ArrayList m_tempFiles = new ArrayList();
    /// <summary>
    /// Counter behind GetUniqueStamp; the first call returns 1.
    /// </summary>
    private int m_intervalStamp = 0;
    /// <summary>
    /// The stamp under which m_registeredData was restored; the memo in FindCachedData is reused
    /// only for that same stamp.
    /// </summary>
    private int m_nextStamp = 0;
    private CacheKey m_registeredKey;
    private CacheEntry m_registeredEntry;
    private C1.Data.InternalImpl.CachedDataSet m_registeredData;
    private Page m_page;
    private C1DataSet m_dataSet;
    /// <summary>
    /// True when the page's session mode is StateServer or Custom, which means the table must be
    /// loaded from session state on each request.
    /// </summary>
    private bool isNoSession = false;
    /// <summary>
    /// True only between a LoadStateForKey that found the session module and the next ReleaseState.
    /// In session mode, AddEntry and FindCachedData do nothing while it is false.
    /// </summary>
    private bool inSession = false;

    #region Session Vars
    
    private HttpContext m_httpContext;
    private SessionStateModule m_sessionState;
    private object m_sessionKey;
    private string m_dataCacheRoot = "";

    private object m_sessionObj;
    private object m_sessionInfo;
    /// <summary>
    /// Tells CommitState and ReleaseState whether an exclusive lock is held on the session item
    /// named by m_dataCacheRoot.
    /// </summary>
    private bool m_sessionInfoLocked = false;

    #endregion

    #region Constructoe

    internal CacheManager()
    {
    }
    #endregion

    #region Public members

    void IDisposable.Dispose()
    {
      // Application-level temp files are shared by other requests and stay in place; only files
      // from a private or session table are deleted here.
      if (m_appCache == null) //No application cache
        SessionStateInterop.DeleteTempFiles(m_tempFiles);
    }

    bool IC1DataCache.IsCached(C1DataSet ds)
    {
      // Besides answering the question, this records the data set and prepares the cache root,
      // which the other members depend on.
      return IsCacheable(ds);
    }
  
    void IC1DataCache.Add(string diagramName, FilterConditions filters, string[] fetchedEntities, C1.Data.InternalImpl.CachedDataSet ds)
    {
      AddEntry(diagramName, filters, fetchedEntities, ds);
    }

    int IC1DataCache.GetUniqueStamp()
    {
      return NextUniqueStamp();
    }

    C1.Data.InternalImpl.CachedDataSet IC1DataCache.GetData(string diagramName, FilterConditions filters, string fetchedEntity, int timeStamp)
    {
      return FindCachedData(diagramName, filters, fetchedEntity, timeStamp);
    }

    void IC1DataCache.RemoveFromCache(C1DataSet ds)
    {
      EvictDiagram(ds);
    }

    void IC1DataCache.LoadStateAndLock(int key)
    {
      LoadStateForKey(key);
    }

    void IC1DataCache.SaveState()
    {
      CommitState();
    }

    void IC1DataCache.UnlockState()
    {
      ReleaseState();
    }

    #endregion

    #region Application Cache and Page Methods

    //Sets the cache root object (application or session) for cache objects

    private void InitDataCacheRoot()
    {
      // Acts only when the container page changes. Before switching roots, it deletes temp files
      // from a previous private table and clears the lookup memo so a result from one root is not
      // served from another.
      C1DataSet ds = m_dataSet;
      Page page = ds.ContainerObject as Page;
      if (m_page != page)
      {
        if (m_appCache == null)
          SessionStateInterop.DeleteTempFiles(m_tempFiles);
        m_page = page;

        if (m_page != null)
        {
          SessionStateMode sm = m_page.Session.Mode;
          if (sm == SessionStateMode.InProc || sm == SessionStateMode.Off)
          {
            m_appCache = m_page.Application;
            isNoSession = false;
            // Application lock guards the creation of the shared table and temp file list, so two
            // first requests do not each install their own.
            m_appCache.Lock();
            try
            {
              m_dataCache = (Hashtable)m_appCache[CacheConstants.RowsetCacheEntitiesKey];
              if (m_dataCache == null)
              {
                m_dataCache = new Hashtable();
                m_appCache[CacheConstants.RowsetCacheEntitiesKey] = m_dataCache;
              }
              m_tempFiles = (ArrayList)m_appCache[CacheConstants.RowsetCacheTempFilesKey];
              if (m_tempFiles == null)
              {
                m_tempFiles = new ArrayList();
                m_appCache[CacheConstants.RowsetCacheTempFilesKey] = m_tempFiles;
              }
            }
            finally
            {
              m_appCache.UnLock();
            }
          }
          else
          {
            // For StateServer or Custom mode the table stays null until LoadStateForKey fetches it
            // from session state for the current request.
            m_appCache = null;
            isNoSession = true;
            m_dataCache = null;
            m_tempFiles = null;
          }
        }
        else { 
          // When the container is not a Page, this instance gets its own table, which lasts as
          // long as the instance does.
          m_appCache = null;
          isNoSession = false;
          m_dataCache = new Hashtable();
          m_tempFiles = new ArrayList();
        }
        m_registeredKey = null;
      }
    }

    #endregion

    #region Session-aware load/save routines
    /// <summary>
    /// Returns false for a null data set, a diagram that is not a DataSetDef, a Disabled cache
    /// mode, or a PerPage mode whose container is not a Page. Every other mode is cacheable and
    /// causes the root to be prepared.
    /// </summary>
    internal bool IsCacheable(C1DataSet dataSet)
    {
      if (dataSet == null)
        return false;
      DataSetDef ddef = dataSet.Diagram as DataSetDef;
      if (ddef == null)
        return false;
      switch (ddef.CacheProperties.CacheMode)
      {
        case CacheModeEnum.Disabled:
          return false;
        case CacheModeEnum.PerPage:
          if (!(dataSet.ContainerObject is Page))
            return false;
          break;
        default:
          break;
      }
      m_dataSet = dataSet;
      InitDataCacheRoot();
      return true;
    }

    /// <summary>
    /// Locks the session item that lists cache root names and returns its contents list. If the
    /// item does not exist, it builds a new dictionary and lock entry through SessionStateInterop
    /// and returns false. Either way, the list returned is not null.
    /// </summary>
    private bool IsSessionAvailable(out object sessionKey, out ArrayList tempFiles)
    {
      tempFiles = null;

      object sessionInfo;
      bool sessionExists = SessionStateInterop.TryAcquireExclusive(CacheConstants.AppCacheContentsKey, m_httpContext, m_sessionKey, out sessionKey, out sessionInfo);
      if (sessionExists)
        tempFiles = (ArrayList)SessionStateInterop.DictionaryItemProperty.GetValue(sessionInfo, new object[1] { CacheConstants.ContentsName });
      else
      {
        sessionInfo = SessionStateInterop.DictionaryConstructor.Invoke(new object[0]);
        object ti = SessionStateInterop.ConfigField.GetValue(null);
        bool hasTimeout = (bool)SessionStateInterop.IsCookielessField.GetValue(ti);
        int itemTimeout = (int)SessionStateInterop.ConfigTimeoutField.GetValue(ti);
        sessionKey = SessionStateInterop.LockEntryConstructor.Invoke(new object[8]{
          sessionInfo,
          null,
          itemTimeout,
          hasTimeout,
          0,
          false,
          DateTime.MinValue,
          0});
      } 
      if (tempFiles == null)
      {
        tempFiles = new ArrayList();
        SessionStateInterop.DictionaryItemProperty.SetValue(sessionInfo, tempFiles, new object[1] { CacheConstants.ContentsName });
      }
      return sessionExists;
    }

    /// <summary>
    /// The flag passed to SetMethod is the existence result, and the exclusive lock is released
    /// only when one was actually acquired.
    /// </summary>
    private void SaveOrLockSessionObject(bool sessionExists, object sessionKey)
    {
      SessionStateInterop.SetMethod.Invoke(m_sessionKey, new object[3] { CacheConstants.AppCacheContentsKey, sessionKey, sessionExists });
      if (sessionExists)
      {
        int lockCookie = (int)SessionStateInterop.LockCookieField.GetValue(sessionKey);
        SessionStateInterop.ReleaseExclusiveMethod.Invoke(m_sessionKey, new object[2] { CacheConstants.AppCacheContentsKey, lockCookie });
      }
    }

    internal void LoadStateForKey(int key)
    {
      //Session mode must be StateServer or Custom
      if (!isNoSession)
        return;
      //Common info
      m_httpContext = HttpContext.Current;
      if (m_httpContext == null)
        return;
      // The root name is the format string filled with the key as eight uppercase hex digits; for
      // example, key 255 becomes 000000FF.
      m_dataCacheRoot = string.Format(CultureInfo.InvariantCulture, CacheConstants.AppCacheFileNameFormat, key.ToString("X8", CultureInfo.InvariantCulture));
      inSession = SessionStateInterop.TryGetSessionModule(m_httpContext, out m_sessionState, out m_sessionKey);
      if (inSession)
      {
        // When the lock fails, an empty table is used for this request and CommitState later
        // writes it as a new session item.
        m_sessionInfoLocked = SessionStateInterop.TryAcquireExclusive(m_dataCacheRoot, m_httpContext, m_sessionKey, out m_sessionObj, out m_sessionInfo);
        if (m_sessionInfoLocked)
        {
          m_dataCache = (Hashtable)SessionStateInterop.DictionaryItemProperty.GetValue(m_sessionInfo, new object[1] { CacheConstants.DiagramName });
          if (m_dataCache == null)
          {
            m_dataCache = new Hashtable();
            SessionStateInterop.DictionaryItemProperty.SetValue(m_sessionInfo, m_dataCache, new object[1] { CacheConstants.DiagramName });
          }
        }
        else
          m_dataCache = new Hashtable();
      }
    }

    /// <summary>
    /// Does nothing outside session mode or when no session module was found. A locked item is
    /// written back in place. Otherwise a new item is created and its root name is recorded in the
    /// shared contents list.
    /// </summary>
    internal void CommitState()
    {
      if (!isNoSession || !inSession)
        return;
      if (m_sessionInfoLocked)
      {
        SessionStateInterop.SetMethod.Invoke(m_sessionKey, new object[3] { m_dataCacheRoot, m_sessionObj, true });
        return;
      }

      m_sessionInfo = SessionStateInterop.DictionaryConstructor.Invoke(new object[0]);
      SessionStateInterop.DictionaryItemProperty.SetValue(m_sessionInfo, m_dataCache, new object[1] { CacheConstants.DiagramName });

      object ti = SessionStateInterop.ConfigField.GetValue(null);
      bool hasTimeout = (bool)SessionStateInterop.IsCookielessField.GetValue(ti);
      int itemTimeout = (int)SessionStateInterop.ConfigTimeoutField.GetValue(ti);
      m_sessionObj = SessionStateInterop.LockEntryConstructor.Invoke(new object[8]{
        m_sessionInfo,
        null,
        itemTimeout,
        hasTimeout,
        0,
        false,
        DateTime.MinValue,
        0});
      
      SessionStateInterop.SetMethod.Invoke(m_sessionKey, new object[3] { m_dataCacheRoot, m_sessionObj, false });
      
      //Save Data Cache 
      object contentsObj;
      ArrayList contents;
      bool exists = IsSessionAvailable(out contentsObj, out contents);
      // The same root name can be added again on later commits, because the list is appended to
      // without any check for duplicates.
      contents.Add(m_dataCacheRoot);
      SaveOrLockSessionObject(exists, contentsObj);
    }

    /// <summary>
    /// Reads the lock cookie from the locked session object and releases it. The flags are always
    /// reset, so later Add and GetData calls do nothing until the state is loaded again.
    /// </summary>
    internal void ReleaseState()
    {
      if (isNoSession && m_sessionInfoLocked)
      {
        int lockKey = (int)SessionStateInterop.LockCookieField.GetValue(m_sessionObj);
        SessionStateInterop.ReleaseExclusiveMethod.Invoke(m_sessionKey, new object[2] { m_dataCacheRoot, lockKey });
      }
      inSession = false;
      m_sessionInfoLocked = false;
    }
    #endregion

    #region Caching Code

    internal void AddEntry(string diagramName, FilterConditions filterConditions, string[] fetchedDiagEntities, C1.Data.InternalImpl.CachedDataSet ds)
    {
      // Sorting the names allows the merge scans below, which walk the new names and each stored
      // entry's names in step.
      Array.Sort(fetchedDiagEntities);
      //Add only if enabled by PageCacheMode
      if (isNoSession && !inSession)
        return;
      CacheKey newKey = new CacheKey(diagramName, filterConditions);
      // The table can be the Application-level one shared by concurrent requests, so all list
      // changes happen under this lock.
      lock (m_dataCache)
      {
      ArrayList list = m_dataCache[newKey] as ArrayList;
      bool exists = false;
      if (list == null)
      {
        list = new ArrayList();
        m_dataCache.Add(newKey, list);
      }
      else //Find exact existing fetched entities 
      {
        // Walks backwards so that RemoveAt(i) does not shift entries that have not been visited
        // yet.
        for (int i = list.Count - 1; i >= 0; i--)
        {
          CacheEntry item = (CacheEntry)list[i];
          exists = true; //Ok, let's assume this is the One and No care if other entries "match" - should not happen in normal situation...
          bool isSubset = true;
          int jOuter = 0;
          int jInner = 0;
          int outerLen = fetchedDiagEntities.Length;
          int innerLen = item.entityNames.Length;
          // If this merge finishes without a mismatch, exists stays true and the search stops, so
          // no new entry is added. A new name that the entry lacks sets exists to false.
          for (; jOuter < outerLen && jInner < innerLen; jOuter++, jInner++)
          {
            int cmp = String.Compare(fetchedDiagEntities[jOuter], item.entityNames[jInner], false, CultureInfo.InvariantCulture);
            // Skips entry names that sort below the current new name; skipping any at all means
            // the entry holds a name the new fetch lacks, so it cannot be replaced.
            while (cmp > 0)
            {
              isSubset = false;
              //Bad  - leave cycle here, else in-place removal from list might not work correctly...
              jInner++;
              if (jInner == innerLen)
              {
                jInner--;
                break;
              }
              cmp = String.Compare(fetchedDiagEntities[jOuter], item.entityNames[jInner], false, CultureInfo.InvariantCulture);
            }
            if (cmp != 0)
            {
              exists = false; //New fetched set has entity that is not in entry? remove old and add new (set to true)
              break;
            }
          }//j
          if (exists)
            break;
          if (!isSubset)
            continue;
          // Checks that each remaining stored name appears in the new set. For example, entry [b]
          // against new [a, b] passes, and the old entry is removed with its file.
          while (jInner < innerLen)
          {
            while (jOuter < outerLen && String.Compare(fetchedDiagEntities[jOuter], item.entityNames[jInner], false, CultureInfo.InvariantCulture) != 0)
              jOuter++;
            if (jOuter == outerLen)
            {
              isSubset = false;
              break;
            }
            jInner++;
          }
          if (isSubset)
          {
            if (item.storage == CacheStorageEnum.File)
              SessionStateInterop.DeleteTempFile(item.fileName, m_tempFiles);
            list.RemoveAt(i);
            continue;
          }
        }
      }
      if (!exists)
      {
        //Will remove the oldest entry by timestamp from the same diagram
        int maxCount = ((DataSetDef)m_dataSet.Diagram).CacheProperties.MaxCount;
        if (maxCount > 0)
        {
          int totalFetches = 0;
          CacheKey removeKey = null;
          int removeIdx = -1;
          int removeStamp = 0;
          foreach (CacheKey key in m_dataCache.Keys)
          {
            if (key.diagramName == diagramName)
            {
              ArrayList entryGroup = m_dataCache[key] as ArrayList;
              if (entryGroup == null)
                continue;
              for (int i = 0; i < entryGroup.Count; i++)
              {
                CacheEntry entry = (CacheEntry)entryGroup[i];
                ++totalFetches;
                // Every entry of this diagram ages by one. Because removeStamp starts at 0, the
                // first visited entry always qualifies, and ties keep the earlier entry. Example:
                // with MaxCount 2 and stamps 1 and 0, the stamps become 2 and 1, the total reaches
                // 2, and the first entry is removed.
                entry.timeStamp++;
                if ( entry.timeStamp > removeStamp)
                {
                  removeKey = key;
                  removeIdx = i;
                  removeStamp = entry.timeStamp;
                }
              }
            }
          }
          if (totalFetches >= maxCount)
          {
            ArrayList entryGroup = (ArrayList)m_dataCache[removeKey];
            CacheEntry entry = (CacheEntry)entryGroup[removeIdx];
            if (entry.storage == CacheStorageEnum.File)
              SessionStateInterop.DeleteTempFile(entry.fileName, m_tempFiles);
            entryGroup.RemoveAt(removeIdx);
          }
        }
        // The new entry starts at stamp 0, so it is the youngest in the diagram.
        list.Add(new CacheEntry(ds, fetchedDiagEntities, m_dataSet, m_tempFiles));
      }
      }
    }
    
    internal int NextUniqueStamp()
    {
      int retVal;
      // The lock keeps stamps unique when several threads share this instance.
      lock (this)
      {
        m_intervalStamp++;
        retVal = m_intervalStamp;
      }
      return retVal;
    }

    internal C1.Data.InternalImpl.CachedDataSet FindCachedData(string diagramName, FilterConditions filterConditions, string fetchedEntity, int timeStamp)
    {
      C1.Data.InternalImpl.CachedDataSet ds = null;
      //Data is cached only if enabled by PageCacheMode
      if (isNoSession && !inSession)
        return ds;
      // A one-entry memo: when the key, the stamp and the entity all match the last hit, the
      // restored data is returned without a second Restore, which would mean another file read in
      // File mode.
      CacheKey newKey = new CacheKey(diagramName, filterConditions);
      if (m_registeredKey != null && m_registeredEntry != null &&
        m_nextStamp == timeStamp &&
        newKey.Equals(m_registeredKey) &&
        m_registeredEntry.ContainsEntity(fetchedEntity))
      {
        ds = m_registeredData;
      }
      else
      {
        // The key is remembered even on a miss, but the entry is cleared, so the fast path only
        // triggers after a real hit.
        m_registeredKey = newKey;
        m_registeredEntry = null;
        ArrayList list = m_dataCache[newKey] as ArrayList;
        if (list != null)
        {
          foreach (CacheEntry entry in list)
          {
            // The first entry in list order that contains the entity wins.
            if (entry.ContainsEntity(fetchedEntity))
            {
              m_registeredEntry = entry;
              m_nextStamp = timeStamp;
              m_registeredData = entry.Restore();
              ds = m_registeredData;
              break;
            }
          }
        }
      }
      return ds;
    }

    internal void EvictDiagram(C1DataSet dataSet)
    {
      lock (this)
      {
        // Calling IsCacheable also sets up the root for this data set, and in session mode the
        // state is then loaded under the hash code of the diagram name.
        if (!IsCacheable(dataSet))
          return;
        string diagramName = dataSet.DiagramSession.OwnerDiagram.Name;
        LoadStateForKey(diagramName.GetHashCode());
        // If the session item could not be locked, there is nothing stored to evict.
        if (isNoSession && !m_sessionInfoLocked)
          return;
        try
        {
          ICollection keys = m_dataCache.Keys;
          // Keys are copied to an array first, because removing from a Hashtable while enumerating
          // its Keys collection throws.
          CacheKey[] allKeys = new CacheKey[keys.Count];
          keys.CopyTo(allKeys, 0);
          foreach (CacheKey key in allKeys)
          {
            if (key.diagramName == diagramName)
            {
              ArrayList list = m_dataCache[key] as ArrayList;
              if (list != null)
              {
                foreach (CacheEntry entry in list)
                {
                  if (entry.storage == CacheStorageEnum.File)
                    SessionStateInterop.DeleteTempFile(entry.fileName, m_tempFiles);
                }
              }
              m_dataCache.Remove(key);
            }
          }
          // Writes the trimmed table back to session state; the finally block releases the lock
          // even if deleting a file throws.
          CommitState();
        }
        finally
        {
          ReleaseState();
        }
        // Clears the memo so FindCachedData cannot return data for a diagram that was just
        // evicted.
        m_registeredKey = null;
      }
    }
  
  #endregion
  }

}
