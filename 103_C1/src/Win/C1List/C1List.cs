/*
 * Implements a data-bound list control that adds theming, print and export settings, XML layout
 * save and load, mouse row selection and keyboard search to C1ListBase. ThemeChanged either
 * switches to a built-in VisualStyle or copies colours, fonts, dividers and seven cell styles out
 * of a theme through ApplyStyle. Keyboard search flows from OnKeyPress through GetSearchString,
 * which builds m_searchStr, into Search by MatchCol, which picks a field, then into Search by
 * field name, which picks a start row and may wrap, and finally into SearchInField, which scans
 * the rows. The public Find and FindString methods call SearchInField directly, so they never wrap
 * and ignore the current selection. m_searchStr, m_recordTime and m_isContinueSearching carry
 * search state from one keystroke to the next.
 */
#region Using directives

using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection.Emit;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using C1.Win.C1List.Design;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1List.ListBase;
using C1.Win.C1Themes.Shared;
using C1.Win.C1Themes.Shared.Utils;

using View = C1.Win.C1List.ListBase.View;

#endregion

namespace C1.Win.C1List
{
	/// <include file='XmlDoc/C1List.xml' path='C1List/C1List[@type="C1List"]/*' />
	[LicenseProvider(typeof(LicenseProvider))][DefaultProperty("DataSource")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[ToolboxItem(true), ToolboxBitmap(typeof(C1List), "C1List.png"), Designer("C1.Win.C1List.Design.C1ListDesigner, C1.Win.C1List.4.Design, Version=4.1.20142.301, Culture=neutral, PublicKeyToken=6b24f8f981dbd7bc")]
	[DesignerSerializer("C1.Win.C1List.Design.C1ListCodeDomSerializer, C1.Win.C1List.4.Design, Version=4.1.20142.301, Culture=neutral, PublicKeyToken=6b24f8f981dbd7bc", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
	public class C1List : C1ListBase, IC1ThemeControl
	{
		#region ClassData

		/// <summary>
		/// Time of the last Extended-mode keystroke; GetSearchString compares the elapsed
		/// milliseconds with m_matchEntryTimeOut to decide whether to append to m_searchStr or
		/// start it again.
		/// </summary>
		internal DateTime			m_recordTime;
		/// <summary>
		/// Passed as startNext to Search, so that when true the scan begins on the row after the
		/// current selection rather than on it.
		/// </summary>
		internal bool				m_isContinueSearching;
		internal ColumnSelectionHandler m_colSelectionHandler;
		internal RowSelectionHandler m_rowSelectionHandler;
		/// <summary>
		/// Only the public constructor creates the print and preview settings; the constructor
		/// taking a C1Combo leaves both fields unset.
		/// </summary>
		internal PrintInfo		m_printInfo;
		internal PrintPreviewWinSettings m_previewSettings;

		/// <summary>
		/// None turns off OnKeyPress searching; Standard searches by single characters and Extended
		/// builds a multi-character string within the timeout.
		/// </summary>
		internal MatchEntryEnum m_matchEntry = MatchEntryEnum.None;
		internal MatchColEnum m_matchCol = MatchColEnum.DisplayMember;
		/// <summary>
		/// Set true only after _selectAtPoint has accepted a point and handed the click to the
		/// view; OnClick and OnMouseUp clear it once the click is handled.
		/// </summary>
		internal bool _clickOnItems = false;
		/// <summary>
		/// True only while the current view's OnListKeyDown runs, so code reached from there can
		/// tell the call came from a key press.
		/// </summary>
		internal bool _keyDown;
		#endregion

		/// <summary>
		/// A null theme restores Office2010Blue. A theme naming a built-in visual style resets
		/// every style and uses that style. Any other theme is copied property by property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				VisualStyle = VisualStyle.Office2010Blue;
				return;
			}
			C1ThemeProxy t = new C1ThemeProxy(theme);

			// The default is Custom, so a theme without this key takes the property-by-property
			// path below.
			VisualStyle vs = t.GetEnum<VisualStyle>("C1TrueDBGrid\\VisualStyle", VisualStyle.Custom);

			if (vs != VisualStyle.Custom)
			{
				// Each of the seven styles is reset and the base colours and dividers get fixed
				// values, so nothing from an earlier custom theme survives the switch to a
				// built-in style.
				Style.Reset();
				EvenRowStyle.Reset();
				FooterStyle.Reset();
				HeadingStyle.Reset();
				HighLightRowStyle.Reset();
				OddRowStyle.Reset();
				SelectedStyle.Reset();
				BackColor = Color.FromArgb(240, 240, 240);
				ForeColor = SystemColors.ControlText;
				RowDivider.Style = LineStyleEnum.Single;
				RowDivider.Color = Color.DarkGray;
				RowSubDividerColor = Color.DarkGray;

				VisualStyle = vs;
				return;
			}

			// VisualStyle passes through Office2010Blue before Custom, so whatever that setter
			// applies for a built-in style is in place before the theme values below overwrite
			// parts of it.
			VisualStyle = VisualStyle.Office2010Blue;
			VisualStyle = VisualStyle.Custom;

			Color backColor = t.GetColor(@"C1TrueDBGrid\BaseControlProperties\BackColor", SystemColors.Control);
			try
			{
				 // If the control rejects the theme colour with an ArgumentException, the same
				 // colour is retried with alpha forced to 255, that is, fully opaque.
				 BackColor = backColor;
			}
			catch (ArgumentException)
			{
				BackColor = Color.FromArgb(255, backColor);
			}
			// Copies BackColor after the fallback above, so the dead area always matches the
			// colour that was actually accepted.
			DeadAreaBackColor = BackColor;

			ForeColor = t.GetColor(@"C1TrueDBGrid\BaseControlProperties\ForeColor", SystemColors.ControlText);
			// The theme font wins; if the theme has none, the parent's font is used; if there is
			// no parent either, the current font stays.
			if (t.HasValue(@"C1TrueDBGrid\BaseControlProperties\Font"))
				Font = t.GetFont(@"C1TrueDBGrid\BaseControlProperties\Font");
			else if (Parent != null)
				Font = Parent.Font;

			RowDivider.Style = t.GetEnum<LineStyleEnum>(@"C1TrueDBGrid\BaseControlProperties\RowDividerProperties\Style", LineStyleEnum.Single);
			RowDivider.Color = t.GetColor(@"C1TrueDBGrid\BaseControlProperties\RowDividerProperties\Color", Color.DarkGray);
			RowSubDividerColor = t.GetColor(@"C1TrueDBGrid\BaseControlProperties\RowDividerProperties\SubDividerColor", Color.DarkGray);

			// Each style reads from its own sub-path; the trailing backslash matters because
			// ApplyStyle appends key names directly to it.
			ApplyStyle(t, Style, @"C1TrueDBGrid\Styles\Normal\");
			ApplyStyle(t, EvenRowStyle, @"C1TrueDBGrid\Styles\EvenRow\");
			ApplyStyle(t, FooterStyle, @"C1TrueDBGrid\Styles\Footer\");
			ApplyStyle(t, HeadingStyle, @"C1TrueDBGrid\Styles\Heading\");
			ApplyStyle(t, HighLightRowStyle, @"C1TrueDBGrid\Styles\HighLightRow\");
			ApplyStyle(t, OddRowStyle, @"C1TrueDBGrid\Styles\OddRow\");
			ApplyStyle(t, SelectedStyle, @"C1TrueDBGrid\Styles\Selected\");
		}

		/// <summary>
		/// Converts a brush angle to this control's gradient enum through the shared helper; any
		/// helper result not listed here gives None.
		/// </summary>
		private static GradientModeEnum AngleToGradientMode(float angle)
		{
			switch (Utils.AngleToGradientMode(angle))
			{
				case GradientMode.DiagonalDown: return GradientModeEnum.ForwardDiagonal;
				case GradientMode.DiagonalUp: return GradientModeEnum.BackwardDiagonal;
				case GradientMode.Horizontal: return GradientModeEnum.Horizontal;
				case GradientMode.Vertical: return GradientModeEnum.Vertical;
			}

			return GradientModeEnum.None;
		}

		/// <summary>
		/// Resets the style, sets its background from the kind of theme brush, then reads image,
		/// border, font, colour, alignment, padding, trimming and wrap keys; a key absent from the
		/// theme leaves the reset value in place.
		/// </summary>
		internal static void ApplyStyle(C1ThemeProxy tp, Style style, string path)
		{
			style.Reset();

			// Only linear brushes produce a gradient; radial brushes keep just their centre or
			// first colour, and a missing or unknown brush gives plain white.
			ThemeBrushBase b = ThemeBrushHelper.CreateThemeBrush(tp, path + @"Background", null);
			if (b is ThemeSolidBrush)
			{
				style.BackColor = ((ThemeSolidBrush)b).Color;
				style.GradientMode = GradientModeEnum.None;
			}
			else if (b is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush tclb = (ThemeTwoColorLinearBrush)b;

				style.GammaCorrection = tclb.GammaCorrection;
				style.GradientMode = AngleToGradientMode(tclb.Angle);
				style.BackColor = tclb.StartColor;
				style.BackColor2 = tclb.EndColor;

			}
			else if (b is ThemeMultiColorLinearBrush)
			{
				ThemeMultiColorLinearBrush tmclb = (ThemeMultiColorLinearBrush)b;

				style.GammaCorrection = tmclb.GammaCorrection;
				style.GradientMode = AngleToGradientMode(tmclb.Angle);
				// Only the end stops are kept: for interpolation colours red, green, blue,
				// BackColor becomes red, BackColor2 becomes blue, and green is dropped.
				style.BackColor = tmclb.InterpolationColors.Colors[0];
				style.BackColor2 = tmclb.InterpolationColors.Colors[tmclb.InterpolationColors.Colors.Length - 1];
			}
			else if (b is ThemeTwoColorRadialBrush)
			{
				ThemeTwoColorRadialBrush ttcrb = (ThemeTwoColorRadialBrush)b;

				style.GradientMode = GradientModeEnum.None;
				style.BackColor = ttcrb.CenterColor;
			}
			else if (b is ThemeMultiColorRadialBrush)
			{
				ThemeMultiColorRadialBrush tmcrb = (ThemeMultiColorRadialBrush)b;

				style.GradientMode = GradientModeEnum.None;
				style.BackColor = tmcrb.InterpolationColors.Colors[0];
			}
			else
			{
				style.GradientMode = GradientModeEnum.None;
				style.BackColor = Color.White;
			}

			// Older theme formats store the image and its scaling as a string under Background;
			// newer formats store the image at BackImage and the draw mode as an enum value.
			if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
			{
				if (tp.HasValue(path + @"Background\BackgroundImage"))
					style.BackgroundImage = tp.GetImage(path + @"Background\BackgroundImage");

				if (tp.HasValue(path + @"Background\BackImageScaling"))
				{
					string s = tp.GetEnum(path + @"Background\BackImageScaling", null);
					// "Scale" and any unrecognised text both map to Center; only "Stretch" and
					// "Tile" choose other modes.
					switch (s)
					{
						case "Scale": style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center; break;
						case "Stretch": style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Stretch; break;
						case "Tile": style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Tile; break;
						default: style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center; break;
					}
				}

			}
			else
			{
				if (tp.HasValue(path + @"BackImage"))
					style.BackgroundImage = tp.GetImage(path + @"BackImage");

				if (tp.HasValue(path + @"Background\BackImageDrawMode"))
					style.BackgroundPictureDrawMode = tp.GetEnum<BackgroundPictureDrawModeEnum>(path + @"Background\BackImageDrawMode", BackgroundPictureDrawModeEnum.Center);
			}

			// Each border side and padding side below is set only when its own key exists, so a
			// theme can override one side and leave the others at their reset values.
			if (tp.HasValue(path + @"Borders\BorderType"))
				style.Borders.BorderType = tp.GetEnum<BorderTypeEnum>(path + @"Borders\BorderType", BorderTypeEnum.None);

			if (tp.HasValue(path + @"Borders\Color"))
				style.Borders.Color = tp.GetColor(path + @"Borders\Color");

			if (tp.HasValue(path + @"Borders\Left"))
				style.Borders.Left = tp.GetInt(path + @"Borders\Left");

			if (tp.HasValue(path + @"Borders\Top"))
				style.Borders.Top = tp.GetInt(path + @"Borders\Top");

			if (tp.HasValue(path + @"Borders\Right"))
				style.Borders.Right = tp.GetInt(path + @"Borders\Right");

			if (tp.HasValue(path + @"Borders\Bottom"))
				style.Borders.Bottom = tp.GetInt(path + @"Borders\Bottom");

			if (tp.HasValue(path + @"Font"))
				style.Font = tp.GetFont(path + @"Font");

			if (tp.HasValue(path + @"ForeColor"))
				style.ForeColor = tp.GetColor(path + @"ForeColor");

			if (tp.HasValue(path + @"ForegroundImage"))
				style.ForegroundImage = tp.GetImage(path + @"ForegroundImage");

			if (tp.HasValue(path + @"ForegroundPicturePosition"))
				style.ForeGroundPicturePosition = tp.GetEnum<ForeGroundPicturePositionEnum>(path + @"ForegroundPicturePosition", ForeGroundPicturePositionEnum.LeftOfText);

			if (tp.HasValue(path + @"HorizontalAlignment"))
				style.HorizontalAlignment = tp.GetEnum<AlignHorzEnum>(path + @"HorizontalAlignment", AlignHorzEnum.General);

			if (tp.HasValue(path + @"VerticalAlignment"))
				style.VerticalAlignment = tp.GetEnum<AlignVertEnum>(path + @"VerticalAlignment", AlignVertEnum.Top);

			if (tp.HasValue(path + @"Padding\Left"))
				style.Padding.Left = tp.GetInt(path + @"Padding\Left");

			if (tp.HasValue(path + @"Padding\Top"))
				style.Padding.Top = tp.GetInt(path + @"Padding\Top");

			if (tp.HasValue(path + @"Padding\Right"))
				style.Padding.Right = tp.GetInt(path + @"Padding\Right");

			if (tp.HasValue(path + @"Padding\Bottom"))
				style.Padding.Bottom = tp.GetInt(path + @"Padding\Bottom");

			if (tp.HasValue(path + @"Trimming"))
				style.Trimming = tp.GetEnum<StringTrimming>(path + "Trimming", StringTrimming.None);

			if (tp.HasValue(path + @"WrapText"))
				style.WrapText = tp.GetBool(path + @"WrapText");
		}

		#region class initialize
		/// <summary>
		/// Runs once per AppDomain before the first instance is created, so the type descriptor
		/// provider is registered for every C1List.
		/// </summary>
		static C1List()
		{
			TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(typeof(C1List), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}
		#endregion

		#region constructors

		/// <summary>
		/// Default incremental-search timeout of 2000 ms, matching the DefaultValue on
		/// MatchEntryTimeout.
		/// </summary>
		internal long				m_matchEntryTimeOut = 2000;
		/// <summary>
		/// Holds the text typed so far; GetSearchString rebuilds or extends it on each key press.
		/// </summary>
		internal string	m_searchStr = String.Empty;
		/// <summary>
		/// PartiallyEqual makes keyboard search a prefix match by default.
		/// </summary>
		internal MatchCompareEnum	m_matchCompare = MatchCompareEnum.PartiallyEqual;
	
		/// <include file='XmlDoc/C1List.xml' path='C1List/Free/*' />
		public C1List() : base()
		{
			// The licence check runs on the public constructor only; the C1Combo constructor skips
			// it along with the print settings.
			ProviderInfo.Validate(typeof(C1List), this);

			m_printInfo = new PrintInfo(this);
			m_previewSettings = new PrintPreviewWinSettings();
			Initialize();
		}

		/// <summary>
		/// Constructor for C1Combo
		/// </summary>
		protected C1List(C1Combo owner) : base()
		{
			// Sets only the caption; print and preview settings stay unset on this path.
			Initialize();
		}
		#endregion

		#region Public Properties

		/// <include file='XmlDoc/C1List.xml' path='C1List/PrintInfo/*' />
		[C1Description("Sets/returns information related to printing the grid")]
		[Localizable(true), C1Category("Printing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1List.Design.Layout()]
		public PrintInfo PrintInfo
		{
			get { return m_printInfo; }
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/PreviewInfo/*' />
		[C1Description("Sets/returns information related to print preview window of the grid")]
		[Localizable(true), C1Category("Printing")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PrintPreviewWinSettings PreviewInfo
		{
			get { return m_previewSettings; }
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/ExportToExcel/*' />
		[C1Description("Exports the grid to a XLS file")]
		public void ExportToExcel(String filename)
		{
			// The progress form and options dialog are turned off for the export and the caller's
			// settings are put back afterwards, so the export runs without those windows.
			bool print = this.PrintInfo.ShowProgressForm;
			this.PrintInfo.ShowProgressForm = false;

			bool option = this.PrintInfo.ShowOptionsDialog;
			this.PrintInfo.ShowOptionsDialog = false;

			this.PrintInfo.ExportToExcel(filename);

			this.PrintInfo.ShowProgressForm = print;
			this.PrintInfo.ShowOptionsDialog = option;
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/ExportToExcel/*' />
		[C1Description("Exports the grid to a XLS file")]
		public void ExportToExcel(String filename, bool onePagePerSheet)
		{
			bool print = this.PrintInfo.ShowProgressForm;
			this.PrintInfo.ShowProgressForm = false;

			bool option = this.PrintInfo.ShowOptionsDialog;
			this.PrintInfo.ShowOptionsDialog = false;

			this.PrintInfo.ExportToExcel(filename, onePagePerSheet);

			this.PrintInfo.ShowProgressForm = print;
			this.PrintInfo.ShowOptionsDialog = option;
		}
		#endregion

		#region Protected Methods

		/// <include file='XmlDoc/C1List.xml' path='C1List/OnHandleCreated/*' />
		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);

			// In List data view every split is cast to ListBoxView and asked to resize now that a
			// window handle exists.
			if (DataView == DataViewEnum.List)
			{
				foreach (ListBoxView vw in m_splits)
					vw.OnSize();
			}
		}

		private void Initialize()
		{
			// Default caption, passed through the localizer so a translated resource can replace
			// it.
			Caption = C1Localizer.GetString("C1List .Net");
		}
		/// <summary>
		/// Re-create view after serialization.
		/// </summary>
		internal override void Attach()
		{
			// Runs after deserialization: pushes the split permissions to the view collection,
			// recomputes view sizes and repaints.
			base.Attach();

			this.m_views.AllowHorzSplit = m_allowHorzSplit;
			this.m_views.AllowVertSplit = m_allowVertSplit;

			this.m_views.OnSizeChanged();
			Invalidate();
		}

		// create one view
		internal override View CreateView()
		{
			// The owner is set on the new view so that it can reach this control.
			View view = new ListBoxView(this);

			view.m_owner = this;
			return view;
		}

		// create split based on parent
		internal override View CreateView(View other)
		{
			View view = null;

			// The new split copies the kind of the view it is made from; any other kind of view
			// gives null.
			if (other is MultipleLinesView)
				view = new MultipleLinesView(other);
			else if (other is ListBoxView)
				view = new ListBoxView(other);

			if (view != null)
				view.m_owner = this;

			return view;
		}
		/// <summary>
		/// Return the accessibility object for this Windows Forms control.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			// Screen readers and other accessibility clients get a ListBoxAccessibleObject for
			// this control.
			return new ListBoxAccessibleObject(this);
		}
		/// <summary>
		/// load layout
		/// </summary>
		[C1Description("Loads a saved layout from the given file")]
		public void LoadLayout(string filename)
		{
			// An empty name throws before any file is touched; FileMode.Open throws if the file
			// does not exist.
			if (filename.Length <= 0)
			throw (new Exception(C1Localizer.GetString("Invalid file name")));

			FileStream fs = new FileStream(filename, FileMode.Open);
			LoadLayout(fs);
			fs.Close();
		}

		/// <summary>
		/// Read layout from the given stream.
		/// </summary>
		/// <include file='XmlDoc/C1List.xml' path='C1List/LoadLayout/*' />
		[C1Description("Loads a saved layout from the given stream")]
		public void LoadLayout(Stream stream)
		{
			// Both flags stay off during deserialization so property setters do not re-attach
			// views mid-load; image data from any previous load is cleared first.
			m_loadingLayout = true;
			_shouldAttach = false;

			m_propImages.Clear();
			Serializer serializer = new Serializer();
			XmlTextReader xr = new XmlTextReader(stream);
			// With no resolver, external resources named in the XML are not fetched; whitespace
			// nodes are skipped so the serializer sees only elements.
			xr.XmlResolver = null;
			xr.WhitespaceHandling = WhitespaceHandling.None;
			xr.MoveToContent();
			serializer.Deserialize(xr, this, typeof(C1List), null);

			// Views must be re-attached after the loading flag is cleared and before the schema is
			// attached; Reset and the size computation then run against the loaded layout.
			m_loadingLayout = false;
			this.Attach();
			_shouldAttach = true;
			this.AttachSchema(0);

			Reset();
			// Restores the data area rectangle read from the layout so that the size computation
			// starts from it.
			m_oldDataRect = m_serializedRect;
			_computeViewSize();
		}

		/// <summary>
		/// Write layout to the given stream.
		/// </summary>
		/// <include file='XmlDoc/C1List.xml' path='C1List/SaveLayout/*' />
		[C1Description("Saves the grids layout to the given stream")]
		public void SaveLayout(Stream stream)
		{
			// Writes only values that differ from their defaults.
			this.SaveLayout(stream, false);
		}

		/// <summary>
		/// Write layout to the given file.
		/// </summary>
		/// <include file='XmlDoc/C1List.xml' path='C1List/SaveLayout/*' />
		[C1Description("Saves the grids layout to the given file")]
		public void SaveLayout(String filename, bool defaultValues)
		{
			if (filename.Length <= 0)
				throw (new Exception(C1Localizer.GetString("Invalid file name")));

			// FileMode.Create overwrites an existing file of the same name.
			FileStream fs = new FileStream(filename, FileMode.Create);
			SaveLayout(fs, defaultValues);
			fs.Close();
		}

		/// <summary>
		/// Write layout to the given stream.
		/// </summary>
		/// <include file='XmlDoc/C1List.xml' path='C1List/SaveLayout/*' />
		[C1Description("Saves the grids layout to the given stream")]
		public void SaveLayout(Stream stream, bool defaultValues)
		{
			// Images are gathered before serializing; only properties marked with LayoutAttribute
			// are written, and the writer returned through xw is flushed so all output reaches the
			// stream.
			m_savingLayout = true;
			Serializer serializer = new Serializer();
			serializer.Formatting = Formatting.Indented;
			serializer.SerializeDefaultValues = defaultValues;
			XmlTextWriter xw = null;

			saveImages();
			serializer.Serialize(stream, this, null, null, out xw, new Attribute[] {new LayoutAttribute()});
			xw.Flush();
			m_savingLayout = false;
		}

		#endregion

		#region Data Properties
		/// <include file='XmlDoc/C1List.xml' path='C1List/AllowColSelect/*' />
		[C1Description("Enables/disables interactive column selection.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowColSelect
		{
			// The getter reads the current view only, while the setter writes to every split;
			// turning selection off also clears selected columns and repaints.
			get { return m_views.CurrentView.m_allowColSelect; }
			set {
				foreach (Split sp in m_splits)
					sp.AllowColSelect = value;

				if (value == false)
				{
					ClearSelCols();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Applies the value to every split; _selectAtPoint refuses every click when this is false.
		/// </summary>
		internal bool AllowRowSelect
		{
			get { return m_views.CurrentView.m_allowRowSelect; }
			set {
				foreach (Split sp in m_splits)
					sp.AllowRowSelect = value;
			}
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/MatchEntry/*' />
		[C1Description("Returns or sets a value indicating how the control performs searches based on user's input.")]
		[C1Category("Behavior")]
		[DefaultValue(MatchEntryEnum.None)]
		public MatchEntryEnum MatchEntry
		{
			get
			{
				return m_matchEntry;
			}
			set 
			{
				m_matchEntry = value;                
			}
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/MatchCol/*' />
		[C1Description("Sets the search column when the MatchEntry property is not None.")]
		[C1Category("Behavior")]
		[DefaultValue(MatchColEnum.DisplayMember)]
		public MatchColEnum MatchCol
		{
			get
			{
				return m_matchCol;
			}
			set 
			{
				m_matchCol = value;                
			}
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/MatchCompare/*' />
		[C1Description("Returns or sets the comparing mode for a search.")]
		[C1Category("Behavior")]
		[DefaultValue(MatchCompareEnum.PartiallyEqual)]
		public MatchCompareEnum MatchCompare
		{
			get
			{
				return m_matchCompare;
			}
			set 
			{
				m_matchCompare = value;                
			}
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/MatchEntryTimeout/*' />
		[C1Description("Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
		[C1Category("Behavior")]
		[C1.Win.C1List.Design.Layout()]
		[DefaultValue(2000)]
		public long MatchEntryTimeout
		{
			get
			{
				return m_matchEntryTimeOut;
			}
			set 
			{
				// Zero is accepted; with zero, any delay of at least 1 ms between Extended-mode
				// keystrokes starts a new search string.
				if (value < 0)
					throw new ArgumentOutOfRangeException();

				m_matchEntryTimeOut = value;                
			}
		}
		#endregion

		#region Runtime Methods
		/// <summary>
		/// Returns null when the current view is not a ListBoxView, so every caller checks for
		/// null.
		/// </summary>
		internal ListBoxView GetCurrentView()
		{
			if (m_views.CurrentView is ListBoxView)
				return m_views.CurrentView as ListBoxView;
			else
				return null;
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/OnMouseMove/*' />
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// With row tracking on inside a combo, mouse movement goes to the view so that the row
			// under the pointer can follow the mouse.
			if (this.m_RowTracking && m_isFromCombo)
			{
				this.Cursor = this.Cursor;
				ListBoxView vw = GetCurrentView();
				if (vw != null)
					vw.HandleMouseMove(new Point(e.X, e.Y));
			}
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/OnGotFocus/*' />
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
		}

		/// <summary>
		/// Replaces each split with a new view of the same kind, disposing the old one and moving
		/// the current-view pointer if it pointed at the old view.
		/// </summary>
		void ResetListViews()
		{
			for (int r = 0; r < m_splits.m_rowCount; r++)
			{
				for (int c = 0; c < m_splits.m_colCount; c++)
				{
					View old = m_splits[r, c];
					View v = CreateView(old);

					old.Dispose(true);

					m_splits[r, c] = (Split)v;
					if (m_views.CurrentView == old)
					{
						m_views.SetCurrentView(v);
					}
				}
			}
			m_views.OnSizeChanged();
		}

		// select the row at specified point
		bool _selectAtPoint(Point pt)
		{
			if (AllowRowSelect == false)
				return false;

			if (m_selectionMode == SelectionModeEnum.None)
				return false;

			_clickOnItems = false;
			ListBoxView vw = m_views._viewContaining(pt) as ListBoxView;
			if (vw == null)
				return false;
			// Clicks that end a column move or a vertical resize are not row selections.
			if (vw._resizeType == ResizeType.ColMove || vw._resizeType == ResizeType.ColMoving ||
				vw._resizeType == ResizeType.Vertical)
				return false;
			if (vw.OverScrollBars(pt))
				return false;
			if (!vw.GetClientRect().Contains(pt))
				return false;

			int maxRow = getMaxRows();
			int maxCol = Columns.Count;
			PointAtEnum ht = vw.PointAt(pt.X, pt.Y);

			int row = -1;
			int col = -1;
			vw.rowAt(pt, out row);
			vw.columnAt(pt, out col);

			// Example: with 10 rows getMaxRows gives 10, so row 10 (past the last) is rejected
			// while row 9 is accepted.
			if (row > maxRow - 1)
				return false;

			// A point above the data rows counts only when a header checkbox is shown and the
			// point is on the row-select area.
			if (row < 0)
			{
				if (ShowHeaderCheckBox)
				{
					if (ht != PointAtEnum.AtRowSelect)
						return false;
				}
				else
					return false;
			}

			// A point left of the columns counts only on the row-select area; a point right of the
			// last column never counts.
			if (col < 0 || col > maxCol - 1)
			{
				if (col < 0)
				{
					if (ht != PointAtEnum.AtRowSelect)
						return false;
				}
				else
					return false;
			}

			_clickOnItems = true; 
			
			if (vw != null)
			{
				vw.OnListClick(pt, row, col);
			}

			return true;
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/OnClick/*' />
		protected override void OnClick(EventArgs e)
		{
			// When m_ignoreClick is set, only the base Click runs. In a combo only header clicks
			// are handled here, because OnMouseUp does the selection. During a resize no selection
			// is made.
			if (m_ignoreClick == true)
				base.OnClick(e);
			else
			{

			// MousePosition is in screen coordinates, so it is converted before hit-testing.
			Point newPoint = Control.MousePosition;
			newPoint = this.PointToClient(newPoint);
			
			if (m_isFromCombo == true)
			{
				clickColumnHeader(newPoint);
				return;
			}

			if (m_resizeType != ResizeType.None)
			{
				base.OnClick(e);				  
				return;
			}

			// handling row selection

			_selectAtPoint(newPoint);
			this._clickOnItems = false;
			base.OnClick(e);
			}
		}
		/// <include file='XmlDoc/C1List.xml' path='C1List/OnMouseUp/*' />
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Handles combo mode only: selection happens on left-button release inside the client
			// area.
			if (this.ClientRectangle.Contains(new Point(e.X, e.Y)) && m_isFromCombo && e.Button == MouseButtons.Left)
			{
				bool fire = false;
				int orgIndex = this.SelectedIndex;
				if (m_resizeType == ResizeType.None)
					fire = _selectAtPoint(new Point(e.X, e.Y));

				if (fire)
				{
					base.OnClick(System.EventArgs.Empty);
					// Clicking the row that is already selected leaves SelectedIndex unchanged, so
					// the row-change event is raised explicitly to notify anyway.
					if (orgIndex == this.SelectedIndex)
						this.FireRowChangeEvent();
				}

			}

			this._clickOnItems = false;
			base.OnMouseUp (e);
		}
			
		/// <include file='XmlDoc/C1List.xml' path='C1List/OnKeyDown/*' />
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			ListBoxView vw = GetCurrentView();

			this._keyDown = true;

			if (vw != null)
				vw.OnListKeyDown(e);

			this._keyDown = false;

		}

		/// <summary>
		/// In Standard mode the string is one character, and typing the same character again sets
		/// continue-searching. In Extended mode characters within the timeout are appended and
		/// backspace (char 8) removes the last one. Other modes leave the string unchanged.
		/// </summary>
		string GetSearchString(char k)
		{
			string chr = k.ToString(CultureInfo.InvariantCulture);   
			switch (this.m_matchEntry)
			{
				case MatchEntryEnum.Standard:
					if (this.m_searchStr == chr)
					{
						m_isContinueSearching = true;
					}
					else
					{
						this.m_searchStr = chr;
						this.m_isContinueSearching = false;
					}
					break;

				case MatchEntryEnum.Extended:
					DateTime recTime = DateTime.Now;
					TimeSpan ts = recTime - this.m_recordTime;
					long tm = (long)ts.TotalMilliseconds;

					// Whitespace other than a space, for example a tab, adds nothing to the search
					// string.
					if (Char.IsWhiteSpace(k) && k != ' ')
					{
						chr = "";
					}

					// Example with a 2000 ms timeout: "a", then "b" 500 ms later gives "ab", then
					// "c" 3000 ms later restarts at "c".
					if (this.m_searchStr.Length == 0 || tm > this.m_matchEntryTimeOut)
					{
						this.m_searchStr = chr;
					}
					else
					{
						if (k == 8)
						{
							// backspace
							this.m_searchStr = this.m_searchStr.Substring(0, this.m_searchStr.Length - 1);
						}
						else
							this.m_searchStr += chr;
					}
					// Extended searches never skip the current row, so a longer prefix can still
					// match the row already selected.
					this.m_isContinueSearching = false;

					this.m_recordTime = recTime;
					break;
			}

			return this.m_searchStr;
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/OnKeyPress/*' />
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (m_matchEntry == MatchEntryEnum.None)
				return;

			char k = e.KeyChar;
			
			this.GetSearchString(k);

			int orgIndex = SelectedIndex;
			// With a selection in Standard mode the search always starts after the current row.
			// Example: with "Apple" selected, typing "b" finds the next row starting with b,
			// wrapping to the top if needed.
			if (orgIndex >= 0 && m_matchEntry == MatchEntryEnum.Standard)
				m_isContinueSearching = true;

			int idx = Search(this.m_searchStr, m_matchCol, m_matchCompare, m_isContinueSearching, true);

			if (idx >= 0)
			{
				// Moves the selection from the original row to the match; when nothing is found
				// the selection stays put.
				MoveToPosition(orgIndex, idx);
			}
		}

		/// <summary>
		/// Scans rows from bookmark to the last row in order and returns the first match or -1; it
		/// never wraps. With ignoreCase both sides are upper-cased with the invariant culture, e.g.
		/// "br" matches "Bread" under PartiallyEqual.
		/// </summary>
		private int SearchInField(string target, string field, int bookmark,  
			 MatchCompareEnum matchCompare, bool ignoreCase)
			{
			// A list bound to an array needs no field name; desc stays null and GetData reads each
			// row with a null descriptor.
			bool isBoundToArray = m_currencyManager != null && m_currencyManager.List is Array;

			if (target == null)
				return -1;
			if (!isBoundToArray)
				if (field == null || field == "")
					return -1;

			if (bookmark < 0)
				return -1;

			PropertyDescriptor desc = null;
			PropertyDescriptorCollection pds;

			if (!isBoundToArray)
			{
				field = GetMemberName(field);

				if (field == "")
					return -1;

				// The field is looked up case-insensitively in the first descriptor collection; if
				// that collection is missing or lacks the field, the result is -1.
				if (m_propertyDesc.Count > 0)
				{
					pds = (PropertyDescriptorCollection)m_propertyDesc[0];

					desc = pds.Find(field, true);
				}

				if (desc == null)
					return -1;
			}

			if (ignoreCase)
				target = target.ToUpper(CultureInfo.InvariantCulture);

			int foundIndex = -1;
			int cnt = getMaxRows();

			for (int i = bookmark; i < cnt; i++)
			{
				string s = GetData(i, desc).ToString();

				if (ignoreCase)
					s = s.ToUpper(CultureInfo.InvariantCulture);

				switch (matchCompare)
				{
					case MatchCompareEnum.Equal:
						if (target == s)
							foundIndex = i;
						break;
					// Ordered comparisons return the first row in scan order that passes, not the
					// closest value: for target "M", rows "Z" then "N" give the row holding "Z".
					case MatchCompareEnum.GreaterThan:
						if (string.Compare(s, target, false, CultureInfo.InvariantCulture) > 0)
							foundIndex = i;
						break;
					case MatchCompareEnum.GreaterThanOrEqual:
						if (target == s || string.Compare(s, target, false, CultureInfo.InvariantCulture) > 0)
							foundIndex = i;
						break;
					case MatchCompareEnum.LessThan:
						if (string.Compare(s, target, false, CultureInfo.InvariantCulture) < 0)
							foundIndex = i;
						break;
					case MatchCompareEnum.LessThanOrEqual:
						if (string.Compare(s, target, false, CultureInfo.InvariantCulture) < 0 || target == s)
							foundIndex = i;
						break;
					case MatchCompareEnum.PartiallyEqual:
						if (s.StartsWith(target))
							foundIndex = i;
						break;
					case MatchCompareEnum.IncludeEqual:
						if (s.IndexOf(target) >= 0)
							foundIndex = i;
						break;
				}

				// found matched data
				if (foundIndex != -1)
					break;
			}
			return foundIndex;
		}

		/// <summary>
		/// Chooses the field to search from matchCol and returns the row index from the field-name
		/// overload, or -1 when no suitable column exists.
		/// </summary>
		internal int Search(string target, MatchColEnum matchCol, MatchCompareEnum matchCompare,
			bool startNext, bool roundBack)
		{
			int idx = -1;

			switch (matchCol)
			{
				case MatchColEnum.DisplayMember :
					{
						idx = Search(target, GetFieldName(), startNext, matchCompare, roundBack, true);
						break;
					}
				case MatchColEnum.CurrentMousePos:
					{
						Point pt = Control.MousePosition;
						pt = this.PointToClient(pt);

						// Takes the column under the mouse's x position; a point outside every
						// column gives -1.
						int col = this.ColContaining(pt.X);
						int maxCol = Columns.Count;
						if (col < 0 || col > maxCol -1)
						{
							return -1;
						}

						string fieldName = String.Empty;
						C1DisplayColumn dc = m_views.CurrentView.m_columns[col];
						if (dc != null)
							fieldName = dc.DataColumn.DataField;

						idx = this.Search(target, fieldName, startNext,
							matchCompare, roundBack, true);
						
						break;
					}
				case MatchColEnum.CurrentSelectedCol:
					{
						
						// The search runs only when exactly one column is selected.
						if (this.SelectedCols.Count != 1)
							return -1;

						string fieldName = SelectedCols[0].DataField;

						idx = this.Search(target, fieldName, startNext,
							matchCompare, roundBack, true);
						break;
					}
				case MatchColEnum.LeftVisibleCol:
					{
						if (this.VisibleCols < 1)
							return -1;

						idx = this.Search(target, this.LeftCol, startNext,
							matchCompare, roundBack, true);
						break;
					}
				case MatchColEnum.RightVisibleCol:
					{
						int rightCol = m_views.CurrentView.getRightCol();
						int maxCol = Columns.Count;
						if (rightCol < 0 || rightCol > maxCol -1)
						{
							return -1;
						}

						idx = this.Search(target, rightCol, startNext,
							matchCompare, roundBack, true);
						break;
					}
				// Tries each visible column from LeftCol onward and stops at the first column that
				// has any match. Example: LeftCol 2 with 3 visible columns searches columns 2, 3,
				// 4 in that order.
				case MatchColEnum.AllCols:
					{
						int idxLeft = LeftCol;
						int idxRight = idxLeft + VisibleCols - 1;
						
						for (int i = idxLeft; i <= idxRight; i++)
						{
							idx = this.Search(target, i, startNext,
								matchCompare, roundBack, true);
							if (idx >= 0)
								break;
						}

						break;
					}
			}


			return idx;
		}
		/// <summary>
		/// Maps a column index to its DataField; an index outside Columns gives -1.
		/// </summary>
		private int Search(string target, int colIndex, bool startNext, 
			MatchCompareEnum matchCompare, bool roundBack, bool ignoreCase)
		{
			int maxCol = Columns.Count;
			if (colIndex < 0 || colIndex >= maxCol)
				return -1;

			string fieldName = Columns[colIndex].DataField;

			return Search(target, fieldName, startNext,
				matchCompare, roundBack, ignoreCase);
		}

		/// <summary>
		/// Starts at the selected row, or the next one when startNext is set, or row 0 with no
		/// selection. If nothing is found and roundBack allows it, the scan restarts from row 0.
		/// Example: 5 rows, row 3 selected, startNext: rows 4 to 4, then 0 to 4.
		/// </summary>
		private int Search(string target, string fieldName, bool startNext, 
			MatchCompareEnum matchCompare, bool roundBack, bool ignoreCase)
		{
			bool isBoundToArray = m_currencyManager != null && m_currencyManager.List is Array;

			if (!isBoundToArray)
				if (fieldName == null || fieldName.Trim().Length == 0)
					return -1;

			int idx = -1;
			int orgIndex = SelectedIndex;
			int beginPos = orgIndex;	//begin search position

			if (startNext)
				beginPos++;

			if (orgIndex < 0)
				beginPos = 0;

			// search begin position
			idx = SearchInField(target, fieldName, beginPos, matchCompare, ignoreCase);

			// search  round the list
			if (idx < 0)
			{
				if (roundBack && beginPos > 0)
				{
					beginPos = 0;
					idx = SearchInField(target, fieldName, beginPos, 
						matchCompare, ignoreCase);
				}
			}

			return idx;
		}

		/// <summary>
		/// Uses DisplayMember, or the first grid column's DataField when DisplayMember is blank;
		/// with neither, the result stays blank and non-array searches return -1.
		/// </summary>
		private string GetFieldName()
		{
			string fieldName = m_displayMember;

			// use the first grid column 
			if (fieldName == null || fieldName.Trim().Length == 0)
			{
				if (m_gridColumns.Count > 0)
					fieldName = m_gridColumns[0].DataField;
			}

			return fieldName;
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/Find/*' />
		[C1Description("Searches a string in a specific column.")]
		public int Find(string target, MatchCompareEnum searchMode,
			bool includeStart, int startBmk, int colIndex)
		{
			// An index outside Columns returns -1 before any search.
			int maxCol = Columns.Count;
			if (colIndex < 0 || colIndex >= maxCol)
				return -1;

			string fieldName = Columns[colIndex].DataField;

			return Find(target, searchMode, includeStart, startBmk, fieldName);
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/Find/*' />
		[C1Description("Searches a string in a specific column.")]
		public int Find(string target, MatchCompareEnum searchMode,
			bool includeStart, int startBmk, string fieldName)
		{
			// With includeStart false the scan begins one row after startBmk; the scan never wraps
			// and always ignores case.
			if (includeStart == false)
				startBmk++;

			return SearchInField(target, fieldName, startBmk,  searchMode, true);
		}


		/// <include file='XmlDoc/C1List.xml' path='C1List/FindString/*' />
		[C1Description("Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s)
		{
			// Prefix search over the DisplayMember field from row 0.
			return Find(s, MatchCompareEnum.PartiallyEqual, true, 0, 
				GetFieldName());
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindString/*' />
		[C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s, int startIndex)
		{
			// The row at startIndex is itself checked, because includeStart is passed as true.
			return Find(s, MatchCompareEnum.PartiallyEqual, true, startIndex, 
				GetFieldName());
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindString/*' />
		[C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, int col)
		{
			return Find(s, MatchCompareEnum.PartiallyEqual, true, startIndex, col);
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindString/*' />
		[C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, string field)
		{
			return Find(s, MatchCompareEnum.PartiallyEqual, true, startIndex, field);
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindStringExact/*' />
		[C1Description("Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s)
		{
			// Exact, case-insensitive match over the DisplayMember field from row 0.
			return Find(s, MatchCompareEnum.Equal, true, 0, 
				this.GetFieldName());
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindStringExact/*' />
		[C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, int col)
		{
			return Find(s, MatchCompareEnum.Equal, true, startIndex, col);
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindStringExact/*' />
		[C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, string field)
		{
			return Find(s, MatchCompareEnum.Equal, true, startIndex, field);
		}

		/// <include file='XmlDoc/C1List.xml' path='C1List/FindStringExact/*' />
		[C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s, int startIndex)
		{
			return FindStringExact(s, startIndex, GetFieldName());
		}
		#endregion
	}
}
