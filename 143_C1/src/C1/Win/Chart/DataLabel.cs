using System;
using System.ComponentModel;
using DorviRo;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents the base class for DataLabel and PieDataLabel classes.
	/// </summary>
	public abstract class DataLabelBase : IStyleProvider
	{
		/// <summary>
		/// Holds the label template; null means no template has been set.
		/// </summary>
		private string _content;
		private bool _border;
		private bool _connectingLine;
		private int _offset;
		private FlexChartBase _chart;
		private ChartStyle _style = new ChartStyle();
		/// <summary>
		/// The border style starts with a 1-pixel stroke; the text style starts with no values set.
		/// </summary>
		private ChartStyle _bdrStyle = new ChartStyle(new string[] { "Font" }) { StrokeWidth = 1 };

		/// <summary>
		/// Style changes made later in place are routed to Invalidate, so they redraw the owning
		/// chart like property setters do.
		/// </summary>
		internal DataLabelBase(FlexChartBase chart, string content = null)
		{
			_chart = chart;
			_content = content;
			_style.PropertyChanged += (s, e) => { Invalidate(); };
			_bdrStyle.PropertyChanged += (s, e) => { Invalidate(); };
		}

		/// <summary>
		/// Changing the owner does not redraw by itself; the next property or style change redraws
		/// the new chart.
		/// </summary>
		internal FlexChartBase Chart
		{
			get { return _chart; }
			set
			{
				if (_chart != value)
				{
					_chart = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the content of the data label, similar to format.
		/// </summary>
		/// <remarks>
		/// The content parameter determines the output format of values in the label. 
		/// You can use the following placeholders: {value}, {seriesIndex}, {pointIndex}, {name}, and {x}. 
		/// Any other text in the content is copied as is to the label.
		/// </remarks>
		public string Content
		{
			get { return _content; }
			set
			{
				// Every setter below follows this pattern: equal values are ignored, so
				// reassigning a setting never triggers a redraw.
				if (_content != value)
				{
					_content = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to draw a border around the data label.
		/// </summary>
		public bool Border
		{
			get { return _border; }
			set
			{
				if (_border != value)
				{
					_border = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to show the connection line.
		/// </summary>
		public bool ConnectingLine
		{
			get { return _connectingLine; }
			set
			{
				if (_connectingLine != value)
				{
					_connectingLine = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the distance between the label and the data point in pixels.
		/// </summary>
		public int Offset
		{
			get { return _offset; }
			set
			{
				if (_offset != value)
				{
					_offset = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the visual style for data label text.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Gets the visual style for the border around the data label.
		/// </summary>
		public ChartStyle BorderStyle
		{
			get { return _bdrStyle; }
		}


		/// <summary>
		/// Request reload and redraw of the control.
		/// </summary>
		protected void Invalidate()
		{
			// While detached from a chart this is a no-op; settings are still kept and used once a
			// chart draws the label.
			if (_chart != null)
			{
				_chart.Redraw();
			}
		}

		/// <summary>
		/// Names starting with "_" return the label's own style unmerged: "_Border" for the border,
		/// "_" for the text.
		/// </summary>
		_Style IStyleProvider.GetStyle(string name)
		{
			if (name != null && name.StartsWith("_"))
			{
				if (name == "_Border")
				{
					return _bdrStyle.ToStyle();
				}
				else if (name == "_")
				{
					return _style.ToStyle();
				}
			}

			// Any other name, including null and other "_"-prefixed names, resolves here: "Border"
			// selects the border style and everything else the text style.
			var style = name == "Border" ? _bdrStyle : _style;
			var s = new _Style()
			{
				Font = style.Font,
				Fill = style.Fill,
				Stroke = style.Stroke,
				StrokeThickness = style.StrokeWidth
			};

			// When attached, the result is combined with the chart-level style, which
			// GetStyle(null) builds from Font, BackColor and ForeColor.
			return _chart != null ? s.Combine(((IStyleProvider)_chart).GetStyle(null)) : s;
		}

		/// <summary>
		/// Only the raw "_" and "_Border" names can be written; a null or non-underscore name
		/// throws.
		/// </summary>
		void IStyleProvider.SetStyle(_Style style, string name)
		{
			if (name != null && name.StartsWith("_"))
			{
				if (style == null)
				{
					// A null style is applied as an empty style, clearing the stored values.
					style = new _Style();
				}
				if (name == "_Border")
				{
					_bdrStyle.FromStyle(style);
					return;
				}
				else if (name == "_")
				{
					_style.FromStyle(style);
					return;
				}
			}
			else
			{
				throw new NotImplementedException();
			}
		}
	}

	/// <summary>
	/// Represents a <see cref="DataLabelBase"/> which has <see cref="DataLabel.Position"/> property.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataLabel : DataLabelBase, IDataLabel
	{
		private LabelPosition _position;
		private LabelOverlapping _overlapping;
		/// <summary>
		/// Unlike the other settings, this one does not start at the enum's default value.
		/// </summary>
		private LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.OutsidePlotArea;
		private ContentOptions _contentOptions;
		private int _angle;
		private int _maxWidth;
		private int _maxLines;
		/// <summary>
		/// Defaults to 100 labels; the other limits start at 0.
		/// </summary>
		private int _maxAutoLabels = 100;

		internal DataLabel(FlexChartBase chart,
			LabelPosition pos = LabelPosition.None, string content = null)
			: base(chart, content)
		{
			_position = pos;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataLabel"/> class.
		/// </summary>
		public DataLabel() : base(null, null)
		{
		}

		/// <summary>
		/// Gets or sets the position of the data labels where applicable. 
		/// </summary>
		/// <remarks>Position can be set in <see cref="DataLabel"/> or in <see cref="C1.Win.Chart.FlexChart{T}.SerieStyle"/>.</remarks>
		public LabelPosition Position
		{
			get { return _position; }
			set
			{
				if (_position != value)
				{
					_position = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether labels overlap is allowed (resolution strategy).
		/// </summary>
		/// <remarks><see cref="C1.Win.Chart.FlexChart{T}" /> automatically removes excess labels when given auto position.
		/// To show all labels anyway, set this property to <see cref="DorviRo.LabelOverlapping.AllowOverlapping"/>.
		/// The default behavior is strategy of rejecting new overlapping labels. 
		/// You can also allow automatic placement of labels on the opposite side of their pie slice.</remarks>
		public LabelOverlapping Overlapping
		{
			get { return _overlapping; }
			set
			{
				if (_overlapping != value)
				{
					_overlapping = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicates the strategy of moving label (to 'overlap' or 'normal' place).
		/// </summary>
		public LabelOverlappingOptions OverlappingOptions
		{
			get { return _overlappingOptions; }
			set
			{
				if (_overlappingOptions != value)
				{
					_overlappingOptions = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets additional content that is shown per data point. 
		/// </summary>
		public ContentOptions ContentOptions
		{
			get { return _contentOptions; }
			set
			{
				if (_contentOptions != value)
				{
					_contentOptions = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data label angle in degrees.
		/// </summary>
		public int Angle
		{
			get { return _angle; }
			set
			{
				if (_angle != value)
				{
					_angle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum data label width in pixels. Data label text that exceeds this value will be wrapped.
		/// </summary>
		public int MaxWidth
		{
			get { return _maxWidth; }
			set
			{
				if (_maxWidth != value)
				{
					_maxWidth = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of lines the data label can have. Data label text that exceeds this number will be truncated.
		/// </summary>
		public int MaxLines
		{
			get { return _maxLines; }
			set
			{
				if (_maxLines != value)
				{
					_maxLines = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of labels to show. 
		/// </summary>
		/// <remarks>Note: the first marker will always be the closest label to the center of data. If there are data points in the center, 
		/// the first label will be visible even it's the added label, not from the original data points.</remarks>
		public int MaxAutoLabels
		{
			get { return _maxAutoLabels; }
			set
			{
				if (_maxAutoLabels != value)
				{
					_maxAutoLabels = value;
					Invalidate();
				}
			}
		}
	}
}
