/*
 * Provides an owner-drawn combo box that shows a data source value and opens DataSourceEditor in
 * place of its own list. The control serves as its own service provider and editor service. When
 * the editor asks for IWindowsFormsEditorService it gets this control, so DropDownControl shows
 * the editor's tree in a borderless topmost form placed under the combo box. It then pumps
 * messages until that form loses activation. The value the editor returns is stored in Value,
 * which raises ValueChanged and repaints the box. Other services are forwarded to the descriptor
 * context or, failing that, to the provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using SmartAssembly.Attributes;

using System.Runtime.InteropServices;

namespace C1.Win.MisaVia.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType] 
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]  
    internal class DataSourcePicker : ComboBox, IServiceProvider, IWindowsFormsEditorService
    {
        [DllImport("User32")]
        static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles,
            short bWaitAll, int dwMilliseconds, int dwWakeMask);

        private Rectangle _bounds = Rectangle.Empty;
        private UITypeEditor _editor;
        private Form _form;
        private object _value = null;
        private ITypeDescriptorContext _typeDescriptorContext;
        private IServiceProvider _provider;
        /// <summary>
        /// Static, so while one picker is dropped down, a drop-down request from any picker is
        /// ignored.
        /// </summary>
        private static bool s_inDropDown = false;
        private static readonly StringFormat s_sf;
        static DataSourcePicker()
        {
            s_sf = new StringFormat();
            s_sf.Trimming = StringTrimming.EllipsisWord;
            s_sf.LineAlignment = StringAlignment.Center;
        }
        public DataSourcePicker()
        {
            _editor = new DataSourceEditor();
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;

            _form = new Form();
            _form.AutoSize = true;
            _form.AutoSizeMode = AutoSizeMode.GrowOnly;
            // The Form will have the appearance and feel of a dropdown.
            _form.StartPosition = FormStartPosition.Manual;
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.ShowInTaskbar = false;
            _form.TopMost = true;
        }
        protected UITypeEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }
        /// <summary>
        /// For example, a sited component named dataSet1 shows as "dataSet1", null shows the
        /// localized None text, and any other object shows its ToString result.
        /// </summary>
        protected virtual string GetValueAsString()
        {
            if (Value == null)
            {
                return C1.Win.MisaVia.Localization.DesignStrings.Misc.None;
            }

            if (Value is IComponent && ((IComponent)Value).Site != null)
            {
                return ((IComponent)Value).Site.Name;
            }

            return Value.ToString();
        }
        protected virtual void OnValueChanged()
        {
            if (_valueChanged != null)
            {
                try
                {
                    _valueChanged(this, EventArgs.Empty);
                }
                catch
                {
                    // If any handler throws, every subscriber is dropped and the exception is
                    // swallowed.
                    _valueChanged = null;
                }
            }
        }
        private EventHandler _valueChanged;
        public event EventHandler ValueChanged
        {
            add 
            {
                _valueChanged += value; 
            }
            remove 
            {
                _valueChanged -= value; 
            }
        }
        public object Value
        {
            get { return _value; }
            set
            {
                // The comparison is by reference, so assigning the same object again raises no
                // event.
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged();
                    if (!IsDisposed)
                    {
                        Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// By naming convention, the designer finds this pair for the Value property: Value is
        /// never serialized, and a reset sets it to null.
        /// </summary>
        public bool ShouldSerializeValue()
        {
            return false;
        }
        public void ResetValue()
        {
            Value = null;
        }
        internal ITypeDescriptorContext TypeDescriptorContext
        {
            get { return _typeDescriptorContext; }
            set { _typeDescriptorContext = value; }
        }

        internal IServiceProvider Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                // The current value's text is drawn for every item, so the box always shows Value,
                // whatever the item list holds.
                e.Graphics.DrawString(GetValueAsString(), e.Font, brush, e.Bounds);
            }
            base.OnDrawItem(e);
        }
        protected override void OnDropDown(EventArgs e)
        {
            // Base OnDropDown is called from DoDropDown instead, so the DropDown event is raised
            // once, inside the reentry guard.
            DoDropDown();
        }
        public override string Text
        {
            get { return GetValueAsString(); } 
            set { base.Text = value; }
        }

        private void DoDropDown()
        {
            if (s_inDropDown)
            {
                return;
            }
            s_inDropDown = true;
            Form f = null;
            try
            {
                f = Parent.FindForm();
                // The screen rectangle of the combo box is stored for DropDownControl, which
                // positions the drop-down form from it.
                _bounds = Parent.RectangleToScreen(Bounds);
                base.OnDropDown(EventArgs.Empty);
                // Passing this as the provider means the editor's service lookup returns this
                // control, so the editor's drop-down runs through DropDownControl below.
                Value = _editor.EditValue(_typeDescriptorContext, this, Value);
                if (DroppedDown)
                {
                    DroppedDown = false;
                }
                DrawMode = DrawMode.Normal;
                DrawMode = DrawMode.OwnerDrawFixed;
                // Mouse capture is released so the combo box does not keep receiving mouse input
                // after the editor closes.
                Capture = false;
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                s_inDropDown = false;

                // The finally block clears the guard and reactivates the parent form, which the
                // topmost drop-down form had taken activation from.
                if (f != null)
                {
                    f.Activate();
                    f = null;
                }
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }

            // When a descriptor context is set, it answers every other request, and the provider
            // is not consulted even if the context returns null.
            if (_typeDescriptorContext != null)
            {
                return _typeDescriptorContext.GetService(serviceType);
            }
            if (_provider != null)
            {
                return _provider.GetService(serviceType);
            }
            return null;
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            // The form can't be sized smaller than the parent that created it.
            if (control.Width < _bounds.Width)
            {
                // The drop-down is at least as wide as the combo box; for example, a 150-pixel
                // control under a 200-pixel box is widened to 200.
                control.Width = _bounds.Width;
            }
            _form.Width = control.Size.Width;
            // The form height is fixed at 140 whatever the control's height.
            _form.Height = 140;

            // The drop-down is right-aligned with the combo box and placed just below it; with
            // bounds X 100, Right 300 and Bottom 220 and a 200-pixel control, the form opens at
            // (100, 220).
            Point p = new Point(_bounds.Right - control.Width, _bounds.Bottom);

            Rectangle rectWorkingArea = Screen.GetWorkingArea(this);

            // Check to see if we are off the bottom of the screen, if so, flip us upwards
            if ((_bounds.Bottom + control.Height) > rectWorkingArea.Bottom)
            {
                // When the control would pass the working area's bottom, the form is moved above
                // the box, at Top minus 140.
                p.Y = _bounds.Top - _form.Height;
            }
            // Check to see if we are off the top of the screen now, if so, put us back
            if (p.Y < 0)
            {
                p.Y = 0;
            }

            // See if we are off the right side of the screen, if so, push ourselves back left.
            if ((_bounds.X + control.Width) > rectWorkingArea.Right)
            {
                // The form is pushed left so its right edge meets the working area's right edge.
                p.X = rectWorkingArea.Right - _form.Width;
            }

            // Also make sure we are at least within the influence of the left side of the screen
            if (p.X < 0)
            {
                p.X = 0;
            }
            _form.Location = p;

            // Now place the control on the form at the default position, fill it up etc.
            control.Dock = DockStyle.Fill;
            _form.Controls.Add(control);

            _form.Show();

            // The loop runs until the form loses activation, either because CloseDropDown hid it
            // from a selection handler or because the user activated another window.
            while (Form.ActiveForm == _form)
            {
                Application.DoEvents();
                
                // The thread waits up to 5 ms for a message between pumps.
                MsgWaitForMultipleObjects(1, IntPtr.Zero, 0, 5, ( int )0xFF);
            }

            if (_form.Visible)
            {
                _form.Hide();
            }
            // The hosted control is removed each time, so the editor can place its control on this
            // form again on the next drop-down.
            _form.Controls.Clear();
        }
        void IWindowsFormsEditorService.CloseDropDown()
        {
            if (_form.Visible)
            {
                _form.Hide();
            }
            _form.Controls.Clear();
        }
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            bool fTopMost = dialog.TopMost;
            // The dialog is made topmost while shown so it can appear above the topmost drop-down
            // form, and its own setting is restored afterwards.
            dialog.TopMost = true;
            DialogResult ret = dialog.ShowDialog();
            dialog.TopMost = fTopMost;
            return ret;
        }
    }
}
