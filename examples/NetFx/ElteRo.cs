using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.ElteRo.Design;

namespace Examples
{
    /// <summary>
    /// 110_C1Win (with 550_C1): the report designer's design-time designer on a DesignSurface, which plays the host:
    /// it is put on a component of the surface and offers its About verb, named by ElteRo's localized strings. The
    /// designer control itself stands in no part, so the designer is shown on a panel.
    /// </summary>
    public static class ElteRo
    {
        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var panel = (Panel)host.CreateComponent(typeof(Panel), "reportDesigner1");
                using (var designer = new ReportDesignerDesigner())
                {
                    designer.Initialize(panel);
                    foreach (DesignerVerb verb in designer.Verbs)
                        Console.WriteLine("designer of " + designer.Component.Site.Name + ": verb \"" + verb.Text + "\"");
                }
            }
        }
    }
}
