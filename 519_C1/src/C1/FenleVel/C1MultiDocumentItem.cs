namespace C1.FenleVel
{
  using System;
  using C1.Win;
  using C1.FenleVel.Serialization;
  using C1.FenleVel.Localization;
  using System.Xml.Serialization;
  using System.ComponentModel;
  using System.Drawing.Imaging;
  using System.Drawing.Printing;

  /// <summary>
  /// Represents an item in <see cref="C1MultiDocumentItemCollection"/> collection.
  /// </summary>
  [C1ClassSerialization(true)]
  public partial class C1MultiDocumentItem : IOwnedCollectionItem, IDisposable
  {
    private const NestedOutlinesMode OutlinesMode = NestedOutlinesMode.AddChildren;

    [C1ParentReference]
    private C1MultiDocumentItemCollection _docItemCollection;

    [XmlElement("DocHandler")]
    private DocumentHandler _docHandler;
    [XmlAttribute("FirstPageIndex")]
    [DefaultValue(-1)]
    private Int32 _firstPageIndex;
    [XmlAttribute("PageCount")]
    [DefaultValue(-1)]
    private Int32 _pageCount;
    [XmlAttribute("OutlineNode")]
    [C1Reference]
    private OutlineNode _outlineNode;
    [XmlAttribute("NestedOutlinesMode")]
    [DefaultValue(OutlinesMode)]
    private NestedOutlinesMode _nestedOutlinesMode;
    [XmlAttribute("PageNumberingChange")]
    private PageNumberingChange _pageNumberingChange;

    /// <overloads>
    /// Initializes a new instance of the <see cref="C1MultiDocumentItem"/> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="C1MultiDocumentItem"/> class.
    /// </summary>
    public C1MultiDocumentItem()
    {
      // Minus one in both fields means "not yet assigned"; the multi-document fills them in during
      // generation, and ResetPageInfo and ResetAndReload return them to this state.
      _firstPageIndex = -1;
      _pageCount = -1;
    }

    /// <summary>
    /// The finalizer drops the handler's storage, which deletes any temporary file that holds this
    /// item's data.
    /// </summary>
    ~C1MultiDocumentItem()
    {
      Dispose();
    }

    #region Owner

    /// <summary>
    /// Gets the <see cref="C1MultiDocument"/> component represented by this item.
    /// </summary>
    public C1MultiDocument MultiDocument
    {
      get
      {
        if (_docItemCollection != null)
          return _docItemCollection.MultiDocument;
        else
          return null;
      }
    }

    /// <summary>
    /// Gets a <see cref="C1MultiDocumentItemCollection"/> collection that owns this item.
    /// </summary>
    public C1MultiDocumentItemCollection Owner
    {
      get { return _docItemCollection; }
    }

    object IOwnedCollectionItem.Owner
    {
      get { return _docItemCollection; }
      set { _docItemCollection = (C1MultiDocumentItemCollection)value; }
    }

    /// <summary>
    /// Gets an index of this item in the <see cref="C1MultiDocumentItemCollection"/> collection.
    /// </summary>
    public Int32 Index
    {
      get
      {
        if (Owner == null)
          return -1;
        else
          return Owner.IndexOf(this);
      }
    }

    /// <summary>
    /// Gets or sets the outline node this item belongs to.
    /// </summary>
    public OutlineNode OutlineNode
    {
      get { return _outlineNode; }
      set { _outlineNode = value; }
    }

    /// <summary>
    /// Gets or sets the mode which defines how nested outlines merges.
    /// </summary>
    /// <remarks>The mode takes effect only if this item has outlines as well for a child item.</remarks>
    public NestedOutlinesMode NestedOutlinesMode
    {
      get { return _nestedOutlinesMode; }
      set { _nestedOutlinesMode = value; }
    }

    #endregion

    #region Document


    /// <summary>
    /// The loop walks the items in collection order, applying each item's numbering change before
    /// its own pages are counted. For example, with no changes and two earlier items of 3 and 4
    /// pages, page index 2 of this item gives 1 + 3 + 4 + 2 = 10.
    /// </summary>
    internal Int32 GetPageNumber(Int32 pageIndex)
    {
      Int32 pageNo = 1;
      foreach (C1MultiDocumentItem item in Owner)
      {
        if (item.PageNumberingChange != null)
          pageNo = item.PageNumberingChange.GetPageNo(pageNo);

        // The loop stops at this item so that only the pages of earlier items are added. The item
        // must be in Owner, or every item's pages are summed.
        if (item == this)
          break;

        pageNo += item.PageCount;
      }
      return pageNo + pageIndex;
    }

    /// <summary>
    /// The result is the last number in the run that contains this item, and the run ends at the
    /// next item that restarts numbering. For example, items of 3 and 4 pages with no changes give
    /// 3 + 4 = 7 when this item is the second one.
    /// </summary>
    internal int GetLastPageNumber()
    {
      int pageNo = 1;
      bool nextNumberingOk = false;
      for (int i = 0; i < Owner.Count; i++)
      {
        C1MultiDocumentItem item = Owner[i];
        if (item.PageNumberingChange != null)
        {
          // A numbering change after this item begins a new run, so counting stops here.
          if (nextNumberingOk)
            break;
          pageNo = item.PageNumberingChange.GetPageNo(pageNo);
        }

        pageNo += item.PageCount;
        // The flag becomes true once this item is counted and stays true, so the next restart
        // after this item ends the count.
        nextNumberingOk |= (item == this);
      }

      return pageNo - 1;
    }

    internal void ResetPageInfo()
    {
      _firstPageIndex = -1;
      _pageCount = -1;
      if (_docHandler != null)
        _docHandler.OnPageInfoReset();
    }

    internal void LoadStorage()
    {
      // This throws a NullReferenceException when no document is set, because the handler is not
      // checked for null here.
      _docHandler.LoadStorageData();
    }

    internal bool ValidateDocument()
    {
      // An item without a document counts as valid.
      return _docHandler == null || _docHandler.ValidateState();
    }

    internal void CountPages()
    {
      if (_docHandler != null)
        _docHandler.StartGeneration();
    }

    internal void RenderPages()
    {
      if (_docHandler != null)
        _docHandler.StartRendering();
    }

    internal void ReloadPages()
    {
      if (_docHandler != null)
        _docHandler.ReloadDocument();
    }

    internal void LockDocument()
    {
      if (_docHandler != null)
        _docHandler.AddLock();
    }

    internal void UnlockDocument()
    {
      if (_docHandler != null)
        _docHandler.RemoveLock();
    }

    internal void ResetAndReload()
    {
      _firstPageIndex = -1;
      _pageCount = -1;
      if (_docHandler != null)
        _docHandler.OnDocumentReset();
    }

    internal Metafile GetPageMetafile(Int32 pageIndex, PageDrawParams drawParams)
    {
      if (_docHandler == null)
        return null;
      return _docHandler.PageAsMetafile(pageIndex, drawParams);
    }

    /// <summary>
    /// Without a handler, the number follows from the item's global position: FirstPageIndex 5 and
    /// pageIndex 0 give 6.
    /// </summary>
    internal Int32 ResolvePageNumber(Int32 pageIndex)
    {
      if (_docHandler == null)
        return FirstPageIndex + pageIndex + 1;
      return _docHandler.GetPageNo(pageIndex);
    }

    internal ResolvedPage GetResolvedPage(Int32 pageIndex)
    {
      if (_docHandler == null)
        return null;
      return _docHandler.GetResolvedPage(pageIndex);
    }

    internal PageSettings GetPageSettings(Int32 pageIndex, PrinterSettings printerSettings)
    {
      if (_docHandler == null)
        return null;
      return _docHandler.GetPageSettings(pageIndex, printerSettings);
    }

    internal C1HyperlinkInfoCollection GetHyperlinks(int pageIndex, float x, float y)
    {
      if (_docHandler == null)
        return null;
      return _docHandler.GetHyperlinks(pageIndex, x, y);
    }

    internal C1AnchorInfo FindAnchorInfo(string name)
    {
      if (_docHandler == null)
        return null;
      return _docHandler.FindAnchor(name);
    }

    internal void ClearPages()
    {
      if (_docHandler != null)
        _docHandler.ResetPages();
    }

    /// <summary>
    /// This only drops the reference and does not release storage, so the temporary file stays for
    /// whoever now holds the handler.
    /// </summary>
    internal void DetachDocumentHandler()
    {
      _docHandler = null;
    }

    /// <summary>
    /// Gets an outline node collection used for this item.
    /// </summary>
    public OutlineNodeCollection Outlines
    {
      get
      {
        if (_docHandler != null)
          return _docHandler.Outlines;
        else
          return null;
      }
    }

    internal DocumentHandler Handler
    {
      get { return _docHandler; }
    }

    internal bool IsLocked
    {
      // This is true while at least one AddLock has no matching RemoveLock.
      get { return _docHandler != null && _docHandler.HasDocument; }
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// Releases all resources used by the C1MultiDocumentItem object.
    /// </summary>
    public void Dispose()
    {
      ResetDocument();
    }

    void IDisposable.Dispose()
    {
      ResetDocument();
    }

    #endregion

    #region Document Handling

    private void ResetDocument()
    {
      if (_docHandler != null)
      {
        _docHandler.ReleaseStorage();
        _docHandler = null;
      }
    }
    
    /// <summary>
    /// Sets a <see cref="C1PrintDocument"/> to be represented by this item.
    /// </summary>
    /// <param name="document">The C1PrintDocument . Pass null to reset any document in this item.</param>
    public void SetDocument(object document)
    {
      // Any SetDocument call, including a reset with null, marks the owning multi-document as
      // changed.
      if (MultiDocument != null)
        MultiDocument.IsDirty = true;

      if (document == null)
      {
        ResetDocument();
        return;
      }

      C1PrintDocument doc = document as C1PrintDocument;

      if (doc != null)
      {
        // The old handler's storage is released before the new handler is created, so its
        // temporary file is deleted rather than orphaned.
        ResetDocument();

        _docHandler = new C1PrintDocumentHandler(this);
        _docHandler.LoadDocument(doc, DocumentLoader.Default);
        return;
      }

      // Only C1PrintDocument is accepted; any other type throws, and the earlier dirty flag stays
      // set.
      throw new Exception(String.Format(Strings.C1MultiDocument.UnknownDocument, document.GetType().Name));
    }

    /// <summary>
    /// Gets the document this item owns.
    /// </summary>
    public object GetDocument()
    {
      if (_docHandler == null)
        return null;
      return _docHandler.GetDocumentObject(DocumentLoader.Default);
    }

    /// <summary>
    /// Gets value indicating emf type used for document rendering.
    /// </summary>
    public EmfType? EmfType
    {
      get
      {
        if (_docHandler != null)
          return _docHandler.EmfType;
        else
          return null;
      }
    }

    /// <summary>
    /// Gets value indicating if GDI+ text rendering used for document rendering.
    /// </summary>
    public Boolean? UseGdiPlusTextRendering
    {
      get
      {
        if (_docHandler != null)
          return _docHandler.UseGdiPlusTextRendering;
        else
          return null;
      }
    }

    /// <summary>
    /// Gets option controlling whether hyperlinks should be redrawn in hot tracking color.
    /// </summary>
    public Boolean? ColorizeHyperlinks
    {
      get
      {
        if (_docHandler != null)
          return _docHandler.ColorizeHyperlinks;
        else
          return null;
      }
    }

    #endregion

    #region PageNumberingStart

    /// <summary>
    /// Gets or sets a value indicating page numbering for this item.
    /// </summary>
    public PageNumberingChange PageNumberingChange
    {
      get { return _pageNumberingChange; }
      set { _pageNumberingChange = value; }
    }

    #endregion

    #region Pages

    /// <summary>
    /// Gets or sets the inner document first page index.
    /// </summary>
    /// <remarks>
    /// For internal usage only. It is assigned by C1MultiDocument when it is generated.
    /// </remarks>
    public Int32 FirstPageIndex
    {
      get { return _firstPageIndex; }
      internal set { _firstPageIndex = value; }
    }

    /// <summary>
    /// Gets a value indicating the inner document last page index.
    /// </summary>
    public Int32 LastPageIndex
    {
      // Before paging, both fields are -1, so this gives -3.
      get { return _firstPageIndex + PageCount - 1; }
    }

    /// <summary>
    /// Gets or sets the inner document page count.
    /// </summary>
    /// <remarks>
    /// For internal usage only. It is assigned by C1MultiDocument when it is generated.
    /// </remarks>
    public Int32 PageCount
    {
      get { return _pageCount; }
      internal set
      {
        // From the -1 state the full value is added, not value minus -1, so the multi-document
        // total changes by exactly this item's count. For example, going from 3 to 5 pages adds 2.
        int delta = _pageCount >= 0 ? value - _pageCount : value;
        _pageCount = value;

        // The setter requires an owning multi-document; on an item that is not in a collection,
        // this throws.
        MultiDocument.PageCount += delta;
      }
    }

    #endregion

    #region Storage

    /// <summary>
    /// Gets the data storage file name (if any file is used to store data).
    /// </summary>
    [Obsolete("Use FileNames instead.")]
    public String StorageFileName
    {
      get
      {
        if (_docHandler == null)
          return null;
        string[] fileNames = FileNames;
        if (fileNames == null || fileNames.Length == 0)
          return null;
        else
          return fileNames[0];
      }
    }

    /// <summary>
    /// Gets names of all storage files (if any files are used to store all data).
    /// </summary>
    public String[] FileNames
    {
      get
      {
        if (_docHandler != null)
          return _docHandler.FileNames;
        return null;
      }
    }

    /// <summary>
    /// Gets a value indicating whether there is any data in this item.
    /// </summary>
    public Boolean IsEmpty
    {
      get { return _docHandler == null || _docHandler.IsEmpty; }
    }

    #endregion
  }
}
