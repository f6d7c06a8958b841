/*
 * Holds the settings of a chart data label: its position relative to the point, an optional
 * connector line, which points get labels, its offset, text, visibility and a nested style. Each
 * setter stores a changed value and raises OnPropertyChanged with the property's name. Edits
 * inside the nested ChartStyle are forwarded under the name "Style". IsDefault, AssignFrom and the
 * static PropsTable all use the same private fields, so a new property must be added to each of
 * them to be compared, copied and saved.
 */
using System;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Data label settings.
	/// </summary>
	public class ChartDataLabel : ChartObject
	{
		#region ** fields & initialization

		/// <summary>
		/// These property names are used for change notifications and as the names PropsTable
		/// registers and writes, so renaming one changes what is saved and read back.
		/// </summary>
		private const string c_Compass = "Compass";
		private const string c_Connected = "Connected";
		private const string c_Filter = "Filter";
		private const string c_Offset = "Offset";
		private const string c_Style = "Style";
		private const string c_Text = "Text";
		private const string c_Visible = "Visible";

		/// <summary>
		/// These defaults are compared by IsDefault and passed to the writers. They must agree with
		/// the field initializers and the DefaultValue attributes, or a new label would not count
		/// as default.
		/// </summary>
		private const ChartLabelCompass c_DefCompass = ChartLabelCompass.East;
		private const bool c_DefConnnected = false;
		private const int c_DefFilter = 1;
		private const double c_DefOffset = 0.0;
		private const string c_DefText = "";
		private const bool c_DefVisible = false;

		/// <summary>
		/// _connected, _offset and _visible start at the language defaults (false, 0.0, false),
		/// which equal their c_Def constants; the remaining fields are initialized to match
		/// explicitly.
		/// </summary>
		private bool _connected;
		private double _offset;
		private bool _visible;
		private ChartLabelCompass _compass = ChartLabelCompass.East;
		private ChartStyle _style;
		private int _filter = 1;
		private string _text = "";

		/// <summary>
		/// Initializes a new instance of a <see cref="ChartDataLabel"/> class.
		/// </summary>
		public ChartDataLabel()
		{
			Init();
		}

		private void Init()
		{
			// The style is created once and never replaced: Style has no setter, and both
			// ResetStyle and the reader work on the existing object. This one subscription
			// therefore keeps forwarding style changes for the life of the label.
			_style = new ChartStyle();
			_style.PropertyChanged += (sender, e) => OnPropertyChanged(c_Style);
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the location of the label relative to its associated data point.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Compass", "The position of the label relative to its specified location.")]
		[System.ComponentModel.DefaultValue(ChartLabelCompass.East)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public ChartLabelCompass Compass
		{
			get
			{
				return _compass;
			}
			set
			{
				// Assigning the current value is ignored and raises no notification; the other
				// setters follow the same pattern.
				if (_compass != value)
				{
					_compass = value;
					OnPropertyChanged(c_Compass);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a connecting line is drawn to the data point associated with the label.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Connected", "Indicates whether a connecting line is drawn to the associated data point.")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public bool Connected
		{
			get
			{
				return _connected;
			}
			set
			{
				if (_connected != value)
				{
					_connected = value;
					OnPropertyChanged(c_Connected);
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter value of the data label (1 to label every 
		/// point, 2 to label every other point, etc.).
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Filter", "The filter value of the data label: 1 to label each data point, 2 to label every other data point.")]
		[System.ComponentModel.DefaultValue(1)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public int Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				// Any int is stored as given; no range check is made here.
				if (_filter != value)
				{
					_filter = value;
					OnPropertyChanged(c_Filter);
				}
			}
		}

		/// <summary>
		/// Gets or sets the offset distance (in pixels) from the associated data point.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Offset", "The offset distance (pixels) from the associated data point.")]
		[System.ComponentModel.DefaultValue(0.0)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				if (_offset != value)
				{
					_offset = value;
					OnPropertyChanged(c_Offset);
				}
			}
		}

		/// <summary>
		/// Gets or sets the text of the data label.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Text", "The text of the label.")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					OnPropertyChanged(c_Text);
				}
			}
		}

		/// <summary>
		/// Gets or sets the label visibility.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Visible", "The label visibility.")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					_visible = value;
					OnPropertyChanged(c_Visible);
				}
			}
		}

		#endregion

		#region ** composite props

		/// <summary>
		/// Gets the style of the label.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartDataLabel.Style", "The style of the label.")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public ChartStyle Style
		{
			get
			{
				return _style;
			}
		}
		/// <summary>
		/// ShouldSerializeStyle and ResetStyle follow the naming pattern the component model looks
		/// up by reflection for the Style property. PropsTable also calls ShouldSerializeStyle to
		/// skip writing a style that is all defaults.
		/// </summary>
		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}
		private void ResetStyle()
		{
			_style.ResetProperties();
		}
		#endregion

		#region ** defaults

		internal override bool IsDefault
		{
			get
			{
				// True only when the base part, every scalar field and the nested style are all at
				// their defaults. A null Text does not equal c_DefText, so it makes the label
				// non-default.
				return base.IsDefault &&
					_compass == c_DefCompass &&
					_connected == c_DefConnnected &&
					_filter == c_DefFilter &&
					_offset == c_DefOffset &&
					_text == c_DefText &&
					_visible == c_DefVisible &&
					_style.IsDefault;
			}
		}
		#endregion

		#region ** assignment

		/// <summary>
		/// Copies properties from specified object.
		/// </summary>
		/// <param name="source">Source object.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			// A source of another ChartObject type still has its base properties copied above. The
			// cast then yields null, and the label's own fields stay as they were.
			ChartDataLabel c = source as ChartDataLabel;
			if (c == null) return;

			// copy all properties
			_compass = c._compass;
			// Fields are assigned directly, bypassing the setters, so these copies raise no
			// OnPropertyChanged from this class. The style is copied into the existing instance,
			// which keeps its subscription.
			_connected = c._connected;
			_filter = c._filter;
			_offset = c._offset;
			_text = c._text;
			_visible = c._visible;
			_style.AssignFrom(c._style);
		}

		#endregion

		#region ** serialization

		/// <summary>
		/// One static table serves every instance; its lambdas act only on the object passed as o.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartDataLabel>
		{
			public PropsTable()
			{
				// Each entry pairs a writer that is given the matching c_Def constant with a
				// reader that assigns the field directly, so loading raises no notifications.
				RegisterProp(c_Compass, (w, o) => w.WriteEnum(ChartDataLabel.c_Compass, o._compass, c_DefCompass),
					  (r, o) => o._compass = r.ReadEnum<ChartLabelCompass>());

				RegisterProp(c_Connected, (w, o) => w.WriteBool(ChartDataLabel.c_Connected, o._connected, c_DefConnnected),
					  (r, o) => o._connected = r.ReadBool());

				RegisterProp(c_Filter, (w, o) => w.WriteInt(c_Filter, o._filter, c_DefFilter),
					  (r, o) => o._filter = r.ReadInt());

				RegisterProp(c_Offset, (w, o) => w.WriteDouble(ChartDataLabel.c_Offset, o._offset, c_DefOffset),
					  (r, o) => o._offset = r.ReadDouble());

				// Text is written only when it is neither null nor empty, so no default constant
				// is passed for it.
				RegisterProp(c_Text, (w, o) => w.WriteIfNotNullOrEmpty(ChartDataLabel.c_Text, o._text),
					  (r, o) => o._text = r.ReadString());

				RegisterProp(c_Visible, (w, o) => w.WriteBool(ChartDataLabel.c_Visible, o._visible, c_DefVisible),
					  (r, o) => o._visible = r.ReadBool());

				// The style is written only when ShouldSerializeStyle reports non-default values.
				// It is read back into the existing _style rather than a new object, which keeps
				// the Init subscription working.
				RegisterProp(c_Style, (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(ChartDataLabel.c_Style, o._style, false, false); },
					  (r, o) => r.ReadObject(o._style));
			}
		}
		#endregion
	}
}
