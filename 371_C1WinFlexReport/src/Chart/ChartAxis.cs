/*
 * Holds the settings of one chart axis: tick annotation format, automatic or fixed range and tick
 * spacing, visibility and title. It is created for a ChartField through the internal constructor.
 * Each public setter stores a new value only when it differs and then calls OnPropertyChanged with
 * the matching name constant, so unchanged assignments raise nothing. IsDefault, AssignFrom and
 * the static property table all work off the same private fields and c_Def constants, so a new
 * setting has to be added to each of them. Loading and copying write the fields directly and so
 * bypass the setters and their change calls.
 */
using System.ComponentModel;
using System.Drawing.Design;

using C1.Win.Localization;
using C1.Win.DorviRo;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;


namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Defines the basic properties for a <see cref="ChartAxis"/> axis.
	/// </summary>
	public class ChartAxis : ChartObject
	{
		/// <summary>
		/// These strings are the names passed to OnPropertyChanged and also the property names
		/// given to the writer in the property table, so renaming one changes both the notification
		/// name and the written name.
		/// </summary>
		private const string c_Name = "Name";
		private const string c_AnnoFormat = "AnnoFormat";
		private const string c_AnnoFormatString = "AnnoFormatString";
		private const string c_AutoMajor = "AutoMajor";
		private const string c_AutoMinor = "AutoMinor";
		private const string c_AutoMax = "AutoMax";
		private const string c_AutoMin = "AutoMin";
		private const string c_Max = "Max";
		private const string c_Min = "Min";
		private const string c_UnitMajor = "UnitMajor";
		private const string c_UnitMinor = "UnitMinor";
		private const string c_DivisionsMajor = "DivisionsMajor";
		private const string c_Visible = "Visible";
		private const string c_Title = "Title";

		/// <summary>
		/// These defaults feed the field initializers, the DefaultValue attributes, IsDefault and
		/// the writer calls, so changing one here changes all four places together.
		/// </summary>
		private const ChartFormat c_DefAnnoFormat = ChartFormat.NumericGeneral;
		private const string c_DefAnnoFormatString = "";
		private const bool c_DefAutoMajor = true;
		private const bool c_DefAutoMinor = true;
		private const bool c_DefAutoMax = true;
		private const bool c_DefAutoMin = true;
		private const double c_DefMax = 0;
		private const double c_DefMin = 0;
		private const double c_DefUnitMajor = 0;
		private const double c_DefUnitMinor = 0;
		private const int c_DefDivisionsMajor = 0;
		private const bool c_DefVisible = true;
		private const string c_DefTitle = "";

		/// <summary>
		/// These fields have no initializer and start at the language default of 0, which equals
		/// c_DefMax, c_DefMin, c_DefUnitMajor, c_DefUnitMinor and c_DefDivisionsMajor.
		/// </summary>
		private double _max;
		private double _min;
		private double _unitMajor;
		private double _unitMinor;
		private int _divisionsMajor;

		/// <summary>
		/// Both are set once in the constructor and never reassigned in this class; AssignFrom
		/// leaves them alone, so a copied axis keeps its own chart and id.
		/// </summary>
		private ChartAxisId _axisId;
		private ChartField _chart;

		private ChartFormat _annoFormat = c_DefAnnoFormat;
		/// <summary>
		/// Filled in by Init from the axis id rather than from a c_Def constant.
		/// </summary>
		private string _name = "";
		private string _annoFormatString = c_DefAnnoFormatString;
		private bool _autoMajor = c_DefAutoMajor;
		private bool _autoMinor = c_DefAutoMinor;
		private bool _autoMax = c_DefAutoMax;
		private bool _autoMin = c_DefAutoMin;
		private bool _visible = c_DefVisible;
		private string _title = c_DefTitle;

		#region ** ctor

		/// <summary>
		/// Internal, so axes are only created by code in this assembly, which supplies the owning
		/// chart and the axis kind.
		/// </summary>
		internal ChartAxis(ChartField chart, ChartAxisId axisId)
		{
			_chart = chart;
			_axisId = axisId;

			// init default values
			Init();
		}

		private void Init()
		{
			// Maps the id to a fixed name, for example ChartAxisId.Y2 gives "Y2". There is no
			// default branch, so an id outside the four cases leaves _name as an empty string.
			switch (_axisId)
			{
				case ChartAxisId.X: _name = "X"; break;
				case ChartAxisId.Y: _name = "Y"; break;
				case ChartAxisId.Y2: _name = "Y2"; break;
				case ChartAxisId.Z: _name = "Z"; break;
			}
		}

		#endregion

		#region ** properties

		/// <summary>
		/// The owning chart as passed to the constructor, exposed only inside the assembly.
		/// </summary>
		internal ChartField Chart
		{
			get { return _chart; }
		}

		/// <summary>
		/// Gets the axis ID.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AxisID", "The kind (X, Y, Y2 or Z) of the axis.")]
		public ChartAxisId AxisID
		{
			get { return _axisId; }
		}

		/// <summary>
		/// Gets the axis name.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.Name", "The name (X, Y, Y2 or Z) of the axis.")]
		public string Name
		{
			// Read-only and derived from AxisID; it is not copied by AssignFrom and has no entry
			// in this class's property table.
			get { return _name; }
		}

		/// <summary>
		/// Specifies the annotation format for the axis ticks.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AnnoFormat", "The annotation format for the axis.")]
		[DefaultValue(c_DefAnnoFormat)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartFormat AnnoFormat
		{
			// DefaultValue lets a property grid show non-default values in bold and offer a reset.
			// RefreshProperties.All makes it re-read every property after an edit, and
			// NotifyParentProperty reports the edit to the parent property in the grid. The other
			// editable properties carry the same set.
			get { return _annoFormat; }
			set
			{
				// Returning early on an equal value means a repeated assignment, such as a grid
				// re-applying the current value, raises no change; every setter in this class
				// follows this pattern.
				if (_annoFormat == value)
					return;
				_annoFormat = value;
				OnPropertyChanged(c_AnnoFormat);
			}
		}

		/// <summary>
		/// Specifies the annotation format string used with manual formats.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AnnoFormatString", "The annnotation format string used with manual formats.")]
		[DefaultValue(c_DefAnnoFormatString)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string AnnoFormatString
		{
			get { return _annoFormatString; }
			set
			{
				// C# string == compares by value, so assigning an equal but distinct string
				// instance returns here without notifying.
				if (_annoFormatString == value)
					return;
				_annoFormatString = value;
				OnPropertyChanged(c_AnnoFormatString);
			}
		}

		/// <summary>
		/// Specifies whether major tick mark values are calculated automatically.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AutoMajor", "Specifies whether major tick mark values are calcualted automatically.")]
		[DefaultValue(c_DefAutoMajor)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AutoMajor
		{
			get { return _autoMajor; }
			set
			{
				if (_autoMajor == value)
					return;
				_autoMajor = value;
				OnPropertyChanged(c_AutoMajor);
			}
		}

		/// <summary>
		/// Specifies whether minor tick mark values are calculated automatically.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AutoMinor", "Specifies whether minor tick mark values are calculated automatically.")]
		[DefaultValue(c_DefAutoMinor)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AutoMinor
		{
			get { return _autoMinor; }
			set
			{
				if (_autoMinor == value)
					return;
				_autoMinor = value;
				OnPropertyChanged(c_AutoMinor);
			}
		}

		/// <summary>
		/// Specifies whether the axis maximum value is calculated automatically.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AutoMax", "Specifies whether the axis maximum value is calculated automatically.")]
		[DefaultValue(c_DefAutoMax)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AutoMax
		{
			get { return _autoMax; }
			set
			{
				// The flag and Max are stored independently; setting Max does not clear AutoMax,
				// and changing AutoMax does not alter Max.
				if (_autoMax == value)
					return;
				_autoMax = value;
				OnPropertyChanged(c_AutoMax);
			}
		}

		/// <summary>
		/// Specifies whether the axis minimum value is calculated automatically.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.AutoMin", "Specifies whether the axis minimum value is calculated automatically.")]
		[DefaultValue(c_DefAutoMin)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AutoMin
		{
			get { return _autoMin; }
			set
			{
				if (_autoMin == value)
					return;
				_autoMin = value;
				OnPropertyChanged(c_AutoMin);
			}
		}

		/// <summary>
		/// Specifies the maximum value of the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.Max", "Specifies the maximum value of the axis.")]
		[DefaultValue(c_DefMax)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Max
		{
			get { return _max; }
			set
			{
				// Exact double comparison: assigning 5.0 when the value is already 5.0 is skipped,
				// but 5.0000001 stores and notifies.
				if (_max == value)
					return;
				_max = value;
				OnPropertyChanged(c_Max);
			}
		}

		/// <summary>
		/// Specifies the minimum value of the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.Min", "The minimum value of the axis.")]
		[DefaultValue(c_DefMin)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Min
		{
			get { return _min; }
			set
			{
				if (_min == value)
					return;
				_min = value;
				OnPropertyChanged(c_Min);
			}
		}

		/// <summary>
		/// Specifies the units between major tick marks.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.UnitMajor", "The units between major tick marks.")]
		[DefaultValue(c_DefUnitMajor)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double UnitMajor
		{
			get { return _unitMajor; }
			set
			{
				if (_unitMajor == value)
					return;
				_unitMajor = value;
				OnPropertyChanged(c_UnitMajor);
			}
		}

		/// <summary>
		/// Specifies the units between minor tick marks.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.UnitMinor", "The units between minor tick marks.")]
		[DefaultValue(c_DefUnitMinor)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double UnitMinor
		{
			get { return _unitMinor; }
			set
			{
				if (_unitMinor == value)
					return;
				_unitMinor = value;
				OnPropertyChanged(c_UnitMinor);
			}
		}

		/// <summary>
		/// Specifies the division numbers of major tick marks (ignored and UnitMajor is used if this value is zero or negative).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.DivisionsMajor", "The division numbers of major tick marks (ignored and UnitMajor is used if this value is zero or negative).")]
		[DefaultValue(c_DefDivisionsMajor)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		internal int DivisionsMajor
		{
			get { return _divisionsMajor; }
			set
			{
				// Although internal, this value is still written and read through the property
				// table and covered by IsDefault and AssignFrom.
				if (_divisionsMajor == value)
					return;
				_divisionsMajor = value;
				OnPropertyChanged(c_DivisionsMajor);
			}
		}

		/// <summary>
		/// Specifies the axis visibility.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.Visible", "The axis visibility.")]
		[DefaultValue(c_DefVisible)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				OnPropertyChanged(c_Visible);
			}
		}

		/// <summary>
		/// Specifies textual caption of the axis.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartAxis.Title", "Textual caption of the axis.")]
		[DefaultValue(c_DefTitle)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Title
		{
			get { return _title; }
			set
			{
				if (_title == value)
					return;
				_title = value;
				OnPropertyChanged(c_Title);
			}
		}

		#endregion

		#region ** object model

		/// <summary>
		/// True only when the base reports default and every setting equals its c_Def constant. For
		/// example, setting Max to 10 makes it false, and setting Max back to 0 makes it true
		/// again. Name and AxisID are not part of the test.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					_annoFormat == c_DefAnnoFormat &&
					_annoFormatString == c_DefAnnoFormatString &&
					_autoMajor == c_DefAutoMajor &&
					_autoMinor == c_DefAutoMinor &&
					_autoMin == c_DefAutoMin &&
					_autoMax == c_DefAutoMax &&
					_max == c_DefMax &&
					_min == c_DefMin &&
					_unitMajor == c_DefUnitMajor &&
					_unitMinor == c_DefUnitMinor &&
					_divisionsMajor == c_DefDivisionsMajor &&
					_visible == c_DefVisible &&
					_title == c_DefTitle;
			}
		}

		/// <summary>
		/// Copies the attributes and the properties of a specific source <see cref="ChartAxis"/> to this instance.
		/// </summary>
		/// <param name="source">The source <see cref="ChartAxis"/>, which attributes and properties are copied to this instance.</param>
		public override void AssignFrom(ChartObject source)
		{
			// Base copying runs first and still runs when source is not a ChartAxis; in that case
			// the cast below yields null and nothing axis-specific is copied.
			base.AssignFrom(source);

			// copy properties from source
			ChartAxis ca = source as ChartAxis;
			if (ca == null)
				return;
			// Fields are assigned directly, so no OnPropertyChanged calls are made for the copied
			// values. _name, _axisId and _chart keep this instance's values.
			_annoFormat = ca._annoFormat;
			_annoFormatString = ca._annoFormatString;
			_autoMajor = ca._autoMajor;
			_autoMinor = ca._autoMinor;
			_autoMax = ca._autoMax;
			_autoMin = ca._autoMin;
			_max = ca._max;
			_min = ca._min;
			_unitMajor = ca._unitMajor;
			_unitMinor = ca._unitMinor;
			_divisionsMajor = ca._divisionsMajor;
			_visible = ca._visible;
			_title = ca._title;
		}

		#endregion

		#region ** property tables

		/// <summary>
		/// One static table is built once and shared by every ChartAxis instance; GetPropsTable
		/// hands out this same instance on each call.
		/// </summary>
		private static readonly PropsTable<ChartAxis> s_PropsTable = new PropsTable<ChartAxis>();
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		/// <summary>
		/// Nesting inside ChartAxis lets the delegates read and write the private fields, and the
		/// constraint guarantees each o is a ChartAxis.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T> where T : ChartAxis
		{
			public PropsTable()
			{
				// Each registration pairs a name with two delegates. The writer receives the field
				// and its c_Def constant. The reader stores the read value straight into the
				// field, bypassing the setter and its change notification.
				RegisterProp(c_AnnoFormat,
					delegate(C1WriterBase w, T o) { w.WriteEnum<ChartFormat>(c_AnnoFormat, o._annoFormat, c_DefAnnoFormat); },
					delegate(C1ReaderBase r, T o) { o._annoFormat = r.ReadEnum<ChartFormat>(); });
				RegisterProp(c_AnnoFormatString,
					delegate(C1WriterBase w, T o) { w.WriteString(c_AnnoFormatString, o._annoFormatString, c_DefAnnoFormatString); },
					delegate(C1ReaderBase r, T o) { o._annoFormatString = r.ReadString(); });
				RegisterProp(c_Title,
					delegate(C1WriterBase w, T o) { w.WriteString(c_Title, o._title, c_DefTitle); },
					delegate(C1ReaderBase r, T o) { o._title = r.ReadString(); });

				// Each reader uses the same value type as its writer: WriteBool with ReadBool,
				// WriteDouble with ReadDouble, and so on. Changing a field's type means changing
				// both delegates together.
				RegisterProp(c_AutoMajor,
					delegate(C1WriterBase w, T o) { w.WriteBool(c_AutoMajor, o._autoMajor, c_DefAutoMajor); },
					delegate(C1ReaderBase r, T o) { o._autoMajor = r.ReadBool(); });
				RegisterProp(c_AutoMinor,
					delegate(C1WriterBase w, T o) { w.WriteBool(c_AutoMinor, o._autoMinor, c_DefAutoMinor); },
					delegate(C1ReaderBase r, T o) { o._autoMinor = r.ReadBool(); });
				RegisterProp(c_AutoMax,
					delegate(C1WriterBase w, T o) { w.WriteBool(c_AutoMax, o._autoMax, c_DefAutoMax); },
					delegate(C1ReaderBase r, T o) { o._autoMax = r.ReadBool(); });
				RegisterProp(c_AutoMin,
					delegate(C1WriterBase w, T o) { w.WriteBool(c_AutoMin, o._autoMin, c_DefAutoMin); },
					delegate(C1ReaderBase r, T o) { o._autoMin = r.ReadBool(); });
				RegisterProp(c_Visible,
					delegate(C1WriterBase w, T o) { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
					delegate(C1ReaderBase r, T o) { o._visible = r.ReadBool(); });
				// Max, Min and both units are written and read as doubles, so 0 here matches the
				// language default the fields start with.
				RegisterProp(c_Max,
					delegate(C1WriterBase w, T o) { w.WriteDouble(c_Max, o._max, c_DefMax); },
					delegate(C1ReaderBase r, T o) { o._max = r.ReadDouble(); });
				RegisterProp(c_Min,
					delegate(C1WriterBase w, T o) { w.WriteDouble(c_Min, o._min, c_DefMin); },
					delegate(C1ReaderBase r, T o) { o._min = r.ReadDouble(); });
				RegisterProp(c_UnitMajor,
					delegate(C1WriterBase w, T o) { w.WriteDouble(c_UnitMajor, o._unitMajor, c_DefUnitMajor); },
					delegate(C1ReaderBase r, T o) { o._unitMajor = r.ReadDouble(); });
				RegisterProp(c_UnitMinor,
					delegate(C1WriterBase w, T o) { w.WriteDouble(c_UnitMinor, o._unitMinor, c_DefUnitMinor); },
					delegate(C1ReaderBase r, T o) { o._unitMinor = r.ReadDouble(); });
				// DivisionsMajor is written with WriteInt and read back with ReadInt, so it
				// returns as the same integer type as the field.
				RegisterProp(c_DivisionsMajor,
					delegate(C1WriterBase w, T o) { w.WriteInt(c_DivisionsMajor, o._divisionsMajor, c_DefDivisionsMajor); },
					delegate(C1ReaderBase r, T o) { o._divisionsMajor = r.ReadInt(); });
			}
		}

		#endregion
	}
}
