using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Themes
{
    /// <summary>
    /// Provides the base class for the theme implemetation.
    /// </summary>
    public abstract class BaseThemeProvider : INotifyPropertyChanged, IDisposable
    {
        private Control control;

        protected abstract BaseStyle CreateEmptyTheme();

        protected BaseThemeProvider() : this(null)
        {
        }

        protected BaseThemeProvider(Control control)
        {
            Control = control;
            // Each theme is a separate instance from the derived factory, so changes to one never
            // reach the others.
            EmptyTheme = CreateEmptyTheme();
            DefaultTheme = CreateEmptyTheme();
            CurrentTheme = CreateEmptyTheme();
            // Only CurrentTheme changes are forwarded; edits to DefaultTheme or EmptyTheme raise
            // nothing.
            CurrentTheme.PropertyChanged += OnPropertyChanged;
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        public object InnerTheme
        {
            get;
            private set;
        }

        /// <summary>
        /// Represents theme with no data.
        /// </summary>
        public BaseStyle EmptyTheme
        {
            get;
        }

        /// <summary>
        /// Represents default color theme.
        /// </summary>        
        public BaseStyle DefaultTheme
        {
            get;
            private set;
        }

        /// <summary>
        /// 	Represents current theme.
        /// </summary>
        public BaseStyle CurrentTheme
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a <see cref="Control"/> on which the theme is using.
        /// </summary>
        public Control Control
        {
            get { return control; }
            set
            {
                // Moves the FontChanged handler to the new control, so a replaced control no
                // longer sends notifications.
                if (control != value)
                {
                    if (control != null)
                    {
                        control.FontChanged -= OnControlFontChanged;
                    }

                    control = value;

                    if (control != null)
                    {
                        control.FontChanged += OnControlFontChanged;
                    }
                }
            }
        }

        #region Updating

        private int updateCount;

        protected bool Updating
        {
            get  { return this.updateCount > 0; }
        }

        public virtual void BeginUpdate()
        {
            this.updateCount++;
        }

        public virtual void EndUpdate()
        {
            // Only the outermost EndUpdate notifies, once for the whole batch; extra calls clamp
            // the count at zero.
            if (--this.updateCount == 0)
            {
                OnPropertyChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
            }
            if (this.updateCount < 0)
            {
                this.updateCount = 0;
            }
        }

        #endregion

        /// <summary>
        /// Applies the theme to the style.
        /// </summary>
        /// <param name="newTheme">An instance of class inheriting <see cref="IThemeHolder"/> to apply.</param>
        public void ApplyTheme(object newTheme)
        {
            if (IsDisposed)
                return;

            BeginUpdate();
            InnerTheme = newTheme;
            if (newTheme == null)
            {
                // A null theme returns both current and default themes to the empty values.
                CurrentTheme.Copy(EmptyTheme);
                DefaultTheme.Copy(EmptyTheme);
            }
            else
            {
                // CurrentTheme loads only its properties still at default, checked against
                // DefaultTheme, which therefore must load after it.
                CurrentTheme.ApplyTheme(newTheme);
                DefaultTheme.ApplyTheme(newTheme);
            }
            EndUpdate();
        }

        #region ** INotifyPropertyChanged members

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the PropertyChanged event.
        /// </summary>
        /// <param name="sender">Source of the change.</param>
        /// <param name="e">Event data.</param>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Suppressed inside an update and after disposal; EndUpdate then sends a single
            // "CurrentTheme" notice.
            if (!Updating && !IsDisposed)
            {
                PropertyChanged?.Invoke(this, e);
            }
        }
        #endregion ** INotifyPropertyChanged members

        /// <summary>
        /// 	Re-applies styles.
        /// </summary>
        private void OnControlFontChanged(object sender, EventArgs e)
        {
            // Styles can fall back to the control's font, so a font change is reported as a theme
            // change.
            OnPropertyChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
        }

        /// <summary>
        /// 	Releases managed resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Set first so notifications and ApplyTheme stop before the themes are disposed.
                IsDisposed = true;
                if (CurrentTheme != null)
                {
                    CurrentTheme.PropertyChanged -= OnPropertyChanged;
                    CurrentTheme.Dispose();
                }
                if (Control != null)
                    Control.FontChanged -= OnControlFontChanged;
                DefaultTheme?.Dispose();
                EmptyTheme?.Dispose();
            }
        }

        #region IDisposable implementation
        /// <summary>
        /// Releases resources used by this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable implementation
    }
}
