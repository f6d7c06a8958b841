/*
 * Defines two chart-field elements: a rectangle with visibility, location and size, and a title
 * that adds compass placement, style, plain text, RTF text and an image. Each property setter
 * stores a new value only when it differs, then raises OnPropertyChanged with that property's
 * name. Defaults are kept either as static constants or as per-instance fields, and the
 * ShouldSerialize and IsDefault members compare against them. Persistence goes through one static
 * props table per class, and the title's table derives from the rectangle's, so it inherits the
 * Visible, Left, Top, Width and Height registrations. AssignFrom copies fields directly, so
 * copying raises no change notifications.
 */
#region Using directives

using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;

using C1.Win.DorviRo;
using C1.Win.VeldeRix;
using C1.Win.Interop;

using C1.Win.Localization;

#endregion

// ReSharper disable DoNotCallOverridableMethodsInConstructor

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies a rectangle attributes of a chart field.
	/// </summary>
	public class ChartRect : ChartObject
	{
		#region fields
		/// <summary>
		/// Per-instance default visibility, set by SetDefaultVisible. ShouldSerializeVisible and
		/// ResetVisible compare against this field, not a constant.
		/// </summary>
		private bool _defVisible = true;
		private bool _visible = true;
		/// <summary>
		/// The (-1, -1) default is also what ShouldSerializeLocation compares against. Per the
		/// property description, negative values mean the element is auto-positioned.
		/// </summary>
		private static readonly Point c_DefLocation = new Point(-1, -1);
		private Point _location = c_DefLocation;
		private static readonly Size c_DefSize = new Size(-1, -1);
		private Size _size = c_DefSize;
		#endregion fields

		#region Props names
		private const string c_Visible			= "Visible";
		private const string c_Location		= "Location";
		private const string c_Size			= "Size";

		/// <summary>
		/// Location and Size are persisted as these four separate values; the Location and Size
		/// names above are used only for change notification.
		/// </summary>
		private const string c_Left			= "Left";
		private const string c_Top				= "Top";
		private const string c_Width			= "Width";
		private const string c_Height			= "Height";

		#endregion Props names

		/// <summary>
		/// Sets visibility default value.
		/// </summary>
		internal void SetDefaultVisible(bool visible)
		{
			// Setting both fields at once leaves ShouldSerializeVisible false right after the
			// call, so the new default is not written out.
			_visible = _defVisible = visible;
		}

		/// <summary>
		/// Specifies visibility of the element.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRect.Visible", "The visibility of the element.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				// The early return means assigning an unchanged value raises no PropertyChanged.
				if(_visible == value)
					return;
				_visible = value;
				OnPropertyChanged(c_Visible);
			}
		}
		/// <summary>
		/// The ShouldSerializeXxx and ResetXxx pairs follow the component-model naming convention,
		/// which designers find by reflection even when the methods are private.
		/// </summary>
		internal bool ShouldSerializeVisible()
		{
			return _visible != _defVisible;
		}
		private void ResetVisible()
		{
			Visible = _defVisible;
		}

		/// <summary>
		/// Specifies the location of the element.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRect.Location", "The location of the element. Non-negative values indicate explicit position " +
			"in chart client coordinates. Negative values allow autopositioning.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.PointConverter))]
		public virtual Point Location
		{
			get { return _location; }
			set
			{
				if(_location == value)
					return;
				_location = value;
				OnPropertyChanged(c_Location);
			}
		}
		internal bool ShouldSerializeLocation()
		{
			return _location != c_DefLocation;
		}
		private void ResetLocation()
		{
			Location = c_DefLocation;
		}

		/// <summary>
		/// Specifies the size of the element.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartRect.Size",
			"The size of the element. Non-negative values indicate explicit width and height in chart client coordinates. " +
			"Negative values allow autopositioning.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.SizeConverter))]
		public Size Size
		{
			get { return _size; }
			set
			{
				if(_size == value)
					return;
				_size = value;
				OnPropertyChanged(c_Size);
			}
		}
		internal bool ShouldSerializeSize()
		{
			return _size != c_DefSize;
		}
		private void ResetSize()
		{
			Size = c_DefSize;
		}

		/// <summary>
		/// Gets a value indicating whether all element' properties keep their default values.
		/// </summary>
		internal override bool IsDefault
		{
			get 
			{ 
				// The element counts as default only if the base object is default and none of
				// visibility, location or size differs from its default.
				return base.IsDefault &&
					!ShouldSerializeVisible() && 
					!ShouldSerializeLocation() && 
					!ShouldSerializeSize();
			}
		}

		/// <summary>
		/// Copies attribute values from the specified chart object.
		/// </summary>
		/// <param name="source">The chart object to copy from.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			ChartRect o = source as ChartRect;
			// If the source is not a ChartRect, only the base attributes are copied.
			if(o == null)
				return;

			// The fields are assigned directly, so no PropertyChanged is raised. The default
			// visibility is copied too, so the copy reports the same ShouldSerializeVisible result
			// as the source.
			_visible = o._visible;
			_location = o._location;
			_size = o._size;

			_defVisible = o._defVisible;
		}

		#region Serialization

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal class PropsTable<T> : C1PropsTable<T>
			where T : ChartRect
		{
			public PropsTable()
			{
				// Visible is written only when it differs from this instance's default. Reading
				// sets the field without notification and does not restore _defVisible, which must
				// already be set on the target for a faithful round trip.
				RegisterProp(c_Visible,
					delegate(C1WriterBase w, T o)
					{ if(o.ShouldSerializeVisible()) w.WriteBool(c_Visible, o._visible); },
					delegate(C1ReaderBase r, T o)
					{ o._visible = r.ReadBool(); }
				);

				// Each coordinate is written with its default component passed along. The reader
				// updates one member of the struct in place, which works because _location is a
				// field; through the Location property it would change only a returned copy.
				RegisterProp(c_Left,
					delegate(C1WriterBase w, T o)
					{ w.WriteDouble(c_Left, o._location.X, c_DefLocation.X); },
					delegate(C1ReaderBase r, T o)
					{ o._location.X = r.ReadDouble(); }
				);
				RegisterProp(c_Top,
					delegate(C1WriterBase w, T o)
					{ w.WriteDouble(c_Top, o._location.Y, c_DefLocation.Y); },
					delegate(C1ReaderBase r, T o)
					{ o._location.Y = r.ReadDouble(); }
				);
				RegisterProp(c_Width,
					delegate(C1WriterBase w, T o)
					{ w.WriteDouble(c_Width, o._size.Width, c_DefSize.Width); },
					delegate(C1ReaderBase r, T o)
					{ o._size.Width = r.ReadDouble(); }
				);
				RegisterProp(c_Height,
					delegate(C1WriterBase w, T o)
					{ w.WriteDouble(c_Height, o._size.Height, c_DefSize.Height); },
					delegate(C1ReaderBase r, T o)
					{ o._size.Height = r.ReadDouble(); }
				);
			}
		}

		/// <summary>
		/// One static table is shared by every ChartRect instance.
		/// </summary>
		private static readonly PropsTable<ChartRect> s_PropsTable = new PropsTable<ChartRect>();
		#endregion Serialization
	}

	/// <summary>
	/// Specifies a title of a chart field.
	/// </summary>
	public class ChartTitle : ChartRect
	{
		#region fields
		/// <summary>
		/// As with visibility, the compass default is per instance and is set by SetDefaultCompass.
		/// </summary>
		private ChartCompass _compass;
		private ChartCompass _defCompass;
		private readonly ChartField _chart;
		/// <summary>
		/// The title owns this style object for its whole life; Init links it to the chart's
		/// default style and forwards its changes.
		/// </summary>
		private readonly ChartStyle _style = new ChartStyle();
		private const string c_DefText = "";
		private string _text = c_DefText;
		private const string c_DefRtf = "";
		private string _rtf = c_DefRtf;
		private PictureHolder _image;
		#endregion fields

		#region Props names

		private const string c_Compass		= "Compass";
		private const string c_Style			= "Style";
		private const string c_Text			= "Text";
		private const string c_Rtf			= "Rtf";
		private const string c_Image			= "Image";

		#endregion Props names

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartTitle"/> class.
		/// </summary>
		/// <param name="chart">A <see cref="ChartField"/> element.</param>
		internal ChartTitle(ChartField chart)
		{
			_chart = chart;
			// Init reads _chart.DefaultStyle, so it must run after _chart is assigned; a null
			// chart fails here.
			Init();
		}
		private void Init()
		{
			_style.SetBaseStyle(_chart.DefaultStyle);
			// Any change inside the style is reported as a change of this title's Style property.
			_style.PropertyChanged += delegate { OnPropertyChanged(c_Style); };
		}

		/// <summary>
		/// Sets compass default value.
		/// </summary>
		internal void SetDefaultCompass(ChartCompass compass)
		{
			_compass = _defCompass = compass;
		}

		/// <summary>
		/// A <see cref="ChartField"/> element.
		/// </summary>
		internal ChartField Chart{ get{ return _chart; } }

		/// <summary>
		/// Specifies the general positioning of the title.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartTitle.Compass", "The general positioning of the title.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartCompass Compass
		{
			get { return _compass; }
			set
			{
				if(_compass == value)
					return;
				_compass = value;
				OnPropertyChanged(c_Compass);
			}
		}
		private bool ShouldSerializeCompass()
		{
			return _compass != _defCompass;
		}
		private void ResetCompass()
		{
			Compass = _defCompass;
		}

		/// <summary>
		/// Specifies the style of the title.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartTitle.Style", "The style of the title.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			// Style has no setter. It is changed in place, through its own properties, ResetStyle,
			// AssignFrom or deserialization, so the subscription made in Init stays attached.
			get { return _style; }
		}
		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}
		private void ResetStyle()
		{
			_style.ResetProperties();
		}

		/// <summary>
		/// Specifies the title text (used unless the <see cref="Rtf"/> property is not empty).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartTitle.Text", "The title text (used unless the Rtf property is not empty).")]
		[DefaultValue(c_DefText)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Text
		{
			get { return _text; }
			set
			{
				// String equality in C# compares values, so setting equal text raises no
				// notification.
				if(_text == value)
					return;
				_text = value;
				OnPropertyChanged(c_Text);
			}
		}

		/// <summary>
		/// Specifies the RTF title (if specified, overrides the Text property).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartTitle.Rtf", "The RTF title string (if specified, overrides the Text property).")]
		[DefaultValue(c_DefRtf)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Rtf
		{
			get { return _rtf; }
			set
			{
				if(_rtf == value)
					return;
				_rtf = value;
				OnPropertyChanged(c_Rtf);
			}
		}

		/// <summary>
		/// Specifies the title image.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartTitle.Image", "The title image.")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public object Image
		{
			get { return _image; }
			set
			{
				// Values that PictureHolder.IsSameAs treats as equal are ignored. Any other value
				// is wrapped in a new PictureHolder, with a base path taken from the chart's
				// parent report, so the getter returns that holder rather than the object that was
				// assigned.
				if(PictureHolder.IsSameAs(_image, value))
					return;
				_image = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_chart.ParentReport));
				OnPropertyChanged(c_Image);
			}
		}

		/// <summary>
		/// Gets a value indicating whether all chart title properties keep their default values.
		/// </summary>
		internal override bool IsDefault
		{
			get 
			{ 
				// Besides the rectangle attributes, the title must keep its default compass, a
				// default style, empty text and RTF, and no image.
				return base.IsDefault &&
					!ShouldSerializeCompass() && 
					_style.IsDefault && 
					_text == c_DefText &&
					_rtf == c_DefRtf &&
					_image == null;
			}
		}

		/// <summary>
		/// Copies attribute values from the specified chart object.
		/// </summary>
		/// <param name="source">The chart object to copy from.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			ChartTitle o = source as ChartTitle;
			if(o == null)
				return;

			_compass = o._compass;
			_text = o._text;
			_rtf = o._rtf;
			// The style and the image holder are copied into the existing objects or reference
			// rather than replaced, and _defCompass is copied so ShouldSerializeCompass matches
			// the source.
			_style.AssignFrom(o._style);
			PictureHolder.Assign(ref _image, o._image);

			_defCompass = o._defCompass;
		}

		#region Serialization

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal class PropsTable<T> : ChartRect.PropsTable<T>
			where T : ChartTitle
		{
			public PropsTable()
			{
				// The compass is written with this instance's own default passed along, not a
				// fixed constant.
				RegisterProp(c_Compass,
					delegate(C1WriterBase w, T o)
					{ w.WriteEnum(c_Compass, o._compass, o._defCompass); },
					delegate(C1ReaderBase r, T o)
					{ o._compass = r.ReadEnum<ChartCompass>(); }
				);
				// Null or empty text is not written. When it is absent on read, the field keeps
				// its empty default.
				RegisterProp(c_Text,
					delegate(C1WriterBase w, T o)
					{ w.WriteIfNotNullOrEmpty(c_Text, o._text); },
					delegate(C1ReaderBase r, T o)
					{ o._text = r.ReadString(); }
				);
				RegisterProp(c_Rtf,
					delegate(C1WriterBase w, T o)
					{ w.WriteIfNotNullOrEmpty(c_Rtf, o._rtf); },
					delegate(C1ReaderBase r, T o)
					{ o._rtf = r.ReadString(); }
				);
				// The style is read into the existing object, keeping its base-style link and
				// change subscription.
				RegisterProp(c_Style,
					delegate(C1WriterBase w, T o)
					{ if(o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
					delegate(C1ReaderBase r, T o)
					{ r.ReadObject(o._style); }
				);
				// The reader creates an empty holder with FromObject(null), fills it, then stores
				// it. No base path is passed here, unlike in the Image setter.
				RegisterProp(c_Image,
					delegate(C1WriterBase w, T o)
					{ if(o._image != null) w.WriteObject(c_Image, o._image); },
					delegate(C1ReaderBase r, T o)
					{ var t = PictureHolder.FromObject(null); r.ReadObject(t); o._image = t; }
				);
			}
		}

		/// <summary>
		/// One static table serves every ChartTitle and includes the inherited rectangle
		/// registrations.
		/// </summary>
		private static readonly PropsTable<ChartTitle> s_PropsTable = new PropsTable<ChartTitle>();
		#endregion Serialization
	}
}
