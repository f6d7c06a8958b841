/*
 * An abstract base for a value editor. Subclasses supply the raw text, editability, a
 * ValueStateHost, a UnitEditor and the editor control; the base adds binding, validation status
 * and unit handling. Edits go through CommitValue, which notifies the value-changed handlers and
 * parses the raw text with the current unit into the unit editor. RefreshFromEditor then writes
 * the normalized text back. The _updating and _updatingChildren flags keep that write-back from
 * starting another commit. UpdateState is bracketed by BeginInit/EndInit, whose counter decides
 * when Initialized fires.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Threading;
using C1.Win.NormeRel.Dialogs;

namespace C1.Win.NormeRel.Internal
{
    [ConcreteControlClass(typeof(NumericEditorControl))]
    [ToolboxItem(false)]
    [TypeDescriptionProvider(typeof(ConcreteControlClassProvider<UserControl>))]
    internal abstract partial class NumericEditorBase : UserControl, ISupportInitializeNotification
    {
        /// <summary>
        /// Depth of nested BeginInit calls; the control is reported as initialized only when
        /// EndInit brings this back to zero.
        /// </summary>
        private int initializecounter;
        /// <summary>
        /// The original value, stored by SetValueAndData, BindValue or SetOriginalValue, and
        /// written back by RestoreOriginalValue and RevertToOriginal.
        /// </summary>
        private object _nullValue;
        private bool _isInitialized = false;
        /// <summary>
        /// Set while RefreshFromEditor writes the editor's text back, so CommitValue does not parse
        /// it again.
        /// </summary>
        private bool _updating = false;
        /// <summary>
        /// Set for the whole of CommitValue, so a commit started from inside it (by a handler or
        /// the write-back) returns at once.
        /// </summary>
        private bool _updatingChildren = false;
        /// <summary>
        /// Set by HandleKeyDown for a key whose character HandleKeyPress must swallow.
        /// </summary>
        private bool _doingTransparentButton = false;

        private EventHandler _valueChanged;
        private EventHandler _initialized;
        #region abstracts
        public abstract string GetRawValue();
        public abstract void SetRawValue(string value);

        public abstract bool GetIsEditable();
        public abstract void SetIsEditable(bool value);

        protected abstract ValueStateHost GetStateHost();
        protected abstract UnitEditor GetUnitEditor();
        protected abstract Control GetEditorControl();

        public StyleUnitType GetUnit()
        {
            if (GetUnitEditor() == null)
                return StyleUnitType.px;
            else
                return GetUnitEditor().UnitType;
        }
        public void SetUnit(StyleUnitType unitType)
        {
            if (GetUnitEditor() != null)
                GetUnitEditor().UnitType = unitType;
        }
        #endregion

        #region Properties

        private string _caption = "";
        /// <summary>
        /// Mirrors the unit editor's ActsAsNumeric and is true when there is no unit editor; it
        /// decides whether HandleKeyDown lets a minus key through.
        /// </summary>
        public virtual bool IsNullAllowed()
        {
            if (GetUnitEditor() == null)
                return true;
            return GetUnitEditor().ActsAsNumeric;
        }
        public virtual void SetNullAllowed(bool value)
        {
            if (GetUnitEditor() != null)
                GetUnitEditor().ActsAsNumeric = value;
        }
        public virtual string GetCaptionText()
        {
            return _caption;
        }
        public virtual void SetCaptionText(string value)
        {
            _caption = value;
        }
        public virtual string GetCaption()
        {
            return GetCaptionText();
        }
        public virtual string Caption
        {
            get { return GetCaptionText(); }
            set { SetCaptionText(value); }
        }
        [DefaultValue("")]
        [Browsable(false)]
        public virtual object PropertyValue
        {
            get
            {
                return GetRawValue();
            }
            // Writes are dropped until IsReady. The value is cast to string, so a non-string value
            // throws InvalidCastException, while null passes through.
            set
            {
                if (IsReady())
                    SetRawValue((string)value);
            }
        }

        #endregion

        /// <summary>
        /// The text is set before the original value is stored, and the status is then refreshed
        /// from that text.
        /// </summary>
        public void SetValueAndData(string text, object nullValue)
        {
            SetRawValue(text);
            _nullValue = nullValue;
            UpdateState();
        }

        /// <summary>
        /// Binds PropertyValue to the member, then reads the member by reflection and pushes it
        /// right away so the editor shows the current value. A name with no matching public
        /// property makes GetProperty return null, and the call throws.
        /// </summary>
        public void BindValue(object bindingSource, string valueMember, object nullValue)
        {
            DataBindings.Add("PropertyValue", bindingSource, valueMember);
            PropertyValue = bindingSource.GetType().GetProperty(valueMember).GetValue(bindingSource, null);
            _nullValue = nullValue;
            UpdateState();
        }

        public void SetOriginalValue(object nullValue)
        {
            _nullValue = nullValue;
        }

        public void RestoreOriginalValue()
        {
            PropertyValue = _nullValue;
        }

        /// <summary>
        /// Lock-free add: combines the handler with the current delegate and retries until
        /// CompareExchange confirms no other thread replaced it in between. RemoveChangedHandler
        /// uses the same loop.
        /// </summary>
        public void AddChangedHandler(EventHandler eventHandler)
        {
            EventHandler handler2;
            EventHandler valueChanged = _valueChanged;
            do
            {
                handler2 = valueChanged;
                EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, eventHandler);
                valueChanged = Interlocked.CompareExchange<EventHandler>(ref _valueChanged, handler3, handler2);
            }
            while (valueChanged != handler2);
        }

        public void RemoveChangedHandler(EventHandler eventHandler)
        {
            EventHandler handler2;
            EventHandler valueChanged = _valueChanged;
            do
            {
                handler2 = valueChanged;
                EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, eventHandler);
                valueChanged = Interlocked.CompareExchange<EventHandler>(ref _valueChanged, handler3, handler2);
            }
            while (valueChanged != handler2);
        }

        /// <summary>
        /// False when the control is disabled, the value is null, or the value is an empty string;
        /// any other value counts.
        /// </summary>
        public virtual bool HasValue()
        {
            if (!Enabled)
                return false;
            object value = PropertyValue;
            if (value is string)
                return (value as string) != "";
            return value != null;
        }
        
        /// <summary>
        /// Sets Modified when a value is present and Unmodified otherwise, skipped when there is no
        /// state host; the bracket raises Initialized once the counter returns to zero.
        /// </summary>
        public virtual void UpdateState()
        {
            BeginInit();
            if (GetStateHost() != null)
            {
                if (HasValue())
                    GetStateHost().SetStatus(ValidationState.Modified);
                else
                    GetStateHost().SetStatus(ValidationState.Unmodified);
            }
            EndInit();
        }

        /// <summary>
        /// Runs only when ready and not already committing. Handlers are notified first. Then, if
        /// the editor is editable and not inside a write-back, the raw text is parsed with the
        /// current unit. Parseable text becomes the unit editor's ValueUnit, and RefreshFromEditor
        /// writes its Text back; that write-back's own CommitValue returns at once because
        /// _updatingChildren is still set.
        /// </summary>
        protected void CommitValue()
        {
            if (IsReady() && !_updatingChildren)
            {
                _updatingChildren = true;
                try
                {
                    if (_valueChanged != null)
                        _valueChanged(this, EventArgs.Empty);
                    if (GetIsEditable() && !_updating)
                    {
                        ParsedValue unit;
                        if (ParsedValue.TryParse(GetRawValue(), out unit, GetUnit()) && GetUnitEditor() != null)
                        {
                            // Updates the new value's display from the previous value's
                            // ParentCssStyle before replacing it.
                            if (GetUnitEditor().ValueUnit != null)
                                unit.UpdateDisplay(GetUnitEditor().ValueUnit.ParentCssStyle);
                            GetUnitEditor().ValueUnit = unit;
                            RefreshFromEditor();
                        }
                        else if (GetUnitEditor() != null)
                            GetUnitEditor().ValueUnit = null;
                    }
                    UpdateState();
                }
                finally
                {
                    _updatingChildren = false;
                }
            }
        }

        /// <summary>
        /// Expects a unit editor with a non-null ValueUnit. The _updating flag makes a nested call
        /// return at once and tells CommitValue to skip parsing.
        /// </summary>
        protected void RefreshFromEditor()
        {
            if (_updating)
                return;
            _updating = true;
            try
            {
                PropertyValue = GetUnitEditor().ValueUnit.Text;
                CommitValue();
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Restores the original value only when ready and the state host reports Modified; a state
        /// host is required.
        /// </summary>
        protected void RevertToOriginal()
        {
            if (!IsReady())
                return;
            if (GetStateHost().GetStatus() == ValidationState.Modified)
                PropertyValue = _nullValue;
        }

        /// <summary>
        /// Digits pass untouched. Every other key except Backspace, including decimal separators,
        /// is marked so HandleKeyPress swallows its character. The flag is reset first so each key
        /// is judged on its own.
        /// </summary>
        protected void HandleKeyDown(object sender, KeyEventArgs e)
        {
            _doingTransparentButton = false;
            if (!(((Keys.D0 <= e.KeyCode) && (e.KeyCode <= Keys.D9)) || ((Keys.NumPad0 <= e.KeyCode) && (e.KeyCode <= Keys.NumPad9))))
            {
                if (IsNullAllowed())
                {
                    // With null allowed, a minus key (Subtract, or OemMinus without modifiers) may
                    // pass. A sender that is neither a TextBox nor a ComboBox keeps selectionStart
                    // at -1, so its minus is swallowed.
                    if ((e.KeyCode == Keys.Subtract) || ((e.KeyCode == Keys.OemMinus) && (e.Modifiers == 0)))
                    {
                        TextBox textBox = sender as TextBox;
                        ComboBox comboBox = sender as ComboBox;
                        int selectionStart = -1;
                        int selectionEnd = -1;
                        string text = "";
                        if (textBox != null)
                        {
                            text = textBox.Text;
                            selectionStart = textBox.SelectionStart;
                            selectionEnd = selectionStart + textBox.SelectionLength;
                        }
                        else if (comboBox != null)
                        {
                            text = comboBox.Text;
                            selectionStart = comboBox.SelectionStart;
                            selectionEnd = selectionStart + comboBox.SelectionLength;
                        }

                        // Minus passes only at position 0 when the selection is not followed by an
                        // existing '-'. A caret at 0 in "5" gives "-5"; a caret at 0 in "-5"
                        // swallows it.
                        if (selectionStart == 0)
                        {
                            if ((selectionEnd >= text.Length) || (text[selectionEnd] != '-'))
                            {
                                return;
                            }
                        }
                    }
                }
                if (e.KeyCode != Keys.Back)
                    _doingTransparentButton = true;
            }
        }

        /// <summary>
        /// Swallows the character only when HandleKeyDown flagged it and the editor is editable;
        /// read-only editors keep the default handling.
        /// </summary>
        protected void HandleKeyPress(object sender, KeyPressEventArgs e)
        {
            if (_doingTransparentButton && GetIsEditable())
                e.Handled = true;
        }

        #region ISupportInitializeNotification Members

        /// <summary>
        /// An explicit event using the same lock-free add/remove loop as the value-changed
        /// handlers.
        /// </summary>
        event EventHandler ISupportInitializeNotification.Initialized
        {
            add
            {
                EventHandler handler2;
                EventHandler initialized = this._initialized;
                do
                {
                    handler2 = initialized;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    initialized = Interlocked.CompareExchange<EventHandler>(ref this._initialized, handler3, handler2);
                }
                while (initialized != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler initialized = this._initialized;
                do
                {
                    handler2 = initialized;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    initialized = Interlocked.CompareExchange<EventHandler>(ref this._initialized, handler3, handler2);
                }
                while (initialized != handler2);
            }

        }

        bool ISupportInitializeNotification.IsInitialized
        {
            get { return _isInitialized; }
        }

        /// <summary>
        /// Each call nests one level deeper and clears the initialized flag until the matching
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
            this.initializecounter++;
            this._isInitialized = false;
        }

        /// <summary>
        /// Decrements the depth. At zero or below, it clamps to 0, marks the control as initialized
        /// and raises Initialized, so an extra EndInit still raises the event instead of driving
        /// the counter negative.
        /// </summary>
        public void EndInit()
        {
            int num;
            initializecounter = num = this.initializecounter - 1;
            if (num <= 0)
            {
                this.initializecounter = 0;
                this._isInitialized = true;
                if (this._initialized != null)
                {
                    this._initialized(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
