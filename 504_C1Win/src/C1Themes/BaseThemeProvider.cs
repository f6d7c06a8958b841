/*
 * Holds three themes built by a derived class: an empty theme used as a blank template, and
 * default and current themes cloned from it. ApplyTheme loads an external theme object into the
 * default and current themes, or resets both to the empty theme on null. It then raises a single
 * CurrentTheme change. Changes anywhere in the current theme's tree bubble up through its
 * PropertyChanged event. The provider re-raises them unless an update is in progress or it has
 * been disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Themes
{
    public abstract class BaseThemeProvider : INotifyPropertyChanged, IDisposable
    {
        #region members
        private Font _controlFont;

        private bool _isDisposed;
        #endregion

        #region public/internal
        internal bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

        internal virtual Font ControlFont
        {
            get { return _controlFont; }
            set
            {
                // Reference comparison: only a different Font instance triggers propagation. The
                // font reaches the default and current themes but not the empty theme.
                if (_controlFont != value)
                {
                    _controlFont = value;
                    DefaultTheme.SetFont(_controlFont);
                    CurrentTheme.SetFont(_controlFont);
                }
            }
        }

        /// <summary>
        /// Called first from the constructor; derived classes must assign EmptyTheme here, because
        /// the constructor clones it right after.
        /// </summary>
        internal abstract void CreateEmptyTheme();

        /// <summary>
        /// The last object passed to ApplyTheme, or null after a reset.
        /// </summary>
        private object _innerTheme;
        internal object InnerTheme
        {
            get { return _innerTheme; }
            private set { _innerTheme = value; }
        }

        private BaseTheme _emptyTheme;
        internal BaseTheme EmptyTheme
        {
            get { return _emptyTheme; }
            set { _emptyTheme = value; }
        }

        private BaseTheme _defaultTheme;
        internal BaseTheme DefaultTheme
        {
            get { return _defaultTheme; }
            private set { _defaultTheme = value; }
        }

        private BaseTheme _currentTheme;
        internal BaseTheme CurrentTheme
        {
            get { return _currentTheme; }
            private set { _currentTheme = value; }
        }

        /// <summary>
        /// While true, OnPropertyChanged drops every notification, so the many changes made during
        /// ApplyTheme do not each reach listeners.
        /// </summary>
        private bool _isUpdating = false;
        internal bool Updating
        {
            get { return _isUpdating; }
            private set { _isUpdating = value; }
        }

        /// <summary>
        /// Calls are not counted: one EndUpdate ends the update however many BeginUpdate calls came
        /// before it.
        /// </summary>
        internal virtual void BeginUpdate()
        {
            this.Updating = true;
        }

        internal virtual void EndUpdate()
        {
            this.Updating = false;
            // Raised after Updating is cleared, or OnPropertyChanged would drop it; listeners get
            // one CurrentTheme change for the whole update.
            OnPropertyChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
        }

        internal void ApplyTheme(object newTheme)
        {
            if (IsDisposed) return;

            this.BeginUpdate();

            this.InnerTheme = newTheme;

            // Null resets both themes by copying the empty template into them in place; otherwise
            // each theme loads values from newTheme through its styles.
            if (newTheme == null)
            {
                CurrentTheme.Copy(EmptyTheme);
                DefaultTheme.Copy(EmptyTheme);
            }
            else
            {
                CurrentTheme.ApplyTheme(newTheme);
                DefaultTheme.ApplyTheme(newTheme);
            }

            this.EndUpdate();
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Updating && !IsDisposed && PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                IsDisposed = true;

                // Only CurrentTheme was subscribed in the constructor, so only it is unsubscribed
                // before disposal.
                if (CurrentTheme != null)
                {
                    CurrentTheme.PropertyChanged -= OnPropertyChanged;
                    CurrentTheme.Dispose();
                }
                
                if (DefaultTheme != null)
                    DefaultTheme.Dispose();

                if (EmptyTheme != null)
                    EmptyTheme.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region ctor
        internal BaseThemeProvider()
        {
            // Order matters: EmptyTheme must exist before the two clones. Only the current theme
            // is wired to OnPropertyChanged, so edits to the default theme raise nothing from the
            // provider.
            CreateEmptyTheme();
            DefaultTheme = EmptyTheme.Clone();
            CurrentTheme = EmptyTheme.Clone();
            CurrentTheme.PropertyChanged += OnPropertyChanged;
        }
        #endregion
    }
}
