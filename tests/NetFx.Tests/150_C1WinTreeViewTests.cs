using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.TreeView;
using Xunit;

namespace NetFx.Tests
{
    public class TreeViewTests
    {
        // The control asks for its licence first; the jobs below run through its model, as the control joins it.
        [Fact]
        public void LicenceCheckRefusesTheControl()
        {
            Assert.Throws<LicenseException>(() => new C1TreeView());
        }

        private static TreeModel Model()
        {
            var model = new TreeModel();
            model.EndInit();
            model.Columns.Add("Name", "Name", "Name");
            return model;
        }

        [Fact]
        public void NodesAddedRemovedAndMovedAreToldToTheModel()
        {
            var model = Model();
            var actions = new System.Collections.Generic.List<C1TreeViewChangedAction>();
            model.TreeChanged += (s, e) => actions.Add(e.Action);
            var a = model.Nodes.Add("A");
            var b = new C1TreeNode("B");
            a.Nodes.Add(b);
            Assert.Equal(1, b.Level);
            Assert.Same(a, b.ParentNode);
            model.Nodes.Add(b);
            Assert.Equal(0, b.Level);
            Assert.Empty(a.Nodes);
            model.Nodes.Move(1, 0);
            Assert.Same(b, model.Nodes[0]);
            Assert.True(model.Nodes.Remove(a));
            Assert.Null(a.ParentCollection);
            Assert.Equal("AddedNode,AddedNode,RemovedNode,AddedNode,MovedNode,RemovedNode", string.Join(",", actions));
        }

        [Fact]
        public void ExpandingCanBeCancelledAndSearchRevealsTheNode()
        {
            var model = Model();
            var root = model.Nodes.Add("Root");
            var child = root.Nodes.Add("Child");
            child.Nodes.Add("Leaf");
            model.Expanding += (s, e) => e.Cancel = e.Node == child;
            model.ExpandAll();
            Assert.True(root.Expanded);
            Assert.False(child.Expanded);
            model.CollapseAll();
            Assert.False(root.Expanded);
            Assert.True(model.Search("lea", 0, ComparisonType.StartsWith, false));
            Assert.True(root.Expanded);
            Assert.Equal("Leaf", model.SelectedNodes.Single().ToString());
        }

        [Fact]
        public void AutoCheckChildNodesChecksChildrenAndMixesTheParent()
        {
            var model = Model();
            model.AutoCheckChildNodes = true;
            var root = model.Nodes.Add("Root");
            var a = root.Nodes.Add("A");
            var b = root.Nodes.Add("B");
            a.Nodes.Add("A1");
            a.Checked = true;
            Assert.Equal(CheckState.Checked, a.Nodes[0].CheckState);
            Assert.Equal(CheckState.Indeterminate, root.CheckState);
            b.Checked = true;
            Assert.Equal(CheckState.Checked, root.CheckState);
            model.CheckStateChanging += (s, e) => e.Cancel = true;
            root.Checked = false;
            Assert.Equal(CheckState.Checked, root.CheckState);
        }

        [Fact]
        public void SingleSelectionClearsTheOtherNodeAndMultiSiblingKeepsSiblings()
        {
            var model = Model();
            var a = model.Nodes.Add("A");
            var b = model.Nodes.Add("B");
            var a1 = a.Nodes.Add("A1");
            int changed = 0;
            model.SelectionChanged += (s, e) => changed++;
            a.Selected = true;
            b.Selected = true;
            Assert.False(a.Selected);
            Assert.Same(b, model.SelectedNodes.Single());
            model.SelectionMode = C1TreeViewSelectionMode.MultiSibling;
            a.Selected = true;
            b.Selected = true;
            Assert.Equal(2, model.SelectedNodes.Length);
            a1.Selected = true;
            Assert.Same(a1, model.SelectedNodes.Single());
            Assert.True(changed >= 6);
        }

        public class Item
        {
            public int Id { get; set; }
            public int? ParentId { get; set; }
            public string Name { get; set; }
            public bool Done { get; set; }
        }

