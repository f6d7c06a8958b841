using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Linq;
using C1.Win.Localization;
using C1.FenleVel.Export;
using C1.FenleVel.Scripting;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Forms;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.Win;

using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
	/// <summary>
	/// Represents a document that can be previewed, printed or exported to an external format.
	/// </summary>
	public partial class C1PrintDocument : Component, IStyleOwner, ICollectionOwner,
		IDocumentLocation, IC1FormatVersionProvider, IC1NativeSerializable, IC1SerializableObject, IScriptContext, IBeldaTor, ISupportInitialize
	{
		/// <summary>
		/// Prints the document on a given printer, either using the standard printer dialog or, optionally, a custom one.
		/// </summary>
		/// <param name="printerSettings">The printer name and settings to print to. Can be null.</param>
		/// <param name="defaultPageSettings">The default page settings to be assigned to the underlying print document object. If not null, this argument overrides the printerSettings argument.</param>
		/// <param name="outputRange">The range of the pages sent to the printer. Can be null.</param>
		/// <param name="showProgress">Whether a progress dialog box appears while printing the document.</param>
		public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, OutputRange outputRange, bool showProgress)
		{
			// force reflow if required:
			this.ReflowIfEmpty();
			C1PrintManager pm = new C1PrintManager();
			// Lets the document's long-operation handling cancel the print manager.
			pm.LongOperation += new LongOperationEventHandler(this.pm_LongOperation);
			pm.Document = this;
			// A null range means all pages.
			pm.Range = (outputRange == null) ? OutputRange.All : outputRange;
			if (showProgress)
			{
				// run pm in ProgressForm:
				ProgressForm.DoPrint(pm, printerSettings, defaultPageSettings);
			}
			else
			{
				// pm runs just here:
				pm.Print(printerSettings, defaultPageSettings);
			}
		}

		/// <summary>
		/// Prints the document on a given printer.
		/// </summary>
		/// <returns>true if document was printed, false if user has cancelled the Print Dialog.</returns>
		public bool PrintDialog()
		{
			return this.PrintDialog(null, null, true);
		}

		/// <summary>
		/// Prints the document on a given printer, either using the standard printer dialog or, optionally, a custom one.
		/// </summary>
		/// <param name="printerSettings">The printer name and settings to print to. Can be null.</param>
		/// <param name="selectedPageNumbers">The array of page numbers that are selected. Can be null.</param>
		/// <param name="showProgress">Whether a progress dialog box appears while printing the document.</param>
		/// <returns>true if document was printed, false if user has cancelled the Print Dialog.</returns>
		public bool PrintDialog(PrinterSettings printerSettings, int[] selectedPageNumbers, bool showProgress)
		{
			// if generating, return false:
			if (this.BusyState != BusyStateEnum.None)
			{
				return false;
			}
			// create PrintDocument:
			System.Drawing.Printing.PrintDocument doc = null;
			PrintDialog dlg = null;
			// This snapshot is taken before the dialog so the user's changes can be detected
			// afterwards.
			C1PageSettings layoutPageSettings = this.PageLayout.PageSettings.Clone();
			if (printerSettings == null)
			{
				printerSettings = new PrinterSettings();
			}
			doc = new System.Drawing.Printing.PrintDocument();
			// A clone is used so the dialog edits it and never the caller's PrinterSettings
			// instance.
			doc.PrinterSettings = (PrinterSettings)printerSettings.Clone();
			System.Drawing.Printing.PageSettings pageSettings = this.PageLayout.PageSettings.ToPageSettings(this, doc.PrinterSettings);
			// The paper size is adjusted to what the chosen printer offers before the dialog shows
			// it.
			PrintingUtil.AdjustPaperSize(pageSettings, doc.PrinterSettings);
			doc.DefaultPageSettings = pageSettings;

			dlg = new PrintDialog();
			dlg.Document = doc;

			// set fields that have not been set up by the user:
			dlg.PrinterSettings.MinimumPage = 1;
			// With no pages yet, 32000 is used as the upper bound so a page range can still be
			// entered.
			dlg.PrinterSettings.MaximumPage = (this.Pages.Count > 0) ? this.Pages.Count : 32000;
			// FromPage is clamped to at least MinimumPage, and a zero value means "not set".
			if (dlg.PrinterSettings.FromPage == 0)
				dlg.PrinterSettings.FromPage = dlg.PrinterSettings.MinimumPage;
			else
				dlg.PrinterSettings.FromPage = Math.Max(dlg.PrinterSettings.FromPage, dlg.PrinterSettings.MinimumPage);
			// ToPage is clamped to at most MaximumPage, and a zero value means "not set".
			if (dlg.PrinterSettings.ToPage == 0)
				dlg.PrinterSettings.ToPage = dlg.PrinterSettings.MaximumPage;
			else
				dlg.PrinterSettings.ToPage = Math.Min(dlg.PrinterSettings.ToPage, dlg.PrinterSettings.MaximumPage);
			dlg.AllowPrintToFile = true;
			// The Selection option is offered only when there is at least one selected page, so
			// the Selection case below never gets a null or empty array from the dialog.
			dlg.AllowSelection = (selectedPageNumbers != null && selectedPageNumbers.Length != 0);
			dlg.AllowSomePages = true;
			// use EXDialog in Win64:
			if (IntPtr.Size == 8) dlg.UseEXDialog = true;
			if (dlg.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			C1PageSettings ds = new C1PageSettings(dlg.Document.DefaultPageSettings);
			// Page settings change the document only when they differ from the pre-dialog snapshot
			// and the document can reflow. Otherwise the new settings go to the printer only.
			if (!ds.Compare(layoutPageSettings) && this.Reflowable)
			{
				// if page settings has been changed and
				// document has can reflow, reflow document in place:
				this.PageLayout.PageSettings = ds;
				// The settings are assigned even when the layout is unchanged, but the costly
				// Reflow runs only when the layout itself differs.
				if (!ds.IsSameLayout(layoutPageSettings))
				{
					this.Reflow();
				}
			}
			OutputRange range;
			switch (dlg.PrinterSettings.PrintRange)
			{
				case PrintRange.AllPages:
					range = OutputRange.All;
					break;
				case PrintRange.Selection:
					range = new OutputRange(selectedPageNumbers);
					break;
				case PrintRange.SomePages:
					range = new OutputRange(dlg.PrinterSettings.FromPage, dlg.PrinterSettings.ToPage);
					break;
				// Any other print range, such as the current page, prints nothing and reports
				// false, as a cancel would.
				default:
					return false;
			}
			// The settings passed on come from the dialog, so the printer, copies and paper chosen
			// by the user are used.
			Print(dlg.PrinterSettings, dlg.Document.DefaultPageSettings, range, showProgress);
			return true;
		}

		private void pm_LongOperation(object sender, LongOperationEventArgs e)
		{
			// OnLongOperation returns whether to continue, so its result is inverted into Cancel.
			e.Cancel = !OnLongOperation(e.Complete, e.CanCancel);
		}

		/// <summary>
		/// Advances the current block flow position by the specified distance.
		/// </summary>
		/// <remarks>
		/// This method may cause generation of new pages, headers and footers. Multi-column layout is supported.
		/// The method also updates CurrentPage, CurrentPageArea, AvailableBlockFlowHeight and AvailableBlockFlowWidth properties.
		/// </remarks>
		/// <param name="distance">The distance to advance, in points.</param>
		public void AdvanceBlockFlow(Unit distance)
		{
			// Only absolute units are accepted, because the advance must have a fixed size before
			// layout.
			if (!distance.IsAbs)
				throw new ArgumentException();
			// Valid only in StartEndDoc mode.
			CheckStartEndDocMode();
			RenderArea ra = new RenderArea(this);
			// An empty width with the given height makes an invisible spacer that only moves the
			// flow position.
			ra.Width = Unit.Empty;
			ra.Height = distance;
			// The spacer may split, so a distance taller than the remaining space continues onto
			// new pages or columns.
			ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
			_body.RenderBlock(ra);
		}

		/// <summary>
		/// Draws given page to a metafile and returns it.
		/// </summary>
		/// <remarks>
		/// Use this member to generate a preview image of the document, for example.
		/// </remarks>
		/// <param name="pageNo">Page number (<see cref="C1Page.PageNo"/> property value) of the page to draw.</param>
		/// <returns>Metafile with the content of the page.</returns>
		public Metafile PageAsMetafile(int pageNo)
		{
			C1Page p = FindPageByPageNo(pageNo);
			// An unknown page number yields null rather than an exception.
			if (p == null) return null;
			return p.AsMetafile(CreationGraphics, this.EmfType, true, true);
		}

		/// <summary>
		/// Returns the value of a LengthAbs value, in points, given font using current unit and resolution.
		/// </summary>
		/// <param name="length">The LengthAbs value.</param>
		/// <param name="font">The font.</param>
		/// <returns>The length, in points.</returns>
		public double GetLengthAbsValue(LengthAbs length, Font font)
		{
			return GetLengthAbsValue(length, font, this.DefaultUnit, this.ResolvedUnit, this.CreationDpi);
		}

		/// <summary>
		/// Returns the value of a LengthAbs value, in points, given a style and an execution context.
		/// </summary>
		/// <param name="length">The LengthAbs value.</param>
		/// <param name="style">The style.</param>
		/// <param name="context">The execution context.</param>
		/// <returns>The length, in points.</returns>
		public double GetLengthAbsValue(LengthAbs length, Style style, IScriptContext context)
		{
			return GetLengthAbsValue(length, style, context, this.DefaultUnit, this.ResolvedUnit, this.CreationDpi);
		}

		/// <summary>
		/// Finds anchor with the specified name in the document.
		/// </summary>
		/// <remarks>
		/// This method may cause the document to reflow.
		/// </remarks>
		/// <param name="anchorName">The anchor name to search for.</param>
		/// <returns>C1AnchorInfo object if the anchor was found; otherwise null (for example, if the anchor with the specified name was not found).</returns>
		public C1AnchorInfo FindAnchor(string anchorName)
		{
			C1AnchorInfo anchInfo = null;
			if (this.DocHandler != null)
			{
				// Anchors in the containing multi-document are searched first; a hit there is
				// returned without looking in this document's body.
				anchInfo = this.DocHandler.MultiDocument.FindAnchor(anchorName);
			}
			if (anchInfo != null)
			{
				return anchInfo;
			}

			if (!_body.HasChildren)
			{
				return null;
			}
			C1Anchor anchor;
			RenderObject ro = _body.Children.FindByAnchorName(anchorName, out anchor);
			if (ro == null)
			{
				return null;
			}
			// An object that has not been laid out has no fragments and so no position to report.
			if (!ro.HasFragments)
			{
				return null;
			}
			// locate the hyperlink in fragments:
			foreach (RenderFragment f in ro.Fragments)
			{
				RectangleD bounds = RectangleD.Empty;
				bool found = false;
				// Each fragment is asked for the anchor's rectangle relative to itself; the first
				// fragment that contains the anchor wins.
				f.GetAnchorRect(anchor, ref bounds, ref found);
				if (found)
				{
					RenderFragment pf = f;
					// The rectangle is shifted by each ancestor's bounds and inner offset in turn,
					// turning fragment-relative coordinates into page coordinates.
					do
					{
						bounds.Offset(pf.Bounds.Left + pf.InnerLeft, pf.Bounds.Top + pf.InnerTop);
						pf = pf.Parent;
					} while (pf != null);
					return new C1AnchorInfo(anchor, f.PageArea.Page, bounds);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns RenderInputFragment object corresponding to the input object that is placed first or last in the page order.
		/// </summary>
		/// <remarks>This method is only used for internal purpose.
		/// Method examines document pages starting from startPageIndex backwards or forward depending on forward member value,
		/// The nearest RenderInputFragment object is returned.
		/// If input object is placed on several pages then only fragment for the first or the last page is returned.
		/// </remarks>
		/// <param name="startPageIndex">Page index, from where the document's pages are examined.</param>
		/// <param name="forward">If true, the document's pages are examined from startPageIndex forward
		/// till the first page containing an input object is found. In this case the RenderInputFragment object for this contained input object is returned.
		/// If forward is false, the document's pages are examined from startPageIndex backwards
		/// till the first page containing an input object is found. In this case the RenderInputFragment object for this contained input object is returned.
		/// </param>
		public RenderInputFragment FindInputFragment(int startPageIndex, bool forward)
		{
			if (forward)
			{
				// startPageIndex must not be negative. A start at or past the page count finds
				// nothing and returns null.
				for (int i = startPageIndex; i < this.Pages.Count; i++)
				{
					RenderInputFragment[] fragments = this.Pages[i].GetInputFragments(true);
					if (fragments.Length != 0)
					{
						// Forward search returns the first input fragment on the first page that
						// has any.
						return fragments[0];
					}
				}
			}
			else
			{
				// Backward search requires startPageIndex to be below the page count, since that
				// page is indexed directly.
				for (int i = startPageIndex; i >= 0; i--)
				{
					RenderInputFragment[] fragments = this.Pages[i].GetInputFragments(true);
					if (fragments.Length != 0)
					{
						// Backward search returns the last input fragment on the page, so moving
						// back reaches the nearest preceding input.
						return fragments[fragments.Length - 1];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a <see cref="System.Drawing.Printing.PrintDocument"/> object that represents a document to be printed.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Printing.PrintDocument Document
		{
			get
			{
				// The print document is created once and reused.
				if (_printDoc == null)
				{
					_printDoc = new PrintDocumentSource(this);
				}
				// Properties are copied from this document on every get, so the returned object
				// reflects current settings.
				_printDoc.Refresh();
				return _printDoc;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether fonts in the document shall be embedded or not in exported files.
		/// </summary>
		[System.Obsolete("Use FontHandling instead.")]
		[Browsable(false)]
		[XmlAttribute]
		public bool AutoEmbedFonts
		{
			get
			{
				return this.FontHandling == C1.FenleVel.FontHandling.EmbedFonts;
			}
			set
			{
				// Setting false selects ExportSimple, so the getter reports false for any handling
				// other than EmbedFonts.
				this.FontHandling = (value) ? FontHandling.EmbedFonts : FontHandling.None;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how font substitution, glyph embedding and fonts embedding are handled when the document generates.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore()]
		public FontHandling FontHandling
		{
			get
			{
				return _fontProcessingOptions.FontHandling;
			}
			set
			{
				_fontProcessingOptions.FontHandling = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the next PageCount property value on the Page will be final (true) or not (false).
		/// </summary>
		[Browsable(false)]
		public bool IsPageCountFinal
		{
			get
			{
				if (!this.IsGenerating)
				{
					return true;
				}
				// During generation the page count is final only once the page-count update stage
				// has been reached.
				return _progressStage == ProgressStageEnum.UpdatePageCount;
			}
		}

		/// <summary>
		/// Gets the progress of the document generation or updating as a number in the range between zero and one, that represents the progress.
		/// </summary>
		[Browsable(false)]
		public double GeneratingComplete
		{
			get
			{
				if (!IsGenerating)
				{
					// Outside generation, progress is always reported as complete.
					return 1.0;
				}
				switch (_progressStage)
				{
					case ProgressStageEnum.GenerateDocument:
						if (IsStartEndDocMode)
						{
							// In StartEndDoc mode there is no known total, so progress is
							// estimated from the number of pages produced so far.
							return Utils.GetVirtualProgress(_pages.Count) * c_GenerationStagePercent;
						}
						else
						{
							// A zero maximum yields 0 instead of dividing by zero. Otherwise the
							// generation stage fills only the first c_GenerationStagePercent of
							// the range.
							return (_progressMax == 0) ? 0.0 : (double)_progressCur / _progressMax * c_GenerationStagePercent;
						}
					case ProgressStageEnum.UpdatePageCount:
						// The update stage is mapped to the band after the generation band. For
						// example, with 3 of 4 steps done this returns 0.75 *
						// c_UpdatePageCountStagePerce + c_GenerationStagePercent.
						return ((_progressMax == 0) ? 0.0 : (double)_progressCur / _progressMax) * c_UpdatePageCountStagePerce + c_GenerationStagePercent;
					default:
						// Any other stage counts as complete.
						return 1.0;
				}
			}
		}

		/// <summary>
		/// Gets or sets an Object object that contains data to be associated with the document.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object UserData
		{
			get
			{
				return _userData;
			}
			set
			{
				_userData = value;
			}
		}

		/// <summary>
		/// Gets an EmbeddedFontCollection object that contains embedded TrueType or other fonts that are contained within the document.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[Browsable(false)]
		[C1OpenXmlSerialization("embeddedfonts.xml")]
		public EmbeddedFontCollection EmbeddedFonts
		{
			get
			{
				return _embeddedFonts;
			}
		}

		/// <summary>
		/// Gets a DocumentFontCollection object that specifies additional fonts to be used during document rendering.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[XmlElement("DocumentFonts")]
		[Browsable(false)]
		public DocumentFontCollection DocumentFonts
		{
			get
			{
				return _documentFonts;
			}
		}

		/// <summary>
		/// Gets the list object describing custom named tags for this document.
		/// </summary>
		[Browsable(false)]
		public SystemTagCollection SystemTags
		{
			get
			{
				return _systemTags;
			}
		}

		/// <summary>
		/// Gets an UsageInfo object that hold information about how the data in the document was obtained.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("UsageInfo")]
		[Browsable(false)]
		public UsageInfo UsageInfo
		{
			get
			{
				return _usageInfo;
			}
		}

		/// <summary>
		/// Gets a Boolean value that indicates if an event to generate the document has a handler assigned.
		/// </summary>
		[Browsable(false)]
		public bool HasGenerateDocumentHandler
		{
			get
			{
				return (_generateDocument != null);
			}
		}

		/// <summary>
		/// Gets a collection of ExportProvider objects used by the document.
		/// </summary>
		[Browsable(false)]
		public ExportProviders ExportProviders
		{
			get
			{
				// The registered providers are shared globally, not owned by this document.
				return ExportProviders.RegisteredProviders;
			}
		}

		/// <summary>
		/// Gets a <see cref="C1.FenleVel.PageLayout"/> object describing the layout of the current page when the document is generated.
		/// </summary>
		/// <remarks>
		/// If document is not generated, this property returns null.
		/// </remarks>
		[XmlIgnore]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageLayout CurrentPageLayout
		{
			get
			{
				// Outside generation the layout is not reported and null is returned.
				if (IsGenerating)
				{
					return _currentPageLayout;
				}
				return null;
			}
		}
		/// <summary>
		/// Gets a Accept button object. Accept button is a button which should be pressed when
		/// the user enters data by pressing the Enter keyboard button for instance. Keyboard input generates click event for
		/// accepting button hence validation and corresponding actions are performed.
		/// </summary>
		[Browsable(false)]
		public RenderInputButton AcceptButton
		{
			get
			{
				// The first accept button in page order wins.
				foreach (C1Page page in _pages)
				{
					RenderInputButton button = page.AcceptButton;
					if (button != null)
					{
						return button;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets RenderGraphics object, that can be used for measuring text size in the block flow.
		/// </summary>
		/// <remarks>Is supposed to be used in event handlers like C1PrintDocument.PageConfigure and
		/// C1PrintDocument.GenerateDocument.
		/// </remarks>
		[Browsable(false)]
		public RenderGraphics CurrentBlockRenderGraphics
		{
			get
			{
				return _body.CurrentBlockRenderGraphics;
			}
		}

		/// <summary>
		/// Gets Graphics object, that can be used for measuring text size in the block flow.
		/// </summary>
		/// <remarks>Is supposed to be used in event handlers like C1PrintDocument.PageConfigure and
		/// C1PrintDocument.GenerateDocument.
		/// </remarks>
		[Browsable(false)]
		public Graphics CurrentBlockGraphics
		{
			get
			{
				return _body.CurrentBlockGraphics;
			}
		}

		/// <summary>
		/// Gets RenderGraphics object, that can be used for measuring text size in the direct positioning flow.
		/// </summary>
		/// <remarks>Is supposed to be used in event handlers like C1PrintDocument.PageConfigure and
		/// C1PrintDocument.GenerateDocument.
		/// </remarks>
		[Browsable(false)]
		public RenderGraphics CurrentDirectRenderGraphics
		{
			get
			{
				return _body.CurrentDirectRenderGraphics;
			}
		}

		/// <summary>
		/// Gets Graphics object, that can be used for measuring text size in the direct positioning flow.
		/// </summary>
		/// <remarks>Is supposed to be used in event handlers like C1PrintDocument.PageConfigure and
		/// C1PrintDocument.GenerateDocument.
		/// </remarks>
		[Browsable(false)]
		public Graphics CurrentDirectGraphics
		{
			get
			{
				return _body.CurrentDirectGraphics;
			}
		}

		/// <summary>
		/// Gets a value indicating whether a document is in the process of generating.
		/// </summary>
		[Browsable(false)]
		public bool IsGenerating
		{
			get
			{
				return (_busyState == BusyStateEnum.Generating);
			}
		}

		/// <summary>
		/// Gets whether the current document creation mode is StartEndDoc.
		/// </summary>
		[Browsable(false)]
		public bool IsStartEndDocMode
		{
			get
			{
				return (_creationMode == DocumentCreationMode.StartEndDoc);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the document supports reflow mode after being serialized to XML/Native format.
		/// </summary>
		/// <remarks>
		/// Creators of bookmark documents specify this property as true to enable reflow of bookmarks when they are displayed.
		/// You should not change it otherwise.
		/// </remarks>
		[Browsable(false)]
		[XmlIgnore]
		public bool Reflowable
		{
			get
			{
				// Bit 2 of the flag set stores this value.
				return GetFlag(1 << 2);
			}
			internal set
			{
				SetFlag(1 << 2, value);
			}
		}

		/// <summary>
		/// Gets a collection of generation warnings.
		/// </summary>
		[Browsable(false)]
		public WarningCollection Warnings
		{
			get
			{
				return _warnings;
			}
		}

		/// <summary>
		/// Gets an error code if any script error occurred during document generation.
		/// </summary>
		/// <remarks>This property is for backward compatibility only; use the <see cref="Warnings"/> property instead.</remarks>
		[Browsable(false)]
		[Obsolete("Use Warnings instead")]
		public GenerateErrorEnum ErrorCode
		{
			get
			{
				// Only the first warning is reported; no warnings means None.
				return (_warnings.Count > 0) ? _warnings[0].Code : GenerateErrorEnum.None;
			}
		}

		/// <summary>
		/// Gets an description(if any) of script error occurred during document generation.
		/// </summary>
		/// <remarks>This property is for backward compatibility only; use the <see cref="Warnings"/> property instead.</remarks>
		[Browsable(false)]
		[Obsolete("Use Warnings instead")]
		public string ErrorDesc
		{
			get
			{
				// Only the first warning's description is reported; no warnings means an empty
				// string.
				return (_warnings.Count > 0) ? _warnings[0].Description : string.Empty;
			}
		}

		/// <summary>
		/// Gets the collection of pages that make up the document.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[Browsable(false)]
		public C1PageCollection Pages
		{
			get
			{
				return _pages;
			}
		}

		/// <summary>
		/// Gets the object describing the data schema of this document.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[Browsable(false)]
		public C1DataSchema DataSchema
		{
			get
			{
				return _dataSchema;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a document generation should be cancelled.
		/// </summary>
		/// <remarks>
		/// You can set it from DocumentStarting event (that usualy happens when you call C1PrintDocument.RenderDocument method) to
		/// break document generation.
		/// Setting it to true in other event or life cycle point doesn't affect generation process.
		/// </remarks>
		[XmlIgnore]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				// Assigning false is ignored, so this setter never clears a pending cancel.
				if (value)
				{
					// Cancel can be requested only during generation; at any other time this
					// throws.
					if (_busyState != BusyStateEnum.Generating)
					{
						throw new Exception(Strings.C1PrintDocument.Errors.DocumentNotInGeneratingState);
					}
					_cancel = value;
				}
			}
		}

		/// <summary>
		/// Gets a <see cref="C1Page"/> object that represents the current page.
		/// </summary>
		/// <remarks>
		/// Is supposed to be used in event handlers like C1PrintDocument.PageConfigure and
		/// C1PrintDocument.GenerateDocument.
		/// This value of the CurrentPage property is reliid when processing Begin/EndPrint flow. 
		/// However, when processing Begin/BlockLayout, Begin/EndDocumentFlow, Begin/EndPageInperleave, the value should be reset by the user hanmself
		/// as a current page doesn't depend on the current position of the block flow or document flow painter and it is not checked by the code.
		/// </remarks>
		[Browsable(false)]
		public C1Page CurrentPage
		{
			get
			{
				if (!IsGenerating)
				{
					// Outside generation there is no current page.
					return null; //no CurrState; no splitting support
				}
				// An explicitly tracked page takes precedence over the flow position.
				if (_currentPage != null)
				{
					return _currentPage;
				}
				if (_body.CurDocPoint == null)
				{
					// Before the block flow has a position, the first page is treated as current.
					return _pages[0];
				}
				return _body.CurDocPoint.Page;
			}
			internal set
			{
				// Can be moved only while generating and once the flow has a position.
				if (!IsGenerating || _body.CurDocPoint == null)
					throw new NotSupportedException();
				// The page must belong to this document, be resolved and have at least one body
				// column, since column 0 is used below.
				if (value == null || value.Document != this || value.ResolvedPage == null ||
					value.ResolvedPage.Body.ColumnCount <= 0)
					throw new ArgumentException();
				// The flow jumps to the top-left of the page's first column.
				_body.CurDocPoint.X = value.ResolvedPage.Body[0].Bounds.Left;
				_body.CurDocPoint.Y = value.ResolvedPage.Body[0].Bounds.Top;
				_body.CurDocPoint.Column = value.ResolvedPage.Body[0];
			}
		}

		/// <summary>
		/// Gets a PageAreaBase object that represents a current page area.
		/// </summary>
		/// <remarks>
		/// Is supposed to be used in event handlers.
		/// </remarks>
		[Browsable(false)]
		public PageAreaBase CurrentPageArea
		{
			get
			{
				if (!IsGenerating)
				{
					return null; //no CurrState; no splitting support
				}
				if (_body.CurDocPoint != null)
				{
					return _body.CurDocPoint.Column;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the height of the available part of block flow, under the current block flow position.
		/// </summary>
		[Browsable(false)]
		public double AvailableBlockFlowHeight
		{
			get
			{
				if (!IsGenerating)
				{
					// -1 signals that there is no flow position, either outside generation or
					// before the flow has started.
					return -1; //no DocPoint
				}
				if (_body.CurDocPoint == null)
				{
					return -1;
				}
				return _body.CurDocPoint.AvailHeight;
			}
		}
		/// <summary>
		/// Returns the width of the available part of block flow, under the current block flow position.
		/// </summary>
		[Browsable(false)]
		public double AvailableBlockFlowWidth
		{
			get
			{
				if (!IsGenerating)
				{
					return -1; //no DocPoint
				}
				if (_body.CurDocPoint == null)
				{
					return -1;
				}
				return _body.CurDocPoint.AvailWidth;
			}
		}


		/// <summary>
		/// Gets or sets the scripting options.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.ScriptingOptions", "Specifies scripting options for the current document.")]
		public ScriptingOptions ScriptingOptions
		{
			get
			{
				return _scriptingOptions;
			}
		}

		/// <summary>
		/// Gets or sets the compatibility options.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.CompatibilityOptions", "Specifies compatibility with previous versions of C1PrintDocument.")]
		public CompatibilityOptions CompatibilityOptions
		{
			get
			{
				return _compatibilityOptions;
			}
		}

		/// <summary>
		/// Gets or sets the font processing options.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1Category(typeof(Strings), "C1PrintDocument")]
		[C1Description(typeof(Strings), "C1PrintDocument.FontProcessingOptions", "Specifies how font subtitution and embedding are handled when the document generates.")]
		public FontProcessingOptions FontProcessingOptions
		{
			get
			{
				return _fontProcessingOptions;
			}
		}

		/// <summary>
		/// Returns the name of C1BND file that was used to populate document data (if any).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		public string DocumentFileName
		{
			get
			{
				return _usageInfo.LastFileName;
			}
		}

		/// <summary>
		/// Returns the path of the directory where the C1BND file is located that was used to populate document data (if any).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DocumentDirectoryName
		{
			get
			{
				// An empty file name gives an empty directory without calling Path.
				if (DocumentFileName.Length > 0)
				{
					try
					{
						return System.IO.Path.GetDirectoryName(DocumentFileName);
					}
					catch
					{
						//backslash in filenames
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the script executed when the document starts generating.
		/// </summary>
		[C1Category(typeof(Strings), "C1PrintDocument.Script")]
		[C1Description(typeof(Strings), "C1PrintDocument.DocumentStartingScript", "Specifies the script that is executed when the current document starts generating.")]
		[XmlAttribute("DocumentStartingScript")]
		public string DocumentStartingScript
		{
			get
			{
				// A null script is reported as an empty string, so callers never see null.
				return (_documentStartingScript != null) ? _documentStartingScript : string.Empty;
			}
			set
			{
				_documentStartingScript = value;
			}
		}

		/// <summary>
		/// Gets or sets the script executed when the document generation has completed.
		/// </summary>
		[C1Category(typeof(Strings), "C1PrintDocument.Script")]
		[C1Description(typeof(Strings), "C1PrintDocument.DocumentEndedScript", "Specifies the script that is executed when the current document has finished generating.")]
		[XmlAttribute("DocumentEndedScript")]
		public string DocumentEndedScript
		{
			get
			{
				return (_documentEndedScript != null) ? _documentEndedScript : string.Empty;
			}
			set
			{
				_documentEndedScript = value;
			}
		}

		/// <summary>
		/// Gets or sets the script executed when a new page is generated.
		/// </summary>
		[C1Category(typeof(Strings), "C1PrintDocument.Script")]
		[C1Description(typeof(Strings), "C1PrintDocument.PageConfigureScript", "Specifies the script that is executed when a new page is added to the document.")]
		[XmlAttribute("PageConfigureScript")]
		public string PageConfigureScript
		{
			get
			{
				return (_pageConfigureScript != null) ? _pageConfigureScript : string.Empty;
			}
			set
			{
				_pageConfigureScript = value;
			}
		}

		/// <summary>
		/// Gets or sets the script executed when an error occurs in a script attached to this document.
		/// </summary>
		[C1Category(typeof(Strings), "C1PrintDocument.Script")]
		[C1Description(typeof(Strings), "C1PrintDocument.ErrorScript", "Specifies the script that is executed when an error occurs in a script attached to the document.")]
		[XmlAttribute("ErrorScript")]
		public string ErrorScript
		{
			get
			{
				return (_errorScript != null) ? _errorScript : string.Empty;
			}
			set
			{
				_errorScript = value;
			}
		}
		/// <summary>
		/// Gets the version of the control, e.g. "1.0.0.1".
		/// </summary>
		public static string AssemblyVersion
		{
			get
			{
				return typeof(C1PrintDocument).Assembly.GetName().Version.ToString();
			}
		}

		/// <summary>
		/// Occurs when the document generation is starting.
		/// </summary>
		/// <remarks>
		/// Is supposed to be used only in manual block flow mode for initial setup.
		/// </remarks>
		[C1Description(typeof(Strings), "C1PrintDocument.DocumentStarting", "Occurs when the document generation is starting.")]
		public event EventHandler DocumentStarting
		{
			add
			{
				_documentStarting += value;
			}
			remove
			{
				_documentStarting -= value;
			}
		}

		/// <summary>
		/// Occurs when the document generation completes.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.DocumentEnded", "Occurs when the document generation completes.")]
		public event EventHandler DocumentEnded
		{
			add
			{
				_documentEnded += value;
			}
			remove
			{
				_documentEnded -= value;
			}
		}

		/// <summary>
		/// Occurs when a new empty page has been created and added to the document's <see cref="C1PrintDocument.Pages"/> collection, but has not been generated yet.
		/// </summary>
		/// <remarks>
		/// Use this method only to change the layout of the page.
		/// </remarks>
		[C1Description(typeof(Strings), "C1PrintDocument.PageConfigure", "Occurs when a new empty page has been created and added to the document's Pages collection, but has not been generated yet. Use this method only to change the layout of the page.")]
		public event PageConfigureEventHandler PageConfigure
		{
			add
			{
				_pageConfigure += value;
			}
			remove
			{
				_pageConfigure -= value;
			}
		}

		/// <summary>
		/// Occurs during document generation when a page has been generated and added to the <see cref="C1PrintDocument.Pages"/> collection, and the next page is about to be generated.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.PageAdded", "Occurs during document generation when a page has been generated and added to the Pages collection, and the next page is about to be generated.")]
		public event PageEventHandler PageAdded
		{
			add
			{
				_pageAdded += value;
			}
			remove
			{
				_pageAdded -= value;
			}
		}

		/// <summary>
		/// Occurs when a page of the document has been updated.
		/// </summary>
		/// <remarks>
		/// Fires very often during document generation when fragments of objects are added to, or removed from the page.
		/// </remarks>
		[C1Description(typeof(Strings), "C1PrintDocument.PageUpdated", "Occurs when a page of the document has been updated. Fires very often during document generation when fragments of objects are added to, or removed from the page.")]
		public event PageEventHandler PageUpdated
		{
			add
			{
				_pageUpdated += value;
			}
			remove
			{
				_pageUpdated -= value;
			}
		}

		/// <summary>
		/// Occurs when an already generated page of the document has been changed, for example when the PageCount variable on the page needs to be updated.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.PageChanged", "Occurs when an already generated page of the document has been changed, for example when the PageCount variable on the page needs to be updated.")]
		public event PageEventHandler PageChanged
		{
			add
			{
				_pageChanged += value;
			}
			remove
			{
				_pageChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the page has been removed from the document's <see cref="C1PrintDocument.Pages"/> collection.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.PageDeleted", "Occurs when the page has been removed from the document's Pages collection. This event cannot fire during document generation.")]
		public event PageEventHandler PageDeleted
		{
			add
			{
				_pageDeleted += value;
			}
			remove
			{
				_pageDeleted -= value;
			}
		}

		/// <summary>
		/// Occurs when the <see cref="C1PrintDocument.Pages"/> collection has been cleared.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.PagesClear", "Occurs when the Pages collection has been cleared.")]
		public event EventHandler PagesClear
		{
			add
			{
				_pagesClear += value;
			}
			remove
			{
				_pagesClear -= value;
			}
		}

		/// <summary>
		/// Occurs when the <see cref="C1PrintDocument.Pages"/> collection is about to be cleared.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.BeforePagesClear", "Occurs when the Pages collection is about to be cleared.")]
		public event EventHandler BeforePagesClear
		{
			add
			{
				_beforePagesClear += value;
			}
			remove
			{
				_beforePagesClear -= value;
			}
		}

		/// <summary>
		/// Occurs when the document needs to be generated.
		/// </summary>
		/// <remarks>
		/// Allows user to build the document content in an event handler.
		/// </remarks>
		[C1Description(typeof(Strings), "C1PrintDocument.GenerateDocument", "Occurs when the document needs to be generated. Allows user to build the document content in an event handler.")]
		public event EventHandler GenerateDocument
		{
			add
			{
				_generateDocument += value;
			}
			remove
			{
				_generateDocument -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of a <see cref="RenderInputBase"/> object within the document has been changed.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.InputValueChanged", "Occurs when the value of a RenderInputBase object within the document has been changed.")]
		public event InputValueChangedEventHandler InputValueChanged
		{
			add
			{
				_inputValueChanged += value;
			}
			remove
			{
				_inputValueChanged -= value;
			}
		}

		/// <summary>
		/// Occurs when the FormsStyle property value changes.
		/// </summary>
		[C1Description(typeof(Strings), "C1PrintDocument.FormsStyleChanged", "Occurs when the FormsStyle property value changes.")]
		public event EventHandler FormsStyleChanged
		{
			add
			{
				_formsStyleChanged += value;
			}
			remove
			{
				_formsStyleChanged -= value;
			}
		}

		#region IDocumentLocation Members

		int IDocumentLocation.PageIndex
		{
			get
			{
				// Index 0 when there is any page; -1 for an empty document.
				return (_pages.Count > 0) ? 0 : -1;
			}
		}

		int IDocumentLocation.PageNo
		{
			get
			{
				return (_pages.Count > 0) ? _pages[0].PageNo : -1;
			}
		}

		RectangleD IDocumentLocation.Location
		{
			get
			{
				// An empty or unresolved first page has no location, so this throws.
				if (_pages.Count <= 0 || _pages[0].ResolvedPage == null)
				{
					throw new Exception(Strings.C1PrintDocument.Errors.DocumentHasNoPages);
				}
				return _pages[0].ResolvedPage.Bounds;
			}
		}

		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get
			{
				return this.ResolvedUnit;
			}
		}

		float IDocumentLocation.LocationDpi
		{
			get
			{
				return this.CreationDpi;
			}
		}

		#endregion

		#region IC1SerializableObject Members

		void IC1SerializableObject.SetParent(object parent)
		{
		}

		void IC1SerializableObject.AfterDeserialization(SerializerBase serializer)
		{
			// Graphics are restored before the script engine is created, and the reflowable flag
			// is corrected for the format version that was read.
			InitCreationGraphicsAfterDeserialization();
			CreateScriptEngine();
			FixReflowableFlag(serializer.FormatVersion);
		}

		string IC1SerializableObject.Text
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion

		#region IScriptContext Members

		C1PrintDocument IScriptContext.Document
		{
			get
			{
				return this;
			}
		}

		C1Page IScriptContext.Page
		{
			get
			{
				return this.CurrentPage;
			}
		}

		C1DataBinding IScriptContext.GetActiveDataBinding()
		{
			// The document itself has no active data binding, hyperlink or link target in a script
			// context.
			return null;
		}

		C1Hyperlink IScriptContext.Hyperlink
		{
			get
			{
				return null;
			}
		}

		C1LinkTarget IScriptContext.LinkTarget
		{
			get
			{
				return  null;
			}
		}

		#endregion

		#region IBeldaTor Members

		int IBeldaTor.PageCount
		{
			get
			{
				return this.Pages.Count;
			}
		}

		Metafile IBeldaTor.PageAsMetafile(int pageIndex, PageDrawParams pdp)
		{
			// pageIndex is not range-checked here; an index outside Pages fails in the collection.
			return this.Pages[pageIndex].AsMetafile(this.CreationGraphics, pdp);
		}

		int IBeldaTor.GetPageNo(int pageIndex)
		{
			return this.Pages[pageIndex].PageNo;
		}

		C1AnchorInfo IBeldaTor.FindAnchor(string anchorName)
		{
			return this.FindAnchor(anchorName);
		}

		DocumentLocation IBeldaTor.GetPageDocumentLocation(int pageIndex)
		{
			// An out-of-range index returns null here, unlike the other page members.
			if (pageIndex < 0 || pageIndex >= this.Pages.Count)
				return null;
			return new DocumentLocation(this.Pages[pageIndex]);
		}

		#endregion

		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			this.BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			this.EndInit();
		}

		#endregion

		#region UniqueFonts
		internal partial class UniqueFonts
		{
			public Font FindFont(string fontName, float fontSize, bool bold, bool italic)
			{
				return FindFont(fontName, fontSize, bold, italic, false, false);
			}

			public Font FindFont(string fontName, float fontSize, bool bold, bool italic, bool underline, bool strikeout)
			{
				// Fonts are grouped by name, so an unknown name returns null without checking size
				// or style.
				if (!_fonts.Contains(fontName))
				{
					return null;
				}

				ArrayList arr = (ArrayList)_fonts[fontName];
				// Starts at the maximum so the first candidate under the threshold always becomes
				// the current best. If no candidate qualifies, the method returns null.
				float delta = float.MaxValue;
				Font dispFont = null;

				foreach (Font f in arr)
				{
					float dt = Math.Abs(f.Size - fontSize);
					// Bold and italic must match exactly. A font that differs in either is never
					// returned, whatever its size.
					if (bold == f.Bold && italic == f.Italic)
					{
						// Underline and strikeout count only as weak styles. A mismatch in either
						// adds 0.3 to the size difference instead of excluding the font.
						if (underline != f.Underline || strikeout != f.Strikeout)
						{
							//weak styles
							dt += 0.3f;
						}
						// A candidate is accepted only if its cost is below 0.6 and strictly lower
						// than the best so far, so on a tie the earlier font in the list wins. For
						// example, a 10pt request against a 10.4pt font with matching styles costs
						// 0.4 and is accepted. If that font's underline differs, the cost becomes
						// 0.7 and it is rejected.
						if (delta > dt && dt < 0.6f)
						{
							//strong condition
							dispFont = f;
							delta = dt;
						}
					}
				}
				return dispFont;
			}

			public void AddFont(Font font)
			{
				// Any exception while adding is swallowed, so collecting fonts from the remaining
				// objects continues.
				try
				{
					if (_fonts.Contains(font.Name))
					{
						ArrayList arr = (ArrayList)_fonts[font.Name];
						// Duplicates are detected by Font equality, so adding an equal font twice
						// keeps a single entry per name.
						if (!arr.Contains(font))
						{
							arr.Add(font);
						}
					}
					else
					{
						ArrayList arr = new ArrayList();
						arr.Add(font);
						_fonts.Add(font.Name, arr);
					}
				}
				catch
				{
				}
			}

			public void AddStyle(Style style)
			{
				// Only a Font stored directly on this style is taken; inherited or default values
				// are not collected.
				Font fnt = style.GetPropValueNoDef(c_pidUsageInfo) as Font;
				if (fnt != null)
				{
					AddFont(fnt);
				}
				// Recurses into child styles so fonts of the whole style tree are gathered.
				if (style.HasChildren)
				{
					foreach (Style s in style.Children)
					{
						AddStyle(s);
					}
				}
			}

			public void AddRenderObject(RenderObject ro)
			{
				ro.GetFonts(this);
			}

			public void AddRenderObjectCollection(RenderObjectCollection roc)
			{
				foreach (RenderObject ro in roc)
				{
					this.AddRenderObject(ro);
				}
			}

			public void AddPageLayout(PageLayout pageLayout)
			{
				// Header, overlay, footer and watermark are each optional; only the ones that are
				// set contribute fonts.
				if (pageLayout.PageHeader != null)
				{
					AddRenderObject(pageLayout.PageHeader);
				}
				if (pageLayout.Overlay != null)
				{
					AddRenderObject(pageLayout.Overlay);
				}
				if (pageLayout.PageFooter != null)
				{
					AddRenderObject(pageLayout.PageFooter);
				}
				if (pageLayout.Watermark != null)
				{
					AddRenderObject(pageLayout.Watermark);
				}
			}
		}
		#endregion UniqueFonts
	}
}
