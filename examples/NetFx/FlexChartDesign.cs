using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.Chart;
using C1.Win.Chart.Design;

namespace Examples
{
    /// <summary>
    /// 145_C1WinChartDesign (C1.Win.FlexChart.4.Design): a DesignSurface plays Visual Studio's part. Its host meets
    /// FlexChart's licence check, which refuses; behind it (the constructor's remaining steps done as the FlexChart example does them)
    /// the chart is sited on the surface and FlexChartDesigner takes it: an empty chart gets its sample series and
    /// the designer its About verb; a chart with series of its own keeps them.
    /// </summary>
    public static class FlexChartDesign
    {
        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1.Win.Chart.FlexChart));
                }
                catch (Exception e)
                {
                    Console.WriteLine("the designer host's FlexChart refused: " + (e.InnerException ?? e).Message);
                }

                var chart = FlexChart.BehindLicence();
                host.Container.Add(chart, "flexChart1");
                using (var designer = new FlexChartDesigner())
                {
                    designer.Initialize(chart);
                    // Mono's ControlDesigner leaves InitializeNewComponent unimplemented: a chart loaded without series
                    // takes the same sample data
                    designer.InitializeExistingComponent(null);
                    Console.WriteLine("series after the designer took the empty chart: " + chart.Series[0].Name);
                    foreach (DesignerVerb verb in designer.Verbs)
                        Console.WriteLine("verb: " + verb.Text);
                    chart.Series[0].Name = "Sales";
                    designer.InitializeExistingComponent(null);
                    Console.WriteLine("a chart with its own series keeps them: " + chart.Series.Count + " (" + chart.Series[0].Name + ")");
                }
            }
        }
    }
}
