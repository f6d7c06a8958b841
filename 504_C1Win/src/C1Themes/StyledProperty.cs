/*
 * Holds one named, typed value of a styled property collection and relays change notifications
 * from that value. When the value implements INotifyPropertyChanged, the property subscribes to it
 * and re-raises its events with itself as sender. This carries changes inside nested styles up to
 * the owning collection. Disposal unhooks the subscription and silences further events.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    internal class StyledProperty : INotifyPropertyChanged, IDisposable
    {
        #region members
        private bool _isDisposed;

        private object _value;

        private StyledPropertyInfo _info;
        #endregion

        #region public/internal
        internal bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

        public StyledPropertyInfo PropertyInfo 
        {
            get { return _info; }
            private set { _info = value; }
        }

        public object Value 
        {
            get { return _value; }
            set
            {
                // Reference comparison: assigning the same instance does nothing. Otherwise the
                // handler moves from the old value to the new one, so only the current value is
                // listened to.
                if (value != _value)
                {
                    if (_value as INotifyPropertyChanged != null)
                        (_value as INotifyPropertyChanged).PropertyChanged -= OnPropertyChanged;

                    _value = value;
                    if (_value as INotifyPropertyChanged != null)
                        (_value as INotifyPropertyChanged).PropertyChanged += OnPropertyChanged;
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises with the same event args, so the original property name reaches listeners
            // higher up.
            if (!IsDisposed && PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Listeners on this object are not removed; the disposed flag alone stops the
                // relaying.
                IsDisposed = true;

                if (_value as INotifyPropertyChanged != null)
                    (_value as INotifyPropertyChanged).PropertyChanged -= OnPropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region ctor
        public StyledProperty(StyledPropertyInfo info)
        {
            this.PropertyInfo = info;
        }
        #endregion
    }
}
