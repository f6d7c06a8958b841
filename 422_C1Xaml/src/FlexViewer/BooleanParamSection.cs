/*
 * Edits a Boolean parameter with a toggle switch. For a nullable parameter the header is a check
 * box instead of a text prompt: unchecked means no value and disables the switch, checked enables
 * it. The check box exists only in that case, so every use of it is guarded by the parameter's
 * Nullable flag.
 */
using System;
using Windows.UI.Xaml;
using Style = Windows.UI.Xaml.Style;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    internal class BooleanParamSection : BaseParamSection
    {
        CheckBox _chkBox;

        ToggleSwitch ToggleSwitch
        {
            get
            {
                return (_inputElement as ToggleSwitch);
            }
        }

        internal override void Focus()
        {
            // An unchecked box leaves the switch disabled, so focus goes to the box instead.
            if (_p.Nullable)
            {
                if (!(bool)_chkBox.IsChecked)
                {
                    _chkBox.Focus(FocusState.Programmatic);
                    return;
                }
            }
            base.Focus();
        }

        internal override UIElement CreateHeader()
        {
            if (!_p.Nullable)
            {
                return (base.CreateHeader());
            }

            CheckBox chkBox = new CheckBox();
            chkBox.Style = (Style)_pView.Resources["rpNullablePromptText"];
            chkBox.Content = _p.Prompt != null ? _p.Prompt : _p.Name;

            // These handlers run only after CreateContainer has built the switch, so ToggleSwitch
            // is set by the time they use it.
            chkBox.Unchecked += (sender, e) =>
            {
                ToggleSwitch.IsEnabled = false;
            };

            chkBox.Checked += (sender, e) =>
            {
                ToggleSwitch.IsEnabled = true;
            };

            _chkBox = chkBox;
            return (_chkBox);
        }

        internal override FrameworkElement CreateInputElement()
        {
            ToggleSwitch tswitch = new ToggleSwitch();
            tswitch.Style = (Style)_pView.Resources["rpBoolSwitch"];
            tswitch.OnContent = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ToggleOnContent;
            tswitch.OffContent = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ToggleOffContent;

            // Each flip clears any error and calls OnValueChanged.
            tswitch.Toggled += (sender, e) =>
            {
                HideErrText();
                OnValueChanged();
            };

            return (tswitch);
        }

        internal override void InternalCopyValueToSection()
        {
            // A value that is not a bool, null included, leaves the switch position unchanged; for
            // a nullable parameter it also unchecks the box and disables the switch.
            bool none = false;
            if (Parameter.Value is bool)
            {
                ToggleSwitch.IsOn = (bool)Parameter.Value;
            }
            else
            {
                none = true;
            }
            if (Parameter.Nullable)
            {
                _chkBox.IsChecked = !none;
                ToggleSwitch.IsEnabled = !none;
            }
        }

        internal override bool IsNull
        {
            get
            {
                if (_p.Nullable)
                {
                    return (!(bool)_chkBox.IsChecked);
                }
                return (false);
            }
        }

        /// <summary>
        /// Every switch state is valid, so no message is ever produced.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            return (true);
        }

        internal override void CopyValueToParameter()
        {
            if (IsNull)
            {
                _p.Value = null;
            }
            else
            {
                _p.Value = ToggleSwitch.IsOn;
            }
        }
    }
}
