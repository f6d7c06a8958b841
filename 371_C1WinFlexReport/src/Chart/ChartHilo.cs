/*
 * Holds the display options of a Hi-Lo-Open-Close chart that belongs to a Chart2DGroup. There are
 * five flags covering candle filling, bar width and whether the open and close values show. Each
 * setter stores a new value and raises OnPropertyChanged with that option's name, and does nothing
 * when the value is unchanged. IsDefault, AssignFrom and a shared PropsTable let the owner check
 * whether anything differs from the defaults, copy options from another chart object, and read or
 * write each flag by name.
 */
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a Hi-Lo-Open-Close chart.
	/// </summary>
	public class ChartHilo : ChartObject
	{
		/// <summary>
		/// Each name string is used twice: as the name passed to OnPropertyChanged and as the key
		/// the PropsTable registers the flag under. Changing one of these strings therefore changes
		/// both the notification name and the stored key.
		/// </summary>
		private const string c_FillFalling = "FillFallling";
		private const string c_FillTransparent = "FillTransparent";
		private const string c_FullWidth = "FullWidth";
		private const string c_ShowClose = "ShowClose";
		private const string c_ShowOpen = "ShowOpen";

		/// <summary>
		/// These defaults feed the field initializers, the DefaultValue attributes, IsDefault and
		/// the serialization writers. All four read the same constant, so editing a value here
		/// changes all of them together.
		/// </summary>
		private const bool c_DefFillFalling = true;
		private const bool c_DefFillTransparent = true;
		private const bool c_DefFullWidth = false;
		private const bool c_DefShowClose = true;
		private const bool c_DefShowOpen = true;

		/// <summary>
		/// This table is static and created once for the type, so every ChartHilo shares it;
		/// GetPropsTable returns it rather than building a table per object.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private bool _fillFalling = c_DefFillFalling;
		private bool _fillTransparent = c_DefFillTransparent;
		private bool _fullWidth = c_DefFullWidth;
		/// <summary>
		/// Set only by the constructor and never reassigned, so a ChartHilo stays tied to the group
		/// it was created with.
		/// </summary>
		private Chart2DGroup _group;
		private bool _showClose = c_DefShowClose;
		private bool _showOpen = c_DefShowOpen;

		/// <summary>
		/// Internal, so only code in this assembly creates these options, passing in the owning
		/// group.
		/// </summary>
		internal ChartHilo(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		#region public properties

		/// <summary>
		/// Specifies whether filled candles represent falling values (true) or rising values (false).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHilo.FillFalling", "Specifies whether filled candles represent falling values (true) or rising values (false).")]
		[DefaultValue(c_DefFillFalling)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FillFalling
		{
			get
			{
				return _fillFalling;
			}
			set
			{
				// Because of the equal-value check, assigning the current value raises no change
				// notification; every setter below follows the same pattern.
				if (_fillFalling == value)
				{
					return;
				}
				_fillFalling = value;
				OnPropertyChanged(c_FillFalling);
			}
		}

		/// <summary>
		/// Specifies whether open candles are transparent (true) or filled with the series symbol color (false).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHilo.FillTransparent", "Specifies whether open candles are transparent (true) or filled with the series symbol color (false).")]
		[DefaultValue(c_DefFillTransparent)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FillTransparent
		{
			get
			{
				return _fillTransparent;
			}
			set
			{
				if (_fillTransparent == value)
				{
					return;
				}
				_fillTransparent = value;
				OnPropertyChanged(c_FillTransparent);
			}
		}

		/// <summary>
		/// Specifies whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHilo.FullWidth", "Specifies whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar.")]
		[DefaultValue(c_DefFullWidth)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FullWidth
		{
			get
			{
				return _fullWidth;
			}
			set
			{
				if (_fullWidth == value)
				{
					return;
				}
				_fullWidth = value;
				OnPropertyChanged(c_FullWidth);
			}
		}

		/// <summary>
		/// Specifies whether the closing value is shown in a Hi-Lo-Open-Close chart.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHilo.ShowClose", "Specifies whether the closing value is shown in a Hi-Lo-Open-Close chart.")]
		[DefaultValue(c_DefShowClose)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowClose
		{
			get
			{
				return _showClose;
			}
			set
			{
				if (_showClose == value)
				{
					return;
				}
				_showClose = value;
				OnPropertyChanged(c_ShowClose);
			}
		}

		/// <summary>
		/// Specifies whether the opening value is shown in a Hi-Lo-Open-Close chart.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartHilo.ShowOpen", "Specifies whether the opening value is shown in a Hi-Lo-Open-Close chart.")]
		[DefaultValue(c_DefShowOpen)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowOpen
		{
			get
			{
				return _showOpen;
			}
			set
			{
				if (_showOpen == value)
				{
					return;
				}
				_showOpen = value;
				OnPropertyChanged(c_ShowOpen);
			}
		}

		#endregion

		internal override bool IsDefault
		{
			get
			{
				// True only when the base object is at its defaults and all five flags equal their
				// constants. A single changed flag, for example ShowOpen set to false, makes this
				// false.
				return base.IsDefault
					&& _fillFalling == c_DefFillFalling
					&& _fillTransparent == c_DefFillTransparent
					&& _fullWidth == c_DefFullWidth
					&& _showClose == c_DefShowClose
					&& _showOpen == c_DefShowOpen;
			}
		}

		/// <summary>
		/// Copies the member values from an existing ChartHilo.
		/// </summary>
		/// <param name="source">The ChartHilo to copy member values from.</param>
		public override void AssignFrom(ChartObject source)
		{
			// Base values are copied first for any ChartObject source. If the source is not a
			// ChartHilo, the method returns after that step and leaves the five flags unchanged.
			base.AssignFrom(source);
			var m = source as ChartHilo;
			if (m == null)
			{
				return;
			}
			// The fields are assigned directly rather than through the setters, so copying raises
			// no OnPropertyChanged for these flags.
			_fillFalling = m._fillFalling;
			_fillTransparent = m._fillTransparent;
			_fullWidth = m._fullWidth;
			_showClose = m._showClose;
			_showOpen = m._showOpen;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region PropsTable

		private class PropsTable : C1PropsTable<ChartHilo>
		{
			public PropsTable()
				: base()
			{
				// Each entry pairs a writer, which receives the flag's name, current value and
				// default, with a reader. The reader stores what it reads straight into the field,
				// bypassing the setter and its notification.
				RegisterProp(c_FillFalling,
					(w, o) => w.WriteBool(c_FillFalling, o._fillFalling, c_DefFillFalling),
					(r, o) => o._fillFalling = r.ReadBool());

				RegisterProp(c_FillTransparent,
					(w, o) => w.WriteBool(c_FillTransparent, o._fillTransparent, c_DefFillTransparent),
					(r, o) => o._fillTransparent = r.ReadBool());

				RegisterProp(c_FullWidth,
					(w, o) => w.WriteBool(c_FullWidth, o._fullWidth, c_DefFullWidth),
					(r, o) => o._fullWidth = r.ReadBool());

				RegisterProp(c_ShowClose,
					(w, o) => w.WriteBool(c_ShowClose, o._showClose, c_DefShowClose),
					(r, o) => o._showClose = r.ReadBool());

				RegisterProp(c_ShowOpen,
					(w, o) => w.WriteBool(c_ShowOpen, o._showOpen, c_DefShowOpen),
					(r, o) => o._showOpen = r.ReadBool());
			}
		}

		#endregion
	}
}
