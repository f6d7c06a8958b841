using System.Collections.Generic;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Platform.iOS;
using Xunit;
using NChart = C1.iOS.Chart;

namespace Core.Tests
{
    public class C1XamarinFormsChartPlatformiOSTests
    {
        public C1XamarinFormsChartPlatformiOSTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        public class Sale
        {
            public string Name { get; set; }
            public double Sales { get; set; }
        }

        static FlexChart SalesChart()
        {
            var chart = new FlexChart { BindingX = "Name", ChartType = ChartType.Column };
            chart.Series.Add(new ChartSeries { SeriesName = "Sales", Binding = "Sales" });
            chart.ItemsSource = new List<Sale> { new Sale { Name = "North", Sales = 10 }, new Sale { Name = "South", Sales = 30 } };
            return chart;
        }

        [Fact]
        public void TheRendererDrivesTheIOSChartFromTheFormsChart()
        {
            var chart = SalesChart();
            var renderer = (FlexChartRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(chart);
            var native = renderer.Control;

            // the chart's settings, data and series are bound onto the iOS chart
            Assert.Equal("Name", native.BindingX);
            Assert.Same(chart.ItemsSource, native.ItemsSource);
            Assert.Equal(NChart.ChartType.Column, native.ChartType);
            var series = Assert.Single(native.Series);
            Assert.Equal("Sales", series.SeriesName);
            Assert.Equal("Sales", series.Binding);

            // later changes on the Forms chart follow
            chart.ChartType = ChartType.Line;
            Assert.Equal(NChart.ChartType.Line, native.ChartType);
            chart.Palette = Palette.Midnight;
            Assert.Equal(NChart.Palette.Midnight, native.Palette);
            chart.Series.Add(new ChartSeries { SeriesName = "Costs", Binding = "Sales" });
            Assert.Equal(2, native.Series.Count);
        }

        [Fact]
        public void ASeriesRemovedFromTheFormsChartNoLongerReachesTheIOSChart()
        {
            var chart = SalesChart();
            var renderer = (FlexChartRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(chart);
            var removed = chart.Series[0];
            chart.Series.Add(new ChartSeries { SeriesName = "Costs", Binding = "Sales" });

            chart.Series.Remove(removed);
            removed.ChartType = ChartType.Line;
            Assert.Equal("Costs", Assert.Single(renderer.Control.Series).SeriesName);
            Assert.Null(renderer.Control.Series[0].ChartType);
        }

        [Fact]
        public void AFormsPieIsRenderedByTheIOSPie()
        {
            var pie = new FlexPie { BindingName = "Name", Binding = "Sales" };
            pie.ItemsSource = new List<Sale> { new Sale { Name = "North", Sales = 10 } };
            var renderer = (FlexPieRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(pie);

            Assert.Equal("Name", renderer.Control.BindingName);
            Assert.Equal("Sales", renderer.Control.Binding);
            pie.InnerRadius = 0.5;
            Assert.Equal(0.5, renderer.Control.InnerRadius);
        }

        [Fact]
        public void EnumSettingsMapByNameAndUnknownOnesToTheDefault()
        {
            Assert.Equal(NChart.ChartMarkerType.Box, XFlexChart.ToNative(ChartMarkerType.Box));
            Assert.Equal(NChart.ChartMarkerType.Dot, XFlexChart.ToNative((ChartMarkerType)42));
            Assert.Equal(NChart.ChartSeriesVisibilityType.Legend, XFlexChart.ToNative(ChartSeriesVisibilityType.Legend));
            Assert.Equal(NChart.ChartSeriesVisibilityType.Hidden, XFlexChart.ToNative((ChartSeriesVisibilityType)42));
            Assert.Equal(NChart.AxisScrollPosition.Max, XFlexChart.ToNative(AxisScrollPosition.Max));
            // the Forms chart's kinds that the iOS chart lacks are left to the native chart (null)
            Assert.Null(XFlexChart.ToNative((ChartType?)ChartType.Histogram));
            Assert.Equal(NChart.ChartElementType.AxisX, XFlexChart.ToNative(ChartElementType.AxisX));
        }
    }
}
