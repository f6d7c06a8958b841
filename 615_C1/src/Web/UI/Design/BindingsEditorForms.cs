// The data bindings editors that the menu's and the toolbar's designers open (C1MenuBindingsEditorForm,
// C1ToolBarBindingsEditorForm) stand in no part; written here from their callers (C1MenuDesigner.EditBindings,
// C1ToolBarDesigner.EditBindings, C1ToolBarBindingsUITypeEditor.Edit): each is a dialog made with no arguments, handed
// the control by SetComponent, and shown modally; OK means the control's DataBindings changed. The dialog edits copies
// of the bindings (each binding is ICloneable): a list of them, Add and Remove, a property grid for the selected one;
// OK puts the copies in the control's DataBindings in their place, Cancel leaves the control as it was.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Web.UI.Design
{
	/// <summary>The dialog both bindings editors are: it edits the DataBindings collection of a control.</summary>
	public abstract class ItemBindingsEditorForm : Form
	{
		private readonly ListBox _bindings = new ListBox { Name = "bindings", Dock = DockStyle.Fill, IntegralHeight = false };
		private readonly PropertyGrid _properties = new PropertyGrid { Name = "properties", Dock = DockStyle.Fill, ToolbarVisible = false };
		private readonly Button _add = new Button { Name = "add", Text = "Add", Dock = DockStyle.Left };
		private readonly Button _remove = new Button { Name = "remove", Text = "Remove", Dock = DockStyle.Left };
		private readonly Button _ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
		private readonly Button _cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
		private IList _target;
		private Type _bindingType;

		protected ItemBindingsEditorForm(string title)
		{
			Text = title;
			Size = new System.Drawing.Size(560, 400);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			var split = new SplitContainer { Dock = DockStyle.Fill };
			split.Panel1.Controls.Add(_bindings);
			split.Panel2.Controls.Add(_properties);
			var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
			buttons.Controls.AddRange(new Control[] { _cancel, _ok, _remove, _add });
			Controls.Add(split);
			Controls.Add(buttons);
			AcceptButton = _ok;
			CancelButton = _cancel;
			_bindings.SelectedIndexChanged += delegate
			{
				_properties.SelectedObject = _bindings.SelectedItem;
				_remove.Enabled = _bindings.SelectedItem != null;
			};
			_properties.PropertyValueChanged += delegate { _bindings.Items[_bindings.SelectedIndex] = _bindings.SelectedItem; };
			_add.Click += delegate { Add(); };
			_remove.Click += delegate { Remove(); };
			_ok.Click += delegate { Apply(); };
		}

		/// <summary>Takes the control whose DataBindings the dialog edits, and lists copies of its bindings.</summary>
		public void SetComponent(object component)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(component)["DataBindings"];
			_target = property == null ? null : property.GetValue(component) as IList;
			if (_target == null)
			{
				throw new ArgumentException("The control has no DataBindings collection.", "component");
			}
			// the collection's binding type is its indexer's
			_bindingType = _target.GetType().GetProperty("Item", new[] { typeof(int) }).PropertyType;
			_bindings.Items.Clear();
			foreach (object binding in _target)
			{
				_bindings.Items.Add(((ICloneable)binding).Clone());
			}
			if (_bindings.Items.Count > 0)
			{
				_bindings.SelectedIndex = 0;
			}
			_remove.Enabled = _bindings.SelectedItem != null;
		}

		private void Add()
		{
			_bindings.SelectedIndex = _bindings.Items.Add(Activator.CreateInstance(_bindingType));
		}

		private void Remove()
		{
			int index = _bindings.SelectedIndex;
			if (index < 0)
			{
				return;
			}
			_bindings.Items.RemoveAt(index);
			_bindings.SelectedIndex = Math.Min(index, _bindings.Items.Count - 1);
			if (_bindings.Items.Count == 0)
			{
				_properties.SelectedObject = null;
			}
		}

		/// <summary>Puts the edited bindings in the control's DataBindings in place of its own.</summary>
		private void Apply()
		{
			_target.Clear();
			foreach (object binding in _bindings.Items)
			{
				_target.Add(binding);
			}
		}
	}

	/// <summary>The menu's item bindings editor (C1Menu.DataBindings).</summary>
	public class C1MenuBindingsEditorForm : ItemBindingsEditorForm
	{
		public C1MenuBindingsEditorForm() : base("C1Menu DataBindings Editor")
		{
		}
	}

	/// <summary>The toolbar's item bindings editor (C1ToolBar.DataBindings).</summary>
	public class C1ToolBarBindingsEditorForm : ItemBindingsEditorForm
	{
		public C1ToolBarBindingsEditorForm() : base("C1ToolBar DataBindings Editor")
		{
		}
	}
}
