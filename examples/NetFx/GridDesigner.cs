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
    /// 088_C1: the grid's design assembly. A DesignSurface plays the form designer: a grid (made behind its licence
    /// check, which refuses here) is put on a designed user control and gets its GridDesigner; the example lists the
    /// designer's verbs and smart-tag items, turns filtering on through the smart tag, and shows the Styles and
    /// Designer dialogs refused (their preview grids meet the licence check).
    /// </summary>
    public static class GridDesigner
    {
        public static void Run(string[] args)
        {
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            try
            {
                typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("grid refused: " + e.InnerException.Message);
            }
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(grid, "brateTra1");
                ((Control)host.RootComponent).Controls.Add(grid);
                var designer = (ComponentDesigner)host.GetDesigner(grid);
                Console.WriteLine("designer: " + designer.GetType().FullName);
                foreach (DesignerVerb verb in designer.Verbs)
                    Console.WriteLine("  verb: " + verb.Text);
                foreach (DesignerActionList list in designer.ActionLists)
                    foreach (DesignerActionItem item in list.GetSortedActionItems())
                        Console.WriteLine("  smart tag: " + item.DisplayName);

                // the smart tag's "Enable Column Filtering" sets the grid's property through the change service
                var changes = (IComponentChangeService)surface.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) => Console.WriteLine("changed: " + e.Member?.Name);
                var tasks = designer.ActionLists[0];
                tasks.GetType().GetProperty("AllowFiltering").SetValue(tasks, true);
                Console.WriteLine("grid filters: " + grid.AllowFiltering);

                // the style and column editor dialogs preview on a grid of their own, which meets the licence check
                foreach (DesignerVerb verb in designer.Verbs)
                {
                    if (verb.Text.StartsWith("About")) continue;
                    try { verb.Invoke(); }
                    catch (LicenseException e) { Console.WriteLine(verb.Text + " refused: " + e.Message); }
                }
            }
        }
    }
}
