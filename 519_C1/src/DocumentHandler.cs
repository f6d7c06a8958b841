/*
 * Links one multi-document item to its underlying document. The document's serialized form is kept
 * in a DocumentStorage, either as a byte array or as a temporary file, and subclass hooks do the
 * validating, paging and rendering. The owning item calls ValidateState, StartGeneration and
 * StartRendering; each one sets a HandlerState while it runs and sets a closing state in a finally
 * block, even if the hook throws. AddLock and RemoveLock keep a reference count that decides when
 * OnAcquire and OnRelease run. Where storage lives is read from the owning multi-document's
 * StorageType and StoragePath on every sync or write.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using C1.Win;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FenleVel.Localization;
using LongOperationEventArgs = C1.FenleVel.LongOperationEventArgs; // the document's (C1.Win has one too)
using LongOperationEventHandler = C1.FenleVel.LongOperationEventHandler;

[C1ClassSerialization(true)]
internal abstract class DocumentHandler : IDisposable
{
  internal const BeldaTorFormatEnum DefaultFormat = BeldaTorFormatEnum.C1db;

  [C1ParentReference]
  private C1MultiDocumentItem _owner;
  /// <summary>
  /// Created in the constructor and set to null by ReleaseStorage; the members that read it
  /// (LoadStorageData, IsEmpty, FileNames, serialization) only work before that release.
  /// </summary>
  private DocumentStorage _storage;
  private HandlerState _progress;
  /// <summary>
  /// Number of AddLock calls not yet matched by RemoveLock; HasDocument is true while it is above
  /// zero.
  /// </summary>
  private int _refCounter;

  protected abstract void OnAcquire();
  protected abstract void OnRelease();
  protected abstract bool IsDocumentValid();
  protected abstract void GeneratePages();
  protected abstract void RenderDocumentPages();
  protected abstract int GeneratedPageCount { get; }
  protected abstract bool IsPagesGenerated { get; }

  public abstract void LoadDocument(object inDocument, DocumentLoader loader);
  public abstract object GetDocumentObject(DocumentLoader loader);
  public abstract Metafile PageAsMetafile(Int32 index, PageDrawParams drawParams);
  public abstract Int32 GetPageNo(Int32 pageIndex);
  public abstract Int32 GetPageNo(C1Page page);
  public abstract Int32 GetPageNumberFor(C1Page page);
  public abstract ResolvedPage GetResolvedPage(Int32 pageIndex);
  public abstract PageSettings GetPageSettings(Int32 pageIndex, PrinterSettings printerSettings);
  public abstract C1HyperlinkInfoCollection GetHyperlinks(int pageIndex, float x, float y);
  public abstract C1AnchorInfo FindAnchor(String name);
  public abstract void ResetPages();
  public abstract OutlineNodeCollection Outlines { get; }

  internal DocumentHandler()
  {
    // The storage reaches the multi-document through this handler, so _owner must be assigned
    // before any storage access runs.
    _storage = new DocumentStorage(this);
  }

  public DocumentHandler(C1MultiDocumentItem owner)
    : this()
  {
    _owner = owner;
  }

  #region Serialization

  [XmlElement("DocumentData")]
  [C1OpenXmlOnlySerializable]
  [C1OpenXmlSerialization(true, "documents")]
  [C1TypeSerialization(C1TypeSerializationEnum.None)]
  private DocumentData SerializeDocumentData
  {
    // The getter wraps the current bytes and file path; the setter copies the incoming stream into
    // storage, in memory or on disk depending on the current storage type.
    get { return new DocumentData(_storage.Data, _storage.FilePath); }
    set { _storage.WriteData(value); }
  }

  private bool ShouldSerializeDocumentData()
  {
    // Document data is written only when storage holds non-empty bytes or an existing file.
    return !_storage.IsEmpty;
  }

  #endregion

  #region Helpers

  private StorageInfo GetStorageInfo()
  {
    // Read on each call, so a changed storage type or path takes effect at the next sync or write.
    return new StorageInfo(MultiDocument.StorageType, MultiDocument.StoragePath);
  }

  #endregion

  void C1PrintDocument_LongOperation(object sender, LongOperationEventArgs e)
  {
    SerializerBase s = sender as SerializerBase;
    // The serializer's raw progress is rescaled by its loader before it is forwarded to the
    // multi-document.
    MultiDocument.OnLongOperation(s.Loader.ScaleProgress(e.Complete), false);
  }

  protected C1PrintDocument LoadPrintDocument(Stream stream, DocumentLoader loader)
  {
    SerializerBase s = C1PrintDocument.CreateSerializerStatic(BeldaTorFormatEnum.C1db, typeof(C1PrintDocument), null);
    // Progress reporting is wired only when the loader allows it; otherwise deserialization runs
    // without events.
    if (!loader.SuppressProgress)
    {
      s.Loader = loader;
      s.LongOperation += new LongOperationEventHandler(C1PrintDocument_LongOperation);
    }

    C1PrintDocument doc = (C1PrintDocument)s.Deserialize(stream, null, BeldaTorFormatEnum.C1db);
    // The loaded document uses the multi-document's page finalizer, does not pump events, and
    // points back to this handler.
    doc.PageFinalizer = MultiDocument.Finalizer;
    doc.DoEvents = false;
    doc.DocHandler = this;
    return doc;
  }

  protected void SavePrintDocument(C1PrintDocument doc, Stream stream, DocumentLoader loader)
  {
    SerializerBase s = doc.CreateSerializer(BeldaTorFormatEnum.C1db, loader.SuppressProgress ? null : new LongOperationEventHandler(C1PrintDocument_LongOperation));
    s.Loader = loader;
    s.Serialize(stream, doc, BeldaTorFormatEnum.C1db);
  }

  /// <summary>
  /// For each anchor, walks the fragments that report it and moves the anchor rectangle into page
  /// space by adding each fragment's bounds origin plus its offset, up to the root; e.g. (5,5) in a
  /// fragment at (10,20) inside a root at (100,200), both with zero offset, ends at (115,225).
  /// </summary>
  private void GatherAnchorsFromFragments(RenderObject ro, C1AnchorInfoCollection anchors)
  {
    C1AnchorCollection roAnchors = ro.GetAnchors();
    if (roAnchors == null)
      return;
    foreach (C1Anchor anchor in roAnchors)
    {
      // An object without fragments contributes nothing, so the loop stops at the first anchor.
      if (!ro.HasFragments)
        break;
      foreach (RenderFragment f in ro.Fragments)
      {
        if (String.IsNullOrEmpty(f.GetAnchorName(anchor)))
          continue;
        RectangleD rcAnchor = RectangleD.Empty;
        bool found = false;
        f.GetAnchorRect(anchor, ref rcAnchor, ref found);
        if (found)
        {
          // The walk includes the fragment itself and stops after applying the root, whose Parent
          // is null.
          for (RenderFragment fi = f; ; fi = fi.Parent)
          {
            rcAnchor.Offset(fi.Bounds.Left + fi.OffsetX, fi.Bounds.Top + fi.OffsetY);

            if (fi.Parent == null)
              break;
          }

          // One entry is added per fragment that reports the anchor, so an anchor split across
          // pages yields several entries.
          C1AnchorInfo anchorInfo = new C1AnchorInfo(anchor, f.PageArea.Page, rcAnchor);
          anchors.Add(anchorInfo);
        }
      }
    }
  }

  private void GatherAnchorsFromFragments(RenderObjectCollection renderObjects, C1AnchorInfoCollection anchors)
  {
    foreach (RenderObject ro in renderObjects)
    {
      if (ro.HasAnchors)
      {
        if (ro.Copies == null)
        {
          GatherAnchorsFromFragments(ro, anchors);
        }
        else
        { // Treat copies as regular objects. Parent/children structure may not be strictly enforced,
          // but anchors should work among all copies just fine - they'd simply be the same for all copies.
          foreach (RenderObject copy in ro.Copies)
            GatherAnchorsFromFragments(copy, anchors);
        }

      }

      // Children are visited whether or not this object has anchors of its own.
      if (ro.HasChildren)
        GatherAnchorsFromFragments(ro.Children, anchors);
    }
  }

  // This method collects information about anchors and fills anchors collection.
  // Anchor info includes position on layout and page number.
  protected void FillAnchorInfo(C1PrintDocument doc, C1AnchorInfoCollection anchors)
  {
    // Check if the report empty
    if (!doc.Body.HasChildren)
      return;

    // The clear happens after the empty-body check, so an empty body leaves earlier entries in the
    // collection as they were.
    anchors.Clear();

    GatherAnchorsFromFragments(doc.Body.Children, anchors);
  }


  protected virtual void OnReloaded()
  {
  }
  
  protected DocumentStorage Storage
  {
    get { return _storage; }
  }

  protected HandlerState State
  {
    get { return _progress; }
  }

  /// <summary>
  /// Can be called repeatedly; disposing the storage deletes any temporary file.
  /// </summary>
  public void ReleaseStorage()
  {
    if (_storage != null)
    {
      _storage.Dispose();
      _storage = null;
    }
  }

  public virtual void OnPageInfoReset()
  {
  }

  public virtual void OnDocumentReset()
  {
  }

  public virtual void LoadStorageData()
  {
    // Moves the data between memory and disk to match the current storage type.
    _storage.SyncStorage();
  }

  public Boolean ValidateState()
  {
    // The state stays Validating while the subclass check runs, and becomes Validated even if that
    // check throws.
    _progress = HandlerState.Validating;
    try
    {
      return IsDocumentValid();
    }
    finally
    {
      _progress = HandlerState.Validated;
    }
  }

  public void StartGeneration()
  {
    _progress = HandlerState.Paging;

    try
    {

      // When the pages are already generated, this branch takes the generated count and reserves
      // the slots. This branch is taken only when IsPagesGenerated is true; otherwise
      // GeneratePages runs.
      if (IsPagesGenerated)
      {
        // Setting the item's PageCount adds the difference to the multi-document total; pages are
        // then reserved from the item's FirstPageIndex, which must already be assigned.
        DocumentItem.PageCount = GeneratedPageCount;
        MultiDocument.OnLongOperation(StorageInfoValue.Stage.Complete, true);
        MultiDocument.ReservePages(DocumentItem.FirstPageIndex, GeneratedPageCount);
      }
      else
      {
        GeneratePages();
      }
    }
    finally
    {
      _progress = HandlerState.Paged;
    }
  }

  public void StartRendering()
  {
    _progress = HandlerState.Rendering;

    try
    {
      // If pages were never generated, completion is reported without drawing anything.
      if (!IsPagesGenerated)
      {
        MultiDocument.OnLongOperation(StorageInfoValue.Stage.Complete, true);
      }
      else
      {
        RenderDocumentPages();
      }
    }
    finally
    {
      _progress = HandlerState.Idle;
    }
  }

  public void ReloadDocument()
  {
    OnReloaded();
  }

  public void AddLock()
  {
    // OnAcquire runs only when the count goes from 0 to 1, and OnRelease only when it goes from 1
    // to 0; two AddLock calls followed by two RemoveLock calls acquire once and release once.
    if (_refCounter == 0)
      OnAcquire();

    _refCounter++;
  }

  public void RemoveLock()
  {
    if (_refCounter == 1)
      OnRelease();

    _refCounter--;
  }

  public virtual DocumentLocation TranslateLocation(DocumentLocation location)
  {
    // Turns an item-local page index into multi-document terms: the first value is the 1-based
    // number, the second the 0-based index; local page 2 in an item starting at 10 gives 13 and
    // 12.
    return new DocumentLocation(location.PageIndex + DocumentItem.FirstPageIndex + 1, location.PageIndex + DocumentItem.FirstPageIndex, location.Bounds, location.Units, location.Dpi);
  }

  /// <summary>
  /// The base returns null, meaning no setting; the rendering flags below follow the same pattern.
  /// </summary>
  public virtual Nullable<EmfType> EmfType
  {
    get { return null; }
  }

  public virtual Nullable<Boolean> UseGdiPlusTextRendering
  {
    get { return null; }
  }
  
  public virtual Nullable<Boolean> ColorizeHyperlinks
  {
    get { return null; }
  }

  public Boolean HasDocument
  {
    get { return _refCounter > 0; }
  }

  public C1MultiDocumentSerializationProgress StorageInfoValue
  {
    get { return MultiDocument.SerializationProgress; }
  }

  public C1MultiDocument MultiDocument
  {
    get { return _owner.MultiDocument; }
  }

  public C1MultiDocumentItem DocumentItem
  {
    get { return _owner; }
  }

  /// <summary>
  /// Gets names of files with the document data.
  /// </summary>
  public virtual String[] FileNames
  {
    // A single entry, which is null while the data is held in memory.
    get { return new string[] { _storage.FilePath }; }
  }

  /// <summary>
  /// Gets a flag indicating whether this item is empty or not.
  /// </summary>
  public virtual Boolean IsEmpty
  {
    get { return _storage.IsEmpty; }
  }

  public Int32 PageCount
  {
    get { return _owner.PageCount; }
    // Forwards to the item, so the multi-document total is updated too.
    set { _owner.PageCount = value; }
  }

  void IDisposable.Dispose()
  {
    ReleaseStorage();
  }

  #region Types

  protected struct StorageInfo
  {
    public StorageType StorageType;
    public String StoragePath;

    public StorageInfo(StorageType type, String path)
    {
      this.StorageType = type;
      this.StoragePath = path;
    }
  }

  /// <summary>
  /// Holds the document data either in _bytes or in the file named by _fileName; SyncStorage and
  /// CloseWriteStream move it between the two.
  /// </summary>
  protected class DocumentStorage : IDisposable
  {
    private DocumentHandler _owner;
    private Byte[] _bytes;
    private String _fileName;
    /// <summary>
    /// Shared by every storage instance and changed only under the type lock in GenerateFileName.
    /// </summary>
    private static int _storageIndex = 1;
    private const String TempFilePattern = "doc{0}.tmp";

    public DocumentStorage(DocumentHandler owner)
    {
      _owner = owner;
    }

    ~DocumentStorage()
    {
      Dispose();
    }

    #region Helpers

    /// <summary>
    /// Uses the temp directory unless StoragePath is set: a rooted path replaces it and a relative
    /// path is appended to it.
    /// </summary>
    private String GenerateFileName()
    {
      String dir = Path.GetTempPath();
      String subDir = MultiDocument.StoragePath;
      if (subDir != null)
      {
        if (Path.IsPathRooted(subDir))
          dir = subDir;
        else
          dir = Path.Combine(dir, subDir);
      }

      // The lock on the type object keeps two storages from choosing the same name at once.
      lock (typeof(DocumentStorage))
      {
        dir = Path.Combine(dir, TempFilePattern);
        String result;
        // The counter advances past taken names; if doc1.tmp exists, doc2.tmp is tried next.
        do
        {
          result = string.Format(dir, _storageIndex);
          _storageIndex++;
        }
        while (File.Exists(result));

        // Creates the directory so that the following FileStream with FileMode.Create can open the
        // file.
        Directory.CreateDirectory(Path.GetDirectoryName(result));
        return result;
      }
    }

    #endregion

    public void Dispose()
    {
      _bytes = null;
      // Delete errors are swallowed so that disposal, including from the finalizer, does not
      // throw.
      if (!String.IsNullOrEmpty(_fileName) && File.Exists(_fileName))
      {
        try
        {
          File.Delete(_fileName);
        }
        catch { }
      }
    }

    // Changes storage type for C1MultiDocumentItem.
    public void SyncStorage()
    {
      String fileName;
      StorageType storageType = _owner.GetStorageInfo().StorageType;

      switch (storageType)
      {
        case StorageType.Memory:
          // The data is already in memory, so there is nothing to move.
          if (_bytes != null)
            return;
          
          // from file to memory
          if (String.IsNullOrEmpty(_fileName) || !File.Exists(_fileName))
            return;

          // Reads the whole file into memory, then deletes it and clears the name so that only the
          // bytes remain.
          using (FileStream fs = new FileStream(_fileName, FileMode.Open))
          {
            _bytes = new Byte[fs.Length];
            StreamExtensions.ReadFully(fs, _bytes, 0, _bytes.Length);
          }

          File.Delete(_fileName);
          _fileName = null;
          break;

        case StorageType.Disk:
          // Writes the bytes to a new temporary file and drops them from memory.
          if (_bytes != null)
          {
            //  from memory to file
            _fileName = GenerateFileName();
            using (FileStream fs = new FileStream(_fileName, FileMode.Create))
            {
              fs.Write(_bytes, 0, _bytes.Length);
            }

            _bytes = null;
            break;
          }

          //  from file to file
          if (String.IsNullOrEmpty(_fileName) || !File.Exists(_fileName))
            return;

          // Moves the existing file to a newly generated name, so it follows a changed
          // StoragePath.
          fileName = GenerateFileName();
          File.Move(_fileName, fileName);

          _fileName = fileName;
          break;
      }
    }

    public void WriteData(DocumentData data)
    {
      // A null or empty stream leaves the storage unchanged.
      if (data == null || data.Stream == null || data.Stream.Length <= 0)
        return;

      Stream stream = OpenWriteStream();
      try
      {
        Utils.CopyStream(data.Stream, stream);
      }
      finally
      {
        // Runs in finally because this is where in-memory data is captured as bytes.
        CloseWriteStream(stream);
      }
    }

    public Stream OpenReadStream()
    {
      // Bytes in memory take priority over a file when both are present.
      if (HasData)
      {
        return new MemoryStream(_bytes);
      }

      if (HasFile)
      {
        // FileShare.Read lets other readers open the same file at the same time.
        return new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
      }

      return null;
    }

    public void DisposeStream(Stream stream)
    {
      if (stream == null)
        return;

      stream.Dispose();
    }

    public Stream OpenWriteStream()
    {
      switch (_owner.GetStorageInfo().StorageType)
      {
        case StorageType.Memory:
          // The new stream becomes the stored bytes only when CloseWriteStream is called.
          return new MemoryStream();

        case StorageType.Disk:
          // An existing name is reused and overwritten.
          if (String.IsNullOrEmpty(_fileName))
          {
            _fileName = GenerateFileName();
          }

          return new FileStream(_fileName, FileMode.Create);
        
        default:
          return null;
      }
    }

    public void CloseWriteStream(Stream stream)
    {
      if (stream == null)
        return;

      MemoryStream ms = stream as MemoryStream;

      // Only memory streams are captured; file streams already hold their data and are just
      // closed.
      if (ms != null)
        _bytes = ms.ToArray();

      stream.Dispose();
    }

    public C1MultiDocument MultiDocument
    {
      get { return _owner.MultiDocument; }
    }

    public Byte[] Data
    {
      get { return _bytes; }
    }

    public String FilePath
    {
      get { return _fileName; }
    }

    public Boolean HasData
    {
      // A zero-length array counts as having no data.
      get { return _bytes != null && _bytes.Length != 0; }
    }

    public Boolean HasFile
    {
      get { return !String.IsNullOrEmpty(_fileName) && File.Exists(_fileName); }
    }

    public Boolean IsEmpty
    {
      get { return !HasData && !HasFile; }
    }
  }

  /// <summary>
  /// Set by ValidateState, StartGeneration and StartRendering to mark the phase currently running.
  /// </summary>
  protected enum HandlerState
  {
    Idle,
    Paging,
    Paged,
    Rendering,
    Validating,
    Validated
  }

  #endregion
}
