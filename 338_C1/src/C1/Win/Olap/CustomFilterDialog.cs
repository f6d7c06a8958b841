// Written from its callers: the filter editor (149's C1OlapFilterEditor) hands it a copy of a field's
// filter with the chosen operators set, shows it, and on OK copies that filter back into the field. The
// dialog edits the two conditions (operator and value) and how they join, as the Silverlight copy's
// custom filter editor (229) does.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Olap;

namespace C1.Win.Olap
{
    internal class CustomFilterDialog : Form
    {
        readonly C1OlapFilter _filter;
        readonly ComboBox _op1 = new ComboBox(), _op2 = new ComboBox();
        readonly TextBox _value1 = new TextBox(), _value2 = new TextBox();
        readonly RadioButton _and = new RadioButton(), _or = new RadioButton();

        public CustomFilterDialog(C1OlapFilter filter)
        {
            _filter = filter;
            Text = filter.Field.Caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(190, 96) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 96) };
            _and.Text = "And";
            _or.Text = "Or";
            _and.Location = new Point(10, 38);
            _or.Location = new Point(120, 38);
            _and.Checked = filter.AndConditions;
            _or.Checked = !filter.AndConditions;
            Setup(_op1, _value1, filter.Condition1, 8);
            Setup(_op2, _value2, filter.Condition2, 64);
            Controls.AddRange(new Control[] { _op1, _value1, _and, _or, _op2, _value2, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        void Setup(ComboBox op, TextBox value, FilterCondition condition, int y)
        {
            op.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (ConditionOperator o in Enum.GetValues(typeof(ConditionOperator)))
                op.Items.Add(o);
            op.SelectedItem = condition.Operator;
            op.SetBounds(10, y, 170, 21);
            value.SetBounds(190, y, 160, 21);
            value.Text = condition.Parameter == null ? string.Empty : Convert.ToString(condition.Parameter, CultureInfo.CurrentCulture);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                _filter.AndConditions = _and.Checked;
                Apply(_op1, _value1, _filter.Condition1);
                Apply(_op2, _value2, _filter.Condition2);
            }
            base.OnFormClosing(e);
        }

        // the value is taken in the field's type where the text converts to it, else as text
        void Apply(ComboBox op, TextBox value, FilterCondition condition)
        {
            condition.Operator = (ConditionOperator)op.SelectedItem;
            object param = value.Text;
            var type = _filter.Field.Type;
            if (value.Text.Length == 0)
                param = null;
            else if (type != typeof(string) && condition.Operator != ConditionOperator.Contains &&
                condition.Operator != ConditionOperator.DoesNotContain && condition.Operator != ConditionOperator.BeginsWith &&
                condition.Operator != ConditionOperator.EndsWith)
            {
                try
                {
                    param = Convert.ChangeType(value.Text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                }
            }
            condition.Parameter = param;
        }
    }
}
