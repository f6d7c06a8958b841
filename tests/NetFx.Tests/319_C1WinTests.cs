using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.NormeRel.ToolStrips;
using Xunit;

namespace NetFx.Tests.NormeRelDesign
{
    // The HTML editor's design assembly C1.Win.NormeRel.4.Design: NormeRelDesigner, which the editor and its tool
    // strips name by string. A tool strip is put on the surface behind its licence check, which refuses here.
    public class NormeRelDesignerTests
    {
        [Fact]
        public void AToolStripOnADesignSurfaceGetsAboutAndLocalizeActions()
        {
            var strip = (NormeRelToolStripMain)FormatterServices.GetUninitializedObject(typeof(NormeRelToolStripMain));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(NormeRelToolStripMain).GetConstructor(Type.EmptyTypes).Invoke(strip, null));
            Assert.IsType<LicenseException>(e.InnerException);

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(strip, "toolStrip1");

                var designer = (ComponentDesigner)host.GetDesigner(strip);
                Assert.Equal("C1.Win.NormeRel.Design.NormeRelDesigner", designer.GetType().FullName);
                Assert.Equal(new[] { "About NormeRelToolStripMain" }, designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));
                // the smart tag: the about box, then 266's localize action, which opens the translation editor
                var items = designer.ActionLists.Cast<DesignerActionList>().Select(l => l.GetSortedActionItems().Cast<DesignerActionMethodItem>().Single()).ToArray();
                Assert.Equal(new[] { "ShowAboutBox", "Localize" }, items.Select(i => i.MemberName));
                Assert.Equal("Localize...", items[1].DisplayName);
                Assert.True(items[1].IncludeAsDesignerVerb);
                Assert.Equal("C1.Win.Localization.Design.LocalizeActionList", designer.ActionLists[1].GetType().FullName);

                // the scroll margins are hidden from the property grid, as on no other tool strip
                Assert.Null(TypeDescriptor.GetProperties(strip)["AutoScrollMargin"]);
                var plain = host.CreateComponent(typeof(ToolStrip), "plain");
                Assert.NotNull(TypeDescriptor.GetProperties(plain)["AutoScrollMargin"]);
            }
        }
    }
}
