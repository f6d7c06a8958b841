using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Sizer.Design
{
	// A combo box that edits its Value with a UITypeEditor: opening the drop-down runs the
	// editor (its drop-down control or its dialog), and the swatch of the value is painted
	// when the editor paints values and paintValue is true.
	internal class UITypeEditorControl : ComboBox, IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
	{
		private UITypeEditor _editor;
		private bool _paintValue;
		private object _value;
		private Form _dropDown;

		public UITypeEditorControl(UITypeEditor editor, bool paintValue)
		{
			_editor = editor;
			_paintValue = paintValue;
			base.DropDownStyle = ComboBoxStyle.DropDownList;
			base.DrawMode = DrawMode.OwnerDrawFixed;
			Items.Add(string.Empty);
			SelectedIndex = 0;
		}

		public event EventHandler ValueChanged;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get { return _value; }
			set
			{
				if (Equals(_value, value))
					return;
				_value = value;
				Invalidate();
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}

		// runs the editor instead of showing the list
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			BeginInvoke(new MethodInvoker(delegate
			{
				DroppedDown = false;
				Value = _editor.EditValue(this, this, _value);
			}));
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			Rectangle text = e.Bounds;
			if (_paintValue && _value != null && _editor.GetPaintValueSupported(this))
			{
				Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 5);
				_editor.PaintValue(new PaintValueEventArgs(this, _value, e.Graphics, swatch));
				e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
				text.X += 24;
				text.Width -= 24;
			}
			string s = _value == null ? string.Empty : TypeDescriptor.GetConverter(_value).ConvertToString(_value);
			TextRenderer.DrawText(e.Graphics, s, Font, text, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
		}

		#region IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext

		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
			_dropDown = new Form();
			_dropDown.FormBorderStyle = FormBorderStyle.None;
			_dropDown.ShowInTaskbar = false;
			_dropDown.StartPosition = FormStartPosition.Manual;
			_dropDown.Location = PointToScreen(new Point(0, Height));
			_dropDown.ClientSize = control.Size;
			control.Dock = DockStyle.Fill;
			_dropDown.Controls.Add(control);
			_dropDown.Deactivate += delegate { if (_dropDown != null) _dropDown.Hide(); };
			_dropDown.Show(FindForm());
			while (_dropDown.Visible)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			_dropDown.Controls.Remove(control);
			_dropDown.Dispose();
			_dropDown = null;
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
			if (_dropDown != null)
				_dropDown.Hide();
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog(FindForm());
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return GetService(serviceType);
		}

		IContainer ITypeDescriptorContext.Container { get { return Container; } }
		object ITypeDescriptorContext.Instance { get { return this; } }
		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor { get { return TypeDescriptor.GetProperties(this)["Value"]; } }
		bool ITypeDescriptorContext.OnComponentChanging() { return true; }
		void ITypeDescriptorContext.OnComponentChanged() { }

		#endregion
	}
}
