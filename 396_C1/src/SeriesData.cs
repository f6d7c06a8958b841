/*
 * Turns an arbitrary data source into a list of doubles and keeps that list's minimum and maximum.
 * When the source raises CollectionChanged, it rebuilds the list and bounds and then asks the
 * owning SparklineEngine to refresh. Dispose removes that event subscription.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

internal class SeriesData : IDisposable
{
    #region FIELDS

    bool _disposed;
    object _dataOwner;
    SparklineEngine _engineOwner;
    /// <summary>
    /// A new list replaces this one on every update, so a reference taken from Values earlier keeps
    /// the old contents.
    /// </summary>
    List<double> _currentData;
    double _max;
    double _min;
    #endregion FIELDS

    #region CTORs

    public SeriesData(object dataOwner, SparklineEngine engineOwner)
    {
        _dataOwner = dataOwner;
        _engineOwner = engineOwner;
        INotifyCollectionChanged dataOwner_notif = _dataOwner as INotifyCollectionChanged;
        if (dataOwner_notif != null)
        {
            dataOwner_notif.CollectionChanged += DependableProperty_CollectionChanged;
        }
        UpdateDataValues();
    }

    #endregion CTORs

    #region PROPERTIES

    public double Maximum
    {
        get
        {
            return _max;
        }
    }
    
    public double Minimum
    {
        get
        {
            return _min;
        }
    }

    public List<double> Values
    {
        get
        {
            return _currentData;
        }
    }

    #endregion PROPERTIES

    #region DTOR

    ~SeriesData()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // The finalizer path skips unsubscribing and only marks the object disposed.
        if (disposing)
        {
            // dispose INotifyCollectionChanged subscriptions if any here
            INotifyCollectionChanged dataOwnerNotif = _dataOwner as INotifyCollectionChanged;
            if (dataOwnerNotif != null)
            {
                dataOwnerNotif.CollectionChanged -= DependableProperty_CollectionChanged;
            }
        }

        _disposed = true;
    }

    #endregion DTOR

    #region IMPLEMENTATION

    void UpdateValuesList()
    {
        _currentData = new List<double>();
        IEnumerable iterData = _dataOwner as IEnumerable;
        if (iterData != null)
        {
            foreach (object obj in iterData)
            {
                // Numeric values are converted with the invariant culture and DateTime values
                // become Ticks. Anything else, such as null, strings, char or bool, is skipped, so
                // Values can be shorter than the source.
                if (IsStandardNumericType(obj))
                {
                    _currentData.Add(Convert.ToDouble(obj, CultureInfo.InvariantCulture));
                    continue;
                }

                DateTime? dt = obj as DateTime?;
                if (dt.HasValue)
                {
                    _currentData.Add(dt.Value.Ticks);
                }
            }
        }
    }

    void FindMax()
    {
        if (_currentData.Count > 0)
        {
            _max = _currentData.Max();
        }
        else
        {
            // An empty or non-enumerable source gives 0 for both Maximum and Minimum.
            _max = 0;
        }
    }

    void FindMin()
    {
        if (_currentData.Count > 0)
        {
            _min = _currentData.Min();
        }
        else
        {
            _min = 0;
        }
    }

    static bool IsStandardNumericType(object o)
    {
        return o is sbyte || o is byte
            || o is short || o is ushort
            || o is int || o is uint
            || o is long || o is ulong
            || o is float
            || o is double
            || o is decimal;
    }
    #endregion IMPLEMENTATION

    #region EVENTHANDLERS

    void UpdateDataValues()
    {
        UpdateValuesList();
        FindMin();
        FindMax();
    }

    void DependableProperty_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The values and bounds are recomputed before Refresh so the engine reads the new data.
        UpdateDataValues();
        _engineOwner.Refresh();
    }

    #endregion EVENTHANDLERS
}
