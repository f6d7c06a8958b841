/*
 * Holds the colors used for contour lines in a 3D chart. The active color set is stored on a
 * Chart3DColorsCollection, and this class is a thin wrapper around that collection. Edits to the
 * collection are re-raised as a "Colors" property change, and a ColorSet change is raised as
 * "ColorSet". A shared static props table serializes two entries: ColorSet as an enum, and the
 * colors as one comma-separated string, which is written only for a Custom set whose colors differ
 * from the default.
 */
using System;
using System.Linq;
using System.ComponentModel;
using C1.Win.Interop;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the color information for the lines in the contour chart.
	/// </summary>
	public class Chart3DContourStyles : ChartObject
	{
		#region cnstr
		#region fields
		private Chart3DColorsCollection _colors;
		private Chart3DGroups _groups;

		private const string c_Colors = "Colors";
		private const string c_ColorSet = "ColorSet";
		private const ChartColorSet c_DefColorSet = ChartColorSet.Custom;

		#endregion

		internal Chart3DContourStyles(Chart3DGroups groups)
		{
			_groups = groups;
			Init();
		}

		private void Init()
		{
			_colors = new Chart3DColorsCollection(this);
			// Re-raising collection edits as a "Colors" change lets listeners on this object see
			// adds, removes and replacements without watching the collection itself.
			_colors.ColorsChanged += delegate { OnPropertyChanged(c_Colors); };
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
		/// Gets or sets predefined color collections for contour styles.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DContourStyles.ColorSet", "Predefined color collections for contour styles."),
		DefaultValue(ChartColorSet.Custom),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public ChartColorSet ColorSet
		{
			// There is no ColorSet field here; the collection holds the value, so both properties
			// always agree.
			get { return _colors.ColorSet; }
			set
			{
				// Setting the same value returns early, so no ColorSet change event is raised.
				if (_colors.ColorSet == value)
				{
					return;
				}
				_colors.ColorSet = value;
				OnPropertyChanged(c_ColorSet);
			}
		}

		/// <summary>
		/// A collection of colors used when the <see cref="ColorSet"/> property is set to Custom.
		/// </summary>
		[
		C1Description(typeof(AttrStrings), "Chart3DContourStyles.Colors", "The collection of colors which is used when Chart3DContourStyles.ColorSet property is set to Custom."),
		NotifyParentPropertyAttribute(true),
		RefreshPropertiesAttribute(RefreshProperties.All)
		]
		public Chart3DColorsCollection Colors
		{
			get { return _colors; }
		}

		internal bool ShouldSerializeColors()
		{
			// A predefined set already implies its colors, so the list is worth writing only when
			// ColorSet is Custom and the user changed it.
			return ColorSet == ChartColorSet.Custom && !_colors.IsDefault();
		}
		#endregion public properties

		#region overrides

		internal override bool IsDefault
		{
			get
			{
				// The object counts as default only when the base state is default, ColorSet is
				// Custom and the custom colors are unchanged.
				return base.IsDefault &&
					ColorSet == ChartColorSet.Custom &&
					!ShouldSerializeColors();
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			Chart3DContourStyles src = source as Chart3DContourStyles;
			if (src == null)
				return;
			_colors.AssignFrom(src._colors);
		}

		#endregion overrides

		#region serialization

		private string GetColorsString()
		{
			// Only items that are Color values are written, each through ColorToString, joined
			// with ", ".
			return string.Join(", ", _colors.OfType<System.Drawing.Color>().Select(c => Interop.C1Colors.ColorToString(c)));
		}

		private void SetColorsString(string s)
		{
			// The collection is flagged while it is cleared and refilled, and the flag is reset at
			// the end.
			_colors.OnChanging = true;
			_colors.Clear();
			// A null or empty string leaves the collection empty.
			if (!string.IsNullOrEmpty(s))
			{
				foreach (string item in s.Split(','))
				{
					System.Drawing.Color c;
					// Splitting on ',' and trimming undoes the ", " separator used by
					// GetColorsString. An item that does not parse as a color is skipped without
					// error.
					if (Interop.C1Colors.TryColorFromString(item.Trim(), out c))
					{
						_colors.Add(c);
					}
				}
			}
			_colors.OnChanging = false;
		}

		#endregion serialization

		#region IC1Serializable Members
		/// <summary>
		/// One table is built once and shared by every instance.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<Chart3DContourStyles>
		{
			public PropsTable()
			{
				RegisterProp(c_ColorSet, delegate(C1WriterBase w, Chart3DContourStyles o)
				{
					w.WriteEnum(c_ColorSet, o.ColorSet, c_DefColorSet);
				}, delegate(C1ReaderBase r, Chart3DContourStyles o)
				{
					// The enum read is bracketed by the same OnChanging flag that is used when the
					// color list is rebuilt.
					o._colors.OnChanging = true;
					o.ColorSet = r.ReadEnum<ChartColorSet>();
					o._colors.OnChanging = false;
				});
				RegisterProp(c_Colors, delegate(C1WriterBase w, Chart3DContourStyles o)
				{
					if (o.ShouldSerializeColors())
					{
						w.WriteString(c_Colors, o.GetColorsString());
					}
				}, delegate(C1ReaderBase r, Chart3DContourStyles o)
				{
					o.SetColorsString(r.ReadString());
				});
			}
		}
		#endregion IC1Serializable Members
	}
}
