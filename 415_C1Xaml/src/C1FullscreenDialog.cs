using System;
using System.ComponentModel;
using Windows.Devices.Sensors;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.Graphics.Display;

namespace C1.Xaml
{
    ///<summary>
    /// Represents a fullscreen dialog box. 
    /// </summary>
    [TemplatePart(Name = "PART_ContentRoot", Type = typeof(FrameworkElement))]
    [TemplateVisualState(Name = "Expanded", GroupName = "ExpansionStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "ExpansionStates")]
    [TemplateVisualState(Name = "Shown", GroupName = "OverlayStates")]
    [TemplateVisualState(Name = "Hidden", GroupName = "OverlayStates")]
    public class C1FullscreenDialog : ContentControl
    {
        /// <summary>
        /// Defines the DialogResult dependency property.
        /// </summary>        
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.Register(
                "DialogResult",
                typeof(MessageBoxResult),
                typeof(C1FullscreenDialog),
                new PropertyMetadata(MessageBoxResult.None, OnDialogResultPropertyChanged));

        /// <summary>
        /// Gets or sets the dialog result.
        /// </summary>
        public MessageBoxResult DialogResult
        {
            get { return (MessageBoxResult)GetValue(DialogResultProperty); }
            set { SetValue(DialogResultProperty, value); }
        }

        private static void OnDialogResultPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1FullscreenDialog;
            var oldValue = (MessageBoxResult) e.OldValue;
            target.OnDialogResultChanged(oldValue);
        }

        private void OnDialogResultChanged(MessageBoxResult oldValue)
        {
            // Any result other than None closes the dialog, except in the designer. The callback
            // runs only when the value changes.
            if (!PlatformIndependent.IsInDesignMode(this) && DialogResult != MessageBoxResult.None)
                Close();
        }

        /// <summary>
        /// Occurs when the dialog is closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Occurs when the dialog is closing.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>
        /// Gets a value indicating whether the dialog is open.
        /// </summary>
        public bool IsOpen
        {
            get { return _popup != null && _popup.IsOpen; }
        }

        private Popup _popup;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FullscreenDialog"/> class.
        /// </summary>
        public C1FullscreenDialog()
        {
            DefaultStyleKey = typeof(C1FullscreenDialog);
            // Cycle keeps Tab navigation inside the dialog instead of leaving it.
            TabNavigation = KeyboardNavigationMode.Cycle;
        }

        /// <summary>
        /// Shows the dialog over the whole window, in a popup, and keeps it the window's size until it is closed.
        /// </summary>
        public void Show()
        {
            // Showing an open dialog does nothing.
            if (_popup != null) return;

            DialogResult = MessageBoxResult.None;
            var bounds = Window.Current.Bounds;
            Width = bounds.Width;
            Height = bounds.Height;
            Visibility = Visibility.Visible;
            Loaded -= Popup_Opened;
            Loaded += Popup_Opened;
            _popup = new Popup { Child = this };
            Window.Current.SizeChanged += Current_SizeChanged;
            _popup.IsOpen = true;
        }

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        public void Close()
        {
            // Closing an already closed dialog does nothing and raises neither Closing nor Closed.
            if (_popup == null) return;

            if (Closing != null)
            {
                var args = new CancelEventArgs();
                Closing(this, args);
                if (args.Cancel)
                {
                    // Resetting to None lets the same result be set again to retry closing. The
                    // reset re-enters the callback, which does nothing for None.
                    DialogResult = MessageBoxResult.None;
                    return;
                }
            }

            // The popup is released before Closed is raised. Closed handlers therefore see IsOpen
            // as false, and a Close call made from them returns at once.
            Visibility = Visibility.Collapsed;
            _popup.IsOpen = false;
            _popup.Child = null;
            _popup = null;

            // Detaching stops a closed dialog from tracking the window, and the window no longer
            // holds a reference to it.
            if (Window.Current != null)
                Window.Current.SizeChanged -= Current_SizeChanged;

            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }

        private void Current_SizeChanged(object sender, WindowSizeChangedEventArgs e)
        {
            // Matching the window bounds keeps the dialog covering the whole window, for example
            // 1366 x 768 after a resize.
            var bounds = Window.Current.Bounds;
            Width = bounds.Width;
            Height = bounds.Height;
        }

        /// <summary>
        /// Called before the KeyDown event occurs.
        /// </summary>
        /// <param name="e">Routed event data.</param>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            // Escape is not marked handled, so base handling and parents still see the key.
            // Closing listeners may cancel the close.
            if (e.Key == VirtualKey.Escape)
                Close();

            base.OnKeyDown(e);
        }

        private void Popup_Opened(object s, RoutedEventArgs e)
        {
            // Taking focus on open lets key presses, including Escape, reach OnKeyDown.
            this.Focus();
        }
    }
}
