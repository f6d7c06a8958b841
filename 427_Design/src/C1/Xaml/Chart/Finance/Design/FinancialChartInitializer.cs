/*
 * Seeds a financial chart newly placed on the design surface with defaults: one candlestick series
 * bound to five sample quotes, a 300 by 300 size and a fixed name. The base initializer runs last.
 */
using System.Collections.ObjectModel;
using DorviRo.Finance;
using Microsoft.Windows.Design.Model;

namespace C1.Xaml.Chart.Finance.Design
{
    internal class FinancialChartInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item, Microsoft.Windows.Design.EditingContext context)
        {
            // Binding is a comma-separated list of the five value fields the series reads from
            // each Quote, and BindingX names the x-axis field.
            var fs = new FinancialSeries()
            {
                BindingX = "Date",
                Binding = "High,Low,Open,Close,Volume",
                ItemsSource = new QuoteCollection
                {
                    new Quote("01/23/15",20.2,24.73,20.16,23.23,42593223d),
                    new Quote("01/26/15",23.67,24.39,22.5,22.6,8677164d),
                    new Quote("01/27/15",22d,22.47,21.17,21.3,3272512d),
                    new Quote("01/28/15",21.62,21.84,19.6,19.78,5047364d),
                    new Quote("01/29/15",19.9,19.95,18.51,18.8,3419482d)
                }
            };
            Series series = fs;
            // Properties go through the ModelItem so the designer records them in the markup.
            item.Properties["ChartType"].SetValue(FinancialChartType.CandleStick);
            item.Properties["Series"].Collection.Add(series);
            item.Properties["Width"].SetValue(300d);
            item.Properties["Height"].SetValue(300d);
            item.Name = "financialChart";
            base.InitializeDefaults(item, context);
        }
    }
}
