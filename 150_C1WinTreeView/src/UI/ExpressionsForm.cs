// Written from its caller (TreeModel.OpenExpressionEditorForm, ExpressionEditorThemeChanged): the dialog that edits
// the expressions of a column, one a level, which stands in no part. Each line of its box is the expression of a
// level; the "..." button opens the expression editor for the line the caret is on.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TreeView.UI
{
    internal class ExpressionsForm : Form
    {
        private readonly TreeModel _model;
        private readonly TextBox _box;
        private ExpressionInfo _expressionInfo;

        public ExpressionsForm(TreeModel model)
        {
            _model = model;
            Text = "Expressions";
            ClientSize = new Size(360, 200);
            StartPosition = FormStartPosition.Manual;
            _box = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var edit = new Button { Text = "..." };
            edit.Click += Edit_Click;
            buttons.Controls.AddRange(new Control[] { cancel, ok, edit });
            Controls.Add(_box);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public ExpressionsForm(TreeModel model, ExpressionInfo expressionInfo)
            : this(model)
        {
            ExpressionInfo = expressionInfo;
        }

        public ExpressionInfo ExpressionInfo
        {
            get
            {
                return _expressionInfo;
            }
            set
            {
                _expressionInfo = value;
                _box.Lines = value == null || value.Expressions == null ? new string[0] : value.Expressions;
            }
        }

        public Point OpenLocation
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>The expressions as edited, one a level.</summary>
        public string[] Expressions
        {
            get { return _box.Lines; }
        }

        public void ThemeChanged(object theme)
        {
        }

        private void Edit_Click(object sender, EventArgs e)
        {
            int level = _box.GetLineFromCharIndex(_box.SelectionStart);
            var lines = _box.Lines;
            string expression = level < lines.Length ? lines[level] : string.Empty;
            string name = _expressionInfo == null || _expressionInfo.Column == null ? string.Empty : _expressionInfo.Column.Name;
            string result = _model.OpenCustomExpressionEditorForm(name, expression, level);
            if (!string.IsNullOrEmpty(result))
            {
                if (level >= lines.Length)
                {
                    Array.Resize(ref lines, level + 1);
                }
                lines[level] = result;
                _box.Lines = lines;
            }
        }
    }
}
