/*
 * Builds the visual tree for the control. It makes sure the two button glyph TextBlocks exist and
 * clears the old header content. It then runs the base template apply and looks up the named
 * parts, wiring each one that is found. Lookup errors are collected in one string. If any occur,
 * the control is marked as not loaded and, outside design mode and when a template is set, an
 * exception is thrown. Otherwise the initial visual states are applied without transitions and
 * OnAfterApplyTemplate finishes setup.
 */
using C1.Core;
using C1.UWP.Core;
using Windows.UI.Popups;
using Windows.UI;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.Foundation;

using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Navigation;
using static C1.UWP.Core.PlatformIndependent;

namespace C1.UWP.Input
{
    partial class C1DropDown
    {
        #region Template

        /// <summary>
        /// Applies the control template and initializes the template parts.
        /// </summary>
        private void InitializeUI()
        {

            // initialize button
            if (ButtonCheckedContent == null)
            {
                ButtonCheckedContent = new TextBlock();
            }
            if (ButtonUncheckedContent == null)
            {
                ButtonUncheckedContent = new TextBlock();
            }

            // The previous header presenter releases Header before the new template is created, so
            // the element can be placed in the new presenter.
            OnBeforeApplyTemplate();

            var errors = string.Empty;
            base.OnApplyTemplate();

            // _isLoaded is set before the lookups and reset on errors; UpdateIsDropDownOpen does
            // nothing while it is false.
            _isLoaded = true;
            _elementContentControl = this.GetTemplateChild<ContentControl>(ContentControlElementName, false, ref errors);
            _elementHeaderPresenter = this.GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null)
            {
                InitializeHeaderPresenterPart();
            }
            // ArrowToggle and DropDownPopup are required and add to errors when they are absent;
            // ContentControl and HeaderPresenter are optional.
            Button = this.GetTemplateChild<C1ToggleButton>(ArrowToggleElementName, true, ref errors);
            if (Button != null)
            {
                UpdateButton();
            }

            _elementDropDownPopup = this.GetTemplateChild<Popup>(DropDownPopupElementName, true, ref errors);
            if (_elementDropDownPopup != null)
            {
                InitializeDropDownPopupPart();
            }

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                // Without a template there is nothing to report, and in design mode the error is
                // swallowed instead of thrown.
                if (this.Template == null) { return; };

                if (!IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1DropDown.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Passing false applies the initial states immediately, without transitions.
                ChangeVisualStateDropDownOpen(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        #endregion
    }
}
