using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using C1.Win.TreeView;

namespace Examples
{
    /// <summary>
    /// 150_C1WinTreeView (with 548's HDPIService): puts a C1TreeView on a form; the control runs its licence check
    /// first, and with no licence it is refused. The example then runs the model and the row panel the control
    /// joins: binds a self-referencing list in TwoWay mode, expands, checks and selects nodes, writes a check back
    /// into the list, and paints the rows into a bitmap (saved when a path is given: "TreeView out.png").
    /// </summary>
    public static class TreeView
    {
        public class Item
        {
            public int Id { get; set; }
            public int? ParentId { get; set; }
            public string Name { get; set; }
            public bool Done { get; set; }
        }

        public static void Run(string[] args)
        {
            try
            {
                using (var form = new System.Windows.Forms.Form())
                {
                    form.Controls.Add(new C1TreeView { Dock = System.Windows.Forms.DockStyle.Fill });
                }
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1TreeView refused: " + e.Message);
            }

            var list = new BindingList<Item>
            {
                new Item { Id = 1, Name = "Fruit" },
                new Item { Id = 2, ParentId = 1, Name = "Apple" },
                new Item { Id = 3, ParentId = 1, Name = "Pear" },
                new Item { Id = 4, Name = "Nuts" },
                new Item { Id = 5, ParentId = 4, Name = "Walnut" },
            };
            var model = new TreeModel();
            model.EndInit();
            model.Columns.Add("Name", "Name", "Name");
            model.CheckBoxes = true;
            model.AutoCheckChildNodes = true;
            model.Styles.ShowLines = true;
            model.BindingInfo.KeyField = "Id";
            model.BindingInfo.ParentKeyField = "ParentId";
            model.BindingInfo.CheckedFieldName = "Done";
            model.BindingInfo.BindingMode = BindingMode.TwoWay;
            model.SelectionChanged += (s, e) => Console.WriteLine((e.Node.Selected ? "selected " : "unselected ") + e.Node);
            model.Expanded += (s, e) => Console.WriteLine("expanded " + e.Node);
            model.BindingInfo.DataSource = list;
            var panel = new NodeTreePanel(model);

            Console.WriteLine("roots: " + string.Join(", ", model.Nodes.Select(n => n.ToString())));
            model.ExpandAll();
            model.Nodes[0].Checked = true;
            Console.WriteLine("checked Fruit: done in the list = " + string.Join(", ", list.Where(i => i.Done).Select(i => i.Name)));
            model.Nodes[1].Nodes[0].Selected = true;
            Console.WriteLine("rows shown with the header: " + panel.Rows.Count);

            using (var bmp = new Bitmap(240, 140))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                panel.Layout(g);
                panel.Render(g, new Rectangle(Point.Empty, bmp.Size));
                Console.WriteLine("painted " + panel.Width + "x" + panel.Height + " pixels of rows");
                if (args.Length > 0)
                {
                    bmp.Save(args[0], ImageFormat.Png);
                }
            }
        }
    }
}
