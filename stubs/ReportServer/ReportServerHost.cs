// Stand-in for a report server's web services (SQL Server Reporting Services can't be had here): an HTTP listener on
// 127.0.0.1 at the port it is given (0 takes a free one) that answers SOAP 1.1 envelopes posted to
// ReportServer/ReportExecution2005.asmx and ReportServer/ReportService2005.asmx, the calls the SSRS library makes:
// ListChildren; LoadReport, LoadDrillthroughTarget, GetExecutionInfo, SetExecutionParameters, Render, GetDocumentMap,
// NavigateDocumentMap, NavigateBookmark, Sort and ToggleItem. The execution a call is in comes in the ExecutionHeader;
// what the server can't do comes back as a SOAP fault.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ReportServer
{
    public sealed class ReportServerHost : IDisposable
    {
        internal static readonly XNamespace Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        readonly HttpListener _listener = new HttpListener();
        readonly ConcurrentDictionary<string, Execution> _executions = new ConcurrentDictionary<string, Execution>();

        /// <summary>Starts listening on 127.0.0.1 at the port (0: a free one).</summary>
        public ReportServerHost(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/ReportServer";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The server's address, as a report viewer names it (the services lie under it).</summary>
        public string Url { get; }

        /// <summary>The number of executions opened so far.</summary>
        public int ExecutionCount => _executions.Count;

        public void Dispose() => _listener.Close();

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            XElement result;
            int status = 200;
            try
            {
                var envelope = XDocument.Load(context.Request.InputStream);
                var call = envelope.Root.Element(Soap + "Body").Elements().First();
                var id = (string)envelope.Root.Element(Soap + "Header")?.Element(Ns + "ExecutionHeader")?.Element(Ns + "ExecutionID");
                result = new XElement(Ns + (call.Name.LocalName + "Response"), Call(call, id));
            }
            catch (Exception ex)
            {
                status = 500;
                result = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
            }
            var bytes = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", result)).ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string Arg(XElement call, string name) => (string)call.Element(Ns + name);

        Execution Find(string id) =>
            id != null && _executions.TryGetValue(id, out var e) ? e : throw new InvalidOperationException("rsExecutionNotFound: the execution '" + id + "' does not exist.");

        Execution Open(Execution e)
        {
            _executions[e.ID] = e;
            return e;
        }

        object Call(XElement call, string id)
        {
            switch (call.Name.LocalName)
            {
                case "ListChildren":
                    return new XElement(Ns + "CatalogItems", Catalog.List(Arg(call, "Item"), (bool)call.Element(Ns + "Recursive"))
                        .Select(i => new XElement(Ns + "CatalogItem", new XElement(Ns + "ID", i.Path.GetHashCode().ToString("x")),
                            new XElement(Ns + "Name", i.Path.Substring(i.Path.LastIndexOf('/') + 1)), new XElement(Ns + "Path", i.Path),
                            new XElement(Ns + "Type", i.Report == null ? "Folder" : "Report"))));
                case "LoadReport":
                    return Open(new Execution(Catalog.Find(Arg(call, "Report")))).Info("executionInfo");
                case "LoadDrillthroughTarget":
                    return Open(Find(id).Drillthrough(Arg(call, "DrillthroughID"))).Info("ExecutionInfo");
                case "GetExecutionInfo":
                    return Find(id).Info("executionInfo");
                case "SetExecutionParameters":
                    var values = call.Element(Ns + "Parameters")?.Elements(Ns + "ParameterValue")
                        .Select(v => (Name: Arg(v, "Name"), Value: Arg(v, "Value"))).ToList();
                    return Find(id).SetParameters(values, CultureInfo.GetCultureInfo(Arg(call, "ParameterLanguage") ?? "en-US")).Info("executionInfo");
                case "Render":
                    var info = XElement.Parse(Arg(call, "DeviceInfo") ?? "<DeviceInfo/>");
                    return new XElement(Ns + "Result", Convert.ToBase64String(Find(id).Render(Arg(call, "Format"),
                        (int?)info.Element("StartPage") ?? 0, (int?)info.Element("EndPage") ?? 0)));
                case "GetDocumentMap":
                    return Find(id).DocumentMap();
                case "NavigateDocumentMap":
                    return new XElement(Ns + "PageNumber", Find(id).PageOf(Arg(call, "DocMapID")));
                case "NavigateBookmark":
                    var bookmark = Find(id).Bookmark(Arg(call, "BookmarkID"));
                    return new object[] { new XElement(Ns + "PageNumber", bookmark.Page), new XElement(Ns + "UniqueName", bookmark.UniqueName) };
                case "Sort":
                    var e = Find(id);
                    string item = Arg(call, "SortItem");
                    e.Sort(item, Arg(call, "Direction"));
                    return new object[] { new XElement(Ns + "PageNumber", 1), new XElement(Ns + "ReportItem", item), new XElement(Ns + "NumPages", e.PageCount) };
                case "ToggleItem":
                    return new XElement(Ns + "Found", Find(id).Toggle(Arg(call, "ToggleID")) ? "true" : "false");
                default:
                    throw new NotSupportedException("The stand-in report server does not answer " + call.Name.LocalName + ".");
            }
        }
    }
}
