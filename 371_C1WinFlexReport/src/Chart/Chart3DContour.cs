/*
 * Holds the contour and zone settings of a 3D chart group: automatic level distribution, contour
 * method, contouring and zoning switches, number of levels and zone method. Each setter stores a
 * new value only when it differs, then raises a property-change notification named by the matching
 * string constant. IsDefault compares every field with its default constant, and AssignFrom copies
 * fields from another instance of the same type. One static PropsTable, shared by all instances,
 * registers a writer and a reader for each of the six properties.
 */
using System.ComponentModel;
using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the appearance options for 3D chart contours.
	/// </summary>
	public class Chart3DContour : ChartObject
	{
		#region fields

		/// <summary>
		/// Static, so the table is built once and shared by every Chart3DContour; it holds only
		/// callbacks and no per-instance state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Starts at true, and _numLevels starts at 10, matching their default constants; the two
		/// bool switches start at false, which is also their default.
		/// </summary>
		private bool _autoDistribution = c_DefAutoDistribution;
		private Chart3DContourMethod _contourMethod;
		private bool _isContoured;
		private bool _isZoned;
		private int _numLevels = c_DefNumLevels;
		private Chart3DZoneMethod _zoneMethod;

		/// <summary>
		/// Set once by the internal constructor and exposed read-only through Group; no member here
		/// changes it afterwards.
		/// </summary>
		private Chart3DGroup _group;

		#endregion

		#region constants

		private const string c_AutoDistribution = "AutoDistribution";
		private const string c_ContourMethod = "ContourMethod";
		private const string c_IsContoured = "IsContoured";
		private const string c_IsZoned = "IsZoned";
		private const string c_NumLevels = "NumLevels";
		private const string c_ZoneMethod = "ZoneMethod";

		private const bool c_DefAutoDistribution = true;
		private const Chart3DContourMethod c_DefContourMethod = Chart3DContourMethod.Default;
		private const bool c_DefIsContoured = false;
		private const bool c_DefIsZoned = false;
		private const int c_DefNumLevels = 10;
		private const Chart3DZoneMethod c_DefZoneMethod = Chart3DZoneMethod.Contours;

		#endregion

		#region ctors

		internal Chart3DContour(Chart3DGroup group)
		{
			_group = group;
		}

		#endregion

		#region object model

		internal Chart3DGroup Group
		{
			get { return _group; }
		}

		[C1Description(typeof(AttrStrings), "Chart3DContour.AutoDistribution", "Indicates whether to use a linear distribution table to determine the spacing of contour levels. If true, the chart automatically generates linear distribution table using NumLevels property.")]
		[DefaultValue(c_DefAutoDistribution)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		internal bool AutoDistribution
		{
			get { return _autoDistribution; }
			set
			{
				if (_autoDistribution == value)
				{
					return;
				}

				_autoDistribution = value;
				OnPropertyChanged(c_AutoDistribution);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DContour.ContourMethod", "The contour calculation method.")]
		[DefaultValue(c_DefContourMethod)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DContourMethod ContourMethod
		{
			get { return _contourMethod; }
			set
			{
				if (_contourMethod == value)
				{
					return;
				}

				_contourMethod = value;
				OnPropertyChanged(c_ContourMethod);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DContour.IsContoured", "Indicates whether the chart is contoured.")]
		[DefaultValue(c_DefIsContoured)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsContoured
		{
			get { return _isContoured; }
			set
			{
				if (_isContoured == value)
				{
					return;
				}

				_isContoured = value;
				OnPropertyChanged(c_IsContoured);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DContour.IsZoned", "Indicates whether the chart is zoned.")]
		[DefaultValue(c_DefIsZoned)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsZoned
		{
			get { return _isZoned; }
			set
			{
				if (_isZoned == value)
				{
					return;
				}

				_isZoned = value;
				OnPropertyChanged(c_IsZoned);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DContour.NumLevels", "The number of contour levels.")]
		[DefaultValue(c_DefNumLevels)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int NumLevels
		{
			get { return _numLevels; }
			// The setter checks no range, so zero or negative level counts are stored as given.
			set
			{
				if (_numLevels == value)
				{
					return;
				}

				_numLevels = value;
				OnPropertyChanged(c_NumLevels);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DContour.ZoneMethod", "The zone method.")]
		[DefaultValue(c_DefZoneMethod)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DZoneMethod ZoneMethod
		{
			get { return _zoneMethod; }
			set
			{
				if (_zoneMethod == value)
				{
					return;
				}

				_zoneMethod = value;
				OnPropertyChanged(c_ZoneMethod);
			}
		}

		/// <summary>
		/// True only when the base part is default and all six fields equal their constants; for
		/// example, NumLevels set to 12 makes it false until it is set back to 10.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					_autoDistribution == c_DefAutoDistribution &&
					_contourMethod == c_DefContourMethod &&
					_isContoured == c_DefIsContoured &&
					_isZoned == c_DefIsZoned &&
					_numLevels == c_DefNumLevels &&
					_zoneMethod == c_DefZoneMethod;
			}
		}

		#endregion

		#region methods

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// When source is another kind of ChartObject, the as-cast yields null, so only the
			// base part is copied.
			var obj = source as Chart3DContour;
			if (obj == null) return;

			// Fields are assigned directly rather than through the setters, so copying raises no
			// property-change notification.
			_autoDistribution = obj._autoDistribution;
			_contourMethod = obj._contourMethod;
			_isContoured = obj._isContoured;
			_isZoned = obj._isZoned;
			_numLevels = obj._numLevels;
			_zoneMethod = obj._zoneMethod;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region classes

		// Implements class that defines property serialization for the given object.
		private class PropsTable : C1PropsTable<Chart3DContour>
		{
			public PropsTable()
			{
				// Each registration pairs a property name with a writer, which is given the
				// default constant, and a reader; the readers assign fields directly, so loading
				// raises no change notifications.
				base.RegisterProp(c_ContourMethod, (w, o) =>
				{
					w.WriteEnum(c_ContourMethod, o._contourMethod, c_DefContourMethod);
				}, (r, o) =>
				{
					o._contourMethod = r.ReadEnum<Chart3DContourMethod>();
				});
				base.RegisterProp(c_ZoneMethod, (w, o) =>
				{
					w.WriteEnum(c_ZoneMethod, o._zoneMethod, c_DefZoneMethod);
				}, (r, o) =>
				{
					o._zoneMethod = r.ReadEnum<Chart3DZoneMethod>();
				});

				base.RegisterProp(c_AutoDistribution, (w, o) =>
				{
					w.WriteBool(c_AutoDistribution, o._autoDistribution, c_DefAutoDistribution);
				}, (r, o) =>
				{
					o._autoDistribution = r.ReadBool();
				});
				base.RegisterProp(c_IsContoured, (w, o) =>
				{
					w.WriteBool(c_IsContoured, o._isContoured, c_DefIsContoured);
				}, (r, o) =>
				{
					o._isContoured = r.ReadBool();
				});
				base.RegisterProp(c_IsZoned, (w, o) =>
				{
					w.WriteBool(c_IsZoned, o._isZoned, c_DefIsZoned);
				}, (r, o) =>
				{
					o._isZoned = r.ReadBool();
				});
				// NumLevels is written as an int against its default of 10 and read back with
				// ReadInt into the field.
				base.RegisterProp(c_NumLevels, (w, o) =>
				{
					w.WriteInt(c_NumLevels, o._numLevels, c_DefNumLevels);
				}, (r, o) =>
				{
					o._numLevels = r.ReadInt();
				});
			}
		}

		#endregion
	}
}
