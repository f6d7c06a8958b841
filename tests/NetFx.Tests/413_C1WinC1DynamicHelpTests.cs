using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1DynamicHelp;
using Xunit;

namespace NetFx.Tests
{
    // The dynamic help's design-time assembly C1.Win.C1DynamicHelp.4.Design: the control names its designer, its help
    // source's file name editor and its extended HelpTopic property's topic editor there by string, and a design host
    // and its property grid find them there.
    public class DynamicHelpDesignTests
    {
        // the control sited on the surface's form as a host sites it, behind the licence check
        static C1DynamicHelp SiteTheControl(DesignSurface surface)
        {
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            Assert.IsType<LicenseException>(Record.Exception(() => host.CreateComponent(typeof(C1DynamicHelp))).GetBaseException());

            // behind the licence check: the control its constructor built, made whole as the constructor goes on
            Type t = typeof(C1DynamicHelp);
            var help = (C1DynamicHelp)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(help, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(help, null);
            // Mono's ControlDesigner.Initialize writes the site's name into Text, which the control refuses; the host
            // has made and kept the designer by then
            Assert.IsType<NotSupportedException>(Record.Exception(() => host.Container.Add(help, "c1DynamicHelp1")));
            // the host registers an extender provider as it sites it (Mono's does it after the designer's Initialize)
            ((IExtenderProviderService)surface.GetService(typeof(IExtenderProviderService))).AddExtenderProvider(help);
            return help;
        }

        [Fact]
        public void TheControlsDesignerAndEditorsAreFoundInTheDesignAssembly()
        {
            var surface = new DesignSurface();
            try
            {
                C1DynamicHelp help = SiteTheControl(surface);
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                IDesigner designer = host.GetDesigner(help);
                var button = (Button)host.CreateComponent(typeof(Button), "button1");

                object fileEditor = TypeDescriptor.GetProperties(help)["HelpSource"].GetEditor(typeof(UITypeEditor));
                object topicEditor = TypeDescriptor.GetProperties(button)["HelpTopic"].GetEditor(typeof(UITypeEditor));
                Assert.Equal("C1.Win.C1DynamicHelp.Design.DynamicHelpDesigner", designer.GetType().FullName);
                Assert.Equal("C1.Win.C1DynamicHelp.Design.HelpFileNameEditor", fileEditor.GetType().FullName);
                Assert.Equal("C1.Win.C1DynamicHelp.Design.C1HelpTopicEditor", topicEditor.GetType().FullName);
                foreach (object found in new[] { designer, fileEditor, topicEditor })
                    Assert.Equal("C1.Win.C1DynamicHelp.4.Design", found.GetType().Assembly.GetName().Name);
            }
            finally
            {
                // Mono's ControlDesigner.Dispose fails on the designer whose Initialize stopped (it made no message router)
                Record.Exception(() => surface.Dispose());
            }
        }

        // the property grid's context for the button's extended HelpTopic property
        sealed class Context : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container => null;
            public object GetService(Type serviceType) => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
        }

        [Fact]
        public void TheTopicEditorOpensTheTopicDialogListingTheHelpFilesTopics()
        {
            string file = Path.Combine(Path.GetTempPath(), "dynhelp" + Guid.NewGuid().ToString("N") + ".htm");
            File.WriteAllText(file, "<html><body><a href=\"orders.htm\">Entering orders</a> <a href=\"customers.htm\">Finding a customer</a></body></html>");
            var surface = new DesignSurface();
            try
            {
                C1DynamicHelp help = SiteTheControl(surface);
                help.HelpSource = file;
                var button = (Button)((IDesignerHost)surface.GetService(typeof(IDesignerHost))).CreateComponent(typeof(Button), "button1");
                PropertyDescriptor property = TypeDescriptor.GetProperties(button)["HelpTopic"];
                // Visual Studio has EnvDTE loaded; the package's forwards its ProjectItem to another assembly
                Assembly.Load("envdte");
                var editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));

                // the dialog, once shown, is read and closed
                string[] listed = null;
                EventHandler idle = (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.Text == "Select Help Topic" && f.Visible)
                        {
                            listed = ((TreeView)f.Controls.Find("_tree", true)[0]).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                            f.Close();
                            return;
                        }
                };
                Application.Idle += idle;
                try
                {
                    editor.EditValue(new Context { Instance = button, PropertyDescriptor = property }, button.Site, null);
                }
                finally
                {
                    Application.Idle -= idle;
                }
                Assert.Equal(new[] { "Entering orders", "Finding a customer" }, listed);
            }
            finally
            {
                Record.Exception(() => surface.Dispose());
                File.Delete(file);
            }
        }
    }

    // The help source behind the control (its topic map and resolver), as the control and the example drive it.
    public class DynamicHelpSourceTests
    {
        [Fact]
        public void AMappedElementShowsNoTopicWhileNoHelpFileIsSet()
        {
            var source = new C1HelpSource();
            using (var form = new Form { Name = "OrderForm" })
            {
                var panel = new Panel { Name = "customerPanel" };
                form.Controls.Add(panel);
                source.TopicMap.Add(panel, new MapItem { UIElement = panel, Url = "customers.htm", ItemType = MapItemType.Dynamic });
                Assert.False(source.ShowTopic(panel));
            }
        }

        [Fact]
        public void AnElementsMappingIsClearedWithNull()
        {
            var source = new C1HelpSource();
            using (var form = new Form { Name = "OrderForm" })
            {
                var panel = new Panel { Name = "customerPanel" };
                form.Controls.Add(panel);
                source.TopicMap.Add(panel, new MapItem { UIElement = panel, Url = "customers.htm", ItemType = MapItemType.Static });
                source.TopicMap[panel] = null;
                Assert.Null(source.TopicMap[panel]);
                Assert.False(source.ShowTopic(panel));
            }
        }

        [Fact]
        public void ADynamicItemForAStaticallyMappedElementIsRecordedAsAConflict()
        {
            var source = new C1HelpSource();
            using (var form = new Form { Name = "OrderForm" })
            {
                var panel = new Panel { Name = "customerPanel" };
                form.Controls.Add(panel);
                var staticItem = new MapItem { UIElement = panel, Url = "customers.htm", ItemType = MapItemType.Static };
                var dynamicItem = new MapItem { UIElement = panel, Url = "orders.htm", ItemType = MapItemType.Dynamic };
                source.TopicMap.Add(panel, staticItem);
                source.TopicMap.Add(panel, dynamicItem);

                var conflict = Assert.Single(source.TopicMap.Conflicts);
                Assert.Same(staticItem, conflict.StaticItem);
                Assert.Same(dynamicItem, conflict.DynamicItem);
            }
        }

        [Fact]
        public void MovingTheSelectionBetweenMappedNodesReportsEachNodeOnce()
        {
            var resolver = new UIElementResolver();
            var seen = new System.Collections.Generic.List<string>();
            resolver.UIElementEventOccured += (s, e) => seen.Add(((TreeNode)e.UIelement).Text + ":" + e.Event);
            using (var form = new Form { Name = "OrderForm", ShowInTaskbar = false })
            {
                var tree = new TreeView { Name = "orders" };
                TreeNode first = tree.Nodes.Add("first"), second = tree.Nodes.Add("second");
                form.Controls.Add(tree);
                form.Show();
                tree.SelectedNode = first;
                resolver.ActivateUIElement(first);
                resolver.ActivateUIElement(second);

                tree.SelectedNode = second;
                Assert.Equal(new[] { "first:Leave", "second:Enter" }, seen);
            }
        }
    }
}
