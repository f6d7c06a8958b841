#pragma warning disable CS1591
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using C1.FlexMap;
using C1.Util.Design;
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;
using C1.Win.Interop;
using C1.Win.Map.Rendering;
using Strings = C1.Win.Map.Strings;
using MapRenderer = C1.Win.Map.Rendering.MapRenderer;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using DashStyle = System.Drawing.Drawing2D.DashStyle;

#endregion

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a map with tiles and vectors.
	/// </summary>
	[Designer("C1.Win.Map.Design.Designer, C1.Win.Map.4.Design")]
	[LicenseProvider(typeof(LicenseProvider))]
	[Description("Represents a map with tiles and vectors.")]
	[ToolboxBitmap(typeof(C1Map), "C1Map.VisualStudio.11.0.png")]
	public class C1Map : Control, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.FlexMap.INotify, ISupportInitialize
	{
		static C1Map() {
			TypeDescriptor.AddProvider(new DynamizentaToerProvider(typeof(C1Map), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		#region ThemeChange Control

		private class DefaultStyle : Style, ICloneable
		{
			public bool HasAlignment { get; set; } = true;
			public bool HasBackColor { get; set; } = true;
			public bool HasBackColor2 { get; set; } = true;
			public bool HasBorder { get; set; } = true;
			public bool HasFont { get; set; } = true;
			public bool HasForeColor { get; set; } = true;
			public bool HasGradientStyle { get; set; } = true;
			public bool HasStroke { get; set; } = true;
			public string BackColorPath { get; set; } = @"\BackColor";
			public string ForeColorPath { get; set; } = @"\ForeColor";
			public string StrokePath { get; set ; } = @"\Stroke";

			public DefaultStyle(string root)
			{
				Root = root;
			}

			public string Root { get; private set; }

			public object Clone()
			{
				DefaultStyle style = new DefaultStyle(Root);
				style.FromStyle(this);
				style.HasAlignment = HasAlignment;
				style.HasBackColor = HasBackColor;
				style.HasBackColor2 = HasBackColor2;
				style.HasBorder = HasBorder;
				style.HasFont = HasFont;
				style.HasForeColor = HasForeColor;
				style.HasGradientStyle = HasGradientStyle;
				style.HasStroke = HasStroke;
				style.BackColorPath = BackColorPath;
				style.ForeColorPath = ForeColorPath;
				style.StrokePath = StrokePath;
				return style;
			}

			public void FromStyle(Style style)
			{
				Alignment = style.Alignment;
				BackColor = style.BackColor;
				BackColor2 = style.BackColor2;
				Border.Color = style.Border.Color;
				Border.Width = style.Border.Width;
				Border.Style = style.Border.Style;
				Border.RoundRadius.All = style.Border.RoundRadius.All;
				Font = style.Font;
				ForeColor = style.ForeColor;
				this.GradientStyle = style.GradientStyle;
				Stroke.Color = style.Stroke.Color;
				Stroke.Width = style.Stroke.Width;
				Stroke.Style = style.Stroke.Style;
			}

			/// <summary>
			/// Applies a theme to one style. A value on the control is replaced only while it still
			/// equals what was last applied from a theme, so values the user set themselves survive
			/// a theme change. Each branch then records the new theme value, so the next comparison
			/// is made against it.
			/// </summary>
			public void Load(Style style, DefaultStyle defaultStyle, C1ThemeProxy tp)
			{
				if (HasAlignment)
				{
					ContentAlignment alignment = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
					// Compares against this object's own last applied value, not the default. A
					// control value of TopLeft that was last applied as TopLeft gets replaced; one
					// the user changed to Center stays as it is.
					if (style.Alignment == Alignment) style.Alignment = alignment;
					Alignment = alignment;
				}
				if (HasBackColor)
				{
					Color backColor = tp.GetColor(Root + BackColorPath, defaultStyle.BackColor);
					if (style.BackColor == BackColor) style.BackColor = backColor;
					BackColor = backColor;
				}
				if (HasBackColor2)
				{
					Color backColor2 = tp.GetColor(Root + @"\BackColor2", defaultStyle.BackColor2);
					if (style.BackColor2 == BackColor2) style.BackColor2 = backColor2;
					BackColor2 = backColor2;
				}
				if (HasBorder)
				{
					Color color = tp.GetColor(Root + @"\Border\Color", defaultStyle.Border.Color);
					if (style.Border.Color == Border.Color) style.Border.Color = color;
					Border.Color = color;
					// The default border width is read through its Value, so it must be set on
					// defaultStyle. EmptyStyles sets it to 1 wherever HasBorder is on.
					float width = (float)tp.GetDouble(Root + @"\Border\Width", defaultStyle.Border.Width.Value);
					if (style.Border.Width == Border.Width) style.Border.Width = width;
					Border.Width = width;
					// Border.Style is nullable, so a null style on both sides still counts as
					// "unchanged" and gets replaced.
					DashStyle? corner = tp.GetEnum(Root + @"\Border\Style", defaultStyle.Border.Style);
					if (style.Border.Style == Border.Style) style.Border.Style = corner;
					Border.Style = corner;
					// The corner radius comes from the theme key "Corners", directly under Root,
					// not from under "Border".
					int corners = tp.GetInt(Root + @"\Corners", defaultStyle.Border.RoundRadius.All);
					if (style.Border.RoundRadius.All == Border.RoundRadius.All) style.Border.RoundRadius.All = corners;
					Border.RoundRadius.All = corners;
				}
				if (HasFont)
				{
					Font font = tp.GetFont(Root + @"\Font", defaultStyle.Font);
					if (style.Font == Font) style.Font = font;
					Font = font;
				}
				if (HasForeColor)
				{
					Color foreColor = tp.GetColor(Root + ForeColorPath, defaultStyle.ForeColor);
					if (style.ForeColor == ForeColor) style.ForeColor = foreColor;
					ForeColor = foreColor;
				}
				if (HasGradientStyle)
				{
					GradientStyle gradient = tp.GetEnum(Root + @"\GradientStyle", defaultStyle.GradientStyle);
					if (style.GradientStyle == GradientStyle) style.GradientStyle = gradient;
					GradientStyle = gradient;
				}
				if (HasStroke)
				{
					Color strokeColor = tp.GetColor(Root + StrokePath + @"\Color", defaultStyle.Stroke.Color);
					if (style.Stroke.Color == Stroke.Color) style.Stroke.Color = strokeColor;
					Stroke.Color = strokeColor;
					float strokeWidth = (float)tp.GetDouble(Root + StrokePath + @"\Width", defaultStyle.Stroke.Width);
					if (style.Stroke.Width == Stroke.Width) style.Stroke.Width = strokeWidth;
					Stroke.Width = strokeWidth;
					DashStyle strokeStyle = tp.GetEnum(Root + StrokePath + @"\Style", defaultStyle.Stroke.Style);
					if (style.Stroke.Style == Stroke.Style) style.Stroke.Style = strokeStyle;
					Stroke.Style = strokeStyle;
				}
			}
		}

		private class DefaultStyleItem
		{
			public DefaultStyleItem(string root)
			{
				Root = root;
			}

			public string Root { get; private set; }
			public Padding Padding { get; set; }
			public Padding Margin { get; set; }
			public ContentAlignment Alignment { get; set; }
		}

		private class PanStyles : DefaultStyleItem
		{
			public PanStyles(string root)
				: base(root)
			{
				// The pan tool keeps its outline under a theme key named "Border" but stores it in
				// Stroke, so StrokePath points there. It has no alignment, border or font keys.
				Style = new DefaultStyle(Root + @"\Style") { HasAlignment = false, HasBorder = false, HasFont = false, StrokePath = @"\Border" };
				// The marker also ignores ForeColor.
				Marker = new DefaultStyle(Root + @"\Marker") { HasForeColor = false, HasAlignment = false, HasBorder = false, HasFont = false, StrokePath = @"\Border" };
			}

			public DefaultStyle Style { get; set; }

			public DefaultStyle Marker { get; set; }

			/// <summary>
			/// Padding, Margin and Alignment follow the same rule as DefaultStyle.Load. The control
			/// value is replaced only while it equals the previously applied one.
			/// </summary>
			public void Load(MapPanTool pan, PanStyles defaultStyle, C1ThemeProxy tp)
			{
				Padding padding = tp.GetThickness(Root + @"\Padding", defaultStyle.Padding);
				if (pan.Padding == Padding) pan.Padding = padding;
				Padding = padding;
				Padding margin = tp.GetThickness(Root + @"\Margin", defaultStyle.Margin);
				if (pan.Margin == Margin) pan.Margin = margin;
				Margin = margin;
				ContentAlignment alignment = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
				if (pan.Alignment == Alignment) pan.Alignment = alignment;
				Alignment = alignment;
				Style.Load(pan.PanStyle, defaultStyle.Style, tp);
				Marker.Load(pan.MarkerStyle, defaultStyle.Marker, tp);
			}
		}

		private class ZoomStyles : DefaultStyleItem
		{
			public ZoomStyles(string root)
				: base(root)
			{
				// Zoom parts use Border, not Stroke, and take no alignment or font from the theme.
				Button = new DefaultStyle(Root + @"\Button") { HasAlignment = false, HasStroke = false, HasFont = false };
				Track = new DefaultStyle(Root + @"\Track") { HasAlignment = false, HasStroke = false, HasFont = false };
				Thumb = new DefaultStyle(Root + @"\Thumb") { HasAlignment = false, HasStroke = false, HasFont = false };
			}

			public DefaultStyle Button { get; set; }

			public DefaultStyle Track { get; set; }

			public DefaultStyle Thumb { get; set; }

			public void Load(MapZoomTool zoom, ZoomStyles defaultStyle, C1ThemeProxy tp)
			{
				Padding padding = tp.GetThickness(Root + @"\Padding", defaultStyle.Padding);
				if (zoom.Padding == Padding) zoom.Padding = padding;
				Padding = padding;
				Padding margin = tp.GetThickness(Root + @"\Margin", defaultStyle.Margin);
				if (zoom.Margin == Margin) zoom.Margin = margin;
				Margin = margin;
				ContentAlignment alignment = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
				if (zoom.Alignment == Alignment) zoom.Alignment = alignment;
				Alignment = alignment;
				Button.Load(zoom.ButtonStyle, defaultStyle.Button, tp);
				Track.Load(zoom.TrackStyle, defaultStyle.Track, tp);
				Thumb.Load(zoom.ThumbStyle, defaultStyle.Thumb, tp);
			}
		}

		private class ScaleStyles : DefaultStyleItem
		{
			public ScaleStyles(string root)
				: base(root)
			{
				// The scale bar reads its line color into BackColor and its text color into
				// ForeColor, from the theme keys "LineColor" and "TextColor".
				Bar = new DefaultStyle(Root + @"\Bar") { HasBackColor2 = false, HasBorder = false, HasStroke = false, BackColorPath = @"\LineColor", ForeColorPath = @"\TextColor" };
			}

			public DefaultStyle Bar { get; set; }

			public void Load(MapDistanceScale scale, ScaleStyles defaultStyle, C1ThemeProxy tp)
			{
				Padding padding = tp.GetThickness(Root + @"\Padding", defaultStyle.Padding);
				if (scale.Padding == Padding) scale.Padding = padding;
				Padding = padding;
				Padding margin = tp.GetThickness(Root + @"\Margin", defaultStyle.Margin);
				if (scale.Margin == Margin) scale.Margin = margin;
				Margin = margin;
				ContentAlignment alignment = tp.GetEnum(Root + @"\Alignment", defaultStyle.Alignment);
				if (scale.Alignment == Alignment) scale.Alignment = alignment;
				Alignment = alignment;
				Bar.Load(scale.BarStyle, defaultStyle.Bar, tp);
			}
		}

		/// <summary>
		/// The last set of theme values applied to one map, used to tell untouched control values
		/// from user changes. Each map holds its own clone, so a Load never writes into another
		/// map's record.
		/// </summary>
		private class DefaultStyles : DefaultStyleItem, ICloneable
		{
			private static DefaultStyles _emptyStyles;

			private bool _allowLoad = true;

			public DefaultStyles(string root)
				: base(root)
			{
				Pan = new PanStyles(Root + @"\Pan");
				Zoom = new ZoomStyles(Root + @"\Zoom");
				Scale = new ScaleStyles(Root + @"\Scale");
			}

			#region ** properties

			public PanStyles Pan { get; set; }

			public ZoomStyles Zoom { get; set; }

			public ScaleStyles Scale { get; set; }

			#endregion

			#region ** methods

			/// <summary>
			/// Deep copy. Each nested DefaultStyle is cloned, so changing the copy leaves the
			/// shared EmptyStyles untouched. The top-level Alignment and the Pan padding, margin
			/// and alignment are not copied.
			/// </summary>
			public object Clone()
			{
				DefaultStyles styles = new DefaultStyles(Root);
				styles.Padding = Padding;
				styles.Margin = Margin;
				styles.Alignment = Alignment;
				styles.Pan.Style = (DefaultStyle)Pan.Style.Clone();
				styles.Pan.Marker = (DefaultStyle)Pan.Marker.Clone();
				styles.Zoom.Padding = Zoom.Padding;
				styles.Zoom.Margin = Zoom.Margin;
				styles.Zoom.Alignment = Zoom.Alignment;
				styles.Zoom.Button = (DefaultStyle)Zoom.Button.Clone();
				styles.Zoom.Track = (DefaultStyle)Zoom.Track.Clone();
				styles.Zoom.Thumb = (DefaultStyle)Zoom.Thumb.Clone();
				styles.Scale.Padding = Scale.Padding;
				styles.Scale.Margin = Scale.Margin;
				styles.Scale.Alignment = Scale.Alignment;
				styles.Scale.Bar = (DefaultStyle)Scale.Bar.Clone();
				return styles;
			}

			/// <summary>
			/// Takes the current control values as the new "applied" baseline, so a later theme
			/// load replaces them as if a theme had set them.
			/// </summary>
			public void FromControlStyles(C1Map map)
			{
				Padding = map.Viewport.Padding;
				Margin = map.Viewport.Margin;
				Pan.Style.FromStyle(map.PanTool.PanStyle);
				Pan.Marker.FromStyle(map.PanTool.MarkerStyle);
				Zoom.Padding = map.ZoomTool.Padding;
				Zoom.Margin = map.ZoomTool.Margin;
				Zoom.Alignment = map.ZoomTool.Alignment;
				Zoom.Button.FromStyle(map.ZoomTool.ButtonStyle);
				Zoom.Track.FromStyle(map.ZoomTool.TrackStyle);
				Zoom.Thumb.FromStyle(map.ZoomTool.ThumbStyle);
				Scale.Padding = map.DistanceScale.Padding;
				Scale.Margin = map.DistanceScale.Margin;
				Scale.Alignment = map.DistanceScale.Alignment;
				Scale.Bar.FromStyle(map.DistanceScale.BarStyle);
			}

			/// <summary>
			/// EmptyStyles is built with _allowLoad false, so the shared defaults are only read as
			/// fallbacks and never rewritten. Per-map clones keep _allowLoad true, because the
			/// field is not copied by Clone.
			/// </summary>
			public void Load(C1Map control, DefaultStyles defaultStyles, C1ThemeProxy tp)
			{
				if (_allowLoad)
				{
					Padding padding = tp.GetThickness(Root + @"\Common\Padding", defaultStyles.Padding);
					// The viewport only takes padding and margin from the theme's "Common"
					// section.
					if (control.Viewport.Padding == Padding) control.Viewport.Padding = padding;
					Padding = padding;
					Padding margin = tp.GetThickness(Root + @"\Common\Margin", defaultStyles.Margin);
					if (control.Viewport.Margin == Margin) control.Viewport.Margin = margin;
					Margin = margin;
					Pan.Load(control.PanTool, defaultStyles.Pan, tp);
					Zoom.Load(control.ZoomTool, defaultStyles.Zoom, tp);
					Scale.Load(control.DistanceScale, defaultStyles.Scale, tp);
				}
			}
			#endregion

			#region ** static
			/// <summary>
			/// Built lazily once and shared by every map. These values match the ones set in
			/// ResetToDefaultStyle, and both must change together, or a reset control would no
			/// longer count as untouched on the next theme change.
			/// </summary>
			public static DefaultStyles EmptyStyles
			{
				get
				{
					if (_emptyStyles == null)
					{
						// The root is the literal "C1Map". Every theme key is looked up under this
						// prefix.
						_emptyStyles = new DefaultStyles("C1Map") { _allowLoad = false };
						_emptyStyles.Padding = new Padding(3);
						DefaultStyle pan = _emptyStyles.Pan.Style;
						pan.Reset();
						pan.BackColor = Color.FromArgb(243, 243, 243);
						pan.BackColor2 = Color.FromArgb(204, 204, 204);
						pan.GradientStyle = GradientStyle.Vertical;
						pan.Stroke.Color = Color.FromArgb(168, 168, 168);
						pan.Stroke.Width = 1;
						DefaultStyle panMarker = _emptyStyles.Pan.Marker;
						panMarker.Reset();
						panMarker.BackColor = Color.FromArgb(131, 176, 202);
						panMarker.BackColor2 = Color.FromArgb(185, 224, 245);
						panMarker.GradientStyle = GradientStyle.Vertical;
						_emptyStyles.Zoom.Margin = new Padding(20, 70, 0, 0);
						DefaultStyle button = _emptyStyles.Zoom.Button;
						button.Reset();
						button.BackColor = Color.FromArgb(243, 243, 243);
						button.BackColor2 = Color.FromArgb(204, 204, 204);
						button.GradientStyle = GradientStyle.Vertical;
						button.Border.Color = Color.FromArgb(168, 168, 168);
						button.Border.Width = 1;
						button.Border.RoundRadius.All = 3;
						DefaultStyle track = _emptyStyles.Zoom.Track;
						track.Reset();
						track.BackColor = Color.FromArgb(203, 203, 203);
						track.Border.Color = Color.FromArgb(168, 168, 168);
						track.Border.Width = 1;
						track.Border.RoundRadius.All = 3;
						DefaultStyle thumb = _emptyStyles.Zoom.Thumb;
						thumb.Reset();
						thumb.BackColor = Color.FromArgb(243, 243, 243);
						thumb.BackColor2 = Color.FromArgb(131, 176, 202);
						thumb.GradientStyle = GradientStyle.Vertical;
						thumb.Border.Color = Color.FromArgb(138, 176, 198);
						thumb.Border.Width = 1;
						thumb.Border.RoundRadius.All = 3;
						_emptyStyles.Scale.Alignment = ContentAlignment.BottomLeft;
						DefaultStyle scale = _emptyStyles.Scale.Bar;
						scale.Reset();
						scale.BackColor = Color.Black;
					}
					return _emptyStyles;
				}
			}

			#endregion
		}

		private DefaultStyles AppliedStyles { get; set; }
		#endregion

		#region ThemeChange Interface

		/// <summary>
		/// Changes control theme to given theme.
		/// </summary>
		/// <param name="theme">New theme.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			C1ThemeProxy tp = new C1ThemeProxy(theme);
			if (tp == null) ResetToDefaultStyle();
			else {
				// EmptyStyles supplies the fallback for any key the theme does not define.
				// AppliedStyles decides which control values get overwritten.
				AppliedStyles.Load(this, DefaultStyles.EmptyStyles, tp);
			}
		}
		#endregion

		/// <summary>
		/// Shows the about box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		#region Members
		/// <summary>
		/// The minimum zoom value of the C1Map control.
		/// </summary>
		public const double MinZoomValue = 0;

		/// <summary>
		/// The maximum zoom value of the C1Map control.
		/// </summary>
		public const double MaxZoomValue = 20;

        const bool DefAllowZooming = true;
        bool _allowZooming = DefAllowZooming;

        const bool DefAllowTranslating = true;
        bool _allowTranslating = DefAllowTranslating;

        const bool DefUseAntiAliasedGraphics = true;
        bool _useAntiAliasedGraphics = DefUseAntiAliasedGraphics;

		readonly MapViewport _viewport;
		ICoordinateSystem _cs = new GeographicCoordinateSystem();

		readonly TileLayer _tileLayer = new TileLayer();
		readonly MapLayersCollection _layers;
		readonly MapLegendsCollection _legends = new MapLegendsCollection();

		readonly MapDistanceScale _distanceScale;
		readonly MapPanTool _panTool;
		readonly MapZoomTool _zoomTool;

		bool _updating;
		bool _rendered;

		MapRenderer _renderer;
		RenderingContext _context;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructing

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Map"/> class.
		/// </summary>
		public C1Map()
		{
			// license validation
			ProviderInfo.Validate(typeof(C1Map), this);
			// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together make all drawing
			// happen in OnPaint into a buffer. ResizeRedraw repaints the whole map after a resize.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			// Selectable lets the map take focus, which the keyboard handlers need.
			SetStyle(ControlStyles.Selectable, true);
			UpdateStyles();

			InitializeComponent();

			// The child objects need the map reference before they are wired for notification, and
			// the clone of the default styles must exist before any theme call.
			_layers = new MapLayersCollection(this);
			_tileLayer.ParentMap = this;
			_viewport = new MapViewport(this);
			_distanceScale = new MapDistanceScale(this);
			_panTool = new MapPanTool(this);
			_zoomTool = new MapZoomTool(this);
			AppliedStyles = (DefaultStyles)DefaultStyles.EmptyStyles.Clone();

			// Every sub-object reports its changes through INotify.NotifyChanges, which drops the
			// renderer and repaints.
			_legends.SetNotify(this);
			_layers.SetNotify(this);
			_viewport.SetNotify(this);
			_distanceScale.SetNotify(this);
			_panTool.SetNotify(this);
			_zoomTool.SetNotify(this);
			_tileLayer.SetNotify(this);
			_tileLayer.TileSourceChanged += OnTileSourceChanged;
			_panTool.Pan += OnPanToolPan;
			_zoomTool.ZoomChanged += OnZoomToolZoomChanged;
		}

		#endregion

		#region Public Properties

		///<summary>
		/// Gets the default size of the control.
		///</summary>
		protected override Size DefaultSize
		{
			get { return new Size(300, 300); }
		}

		/// <summary>
		/// Gets or sets whether allow change the zoom by user action.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.AllowZooming", "Gets or sets whether allow change the zoom by user action.")]
		[DefaultValue(DefAllowZooming)]
		public bool AllowZooming
		{
			get { return _allowZooming; }
			set
			{
				if (_allowZooming == value) return;
				_allowZooming = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether allow translate the map by user action.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.AllowTranslating", "Gets or sets whether allow translate the map by user action.")]
		[DefaultValue(DefAllowTranslating)]
		public bool AllowTranslating
		{
			get { return _allowTranslating; }
			set
			{
				if (_allowTranslating == value) return;
				_allowTranslating = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether to use anti-aliasing while rendering map graphics.
		/// </summary>
		[DefaultValue(DefUseAntiAliasedGraphics)]
		[C1Category("Appearance")]
		[C1Description("C1Map.UseAntiAliasedGraphics", "Indicates whether to use anti-aliasing while rendering map graphics.")]
		public bool UseAntiAliasedGraphics
		{
			get { return _useAntiAliasedGraphics; }
			set
			{
				if (_useAntiAliasedGraphics == value) return;
				_useAntiAliasedGraphics = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the coordinate system used by this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.CoordinateSystem", "Gets or sets the coordinate system used by this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter("C1.Win.Map.Design.CoordinateSystemConverter, C1.Win.Map.4.Design")]
		[Browsable(false)]   // ignore in property grid
		public ICoordinateSystem CoordinateSystem
		{
			get { return _cs; }
			set
			{
				if (value == null) throw new ArgumentNullException();
				_cs = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Only serialized when it is not a default geographic system. A projected or customized
		/// system is always written out.
		/// </summary>
		private bool ShouldSerializeCoordinateSystem()
		{
			GeographicCoordinateSystem gcs = _cs as GeographicCoordinateSystem;
			return gcs == null || !gcs.IsDefault;
		}

		private void ResetCoordinateSystem()
		{
			CoordinateSystem = new GeographicCoordinateSystem();
		}

		/// <summary>
		/// Gets the the viewport settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.Viewport", "Gets the the viewport settings for this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapViewport Viewport
		{
			get { return _viewport; }
		}

		private bool ShouldSerializeViewport()
		{
			return _viewport.ShouldSerialize();
		}

		private void ResetViewport()
		{
			_viewport.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the tile layer settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.TileLayer", "Gets the tile layer settings for this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TileLayer TileLayer
		{
			get { return _tileLayer; }
		}

		private bool ShouldSerializeTileLayer()
		{
			return _tileLayer.ShouldSerialize();
		}

		private void ResetTileLayer()
		{
			_tileLayer.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the collection of map layers displayed in this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.Layers", "Gets the collection of map layers displayed in this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("C1.Win.Map.Design.MapLayersCollectionEditor, C1.Win.Map.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapLayersCollection Layers
		{
			get { return _layers; }
		}

		private bool ShouldSerializeLayers()
		{
			return _layers != null && _layers.Count > 0;
		}

		private void ResetLayers()
		{
			_layers.Clear();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the collection of legends displayed in this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.Legends", "Gets the collection of legends displayed in this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor("C1.Win.Map.Design.MapLegendsCollectionEditor, C1.Win.Map.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapLegendsCollection Legends
		{
			get { return _legends; }
		}

		private bool ShouldSerializeLegends()
		{
			return _legends != null && _legends.Count > 0;
		}

		private void ResetLegends()
		{
			_legends.Clear();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the distance scale settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.DistanceScale", "Gets the distance scale settings for this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapDistanceScale DistanceScale
		{
			get { return _distanceScale; }
		}

		private bool ShouldSerializeDistanceScale()
		{
			return _distanceScale.ShouldSerialize();
		}

		private void ResetDistanceScale()
		{
			_distanceScale.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the pan tool settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.PanTool", "Gets the pan tool settings for this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapPanTool PanTool
		{
			get { return _panTool; }
		}

		private bool ShouldSerializePanTool()
		{
			return _panTool.ShouldSerialize();
		}

		private void ResetPanTool()
		{
			_panTool.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets the zoom tool settings for this C1Map.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.ZoomTool", "Gets the zoom tool settings for this C1Map.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapZoomTool ZoomTool
		{
			get { return _zoomTool; }
		}

		private bool ShouldSerializeZoomTool()
		{
			return _zoomTool.ShouldSerialize();
		}

		private void ResetZoomTool()
		{
			_zoomTool.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Defines whether the map will be scrolled to west or east endlessly.
		/// </summary>
		[C1Category("Map")]
		[C1Description("C1Map.HorizontalLoop", "Defines whether the map will be scrolled to west or east endlessly.")]
		[DefaultValue(false)]
		public bool HorizontalLoop { get; set; }

		#endregion


		/// <summary>
		/// Gets or sets the System.Net.WebProxy instance used to download tile images.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public WebProxy Proxy { get; set; }

		#region Events

		/// <summary>
		/// Occurs when a new tile image has been loaded.
		/// </summary>
		public event EventHandler TileLoaded;

		internal void OnTileLoaded() {
			if(TileLoaded != null) TileLoaded(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the zoom level of this C1Map changes.
		/// </summary>
		public event EventHandler<EventArgs> ZoomChanged;

		internal void OnZoomChanged() {
			if(ZoomChanged != null) ZoomChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the center of this C1Map changes.
		/// </summary>
		public event EventHandler<EventArgs> CenterChanged;

		internal void OnCenterChanged() {
			if(CenterChanged != null) CenterChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Styling

		/// <summary>
		/// Resets all map stylings by the C1Map&apos;s theme.
		/// </summary>
		/// <remarks>
		/// Unlike the ThemeChanged() which is invoked automatically after applying theme (visually) to this C1Map, you can call this method to reset style(s) undo changed with the code, or with options in the design-time smart tag property.
		/// </remarks>
		public void ResetToDefaultStyle()
		{
			// The updating flag keeps every property set below from rebuilding the renderer on its
			// own.
			BeginUpdate();
			// viewport
			_viewport.Padding = new Padding(3);
			// pan tool
			_panTool.Reset();
			Style panStyle = _panTool.PanStyle;
			panStyle.BackColor = Color.FromArgb(243, 243, 243);
			panStyle.BackColor2 = Color.FromArgb(204, 204, 204);
			panStyle.GradientStyle = GradientStyle.Vertical;
			panStyle.Stroke.Color = Color.FromArgb(168, 168, 168);
			panStyle.Stroke.Width = 1f;
			Style markerStyle = _panTool.MarkerStyle;
			markerStyle.BackColor = Color.FromArgb(131, 176, 202);
			markerStyle.BackColor2 = Color.FromArgb(185, 224, 245);
			markerStyle.GradientStyle = GradientStyle.Vertical;
			// zoom tool
			_zoomTool.Reset();
			// These defaults must match DefaultStyles.EmptyStyles.
			_zoomTool.Margin = new Padding(20, 70, 0, 0);
			Style buttonStyle = _zoomTool.ButtonStyle;
			buttonStyle.BackColor = Color.FromArgb(243, 243, 243);
			buttonStyle.BackColor2 = Color.FromArgb(204, 204, 204);
			buttonStyle.GradientStyle = GradientStyle.Vertical;
			buttonStyle.Border.Color = Color.FromArgb(168, 168, 168);
			buttonStyle.Border.Width = 1;
			buttonStyle.Border.RoundRadius.All = 3;
			Style trackStyle = _zoomTool.TrackStyle;
			trackStyle.BackColor = Color.FromArgb(203, 203, 203);
			trackStyle.Border.Color = Color.FromArgb(168, 168, 168);
			trackStyle.Border.Width = 1;
			trackStyle.Border.RoundRadius.All = 3;
			Style thumbStyle = _zoomTool.ThumbStyle;
			thumbStyle.BackColor = Color.FromArgb(243, 243, 243);
			thumbStyle.BackColor2 = Color.FromArgb(131, 176, 202);
			thumbStyle.GradientStyle = GradientStyle.Vertical;
			thumbStyle.Border.Color = Color.FromArgb(138, 176, 198);
			thumbStyle.Border.Width = 1;
			thumbStyle.Border.RoundRadius.All = 3;
			// distance scale
			_distanceScale.Reset();
			_distanceScale.Alignment = ContentAlignment.BottomLeft;
			Style scaleBarStyle = _distanceScale.BarStyle;
			scaleBarStyle.BackColor = Color.Black;
			// Records the reset values as the applied baseline, so the next theme change may
			// overwrite them.
			AppliedStyles.FromControlStyles(this);
			EndUpdate();
		}
		#endregion

		#region Methods(Import&Export)

		/// <summary>
		/// Outputs current map content to a Metafile.
		/// </summary>
		/// <param name="loadTileAsync">Indicates whether to render tile images like during normal drawing (using images from cache and downloading missing ones) or just output cached tile images.</param>
		/// <returns>A Metafile image.</returns>
		public Metafile GetMetafile(bool loadTileAsync)
		{
			// A metafile needs a reference device context. A 1x1 bitmap supplies one, and the DC
			// is released before anything is drawn into the metafile.
			Metafile metafile = null;
			Rectangle rect = new Rectangle(Point.Empty, Size);

			using (Bitmap dummyBitmap = new Bitmap(1, 1)) {
				using (Graphics graphics = Graphics.FromImage(dummyBitmap)) {
					IntPtr hdc = graphics.GetHdc();
					try {
						// EmfPlusDual records both GDI+ and plain GDI records, so readers without
						// GDI+ can still play the file back.
						metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
					} finally {
						graphics.ReleaseHdc(hdc);
					}
				}
			}
			using (Graphics graphics = Graphics.FromImage(metafile)) {
				SaveToGraphics(graphics, loadTileAsync, rect, true);
			}
			return metafile;
		}

		/// <summary>
		/// Outputs current map content to a Bitmap.
		/// </summary>
		/// <param name="loadTileAsync">Indicates whether to render tile images like during normal drawing (using images from cache and downloading missing ones) or just output cached tile images.</param>
		/// <returns>A Bitmap image.</returns>
		public Image GetBitmap(bool loadTileAsync)
		{
			Rectangle rect = new Rectangle(Point.Empty, Size);
			// The caller owns the returned bitmap and is responsible for disposing it.
			Bitmap bmpDest = new Bitmap(Width, Height);
			using (Graphics graphics = Graphics.FromImage(bmpDest)) {
				SaveToGraphics(graphics, loadTileAsync, rect, false);
			}
			return bmpDest;
		}

		private void SaveToGraphics(Graphics g, bool loadTileAsync, Rectangle rect, bool mergeTiles)
		{
			// A transparent BackColor leaves the image background transparent instead of filled.
			if (!C1Colors.IsTransparent(BackColor)) {
				using (SolidBrush backBrush = new SolidBrush(BackColor)) {
					g.FillRectangle(backBrush, rect);
				}
			}
			// When true, the live renderer and context are used, with their cache and downloads.
			// Otherwise a separate renderer and a SimpleMapDevice draw only cached tiles and leave
			// the on-screen state untouched.
			if (loadTileAsync) {
				RenderToGraphic(g, rect, mergeTiles);
			}
			else {
				if (UseAntiAliasedGraphics) {
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				}
				MapRenderer renderer = new MapRenderer(this);
				SimpleMapDevice device = new SimpleMapDevice(this, g);
				device.MergeTiles = mergeTiles;
				RenderingContext context = new RenderingContext(device);
				context.RightToLeft = RightToLeft == RightToLeft.Yes;
				renderer.Render(context, rect);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Suspends updates of the control. 
		/// </summary>
		public void BeginUpdate()
		{
			_updating = true;
		}

		/// <summary>
		/// Resumes updates of the control.
		/// </summary>
		public void EndUpdate()
		{
			EndUpdate(true);
		}

		/// <summary>
		/// Resumes updates of the control.
		/// </summary>
		/// <param name="repaint"><b>true</b> to refresh the control; otherwise, <b>false</b>.</param>
		public void EndUpdate(bool repaint)
		{
			_updating = false;
			ResetRenderer();
			if (repaint) Invalidate();
		}

		/// <summary>
		/// Calculate hit test info from a screen point.
		/// </summary>
		/// <param name="point">A screen point.</param>
		/// <returns>A MapHitTestInfo object or <b>null</b> if nothing was hitted.</returns>
		public HitTestInfo HitTest(Point point)
		{
			// Returns null until a paint has created the renderer and context. Map items are
			// tested before vector shapes, so an item drawn over a vector wins.
			if (_renderer == null) return null;

			RenderingContext.SubItemEntry mapItemInfo = _context.HitTestMapItems(point);
			if (mapItemInfo != null) {
				return new HitTestInfo(mapItemInfo.Item, point);
			}
			C1.FlexMap.HitTestInfo flexMapHitTestInfo = _renderer.FlexMap.HitTest(_context.Device, (C1.Win.Interop.Point)point);
			if (flexMapHitTestInfo != null) {
				// A vector hit only counts when its vector carries a VectorItem tag. The layer tag
				// may still be null.
				MapLayer layerTag = flexMapHitTestInfo.Layer.Tag as MapLayer;
				VectorItem vectorTag = flexMapHitTestInfo.Vector.Tag as VectorItem;
				if (vectorTag != null) {
					return new HitTestInfo(layerTag, vectorTag, point);
				}
			}
			return null;
		}

		/// <summary>
		/// To calculate a good framework when using tracking function, 
		/// and set the zoom and center of this C1Map to the output parameters.
		/// </summary>
		/// <param name="zoom">new zoom</param>
		/// <param name="center">new center</param>
		public bool CalculateAutoZoomCenter(out double zoom, out C1.Win.Interop.Point center)
		{
			// The renderer may be created here before any paint, only to read its viewport bounds.
			if (_renderer == null) _renderer = new MapRenderer(this);
			C1FlexMap flexMap = _renderer.FlexMap;

			Rect bounds = Rect.Empty;
			bool first = true;
			// The first item bounds replace Rect.Empty instead of being unioned with it, so the
			// origin is never pulled into the extent.
			Action<Rect> func = rect => {
				if (first) {
					first = false;
					bounds = rect;
				}
				else {
					bounds = Rect.Union(bounds, rect);
				}
			};

			// Only visible layers marked for tracking count, and within them only visible, tracked
			// items with a non-empty geometry.
			var source =
				from l in Layers.OfType<VectorLayer>()
				where l.Visible && l.Track
				select l;

			foreach (VectorLayer layer in source) {
				foreach (VectorItem item in layer.Items) {
					if (item.Visible && item.Track) {
						GeoGeometry geo = item.Geometry;
						if (geo != null && !geo.IsEmpty) {
							func(geo.Bounds);
						}
					}
				}
			}

			// With nothing to track, the current center and zoom are returned unchanged, along
			// with false.
			if (bounds.IsEmpty) {
				center = _viewport.Center;
				zoom = _viewport.Zoom;
				return false;
			}

			C1.Win.Interop.Point tl = _cs.Project(bounds.TopLeft);
			C1.Win.Interop.Point br = _cs.Project(bounds.BottomRight);
			Size zoomSize = _viewport.ZoomSize;
			C1.Win.Interop.Point left = new C1.Win.Interop.Point(0, 0);
			// The viewport size in units of one zoom-0 map size. A 512-pixel-wide viewport with a
			// ZoomSize of 256 gives 2.
			C1.Win.Interop.Point right = new C1.Win.Interop.Point((double)flexMap.ViewportBounds.Width / zoomSize.Width, (double)flexMap.ViewportBounds.Height / zoomSize.Height);
			// The scale factor that fits the projected extent. A span of 0.25 projected units with
			// right.X = 2 gives 8.
			double zoomX = Math.Abs(right.X - left.X) / Math.Abs(br.X - tl.X);
			double zoomY = Math.Abs(right.Y - left.Y) / Math.Abs(br.Y - tl.Y);
			zoom = Math.Min(zoomX, zoomY);
			// The smaller factor keeps both axes inside the view, and log2 turns it into a zoom
			// level. A factor of 8 gives zoom 3, which is then clamped to MinZoom..MaxZoom.
			zoom = Math.Max(_viewport.MinZoom, Math.Log(zoom, 2));
			zoom = Math.Min(zoom, _viewport.MaxZoom);
			// The center is the midpoint in projected space, mapped back to geographic
			// coordinates.
			C1.Win.Interop.Point middle = new C1.Win.Interop.Point((tl.X + br.X) / 2, (tl.Y + br.Y) / 2);
			center = _cs.Unproject(middle);
			return true;
		}

		/// <summary>
		/// Translates the specified offset from the current center of this C1Map.
		/// </summary>
		/// <param name="dx">x offset.</param>
		/// <param name="dy">y offset.</param>
		public void Translate(float dx, float dy)
		{
			// Before the first paint there is no renderer, so the call throws. After a paint, a
			// renderer dropped by NotifyChanges makes the call a silent no-op until the next paint
			// rebuilds it.
			if (_renderer == null) {
				if (_rendered) return;
				throw new InvalidOperationException(Strings.C1Map.ValidAfterRender);
			}
			_renderer.FlexMap.Translate(dx, dy);
			// The viewport is synced from the renderer's resulting zoom and center, and the map
			// repaints only when they actually changed. Every navigation path follows this
			// pattern.
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();
		}

		/// <summary>
		/// Make the specified screen location centered in this C1Map.
		/// </summary>
		/// <param name="position">The specified screen position.</param>
		public void CenterTo(Point position)
		{
			if (_renderer == null) {
				if (_rendered) return;
				throw new InvalidOperationException(Strings.C1Map.ValidAfterRender);
			}
			// The screen point is converted with the current zoom and center, before the center
			// moves.
			C1.Win.Interop.Point center = _renderer.FlexMap.ScreenToGeographic((C1.Win.Interop.Point)position);
			_renderer.FlexMap.Center = center;
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();
		}

		/// <summary>
		/// Sets the zoom specified positive or negative increment and the center position of this C1Map.
		/// </summary>
		/// <param name="zoomDelta">The incrementation of zoom value (should be positive or negative).</param>
		/// <param name="position">The specified screen position to calculate new center.</param>
		public void ZoomAt(double zoomDelta, Point position)
		{
			if (_renderer == null) {
				if (_rendered) return;
				throw new InvalidOperationException(Strings.C1Map.ValidAfterRender);
			}
			_renderer.FlexMap.ZoomDelta(zoomDelta, (C1.Win.Interop.Point)position);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();
		}

		/// <summary>
		/// Sets the given zoom value and center of this C1Map.
		/// </summary>
		/// <param name="zoom">The zoom value to be set.</param>
		/// <param name="center">The center value to be set.</param>
		public void SetZoomCenter(double zoom, C1.Win.Interop.Point center)
		{
			if (_renderer == null) {
				if (_rendered) return;
				throw new InvalidOperationException(Strings.C1Map.ValidAfterRender);
			}
			// Zoom is set before Center, so the center is applied at the new zoom. The renderer
			// may adjust both, and the viewport stores what it ends up with.
			_renderer.FlexMap.Zoom = zoom;
			_renderer.FlexMap.Center = center;
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();
		}

		/// <summary>
		/// Calculates a screen position to a geographic position using the C1Map's coordinate system.
		/// </summary>
		/// <param name="point">Screen position.</param>
		public C1.Win.Interop.Point ScreenToGeographic(C1.Win.Interop.Point point)
		{
			// These conversions may create the renderer and context on demand. The results depend
			// on the zoom and center the renderer currently holds.
			EnsureRender();
			return _renderer.FlexMap.ScreenToGeographic(point);
		}

		/// <summary>
		/// Calculates a geographic position to a screen position using the C1Map's coordinate system.
		/// </summary>
		/// <param name="longLat">Geographic position.</param>
		public C1.Win.Interop.Point GeographicToScreen(C1.Win.Interop.Point longLat)
		{
			EnsureRender();
			return _renderer.FlexMap.GeographicToScreen(longLat);
		}

		/// <summary>
		/// Calculates a screen position to a ILogicCoordinateSystemPoint using the C1Map's coordinate system
		/// </summary>
		public C1.Win.Interop.Point ScreenToLogic(C1.Win.Interop.Point point)
		{
			EnsureRender();
			return _renderer.FlexMap.ScreenToLogic(point);
		}

		/// <summary>
		/// Calculates a ILogicCoordinateSystemPoint to a screen position using the C1Map's coordinate system
		/// </summary>
		public C1.Win.Interop.Point LogicToScreen(C1.Win.Interop.Point point)
		{
			EnsureRender();
			return _renderer.FlexMap.LogicToScreen(point);
		}

		/// <summary>
		/// Calculates a geographic position to a ILogicCoordinateSystemPoint using the C1Map's coordinate system
		/// </summary>
		public C1.Win.Interop.Point GeographicToLogic(C1.Win.Interop.Point longLat)
		{
			EnsureRender();
			return _renderer.FlexMap.GeographicToLogic(longLat);
		}

		/// <summary>
		/// Calculates a ILogicCoordinateSystemPoint to a geographic position using the C1Map's coordinate system
		/// </summary>
		public C1.Win.Interop.Point LogicToGeographic(C1.Win.Interop.Point point)
		{
			EnsureRender();
			return _renderer.FlexMap.LogicToGeographic(point);
		}

		#endregion

		#region Control event handlers

		/// <summary>
		/// Determines if the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values.</param>
		/// <returns><b>true</b> if the specified key is a regular input key; otherwise, <b>false</b>.</returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys would otherwise be used for focus navigation and never reach OnKeyDown.
			// The HasFlag test also matches arrows combined with modifiers.
			if (keyData.HasFlag(Keys.Up) || keyData.HasFlag(Keys.Down) || keyData.HasFlag(Keys.Left) || keyData.HasFlag(Keys.Right)) return true;
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Raises the <see cref="Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs" /> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled) return;
			if (_renderer == null) return;

			// A zoom key takes precedence. Translation is tried only when the key is not a zoom
			// key or zooming is disabled.
			if (!TryZoomByKey(e)) TryTranslateByKey(e);
		}

		private bool TryZoomByKey(KeyEventArgs e)
		{
			if (!_allowZooming) return false;

			double zoomDelta = 0;
			switch (e.KeyCode) {
				case Keys.OemMinus: zoomDelta = -1; break;
				case Keys.Oemplus: zoomDelta = 1; break;
				default: return false;
			}

			_renderer.FlexMap.ZoomDelta(zoomDelta);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();

			return true;
		}

		private bool TryTranslateByKey(KeyEventArgs e)
		{
			if (!_allowTranslating) return false;

			int dx = 0;
			int dy = 0;
			bool ctrlDown = e.Modifiers.HasFlag(Keys.Control);
			switch (e.KeyCode) {
				// A positive dy moves the map content down, so Up reveals what lies north. Ctrl
				// moves a whole client height instead of 10 pixels.
				case Keys.Up: dy = ctrlDown ? ClientSize.Height : 10; break;
				case Keys.Down: dy = ctrlDown ? -ClientSize.Height : -10; break;
				case Keys.Left: dx = ctrlDown ? ClientSize.Width : 10; break;
				case Keys.Right: dx = ctrlDown ? -ClientSize.Width : -10; break;
				default: return false;
			}

			_renderer.FlexMap.Translate(dx, dy);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();

			return true;
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Focus is read before Focus() is called. A click that brings focus forces a repaint
			// so the focus rectangle appears, even when no map item handled the click.
			bool focused = Focused;
			if (!focused) Focus();
			if (_context == null) return;

			MapMouseEventArgs args = new MapMouseEventArgs(e);
			_context.DoMouseDown(args);
			// && binds tighter than ||, so the repaint happens when focus was just gained, or when
			// the click was handled and asks for a repaint.
			if (!focused || args.Handled && args.ShouldRepaint) Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_context == null) return;

			MapMouseEventArgs args = new MapMouseEventArgs(e);
			_context.DoMouseMove(args);
			if (args.Handled && args.ShouldRepaint) Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_context == null) return;

			MapMouseEventArgs args = new MapMouseEventArgs(e);
			_context.DoMouseUp(args);
			if (args.Handled && args.ShouldRepaint) Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.Click"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (_context == null) return;

			MapEventArgs args = new MapEventArgs();
			_context.DoMouseClick(args);
			if (args.Handled && args.ShouldRepaint) Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseWheel"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (_renderer == null || !_allowZooming) return;

			Point position = e.Location;
			// Standard notches are 120, so one notch zooms by 0.24 levels around the cursor.
			// Negative deltas zoom out.
			_renderer.FlexMap.ZoomDelta(e.Delta / 500.0, (C1.Win.Interop.Point)position);
			if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			if (_context == null) return;
			Invalidate();
		}


		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			if (_context == null) return;

			MapEventArgs args = new MapEventArgs();
			// Lets interactive items end any in-progress state before the map repaints without the
			// focus rectangle.
			_context.DoLostFocus(args);
			Invalidate();
		}

		private void ResetRenderer()
		{
			_renderer = null;
		}

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">An <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The tile cache is not merged during a normal paint. Merging is only requested for
			// the metafile export.
			RenderToGraphic(e.Graphics, new RectangleF(0, 0, Width, Height), false);
		}
		#endregion

		#region Methods(Render)

		private void RenderToGraphic(Graphics g, RectangleF rect, bool mergeTiles)
		{
			// Set before anything else, so the navigation methods no longer throw once a paint has
			// been attempted.
			_rendered = true;
			EnsureRender();
			// The shared context is reused for each paint. The device, direction and Graphics are
			// reassigned every time, because exports use the same context.
			_context.Device.MergeTiles = mergeTiles;
			_context.RightToLeft = RightToLeft == RightToLeft.Yes;
			_context.Graphics = g;
			if (_useAntiAliasedGraphics) {
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			try {
				_renderer.Render(_context, rect);
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine(ex.ToString());
			}
			// draw focus
			if (Focused) {
				Rectangle focusRect = ClientRectangle;
				// Inset by 2 pixels so the focus rectangle sits inside the control edge.
				focusRect.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(g, focusRect);
			}
		}

		private void EnsureRender()
		{
			if (_renderer == null) {
				_renderer = new MapRenderer(this);
			}
			// The context and its device outlive the renderer. NotifyChanges drops only the
			// renderer, so tile images already downloaded stay with the device.
			if (_context == null) {
				var device = new NormalMapDevice(this);
				// Each downloaded tile raises TileLoaded and repaints, so tiles appear as they
				// arrive.
				device.TileLoad += (sender, eArgs) => {
					OnTileLoaded();
					Invalidate();
				};
				_context = new RenderingContext(device);
			}
		}

		private void OnTileSourceChanged(object sender, EventArgs eArgs) {
			if (_context == null) return;
			// Tiles cached from the old source would be wrong for the new one. Without a context
			// there is no cache to clear.
			_context.Device.ClearTileCache();
		}

		private void OnPanToolPan(object sender, PanEventArgs e) {
			Translate(e.X, e.Y);
		}

		private void OnZoomToolZoomChanged(object sender, ZoomEventArgs e) {
			if (_renderer == null) return;
			// The tool reports an absolute zoom, which is turned into a delta against the
			// renderer. Differences of 0.01 or less are ignored, so the echo of a zoom the map
			// already has does not zoom again.
			double delta = e.Zoom - _renderer.FlexMap.Zoom;
			if (Math.Abs(delta) > 0.01) {
				_renderer.FlexMap.ZoomDelta(delta);
				if (_viewport.InternalSetZoomCenter(_renderer.FlexMap.Zoom, _renderer.FlexMap.Center)) Invalidate();
			}
		}

		#endregion

		#region ISupportInitialize implementation

		void ISupportInitialize.BeginInit()
		{
			BeginUpdate();
		}

		void ISupportInitialize.EndInit()
		{
			// After designer initialization the renderer is rebuilt lazily from the final property
			// values. No repaint is forced here.
			ResetRenderer();
			EndUpdate(false);
		}

		#endregion

		#region INotifyChanges

		/// <summary>
		/// Notify parent control of changes.
		/// </summary>
		void INotify.NotifyChanges()
		{
			NotifyChanges();
		}

		private void NotifyChanges()
		{
			// While updating, changes are ignored here. EndUpdate resets the renderer, so a change
			// made between BeginUpdate and EndUpdate reaches it on the next paint.
			if (_updating) return;
			ResetRenderer();
			Invalidate();
		}
		#endregion

		#region Dispose

		/// <summary>
		/// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
