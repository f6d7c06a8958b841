using System;
using System.Collections;
using DorviRo;

#region ** DataSeries
/// <summary>
/// Holds X and Y field bindings and a data source, and computes one value array per binding on
/// demand. Index 0 always holds the X values.
/// </summary>
internal class DataSeries
{
    #region ** fields
    string _xbinding;
    string _ybinding;
    object _dataSource;
    IEnumerable _cx;
    string[] _bindings;
    /// <summary>
    /// One array per binding; a null entry means not yet computed or no usable data.
    /// </summary>
    double[][] _endpoints;
    Type[] _types;
    /// <summary>
    /// -1 means the source has not been counted yet.
    /// </summary>
    int _maxValues;
    #endregion

    #region ** ctor
    /// <summary>
    /// Constructs a new instance of the 
    /// <see cref="DataSeries"/> 
    /// class with no binding. 
    /// <para>
    /// In order to get calculated values, set the <see cref="DataSeries.XBinding"/> and
    /// <see cref="DataSeries.YBinding"/> bindings and the <see cref="DataSeries.DataSource"/>.
    /// </para>
    /// </summary>
    public DataSeries()
        : base()
    {
        _maxValues = -1;
    }

    /// <summary>
    /// Constructs a new instance of the 
    /// <see cref="DataSeries"/> 
    /// class with the specified binding.
    /// </summary>
    /// <param name="xField">The string specifies the source field
    /// name in "dataSource" for X values
    /// </param>
    /// <param name="yField">The string specifies the source field 
    /// name in "dataSource" for Y values
    /// </param>
    /// <param name="dataSource">The object named "dataSource" that 
    /// contains fields
    /// </param>
    public DataSeries(string xField, string yField, object dataSource)
        : base()
    {
        _xbinding = xField;
        _ybinding = yField;
        _dataSource = dataSource;
        _maxValues = -1;
    }
    #endregion

    #region ** object model

    /// <summary>
    /// Gets or sets a <see cref='Object'/> that contains
    /// fields as a data source.
    /// </summary>
    /// <value>
    /// A <see cref="System.Object"/>
    /// that contains data; the default is <see langword="null"/>.
    /// </value>
    public object DataSource
    {
        get
        {
            return _dataSource;
        }
        set
        {
            _dataSource = value;
            // Any assignment, even of the same source, discards all computed values.
            this.ResetMemory();
        }
    }

    /// <summary>
    /// Gets or sets a <see cref='System.String'/> that specifies a
    /// source field name in the <see cref="DataSeries.DataSource"/>
    /// as the X endpoints.
    /// </summary>
    /// <value>
    /// A <see cref="System.String"/>
    /// that specifies the <see cref="DataSeries.DataSource"/> field name
    /// as the X endpoints; the default is <see langword="null"/>.
    /// </value>
    public string XBinding
    {
        get
        {
            return _xbinding;
        }
        set
        {
            SetProperty(ref _xbinding, value);
        }
    }

    /// <summary>
    /// Gets or sets a <see cref='System.String'/> that specifies a
    /// source field name in the <see cref="DataSeries.DataSource"/>
    /// as the Y endpoints.
    /// </summary>
    /// <value>
    /// A <see cref="System.String"/>
    /// that specifies the <see cref="DataSeries.DataSource"/> field name
    /// as the Y endpoints; the default is <see langword="null"/>.
    /// </value>
    public string YBinding
    {
        get
        {
            return _ybinding;
        }
        set
        {
            SetProperty(ref _ybinding, value);
        }
    }
    #endregion

    #region ** Methods
    #region public

    /// <summary>
    /// Gets the number of bindings, or 0 when no binding can be created.
    /// </summary>
    public int GetSeriesCount()
    {
        if (_bindings == null && !CreateBinding())
        {
            return 0;
        }

        return _bindings == null ? 0 : _bindings.Length;
    }

    /// <summary>
    /// Gets the values calculated for the binding at the specified index.
    /// </summary>
    /// <param name="index">the index of the binding</param>
    /// <returns>the values as an array of double, or <see langword="null"/></returns>
    public double[] GetValues(int index)
    {
        if (!EnsureData(index))
        {
            return null;
        }

        return _endpoints[index];
    }

    /// <summary>
    /// Gets the type of the values of the binding at the specified index.
    /// </summary>
    /// <param name="index">the index of the binding</param>
    /// <returns>the type of the values, or <see langword="null"/></returns>
    public Type GetSeriesType(int index)
    {
        if (!EnsureData(index))
        {
            return null;
        }

        return _types[index];
    }

    /// <summary>
    /// Gets the number of items in the data source.
    /// </summary>
    public int GetItemCount()
    {
        return GetCount();
    }

    /// <summary>
    /// Gets the binding at the specified index.
    /// </summary>
    /// <param name="index">the index of the binding</param>
    /// <param name="nameOnly">true to return only the part after the last dot</param>
    /// <returns>the binding, or <see langword="null"/></returns>
    public string GetBinding(int index, bool nameOnly = false)
    {
        if (_bindings == null && !CreateBinding())
        {
            return null;
        }

        if (index < 0 || index >= _bindings.Length)
        {
            return null;
        }

        string b = _bindings[index];

        if (nameOnly)
        {
            // For example, "Orders.Amount" becomes "Amount"; a binding without a dot is returned
            // whole.
            int dot = b.LastIndexOf('.');
            if (dot >= 0)
            {
                b = b.Substring(dot + 1);
            }
        }

        return b;
    }

