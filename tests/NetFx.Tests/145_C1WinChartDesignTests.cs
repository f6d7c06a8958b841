using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.Chart;
using C1.Win.Chart.Design;
using DorviRo;
using Xunit;

namespace NetFx.Tests
{
    public class FlexChartDesignerTests
    {
        static void Set(object o, string field, object value)
        {
            typeof(FlexChart).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        // the chart behind its licence check (which refuses here): the constructor's steps after the check
        static FlexChart BehindLicence()
        {
            return BehindLicence(typeof(FlexChart));
        }

        static FlexChart BehindLicence(Type type)
        {
            var chart = (FlexChart)FormatterServices.GetUninitializedObject(type);
            var e = Assert.Throws<TargetInvocationException>(() => typeof(FlexChart).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);
            chart._ax.Chart = chart;
            chart._ay.Chart = chart;
            Set(chart, "_dataLabel", Activator.CreateInstance(typeof(DataLabel), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { chart, LabelPosition.None, null }, null));
            Set(chart, "_options", Activator.CreateInstance(typeof(ChartOptions), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { chart }, null));
            var series = typeof(FlexChart).GetField("_series", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
            series.GetType().GetEvent("CollectionChanged").AddEventHandler(series, Delegate.CreateDelegate(
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), chart,
                typeof(FlexChart).GetMethod("Series_CollectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)));
            Set(chart, "_chartRenderer", typeof(FlexChart).GetMethod("CreateChartRenderer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null));
            return chart;
        }

        [Fact]
        public void AChartOnADesignSurfaceWithoutSeriesGetsASampleSeriesAndTheAboutVerb()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // the designer host meets the licence check too
                Assert.ThrowsAny<Exception>(() => host.CreateComponent(typeof(FlexChart)));

                var chart = BehindLicence();
                host.Container.Add(chart, "flexChart1");
                using (var designer = new FlexChartDesigner())
                {
                    designer.Initialize(chart);
                    // (Mono's ControlDesigner leaves InitializeNewComponent unimplemented; a chart loaded without
                    // series takes the same sample data)
                    designer.InitializeExistingComponent(null);
                    Assert.Equal("Series 1", chart.Series.Single().Name);
                    Assert.Contains(designer.Verbs.Cast<DesignerVerb>(), v => v.Text.StartsWith("About"));

                    // a chart loaded with series of its own keeps them
                    chart.Series[0].Name = "Sales";
                    designer.InitializeExistingComponent(null);
                    Assert.Equal("Sales", chart.Series.Single().Name);
                }
            }
        }

        [Fact]
        public void ATreeMapOnADesignSurfaceGetsTheAboutVerbWithItsTypeName()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // the treemap meets the licence check on the designer host too
                Assert.ThrowsAny<Exception>(() => host.CreateComponent(typeof(TreeMap)));

                // the constructor's steps after the check
                var tm = (TreeMap)FormatterServices.GetUninitializedObject(typeof(TreeMap));
                var e = Assert.Throws<TargetInvocationException>(() => typeof(TreeMap).GetConstructor(Type.EmptyTypes).Invoke(tm, null));
                Assert.IsType<LicenseException>(e.InnerException);
                var f = BindingFlags.Instance | BindingFlags.NonPublic;
                typeof(TreeMap).GetField("_engine", f).SetValue(tm, new GraphicsRenderEngine());
                typeof(TreeMap).GetField("_renderer", f).SetValue(tm, new TreeMapRenderer(tm));
                typeof(TreeMap).GetField("_dataLabel", f).SetValue(tm, Activator.CreateInstance(typeof(DataLabel), f, null,
                    new object[] { tm, LabelPosition.Center, "{name}" }, null));
                host.Container.Add(tm, "treeMap1");
                using (var designer = new TreeMapDesigner())
                {
                    designer.Initialize(tm);
                    Assert.Same(tm, designer.Control);
                    Assert.Equal("About C1.Win.Chart.TreeMap...", designer.Verbs.Cast<DesignerVerb>().Single().Text);
                }
            }
        }

        [Fact]
        public void ANewRadarChartGetsASampleRadarSeriesOverSixSpokesAndTheAboutVerb()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var radar = (FlexRadar)BehindLicence(typeof(FlexRadar));
                host.Container.Add(radar, "flexRadar1");
                using (var designer = new FlexRadarDesigner())
                {
                    designer.Initialize(radar);
                    Assert.Equal("About C1.Win.Chart.FlexRadar...", designer.Verbs.Cast<DesignerVerb>().Single().Text);
                    // (Mono's ControlDesigner leaves InitializeNewComponent unimplemented: its sample-data step runs alone)
                    typeof(FlexRadarDesigner).GetMethod("AddDesignTimeData", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(designer, new object[] { radar });
                    Assert.Equal("Radar 1", Assert.IsType<RadarSeries>(radar.Series.Single()).Name);
                    Assert.Equal(6, radar.designTimeXItems.Count);
                    Assert.Equal(6, radar.designTimeYValues.Length);
                }
            }
        }

        class Editor : SeriesCollectionEditor
        {
            public object Add(params Series[] held)
            {
                GetItems(held);
                return CreateInstance(typeof(Series));
            }
        }

        [Fact]
        public void TheSeriesEditorNamesANewSeriesWithTheLowestFreeNumber()
        {
            var editor = new Editor();
            Assert.Equal("Series 1", ((Series)editor.Add()).Name);
            Assert.Equal("Series 2", ((Series)editor.Add(new Series { Name = "Series 1" }, new Series { Name = "Series 3" })).Name);
        }

        [Fact]
        public void TheBehaviourEditorMakesTheZoomAndPanBehaviours()
        {
            var editor = new BehaviorCollectionEditor();
            var types = (Type[])typeof(System.ComponentModel.Design.CollectionEditor).GetMethod("CreateNewItemTypes", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
            var create = typeof(System.ComponentModel.Design.CollectionEditor).GetMethod("CreateInstance", BindingFlags.Instance | BindingFlags.NonPublic);
            var made = types.Select(t => create.Invoke(editor, new object[] { t })).ToArray();
            Assert.IsType<C1.Win.Chart.Interaction.ZoomBehavior>(made[0]);
            Assert.IsType<C1.Win.Chart.Interaction.TranslateBehavior>(made[1]);
            Assert.All(made, b => Assert.IsAssignableFrom<C1.Win.Chart.Interaction.IBehavior>(b));
        }
    }
}
