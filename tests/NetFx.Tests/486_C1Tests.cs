using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NetFx.Tests
{
    // The ribbon control and its items stand in no part; what runs of C1.Win.Ribbon.4.8 is the designer's
    // property grid with its reset/description menu, here over a component on a DesignSurface.
    public class RibbonDesignTests
    {
        static PropertyGrid NewGrid()
        {
            var type = Type.GetType("C1.Win.Ribbon.Design.PropertyGridWithContextMenu, C1.Win.Ribbon.4.8", true);
            return (PropertyGrid)Activator.CreateInstance(type, true);
        }

        static GridItem Find(GridItem item, string label)
        {
            if (item.Label == label && item.GridItemType == GridItemType.Property) return item;
            foreach (GridItem child in item.GridItems)
            {
                var found = Find(child, label);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void ContextMenuResetsTheSelectedPropertyThroughTheChangeService()
        {
            using (var surface = new DesignSurface())
            using (var form = new Form())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var timer = (Timer)host.CreateComponent(typeof(Timer));
                timer.Interval = 500;
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                object oldValue = null, newValue = null;
                changes.ComponentChanged += (s, e) => { oldValue = e.OldValue; newValue = e.NewValue; };

                var grid = NewGrid();
                grid.Site = timer.Site;
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();
                grid.SelectedObject = timer;
                var root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                Find(root, "Interval").Select();

                var menu = grid.ContextMenuStrip;
                Assert.Equal(new[] { "&Reset", "&Description" }, menu.Items.OfType<ToolStripMenuItem>().Select(i => i.Text));
                menu.Items[0].PerformClick();

                Assert.Equal(100, timer.Interval);
                Assert.Equal(500, oldValue);
                Assert.Equal(100, newValue);
            }
        }
            [Fact]
        public void OpeningTheMenuEnablesResetOnlyForAChangedPropertyAndDescriptionTogglesTheHelpPane()
        {
            using (var form = new Form())
            {
                var timer = new Timer { Interval = 500 };
                var grid = NewGrid();
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();
                grid.SelectedObject = timer;
                var root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                Find(root, "Interval").Select();

                var menu = grid.ContextMenuStrip;
                menu.Show(grid, new System.Drawing.Point(5, 5));
                Assert.True(menu.Items[0].Enabled);
                menu.Close();
                menu.Items[0].PerformClick();
                Assert.Equal(100, timer.Interval);
                menu.Show(grid, new System.Drawing.Point(5, 5));
                Assert.False(menu.Items[0].Enabled);
                menu.Close();

                bool help = grid.HelpVisible;
                menu.Items[2].PerformClick();
                Assert.Equal(!help, grid.HelpVisible);
            }
        }
    }
}
