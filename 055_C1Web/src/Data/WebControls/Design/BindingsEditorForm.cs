/*
 * Design-time Windows Forms dialog for editing an UpdateBindingCollection, where each binding maps
 * a template control property written as "ControlID.Property" to a data field. ShowEditor copies
 * the caller's bindings into a new instance of the concrete collection type and instantiates the
 * template into a TableCell. It then walks that tree to collect control IDs and the bindings
 * implied by simple DataBinder.Eval(Container.DataItem, "field") expressions, and shows the
 * dialog. The caller's collection is overwritten only when the dialog returns OK and something was
 * marked dirty. The _internalChange counter mutes the list and combo event handlers while code
 * refreshes the controls, so programmatic text changes are not written back into the selected
 * binding.
 */
namespace C1.Web.Data.WebControls.Design {

	using System;
	using System.Collections.Specialized;
	using System.ComponentModel.Design;
	using System.Web.UI;
	using System.Windows.Forms;
	using System.Web.UI.WebControls;
	using System.Reflection;

	using C1.Web.Data.WebControls;
	using Control = System.Web.UI.Control;
	using Label = System.Windows.Forms.Label;
	using Button = System.Windows.Forms.Button;
	using ListView = System.Windows.Forms.ListView;
	using ListViewItem = System.Windows.Forms.ListViewItem;

	internal partial class BindingsEditorForm : Form {
		private Label label1;
		private Button buttonOK;
		private Button buttonCancel;
		private ColumnHeader columnHeader1;
		private Label label3;
		private Label label4;
		private ComboBox comboFieldName;
		private Label label2;
		private Button buttonAdd;
		private Button buttonRemove;
		private ComboBox comboPropertyName;
		private ComboBox comboControlName;
		private ListView listBindings;
		private Button buttonUp;
		private Button buttonDown;
		private Button buttonRetrieve;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Concrete collection type; new collections are created from it through Activator, so it
		/// needs a parameterless constructor Activator can call.
		/// </summary>
		private Type _bindingsType;

		/// <summary>
		/// Working copy edited by the dialog; list items hold references to its bindings in their
		/// Tag.
		/// </summary>
		private UpdateBindingCollection _bindings;
		/// <summary>
		/// Bindings inferred from the template, restored into the working copy by the Retrieve
		/// button.
		/// </summary>
		private UpdateBindingCollection _bindingsFromTemplate;

		private StringCollection _fieldNames = new StringCollection();
		private StringCollection _controlNames = new StringCollection();
		/// <summary>
		/// A nesting counter rather than a flag, because UpdateAll calls UpdateControls and
		/// OnSelectItem, which each increment it; only a value of zero means the event came from
		/// the user.
		/// </summary>
		private int _internalChange;

		/// <summary>
		/// Neutral parent for the instantiated template; FindTemplateControl searches from here.
		/// </summary>
		private Control _templateContainer = new TableCell();

		/// <summary>
		/// Set by every edit, including Retrieve, even when the result matches the original.
		/// </summary>
		private bool _dirty;

		public BindingsEditorForm() {
			InitializeComponent();
		}		
		
