/*
 * Wraps any WinForms control so it can serve as a value editor in the filter editor. When the
 * control implements IValueEditor, reading and writing the value, change notices, styling and
 * disposal are handed to it. Otherwise the control's Text stands for the value and TextChanged
 * stands for ValueChanged. Themes reach the control through reflection, by calling a ThemeChanged
 * method that takes one object. That call happens only when the provider's inner theme object
 * differs from the one last forwarded.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
    internal class CustomEditor : ControlHostElement, IValueEditor, IElementWithTheme
    {
        /// <summary>
        /// Null when the control does not implement IValueEditor; every member branches on this.
        /// </summary>
        private readonly IValueEditor _internalEditor;
        /// <summary>
        /// The inner theme last forwarded, compared by reference so that repeat calls are skipped.
        /// </summary>
        private object _theme;

        public CustomEditor(Control control)
        {
            this.Control = control;
            this.Focusable = true;
            _internalEditor = control as IValueEditor;
            // to handle the custom 3rd party controls (which doesn't implement IValueEditor), value change we are subscribing for below TextChange event
            if (_internalEditor != null)
            {
                _internalEditor.ValueChanged += InternalEditor_ValueChanged;
            }
            else
            {
                this.Control.TextChanged += Control_TextChanged;
            }
        }

        private void Control_TextChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void InternalEditor_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        public object Value
        {
            get
            {
                // In the fallback path the value read back is always the control's text.
                return _internalEditor != null ? _internalEditor.Value : this.Control.Text;
            }

            set
            {
                if (_internalEditor != null)
                {
                    _internalEditor.Value = value;
                }
                else
                {
                    // Null sets the text to null, and any other value is stored through ToString,
                    // so reading it back gives a string, not the original type.
                    this.Control.Text = value == null ? null : value.ToString();
                }
            }
        }

        public event EventHandler ValueChanged;

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ApplyStyle(FilterEditorTheme baseTheme)
        {
            // Controls without IValueEditor receive no editor theme here.
            _internalEditor?.ApplyStyle(baseTheme);
        }

        public void ApplyTheme(BaseThemeProvider provider)
        {
            if (_theme != provider.InnerTheme)
            {
                _theme = provider.InnerTheme;
                // Looks for an instance method named ThemeChanged, public or not, with one object
                // parameter; if none exists the theme is recorded but nothing is called.
                var method = Control?.GetType()?.GetMethod("ThemeChanged", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof(object) }, null);
                if (method != null)
                {
                    method.Invoke(Control, new object[] { provider.InnerTheme });
                }
            }
        }

        public void Dispose()
        {
            // if control implements IValueEditor, dispose that and unsubscribe from its ValueChanged event
            // otherwise dispose the itself control and unsubscribe from its TextChanged event
            if (_internalEditor != null)
            {
                // Unsubscribing before disposal stops late change notices from reaching this
                // element.
                _internalEditor.ValueChanged -= InternalEditor_ValueChanged;
                _internalEditor.Dispose();
            }
            else
            {
                this.Control.TextChanged -= Control_TextChanged;
                this.Control.Dispose();
            }
        }

        public override void ApplyStyle()
        {
            // do nothing
        }

        // set focus the control wrapped by the element
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Hands real keyboard focus to the hosted control.
            this.Control.Focus();
            // IsHot reflects whether focus actually landed inside the control.
            this.IsHot = this.Control == null || this.Control.ContainsFocus;
        }

        public override void Layout(Graphics g)
        {
            // With AutoSize on, the element takes the hosted control's size on each dirty pass and
            // clears the flag before the base layout runs.
            if (IsDirty && this.AutoSize)
            {
                SetSize(this.Control.Size);
                SetDirty(false);
            }
            base.Layout(g);
        }

        bool IValueEditor.Enabled
        {
            get => Enabled;
            set => Enabled = value;
        }
    }
}
