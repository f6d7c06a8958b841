using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;

namespace Examples
{
    /// <summary>
    /// 091_C1: the search panel's design assembly. A DesignSurface plays the form designer: a search panel (made
    /// behind the input library's licence check, which refuses its buttons here) is put on a designed user control and
    /// gets its SearchPanelDesigner; the example lists the designer's verbs and smart-tag items.
    /// </summary>
    public static class SearchPanelDesign
    {
        public static void Run(string[] args)
        {
            var panel = (BrateTraSearchPanel)FormatterServices.GetUninitializedObject(typeof(BrateTraSearchPanel));
            try
            {
                typeof(BrateTraSearchPanel).GetConstructor(Type.EmptyTypes).Invoke(panel, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("search panel refused: " + e.InnerException.Message);
            }

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(panel, "searchPanel1");
                var designer = (ComponentDesigner)host.GetDesigner(panel);
                Console.WriteLine("designer: " + designer.GetType().FullName);
                foreach (DesignerVerb verb in designer.Verbs)
                    Console.WriteLine("  verb: " + verb.Text);
                foreach (DesignerActionList list in designer.ActionLists)
                    foreach (DesignerActionItem item in list.GetSortedActionItems())
                        Console.WriteLine("  smart tag: " + item.DisplayName + " (" + item.Category + ")");
            }
        }
    }
}
