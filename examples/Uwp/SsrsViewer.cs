using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using C1.Xaml.Document;
using C1.Xaml.Ssrs;
using C1.Xaml.SsrsViewer;

namespace Examples
{
    /// <summary>
    /// The UWP SSRS viewer's parts that run here (540_C1XamlSsrsViewer over 446's report locations and 580_C1Xaml's
    /// connection): a report on a server (args[0], default http://localhost/ReportServer) at a path (args[1], default
    /// /Sales/Summary) becomes the viewer's navigation target, which is kept as a string and in a page's state, as the
    /// viewer does when the app is suspended, and read back; the connection's options and its parameter values as text.
    /// Nothing is sent to the server.
    /// </summary>
    public static class SsrsViewer
    {
        public static void Run(string[] args)
        {
            string server = args.Length > 0 ? args[0] : "http://localhost/ReportServer";
            string path = args.Length > 1 ? args[1] : "/Sales/Summary";

            var location = new SSRSReportLocation(server, path);
            string text = "SSRSReportLocation;" + server + ";s1;" + path + ";2;1.25;0;120;" +
                          Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Sales summary"));
            var target = SsrsNavigationTarget.DecodeFromString(text);
            var state = new Dictionary<string, object>();
            target.SaveToPageState(state, "viewer.");
            var restored = SsrsNavigationTarget.LoadFromPageState(state, "viewer.");
            Console.WriteLine("SsrsViewer: report {0} on {1} ({2}), page {3} at zoom {4}, title \"{5}\"",
                ((SSRSReportLocation)restored.Location).ReportPath, ((SSRSReportLocation)restored.Location).ReportServer,
                location.Equals(restored.Location) ? "same location" : "another location", state["viewer.PageIndex"],
                state["viewer.Zoom"], restored.ReportTitle);
            Console.WriteLine("  kept as: {0}", restored.EncodeAsString());

            var connection = new Connection { Language = new CultureInfo("de-DE") };
            var options = new ConnectionOptions { Credential = new NetworkCredential("reader", "secret"), AuthenticationType = AuthenticationType.NTLM };
            connection.SetConnectionOptions(server, options);
            Console.WriteLine("  connection: {0} authentication, options saved: {1}, parameter 1234.5 sent as \"{2}\"",
                options.AuthenticationType, options.ShouldSerialize(), connection.ParameterValueToString(1234.5));
        }

        // The server connection that derives from ConnectionBase needs the SOAP proxy, which is out of the build.
        class Connection : ConnectionBase { }
    }
}
