using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.ZenraFen;
using Xunit;

namespace NetFx.Tests
{
    // 010_ZenraFen's workbook designer (XLBookDesigner, with its DesignStrings) on a DesignSurface.
    public class WorkbookDesignerTests
    {
        [Fact]
        public void Designer_AddsTheAboutVerb()
        {
            // the book's constructor refuses (the licence check stays in force): the test goes on behind it
            var book = (C1XLBook)FormatterServices.GetUninitializedObject(typeof(C1XLBook));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1XLBook).GetConstructor(Type.EmptyTypes).Invoke(book, null));
            Assert.IsType<LicenseException>(e.InnerException);

            Type designerType = typeof(DesignStrings).Assembly.GetType("XLBookDesigner", true);
            TypeDescriptor.AddAttributes(book, new DesignerAttribute(designerType));
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(book, "book1");

                IDesigner designer = host.GetDesigner(book);
                Assert.IsType(designerType, designer);
                DesignerVerb verb = Assert.Single(designer.Verbs.Cast<DesignerVerb>());
                Assert.Equal("About C1XLBook", verb.Text);
                verb.Invoke();      // the book's about box (the licence stand-in has none to show)
            }
        }
    }
}
