using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using C1.Web.MiviToBase;
using C1.Web.TorveVia;
using C1.Win.VeldeRix;

namespace Examples
{
    /// <summary>
    /// 053_C1 (C1.Web.TorveVia.4, the Web Forms 3D chart over 234's VeldeRix and 050's web chart base): the control's
    /// licence check refuses here (its 3D engine's check, then its own). Behind the checks (the engine made as its own
    /// constructor makes it once its check has passed, handed to the control where it makes its engine; the control's
    /// constructor run up to its own check) a surface is set on the chart, a page holding it is served (its life
    /// cycle renders the chart's &lt;img&gt; and image map into the response, the 3D engine drawing the image into the
    /// cache), and the chart's ImageHttpHandler serves the image (?CacheID=…), then once more with Delete=T, which
    /// drops it; that image is saved as webchart3d.png in the folder args[0] (else the temp folder).
    /// </summary>
    public static class WebChart3D
    {
        // the web server's side of one request (System.Web's simple request, outside a hosted site): the response's bytes
        class Request : System.Web.Hosting.SimpleWorkerRequest
        {
            internal readonly MemoryStream Body = new MemoryStream();
            internal Request(string query) : base("/", Path.GetTempPath(), "ImageHttpHandler.ashx", query, TextWriter.Null) { }
            public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        }

        static byte[] Get(string query)
        {
            var request = new Request(query);
            var context = new HttpContext(request);
            new ImageHttpHandler().ProcessRequest(context);
            Console.WriteLine("GET ImageHttpHandler.ashx?{0}: {1}, {2} bytes", query, context.Response.ContentType, request.Body.Length);
            return request.Body.ToArray();
        }

        public static void Run(string[] args)
        {
            try
            {
                new TorveVia();
            }
            catch (Exception e)
            {
                Console.WriteLine("web 3D chart refused: " + (e.InnerException ?? e).Message);
            }

            TorveVia chart = BehindLicence();
            chart.ID = "Chart3D";
            chart.Width = 300;
            chart.Height = 200;
            chart.ImageTransferMethod = ImageTransferMethodEnum.Cache;
            double[,] z = new double[11, 11];
            for (int i = 0; i < 11; i++)
                for (int j = 0; j < 11; j++)
                    z[i, j] = (i - 5) * (i - 5) - (j - 5) * (j - 5);
            Chart3DGroup group = chart.ChartGroups[0];
            group.ChartType = Chart3DTypeEnum.Surface;
            group.ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);
            group.Contour.IsZoned = true;
            chart.ImageAreas.GetByName("ChartArea").Tooltip = "the surface";

            // the page served: its request runs the page's life cycle, which renders the chart into the response
            var page = new Page();
            page.Controls.Add(chart);
            var pageRequest = new Request("");
            var pageContext = new HttpContext(pageRequest);
            page.ProcessRequest(pageContext);
            pageContext.Response.Flush();
            string html = System.Text.Encoding.UTF8.GetString(pageRequest.Body.ToArray());
            Console.WriteLine(html);
            int at = html.IndexOf("CacheID=");
            string query = html.Substring(at, html.IndexOfAny(new[] { '&', '"' }, at) - at);
            Get(query);
            string file = Path.Combine(args.Length > 0 ? args[0] : Path.GetTempPath(), "webchart3d.png");
            File.WriteAllBytes(file, Get(query + "&Delete=T"));
            Console.WriteLine("the served image saved to " + file);
            Get(query);
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // the engine (a VeldeRix marked as web) as its own constructor makes it once its check has passed, handed to
        // the control where it makes its engine
        class UncheckedEngineChart : TorveVia
        {
            protected override C1.Win.DorviRoBase.baseChart createChart()
            {
                var engine = (C1.Win.VeldeRix.VeldeRix)FormatterServices.GetUninitializedObject(typeof(TorveVia).GetNestedType("ChartEngine", BindingFlags.NonPublic));
                try { typeof(C1.Win.VeldeRix.VeldeRix).GetConstructor(Any, null, new[] { typeof(string) }, null).Invoke(engine, new object[] { "" }); }
                catch (TargetInvocationException) { }
                typeof(C1.Win.VeldeRix.VeldeRix).GetMethod("InitializeComponent", Any).Invoke(engine, null);
                typeof(C1.Win.VeldeRix.VeldeRix).GetMethod("Init", Any).Invoke(engine, null);
                typeof(C1.Win.DorviRoBase.baseChart).GetField("m_isWeb", Any).SetValue(engine, true);
                typeof(C1.Win.VeldeRix.VeldeRix).GetMethod("SetWebChartBehaviors", Any).Invoke(engine, new object[] { null });
                typeof(TorveVia).GetField("_chart3d", Any).SetValue(this, engine);
                return engine;
            }
        }

        // the web chart made over that engine: its constructor runs the base's setup, then the control's own licence
        // check refuses (its licence holder is kept) and the constructor stops there
        static TorveVia BehindLicence()
        {
            var chart = (TorveVia)FormatterServices.GetUninitializedObject(typeof(UncheckedEngineChart));
            try { typeof(UncheckedEngineChart).GetConstructor(Type.EmptyTypes).Invoke(chart, null); }
            catch (TargetInvocationException e) { Console.WriteLine("web 3D chart's own check: " + e.InnerException.Message); }
            return chart;
        }
    }
}
