/*
 * Serves as the base UserControl for drop-down value editors. The editor assigns the services and
 * context, calls SetValue with the current value, shows the control, and after it closes reads
 * DropDownResult and Value. Subclasses display the value in OnValueChanged, return the edited
 * value from GetValue and designate accept and cancel buttons. Those buttons, or the Return and
 * Escape keys, close the drop-down as OK or Cancel. PropertyChanged reports an edit of the
 * context's instance to the component change service.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.BeldaTor.Design
{
    /// <summary>
    /// OK is the zero value, so _dropDownResult reads as OK until CloseDropDown assigns it.
    /// </summary>
    internal enum DropDownResult
    {
        OK,
        Cancel
    }

    internal class DropDownEditorControlBase : UserControl
    {
        #region Fields

        private ITypeDescriptorContext _typeDescriptorContext;
        private IWindowsFormsEditorService _editorService = null;
        private IServiceProvider _serviceProvider = null;
        /// <summary>
        /// A counter rather than a flag, so nested BeginUpdate/EndUpdate pairs work; an unmatched
        /// call leaves it nonzero and UpdateLocked stays true, including when it goes negative.
        /// </summary>
        private int _lockUpdate = 0;
        private Button _acceptButton;
        private Button _cancelButton;
        private object _value = null;
        DropDownResult _dropDownResult;

        #endregion

        #region Ctor

        public DropDownEditorControlBase()
        {

        }
        #endregion

        #region Methods
        protected void BeginUpdate()
        {
            _lockUpdate++;
        }

        protected void EndUpdate()
        {
            _lockUpdate--;
        }

        protected bool UpdateLocked
        {
            get
            {
                return _lockUpdate != 0;
            }
        }

        /// <summary>
        /// Return clicks the accept button and Escape the cancel button when one is set; returning
        /// true marks the key as handled, and other keys go to the base handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Return:
                    if (AcceptButton != null)
                    {
                        AcceptButton.PerformClick();
                        return true;
                    }
                    break;
                case Keys.Escape:
                    if (CancelButton != null)
                    {
                        CancelButton.PerformClick();
                        return true;
                    }
                    break;
            }
            return base.ProcessDialogKey(keyData);
        }
        protected void PropertyChanged()
        {
            // Without a context instance or a service provider nothing is reported.
            if (_typeDescriptorContext == null || _typeDescriptorContext.Instance == null || _serviceProvider == null)
                return;
            var changeService = (IComponentChangeService)_serviceProvider.GetService(typeof(IComponentChangeService));
            if (changeService != null)
                changeService.OnComponentChanged(_typeDescriptorContext.Instance, null, null, null);
        }

        /// <summary>
        /// Closes as Cancel and keeps the current value.
        /// </summary>
        protected void CloseDropDown()
        {
            CloseDropDown(DropDownResult.Cancel, _value);
        }

        protected void CloseDropDown(DropDownResult result)
        {
            CloseDropDown(result, _value);
        }

        /// <summary>
        /// Result and value are stored before closing, because the editor reads them only after its
        /// DropDownControl call returns; without an editor service they are just recorded.
        /// </summary>
        protected void CloseDropDown(DropDownResult result, object value)
        {
            _dropDownResult = result;
            _value = value;
            if (_editorService != null)
                _editorService.CloseDropDown();
        }

        protected virtual void OnValueChanged()
        {

        }

        /// <summary>
        /// Returns null unless overridden, so accepting in a subclass that does not override it
        /// yields null as the value.
        /// </summary>
        protected virtual object GetValue()
        {
            return null;
        }
        protected virtual void OnAcceptClick(object sender, EventArgs e)
        {
            CloseDropDown(DropDownResult.OK, GetValue());
        }
        protected virtual void OnCancelClick(object sender, EventArgs e)
        {
            CloseDropDown(DropDownResult.Cancel, _value);
        }
        #endregion

        #region Public Members

        public virtual void SetValue(object value)
        {
            // This is a reference comparison, so the same instance skips OnValueChanged, while
            // equal boxed values in different boxes still count as a change.
            if (_value == value)
                return;
            _value = value;
            OnValueChanged();
        }

        public Button AcceptButton
        {
            get
            {
                return _acceptButton;
            }
            set
            {
                // The handler is detached from the old button before it is replaced, so a button
                // that is swapped out no longer closes the drop-down; NotifyDefault toggles its
                // default-button look.
                if (_acceptButton != null)
                {
                    _acceptButton.Click -= new EventHandler(OnAcceptClick);
                    _acceptButton.NotifyDefault(false);
                }
                _acceptButton = value;
                if (_acceptButton != null)
                {
                    _acceptButton.Click += new EventHandler(OnAcceptClick);
                    _acceptButton.NotifyDefault(true);
                }
            }
        }

        public Button CancelButton
        {
            get
            {
                return _cancelButton;
            }
            set
            {
                // Like AcceptButton, but without the default-button styling.
                if (_cancelButton != null)
                {
                    _cancelButton.Click -= new EventHandler(OnCancelClick);
                }
                _cancelButton = value;
                if (_cancelButton != null)
                {
                    _cancelButton.Click += new EventHandler(OnCancelClick);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IServiceProvider ServiceProvider
        {
            get
            {
                return _serviceProvider;
            }
            set
            {
                _serviceProvider = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IWindowsFormsEditorService EditorService
        {
            get
            {
                return _editorService;
            }
            set
            {
                _editorService = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeDescriptorContext TypeDescriptorContext
        {
            get
            {
                return _typeDescriptorContext;
            }
            set
            {
                _typeDescriptorContext = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return _value; }
            // The protected setter changes the value without calling OnValueChanged, unlike
            // SetValue.
            protected set { _value = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownResult DropDownResult
        {
            // The editor reads this after closing to choose between Value and the original value.
            get { return _dropDownResult;}
        }

        #endregion
    }
}
