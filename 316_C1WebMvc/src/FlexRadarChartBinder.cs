/*
 * Binds FlexRadar-specific settings onto a FlexRadar instance. A DataLabel collection with exactly
 * one control is bound onto the chart's DataLabel, and each control in a Series collection becomes
 * a new FlexRadarSeries appended to the chart's Series. A true result marks the property as
 * handled here; false means it was not bound by this method.
 */
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class FlexRadarChartBinder : FlexChartBinder
    {
        public FlexRadarChartBinder() : base()
        {
            // Maps the SeriesVisibilityChanged property name to its client event name, in addition
            // to the mappings the base constructor sets up.
            MappedProperties.Add("SeriesVisibilityChanged", "OnClientSeriesVisibilityChanged");
        }

        /// <summary>
        /// Handle some specify properties don't use directly as FlexChartBase
        /// </summary>
        internal override bool BindSpecifyProperties(PropertyInfo property, object propertyValue, object instance)
        {
            string nameProperty = property.Name;
            bool ret = false;

            //Bind DataLabel
            if (nameProperty.Equals("DataLabel"))
            {
                MVCControlCollection dataLabelControl = propertyValue as MVCControlCollection;
                if (dataLabelControl != null && dataLabelControl.Items.Count == 1)
                {
                    FlexRadar<object> instanceFlexRadar = instance as FlexRadar<object>;
                    if (instanceFlexRadar != null)
                    {
                        BindControlProperties(dataLabelControl.Items[0], instanceFlexRadar.DataLabel);
                        ret = true;
                    }
                }
            }
            else if (nameProperty.Equals("Series"))
            {
                MVCControlCollection seriesControlCollection = propertyValue as MVCControlCollection;
                if (seriesControlCollection != null)
                {
                    FlexRadar<object> instanceFlexRadar = instance as FlexRadar<object>;
                    if (instanceFlexRadar != null)
                    {
                        for (int index = 0; index < seriesControlCollection.Items.Count; index++)
                        {
                            MVCControl seriesControl = seriesControlCollection.Items[index];
                            FlexRadarSeries<object> flexRadarSeries = new FlexRadarSeries<object>();
                            // A control whose only property is named Add wraps the real series
                            // definition, so its first nested item is bound instead; any other
                            // control is bound directly.
                            if (seriesControl.Properties.Count == 1 && seriesControl.Properties.Keys.ElementAt(0) == "Add")
                            {
                                MVCControlCollection addControl = seriesControl.Properties["Add"].Value as MVCControlCollection;
                                if (addControl != null)
                                {
                                    // Only the first item of the Add collection is bound; any
                                    // further items are ignored.
                                    BindControlProperties(addControl.Items[0], flexRadarSeries);
                                }
                            }
                            else
                            {
                                BindControlProperties(seriesControl, flexRadarSeries);
                            }

                            // The series is appended even when the Add property held no
                            // collection, so a default FlexRadarSeries is added in that case.
                            instanceFlexRadar.Series.Add(flexRadarSeries);
                        }
                        // True is returned for any Series collection on a FlexRadar, including an
                        // empty one that adds nothing.
                        ret = true;
                    }
                }
            }
            return ret;
        }

        internal override ChartSeriesBase<object> CreateDefaultSeries()
        {
            // Unlike the pie binder, a radar chart gets a blank FlexRadarSeries as its default
            // series.
            return new FlexRadarSeries<object>();
        }
    }
}
