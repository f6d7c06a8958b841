using System;
using System.ComponentModel;
using C1.Win.Interop;
using C1.Win.Map;

namespace C1.FlexMap
{
	/// <summary>
	/// Provides a base for cartesian coordinate system.
	/// </summary>
	public class CartesianCoordinateSystem : ICoordinateSystem, IMapProjection
	{
		private static readonly Rect FallbackLimitBounds = new Rect(-180.0d, -90.0d, 360.0d, 180.0d);

		private Rect _limitBounds = Rect.Empty;
		private Rect _actualLimitBounds = Rect.Empty;
		/// <summary>
		/// Defaults to metres, so Distance returns raw coordinate distance until Unit is changed.
		/// </summary>
		private IMapUnit _unit = MapUnit.Meter;

		/// <summary>
		/// Occurs when <see cref="Unit"/> changed.
		/// </summary>
		public event EventHandler<EventArgs> ValueChanged;

		/// <summary>
		/// Gets or sets the limit bounds that this coordinate system supports.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("CartesianCoordinateSystem.LimitBounds", "Gets or sets the limit bounds that this coordinate system supports.")]
		public Rect LimitBounds
		{
			get { return _limitBounds; }
			set { _limitBounds = value; }
		}

		/// <summary>
		/// The Windows Forms designer finds this by name, as it does ResetLimitBounds and the Unit
		/// pair. An empty rectangle is the default and is not serialized.
		/// </summary>
		private bool ShouldSerializeLimitBounds()
		{
			return !_limitBounds.IsEmpty;
		}

		private void ResetLimitBounds()
		{
			_limitBounds = Rect.Empty;
		}

		internal Rect ActualLimitBounds
		{
			// Priority is ActualLimitBounds if set, then LimitBounds, then the fallback -180,-90
			// with size 360x180. Project and Unproject both read this value, so changing it
			// between the two calls breaks the round trip.
			get { return _actualLimitBounds.IsEmpty ? _limitBounds.IsEmpty ? FallbackLimitBounds : _limitBounds : _actualLimitBounds; }
			set { _actualLimitBounds = value; }
		}

		/// <summary>
		/// Gets or sets the unit used by this coordinate system.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("CartesianCoordinateSystem.Unit", "Gets or sets the unit used by this coordinate system.")]
		[TypeConverter("C1.Win.Map.Design.MapUnitConverter, C1.Win.Map.4.Design")]
		public IMapUnit Unit
		{
			get { return _unit; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				_unit = value;
				// C1FlexMap forwards this as CoordinateSystemChanged. LimitBounds has no such
				// notification.
				OnValueChanged();
			}
		}

		private bool ShouldSerializeUnit()
		{
			// Reference comparison: only the shared MapUnit.Meter instance counts as the default,
			// so a separately built metre unit is still serialized.
			return _unit != MapUnit.Meter;
		}

		private void ResetUnit()
		{
			// Does not raise ValueChanged.
			_unit = MapUnit.Meter;
		}

		/// <summary>
		/// Calculates the distance between two longitude/latutitude points.
		/// </summary>
		/// <param name="longLat1">The first pposition.</param>
		/// <param name="longLat2">The second position.</param>
		/// <returns>The distance (measured in meters) between two longitude/latutitude points.</returns>
		public double Distance(Point longLat1, Point longLat2)
		{
			double xd = longLat1.X - longLat2.X;
			double yd = longLat1.Y - longLat2.Y;
			// Straight-line distance in coordinate units, scaled to metres. Example: (0,0) to
			// (3,4) with Kilometer gives 5 × 1000 = 5000.
			double rawdistance = Math.Sqrt(xd * xd + yd * yd);
			return rawdistance * _unit.MetersPerUnit;
		}

		public bool IsParallelCurved()
		{
			return false;
		}

		public bool IsMeridianCurved()
		{
			return false;
		}

		public Point Project(Point longLat)
		{
			var rawRect = ActualLimitBounds;
			// Maps the bounds onto 0..1. Example with the fallback bounds: (0, 0) becomes (0.5,
			// 0.5), and Unproject gives (0, 0) back. Points left of or above the bounds' origin
			// give negative values.
			return new Point((longLat.X - rawRect.X) / rawRect.Width, (longLat.Y - rawRect.Y) / rawRect.Height);
		}

