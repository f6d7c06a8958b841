using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using System.IO;
using C1.FenleVel.Export;
using C1.FenleVel.Forms;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
	/// <summary>
	/// C1MultiDocument class represents a collection of documents, each of which can
	/// be added directly by creating C1PrintDocument instance manually
	/// (see C1MultiDocumentItem.Document property), or TalleRenHandler
	/// (see C1MultiDocumentItem.Report property), or FendaRioReportHandler
	/// (see C1MultiDocumentItem.RdlReport property), or C1PrintDocumentHandler
	/// (see C1MultiDocumentItem.PrintDocument property). Several instances
	/// that has the same type, for example, a collection of TalleRenHandler
	/// objects, can be added simultaneously using AddRange method.
	/// </summary>
	[ToolboxBitmap(typeof(C1MultiDocument),"C1MultiDocument.png")]
	[Designer("C1.FenleVel.Design.C1MultiDocumentDesigner, C1.TalleRen.4.Design, Version=4.0.20203.457")]
	[C1ClassSerialization(true)]
	[C1OpenXmlSerialization("/document/document.xml")]
	[global::System.ComponentModel.LicenseProvider()]
	public partial class C1MultiDocument: Component, ICollectionOwner, IBeldaTor
	{
		#region Non-serializable fields

		/// <summary>
		/// These three shares of the progress bar add up to 1.0: 10% for preparing parameters, 70%
		/// for the first pass and 20% for the second pass. Changing one means changing the others,
		/// or the reported progress will not end at 100%.
		/// </summary>
		const float c_PrepareParametersPercent = 0.1f, c_FirstPassPercent = 0.7f, c_SecondPassPercent = 0.2f;
		const bool c_DefDoEvents = false;
		const StorageType c_DefStorageType = StorageType.Disk;
		[XmlAttribute("StorageType")]
		[DefaultValue(c_DefStorageType)]
		StorageType _storageType = c_DefStorageType;
		[XmlAttribute("StoragePath")]
		string _storagePath;
		[XmlAttribute("IsDirty")]
		bool _isDirty;
		[XmlElement("Items")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1CollectionSerialization(false, false)]
		C1MultiDocumentItemCollection _items;

		#endregion

		#region Serializable fields

		[XmlAttribute("DoEvents")]
		[DefaultValue(false)]
		bool _doEvents;
		[XmlAttribute("PageCount")]
		[DefaultValue(0)]
		int _pageCount;

		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[XmlElement("Outlines")]
		[C1CollectionSerialization(false, true)]
		[C1OpenXmlSerialization("outlines.xml")]
		OutlineNodeCollection _outlines;
		[XmlElement("UserData")]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1CheckSerializable]
		[C1IgnoreDeserializeError]
		object _userData;

		string _documentName;
		EmfType? _emfType;
		bool? _colorizeHyperlinks;
		bool? _useGdiPlusTextRendering;

		#endregion

		#region Non-serializable data

		bool _cancel = false;
		BusyStateEnum _busyState = BusyStateEnum.Ready;
		C1MultiDocumentItem _preparedItem = null;
		GenerateData _generateData;
		internal bool _addNagWatermark;

		#endregion

		#region Event delegates

		LongOperationEventHandler _longOperation;
		EventHandler _busyStateChanged;
		PagesEventHandler _pagesAdded;
		PagesEventHandler _pagesChanged;
		EventHandler _pagesClear;
		EventHandler _documentEnded;
		EventHandler _documentStarting;
		MultiDocumentItemEventHandler _itemGenerating;
		MultiDocumentItemEventHandler _itemGenerated;
		MultiDocumentItemEventHandler _itemAdding;
		MultiDocumentItemEventHandler _itemAdded;
		MultiDocumentItemEventHandler _itemRemoving;
		MultiDocumentItemEventHandler _itemRemoved;
		MultiDocumentItemLoadedEventHandler _itemLoaded;
		EventHandler _itemsClearing;
		EventHandler _itemsClear;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the C1MultiDocument class.
		/// </summary>
		public C1MultiDocument()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MultiDocument), this);

			// Both collections are owned by this instance and report changes back through
			// ICollectionOwner.
			_outlines = new OutlineNodeCollection(this);
			_items = new C1MultiDocumentItemCollection(this);
		}

		/// <summary>
		/// Creates a new instance of the C1MultiDocument class. This constructor is obsolete.
		/// </summary>
		/// <param name="info">Specifies the license information (obsolete, ignored)</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1MultiDocument(string info)
		{
			C1.Util.Licensing.LicenseInfo license = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MultiDocument), this, System.Reflection.Assembly.GetExecutingAssembly(), info);
			// The watermark flag is set when no license is returned, the license is invalid, or it
			// asks to nag.
			_addNagWatermark = license == null || !license.IsValid || license.ShouldNag;
			_outlines = new OutlineNodeCollection(this);
			_items = new C1MultiDocumentItemCollection(this);
		}

		#endregion

		#region Private helper functions

		/// <summary>
		/// Determines the index of document that contains the specified page and the page's index within that document.
		/// Returns true if the page is found, false otherwise.
		/// </summary>
		/// <param name="pageIndex"></param>
		/// <param name="itemIndex"></param>
		/// <param name="itemPageIndex"></param>
		/// <returns></returns>
		private bool GetPage(int pageIndex, out int itemIndex, out int itemPageIndex)
		{
			// This is a linear scan and the first item whose range contains the index wins. It
			// relies on item ranges being ordered and not overlapping, as the first pass assigns
			// them.
			for (int i = 0; i < _items.Count; i ++)
			{
				if (pageIndex >= _items[i].FirstPageIndex && pageIndex <= _items[i].LastPageIndex)
				{
					itemIndex = i;
					itemPageIndex = pageIndex - _items[i].FirstPageIndex;
					return true;
				}
			}

			// When the index is outside every item, both outputs are -1 and the public page
			// methods return null, false or 0.
			itemIndex = -1;
			itemPageIndex = -1;
			return false;
		}

		/// <summary>
		/// At most one item is kept prepared at a time. Preparing another item first releases the
		/// current one, which bounds the resources held when pages from many items are accessed.
		/// </summary>
		private void PrepareItem(C1MultiDocumentItem item)
		{
			if (_preparedItem == item)
				return;

			if (_preparedItem != null)
				_preparedItem.Unprepare();

			_preparedItem = item;
			_preparedItem.Prepare();
		}

		/// <summary>
		/// This method resolves an item for page access. The item being generated is used as is
		/// while it is prepared, so it is neither released nor prepared twice during generation.
		/// Any other item replaces the current prepared item.
		/// </summary>
		private C1MultiDocumentItem GetItem(int itemIndex)
		{
			if (_preparedItem == _items[itemIndex])
				return _preparedItem;

			if (GeneratedItem == _items[itemIndex] && GeneratedItem.Prepared)
				return GeneratedItem;

			if (_preparedItem != null)
				_preparedItem.Unprepare();

			_preparedItem = _items[itemIndex];
			_preparedItem.Prepare();

			return _preparedItem;
		}

		/// <summary>
		/// Generation is attempted only when there are no pages and some item has content. The
		/// result can still be false, because Generate returns at once when IsDirty is not set.
		/// </summary>
		private bool GenerateIfNoPages()
		{
			if (PageCount > 0)
				return true;

			if (IsEmpty)
				return false;

			Generate();
			return PageCount > 0;
		}

		#endregion

		#region Component Overrides

		/// <summary>
		/// Disposes C1MultiDocument and all the associated documents,
		/// declarations and forms.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Disposal releases the prepared item and then clears the items, which raises the
			// clearing events.
			base.Dispose (disposing);

			if (_preparedItem != null)
			{
				_preparedItem.Unprepare();
				_preparedItem = null;
			}

			if (_items != null)
				_items.Clear();
		}

		#endregion

		#region protected events-related functions

		/// <summary>
		/// Called by C1MultiDocument descendants just before querying the document, to allow
		/// allow some processing to happen like event handling. It should return true
		/// to continue or false to request the operation had to be cancelled.
		/// </summary>
		/// <param name="complete">An estimated percentage completed (0 to 100), or -1
		/// if not known.</param>
		/// <param name="canCancel">A flag indicating that the operation can be cancelled.</param>
		/// <returns>A value indicating whether to continue rendering the
		/// document.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual bool OnLongOperation(double complete, bool canCancel)
		{
			// With DoEvents on, the message queue is pumped on every progress call. UI input,
			// including a cancel button, is handled during generation, and so is re-entrant code.
			if (DoEvents)
				System.Windows.Forms.Application.DoEvents();

			if (_longOperation != null)
			{
				// Exceptions from handlers are swallowed and the operation continues. The Cancel
				// property is set only while generating, since its setter throws otherwise.
				try
				{
					LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
					_longOperation(this, e);
					if (e.Cancel && IsGenerating)
						Cancel = true;
					return !e.Cancel;
				}
				catch
				{ }
			}
			else
				return true;
			return true;
		}

		/// <summary>
		/// Called back during background generation to indicate that generation state has changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnBusyStateChanged()
		{
            if (_busyStateChanged != null)
                _busyStateChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called back during background generation when new pages were generated.
		/// </summary>
		/// <param name="firstPageIndex">Index of the first generated page.</param>
		/// <param name="pageCount">Count of generated pages.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnPagesAdded(int firstPageIndex, int pageCount)
		{
			if (_pagesAdded != null)
				_pagesAdded(this, new PagesEventArgs(firstPageIndex, pageCount));
		}

		/// <summary>
		/// Called back when generation of the document associated with specified item is about to begin.
		/// </summary>
		/// <param name="item">Item that is about to be generated.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemGenerating(C1MultiDocumentItem item)
		{
			if (_itemGenerating != null)
				_itemGenerating(this, new MultiDocumentItemEventArgs(item));
		}

		/// <summary>
		/// Called back when generation of the document associated with specified item has completed.
		/// </summary>
		/// <param name="item">Item that was just generated.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemGenerated(C1MultiDocumentItem item)
		{
			if (_itemGenerated != null)
				_itemGenerated(this, new MultiDocumentItemEventArgs(item));
		}

		/// <summary>
		/// Called back when new item is about to be added to the Items collection.
		/// </summary>
		/// <param name="item">Item that is about to be added.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemAdding(C1MultiDocumentItem item)
		{
			if (_itemAdding != null)
				_itemAdding(this, new MultiDocumentItemEventArgs(item));
		}

		/// <summary>
		/// Called back when new item has been added to the Items collection.
		/// </summary>
		/// <param name="item">Item that was just added.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemAdded(C1MultiDocumentItem item)
		{
			if (_itemAdded != null)
				_itemAdded(this, new MultiDocumentItemEventArgs(item));
		}

		/// <summary>
		/// Called back just before an item is going to be removed from the Items collection.
		/// </summary>
		/// <param name="item">Item that is about to be removed.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemRemoving(C1MultiDocumentItem item)
		{
			if (_itemRemoving != null)
				_itemRemoving(this, new MultiDocumentItemEventArgs(item));
		}

		/// <summary>
		/// Called back when an item has been removed from the Items collection.
		/// </summary>
		/// <param name="item">Item that was just removed.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemRemoved(C1MultiDocumentItem item)
		{
			if (_itemRemoved != null)
				_itemRemoved(this, new MultiDocumentItemEventArgs(item));
		}

		/// <summary>
		/// Called back just before Items collection is going to be cleared.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemsClearing()
		{
			if (_itemsClearing != null)
				_itemsClearing(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called back when Items collection has been cleared.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemsClear()
		{
			if (_itemsClear != null)
				_itemsClear(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called back when one or more pages has been modified.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnPagesChanged(int firstPageIndex, int pageCount)
		{
			if (_pagesChanged != null)
				_pagesChanged(this, new PagesEventArgs(firstPageIndex, pageCount));
		}

		/// <summary>
		/// Called back when all pages were removed from the document.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnPagesClear()
		{
			if (_pagesClear != null)
				_pagesClear(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called back when document generation ends (used as finally handler).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnDocumentEnded()
		{
			if (_documentEnded != null)
				_documentEnded(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called back when document generation is about to start.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnDocumentStarting()
		{
			if (_documentStarting != null)
				_documentStarting(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called back when document has been loaded, parameters prepared, delegate events post-processed.
		/// The document isn't generated, however. Can be used to, for example, intercept loaded document to
		/// change default settings, bind it against another source etc.
		/// </summary>
		/// <param name="item">Document item.</param>
		/// <param name="document">Generated document.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnItemLoaded(C1MultiDocumentItem item, object document)
		{
			if (_itemLoaded != null)
				_itemLoaded(this, new MultiDocumentItemLoadedEventArgs(item, document));
		}

		#endregion

		#region protected internal utilities

		internal void SetBusyState(BusyStateEnum value)
		{
			if (_busyState != value)
			{
				_busyState = value;
				OnBusyStateChanged();
			}
		}

		internal void PrepareForGeneration()
		{
			_pageCount = 0;
			foreach (C1MultiDocumentItem item in _items)
				item.PrepareForGeneration();
			// Listeners are told that all pages are gone before the first pass starts adding them
			// again.
			OnPagesClear();
		}

		internal void OnPagesAddedInt(int firstPageIndex, int pageCount)
		{
			OnPagesAdded(firstPageIndex, pageCount);
		}

		#endregion

		#region internal properties

		internal GenerateData GenerateData
		{
			get { return _generateData; }
		}

		#endregion

		#region internal properties

		internal C1MultiDocumentItem GeneratedItem
		{
			get
			{
				if (_generateData != null)
					return _generateData.GeneratedItem;
				return null;
			}
		}
		#endregion

		#region internal static utilities

		/// <summary>
		/// The document's own aliases are registered before those of C1PrintDocument, so one
		/// serializer can read and write both the container and the embedded documents.
		/// </summary>
		internal static MultiDocumentSerializer CreateSerializer()
		{
			MultiDocumentSerializer serializer = new MultiDocumentSerializer();

			foreach (SerializerBase.Alias alias in s_Aliases)
				serializer.RegisterTypeAlias(alias.Type, alias.Name, alias.Id);

			for (int i = 0; i < C1PrintDocument.s_Aliases.Length; i ++)
				serializer.RegisterTypeAlias(C1PrintDocument.s_Aliases[i].Type, C1PrintDocument.s_Aliases[i].Name, C1PrintDocument.s_Aliases[i].Id);

			return serializer;
		}

		#endregion

		#region Outlines

		/// <summary>
		/// This walks the base outline recursively. A node linked to an item is either replaced by
		/// the item's own outlines (Replace) or kept with the item's outlines nested under it
		/// (Nest). A node with no link is cloned as is. Passing null for mdc in nested calls stops
		/// lookups inside the item's own outlines.
		/// </summary>
		void MakeOutlines(C1MultiDocumentItemCollection mdc, OutlineNodeCollection onc, OutlineNodeCollection result, List<C1MultiDocumentItem> processedItems)
		{
			foreach (OutlineNode node in onc)
			{
				C1MultiDocumentItem item = (mdc == null) ? null : mdc.FindByOutlineNode(node);

				if (item == null) // no item associated with this outline node
				{
					OutlineNode clone = node.Clone();
					result.Add(clone);
					MakeOutlines(mdc, node.Children, clone.Children, processedItems);
				}
				else
				{
					// Items are recorded so the public overload can append, at top level, the
					// outlines of items that no base node refers to.
					if (processedItems != null && !(processedItems.Contains(item)))
						processedItems.Add(item);
					if (item.NestedOutlinesMode == NestedOutlinesMode.Replace)
						MakeOutlines(null, item.Outlines, result, processedItems);
					else // NestedOutlinesMode is Nest
					{
						OutlineNode clone = node.Clone();
						// A nested node without its own target is pointed at the item's first
						// page, so it still navigates.
						if (clone.LinkTarget == null)
							clone.LinkTarget = new C1LinkTargetDocumentLocation(new DocumentLocation(item.FirstPageIndex));
						result.Add(clone);
						MakeOutlines(mdc, node.Children, clone.Children, processedItems);
						MakeOutlines(null, item.Outlines, clone.Children, processedItems);
					}
				}
			}
		}

		/// <summary>
		/// Merges Item outlines (stored in Items collection) with base Outline collection and returns the resulting document outline.
		/// </summary>
		/// <returns>The resulting document outline.</returns>
		public OutlineNodeCollection MakeOutlines()
		{
			OutlineNodeCollection onc = new OutlineNodeCollection();
			List<C1MultiDocumentItem> processedItems = new List<C1MultiDocumentItem>();

			MakeOutlines(Items, Outlines, onc, processedItems);
			// Items that the base outline never mentions keep their outlines, appended in Items
			// order after the merged tree.
			foreach (C1MultiDocumentItem item in Items)
				if (!(processedItems.Contains(item)))
					MakeOutlines(null, item.Outlines, onc, null);

			return onc;
		}

		#endregion

		#region Data manipulation (clear/load/save)

		/// <summary>
		/// Clears all generated pages, but keeps the documents in the Items collection.
		/// </summary>
		public void ClearGeneratedPages()
		{
			// Items stay in place but lose their page info. IsDirty forces the next Generate to
			// rebuild them.
			if (_preparedItem != null)
			{
				_preparedItem.Unprepare();
				_preparedItem = null;
			}
			
			_pageCount = 0;
			for (int i = 0; i < _items.Count; i ++)
				_items[i].ClearGeneratedInfo();
			OnPagesClear();
			IsDirty = true;
		}

		/// <summary>
		/// Empties the document.
		/// </summary>
		public virtual void Clear()
		{
			// The prepared item is released before the items are removed, so nothing is left
			// prepared for an item no longer in the collection.
			if (_preparedItem != null)
			{
				_preparedItem.Unprepare();
				_preparedItem = null;
			}

			_documentName = null;
			_storageType = C1MultiDocument.c_DefStorageType;
			_storagePath = null;
			_pageCount = 0;

			_doEvents = C1MultiDocument.c_DefDoEvents;
			_cancel = false;
			_busyState = BusyStateEnum.Ready;

			// Clearing the items sets IsDirty through ICollectionOwner.OnClearComplete. The next
			// line resets it, because an empty document has nothing to generate.
			_items.Clear();
			IsDirty = false;
			OnPagesClear();
		}

		/// <summary>
		/// Loads document from the specified stream (clears the current document).
		/// </summary>
		/// <param name="stream">Stream with document content.</param>
		public void Load(Stream stream)
		{
			try
			{
				// Clear runs first, so a load that fails midway leaves a cleared or partly filled
				// document, not the previous one.
				Clear();
				CreateSerializer().DeserializeC1dx(stream, this);
			}
			catch (ZipStructureException exc)
			{
				// Archive and XML errors are reported under one format message, with the cause
				// kept as InnerException. Other exceptions pass through unchanged.
				throw new Exception(Strings.C1MultiDocument.InvalidC1MDXFormat, exc);
			}
			catch (C1.Zip.ZipFileException exc)
			{
				throw new Exception(Strings.C1MultiDocument.InvalidC1MDXFormat, exc);
			}
			catch (System.Xml.XmlException exc)
			{
				throw new Exception(Strings.C1MultiDocument.InvalidC1MDXFormat, exc);
			}
		}

		/// <summary>
		/// Loads document from the specified file (clears the current document).
		/// </summary>
		/// <param name="fileName">File name with document content.</param>
		public void Load(string fileName)
		{
			try
			{
				Clear();
				CreateSerializer().DeserializeC1dx(fileName, this);
			}
			catch (ZipStructureException exc)
			{
				throw new Exception(Strings.C1MultiDocument.InvalidC1MDXFormat, exc);
			}
			catch (C1.Zip.ZipFileException exc)
			{
				throw new Exception(Strings.C1MultiDocument.InvalidC1MDXFormat, exc);
			}
			catch (System.Xml.XmlException exc)
			{
				throw new Exception(Strings.C1MultiDocument.InvalidC1MDXFormat, exc);
			}
		}

		/// <summary>
		/// Saves document to the specified stream.
		/// </summary>
		/// <param name="stream">Stream to save document to.</param>
		public void Save(Stream stream)
		{
			CreateSerializer().SerializeC1dx(stream, this);
		}

		/// <summary>
		/// Saves document to the specified file.
		/// </summary>
		/// <param name="fileName">File name to save document to.</param>
		public void Save(string fileName)
		{
			CreateSerializer().SerializeC1dx(fileName, this);
		}

		#endregion

		#region Document generation

		bool PrepareParameters()
		{
			for (int i = 0; i < _items.Count; i ++)
			{
				_generateData.GeneratedItem = _items[i];
				
				// The item at index i gets an equal slice of the first 10%. With 4 items, i = 1
				// covers 0.025 to 0.05. Math.Min keeps the upper end from passing 1 through float
				// rounding.
				_generateData.ProgressRange.Min = (float)i / _items.Count * c_PrepareParametersPercent;
				_generateData.ProgressRange.Max = Math.Min(1, ((float)(i+1) / _items.Count) * c_PrepareParametersPercent);

				OnItemGenerating(_items[i]);

				// An item that refuses its parameters stops the whole run before any page is
				// generated. Generate still raises PagesChanged(0, 0) afterwards.
				if (!_items[i].GeneratePrepareParameters())
					return false;

				double complete = _generateData.ProgressRange.ScaleComplete((float)(i+1) / _items.Count);
				// The return value is ignored here. Cancellation is seen through the Cancel
				// property, which the handler path sets.
				OnLongOperation(complete, true);
				if (Cancel)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Generates all documents
		/// </summary>
		public void Generate()
		{
			// When nothing has changed, Generate does nothing. Callers such as Export and
			// GenerateIfNoPages therefore cost nothing once the document is up to date.
			if (!IsDirty)
				return;

			OnDocumentStarting();

			// The state must be Generating before any item runs, because the Cancel setter throws
			// unless the state is Generating.
			SetBusyState(BusyStateEnum.Generating);
			_cancel = false;
			try
			{
				// An item left prepared by page access is released first, so generation does not
				// run alongside a previously prepared item.
				if (_preparedItem != null)
				{
					_preparedItem.Unprepare();
					_preparedItem = null;
				}

				PrepareForGeneration();

				// A fresh GenerateData is created per run. GeneratedItem reads through it, and it
				// is null outside Generate.
				_generateData = new GenerateData();

				if (PrepareParameters())
				{
					try
					{
						// run through all the documents and collect page indices while generating (first pass)
						int pageIndex = 0;
						// The loop is checked against Cancel, so a cancel stops the remaining
						// items. Pages already produced are kept and still reported by
						// OnPagesChanged below.
						for (int i = 0; i < _items.Count && !Cancel; i ++)
						{
							_generateData.GeneratedItem = _items[i];

							// The first-pass band starts after the parameter band. With 4 items,
							// the second item (i = 1) covers 1/4*0.7+0.1 = 0.275 to 2/4*0.7+0.1 =
							// 0.45 of the total progress.
							_generateData.ProgressRange.Min = (float)i / _items.Count * c_FirstPassPercent + c_PrepareParametersPercent;
							_generateData.ProgressRange.Max = Math.Min(1, ((float)(i+1) / _items.Count) * c_FirstPassPercent + c_PrepareParametersPercent);

							// The item starts where the running total ends, so page indices stay
							// contiguous across items. GetPage depends on this, since it maps a
							// global index back through FirstPageIndex and LastPageIndex.
							_items[i].FirstPageIndex = pageIndex;
							_items[i].PageCount = 0;
							_items[i].GenerateFirstPass();
							// The next item's start is read back from _pageCount after this item's
							// first pass. It is not computed here, so this relies on the first
							// pass adding its pages to the document's count.
							pageIndex = _pageCount;
						}

						// run through all the documents again (second pass)
                        for (int i = 0; i < _items.Count && !Cancel; i++)
                        {
                            _generateData.GeneratedItem = _items[i];
                            // The second-pass band starts after both earlier bands. With 4 items,
                            // i = 1 covers 0.8 + 1/4*0.2 = 0.85 to 0.8 + 2/4*0.2 = 0.9.
                            _generateData.ProgressRange.Min = (float)i / _items.Count * c_SecondPassPercent + c_PrepareParametersPercent + c_FirstPassPercent;
                            _generateData.ProgressRange.Max = Math.Min(1, ((float)(i + 1) / _items.Count) * c_SecondPassPercent + c_PrepareParametersPercent + c_FirstPassPercent);

                            _items[i].GenerateSecondPass();
                            OnItemGenerated(_items[i]);
                        }
					}
					finally
					{
						// Every item is finished before any outline is updated. This runs even on
						// cancel or exception, so items are not left mid-generation.
						// UpdateOutlines runs last so it sees final page indices.
						foreach (C1MultiDocumentItem item in _items)
							item.FinishGeneration();
						foreach (C1MultiDocumentItem item in _items)
							item.UpdateOutlines();
						_generateData.GeneratedItem = null;
					}
				}

				OnPagesChanged(0, _pageCount);
				// IsDirty stays set after a cancel, so the next Generate, Export or Print starts
				// again rather than using a partial result.
				if (!Cancel)
					IsDirty = false;
			}
			catch (Exception ex)
			{
				// Any failure, including a handler exception, reaches the caller wrapped in this
				// message, with the original as InnerException.
				throw new Exception(String.Format(Strings.C1MultiDocument.GenerateError, ex.Message), ex);
			}
			finally
			{
				// The outer finally always returns the state to Ready and raises DocumentEnded.
				// This happens even when an exception is rethrown, so DocumentStarting and
				// DocumentEnded always come in pairs.
				_generateData = null;
				SetBusyState(BusyStateEnum.Ready);
				OnDocumentEnded();
			}
		}

		#endregion

		#region Page-related

		/// <summary>
		/// Draws the specified page on a virtual surface and returns it as a Metafile.
		/// </summary>
		/// <param name="pageIndex">Index of the page starting at 0.</param>
		/// <returns>A Metafile that contains the page.</returns>
		public Metafile PageAsMetafile(int pageIndex, PageDrawParams pdp)
		{
			int itemIndex, itemPageIndex;
			if (!GetPage(pageIndex, out itemIndex, out itemPageIndex))
                return null;

			return GetItem(itemIndex).GetPageMetafile(itemPageIndex, pdp);
		}

		/// <summary>
		/// Draws the specified page on a virtual surface and returns it as a Metafile.
		/// </summary>
		/// <param name="pageIndex">Index of the page starting at 0.</param>
		/// <param name="renderInputControls">true to render the input controls.</param>
		/// <param name="smoothingMode">Specifies the rendering quality.</param>
		/// <returns>A Metafile that contains the page.</returns>
		public Metafile PageAsMetafile(int pageIndex, bool renderInputControls, SmoothingMode smoothingMode)
		{
			PageDrawParams pdp = new PageDrawParams();
			pdp.EmfType = null;
			pdp.RenderInputControls = renderInputControls;
			pdp.SmoothingMode = smoothingMode;
			pdp.UseGdiToDrawLinesWhenPossible = false;
			pdp.Whiten = true;
			pdp.WriteMetafileComments = true;
			return PageAsMetafile(pageIndex, pdp);
		}

		/// <summary>
		/// Draws the specified page on a virtual surface and returns it as a Metafile.
		/// </summary>
		/// <param name="pageIndex">Index of the page starting at 0.</param>
		/// <returns>A Metafile that contains the page.</returns>
		public Metafile PageAsMetafile(int pageIndex)
		{
			return PageAsMetafile(pageIndex, true, SmoothingMode.HighQuality);
		}

		/// <summary>
		/// Gets item page index and page # as displayed for specified document page.
		/// </summary>
		/// <param name="pageIndex">Index of the document page.</param>
		/// <param name="itemIndex">Index of the item that contains specified page.</param>
		/// <param name="itemPageIndex">Index of the specified page within the item.</param>
		/// <param name="pageNo">Page number within the item.</param>
		/// <returns></returns>
		public bool GetPageInfo(int pageIndex, out int itemIndex, out int itemPageIndex, out int pageNo)
		{
			pageNo = 0;
			if (!GetPage(pageIndex, out itemIndex, out itemPageIndex))
                return false;

			C1MultiDocumentItem item = GetItem(itemIndex);
			pageNo = item.ResolvePageNumber(itemPageIndex);

			return true;
		}

		/// <summary>
		/// Gets page number and resolved page that correspond to the specified page index.
		/// </summary>
		/// <returns>True on success, false on failure.</returns>
		public bool GetPageInfo(int pageIndex, out int pageNo, out ResolvedPage resolvedPage)
		{
			pageNo = 0;
			resolvedPage = null;

			int itemIndex, itemPageNo;
			if (!GetPage(pageIndex, out itemIndex, out itemPageNo))
                return false;

			C1MultiDocumentItem item = GetItem(itemIndex);
			pageNo = item.ResolvePageNumber(itemPageNo);
			resolvedPage = item.GetResolvedPage(itemPageNo);

			return true;
		}

		/// <summary>
		/// Returns resolved page for the specified page index, or null in case of error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ResolvedPage GetResolvedPage(int pageIndex)
		{
			int itemIndex, itemPageIndex;
			if (!GetPage(pageIndex, out itemIndex, out itemPageIndex))
                return null;

			return GetItem(itemIndex).GetResolvedPage(itemPageIndex);
		}

		/// <summary>
		/// Returns resolved page settings for the specified page index, or null in case of error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PageSettings GetPageSettings(int pageIndex, PrinterSettings printerSettings)
		{
			int itemIndex, itemPageIndex;
			if (!GetPage(pageIndex, out itemIndex, out itemPageIndex))
                return null;

			return GetItem(itemIndex).GetPageSettings(itemPageIndex, printerSettings);
		}

		/// <summary>
		/// Returns page hyperlinks (scaled at dpiX and dpiY) for the specified page index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1HyperlinkInfoCollection GetPageHyperlinks(int pageIndex, float dpiX, float dpiY)
		{
			int itemIndex, itemPageIndex;
			if (!GetPage(pageIndex, out itemIndex, out itemPageIndex))
                return null;

			return GetItem(itemIndex).GetHyperlinks(itemPageIndex, dpiX, dpiY);
		}

		#endregion

		#region FindAnchor

		/// <summary>
		/// Finds <see cref="C1AnchorInfo"/> corresponding to the specified anchor name.
		/// <b>Note</b> that the anchors are only added to the document after the
		/// function is processed. This means that if the document is generated in the background, all
		/// the anchors added to the document will be visible. Otherwise, make sure you
		/// handle the <see cref="PagesChanged"/> event to see the newly added anchors.
		/// </summary>
		/// <param name="anchorName">Specifies the anchor name to search for.</param>
		/// <returns>The matching anchor. If the anchor was not found, the function returns null.</returns>
		public C1AnchorInfo FindAnchor(string anchorName)
		{
			// Items with no pages are skipped, and the first item holding the anchor wins. Anchors
			// exist only after generation.
			foreach (C1MultiDocumentItem item in _items)
				if (item.PageCount > 0)
				{
					C1AnchorInfo ai = item.FindAnchorInfo(anchorName);
					if (ai != null)
						return ai;
				}
			return null;
		}

		#endregion

		#region Storage settings

		/// <summary>
		/// Sets document storage type to the specified.
		/// Changes page storage for all children documents as well.
		/// </summary>
		public void SetStorage(StorageType storageType, string storagePath)
		{
            // Storage is pushed to the items only when the type or path really changes.
            if (_storageType != storageType || _storagePath != storagePath)
            {
                _storageType = storageType;
                _storagePath = storagePath;
                foreach (C1MultiDocumentItem item in _items)
                    item.UpdateDocumentStorage();
            }
		}

		/// <summary>
		/// Sets document storage type to the specified.
		/// Changes page storage for all children documents as well.
		/// </summary>
		/// <param name="storageType"></param>
		public void SetStorage(StorageType storageType)
		{
			// The current path is kept, so only the type changes.
			SetStorage(storageType, _storagePath);
		}

		#endregion

		#region Export (to file types)

		/// <summary>
		/// Exports the document to specified file type. File type is determined by file extension. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="fileName">Name of destination file. File extension determines which export
		/// provider will be used to create the file. If non-default provider needs to be used,
		/// the appropriate provider instance may be passed as the other argument of this method.</param>
		/// <param name="outputRange">Page range to output to the exported file.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Export(string fileName, OutputRange outputRange, bool showProgress)
		{
			Export(fileName, null, outputRange, showProgress);
		}

		/// <summary>
		/// Exports the document to specified file type. File type is determined by file extension. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="fileName">Name of destination file. File extension determines which export
		/// provider will be used to create the file. If non-default provider needs to be used,
		/// the appropriate provider instance may be passed as the other argument of this method.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Export(string fileName, bool showProgress)
		{
			Export(fileName, null, null, showProgress);
		}

		/// <summary>
		/// Exports the document to specified file type. File type is determined by file extension. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="fileName">Name of destination file. File extension determines which export
		/// provider will be used to create the file. If non-default provider needs to be used,
		/// the appropriate provider instance may be passed as the other argument of this method.</param>
		public void Export(string fileName)
		{
			Export(fileName, null, null, false);
		}

		/// <summary>
		/// Exports the document to specified file type using the specified export provider. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="stream">Destination stream.</param>
		/// <param name="exportProvider">Export provider to export the document by.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Export(Stream stream, ExportProvider exportProvider, bool showProgress)
		{
			Export(stream, exportProvider, null, showProgress);
		}

		/// <summary>
		/// Exports the document to specified file type using the specified export provider. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="stream">Destination stream.</param>
		/// <param name="exportProvider">Export provider to export the document by.</param>
		public void Export(Stream stream, ExportProvider exportProvider)
		{
			Export(stream, exportProvider, null, false);
		}

		/// <summary>
		/// Exports the document to specified file type. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="fileName">Name of destination file. File extension determines which export
		/// provider will be used to create the file. If non-default provider needs to be used,
		/// the appropriate provider instance may be passed as the other argument of this method.</param>
		/// <param name="exportProvider">Export provider that will be used to create the exported file.
		/// This only needs to be specified if file extension is not enough to determine the provider.</param>
		/// <param name="outputRange">Page range to output to the exported file.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Export(string fileName, ExportProvider exportProvider, OutputRange outputRange, bool showProgress)
		{
			if (exportProvider == null)
			{
				// The extension is taken without its leading dot to look up a registered provider,
				// for example "report.pdf" gives "pdf".
				string ext = System.IO.Path.GetExtension(fileName).Substring(1);
				exportProvider = ExportProviders.RegisteredProviders[ext];
				if (exportProvider == null)
					throw new Exception(String.Format(C1.FenleVel.Localization.Strings.C1PrintDocument.Errors.CantDetermineExportProvider, ext));
			}
			// The document is regenerated only if dirty, so the export reflects the current items.
			Generate();
			Exporter exporter = exportProvider.NewExporter();
			exporter.Document = this;
			// A null range means all pages. Options are never shown, so the export runs without
			// prompting.
			exporter.Range = (outputRange == null) ? OutputRange.All : outputRange;
			exporter.ShowOptions = false;

			if (showProgress)
				ProgressForm.DoExport(exporter, fileName);
			else
				exporter.Export(fileName);
		}

		/// <summary>
		/// Exports the document to specified file type using the specified export provider. Document is generated if it hasn't been yet.
		/// </summary>
		/// <param name="stream">Destination stream.</param>
		/// <param name="exportProvider">Export provider to export the document by.</param>
		/// <param name="outputRange">Page range to output to the exported file.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Export(Stream stream, ExportProvider exportProvider, OutputRange outputRange, bool showProgress)
		{
			Generate();
			Exporter exporter = exportProvider.NewExporter();
			exporter.Document = this;
			exporter.Range = (outputRange == null) ? OutputRange.All : outputRange;
			exporter.ShowOptions = false;

			if (showProgress)
				ProgressForm.DoExport(exporter, stream);
			else
				exporter.Export(stream);
		}

		#endregion

		#region Print

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet; print range is set to
		/// the entire document; not print options dialog is shown.
		/// </summary>
		public void Print()
		{
			Print(new PrinterSettings(), null, null, false);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet; print range is set to
		/// the entire document; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		public void Print(PrinterSettings printerSettings)
		{
			Print(printerSettings, null, null, false);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet; print range is set to
		/// the entire document; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Print(PrinterSettings printerSettings, bool showProgress)
		{
			Print(printerSettings, null, null, showProgress);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet;
		/// range is set to selected pages; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="outputRange">Page range to print.</param>
		public void Print(PrinterSettings printerSettings, OutputRange outputRange)
		{
			Print(printerSettings, null, outputRange, false);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet;
		/// range is set to selected pages; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="outputRange">Page range to print.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Print(PrinterSettings printerSettings, OutputRange outputRange, bool showProgress)
		{
			Print(printerSettings, null, outputRange, showProgress);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet;
		/// range is set to selected pages; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="defaultPageSettings">Default page settings to print the document with.</param>
		/// <param name="outputRange">Page range to print.</param>
		public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, OutputRange outputRange)
		{
			Print(printerSettings, defaultPageSettings, outputRange, false);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet;
		/// range is set to selected pages; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="defaultPageSettings">Default page settings to print the document with.</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, bool showProgress)
		{
			Print(printerSettings, defaultPageSettings, null, showProgress);
		}

		/// <summary>
		/// Prints the document. Document is prepared if it hasn't been yet;
		/// range is set to selected pages; no print options dialog is shown.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="defaultPageSettings">Default page settings to print the document with.</param>
		/// <param name="outputRange">Page range to print.</param>
        /// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, OutputRange outputRange, bool showProgress)
		{
			// When there is nothing to generate or no pages result, printing is skipped silently.
			if (!GenerateIfNoPages())
				return;

			C1PrintManager pm = new C1PrintManager();
			// Printer progress is routed through OnLongOperation, so LongOperation handlers and
			// DoEvents apply while printing too.
			pm.LongOperation += new LongOperationEventHandler(pm_LongOperation);
			pm.Document = this;
			pm.Range = (outputRange == null) ? OutputRange.All : outputRange;

			if (showProgress)
				ProgressForm.DoPrint(pm, printerSettings, defaultPageSettings);
			else
				pm.Print(printerSettings, defaultPageSettings);
		}

		/// <summary>
		/// Shows print dialog and prints the document. Document is prepared if it hasn't been yet.
		/// </summary>
		/// <returns>true if print button has been pressed; false if cancelled.</returns>
		public bool PrintDialog()
		{
			return PrintDialog(null, null, true);
		}

		/// <summary>
		/// Shows print dialog and prints the document. Document is prepared if it hasn't been yet.
		/// </summary>
		/// <param name="printerSettings">Printer settings to print the document with.</param>
		/// <param name="selectedPageNumbers">List of selected page numbers (used as default range value).</param>
		/// <param name="showProgress">A value indicating whether a progress window will be shown.</param>
		/// <returns>true if print button has been pressed; false if cancelled.</returns>
		public bool PrintDialog(PrinterSettings printerSettings, int[] selectedPageNumbers, bool showProgress)
		{
			// A dialog is not shown while generating, and false is reported as if it were
			// cancelled.
			if (BusyState != BusyStateEnum.Ready)
				return false;

			// With nothing to print, true is returned even though no dialog was shown.
			if (!GenerateIfNoPages())
				return true;

			PrintDocument pd = null;
			System.Windows.Forms.PrintDialog pdlg = null;

			if (printerSettings == null)
				printerSettings = new PrinterSettings();

			pd = new PrintDocument();
			// The settings are cloned, so the dialog's edits do not change the caller's object.
			pd.PrinterSettings = (PrinterSettings)printerSettings.Clone();
			// Defaults come from the first page's settings and are adjusted to the printer's paper
			// sizes.
			PageSettings ps = GetPageSettings(0, pd.PrinterSettings);
			PrintingUtil.AdjustPaperSize(ps, pd.PrinterSettings);
			pd.DefaultPageSettings = ps;

			pdlg = new System.Windows.Forms.PrintDialog();
			pdlg.Document = pd;
			pdlg.PrinterSettings.MinimumPage = 1;
			// Page numbers in the dialog are 1-based. With 10 pages the range is 1..10, and 32000
			// is used only when PageCount is 0.
			pdlg.PrinterSettings.MaximumPage = (PageCount > 0) ? PageCount : 32000;
			// A zero From or To means unset and is replaced by the range bounds. Otherwise the
			// value is clamped, so To = 50 with 10 pages becomes 10.
			if (pdlg.PrinterSettings.FromPage == 0)
				pdlg.PrinterSettings.FromPage = pdlg.PrinterSettings.MinimumPage;
			else
				pdlg.PrinterSettings.FromPage = Math.Max(pdlg.PrinterSettings.FromPage, pdlg.PrinterSettings.MinimumPage);
			if (pdlg.PrinterSettings.ToPage == 0)
				pdlg.PrinterSettings.ToPage = pdlg.PrinterSettings.MaximumPage;
			else
				pdlg.PrinterSettings.ToPage = Math.Min(pdlg.PrinterSettings.ToPage, pdlg.PrinterSettings.MaximumPage);
			pdlg.AllowPrintToFile = true;
			// Selection is offered only when the caller supplied page numbers, and Selection below
			// uses that array.
			pdlg.AllowSelection = selectedPageNumbers != null && selectedPageNumbers.Length > 0;
			pdlg.AllowSomePages = true;
            // The extended dialog is used in 64-bit processes only.
            if (IntPtr.Size == 8)
                pdlg.UseEXDialog = true;
			if (pdlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return false;

			OutputRange outputRange;
			switch (pdlg.PrinterSettings.PrintRange)
			{
				case PrintRange.AllPages: outputRange = OutputRange.All; break;
				case PrintRange.Selection: outputRange = new OutputRange(selectedPageNumbers); break;
				case PrintRange.SomePages: outputRange = new OutputRange(pdlg.PrinterSettings.FromPage, pdlg.PrinterSettings.ToPage); break;
				// Any other range choice prints nothing and is reported as cancelled.
				default: return false;
			}

			// The dialog's possibly changed printer and page settings are used for the actual
			// print.
			Print(pdlg.PrinterSettings, pdlg.PrinterSettings.DefaultPageSettings, outputRange, showProgress);
			return true;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// The print manager's cancel flag is the inverse of whether generation should continue.
		/// </summary>
		void pm_LongOperation(object sender, LongOperationEventArgs e)
		{
			e.Cancel = !OnLongOperation(e.Complete, e.CanCancel);
		}

		#endregion

		#region Public serializable properties

		/// <summary>
		/// Specifies a custom name for the current document.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "C1MultiDocument")]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.DocumentName", "The name of the document (used to identify documents in print tasks and so on).")]
		[Browsable(true)]
		[XmlAttribute("DocumentName")]
		public string DocumentName
		{
			get
			{
				return _documentName;
			}
			set
			{
				_documentName = value;
			}
		}

		/// <summary>
		/// Specifies the type of metafiles created by the current document.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "C1MultiDocument")]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.EmfType", "Specifies the type of metafiles created by the current document.")]
		[Browsable(true)]
		[DefaultValue(null)]
		[XmlAttribute("EmfType")]
		public EmfType? EmfType
		{
			get
			{
				return _emfType;
			}
			set
			{
				_emfType = value;
			}
		}

		/// <summary>
		/// Indicates whether text in the current document is rendered using GDI+ text API.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "C1MultiDocument")]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.UseGdiPlusTextRendering", "Indicates whether text in the current document is rendered using GDI+ text API.")]
		[DefaultValue(null)]
		[XmlAttribute("UseGdiPlusTextRendering")]
		public bool? UseGdiPlusTextRendering
		{
			get
			{
				return _useGdiPlusTextRendering;
			}
			set
			{
				_useGdiPlusTextRendering = value;
			}
		}

		/// <summary>
		/// Indicates whether hyperlinks in the report are colorized.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "C1MultiDocument")]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ColorizeHyperlinks", "Indicates whether hyperlinks in the report are colorized.")]
		[DefaultValue(null)]
		[XmlAttribute("ColorizeHyperlinks")]
		public bool? ColorizeHyperlinks
		{
			get
			{
				return _colorizeHyperlinks;
			}
			set
			{
				_colorizeHyperlinks = value;
			}
		}

		#endregion

		#region Serializable properties

		/// <summary>
		/// Gets a reference to C1OutlineCollection object, which
		/// represents the outline of the document.
		/// </summary>
		[Browsable(false)]
		public OutlineNodeCollection Outlines
		{
			get
			{
				return _outlines;
			}
		}

		#endregion

		#region Non-serializable properties

		/// <summary>
		/// Gets whether the document needs to be generated again.
		/// </summary>
		[Browsable(false)]
		public bool IsDirty
		{
			get { return _isDirty; }
			internal set { _isDirty = value; }
		}

		/// <summary>
		/// Returns True if all documents in the Items collection are empty.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// With no items at all, the document counts as empty.
				foreach (C1MultiDocumentItem item in _items)
					if (!(item.IsEmpty))
						return false;
				return true;
			}
		}

		/// <summary>
		/// Gets whether the current document is being asynchroneously generated.
		/// </summary>
		[Browsable(false)]
		public bool IsGenerating
		{
			get
			{
				return (this._busyState == BusyStateEnum.Generating);
			}
		}

		/// <summary>
		/// Specifies the way generated pages are stored.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StorageType StorageType
		{
			get { return _storageType; }
		}

		/// <summary>
		/// Path where generated pages are stored if page storage type is Disk.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StoragePath
		{
			get { return _storagePath; }
		}

		/// <summary>
		/// A collection of all child documents.
		/// </summary>
		[Browsable(false)]
		public C1MultiDocumentItemCollection Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Determines whether the current document should handle Windows messages while generating.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(Strings), "C1MultiDocument")]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.DoEvents", "Indicates whether the current document should handle Windows messages while generating.")]
		[XmlIgnore]
		[DefaultValue(false)]
		public bool DoEvents
		{
			get
			{
				return _doEvents;
			}
			set
			{
				_doEvents = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the current document should cancel the current
		/// background operation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public bool Cancel
		{
			get { return _cancel; }
			set
			{
				// Only true is acted on, and only while generating. False is ignored, so _cancel
				// is reset only by Clear and Generate.
				if (value)
				{
					// Cancelling when not generating is an error.
					if (BusyState != BusyStateEnum.Generating)
						throw new Exception(Strings.C1MultiDocument.DocumentNotInGeneratingState);
					_cancel = value;
				}
			}
		}

		/// <summary>
		/// Specifies operation the document is currently performing in the background.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public BusyStateEnum BusyState
		{
			get
			{
				return _busyState;
			}
		}

		/// <summary>
		/// Returns the number of pages currently generated.
		/// </summary>
		[Browsable(false)]
		public int PageCount
		{
			get { return _pageCount; }
			// Items update the running total through this setter during the first pass.
			internal set { _pageCount = value; }
		}

		/// <summary>
		/// Gets or sets user specified data that can be attached to the
		/// C1PrintDocument object.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}

		#endregion

		#region C1MultiDocument-specific events

		/// <summary>
		/// Occurs when the document generation is starting.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.DocumentStarting", "Occurs when the document generation is starting.")]
		public event EventHandler DocumentStarting
		{
			add { _documentStarting += value; }
			remove { _documentStarting -= value; }
		}
		/// <summary>
		/// Occurs when the document generation has ended.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.DocumentEnded", "Occurs when the document generation has ended.")]
		public event EventHandler DocumentEnded
		{
			add { _documentEnded += value; }
			remove { _documentEnded -= value; }
		}
		/// <summary>
		/// Occurs periodically during document generation. Allows to provide
		/// progress indication and the ability to cancel generation by the user.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.LongOperation", "Occurs periodically during document generation. Allows to provide progress indication and the ability to cancel generation by the user.")]
		public event LongOperationEventHandler LongOperation
		{
			add { _longOperation += value; }
			remove { _longOperation -= value; }
		}
		/// <summary>
		/// Occurs when the BusyState property value has changed.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.BusyStateChanged", "Occurs when the BusyState property value has changed.")]
        public event EventHandler BusyStateChanged
		{
			add { _busyStateChanged += value; }
			remove { _busyStateChanged -= value; }
		}
		/// <summary>
		/// Occurs when one or more pages were added to the current multi-document.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.PagesAdded", "Occurs when one or more pages were added to the current multi-document.")]
		public event PagesEventHandler PagesAdded
		{
			add { _pagesAdded += value; }
			remove { _pagesAdded -= value; }
		}
		/// <summary>
		/// Occurs when one or more pages within the current multi-document were changed.
		/// Changed pages may or may not have content changed, but their page number might
		/// have changed.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.PagesChanged", "Occurs when one or more pages within the current multi-document were changed.")]
		public event PagesEventHandler PagesChanged
		{
			add { _pagesChanged += value; }
			remove { _pagesChanged -= value; }
		}
		/// <summary>
		/// Occurs when all pages within the current multi-document were removed.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.PagesClear", "Occurs when all pages within the current multi-document were removed.")]
		public event EventHandler PagesClear
		{
			add { _pagesClear += value; }
			remove { _pagesClear -= value; }
		}
		/// <summary>
		/// Occurs when the generation of a document or report associated with a C1MultiDocumentItem is about to start.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemGenerating", "Occurs when the generation of a document or report associated with a C1MultiDocumentItem is about to start.")]
		public event MultiDocumentItemEventHandler ItemGenerating
		{
			add { _itemGenerating += value; }
			remove { _itemGenerating -= value; }
		}
		/// <summary>
		/// Occurs when the generation of a document associated with a C1MultiDocumentItem has completed.
		/// </summary>
		/// <remarks>
		/// <b>Note:</b> This event occurs after all the pages have been fully generated. Sometimes you may need to update
		/// generated document using the data that's calculated during first or second passes (because during these
		/// passes document contents are unknown). This event is the best place to do this.
		/// 
		/// If the document needs to be modified differently based on the pass (i.e. calculate counters on the first pass
		/// and down-sample the document on the second), use C1BeginDocumentWorkEventArgs.DocumentPass property to determine the pass.
		/// </remarks>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemGenerated", "Occurs when the generation of a document associated with a C1MultiDocumentItem has completed.")]
		public event MultiDocumentItemEventHandler ItemGenerated
		{
			add { _itemGenerated += value; }
			remove { _itemGenerated -= value; }
		}
		/// <summary>
		/// Occurs when a C1MultiDocumentItem is about to be added to the current multi-document's Items collection.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemAdding", "Occurs when a C1MultiDocumentItem is about to be added to the current multi-document's Items collection.")]
		public event MultiDocumentItemEventHandler ItemAdding
		{
			add { _itemAdding += value; }
			remove { _itemAdding -= value; }
		}
		/// <summary>
		/// Occurs when a C1MultiDocumentItem has been added to the current multi-document's Items collection.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemAdded", "Occurs when a C1MultiDocumentItem has been added to the current multi-document's Items collection.")]
		public event MultiDocumentItemEventHandler ItemAdded
		{
			add { _itemAdded += value; }
			remove { _itemAdded -= value; }
		}
		/// <summary>
		/// Occurs when a C1MultiDocumentItem is about to be removed from the current multi-document's Items collection.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemRemoving", "Occurs when a C1MultiDocumentItem is about to be removed from the current multi-document's Items collection.")]
		public event MultiDocumentItemEventHandler ItemRemoving
		{
			add { _itemRemoving += value; }
			remove { _itemRemoving -= value; }
		}
		/// <summary>
		/// Occurs when a C1MultiDocumentItem has been removed from the current multi-document's Items collection.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemRemoved", "Occurs when a C1MultiDocumentItem has been removed from the current multi-document's Items collection.")]
		public event MultiDocumentItemEventHandler ItemRemoved
		{
			add { _itemRemoved += value; }
			remove { _itemRemoved -= value; }
		}
		/// <summary>
		/// Occurs when the current multi-document's Items collection is about to be cleared.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemsClearing", "Occurs when the current multi-document's Items collection is about to be cleared.")]
		public event EventHandler ItemsClearing
		{
			add { _itemsClearing += value; }
			remove { _itemsClearing -= value; }
		}
		/// <summary>
		/// Occurs when the current multi-document's Items collection has been cleared.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemsClear", "Occurs when the current multi-document's Items collection has been cleared.")]
		public event EventHandler ItemsClear
		{
			add { _itemsClear += value; }
			remove { _itemsClear -= value; }
		}
		/// <summary>
		/// Occurs when a C1MultiDocumentItem has been loaded, parameters (if any) have been prepared,
		/// but the report or document represented by the item has not been generated yet.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1MultiDocument.ItemLoaded", "Occurs when a C1MultiDocumentItem has been loaded, parameters (if any) have been prepared, but the report or document represented by the item has not been generated yet.")]
		public event MultiDocumentItemLoadedEventHandler ItemLoaded
		{
			add { _itemLoaded += value; }
			remove { _itemLoaded -= value; }
		}

		#endregion

		#region ICollectionOwner implementation

		void ICollectionOwner.OnClear(object sender)
		{
			if (sender == _items)
				OnItemsClearing();
		}

		/// <summary>
		/// Clearing items makes the document dirty. Clear resets the flag afterwards.
		/// </summary>
		void ICollectionOwner.OnClearComplete(object sender)
		{
			if (sender == _items)
			{
				IsDirty = true;
				OnItemsClear();
			}
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
			if (sender == _items)
				OnItemAdding((C1MultiDocumentItem)item);
		}

		/// <summary>
		/// An insert shifts the page offsets of every later item, so generated info is cleared from
		/// the insert point on, and the document must be regenerated.
		/// </summary>
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
			if (sender == _items)
			{
				IsDirty = true;
				for (int i = index; i < _items.Count; i ++)
					_items[i].ClearGeneratedInfo();
				OnItemAdded((C1MultiDocumentItem)item);
			}
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
			if (sender == _items)
				OnItemRemoving((C1MultiDocumentItem)item);
		}

		/// <summary>
		/// After a removal the following items move down one slot. Their page ranges are stale from
		/// that index on.
		/// </summary>
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
			if (sender == _items)
			{
				IsDirty = true;
				for (int i = index; i < _items.Count; i ++)
					_items[i].ClearGeneratedInfo();
				OnItemRemoved((C1MultiDocumentItem)item);
			}
		}

		/// <summary>
		/// A replacement is reported as a removal followed by an addition, for both the before and
		/// after events.
		/// </summary>
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
			if (sender == _items)
			{
				OnItemRemoving((C1MultiDocumentItem)oldValue);
				OnItemAdding((C1MultiDocumentItem)newValue);
			}
		}

		/// <summary>
		/// A replaced item can have a different page count, so it and all later items lose their
		/// generated info.
		/// </summary>
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
			if (sender == _items)
			{
				IsDirty = true;
				for (int i = index; i < _items.Count; i ++)
					_items[i].ClearGeneratedInfo();
				OnItemRemoved((C1MultiDocumentItem)oldValue);
				OnItemAdded((C1MultiDocumentItem)newValue);
			}
		}

		#endregion

		#region IBeldaTor implementation

		int IBeldaTor.PageCount
		{
			get { return PageCount; }
		}

		Metafile IBeldaTor.PageAsMetafile(int pageIndex, PageDrawParams pdp)
		{
			return this.PageAsMetafile(pageIndex, pdp);
		}

		/// <summary>
		/// When the index is not found, 0 is returned rather than throwing.
		/// </summary>
		int IBeldaTor.GetPageNo(int pageIndex)
		{
			int itemIndex, itemPageIndex, pageNo;
			if (GetPageInfo(pageIndex, out itemIndex, out itemPageIndex, out pageNo))
				return pageNo;
			return 0;
		}

		C1AnchorInfo IBeldaTor.FindAnchor(string anchorName)
		{
			return FindAnchor(anchorName);
		}

		/// <summary>
		/// Locations use the global page index across all items.
		/// </summary>
		DocumentLocation IBeldaTor.GetPageDocumentLocation(int pageIndex)
		{
			return new DocumentLocation(pageIndex);
		}
		#endregion

		#region serializer aliases definitions

		/// <summary>
		/// Each name is registered with the serializer by CreateSerializer, and the name is what a
		/// saved file records. Renaming an entry stops older files from loading.
		/// </summary>
		private static readonly SerializerBase.Alias[] s_Aliases = new SerializerBase.Alias[]
		{
			new SerializerBase.Alias(typeof(C1MultiDocument), "C1MultiDocument", 0),
			new SerializerBase.Alias(typeof(C1MultiDocumentItem), "C1MultiDocumentItem", 0),
			new SerializerBase.Alias(typeof(C1MultiDocumentItemCollection), "C1MultiDocumentItemCollection", 0),

            new SerializerBase.Alias(typeof(C1PrintDocumentHandler), "C1PrintDocumentHandler", 0),
			new SerializerBase.Alias(typeof(TalleRenHandler), "TalleRenHandler", 0),
            new SerializerBase.Alias(typeof(FendaRioReportHandler), "FendaRioReportHandler", 0),
		};
		#endregion
	}
}
