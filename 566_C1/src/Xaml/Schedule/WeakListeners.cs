// Written from their callers (in no part): the schedule's presenters listen to their intervals'
// and appointments' changes through these, holding the listener weakly so that a long-lived
// collection or appointment does not keep a presenter alive.
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Xaml.Schedule
{
    /// <summary>Receives a collection's changes through a <see cref="WeakCollectionChangedListener"/>.</summary>
    internal interface ICollectionChangedListener
    {
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e);
    }

    /// <summary>Receives an object's property changes through a <see cref="WeakPropertyChangedListener"/>.</summary>
    internal interface IPropertyChangedListener
    {
        void OnPropertyChanged(object sender, PropertyChangedEventArgs args);
    }

    /// <summary>Forwards a collection's changes to a weakly held listener; unhooks itself once the listener is gone.</summary>
    internal class WeakCollectionChangedListener
    {
        private INotifyCollectionChanged _source;
        private readonly WeakReference _listener;

        private WeakCollectionChangedListener(INotifyCollectionChanged source, ICollectionChangedListener listener)
        {
            _source = source;
            _listener = new WeakReference(listener);
            _source.CollectionChanged += OnSourceChanged;
        }

        /// <summary>A listener for the source, or null where the source raises no changes or there is no listener.</summary>
        public static WeakCollectionChangedListener CreateIfNecessary(object source, ICollectionChangedListener listener)
        {
            var incc = source as INotifyCollectionChanged;
            return incc == null || listener == null ? null : new WeakCollectionChangedListener(incc, listener);
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var listener = _listener.Target as ICollectionChangedListener;
            if (listener != null)
                listener.OnCollectionChanged(sender, e);
            else
                Disconnect();
        }

        public void Disconnect()
        {
            if (_source != null)
            {
                _source.CollectionChanged -= OnSourceChanged;
                _source = null;
            }
        }
    }

    /// <summary>Forwards an object's property changes to a weakly held listener; unhooks itself once the listener is gone.</summary>
    internal class WeakPropertyChangedListener
    {
        private INotifyPropertyChanged _source;
        private readonly WeakReference _listener;

        private WeakPropertyChangedListener(INotifyPropertyChanged source, IPropertyChangedListener listener)
        {
            _source = source;
            _listener = new WeakReference(listener);
            _source.PropertyChanged += OnSourceChanged;
        }

        /// <summary>A listener for the source, or null where the source raises no changes or there is no listener.</summary>
        public static WeakPropertyChangedListener CreateIfNecessary(object source, IPropertyChangedListener listener)
        {
            var inpc = source as INotifyPropertyChanged;
            return inpc == null || listener == null ? null : new WeakPropertyChangedListener(inpc, listener);
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            var listener = _listener.Target as IPropertyChangedListener;
            if (listener != null)
                listener.OnPropertyChanged(sender, e);
            else
                Disconnect();
        }

        public void Disconnect()
        {
            if (_source != null)
            {
                _source.PropertyChanged -= OnSourceChanged;
                _source = null;
            }
        }
    }
}
