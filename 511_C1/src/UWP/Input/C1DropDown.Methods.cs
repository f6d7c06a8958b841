/*
 * Keeps the header presenter, the DropDownView layout, the toggle button and the popup transitions
 * in step with the control's properties. Where headers go depends on whether the drop-down is
 * full-screen, which means DropDownMode is FullScreen, or it is Default and ShowFullScreen is set.
 * In full-screen editable mode, Header stays in the presenter and EditableHeader is shown inside
 * the layout. Otherwise EditableHeader may take over the header presenter and be hidden in the
 * layout. The toggle button's Checked handler copies its state into IsDropDownOpen. The popup's
 * child transitions are rebuilt from IsAnimated and _dropdownRealDirection.
 */
using C1.Core;
using C1.UWP.Core;
using System;
using Windows.UI.Text;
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

namespace C1.UWP.Input
{
    partial class C1DropDown
    {
        #region Properties Update

        private void OnShowButtonPropertyChanged(bool oldValue, bool newValue)
        {
            if (oldValue != newValue)
            {
                // UpdateButton re-applies glyphs, handlers and bindings and resets IsChecked, so
                // it runs only when the value really differs.
                UpdateButton();
            }
        }

        private void OnIsAnimatedPropertyChanged(bool oldValue, bool newValue)
        {
            SetDropdownAnimate();
        }

        internal virtual void OnIsEditablePropertyChanged(bool oldValue, bool newValue)
        {
            if (oldValue != newValue)
            {
                // IsEditable feeds both checks, so a change re-evaluates whether the layout shows
                // the editable header and whether header taps should open the drop-down.
                UpdateEditableHeaderVisibility();
                InitDropdownBehavior();
            }
        }

        private void OnHeaderBorderWidthPropertyChanged(double oldValue, double newValue)
        {
        }

        private void OnHeaderBorderColorPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        private void OnHeaderBackgroundColorPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        private void OnEditableHeaderBackgroundColorPropertyChanged(Brush oldValue, Brush newValue)
        {
            // The placement of the editable header is recomputed from the current mode and flags,
            // not from the brush that changed.
            InitializeDropDownEditableHeader();
        }

        internal virtual void OnDropDownBackgroundColorPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        private void OnDropDownBorderWidthPropertyChanged(double oldValue, double newValue)
        {
        }

        private void OnDropDownBorderColorPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        private void OnDropDownHeightPropertyChanged(double oldValue, double newValue)
        {
        }

        private void OnDropDownWidthPropertyChanged(double oldValue, double newValue)
        {
        }

        private void OnAutoClosePropertyChanged(bool oldValue, bool newValue)
        {
        }

        private void OnShowHeaderPropertyChanged(bool oldValue, bool newValue)
        {
        }

        private void OnShowEditableHeaderPropertyChanged(bool oldValue, bool newValue)
        {
            // Showing or hiding the editable header can change both its slot in the layout and the
            // tap behavior, so both are recomputed.
            UpdateEditableHeaderVisibility();
            InitDropdownBehavior();
        }

        private void OnShowCloseButtonPropertyChanged(bool oldValue, bool newValue)
        {
            // No null check is needed because the DropdownLayout getter builds the layout on first
            // access.
            DropdownLayout.ShowCloseButton = ShowCloseButton;
        }

        private void OnButtonColorPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        private void OnButtonBackgroundColorPropertyChanged(Brush oldValue, Brush newValue)
        {
        }

        internal virtual void OnDropDownModePropertyChanged(DropDownMode oldValue, DropDownMode newValue)
        {
            if (oldValue != newValue)
            {
                if (_relPopup != null)
                {
                    // Full-screen is recomputed from the new mode. Before the popup part exists,
                    // _relPopup is null and the mode is read instead when
                    // InitializeDropDownPopupPart creates it. For example, Default on a phone
                    // gives true and ForceBelow gives false.
                    _relPopup.SetIsFullScreen(DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen));
                }
            }
        }

