/*
 * Sunburst chart control built on FlexPie that shows hierarchical data through a SunburstRenderer,
 * which every member reaches by casting the inherited _renderer. Bind hands the data source, the
 * value and name bindings and ChildItemsPath to the renderer, which fills the name, label and
 * value lists. The IPieChart getters call Bind first whenever _dirty is set, and changing
 * ChildItemsPath sets it. With Drilldown on, a left click on a slice with children shows those
 * children, and a right click returns one level up; each level change repaints the control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DorviRo;
using C1.Util.Licensing;
using C1.Win.Chart.Localization;
namespace C1.Win.Chart
{
    [C1AboutName("C1.Win.Chart.Sunburst")]
    [LicenseProvider]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(FlexChart), "FlexChart.png")]
    [C1Description("Sunburst", "Represents a Sunburst chart control.")]
    public class Sunburst : FlexPie, DorviRo.ISunburst, DorviRo.IPieChart, DorviRo.IChartBase, DorviRo.IStyleProvider, DorviRo.IPalette, DorviRo.IBrushConverter
    {
        #region Public methods

        /// <summary>
        /// Rebinds first if _dirty is set, then returns a new array copied from the list. It
        /// returns null when no bind has produced labels yet, for example while DataSource is
        /// unset.
        /// </summary>
        string[] DorviRo.IPieChart.GetLegendLabels()
        {
            if (_dirty)
            {
                Bind();
            }

            if (_labels != null)
            {
                return _labels.ToArray();
            }   
            return null;
        }
        /// <summary>
        /// Uses the same lazy rebind as the legend labels and returns a copy of the bound values,
        /// or null.
        /// </summary>
        double[] DorviRo.IPieChart.GetValues()
        {
            if (_dirty)
            {
                Bind();
            }

            if (_values != null)
            {
                return _values.ToArray();
            }
            return null;
        }
        string[] DorviRo.IPieChart.GetNames()
        {
            if (_dirty)
            {
                Bind();
            }

            if (_names != null)
            {
                return _names.ToArray();
            }
            return null;
        }

        object DorviRo.IPieChart.GetItem(int index)
        {
            // Passes the index together with the same ChildItemsPath that Bind uses.
            return ((SunburstRenderer)_renderer).GetItem(this.ChildItemsPath, index);
        }
        TreeItem DorviRo.ISunburst.GetTreeItem(int index)
        {
            return ((SunburstRenderer)_renderer).GetTreeItem(index);
        }
        #endregion

        private bool _drilldown = false;
        public bool Drilldown
        {
            get
            {
                return _drilldown;
            }
            set
            {
                // Only a real change touches the subscription. Removing the handler before adding
                // it keeps OnMouseClicked attached at most once, even if it was already
                // subscribed.
                if (_drilldown != value)
                {
                    _drilldown = value;
                    if (value)
                    {
                        MouseClick -= OnMouseClicked;
                        MouseClick += OnMouseClicked;
                    }
                    else
                    {
                        MouseClick -= OnMouseClicked;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the property (or properties) used to
        /// generate child items in hierarchical data. 
        /// 
        /// Set this property to a string to specify the name of the property that 
        /// contains an item's child items (e.g. Items).
        /// If items at different levels child items with different names, then set 
        /// this property to an array containing the names of the properties.
        /// that contains child items at each level. (e.g. "accounts,checks,earnings")
        /// </summary>
        [C1Description("Sunburst.ChildItemsPath", "Gets or sets the name of the property (or properties) used to generate child items in hierarchical data. Set this property to a string to specify the name of the property that contains an item's child items (e.g. Items). If items at different levels child items with different names, then set this property to an array containing the names of the properties. that contains child items at each level. (e.g. \"accounts,checks,earnings\")")]
        public string ChildItemsPath
        {
            get
            {
                return _childItemsPath;
            }
            set
            {
                // Setting _dirty makes the next IPieChart getter call Bind with the new path.
                if (_childItemsPath != value)
                {
                    _childItemsPath = value;
                    _dirty = true;
                    Redraw();
                }
            }
        }

        #region Implementation member
        string _childItemsPath;
        /// <summary>
        /// These lists are filled only by the renderer through Bind's out parameters. They stay
        /// null until a bind runs with a data source and both bindings.
        /// </summary>
        private List<string> _names;
        private List<string> _labels;
        private List<double> _values;
        protected override void Bind()
        {
            string binding = Binding;
            string bindingName = BindingName;

            // A data source of FlexPieSlice objects always binds to their Value and Name
            // properties, whatever Binding and BindingName hold.
            if (DataSource is IEnumerable<FlexPieSlice>)
            {
                binding = "Value";
                bindingName = "Name";
            }

            // If the data source or either binding is missing, the lists keep whatever the
            // previous bind produced.
            if (DataSource != null && binding != null && bindingName != null)
            {
                ((SunburstRenderer)_renderer).PrepareHierarchicalItems(DataSource, binding, bindingName, _childItemsPath, out _names, out _labels, out _values);
            }
            // This flag is cleared even when nothing was bound, so the getters do not retry until
            // _dirty is set again.
            _dirty = false;
        }

        internal override PieRenderer CreateChartRenderer()
        {
            return new SunburstRenderer(this);
        }
        #endregion

        void OnMouseClicked(object sender, MouseEventArgs e)
        {
            // Drilldown clicks are ignored while any selection mode is active, so a selection
            // click never also changes the level.
            if (SelectionMode != ChartSelectionMode.None)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                var hit = ((SunburstRenderer)_renderer).HitTest(new _Point(e.X, e.Y));
                // Only a hit distance below 2 counts. GetTreeItem then finds the node for the hit
                // data item within the current level and its descendants. A node without children
                // leaves the level unchanged.
                if (hit.Distance < 2)
                {
                    var item = GetTreeItem(CurrentTreeItems, hit.Item);
                    if (item != null && item.Items.Any())
                    {
                        CurrentTreeItems = item.Items;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // This is a reference comparison: at the root list there is nothing above to
                // return to.
                if (CurrentTreeItems == RootTreeItems)
                {
                    return;
                }

                // The current level is the Items list of the node that was clicked into, so
                // item0.ParentItem is that node, and its ParentItem's Items is the level that held
                // it. For example, with levels root, then A.Items, then B.Items under A, a right
                // click from B.Items goes to A.Items. From A.Items, A has no parent, so the code
                // falls back to the root, as it does for an empty level.
                var item0 = CurrentTreeItems.FirstOrDefault();

                if (item0 != null && item0.ParentItem != null && item0.ParentItem.ParentItem != null && item0.ParentItem.ParentItem.Items.Any())
                {
                    CurrentTreeItems = item0.ParentItem.ParentItem.Items;
                }
                else
                {
                    CurrentTreeItems = RootTreeItems;
                }
            }
        }

        /// <summary>
        /// Searches depth-first by reference. It checks every node of this level against
        /// OriginalItem and OriginalFlatItems first, then searches each node's Items in list order,
        /// and returns the first match or null.
        /// </summary>
        private TreeItem GetTreeItem(List<TreeItem> list, object dataItem)
        {
            TreeItem result = null;

            result = list.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();

            if (result == null)
            {
                foreach (var item1 in list)
                {
                    result = GetTreeItem(item1.Items, dataItem);

                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads and writes the renderer's current level. The setter calls Invalidate so the new
        /// level gets painted.
        /// </summary>
        internal List<TreeItem> CurrentTreeItems
        {
            get
            {
                return ((SunburstRenderer)_renderer).CurrentItems;
            }
            set
            {
                ((SunburstRenderer)_renderer).CurrentItems = value;
                Invalidate();
            }
        }

        /// <summary>
        /// This is the renderer's top-level list; right clicks compare against it by reference to
        /// detect the root level.
        /// </summary>
        internal List<TreeItem> RootTreeItems
        {
            get
            {
                return ((SunburstRenderer)_renderer).OriginalItems;
            }
        }
    }
}
