// The add-in's table selector ("Create Exported Table"), which stands in no part: written from its callers.
// DataModel hands it the data model's tables and exports them unless the dialog is cancelled; the form edits the
// same table objects: a check box for each table and column (IDataItem.Checked) and its label as the alias.
using System.Windows.Forms;

namespace C1.DataEngine.ExcelAddIn
{
    /// <summary>
    /// Lets the user choose the tables and columns to export and the names they get.
    /// </summary>
    public class DataSelectorForm : Form
    {
        readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, LabelEdit = true };
        IDataTable[] _tables;

        public DataSelectorForm()
        {
            Text = "Create Exported Table";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_tree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            _tree.AfterCheck += (s, e) => ((IDataItem)e.Node.Tag).Checked = e.Node.Checked;
            _tree.AfterLabelEdit += (s, e) =>
            {
                if (!string.IsNullOrEmpty(e.Label))
                    ((IDataItem)e.Node.Tag).Alias = e.Label;
            };
        }

        /// <summary>
        /// Gets or sets the tables shown, each with its columns.
        /// </summary>
        public IDataTable[] Tables
        {
            get { return _tables; }
            set
            {
                _tables = value;
                _tree.Nodes.Clear();
                foreach (var t in value ?? new IDataTable[0])
                {
                    var node = new TreeNode(t.Alias) { Tag = t, Checked = t.Checked };
                    foreach (var c in t.Columns)
                        node.Nodes.Add(new TreeNode(c.Alias) { Tag = c, Checked = c.Checked });
                    _tree.Nodes.Add(node);
                }
                _tree.ExpandAll();
            }
        }
    }
}
