using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Themes
{
    /// <summary>
    /// Defines the base theme provider class.
    /// </summary>
    public abstract class BaseThemeProvider : INotifyPropertyChanged, IDisposable
    {
        private Control _control;
        private int _update;

        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseThemeProvider"/> class.
        /// </summary>
        protected BaseThemeProvider()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseThemeProvider"/> class.
        /// </summary>
        /// <param name="control">The control that is owned this provider.</param>
        protected BaseThemeProvider(Control control)
        {
            // Assigning through the property hooks FontChanged.
            Control = control;
            // Three separate instances are created, so that copying into Current or Default never
            // changes EmptyTheme.
            EmptyTheme = CreateEmptyTheme();
            DefaultTheme = CreateEmptyTheme();
            CurrentTheme = CreateEmptyTheme();

            // Only CurrentTheme changes are forwarded to listeners.
            CurrentTheme.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
        }
        #endregion //Ctors

        #region Vars
        /// <summary>
        /// Gets a value indicating whether the provider is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets a value indicating the theme owner.
        /// </summary>
        public object InnerTheme { get; private set; }

        /// <summary>
        /// Gets a value indicating the empty theme.
        /// </summary>
        public BaseStyle EmptyTheme { get; }

        /// <summary>
        /// Gets a value indicating the startup theme.
        /// </summary>
        public BaseStyle DefaultTheme { get; private set; }

        /// <summary>
        /// Gets a value indicating this provider's current theme.
        /// </summary>
        public BaseStyle CurrentTheme { get; private set; }

        /// <summary>
        /// Gets or sets the owner control of the provider.
        /// </summary>
        public Control Control
        {
            get
            {
                return _control;
            }
            set
            {
                if (_control != value)
                {
                    if (_control != null)
                    {
                        _control.FontChanged -= new EventHandler(OnControlFontChanged);
                    }
                    _control = value;
                    if (_control != null)
                    {
                        _control.FontChanged += new EventHandler(OnControlFontChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the CurrentTheme is updating.
        /// </summary>
        protected bool Updating
        {
            get
            {
                return _update > 0;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Creates an empty theme.
        /// </summary>
        /// <returns>A new instance of the <see cref="BaseStyle"/>.</returns>
        protected abstract BaseStyle CreateEmptyTheme();

        /// <summary>
        /// Suspends the invocating PropertyChanged event.
        /// </summary>
        public virtual void BeginUpdate()
        {
            _update++;
        }

        /// <summary>
        /// Notify that the CurrentTheme has been updated.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Notifies only when the outermost update ends. Extra EndUpdate calls clamp the
            // counter at zero rather than leaving it negative.
            if (--_update == 0)
            {
                OnPropertyChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
            }

            if (_update < 0)
            {
                _update = 0;
            }
        }

        #region LoadTheme

        /// <summary>
        /// Applies the theme to the style.
        /// </summary>
        /// <param name="newTheme">The theme.</param>
        public void ApplyTheme(object newTheme)
        {
            if (IsDisposed)
            {
                return;
            }

            // Batches all changes, so listeners get a single CurrentTheme notification.
            BeginUpdate();

            InnerTheme = newTheme;
            if (newTheme == null)
            {
                // A null theme resets both the current and default themes to the empty theme.
                CurrentTheme.Copy(EmptyTheme);
                DefaultTheme.Copy(EmptyTheme);
            }
            else
            {
                // The default theme is loaded too, so it keeps matching the theme the current one
                // started from; IsDefaultProperty compares against it.
                CurrentTheme.ApplyTheme(newTheme);
                DefaultTheme.ApplyTheme(newTheme);
            }

            EndUpdate();
        }
        #endregion

        #endregion // Methods

        #region Events

        #region PropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e"><see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications are suppressed while updating and after disposal.
            if (!Updating && !IsDisposed)
            {
                PropertyChanged?.Invoke(this, e);
            }
        }
        #endregion

        #region FontChanged

        private void OnControlFontChanged(object sender, EventArgs e)
        {
            // A control font change is reported as a theme change, because unset Font properties
            // resolve to the control's font.
            OnPropertyChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
        }
        #endregion //FontChanged
        #endregion // Events

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>False</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag is set first, so events raised during teardown are suppressed.
                IsDisposed = true;
                if (CurrentTheme != null)
                {
                    CurrentTheme.PropertyChanged -= new PropertyChangedEventHandler(OnPropertyChanged);
                    CurrentTheme.Dispose();
                }
                if (Control != null)
                {
                    Control.FontChanged -= new EventHandler(OnControlFontChanged);
                }
                DefaultTheme?.Dispose();
                EmptyTheme?.Dispose();
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion //IDisposable Members
    }
}
