/*
 * Binds the FlexPie-specific settings that the inherited chart binding does not handle. A
 * DataLabel collection holding exactly one control is bound onto the pie's DataLabel object, and
 * no default series is created. Any other property name, or a DataLabel collection of another
 * size, makes BindSpecifyProperties return false.
 */
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class FlexPieChartBinder : FlexChartBinder
    {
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
                    FlexPie<object> instanceFlexPie = instance as FlexPie<object>;
                    if (instanceFlexPie != null)
                    {
                        BindControlProperties(dataLabelControl.Items[0], instanceFlexPie.DataLabel);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        //Don't create default series
        internal override ChartSeriesBase<object> CreateDefaultSeries()
        {
            // Returning null means no default series object is supplied for a pie chart.
            return null;
        }
    }
}
