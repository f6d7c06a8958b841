using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;
using System.Runtime.InteropServices;
using C1.Util;
using C1.FenleVel;
using C1.TalleRen.Util;
using System.Collections.Generic;

namespace C1.TalleRen
{
	/// <summary>
	/// The <see cref="Layout"/> class contains the layout definition for a report.
	/// </summary>
	/// <remarks>
	/// The layout definition controls advanced report settings such as background 
	/// layout, margins, paper size and label printing settings.
	/// </remarks>
	[ ClassInterface(ClassInterfaceType.AutoDual),
	  TypeConverter( typeof(ExpandableObjectConverter) ),
	  EditorAttribute("C1.TalleRen.Design.LayoutEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(System.Drawing.Design.UITypeEditor)),
	  DefaultProperty("Width"),
	  Guid("8F88A544-0027-4aa2-A8FE-93E45949DF4E")
	]
	public class Layout
	{
		// properties
		// set by user
		internal double _width;
		internal double _marginLeft;
		internal double _marginTop;
		internal double _marginRight;
		internal double _marginBottom;
		internal OrientationEnum _orientation; // one of OrientationEnum
		internal int   _columns;
		internal ColumnLayoutEnum _columnLayout;
		internal PaperKind _paperSize;
		internal HdrFtrEnum _pageHeader;
		internal HdrFtrEnum _pageFooter;
		internal PictureHolder _pic;
		internal PictureAlignEnum _picAlign;
		internal PictureScaleEnum _picScale;
		internal PictureShowEnum _picShow;
		internal double _customPageWidth;
		internal double _customPageHeight;
		internal double _labelSpacingX;
		internal double _labelSpacingY;
		// set by code
		internal TalleRen _ownerReport;
		internal ArrayList _renderGroup;
		internal ArrayList _fieldOverlays;
		internal int _pendingPageBreak;
		internal int _currCol;
		internal int _currPage;
		internal int _currPageScript;
		internal double _currX;
		internal double _currY;
		internal double _currBottom;
		internal double _rowTop;
		internal double _rowMax;
		internal double _pageTop;
		internal double _pageLeft;
		internal double _pageWidth;
		internal double _pageHeight;
		internal SizeF  _pageSize;
		internal double _pageBrkBottom;
		internal double _bottomSR;
		internal bool _layoutDirty;
		internal bool _pageDirty;
		internal bool _isRenderingHeader;
		internal bool _isRenderingFooter;
		internal bool _isRenderingPageHdrFtr;
		internal bool _pageHasHeader;
		internal SectionTypeEnum _nextSection;
		internal SectionTypeEnum _currSection;
		internal int	 _bkmkPageTop;
		internal C1.Util.ReferenceDC _refDC;
		internal Dictionary<TalleRen, double> _marginsLeft;
		internal Hashtable _overlayReplacements;

		#region ** Constructor

		internal Layout(TalleRen report)
		{
			// keep refs to objects
			_ownerReport = report;
			_refDC = new C1.Util.ReferenceDC();

			// create/init document object
			_doc = new C1PrintDocument("<license-key>");
			// The document is set not to reset page settings or update page counts, because this
			// layout supplies the page size, margins and final page count itself.
			_doc._doNotResetPageSettingsToDefault = true;
			_doc._doNotUpdatePageCount = true;
			_doc.EmfType = System.Drawing.Imaging.EmfType.EmfOnly;
			_doc.UseGdiPlusTextRendering = false;
			_doc.PageAdded += new PageEventHandler(DocumentPageAdded);
			_doc.PageDeleted += new PageEventHandler(DocumentPageDeleted);
			_doc.PageChanged += new PageEventHandler(DocumentPageChanged);
			_doc.BeforePagesClear += new EventHandler(DocumentBeforePagesClear);
			_doc.PagesClear += new EventHandler(DocumentPagesClear);

			// clear field overlay replacement table
			_overlayReplacements = new Hashtable();

			// create style cache
			_styleCache = new StyleCache();

			// initialize
			Clear();
		}
		internal void Dispose()
		{
			if (_refDC != null)
			{
				_refDC.Dispose();
				_refDC = null;
			}
			if (_doc != null)
			{
				// The same handlers are removed, so the document no longer calls back into this
				// disposed layout.
				_doc.PageAdded -= new PageEventHandler(DocumentPageAdded);
				_doc.PageDeleted -= new PageEventHandler(DocumentPageDeleted);
				_doc.PageChanged -= new PageEventHandler(DocumentPageChanged);
				_doc.BeforePagesClear -= new EventHandler(DocumentBeforePagesClear);
				_doc.PagesClear -= new EventHandler(DocumentPagesClear);
				_doc.Dispose();
				_doc = null;
			}
		}

		#endregion

		#region ** handling document events

			private void NotifyPrintDoc(System.ComponentModel.ListChangedType lct, int newIndex, int oldIndex)
			{
				if (_ownerReport != null && _ownerReport._printDoc != null)
					_ownerReport._printDoc.OnListChanged(lct, newIndex, oldIndex);
			}
			private void DocumentPageAdded(C1PrintDocument sender, PageEventArgs e)
			{
				NotifyPrintDoc(System.ComponentModel.ListChangedType.ItemAdded, e.Page.Index, -1);
			}
			private void DocumentPageChanged(C1PrintDocument sender, PageEventArgs e)
			{
				NotifyPrintDoc(System.ComponentModel.ListChangedType.ItemChanged, e.Page.Index, -1);
			}
			private void DocumentPageDeleted(C1PrintDocument sender, PageEventArgs e)
			{
				NotifyPrintDoc(System.ComponentModel.ListChangedType.ItemDeleted, e.Page.Index, -1);
			}
			private void DocumentBeforePagesClear(object sender, EventArgs e)
			{
				// Reset is raised both before and after pages are cleared; the index arguments are
				// the only thing that tells the two events apart.
				NotifyPrintDoc(System.ComponentModel.ListChangedType.Reset, 0, 0);
			}
			private void DocumentPagesClear(object sender, EventArgs e)
			{
				NotifyPrintDoc(System.ComponentModel.ListChangedType.Reset, -1, -1);
			}

		#endregion

		#region ** document/report setup methods

			void SetDocMargins()
			{
				// initialize margins
				_doc.PageLayout.PageSettings.LeftMargin = new Unit(_marginLeft, UnitTypeEnum.Twip);
				_doc.PageLayout.PageSettings.TopMargin = new Unit(_marginTop, UnitTypeEnum.Twip);
				_doc.PageLayout.PageSettings.RightMargin = new Unit(_marginRight, UnitTypeEnum.Twip);
				_doc.PageLayout.PageSettings.BottomMargin = new Unit(_marginBottom, UnitTypeEnum.Twip);
			}
			void InitDoc()
			{
				// start page rendering
				ClearDoc();
				_doc.TagOpenParen = "\0x0\0x0";
				_doc.TagCloseParen = "\0x1\0x1";
				try
				{
					// If the reference device's DPI cannot be read, the document keeps its own
					// default creation DPI.
					_doc.CreationDpi = _refDC.Dpi.X;
				}
				catch{} //ok
				_doc.ClipPage = false;
				_doc.AllowNonReflowableDocs = true;
				_doc.ResolvedUnit = UnitTypeEnum.Twip;
				_doc.DefaultUnit = UnitTypeEnum.Twip;

				// set margins, paper size
				SetDocMargins();
				_doc.PageLayout.PageSettings.Width = new Unit(_pageSize.Width, UnitTypeEnum.Twip);
				_doc.PageLayout.PageSettings.Height = new Unit(_pageSize.Height, UnitTypeEnum.Twip);
			}

		#endregion

		#region ** object model

		/// <summary>
		/// Returns a string describing the paper size and orientation of this layout.
		/// </summary>
		/// <returns>The layout description.</returns>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Layout: {0}, {1}", PaperSize, Orientation);
		}
		/// <summary>
		/// Updates this <see cref="Layout"/> object using the printer defaults.
		/// </summary>
		/// <returns>A <see cref="System.Boolean"/> value indicating whether this <see cref="Layout"/> 
		/// object is successfully updated or not.</returns>
		/// <remarks>
		/// User could call <see cref="C1.TalleRen.Layout.UpdateFromPrintDoc"/> to sync the settings of this 
		/// <see cref="Layout"/> object with the printer settings.
		/// </remarks>
		public bool UpdateFromPrintDoc()
		{
			PrintDoc pd = _ownerReport._printDoc;
			return pd.UpdateLayoutFromPrintDoc();
		}
		/// <summary>
		/// Gets or sets the page width for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the page width of this 
		/// <see cref="Layout"/> object.</value>
		[DefaultValue(9360.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double Width
		{
			get { return _width; }
			set
			{
				// Negative widths are clamped to zero, while negative margins throw an exception.
				if (value < 0)
					value = 0;
				if (_width != value)
				{
					_width = value;
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the left margin for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the left margin of this
		/// <see cref="Layout"/> object.</value>
		/// <remarks>The value of this property is in twips; a twip is a specific distance
		/// defined in terms of a real unit. It is 1/1440 of an inch.</remarks>
		[DefaultValue(1440.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double MarginLeft
		{
			get { return _marginLeft; }
			set
			{
				if (value < 0)
					throw new System.ArgumentException(C1.FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				// _pageLeft is compared as well, so setting the same margin still restores
				// _pageLeft after rendering has moved it.
				if (_marginLeft != value || _pageLeft != value)
				{
					_marginLeft = _pageLeft = value;
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the right margin for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the right margin of this
		/// <see cref="Layout"/> object.</value>
		/// <remarks>The value of this property is in twips; a twip is a specific distance
		/// defined in terms of a real unit. It is 1/1440 of an inch.</remarks>
		[DefaultValue(1440.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double MarginRight 
		{
			get { return _marginRight; }
			set
			{
				if (value < 0)
					throw new System.ArgumentException(C1.FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginRight != value)
				{
					_marginRight = value;
					_layoutDirty = true;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the top margin for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the top margin of this
		/// <see cref="Layout"/> object.</value>
		/// <remarks>The value of this property is in twips; a twip is a specific distance
		/// defined in terms of a real unit. It is 1/1440 of an inch.</remarks>
		[DefaultValue(1440.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double MarginTop 
		{
			get { return _marginTop; }
			set
			{
				if (value < 0)
					throw new System.ArgumentException(C1.FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginTop != value)
				{
					_marginTop = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the bottom margin for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the bottom margin of this
		/// <see cref="Layout"/> object.</value>
		/// <remarks>The value of this property is in twips; a twip is a specific distance
		/// defined in terms of a real unit. It is 1/1440 of an inch.
		/// </remarks>
		[DefaultValue(1440.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double MarginBottom 
		{
			get { return _marginBottom; }
			set
			{
				if (value < 0)
					throw new System.ArgumentException(C1.FenleVel.TalleRenStrings.MarginsCannotBeNegative);
				if (_marginBottom != value)
				{
					_marginBottom = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the number of columns in this <see cref="Layout"/> object.
		/// </summary>
		/// <value>An integer type value indicating the number of columns in this
		/// <see cref="Layout"/> object.</value>
		[DefaultValue(1)]
		public int Columns 
		{
			get { return _columns; }
			set
			{
				if (value <= 0)
					throw new System.ArgumentException(C1.FenleVel.Localization.Strings.Layout.Errors.InvalidColumnCount);
				if (_columns != value)
				{
					// set value
					_columns = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the method of adding new columns which belong to this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="ColumnLayoutEnum"/> value specifying the method of adding new
		/// columns to this <see cref="Layout"/> object.</value>
		[DefaultValue(ColumnLayoutEnum.Down)]
		public ColumnLayoutEnum ColumnLayout 
		{
			get { return _columnLayout; }
			set
			{
				if (_columnLayout != value)
				{
					// set value
					_columnLayout = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the paper size of this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="PaperKind"/> value indicating the paper size of this
		/// <see cref="Layout"/> object.</value>
		[ComVisible(false)]
		[DefaultValue(PaperKind.Custom)]
		public PaperKind PaperSize 
		{
			get { return _paperSize; }
			set
			{
				if (_paperSize != value)
				{
					// set new value
					_paperSize = value;
					_layoutDirty = true;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the custom page width,
		/// which takes effect when <see cref="PaperSize"/> is <see cref="PaperKind.Custom"/>.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the page width of this
		/// <see cref="Layout"/> object.</value>
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		[DefaultValue(0.0)]
		public double CustomWidth 
		{
			get { return _customPageWidth; }
			set
			{
				if (_customPageWidth != value)
				{
					// set new value
					_customPageWidth = value;
					_layoutDirty = true;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the custom page height,
		/// which takes effect when <see cref="PaperSize"/> is <see cref="PaperKind.Custom"/>.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the page height of this
		/// <see cref="Layout"/> object.</value>
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		[DefaultValue(0.0)]
		public double CustomHeight 
		{
			get { return _customPageHeight; }
			set
			{
				if (_customPageHeight != value)
				{
					// set new value
					_customPageHeight = value;
					_layoutDirty = true;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the orientation of this <see cref="Layout"/> object.
		/// </summary>
		/// <value>An <see cref="OrientationEnum"/> value indicating the orientation of
		/// this <see cref="Layout"/> object.</value>
		[DefaultValue(OrientationEnum.Auto)]
		public OrientationEnum Orientation
		{
			get { return _orientation; }
			set
			{
				if (_orientation != value)
				{
					// set new value
					_orientation = value;
					_layoutDirty = true;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the page header should be printed on every page.
		/// </summary>
		/// <value>A <see cref="HdrFtrEnum"/> value indicating whether the page header should be 
		/// printed on every page.</value>
		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageHeader
		{
			get { return _pageHeader; }
			set
			{
				if (_pageHeader != value)
				{
					// update value
					_pageHeader = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the page footer should be printed on every page.
		/// </summary>
		/// <value>A <see cref="HdrFtrEnum"/> value indicating  whether the page footer should be 
		/// printed on every page.</value>
		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageFooter
		{
			get { return _pageFooter; }
			set
			{
				if (_pageFooter != value)
				{
					// update value
					_pageFooter = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the source for the background picture or field name for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>An <see cref="System.Object"/> value indicating the source or field name for 
		/// the background picture of this <see cref="Layout"/> object.</value>
		[Editor("C1.TalleRen.Design.PictureHolderEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(null)]
		public object Picture
		{
			get { return _pic; }
			set 
			{
				// Every assignment wraps the value in a new holder, including null, so Picture
				// never returns null after it has been set.
				_pic = new PictureHolder(value);
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the background picture for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="PictureAlignEnum"/> value indicating the alignment of the background picture 
		/// for this <see cref="Layout"/> object.</value>
		[DefaultValue(PictureAlignEnum.CenterMiddle)]
		[Editor("C1.TalleRen.Design.PictureAlignEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(System.Drawing.Design.UITypeEditor))]
		public PictureAlignEnum PictureAlign
		{
			get { return _picAlign; }
			set 
			{
				if (_picAlign != value)
				{
					// change value
					_picAlign = value;

					// change PictureScale correspondingly
					switch (_picAlign)
					{
						case PictureAlignEnum.Stretch:
							PictureScale = PictureScaleEnum.Stretch;
							break;
						case PictureAlignEnum.Zoom:
							PictureScale = PictureScaleEnum.Scale;
							break;
						case PictureAlignEnum.Tile:
							PictureScale = PictureScaleEnum.Tile;
							break;
						default:
							// do nothing
							break;
					}

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the scaling of the background picture to be shown for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="PictureScaleEnum"/> value indicating the scaling of the background picture 
		/// for this <see cref="Layout"/> object.</value>
		[DefaultValue(PictureScaleEnum.Clip)]
		public PictureScaleEnum PictureScale
		{
			get { return _picScale; }
			set
			{
				if (_picScale != value)
				{
					// set new value
					_picScale = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets when to display the background picture for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="PictureShowEnum"/> value indicating when to display the background 
		/// picture for this <see cref="Layout"/> object.</value>
		[DefaultValue(PictureShowEnum.AllPages)]
		public PictureShowEnum PictureShow
		{
			get { return _picShow; }
			set
			{
				if (_picShow != value)
				{
					// update value
					_picShow = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the horizontal spacing between labels in this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the horizontal spacing 
		/// between labels.</value>
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		[DefaultValue(0.0)]
		public double LabelSpacingX
		{
			get { return _labelSpacingX; }
			set
			{
				if (_labelSpacingX != value)
				{
					// set value
					_labelSpacingX = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the vertical spacing between labels in this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Double"/> value indicating the vertical spacing 
		/// between labels.</value>
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double LabelSpacingY
		{
			get { return _labelSpacingY; }
			set
			{
				if (_labelSpacingY != value)
				{
					// set value
					_labelSpacingY = value;

					// mark dirty
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets the collection of overlay replacements.
		/// </summary>
		[Browsable(false)]
		public IDictionary OverlayReplacements
		{
			get { return _overlayReplacements; }
		}
		/// <summary>
		/// Gets the page size for this <see cref="Layout"/> object.
		/// </summary>
		/// <value>A <see cref="System.Drawing.SizeF"/> structure indicating the width and height 
		/// of this <see cref="Layout"/> object.</value>
		[ Browsable(false), EditorBrowsable(EditorBrowsableState.Never) ]
		public SizeF PageSize
		{
			get
			{
				// support cases where paper/margins have changed
				if (_layoutDirty)
					SetupPaperSize();
				return _pageSize;
			}
		}
		/// <summary>
		/// Returns the <see cref="TalleRen"/> containing this <see cref="Layout"/> object.
		/// </summary>
		/// <value>The <see cref="TalleRen"/> object containing this <see cref="Layout"/>
		/// object.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen ParentReport
		{
			get{ return _ownerReport; }
		}
		#endregion

		#region ** helpers for rendering

			internal void ClearDoc()
			{
				// Clear resets the rendering options, so EMF type and text mode are saved and
				// re-applied afterwards.
				bool UseGdiPlusTextRendering = _doc.UseGdiPlusTextRendering;
				System.Drawing.Imaging.EmfType EmfType = _doc.EmfType;
				_doc.Clear();
				_doc.EmfType = EmfType;
				_doc.UseGdiPlusTextRendering = UseGdiPlusTextRendering;
			}
			internal Layout Clone()
			{
				// This is a shallow copy, so the clone shares the document, the lists and the
				// caches with the original.
				return (Layout)MemberwiseClone();
			}
			internal void RenderDirect( C1.FenleVel.RectangleD bounds, C1.FenleVel.RenderObject renderObject )
			{
				RenderDirect( bounds.X, bounds.Y, renderObject, bounds.Width, bounds.Height );
			}
			internal void RenderDirect( double x, double y, C1.FenleVel.RenderObject renderObject, double width, double height )
			{
				// Positions are page-relative expressions: the page origin plus the offset from
				// the margin, in twips.
				LengthExp absLeft = new C1.FenleVel.LengthExp(new object[] { new C1.FenleVel.LengthRef(new C1.FenleVel.LengthRef.UnitRefElem(C1.FenleVel.ReferenceEnum.PageIndex, _pageIndex), C1.FenleVel.DimensionEnum.Left), new C1.FenleVel.LengthAbs(x-_doc.PageLayout.PageSettings.LeftMargin.Value, C1.FenleVel.UnitTypeEnum.Twip), LengthExp.Add });
				LengthExp absTop = new C1.FenleVel.LengthExp(new object[] { new C1.FenleVel.LengthRef(new C1.FenleVel.LengthRef.UnitRefElem(C1.FenleVel.ReferenceEnum.PageIndex, _pageIndex), C1.FenleVel.DimensionEnum.Top), new C1.FenleVel.LengthAbs(y-_marginTop, C1.FenleVel.UnitTypeEnum.Twip), LengthExp.Add });
				_doc.RenderDirect( absLeft, absTop, renderObject, new C1.FenleVel.LengthAbs(width, C1.FenleVel.UnitTypeEnum.Twip), new C1.FenleVel.LengthAbs(height, C1.FenleVel.UnitTypeEnum.Twip) );
			}
			internal void OnPropertyChanged()
			{
				// mark layout as dirty
				if (_ownerReport != null)
					_ownerReport.IsDirty = true;
			}
			internal bool IsSubreport()
			{
				return _ownerReport.IsSubreport();
			}

		#endregion

		#region ** rendering logic

			internal void Clear()
			{
				// init default settings
				MarginLeft = MarginRight = MarginTop = MarginBottom = 1440;
				Width = 9360;
				Columns = 1; ColumnLayout = ColumnLayoutEnum.Down; 
				Picture = null;
				Orientation = OrientationEnum.Auto;
				PageHeader = PageFooter = HdrFtrEnum.AllPages;
				PictureShow = PictureShowEnum.AllPages;
				PaperSize = PaperKind.Custom;
				CustomWidth = CustomHeight = 0;
				PictureAlign = PictureAlignEnum.CenterMiddle;
				PictureScale = PictureScaleEnum.Clip;
				LabelSpacingX = 0;
				LabelSpacingY = 0;
				// The setters above may skip work when a value is unchanged, so the dirty flag is
				// forced here to make the page size get recomputed.
				_layoutDirty = true; // empty doc
				_currBottom = 0;
				_rowTop = 0; _rowMax = 0;
				ClearDoc();
				_styleCache.Clear();
			}
			internal void StartDoc()
			{
				// prepare layout object
				if (!IsSubreport())
				{
					_renderGroup = new ArrayList();
					_fieldOverlays = new ArrayList();
					_pendingPageBreak = 0;
					_currCol = 1;
					_currBottom = 0;
					_currPage = 1;
					_currPageScript = 1;
					_currX = _marginLeft; _currY = _marginTop;
					_pageTop = _marginTop;
					_pageLeft = _marginLeft;
					// Letter size in twips is used as a placeholder until SetupPaperSize runs just
					// below.
					_pageHeight = 15840;
					_pageWidth = 12240;
					_pageDirty = false;
					_isRenderingHeader = _isRenderingFooter = _isRenderingPageHdrFtr = _pageHasHeader = false;
					// Clear field overlay replacement table only if this is not a subreport.
					_overlayReplacements.Clear();
					SetupPaperSize();
				}

				// init document, start page
				if (!IsSubreport())
				{
					// initialize document
					InitDoc();
					_doc.StartDoc();
					// store index for quick write access
					_pageIndex = _doc.Pages.Count - 1;
					_ownerReport.FireStartPage();
					ExportFilter filter = _ownerReport.GetExportFilter();
					if (filter != null)
						filter.StartReport(_ownerReport);
				}

				// clear any field tracking
				ClearLastFieldValues(false);
				if (_picShow == PictureShowEnum.AllPages || _picShow == PictureShowEnum.FirstPage)
					RenderBackgroundPicture();

				// calculate footer
				Section sr;
				sr = _ownerReport.GetSection(SectionTypeEnum.Footer, false);
				// The report footer is calculated before anything renders, so its aggregates are
				// ready before the header uses them.
				if (sr != null) sr.Calculate();

				// initial page builds the report header
				sr = _ownerReport.GetSection(SectionTypeEnum.Header, false);
				if (sr != null)
				{
					// render report header
					_isRenderingHeader = true;
					_pageHasHeader = true;
					sr.Render();
					_isRenderingHeader = false;
				}

				// test if we should skip the page header
				// (when report header is at top, and when niether _pageHdrFtr or _pageHdrOff are on)
				bool hp = true;
				// A report header on the first page hides the page header when PageHeader excludes
				// it alongside the report header.
				if (sr != null)
					if (_pageHeader == HdrFtrEnum.NotWithReportHdr || _pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
						hp = false;

				// skip header when there is a pending page break
				if (_pendingPageBreak != 0) hp = false;

				// never print page header/footer for subreport
				if (IsSubreport()) hp = false;

				// initial page builds the page header
				sr = _ownerReport.GetSection(SectionTypeEnum.PageHeader, false);
				if (hp && sr != null)
				{
					// start the page section
					RenderPageHeaderFooter(sr);
				}

				// position "after" header to right below PageHeader
				_pageTop = _currY;

				// remember book
				DataSource ds = _ownerReport._dataSource;
				_bkmkPageTop = ds != null ? ds.GetBookmark() : -1;
			}
			internal void EndDoc()
			{
				ExportFilter filter = _ownerReport.GetExportFilter();
				bool isPaged = (filter == null || filter.IsPaged());

				// clean up
				_layoutDirty = false;
				if (!IsSubreport())
					_renderGroup.Clear();
				Layout layout = _ownerReport.GetLayout();
				// If y lies inside an unfinished multi-column row, it is moved to the bottom of
				// that row so the report footer does not overlap it.
				if (layout._currY >= layout._rowTop & layout._currY < (layout._rowTop + layout._rowMax))
				{
					layout._currY = layout._rowTop + layout._rowMax;
				}

				// render report footer
				Section sr = _ownerReport.GetSection(SectionTypeEnum.Footer, false);
				if (sr != null)
				{
					_isRenderingFooter = true;
					sr.Render();
					_isRenderingFooter = false;
				}

				// built? done!
				if (IsSubreport())
				{
					CloseOverlayReplacementTable();
					return;
				}

				// invalidate the pending page break.  Otherwise, the page count would be wrong.
				_pendingPageBreak = 0;

				// test if we should skip the page footer
				// (when report footer is at bottom, and when _pageFooter is off)
				bool hp = true;
				if (sr != null)
					if (_pageFooter == HdrFtrEnum.NotWithReportFtr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
						hp = false;
				// The page footer is also suppressed on a page that still carries the report
				// header, when the settings exclude it there.
				if (_pageHasHeader)
					if (_pageFooter == HdrFtrEnum.NotWithReportHdrFtr || _pageFooter == HdrFtrEnum.NotWithReportHdr) 
						hp = false;

				// render page footer
				sr = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);
				if (hp && sr != null && !_ownerReport.Cancel)
				{
					// start the page section (this will usually
					// move _currY to just below the bottom margin!)
					if (isPaged)
					{
						_currCol = 1;
						// Only paged output moves the footer to the bottom of the page; unpaged
						// output places it right after the content.
						_currY = _pageHeight - _marginBottom - sr.RenderHeight;
					}
					 
					RenderPageHeaderFooter(sr);
				}

				// last page not yet "saved" (afterwards it is too late)
				SavePage(_currPage);

				// max pages reached: let the overlays render
				if (_ownerReport._maxPages > 0 && _currPage >= _ownerReport._maxPages)
					_ownerReport.Cancel = false;

				// render field overlays
				RenderOverlays();

				// done
				if (!IsSubreport())
					_doc.EndDoc();

				// signal filter (eg: PostScript)
				if (filter != null)
					filter.EndReport();

			}
			internal void RenderOverlays()
			{
				// Overlays are dropped without rendering when none exist or the report was
				// cancelled; the list is always cleared on exit.
				if (_fieldOverlays.Count == 0 || _ownerReport.Cancel)
				{
					_fieldOverlays.Clear();
					return;
				}

				// close the overlay replacement table for subreports
				CloseOverlayReplacementTable();

				// notify filter (eg: for PostScript overlays)
				ExportFilter filter = _ownerReport.GetExportFilter();
				if (filter != null) filter.StartOverlays();

				// remember current page and page index
				int savedPage = _currPage;
				int savedPageIndex = _pageIndex;

				// initialize progress event
				_ownerReport.InitProgress(TalleRen.ProgressStageEnum.RenderOverlays, _doc.Pages.Count);

				// loop through document pages
				for (int i = 0; i < _doc.Pages.Count; i++)
				{
					// _currPage and _pageIndex are temporarily moved to each page so that overlay
					// fields render onto their own page; both are restored after the loop.
					_currPage = i;
					_pageIndex = i;
					// Every page gets the final page count before its overlays are filled in.
					_doc.Pages[i].SetPageCount(_doc.Pages.Count);
					for (int j = 0; j < _fieldOverlays.Count; j++)
					{
						FieldOverlay overlay = (FieldOverlay)_fieldOverlays[j];
						// Overlay page numbers are 1-based, while document page indexes are
						// 0-based.
						if (overlay._page - 1 == i)
						{
							// handle counters
							string text = overlay._text;
							// Each key in the replacement table is replaced in turn, so a value
							// that contains another key could be replaced again, depending on
							// enumeration order.
							foreach (string key in _overlayReplacements.Keys)
								text = text.Replace(key, (string)_overlayReplacements[key]);
							overlay._field._value = text;

							// render text
							overlay._field._topCG = overlay._topCG;
							overlay._field._heightCG = overlay._heightCG;
							// The computed text is final, so the field is marked clean to stop
							// Render from re-evaluating it.
							overlay._field._isDirty = false;
							overlay._field.Render(overlay._x, overlay._y);
						}
					}

					// generate event
					_ownerReport.GenerateProgressEvent();
				}

				// restore current page and page index
				_currPage = savedPage;
				_pageIndex = savedPageIndex;

				// reset fields
				_fieldOverlays.Clear();
			}
			private void CloseOverlayReplacementTable()
			{
				// The keys are copied first because the loop writes values back into the
				// Hashtable, and modifying it during direct enumeration would throw.
				string[] keys = new string[_overlayReplacements.Keys.Count];
				_overlayReplacements.Keys.CopyTo(keys, 0);

				foreach (string key in keys)
				{
					// Keys holding "group,count" digits are treated as per-group page counters;
					// any other key is replaced with the current page number.
					System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(key, @"([0-9]+),([0-9]+)");
					if (m.Success)
					{
						string hashStr = _ownerReport.GetHashCode().ToString("x");
						// Only counters whose key ends with this report's hash (in hex) are
						// resolved here, so counters belonging to another report in the same table
						// are left alone.
						if (key.EndsWith("_" + hashStr))
						{
							int group = int.Parse(m.Groups[1].Value);
							int count = int.Parse(m.Groups[2].Value);
							Group g = _ownerReport.Groups[group];
							// A page-count index outside the group's recorded counts is rendered
							// as "?" instead of throwing.
							_overlayReplacements[key] = count < g._pageCounts.Count ? g._pageCounts[count].ToString() : "?";
						}
					}
					else
					{
						_overlayReplacements[key] = _currPage.ToString();
					}
					// For a subreport, each resolved value is also copied into the table returned
					// by GetLayout(), so overlays rendered there see the subreport's counters.
					if (_ownerReport.IsSubreport())
					{
						Layout layout = _ownerReport.GetLayout();
						layout._overlayReplacements[key] = _overlayReplacements[key];
					}
				}
			}
			internal void RenderPageHeaderFooter(Section s)
			{

				// The left margin and the page-break bottom are saved and restored because
				// header/footer rendering uses and changes them.
				double saveML = _marginLeft, saveBrk = _pageBrkBottom;

				// Render header or footer using a different margin for current report than for subreport.
				double srL;
				// If no per-report margin is registered for the section's owner report, the page's
				// left origin is used.
				if (_marginsLeft == null || !_marginsLeft.TryGetValue(s._ownerReport, out srL))
				{
					srL = _pageLeft;
				}
				_marginLeft = srL;

				_isRenderingPageHdrFtr = true;
				s.Render(true, null);
				_isRenderingPageHdrFtr = false;
				_marginLeft = saveML;
				_pageBrkBottom = saveBrk;
			}
			internal void SetupPaperSize()
			{
				// new settings
				_layoutDirty = false;
				// Defaults are 8.5 x 11 inches in twips (12240 x 15840); these stay in effect when
				// no printer is used or the printer query throws.
				_pageWidth = 12240;
				_pageHeight = 15840;
				// A custom size is used only when both dimensions are positive; a zero CustomWidth
				// or CustomHeight falls back to the default.
				if (_paperSize == PaperKind.Custom && this.CustomHeight > 0 && this.CustomWidth > 0)
				{
					_pageWidth = this.CustomWidth;
					_pageHeight = this.CustomHeight;
				}
				bool prtLandscape = false;
				try
				{
					// support use of printer resolution
					if (_ownerReport.UsePrinterResolution && PrinterSettings.InstalledPrinters.Count > 0)
					{
						// get default printer settings (=page settings)
						PrintDocument pdoc = _ownerReport._printDoc;
						System.Drawing.Printing.PrinterSettings ps = pdoc.PrinterSettings;
						System.Drawing.Printing.PageSettings pg = pdoc.DefaultPageSettings;

						// select the paper based on the paper size specified
						if (_paperSize != PaperKind.Custom)
						{
							foreach (PaperSize p in ps.PaperSizes)
								if (p.Kind == _paperSize)
								{
									pg.PaperSize = p;
									break;
								}
						}

						// select the custom paper size
                        if (_paperSize == PaperKind.Custom && this.CustomHeight > 0 && this.CustomWidth > 0)
                        {
                            // Converts twips to hundredths of an inch for PaperSize, e.g. 12240
                            // twips / 1440 * 100 = 850, i.e. 8.5 inches; the int casts below
                            // truncate the fraction.
                            double a = this.CustomWidth / 1440.0 * 100.0;
                            double w = this.CustomHeight / 1440.0 * 100.0;

                            // The custom size is passed as (width, height) in hundredths of an
                            // inch; when the default page is landscape the pair is swapped so that
                            // GetPageBounds, which swaps again for landscape, yields the intended
                            // width and height.
                            pg.PaperSize = pg.Landscape ? new PaperSize("Custom", (int)w, (int)a) : new PaperSize("Custom", (int)a, (int)w);
                        }
						// get sizes from default settings
						Rectangle pb = GetPageBounds(pg);
						if (pb.Width > 0 && pb.Height > 0)
						{
							prtLandscape = pg.Landscape;
							// Converts printer bounds from hundredths of an inch back to twips,
							// e.g. 1100 / 100 * 1440 = 15840 for an 11-inch page.
							_pageWidth = pb.Width / 100.0 * 1440.0;
							_pageHeight = pb.Height / 100.0 * 1440.0;
						}
					}
				}
				// on any exception fall back on twips specified in the report.
				catch (Exception) {}

				// determine orientation
				bool landscape = false;
				switch (_orientation)
				{
					case OrientationEnum.Portrait:
						// For Portrait, the size is rotated only if the printer reports landscape,
						// so the result is upright in both cases.
						if (prtLandscape) landscape = true;
						break;
					case OrientationEnum.Landscape:
						if (!prtLandscape) landscape = true;
						break;
					case OrientationEnum.Auto:
						// Auto layout: sz is the total width needed, e.g. 9360 * 1 + 1440 + 1440 =
						// 12240. On a portrait page, landscape is chosen only when sz exceeds the
						// page width by more than 700 twips; on a landscape-shaped page, it is
						// rotated back when sz fits within the height plus 700.
						double sz = _width * _columns + (_marginLeft + _marginRight);
						if (sz > _pageWidth + 700 && _pageHeight > _pageWidth)
							landscape = true;
						if (sz < _pageHeight + 700 && _pageHeight < _pageWidth)
							landscape = true;
						break;
				}

				// rotate page size if landscape
				if (landscape)
				{
					double a = _pageWidth;
					_pageWidth = _pageHeight;
					_pageHeight = a;
				}

				// save page sizes for later
				_pageSize = new SizeF((float)_pageWidth, (float)_pageHeight);
			}
			private static Rectangle GetPageBounds(System.Drawing.Printing.PageSettings ps)
			{
				// get sizes
				Rectangle rc = new Rectangle(0, 0, ps.PaperSize.Width, ps.PaperSize.Height);
				if (ps.Landscape)
				{
					int w = rc.Width;
					rc.Width = rc.Height;
					rc.Height = w;
				}

				// done
				return rc;
			}
			internal void GetSectionPosition(Section s, out double x, out double y)
			{
				// return to first column when footer encountered.
				if (_columnLayout == ColumnLayoutEnum.Down && _currCol > 1 && s.Type == SectionTypeEnum.Footer)
				{
					// In Down layout, reaching the report footer returns to the first column,
					// below the tallest column if one has been tracked.
					_currY = _currBottom > 0 ? _currBottom : _currY;
					_currCol = 1;
				}

				// large header sections in multicolumn layout cause an abrupt
				// jump at the beginning of the column and then flow as one
				// continues downward.  Also, go to left-margin rather than
				// the current-left on header section renders.  This mimics the
				// Data Dynamics reports generator behavior.
				bool useColumns = _columnLayout != ColumnLayoutEnum.Down && _columns > 1;
				if (useColumns && s.Type != SectionTypeEnum.Detail)
				{
					_currX = _marginLeft;
					if (_currCol > 1)
					{
						_currY = _rowTop + _rowMax;
						_currCol = 1;
					}
				}

				// initialize position of detail sections in multicolumn layout
				if (useColumns && s.Type == SectionTypeEnum.Detail)
				{
					// Across-layout detail rows: the first column opens a new row at the current
					// y, and every later column starts at that same row top.
					if (_currCol == 1)
					{
						_rowTop = _currY;
						_rowMax = 0;
					}
					_currY = _rowTop;
					// With 1-based columns, column 3 with width 9360 starts at _marginLeft + 2 *
					// 9360.
					_currX = _marginLeft + (_currCol - 1) * _width;
					x = _currX;
					y = _currY;
					return;
				}

				// get "empty" section position
				y = _currY;
				bool useMargin;
				// Subreport sections always flow from _currX; page header/footer use the left
				// margin; other non-detail sections up to PageFooter also use the margin.
				if (s._ownerReport.IsSubreport())
					useMargin = false;
				else if (_isRenderingPageHdrFtr)
					useMargin = true;
				else
					useMargin = s.Type != SectionTypeEnum.Detail && s.Type <= SectionTypeEnum.PageFooter;
				x = useMargin ? _marginLeft : _currX;
			}
			internal void UpdateSectionPosition(double sectionTop, double height)
			{
				// update drawing position for detail sections
				// in multicolumn layout
				bool useColumns = _columnLayout != ColumnLayoutEnum.Down && _columns > 1;
				if (useColumns && _currSection == SectionTypeEnum.Detail)
				{
					// The row height is the tallest detail section in the row; when the last
					// column is filled, y moves past the whole row.
					if (height > _rowMax)
						_rowMax = height;
					_currY = _rowTop;
					_currCol++;
					if (_currCol > _columns)
					{
						_currY = _rowTop + _rowMax;
						_currCol = 1;
					}
					return;
				}

				// calculate last actual section delta size
				// we could go beyond the bounds of the render area
				// that's not a problem, since we keep it for future use
				if (sectionTop != _currY) height += sectionTop - _currY;
				_currY += height;
			}
			internal double GetSpaceLeft()
			{
				// get filter
				ExportFilter filter = _ownerReport.GetExportFilter();

				// no filter? show everything in one page
				if (filter != null && !filter.IsPaged())
					return 100000;

				// calculate available space
				double height = _pageHeight - _marginBottom - _currY;
				Section sr = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);

				// this is a hack to fix UC bug 3148 (where the space left
				// does not take into account the page footer if there is no space) 
				// by adding a flag to control when the page footer section is reserved.
				if (_currPage == 1)
				{
					if (PageFooter == HdrFtrEnum.NotWithReportHdr || PageFooter == HdrFtrEnum.NotWithReportHdrFtr)
						sr = null;
				}
				if (_currSection == SectionTypeEnum.Footer)
				{
					if (_pageFooter == HdrFtrEnum.NotWithReportFtr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
						sr = null;
				}
				if (sr != null) height -= sr.RenderHeight;
				return height;
			}
			internal void NewPage(int flags, bool usePreviousForFooter)
			{
				// ignore during page header/footer rendering (avoid recursion).
				if (_isRenderingPageHdrFtr) return;

				// ignore new page when the export filter is not paged
				ExportFilter filter = _ownerReport.GetExportFilter();
				bool isPaged = false;
				if (filter != null && !filter.IsPaged()) isPaged = true;

				// regular break? postpone it until the next section
				// that uses currX, currY (ie: detail of footer)
				if ((flags & (int)PageActionEnum.NoBreak) != 0)
				{
					// isPaged is true here when the filter is NOT paged; in that case a NoBreak
					// request is dropped, otherwise it is stored and merged into the next real
					// break.
					if (isPaged) return;
					_pendingPageBreak = flags;
					return;
				}

				// use pending page break
				flags |= _pendingPageBreak;
				_pendingPageBreak = 0;

				// clear the page bottom
				_pageBrkBottom = 0;

				// test if we can go to the next column
				bool startcol = _columnLayout == ColumnLayoutEnum.Down;
				// Moving to the next column is possible only in Down layout, when a column remains
				// and no forced page break was requested.
				if (_currCol >= _columns || (flags & (int)PageActionEnum.Page) != 0)
					startcol = false;
				// Non-detail sections that sort at or before PageFooter never advance a column;
				// they always cause a page break.
				if (_currSection != SectionTypeEnum.Detail && _currSection <= SectionTypeEnum.PageFooter)
					startcol = false;

				// nowhere else to go? then just go to new page!
				if (isPaged && !startcol) return;

				// break columns inside detail section
				Section sr;
				ArrayList oldRG;
				if (startcol)
				{
					// test if we really need to go to the next column
					// (we could have rendered only a
					//  couple of items at this point)
					if (_currY <= _pageTop) return;

					// start new column
					_currX = _marginLeft + _currCol * _width; 
					_currCol++;
					// _currBottom keeps the deepest y reached by any column, so a later footer can
					// resume below all of them.
					_currBottom = _currY > _currBottom ? _currY : _currBottom;
					_currY = _pageTop;

					// render detail sections in new column
					oldRG = _renderGroup; _renderGroup = new ArrayList();
					foreach (RenderGroup rg in oldRG)
					{
						// keep all visited groups in the new list
						_renderGroup.Add(rg);

						// repeat renders headers on new page/column
						if (rg._repeat)
						{
							// render repeating header
							sr = rg._group.SectionHeader;
							if (sr._repeat)
							{
								// render
								SectionTypeEnum saveType = _currSection;

								// render the header section on a column basis when columns go down.
								if (Columns > 1 && (ColumnLayout == ColumnLayoutEnum.Down))
									sr.Render(true, null);
								else
									RenderPageHeaderFooter(sr);
								_currSection = saveType;
							}
						}
					}
					return;
				}

				// new page: get report footer (might be NULL)
				sr = _ownerReport.GetSection(SectionTypeEnum.PageFooter, false);

				// this is a hack to fix UC bug 3148 that makes the space
				// between page header and page footer be added several times.
				if (_isRenderingFooter)
					if (_currSection == SectionTypeEnum.Footer)
						if (_pageFooter == HdrFtrEnum.NotWithReportFtr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
							sr = null;
				if (_isRenderingHeader || _pageHasHeader || _nextSection == SectionTypeEnum.Header)
					if (_pageFooter == HdrFtrEnum.NotWithReportHdr || _pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
						sr = null;
				// When export is not paged, no page footer is drawn between pages.
				if (isPaged) sr = null;
				DataSource ds = _ownerReport._dataSource;
				int bkmkBefore;

				// flush old page
				if (sr != null)
				{
					_currCol = 1;
					// The footer is placed so its bottom sits exactly on the bottom margin.
					_currY = _pageHeight - _marginBottom - sr.RenderHeight;

					// save current section
					SectionTypeEnum saveType = _currSection;

					// calculate another group one page back to show footer of a group
					// don't do the calculation for report footer
					if (usePreviousForFooter && ds != null)
					{
						bkmkBefore = ds.GetBookmark();
						// Steps the data source back one record so that group fields in the footer
						// show the values of the page being closed; the bookmark is restored
						// afterwards. It does not step back if nothing has advanced since the top
						// of the page.
						if (bkmkBefore != _bkmkPageTop)
							ds.MovePrevious();
						RenderPageHeaderFooter(sr);
						ds.SetBookmark(bkmkBefore);
					}

					// render page footer at bottom of page normally
					else
					{
						RenderPageHeaderFooter(sr);
					}
					_currSection = saveType;
				}
				// stop when max pages reached
				if (_ownerReport._maxPages > 0 && _currPage >= _ownerReport._maxPages)
				{
					_ownerReport._cancel = true;
					return;
				}

				// flush the page we just printed
				SavePage(_currPage);

				// initialize new page
				if (_ownerReport._cancel) return;
				_currPage++;
				_currPageScript++;
				// Adds one page to the last page count of every group currently counting pages, so
				// group page-count placeholders can be resolved later.
				foreach (RenderGroup rg in _renderGroup)
				{
					Group grp = rg._group;
					ArrayList pageCounts = grp._pageCounts;
					if (pageCounts.Count > 0 && grp._countingPages)
						pageCounts[pageCounts.Count - 1] = (int)pageCounts[pageCounts.Count - 1] + 1;
				}
				_ownerReport.FireStartPage();

				// start rendering new page
				if (filter != null) filter.NewPage();
				// Margins are re-applied before each page because the document takes margins from
				// PageSettings when a page is created.
				SetDocMargins();
				_doc.NewPage();

				// store index for quick write access
				_pageIndex = _doc.Pages.Count - 1;

				// set y to top of page
				_currCol = 1;
				_currY = _marginTop;
				_currX = _marginLeft;
				_currBottom = 0;
				_pageDirty = false;
				_pageHasHeader = false;

				// render background picture?
				if (_picShow == PictureShowEnum.AllPages || _picShow == PictureShowEnum.AllButFirstPage)
					RenderBackgroundPicture();

				// clear all "ResetPage" running sum values
				ClearLastFieldValues(true);

				// render page header
				sr = _ownerReport.GetSection(SectionTypeEnum.PageHeader, false);

				// this is a hack to fix UC bug 3148 that makes the space
				// between page header and page footer be added several times.
				if (_isRenderingFooter)
					if (_pageHeader == HdrFtrEnum.NotWithReportFtr || _pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
						sr = null;
				if (_pageHasHeader)
					if (_pageHeader == HdrFtrEnum.NotWithReportHdr || _pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
						sr = null;
				// A new page started while the report header is rendering gets no page header.
				if (_isRenderingHeader) sr = null;
				if (isPaged) sr = null;
				if (sr != null)
				{
					SectionTypeEnum saveType = _currSection;
					RenderPageHeaderFooter(sr);
					_currSection = saveType;
				}

				// this is the top of the page once header is rendered
				_pageTop = _currY;
				_rowTop = _currY;
				_rowMax = 0;

				// remember top of book (last page is re-rendered
				// as much as possible for the navigation buttons,
				// so don't assume physical page n is in logical page n)
				_bkmkPageTop = ds != null ? ds.GetBookmark() : -1;

				// repeat header sections?
				if (!isPaged)
				{
					oldRG = _renderGroup; _renderGroup = new ArrayList();
					foreach (RenderGroup rg in oldRG)
					{
						// keep all visited groups in the new list
						_renderGroup.Add(rg);

						// repeat renders headers on new page/column
						if (rg._repeat)
						{
							// render repeating header
							sr = rg._group.SectionHeader;
							if (sr._repeat)
							{
								// render
								SectionTypeEnum saveType = _currSection;

								// render the header section on a column basis when columns go down.
								if (Columns > 1 && ColumnLayout == ColumnLayoutEnum.Down)
									sr.Render(true, null);
								else
									RenderPageHeaderFooter(sr);
								_currSection = saveType;
							}
						}
					}
				}
			}
			internal void NewPage()
			{
				NewPage(0, false);
			}
			internal void NewPage(int flags)
			{
				NewPage(flags, false);
			}
			internal bool IsGroupBreak()
			{
				int i;

				// no results? error
				int count = _renderGroup.Count;
				// With no active groups, no group break is reported.
				if (count == 0) return false;

				// filter by the report that owns the group being rendered
				TalleRen target = ((RenderGroup)_renderGroup[count-1])._group._ownerReport;

				// compare against current known values
				for (i = 0; i < count; i++)
				{
					RenderGroup rg = (RenderGroup)_renderGroup[i];
					TalleRen rpGroup = rg._group._ownerReport;
					// filter groups being rendered in the current report
					if (rpGroup == target)
					{
						object o = rpGroup._script.Evaluate(rg._group._groupByExpr);
						if (o == null) o = string.Empty;
						// Group keys are compared as strings, so a null value matches an empty
						// string.
						if (o.ToString() != rg._value.ToString())
							return true;
					}
				}
				return false;
			}
			internal ArrayList CreatePageImages()
			{
				ArrayList img = new ArrayList();
				for (int i = 0; i < _doc.Pages.Count; i++)
				{
					img.Add(_doc.Pages[i].AsMetafile(_doc.CreationGraphics, _doc.EmfType, true, true));
				}
				return img;
			}

		#endregion

		#region ** pixel-to-twip conversion helpers

			internal double ToTwipsX(int pixels)
			{
				// Converts at the reference DPI, e.g. 96 px at 96 DPI = 1440 twips; ToPixels
				// rounds to the nearest pixel.
				return (pixels * 1440.0 / _refDC.Dpi.X);
			}
			internal double ToTwipsY(int pixels)
			{
				return (pixels * 1440.0 / _refDC.Dpi.Y);
			}
			internal int ToPixelsX(double twips)
			{
				return (int)(twips * _refDC.Dpi.X / 1440.0 + 0.5);
			}
			internal int ToPixelsY(double twips)
			{
				return (int)(twips * _refDC.Dpi.Y / 1440.0 + 0.5);
			}
			internal Rectangle ToPixels(double left, double top, double width, double height)
			{
				return new Rectangle(ToPixelsX(left), ToPixelsY(top), ToPixelsX(width), ToPixelsY(height));
			}
			internal Rectangle ToTwips(int left, int top, int width, int height)
			{
				return new Rectangle((int)ToTwipsX(left), (int)ToTwipsY(top), (int)ToTwipsX(width), (int)ToTwipsY(height));
			}
			internal Rectangle ToPixels(Rectangle rc)
			{
				return ToPixels(rc.Left, rc.Top, rc.Width, rc.Height);
			}
			internal Rectangle ToTwips(Rectangle rc)
			{
				return ToTwips(rc.Left, rc.Top, rc.Width, rc.Height);
			}

		#endregion

		#region ** private

			// document 
			internal C1PrintDocument _doc;
			internal C1Page Page
			{
				get 
				{
					if (_doc == null)
						return null;
					if (_pageIndex < 0 || _pageIndex >= _doc.Pages.Count)
						return null;
					return _doc.Pages[_pageIndex];
				}
			}
			internal int _pageIndex;

			// helpers
			private void ClearLastFieldValues(bool pageOnly)
			{
				// clear fields
				if (_ownerReport != null)
					for (int i = 0; i < _ownerReport._fields.Count; i++)
					{
						Field fld = (Field)_ownerReport._fields[i];
						if (!pageOnly || fld._runningSum == RunningSumEnum.ResetPage)
							fld._lastValue = null;
					}
			}
			private void RenderBackgroundPicture()
			{
				// ignore if a subreport
				if (IsSubreport()) return;

				// ignore if hidden
				if (_picScale == PictureScaleEnum.Hide)
					return;

				// update picture to match field (if any)
				object val;
				if (_pic != null && _pic._fieldName != null && _pic._fieldName.Length > 0)
				{
					val = _ownerReport._script.Evaluate(_pic._fieldName);
					_pic.Load(val);
				}
				
				// ignore if no picture or an unable to load
				if (_pic == null || _pic._image == null)
					return;

				// render picture in page
				RenderImage ri = new RenderImage(_doc);
				ri.Image = _pic._image;
				TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale, ri);
				// The lowest Z order keeps the background picture below all other page content.
				ri.ZOrder = int.MinValue; // force picture into the background!
				// The picture fills the area inside the margins.
				RenderDirect( _marginLeft, _marginTop, ri, _pageWidth - _marginLeft - _marginRight, _pageHeight - _marginTop - _marginBottom);
			}
			private void SavePage(int pageNumber)
			{
				// signal page rendering ended
				_ownerReport.FireEndPage();
			}

			// cached styles
			internal class StyleCache
			{
				/// <summary>
				/// Styles are cached per field or section and matched by value equality, so renders
				/// with identical properties share one document style.
				/// </summary>
				private Dictionary<object, List<StyleInfo>> _data = new Dictionary<object, List<StyleInfo>>();
				private struct StyleInfo
				{
					public object StyleProps;
					public Style Style;

					public StyleInfo(object styleProps, Style style)
					{
						StyleProps = styleProps;
						Style = style;
					}
				}

				private List<StyleInfo> GetStyles(object key)
				{
					List<StyleInfo> styles;
					if (!_data.TryGetValue(key, out styles))
					{
						styles = new List<StyleInfo>();
						_data.Add(key, styles);
					}
					return styles;
				}
				public void Clear()
				{
					_data.Clear();
				}
				public void SetStyle(RenderObject ro, Field field, TextStyleProps sp)
				{
					List<StyleInfo> styles = GetStyles(field);
					foreach (StyleInfo info in styles)
					{
						// The type test is needed because one key's list can hold entries of
						// different property kinds.
						if (info.StyleProps is TextStyleProps && ((TextStyleProps)info.StyleProps).Equals(sp))
						{
							ro.Style.Parents = info.Style;
							return;
						}
					}
					Style style = ro.Document.Style.Children.Add();
					sp.ToStyle(style);
					ro.Style.Parents = style;
					styles.Add(new StyleInfo(sp, style));
				}
				public void SetStyle(RenderObject ro, Field field, RtfStyleProps sp)
				{
					List<StyleInfo> styles = GetStyles(field);
					foreach (StyleInfo info in styles)
					{
						if (info.StyleProps is RtfStyleProps && ((RtfStyleProps)info.StyleProps).Equals(sp))
						{
							ro.Style.Parents = info.Style;
							return;
						}
					}
					Style style = ro.Document.Style.Children.Add();
					sp.ToStyle(style);
					ro.Style.Parents = style;
					styles.Add(new StyleInfo(sp, style));
				}
				public void SetStyle(RenderObject ro, Field field, ImageStyleProps sp)
				{
					List<StyleInfo> styles = GetStyles(field);
					foreach (StyleInfo info in styles)
					{
						if (info.StyleProps is ImageStyleProps && ((ImageStyleProps)info.StyleProps).Equals(sp))
						{
							ro.Style.Parents = info.Style;
							return;
						}
					}
					Style style = ro.Document.Style.Children.Add();
					sp.ToStyle(style);
					ro.Style.Parents = style;
					styles.Add(new StyleInfo(sp, style));
				}
				public void SetStyle(RenderObject ro, Field field, LineStyleProps sp)
				{
					List<StyleInfo> styles = GetStyles(field);
					foreach (StyleInfo info in styles)
					{
						if (info.StyleProps is LineStyleProps && ((LineStyleProps)info.StyleProps).Equals(sp))
						{
							ro.Style.Parents = info.Style;
							return;
						}
					}
					Style style = ro.Document.Style.Children.Add();
					sp.ToStyle(style);
					ro.Style.Parents = style;
					styles.Add(new StyleInfo(sp, style));
				}
				public void SetStyle(RenderObject ro, Section section, AreaStyleProps sp)
				{
					List<StyleInfo> styles = GetStyles(section);
					foreach (StyleInfo info in styles)
					{
						if (info.StyleProps is AreaStyleProps && ((AreaStyleProps)info.StyleProps).Equals(sp))
						{
							ro.Style.Parents = info.Style;
							return;
						}
					}
					Style style = ro.Document.Style.Children.Add();
					sp.ToStyle(style);
					ro.Style.Parents = style;
					styles.Add(new StyleInfo(sp, style));
				}
			}
			internal struct PaddingBorderProps
			{
				public double PaddingLeft;
				public double PaddingTop;
				public double PaddingRight;
				public double PaddingBottom;
				public double BorderWidthTw;
				public Color BorderColor;
				public BorderStyleEnum BorderStyle;

				public override bool Equals(object obj)
				{
					// The Equals overrides cast without checking, so they throw when given another
					// type or null.
					PaddingBorderProps temp = (PaddingBorderProps)obj;
					return temp.PaddingLeft == PaddingLeft
						&& temp.PaddingTop == PaddingTop
						&& temp.PaddingRight == PaddingRight
						&& temp.PaddingBottom == PaddingBottom
						&& temp.BorderWidthTw == BorderWidthTw
						&& temp.BorderColor == BorderColor
						&& temp.BorderStyle == BorderStyle;
				}
				public override int GetHashCode()
				{
					// The hash uses truncated doubles, which stays consistent with Equals because
					// equal values truncate to the same integer.
					return (int)PaddingLeft ^
						(int)PaddingTop ^
						(int)PaddingRight ^
						(int)PaddingBottom ^
						(int)BorderWidthTw ^
						(int)BorderStyle ^
						BorderColor.GetHashCode();
				}
				public void ToStyle(Style style)
				{
					if (BorderStyle != BorderStyleEnum.Transparent)
						style.Borders.All = TalleRenUtils.BorderToLineDef(BorderWidthTw, BorderColor.ToWpfColor(), BorderStyle, false);
					if (PaddingLeft > 0) style.Padding.Left = new Unit(PaddingLeft, UnitTypeEnum.Twip);
					if (PaddingTop > 0) style.Padding.Top = new Unit(PaddingTop, UnitTypeEnum.Twip);
					if (PaddingRight > 0) style.Padding.Right = new Unit(PaddingRight, UnitTypeEnum.Twip);
					if (PaddingBottom > 0) style.Padding.Bottom = new Unit(PaddingBottom, UnitTypeEnum.Twip);
				}
			}
			internal struct TextStyleProps
			{
				public PaddingBorderProps PaddingBorder;
				public Color BackColor;
				public Color TextColor;
				public bool WordWrap;
				public Font Font;
				public double LineSpacing;
				public C1.FenleVel.AlignHorzEnum HorzAlign;
				public C1.FenleVel.AlignVertEnum VertAlign;
				public TextDirectionEnum TextDirection;

				public override bool Equals(object obj)
				{
					TextStyleProps temp = (TextStyleProps)obj;
					return temp.PaddingBorder.Equals(PaddingBorder)
						&& temp.BackColor == BackColor
						&& temp.TextColor == TextColor
						&& temp.WordWrap == WordWrap
						&& temp.Font.Equals(Font)
						&& temp.LineSpacing == LineSpacing
						&& temp.HorzAlign == HorzAlign
						&& temp.VertAlign == VertAlign
						&& temp.TextDirection == TextDirection;
				}
				public override int GetHashCode()
				{
					return 
						PaddingBorder.GetHashCode() ^
						BackColor.GetHashCode() ^
						TextColor.GetHashCode() ^
						WordWrap.GetHashCode() ^
						Font.GetHashCode() ^
						(int)LineSpacing ^
						(int)HorzAlign ^
						(int)VertAlign ^
						(int)TextDirection;
				}
				public void ToStyle(Style style)
				{
					PaddingBorder.ToStyle(style);
					style.BackColor = BackColor;
					style.TextColor = TextColor;
					style.WordWrap = WordWrap;
					style.Font = Font;
					style.LineSpacing = (float)LineSpacing;
					style.TextAlignHorz = HorzAlign;
					style.TextAlignVert = VertAlign;
					C1.FenleVel.Import.TalleRenImporter.TextDirectionToTextAngle(style, TextDirection);
				}
			}
			internal struct RtfStyleProps
			{
				public PaddingBorderProps PaddingBorder;
				public Color BackColor;

				public override bool Equals(object obj)
				{
					RtfStyleProps temp = (RtfStyleProps)obj;
					return temp.PaddingBorder.Equals(PaddingBorder)
						&& temp.BackColor == BackColor;
				}
				public override int GetHashCode()
				{
					return 
						PaddingBorder.GetHashCode() ^
						BackColor.GetHashCode();
				}
				public void ToStyle(Style style)
				{
					PaddingBorder.ToStyle(style);
					style.BackColor = BackColor;
				}
			}
			internal struct ImageStyleProps
			{
				public PaddingBorderProps PaddingBorder;
				public Color BackColor;
				public PictureAlignEnum PictureAlign;
				public PictureScaleEnum PictureScale;

				public override bool Equals(object obj)
				{
					ImageStyleProps temp = (ImageStyleProps)obj;
					return temp.PaddingBorder.Equals(PaddingBorder)
						&& temp.BackColor == BackColor
						&& temp.PictureAlign == PictureAlign
						&& temp.PictureScale == PictureScale;
				}
				public override int GetHashCode()
				{
					return 
						PaddingBorder.GetHashCode() ^
						BackColor.GetHashCode() ^
						(int)PictureAlign ^
						(int)PictureScale;
				}
				public void ToStyle(Style style)
				{
					PaddingBorder.ToStyle(style);
					style.BackColor = BackColor;
					// The numeric arguments are passed through exactly as written.
					TalleRenUtils.PicturePropsToImageAlign(PictureAlign, PictureScale, style, 12, 13, 14, 15, 16, 17, 18);
				}
			}
			internal struct LineStyleProps
			{
				public double LineWidthTw;
				public Color LineColor;
				public BorderStyleEnum LineStyle;

				public override bool Equals(object obj)
				{
					LineStyleProps temp = (LineStyleProps)obj;
					return temp.LineWidthTw == LineWidthTw
						&& temp.LineColor == LineColor
						&& temp.LineStyle == LineStyle;
				}
				public override int GetHashCode()
				{
					return
						(int)LineWidthTw ^
						(int)LineStyle ^
						LineColor.GetHashCode();
				}
				public void ToStyle(Style style)
				{
					if (LineStyle != BorderStyleEnum.None)
						style.ShapeLine = TalleRenUtils.BorderToLineDef(LineWidthTw, LineColor, LineStyle);
				}
			}
			internal struct AreaStyleProps
			{
				public Color BackColor;
				public override bool Equals(object obj)
				{
					return ((AreaStyleProps)obj).BackColor == BackColor;
				}
				public override int GetHashCode()
				{
					return BackColor.GetHashCode();
				}
				public void ToStyle(Style style)
				{
					style.BackColor = BackColor;
				}
			}
			internal StyleCache _styleCache;

		#endregion
	}
}
