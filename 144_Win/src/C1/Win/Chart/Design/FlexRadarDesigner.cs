/*
 * Adapts the chart designer to the radar chart. It swaps in an About verb, seeds one radar series
 * for design-time display, and builds a smart-tag panel with radar-specific items. The action list
 * maps radar settings onto existing chart members: the radial grid and border line are the X
 * axis's major grid and axis line. Setters go through SetValue so the designer records the change.
 * Picking the axes link stores the axis element as the selection and rebuilds the panel, which
 * then shows the axis items.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Designer for <see cref="FlexRadar"/> class.
    /// </summary>
    public class FlexRadarDesigner : FlexChartDesigner
    {
        public override DesignerActionListCollection ActionLists
        {
            get { return new DesignerActionListCollection { new FlexRadarActionList(this) }; }
        }

        /// <summary>
        /// The base class must be initialized first because it creates the verbs that are edited
        /// here.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Replaces the verb at position 0 with an About verb naming the radar type. This needs
            // the base to have added at least one verb; otherwise RemoveAt throws.
            Verbs.RemoveAt(0);
            Verbs.Insert(0, new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, "C1.Win.Chart.FlexRadar"), ShowAboutBox));
        }

        /// <summary>
        /// Seeds a single "Series 1" only when the chart has no series. Charts that already have
        /// series are left as they are.
        /// </summary>
        protected override void AddDesignTimeData(FlexChart chart)
        {
            if (chart.Series.Count == 0)
            {
                chart.Series.Add(new RadarSeries { Name = "Series 1" });
            }
        }



        #region DesignerActionList




        private class FlexRadarActionList : FlexChartActionList
        {
            private readonly FlexRadarDesigner _designer;

            private FlexRadar _chart
            {
                // Reads the chart from the designer's control, cast to FlexRadar.
                get { return _designer.Control as FlexRadar; }
            }

            public FlexRadarActionList(FlexRadarDesigner designer)
                : base(designer)
            {
                _designer = designer;
            }

            public RadarChartType RadarChartType
            {
                get { return _chart.ChartType; }
                set { SetValue(_chart, "ChartType", value); }
            }

            /// <summary>
            /// The new modifier hides the base member, so the panel binds to this radar version,
            /// which shows the value through AngleConverter.
            /// </summary>
            [TypeConverter(typeof(AngleConverter))]
            public new double StartAngle
            {
                get { return _chart.StartAngle; }
                set { SetValue(_chart, "StartAngle", value); }
            }

            public new bool Reversed
            {
                get { return _chart.Reversed; }
                set { SetValue(_chart, "Reversed", value); }
            }

            /// <summary>
            /// A fill option is relevant only for the Area radar type.
            /// </summary>
            public override bool IsFillVisible
            {
                get
                {
                    return RadarChartType == RadarChartType.Area;
                }
            }

            /// <summary>
            /// Symbols are shown only for the Scatter and LineSymbols types; Line and Area hide the
            /// symbol options.
            /// </summary>
            public override bool IsSymbolVisible
            {
                get
                {
                    return RadarChartType == RadarChartType.Scatter ||
                           RadarChartType == RadarChartType.LineSymbols;
                }
            }

            /// <summary>
            /// Yields null when no series is selected or the selection is not a RadarSeries, hence
            /// the nullable type.
            /// </summary>
            public RadarChartType? SeriesRadarChartType
            {
                get { return (_selectedSeries as RadarSeries)?.ChartType; }
                set { SetValue(_selectedSeries, "ChartType", value); }
            }


            /// <summary>
            /// Radial grid lines are the X axis major grid in radar layout.
            /// </summary>
            public bool RadialGrid
            {
                get { return _chart.AxisX.MajorGrid; }
                set { SetValue(_chart.AxisX, "MajorGrid", value); }
            }

            /// <summary>
            /// The outer border line is the X axis's own axis line.
            /// </summary>
            public bool BorderLine
            {
                get { return _chart.AxisX.AxisLine; }
                set { SetValue(_chart.AxisX, "AxisLine", value); }
            }

            public override void AddSeries()
            {
                // Names follow the count: a chart holding one series gets "Series 2".
                var series = new RadarSeries { Name = string.Format("Series {0}", _chart.Series.Count + 1) };
                _chart.Series.Add(series);
                _designer._currentSeries = series;

                OnListChanged(false);
            }

            public void ToAxes()
            {
                // The selection changes and the list is refreshed; the panel then shows the
                // AddAxisItems content for the axis element.
                _designer._selectedItemId = ChartElement.Axis;
                OnListChanged(false);
            }


            /// <summary>
            /// Left empty so no per-series items are added to the panel.
            /// </summary>
            protected override void AddSeriesItems(DesignerActionItemCollection items)
            { }

            protected override void AddMainItems(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionPropertyItem("RadarChartType", DesignStrings.ChartType));
                items.Add(new DesignerActionPropertyItem("Stacking", DesignStrings.Stacking));
                items.Add(new DesignerActionPropertyItem("StartAngle", DesignStrings.StartAngle));
                items.Add(new DesignerActionPropertyItem("Reversed", DesignStrings.Reversed));
                items.Add(new DesignerActionPropertyItem("Palette", DesignStrings.Palette));

                items.Add(new DesignerActionHeaderItem(DesignStrings.DataBinding, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.DataSource, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("Binding", DesignStrings.BindingY, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("BindingX", DesignStrings.BindingX, "Data Binding"));

                items.Add(new DesignerActionHeaderItem(DesignStrings.Series, "Series"));
                items.Add(new DesignerActionMethodItem(this, "EditSeries", DesignStrings.EditSeries, "Series"));
                items.Add(new DesignerActionMethodItem(this, "AddSeries", DesignStrings.AddSeries, "Series"));

                AddAxesDataLabelsLegendTexts(items, DesignStrings.AxesDataLabelsLegendTitles);
            }

            /// <summary>
            /// Replaces the axis section with a single header and a link; the detailed items appear
            /// only after ToAxes switches the selection.
            /// </summary>
            protected override void AddAxesItems(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionHeaderItem(DesignStrings.Axes, "Axes"));
                items.Add(new DesignerActionMethodItem(this, "ToAxes", DesignStrings.Axes, "Axes"));
            }

            /// <summary>
            /// The itemId is not consulted, so the same item set is shown for any axis element.
            /// Concentric rings reuse the axis major-grid item.
            /// </summary>
            protected override void AddAxisItems(DesignerActionItemCollection items, ChartElement itemId)
            {
                items.Add(new DesignerActionHeaderItem(DesignStrings.Axes, "Axes"));
                items.Add(new DesignerActionPropertyItem("AxisFormat", DesignStrings.Format, "Axes"));
                items.Add(new DesignerActionPropertyItem("AxisLine", DesignStrings.AxisLine, "Axes"));
                items.Add(new DesignerActionPropertyItem("BorderLine", DesignStrings.BorderLine, "Axes"));
                items.Add(new DesignerActionPropertyItem("AxisMajorGrid", DesignStrings.ConcentricGrid));
                items.Add(new DesignerActionPropertyItem("RadialGrid", DesignStrings.RadialGrid));

                AddElementStyleItems(items);
            }
        }
        #endregion
    }
}