		protected override void Dispose (bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal static bool ShowEditor(
							Type bindingsType, UpdateBindingCollection bindings, 
							StringCollection fieldNames, ITemplate template) {

			BindingsEditorForm editor = new BindingsEditorForm();
			editor._bindingsType = bindingsType;
			// Edits go to a copy, so Cancel leaves the caller's collection untouched.
			editor._bindings = (UpdateBindingCollection) Activator.CreateInstance(bindingsType);
			editor._bindings.CopyFrom(bindings);
			editor._fieldNames = fieldNames;

			editor._bindingsFromTemplate = 
					(UpdateBindingCollection) Activator.CreateInstance(bindingsType);

			template.InstantiateIn(editor._templateContainer);

			// skipThis is true so the container itself is not recorded, only the controls the
			// template created.
			editor.InitFromTemplate(editor._templateContainer, true);

			if (editor.ShowDialog() == DialogResult.OK && editor._dirty) {
				// Cleared before copying, so the caller ends up with exactly the edited list in
				// its order.
				bindings.Clear();
				bindings.CopyFrom(editor._bindings);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Depth-first walk that records IDs and inferred bindings in tree order. For example, a
		/// control "lblName" whose Text is bound to DataBinder.Eval(Container.DataItem, "Name")
		/// yields ControlProperty "lblName.Text" and UpdateField "Name"; a control without an ID
		/// still contributes bindings, with the ID part empty.
		/// </summary>
		private void InitFromTemplate(Control control, bool skipThis) {
			if (!skipThis) {
				if (control.ID != null && control.ID.Length != 0) {
					_controlNames.Add(control.ID);
				}

				IDataBindingsAccessor accessor = control as IDataBindingsAccessor;

				if (accessor != null) {
					DataBindingCollection bindjngs = accessor.DataBindings;

					foreach (DataBinding binding in bindjngs) {
						String fieldName = SimpleBindingFiledName(binding);

						// An empty result means the expression was not in the simple form, so no
						// binding is inferred.
						if (fieldName != "") {
							UpdateBinding ub = _bindingsFromTemplate.NewBinding();
							ub.ControlProperty = control.ID + "." + binding.PropertyName;
							ub.UpdateField = fieldName;
							_bindingsFromTemplate.Add(ub);
						}
					}
				}
			}

			foreach (Control child in control.Controls) {
				InitFromTemplate(child, false);
			}
		}

		/// <summary>
		/// Peels the expression from right to left, trimming whitespace between tokens. Trace for
		/// DataBinder.Eval(Container.DataItem, "Price"): remove ')', remove '"', take Price as the
		/// field, then match ',', DATAITEM, '.', CONTAINER, '(', EVAL, '.', DATABINDER, and nothing
		/// left, so "Price" is returned. With a format argument, as in Eval(Container.DataItem,
		/// "Price", "{0:c}"), the text before the comma ends in a quote rather than DATAITEM, so ""
		/// is returned.
		/// </summary>
		private string SimpleBindingFiledName(DataBinding binding) {
			// looking for exression like " DataBinder.Eval(Container.DataItem, "字段名")"
			string exp = binding.Expression.Trim();

			if (exp.Length == 0 || exp[exp.Length - 1] != ')') {
				return "";
			}

			exp = exp.Remove(exp.Length - 1, 1).TrimEnd(null);

			if (exp.Length == 0 || exp[exp.Length - 1] != '"') {
				return "";
			}

			exp = exp.Remove(exp.Length - 1, 1).TrimEnd(null);

			int quote1Pos = exp.LastIndexOf('"');

			// Rejects a missing opening quote and an empty name between two adjacent quotes.
			if (quote1Pos == -1 || quote1Pos == exp.Length - 1) {
				return "";
			}

			string fieldName = exp.Substring(quote1Pos + 1);
			exp = exp.Substring(0, quote1Pos).TrimEnd(null);
		
			if (exp.Length == 0 || exp[exp.Length - 1] != ',') {
				return "";
			}

			// Upper-casing makes the remaining keyword checks case-insensitive; the mixed-case
			// literals are used only for their lengths, which are the same.
			exp = exp.Remove(exp.Length - 1, 1).TrimEnd(null).ToUpper();
			
			if (!exp.EndsWith("DATAITEM")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - "DataItem".Length).TrimEnd(null);

			if (!exp.EndsWith(".")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - 1).TrimEnd(null);

			if (!exp.EndsWith("CONTAINER")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - "Container".Length).TrimEnd(null);

			if (!exp.EndsWith("(")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - 1).TrimEnd(null);			

			if (!exp.EndsWith("EVAL")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - "Eval".Length).TrimEnd(null);	

			if (!exp.EndsWith(".")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - 1).TrimEnd(null);

			if (!exp.EndsWith("DATABINDER")) {
				return "";
			}

			exp = exp.Substring(0, exp.Length - "DataBinder".Length).TrimEnd(null);	

			// Nothing may precede DataBinder, so a qualified or otherwise prefixed call is
			// rejected.
			if (exp.Length != 0) {
				return "";
			}

			return fieldName;
		}

		/// <summary>
		/// Rebuilds the list from the working collection and clears the combos, leaving nothing
		/// selected; editing controls are disabled when there are no bindings. Each item's Tag
		/// holds the binding object, so later edits change it in place.
		/// </summary>
		private void UpdateControls() {
			_internalChange++;
			try {
				bool hasBindings = _bindings.Count != 0;

				label2.Enabled = hasBindings;
				label3.Enabled = hasBindings;
				label4.Enabled = hasBindings;
				comboControlName.Enabled = hasBindings;
				comboPropertyName.Enabled = hasBindings;
				comboFieldName.Enabled = hasBindings;

				comboControlName.Text = "";
				comboPropertyName.Text = "";
				comboFieldName.Text = "";

				listBindings.Items.Clear();

				foreach (UpdateBinding binding in _bindings) {
					ListViewItem item = new ListViewItem(binding.ToString());
					item.Tag = binding;
					listBindings.Items.Add(item);
				}
			}
			finally {
				_internalChange--;
			}
		}
		
		/// <summary>
		/// Fills the control and field combos from the collected names; the property combo is
		/// filled per control by OnControlNameChange. It then selects the first binding, if any.
		/// </summary>
		private void UpdateAll() {
			_internalChange++;
			try {
				comboControlName.Items.Clear();
				foreach (string name in _controlNames) {
					comboControlName.Items.Add(name);
				}
				comboControlName.Text = "";


				comboPropertyName.Items.Clear();
				comboPropertyName.Text = "";

				comboFieldName.Items.Clear();
				foreach (string name in _fieldNames) {
					comboFieldName.Items.Add(name);
				}
				comboFieldName.Text = "";

				UpdateControls();				
			
				if (_bindings.Count != 0) {
					// Selecting here raises SelectedIndexChanged while the counter is non-zero, so
					// the handler returns early and OnSelectItem is called explicitly.
					listBindings.Items[0].Selected = true;
					OnSelectItem();
				}
			}
			finally {
				_internalChange--;
			}
		}


		/// <summary>
		/// Shows the selected binding in the combos and sets the move buttons for its position.
		/// </summary>
		private void OnSelectItem() {
			_internalChange++;
			try {
				if (listBindings.SelectedItems.Count == 0) {
					comboControlName.Text = "";
					comboPropertyName.Text = "";
					comboFieldName.Text = "";

					buttonUp.Enabled = false;
					buttonDown.Enabled = false;
				}
				else {
					ListViewItem item = listBindings.SelectedItems[0];
					UpdateBinding binding = (UpdateBinding) item.Tag;

					String pr = binding.ControlProperty;
					// The text is split at the first dot: "lblName.Text" gives control "lblName"
					// and property "Text". Values such as "lblName", ".Text" or "lblName." have no
					// usable split, so the whole string goes into the control combo.
					int dotPos = pr.IndexOf('.');
					if (dotPos > 0 && dotPos < pr.Length - 1) {
						comboControlName.Text = pr.Substring(0, dotPos);
						comboPropertyName.Text = pr.Substring(dotPos + 1);
					}
					else {
						comboControlName.Text = pr;
						comboPropertyName.Text = "";
					}

					comboFieldName.Text = binding.UpdateField;

					// Refills the property list for the control now shown; the counter keeps this
					// from writing back into the binding.
					OnControlNameChange();

					int index = item.Index;

					buttonUp.Enabled = (index > 0);
					// For example, with 3 bindings Down is enabled only for indexes 0 and 1.
					buttonDown.Enabled = (index < _bindings.Count - 1);
				}

			}
			finally {
				_internalChange--;
			}
		}

		/// <summary>
		/// Clears the property list and, when a template control with that ID exists, lists every
		/// property TypeDescriptor reports for it. The early return still decrements the counter
		/// through finally.
		/// </summary>
		private void OnControlNameChange() {
			_internalChange++;
			try {
				String controlName = comboControlName.Text;

				comboPropertyName.Items.Clear();

				Control control = this.FindTemplateControl(_templateContainer, controlName);
				if (control == null) {
					return;
				}

				System.ComponentModel.PropertyDescriptorCollection props = 
						System.ComponentModel.TypeDescriptor.GetProperties(control);

				foreach(System.ComponentModel.PropertyDescriptor prop in props) {
					comboPropertyName.Items.Add(prop.Name);
				}
			}
			finally {
				_internalChange--;
			}
		}

		private Control FindTemplateControl(Control control, string id) {
			// IDs are compared case-insensitively, and the search starts at the given control
			// itself before its children.
			if (String.Compare(control.ID, id, true) == 0) {
				return control;
			}

			foreach (Control child in control.Controls) {
				Control found = this.FindTemplateControl(child, id);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes the three combos back into the selected binding. The parts are always joined with
		/// '.', so an empty property gives a value such as "lblName.".
		/// </summary>
		private void OnBindingChange() {
			if (listBindings.SelectedItems.Count == 0) {
				return;
			}

			ListViewItem item = listBindings.SelectedItems[0];
			UpdateBinding binding = (UpdateBinding) item.Tag;

			binding.ControlProperty = comboControlName.Text + "." + comboPropertyName.Text;
			binding.UpdateField = comboFieldName.Text;
			item.Text = binding.ToString();

			_dirty = true;
		}

		/// <summary>
		/// Appends a binding created by the collection's NewBinding and selects it as the last
		/// item.
		/// </summary>
		private void OnAddBinding() {
			UpdateBinding newBinding = _bindings.NewBinding();
			_bindings.Add(newBinding);
			_dirty = true;
			UpdateControls();
			if (_bindings.Count != 0) {
				listBindings.Items[_bindings.Count - 1].Selected = true;
				OnSelectItem();
			}
		}

		private void OnRemoveBinding() {
			if (listBindings.SelectedItems.Count == 0) {
				return;
			}

			UpdateBinding binding = (UpdateBinding) listBindings.SelectedItems[0].Tag;
			int index = _bindings.IndexOf(binding);
			if (index == -1) {
				return;
			}
			_bindings.RemoveAt(index);
			_dirty = true;
			UpdateControls();
			// After removal the same position is selected, or the new last item when the removed
			// one was last; nothing is selected when the list becomes empty.
			if (index >= listBindings.Items.Count) {
				index = listBindings.Items.Count - 1;
			}
			if (index >= 0) {
				listBindings.Items[index].Selected = true;
				OnSelectItem();
			}
		}

		/// <summary>
		/// Expects i1 &lt; i2: the higher index is removed first so i1 stays valid. For [A,B,C]
		/// with i1=1 and i2=2: remove 2 gives [A,B], remove 1 gives [A], insert C at 1 gives [A,C],
		/// insert B at 2 gives [A,C,B].
		/// </summary>
		private void SwapBindings(int i1, int i2) {
			UpdateBinding b1 = (UpdateBinding) ((System.Collections.IList) _bindings)[i1];
			UpdateBinding b2 = (UpdateBinding) ((System.Collections.IList) _bindings)[i2];
			_bindings.RemoveAt(i2);
			_bindings.RemoveAt(i1);
			_bindings.Insert(i1, b2);
			_bindings.Insert(i2, b1);
		}

		/// <summary>
		/// Swaps the item with its neighbour and moves the selection with it, so repeated clicks
		/// keep moving the same binding.
		/// </summary>
		private void MoveBinding(int index, bool up) {
			if (up) {
				if (index < 1) {
					return;
				}
				SwapBindings(index - 1, index);
				index--;
			}
			else {
				// Count - 2 is the last index that still has a neighbour below it.
				if (index > _bindings.Count - 2) {
					return;
				}
				SwapBindings(index, index + 1);
				index++;
			}

			_dirty = true;
			UpdateControls();
			listBindings.Items[index].Selected = true;
			OnSelectItem();
		}

		#region IDE 事件
		private void listBindings_SelectedIndexChanged(object sender, EventArgs e) {
			// Ignores selection changes made by code while the counter is non-zero.
			if (_internalChange != 0) {
				return;
			}

			OnSelectItem();
		}

		private void buttonAdd_Click(object sender, EventArgs e) {
			OnAddBinding();
		}

		private void buttonRemove_Click(object sender, EventArgs e) {
			OnRemoveBinding();
		}

		private void buttonUp_Click(object sender, EventArgs e) {
			if (listBindings.SelectedItems.Count == 0) {
				return;
			}

			MoveBinding(listBindings.SelectedItems[0].Index, true);
		}

		private void buttonDown_Click(object sender, EventArgs e) {
			if (listBindings.SelectedItems.Count == 0) {
				return;
			}

			MoveBinding(listBindings.SelectedItems[0].Index, false);
		}

		private void listBindings_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				// The Delete key removes the selected binding, the same as the Remove button.
				OnRemoveBinding();
			}
		}
		
		private void comboFieldName_SelectedIndexChanged(object sender, EventArgs e) {
		}

		private void BindingsEditorForm_Load(object sender, EventArgs e) {
			// Runs when ShowDialog loads the form, after ShowEditor has already collected the
			// names and template bindings.
			UpdateAll();
		}

		private void buttonRetrieve_Click(object sender, EventArgs e) {
			// Discards the current edits for a fresh copy of the template-derived bindings; the
			// form is marked dirty, so OK overwrites the caller.
			_bindings = (UpdateBindingCollection) Activator.CreateInstance(_bindingsType);
			_bindings.CopyFrom(_bindingsFromTemplate);
			_dirty = true;
			UpdateAll();
		}

		private void comboControlName_TextChanged(object sender, EventArgs e) {
			if (_internalChange != 0) {
				return;
			}
			// The property list is refreshed for the new control before the binding is updated.
			OnControlNameChange();
			OnBindingChange();
		}

		private void comboPropertyName_TextChanged(object sender, EventArgs e) {
			if (_internalChange != 0) {
				return;
			}
			OnBindingChange();
		}

		private void comboFieldName_TextChanged(object sender, EventArgs e) {
			if (_internalChange != 0) {
				return;
			}
			OnBindingChange();
		}

		#endregion IDE 事件
	}
}
