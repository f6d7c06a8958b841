using System;
using System.Collections.ObjectModel;
using System.Linq;
using C1.Xamarin.Forms.Chart;
using Xamarin.Forms;

namespace Examples
{
    /// <summary>
    /// FlexChart on a page over the platform stand-in: two series bound to an observable list through the chart's
    /// BindingX, titled axes and a legend; the list grows and a value changes, and the series' values (what the
    /// platform renderer plots) follow.
    /// </summary>
    public static class XamarinFormsChart
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            var data = new ObservableCollection<Sale>(Enumerable.Range(1, 4).Select(m => new Sale { Month = new DateTime(2024, m, 1), Sales = 10 * m, Expenses = 6 * m }));
            var chart = new FlexChart { ItemsSource = data, BindingX = nameof(Sale.Month), ChartType = ChartType.Column, LegendPosition = ChartPositionType.Bottom };
            var sales = new ChartSeries { SeriesName = "Sales", Binding = nameof(Sale.Sales) };
            var expenses = new ChartSeries { SeriesName = "Expenses", Binding = nameof(Sale.Expenses), ChartType = ChartType.LineSymbols };
            chart.Series.Add(sales);
            chart.Series.Add(expenses);
            chart.AxisX.Format = "MMM";
            chart.AxisY.Title = "Amount";
            var page = new ContentPage { Content = chart };
            XamarinFormsPlatform.PlatformServices.Show(page);
            page.Layout(new Rectangle(0, 0, 400, 300));
            Print(chart);

            data.Add(new Sale { Month = new DateTime(2024, 5, 1), Sales = 55, Expenses = 20 });
            data[0].Sales = 12;
            Print(chart);
        }

        static void Print(FlexChart chart)
        {
            Console.WriteLine($"{chart.ChartType} chart at {chart.Bounds}, X axis format {chart.AxisX.Format}, Y axis '{chart.AxisY.Title}'");
            foreach (var s in chart.Series)
                Console.WriteLine($"  {s.SeriesName}: y [{string.Join(", ", s.GetValues(0))}], x as {s.GetDataType(1)} [{string.Join(", ", s.GetValues(1).Select(d => DateTime.FromOADate(d).ToString("MMM")))}]");
        }

        public class Sale : BindableObject
        {
            double _sales;
            public DateTime Month { get; set; }
            public double Sales { get => _sales; set { _sales = value; OnPropertyChanged(); } }
            public double Expenses { get; set; }
        }
    }
}