		public Point Unproject(Point point)
		{
			Rect bounds = ActualLimitBounds;
			return new Point(bounds.X + bounds.Width * point.X, bounds.Y + bounds.Height * point.Y);
		}

		private void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Provides a base for geographic coordinate system.
	/// </summary>
	public class GeographicCoordinateSystem : ICoordinateSystem, IMapProjection
	{
		/// <summary>
		/// Fixed and shared by all instances. C1FlexMap uses it for range checks and as the
		/// fallback for unset longitude and latitude limits.
		/// </summary>
		private static readonly Rect _limitBounds = Rect.FromLTRB(-180.0d, -90.0d, 180.0d, 90.0d);
		private IMapProjection _projection = new MercatorProjection();

		/// <summary>
		/// Occurs when <see cref="Projection"/> changed.
		/// </summary>
		public event EventHandler<EventArgs> ValueChanged;

		/// <summary>
		/// Gets or sets the projection used for this coordinate system.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("GeographicCoordinateSystem.Projection", "Gets or sets the projection used for this coordinate system.")]
		[NotifyParentProperty(true)]
		[TypeConverter("C1.Win.Map.Design.ProjectionConverter, C1.Win.Map.4.Design")]
		public IMapProjection Projection
		{
			get { return _projection; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				_projection = value;
				OnValueChanged();
			}
		}

		private bool ShouldSerializeProjection()
		{
			// Any MercatorProjection, including a subclass, counts as the default. IsDefault
			// reuses this test.
			return !(_projection is MercatorProjection);
		}

		private void ResetProjection()
		{
			// Does not raise ValueChanged.
			_projection = new MercatorProjection();
		}

		/// <summary>
		/// Gets the limit bounds that this coordinate system supports.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("GeographicCoordinateSystem.LimitBounds", "Gets the limit bounds that this coordinate system supports.")]
		[Browsable(false)]
		public Rect LimitBounds
		{
			get { return _limitBounds; }
		}

		public bool IsParallelCurved()
		{
			return _projection.IsParallelCurved();
		}

		public bool IsMeridianCurved()
		{
			return _projection.IsMeridianCurved();
		}

		public Point Project(Point longLat)
		{
			return _projection.Project(longLat);
		}

		public Point Unproject(Point point)
		{
			return _projection.Unproject(point);
		}

		internal bool IsDefault
		{
			get { return !ShouldSerializeProjection(); }
		}

		/// <summary>
		/// Calculates the distance between two latitude/longitude points.
		/// </summary>
		/// <param name="longLat1">The first pposition.</param>
		/// <param name="longLat2">The second position.</param>
		public double Distance(Point longLat1, Point longLat2)
		{
			// Haversine distance on a sphere. X is longitude and Y is latitude, both in degrees;
			// the factor converts degrees to radians.
			double longLatArc1 = (longLat2.Y - longLat1.Y) * 0.017453292519943295;
			double longLatArc2 = (longLat2.X - longLat1.X) * 0.017453292519943295;

			double a = Math.Sin(longLatArc1 * 0.5d) * Math.Sin(longLatArc1 * 0.5d) +
				Math.Cos(longLat1.Y * 0.017453292519943295) * Math.Cos(longLat2.Y * 0.017453292519943295) *
				Math.Sin(longLatArc2 * 0.5d) * Math.Sin(longLatArc2 * 0.5d);

			double c = 2d * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1d - a));
			// Sphere radius in metres. Example: (0,0) to (1,0) gives about 111,319 m.
			return 6378137.0d * c;
		}

