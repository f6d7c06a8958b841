/*
 * Supplies the design-time support for the financial chart on top of the general chart designer:
 * it creates financial series and builds the smart-tag panel. The designer creates a fresh action
 * list each time the panel asks for one. The list reads and writes chart properties through
 * reflection and the shared SetValue helper. Adding a series goes through CreateSeries, which
 * returns null when the series type cannot be made. In that case nothing is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Designer for <see cref="C1.Win.Chart.FinancialChart"/> class.
    /// </summary>
    public class FinancialChartDesigner : FlexChartDesigner
    {
        public override DesignerActionListCollection ActionLists
        {
            // A new list is built on every get, so the action list keeps no state of its own
            // between panel refreshes.
            get { return new DesignerActionListCollection { new FinancialChartActionList(this) }; }
        }

        /// <summary>
        /// Builds the series by type name from the assembly that defines the chart component. Any
        /// exception from the lookup or the constructor is swallowed, so callers get null rather
        /// than an error and must check for it.
        /// </summary>
        protected override Series CreateSeries(string name)
        {
            Series series = null;
            try
            {
                series = Component.GetType().Assembly.CreateInstance("C1.Win.Chart.Finance.FinancialSeries") as Series;
            }
            catch { }
            // The name is applied only when an instance was actually created; a null result passes
            // straight through.
            if (series != null)
            {
                series.Name = name;
            }
            return series;
        }


        #region DesignerActionList



        private class FinancialChartActionList : FlexChartActionList
        {
            private readonly FinancialChartDesigner _designer;

            private FlexChart _chart
            {
                get { return Component as FlexChart; }
            }

            public FinancialChartActionList(FinancialChartDesigner designer)
                : base(designer)
            {
                _designer = designer;
            }

            /// <summary>
            /// The getter reflects for a public instance ChartType declared on the component's own
            /// runtime type, so a ChartType property that is only inherited is not found. The boxed
            /// value is then cast to FinChartType.
            /// </summary>
            public FinChartType FinancialChartType
            {
                get { return (FinChartType)Component?.GetType().GetProperty("ChartType", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)?.GetValue(Component); }
                // Writes go through SetValue by property name, so the change is applied to the
                // chart itself.
                set { SetValue(_chart, "ChartType", value); }
            }

            public override void AddSeries()
            {
                // The default name counts existing series plus one; with two series on the chart
                // the new one is named "Series 3".
                var series = _designer.CreateSeries(string.Format("Series {0}", _chart.Series.Count + 1));
                // A null result from CreateSeries leaves the chart, the current series and the
                // panel unchanged.
                if (series != null)
                {
                    _chart.Series.Add(series);
                    // The new series becomes the designer's current series, then the change is
                    // announced and the panel is rebuilt.
                    _designer._currentSeries = series;
                    _designer.OnComponentChanged();
                    OnListChanged(false);
                }
            }

            #region DesignerActionList

            /// <summary>
            /// Empty on purpose, so this list contributes no per-series items to the panel.
            /// </summary>
            protected override void AddSeriesItems(DesignerActionItemCollection items)
            { }

            protected override void AddMainItems(DesignerActionItemCollection items)
            {
                // Items appear in the order they are added. The category strings "Data Binding"
                // and "Series" group the following entries under their headers.
                items.Add(new DesignerActionPropertyItem("FinancialChartType", DesignStrings.ChartType));
                items.Add(new DesignerActionPropertyItem("Palette", DesignStrings.Palette));

                items.Add(new DesignerActionHeaderItem(DesignStrings.DataBinding));
                items.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.DataSource, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("Binding", DesignStrings.BindingY, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("BindingX", DesignStrings.BindingX, "Data Binding"));

                items.Add(new DesignerActionHeaderItem(DesignStrings.Series, "Series"));
                items.Add(new DesignerActionMethodItem(this, "EditSeries", DesignStrings.EditSeries, "Series"));
                items.Add(new DesignerActionMethodItem(this, "AddSeries", DesignStrings.AddSeries, "Series"));

                AddAxesDataLabelsLegendTexts(items, DesignStrings.AxesDataLabelsLegendTitles);
            }


           


            /// <summary>
            /// The getter of FinancialChartType casts the component's value to this enum. Member
            /// order therefore decides which name the panel shows for each underlying value.
            /// </summary>
            public enum FinChartType
            {
                Column,
                Scatter,
                Line,
                LineSymbols,
                Area,
                Candlestick,
                HighLowOpenClose,
                HeikinAshi,
                LineBreak,
                Renko,
                Kagi,
                ColumnVolume,
                EquiVolume,
                CandleVolume,
                ArmsCandleVolume,
                PointAndFigure
            };

            private class ChartTypeConverter : TypeConverter
            {
                public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
                {
                    return true;
                }

                public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
                {
                    string s = value as string;
                    if (s != null)
                    {
                        value = double.Parse(s);
                        return value;
                    }
                    return base.ConvertFrom(context, culture, value);
                }

                public override bool CanConvertFrom(ITypeDescriptorContext context, Type destinationType)
                {
                    if (destinationType == typeof(string) || destinationType == typeof(double))
                    {
                        return true;
                    }

                    return base.CanConvertFrom(context, destinationType);
                }
                public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
                {
                    if (destinationType == typeof(string) || destinationType == typeof(double))
                    {
                        return true;
                    }

                    return base.CanConvertTo(context, destinationType);
                }
                /// <summary>
                /// Offers the names of the enum type of the component's declared ChartType
                /// property. When the context instance is not a chart action list, no standard
                /// values are returned.
                /// </summary>
                public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
                {
                    var dl = context.Instance as FlexChartDesigner.FlexChartActionList;
                    if (dl != null)
                    {
                        return new TypeConverter.StandardValuesCollection((ICollection)Enum.GetNames(dl.Component.GetType().GetProperty("ChartType", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).PropertyType));
                    }
                    return null;
                }
            }
            

            #endregion DesignerActionList



        }

        #endregion
    }
}
