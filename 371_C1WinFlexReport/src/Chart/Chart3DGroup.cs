/*
 * Represents one 3D chart group: a chart type plus five sub-objects for data, bar, contour,
 * elevation and surface, all created in Init. Each sub-object's PropertyChanged is re-raised here
 * under that sub-object's property name, so a nested edit surfaces as a change of this group.
 * IsDefault is true only when the type and every sub-object are at their defaults. AssignFrom
 * copies the type and lets each sub-object copy itself from its counterpart. A shared static props
 * table writes the type enum and each sub-object only when that sub-object is not default. On
 * read, the table fills the existing instances in place.
 */
using System.Linq;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the 3D chart (not displayed).
	/// </summary>
	public class Chart3DGroup : ChartObject
	{
		private Chart3DData _chartData;
		#region cnstr
		#region fields

		private string _name;
		/// <summary>
		/// Surface is the starting type. It matches c_DefChartType, the DefaultValue attribute and
		/// the IsDefault check.
		/// </summary>
		private Chart3DType _chartType = Chart3DType.Surface;
		private Chart3DBar _bar;
		private Chart3DContour _contour;
		private Chart3DElevation _elevation;
		private Chart3DSurface _surface;
		private Chart3DGroups _groups;

		private const string c_ChartType = "ChartType";
		private const string c_ChartData = "ChartData";
		private const string c_Bar = "Bar";
		private const string c_Contour = "Contour";
		private const string c_Elevation = "Elevation";
		private const string c_Surface = "Surface";
		private const Chart3DType c_DefChartType = Chart3DType.Surface;

		#endregion

		/// <summary>
		/// _groups must be assigned before Init runs, because Init reads _groups.Chart to build the
		/// data object.
		/// </summary>
		internal Chart3DGroup(Chart3DGroups groups, string name)
		{
			_groups = groups;
			Init();
		}

		private void Init()
		{
			// The data object is given both the owning chart, taken from the parent groups, and
			// this group.
			_chartData = new Chart3DData(_groups.Chart, this);
			_bar = new Chart3DBar(this);
			_contour = new Chart3DContour(this);
			_elevation = new Chart3DElevation(this);
			_surface = new Chart3DSurface(this);
			// Each handler forwards a sub-object change under the matching constant name, such as
			// "Bar" for _bar.
			_chartData.PropertyChanged += delegate { OnPropertyChanged(c_ChartData); };
			_bar.PropertyChanged += delegate { OnPropertyChanged(c_Bar); };
			_contour.PropertyChanged += delegate { OnPropertyChanged(c_Contour); };
			_elevation.PropertyChanged += delegate { OnPropertyChanged(c_Elevation); };
			_surface.PropertyChanged += delegate { OnPropertyChanged(c_Surface); };
		}
		#endregion cnstr

		#region public properties
		/// <summary>
		/// The parent <see cref="Chart3DGroups"/> object.
		/// </summary>
		internal Chart3DGroups Groups
		{
			get { return _groups; }
		}

		/// <summary>
		/// The name of the <see cref="Chart3DGroup"/> object.
		/// </summary>
		internal string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets or sets a value that specifies the kind of chart to be displayed.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DGroup.ChartType", "The type of chart to be displayed."),
		DefaultValue(Chart3DType.Surface),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All),
		]
		public Chart3DType ChartType
		{
			get { return _chartType; }
			set
			{
				// Assigning the current type is a no-op and raises no event.
				if (_chartType == value)
				{
					return;
				}
				_chartType = value;
				OnPropertyChanged(c_ChartType);
			}
		}

		/// <summary>
		/// An <see cref="Chart3DData"/> object that represents data providing properties for a three-dimensional chart.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DGroup.ChartData", "The data for the chart."),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public Chart3DData ChartData
		{
			get { return _chartData; }
		}

		/// <summary>
		/// This is private and follows the ShouldSerialize naming pattern. The props table writer
		/// calls it to skip an unchanged data object, and the four methods below do the same for
		/// their sub-objects.
		/// </summary>
		private bool ShouldSerializeChartData()
		{
			return !_chartData.IsDefault;
		}

		/// <summary>
		/// An <see cref="Chart3DBar"/> object that returns or sets values that control the appearance of a bar chart.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DGroup.Bar", "The object that controls the appearance of a bar chart."),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public Chart3DBar Bar
		{
			get { return _bar; }
		}

		private bool ShouldSerializeBar()
		{
			return !_bar.IsDefault;
		}

		/// <summary>
		/// An <see cref="Chart3DContour"/> object that returns or sets values that control the type of contouring to be used.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DGroup.Contour", "The type of contouring to be used."),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public Chart3DContour Contour
		{
			get { return _contour; }
		}

		private bool ShouldSerializeContour()
		{
			return !_contour.IsDefault;
		}

		/// <summary>
		/// An <see cref="Chart3DElevation"/> object that returns or sets values that control how a three-dimensional chart is displayed.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DGroup.Elevation", "The object that controls the three-dimensional appearance of the chart."),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public Chart3DElevation Elevation
		{
			get { return _elevation; }
		}

		private bool ShouldSerializeElevation()
		{
			return !_elevation.IsDefault;
		}

		/// <summary>
		/// An <see cref="Chart3DSurface"/> object that returns or sets values that control the appearance of a three-dimensional chart.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DGroup.Surface", "The object that controls the appearance of a surface format chart."),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public Chart3DSurface Surface
		{
			get { return _surface; }
		}

		private bool ShouldSerializeSurface()
		{
			return !_surface.IsDefault;
		}
		#endregion public properties

		#region overrides

		internal override bool IsDefault
		{
			get
			{
				// Every part must be default. A single edited sub-object, or a type other than
				// Surface, makes the whole group non-default.
				return base.IsDefault &&
					_chartType == Chart3DType.Surface &&
					_chartData.IsDefault &&
					_bar.IsDefault &&
					_contour.IsDefault &&
					_elevation.IsDefault &&
					_surface.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			Chart3DGroup src = source as Chart3DGroup;
			if (src == null)
				return;
			// The type is set on the field directly, so no ChartType change is raised by this
			// assignment.
			_chartType = src._chartType;
			// The sub-objects keep their identity and copy state from the source. Because the
			// instances are not replaced, the forwarding handlers attached in Init stay in place.
			_chartData.AssignFrom(src._chartData);
			_bar.AssignFrom(src._bar);
			_contour.AssignFrom(src._contour);
			_elevation.AssignFrom(src._elevation);
			_surface.AssignFrom(src._surface);
		}

		#endregion overrides

		#region IC1Serializable Members
		/// <summary>
		/// The table is built once and shared by all groups.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<Chart3DGroup>
		{
			public PropsTable()
			{
				RegisterProp(c_ChartType, delegate(C1WriterBase w, Chart3DGroup o)
				{
					// The writer is given Surface as the default to compare the current type
					// against.
					w.WriteEnum(c_ChartType, o._chartType, c_DefChartType);
				}, delegate(C1ReaderBase r, Chart3DGroup o)
				{
					// Loading assigns the field directly, bypassing the setter and its change
					// event.
					o._chartType = r.ReadEnum<Chart3DType>();
				});
				RegisterProp(c_ChartData, delegate(C1WriterBase w, Chart3DGroup o)
				{
					// A sub-object still at its defaults is not written at all.
					if (o.ShouldSerializeChartData())
					{
						w.WriteObject(c_ChartData, o._chartData);
					}
				}, delegate(C1ReaderBase r, Chart3DGroup o)
				{
					// ReadObject fills the existing instance rather than creating a new one, so
					// the subscriptions made in Init still apply after loading. The other
					// sub-object readers below work the same way.
					r.ReadObject(o._chartData);
				});
				RegisterProp(c_Bar, delegate(C1WriterBase w, Chart3DGroup o)
				{
					if (o.ShouldSerializeBar())
					{
						w.WriteObject(c_Bar, o._bar);
					}
				}, delegate(C1ReaderBase r, Chart3DGroup o)
				{
					r.ReadObject(o._bar);
				});
				RegisterProp(c_Contour, delegate(C1WriterBase w, Chart3DGroup o)
				{
					if (o.ShouldSerializeContour())
					{
						w.WriteObject(c_Contour, o._contour);
					}
				}, delegate(C1ReaderBase r, Chart3DGroup o)
				{
					r.ReadObject(o._contour);
				});
				RegisterProp(c_Elevation, delegate(C1WriterBase w, Chart3DGroup o)
				{
					if (o.ShouldSerializeElevation())
					{
						w.WriteObject(c_Elevation, o._elevation);
					}
				}, delegate(C1ReaderBase r, Chart3DGroup o)
				{
					r.ReadObject(o._elevation);
				});
				RegisterProp(c_Surface, delegate(C1WriterBase w, Chart3DGroup o)
				{
					if (o.ShouldSerializeSurface())
					{
						w.WriteObject(c_Surface, o._surface);
					}
				}, delegate(C1ReaderBase r, Chart3DGroup o)
				{
					r.ReadObject(o._surface);
				});
			}
		}
		#endregion IC1Serializable Members
	}
}
