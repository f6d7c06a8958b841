/*
 * Base for borderless, taskbar-less designer pop-up editors that read and write properties of one
 * element through TypeDescriptor property descriptors. A caller builds it with the element, calls
 * InitFloatieForm to supply services, and may set Glyph, which triggers FullRefresh and, if set
 * before the window handle is created, makes the window a popup. Subclasses go through GetValue,
 * SetValue and the flag helpers. SetValue raises component-change notifications and refreshes; if
 * the write throws, it keeps the message, closes the form and shows the message once the form has
 * closed. The form also closes itself when it loses activation or on a bare Escape.
 */
using System;

using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

using SmartAssembly.Attributes;

namespace C1.Win.CalviNix.Design
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class BaseToolForm : Form
    {
        protected GlyphBase _glyph;
        protected bool _closing;
        protected bool _inDropDown;

        protected IFloatieService _floatieService;
        protected IComponentChangeService _componentChangeService;
        protected object _element;

        string _errorMessage;

        public BaseToolForm()
        {
            // Double buffering together with all-painting-in-WM_PAINT reduces flicker when the
            // editor redraws.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            FormBorderStyle = FormBorderStyle.None;
            // KeyPreview lets OnKeyDown see Escape even when a child control has focus.
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        public BaseToolForm(object component)
            : this()
        {
            _element = component;
        }

        #region Form overrides and Floatie service init

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // CreateParams is read when the handle is created, so a Glyph assigned afterwards
                // changes the style only if the handle is recreated.
                cp.Style |= 0x00800000; //WS_BORDER
                if (_glyph != null)
                    cp.Style |= unchecked((int)0x80000000); //WS_POPUP 
                return cp;
            }
        }

        public virtual void InitFloatieForm(IFloatieService floatieService)
        {
            _floatieService = floatieService;
            // Requires the floatie service to also implement IServiceProvider; if no change
            // service is found, the field stays null and SetValue skips notifications.
            _componentChangeService = ((IServiceProvider)floatieService).GetService(typeof(IComponentChangeService)) as IComponentChangeService;
        }

        protected override void OnCreateControl()
        {
            //this to fix Form recreation while dock state changed 
            base.OnCreateControl();

            Opacity = 0.9;
            Opacity = 1;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Set before the base call so OnDeactivate and SetValue do not call Close again while
            // closing is in progress.
            _closing = true;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Selection is synced only after the form is gone, so it reflects any property changes
            // made while editing.
            if (_glyph != null)
                _glyph.Designer.BehaviorService.SyncSelection();

            //VS.6858 to prevent Nullrefference exception when user click Design tab when error message box is opened
            if (!String.IsNullOrEmpty(_errorMessage))
            {
                // The stored error is shown here, after the editor has closed, rather than from
                // inside the failing write.
                MessageBox.Show(_errorMessage);
                _errorMessage = null;
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            // Acts as light dismiss: clicking elsewhere closes the editor, except while
            // _inDropDown is set or when shown modally.
            if (!_closing && !_inDropDown && !Modal)
                Close();
            
            base.OnDeactivate(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only an unmodified Escape closes the form; Shift+Escape and similar combinations
            // pass through.
            if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
            {
                e.Handled = true;
                if (!_closing)
                    Close();
            }
            base.OnKeyDown(e);
        }

        #endregion

        protected virtual void FullRefresh()
        {
        }


        #region Glyph property

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GlyphBase Glyph
        {
            get { return _glyph; }
            set
            {
                // Reference comparison, so reassigning the same glyph skips FullRefresh even if
                // equality is overridden.
                if ((object)_glyph == (object)value) 
                    return;
                
                _glyph = value;
                FullRefresh();
            }
        }

        #endregion

        #region Property management

        protected object GetValue(string propertyName)
        {
            return GetValue(_element, propertyName);
        }

        protected object GetValue(object element, string propertyName)
        {
            if (element != null)
            {
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(element)[propertyName];
                if (propDesc != null)
                    return propDesc.GetValue(element);
            }
            return null;
        }

        protected bool GetFlag(string propName, object flagValue)
        {
            // The property must hold a value convertible to int by unboxing; for example, a value
            // of 6 with flag 4 gives 6 & 4 = 4, so true.
            if (((int)GetValue(propName) & (int)flagValue) != 0)
                return true;
            else
                return false;
        }

        protected void SetValue(string propertyName, object value)
        {
            SetValue(_element, propertyName, value);
        }

        protected virtual void SetValue(object element, string propertyName, object value)
        {
            if (element != null)
            {
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(element)[propertyName];
                if (propDesc != null)
                {
                    object oldValue = propDesc.GetValue(element);
                    // Skipping equal values avoids needless change notifications and refreshes.
                    if ((oldValue == null && value == null) ||
                        (oldValue != null && oldValue.Equals(value)))
                        return;
                    try
                    {
                        // Notifications are raised only for elements other than the edited one, or
                        // for C1NavBarButton elements, and they always name _element as the
                        // changed component.
                        if (element != _element || element is C1NavBarButton)
                        {
                            if (_componentChangeService != null)
                                _componentChangeService.OnComponentChanging(_element, null);
                        }
                        propDesc.SetValue(element, value);
                        if (element != _element || element is C1NavBarButton)
                        {
                            if (_componentChangeService != null)
                                _componentChangeService.OnComponentChanged(_element, null, null, null);
                        }
                        FullRefresh();
                    }
                    catch (Exception x)
                    {
                        // Keeping the message and closing instead of rethrowing defers the message
                        // box to OnClosed.
                        _errorMessage = x.Message;
                        if (!_closing)
                            Close();
                    }
                }
            }
        }

        protected virtual void SetFlag(string propName, object flagValue, bool value)
        {
            // For example, a value of 6 with flag 2 and value false gives 6 & ~2 = 4, which is
            // written back through SetValue.
            int val = (int)GetValue(propName);
            if (value)
                val |= (int)flagValue;
            else
                val &= ~((int)flagValue);
            SetValue(propName, val);
        }

      
        #endregion
    }
}
