/*
 * Binds WinForms editor controls to properties of a design-time ObjectProxy, and lets the
 * borderless floatie be dragged by its caption. Each Hook method subscribes a handler that pushes
 * the control's value through SetValue. SetValue does nothing while the update lock counter is
 * above zero, so FullRefresh can repopulate controls between BeginUpdate and EndUpdate without
 * writing anything back. Properties registered with AddProperty decide whether the reset link is
 * enabled and are the ones ResetValuesToDefault acts on. Dragging runs as a None/Pending/Moving
 * state machine fed by caption and form mouse events, and deactivation closes the form unless an
 * editor is flagged as dropped down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Design.Client.Editors.Common;
using C1.Win.Design.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;

namespace C1.Win.Design.Client.Floaties
{
    public abstract partial class FloatieFormBase
    {
        /// <summary>
        /// Pairs an enum member name with its numeric value so a ComboBox can show Name and bind to
        /// Value.
        /// </summary>
        private class EnumPair
        {
            public EnumPair(string name, ulong value)
            {
                Name = name;
                Value = value;
            }

            public string Name { get; set; }
            public ulong Value { get; set; }
        }

        protected void InitilizeComboBox(string propertyName, ComboBox comboBox)
        {
            InitilizeComboBox(ObjectProxy, propertyName, comboBox);
        }

        /// <summary>
        /// Fills the combo with the enum property's members, minus any member marked Obsolete, and
        /// selects the current value. A null proxy leaves the combo untouched. A missing descriptor
        /// returns after the style is already set to DropDownList. If HookEnumEditor is already
        /// attached, the DataSource and SelectedIndex assignments can fire its handler, which
        /// writes only when UpdateLocked is true.
        /// </summary>
        protected void InitilizeComboBox(ObjectProxy objectProxy, string propertyName, ComboBox comboBox)
        {
            if (objectProxy == null)
            {
                return;
            }

            comboBox.BeginUpdate();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            PropertyDescriptor descriptor = objectProxy.GetProperty(propertyName);
            
            if (descriptor == null)
            {
                comboBox.EndUpdate();
                return;
            }

            EnumProxy enumProxy = objectProxy.GetPropertyValue<EnumProxy>(propertyName);
            // Obsolete members are found by looking up each name by reflection on the descriptor's
            // PropertyType.
            var enumPairValues = enumProxy.GetTypeInfo().NamesToValues
                .Select(x => new EnumPair(x.Key, x.Value))
                .Where(enumValue => !descriptor.PropertyType.GetMember(enumValue.Name)
                .SelectMany(info => info.GetCustomAttributes<ObsoleteAttribute>(false))
                .Any())
                .Distinct()
                .ToArray();

            comboBox.DataSource = enumPairValues;
            // These strings must match the EnumPair property names, or binding fails.
            comboBox.DisplayMember = "Name";
            comboBox.ValueMember = "Value";
            comboBox.EndUpdate();

            // If no pair's name matches the current value's text, FirstOrDefault yields null,
            // IndexOf returns -1, and SelectedIndex -1 clears the selection.
            int index = Array.IndexOf(enumPairValues, enumPairValues.FirstOrDefault(x => x.Name == enumProxy.ToString()));
            comboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Resets each registered property through its descriptor. Entries whose property cannot be
        /// found are skipped inside ResetValue.
        /// </summary>
        protected virtual void ResetValuesToDefault()
        {
            foreach (KeyValuePair<string, ObjectProxy> p in Properties)
            {
                ResetValue(p.Value, p.Key);
            }
        }

        /// <summary>
        /// Override to copy proxy values into the controls. FullRefresh calls it under the update
        /// lock, so control change events raised here do not write back.
        /// </summary>
        protected virtual void RefreshControlsValues()
        {
        }

        /// <summary>
        /// True when at least one registered property can be reset, and false when none are
        /// registered. FullRefresh uses this to enable the reset link.
        /// </summary>
        protected virtual bool RefreshControlsState()
        {
            return Properties.Any(p => CanResetValue(p.Value, p.Key));
        }

        protected virtual void FullRefresh()
        {
            BeginUpdate();
            RefreshControlsValues();
            LinkResetToDefault.Enabled = RefreshControlsState();
            EndUpdate();
        }

        /// <summary>
        /// Ignores clicks that arrive while a refresh holds the lock.
        /// </summary>
        private void LinkResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (UpdateLocked)
            {
                return;
            }

            ResetValuesToDefault();
            FullRefresh();
        }

        /// <summary>
        /// Reports false when the proxy has no property with this name.
        /// </summary>
        private bool CanResetValue(ObjectProxy objectProxy, string propertyName)
        {
            var descriptor = objectProxy.GetProperty(propertyName);

            if (descriptor == null)
            {
                return false;
            }

            return descriptor.CanResetValue(objectProxy);
        }

        private void ResetValue(ObjectProxy objectProxy, string propertyName)
        {
            var descriptor = objectProxy.GetProperty(propertyName);

            if (descriptor == null)
            {
                return;
            }

            descriptor.ResetValue(objectProxy);
        }

        protected void HookEnumEditor(ComboBox comboBox, string property, ObjectProxy objectProxy = null)
        {
            // The proxy is resolved each time the event fires, so a null argument falls back to
            // the form's ObjectProxy as it stands then. SelectedValue is the bound EnumPair.Value,
            // a ulong.
            comboBox.SelectedIndexChanged += (s, e) => SetValue((objectProxy ?? ObjectProxy), property, comboBox.SelectedValue);
        }

        protected void HookBoolEditor(CheckBox checkBox, string property, ObjectProxy objectProxy = null)
        {
            checkBox.CheckedChanged += (s, e) => SetValue((objectProxy ?? ObjectProxy), property, checkBox.Checked);
        }

        /// <summary>
        /// By default converts the decimal to T. For example, 3m becomes int 3, and Convert rounds
        /// 2.5m to int 2 (round-half-to-even). Overrides receive the proxy argument exactly as
        /// passed to HookNumericEditor, so it may be null.
        /// </summary>
        protected virtual T ValidateNumericValue<T>(NumericUpDown numeric, string property, ObjectProxy objectProxy)
        {
            return (T)Convert.ChangeType(numeric.Value, typeof(T));
        }

        protected void HookNumericEditor<T>(NumericUpDown numeric, string property, ObjectProxy objectProxy = null)
        {
            numeric.ValueChanged += (s, e) => SetValue((objectProxy ?? ObjectProxy), property, ValidateNumericValue<T>(numeric, property, objectProxy));
        }

        protected void HookPickerEditor<T>(PickerBase<T> picker, string property, ObjectProxy objectProxy = null)
        {
            picker.ValueChanged += (s, e) => SetValue((objectProxy ?? ObjectProxy), property, picker.Value);
            // While the picker's drop-down is open, these flags stop OnDeactivate from closing the
            // form.
            picker.DropDown += (s, e) => _editorDroppedDown = true;
            picker.DropDownClosed += (s, e) => _editorDroppedDown = false;
        }

        protected void HookTextEditor(TextBox textBox, string property, ObjectProxy objectProxy = null)
        {
            // Enter commits the text immediately. Validated commits again when focus leaves, so
            // the same text can be written twice.
            textBox.KeyPress += (s, e) =>
            {
                if (e.KeyChar == '\r')
                {
                    SetValue((objectProxy ?? ObjectProxy), property, textBox.Text);
                }
            };
            textBox.Validated += (s, e) => SetValue((objectProxy ?? ObjectProxy), property, textBox.Text);
        }

        protected void HookSizeEditor(NumericUpDown numeric, string property, string subProperty, ObjectProxy objectProxy = null)
        {
            // Size is a struct, so the handler reads the current value, changes one component and
            // writes the whole value back. For example, with 100x50 and "Height" set to 80, it
            // writes 100x80. Any subProperty other than "Width" edits Height, and the (int) cast
            // truncates 12.7 to 12.
            numeric.ValueChanged += (s, e) =>
            {
                var proxy = (objectProxy ?? ObjectProxy);
                var size = GetValue<Size>(proxy, property);
                if (subProperty == "Width")
                {
                    size.Width = (int)numeric.Value;
                }
                else
                {
                    size.Height = (int)numeric.Value;
                }

                SetValue(proxy, property, size);
            };
        }

        protected void HookPointEditor(NumericUpDown numeric, string property, string subProperty, ObjectProxy objectProxy = null)
        {
            // Same read-modify-write as the size editor. Any subProperty other than "X" edits Y.
            numeric.ValueChanged += (s, e) =>
            {
                var proxy = (objectProxy ?? ObjectProxy);
                var point = GetValue<Point>(proxy, property);
                if (subProperty == "X")
                {
                    point.X = (int)numeric.Value;
                }
                else
                {
                    point.Y = (int)numeric.Value;
                }
                SetValue(proxy, property, point);
            };
        }

        protected void HookPaddingEditor(NumericUpDown numeric, string property, string subProperty, ObjectProxy objectProxy = null)
        {
            numeric.ValueChanged += (s, e) =>
            {
                var proxy = (objectProxy ?? ObjectProxy);
                var padding = GetValue<Padding>(proxy, property);
                // "All" overwrites all four sides. An unrecognised name writes the padding back
                // unchanged.
                switch (subProperty)
                {
                    case "Left":
                        padding.Left = (int)numeric.Value;
                        break;
                    case "Right":
                        padding.Right = (int)numeric.Value;
                        break;
                    case "Top":
                        padding.Top = (int)numeric.Value;
                        break;
                    case "Bottom":
                        padding.Bottom = (int)numeric.Value;
                        break;
                    case "All":
                        padding.All = (int)numeric.Value;
                        break;
                }
                SetValue(proxy, property, padding);
            };
        }

        /// <summary>
        /// A counter rather than a flag, so nested BeginUpdate/EndUpdate pairs work. The form stays
        /// locked until every BeginUpdate has been matched.
        /// </summary>
        protected bool UpdateLocked
        {
            get
            {
                return _lockCount > 0;
            }
        }

        protected virtual void BeginUpdate()
        {
            _lockCount++;
        }

        protected virtual void EndUpdate()
        {
            _lockCount--;
        }

        #region get/set values

        protected T GetValue<T>(string propertyName)
        {
            return GetValue<T>(ObjectProxy, propertyName);
        }

        /// <summary>
        /// Turns the remote font proxy into a local Font through its FontAspect. Returns null when
        /// there is no proxy or the property value is null.
        /// </summary>
        protected Font GetFont(string propertyName)
        {
            if (ObjectProxy == null)
            {
                return null;
            }

            ObjectProxy fontProxy = ObjectProxy.GetPropertyValue<ObjectProxy>(propertyName);

            return fontProxy == null ? null : fontProxy.ToObjectProxy().GetAspect<FontAspect>().AsFont();
        }

        /// <summary>
        /// Returns the raw numeric enum value, or 0 when there is no proxy.
        /// </summary>
        protected ulong GetEnum(string propertyName)
        {
            if (ObjectProxy == null)
            {
                return 0;
            }

            return ObjectProxy.GetPropertyValue<EnumProxy>(propertyName).Value;
        }

        protected System.Windows.Forms.Cursor GetCursor(string propertyName)
        {
            if (ObjectProxy == null)
            {
                return null;
            }

            ObjectProxy cursorProxy = ObjectProxy.GetPropertyValue<ObjectProxy>(propertyName);
            
            return cursorProxy == null ? null : cursorProxy.ToObjectProxy().GetAspect<CursorAspect>().AsCursor();
        }

        protected Icon GetIcon(string propertyName)
        {
            if (ObjectProxy == null)
            {
                return null;
            }

            ObjectProxy iconProxy = ObjectProxy.GetPropertyValue<ObjectProxy>(propertyName);

            return iconProxy == null ? null : iconProxy.ToObjectProxy().GetAspect<IconAspect>().AsIcon();
        }

        protected Image GetImage(string propertyName)
        {
            if (ObjectProxy == null)
            {
                return null;
            }

            ObjectProxy imageProxy = ObjectProxy.GetPropertyValue<ObjectProxy>(propertyName);

            return imageProxy == null ? null : imageProxy.ToObjectProxy().GetAspect<ImageAspect>().AsImage();
        }

        /// <summary>
        /// Returns default(T) without a proxy, for example Size.Empty for Size or null for
        /// reference types.
        /// </summary>
        protected T GetValue<T>(ObjectProxy objectProxy, string propertyName)
        {
            if (objectProxy == null)
            {
                return default(T);
            }

            return objectProxy.GetPropertyValue<T>(propertyName);
        }

        /// <summary>
        /// The checks run in order. An enum-proxy property type wins first, then Font and Image
        /// values are wrapped in proxies, then a Cursor value is wrapped only if the property's
        /// type name is Cursor. Anything else is passed as it is. Any exception is caught and
        /// dropped, including one from a null proxy or an unknown property name, so the caller
        /// never sees a failure.
        /// </summary>
        protected void SetValue<T>(ObjectProxy objectProxy, string propertyName, T value)
        {
            try
            {
                if (UpdateLocked)
                    return;

                var prop = objectProxy.GetProperty(propertyName);

                if (prop.PropertyType.IsEnumProxyType())
                {
                    // The value is widened to ulong and tagged with the property's type identity.
                    // A negative value makes Convert.ToUInt64 throw, and the catch below absorbs
                    // it.
                    EnumProxy enumProxy = EnumProxy.Create(Convert.ToUInt64(value), prop.GetTypeIdentity(), objectProxy.Client);
                    objectProxy.SetPropertyValue(propertyName, enumProxy);
                    return;
                }

                if (value is Font font)
                {
                    ObjectProxy fontProxy = FontProxy.Create(font, objectProxy.Client);
                    objectProxy.SetPropertyValue(propertyName, fontProxy);
                    return;
                }

                if (value is Image image)
                {
                    ObjectProxy imageProxy = ImageProxy.Create(image, objectProxy.Client);
                    objectProxy.SetPropertyValue(propertyName, imageProxy);
                    return;
                }

                // Compares full type names, because the property's type is identified remotely
                // rather than as a local Type.
                if (prop.GetTypeIdentity().FullName == typeof(System.Windows.Forms.Cursor).FullName)
                {
                    if (value is System.Windows.Forms.Cursor cursor)
                    {
                        ObjectProxy cursorProxy = CursorProxy.Create(cursor, objectProxy.Client);
                        objectProxy.SetPropertyValue(propertyName, cursorProxy);
                        return;
                    }
                }

                objectProxy.SetPropertyValue(propertyName, value);

            } catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        protected void SetValue<T>(string propertyName, T value)
        {
            SetValue(ObjectProxy, propertyName, value);
        }

        #endregion

        #region moving

        /// <summary>
        /// _moveAnchor holds the last screen cursor position, so each move applies only the change
        /// since the previous event.
        /// </summary>
        private Moving _moving;
        private Point _moveAnchor = Point.Empty;

        /// <summary>
        /// A press only arms the drag (Pending). Nothing changes until the first move with the left
        /// button held, and a press during an active drag is ignored.
        /// </summary>
        private void CustomMoveBegin()
        {
            if (_moving == Moving.None)
            {
                _moving = Moving.Pending;
                _moveAnchor = Cursor.Position;
            }
        }

        private void CustomMove()
        {
            if (_moving != Moving.None)
            {
                // If the left button was released without a MouseUp reaching this form, this check
                // ends the drag.
                if (MouseButtons != MouseButtons.Left)
                {
                    CustomMoveEnd();
                }
                else
                {
                    // On the first real move the form dims and captures the mouse, so move and up
                    // events keep coming even once the cursor leaves the caption.
                    if (_moving == Moving.Pending)
                    {
                        _moving = Moving.Moving;
                        Opacity = MoveOpacity;
                        Capture = true;
                    }

                    // For example, anchor (100,100) and cursor (105,98) give dx 5 and dy -2. The
                    // form shifts by that amount and the anchor becomes (105,98).
                    Point d = Cursor.Position;
                    int dx = d.X - _moveAnchor.X;
                    int dy = d.Y - _moveAnchor.Y;
                    _moveAnchor = d;

                    d = this.Location;
                    d.Offset(dx, dy);
                    this.Location = d;
                }
            }
        }

        /// <summary>
        /// Releases capture, restores full opacity and clears the state. Calling it when no drag is
        /// in progress does nothing.
        /// </summary>
        private void CustomMoveEnd()
        {
            if (_moving != Moving.None)
            {
                Capture = false;
                if (Opacity != 1)
                {
                    Opacity = 1;
                }

                _moveAnchor = Point.Empty;
                _moving = Moving.None;
            }
        }

        private void Mover_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CustomMoveBegin();
            }
        }

        private void Mmover_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMove();
        }

        private void Mover_MouseUp(object sender, MouseEventArgs e)
        {
            CustomMoveEnd();
        }

        /// <summary>
        /// While the form holds capture, mouse events arrive here instead of at the caption
        /// controls, so these overrides continue or finish a drag that started on the caption.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            CustomMoveEnd();
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CustomMove();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            CustomMoveEnd();
        }

        #endregion

        /// <summary>
        /// Once OnClosing has set _closing, further clicks do not call Close again.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (_closing)
            {
                return;
            }

            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _closing = true;
            base.OnClosing(e);
        }

        /// <summary>
        /// Win32 window style bits for a thin border and a popup window. They are OR-ed into the
        /// base style so the borderless form still gets a frame.
        /// </summary>
        private const int WS_BORDER = 0x00800000;
        private const int WS_POPUP = unchecked((int)0x80000000);

        protected override CreateParams CreateParams
        {
            get
            {
                var p = base.CreateParams;
                p.Style |= WS_BORDER;
                p.Style |= WS_POPUP;
                return p;
            }
        }

        /// <summary>
        /// Derived forms call these around modal dialogs, so that losing focus to the dialog does
        /// not close the floatie.
        /// </summary>
        protected void DialogShown()
        {
            _editorDroppedDown = true;
        }

        protected void DialogClosed()
        {
            _editorDroppedDown = false;
        }

        /// <summary>
        /// Closes the floatie when another window takes activation, unless a picker drop-down or
        /// dialog is flagged as open.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (!_editorDroppedDown)
            {
                Close();
            }
        }
    }
}
