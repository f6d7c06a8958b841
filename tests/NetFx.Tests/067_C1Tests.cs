using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Client.Editors.Themes;
using C1.Win.Design.Protocol.Endpoints.Themes;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol;
using Xunit;

namespace NetFx.Tests
{
    public class DesignClientTests
    {
        // Plays the drop-down host of Visual Studio's property grid: it records what the editor shows and picks a theme.
        sealed class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            public string[] Shown;
            public string Preselected;
            public string Pick;
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (ThemeListBox)control;
                Shown = list.Items.Cast<object>().Select(i => i.GetType().GetProperty("ThemeName").GetValue(i) as string).ToArray();
                Preselected = list.SelectedThemeName;
                list.SelectedThemeName = Pick;
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        sealed class Context : ITypeDescriptorContext
        {
            public IDesignerHost Host;
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container => Host.Container;
            public object GetService(Type serviceType) => serviceType == typeof(IDesignerHost) ? Host : null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        // The theme property editor asks the design server for the theme names through the protocol, shows them in
        // its list and returns the one picked.
        [Fact]
        public void The_theme_editor_shows_the_server_answer_and_returns_the_pick()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var controller = new Component();
            object asked = null;
            connection.RegisterHandler<GetThemeNamesRequest, GetThemeNamesResponse>("Themes/GetThemeNames", r =>
            {
                asked = r.Instance;
                return new GetThemeNamesResponse(new[] { "Office2016Black", "VS2013Dark" }, new[] { "Mine" },
                    "(none)", "(default)", "Built-in themes", "Custom themes");
            });
            var client = new InProcessClient(connection);
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var context = new Context
                {
                    Host = (IDesignerHost)surface.GetService(typeof(IDesignerHost)),
                    Instance = new ObjectProxy(client, controller),
                    PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Control))["Name"],
                };
                var service = new EditorService { Pick = "Mine" };
                var result = new ThemePropertyEditor().EditValue(context, service, "VS2013Dark");

                Assert.Same(controller, asked);
                Assert.Equal(new[] { "(none)", "(default)", "Office2016Black", "VS2013Dark", "Mine" }, service.Shown);
                Assert.Equal("VS2013Dark", service.Preselected);
                Assert.Equal("Mine", result);

                // without a proxy of a server object the editor sends nothing and keeps the value
                context.Instance = controller;
                Assert.Equal("VS2013Dark", new ThemePropertyEditor().EditValue(context, service, "VS2013Dark"));
            }
        }
    }
}
