/*
 * Turns an items source into cached double arrays, one for each member path, built only when first
 * needed. GetValus and GetDataType call BuildCache, which allocates the arrays on first use. It
 * fills one dimension by enumerating the source, reading each item's trimmed path through
 * DataUtils and converting the value to double. A CollectionHelper watches the source and reports
 * changes by setting the IsCollectionChanged flag and running the supplied callback, so the owner
 * can reset and rebind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace C1.Android.Chart
{
    internal class BoundSeriesArrays : IDisposable
    {
        private string[] _memberPaths;
        private object _itemsSource;
        private double[][] _values;
        private Type[] _dataTypes;
        private CollectionHelper _collectionHelper;
        private Action _processCollectionChanged;
        private bool _collectionChanged;

        public BoundSeriesArrays(string[] mp, object itemsSource, Action processCollectionChanged)
        {
            _memberPaths = mp;
            _itemsSource = itemsSource;
            if (_collectionHelper == null)
            {
                _collectionHelper = new CollectionHelper(_itemsSource);
                _collectionHelper.CollectionChanged += OnCollectionChanged;
            }
            _processCollectionChanged = processCollectionChanged;
        }

        private void OnCollectionChanged(object sender, EventArgs e)
        {
            _collectionChanged = true;
            if (_processCollectionChanged != null)
            {
                _processCollectionChanged();
            }
        }

        public string[] MemberPaths { 
            get
            {
                return _memberPaths;
            }

            set
            {
                _memberPaths = value;
            } 
        }

        public object ItemsSource {
            get
            {
                return _itemsSource;
            }

            set
            {
                // Assigning the same source does nothing. A new source resets the change flag and
                // rewires the helper, but the cached arrays stay until ResetAll or ClearCache
                // drops them.
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    _collectionChanged = false;
                    _collectionHelper.ItemsSource = _itemsSource;
                }
            }
        }
        public bool IsCollectionChanged { get { return _collectionChanged; } }

        /// <summary>
        /// Returns null when there is no items source, when dim is outside the member paths, or
        /// when the values are strings or chars. For example, with two paths GetValus(2) returns
        /// null.
        /// </summary>
        public double[] GetValus(int dim)
        {
            bool init = BuildCache(dim);
            if(!init)
            {
                return null;
            }
            return _values[dim];
        }
        public Type GetDataType(int dim)
        {
            bool init = BuildCache(dim);
            if (!init)
            {
                return null;
            }
            return _dataTypes[dim];
        }
        /// <summary>
        /// This also clears the member paths, so MemberPaths must be assigned again before the next
        /// GetValus or GetDataType, whose range check reads its length.
        /// </summary>
        public void ResetAll()
        {
            ClearCache();
        }

        private bool InitBoundSeries()
        {
            if (_itemsSource == null)
            {
                return false;
            }
            _values = new double[_memberPaths.Length][];
            _dataTypes = new Type[_memberPaths.Length];
            return true;
        }

        private void ClearCache()
        {
            _memberPaths = null;
            _values = null;
            _dataTypes = null;
        }

        /// <summary>
        /// Only valid once an earlier lookup has allocated the arrays; the next lookup of that
        /// dimension binds it again.
        /// </summary>
        public void ClearCache(int dim)
        {
            _values[dim] = null;
            _dataTypes[dim] = null;
        }

        private bool BuildCache(int dim)
        {
            if (_values == null && InitBoundSeries() == false)
            {
                return false;
            }
            if (dim < 0 || dim >= MemberPaths.Length)
            {
                return false;
            }
            if (_values[dim] == null)
            {
                BindValues(dim);
            }
            return true;
        }
        private bool BindValues(int dim)
        {
            _values[dim] = GetDoubleValues(_itemsSource, dim);
            // Text values cannot be charted as numbers, so the array is dropped while the detected
            // type is kept. Because _values[dim] stays null, every later lookup enumerates the
            // source again.
            if (_dataTypes[dim] == typeof(string) || _dataTypes[dim] == typeof(char))
            {
                _values[dim] = null;
            }
            return _values[dim] != null;
        }

        private double[] GetDoubleValues(object itemsSource, int dim)
        {
            var itemsList = new List<double>();
            var itemsEnumerable = itemsSource as IEnumerable;
            Type dataType = null;
            if (itemsEnumerable != null)
            {
                var path = _memberPaths[dim].Trim();
                foreach (var item in itemsEnumerable)
                {
                    var pc = item as INotifyPropertyChanged;
                    if (pc != null && _collectionHelper != null)
                    {
                        _collectionHelper.AttachPropertyChangedEvent(pc);
                    }
                    var obj = DataUtils.GetValue(item, path);

                    if (obj != null)
                    {
                        // The recorded type is that of the last non-null value, and it stays null
                        // if every value is null. A source that is not IEnumerable yields an empty
                        // array and leaves the previous type in place.
                        dataType = obj.GetType();
                    }
                    itemsList.Add(DataUtils.ToDouble(obj));
                }
                _dataTypes[dim] = dataType;
            }
            return itemsList.ToArray();
        }

        public void Dispose()
        {
            if (_collectionHelper != null)
            {
                _collectionHelper.CollectionChanged -= OnCollectionChanged;
                _collectionHelper.Dispose();
                _collectionHelper = null;
            }
        }
    }
}