        [Fact]
        public void BoundToASelfReferencingListAndWritesBackInTwoWay()
        {
            var list = new BindingList<Item>
            {
                new Item { Id = 1, Name = "Fruit" },
                new Item { Id = 2, ParentId = 1, Name = "Apple", Done = true },
                new Item { Id = 3, ParentId = 1, Name = "Pear" },
                new Item { Id = 4, Name = "Nuts" },
            };
            var model = Model();
            model.BindingInfo.KeyField = "Id";
            model.BindingInfo.ParentKeyField = "ParentId";
            model.BindingInfo.CheckedFieldName = "Done";
            model.BindingInfo.BindingMode = BindingMode.TwoWay;
            model.BindingInfo.DataSource = list;
            Assert.Equal(new[] { "Fruit", "Nuts" }, model.Nodes.Select(n => n.ToString()));
            Assert.Equal(new[] { "Apple", "Pear" }, model.Nodes[0].Nodes.Select(n => n.ToString()));
            Assert.True(model.Nodes[0].Nodes[0].Checked);

            model.Nodes[0].Nodes[1].Checked = true;
            Assert.True(list[2].Done);
            model.Nodes[0].Nodes[1].SetValue("Quince", 0);
            Assert.Equal("Quince", list[2].Name);
            model.Nodes[0].Nodes.RemoveAt(0);
            Assert.DoesNotContain(list, i => i.Name == "Apple");
            model.Nodes[1].Nodes.Add(new C1TreeNode(new Item { Id = 5, Name = "Walnut" }));
            Assert.Equal(4, list.Single(i => i.Name == "Walnut").ParentId);

            list.Add(new Item { Id = 6, Name = "Bread" });
            Assert.Equal(3, model.Nodes.Count);
        }

        [Fact]
        public void BoundToADataSetLevelByLevelThroughItsRelation()
        {
            var ds = new System.Data.DataSet();
            var orders = ds.Tables.Add("Orders");
            orders.Columns.Add("Id", typeof(int));
            orders.Columns.Add("Name", typeof(string));
            var lines = ds.Tables.Add("Lines");
            lines.Columns.Add("OrderId", typeof(int));
            lines.Columns.Add("Name", typeof(string));
            ds.Relations.Add("OrderLines", orders.Columns["Id"], lines.Columns["OrderId"]);
            orders.Rows.Add(1, "First");
            orders.Rows.Add(2, "Second");
            lines.Rows.Add(1, "Pen");
            lines.Rows.Add(1, "Ink");
            lines.Rows.Add(2, "Paper");

            var model = Model();
            int completed = 0;
            model.DataBindingComplete += (s, e) => completed++;
            model.BindingInfo.DataMember = @"Orders\OrderLines";
            model.BindingInfo.DataSource = ds;
            Assert.Equal(1, completed);
            Assert.Equal("First,Second", string.Join(",", model.Nodes.Select(n => n.GetValue(0))));
            Assert.Equal("Pen,Ink", string.Join(",", model.Nodes[0].Nodes.Select(n => n.GetValue(0))));

            // a row added to the table from outside fills the tree again
            orders.Rows.Add(3, "Third");
            Assert.Equal(3, model.Nodes.Count);
            Assert.Equal(2, completed);
        }

        [Fact]
        public void ColumnsShowTheirFieldByLevel()
        {
            var model = Model();
            model.Columns.Add("Kind", @"Name\Name", "Kind");
            var data = new BindingList<Item> { new Item { Id = 1, Name = "Fruit" } };
            model.BindingInfo.DataSource = data;
            Assert.Equal(2, model.Columns.Count);
            Assert.Equal("Fruit", model.Nodes[0].GetValue(1));
            model.Columns.RemoveAt(1);
            Assert.Null(model.Nodes[0].GetValue(1));
        }

        private class BarPresenter : CustomContentPresenter
        {
            public BarPresenter()
            {
                Child = new C1.Framework.TextElement(new C1.Framework.Style(), "");
            }

            public override string ToolTipText
            {
                get { return ((C1.Framework.TextElement)Child).Text; }
            }

            public override void SetValue(object value)
            {
                ((C1.Framework.TextElement)Child).Text = "[" + value + "]";
            }

            public override void SetFormat(string format)
            {
            }
        }

        [Fact]
        public void ColumnPresenterIsCopiedIntoEachCellWithTheNodesValueAndStateStyle()
        {
            var model = Model();
            model.Columns[0].CustomContentPresenter = new BarPresenter();
            var a = model.Nodes.Add("A");
            model.Nodes.Add("B");
            a.Selected = true;
            var panel = new NodeTreePanel(model);
            var cells = new[] { panel.Rows[1].Children[0], panel.Rows[2].Children[0] }.Cast<BarPresenter>().ToArray();
            Assert.NotSame(cells[0], cells[1]);
            Assert.Equal("[A]", cells[0].ToolTipText);
            Assert.Same(a, cells[0].Node);
            Assert.Equal(model.Styles.Selected.BackColor, cells[0].Style.BackColor);
            Assert.Equal(model.Styles.Default.BackColor, cells[1].Style.BackColor);
        }

