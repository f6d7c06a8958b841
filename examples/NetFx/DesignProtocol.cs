using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Themes;
using C1.Win.Design.Protocol.Endpoints.TrueDBGrid;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Examples
{
    /// <summary>
    /// 254_C1WinDesignProtocol: finds the protocol's exported endpoints, writes a request to bytes and reads it back
    /// through its endpoint, then sends a request through an endpoint's sender to a server handler in this process.
    /// </summary>
    public static class DesignProtocol
    {
        public static void Run(string[] args)
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            Console.WriteLine(connection.EndpointNames.Count + " endpoints, e.g. " + string.Join(", ", connection.EndpointNames.OrderBy(n => n).Take(4)));

            var grid = new Component();
            var bytes = DataPipeWriter.Serialize(new SaveLayoutRequest(grid, "layout.xml", DialogResult.OK));
            var read = (SaveLayoutRequest)connection.GetEndpoint<SaveLayoutEndpoint>().ReadRequest(new DataPipeReader(bytes));
            Console.WriteLine($"SaveLayoutRequest: {bytes.Length} bytes, read back: {read.FileName}, {read.DialogResult}, same component: {ReferenceEquals(read.Component, grid)}");

            connection.RegisterHandler<GetThemeNamesRequest, GetThemeNamesResponse>("Themes/GetThemeNames", r =>
                new GetThemeNamesResponse(new[] { "Office2016Colorful", "VS2013Light" }, null, "(none)", "(default)", "Built-in", "Custom"));
            var answer = connection.GetEndpoint<GetThemeNamesEndpoint>().GetSender(connection).SendRequest(grid);
            Console.WriteLine("Themes/GetThemeNames answered: " + string.Join(", ", answer.BuiltinThemes) + "; user themes: " + (answer.UserThemes == null ? "none" : string.Join(", ", answer.UserThemes)));
        }
    }
}