    /// <summary>
    /// Gets a copy of all bindings.
    /// </summary>
    /// <param name="nameOnly">true to return only the part after the last dot of each binding</param>
    /// <returns>the bindings, or <see langword="null"/></returns>
    public string[] GetBindings(bool nameOnly)
    {
        if (_bindings == null && !CreateBinding())
        {
            return null;
        }

        // Cloned so callers cannot alter the stored bindings.
        string[] arr = _bindings.Clone() as string[];

        if (nameOnly)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                string b = arr[i];
                int dot = b.LastIndexOf('.');
                if (dot >= 0)
                {
                    arr[i] = b.Substring(dot + 1);
                }
            }
        }

        return arr;
    }

    /// <summary>
    /// Clears all explicit data set.
    /// </summary>
    public void Clear()
    {
        _dataSource = null;
        _xbinding = null;
        _ybinding = null;
        _cx = null;
        _endpoints = null;
        _bindings = null;
        _maxValues = -1;
        _types = null;
    }

    /// <summary>
    /// Refreshes the endpoints.
    /// </summary>
    public void Refresh()
    {
        ResetMemory();

        // _endpoints is always null after ResetMemory, so the bindings are rebuilt here.
        if (_endpoints == null && !CreateBinding())
        {
            return;
        }

        for (int i = 0; i < _bindings.Length; i++)
        {
            EnsureData(i);
        }
    }
    #endregion

    #region nonpublic

    /// <summary>
    /// Splits the bindings into this._bindings, with the X binding
    /// in the first cell, and allocates the endpoint arrays.
    /// </summary>
    /// <returns>
    /// false when there is no data source or no X binding; otherwise, true
    /// </returns>
    bool CreateBinding()
    {
        // The X binding is required; the Y binding may be empty.
        if (_dataSource == null || string.IsNullOrWhiteSpace(_xbinding))
        {
            return false;
        }

        var bnd = (string.IsNullOrWhiteSpace(_ybinding) ? "" : _ybinding) + "," + (string.IsNullOrWhiteSpace(_xbinding) ? "" : _xbinding);

        _bindings = DataUtils.SplitBindings(bnd);

        // move the last cell to the front because we need to always put XBinding at 0
        bnd = _bindings[_bindings.Length - 1];
        // SplitBindings must return at least two cells here.
        Array.Copy(_bindings, 0, _bindings, 1, _bindings.Length - 1);
        _bindings[0] = bnd;

        // The arrays start empty and are filled lazily by EnsureData.
        _endpoints = new double[_bindings.Length][];
        _types = new Type[_bindings.Length];

        return true;
    }

    /// <summary>
    /// Performs the property change and resets memory
    /// </summary>
    /// <param name="property">the property to change</param>
    /// <param name="value">the new value for the property</param>
    void SetProperty(ref string property, string value)
    {
        // Assigning an equal value keeps the computed arrays.
        if (property != value)
        {
            property = value;

            this.ResetMemory();
        }
    }
    #endregion
    #endregion

    #region private

    /// <summary>
    /// Reset, more aptly, optimize memory by disposing calculated values for all properties.
    /// </summary>
    void ResetMemory()
    {
        // Dropping _bindings forces CreateBinding on the next access, which picks up changed
        // bindings.
        _endpoints = null;
        _bindings = null;
        _types = null;
        _cx = null;
        _maxValues = -1;
    }

    /// <summary>
    /// Makes sure the bindings exist and the values for the specified index are calculated.
    /// </summary>
    /// <param name="index">the index of the binding</param>
    /// <returns>false when there is no binding at the index; otherwise, true</returns>
    bool EnsureData(int index)
    {
        if (_endpoints == null && !CreateBinding())
        {
            return false;
        }

        if (index < 0 || index >= _bindings.Length)
        {
            return false;
        }

        if (_endpoints[index] == null)
        {
            // Each binding is computed once. A null result leaves the slot empty, so the next call
            // tries again.
            GetDoubleData(index);
        }

        return true;
    }

    int GetCount()
    {
        // DataTable and DataSet are not IEnumerable, so they are never counted. _maxValues stays
        // -1 for them, which also keeps the reader on reflection.
        if (_dataSource is IEnumerable)
        {
            _cx = _dataSource as IEnumerable;
        }

        if (_cx != null && _maxValues < 0)
        {
            if (_cx is ICollection)
            {
                // retrieve the Count property
                // this is a fast operation so ok to always do
                _maxValues = (_cx as System.Collections.ICollection).Count;
            }
            else
            {
                // The count starts at -1, so the first increment brings it to 0; five items end at
                // 5.
                _maxValues++;
                foreach (var item in _cx)
                {
                    _maxValues++;
                }
            }
        }

        return _maxValues;
    }

    /// <summary>
    /// Calculates the endpoints for the specified index.
    /// </summary>
    /// <param name="index">the index of the binding</param>
    /// <returns>
    /// Return true if endpoints are valid
    /// </returns>
    bool GetDoubleData(int index)
    {
        string b = _bindings[index];

        if (b.Length > 0)
        {
            // An enumerable source with no items yields no data, and nothing is read.
            var haveOtherCollOrDynamic = _dataSource is IEnumerable && (this.GetCount() <= 0);

            if (haveOtherCollOrDynamic)
            {
                return false;
            }

            // The item count also decides whether the reader builds compiled getters, at 2000
            // items or more.
            BindingValueReader tc = new BindingValueReader(_maxValues, b);

            // Create endpoints arrays and assign field values
            _endpoints[index] = tc.ReadValues(_dataSource, _maxValues);

            // Must come after the read, since the type is recorded while values are read.
            _types[index] = tc.GetValueType();

            // String fields are not plotted. Their values are dropped, but the recorded type
            // stays.
            if (_types[index] == typeof(string))
            {
                _endpoints[index] = null;
            }
        }

        return (_endpoints[index] != null);
    }
    #endregion
}
#endregion
