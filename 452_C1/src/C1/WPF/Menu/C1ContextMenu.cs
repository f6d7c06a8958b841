using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;
using C1.WPF.Input;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Menu
{
    #region C1ContextMenu

    /// <summary>
    /// Represents a context menu control.
    /// </summary>
    [C1Control]
    public class C1ContextMenu : C1MenuList, IComponent
    {
        /// <summary>
        /// Exists only between a successful Show and the next CloseMenu. IsOpen reports false while
        /// it is null.
        /// </summary>
        private C1Popup _popup;

        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty = DependencyPropertyEx.Register
        <C1ContextMenu, Style>("PopupStyle", null, null, (c, o, n) => { });

        #region overrides

        /// <summary>
        /// Raises the <see cref="Opening"/> event.
        /// </summary>
        /// <param name="e">Contains event data for the event.</param>
        protected virtual void OnOpening(CancelEventArgs e)
        {
            if (Opening != null)
            {
                Opening(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Opened"/> event.
        /// </summary>
        /// <param name="e">Contains event data for the event.</param>
        protected virtual void OnOpened(EventArgs e)
        {
            if (Opened != null)
            {
                Opened(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Closing"/> event.
        /// </summary>
        /// <param name="e">Contains event data for the event.</param>
        protected virtual void OnClosing(CancelEventArgs e)
        {
            if (Closing != null)
            {
                Closing(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Closed"/> event.
        /// </summary>
        /// <param name="e">Contains event data for the event.</param>
        protected virtual void OnClosed(EventArgs e)
        {
            if (Closed != null)
            {
                Closed(this, e);
            }

        }

        /// <summary>
        /// Invoked when the <see cref="IInputElement.LostKeyboardFocus"/> 
        /// occurs within this <see cref="C1ContextMenu"/> element.
        /// </summary>
        /// <param name="e">
        /// A <see cref="KeyboardFocusChangedEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Focus leaving the menu closes it, unless a Closing handler cancels. Show moves focus
            // into the menu so that this can fire.
            base.OnLostKeyboardFocus(e);
            var newFocus = e.NewFocus as Visual;
            if (newFocus != null && IsAncestorOf(newFocus))
            {
                return;
            }
            Close();
        }

        #endregion

        #region Public members
        /// <summary>
        /// Occurs before the <see cref="C1ContextMenu"/> closes. 
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Closing;

        /// <summary>
        /// Occurs before the <see cref="C1ContextMenu"/> opens. 
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Opening;

        /// <summary>
        /// Occurs when the <see cref="C1ContextMenu"/> opens.
        /// </summary>
        public event EventHandler Opened;

        /// <summary>
        /// Occurs when the <see cref="C1ContextMenu"/> closes.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Get or set the offset.
        /// </summary>
        public Point Offset { get; internal set; }

        /// <summary>
        /// Get or set the Placement Target
        /// </summary>
        public FrameworkElement PlacementTarget { get; internal set; }


        /// <summary>
        /// Gets the value indicating whether this <see cref="C1ContextMenu"/> is currently open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return _popup == null ? false : _popup.IsOpen;
            }
        }

        /// <summary>
        /// This method would be inherited for all the types of menu,
        /// This method closes the current <see cref="C1ContextMenu"/>.
        /// </summary>
        internal override void CloseMenu() 
        {
            // Closing handlers may cancel; the popup then stays open and Closed is not raised.
            // Without a popup, the steps in between are skipped, but Closing and Closed are still
            // raised.
            var args = new CancelEventArgs(){ Cancel = false};
            OnClosing(args);
            if (!args.Cancel)
            {
                base.CloseMenu();

                if (this._popup != null)
                {
                    DiscardPopup();
                }
                
                OnClosed(new EventArgs());
            }            
        }

        private void DiscardPopup()
        {
            // Undo the logical-child link that Show made for a C1Border target before the
            // popup closes.
            var border = PlacementTarget as Core.C1Border;

            if (border != null && border != null)
            {
                border.RemoveLogicalChildInternal(_popup);
            }

            this._popup.IsOpen = false;
            // The popup is discarded, and the next Show builds a new one.
            this._popup = null;
        }

        /// <summary>
        /// Open the <see cref="C1ContextMenu"/>. 
        /// </summary>
        /// <param name="placementTarget">
        /// The element the menu is placed relative to.
        /// </param>
        public void Show(FrameworkElement placementTarget, 
            Point? offset = null)
        {
            // A popup still open from an earlier Show is closed and unlinked from its target, and
            // its border gives the menu up so that the new popup's border can hold it.
            if (this._popup != null)
            {
                var previousChild = this._popup.Child as C1Border;
                DiscardPopup();
                if (previousChild != null)
                {
                    previousChild.Content = null;
                }
            }
            // Target and offset are stored before Opening so handlers can read them, and they stay
            // set even when opening is cancelled. A missing offset becomes (0, 0).
            this.PlacementTarget = placementTarget;
            Offset = offset ?? new Point();
            var args = new CancelEventArgs(){ Cancel = false};
            OnOpening(args);
            if (!args.Cancel)
            {
                // A new popup is created on every Show.
                this._popup = new C1Popup();

                var border = PlacementTarget as Core.C1Border;

                if (border != null && border != null)
                {
                    // Making the popup a logical child of a C1Border target places it in that
                    // target's logical tree, which WPF uses for resource lookup and inherited
                    // properties.
                    border.AddLogicalChildInternal(_popup);
                }

                // The popup closes by itself when its window changes or when the target moves.
                this._popup.CloseOnWindowChanged = true;

                this._popup.CloseOnPlacementTargetPositionChanged = true;

                C1Border b = new C1Border()
                {
                    Content = this,
                    Style = this.PopupStyle
                };
                // The style is set directly and also bound, so a later PopupStyle change reaches
                // the open popup.
                b.SetBinding(FrameworkElement.StyleProperty, this, "PopupStyle", BindingMode.Default, null, true);
                this._popup.Child = b;
                this._popup.PlacementTarget = PlacementTarget;
                this._popup.IsOpen = true;

                OnOpened(new EventArgs());
                // Focus is requested on a later dispatcher pass, after the popup has opened. Once
                // the menu holds focus, losing it closes the menu.
                Dispatcher.BeginInvoke(new Action(() => {
                    Focus();
                }));
            }
        }

        #endregion

        #region UI Initialized

        private bool IsUIInitialized { get; set; }

        #endregion

        #region Theme

        internal ThemeEx Theme { get; set; }

        #endregion

        static C1ContextMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ContextMenu), new FrameworkPropertyMetadata(typeof(C1ContextMenu)));
        }

        public C1ContextMenu()
        {
            Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(typeof(C1ContextMenu), this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        #region IComponent

        /// <summary>
        /// Occurs when the control is disposed of by calling the <see cref="Dispose"/> method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Readonly. Indicates whether the control has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Represents the <see cref="System.ComponentModel.ISite"/> associated with the control.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Releases all resources used by the control (native and managed). 
        /// </summary>
        public new void Dispose()
        {
            // Declared with new, so a call through a base-class reference runs only the base
            // Dispose. Here the base cleanup runs first, then the theme is released once and
            // cleared.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            //clean up.
            base.Dispose();

            if (Theme != null)
            {
                Theme.Dispose();
                Theme = null;
            }

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a value of the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        #endregion
    }

    #endregion
}
