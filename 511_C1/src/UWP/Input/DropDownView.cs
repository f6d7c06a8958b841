/*
 * Hosts a drop-down's contents in a grid with a header row above a content row, and a close button
 * beside the header in an auto-width column. InitializeView rebuilds every child from the owning
 * C1DropDown's background, border and mode. Each change to the header, content or show flags runs
 * InitializeView again, and nothing is built while DropDown is null. MeasureOverride can stop the
 * panel from shrinking by remembering the largest size it has reported, and InvalidateAutoSize
 * forgets that size. The on-screen keyboard handlers record the keyboard's height and reset the
 * panel's height.
 */
using C1.UWP.Core;
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Input
{
    /// <summary>
    /// Represents a customized <see cref="Grid" /> element, which consist of three main parts:
    /// header, drop down part and close button.
    /// </summary>
    internal class DropDownView : Grid
    {
        #region ** fields

        /// <summary>
        /// Identifies the <see cref="EditableHeaderContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditableHeaderContentProperty =
            DependencyPropertyEx.Register<DropDownView, FrameworkElement>(p => p.EditableHeaderContent, null, null,
                (s, o, n) => s.OnEditableHeaderContentPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="DropDownContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyPropertyEx.Register<DropDownView, FrameworkElement>(p => p.DropDownContent, null, null,
                (s, o, n) => s.OnDropDownContentPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowEditableHeaderContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowEditableHeaderContentProperty =
            DependencyPropertyEx.Register<DropDownView, bool>(p => p.ShowEditableHeaderContent, true, null,
                (s, o, n) => s.OnShowEditableHeaderContentPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ShowCloseButton"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyPropertyEx.Register<DropDownView, bool>(p => p.ShowCloseButton, false, null,
                (s, o, n) => s.OnShowCloseButtonPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="AutoSizeMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSizeModeProperty =
            DependencyProperty.Register("AutoSizeMode", typeof(AutoSizeMode), typeof(DropDownView),
                new PropertyMetadata(AutoSizeMode.GrowAndShrink));

        /// <summary>
        /// Created on first need and then reused by every later rebuild, so its Click handler is
        /// attached only once.
        /// </summary>
        private Button _closeButton;
        /// <summary>
        /// Used for both width and height, so the button is square; with the margin on each side it
        /// takes 23 + 5 + 5 = 33 pixels of the auto column.
        /// </summary>
        private const int CLOSE_BUTTON_WIDTH = 23;
        private const int CLOSE_BUTTON_MARGIN = 5;
        private const double DEFAULT_DROPDOWN_HIGHT = 250.0; 
        /// <summary>
        /// Holds the height of the area the on-screen keyboard covers while it is shown, and zero
        /// after it hides.
        /// </summary>
        internal double KeyboardHeight;
        /// <summary>
        /// Largest size reported so far in the grow modes; a default Size (0 x 0) means nothing has
        /// been remembered yet.
        /// </summary>
        private Size _cachedSize;
        #endregion

        #region ** ctor

        /// <summary>
        /// Builds the layout that InitializeView places children into. A second call finds the rows
        /// already present, clears them and returns without touching the columns.
        /// </summary>
        private void Initialize()
        {
            // header & close button ( in fullscreen mode)
            if (RowDefinitions.Count == 0)
            {
                // Row 0 holds the header and close button and sizes to them; row 1 takes the
                // remaining height for the content.
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition());
            }
            else
            {
                RowDefinitions.Clear();
                return;
            }

            // header content
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            // close button
            ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
        }

        /// <summary>
        /// When the header is shown, moves focus into it so typing can start at once.
        /// </summary>
        private void DropDownView_Loaded(object sender, RoutedEventArgs e)
        {
            // select next focusable element in fullscreen mode
            if (EditableHeaderContent != null && ShowEditableHeaderContent)
            {
                // Uses the header itself if it is a Control, otherwise the first Control under it
                // that is a tab stop; if none is found, focus stays where it was.
                var focusableEl = EditableHeaderContent as Control
                    ?? EditableHeaderContent.GetChildren(true, true).OfType<Control>().Where(c => c.IsTabStop).FirstOrDefault();
                if (focusableEl != null)
                {
                    focusableEl.Focus();
                }
            }
        }


        public AutoSizeMode AutoSizeMode
        {
            get { return (AutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        /// <summary>
        /// Sets the remembered size to 0 x 0, so the next measure in a grow mode starts again from
        /// the size the children need.
        /// </summary>
        public void InvalidateAutoSize()
        {
            _cachedSize = new Size();
        }

        /// <summary>
        /// Returns a size that depends on AutoSizeMode; with the default GrowAndShrink the
        /// children's size is passed through and the remembered size is left alone.
        /// </summary>
        protected override global::Windows.Foundation.Size MeasureOverride(global::Windows.Foundation.Size availableSize)
        {
            var newSize = base.MeasureOverride(availableSize);
            if (AutoSizeMode == AutoSizeMode.GrowOnly)
            {
                // Each dimension keeps its maximum. Example: measures of 200 x 100, then 150 x
                // 120, report 200 x 120.
                _cachedSize = new Size(
                    System.Math.Max(_cachedSize.Width, newSize.Width),
                    System.Math.Max(_cachedSize.Height, newSize.Height)
                );
                return _cachedSize;
            }
            else if (AutoSizeMode == AutoSizeMode.GrowHorizontally)
            {
                // Only the width keeps its maximum. Example: 200 x 100, then 150 x 120, report 200
                // x 120, and a later 150 x 80 reports 200 x 80.
                _cachedSize = new Size(
                    System.Math.Max(_cachedSize.Width, newSize.Width),
                    newSize.Height
                );
                return _cachedSize;
            }

            return newSize;
        }

        /// <summary>
        /// Clears the recorded keyboard height and restores the fixed panel height of 250.
        /// </summary>
        private void UCSetup_Hiding(InputPane sender, InputPaneVisibilityEventArgs args)
        {
            KeyboardHeight = 0;
            Height = DEFAULT_DROPDOWN_HIGHT;
        }

        private void UCSetup_Showing(InputPane sender, InputPaneVisibilityEventArgs args)
        {
            // The occluded rectangle gives how much of the window the keyboard covers. The panel
            // height is set to 250 whether the keyboard shows or hides.
            KeyboardHeight = args.OccludedRect.Height;
            Height = DEFAULT_DROPDOWN_HIGHT;
        }

        /// <summary>
        /// Owning drop-down that supplies colors, border and mode. InitializeView does nothing
        /// until it is set.
        /// </summary>
        internal C1DropDown DropDown { get; set; }

        /// <summary>
        /// Sets the height of the drop down element.
        /// </summary>
        internal void SetDropDownHeight(double height)
        {
            Refresh();
        }

        /// <summary>
        /// Sets the width of the drop down element.
        /// </summary>
        internal void SetDropDownWidth(double width)
        {
            Refresh();
        }

        /// <summary>
        /// Synchronizes <see cref="DropDownView"/> default values to a new values
        /// of its presenter.
        /// </summary>
        internal void Refresh()
        {
        }
        #endregion

        #region ** drop down view properties
        /// <summary>
        /// Gets or sets the content of the drop-down editable header.
        /// </summary>
        public FrameworkElement EditableHeaderContent
        {
            get { return (FrameworkElement)GetValue(EditableHeaderContentProperty); }
            set { SetValue(EditableHeaderContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the drop-down content.
        /// </summary>
        public FrameworkElement DropDownContent
        {
            get { return (FrameworkElement)GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether drop-down editable header
        /// should be visible.
        /// </summary>
        public bool ShowEditableHeaderContent
        {
            get { return (bool)GetValue(ShowEditableHeaderContentProperty); }
            set { SetValue(ShowEditableHeaderContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether close button should be visible.
        /// Used only in full screen mode.
        /// </summary>
        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }
        #endregion


        #region ** dp property changed handlers

        /// <summary>
        /// Each of these handlers rebuilds the whole view rather than patching a single child.
        /// </summary>
        private void OnEditableHeaderContentPropertyChanged(FrameworkElement oldValue, FrameworkElement newValue)
        {
            InitializeView();
        }

        private void OnDropDownContentPropertyChanged(FrameworkElement oldValue, FrameworkElement newValue)
        {
            InitializeView();
        }

        private void OnShowEditableHeaderContentPropertyChanged(bool oldValue, bool newValue)
        {
            InitializeView();
        }

        private void OnShowCloseButtonPropertyChanged(bool oldValue, bool newValue)
        {
            InitializeView();
        }

        /// <summary>
        /// Shows or collapses an element; a null element, such as a close button not yet created,
        /// is ignored.
        /// </summary>
        private void UpdateContentVisibility(FrameworkElement element, bool propertyValue)
        {
            if (element != null)
            {
                element.Visibility = propertyValue ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion
        #region ** update view

        internal void InitializeView()
        {
            if (DropDown != null)
            {
                Background = DropDown.DropDownBackground;
                BorderBrush = DropDown.DropDownBorderColor;
                BorderThickness = DropDown.DropDownBorderWidth;

                // Children are removed first so that rebuilding never adds the same header,
                // content or button twice.
                this.ClearChildren();

                // header is not visible before DropDown open, but it has to be initialized
                if (EditableHeaderContent != null)
                {
                    // The header is placed inside a ContentPresenter, which sits in row 0, the
                    // grid's default row.
                    var contentPresenter = new ContentPresenter();
                    contentPresenter.Content = EditableHeaderContent;
                    Children.Add(contentPresenter);
                    Grid.SetRow(EditableHeaderContent, 0);
                }

                if (DropDownContent != null)
                {
                    // The content fills row 1 across both columns, so it is as wide as the header
                    // and close button together.
                    Children.Add(DropDownContent);
                    Grid.SetRow(DropDownContent, 1);
                    Grid.SetColumnSpan(DropDownContent, 2);
                }

                // The button is added only in full-screen display: FullScreen mode, or Auto mode
                // when the drop-down reports ShowFullScreen.
                if (ShowCloseButton)
                {
                    if (DropDown.DropDownMode == DropDownMode.FullScreen
                        || (DropDown.DropDownMode == DropDownMode.Auto && DropDown.ShowFullScreen))
                    {
                        InitializeCloseButton();
                        Children.Add(_closeButton);
                        Grid.SetRow(_closeButton, 0);
                        Grid.SetColumn(_closeButton, 1);
                        _closeButton.HorizontalContentAlignment = HorizontalAlignment.Right;
                    }
                }

                // set visibility according to appropriate properties
                UpdateContentVisibility(EditableHeaderContent, ShowEditableHeaderContent);
                // Runs even when the button was not added this time; a button created earlier is
                // then collapsed or shown to match ShowCloseButton.
                UpdateContentVisibility(_closeButton, ShowCloseButton);
            }
        }

        private void InitializeCloseButton()
        {
            // Builds the button only once and keeps it for every later rebuild.
            if (_closeButton == null)
            {
                var textBlock = new TextBlock();
                textBlock.Text = "\xE10a";
                textBlock.FontFamily = new FontFamily("Segoe UI Symbol");
                textBlock.FontSize = 12;
                _closeButton = new Button
                {
                    Width = CLOSE_BUTTON_WIDTH,
                    Height = CLOSE_BUTTON_WIDTH,
                    Content = textBlock,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    Padding = new Thickness(2)
                };

                _closeButton.Margin = new Thickness(CLOSE_BUTTON_MARGIN);
                // Clicking closes the owning drop-down; DropDown must be set by then, which holds
                // because the button is only created while InitializeView has a DropDown.
                _closeButton.Click += (s, e) => DropDown.IsDropDownOpen = false;
            }
        }
        #endregion
    }
}
