using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Examples
{
    /// <summary>
    /// 486_C1 (C1.Win.Ribbon.4.8): the ribbon control and its items stand in no part, so no ribbon is shown.
    /// What runs is the ribbon designer's property grid (PropertyGridWithContextMenu): a component is created
    /// on a DesignSurface, a property is changed, and the grid's context menu resets it, telling the
    /// designer's change service.
    /// </summary>
    public static class Ribbon
    {
        public static void Run(string[] args)
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var timer = (Timer)host.CreateComponent(typeof(Timer));
                timer.Interval = 500;
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) =>
                    Console.WriteLine("change service: " + e.Member.Name + " " + e.OldValue + " -> " + e.NewValue);

                var form = new Form { Text = "Ribbon designer property grid", Width = 320, Height = 400 };
                var grid = (PropertyGrid)Activator.CreateInstance(
                    Type.GetType("C1.Win.Ribbon.Design.PropertyGridWithContextMenu, C1.Win.Ribbon.4.8", true), true);
                grid.Site = timer.Site;
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Shown += (s, e) =>
                {
                    grid.SelectedObject = timer;
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    foreach (GridItem category in root.GridItems)
                        foreach (GridItem item in category.GridItems)
                            if (item.Label == "Interval") item.Select();
                    Console.WriteLine("selected: " + grid.SelectedGridItem.Label + " = " + timer.Interval);
                    var reset = grid.ContextMenuStrip.Items[0];
                    Console.WriteLine("context menu: " + reset.Text + ", " + grid.ContextMenuStrip.Items[2].Text);
                    reset.PerformClick();
                    Console.WriteLine("after " + reset.Text + ": Interval = " + timer.Interval);
                    var close = new Timer { Interval = 300 };
                    close.Tick += (s2, e2) => { close.Stop(); form.Close(); };
                    close.Start();
                };
                Application.Run(form);
                Console.WriteLine("form closed");
            }
        }
    }
}
