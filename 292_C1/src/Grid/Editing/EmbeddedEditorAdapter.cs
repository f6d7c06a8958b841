/*
 * Wraps any WinForms control so the grid can drive it as a cell editor through one fixed set of
 * calls. The constructor looks up, by reflection, eight optional methods with fixed names and
 * signatures, either on the control's own type or on an interface named IC1EmbeddedEditor that it
 * implements. Each editing call invokes the matching method when it was found. When the method is
 * missing or the invocation throws, the call falls back to plain Control behavior such as Text,
 * Bounds or type-based defaults for TextBox, ComboBox and DateTimePicker. Selection, show/hide,
 * focus and message helpers act on the wrapped control directly, with character messages routed to
 * a focused child or to the control itself.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Resources;

using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
    internal class EmbeddedEditorAdapter
    {
        /// <summary>
        /// Win32 message ids sent by SendCharMessage and SendEditorMessage.
        /// </summary>
        private const int WM_CHAR = 0x0102;
        private const int WM_IME_CHAR = 0x0286;

        /// <summary>
        /// The wrapped editor control; every call is forwarded to it, either directly or through
        /// the reflected methods below.
        /// </summary>
        private Control controlObject;
        /// <summary>
        /// Set from the ArrowProcessing entry of the context in Initialize, and passed only to the
        /// TextBox overload of GridEditor.NormeRelKeyDownFinishEdit.
        /// </summary>
        private bool arrowProcessing;
        /// <summary>
        /// Optional hooks resolved once in the constructor; a null field means the control has no
        /// such method or its return type did not match, and the matching call uses its fallback
        /// instead.
        /// </summary>
        private MethodInfo NormeRelInitialize;
        private MethodInfo NormeRelGetValue;
        private MethodInfo NormeRelSetValue;
        private MethodInfo NormeRelGetStyle;
        private MethodInfo NormeRelValueIsValid;
        private MethodInfo NormeRelUpdateBounds;
        private MethodInfo NormeRelKeyDownFinishEdit;
        private MethodInfo NormeRelFormat;

        internal EmbeddedEditorAdapter(Control Control)
        {
            // Parameter type lists must match the hook signatures exactly, because GetMethod with
            // a Type[] selects only an overload with those parameter types.
            Type[] initializeParameters = new Type[2];
            initializeParameters[0] = typeof(Object);
            initializeParameters[1] = typeof(IDictionary);
            
            Type[] getValueParameters = new Type[0];
            
            Type[] setValueParameters = new Type[1];
            setValueParameters[0] = typeof(Object);
            
            Type[] getUITypeEditorEditStyleParameters = new Type[0];
            
            Type[] getBoolParameters = new Type[0];
            
            Type[] setBoundsParameters = new Type[1];
            setBoundsParameters[0] = typeof(Rectangle);
            
            Type[] keyDownFinishEditParameters = new Type[1];
            keyDownFinishEditParameters[0] = typeof(KeyEventArgs);

            Type[] formatParameters = new Type[2];
            formatParameters[0] = typeof(Object);
            formatParameters[1] = typeof(string);
            
            // controlObject must be assigned before the lookups below, since
            // GetEmbeddedEditorMethod reflects over its runtime type.
            controlObject = Control;
            NormeRelInitialize = GetEmbeddedEditorMethod("NormeRelInitialize", typeof(void), initializeParameters);
            NormeRelGetValue = GetEmbeddedEditorMethod("NormeRelGetValue", typeof(Object), getValueParameters);
            NormeRelSetValue = GetEmbeddedEditorMethod("NormeRelSetValue", typeof(void), setValueParameters);
            NormeRelGetStyle = GetEmbeddedEditorMethod("NormeRelGetStyle", typeof(UITypeEditorEditStyle), getUITypeEditorEditStyleParameters);
            NormeRelValueIsValid = GetEmbeddedEditorMethod("NormeRelValueIsValid", typeof(Boolean), getBoolParameters);
            NormeRelUpdateBounds = GetEmbeddedEditorMethod("NormeRelUpdateBounds", typeof(void), setBoundsParameters);
            NormeRelKeyDownFinishEdit = GetEmbeddedEditorMethod("NormeRelKeyDownFinishEdit", typeof(bool), keyDownFinishEditParameters);
            NormeRelFormat = GetEmbeddedEditorMethod("NormeRelFormat", typeof(String), formatParameters);
        }

        /// <summary>
        /// Hands the initial value and context to the control's hook, then pushes the value through
        /// UpdateText; if the hook is missing or anything on that path throws, the value's string
        /// form (empty for null) is written to Text instead.
        /// </summary>
        public void Initialize(object value, IDictionary context)
        {
            // Read before anything else, so it is set even when the control has no hook;
            // GetDictionaryValue gives false when the entry is absent or null.
            arrowProcessing = (bool)GetDictionaryValue(context, "ArrowProcessing", false);
            if (NormeRelInitialize != null)
            {
                try
                {
                    object[] parameters = new object[2];
                    parameters[0] = value;
                    parameters[1] = context;
                    NormeRelInitialize.Invoke(controlObject, parameters);
                    UpdateText(value);
                }
                catch
                {
                    controlObject.Text = (value != null ? value.ToString() : string.Empty);
                } 
            }
            else
                controlObject.Text = (value != null ? value.ToString() : string.Empty);
        }
        /// <summary>
        /// Runs only for controls exposing a TextDetached property: while it is true the value is
        /// cleared through SetValue(null) and the text is written, then with it false the control's
        /// Value property, if present, receives the value itself. Property types are not checked,
        /// so a type mismatch throws and Initialize falls back to plain text.
        /// </summary>
        private void UpdateText(object value)
        {
            PropertyInfo textDetached = (PropertyInfo)controlObject.GetType().GetProperty("TextDetached");
            if (textDetached != null)
            {
                textDetached.SetValue(controlObject, true, null);
                this.SetValue(null);
                controlObject.Text = (value != null) ? value.ToString() : string.Empty;                
                textDetached.SetValue(controlObject, false, null);
                PropertyInfo valueDetached = (PropertyInfo)controlObject.GetType().GetProperty("Value");
                if (valueDetached != null)
                    valueDetached.SetValue(controlObject, value, null);
                textDetached.SetValue(controlObject, false, null);
            }
        }

        /// <summary>
        /// Returns the hook's result as-is, which may be of any type; when the hook is missing or
        /// throws, the control's Text string is returned, so callers can receive a string where a
        /// typed value was expected.
        /// </summary>
        public object GetValue()
        {
            if (NormeRelGetValue != null)
            {
                try
                {
                    return NormeRelGetValue.Invoke(controlObject, null);
                }
                catch
                { }
            }
            return controlObject.Text;            
        }

        /// <summary>
        /// Without a usable hook the value is stored as its ToString() text, with null becoming an
        /// empty string.
        /// </summary>
        public void SetValue(object value)
        {
            if (NormeRelSetValue != null)
            {
                try
                {
                    object[] parameters = new object[1];
                    parameters[0] = value;
                    NormeRelSetValue.Invoke(controlObject, parameters);
                }
                catch
                {
                    controlObject.Text = (value != null ? value.ToString() : string.Empty);
                }
            }
            else
                controlObject.Text = (value != null ? value.ToString() : string.Empty);
        }

        /// <summary>
        /// The hook's answer wins; otherwise ComboBox, DateTimePicker and UpDownBase-derived
        /// controls such as NumericUpDown report DropDown, and all other controls None.
        /// </summary>
        public UITypeEditorEditStyle GetEditStyle()
        {
            if (NormeRelGetStyle != null)
            {
                try
                {
                    return (UITypeEditorEditStyle)NormeRelGetStyle.Invoke(controlObject, null);
                }
                catch
                { }
            }
            if ((controlObject is ComboBox) || (controlObject is DateTimePicker) || (controlObject is UpDownBase))
                return UITypeEditorEditStyle.DropDown;
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Without a usable hook every value counts as valid, and a hook that throws also yields
        /// true.
        /// </summary>
        public bool IsValueValid()
        {
            if (NormeRelValueIsValid != null)
            {
                try
                {
                    return (bool)NormeRelValueIsValid.Invoke(controlObject, null);
                }
                catch
                { }
            }
            return true;
        }

        /// <summary>
        /// A hook lets the control lay itself out inside the cell rectangle; otherwise the
        /// rectangle is applied to Bounds as given.
        /// </summary>
        public void UpdateBounds(Rectangle rect)
        {
            if (NormeRelUpdateBounds != null)
            {
                try
                {
                    object[] parameters = new object[1];
                    parameters[0] = rect;
                    NormeRelUpdateBounds.Invoke(controlObject, parameters);
                }
                catch
                {
                    controlObject.Bounds = rect;
                }
            }
            else
                controlObject.Bounds = rect;
        }

        /// <summary>
        /// Order matters: the control's hook is tried first, then the type-specific GridEditor
        /// overloads for TextBox, ComboBox and DateTimePicker, and only other controls reach the
        /// fixed key table below.
        /// </summary>
        public bool HandleKeyDown(KeyEventArgs e)
        {
            if (NormeRelKeyDownFinishEdit != null)
            {
                try
                {
                    object[] parameters = new object[1];
                    parameters[0] = e;
                    return (bool)NormeRelKeyDownFinishEdit.Invoke(controlObject, parameters);
                }
                catch
                { }
            }
            if (controlObject is TextBox)
                return GridEditor.NormeRelKeyDownFinishEdit((TextBox)controlObject, e, this.arrowProcessing);
            if (controlObject is ComboBox)
                return GridEditor.NormeRelKeyDownFinishEdit((ComboBox)controlObject, e);
            if (controlObject is DateTimePicker)
                return GridEditor.NormeRelKeyDownFinishEdit((DateTimePicker)controlObject, e);
            // For any other control, Tab, Enter, PageUp and PageDown return true; Escape also
            // returns true and marks the event handled; every other key returns false.
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Return:
                case Keys.Prior:
                case Keys.Next:
                    return true;
                case Keys.Escape:
                    e.Handled = true;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// When the hook is absent or throws, the format string is ignored and value.ToString() is
        /// returned, so value must be non-null on that path.
        /// </summary>
        public string FormatValue(Object value, string format)
        {
            if (NormeRelFormat != null)
            {
                try
                {
                    object[] parameters = new object[2];
                    parameters[0] = value;
                    parameters[1] = format;
                    return (string)NormeRelFormat.Invoke(controlObject, parameters);
                }
                catch
                { }
            }
            return value.ToString();
        }

        /// <summary>
        /// Differs from GetEditStyle only in having no type-based fallback: without a usable hook
        /// the result is None.
        /// </summary>
        public UITypeEditorEditStyle GetDefaultEditStyle()
        {
            if (NormeRelGetStyle != null)
            {
                try
                {
                    return (UITypeEditorEditStyle)NormeRelGetStyle.Invoke(controlObject, null);
                }
                catch
                { }
            }
            return UITypeEditorEditStyle.None;
        }
        /// <summary>
        /// Only TextBoxBase and ComboBox expose selected text here; other controls, or an exception
        /// while reading it, give an empty string.
        /// </summary>
        public string GetSelectedText()
        {
            try
            {
                if (controlObject is TextBoxBase)
                    return ((TextBoxBase)controlObject).SelectedText;
                else if (controlObject is ComboBox)
                    return ((ComboBox)controlObject).SelectedText;
            }
            catch { }
            return string.Empty;
        }
        /// <summary>
        /// The two checks are separate ifs, but no control is both a TextBoxBase and a ComboBox, so
        /// at most one assignment runs; other controls ignore the call.
        /// </summary>
        public void SetSelectedText(string value)
        {
            if (controlObject is TextBoxBase)
                ((TextBoxBase)controlObject).SelectedText = value;
            if (controlObject is ComboBox)
                ((ComboBox)controlObject).SelectedText = value;
        }
        /// <summary>
        /// Controls that are neither TextBoxBase nor ComboBox get their own public parameterless
        /// SelectAll, found by reflection, if they have one.
        /// </summary>
        public void SelectAll2()
        {
            if (controlObject is TextBoxBase)
                ((TextBoxBase)controlObject).SelectAll();
            else if (controlObject is ComboBox)
                ((ComboBox)controlObject).SelectAll();
            else
            {
                MethodInfo method = controlObject.GetType().GetMethod("SelectAll");
                if (method != null && method.IsPublic && method.GetParameters().Length == 0)
                    method.Invoke(controlObject, null);
            }
        }
        /// <summary>
        /// Controls without a text selection report 0 here and in GetSelectionStart, and ignore the
        /// matching setters.
        /// </summary>
        public int GetSelectionLength()
        {
            if (controlObject is TextBoxBase)
                return (((TextBoxBase)controlObject).SelectionLength);
            else if (controlObject is ComboBox)
                return (((ComboBox)controlObject).SelectionLength);
            return 0;
        }
        public void SetSelectionLength(int value)
        {
            if (controlObject is TextBoxBase)
                ((TextBoxBase)controlObject).SelectionLength = value;
            if (controlObject is ComboBox)
                ((ComboBox)controlObject).SelectionLength = value;
        }
        public int GetSelectionStart()
        {
            if (controlObject is TextBoxBase)
                return (((TextBoxBase)controlObject).SelectionStart);
            else if (controlObject is ComboBox)
                return (((ComboBox)controlObject).SelectionStart);
            return 0;
        }
        public void SetSelectionStart(int value)
        {
            if (controlObject is TextBoxBase)
                ((TextBoxBase)controlObject).SelectionStart = value;
            if (controlObject is ComboBox)
                ((ComboBox)controlObject).SelectionStart = value;
        }
        public string GetText()
        {
            return controlObject.Text;
        }
        public void SetText(string value)
        {
            controlObject.Text = value;
        }
        public void Show()
        {
            controlObject.Show();
        }
        public void Hide()
        {
            controlObject.Hide();
        }
        public void Focus()
        {
            controlObject.Focus();
        }
        public bool IsFocused()
        {
            return controlObject.Focused;
        }
        public bool IsVisible()
        {
            return controlObject.Visible;
        }
        public Control GetControl()
        {
            return controlObject; 
        }

        /// <summary>
        /// Chooses the window that should receive a synthetic character. A visible, focused child
        /// with a created handle and the same Text as the parent is preferred, and if several match
        /// the last one in Controls wins. Otherwise, even when enumerating throws, the finally
        /// block falls back to the parent's own handle once it exists. Returns false only when no
        /// child matched and the parent has no handle yet, and then no message is sent.
        /// </summary>
        private bool CheckForFocus(Control parentControl, out IntPtr handle)
        {
            bool ShouldSendKeys = false;
            handle = IntPtr.Zero;
            try
            {
                foreach (Control child in parentControl.Controls)
                    if (child.IsHandleCreated && child.Visible && child.Focused && child.Text == parentControl.Text)
                    {
                        ShouldSendKeys = true;
                        handle = child.Handle;
                    }
            }
            catch { }
            finally
            {
                if (!ShouldSendKeys && parentControl.IsHandleCreated)
                {
                    ShouldSendKeys = true;
                    handle = parentControl.Handle;
                }
            }
            return ShouldSendKeys;
        }
        /// <summary>
        /// The character code becomes the WM_CHAR wParam with a zero lParam, e.g. 'a' is sent as
        /// wParam 0x61 to the handle CheckForFocus picked.
        /// </summary>
        public void SendCharMessage(char ch)
        {
            IntPtr handle;
            if (CheckForFocus(controlObject, out handle))
                NativeMethods.SendMessage(handle, WM_CHAR, (IntPtr)ch, IntPtr.Zero);
        }
        /// <summary>
        /// Same routing as SendCharMessage, but the caller's wParam and lParam are forwarded
        /// unchanged as WM_IME_CHAR.
        /// </summary>
        public void SendEditorMessage(IntPtr wParam, IntPtr lParam)
        {
            IntPtr handle;
            if (CheckForFocus(controlObject, out handle))
                NativeMethods.SendMessage(handle, WM_IME_CHAR, wParam, lParam);            
        }

        /// <summary>
        /// Unlike the two senders above, this targets controlObject.Handle directly with no focus
        /// check, and reading Handle creates the window if it does not exist yet.
        /// </summary>
        public IntPtr SendNativeMessage(int msg, IntPtr wParam, IntPtr lParam)
        {
            return NativeMethods.SendMessage(controlObject.Handle, msg, wParam, lParam);
        }

        public IntPtr SendWindowMessage(int msg, IntPtr wParam, IntPtr lParam)
        {
            return NativeMethods.SendMessageColl(controlObject.Handle, msg, wParam, lParam);
        }

        /// <summary>
        /// Looks for a public method with exactly these parameter types on the control's runtime
        /// type, then on an implemented interface named IC1EmbeddedEditor. A non-void expected
        /// return type must match exactly or the hook is dropped; when void is expected the found
        /// method's return type is not checked, so e.g. a NormeRelSetValue returning bool is still
        /// accepted.
        /// </summary>
        private MethodInfo GetEmbeddedEditorMethod(string methodName, Type returnType, Type[] param)
        {
            MethodInfo method = controlObject.GetType().GetMethod(methodName, param);
            if (method == null)
            {
                Type iface = controlObject.GetType().GetInterface("IC1EmbeddedEditor");
                if (iface == null)
                    return null;
                method = iface.GetMethod(methodName, param);
                if (method == null)
                    return null;
            }
            
            if (returnType != typeof(void) && method.ReturnType != returnType)
                return null;
            return method;
        }

        /// <summary>
        /// A key mapped to null, and an absent key for dictionaries whose indexer returns null on a
        /// miss, both yield def.
        /// </summary>
        internal static object GetDictionaryValue(System.Collections.IDictionary dictionary, string key, object def)
        {
            object result = dictionary[key];
            if (result == null)
                return def;
            return result;
        }
    }
}
