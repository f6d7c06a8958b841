/*
 * A combo box that runs a DataSourceEditor outside a property grid by serving as its own
 * IServiceProvider and IWindowsFormsEditorService. Opening the combo calls DoDropDown, which
 * passes this picker to the editor's EditValue. The editor then calls back into DropDownControl,
 * which shows the control in a borderless top-most form below or above the combo and pumps
 * messages until that form is no longer active. The result becomes Value, which raises
 * ValueChanged and repaints. Other service requests are forwarded to TypeDescriptorContext, or
 * else to Provider.
 */
using System;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;
using System.Runtime.InteropServices;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.ComponentModel.Design;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class DataSourcePicker : ComboBox, IServiceProvider, IWindowsFormsEditorService
    {
        #region Members

        /// <summary>
        /// Defaults to a DataSourceEditor; the Editor property can replace it.
        /// </summary>
        private UITypeEditor _editor;

        // current half popup form
        private Form _form;

        // Value that we're modifying
        private object _value;

        // support for editing services
        private System.ComponentModel.ITypeDescriptorContext _typeDescriptorContext;
        private System.IServiceProvider _provider;

        /// <summary>
        /// Static, so a drop-down in progress on any picker makes DoDropDown return at once on
        /// every picker until it ends.
        /// </summary>
        static bool s_inDropDown;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Used in the DropDownControl loop to sleep for up to 5 ms while no input is queued,
        /// instead of calling DoEvents in a tight spin.
        /// </summary>
        [DllImport("User32", EntryPoint = "MsgWaitForMultipleObjects")]
        static extern int MsgWaitForMultipleObjects(
            int nCount,
            IntPtr pHandles,
            short bWaitAll,
            int dwMilliseconds,
            int dwWakeMask);

        static readonly System.Drawing.StringFormat s_sf;

        static DataSourcePicker()
        {
            s_sf = new System.Drawing.StringFormat();
            s_sf.Trimming = System.Drawing.StringTrimming.EllipsisWord;
            s_sf.LineAlignment = System.Drawing.StringAlignment.Center;
        }

        /// <summary>
        /// Screen rectangle of the combo. DoDropDown sets it, and DropDownControl uses it to size
        /// and place the popup.
        /// </summary>
        Rectangle _bounds = Rectangle.Empty;
        /// <summary>
        /// ctor
        /// </summary>
        public DataSourcePicker()
        {
            _editor = new DataSourceEditor();
            // The combo has no items of its own. A DropDownList style with fixed owner drawing
            // lets OnDrawItem paint the value text instead.
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            // The popup host is reused for every drop-down. It is auto-sized, borderless, placed
            // by hand, hidden from the taskbar and top-most.
            _form = new Form();
            _form.AutoSize = true;
            _form.AutoSizeMode = AutoSizeMode.GrowOnly;
            _form.StartPosition = FormStartPosition.Manual;
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.ShowInTaskbar = false;
            _form.TopMost = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The current UI type editor value
        /// </summary>
        protected System.Drawing.Design.UITypeEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        /// <summary>
        /// Override to provide a displayable value for the collection.
        /// </summary>
        protected virtual string GetValueAsString()
        {
            // A sited component shows its site name, any other value uses ToString, and null shows
            // the localized None text.
            if (Value == null)
                return Strings.DesignStrings.None;

            if (Value is System.ComponentModel.IComponent && ((System.ComponentModel.IComponent)Value).Site != null)
            {
                return ((System.ComponentModel.IComponent)Value).Site.Name;
            }
            return Value.ToString();
        }

        private EventHandler _valueChanged;

        /// <summary>
        /// If any subscriber throws, the exception is swallowed and every subscriber is removed, so
        /// later changes notify no one.
        /// </summary>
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
                    _valueChanged = null;
                }
            }
        }

        public event EventHandler ValueChanged
        {
            add { _valueChanged += value; }
            remove { _valueChanged -= value; }
        }

        /// <summary>
        /// Gets or sets the value for the collection.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                // This is a reference comparison, so assigning the same object again raises
                // nothing. The repaint is skipped once the control is disposed.
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged();

                    if (!IsDisposed)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Force all PropertyGridView properties to NOT serialize
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeValue()
        {
            return false;
        }
        /// <summary>
        /// Goes through the setter, so it raises ValueChanged when a value was set.
        /// </summary>
        public void ResetValue()
        {
            Value = null;
        }

        /// <summary>
        /// The type descriptor context that relates to this picker
        /// </summary>
        internal System.ComponentModel.ITypeDescriptorContext TypeDescriptorContext
        {
            get { return _typeDescriptorContext; }
            set { _typeDescriptorContext = value; }
        }

        /// <summary>
        /// The type system provider that relates to this picker
        /// </summary>
        internal System.IServiceProvider Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        #endregion Properties

        #region Methods

        #region overrides

        /// <summary>
        /// Draws the value text on every item draw, whatever e.Index is, so the closed combo shows
        /// the current value.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(GetValueAsString(), e.Font, brush, e.Bounds);
            }
            base.OnDrawItem(e);
        }

        /// <summary>
        /// The base is not called here; DoDropDown calls it after capturing the combo's bounds.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            DoDropDown();
        }

        /// <summary>
        /// The getter returns the same string that OnDrawItem paints, not the combo's own text.
        /// </summary>
        public override string Text
        {
            get
            {
                return GetValueAsString();
            }
            set
            {
                base.Text = value;
            }
        }

        #endregion overrides

        #region editing services

        /// <summary>
        /// Brings up the proper dialog type based on the UITypeEditor 
        /// that's passed in.
        /// </summary>
        void DoDropDown()
        {
            // Guard against re-entry: opening again while the editor is up returns immediately.
            if (s_inDropDown)
            {
                return;
            }
            s_inDropDown = true;
            Form parentForm = null;
            try
            {
                // A null Parent throws here, and the catch below swallows it, so no edit takes
                // place.
                parentForm = this.Parent.FindForm();
                _bounds = this.Parent.RectangleToScreen(Bounds);
                base.OnDropDown(EventArgs.Empty);

                // Passing this picker as the provider sends the editor's service requests to
                // GetService below, and its drop-down to DropDownControl.
                Value = _editor.EditValue(_typeDescriptorContext, this, Value);
                // The native list may have opened alongside the popup; it is closed so only the
                // editor's popup remains.
                if (DroppedDown)
                {
                    DroppedDown = false;
                }
                // Switching DrawMode away and back makes the combo redraw with the new value.
                DrawMode = DrawMode.Normal;
                DrawMode = DrawMode.OwnerDrawFixed;

                //in .net3.5 it is\was some oddities in form closing..
                Capture = false;
                return;
            }
            catch (Exception)
            {
                // Any exception during the edit is swallowed. Value keeps whatever it held when
                // the failure occurred.
                return;
            }
            finally
            {
                // The guard is always reset, and activation is handed back to the parent form,
                // which the popup took away.
                s_inDropDown = false;
                if (parentForm != null)
                {
                    parentForm.Activate();
                    parentForm = null;
                }
            }
        }

        #endregion editing services

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            // The picker itself answers for the editor service. Other requests go to the context
            // if it is set, else to Provider, else they return null.
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }

            if (_typeDescriptorContext != null)
            {
                return _typeDescriptorContext.GetService(serviceType);
            }
            else if (_provider != null)
            {
                return _provider.GetService(serviceType);
            }

            return null;
        }

        #endregion

        #region IWindowsFormsEditorService Members

        /// <summary>
        /// Example: the combo spans X 100 to 300 with Top 480 and Bottom 500, in a 1024×768 working
        /// area, and the control is 150×140. The control widens to 200, and the form becomes
        /// 200×140 at (100, 500). If Top were 680 and Bottom 700, then 700+140 exceeds 768, so Y
        /// becomes 680−140 = 540.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            if (control.Width < _bounds.Width) control.Width = _bounds.Width;
            _form.Width = control.Size.Width;
            _form.Height = 140;
            Point location = new Point(_bounds.Right - control.Width, _bounds.Bottom);
            Rectangle workingArea = Screen.GetWorkingArea(this);
            if (_bounds.Bottom + control.Height > workingArea.Bottom)
            {
                // when there's insufficient space below, pop up above
                location.Y = _bounds.Top - _form.Height;
            }
            if (location.Y < 0) location.Y = 0;
            if (_bounds.X + control.Width > workingArea.Right)
            {
                location.X = workingArea.Right - _form.Width;
            }
            if (location.X < 0) location.X = 0;
            _form.Location = location;
            control.Dock = DockStyle.Fill;
            _form.Controls.Add(control);
            _form.Show();

            // Pseudo-modal loop that runs while the popup is the active form. It ends when the
            // user clicks elsewhere, or when CloseDropDown hides the form.
            while (Form.ActiveForm == _form)
            {
                System.Windows.Forms.Application.DoEvents();
                // every 5 ms wake when input is available
                MsgWaitForMultipleObjects(
                    1 /* we need at least one handle */,
                    IntPtr.Zero /* no handles */,
                    0 /* WaitAny */,
                    5 /* dwMilliseconds */,
                    255 /* QS_ALLINPUT */);
            }

            // The control is detached so the editor can reuse it on the next drop-down.
            if (_form.Visible) _form.Hide();
            _form.Controls.Clear();
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            // Called by the editor's handlers when a choice is made. Hiding the form ends the wait
            // loop in DropDownControl.
            if (_form.Visible) _form.Hide();
            _form.Controls.Clear();
        }

        System.Windows.Forms.DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // in some cases, we need to be top most so that we actually get focus (let's see if this is still needed)
            bool currentTopMost = dialog.TopMost;
            dialog.TopMost = true;
            DialogResult retval = dialog.ShowDialog();
            dialog.TopMost = currentTopMost;
            return retval;
        }

        #endregion

        #endregion Methods
    }
}
