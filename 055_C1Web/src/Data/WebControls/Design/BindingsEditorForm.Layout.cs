// The layout of the update bindings editor, whose designer-made half no part holds: written from the form's fields
// and handlers (a plain arrangement of the same controls: the bindings list on the left, the field, control and
// property of the selected binding on the right, OK and Cancel below).
using System.Windows.Forms;

namespace C1.Web.Data.WebControls.Design
{
	internal partial class BindingsEditorForm
	{
		private void InitializeComponent()
		{
			label1 = new Label { Text = "Bindings:", Left = 8, Top = 8, Width = 200 };
			columnHeader1 = new ColumnHeader { Text = "Binding", Width = 230 };
			listBindings = new ListView { Left = 8, Top = 26, Width = 240, Height = 200, View = View.Details, FullRowSelect = true,
				HideSelection = false, MultiSelect = false };
			listBindings.Columns.Add(columnHeader1);
			buttonAdd = new Button { Text = "Add", Left = 8, Top = 232, Width = 56 };
			buttonRemove = new Button { Text = "Remove", Left = 68, Top = 232, Width = 60 };
			buttonUp = new Button { Text = "Up", Left = 132, Top = 232, Width = 56 };
			buttonDown = new Button { Text = "Down", Left = 192, Top = 232, Width = 56 };
			label2 = new Label { Text = "Field:", Left = 260, Top = 26, Width = 200 };
			comboFieldName = new ComboBox { Left = 260, Top = 44, Width = 200 };
			label3 = new Label { Text = "Control:", Left = 260, Top = 74, Width = 200 };
			comboControlName = new ComboBox { Left = 260, Top = 92, Width = 200 };
			label4 = new Label { Text = "Property:", Left = 260, Top = 122, Width = 200 };
			comboPropertyName = new ComboBox { Left = 260, Top = 140, Width = 200 };
			buttonRetrieve = new Button { Text = "Retrieve from template", Left = 260, Top = 176, Width = 200 };
			buttonOK = new Button { Text = "OK", Left = 300, Top = 270, Width = 76, DialogResult = DialogResult.OK };
			buttonCancel = new Button { Text = "Cancel", Left = 384, Top = 270, Width = 76, DialogResult = DialogResult.Cancel };

			listBindings.SelectedIndexChanged += listBindings_SelectedIndexChanged;
			listBindings.KeyDown += listBindings_KeyDown;
			buttonAdd.Click += buttonAdd_Click;
			buttonRemove.Click += buttonRemove_Click;
			buttonUp.Click += buttonUp_Click;
			buttonDown.Click += buttonDown_Click;
			buttonRetrieve.Click += buttonRetrieve_Click;
			comboFieldName.SelectedIndexChanged += comboFieldName_SelectedIndexChanged;
			comboFieldName.TextChanged += comboFieldName_TextChanged;
			comboControlName.TextChanged += comboControlName_TextChanged;
			comboPropertyName.TextChanged += comboPropertyName_TextChanged;
			Load += BindingsEditorForm_Load;

			Controls.AddRange(new System.Windows.Forms.Control[] { label1, listBindings, buttonAdd, buttonRemove, buttonUp, buttonDown,
				label2, comboFieldName, label3, comboControlName, label4, comboPropertyName, buttonRetrieve, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(472, 304);
			Name = "BindingsEditorForm";
			Text = "Update Bindings";
		}
	}
}
