using System.ComponentModel;
using System.Windows.Forms;
using DorviRo;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents the title of chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ChartTitle
	{
		private bool border;
		private FlexChartBase chart;
		private string content = "";
		private ChartStyle style = new ChartStyle();
		/// <summary>
		/// The border style is built from a list holding "Font", so its font setting is treated
		/// apart from the other style properties.
		/// </summary>
		private ChartStyle borderStyle = new ChartStyle(new string[] { "Font" });
		private HorizontalAlignment alignment = HorizontalAlignment.Center;

		internal ChartTitle(FlexChartBase a)
		{
			chart = a;

			// Any change to either style redraws the chart, so style edits need no explicit
			// refresh.
			style.PropertyChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) => { this.OnChanged(); };
			borderStyle.PropertyChanged += (object s, System.ComponentModel.PropertyChangedEventArgs e) => { this.OnChanged(); };
		}

		/// <summary>
		/// Gets or sets the title content.
		/// </summary>
		[DefaultValue("")]
		[Localization.C1Description("ChartTitle.Content", "Gets or sets the title content.")]
		public string Content
		{
			get
			{
				return content;
			}
			set
			{
				if (content != value)
				{
					content = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the title has border.
		/// </summary>
		[DefaultValue(false)]
		[Localization.C1Description("ChartTitle.Border", "Gets or sets a value indicating whether the title has border.")]
		public bool Border
		{
			get
			{
				return border;
			}
			set
			{
				if (border != value)
				{
					border = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the title.
		/// </summary>
		[DefaultValue(HorizontalAlignment.Center)]
		[Localization.C1Description("ChartTitle.HorizontalAlignment", "Gets or sets the horizontal alignment of the title.")]
		public HorizontalAlignment HorizontalAlignment
		{
			get
			{
				return alignment;
			}
			set
			{
				if (alignment != value)
				{
					alignment = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the title style.
		/// </summary>
		[Localization.C1Description("ChartTitle.Style", "Gets the title style.")]
		public ChartStyle Style
		{
			get
			{
				return style;
			}
		}

		/// <summary>
		/// Gets the title border style.
		/// </summary>
		[Localization.C1Description("ChartTitle.BorderStyle", "Gets the title border style.")]
		public ChartStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}
		}

		private void OnChanged()
		{
			// Chart may be null, in which case changes are kept without redrawing.
			if (chart != null)
				chart.Redraw();
		}

		/// <summary>
		/// Returns a <see cref="_Rect"/> corresponding to the title.
		/// </summary>
		/// <returns>A <see cref="_Rect"/> corresponding to the title.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public _Rect GetRect()
		{
			// Reference comparison: any title that is not the chart's Header is laid out in the
			// footer rectangle.
			if ((object)this != chart.Header)
				return chart.Renderer.FooterRect;
			else return chart.Renderer.HeaderRect;
		}
	}
}
