using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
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
        [Fact]
        public void TheControlsDesignerAndEditorsAreFoundInTheDesignAssembly()
        {
            var surface = new DesignSurface();
            try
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
                IDesigner designer = host.GetDesigner(help);
                // the host registers an extender provider as it sites it (Mono's does it after the designer's Initialize)
                ((IExtenderProviderService)surface.GetService(typeof(IExtenderProviderService))).AddExtenderProvider(help);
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
    }
}
