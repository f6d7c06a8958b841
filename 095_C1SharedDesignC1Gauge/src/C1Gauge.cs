using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Represents a dial (circular, non-rectangular) control which allows several gauges 
	/// to be drawn on a single surface along with decorative elements.
	/// </summary>
	[DefaultEvent("Paint")]
	internal class C1Gauge : System.Windows.Forms.Control, IGaugeHost, System.ComponentModel.ISupportInitialize
	{
		GaugeContainer _container;
		/// <summary>
		/// Gets the GaugeContainer object that contains the data for the control.
		/// </summary>
		internal GaugeContainer container
		{
			get
			{
				return _container;
			}
		}

		/// <summary>
		/// Initializes a new instance of the C1Gauge class.
		/// </summary>
		public C1Gauge()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// Not selectable by default. The Selectable property turns this on, which enables
			// focus taking and focus cues.
			this.SetStyle(ControlStyles.Selectable, false);

			// The constructor leaves the container out of initializing mode, so a control created
			// in code is usable without calling ISupportInitialize.
			_container = new GaugeContainer(this);
			_container.Initializing = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_container.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Public methods

		/// <summary>
		/// Loads the C1Gauge object's data from an XML file.
		/// </summary>
		/// <param name="fileName">The path of the file to load, relative to the application current directory.</param>
		public void Load(String fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			Load(doc);
		}
		
		/// <summary>
		/// Loads the C1Gauge object's data from an XML stream.
		/// </summary>
		/// <param name="stream">The stream to load data from.</param>
		public void Load(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			Load(doc);
		}

		/// <summary>
		/// Loads the C1Gauge object's data from an XML document.
		/// </summary>
		/// <param name="doc">The XML document to load data from.</param>
		public void Load(XmlDocument doc)
		{
			_container.Load(doc);
		}

		/// <summary>
		/// Saves the C1Gauge object's data to an XML file.
		/// </summary>
		/// <param name="fileName">The path of the file to save to, relative to the application current directory.</param>
		public void Save(String fileName)
		{
			Save(fileName, Encoding.UTF8);
		}

		/// <summary>
		/// Saves the C1Gauge object's data to an XML file and specifies the encoding used
		/// when the XmlDocument object generates the XML declaration for the file.
		/// </summary>
		/// <param name="fileName">The path of the file to save to, relative to the application current directory.</param>
		/// <param name="encoding">Specifies the encoding value of the declaration
		/// for the destination file. If null, the default encoding (UTF-8) is used.</param>
		public void Save(String fileName, Encoding encoding)
		{
			_container.Save(fileName, encoding);
		}
		
		/// <summary>
		/// Saves the C1Gauge object's data to an XML stream.
		/// </summary>
		/// <param name="stream">The stream to save data to.</param>
		public void Save(Stream stream)
		{
			Save(stream, Encoding.UTF8);
		}

		/// <summary>
		/// Saves the C1Gauge object's data to an XML stream and specifies the encoding used
		/// when the XmlDocument object generates the XML declaration for the file.
		/// </summary>
		/// <param name="stream">The stream to save data to.</param>
		/// <param name="encoding">Specifies the encoding value of the declaration
		/// for the destination file. If null, the default encoding (UTF-8) is used.</param>
		public void Save(Stream stream, Encoding encoding)
		{
			_container.Save(stream, encoding);
		}
		
		/// <summary>
		/// Saves the C1Gauge object's data to an XmlWriter object.
		/// </summary>
		/// <param name="writer">The XmlWriter to save data to.</param>
		public void Save(XmlWriter writer)
		{
			_container.Save(writer);
		}

		/// <summary>
		/// Loads the C1Gauge object's design time view state from an XML file.
		/// </summary>
		/// <param name="fileName">The path of the file to load, relative to the application current directory.</param>
		public void LoadView(String fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			LoadView(doc);
		}
		
		/// <summary>
		/// Loads the C1Gauge object's design time view state from an XML stream.
		/// </summary>
		/// <param name="stream">The stream to load data from.</param>
		public void LoadView(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			LoadView(doc);
		}

		/// <summary>
		/// Loads the C1Gauge object's design time view state from an XML document.
		/// </summary>
		/// <param name="doc">The XML document to load data from.</param>
		public void LoadView(XmlDocument doc)
		{
			_container.LoadView(doc);
		}

		/// <summary>
		/// Saves the C1Gauge object's design time view state to an XML file.
		/// </summary>
		/// <param name="fileName">The path of the file to save to, relative to the application current directory.</param>
		public void SaveView(String fileName)
		{
			SaveView(fileName, Encoding.UTF8);
		}

		/// <summary>
		/// Saves the C1Gauge object's design time view state to an XML file and specifies the encoding used
		/// when the XmlDocument object generates the XML declaration for the file.
		/// </summary>
		/// <param name="fileName">The path of the file to save to, relative to the application current directory.</param>
		/// <param name="encoding">Specifies the encoding value of the declaration
		/// for the destination file. If null, the default encoding (UTF-8) is used.</param>
		public void SaveView(String fileName, Encoding encoding)
		{
			_container.SaveView(fileName, encoding);
		}
		
		/// <summary>
		/// Saves the C1Gauge object's design time view state to an XML stream.
		/// </summary>
		/// <param name="stream">The stream to save data to.</param>
		public void SaveView(Stream stream)
		{
			SaveView(stream, Encoding.UTF8);
		}

		/// <summary>
		/// Saves the C1Gauge object's design time view state to an XML stream and specifies the encoding used
		/// when the XmlDocument object generates the XML declaration for the file.
		/// </summary>
		/// <param name="stream">The stream to save data to.</param>
		/// <param name="encoding">Specifies the encoding value of the declaration
		/// for the destination file. If null, the default encoding (UTF-8) is used.</param>
		public void SaveView(Stream stream, Encoding encoding)
		{
			_container.SaveView(stream, encoding);
		}
		
		/// <summary>
		/// Saves the C1Gauge object's design time view state to an XmlWriter object.
		/// </summary>
		/// <param name="writer">The XmlWriter to save data to.</param>
		public void SaveView(XmlWriter writer)
		{
			_container.SaveView(writer);
		}

		#endregion 'Public methods'

		#region ISupportInitialize Members

		/// <summary>
		/// Initializing stays true between BeginInit and EndInit. EndInit clears it and rebuilds
		/// the cache immediately.
		/// </summary>
		void System.ComponentModel.ISupportInitialize.BeginInit()
		{
			_container.Initializing = true;
		}

		void System.ComponentModel.ISupportInitialize.EndInit()
		{
			_container.Initializing = false;
			_container.RedrawImmediately();
		}

		#endregion 'ISupportInitialize Members'

		#region IGaugeHost Members

		Font IGaugeHost.Font
		{
			get
			{
				return this.Font;
			}
		}

		Color IGaugeHost.ForeColor
		{
			get
			{
				return this.ForeColor;
			}
		}

		Color IGaugeHost.BackColor
		{
			get
			{
				return this.BackColor;
			}
		}

		void IGaugeHost.Invalidate()
		{
			base.Invalidate();
		}


		#endregion 'IGaugeHost Members'

		#region Public properties

		/// <summary>
		/// Gets an object that is used to specify hot brushes.
		/// </summary>
		/// <remarks>
		/// The Hot Brush is the brush (and pen) used by items with a HotState of <see cref="C1GaugeHotState.Hot"/>.
		/// You can use the Hot Brush to make the entire gauge look different when the mouse is over it.
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GenericExpandableConverter))
		]
		public C1GaugeHotBrush HotBrush
		{
			get
			{
				return _container.HotBrush;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the HotBrush property should be serialized.
		/// </summary>
		/// <returns>
		/// True if the HotBrush property should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeHotBrush()
		{
			return _container.ShouldSerializeHotBrush();
		}

		/// <summary>
		/// Gets or sets the cached text of the status message in the status bar of the owner form.
		/// </summary>
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string CachedStatusText
		{
			get
			{
				return _cachedStatusText;
			}
			set
			{
				_cachedStatusText = value;
			}
		}
		string _cachedStatusText = string.Empty;

		/// <summary>
		/// Occurs when the value of the SuppressStatus property has been changed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler StatusSuppressed;

		/// <summary>
		/// Gets or sets a boolean value indicating whether the status bar of the owner form
		/// should temporarily display a different message instead of the status messages of the gauge.
		/// </summary>
		/// <remarks>
		/// Setting this property to true clears the hot item and the HotElement and
		/// raises the StatusSuppressed event.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public bool SuppressStatus
		{
			get
			{
				return _suppressStatus;
			}
			set
			{
				// Setting this to true clears the hot item and HotElement before raising
				// StatusSuppressed. Setting it to false only stores the flag.
				_suppressStatus = value;
				if (value)
				{
					SetHotItem(null);
					this.HotElement = null;
					if (this.StatusSuppressed != null)
					{
						this.StatusSuppressed(this, EventArgs.Empty);
					}
				}
			}
		}
		bool _suppressStatus = false;

		/// <summary>
		/// Occurs when an object that can respond to mouse events under the mouse pointer
		/// is changed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler HotElementChanged;

		/// <summary>
		/// Gets the first element (item or control) that can respond to mouse events under
		/// the pointer at the mouse pointer's current position.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public object HotElement
		{
			get
			{
				return _hotElement;
			}
			set
			{
				// Compared by reference, so HotElementChanged is raised only on an actual change.
				if (_hotElement != value)
				{
					_hotElement = value;
					if (this.HotElementChanged != null)
					{
						this.HotElementChanged(this, EventArgs.Empty);
					}
				}
			}
		}
		object _hotElement = null;

		/// <summary>
		/// Occurs when the gauge is requested to launch the C1Gauge editor.
		/// </summary>
		/// <remarks>
		/// Typically, the C1GaugeDesigner is attached to this event.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public event System.EventHandler LaunchEditor;

		/// <summary>
		/// Called when the gauge is requested to launch the C1Gauge editor.
		/// </summary>
		/// <remarks>
		/// Typically, the C1GaugeDesigner is attached to the LaunchEditor event.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnLaunchEditor()
		{
			if (this.LaunchEditor != null)
			{
				this.LaunchEditor(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets an extra, typically concealed long value for an extra template to
		/// be applied while loading the data.
		/// </summary>
		/// <remarks>
		/// ViewTag allows an extra template to be applied while loading the data. Namely,
		/// UpdateFrom method is called for the extra template whenever the C1Gauge object
		/// is loaded with new data. You can provide a constant template number via this property
		/// to speed up loading files in this specific format.
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public long ViewTag
		{
			get
			{
				return _container.ViewTag;
			}
			set
			{
				_container.ViewTag = value;
			}
		}

		/// <summary>
		/// Gets a collection of gauge objects that represent the gauges in the C1Gauge object.
		/// </summary>
		/// <remarks>
		/// The gauges in the C1Gauge object are rendered in the order specified by
		/// their index. Index zero (0) is the bottom, index size-1 is the top.
		/// <p>Changes to the elements of the collection span from simple property settings
		/// that change the appearance of the items to adding and removing items from the
		/// collection at run time.</p>
		/// </remarks>
		/// <seealso cref="Viewport"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GaugeCollection Gauges
		{
			get
			{
				return _container.Gauges;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the Gauges collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the Gauges collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeGauges()
		{
			return _container.ShouldSerializeGauges();
		}

		/// <summary>
		/// Gets a collection of shape objects with an indefinite number of features.
		/// </summary>
		/// <remarks>
		/// FaceShapes, unlike ordinary shapes, are always applied to the gauge itself as a whole
		/// and typically consist of several CommonShape objects.
		/// Changes to the elements of the collection span from simple property settings that change the appearance of
		/// the items to adding and removing items from the collection at run time.
		/// </remarks>
		/// <seealso cref="CoverShapes"/>
		/// <seealso cref="Gauges"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ShapeCollection FaceShapes
		{
			get
			{
				return _container.FaceShapes;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the FaceShapes collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the FaceShapes collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeFaceShapes()
		{
			return _container.ShouldSerializeFaceShapes();
		}

		/// <summary>
		/// Gets a collection of shape objects with an indefinite number of features.
		/// </summary>
		/// <remarks>
		/// CoverShapes, unlike FaceShapes, are always applied to the pointers, scales, and
		/// other non-decorative objects in the gauge but not the Viewport or FaceShapes.
		/// Changes to the elements of the collection span from simple property settings that change the appearance of
		/// the items to adding and removing items from the collection at run time.
		/// </remarks>
		/// <seealso cref="FaceShapes"/>
		/// <seealso cref="Gauges"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ShapeCollection CoverShapes
		{
			get
			{
				return _container.CoverShapes;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CoverShapes collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CoverShapes collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCoverShapes()
		{
			return _container.ShouldSerializeCoverShapes();
		}
		
		/// <summary>
		/// Gets or sets the rendering mode used for text drawn in by the gauge.
		/// </summary>
		/// <remarks>
		/// The values of TextRenderingHint are taken from the <see cref="System.Drawing.Text.TextRenderingHint"/>
		/// enumeration. When the mode is set to SingleBitPerPixel or SingleBitPerPixelGridFit, antialiasing
		/// of the text is turned off.
		/// </remarks>
		[DefaultValue(TextRenderingHint.AntiAlias)]
		public System.Drawing.Text.TextRenderingHint TextRenderingHint
		{
			get
			{
				return _container.TextRenderingHint;
			}
			set
			{
				_container.TextRenderingHint = value;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether antialiasing is turned on or off except for the
		/// area of the Viewport.
		/// </summary>
		/// <remarks>
		/// Turning antialiasing on improves the appearance of vector-based shapes and text but worsens performance.
		/// If TextRenderingHint is SingleBitPerPixel or SingleBitPerPixelGridFit, the effect on text is minimal.
		/// Viewport is rendered on pre-cached images which do not depend on UseAntiAliasing.
		/// </remarks>
		[DefaultValue(true)]
		public bool UseAntiAliasing
		{
			get
			{
				return _container.UseAntiAliasing;
			}
			set
			{
				_container.UseAntiAliasing = value;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether a half-pixel offset is added where
		/// single-pixel thick lines are drawn.
		/// </summary>
		/// <remarks>
		/// The differences between the drawing results of lines with and without a half-pixel
		/// offset are visible only with UseAntiAliasing set to false.
		/// </remarks>
		[DefaultValue(false)]
		public bool UsePixelOffset
		{
			get
			{
				return _container.UsePixelOffset;
			}
			set
			{
				_container.UsePixelOffset = value;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether the fixed gauges and the Viewport are cached or not.
		/// </summary>
		[DefaultValue(true)]
		public bool CacheBackground
		{
			get
			{
				return _container.CacheBackground;
			}
			set
			{
				_container.CacheBackground = value;
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether the fixed FaceShapes and CoverShapes are cached or not.
		/// </summary>
		[DefaultValue(true)]
		public bool CacheForeground
		{
			get
			{
				return _container.CacheForeground;
			}
			set
			{
				_container.CacheForeground = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of frames per second used for graphic transition effects.
		/// </summary>
		[DefaultValue(30.0d)]
		public double FramesPerSecond
		{
			get
			{
				return _container.FramesPerSecond;
			}
			set
			{
				_container.FramesPerSecond = value;
			}
		}

		/// <summary>
		/// Determines whether the gauge can respond to user interaction.
		/// </summary>
		[DefaultValue(false)]
		public bool Selectable
		{
			get
			{
				return this.GetStyle(ControlStyles.Selectable);
			}
			set
			{
				// UpdateStyles is needed for the changed style to take effect, and it is skipped
				// when the value is unchanged.
				if (this.GetStyle(ControlStyles.Selectable) != value)
				{
					this.SetStyle(ControlStyles.Selectable, value);
					this.UpdateStyles();
				}
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether support for graphic transition effect is
		/// requested now.
		/// </summary>
		[DefaultValue(false)]
		public bool SupportsTransitionEffect
		{
			get
			{
				return _container.SupportsTransitionEffect;
			}
			set
			{
				_container.SupportsTransitionEffect = value;
			}
		}

		/// <summary>
		/// Gets an object that is used to define common basic viewport appearance.
		/// </summary>
		/// <remarks>
		/// A Viewport can have a background color, a background gradient, a margin, a
		/// border, and a drop-shadow. It is also where the bounding box of the Gauges
		/// items are calculated.
		/// </remarks>
		/// <seealso cref="Gauges"/>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GenericExpandableConverter))
		]
		public C1GaugeViewport Viewport
		{
			get
			{
				return _container.Viewport;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the Viewport property should be serialized.
		/// </summary>
		/// <returns>
		/// True if the Viewport property should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeViewport()
		{
			return _container.ShouldSerializeViewport();
		}

		/// <summary>
		/// Gets an object that is used to define common basic shadow appearance.
		/// </summary>
		/// <remarks>
		/// The shadow is thrown by Viewport and fixed items of FaceShapes only. Shadows of
		/// the items inside Gauges and not marked as "fixed" are a matter of their own.
		/// </remarks>
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GenericExpandableConverter))
		]
		public C1GaugeShadow Shadow
		{
			get
			{
				return _container.Shadow;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the Shadow property should be serialized.
		/// </summary>
		/// <returns>
		/// True if the Shadow property should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeShadow()
		{
			return _container.ShouldSerializeShadow();
		}

		/// <summary>
		/// Gets a collection of CommonBorder objects.
		/// </summary>
		/// <remarks>
		/// CommonBorders may be applied to the Viewport and the items inside
		/// FaceShapes, the Gauges, and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonBorderCollection CommonBorders
		{
			get
			{
				return _container.CommonBorders;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonBorders collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonBorders collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonBorders()
		{
			return _container.ShouldSerializeCommonBorders();
		}

		/// <summary>
		/// Gets a collection of CommonFilling objects.
		/// </summary>
		/// <remarks>
		/// C1GaugeFillings may be applied to the Viewport and the items inside
		/// FaceShapes, the Gauges, and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonFillingCollection CommonFillings
		{
			get
			{
				return _container.CommonFillings;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonFillings collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonFillings collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonFillings()
		{
			return _container.ShouldSerializeCommonFillings();
		}

		/// <summary>
		/// Gets a collection of CommonFont objects.
		/// </summary>
		/// <remarks>
		/// CommonFonts may be applied to labels and texts of the Viewport and the items inside
		/// FaceShapes, the Gauges, and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonFontCollection CommonFonts
		{
			get
			{
				return _container.CommonFonts;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonFonts collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonFonts collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonFonts()
		{
			return _container.ShouldSerializeCommonFonts();
		}

		/// <summary>
		/// Gets a collection of CommonGradient objects.
		/// </summary>
		/// <remarks>
		/// The types of CommonGradient are based on those of C1GaugeGradient and may
		/// be applied to the Viewport and the items inside FaceShapes, the Gauges,
		/// and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonGradientCollection CommonGradients
		{
			get
			{
				return _container.CommonGradients;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonGradients collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonGradients collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonGradients()
		{
			return _container.ShouldSerializeCommonGradients();
		}

		/// <summary>
		/// Gets a collection of CommonImage objects.
		/// </summary>
		/// <remarks>
		/// C1GaugeImages may be applied to the Viewport and the items inside
		/// FaceShapes, the Gauges, and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonImageCollection CommonImages
		{
			get
			{
				return _container.CommonImages;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonImages collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonImages collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonImages()
		{
			return _container.ShouldSerializeCommonImages();
		}

		/// <summary>
		/// Gets a collection of CommonShadow objects.
		/// </summary>
		/// <remarks>
		/// CommonShadows may be applied to the Viewport and the items inside
		/// FaceShapes, the Gauges, and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonShadowCollection CommonShadows
		{
			get
			{
				return _container.CommonShadows;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonShadows collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonShadows collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonShadows()
		{
			return _container.ShouldSerializeCommonShadows();
		}

		/// <summary>
		/// Gets a collection of CommonShape objects.
		/// </summary>
		/// <remarks>
		/// CommonShapes may be applied to the Viewport and the items inside
		/// FaceShapes, the Gauges, and CoverShapes. Changes to the elements
		/// of the collection span from simple property settings that change
		/// the appearance of the items to adding and removing items from the
		/// collection at run time.
		/// </remarks>
		/// <seealso cref="Viewport" />
		/// <seealso cref="FaceShapes" />
		/// <seealso cref="Gauges" />
		/// <seealso cref="CoverShapes" />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonShapeCollection CommonShapes
		{
			get
			{
				return _container.CommonShapes;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether the CommonShapes collection should be serialized.
		/// </summary>
		/// <returns>
		/// True if the CommonShapes collection should be serialized; otherwise, false.
		/// </returns>
		protected bool ShouldSerializeCommonShapes()
		{
			return _container.ShouldSerializeCommonShapes();
		}

		/// <summary>
		/// Gets the IME (Input Method Editor) mode supported by this gauge.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.ImeMode ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			// The setter ignores assignments, so this property always reflects the base value. The
			// same applies to Padding, RightToLeft and Text below.
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the padding within the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control's elements are aligned to support
		/// locales using right-to-left fonts instead of left-to-right fonts.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Bindable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
			}
		}

		#endregion 'Public properties'

		#region Public events and virtual Onxx

		/// <summary>
		/// Occurs when the C1Gauge is about to draw a focus rectangle on itself to let
		/// the user draw a user-defined focus rectangle or cancel drawing.
		/// </summary>
		/// <seealso cref="DrawFocusEventHandler"/>
		/// <seealso cref="DrawFocusEventArgs"/>
		/// <seealso cref="OnDrawFocus"/>
		public event DrawFocusEventHandler DrawFocus;
		/// <summary>
		/// Raises the DrawFocus event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		/// <seealso cref="DrawFocusEventHandler"/>
		/// <seealso cref="DrawFocusEventArgs"/>
		/// <seealso cref="DrawFocus"/>
		protected virtual void OnDrawFocus(DrawFocusEventArgs e)
		{
			if (this.DrawFocus != null)
			{
				this.DrawFocus(this, e);
			}
		}

		/// <summary>
		/// Occurs when the user clicks on a class that implements the IGaugeItem interface.
		/// </summary>
		/// <seealso cref="ItemEventHandler"/>
		/// <seealso cref="ItemEventArgs"/>
		public event ItemEventHandler ItemClick;
		/// <summary>
		/// Raises the ItemClick event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		/// <seealso cref="ItemEventHandler"/>
		/// <seealso cref="ItemEventArgs"/>
		/// <seealso cref="ItemClick"/>
		protected virtual void OnItemClick(ItemEventArgs e)
		{
			if (this.ItemClick != null)
			{
				this.ItemClick(this, e);
			}
		}
		internal void RaiseItemClick(object item)
		{
			this.OnItemClick(new ItemEventArgs(item));
		}

		/// <summary>
		/// Occurs when the user double-clicks on a class that implements the IGaugeItem interface.
		/// </summary>
		public event ItemEventHandler ItemDoubleClick;
		/// <summary>
		/// Raises the ItemDoubleClick event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemDoubleClick(ItemEventArgs e)
		{
			if (this.ItemDoubleClick != null)
			{
				this.ItemDoubleClick(this, e);
			}
		}
		internal void RaiseItemDoubleClick(object item)
		{
			this.OnItemDoubleClick(new ItemEventArgs(item));
		}

		/// <summary>
		/// Occurs when the mouse pointer enters a class that implements the IGaugeItem interface.
		/// </summary>
		public event ItemEventHandler ItemMouseEnter;
		/// <summary>
		/// Raises the ItemMouseEnter event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemMouseEnter(ItemEventArgs e)
		{
			if (this.ItemMouseEnter != null)
			{
				this.ItemMouseEnter(this, e);
			}
		}
		internal void RaiseItemMouseEnter(object item)
		{
			this.OnItemMouseEnter(new ItemEventArgs(item));
		}

		/// <summary>
		/// Occurs when the mouse pointer leaves a class that implements the IGaugeItem interface.
		/// </summary>
		public event ItemEventHandler ItemMouseLeave;
		/// <summary>
		/// Raises the ItemMouseLeave event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemMouseLeave(ItemEventArgs e)
		{
			if (this.ItemMouseLeave != null)
			{
				this.ItemMouseLeave(this, e);
			}
		}
		internal void RaiseItemMouseLeave(object item)
		{
			this.OnItemMouseLeave(new ItemEventArgs(item));
		}

		/// <summary>
		/// Occurs when the mouse pointer moves over a class which implements the IGaugeItem interface.
		/// </summary>
		public event ItemMouseEventHandler ItemMouseMove;
		/// <summary>
		/// Raises the ItemMouseMove event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemMouseMove(ItemMouseEventArgs e)
		{
			if (this.ItemMouseMove != null)
			{
				this.ItemMouseMove(this, e);
			}
		}
		internal void RaiseItemMouseMove(object item, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnItemMouseMove(new ItemMouseEventArgs(item, e));
		}

		/// <summary>
		/// Occurs when a button is pressed inside a class which implements the IGaugeItem interface.
		/// </summary>
		public event ItemMouseEventHandler ItemMouseDown;
		/// <summary>
		/// Raises the ItemMouseDown event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemMouseDown(ItemMouseEventArgs e)
		{
			if (this.ItemMouseDown != null)
			{
				this.ItemMouseDown(this, e);
			}
		}
		internal void RaiseItemMouseDown(object item, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnItemMouseDown(new ItemMouseEventArgs(item, e));
		}

		/// <summary>
		/// Occurs when a button is released inside a class which implements the IGaugeItem interface.
		/// </summary>
		public event ItemMouseEventHandler ItemMouseUp;
		/// <summary>
		/// Raises the ItemMouseUp event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemMouseUp(ItemMouseEventArgs e)
		{
			if (this.ItemMouseUp != null)
			{
				this.ItemMouseUp(this, e);
			}
		}
		internal void RaiseItemMouseUp(object item, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnItemMouseUp(new ItemMouseEventArgs(item, e));
		}

		/// <summary>
		/// Occurs when HotState of a class which implements the IGaugeItem
		/// interface has changed.
		/// </summary>
		public event ItemEventHandler ItemStateChanged;
		/// <summary>
		/// Raises the ItemStateChanged event.
		/// </summary>
		/// <param name="e">Contains the event data.</param>
		protected virtual void OnItemStateChanged(ItemEventArgs e)
		{
			if (this.ItemStateChanged != null)
			{
				this.ItemStateChanged(this, e);
			}
		}
		internal void RaiseItemStateChanged(object item)
		{
			this.OnItemStateChanged(new ItemEventArgs(item));
		}

		#endregion 'Public events'

		#region Hidden events

		/// <summary>
		/// This event is not intended to be used in user code.
		/// </summary>
		/// <remarks>
		/// This event is related to ImeMode property and is hidden.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			// Handlers are discarded, so subscribing never results in a call. The same applies to
			// the other hidden events below.
			add
			{
			}
			remove
			{
			}
		}

		/// <summary>
		/// This event is not intended to be used in user code.
		/// </summary>
		/// <remarks>
		/// This event is related to Padding property and is hidden.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		/// <summary>
		/// This event is not intended to be used in user code.
		/// </summary>
		/// <remarks>
		/// This event is related to RightToLeft property and is hidden.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler RightToLeftChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		/// <summary>
		/// This event is not intended to be used in user code.
		/// </summary>
		/// <remarks>
		/// This event is related to Text property and is hidden.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		#endregion 'Hidden events'

		#region Public methods

		/// <summary>
		/// Signals the object that the initialization is starting and the data should not yet be redrawn until EndUpdate is called.
		/// </summary>
		/// <seealso cref="EndUpdate()"/>
		/// <seealso cref="EndUpdate(double)"/>
		public void BeginUpdate()
		{
			_container.BeginUpdate();
		}

		/// <summary>
		/// Signals the object that initialization is complete and the data can be redrawn right away.
		/// </summary>
		/// <seealso cref="BeginUpdate()"/>
		public void EndUpdate()
		{
			_container.EndUpdate();
		}

		/// <summary>
		/// Signals the object that initialization is complete and graphic transition effect should be used
		/// to redraw the data.
		/// </summary>
		/// <param name="duration">The length of the transition in seconds.</param>
		/// <seealso cref="BeginUpdate()" />
		public void EndUpdate(double duration)
		{
			_container.EndUpdate(duration);
		}

		/// <summary>
		/// Rebuilds the entire image cache of the gauge.
		/// </summary>
		public void InvalidateCache()
		{
			_container.RedrawImmediately();
		}

		/// <summary>
		/// Returns an image of the gauge.
		/// </summary>
		public Image GetImage()
		{
			return this.GetImage(this.Width, this.Height, PixelFormat.Format32bppArgb);
		}

		/// <summary>
		/// Returns an image of the gauge with the specified size.
		/// </summary>
		/// <param name="width">The width of the image to be returned.</param>
		/// <param name="height">The height of the image to be returned.</param>
		public Image GetImage(int width, int height)
		{
			return this.GetImage(width, height, PixelFormat.Format32bppArgb);
		}

		/// <summary>
		/// Returns an image of the gauge with the specified size and pixel format.
		/// </summary>
		/// <param name="width">The width of the image to be returned.</param>
		/// <param name="height">The height of the image to be returned.</param>
		/// <param name="format">One of the System.Drawing.Imaging.PixelFormat values.</param>
		public Image GetImage(int width, int height, PixelFormat format)
		{
			// The caller owns the returned bitmap. The render passes true for the fourth argument,
			// which DrawBufferedImage uses as suppressCaching, so the control's own cache is not
			// replaced by this size.
			Bitmap bitmap = new Bitmap(width, height, format);
			Graphics g = Graphics.FromImage(bitmap);
			_container.Render(g, width, height, true, this.BackgroundImage, (C1GaugeImageLayout) base.BackgroundImageLayout);
			g.Dispose();
			return bitmap;
		}

		/// <summary>
		/// Resets all of the settings in the gauge object to their default values.
		/// </summary>
		public void Reset()
		{
			_container.Reset();
		}

		/// <summary>
		/// Retrieves a object that wraps an object at the specified location.
		/// </summary>
		/// <param name="x">The x-coordinate to evaluate.</param>
		/// <param name="y">The y-coordinate to evaluate.</param>
		public object GetItemAt(int x, int y)
		{
			IGaugeHitTestableItem hit = null;
			// Hit testing needs a Graphics for measuring, so a temporary one is created and
			// disposed per call. Returns null when nothing is hit.
			using (Graphics graphics = this.CreateGraphics())
			{
				hit = _container.HotSpotList.HitTest(x, y, graphics);
			}
			return hit;
		}

		/// <summary>
		/// Sets the item which is treated as the currently hot item of the gauge.
		/// </summary>
		/// <param name="gaugeItem">An object that wraps an object (or null to clear the hot item).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHotItem(object gaugeItem)
		{
			// Values that are not IGaugeHitTestableItem become null, which clears the hot item.
			_container.HotItem = gaugeItem as IGaugeHitTestableItem;
		}

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new Size(200, 200);
			}
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Executes when the binding context of the gauge is changed.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			// The binding context is forwarded only after initialization and only when non-null.
			// During BeginInit/EndInit it is ignored.
			if (!_container.Initializing && !this.IsDisposed)
			{
				BindingContext bc = this.BindingContext;
				if (bc != null)
				{
					_container.BindingContext = bc;
				}
			}
		}

		/// <summary>
		/// Executes when the control is redrawn.
		/// </summary>
		/// <param name="pe">A PaintEventArgs object that contains information about the control to paint.</param>
		/// <example>
		/// Using this sample you can override the painting of the gauge.
		/// <code>
		/// protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		/// {
		/// 	// draw everything using custom code
		///		using (Graphics g = e.Graphics)
		///		{
		///			g.DrawString("Hello, World!", Font, new SolidBrush(ForeColor), 0, 0);
		///		}
		///	}
		/// </code>
		/// </example>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// CheckWaiting runs before UpdatingSuppressed is tested, so the check sees its result.
			// While updating is suppressed nothing is drawn, but the hover, state and enabled
			// checks below still run.
			GaugeContainer container = _container;
			container.CheckWaiting();
			if (!container.UpdatingSuppressed)
			{
				Graphics g = pe.Graphics;
				Region saveClip = g.Clip;
				// Clips drawing to the client area for the duration of this paint. The finally
				// block restores and disposes the original clip even if rendering throws.
				Region newClip = new Region(ClientRectangle);
				g.Clip = newClip;
				try
				{
					bool designTime = false;
					// Rendering is chosen in this order. Design mode always draws a buffered image
					// with caching suppressed. Without transition support, the image is rendered
					// directly each time. With transition support, the cached image is used unless
					// a transition is running, in which case a blended frame is drawn.
					if (this.DesignMode)
					{
						this.DrawBufferedImage(g, true);
						designTime = true;
					}
					else if (!container.SupportsTransitionEffect)
					{
						this.DrawPlainImage(g);
					}
					else if (!container.TransitionInProgress)
					{
						this.DrawBufferedImage(g, false);
					}
					else
					{
						this.DrawTransitional(g);
					}

					// base.OnPaint runs after the gauge image, so Paint handlers draw on top of
					// it. The hot item highlight and focus or design border are drawn after the
					// handlers.
					base.OnPaint(pe);
					if (container.HotItem != null)
					{
						container.PaintHotItem(g);
					}

					if (designTime)
					{
						this.DrawDesignTimeBorder(g);
					}
					else if (this.Selectable && this.Focused && this.ShowFocusCues)
					{
						this.DrawFocusRect(g);
					}
				}
				finally
				{
					g.Clip = saveClip;
					newClip.Dispose();
					saveClip.Dispose();
				}
			}

			// Hover state is re-evaluated after every paint. This lets items that move under a
			// stationary cursor raise enter and leave events.
			if (!this.IsDisposed)
			{
				CheckMouseEnterLeave();
				container.CheckStateList();
				container.CheckEnabled();
			}
		}

		/// <summary>
		/// Executes when the background of the control is repainted.
		/// </summary>
		/// <param name="pevent">A PaintEventArgs object that contains information about the control to paint.</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (!_container.UpdatingSuppressed)
			{
				if (this.ShouldPaintStandardBackground())
				{
					base.OnPaintBackground(pevent);
				}
			}
		}

		/// <summary>
		/// Executes when the BackgroundImage property is changed.
		/// </summary>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			if (!this.ShouldPaintStandardBackground())
			{
				_container.Redraw(true);
			}
		}

		/// <summary>
		/// Executes when the BackgroundImageLayout property changed.
		/// </summary>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			base.OnBackgroundImageLayoutChanged(e);
			// A layout change matters only when the gauge paints its own background and an image
			// is set.
			if (!this.ShouldPaintStandardBackground() && this.BackgroundImage != null)
			{
				_container.Redraw(true);
			}
		}

		/// <summary>
		/// Raises the Move event.
		/// </summary>
		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
			// The cached status text is cleared on a move so that it is recomputed for the new
			// position.
			this.CachedStatusText = string.Empty;
		}

		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// A resize clears the cached status text and rebuilds the image cache at once, because
			// the cached bitmap is sized to the control.
			this.CachedStatusText = string.Empty;

			_container.RedrawImmediately();
		}

		/// <summary>
		/// Executes when the Font property has changed.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			_container.Redraw(true);
		}

		/// <summary>
		/// Executes when the ForeColor property has changed.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			_container.Redraw(true);
		}

		/// <summary>
		/// Executes when the BackColor property has changed.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_container.Redraw(true);
		}

		/// <summary>
		/// Executes when the Enabled property has changed.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			if (!this.IsDisposed)
			{
				GaugeContainer container = _container;
				if (this.Enabled)
				{
					container.ControlEnabled = true;
				}
				else
				{
					// Disabling resets all interaction state: hover, press, left button, drag
					// tracking and active drag. This ensures no drag or pressed highlight survives
					// re-enabling. The redraw below runs for both transitions.
					container.HoveredItem = null;
					container.PressedItem = null;
					container.LeftButtonPressed = false; container.CheckDragging = false; container.DraggingMode = false;
					container.ControlEnabled = false;
					container.ClearEnabledGauges();
					container.HotSpotList.OnEnabledChanged();
				}

				container.Redraw(true);
			}
		}

		/// <summary>
		/// Executes when the Visible property has changed.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!this.IsDisposed)
			{
				// Becoming visible while enabled re-asserts ControlEnabled on the container.
				// Becoming hidden changes nothing here.
				if (this.Enabled)
				{
					_container.ControlEnabled = true;
				}
			}
		}

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = _container;
				IGaugeHitTestableItem hovered = container.HoveredItem;
				if (hovered != null)
				{
					IFaceCoverOwner faceCover = hovered.GetOwner();
					if (faceCover != null)
					{
						faceCover.RaiseItemClick(hovered);
					}
				}

				// Gauges are searched from the last index down, so the topmost visible and enabled
				// gauge whose bounds contain the point receives the click. Only that one gauge
				// gets it. Item clicks are raised separately through the hovered item's owner.
				GaugeCollection gauges = container.Gauges;

				int index = gauges.Count;
				while (--index >= 0)
				{
					C1GaugeBase gauge = gauges[index];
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
			base.OnMouseClick(e);
		}

		/// <summary>
		/// Executes when the control is double-clicked.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = _container;
				IGaugeHitTestableItem hovered = container.HoveredItem;
				if (hovered != null)
				{
					IFaceCoverOwner faceCover = hovered.GetOwner();
					if (faceCover != null)
					{
						faceCover.RaiseItemDoubleClick(hovered);
					}
				}

				// As with a single click, the search goes from top to bottom, and only the first
				// containing gauge is notified.
				GaugeCollection gauges = container.Gauges;

				int index = gauges.Count;
				while (--index >= 0)
				{
					C1GaugeBase gauge = gauges[index];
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
			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Executes when the mouse pointer leaves the control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = _container;
				IGaugeHitTestableItem item = container.HoveredItem;
				if (item != null)
				{
					// The hovered item is cleared before raising leave, so handlers see no hovered
					// item. The state redraw is queued without forcing it.
					container.HoveredItem = null;
					IFaceCoverOwner faceCover = item.GetOwner();
					if (faceCover != null)
					{
						faceCover.RaiseItemMouseLeave(item);
						container.AppendToStateList(faceCover, item, false);
					}
				}
			}
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Executes when a mouse movement occurs within the control.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				GaugeContainer container = _container;
				IFaceCoverOwner faceCover;
				if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
				{
					C1GaugePointer pointer = container.PressedItem as C1GaugePointer;
					C1GaugeBase gauge = pointer != null ? pointer.Owner : null;
					// Dragging starts only after the pointer has moved at least the system drag
					// size from the press point on either axis. A plain click therefore never
					// starts a drag. The move that crosses the threshold raises DragBegin with the
					// pointer's value before dragging.
					if (container.CheckDragging)
					{
						Size dragSize = SystemInformation.DragSize;
						if (Math.Abs(container.DragPosX - e.X) >= dragSize.Width ||
							Math.Abs(container.DragPosY - e.Y) >= dragSize.Height)
						{
							container.CheckDragging = false;
							if (gauge != null)
							{
								container.DraggingMode = true;
								gauge.RaisePointerDragBegin(pointer, e, pointer.Value);
							}
						}
					}
					// DragMove reports the value under the cursor without assigning it. The third
					// argument of GetValueAt is true here.
					if (container.DraggingMode && gauge != null)
					{
						gauge.RaisePointerDragMove(pointer, e, pointer.GetValueAt(e.X, e.Y, true));
					}
				}
				else if (e.Button == MouseButtons.None && container.PressedItem != null)
				{
					// Pressed item was not cleared last time: fix
					container.PressedItem = null;
				}

				IGaugeHitTestableItem newHovered;

				newHovered = (IGaugeHitTestableItem) this.GetItemAt(e.X, e.Y);

				// While an item is pressed, no other item can become hovered. Moving off the
				// pressed item reports it as left, and no other item is entered until release.
				IGaugeHitTestableItem pressed = container.PressedItem;
				if (newHovered != null && pressed != null && newHovered != pressed)
				{
					newHovered = null;
				}

				IGaugeHitTestableItem oldHovered = container.HoveredItem;

				// While the hovered item is unchanged, it receives move events. On a change, the
				// old item gets leave before the new item gets enter, and both are queued for a
				// state redraw without forcing it.
				if (newHovered == oldHovered)
				{
					if (newHovered != null)
					{
						faceCover = newHovered.GetOwner();
						if (faceCover != null)
						{
							faceCover.RaiseItemMouseMove(newHovered, e);
						}
					}
				}
				else
				{
					container.HoveredItem = newHovered;
					if (oldHovered != null)
					{
						faceCover = oldHovered.GetOwner();
						if (faceCover != null)
						{
							faceCover.RaiseItemMouseLeave(oldHovered);
							container.AppendToStateList(faceCover, oldHovered, false);
						}
					}

					if (newHovered != null)
					{
						faceCover = newHovered.GetOwner();
						if (faceCover != null)
						{
							faceCover.RaiseItemMouseEnter(newHovered);
							container.AppendToStateList(faceCover, newHovered, false);
						}
					}
				}
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Executes when a mouse button is pressed while the pointer is over the control.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				bool withHovered = false;

				bool leftPressed = e.Button == MouseButtons.Left;

				GaugeContainer container = _container;
				IGaugeHitTestableItem pressed = container.PressedItem;

				// A press that is already recorded (for example a second button) keeps the
				// original pressed item. Only a new press takes the hovered item, and withHovered
				// marks that case.
				if (pressed == null)
				{
					pressed = container.HoveredItem;
					if (pressed != null)
					{
						container.PressedItem = pressed;
						withHovered = true;
					}
				}

				// A left click on a selectable gauge tries to take focus first. If focus is
				// refused, for example because validation cancels it, the new press is discarded
				// and no item MouseDown is raised. Base MouseDown still runs.
				if (leftPressed && this.Selectable && this.Focused == false)
				{
					if (this.Focus() == false && withHovered)
					{
						// If we failed to move focus to the gauge and the pressed item was hovered,
						// clear it so that it is not treated as pressed.
						container.PressedItem = null;

						// Do not report MouseDown to the gauge.
						base.OnMouseDown(e);
						return;
					}
				}

				if (pressed != null)
				{
					IFaceCoverOwner faceCover = pressed.GetOwner();
					if (faceCover != null)
					{
						if (leftPressed)
						{
							container.LeftButtonPressed = true;
							// Drag tracking is armed only for a pointer that was just pressed from
							// hover. The original value and press position are stored so that
							// Escape can restore the value and the move threshold can be measured.
							if (withHovered && pressed is C1GaugePointer)
							{
								container.CheckDragging = true;
								container.ValueBeforeDragging = ((C1GaugePointer) pressed).Value;
								container.DragPosX = e.X;
								container.DragPosY = e.Y;
							}
						}
						faceCover.RaiseItemMouseDown(pressed, e);
						if (leftPressed)
						{
							container.AppendToStateList(faceCover, pressed, false);
						}
					}
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Executes when a mouse button is released while the pointer is over the control.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			GaugeContainer container = _container;

			if (!this.IsDisposed)
			{
				IGaugeHitTestableItem pressed = container.PressedItem;
				if (pressed != null)
				{
					// MouseButtons here is the live button state, not e.Button. The pressed item
					// is kept while another button is still held.
					if (MouseButtons == MouseButtons.None)
					{
						container.PressedItem = null;
					}
					IFaceCoverOwner faceCover = pressed.GetOwner();
					if (e.Button == MouseButtons.Left)
					{
						container.LeftButtonPressed = false;
						// Releasing before the drag threshold just disarms tracking. Only an
						// active drag raises DragEnd, with the pointer's current value.
						if (container.CheckDragging)
						{
							container.CheckDragging = false;
						}
						else if (container.DraggingMode)
						{
							container.DraggingMode = false;
							C1GaugePointer pointer = pressed as C1GaugePointer;
							C1GaugeBase gauge = faceCover as C1GaugeBase;
							if (pointer != null && gauge != null)
							{
								gauge.RaisePointerDragEnd(pointer, e, pointer.Value);
							}
						}
					}
					if (faceCover != null)
					{
						faceCover.RaiseItemMouseUp(pressed, e);
						if (e.Button == MouseButtons.Left)
						{
							container.AppendToStateList(faceCover, pressed, false);
						}
					}
				}
			}

			base.OnMouseUp(e);
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key
		/// that requires preprocessing.
		/// </summary>
		/// <param name="keyData">One of the System.Windows.Forms.Keys values.</param>
		protected override bool IsInputKey(Keys keyData)
		{
			GaugeContainer container = _container;
			// Escape is claimed as an input key only during a drag. Otherwise it keeps its normal
			// dialog handling, such as Cancel buttons.
			if (!this.IsDisposed && container.DraggingMode && keyData == Keys.Escape)
			{
				return true;
			}

			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			GaugeContainer container = _container;
			if (!this.IsDisposed && container.DraggingMode && e.KeyData == Keys.Escape)
			{
				// Escape ends the drag and raises DragCancel with the value stored at press time,
				// then DragEnd with the pointer's current value. The pressed item itself is not
				// cleared here. The mouse arguments use the current cursor position because a key
				// event has none.
				container.DraggingMode = false;
				C1GaugePointer pointer = container.PressedItem as C1GaugePointer;
				C1GaugeBase gauge = pointer != null ? pointer.Owner : null;
				if (gauge != null)
				{
					Point savedCursorPos = this.PointToClient(Cursor.Position);
					MouseEventArgs eArgs = new MouseEventArgs(MouseButtons, 1,
						savedCursorPos.X, savedCursorPos.Y, 0);
					gauge.RaisePointerDragCancel(pointer, eArgs, container.ValueBeforeDragging);
					gauge.RaisePointerDragEnd(pointer, eArgs, pointer.Value);
				}
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Executes when the control receives focus.
		/// </summary>
		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);
			if (!this.IsDisposed)
			{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Executes when the control loses focus.
		/// </summary>
		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus(e);
			if (!this.IsDisposed)
			{
				this.Invalidate();
			}
		}

		#endregion 'Protected methods'

		#region Private methods
		private bool ShouldPaintStandardBackground()
		{
			// A BackColor with any transparency means the parent shows through. In that case the
			// standard background painting is used, and the gauge renders without its own
			// BackgroundImage.
			return (this.BackColor.A < 255);
		}

		private void DrawPlainImage(Graphics g)
		{
			if (!this.ShouldPaintStandardBackground())
			{
				_container.Render(g, this.Width, this.Height, false, this.BackgroundImage,
					(C1GaugeImageLayout) this.BackgroundImageLayout);
				return;
			}
			_container.Render(g, this.Width, this.Height, false);
		}

		private void DrawBufferedImage(Graphics g, bool suppressCaching)
		{
			GaugeContainer container = _container;
			Bitmap lastImage = container.LastImage;
			// The bitmap is reused while its size matches the control. A size change disposes it
			// and allocates a new premultiplied ARGB bitmap that the container keeps as LastImage.
			if (container.CacheIsValid == false)
			{
				int w = this.Width;
				int h = this.Height;

				if (lastImage != null)
				{
					if (lastImage.Width != w || lastImage.Height != h)
					{
						lastImage.Dispose();
						lastImage = null;
					}
				}

				bool reuseBitmap = true;

				if (lastImage == null)
				{
					lastImage = new Bitmap(w, h, PixelFormat.Format32bppPArgb);

					container.LastImage = lastImage;
					reuseBitmap = false;
				}

				// The cache is marked valid before rendering, so a render that fails still leaves
				// the flag set until something invalidates it again.
				container.CacheIsValid = true;
				Graphics imageG = Graphics.FromImage(lastImage);

				if (this.ShouldPaintStandardBackground() == false)
				{
					container.Render(imageG, w, h, suppressCaching, this.BackgroundImage,
						(C1GaugeImageLayout) this.BackgroundImageLayout);
					// LastImageOpaque records whether the cached pixels are fully opaque.
					// DrawTransitional reads it to decide whether alpha must be un-premultiplied.
					container.LastImageOpaque = true;
				}
				else
				{
					// A freshly allocated bitmap starts transparent. Only a reused one needs
					// clearing before a transparent-background render.
					if (reuseBitmap)
					{
						imageG.Clear(Color.Transparent);
					}
					container.Render(imageG, w, h, suppressCaching);
					container.LastImageOpaque = false;
				}
				imageG.Dispose();
			}
			g.DrawImage(lastImage, 0, 0);
		}

		private void DrawTransitional(Graphics g)
		{
			GaugeContainer container = _container;
			int w = this.Width;
			int h = this.Height;
			Bitmap lastImage = container.LastImage;
			bool nextImageOpaque = container.NextImageOpaque;
			int[] pixelsFrom = container.PixelsFrom;
			int[] pixelsTo = container.PixelsTo;
			// k is the transition progress: elapsed UTC ticks since StartTick divided by Duration.
			// Values of 1 or more mean the transition has finished. The expression assumes
			// Duration is non-zero and is measured in the same tick units.
			double k = (Convert.ToDouble(DateTime.UtcNow.Ticks) - container.StartTick) / container.Duration;
			// If the control was resized or no bitmap exists, the captured pixel arrays no longer
			// match the size. The same applies if time ran out before a target frame was ever
			// captured. In these cases the transition is dropped and a normal cached frame is
			// drawn.
			if (lastImage == null || lastImage.Width != w || lastImage.Height != h ||
				(k >= 1.0 && pixelsTo == null))
			{
				container.ClearTransition();
				this.DrawBufferedImage(g, false);
				return;
			}

			// On completion, the exact target pixels are written back, so the final image is not
			// an approximation from blending. The cache is then marked valid so that later paints
			// reuse it.
			if (k >= 1.0)
			{
				CopyPixelsToImage(pixelsTo, lastImage, w, h, nextImageOpaque);
				container.LastImageOpaque = nextImageOpaque;
				container.ClearTransition();
				container.CacheIsValid = true;
				g.DrawImage(lastImage, 0, 0);
				return;
			}

			// k < 1
			if (pixelsTo == null)
			{
				pixelsFrom = CopyImageToPixels(lastImage, w, h, container.LastImageOpaque);
				container.PixelsFrom = pixelsFrom;

				Graphics imageG = Graphics.FromImage(lastImage);
				if (this.ShouldPaintStandardBackground() == false)
				{
					container.Render(imageG, w, h, false, this.BackgroundImage,
						(C1GaugeImageLayout) this.BackgroundImageLayout);
					nextImageOpaque = true;
				}
				else
				{
					// Clears the transparent background before rendering, so stale pixels from the
					// start frame do not show through the new frame.
					imageG.Clear(Color.Transparent);
					container.Render(imageG, w, h, false);
					nextImageOpaque = false;
				}
				imageG.Dispose();

				container.NextImageOpaque = nextImageOpaque;

				pixelsTo = CopyImageToPixels(lastImage, w, h, nextImageOpaque);
				container.PixelsTo = pixelsTo;
			}

			// The combined image is treated as opaque only when both endpoints are opaque.
			// Otherwise the alpha-aware blend is used.
			CombinePixels(pixelsFrom, pixelsTo, lastImage, k, w, h,
				container.LastImageOpaque && nextImageOpaque);
			g.DrawImage(lastImage, 0, 0);
		}
		
		private static void CopyPixelsToImage(int[] pixels, Bitmap bitmap, int w, int h, bool opaque)
		{
			int length = w * h;
			
			// Deal with semitransparent pixels in case control is transparent
			if (opaque == false)
			{
				for (int index = 0; index < length; index++)
				{
					uint pixel = (uint) (pixels[index]);
					uint a = (pixel >> 24) + 1;
					// This re-premultiplies straight colour before writing back to the PArgb
					// bitmap, the inverse of CopyImageToPixels. Each channel becomes channel *
					// (alpha + 1) / 256. For example, red 128 with alpha 127 gives 128 * 128 >> 8
					// = 64. The masks keep each product in its own byte lane, so the channels do
					// not bleed into each other.
					uint r = ((pixel & 0x00FF0000) >> 8) * a & 0x00FF0000;
					uint g = ((pixel & 0x0000FF00) >> 8) * a & 0x0000FF00;
					uint b = ((pixel & 0x000000FF)) * a >> 8;
					pixel &= 0xFF000000;

					pixels[index] = (int) (pixel | r | g | b);
				}
			}
			
			// Writes w * h ints contiguously starting at Scan0. This relies on the bitmap being 32
			// bits per pixel and exactly w by h in size.
			BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bitmapData.Scan0, length);
			bitmap.UnlockBits(bitmapData);
		}
		
		private static int[] CopyImageToPixels(Bitmap bitmap, int w, int h, bool opaque)
		{
			int length = w * h;
			int[] pixels = new int[length];
			// The copy assumes 4 bytes per pixel and a stride of exactly w * 4. It reads w * h
			// ints from Scan0 as one contiguous block. The bitmaps passed in here are created as
			// Format32bppPArgb at the control's size.
			BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, bitmap.PixelFormat);
			System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, pixels, 0, length);
			bitmap.UnlockBits(bitmapData);
			
			// Deal with semitransparent pixels in case control is transparent
			if (opaque == false)
			{
				// Pixels are converted to straight (non-premultiplied) colour only when the image
				// is not opaque. An opaque image has alpha 255 everywhere, so its channels are
				// already straight and are left untouched.
				for (int index = 0; index < length; index++)
				{
					uint pixel = (uint) (pixels[index]);
					uint a = (pixel >> 24) + 1;
					// This reverses the premultiplied alpha in a Format32bppPArgb bitmap. Each
					// colour channel is scaled by 256 / (alpha + 1). For example, alpha 127 with a
					// stored red of 64 gives 64 * 256 / 128 = 128. The divisor `a` is alpha + 1,
					// so it ranges from 1 to 256 and a fully transparent pixel never divides by
					// zero.
					uint r = ((pixel & 0x00FF0000) >> 8) / a << 16;
					uint g = ((pixel & 0x0000FF00) / a) << 8;
					uint b = ((pixel & 0x000000FF) << 8) / a;
					pixel &= 0xFF000000;

					pixels[index] = (int) (pixel | r | g | b);
				}
			}
			
			return pixels;
		}
		
		private static void CombinePixels(int[] p1, int[] p2, Bitmap bitmap, double k, int w, int h, bool opaque)
		{
			int length = w * h;
			int[] pixels = new int[length];
			// Blend weights are integers on a 256 scale. kb goes from 1 (k = 0) to 256 (k = 1),
			// and k1 = 257 - kb, so the two weights always sum to 257. For example, k = 0.5 gives
			// kb = round(127.5) + 1 = 129 and k1 = 128. Each channel is roughly (from * k1 + to *
			// kb) >> 8.
			uint kb = (uint) (Math.Round(k * 0xFF) + 1);
			uint k1 = 0x101 - kb;
			
			// In the opaque branch both sources have alpha 255, so only RGB is blended and the
			// result alpha is forced to 0xFF.
			if (opaque)
			{
				for (int index = 0; index < length; index++)
				{
					int t1 = p1[index];
					uint t2 = (uint) p2[index];
					
					// Each channel is shifted so that its product with a weight of at most 256
					// lands in the next byte up. It is then masked, which drops the fractional
					// part before the two terms are added. The two weighted terms are truncated
					// separately.
					uint r = (((uint) ((t1 >> 8) & 0xFF00) * k1) & 0xFF0000u) +
						(((t2 >> 8) & 0xFF00u) * kb & 0xFF0000u);
					uint g = (((uint) (t1 >> 8) & 0x00FF) * k1 & 0xFF00u) +
						(((t2 >> 8) & 0x00FFu) * kb & 0xFF00u);
					uint b = (((uint) t1 & 0xFFu) * k1 & 0xFF00u) +
						((t2 & 0xFFu) * kb & 0xFF00u) >> 8;

					pixels[index] = (int) (r | g | b) | unchecked((int)0xFF000000);
				}
			}
			else
			{
				for (int index = 0; index < length; index++)
				{
					int t1 = p1[index];
					uint t2 = (uint) p2[index];
					
					// In the non-opaque branch the alpha is blended first. The blended alpha plus
					// 1 (ab) is then used to re-premultiply the blended straight RGB. This matches
					// the scale used by CopyPixelsToImage, so the inputs must be the straight
					// colour produced by CopyImageToPixels.
					uint a = (((uint) ((t1 >> 8) & 0x00FF0000u) * k1) & 0xFF000000u) +
						(((t2 >> 8) & 0x00FF0000u) * kb & 0xFF000000u);
					uint ab = (a >> 24) + 1;
					uint r = (((uint) ((t1 >> 16) & 0xFF) * k1 & 0xFF00u) +
						(((t2 >> 16) & 0xFFu) * kb & 0xFF00u)) * ab & 0xFF0000u;
					uint g = ((((uint) (t1 & 0xFF00) * k1 & 0xFF0000u) +
						((t2 & 0xFF00u) * kb & 0xFF0000u)) * ab & 0xFF000000u) >> 16;
					uint b = (((((uint) (t1 & 0xFFu) * k1 & 0xFF00u) +
						((t2 & 0xFFu) * kb & 0xFF00u)) * ab) & 0xFF0000u) >> 16;

					pixels[index] = (int) (a | r | g | b);
				}
			}
			
			// The blended frame overwrites the cached LastImage. The pixelsFrom and pixelsTo
			// arrays stay unchanged, so later frames always blend from the same two endpoints.
			BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, bitmap.PixelFormat);
			System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bitmapData.Scan0, length);
			bitmap.UnlockBits(bitmapData);
		}
		
		private void DrawFocusRect(Graphics g)
		{
			Rectangle drawFocusRectangle = this.ClientRectangle;
			// The default focus rectangle is inset 2 pixels. A DrawFocus handler may replace it or
			// set Handled to skip drawing it.
			drawFocusRectangle.Inflate(-2, -2);
			DrawFocusEventArgs e = new DrawFocusEventArgs(g, drawFocusRectangle);
			this.OnDrawFocus(e);
			if (!e.Handled)
			{
				ControlPaint.DrawFocusRectangle(g, e.FocusRectangle);
			}
		}

		private void DrawDesignTimeBorder(Graphics g)
		{
			Color color = this.BackColor;
			// The brightness is the sum of the RGB channels, from 0 to 765. The thresholds pick a
			// dashed border shade that contrasts with the back colour.
			int brightness = color.R + color.G + color.B;
			if (brightness < 110)
			{
				// Black
				color = Color.DimGray;
			}
			else if (brightness < 380)
			{
				// Red, blue, or dark green
				color = Color.LightGray;
			}
			else if (brightness < 650)
			{
				// Green
				color = Color.DimGray;
			}
			else
			{
				// Gray or white
				color = Color.DarkGray;
			}
			ControlPaint.DrawBorder(g, this.ClientRectangle, color, ButtonBorderStyle.Dashed);
		}

		private void CheckMouseEnterLeave()
		{
			Point mousePos = PointToClient(Cursor.Position);

			IGaugeHitTestableItem newHovered = (IGaugeHitTestableItem) this.GetItemAt(mousePos.X, mousePos.Y);

			GaugeContainer container = _container;

			// Uses the same pressed-item rule as OnMouseMove, but here the state redraw is forced
			// because no mouse event follows to trigger one.
			IGaugeHitTestableItem pressed = container.PressedItem;
			if (newHovered != null && pressed != null && newHovered != pressed)
			{
				newHovered = null;
			}

			IGaugeHitTestableItem oldHovered = container.HoveredItem;
			if (newHovered != oldHovered)
			{
				container.HoveredItem = newHovered;
				if (oldHovered != null)
				{
					IFaceCoverOwner faceCover = oldHovered.GetOwner();
					if (faceCover != null)
					{
						faceCover.RaiseItemMouseLeave(oldHovered);

						// Unlike OnMouseLeave, redraw is forced here
						container.AppendToStateList(faceCover, oldHovered, true);
					}
				}

				if (newHovered != null)
				{
					IFaceCoverOwner faceCover = newHovered.GetOwner();
					if (faceCover != null)
					{
						faceCover.RaiseItemMouseEnter(newHovered);

						// Unlike OnMouseLeave, redraw is forced here
						container.AppendToStateList(faceCover, newHovered, true);
					}
				}
			}
		}

		#endregion 'Private methods'
	}
}
