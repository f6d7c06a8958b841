using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1Gauge.BulletGraph
{
	// The bullet graph's model (in no part), written from its caller C1BulletGraph.cs and from what the styles in
	// BulletGraphThemes.cs apply themselves to: a linear gauge in the control's gauge container whose decorators
	// are the graph's parts - the bar (the whole scale), the good and bad bands, the value bar from the origin to
	// the value, the target mark, the scale's marks and labels, the value label - with the caption before the
	// graph; the current theme's styles set their look, and the layout follows the control's size.

	/// <summary>
	/// A band of the bullet graph's scale, from <see cref="From"/> (NaN: the scale's minimum) to <see cref="To"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BulletGraphRange
	{
		private readonly BulletGraphModel _owner;
		private readonly double _defaultTo;
		private double _from = double.NaN;
		private double _to;

		internal BulletGraphRange(BulletGraphModel owner, double defaultTo)
		{
			_owner = owner;
			_to = _defaultTo = defaultTo;
		}

		/// <summary>
		/// Gets or sets the value where the band starts; NaN starts it at the scale's minimum.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double From
		{
			get { return _from; }
			set
			{
				if (!_from.Equals(value))
				{
					_from = value;
					_owner.Update();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value where the band ends.
		/// </summary>
		public double To
		{
			get { return _to; }
			set
			{
				if (!_to.Equals(value))
				{
					_to = value;
					_owner.Update();
				}
			}
		}

		internal bool ShouldSerialize()
		{
			return !double.IsNaN(_from) || _to != _defaultTo;
		}

		internal void Reset()
		{
			_from = double.NaN;
			_to = _defaultTo;
			_owner.Update();
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// The scale of the bullet graph: the interval of its marks and labels and the labels' format.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BulletGraphScale
	{
		private const double c_interval = 20;
		private readonly BulletGraphModel _owner;
		private double _interval = c_interval;
		private string _format = string.Empty;
		private bool _showLabels = true;

		internal BulletGraphScale(BulletGraphModel owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets or sets the distance in values between two marks (and labels) of the scale.
		/// </summary>
		[DefaultValue(c_interval)]
		public double Interval
		{
			get { return _interval; }
			set
			{
				if (!_interval.Equals(value))
				{
					_interval = value;
					_owner.Update();
				}
			}
		}

		/// <summary>
		/// Gets or sets the numeric format string of the scale's labels.
		/// </summary>
		[DefaultValue("")]
		public string Format
		{
			get { return _format; }
			set
			{
				value = value ?? string.Empty;
				if (_format != value)
				{
					_format = value;
					_owner.Update();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the scale shows its labels.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowLabels
		{
			get { return _showLabels; }
			set
			{
				if (_showLabels != value)
				{
					_showLabels = value;
					_owner.Update();
				}
			}
		}

		internal bool ShouldSerialize()
		{
			return _interval != c_interval || _format.Length > 0 || !_showLabels;
		}

		internal void Reset()
		{
			_interval = c_interval;
			_format = string.Empty;
			_showLabels = true;
			_owner.Update();
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// The caption shown before the graph (left of a horizontal graph, above a vertical one).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BulletGraphCaption
	{
		private readonly BulletGraphModel _owner;
		private string _text = string.Empty;
		private double _width = double.NaN;

		internal BulletGraphCaption(BulletGraphModel owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets or sets the text of the caption.
		/// </summary>
		[DefaultValue("")]
		public string Text
		{
			get { return _text; }
			set
			{
				value = value ?? string.Empty;
				if (_text != value)
				{
					_text = value;
					_owner.UpdateCaption();
				}
			}
		}

		/// <summary>
		/// Gets or sets the room of the caption in pixels; NaN fits it to the text.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double Width
		{
			get { return _width; }
			set
			{
				if (!_width.Equals(value))
				{
					_width = value;
					_owner.UpdateCaption();
				}
			}
		}

		internal bool ShouldSerialize()
		{
			return _text.Length > 0 || !double.IsNaN(_width);
		}

		internal void Reset()
		{
			_text = string.Empty;
			_width = double.NaN;
			_owner.UpdateCaption();
		}

		public override string ToString()
		{
			return _text;
		}
	}

	/// <summary>
	/// The bullet graph's data, parts and layout over one linear gauge of its container.
	/// </summary>
	internal class BulletGraphModel : IDisposable
	{
		// the bands take the middle of the graph's breadth above its scale labels (in hundredths of the breadth)
		private const double c_bandLocation = 35;
		private const double c_marksLocation = 62;
		private const double c_labelsLocation = 80;
		private const int c_margin = 4;

		private readonly GaugeContainer _container;
		private readonly C1LinearGauge _gauge;
		private readonly C1GaugeRange _bar = new C1GaugeRange();
		private readonly C1GaugeRange _good = new C1GaugeRange();
		private readonly C1GaugeRange _bad = new C1GaugeRange();
		private readonly C1GaugeRange _valueBar = new C1GaugeRange();
		private readonly C1GaugeSingleMark _targetMark = new C1GaugeSingleMark();
		private readonly C1GaugeMarks _marks = new C1GaugeMarks();
		private readonly C1GaugeLabels _labels = new C1GaugeLabels();
		private readonly C1GaugeSingleLabel _valueLabel = new C1GaugeSingleLabel();
		private readonly C1GaugeCaption _caption = new C1GaugeCaption();
		private readonly BulletGraphThemeProvider _themeProvider = new BulletGraphThemeProvider();

		private double _minimum = 0, _maximum = 100, _target = 75, _value, _origin;
		private C1GaugeOrientation _orientation = C1GaugeOrientation.Horizontal;
		private bool _isReversed, _showValueText;
		private Size _laidOut = Size.Empty;

		internal BulletGraphModel(GaugeContainer container)
		{
			_container = container;
			Good = new BulletGraphRange(this, 70);
			Bad = new BulletGraphRange(this, 40);
			Scale = new BulletGraphScale(this);
			Caption = new BulletGraphCaption(this);

			_gauge = new C1LinearGauge();
			_gauge.BaseOrigin = 0;
			_gauge.BaseFactor = 1;
			_gauge.Pointer.Visible = false;
			_gauge.Decorators.Add(_bar);
			_gauge.Decorators.Add(_good);
			_gauge.Decorators.Add(_bad);
			_gauge.Decorators.Add(_valueBar);
			_gauge.Decorators.Add(_targetMark);
			_gauge.Decorators.Add(_marks);
			_gauge.Decorators.Add(_labels);
			_gauge.Decorators.Add(_valueLabel);
			_container.Gauges.Add(_gauge);
			_container.FaceShapes().Add(_caption);

			Styles.PropertyChanged += OnStylesChanged;
			Update();
		}

		internal double Minimum
		{
			get { return _minimum; }
			set { if (_minimum != value) { _minimum = value; Update(); } }
		}

		internal double Maximum
		{
			get { return _maximum; }
			set { if (_maximum != value) { _maximum = value; Update(); } }
		}

		internal double Target
		{
			get { return _target; }
			set { if (!_target.Equals(value)) { _target = value; Update(); } }
		}

		internal double Value
		{
			get { return _value; }
			set { if (!_value.Equals(value)) { _value = value; Update(); } }
		}

		/// <summary>
		/// The value the value bar starts from.
		/// </summary>
		internal double Origin
		{
			get { return _origin; }
			set { if (!_origin.Equals(value)) { _origin = value; Update(); } }
		}

		internal C1GaugeOrientation Orientation
		{
			get { return _orientation; }
			set { if (_orientation != value) { _orientation = value; UpdateCaption(); } }
		}

		internal bool IsReversed
		{
			get { return _isReversed; }
			set { if (_isReversed != value) { _isReversed = value; Update(); } }
		}

		internal bool ShowValueText
		{
			get { return _showValueText; }
			set { if (_showValueText != value) { _showValueText = value; Update(); } }
		}

		internal BulletGraphRange Good { get; private set; }

		internal BulletGraphRange Bad { get; private set; }

		internal BulletGraphScale Scale { get; private set; }

		internal BulletGraphCaption Caption { get; private set; }

		internal BulletGraphThemeProvider ThemeProvider
		{
			get { return _themeProvider; }
		}

		/// <summary>
		/// The styles the graph is drawn with (the provider's current theme).
		/// </summary>
		internal BulletGraphTheme Styles
		{
			get { return _themeProvider.CurrentTheme; }
		}

		internal Font ControlFont
		{
			get { return _themeProvider.ControlFont; }
			set { _themeProvider.ControlFont = value; Update(); }
		}

		internal void ApplyTheme(object theme)
		{
			_themeProvider.ApplyTheme(theme);
			Update();
		}

		private void OnStylesChanged(object sender, PropertyChangedEventArgs e)
		{
			// the graph offset and the caption's font change the layout too
			UpdateCaption();
		}

		/// <summary>
		/// Sets the gauge's decorators from the data and the styles, and asks for a redraw.
		/// </summary>
		internal void Update()
		{
			if (_gauge == null)
				return;
			_gauge.Minimum = _minimum;
			_gauge.Maximum = _maximum;
			_gauge.IsReversed = _isReversed;
			_gauge.Orientation = _orientation;

			BulletGraphTheme styles = Styles;
			SetBand(_bar, styles.Ranges.Bar, _minimum, _maximum);
			SetBand(_good, styles.Ranges.Good, double.IsNaN(Good.From) ? _minimum : Good.From, Good.To);
			SetBand(_bad, styles.Ranges.Bad, double.IsNaN(Bad.From) ? _minimum : Bad.From, Bad.To);
			SetBand(_valueBar, styles.Ranges.Value, Math.Min(_origin, _value), Math.Max(_origin, _value));
			_valueBar.Visible = !double.IsNaN(_value);

			styles.Marks.Target.ApplyToStyle(_targetMark);
			_targetMark.Value = _target;
			_targetMark.Location = c_bandLocation;
			_targetMark.Visible = !double.IsNaN(_target);

			styles.Marks.Scale.ApplyToStyle(_marks);
			_marks.From = _minimum;
			_marks.To = _maximum;
			_marks.Interval = Scale.Interval;
			_marks.Location = c_marksLocation;

			styles.Labels.Scale.ApplyToStyle(_labels);
			_labels.From = _minimum;
			_labels.To = _maximum;
			_labels.Interval = Scale.Interval;
			_labels.Format = Scale.Format;
			_labels.Location = c_labelsLocation;
			_labels.Visible = Scale.ShowLabels;

			styles.Labels.Value.ApplyToStyle(_valueLabel);
			_valueLabel.Value = _value;
			_valueLabel.Format = Scale.Format;
			_valueLabel.Location = c_bandLocation;
			_valueLabel.Visible = _showValueText && !double.IsNaN(_value);

			styles.Labels.Caption.ApplyToStyle(_caption);
			_caption.Text = Caption.Text;
			_caption.Visible = Caption.Text.Length > 0;

			_container.Redraw(true);
		}

		private static void SetBand(C1GaugeRange range, BulletGraphShapeStyle style, double from, double to)
		{
			style.ApplyToStyle(range);
			range.From = from;
			range.To = to;
			range.Location = c_bandLocation;
		}

		/// <summary>
		/// The caption's room changed (text, width, orientation or the control's size): lays the graph out again.
		/// </summary>
		internal void UpdateCaption()
		{
			_laidOut = Size.Empty;
			Update();
		}

		/// <summary>
		/// Places the caption at the start of the graph's length and the axis after it and the common graph offset.
		/// </summary>
		private void Layout(Graphics g, int width, int height)
		{
			if (_laidOut == new Size(width, height) || width <= 0 || height <= 0)
				return;
			_laidOut = new Size(width, height);
			bool vertical = _orientation == C1GaugeOrientation.Vertical;
			int length = vertical ? height : width;

			double room = 0;
			if (Caption.Text.Length > 0)
			{
				if (!double.IsNaN(Caption.Width))
					room = Caption.Width;
				else
				{
					Font font = Styles.Labels.Caption.Font ?? ControlFont ?? Control.DefaultFont;
					SizeF sz = g.MeasureString(Caption.Text, font);
					room = (vertical ? sz.Height : sz.Width) + c_margin;
				}
			}
			double start = room + Styles.Common.GraphOffset + c_margin;
			double axis = Math.Max(1, length - start - c_margin);
			_gauge.AxisStart = start / length;
			_gauge.AxisLength = axis / length;

			if (vertical)
			{
				_caption.CenterPointX = 0.5;
				_caption.CenterPointY = room / 2 / length;
			}
			else
			{
				_caption.CenterPointX = room / 2 / length;
				_caption.CenterPointY = c_bandLocation / 100;
			}
		}

		internal void Render(Graphics g, int width, int height, bool forceUpdate, Image backgroundImage, ImageLayout backgroundImageLayout)
		{
			Layout(g, width, height);
			_container.PaintWithBackground(g, width, height, forceUpdate, backgroundImage, (C1GaugeImageLayout)backgroundImageLayout);
		}

		internal void Render(Graphics g, int x, int y, int width, int height, bool forceUpdate, Image backgroundImage, ImageLayout backgroundImageLayout)
		{
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			try
			{
				g.TranslateTransform(x, y);
				Render(g, width, height, forceUpdate, backgroundImage, backgroundImageLayout);
			}
			finally
			{
				g.Restore(state);
			}
		}

		internal Image GetImage(int width, int height, PixelFormat format, Image backgroundImage, ImageLayout backgroundImageLayout)
		{
			Bitmap bmp = new Bitmap(width, height, format);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// a redraw asked for since the last paint is taken now, as the control's paint takes it
				_container.CheckWaiting();
				Render(g, width, height, true, backgroundImage, backgroundImageLayout);
			}
			return bmp;
		}

		public void Dispose()
		{
			Styles.PropertyChanged -= OnStylesChanged;
			_themeProvider.Dispose();
		}
	}
}
