namespace C1.Win.C1Gauge
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Runtime.InteropServices;

	using C1.Util.Licensing;

	using C1.Win.C1Gauge.Design;
	using C1.Win.C1Gauge.Localization;

	/// <summary>
	/// Use the C1Gauge control to create indicator Gauges for your Windows-based applications.
	/// </summary>
	[LicenseProvider]
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Designer(typeof(C1GaugeDesigner))]
    [
		ToolboxItem(true),
		ToolboxBitmap(typeof(C1Gauge), "C1Gauge.png"),
		DefaultProperty("Gauges"),
		C1Description("C1Gauge", "Container control for VelteNor Gauges.")
    ]

	public class C1Gauge : Control, IStyledElement, ISupportInitialize
	{
		#region private fields

		private GaugeContainer2 _core;
		private string _cachedStatusText = string.Empty;
		private object _hotElement;
		private bool _suppressStatus;

		private EventHandler _statusSuppressed;
		private EventHandler _hotElementChanged;
		private EventHandler _launchEditor;

		private DrawFocusEventHandler _drawFocus;
		private ItemEventHandler _itemClick;
		private ItemEventHandler _itemDoubleClick;
		private ItemEventHandler _itemMouseEnter;
		private ItemEventHandler _itemMouseLeave;
		private ItemMouseEventHandler _itemMouseMove;
		private ItemMouseEventHandler _itemMouseDown;
		private ItemMouseEventHandler _itemMouseUp;
		private ItemEventHandler _itemStateChanged;

		#endregion

		/// <summary>
		/// Selectable is off by default, so the control does not take focus unless the Selectable
		/// property is set.
		/// </summary>
		private void InternalInitialize()
		{
			Licenser.Initialize(typeof(C1Gauge), this);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.Selectable, false);
			_core = new GaugeContainer2(this);
			_core.IsRepaintEnabled(false);
		}

		#region public constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Gauge"/> control.
		/// </summary>
		public C1Gauge()
		{
			InternalInitialize();
		}

		#endregion

		#region protected methods

		/// <summary>
		/// The container is reset only on explicit disposal, not during finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_core.Reset();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region public load/save methods

		/// <summary>
		/// Loads the entire control from the specified file.
		/// </summary>
		/// <param name="fileName">A file containing control's data in XML format along with control's XML schema (.xsd).</param>
		public void Load(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			Load(doc);
		}

		/// <summary>
		/// Loads the entire control from the specified stream.
		/// </summary>
		/// <param name="stream">A stream containing control's data in XML format along with control's XML schema (.xsd).</param>
		public void Load(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			Load(doc);
		}

		/// <summary>
		/// Loads the entire control from the XML Document Object Model (DOM).
		/// </summary>
		/// <param name="doc">A XML XmlDocument object which may contain control's data in XML format along with control's XML schema.</param>
		public void Load(XmlDocument doc)
		{
			_core.LoadContainer(doc);
		}

		/// <summary>
		/// Saves the entire control into specified file.
		/// </summary>
		/// <param name="fileName">Output file.</param>
		public void Save(string fileName)
		{
			Save(fileName, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves the entire control into specified file.
		/// </summary>
		/// <param name="fileName">Output file.</param>
		/// <param name="encoding">Specifies the encoding of the file where the control data should be saved to.</param>
		public void Save(string fileName, System.Text.Encoding encoding)
		{
			_core.SaveContainerToFile(fileName, encoding);
		}

		/// <summary>
		/// Saves the entire control into specified stream.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		public void Save(Stream stream)
		{
			Save(stream, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves the entire control into specified stream.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		/// <param name="encoding">Specifies the encoding of the file where the control data should be saved to.</param>
		public void Save(Stream stream, System.Text.Encoding encoding)
		{
			_core.SaveContainerToStream(stream, encoding);
		}

		/// <summary>
		/// Saves the entire control into specified XML writer.
		/// </summary>
		/// <param name="writer">The destination XML writer.</param>
		public void Save(XmlWriter writer)
		{
			_core.WriteContainer(writer);
		}

		/// <summary>
		/// Loads all gauge items settings (not the item bindings and custom items) from the specified file.
		/// </summary>
		/// <param name="fileName">A file containing control's data in XML format along with control's XML schema (.xsd).</param>
		public void LoadView(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			LoadView(doc);
		}

		/// <summary>
		/// Loads all gauge items settings (not the item bindings and custom items) from the specified stream.
		/// </summary>
		/// <param name="stream">A stream containing control's data in XML format along with control's XML schema (.xsd).</param>
		public void LoadView(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			LoadView(doc);
		}

		/// <summary>
		/// Loads all gauge items settings (not the item bindings and custom items) from the XML Document Object Model (DOM).
		/// </summary>
		/// <param name="doc">A XML XmlDocument object which may contain control's data in XML format along with control's XML schema.</param>
		public void LoadView(XmlDocument doc)
		{
			_core.LoadViewDocument(doc);
		}

		/// <summary>
		/// Saves all gauge items settings (not the item bindings and custom items) into specified file.
		/// </summary>
		/// <param name="fileName">Output file.</param>
		public void SaveView(string fileName)
		{
			SaveView(fileName, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves all gauge items settings (not the item bindings and custom items) into specified file.
		/// </summary>
		/// <param name="fileName">Output file.</param>
		/// <param name="encoding">Specifies the encoding of the file where the control data should be saved to.</param>
		public void SaveView(string fileName, System.Text.Encoding encoding)
		{
			_core.SaveViewToFile(fileName, encoding);
		}

		/// <summary>
		/// Saves all gauge items settings (not the item bindings and custom items) into specified stream.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		public void SaveView(Stream stream)
		{
			SaveView(stream, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves all gauge items settings (not the item bindings and custom items) into specified stream.
		/// </summary>
		/// <param name="stream">Output stream.</param>
		/// <param name="encoding">Specifies the encoding of the file where the control data should be saved to.</param>
		public void SaveView(Stream stream, System.Text.Encoding encoding)
		{
			_core.SaveViewToStream(stream, encoding);
		}

		/// <summary>
		/// Saves the all gauge items settings (not the item bindings and custom items) into specified XML writer.
		/// </summary>
		/// <param name="writer">The destination XML writer.</param>
		public void SaveView(XmlWriter writer)
		{
			_core.WriteView(writer);
		}
		#endregion
		#region ISupportInitialize methods

		void ISupportInitialize.BeginInit()
		{
			_core.IsRepaintEnabled(true);
		}

		/// <summary>
		/// Turns the container flag off again and rebuilds every cached image once all designer-set
		/// properties are applied.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_core.IsRepaintEnabled(false);

			_core.RefreshAll();
		}

		#endregion

		#region IStyledElement

		Font IStyledElement.Font
		{
			get { return Font; }
		}

		Color IStyledElement.ForeColor
		{
			get { return ForeColor; }
		}

		Color IStyledElement.BackColor
		{
			get { return BackColor; }
		}

		void IStyledElement.Invalidate()
		{
			Invalidate();
		}

		#endregion
		#region internal properties

		/// <summary>
		/// Gets the brush to be used for rendering of the selection on hot shapes.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			TypeConverter(typeof(GenericExpandableConverter)),
			C1Description("C1Gauge.HotBrush", "Specifies the properties of a brush to paint selection on the hot item."),
			C1Category("Design")
		]
		public C1GaugeHotBrush HotBrush
		{
			get { return _core.HotBrush(); }
		}

		protected bool ShouldSerializeHotBrush()
		{
			return _core.HasHotBrush();
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string CachedStatusText
		{
			get { return _cachedStatusText; }
			set { _cachedStatusText = value; }
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public event EventHandler StatusSuppressed
		{
			add { _statusSuppressed += value; }
			remove { _statusSuppressed -= value; }
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
        public bool SuppressStatus
		{
			get { return _suppressStatus; }
			// Turning suppression on also clears the pressed and hot items, then raises
			// StatusSuppressed. Turning it off only stores the flag.
			set
			{
				_suppressStatus = value;
				if (value)
				{
					SetHotItem(null);
					HotElement = null;
					if (_statusSuppressed != null)
						_statusSuppressed(this, EventArgs.Empty);
				}
			}
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public event EventHandler HotElementChanged
		{
			add { _hotElementChanged += value; }
			remove { _hotElementChanged -= value; }
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object HotElement
		{
			get { return _hotElement; }
			set
			{
				// Change notification fires only when a different reference is assigned.
				if (_hotElement != value)
				{
					_hotElement = value;
					if (_hotElementChanged != null)
						_hotElementChanged(this, EventArgs.Empty);
				}
			}
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public event EventHandler LaunchEditor
		{
			add { _launchEditor += value; }
			remove { _launchEditor-= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnLaunchEditor()
		{
			if (_launchEditor != null)
				_launchEditor(this, EventArgs.Empty);
		}

		#endregion
		#region public properties

		/// <summary>
		/// Gets or sets an arbitrary info which can be associated 
		/// with control's serialized view (see <see cref="o:LoadView"/> and 
		/// <see cref="o:SaveView"/> methods). Similar to 
		/// <see cref="o:System.Windows.Forms.Control.Tag"/> property, which does
		/// not participate in serialization, and supplied for convenience.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public long ViewTag
		{
			get { return _core.ContainerId(); }
			set { _core.ContainerId(value); }
		}

		/// <summary>
		/// Gets a collection of the Gauge owned by the C1Gauge control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("C1Gauge.Gauges", "The collection of Gauges."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public GaugeCollection Gauges
		{
			get { return _core.Gauges(); }
		}

		protected bool ShouldSerializeGauges()
		{
			return _core.HasGauges();
		}

		/// <summary>
		/// Gets the collection of background shapes of the C1Gauge control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("C1Gauge.FaceShapes", "Collection of shapes in the bottom layer (between the background and Gauges)."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ShapeCollection FaceShapes
		{
			get { return _core.FaceShapes(); }
		}

		protected bool ShouldSerializeFaceShapes()
		{
			return _core.HasFaceShapes();
		}

		/// <summary>
		/// Gets the collection of foreground shapes of the C1Gauge control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("C1Gauge.CoverShapes", "Collection of shapes in the top layer (over everything)."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ShapeCollection CoverShapes
		{
			get { return _core.CoverShapes(); }
		}

		protected bool ShouldSerializeCoverShapes()
		{
			return _core.HasCoverShapes();
		}

		/// <summary>
		/// Specifies the quality of text rendering in all gauge items.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1Gauge.TextRenderingHint", "Specifies the quality of text rendering."),
		DefaultValue(TextRenderingHint.AntiAlias)
		]
		public TextRenderingHint TextRenderingHint
		{
			get { return _core.TextRenderingHint(); }
			set { _core.TextRenderingHint(value); }
		}

		/// <summary>
		/// Indicates whether antialiasing is used when drawing Gauge elements.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("C1Gauge.UseAntiAliasing", "Indicates whether antialiasing is used when drawing Gauge elements."),
			DefaultValue(true)
		]
		public bool UseAntiAliasing
		{
			get { return _core.UseAntiAliasing(); }
			set { _core.UseAntiAliasing(value); }
		}

		/// <summary>
		/// Indicates whether pixels are offset during rendering of Gauge elements.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("C1Gauge.UsePixelOffset", "Indicates whether pixels are offset during rendering."),
			DefaultValue(false)
		]
		public bool UsePixelOffset
		{
			get { return _core.UsePixelOffset(); }
			set { _core.UsePixelOffset(value); }
		}

		/// <summary>
		/// Indicates whether the cache buffer is used for fixed background elements.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("C1Gauge.CacheBackground", "Indicates whether the cache buffer is used for fixed background elements."),
			DefaultValue(true)
		]
		public bool CacheBackground
		{
			get { return _core.BackgroundCacheEnabled(); }
			set { _core.BackgroundCacheEnabled(value); }
		}

		/// <summary>
		/// Indicates whether the cache buffer is used for fixed foreground elements.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("C1Gauge.CacheForeground", "Indicates whether the cache buffer is used for fixed foreground elements."),
			DefaultValue(true)
		]
		public bool CacheForeground
		{
			get { return _core.ForegroundCacheEnabled(); }
			set { _core.ForegroundCacheEnabled(value); }
		}

		/// <summary>
		/// Specifies how many times per second the C1Gauge control can be repainted.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("C1Gauge.FramesPerSecond", "Specifies how many times per second the C1Gauge control can be repainted."),
			DefaultValue(30.0)
		]
		public double FramesPerSecond
		{
			get { return _core.FramesPerSecond(); }
			set { _core.FramesPerSecond(value); }
		}

		/// <summary>
		/// Indicates whether the C1Gauge control can receive focus.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("C1Gauge.Selectable", "Indicates whether the C1Gauge control can receive focus."),
			DefaultValue(false)
		]
		public bool Selectable
		{
			get { return GetStyle(ControlStyles.Selectable); }

			set
			{
				// UpdateStyles is called only on a real change, to avoid needless style updates.
				if (GetStyle(ControlStyles.Selectable) != value)
				{
					this.SetStyle(ControlStyles.Selectable, value);
					this.UpdateStyles();
				}
			}
		}

		/// <summary>
		/// Indicates whether the transition effect after a call to 'EndUpdate(duration)' is enabled.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("C1Gauge.SupportsTransitionEffect", "Indicates whether the transition effect after a call to 'EndUpdate(duration)' is enabled."),
			DefaultValue(false)
		]
		public bool SupportsTransitionEffect
		{
			get { return _core.SupportsTransitionEffect(); }
			set { _core.SupportsTransitionEffect(value); }
		}

		/// <summary>
		/// Specifies the bounds of the Gauge container working area.
		/// </summary>
		[
			TypeConverter(typeof(GenericExpandableConverter)),
			C1Category("Appearance"),
			C1Description("C1Gauge.Viewport", "Specifies the bounds of the Gauge container working area."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1GaugeViewport Viewport
		{
			get { return _core.Viewport(); }
		}

		protected bool ShouldSerializeViewport()
		{
			return _core.HasViewport();
		}

		/// <summary>
		/// Encapsulates properties of the shadow.
		/// </summary>
		[
			TypeConverter(typeof(GenericExpandableConverter)),
			C1Category("Appearance"),
			C1Description("C1Gauge.Shadow", "Encapsulates properties of the shadow."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1GaugeShadow Shadow
		{
			get { return _core.Shadow(); }
		}

		protected bool ShouldSerializeShadow()
		{
			return _core.HasShadow();
		}

		/// <summary>
		/// Gets the collection of templates for the C1GaugeBorder object.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonBorders", "Gets the collection of templates for the C1GaugeBorder object."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonBorderCollection CommonBorders
		{
			get { return _core.CommonBorders(); }
		}

		protected bool ShouldSerializeCommonBorders()
		{
			return _core.HasCommonBorders();
		}

		/// <summary>
		/// Gets the collection of templates for the C1GaugeFilling object.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonFillings", "Gets the collection of templates for the C1GaugeFilling object."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonFillingCollection CommonFillings
		{
			get { return _core.CommonFillings(); }
		}

		protected bool ShouldSerializeCommonFillings()
		{
			return _core.HasCommonFillings();
		}

		/// <summary>
		/// Gets the collection of templates for text font and color.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonFonts", "Gets the collection of templates for text font and color."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonFontCollection CommonFonts
		{
			get { return _core.CommonFonts(); }
		}

		protected bool ShouldSerializeCommonFonts()
		{
			return _core.HasCommonFonts();
		}

		/// <summary>
		/// Gets the collection of templates for the C1GaugeGradient object.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonGradients", "Gets the collection of templates for the C1GaugeGradient object."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonGradientCollection CommonGradients
		{
			get { return _core.CommonGradients(); }
		}

		protected bool ShouldSerializeCommonGradients()
		{
			return _core.HasCommonGradients();
		}

		/// <summary>
		/// Gets the collection of templates for the C1GaugeCustomImage object.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonImages", "Gets the collection of templates for the C1GaugeCustomImage object."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonImageCollection CommonImages
		{
			get { return _core.CommonImages(); }
		}

		protected bool ShouldSerializeCommonImages()
		{
			return _core.HasCommonImages();
		}

		/// <summary>
		/// Gets the collection of templates for the C1GaugeShadow object.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonShadows", "Gets the collection of templates for the C1GaugeShadow object."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonShadowCollection CommonShadows
		{
			get { return _core.CommonShadows(); }
		}

		protected bool ShouldSerializeCommonShadows()
		{
			return _core.HasCommonShadows();
		}

		/// <summary>
		/// Gets the collection of templates for the C1GaugeCustomShape object.
		/// </summary>
		[
			C1Category("Common"),
			C1Description("C1Gauge.CommonShapes", "Gets the collection of templates for the C1GaugeCustomShape object."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CommonShapeCollection CommonShapes
		{
			get { return _core.CommonShapes(); }
		}

		protected bool ShouldSerializeCommonShapes()
		{
			return _core.HasCommonShapes();
		}

		#endregion

		#region hidden properties and events

		/// <summary>
		/// Gets or sets a value indicating the Input Method Editor (IME) mode of the C1Gauge.
		/// This property is now hidden.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new ImeMode ImeMode
		{
			get { return base.ImeMode; }
			set { }
		}

		/// <summary>
		/// Specifies the spacing between controls. This property is now hidden.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { }
		}

		/// <summary>
		/// Gets or sets whether control's elements are aligned to support 
		/// locales using right-to-left fonts.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { }
		}

		/// <summary>
		/// Does nothing since C1Gauge does not have any associated text.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Bindable(false)
		]
		public override string Text
		{
			get { return base.Text; }
			set { }
		}

		/// <summary>
		/// Occurs when the focus rectangle should be drawn.
		/// If user event handler is attached to this event, control will not use DrawFocusRectangle method to draw the focus rectangle.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("C1Gauge.DrawFocus", "Occurs when the focus rectangle should be drawn.")
		]
		public event DrawFocusEventHandler DrawFocus
		{
			add { _drawFocus += value; }
			remove { _drawFocus -= value; }
		}

		protected virtual void OnDrawFocus(DrawFocusEventArgs e)
		{
			if (_drawFocus != null)
				_drawFocus(this, e);
		}

		/// <summary>
		/// Occurs when a Gauge item is clicked.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemClick", "Occurs when a Gauge item is clicked.")
		]
		public event ItemEventHandler ItemClick
		{
			add { _itemClick += value; }
			remove { _itemClick -= value; }
		}

		protected virtual void OnItemClick(ItemEventArgs e)
		{
			if (_itemClick != null)
				_itemClick(this, e);
		}

		internal void RaiseItemClick(object item)
		{
			OnItemClick(new ItemEventArgs(item));
		}
		/// <summary>
		/// Occurs when a Gauge item is double-clicked.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemDoubleClick", "Occurs when a Gauge item is double-clicked.")
		]
		public event ItemEventHandler ItemDoubleClick
		{
			add { _itemDoubleClick += value; }
			remove { _itemDoubleClick -= value; }
		}

		protected virtual void OnItemDoubleClick(ItemEventArgs e)
		{
			if (_itemDoubleClick != null)
				_itemDoubleClick(this, e);
		}

		internal void RaiseItemDoubleClick(object item)
		{
			OnItemDoubleClick(new ItemEventArgs(item));
		}
		/// <summary>
		/// Occurs when the mouse pointer enters a Gauge item.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemMouseEnter", "Occurs when the mouse pointer enters a Gauge item.")
		]
		public event ItemEventHandler ItemMouseEnter
		{
			add { _itemMouseEnter += value; }
			remove { _itemMouseEnter -= value; }
		}

		protected virtual void OnItemMouseEnter(ItemEventArgs e)
		{
			if (_itemMouseEnter != null)
				_itemMouseEnter(this, e);
		}

		internal void RaiseItemMouseEnter(object item)
		{
			OnItemMouseEnter(new ItemEventArgs(item));
		}
		/// <summary>
		/// Occurs when the mouse pointer leaves a Gauge item.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemMouseLeave", "Occurs when the mouse pointer leaves a Gauge item.")
		]
		public event ItemEventHandler ItemMouseLeave
		{
			add { _itemMouseLeave += value; }
			remove { _itemMouseLeave -= value; }
		}

		protected virtual void OnItemMouseLeave(ItemEventArgs e)
		{
			if (_itemMouseLeave != null)
				_itemMouseLeave(this, e);
		}

		internal void RaiseItemMouseLeave(object item)
		{
			OnItemMouseLeave(new ItemEventArgs(item));
		}
		/// <summary>
		/// Occurs when the mouse pointer is moved over a Gauge item.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemMouseMove", "Occurs when the mouse pointer is moved over a Gauge item.")
		]
		public event ItemMouseEventHandler ItemMouseMove
		{
			add { _itemMouseMove += value; }
			remove { _itemMouseMove -= value; }
		}

		protected virtual void OnItemMouseMove(ItemMouseEventArgs e)
		{
			if (_itemMouseMove != null)
				_itemMouseMove(this, e);
		}

		internal void RaiseItemMouseMove(object item, MouseEventArgs e)
		{
			OnItemMouseMove(new ItemMouseEventArgs(item, e));
		}
		/// <summary>
		/// Occurs when the mouse pointer is over a Gauge item and a mouse button is pressed.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemMouseDown", "Occurs when the mouse pointer is over a Gauge item and a mouse button is pressed.")
		]
		public event ItemMouseEventHandler ItemMouseDown
		{
			add { _itemMouseDown += value; }
			remove { _itemMouseDown -= value; }
		}

		protected virtual void OnItemMouseDown(ItemMouseEventArgs e)
		{
			if (_itemMouseDown != null)
				_itemMouseDown(this, e);
		}

		internal void RaiseItemMouseDown(object item, MouseEventArgs e)
		{
			OnItemMouseDown(new ItemMouseEventArgs(item, e));
		}
		/// <summary>
		/// Occurs when the mouse pointer is over a Gauge item and a mouse button is released.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemMouseUp", "Occurs when the mouse pointer is over a Gauge item and a mouse button is released.")
		]
		public event ItemMouseEventHandler ItemMouseUp
		{
			add { _itemMouseUp += value; }
			remove { _itemMouseUp -= value; }
		}

		protected virtual void OnItemMouseUp(ItemMouseEventArgs e)
		{
			if (_itemMouseUp != null)
				_itemMouseUp(this, e);
		}

		internal void RaiseItemMouseUp(object item, MouseEventArgs e)
		{
			OnItemMouseUp(new ItemMouseEventArgs(item, e));
		}

		/// <summary>
		/// Occurs when the state of a Gauge item is changed.
		/// </summary>
		[
			C1Category("Item"),
			C1Description("C1Gauge.ItemStateChanged", "Occurs when the state of a Gauge item is changed.")
		]
		public event ItemEventHandler ItemStateChanged
		{
			add { _itemStateChanged += value; }
			remove { _itemStateChanged -= value; }
		}

		protected virtual void OnItemStateChanged(ItemEventArgs e)
		{
			if (_itemStateChanged != null)
				_itemStateChanged(this, e);
		}

		internal void RaiseItemStateChanged(object item)
		{
			OnItemStateChanged(new ItemEventArgs(item));
		}

		/// <summary>
		/// Hidden.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler ImeModeChanged
		{
			// These accessors do nothing, so handlers attached to the hidden events are never
			// called.
			add { }
			remove { }
		}

		/// <summary>
		/// Hidden. 
		/// Occurs when the <see cref="Padding"/> property of the control changes.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler PaddingChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Hidden. 
		/// Occurs when the value of the <see cref="RightToLeft"/> property changes.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler RightToLeftChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Hidden.
		/// Occurs when the value of the <see cref="Text"/> property changes.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler TextChanged
		{
			add { }
			remove { }
		}

		#endregion
		#region public methods

		/// <summary>
		/// Displays the About Box of the VelteNor Studio.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			Licenser.ShowAboutBox(this);
		}

		/// <summary>
		/// Temporarily suspends the logic of redrawing, so that the initialization can be completed.
		/// </summary>
		public void BeginUpdate()
		{
			_core.BeginUpdate();
		}

		/// <summary>
		/// Resumes the logic of redrawing.
		/// </summary>
		public void EndUpdate()
		{
			_core.EndUpdate();
		}

		/// <summary>
		/// Resumes the logic of redrawing asynchronously. The next frame will be rendered during the specified time.
		/// </summary>
		/// <param name="duration">Specifies the time in seconds to render the next frame.</param>
		public void EndUpdate(double duration)
		{
			_core.EndUpdateWithTransition(duration);
		}

		/// <summary>
		/// Discards all cached images.
		/// </summary>
		public void InvalidateCache()
		{
			_core.RefreshAll();
		}


		/// <summary>
		/// Creates a new image based on the current state of the graphic and the same size as the control.
		/// </summary>
		/// <returns>Image instance containing the current view of the control.</returns>
		public Image GetImage()
		{
			return GetImage(Width, Height, PixelFormat.Format32bppArgb);
		}

		/// <summary>
		/// Creates the new image based on the current state of the graphic and the specified dimensions.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		public Image GetImage(int width, int height)
		{
			return GetImage(width, height, PixelFormat.Format32bppArgb);
		}

		/// <summary>
		/// Creates the new image based on the current state of the graphic and the specified dimensions.
		/// </summary>
		/// <param name="width">The width of the image.</param>
		/// <param name="height">The height of the image.</param>
		/// <param name="format">The pixel format for the new Image.</param>
		/// <returns>Image instance containing the current view of the control.</returns>
		public Image GetImage(int width, int height, PixelFormat format)
		{
			// create new bitmap
			Bitmap bmp = new Bitmap(width, height, format);

			// draw control into bitmap
			using (Graphics g = Graphics.FromImage(bmp))
			{
				_core.PaintWithBackground(g, width, height, true, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
			}

			// done
			return bmp;
		}

		/// <summary>
		/// Reset all changes applied to C1Gauge control since design time or when <see cref="o:LoadView"/> is called.
		/// </summary>
		public void Reset()
		{
			_core.LoadDefaultContainer();
		}

		/// <summary>
		/// Gets the item object at the specified coordinates. 
		/// The point coordinates should be relative of the upper-left corner of the client area.
		/// </summary>
		/// <param name="x">The x-coordinate of the point.</param>
		/// <param name="y">The y-coordinate of the point.</param>
		/// <returns>Item object at the specified point.</returns>
		public object GetItemAt(int x, int y)
		{
			// A temporary Graphics is created for the hit test and disposed immediately. Null is
			// returned when no item is at the point.
			IHitTarget element = null;

			using (Graphics g = this.CreateGraphics())
				element = _core.Painter().HitTest(x, y, g);

			return element;
		}

		/// <summary>
		/// Sets the mousedown indication to the specified item object.
		/// </summary>
		/// <param name="gaugeItem">Item object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHotItem(object gaugeItem)
		{
			_core.ActiveStyle(gaugeItem as IHitTarget);
		}

		#endregion
		#region protected methods

		protected override Size DefaultSize
		{
			get { return new Size(200, 200); }
		}

		/// <summary>
		/// The binding context is passed to the container only when its repaint flag is off and the
		/// control is not disposed.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			if (!_core.IsRepaintEnabled() && ! IsDisposed)
			{
				BindingContext cx = BindingContext;
				if (cx != null)
					_core.BindingContext(cx);
			}
		}

		/// <summary>
		/// The paint order matters. The gauge content comes first, then base.OnPaint so Paint
		/// handlers draw on top, then the hot-item highlight, then the design stub or focus
		/// rectangle. The original clip is restored in finally, even if a handler throws.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			GaugeContainer2 core = _core;
			// Painting is skipped while the container still has pending work. The post-paint steps
			// below still run, so queued repaints and gauge updates are not lost.
			core.TryConsumeRepaint();
			if (! core.HasPendingWork())
			{
				Graphics graph = pe.Graphics;
				Region saveClip = graph.Clip;
				Region clip = new Region(ClientRectangle);
				graph.Clip = clip;
				try
				{
					bool hasStub = false;
					// The designer always uses the cached path with the stub flag and then draws a
					// dashed border. No focus rectangle is shown at design time.
					if (DesignMode)
					{
						_OnPaint(graph, true);
						hasStub = true;
					}
					else if (!core.SupportsTransitionEffect())
					{
						_OnPaint(graph);
					}
					else if (!core.IsTransitioning())
					{					
						_OnPaint(graph, false);
					}
					else
					{
						_OnPaintUpdate(graph);
					}

					base.OnPaint(pe);

					if (core.ActiveStyle() != null)
					{
						core.FillHotBrush(graph);
					}

					if (hasStub)
					{
						_DrawStubBackground(graph);
					}
					else if (Selectable && this.Focused && this.ShowFocusCues)
					{
						_DrawFocus(graph);
					}
				}
				finally
				{
					graph.Clip = saveClip;
					clip.Dispose();
					saveClip.Dispose();
				}
			}

			// After each paint, the hot item is re-checked against the cursor position. Queued
			// item repaints and gauge updates are flushed only if the control is still alive.
			if (! IsDisposed)
			{
				_UpdateAfterMouseEvent();

				core.FlushPendingPaints();

				core.FlushGaugeQueue();
			}
		}

		/// <summary>
		/// The background is painted only for a translucent BackColor. An opaque control paints its
		/// own full background in the gauge pass, so this avoids a second fill and flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (! _core.HasPendingWork() && _IsTransparent)
			{
				base.OnPaintBackground(pevent);
			}
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);

			if (!_IsTransparent)
			{
				_core.Invalidate(true);
			}
		}

		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			base.OnBackgroundImageLayoutChanged(e);

			if (!_IsTransparent && BackgroundImage != null)
			{
				_core.Invalidate(true);
			}
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
			CachedStatusText = string.Empty;
		}

		/// <summary>
		/// A size change invalidates the cached bitmaps and pixel arrays, because they are all
		/// sized to the client area.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			
			CachedStatusText = string.Empty;
			_core.RefreshAll();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			_core.Invalidate(true);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			_core.Invalidate(true);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_core.Invalidate(true);
		}

		/// <summary>
		/// Disabling drops all mouse and drag state and the dirty gauges and painter cache, so a
		/// re-enabled control starts clean. Both branches force a full invalidate.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			if (! IsDisposed)
			{
				GaugeContainer2 core = _core;
				if (Enabled)
				{
					core.IsBatched(true);
				}
				else
				{
					core.PrimaryStyle(null);
					core.SecondaryStyle(null);
					core.IsScaling(false);
					core.SkipFirstPass(false);
					core.UseAutoScale(false);
					core.IsBatched(false);
					core.ClearDirtyGauges();
					core.Painter().ClearList(default(GaugeMenuCommand));
				}
				core.Invalidate(true);
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (! IsDisposed && Enabled)
			{
				_core.IsBatched(true);
			}
		}

		/// <summary>
		/// Items are notified of the click first. Gauges are then scanned from last to first, so
		/// the topmost visible, enabled gauge under the point gets the click, and only that one.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (! IsDisposed)
			{
				GaugeContainer2 core = _core;

				// get pointer which is under the mouse
				IHitTarget element = core.PrimaryStyle();
				if (element != null)
				{
					IShapeRenderer root = element.GetHost();
					if (root != null)
					{
						root.OnEnter(element);
					}
				}

				// notify gauges
				GaugeCollection gaugeList = core.Gauges();
				for (int i = gaugeList.Count - 1; i >= 0; --i)
				{
					C1GaugeBase gauge = gaugeList[i];
					if (gauge.Visible && gauge.Enabled)
					{
						if (gauge.Bounds.Contains(e.X, e.Y))
						{
							gauge.RaiseMouseClick(e);
							break;
						}
					}
				}
			}

			base.OnMouseClick (e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (! IsDisposed)
			{
				GaugeContainer2 core = _core;
				// get pointer which is under the mouse
				IHitTarget element = core.PrimaryStyle();
				if (element != null)
				{
					IShapeRenderer root = element.GetHost();
					if (root != null)
					{
						root.OnLeave(element);
					}
				}

				// notify gauges
				GaugeCollection gaugeList = core.Gauges();
				for (int i = gaugeList.Count - 1; i >= 0; --i)
				{
					C1GaugeBase gauge = gaugeList[i];
					if (gauge.Visible && gauge.Enabled)
					{
						if (gauge.Bounds.Contains(e.X, e.Y))
						{
							gauge.RaiseMouseDoubleClick(e);
							break;
						}
					}
				}
			}

			base.OnMouseDoubleClick (e);
		}

		/// <summary>
		/// The hot item is cleared before its host is notified, so a repaint triggered by the
		/// notification no longer sees it as hot.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (! IsDisposed)
			{
				GaugeContainer2 core = _core;

				// get element which is under the mouse last time
				IHitTarget element = core.PrimaryStyle();
				if (element != null)
				{
					// reset mouse tracking
					core.PrimaryStyle(null);

					// notify element
					IShapeRenderer root = element.GetHost();
					if (root != null)
					{
						root.OnMouseLeave(element);
						core.QueuePaint(root, element, false);
					}
				}
			}

			base.OnMouseLeave (e);
		}

		/// <summary>
		/// Handles pointer dragging and hot tracking. Dragging begins only after the mouse moves at
		/// least the system drag size from the press point recorded in OnMouseDown. After that,
		/// every move reports the pointer value under the cursor.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (! IsDisposed)
			{
				GaugeContainer2 core = _core;

				#region perform scaling or dragging

				if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				{
					// get dragging element
					C1GaugePointer element = core.SecondaryStyle() as C1GaugePointer;
					C1GaugeBase root = element != null ? element.Owner : null;

					// pointer is dragging
					if (core.SkipFirstPass())
					{
						Size dragSize = SystemInformation.DragSize;
						// The distance is measured on each axis against
						// SystemInformation.DragSize. For example, with a 4x4 drag size, moving 3
						// pixels does not start a drag, but moving 4 does.
						if (Math.Abs(core.FocusIndex() - e.X) >= dragSize.Width || Math.Abs(core.OrderIndex() - e.Y) >= dragSize.Height)
						{
							core.SkipFirstPass(false);
							// A drag begins only for a pointer that has an owner gauge. Otherwise
							// the threshold is consumed without raising drag events.
							if  (root != null)
							{
								core.UseAutoScale(true);
								root.RaisePointerDragBegin(element, e, element.Value);
							}
						}
					}

					if (core.UseAutoScale() && root != null)
					{
						root.RaisePointerDragMove(element, e, element.GetValueAt(e.X, e.Y, true));
					}
				}

				#endregion

				// get hot element
				IHitTarget element2 = (IHitTarget) GetItemAt(e.X, e.Y);
				// While an item is pressed, no other item may become hot. Moving onto a different
				// item is treated as moving onto nothing.
				IHitTarget element3 = core.SecondaryStyle();
				if ((element2 != null) && (element3 != null) && (element2 != element3))
				{
					element2 = null;
				}
				element3 = core.PrimaryStyle();
				// The hot item is unchanged, so the move is forwarded to it.
				if (element2 == element3)
				{
					if (element2 != null)
					{
						// execute mouse move for an item which is under the mouse
						IShapeRenderer root = element2.GetHost();
						if (root != null)
						{
							root.OnMouseDown(element2, e);
						}
					}
				}
				else
				{
					// set hot element
					core.PrimaryStyle(element2);
					if (element3 != null)
					{
						// exit old root
						IShapeRenderer root = element3.GetHost();
						if (root != null)
						{
							root.OnMouseLeave(element3);
							core.QueuePaint(root, element3, false);
						}
					}
					if (element2 != null)
					{
						// execute mouse move for a new item which is under the mouse
						IShapeRenderer root = element2.GetHost();
						if (root != null)
						{
							root.OnClick(element2);
							core.QueuePaint(root, element2, false);
						}
					}
				}
			}

			base.OnMouseMove (e);
		}

		/// <summary>
		/// The item pressed is the currently hot one, unless an item is still recorded as pressed.
		/// A press that fails to take focus on a selectable control is cancelled before any item
		/// sees it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (! IsDisposed)
			{
				GaugeContainer2 core = _core;
				bool selectable = false;
				bool left = e.Button == MouseButtons.Left;

				#region perform selection and focus

				IHitTarget element = core.SecondaryStyle();
				if (element == null)
				{
					element = core.PrimaryStyle();
					if (element != null)
					{
						core.SecondaryStyle(element);
						selectable = true;
					}
				}
				if (left && Selectable && !Focused)
				{
					if (! Focus() && selectable)
					{
						core.SecondaryStyle(null);
						base.OnMouseDown(e);
						return;
					}
				}

				#endregion

				#region perform onmousedown event

				if (element != null)
				{
					IShapeRenderer root = element.GetHost();
					if (root != null)
					{
						if (left)
						{
							core.IsScaling(true);
							// Only a freshly pressed pointer can be dragged. Its current value and
							// the press position are stored for the drag threshold and for a later
							// Escape cancel.
							if (selectable && element is C1GaugePointer)
							{
								core.SkipFirstPass(true);
								core.FrameDelay(((C1GaugePointer) element).Value);
								core.FocusIndex(e.X);
								core.OrderIndex(e.Y);
							}
						}
						root.OnMouseMove(element, e);
						if (left)
						{
							core.QueuePaint(root, element, false);
						}
					}
				}

				#endregion
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Ends a press. The pressed item is cleared only when no mouse button is still down. A
		/// drag end is raised only if the drag threshold had been passed.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			GaugeContainer2 core = _core;
			if (! IsDisposed)
			{
				#region clear flags

				// get pressed element
				IHitTarget element = core.SecondaryStyle();
				if (element != null)
				{
					if (MouseButtons == MouseButtons.None)
					{
						// mouse has been released outside the Gauge
						core.SecondaryStyle(null);
					}
					IShapeRenderer root = element.GetHost();
					C1GaugePointer actor = element as C1GaugePointer;

					// reset Gauge internals
					if (e.Button == MouseButtons.Left)
					{
						core.IsScaling(false);
						if (core.SkipFirstPass())
						{
							core.SkipFirstPass(false);
						}
						else if (core.UseAutoScale())
						{
							core.UseAutoScale(false);
							C1GaugeBase gauge = root as C1GaugeBase;
							if (actor != null && gauge != null)
							{
								gauge.RaisePointerDragEnd(actor, e, actor.Value);
							}
						}
					}

					#endregion

					#region perform onmouseup and onmouseclick

					if (root != null)
					{
						root.OnMouseUp(element, e);
						if (e.Button == MouseButtons.Left)
						{
							core.QueuePaint(root, element, false);
						}
					}

					#endregion
				}
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Escape is claimed as an input key only during a drag. Otherwise it would go to the form,
		/// for example to a cancel button, instead of OnKeyDown.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			GaugeContainer2 core = _core;			 
			if (! IsDisposed && core.UseAutoScale() && keyData == Keys.Escape)
			{
				// tell KeyDown to wait for Escape
				return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Escape during a drag cancels it: first a cancel with the value stored at press time,
		/// then a drag end. The event arguments are built from the current cursor position because
		/// no mouse event is available here.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			GaugeContainer2 core = _core;
			if (! IsDisposed && core.UseAutoScale() && e.KeyData == Keys.Escape)
			{
				core.UseAutoScale(false);
				
				C1GaugePointer actor = core.SecondaryStyle() as C1GaugePointer;
				C1GaugeBase root = actor != null ? actor.Owner : null;
				if (root != null)
				{
					Point pt = this.PointToClient(System.Windows.Forms.Cursor.Position);
					MouseEventArgs mea = new MouseEventArgs(MouseButtons, 1, pt.X, pt.Y, 0);
					root.RaisePointerDragCancel(actor, mea, core.FrameDelay());
					root.RaisePointerDragEnd(actor, mea, actor.Value);
				}
                e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);

			if (!IsDisposed)
			{
				Invalidate();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);

			if (! IsDisposed)
			{
                Invalidate();
            }
		}

		#endregion
		#region private methods

		/// <summary>
		/// Any BackColor alpha below 255 counts as transparent, so even a slightly translucent
		/// colour takes the transparent paths.
		/// </summary>
		private bool _IsTransparent
        {
            get { return BackColor.A < byte.MaxValue; }
        }

		private void _OnPaint(Graphics graphics)
		{
			if (!_IsTransparent)
			{
				_core.PaintWithBackground(graphics, Width, Height, false, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
			}
			else
			{
				_core.Paint(graphics, Width, Height, false);
			}
		}

		/// <summary>
		/// Paints through a cached bitmap that matches the client size. The bitmap is rebuilt only
		/// when the container reports that the background is not cached. Otherwise the stored image
		/// is simply blitted.
		/// </summary>
		private void _OnPaint(Graphics graphics, bool drawStub)
		{
			GaugeContainer2 core = _core;
			Bitmap cachedImage = core.CacheBitmap();

			#region cache mode

			if (! core.BackgroundCached())
			{
				int width = Width;
				int height = Height;

				// has size of cache buffer changed?
				if (cachedImage != null)
				{
					// A cache of the wrong size is discarded, because the paint routines render
					// for the current Width and Height.
					if (cachedImage.Width != width || cachedImage.Height != height)
					{
						cachedImage.Dispose();
						cachedImage = null;
					}
				}

				// create new cached image if not exists
				bool isCachedImageValid = true;
				if (cachedImage == null)
				{
					// The premultiplied 32-bit format is what the pixel routines used by
					// transitions expect.
					cachedImage = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
					core.CacheBitmap(cachedImage);
					isCachedImageValid = false; // its new, nothing to preserve
				}

				// Marked as cached before painting, so the cache is reused on the following paints
				// until the container clears the flag again.
				core.BackgroundCached(true);
				using (Graphics sgraph = Graphics.FromImage(cachedImage))
				{
					if (!_IsTransparent)
					{
						core.PaintWithBackground(sgraph, width, height, drawStub, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
						core.SetVisible(true);
					}
					else
					{
						// A reused bitmap still holds the previous frame. A transparent paint
						// would only draw over it, so it is cleared first. A new bitmap needs no
						// clearing.
						if (isCachedImageValid)
						{
							sgraph.Clear(Color.Transparent); // the cached image may contain garbage
						}
						core.Paint(sgraph, width, height, drawStub);
						core.SetVisible(false);
					}
				}
			}

			#endregion

			graphics.DrawImage(cachedImage, 0, 0);
		}

		/// <summary>
		/// Renders one frame of the transition started by EndUpdate(duration). The first call
		/// captures the old frame, repaints the new one, and keeps both as pixel arrays. Later
		/// calls blend the two by elapsed time until scale reaches 1.
		/// </summary>
		private void _OnPaintUpdate(Graphics graphics)
		{
            GaugeContainer2 core = _core;
            int width = Width;
			int height = Height;
			Bitmap cachedImage = core.CacheBitmap();

			#region prepare

			bool fullCache = core.GetHost();
			int[] fixedPixels = core.BackgroundPixels();
			int[] combinedPixels = core.ForegroundPixels();

			// scale current values
			double scale = (System.Convert.ToDouble(DateTime.UtcNow.Ticks) - core.TransitionStart()) / core.TransitionDuration();
			// A resized control or a missing cache cannot be blended, so the transition is dropped
			// and a plain cached paint is done. The same happens when the time is up before any
			// new frame was captured.
			if (cachedImage == null || cachedImage.Width != width || cachedImage.Height != height || (scale >= 1.0 && combinedPixels == null))
			{
				core.ClearCache();
				_OnPaint(graphics, false);
				return;
			}

			#endregion

			#region final frame

			// Last frame: the new pixels are written back in the cache's format and the transition
			// state is cleared. BackgroundCached is then set so the next paints reuse this bitmap
			// directly.
			if (scale >= 1.0)
			{
				_FinalizeAndPostMix(combinedPixels, cachedImage, width, height, fullCache);
				core.SetVisible(fullCache);

				// clear cache on final frame
				core.ClearCache();
				core.BackgroundCached(true);

				graphics.DrawImage(cachedImage, 0, 0);
				return;
			}

			#endregion

			#region first frame

			// First frame: the cache still shows the old content. It is captured before the cache
			// is repainted with the new state, and the order cannot be swapped.
			if (combinedPixels == null)
			{
				// complete cache up
				fixedPixels = _GetCompletePixels(cachedImage, width, height, core.ForceRepaint());
				core.BackgroundPixels(fixedPixels);
                using (Graphics sgraph = Graphics.FromImage(cachedImage))
                {
                    if (!_IsTransparent)
                    {
                        core.PaintWithBackground(sgraph, width, height, false, this.BackgroundImage, (C1GaugeImageLayout)this.BackgroundImageLayout);
                        fullCache = true;
                    }
                    else
                    {
                        // Transparent mode repaints over the old pixels, so the bitmap is cleared
                        // first. Otherwise the previous frame would show through.
                        sgraph.Clear(Color.Transparent); // the cached image may contain garbage
                        core.Paint(sgraph, width, height, false);
                        fullCache = false;
                    }
                }

				core.IsLocked(fullCache);

				// execute frame rendering
				combinedPixels = _GetCompletePixels(cachedImage, width, height, fullCache);
				core.ForegroundPixels(combinedPixels);
			}

			#endregion

			// Blends only as straight RGB when both the container flag and an opaque background
			// allow it. Otherwise alpha is blended as well.
			_Mix(fixedPixels, combinedPixels, cachedImage, scale, width, height, core.ForceRepaint() & fullCache);

			graphics.DrawImage(cachedImage, 0, 0);
		}

		/// <summary>
		/// Converts straight-alpha pixels back to the premultiplied layout of the cache bitmap, the
		/// reverse of _GetCompletePixels. Each colour channel becomes channel * (alpha + 1) / 256.
		/// For example, red 128 at alpha 127 gives 128 * 128 / 256 = 64. Alpha itself is kept as
		/// is. When fullCache is true the pixels are copied unchanged.
		/// </summary>
		private static void _FinalizeAndPostMix(int[] accPixels, Bitmap destinationCache, int width, int height, bool fullCache)
		{
			int count = width * height;
			if (! fullCache)
			{
				for (int i = 0; i < count; i++)
				{
					uint acc = (uint)accPixels[i];
					// Using alpha + 1 keeps the divisor a power of two, so a shift replaces the
					// division. Alpha 255 gives a factor of 256, which leaves an opaque channel
					// unchanged.
					uint accAlpha = (acc >> 24) + 1;
					uint acR = ((acc & 0x00FF0000) >> 8) * accAlpha & 0x00FF0000;
					uint acG = ((acc & 0x0000FF00) >> 8) * accAlpha & 0x0000FF00;
					uint acB = ((acc & 0x000000FF) >> 0) * accAlpha >> 8;
					acc &= 0xFF000000;
					accPixels[i] = (int)(acc | acR | acG | acB);
				}
			}

			// The array holds exactly width * height ints, so the bitmap must be 32 bits per pixel
			// with no row padding. The caller guarantees this by checking the cache size first.
			BitmapData destinationData = destinationCache.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, destinationCache.PixelFormat);
			Marshal.Copy(accPixels, 0, destinationData.Scan0, count);
			destinationCache.UnlockBits(destinationData);
		}

		/// <summary>
		/// Copies the cache bitmap into an int array, one ARGB value per pixel. When fullCache is
		/// false, the colour channels are un-premultiplied as channel * 256 / (alpha + 1). For
		/// example, red 64 at alpha 127 gives 64 * 256 / 128 = 128. Straight values are needed so
		/// the two frames can be blended linearly by _Mix.
		/// </summary>
		private static int[] _GetCompletePixels(Bitmap sourceCache, int width, int height, bool fullCache)
		{
			int count = width * height;
			int[] accPixels = new int[count];
			BitmapData sourceData = sourceCache.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, sourceCache.PixelFormat);
			Marshal.Copy(sourceData.Scan0, accPixels, 0, count);
			sourceCache.UnlockBits(sourceData);

			if (! fullCache)
			{
				for (int i = 0; i < count; i++)
				{
					uint acc = (uint)accPixels[i];
					// The + 1 keeps a fully transparent pixel from dividing by zero. Alpha 0 gives
					// divisor 1, so every channel comes out near zero instead of failing.
					uint accAlpha = (acc >> 24) + 1;
					uint acR = ((acc & 0x00FF0000) >> 8) / accAlpha << 16;
					uint acG = ((acc & 0x0000FF00) >> 0) / accAlpha << 8;
					uint acB = ((acc & 0x000000FF) << 8) / accAlpha;
					acc &= 0xFF000000;
					accPixels[i] = (int)(acc | acR | acG | acB);
				}
			}
			return accPixels;
		}

		/// <summary>
		/// Cross-fades two full frames: pixels is the frame before the update and acc is the frame
		/// after it. The result is written into destinationCache. scale runs from 0 to 1 and is the
		/// fraction of the transition that has elapsed.
		/// </summary>
		private static void _Mix(int[] pixels, int[] acc, Bitmap destinationCache, double scale, int width, int height, bool solidDestination)
		{
			int count = width * height;
			int[] destination = new int[count];
			// sc falls in 1..256 and saturation is 257 - sc, so the two weights always sum to 256
			// and the shift right by 8 normalises them. For example, scale 0.5 gives sc = 129 and
			// saturation = 128.
			uint sc = (uint)(Math.Round(scale * 255) + 1);
			uint saturation = 257 - sc;
			// Opaque destination: only RGB is blended and alpha is forced to 255. Each channel is
			// isolated so that its weighted product fits in its own byte lane without spilling
			// into the next one.
			if (solidDestination)
			{
				for (int i = 0; i < count; i++)
				{
					int pa = pixels[i];
					uint aa = (uint)acc[i];
					uint resR = (uint)(((uint)((pa >> 8) & 0x0000FF00) * saturation & 0xFF0000) + (((aa >> 8) & 0x0000FF00) * sc & 0xFF0000));
					uint resG = (uint)(((uint)((pa >> 8) & 0x000000FF) * saturation & 0x00FF00) + (((aa >> 8) & 0x000000FF) * sc & 0x00FF00));
					uint resB = (uint)(((uint)(pa & 0x000000FF) * saturation & 0x00FF00) + ((aa & 0x000000FF) * sc & 0x00FF00)) >> 8;
					destination[i] = (int)(resR | resG | resB) | unchecked((int)0xFF000000);
				}
			}
			else
			{
				// Transparent destination: alpha is blended first. The blended straight colour is
				// then re-premultiplied by resA + 1, so the result matches the premultiplied cache
				// format.
				for (int i = 0; i < count; i++)
				{
					int pa = pixels[i];
					uint aa = (uint)acc[i];
					uint resA = (uint)(((uint)((pa >> 8) & 0x00FF0000) * saturation & 0xFF000000) + (((aa >> 8) & 0x00FF0000) * sc & 0xFF000000));
					uint acx = (resA >> 24) + 1;
					uint resR = (uint)(((((uint)((pa >> 16) & 0x000000FF) * saturation & 0x0000FF00) + (((aa >> 16) & 0x000000FF) * sc & 0x0000FF00)) * acx & 0x00FF0000));
					uint resG = (uint)(((((uint)(pa & 0x0000FF00) * saturation & 0x00FF0000) + ((aa & 0x0000FF00) * sc & 0x00FF0000)) * acx & 0xFF000000) >> 16);
					uint resB = (uint)(((((uint)(pa & 0x000000FF) * saturation & 0x0000FF00) + ((aa & 0x000000FF) * sc & 0x0000FF00)) * acx & 0x00FF0000) >> 16);
					destination[i] = (int)(resA | resR | resG | resB);
				}
			}
			BitmapData destinationData = destinationCache.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, destinationCache.PixelFormat);
			Marshal.Copy(destination, 0, destinationData.Scan0, count);
			destinationCache.UnlockBits(destinationData);
		}

		/// <summary>
		/// The focus rectangle is inset by 2 pixels. It is drawn by ControlPaint only when no
		/// DrawFocus handler set Handled.
		/// </summary>
		private void _DrawFocus(Graphics graphics)
		{
			Rectangle rect = this.ClientRectangle;
			rect.Inflate(-2, -2);

			DrawFocusEventArgs e = new DrawFocusEventArgs(graphics, rect);
			OnDrawFocus(e);

			if (!e.Handled)
				ControlPaint.DrawFocusRectangle(graphics, e.FocusRectangle);
		}

		/// <summary>
		/// The dashed designer border takes a grey chosen from the sum of the BackColor RGB values,
		/// 0 to 765, so that it stays visible against the background.
		/// </summary>
		private void _DrawStubBackground(Graphics graphics)
		{
			Color col = this.BackColor;
			int sum = col.R + col.G + col.B;
			if (sum < 110)
			{
				col = Color.DimGray;
			}
			else if (sum < 380)
			{
				col = Color.LightGray;
			}
			else if (sum < 650)
			{
				col = Color.DimGray;
			}
			else
			{
				col = Color.DarkGray;
			}
			ControlPaint.DrawBorder(graphics, this.ClientRectangle, col, ButtonBorderStyle.Dashed);
		}

		/// <summary>
		/// Runs after each paint because items can move under a stationary cursor, for example when
		/// an animated pointer moves. Hot tracking is re-evaluated with the same pressed-item rule
		/// as OnMouseMove.
		/// </summary>
		private void _UpdateAfterMouseEvent()
		{
			// is mouse is no longer over the outdated element
			Point pt = this.PointToClient(System.Windows.Forms.Cursor.Position);
			GaugeContainer2 core = _core;
			IHitTarget currElement = (IHitTarget) GetItemAt(pt.X, pt.Y);
			IHitTarget lastElement = core.SecondaryStyle();
			if (currElement != null && lastElement != null && currElement != lastElement)
			{
				currElement = null;
			}
			lastElement = core.PrimaryStyle();
			if (currElement != lastElement)
			{
				// notify old root about new choice
				core.PrimaryStyle(currElement);
				if (lastElement != null)
				{
					IShapeRenderer root = lastElement.GetHost();
					if (root != null)
					{
						root.OnMouseLeave(lastElement);
						core.QueuePaint(root, lastElement, true);
					}
				}
				if (currElement != null)
				{
					IShapeRenderer root = currElement.GetHost();
					if (root != null)
					{
						root.OnClick(currElement);
						core.QueuePaint(root, currElement, true);
					}
				}
			}
		}

		#endregion
	}
}