        private void OnDropDownBehaviorPropertyChanged(DropDownBehavior oldValue, DropDownBehavior newValue)
        {
            // InitTapProcess removes the handler before adding it, so repeated calls leave a
            // single subscription.
            InitTapProcess();
        }

        private void OnEditableHeaderPropertyChanged(FrameworkElement oldValue, FrameworkElement newValue)
        {
            InitializeDropDownEditableHeader();
            // A new editable header can change whether full-screen taps must be forced to
            // HeaderTap.
            InitDropdownBehavior();
        }

        private void OnHeaderPropertyChanged(FrameworkElement oldValue, FrameworkElement newValue)
        {
            // Assigning Header also runs once from InitializeHeaderPresenterPart, which supplies a
            // placeholder Border when Header is null.
            InitTapProcess();
            InitializeDropDownEditableHeader();
        }

        internal virtual void OnDropDownPropertyChanged(FrameworkElement oldValue, FrameworkElement newValue) { }

        private void InitDropdownBehavior()
        {
            // The behavior is switched to HeaderTap only for an editable, visible EditableHeader
            // in full-screen mode. Every other combination leaves the current DropDownBehavior as
            // it is.
            if (IsEditable && EditableHeader != null && ShowEditableHeader && (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen)))
            {
                DropDownBehavior = DropDownBehavior.HeaderTap;
            }
        }

        private void InitializeDropDownEditableHeader() // In normal assign editable headered, In fullscreen assign Header
        {
            if ((DropDownMode == DropDownMode.Default && ShowFullScreen) || DropDownMode == DropDownMode.FullScreen)
            {
                if (IsEditable)
                {
                    if (_elementHeaderPresenter != null)
                    {
                        _elementHeaderPresenter.Content = Header;
                    }
                    if (DropdownLayout != null)
                    {
                        // In full-screen editable mode, the layout takes the control's own
                        // Background and hosts the editable header. The early return keeps the
                        // non-full-screen rules below from moving EditableHeader into the header
                        // presenter.
                        DropdownLayout.Background = Background;
                        DropdownLayout.EditableHeaderContent = EditableHeader;
                        DropdownLayout.ShowEditableHeaderContent = ShowEditableHeader;
                    }
                    return;
                }
            }
            if (IfUseEditbaleHeaderAsHeader())
            {
                if (_elementHeaderPresenter != null && DropdownLayout != null)
                {
                    // In non-full-screen mode, EditableHeader replaces Header in the presenter,
                    // and the layout's editable slot is switched off so the element is shown in
                    // one place only.
                    _elementHeaderPresenter.Content = EditableHeader;
                    DropdownLayout.ShowEditableHeaderContent = false;
                }
            }
            else
            {
                if (_elementHeaderPresenter != null)
                {
                    _elementHeaderPresenter.Content = Header;
                }
            }
        }

        private bool IfUseEditbaleHeaderAsHeader()
        {
            // The three branches share the same conditions: the mode is not full-screen,
            // EditableHeader is set, and ShowEditableHeader is true. Their Header/ShowHeader tests
            // cover every combination, so these conditions alone decide the result. For example,
            // ForceBelow with an EditableHeader, Header null and ShowEditableHeader true gives
            // true. The same settings with FullScreen give false.
            if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen) && EditableHeader != null && Header != null && ShowHeader && ShowEditableHeader)
            {
                return true;
            }
            if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen) && EditableHeader != null && Header == null && ShowEditableHeader)
            {
                return true;
            }
            if (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen) && EditableHeader != null && Header != null && !ShowHeader && ShowEditableHeader)
            {
                return true;
            }
            return false;
        }

        internal void UpdateEditableHeaderVisibility()
        {
            // The layout's editable slot is used only when the editable header is enabled,
            // present, allowed, and not already placed in the header presenter. For example, in
            // Default mode off a phone with an EditableHeader set, IfUseEditbaleHeaderAsHeader
            // returns true, so the slot is hidden.
            if (IsEditable && EditableHeader != null && ShowEditableHeader && !IfUseEditbaleHeaderAsHeader())
            {
                DropdownLayout.ShowEditableHeaderContent = true;
            }
            else
            {
                DropdownLayout.ShowEditableHeaderContent = false;
            }
        }

        internal void UpdateHeader()
        {
        }

        private void UpdateDropDownBackView()
        {
        }

        private void UpdateButton()
        {
            // Update Button
            if (Button != null)
            {
                // The glyph TextBlocks are created in InitializeUI before any template is applied,
                // so they normally exist by the time this runs.
                DrawButtonContent();
                // IsChecked is reset here. The deferred UpdateIsDropDownOpen queued in
                // OnAfterApplyTemplate then sets it to match IsDropDownOpen.
                Button.IsChecked = false;
                // UpdateButton runs after every template apply and every ShowButton change.
                // Removing the handler before adding it keeps exactly one Checked subscription.
                Button.Checked -= OnChecked;
                Button.Checked += OnChecked;
                Button.IsTabStop = false;
                Button.Visibility = ShowButton ? Visibility.Visible : Visibility.Collapsed;
                // Bindings, not copies, so later changes to ButtonBackground, ButtonForeground or
                // HeaderBorderWidth reach the button without calling UpdateButton again.
                Button.SetBinding(Control.BackgroundProperty, new Binding().From(this, x => x.ButtonBackground));
                Button.SetBinding(Control.ForegroundProperty, new Binding().From(this, x => x.ButtonForeground));
                Button.SetBinding(Control.BorderThicknessProperty, new Binding().From(this, x => x.HeaderBorderWidth));
                Button.IsEnabled = IsEnabled;
            }
        }

        private void DrawButtonContent()
        {
            if (ButtonCheckedContent != null && ButtonUncheckedContent != null)
            {
                // Each state gets its own TextBlock, so switching between checked and unchecked
                // content never needs to re-parent one element.
                Button.CheckedContent = InitButtonContent(ButtonCheckedContent, true);
                Button.UncheckedContent = InitButtonContent(ButtonUncheckedContent, false);
            }
        }
        
        private TextBlock InitButtonContent(TextBlock label, bool isChecked)
        {
            // The checked and unchecked states each get their own character from the symbol font
            // set below.
            if (isChecked)
            {
                label.Text = "\xE010";
            }
            else
            {
                label.Text = "\xE011";
            }
            label.FontFamily = new FontFamily("Segoe UI Symbol");
            label.FontSize = 22;
            label.VerticalAlignment = VerticalAlignment.Center;
            label.Margin = new Thickness(0, -5, 0, 0);
            label.FontWeight = FontWeights.Bold;
            // The glyph's foreground is bound to ButtonForeground, so it follows that property
            // after creation.
            label.SetBinding(TextBlock.ForegroundProperty, new Binding().From(this, x => x.ButtonForeground));
            return label;
        }

        private void OnChecked(object sender, EventArgs e)
        {
            // The button's current IsChecked is copied into IsDropDownOpen, whose change callback
            // then opens or closes the popup through UpdateDropDownOpen.
            IsDropDownOpen = Button.IsChecked;
        }

        /// <summary>
        /// TapHelper_Tapped passes this element to UpdateHeaderState. Derived types can override it
        /// to supply a different focus target.
        /// </summary>
        internal virtual FrameworkElement GetHeaderElement()
        {
            return Header;
        }

        #endregion

        #region Animation

        internal void SetDropdownAnimate()
        {
            if (_elementDropDownPopup != null)
            {
                if (_elementDropDownPopup.ChildTransitions != null)
                {
                    // Existing transitions are cleared first, so turning IsAnimated off leaves the
                    // popup with no transitions.
                    _elementDropDownPopup.ChildTransitions.Clear();
                }
                if (IsAnimated)
                {
                    TransitionCollection transitions = new TransitionCollection();
                    transitions.Add(new PaneThemeTransition()
                    {
                        Edge = (_dropdownRealDirection == DropDownMode.ForceAbove) ? EdgeTransitionLocation.Bottom : EdgeTransitionLocation.Top
                    });
                    _elementDropDownPopup.ChildTransitions = transitions;
                }
            }
        }
        #endregion
    }
}
