// Written from its callers: ColorPicker and NullableColorPicker (149's ColorPicker.cs) derive from it with
// the type of the value they edit and read and write an object Value. It is a drop-down box that shows the
// value and edits it with the type's own UITypeEditor (for colours, the colour editor), as the property grid does.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Olap
{
    internal class PickerBase : ComboBox, IWindowsFormsEditorService, IServiceProvider
    {
        readonly UITypeEditor _editor;
        object _value;
        Form _dropDown;

        public PickerBase(Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            _editor = (UITypeEditor)TypeDescriptor.GetEditor(t, typeof(UITypeEditor));
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>Gets or sets the value shown and edited.</summary>
        public object Value
        {
            get { return _value; }
            set
            {
                if (!object.Equals(value, _value))
                {
                    _value = value;
                    Invalidate();
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        // the value is painted in place of the list's items
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            var r = e.Bounds;
            if (_value != null && _editor != null && _editor.GetPaintValueSupported())
            {
                var swatch = new Rectangle(r.X + 2, r.Y + 2, r.Height * 3 / 2, r.Height - 5);
                _editor.PaintValue(_value, e.Graphics, swatch);
                e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
                r.X += swatch.Width + 4;
                r.Width -= swatch.Width + 4;
            }
            TextRenderer.DrawText(e.Graphics, _value == null ? string.Empty : TypeDescriptor.GetConverter(_value).ConvertToString(_value),
                Font, r, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        // the drop-down opens the type's editor instead of a list
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (_editor != null)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    DroppedDown = false;
                    Value = _editor.EditValue(this, _value);
                }));
            }
        }

        // IServiceProvider: the editor asks for the service that shows its drop-down
        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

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
            _dropDown.Deactivate += delegate { CloseDropDown(); };
            _dropDown.ShowDialog(this);
            _dropDown.Controls.Remove(control);
            _dropDown.Dispose();
            _dropDown = null;
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            CloseDropDown();
        }

        void CloseDropDown()
        {
            if (_dropDown != null)
                _dropDown.DialogResult = DialogResult.OK;
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }
}
