// Written from its callers (the pickers of C1.Util.Design and the floatie forms of the designers): a combo box that
// shows a value and edits it through a UITypeEditor, acting as the editor's service and type descriptor context.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Util.Design
{
	internal class UITypeEditorControl : ComboBox, IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
	{
		private UITypeEditor _editor;
		private object _value;
		private Form _dropDownForm;

		/// <summary>
		/// Occurs when the value is changed through the editor or in code.
		/// </summary>
		public event EventHandler ValueChanged;

		public UITypeEditorControl(UITypeEditor editor, bool ownerDraw)
		{
			_editor = editor;
			if (ownerDraw)
				DrawMode = DrawMode.OwnerDrawFixed;
			UpdateText();
		}

		/// <summary>
		/// Gets or sets the editor that edits the value.
		/// </summary>
		[Browsable(false)]
		public UITypeEditor Editor
		{
			get { return _editor; }
			set { _editor = value; }
		}

		/// <summary>
		/// Gets or sets the context the editor is given; the control itself when not set.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITypeDescriptorContext TypeDescriptorContext { get; set; }

		/// <summary>
		/// Gets or sets the edited value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get { return _value; }
			set
			{
				if (!object.Equals(_value, value))
				{
					_value = value;
					UpdateText();
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public virtual bool ShouldSerializeValue()
		{
			return _value != null;
		}

		public virtual void ResetValue()
		{
			Value = null;
		}

		/// <summary>
		/// Returns the text shown for the value.
		/// </summary>
		protected virtual string GetValueAsString()
		{
			if (_value == null)
				return string.Empty;
			TypeConverter tc = TypeDescriptor.GetConverter(_value);
			return tc != null ? tc.ConvertToString(_value) : _value.ToString();
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		private void UpdateText()
		{
			BeginUpdate();
			Items.Clear();
			Items.Add(GetValueAsString());
			SelectedIndex = 0;
			EndUpdate();
		}

		/// <summary>
		/// Opens the editor instead of the list.
		/// </summary>
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			if (_editor == null)
				return;
			BeginInvoke(new MethodInvoker(delegate
			{
				DroppedDown = false;
				Value = _editor.EditValue(TypeDescriptorContext ?? this, this, _value);
			}));
		}

		#region IWindowsFormsEditorService
		void IWindowsFormsEditorService.CloseDropDown()
		{
			if (_dropDownForm != null)
				_dropDownForm.Close();
		}

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
			using (Form form = new Form())
			{
				_dropDownForm = form;
				form.FormBorderStyle = FormBorderStyle.None;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.Manual;
				form.ClientSize = control.Size;
				form.Location = Parent != null ? Parent.PointToScreen(new Point(Left, Bottom)) : Point.Empty;
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				form.Deactivate += delegate { form.Close(); };
				form.ShowDialog(FindForm());
				form.Controls.Remove(control);
				_dropDownForm = null;
			}
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog(FindForm());
		}
		#endregion

		#region ITypeDescriptorContext, IServiceProvider
		IContainer ITypeDescriptorContext.Container
		{
			get { return null; }
		}

		object ITypeDescriptorContext.Instance
		{
			get { return this; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return TypeDescriptor.GetProperties(this)["Value"]; }
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			return true;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return GetService(serviceType);
		}
		#endregion
	}
}
