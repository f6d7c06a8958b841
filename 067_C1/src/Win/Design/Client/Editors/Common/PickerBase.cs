/*
 * A designer combo box that edits a typed value through a UITypeEditor instead of a list.
 * DoDropDown runs on entry when typing is not allowed, or on drop-down when it is, and calls the
 * editor's EditValue with this control as the service provider. When the editor asks GetService
 * for IWindowsFormsEditorService it gets this control, so DropDownControl hosts the editor's
 * control in a borderless topmost form under the combo and blocks until that form loses
 * activation. The result is assigned back to Value, which raises ValueChanged and repaints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using C1.Win.Design.Client.Util;
using C1.Util.Win;
using System.Drawing.Design;

namespace C1.Win.Design.Client.Editors.Common
{
    [DefaultEvent("ValueChanged")]
    public class PickerBase<T> : ComboBox, IWindowsFormsEditorService, IServiceProvider
    {
        /// <summary>
        /// Switches to the owner-drawn DropDown style and builds the hidden host form: topmost,
        /// borderless, kept off the taskbar and placed manually, and filled by a bordered panel
        /// that receives the editor control.
        /// </summary>
        public PickerBase(System.Drawing.Design.UITypeEditor editor, bool allowTyping)
        {
            Editor = editor;
            _allowTyping = allowTyping;

            base.DropDownStyle = ComboBoxStyle.DropDown;
            base.DrawMode = DrawMode.OwnerDrawFixed;

            _form = new Form();
            _form.StartPosition = FormStartPosition.Manual;
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.ShowInTaskbar = false;
            _form.TopMost = true;

            _controlParent = new Panel();
            _controlParent.BorderStyle = BorderStyle.FixedSingle;
            _controlParent.Dock = DockStyle.Fill;

            _form.Controls.Add(_controlParent);
        }

        private Form _form;
        private Panel _controlParent;
        private static readonly StringFormat _stringFormat = new StringFormat() { Trimming = StringTrimming.EllipsisWord, LineAlignment = StringAlignment.Center };

        private T _value;
        /// <summary>
        /// The combo's screen rectangle, captured in DoDropDown and used by DropDownControl to size
        /// and place the drop-down.
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;
        private bool _allowTyping = true;
        private ITypeDescriptorContext _typeDescriptorContext;
        private Form _parentForm;
        /// <summary>
        /// Static in a generic type, so the flag is shared by every picker with the same T; while
        /// one of them is editing, DoDropDown on another returns at once.
        /// </summary>
        private static bool s_inDropDown;
        private EventHandler _valueChanged;
     
        protected System.Drawing.Design.UITypeEditor Editor { get; set; }

        protected virtual string GetValueAsString()
        {
            if (Value != null)
                return Value.ToString();
            return string.Empty;
        }

        /// <summary>
        /// A handler that throws ends notification: the exception is swallowed and every subscriber
        /// is detached, so later changes raise no event.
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

        // Occurs when the Value property value changes.
        public event EventHandler ValueChanged
        {
            add { _valueChanged += value; }
            remove { _valueChanged -= value; }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // Only a real change, compared with EqualityComparer<T>.Default, raises
                // ValueChanged and repaints; the repaint is skipped once the control is disposed,
                // and any exception it throws is ignored.
                if (!EqualityComparer<T>.Default.Equals(_value, value))
                {
                    _value = value;
                    OnValueChanged();
                    try
                    {
                        if (!IsDisposed)
                            Invalidate();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// By default a null value is not serialized and a reset sets default(T); integer pickers
        /// such as ImageIndexPicker override this pair.
        /// </summary>
        public virtual bool ShouldSerializeValue()
        {
            return Value != null;
        }

        public virtual void ResetValue()
        {
            Value = default(T);
        }

		/// <summary>
		/// Without this call the context passed to EditValue is null, and GetService can return
		/// only the editor service itself.
		/// </summary>
		public void InitilizeTypeDescriptorContext(object instance, PropertyDescriptor propertyDescriptor, ComponentDesigner designer, IServiceProvider serviceProvider)
        {
            _typeDescriptorContext = new TypeDescriptorContextImpl(instance, propertyDescriptor, designer, serviceProvider);
        }

        /// <summary>
        /// Each item is drawn with the current Value as text, whatever the item index.
        /// </summary>
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            using (SolidBrush backgroundBrush = new SolidBrush(e.BackColor))
            using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
            using (Pen border = new Pen(e.ForeColor))
            {
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                e.Graphics.DrawString(GetValueAsString(), Font, textBrush, e.Bounds);
            }
        }

        protected override void OnEnter(System.EventArgs e)
        {
            // if not allowed to type, press arrow button to display editor...
            if (!_allowTyping)
            {
                DoDropDown();
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (_allowTyping)
            {
                DoDropDown();
            }
        }

		protected override void CreateHandle()
		{
			try
			{
				base.CreateHandle();
			}
			catch { }
		}

        private void DoDropDown()
        {
            if (s_inDropDown)
            {
                return;
            }
            s_inDropDown = true;
            try
            {
                // The parent form is kept so that it can be reactivated in the finally block after
                // the host form or a dialog has taken activation.
                _parentForm = Parent.FindForm();
                _bounds = Parent.RectangleToScreen(Bounds);

                // Raise the DropDown event to make sure the designer has a chance to show/hide properties on demand:
                base.OnDropDown(EventArgs.Empty);

                // EditValue blocks while the editor shows its drop-down or dialog through this
                // service, so Value is assigned only after the user finishes.
                Value = (T)Editor.EditValue(_typeDescriptorContext, this, Value);

                // refresh
                DrawMode = DrawMode.Normal;
                DrawMode = DrawMode.OwnerDrawFixed;

                // NOTE: this can get annoying when the delegate calls a modal form, restore focus to this property grid entry
                if (DroppedDown)
                {
                    DroppedDown = false;
                }
                // Releases mouse capture and raises DropDownClosed to pair with the DropDown event
                // raised above.
                Capture = false;
                base.OnDropDownClosed(EventArgs.Empty);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs even when the editor throws, because the exception is swallowed above, so
                // the reentrancy flag is always cleared.
                s_inDropDown = false;
                if (_parentForm != null)
                {
                    _parentForm.Activate();
                    _parentForm = null;
                }
            }
        }

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            // Returns this control for the editor service, so editors show their UI through
            // DropDownControl and ShowDialog below; other services come from the descriptor
            // context.
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            if (_typeDescriptorContext != null)
            {
                return _typeDescriptorContext.GetService(serviceType);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Widens the control to at least the combo's width and adds two pixels each way for the
        /// panel border, then right-aligns it under the combo. For example, combo bounds 100..300
        /// with bottom 220 and a 250x150 control give a 252x152 form at (50, 220).
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            // always show as wide as the property value portion of the grid
            if (control.Width < _bounds.Width)
            {
                control.Width = _bounds.Width;
            }

            _form.ClientSize = new Size(control.Width + 2, control.Height + 2);

            Point dropDownLocation = new Point(_bounds.Right - control.Width, _bounds.Bottom);
            Rectangle desktopRect = Screen.GetWorkingArea(this);
            // If the drop-down does not fit below, it flips above the combo; it is then clamped to
            // the top and left edges, and shifted left when it would pass the working area's right
            // edge.
            if ((_bounds.Bottom + control.Height) > desktopRect.Bottom)
            {
                dropDownLocation.Y = _bounds.Top - _form.Height;
            }
            if (dropDownLocation.Y < 0)
            {
                dropDownLocation.Y = 0;
            }
            if ((_bounds.X + control.Width) > desktopRect.Right)
            {
                dropDownLocation.X = desktopRect.Right - _form.Width;
            }
            if (dropDownLocation.X < 0)
            {
                dropDownLocation.X = 0;
            }

            _form.Location = dropDownLocation;


            control.Dock = DockStyle.Fill;
            control.Visible = true;
            _controlParent.Controls.Add(control);
            _form.Show();
            // Acts as a modal loop: it pumps messages and waits briefly for input until the host
            // form stops being active, either through CloseDropDown hiding it or through the user
            // activating another window.
            while (Form.ActiveForm == _form)
            {
                Application.DoEvents();
                Win32.MsgWaitForMultipleObjects(1, System.IntPtr.Zero, 0, 5, 255);
            }
            if (_form.Visible)
            {
                _form.Hide();
            }
            // Detaches the editor control from the panel so that the editor can host it again on
            // the next drop-down.
            _controlParent.Controls.Clear();
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            if (_form.Visible)
            {
                _form.Hide();
            }
            _controlParent.Controls.Clear();
        }

        /// <summary>
        /// The dialog is made topmost so that it stays above the topmost host form, and its setting
        /// is restored after it closes.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            bool topmost = dialog.TopMost;
            dialog.TopMost = true;
            DialogResult result = dialog.ShowDialog();
            dialog.TopMost = topmost;
            return result;
        }

		private void _form_Deactivate(object sender, EventArgs e)
		{
			((IWindowsFormsEditorService)this).CloseDropDown();
		}
    }
}
