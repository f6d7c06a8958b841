using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The ChartAxisTagHelper visualizes <see cref="ChartAxis" /> in flex chart.
    /// ChartAxis is the base class for FlexChart axis. This class defines common properties for axis Tag Helpers.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart-axis")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source")]
    public class ChartAxisTagHelper : SettingTagHelper<ChartAxis<object>>
    {
        /// <summary>
        /// Name of appropriate <see cref="FlexChart{T}" /> collection.
        /// </summary>
        /// <value>Value of "ChartAxiss".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// The spelling "ChartAxiss" is the collection key the base class looks up; changing it
        /// changes which collection the axis goes into.
        /// </summary>
        private string _collectionName = "ChartAxiss";

        /// <summary>
        /// Gets or sets the minimum value displayed on the axis.
        /// Setting this property will fix the minimum value on the axis.
        /// Default value is null.
        /// </summary>
        public object Min
        {
            get
            {
                return InnerHelper.GetPropertyValue<object>(nameof(Min));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Min), value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum value to depict on the axis.
        /// Setting this property will fix the maximum value on the axis.
        /// Default value is null.
        /// </summary>
        public object Max
        {
            get
            {
                return InnerHelper.GetPropertyValue<object>(nameof(Max));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Max), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis is reversed (top-to-bottom or right-to-left).
        /// Default value is false.
        /// </summary>
        public bool Reversed
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(Reversed), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Reversed), value);
            }
        }

        /// <summary>
        /// Gets or sets the position of the axis relative to the plot area.
        /// This property is set to <see cref="C1.Web.Mvc.Chart.Position.None"/> by default, which causes C1FlexChart to set
        /// it automatically.
        /// Setting this value explicitly forces FlexChart to use the given position.
        /// </summary>
        public Position Position
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(Position), Position.None);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Position), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the distance between the axis major tick marks.
        /// Default value is 0, which causes C1FlexChart to set it automatically.
        /// Setting this value explicitly forces FlexChart to use the given value.
        /// </summary>
        public double MajorUnit
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(MajorUnit), 0.0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MajorUnit), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the distance between the axis minor tick marks.
        /// Default value is 0, which causes C1FlexChart to set it automatically.
        /// Setting this value explicitly forces FlexChart to use the given value.
        /// </summary>
        public double MinorUnit
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(MinorUnit), 0.0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MinorUnit), value);
            }
        }

        /// <summary>
        /// Gets or sets the axis name.
        /// </summary>
        public string Name
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Name));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Name), value);
            }
        }

        /// <summary>
        /// Gets or sets the axis title. By default, the axis has no title.
        /// </summary>
        public string Title
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Title));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Title), value);
            }
        }

        /// <summary>
        /// Gets or sets the format string used for the axis labels, overriding the default formatting.
        /// By default, the axis uses automatic formatting.
        /// For more information on the .NET format, see the following help topics:
        /// <see href="https://docs.microsoft.com/en-us/dotnet/standard/base-types/formatting-types">Formatting Types</see>
        /// </summary>
        public string Format
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Format));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Format), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show grid lines perpendicular to the axis, corresponding to the major tick marks.
        /// Default value is false.
        /// </summary>
        public bool MajorGrid
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(MajorGrid), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MajorGrid), value);
            }
        }

        /// <summary>
        /// Gets or sets the position of the major tick marks on the axis.
        /// Default value of this property is <see cref="AxisTickMark.Outside"/>.
        /// </summary>
        public AxisTickMark MajorTickMarks
        {
            get
            {
                // The getter falls back to AxisTickMark.None, not Outside, when no value has been
                // stored.
                return InnerHelper.GetPropertyValue(nameof(MajorTickMarks), AxisTickMark.None);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MajorTickMarks), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show grid lines perpendicular to the axis, corresponding to the minor tick marks.
        /// Default value is false.
        /// </summary>
        public bool MinorGrid
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(MinorGrid), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MinorGrid), value);
            }
        }

        /// <summary>
        /// Gets or sets the position of the minor tick marks on the axis.
        /// Default value of this property is <see cref="AxisTickMark.Outside"/>.
        /// </summary>
        public AxisTickMark MinorTickMarks
        {
            get
            {
              // Same fallback as the major ticks: None when unset.
              return InnerHelper.GetPropertyValue(nameof(MinorTickMarks), AxisTickMark.None);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MinorTickMarks), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show axis line or not.
        /// </summary>
        public bool AxisLine
        {
            get
            {
                // AxisLine and Labels read as false when never set, even though the chart may show
                // them by default.
                return InnerHelper.GetPropertyValue(nameof(AxisLine), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(AxisLine), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show axis labels or not.
        /// </summary>
        public bool Labels
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(Labels), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Labels), value);
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of the axis labels. Default value is null, which means no rotation applied.
        /// </summary>
        public int? LabelAngle
        {
            get
            {
                return InnerHelper.GetPropertyValue<int?>(nameof(LabelAngle));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(LabelAngle), value);
            }
        }

        /// <summary>
        /// Gets or sets the value at which the axis lines cross the perpendicular axis.
        /// Default value of null, which causes FlexChart to set it automatically.
        /// </summary>
        public double? Origin
        {
            get
            {
                return InnerHelper.GetPropertyValue<double?>(nameof(Origin));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Origin), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how to handle overlapping axis labels.
        /// </summary>
        public AxisOverlappingLabels OverlappingLabels
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(OverlappingLabels), AxisOverlappingLabels.Auto);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(OverlappingLabels), value);
            }
        }

        /// <summary>
        /// Gets or sets a JavaScript function to customize the appearance of the axis labels.
        /// This function takes four parameters:
        ///     engine: A <i>tag</i> helper object that can be used to add custom content to the axis label.
        ///     label: A string value containing the label about to be added to the axis.
        ///     index: The index of the axis label.
        ///     total: The total number of axis labels to be added.
        /// </summary>
        public string ItemFormatter
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(ItemFormatter));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ItemFormatter), value);
            }
        }

        /// <summary>
        /// Gets or sets a handler to be called after the axis range changes.
        /// </summary>
        public string RangeChanged
        {
            get
            {
                // Stored under "OnClientRangeChanged" so it binds to the client range-changed
                // event.
                return InnerHelper.GetPropertyValue<string>("OnClientRangeChanged");
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientRangeChanged", value);
            }
        }

        /// <summary>
        /// Gets or sets the binding for this element.
        /// </summary>
        public string Binding
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Binding));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Binding), value);
            }
        }

        /// <summary>
        /// Gets or sets the base for logarithmic axes.
        /// This property can be set to null, in which case the axis will use a linear scale. It defaults to 10.
        /// </summary>
        public double? LogBase
        {
            get
            {
                // Returns null when unset; the getter itself does not supply the base of 10.
                return InnerHelper.GetPropertyValue<double?>(nameof(LogBase));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(LogBase), value);
            }
        }

        /// <summary>
        /// Gets or sets the labels alignment in the axis X.
        /// The valid values for the property are 'left', 'right' and 'center'.
        /// </summary>
        public string LabelAlign
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(LabelAlign));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(LabelAlign), value);
            }
        }

        /// <summary>
        /// Gets or sets an index of the <see cref="PlotArea"/> which the axis belongs to.
        /// You don't need to set this property unless there are more than one PlotAreas or multiple value axes.
        /// Default value is -1, which causes the axis to select PlotArea automatically:
        ///  - X axis belongs to the first PlotArea,
        ///  - Y axis takes the next available PlotArea.
        /// </summary>
        public int? PlotAreaIndex
        {
            get
            {
                // Null when unset, not -1; the getter adds no default.
                return InnerHelper.GetPropertyValue<int?>(nameof(PlotAreaIndex));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(PlotAreaIndex), value);
            }
        }

        /// <summary>
        /// Gets or sets the padding value of the axis in pixels.
        /// </summary>
        public int LabelPadding
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(LabelPadding), 0);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(LabelPadding), value);
            }
        }

        /// <summary>
        /// Processes the attributes.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parent">The parent.</param>
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // Only applies when the axis is nested inside a series; for other parents only the
            // base processing runs.
            var p = parent as ChartSeriesBase<object>;
            if (p != null)
            {
                // A fresh X axis replaces any existing one on the series, owned by the series'
                // chart and placed at the bottom before the attributes are applied, so markup
                // values override these defaults.
                if (C1Property == "AxisX")
                {
                    p.AxisX = new ChartAxis<object>(p._owner, true);
                    p.AxisX.Position = Position.Bottom;
                }

                // A nested Y axis starts at the left with no axis line and no major grid;
                // attributes processed after this can turn them back on.
                if (C1Property == "AxisY")
                {
                    p.AxisY = new ChartAxis<object>(p._owner, false);
                    p.AxisY.Position = Position.Left;
                    p.AxisY.AxisLine = false;                                          
                    p.AxisY.MajorGrid = false;
                }
            }

            // Runs last so attribute values overwrite the defaults set above.
            base.ProcessAttributes(context, parent);
        }
    }
}
