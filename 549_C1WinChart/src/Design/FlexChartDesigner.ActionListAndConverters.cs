/*
 * Supplies the smart-tag action panel for the chart designer, plus the type converters that shape
 * the panel's drop-down lists. GetSortedActionItems builds one panel from the designer's state. A
 * selected chart element (header, footer, legend or an axis) comes first, then a selected series,
 * then the Chart or Elements group. Each property setter writes through _designer.SetValue, so
 * edits are reported to the host as component changes. The navigation methods change
 * SelectedElement, SelectedSeries or Group to switch panels. UpdateActions asks the action UI
 * service to rebuild the panel after a change that alters which items appear. The converters read
 * context.Instance as the ActionList to tailor their standard values.
 */
namespace C1.Win.Chart.Design
{
    using C1.Util.Licensing;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Linq;

    partial class FlexChartDesigner
    {
        /// <summary>
        /// Action list tied to one designer. The designer's ActionLists getter builds a new one on
        /// every call, so this class keeps no panel state of its own. All selection and group state
        /// is read back from _designer each time.
        /// </summary>
        private class ActionList : DesignerActionList
        {
            private readonly FlexChartDesigner _designer;
            /// <summary>
            /// Chart types for which the series panel shows a Fill section. It is checked against
            /// the chart-wide ChartType, not against the selected series' own SeriesChartType.
            /// </summary>
            private DorviRo.ChartType[] chartTypesFilled = new DorviRo.ChartType[] { DorviRo.ChartType.Area, DorviRo.ChartType.Bar, DorviRo.ChartType.Column, DorviRo.ChartType.LineSymbols, DorviRo.ChartType.Scatter, DorviRo.ChartType.SplineArea, DorviRo.ChartType.SplineSymbols, DorviRo.ChartType.StepArea, DorviRo.ChartType.StepSymbols };
            /// <summary>
            /// Chart types that draw symbols. Each entry is also in chartTypesFilled, so a symbol
            /// type shows both the Symbol and the Fill sections.
            /// </summary>
            private DorviRo.ChartType[] chartTypesSymbol = new DorviRo.ChartType[] { DorviRo.ChartType.LineSymbols, DorviRo.ChartType.Scatter, DorviRo.ChartType.SplineSymbols, DorviRo.ChartType.StepSymbols };

