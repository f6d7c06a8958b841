/*
 * Holds the 3D bar appearance settings of a chart group: a colors collection, column and row
 * format and width, and the Z origin. Each public setter stores a new value only when it differs,
 * then raises a property-change notification named by the matching string constant. Changes inside
 * the colors collection raise that same notification for Colors. IsDefault compares every field
 * with its default constant, and AssignFrom copies fields from another instance. One static
 * PropsTable, shared by all instances, maps each property name to a writer and a reader for
 * serialization.
 */
using System.ComponentModel;
using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the appearance options for 3D bar charts.
	/// </summary>
	public class Chart3DBar : ChartObject
	{
		#region fields

		/// <summary>
		/// Static, so the table is built once and shared by every Chart3DBar; it holds only write
		/// and read callbacks and no per-instance state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private Chart3DBarFormat _columnFormat;
		private float _columnWidth = c_DefColumnWidth;
		private double _origin;
		private Chart3DBarFormat _rowFormat;
		private float _rowWidth = c_DefRowWidth;

		/// <summary>
		/// Created in Init and never replaced, so the Colors getter does not return null and
		/// deserialization reads into this same instance.
		/// </summary>
		private Chart3DBarColorsCollection _colors;
		private Chart3DGroup _group;

		#endregion

		#region constants

		private const string c_Colors = "Colors";
		private const string c_ColumnFormat = "ColumnFormat";
		private const string c_ColumnWidth = "ColumnWidth";
		private const string c_Origin = "Origin";
		private const string c_RowFormat = "RowFormat";
		private const string c_RowWidth = "RowWidth";

		private const Chart3DBarFormat c_DefColumnFormat = Chart3DBarFormat.Fixed;
		private const float c_DefColumnWidth = 80;
		private const double c_DefOrigin = 0;
		private const Chart3DBarFormat c_DefRowFormat = Chart3DBarFormat.Fixed;
		private const float c_DefRowWidth = 80;

		#endregion

		#region ctors

		internal Chart3DBar(Chart3DGroup group)
		{
			_group = group;
			Init();
		}

		/// <summary>
		/// Reports any change inside the colors collection as a change of the Colors property;
		/// without this handler, editing colors would not notify the parent.
		/// </summary>
		private void Init()
		{
			_colors = new Chart3DBarColorsCollection();
			_colors.CollectionChanged += (s, e) => OnPropertyChanged(c_Colors);
		}

		#endregion

		#region object model

		internal Chart3DGroup Group
		{
			get { return _group; }
		}

		[C1Description(typeof(AttrStrings), "Chart3DBar.Colors", "The collection of Chart3DBarColor objects.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBarColorsCollection Colors
		{
			get { return _colors; }
		}
		/// <summary>
		/// Colors counts as set only when it holds at least one entry, so an empty collection is
		/// treated as default both when writing and in IsDefault.
		/// </summary>
		private bool ShouldSerializeColors()
		{
			return _colors.Count > 0;
		}

		[C1Description(typeof(AttrStrings), "Chart3DBar.ColumnFormat", "The column format.")]
		[DefaultValue(Chart3DBarFormat.Fixed)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBarFormat ColumnFormat
		{
			get { return _columnFormat; }
			set
			{
				if (_columnFormat == value)
				{
					return;
				}

				_columnFormat = value;
				OnPropertyChanged(c_ColumnFormat);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DBar.ColumnWidth", "The column width, measured as a percentage of the total amount of space available.")]
		[DefaultValue(c_DefColumnWidth)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float ColumnWidth
		{
			get { return _columnWidth; }
			// Exact float comparison: setting 80 when the width is already 80 raises nothing, but
			// 80.0001f stores the value and raises a change.
			set
			{
				if (_columnWidth == value)
				{
					return;
				}

				_columnWidth = value;
				OnPropertyChanged(c_ColumnWidth);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DBar.Origin", "The origin of Z-axis for the bar chart. Defines the Z-value from which bars are filled.")]
		[DefaultValue(c_DefOrigin)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Origin
		{
			get { return _origin; }
			set
			{
				if (_origin == value)
				{
					return;
				}

				_origin = value;
				OnPropertyChanged(c_Origin);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DBar.RowFormat", "The row format.")]
		[DefaultValue(Chart3DBarFormat.Fixed)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBarFormat RowFormat
		{
			get { return _rowFormat; }
			set
			{
				if (_rowFormat == value)
				{
					return;
				}

				_rowFormat = value;
				OnPropertyChanged(c_RowFormat);
			}
		}

		[C1Description(typeof(AttrStrings), "Chart3DBar.RowWidth", "The row width, measured as a percentage of the total amount of space available.")]
		[DefaultValue(c_DefRowWidth)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float RowWidth
		{
			get { return _rowWidth; }
			set
			{
				if (_rowWidth == value)
				{
					return;
				}

				_rowWidth = value;
				OnPropertyChanged(c_RowWidth);
			}
		}

		/// <summary>
		/// True only when the base part is default, Colors is empty and every scalar field equals
		/// its constant; for example, RowWidth set to 60 makes it false until it is set back to 80.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					!ShouldSerializeColors() &&
					_columnFormat == c_DefColumnFormat &&
					_columnWidth == c_DefColumnWidth &&
					_origin == c_DefOrigin &&
					_rowFormat == c_DefRowFormat &&
					_rowWidth == c_DefRowWidth;
			}
		}

		#endregion

		#region methods

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// When source is another kind of ChartObject, the as-cast yields null, so only the
			// base part is copied.
			var obj = source as Chart3DBar;
			if (obj == null) return;

			_colors.AssignFrom(obj._colors);
			// Fields are assigned directly rather than through the setters, so these copies raise
			// no property-change notification.
			_columnFormat = obj._columnFormat;
			_columnWidth = obj._columnWidth;
			_origin = obj._origin;
			_rowFormat = obj._rowFormat;
			_rowWidth = obj._rowWidth;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region classes

		// Implements class that defines property serialization for the given object.
		private class PropsTable : C1PropsTable<Chart3DBar>
		{
			public PropsTable()
			{
				// Each registration pairs a property name with a writer, which is given the
				// default constant, and a reader; the readers assign fields directly, so loading
				// raises no change notifications.
				base.RegisterProp(c_Colors, (w, o) =>
				{
					if (o.ShouldSerializeColors())
					{
						w.WriteCollection(c_Colors, o._colors, false, false, false, true);
					}
				}, (r, o) =>
				{
					// Reads into the existing collection instead of replacing it, which keeps the
					// CollectionChanged handler attached in Init.
					r.ReadCollection(o._colors, null);
				});

				base.RegisterProp(c_ColumnFormat, (w, o) =>
				{
					w.WriteEnum(c_ColumnFormat, o._columnFormat, c_DefColumnFormat);
				}, (r, o) =>
				{
					o._columnFormat = r.ReadEnum<Chart3DBarFormat>();
				});
				base.RegisterProp(c_RowFormat, (w, o) =>
				{
					w.WriteEnum(c_RowFormat, o._rowFormat, c_DefRowFormat);
				}, (r, o) =>
				{
					o._rowFormat = r.ReadEnum<Chart3DBarFormat>();
				});

				base.RegisterProp(c_ColumnWidth, (w, o) =>
				{
					w.WriteFloat(c_ColumnWidth, o._columnWidth, c_DefColumnWidth);
				}, (r, o) =>
				{
					o._columnWidth = r.ReadFloat();
				});
				base.RegisterProp(c_RowWidth, (w, o) =>
				{
					w.WriteFloat(c_RowWidth, o._rowWidth, c_DefRowWidth);
				}, (r, o) =>
				{
					o._rowWidth = r.ReadFloat();
				});

				base.RegisterProp(c_Origin, (w, o) =>
				{
					w.WriteDouble(c_Origin, o._origin, c_DefOrigin);
				}, (r, o) =>
				{
					o._origin = r.ReadDouble();
				});
			}
		}

		#endregion
	}
}
