namespace C1.Xaml
{
    using C1.Util.Licensing;
    using Windows.Foundation;
    using Windows.UI;
    using Windows.UI.Core;
    using Windows.UI.ViewManagement;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Media;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.CompilerServices;

#if NETFULL
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Windows;
    using System.Windows.Markup;
    using System.Resources;
#else
    using Windows.UI.Xaml.Navigation;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media.Animation;
    using Windows.System;
#endif

    public partial class C1FullscreenDialog : ContentControl
    {
        private Popup _popup;

        /// <summary>
        /// Identifies the <see cref="DialogResult"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="DialogResult"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.Register("DialogResult", typeof(MessageBoxResult), typeof(C1FullscreenDialog),
            new PropertyMetadata(MessageBoxResult.None, OnDialogResultPropertyChanged));

        /// <summary>
        /// Gets or sets the dialog result message.
        /// </summary>
        public MessageBoxResult DialogResult
        {
            get { return (MessageBoxResult)GetValue(DialogResultProperty); }
            set { SetValue(DialogResultProperty, value); }
        }

        private static void OnDialogResultPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1FullscreenDialog inputName = d as C1FullscreenDialog;
            MessageBoxResult oldValue = (MessageBoxResult)e.OldValue;
            inputName.OnDialogResultChanged(oldValue);
        }

        private void OnDialogResultChanged(MessageBoxResult oldValue)
        {
            if (PlatformIndependent.IsInDesignMode(this))
                return;

            if (this.DialogResult != MessageBoxResult.None)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Identifies the <see cref="HideStatusBarWhenOpen"/> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="HideStatusBarWhenOpen"/> dependency property.
        /// </returns>
        public static readonly DependencyProperty HideStatusBarWhenOpenProperty =
            DependencyProperty.Register("HideStatusBarWhenOpen", typeof(bool), typeof(C1FullscreenDialog),
            new PropertyMetadata(true));

        /// <summary>
        /// Specifies whether the status bar should be hidden when dialog is open.
        /// </summary>
        public bool HideStatusBarWhenOpen
        {
            get { return (bool)GetValue(HideStatusBarWhenOpenProperty); }
            set { SetValue(HideStatusBarWhenOpenProperty, value); }
        }
        
        /// <summary>
        /// Gets a value indicating whether the dialog is open.
        /// </summary>
        public bool IsOpen
        {
            get { return _popup != null && _popup.IsOpen; }
        }

        /// <summary>
        /// Occurs after the dialog is closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Occurs before the dialog is closed, by setting <see cref="DialogResult"/> to a value other than <see cref="MessageBoxResult.None"/>.
        /// This event can be canceled.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Closing;

        public C1FullscreenDialog()
        {
            this.DefaultStyleKey = typeof(C1FullscreenDialog);

            TabNavigation = KeyboardNavigationMode.Cycle;

            LicenseHelper.License(typeof(C1FullscreenDialog), this);
        }

        void OnFrameNavigating(object sender,NavigatingCancelEventArgs e)
        {
            if(e.NavigationMode==NavigationMode.Back)
            {
                e.Cancel = true;                
            }
            
        }
        void HardwareButtons_BackPressed(object sender, Windows.Phone.UI.Input.BackPressedEventArgs e)
        {          
            e.Handled = true;
            Close();
            var frame = Window.Current.Content as Frame;
            Windows.Phone.UI.Input.HardwareButtons.BackPressed-=HardwareButtons_BackPressed;
            if(frame!=null)
            {
               frame.Navigating-=OnFrameNavigating;
            }

        }
        void Current_SizeChanged(object sender, Windows.UI.Core.WindowSizeChangedEventArgs e)
        {           
            Rect bounds = Window.Current.Bounds;
            Width = bounds.Width;
            Height = bounds.Height;
        }
       
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            if(e.Key==VirtualKey.Escape)
                Close();            
            base.OnKeyDown(e);
        }

        private void FocusDialog(object sender, RoutedEventArgs e)
        {
            this.Focus();
        }
    }
}
