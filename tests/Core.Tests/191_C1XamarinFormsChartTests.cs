using System;
using System.Collections.ObjectModel;
using C1.Xamarin.Forms.Chart;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsChartTests
    {
        public C1XamarinFormsChartTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
        }

        [Fact]
        public void FlexChartOnAPageTakesItsBoundSeriesAndFollowsTheSource()
        {
            var data = new ObservableCollection<Sale>
            {
                new Sale { Month = new DateTime(2024, 1, 1), Amount = 10 },
                new Sale { Month = new DateTime(2024, 2, 1), Amount = 25 },
            };
            var chart = new FlexChart { ItemsSource = data, BindingX = nameof(Sale.Month), ChartType = ChartType.Column };
            var series = new ChartSeries { SeriesName = "Sales", Binding = nameof(Sale.Amount) };
            chart.Series.Add(series);
            chart.AxisY.Title = "Amount";
            var page = new ContentPage { Content = chart };
            XamarinFormsPlatform.PlatformServices.Show(page);
            page.Layout(new Rectangle(0, 0, 400, 300));

            Assert.Equal(new double[] { 10, 25 }, series.GetValues(0));
            Assert.Equal(DataType.Date, series.GetDataType(1));

            data.Add(new Sale { Month = new DateTime(2024, 3, 1), Amount = 5 });
            Assert.Equal(new double[] { 10, 25, 5 }, series.GetValues(0));
            Assert.Equal(new Rectangle(0, 0, 400, 300), chart.Bounds);
            Assert.Equal("Amount", chart.AxisY.Title);
        }

        [Fact]
        public void ChangingABindingRereadsOnlyThatDimensionAndNoBindingGivesNoValues()
        {
            var data = new[] { new Sale { Month = new DateTime(2024, 1, 1), Amount = 2, Name = "x" } };
            var chart = new FlexChart { ItemsSource = data, BindingX = nameof(Sale.Month) };
            var series = new ChartSeries { Binding = nameof(Sale.Amount) };
            chart.Series.Add(series);
            Assert.Equal(new double[] { 2 }, series.GetValues(0));

            series.Binding = nameof(Sale.Month);
            Assert.Equal(new[] { new DateTime(2024, 1, 1).ToOADate() }, series.GetValues(0));

            series.Binding = "";
            Assert.Null(series.GetValues(0));
        }

        [Fact]
        public void ChangingTheNumberOfXPathsRereadsEveryDimension()
        {
            var data = new[] { new Sale { Month = new DateTime(2024, 1, 1), Amount = 2, Low = 1 } };
            var chart = new FlexChart { ItemsSource = data, BindingX = nameof(Sale.Month) };
            var series = new ChartSeries { Binding = nameof(Sale.Amount) };
            chart.Series.Add(series);
            Assert.Equal(new double[] { 2 }, series.GetValues(0));

            series.BindingX = nameof(Sale.Month) + "," + nameof(Sale.Low);
            Assert.Equal(new double[] { 2 }, series.GetValues(2));

            series.BindingX = nameof(Sale.Month);
            Assert.Equal(new double[] { 2 }, series.GetValues(0));
            Assert.Null(series.GetValues(2));
        }

        [Fact]
        public void ASeriesFollowsTheSourceThatReplacedItsFirstOne()
        {
            var first = new ObservableCollection<Sale> { new Sale { Month = new DateTime(2024, 1, 1), Amount = 1 } };
            var second = new ObservableCollection<Sale> { new Sale { Month = new DateTime(2024, 1, 1), Amount = 7 } };
            var chart = new FlexChart { ItemsSource = first, BindingX = nameof(Sale.Month) };
            var series = new ChartSeries { Binding = nameof(Sale.Amount) };
            chart.Series.Add(series);
            Assert.Equal(new double[] { 1 }, series.GetValues(0));

            chart.ItemsSource = second;
            Assert.Equal(new double[] { 7 }, series.GetValues(0));
            second.Add(new Sale { Month = new DateTime(2024, 2, 1), Amount = 9 });
            Assert.Equal(new double[] { 7, 9 }, series.GetValues(0));
        }

        [Fact]
        public void ElementSizesCompareWithNullWithoutThrowing()
        {
            ElementSize none = null;
            var size = new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70 };
            Assert.True(none == null);
            Assert.True(size != null);
            Assert.False(size == none);
        }

        public class Sale
        {
            public DateTime Month { get; set; }
            public double Amount { get; set; }
            public string Name { get; set; }
            public double Low { get; set; }
        }
    }
}