		private void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Provides a base for the distance unit for cartesian coordinate system.
	/// </summary>
	[TypeConverter("C1.Win.Map.Design.MapUnitConverter, C1.Win.Map.4.Design")]
	public class MapUnit : IMapUnit
	{
		private const string c_Millimeter = "Millimeter";
		private const string c_Centimeter = "Centimeter";
		private const string c_Decimeter = "Decimeter";
		private const string c_Meter = "Meter";
		private const string c_Kilometer = "Kilometer";
		private const string c_Inch = "Inch";
		private const string c_Foot = "Foot";
		private const string c_Yard = "Yard";
		private const string c_Fath = "Fath";
		private const string c_Furlong = "Furlong";
		private const string c_Mile = "Mile";
		private const string c_AbbrMillimeter = "mm";
		private const string c_AbbrCentimeter = "cm";
		private const string c_AbbrDecimeter = "dm";
		private const string c_AbbrMeter = "m";
		private const string c_AbbrKilometer = "km";
		private const string c_AbbrInch = "in";
		private const string c_AbbrFoot = "ft";
		private const string c_AbbrYard = "yd";
		private const string c_AbbrFath = "fa";
		private const string c_AbbrFurlong = "fu";
		private const string c_AbbrMile = "mi";

		/// <summary>
		/// Initializes a new instance of the MapDistanceUnit.
		/// </summary>
		/// <param name="name">Name of distance unit.</param>
		/// <param name="abbr">Abbreviation of distance unit.</param>
		/// <param name="metersPerUnit">The number of meters per unit.</param>
		public MapUnit(string name, string abbr, double metersPerUnit)
		{
			// metersPerUnit scales every Cartesian distance; a value of 0 makes all distances 0.
			Name = name;
			Abbreviation = abbr;
			MetersPerUnit = metersPerUnit;
		}

		/// <summary>
		/// Gets the full name of the distance unit.
		/// </summary>
		[C1Description("MapUnit.Name", "Gets the full name of the unit.")]
		public string Name { get; private set; }

		/// <summary>
		/// Gets the abbreviation name of the distance unit.
		/// </summary>
		[C1Description("MapUnit.Abbreviation", "Gets the abbreviation name of the unit.")]
		public string Abbreviation { get; private set; }

		/// <summary>
		/// Gets the number of meters per unit.
		/// </summary>
		[C1Description("MapUnit.MetersPerUnit", "Gets the number of meters per unit.")]
		public double MetersPerUnit { get; private set; }

		/// <summary>
		/// Millimeter
		/// </summary>
		public static IMapUnit Millimeter = new MapUnit(c_Millimeter, c_AbbrMillimeter, 0.001f);
		/// <summary>
		/// Centimeter
		/// </summary>
		public static IMapUnit Centimeter = new MapUnit(c_Centimeter, c_AbbrCentimeter, 0.01f);
		/// <summary>
		/// Decimeter
		/// </summary>
		public static IMapUnit Decimeter = new MapUnit(c_Decimeter, c_AbbrDecimeter, 0.1f);
		/// <summary>
		/// Meter
		/// </summary>
		public static IMapUnit Meter = new MapUnit(c_Meter, c_AbbrMeter, 1.0d);
		/// <summary>
		/// Kilometer
		/// </summary>
		public static IMapUnit Kilometer = new MapUnit(c_Kilometer, c_AbbrKilometer, 1000);
		/// <summary>
		/// Inch
		/// </summary>
		public static IMapUnit Inch = new MapUnit(c_Inch, c_AbbrInch, 0.0254f);
		/// <summary>
		/// Foot
		/// </summary>
		public static IMapUnit Foot = new MapUnit(c_Foot, c_AbbrFoot, 0.3048f);
		/// <summary>
		/// Yard
		/// </summary>
		public static IMapUnit Yard = new MapUnit(c_Yard, c_AbbrYard, 0.9144f);
		/// <summary>
		/// Fath
		/// </summary>
		public static IMapUnit Fath = new MapUnit(c_Fath, c_AbbrFath, 1.8288f);
		/// <summary>
		/// Furlong
		/// </summary>
		public static IMapUnit Furlong = new MapUnit(c_Furlong, c_AbbrFurlong, 201.1700f);
		/// <summary>
		/// Mile
		/// </summary>
		public static IMapUnit Mile = new MapUnit(c_Mile, c_AbbrMile, 1609.3440f);
	}
}
