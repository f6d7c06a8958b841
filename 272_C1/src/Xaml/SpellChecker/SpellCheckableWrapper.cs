/*
 * Adapts any control that has Text, SelectionStart, SelectionLength and SelectedText properties
 * and a Select(int, int) method to ISpellCheckableEditor. CreateWrapper looks those members up
 * once through reflection, and every later access invokes them on the wrapped control.
 * HasMoreText, BeginSpell, EndSpell and HideSelection are optional. BeginSpell and EndSpell work
 * as a pair: when the control lacks both methods but has HideSelection, the first saves the
 * current value and forces it false, and the second restores it.
 */
using System;
using System.Reflection;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.SpellChecker
{
    internal class SpellCheckableWrapper : ISpellCheckableEditor
    {
        Control _control;
        /// <summary>
        /// Required reflection handles; CreateWrapper guarantees these are non-null.
        /// </summary>
        PropertyInfo _piText, _piSelectionStart, _piSelectionLength, _piSelectedText;
        /// <summary>
        /// _miSelect is required, while the other three method handles may be null and are checked
        /// before use.
        /// </summary>
        MethodInfo _miSelect, _miHasMoreText, _miBeginSpell, _miEndSpell;
        PropertyInfo _piHideSelection;
        /// <summary>
        /// Value of HideSelection saved by BeginSpell so EndSpell can put it back.
        /// </summary>
        bool _hideSelection;

        /// <summary>
        /// Returns a wrapper for the given control, or null if the control does not support spelling.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static SpellCheckableWrapper CreateWrapper(Control control)
        {
            Type t = control.GetType();
            PropertyInfo piText = t.GetRuntimeProperty("Text");
            PropertyInfo piSelectionStart = t.GetRuntimeProperty("SelectionStart");
            PropertyInfo piSelectionLength = t.GetRuntimeProperty("SelectionLength");
            PropertyInfo piSelectedText = t.GetRuntimeProperty("SelectedText");
            // The lookup matches only a public Select taking exactly two ints, so overloads with
            // other signatures are ignored.
            MethodInfo miSelect = t.GetRuntimeMethod("Select", new Type[] { typeof(int), typeof(int) });
            // An empty type array matches only a parameterless overload.
            MethodInfo miHasMoreText = t.GetRuntimeMethod("HasMoreText", new Type[] { });
            MethodInfo miBeginSpell = t.GetRuntimeMethod("BeginSpell", new Type[] { });
            MethodInfo miEndSpell = t.GetRuntimeMethod("EndSpell", new Type[] { });

            // hide selected text on older versions of C1TextBoxBase
            PropertyInfo piHideSelection = t.GetRuntimeProperty("HideSelection");

            // Only the five members used by the required interface members decide support; missing
            // optional members still yield a wrapper.
            if (piText != null && piSelectionStart != null && piSelectionLength != null && piSelectedText != null &&
                miSelect != null)
                return new SpellCheckableWrapper(control, piText, piSelectionStart, piSelectionLength, piSelectedText, miSelect,
                    miHasMoreText, miBeginSpell, miEndSpell, piHideSelection);

            return null;
        }

        /// <summary>
        /// Private so instances come only from CreateWrapper, which has already checked the
        /// required handles.
        /// </summary>
        private SpellCheckableWrapper(Control control,
            PropertyInfo piText, PropertyInfo piSelectionStart, PropertyInfo piSelectionLength, PropertyInfo piSelectedText,
            MethodInfo miSelect, MethodInfo miHasMoreText, MethodInfo miBeginSpell, MethodInfo miEndSpell,
            PropertyInfo piHideSelection)
        {
            _control = control;
            _piText = piText;
            _piSelectionStart = piSelectionStart;
            _piSelectionLength = piSelectionLength;
            _piSelectedText = piSelectedText;
            _miSelect = miSelect;
            _miHasMoreText = miHasMoreText;
            _miBeginSpell = miBeginSpell;
            _miEndSpell = miEndSpell;
            _piHideSelection = piHideSelection;
        }

        public string Text
        {
            // Reads the live property on each call; nothing is cached.
            get { return (string)_piText.GetValue(_control, null); }
            set { _piText.SetValue(_control, value, null); }
        }

        public int SelectionStart
        {
            get { return (int)_piSelectionStart.GetValue(_control, null); }
            set { _piSelectionStart.SetValue(_control, value, null); }
        }

        public int SelectionLength
        {
            get { return (int)_piSelectionLength.GetValue(_control, null); }
            set { _piSelectionLength.SetValue(_control, value, null); }
        }

        public void Select(int start, int length)
        {
            // Arguments are passed as boxed ints in the order start, length.
            _miSelect.Invoke(_control, new object[] { start, length });
        }

        public string SelectedText
        {
            get { return (string)_piSelectedText.GetValue(_control, null); }
            set { _piSelectedText.SetValue(_control, value, null); }
        }

        public Control Control
        {
            get { return _control; }
        }

        public bool HasMoreText()
        {
            // Without a HasMoreText method the control is treated as having no further text.
            return _miHasMoreText == null ? false : (bool)_miHasMoreText.Invoke(_control, null);
        }

        public void BeginSpell()
        {
            if (_miBeginSpell != null)
            {
                // A control's own BeginSpell takes precedence, and HideSelection is then left
                // untouched.
                _miBeginSpell.Invoke(_control, null);
            }
            else if (_piHideSelection != null)
            {
                // The value is saved before being overwritten so that EndSpell can restore it.
                _hideSelection = (bool)_piHideSelection.GetValue(_control, null);
                _piHideSelection.SetValue(_control, false, null);
            }
        }

        public void EndSpell()
        {
            if (_miEndSpell != null)
            {
                _miEndSpell.Invoke(_control, null);
            }
            else if (_piHideSelection != null)
            {
                // Restores the value recorded by BeginSpell.
                _piHideSelection.SetValue(_control, _hideSelection, null);
            }
        }
    }
}