        [Fact]
        public void PanelPaintsTheShownRowsIntoABitmap()
        {
            var model = Model();
            model.CheckBoxes = true;
            var root = model.Nodes.Add("Root");
            root.Nodes.Add("Child");
            var panel = new NodeTreePanel(model);
            Assert.Equal(2, panel.Rows.Count);
            root.Expand(false);
            Assert.Equal(3, panel.Rows.Count);
            root.Selected = true;
            using (var bmp = new Bitmap(200, 100))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                panel.Layout(g);
                panel.Render(g, new Rectangle(0, 0, 200, 100));
                // the selected row's first cell is filled with the selection colour, the other row's is not
                // below the header, the selected row's first cell is filled with the selection colour, the child's is not
                var cell = panel.Rows[1].Children[0].Bounds;
                int x = panel.Rows[1].Bounds.X + cell.Right - 2, y = panel.Rows[1].Bounds.Y + cell.Height / 2;
                Assert.Equal(SystemColors.Highlight.ToArgb(), bmp.GetPixel(x, y).ToArgb());
                Assert.NotEqual(SystemColors.Highlight.ToArgb(), bmp.GetPixel(x, y + panel.Rows[1].Bounds.Height).ToArgb());
                Assert.True(panel.Rows[2].Bounds.X > panel.Rows[1].Bounds.X);
            }
        }

        // a tree with columns but no rows (headers hidden, no nodes) lays out; an empty
        // AllowEdit with ExpandLastExpression on makes no level editable.
        [Fact]
        public void AnEmptyTreeLaysOutAndAnEmptyAllowEditMakesNoLevelEditable()
        {
            var panel = new NodeTreePanel(Model());
            panel.ShowColumnHeaders = false;
            panel.Rebuild();
            Assert.Equal(0, panel.Rows.Count);
            using (var bmp = new Bitmap(100, 50))
            using (var g = Graphics.FromImage(bmp))
            {
                panel.Layout(g);
            }

            var info = new ExpressionInfo(new[] { "a" });
            info.AllowEdit = new bool[0];
            Assert.False(info.IsEditableExpression(2));
        }

        // The members the data filter's tree editor uses (FilterTreeView, its property list and node presenter).
        [Fact]
        public void TheFilterTreesSettingsHideTheHeaderFrameTheTreeAndPickLikeAList()
        {
            var model = Model();
            var a = model.Nodes.Add("A");
            a.Nodes.Add("A1");
            var b = model.Nodes.Add("B");
            var panel = new NodeTreePanel(model);
            Assert.IsType<HeaderRow>(panel.Rows[0]);
            panel.ShowColumnHeaders = false;
            model.Styles.Border = 0;
            a.Expanded = true;
            Assert.Equal(new[] { "A", "A1", "B" }, panel.Rows.Cast<NodeRow>().Select(r => r.Node.ToString()));
            Assert.Equal(0, panel.Style.Border.Left);

            // a list: a pick replaces the selection
            model.SelectionMode = C1TreeViewSelectionMode.List;
            a.Selected = true;
            b.Selected = true;
            Assert.Same(b, model.SelectedNodes.Single());
        }

        [Fact]
        public void ADraggedNodeLandsBeforeAfterOrIntoARowAndNeverIntoItsOwnSubtree()
        {
            var model = Model();
            var a = model.Nodes.Add("A");
            var a1 = a.Nodes.Add("A1");
            var b = model.Nodes.Add("B");
            Assert.True(NodeHelper.CheckParentRecursively(a1, a));
            Assert.False(NodeHelper.CheckParentRecursively(a, a1));
            Assert.False(NodeHelper.CheckParentRecursively(b, a));
            Assert.Equal(DragDropPosition.Before, NodeHelper.PositionInRow(2, 20));
            Assert.Equal(DragDropPosition.Child, NodeHelper.PositionInRow(10, 20));
            Assert.Equal(DragDropPosition.After, NodeHelper.PositionInRow(17, 20));
            Assert.Equal(DragDropPosition.None, NodeHelper.PositionInRow(20, 20));
        }

    }
}
