using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Themes;
using C1.Win.Design.Protocol.Endpoints.TrueDBGrid;
using C1.Win.Design.Protocol.Notifications.Common;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Xunit;

namespace NetFx.Tests
{
    public class DesignProtocolTests
    {
        static InProcessConnection Connect() => new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });

        static DataPipeReader Pipe(IDataPipeObject message) => new DataPipeReader(DataPipeWriter.Serialize(message));

        // A request, a response and a notification cross the pipe and are read back by their endpoint or notification.
        [Fact]
        public void Messages_serialize_and_read_back()
        {
            var connection = Connect();
            var grid = new Component();

            var load = connection.GetEndpoint<LoadLayoutEndpoint>();
            var request = (LoadLayoutRequest)load.ReadRequest(Pipe(new LoadLayoutRequest(grid, "layout.xml", DialogResult.OK)));
            Assert.Same(grid, request.Component);
            Assert.Equal("layout.xml", request.FileName);
            Assert.Equal(DialogResult.OK, request.DialogResult);
            // the default dialog result is left out of the message and read back as the default
            request = (LoadLayoutRequest)load.ReadRequest(Pipe(new LoadLayoutRequest(grid, "layout.xml", DialogResult.None)));
            Assert.Equal(DialogResult.None, request.DialogResult);

            var themes = connection.GetEndpoint<GetThemeNamesEndpoint>();
            var response = (GetThemeNamesResponse)themes.ReadResponse(Pipe(
                new GetThemeNamesResponse(new[] { "Office2016Green", "VS2013Blue" }, null, "(none)", "(default)", "Built-in", "Custom")));
            Assert.Equal(new[] { "Office2016Green", "VS2013Blue" }, response.BuiltinThemes);
            Assert.Null(response.UserThemes);
            Assert.Equal("(default)", response.DefaultThemeName);
            Assert.Equal("Custom", response.UserThemeCaption);

            var image = new Bitmap(1, 1);
            var data = new UpdateFloatieFormNotification.Data(true, new FloatieFormData(new[]
            {
                new FloatieToolStripItem(FloatieToolStripItemType.ToolStripButton, "bold", "Bold", "Bold text", image, shortcutKeys: Keys.Control | Keys.B),
                new FloatieToolStripItem(FloatieToolStripItemType.ToolStripDropDownButton, "align", items: new[]
                {
                    new FloatieToolStripItem(FloatieToolStripItemType.ToolStripMenuItem, "left", "Left", enabled: false),
                }),
            }, new Rectangle(10, 20, 30, 40)));
            var read = (UpdateFloatieFormNotification.Data)new UpdateFloatieFormNotification().ReadData(Pipe(data));
            Assert.True(read.Show);
            Assert.Equal(new Rectangle(10, 20, 30, 40), read.FormData.GlyphBounds);
            var items = read.FormData.Items;
            Assert.Equal(2, items.Length);
            Assert.Same(image, items[0].Image);
            Assert.Equal(Keys.Control | Keys.B, items[0].ShortcutKeys);
            Assert.Null(items[0].Items);
            Assert.Null(items[1].Image);
            Assert.Equal(FloatieToolStripItemType.ToolStripMenuItem, items[1].Items.Single().Type);
            Assert.False(items[1].Items.Single().Enabled);
        }

        // Both ends find an exchange by its endpoint's name: the names of all exported endpoints are distinct.
        [Fact]
        public void Every_endpoint_is_exported_under_its_own_name()
        {
            var connection = Connect();
            var endpointTypes = typeof(GetThemeNamesEndpoint).Assembly.GetTypes().Where(t => typeof(Endpoint).IsAssignableFrom(t) && !t.IsAbstract);
            Assert.Equal(endpointTypes.Count(), connection.EndpointNames.Count);
            Assert.Contains("Themes/GetThemeNames", connection.EndpointNames);
            Assert.Contains("Sizer/InsertCol", connection.EndpointNames);
            Assert.Contains("Calendar/GetWorkDays", connection.EndpointNames);
        }

        // A sender hands a request to the endpoint of its name; the server's answer comes back through the pipe.
        [Fact]
        public void A_request_crosses_to_its_endpoint_and_the_answer_comes_back()
        {
            var connection = Connect();
            var controller = new Component();
            object seen = null;
            connection.RegisterHandler<GetThemeNamesRequest, GetThemeNamesResponse>("Themes/GetThemeNames", r =>
            {
                seen = r.Instance;
                return new GetThemeNamesResponse(new[] { "Office2016White" }, new[] { "Mine" }, "(none)", "(default)", "Built-in", "Custom");
            });
            var answer = connection.GetEndpoint<GetThemeNamesEndpoint>().GetSender(connection).SendRequest(controller);
            Assert.Same(controller, seen);
            Assert.Equal(new[] { "Mine" }, answer.UserThemes);
            // a request needs its instance before anything is sent
            Assert.Throws<ArgumentNullException>(() => connection.GetEndpoint<GetThemeNamesEndpoint>().GetSender(connection).SendRequest(null));
        }

        // A message read under the wrong endpoint fails instead of giving wrong values.
        [Fact]
        public void A_message_read_as_another_fails()
        {
            var connection = Connect();
            var bytes = DataPipeWriter.Serialize(new LoadLayoutRequest(new Component(), "layout.xml", DialogResult.OK));
            Assert.Throws<InvalidDataException>(() =>
                connection.GetEndpoint<GetThemeNamesEndpoint>().ReadResponse(new DataPipeReader(bytes)));
        }
    }
}