            public ActionList(FlexChartDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            /// <summary>
            /// The designed component seen as a FlexChart. The as-cast yields null for a component
            /// of any other type.
            /// </summary>
            private FlexChart Chart
            {
                get { return Component as FlexChart; }
            }

            /// <summary>
            /// The axis the axis panel edits, chosen from the designer's SelectedElement. AxisX
            /// maps to Chart.AxisX, AxisY to Chart.AxisY, and anything else to null. The Axis*
            /// getters below fall back to defaults when this is null. Their setters then do
            /// nothing, because SetValue returns at once for a null target. PositionTypeConverter
            /// also reads this property to pick its choices.
            /// </summary>
            public Axis Axis
            {
                get
                {
                    switch (_designer.SelectedElement)
                    {
                        case DorviRo.ChartElement.AxisX: return Chart.AxisX;
                        case DorviRo.ChartElement.AxisY: return Chart.AxisY;
                        default: return null;
                    };
                }
            }

            /// <summary>
            /// Chart-wide chart type. ChartTypeConverter limits the drop-down to a fixed list of
            /// twelve types. IsFillVisible, IsSymbolVisible and the Stroke check in
            /// CreateSeriesActions all read this value, so changing it changes which series
            /// sections appear.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [TypeConverter(typeof(ChartTypeConverter))]
            public DorviRo.ChartType ChartType
            {
                get { return Chart.ChartType; }
                // Goes through the designer's SetValue rather than assigning Chart.ChartType, so
                // the host receives changing and changed notifications for the chart component.
                set { _designer.SetValue(Chart, "ChartType", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.Stacking Stacking
            {
                get { return Chart.Stacking; }
                set { _designer.SetValue(Chart, "Stacking", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool Rotated
            {
                get { return Chart.Rotated; }
                set { _designer.SetValue(Chart, "Rotated", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.Palette Palette
            {
                get { return Chart.Palette; }
                set { _designer.SetValue(Chart, "Palette", value); }
            }

            /// <summary>
            /// Data source picker, with DataSourceConverter supplying the list of sources.
            /// BindingConverter reads this value to decide whether binding fields can be offered,
            /// both for the chart bindings and for the series bindings.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [AttributeProvider(typeof(IListSource))]
            [TypeConverter(typeof(DataSourceConverter))]
            public object DataSource
            {
                get { return Chart.DataSource; }
                set
                {
                    // The comparison is by reference. Only a different object is written and
                    // followed by a panel refresh, which lets the binding drop-downs pick up the
                    // new source's fields.
                    if (Chart.DataSource != value)
                    {
                        _designer.SetValue(Chart, "DataSource", value);
                        UpdateActions();
                    }
                }
            }

            /// <summary>
            /// Data member picker. It uses the Windows Forms data member list editor, which is
            /// named here by type string and resolved at design time.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design.Core", typeof(UITypeEditor))]
            public string DataMember
            {
                get { return Chart.DataMember; }
                set { _designer.SetValue(Chart, "DataMember", value); }
            }

            /// <summary>
            /// Chart-level Y binding. BindingConverter turns it into a drop-down of field names
            /// when DataSource implements ITypedList; otherwise it is free text.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [TypeConverter(typeof(BindingConverter))]
            public string Binding
            {
                get { return Chart.Binding; }
                set { _designer.SetValue(Chart, "Binding", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [TypeConverter(typeof(BindingConverter))]
            public string BindingX
            {
                get { return Chart.BindingX; }
                set { _designer.SetValue(Chart, "BindingX", value); }
            }

            /// <summary>
            /// Header text lives on Chart.Header.Content. A null or empty value means no header to
            /// CreateElementsGroup, and AddHeader and RemoveHeader toggle it through this property.
            /// The change notifications raised by SetValue name the chart component, not the header
            /// object.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string Header
            {
                get { return Chart.Header.Content; }
                set { _designer.SetValue(Chart.Header, "Content", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public System.Windows.Forms.HorizontalAlignment HeaderAlignment
            {
                get { return Chart.Header.HorizontalAlignment; }
                set { _designer.SetValue(Chart.Header, "HorizontalAlignment", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string Footer
            {
                get { return Chart.Footer.Content; }
                set { _designer.SetValue(Chart.Footer, "Content", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public System.Windows.Forms.HorizontalAlignment FooterAlignment
            {
                get { return Chart.Footer.HorizontalAlignment; }
                set { _designer.SetValue(Chart.Footer, "HorizontalAlignment", value); }
            }

            /// <summary>
            /// The legend items write to the Chart.Legend object, while the notifications still
            /// name the chart as the changed component.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string LegendTitle
            {
                get { return Chart.Legend.Title; }
                set { _designer.SetValue(Chart.Legend, "Title", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.Position LegendPosition
            {
                get { return Chart.Legend.Position; }
                set { _designer.SetValue(Chart.Legend, "Position", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.Orientation LegendOrientation
            {
                get { return Chart.Legend.Orientation; }
                set { _designer.SetValue(Chart.Legend, "Orientation", value); }
            }

            /// <summary>
            /// Unlike the other legend items, this one is a property of the chart itself, so it is
            /// written on Chart rather than on Chart.Legend.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool LegendToggle
            {
                get { return Chart.LegendToggle; }
                set { _designer.SetValue(Chart, "LegendToggle", value); }
            }

            /// <summary>
            /// The series currently picked in the designer's glyph, or null when none is picked.
            /// The Series* items below appear only in the panel that GetSortedActionItems builds
            /// while this is non-null.
            /// </summary>
            private Series SelectedSeries
            {
                get { return _designer.SelectedSeries; }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string SeriesName
            {
                get { return SelectedSeries.Name; }
                set { _designer.SetValue(SelectedSeries, "Name", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [TypeConverter(typeof(BindingConverter))]
            public string SeriesBinding
            {
                get { return SelectedSeries.Binding; }
                set { _designer.SetValue(SelectedSeries, "Binding", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [TypeConverter(typeof(BindingConverter))]
            public string SeriesBindingX
            {
                get { return SelectedSeries.BindingX; }
                set { _designer.SetValue(SelectedSeries, "BindingX", value); }
            }

            /// <summary>
            /// A changed stroke color forces the panel to hide and show again. Whether the Stroke
            /// "Auto" item appears depends on this color being Color.Empty, and a plain refresh
            /// would leave the open panel's items stale.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public System.Drawing.Color SeriesStrokeColor
            {
                get { return SelectedSeries.Style.StrokeColor; }
                set
                {
                    if (SelectedSeries.Style.StrokeColor != value)
                    {
                        _designer.SetValue(SelectedSeries?.Style, "StrokeColor", value);
                        UpdateActions(true);
                    }
                }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public float SeriesStrokeWidth
            {
                get { return SelectedSeries.Style.StrokeWidth; }
                set { _designer.SetValue(SelectedSeries?.Style, "StrokeWidth", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.LinePatternEnum SeriesStrokePattern
            {
                get { return SelectedSeries.Style.LinePattern; }
                set { _designer.SetValue(SelectedSeries?.Style, "LinePattern", value); }
            }

            /// <summary>
            /// Same rule as the stroke color. Going from empty to a set fill color must add the
            /// Fill "Auto" item, and clearing it must remove that item, so the panel is rebuilt
            /// with force.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public System.Drawing.Color SeriesFillColor
            {
                get { return SelectedSeries.Style.FillColor; }
                set
                {
                    if (SelectedSeries.Style.FillColor != value)
                    {
                        _designer.SetValue(SelectedSeries?.Style, "FillColor", value);
                        UpdateActions(true);
                    }
                }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.SymbolMarker SeriesSymbolMarker
            {
                get { return SelectedSeries.SymbolMarker; }
                set { _designer.SetValue(SelectedSeries, "SymbolMarker", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public int SeriesSymbolSize
            {
                get { return SelectedSeries.SymbolSize; }
                set { _designer.SetValue(SelectedSeries, "SymbolSize", value); }
            }

            /// <summary>
            /// Nullable per-series chart type, passed straight through to the selected series'
            /// ChartType property.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.ChartType? SeriesChartType
            {
                get { return SelectedSeries.ChartType; }
                set { _designer.SetValue(SelectedSeries, "ChartType", value); }
            }

            /// <summary>
            /// True when the chart-wide ChartType is in chartTypesFilled. For example, Column gives
            /// true, and Line or Spline give false because neither is in that table.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool IsFillVisible
            {
                get { return chartTypesFilled.Contains(ChartType); }
            }

            /// <summary>
            /// True when the chart-wide ChartType is in chartTypesSymbol. For example, Scatter
            /// gives true and Column gives false.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool IsSymbolVisible
            {
                get { return chartTypesSymbol.Contains(ChartType); }
            }

            /// <summary>
            /// Reports an empty string when no axis is selected, so the panel's text box never
            /// receives null.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string AxisTitle
            {
                get { return Axis == null ? "" : Axis.Title; }
                set { _designer.SetValue(Axis, "Title", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string AxisFormat
            {
                get { return Axis == null ? "" : Axis.Format; }
                set { _designer.SetValue(Axis, "Format", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool AxisReversed
            {
                get { return Axis == null ? false : Axis.Reversed; }
                set { _designer.SetValue(Axis, "Reversed", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool AxisLine
            {
                get { return Axis == null ? false : Axis.AxisLine; }
                set { _designer.SetValue(Axis, "AxisLine", value); }
            }

            /// <summary>
            /// PositionTypeConverter narrows the choices to Top and Bottom for an X axis and to
            /// Left and Right for a Y axis. With no selected axis, the getter reports
            /// Position.Auto.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            [TypeConverter(typeof(PositionTypeConverter))]
            public DorviRo.Position AxisPosition
            {
                get { return Axis == null ? DorviRo.Position.Auto : Axis.Position; }
                set { _designer.SetValue(Axis, "Position", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool AxisMajorGrid
            {
                get { return Axis == null ? false : Axis.MajorGrid; }
                set { _designer.SetValue(Axis, "MajorGrid", value); }
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public bool AxisMinorGrid
            {
                get { return Axis == null ? false : Axis.MinorGrid; }
                set { _designer.SetValue(Axis, "MinorGrid", value); }
            }

            /// <summary>
            /// Data label template string. AddDataLabels seeds it with "{y}" when it is empty, and
            /// RemoveDataLabels leaves it untouched.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public string LabelContent
            {
                get { return Chart.DataLabel.Content; }
                set { _designer.SetValue(Chart.DataLabel, "Content", value); }
            }

            /// <summary>
            /// LabelPosition.None stands for "no data labels". CreateElementsGroup then shows only
            /// the Add action instead of Content, Position and Remove.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public DorviRo.LabelPosition LabelPosition
            {
                get { return Chart.DataLabel.Position; }
                set { _designer.SetValue(Chart.DataLabel, "Position", value); }
            }

            /// <summary>
            /// Rebuilds the panel whenever the service asks for it. A selected element wins over a
            /// selected series, and a selected series wins over the Chart or Elements group. Each
            /// element panel ends with a link back to the Elements group. Example: with
            /// SelectedElement = AxisY, the panel has a header "Axis Y" with Title, Format,
            /// Position and Reversed, then three uncategorized grid and line items, then the back
            /// link.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();

                var e = _designer.SelectedElement;
                switch (e)
                {
                    case DorviRo.ChartElement.Header:
                        items.Add(new DesignerActionHeaderItem("Header"));
                        items.Add(new DesignerActionPropertyItem("Header", "Content", "Header"));
                        items.Add(new DesignerActionPropertyItem("HeaderAlignment", "Alignment", "Header"));
                        AddChartElementsLink(items);
                        break;
                    case DorviRo.ChartElement.Footer:
                        items.Add(new DesignerActionHeaderItem("Footer"));
                        items.Add(new DesignerActionPropertyItem("Footer", "Content", "Footer"));
                        items.Add(new DesignerActionPropertyItem("FooterAlignment", "Alignment", "Footer"));
                        AddChartElementsLink(items);
                        break;
                    case DorviRo.ChartElement.Legend:
                        items.Add(new DesignerActionHeaderItem("Legend"));
                        items.Add(new DesignerActionPropertyItem("LegendTitle", "Title", "Legend"));
                        items.Add(new DesignerActionPropertyItem("LegendPosition", "Position", "Legend"));
                        items.Add(new DesignerActionPropertyItem("LegendOrientation", "Orientation", "Legend"));
                        items.Add(new DesignerActionPropertyItem("LegendToggle", "LegendToggle", "Legend"));
                        AddChartElementsLink(items);
                        break;
                    case DorviRo.ChartElement.AxisX:
                    case DorviRo.ChartElement.AxisY:
                        // Both axis cases share this branch, which only picks the category name.
                        // Axis Line, Major Grid and Minor Grid are added without a category, so
                        // they fall outside the "Axis X" or "Axis Y" group.
                        string gr = (e == DorviRo.ChartElement.AxisX) ? "Axis X" : "Axis Y";
                        items.Add(new DesignerActionHeaderItem(gr));
                        items.Add(new DesignerActionPropertyItem("AxisTitle", "Title", gr));
                        items.Add(new DesignerActionPropertyItem("AxisFormat", "Format", gr));
                        items.Add(new DesignerActionPropertyItem("AxisPosition", "Position", gr));
                        items.Add(new DesignerActionPropertyItem("AxisReversed", "Reversed", gr));
                        items.Add(new DesignerActionPropertyItem("AxisLine", "Axis Line"));
                        items.Add(new DesignerActionPropertyItem("AxisMajorGrid", "Major Grid"));
                        items.Add(new DesignerActionPropertyItem("AxisMinorGrid", "Minor Grid"));
                        AddChartElementsLink(items);
                        break;
                    default:
                        // No chart element is selected here. A selected series takes priority over
                        // the group view; otherwise the current group decides.
                        if (SelectedSeries != null)
                        {
                            CreateSeriesActions(items);
                        }
                        else
                        {
                            CreateGroup(items);
                        }
                        break;
                }
                return items;
            }

            /// <summary>
            /// Builds whichever group the designer's Group property holds. Switching groups goes
            /// through Group's setter, which refreshes the panel itself.
            /// </summary>
            private void CreateGroup(DesignerActionItemCollection items)
            {
                switch (_designer.Group)
                {
                    case ActionGroup.Chart: CreateChartGroup(items); break;
                    case ActionGroup.Elements: CreateElementsGroup(items); break;
                }
            }

            /// <summary>
            /// Top-level chart panel. The first four items carry no category, so they sit ahead of
            /// the Data Binding, Series and More headers.
            /// </summary>
            private void CreateChartGroup(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionPropertyItem("ChartType", "Chart Type"));
                items.Add(new DesignerActionPropertyItem("Stacking", "Stacking"));
                items.Add(new DesignerActionPropertyItem("Rotated", "Rotated"));
                items.Add(new DesignerActionPropertyItem("Palette", "Palette"));

                items.Add(new DesignerActionHeaderItem("Data Binding"));
                items.Add(new DesignerActionPropertyItem("DataSource", "Data Source", "Data Binding"));
                items.Add(new DesignerActionPropertyItem("Binding", "Binding (Y value)", "Data Binding"));
                items.Add(new DesignerActionPropertyItem("BindingX", "Binding (X value)", "Data Binding"));

                items.Add(new DesignerActionHeaderItem("Series"));
                items.Add(new DesignerActionMethodItem(this, "EditSeries", "Edit Series..", "Series"));
                items.Add(new DesignerActionMethodItem(this, "AddSeries", "Add Series", "Series"));

                // Offers only one of Dock or Undock, depending on whether the chart currently
                // fills its parent. Dock and Undock each refresh the panel so the other action
                // takes its place.
                if (Chart.Dock != System.Windows.Forms.DockStyle.Fill)
                    items.Add(new DesignerActionMethodItem(this, "Dock", "Dock In Parent Container"));
                else
                    items.Add(new DesignerActionMethodItem(this, "Undock", "Undock In Parent Container"));

                items.Add(new DesignerActionHeaderItem("More"));
                // Navigation entry to the Elements group. The fifth argument is the item's
                // description text.
                items.Add(new DesignerActionMethodItem(this, "ToElementsGroup", ">> To Chart Elements", "Chart Elements", "Axes, data labels, legend, titles"));
            }

            /// <summary>
            /// Elements panel. The Axes and Legend entries are navigation actions that set
            /// SelectedElement, which makes GetSortedActionItems build that element's panel on the
            /// next rebuild.
            /// </summary>
            private void CreateElementsGroup(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionHeaderItem("Axes"));
                items.Add(new DesignerActionMethodItem(this, "ToAxisX", "X Axis", "Axes"));
                items.Add(new DesignerActionMethodItem(this, "ToAxisY", "Y Axis", "Axes"));

                items.Add(new DesignerActionHeaderItem("Data Labels"));
                // Content, Position and Remove are listed only while data labels are on; otherwise
                // a single Add action appears.
                if (LabelPosition != DorviRo.LabelPosition.None)
                {
                    items.Add(new DesignerActionPropertyItem("LabelContent", "Content", "Data Labels"));
                    items.Add(new DesignerActionPropertyItem("LabelPosition", "Position", "Data Labels"));
                    items.Add(new DesignerActionMethodItem(this, "RemoveDataLabels", "Remove", "Data Labels"));
                }
                else
                    items.Add(new DesignerActionMethodItem(this, "AddDataLabels", "Add", "Data Labels"));

                items.Add(new DesignerActionHeaderItem("Legend"));
                items.Add(new DesignerActionMethodItem(this, "ToLegend", "Legend", "Legend"));

                items.Add(new DesignerActionHeaderItem("Titles"));
                // A null or empty Header counts as no header. This is why RemoveHeader's empty
                // string makes Add Header return, and the same holds for the footer below.
                if (string.IsNullOrEmpty(Header))
                    items.Add(new DesignerActionMethodItem(this, "AddHeader", "Add Header", "Titles"));
                else
                    items.Add(new DesignerActionMethodItem(this, "RemoveHeader", "Remove Header", "Titles"));
                if (string.IsNullOrEmpty(Footer))
                    items.Add(new DesignerActionMethodItem(this, "AddFooter", "Add Footer", "Titles"));
                else
                    items.Add(new DesignerActionMethodItem(this, "RemoveFooter", "Remove Footer", "Titles"));

                AddChartOptionsLink(items);
            }

            /// <summary>
            /// The sections depend on the chart-wide ChartType. Example: with Scatter, Symbol and
            /// Fill appear because Scatter is in both tables, and Stroke does not. With Column,
            /// only Fill appears of those three, and Stroke follows it. Name, chart type, bindings
            /// and Delete Series always appear.
            /// </summary>
            private void CreateSeriesActions(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionHeaderItem("Series"));
                items.Add(new DesignerActionPropertyItem("SeriesName", "Name", "Series"));
                items.Add(new DesignerActionPropertyItem("SeriesChartType", "Chart Type", "Series"));

                items.Add(new DesignerActionHeaderItem("Data Binding"));
                items.Add(new DesignerActionPropertyItem("SeriesBinding", "Binding", "Data Binding"));
                items.Add(new DesignerActionPropertyItem("SeriesBindingX", "BindingX", "Data Binding"));

                if (IsSymbolVisible)
                {
                    items.Add(new DesignerActionHeaderItem("Symbol"));
                    items.Add(new DesignerActionPropertyItem("SeriesSymbolMarker", "Marker", "Symbol"));
                    items.Add(new DesignerActionPropertyItem("SeriesSymbolSize", "Size", "Symbol"));
                }
                if (IsFillVisible)
                {
                    items.Add(new DesignerActionHeaderItem("Fill"));

                    // Auto is offered only when a fill color is set. AutoSeriesFill resets the
                    // color to Color.Empty, which hides Auto again.
                    if (!SeriesFillColor.IsEmpty)
                        items.Add(new DesignerActionMethodItem(this, "AutoSeriesFill", "Auto", "Fill"));
                    items.Add(new DesignerActionPropertyItem("SeriesFillColor", "Color", "Fill"));
                }
                // Scatter is the only chart-wide type that drops the Stroke section.
                if (ChartType != DorviRo.ChartType.Scatter)
                {
                    items.Add(new DesignerActionHeaderItem("Stroke"));
                    if (!SeriesStrokeColor.IsEmpty)
                        items.Add(new DesignerActionMethodItem(this, "AutoSeriesStroke", "Auto", "Stroke"));
                    items.Add(new DesignerActionPropertyItem("SeriesStrokeColor", "Color", "Stroke"));
                    items.Add(new DesignerActionPropertyItem("SeriesStrokeWidth", "Width", "Stroke"));
                    items.Add(new DesignerActionPropertyItem("SeriesStrokePattern", "Line Pattern", "Stroke"));
                }

                items.Add(new DesignerActionMethodItem(this, "DeleteSeries", "Delete Series"));

                AddChartOptionsLink(items);
            }

            private void AddChartOptionsLink(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionHeaderItem("Chart"));
                items.Add(new DesignerActionMethodItem(this, "ToChartGroup", "<< Back To Chart Options", "Chart"));
            }

            private void AddChartElementsLink(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionHeaderItem("Chart"));
                items.Add(new DesignerActionMethodItem(this, "ToElementsGroup", "<< Back To Chart Elements", "Chart"));
            }


            /// <summary>
            /// Names the new series from the count taken before adding it, so an empty chart gets
            /// "Series 0" and a chart with two series gets "Series 2". The new series is then
            /// selected, so the refreshed panel shows its series actions.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void AddSeries()
            {
                var series = new Series() { Name = string.Format("Series {0}", Chart.Series.Count) };

                Chart.Series.Add(series);
                _designer.SelectedSeries = series;
                UpdateActions();
            }

            /// <summary>
            /// Opens the UI type editor of the chart's Series property. The designer acts as the
            /// editor's context and service provider.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void EditSeries()
            {
                _designer.InvokeComponentPropertyEditor(Chart, "Series");
            }

            /// <summary>
            /// Clears the selection before removing the series, so the refreshed panel falls back
            /// to the group view instead of pointing at a series no longer in the chart.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void DeleteSeries()
            {
                var series = _designer.SelectedSeries;
                _designer.SelectedSeries = null;

                Chart.Series.Remove(series);
                UpdateActions();
            }

            /// <summary>
            /// Makes the chart fill its parent and refreshes, so the panel offers Undock in place
            /// of Dock.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void Dock()
            {
                Chart.Dock = System.Windows.Forms.DockStyle.Fill;
                UpdateActions();
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void Undock()
            {
                Chart.Dock = System.Windows.Forms.DockStyle.None;
                UpdateActions();
            }

            /// <summary>
            /// Writes the text through the Header property so the change is reported. It then
            /// selects the header element, so the refreshed panel switches to the header's Content
            /// and Alignment items.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void AddHeader()
            {
                Header = "Header";
                _designer.SelectedElement = DorviRo.ChartElement.Header;
                UpdateActions();
            }

            /// <summary>
            /// Clears the text to an empty string, after which CreateElementsGroup offers Add
            /// Header again.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void RemoveHeader()
            {
                Header = "";
                UpdateActions();
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void AddFooter()
            {
                Footer = "Footer";
                _designer.SelectedElement = DorviRo.ChartElement.Footer;
                UpdateActions();
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void RemoveFooter()
            {
                Footer = "";
                UpdateActions();
            }

            /// <summary>
            /// Color.Empty is the automatic fill. The forced rebuild removes the Auto item and
            /// resets the color shown in the panel.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void AutoSeriesFill()
            {
                _designer.SetValue(SelectedSeries?.Style, "FillColor", System.Drawing.Color.Empty);
                UpdateActions(true);
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void AutoSeriesStroke()
            {
                _designer.SetValue(SelectedSeries?.Style, "StrokeColor", System.Drawing.Color.Empty);
                UpdateActions(true);
            }

            /// <summary>
            /// Turns labels on by setting the position to Top. An existing template is kept, so
            /// labels that are removed and added again come back with their previous content. Only
            /// an empty template is replaced by "{y}".
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void AddDataLabels()
            {
                LabelPosition = DorviRo.LabelPosition.Top;
                if (String.IsNullOrEmpty(LabelContent))
                    LabelContent = "{y}";
                UpdateActions(true);
            }

            /// <summary>
            /// Only the position is reset to None. The content stays in place for a later
            /// AddDataLabels.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void RemoveDataLabels()
            {
                LabelPosition = DorviRo.LabelPosition.None;
                UpdateActions(true);
            }

            /// <summary>
            /// Both selections are cleared first, because GetSortedActionItems would otherwise keep
            /// showing an element or series panel. The Group setter refreshes the panel only when
            /// the group actually changes.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void ToChartGroup()
            {
                _designer.SelectedSeries = null;
                _designer.SelectedElement = DorviRo.ChartElement.None;
                _designer.Group = ActionGroup.Chart;
            }

            /// <summary>
            /// Same pattern as ToChartGroup, but it lands on the Elements group.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void ToElementsGroup()
            {
                _designer.SelectedSeries = null;
                _designer.SelectedElement = DorviRo.ChartElement.None;
                _designer.Group = ActionGroup.Elements;
            }

            /// <summary>
            /// Selects the X axis. GetSortedActionItems then builds the "Axis X" panel, and Axis
            /// returns Chart.AxisX.
            /// </summary>
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void ToAxisX()
            {
                _designer.SelectedElement = DorviRo.ChartElement.AxisX;
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void ToAxisY()
            {
                _designer.SelectedElement = DorviRo.ChartElement.AxisY;
            }

            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscate]
            public void ToLegend()
            {
                _designer.SelectedElement = DorviRo.ChartElement.Legend;
            }

            /// <summary>
            /// Refresh rebuilds the panel's items. With force, the panel is hidden first and shown
            /// again afterwards; this is used when values displayed in the open panel change, such
            /// as colors or data label state. Nothing happens when the designer has no action UI
            /// service.
            /// </summary>
            private void UpdateActions(bool force = false)
            {
                if (_designer?.designerActionUIService != null)
                {
                    if (force)
                    {
                        _designer.designerActionUIService.HideUI(Chart);
                    }
                    _designer.designerActionUIService?.Refresh(Component);
                    if (force)
                    {
                        _designer.designerActionUIService.ShowUI(Chart);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ActionList from context.Instance and limits positions by axis type: X gives
        /// Top and Bottom, Y gives Left and Right. When the instance is not an ActionList or no
        /// axis is selected, the null-conditional chain fails both checks and the full enum list is
        /// returned.
        /// </summary>
        private class PositionTypeConverter : EnumConverter
        {
            public PositionTypeConverter(Type type) : base(type) { }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                var al = context.Instance as ActionList;
                if (al?.Axis?.AxisType == DorviRo.AxisType.X)
                {
                    return new StandardValuesCollection(
                        new DorviRo.Position[] {
                        DorviRo.Position.Top,
                        DorviRo.Position.Bottom,
                    });
                }
                if (al?.Axis?.AxisType == DorviRo.AxisType.Y)
                {
                    return new StandardValuesCollection(
                        new DorviRo.Position[] {
                        DorviRo.Position.Left,
                        DorviRo.Position.Right,
                    });
                }
                return base.GetStandardValues(context);
            }
        }

        /// <summary>
        /// Returns the same twelve chart types whatever the context, so chart types outside this
        /// list cannot be picked from the drop-down.
        /// </summary>
        private class ChartTypeConverter : EnumConverter
        {
            public ChartTypeConverter(Type type) : base(type) { }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new StandardValuesCollection(
                    new DorviRo.ChartType[] {
                        DorviRo.ChartType.Column,
                        DorviRo.ChartType.Bar,
                        DorviRo.ChartType.Line,
                        DorviRo.ChartType.LineSymbols,
                        DorviRo.ChartType.Scatter,
                        DorviRo.ChartType.Area,
                        DorviRo.ChartType.Spline,
                        DorviRo.ChartType.SplineArea,
                        DorviRo.ChartType.SplineSymbols,
                        DorviRo.ChartType.Step,
                        DorviRo.ChartType.StepSymbols,
                        DorviRo.ChartType.StepArea
                });
            }
        }

        /// <summary>
        /// Offers field names as standard values only when the ActionList's DataSource implements
        /// ITypedList. The chart and series binding properties share this converter, so all of them
        /// list fields from the chart's DataSource.
        /// </summary>
        private class BindingConverter : TypeConverter
        {
            public BindingConverter() : base() { }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                var datasource = (context.Instance as ActionList).DataSource;
                return (datasource is System.ComponentModel.ITypedList);
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                var datasource = (context.Instance as ActionList).DataSource as System.ComponentModel.ITypedList;
                if (datasource != null)
                {
                    // Passing null list accessors asks for the top-level item properties. Each
                    // property name becomes one choice; for example, fields X and Y give the
                    // choices "X" and "Y".
                    var pdc = datasource.GetItemProperties(null);
                    if (pdc != null)
                    {
                        List<string> fields = new List<string>();
                        foreach (PropertyDescriptor pd in pdc)
                        {
                            fields.Add(pd.Name);
                        }
                        return new StandardValuesCollection(fields.ToArray());
                    }
                }
                // With no typed list or no properties, the base TypeConverter's result is used.
                return base.GetStandardValues(context);
            }
        }
    }
}
