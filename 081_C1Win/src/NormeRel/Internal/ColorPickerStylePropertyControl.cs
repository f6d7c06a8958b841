/*
 * Edits a color style property through a picker and keeps a text form of the value beside it. The
 * picker's Color is the object value, and _color holds the text form. That text is either written
 * directly through TextPropertyValue and turned into a color with ValuesConverter.ToColor, or
 * rebuilt with ValuesConverter.ToCSSString whenever the picker reports a change. _isSettingValue
 * stops these two paths from feeding into each other, and both end in OnTextPropertyValueChanged.
 * There is no numeric part, and a color equal to DefaultColor counts as no value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Util;

namespace C1.Win.NormeRel.Internal
{
    [ToolboxItem(true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]

    internal partial class ColorPickerStylePropertyControl : StylePropertyEditorControlBase
    {
        private string _color;
        /// <summary>
        /// True only while the TextPropertyValue setter pushes a color into the picker, so the
        /// ColorChanged handler leaves the caller's exact text in _color instead of replacing it
        /// with a CSS string.
        /// </summary>
        private bool _isSettingValue;

        public ColorPickerStylePropertyControl()
        {
            // Must run first: the next call hooks an event on the state box, which is created
            // here.
            InitializeComponent();
            InitializeStylePropertyEditorControl();
        }

        public override string Caption
        {
            get
            {
                return _labelPropertyName.Text;
            }
            set
            {
                _labelPropertyName.Text = value;
            }
        }

        public bool DisplayPropertyName
        {
            get
            {
                return _displayPropertyName;
            }
            set
            {
                _displayPropertyName = value;
                // Hides the top strip holding the caption label; the picker row stays.
                _panelTop.Visible = _displayPropertyName;
            }
        }

        public override object PropertyValue
        {
            get
            {
                return _colorPickerControl.Color;
            }
            set
            {
                // Writes before initialization are dropped, leaving the picker unchanged.
                if(!IsInitialized)
                {
                    return;
                }

                _colorPickerControl.Color = (value == null ? _defaultColor : (Color)value);
                // Calls the change handler directly so _color and the change notification follow
                // the new color even when no ColorChanged event arrives.
                _colorPickerControl_ColorChanged(_colorPickerControl, EventArgs.Empty);
            }
        }

        public override string TextPropertyValue
        {
            get
            {
                return _color;
            }
            set
            {
                try
                {
                    _isSettingValue = true;
                    _color = value;
                    if(!string.IsNullOrEmpty(_color))
                    {
                        // _color keeps the text as given, for example a name rather than its CSS
                        // form, because _isSettingValue blocks the handler from rewriting it.
                        _colorPickerControl.Color = ValuesConverter.ToColor(_color);
                    }
                    else
                    {
                        _colorPickerControl.Color = _defaultColor;
                    }
                }
                finally
                {
                    _isSettingValue = false;
                }

                // Raised once here, after the guard is cleared, since the handler raised nothing
                // during the update.
                OnTextPropertyValueChanged();
            }
        }

        public override bool HasValue
        {
            get 
            { 
                if(!base.HasValue)
                {
                    return false;
                }
                object v = PropertyValue;
                if(v is Color)
                {
                    // With the default DefaultColor of Color.Empty, any picked color that does not
                    // compare equal to Color.Empty counts as a value.
                    return (Color)v != _defaultColor;
                }
                return v != null;
            }
        }

        [Browsable(false)]
        public override bool CanBeNumeric
        {
            get
            {
                // Color values are never numeric; the setter ignores its argument.
                return false;
            }
            set
            {
            }
        }

        public Color DefaultColor
        {
            get
            {
                return _defaultColor;
            }
            set
            {
                _defaultColor = value;
            }
        }

        [Browsable(false)]
        public override bool AllowNegativeNumbers
        {
            get
            {
                return base.AllowNegativeNumbers;
            }
            set
            {
                base.AllowNegativeNumbers = value;
            }
        }

        protected override InheritedStylePropertyStateBox StateBox
        {
            get
            {
                return _inheritedStylePropertyStateBox;
            }
        }

        [Browsable(false)]
        protected override NumericUnitControl NumericUnitControl
        {
            get
            {
                // No numeric-unit part exists in this editor.
                return null;
            }
        }

        protected override Control ControlToSetErrorFor
        {
            get
            {
                return _colorPickerControl;
            }
        }

        private void InitializeStylePropertyEditorControl()
        {
            // Clicks on the inherited or overridden state image go to the base class's
            // OnStateBoxClick.
            _inheritedStylePropertyStateBox.ImageClick += (sender, e) => OnStateBoxClick();
        }

        private void _colorPickerControl_ColorChanged(object sender, EventArgs e)
        {
            if(_isSettingValue)
                return;

            // Recomputes the text form from the picker's current color each time a change is not
            // caused by TextPropertyValue.
            _color = C1.Win.Util.ValuesConverter.ToCSSString(_colorPickerControl.Color);
            OnTextPropertyValueChanged();
        }
    }
}
