using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.ElteRo.Design;
using Xunit;

namespace NetFx.Tests
{
    public class ElteRoTests
    {
        // the designer of 550_C1 offers the about box as a verb, named by 110's localized strings
        [Fact]
        public void TheReportDesignersDesignerOffersItsAboutVerbInEnglishWithoutATranslation()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = (Panel)host.CreateComponent(typeof(Panel));
                using (var designer = new ReportDesignerDesigner())
                {
                    designer.Initialize(panel);
                    Assert.Single(designer.Verbs);
                    Assert.Equal("About ElteRo...", designer.Verbs[0].Text);
                }
            }
        }
    }
}
