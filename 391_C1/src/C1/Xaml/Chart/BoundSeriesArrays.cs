/*
 * Caches numeric arrays read from an enumerable items source, one array per member path
 * (dimension), and tracks whether that source has reported a collection change. Values are built
 * lazily: GetValus or GetDataType calls BuildCache, which allocates the arrays on first use and
 * fills only the requested dimension through BindValues and GetDoubleValues. A CollectionHelper
 * watches the source; its event sets the changed flag and runs the supplied callback. The flag
 * stays set until ResetAll or a new ItemsSource clears it.
 */
using DorviRo;
using System;
using System.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart
{
    class BoundSeriesArrays : IDisposable
    {

        #region Constructor

        public BoundSeriesArrays(string[] mp, object itemsSource, Action processCollectionChanged)
        {
            _memberPaths = mp;
            _itemsSource = itemsSource;
            // The field is unset when the constructor runs, so one helper is created and
            // subscribed per instance.
            if (_collectionHelper == null)
            {
                _collectionHelper = new CollectionHelper(_itemsSource);
                _collectionHelper.CollectionChanged += OnCollectionChanged;
            }
            _processCollectionChanged = processCollectionChanged;
        }

        void OnCollectionChanged(object sender, System.EventArgs e)
        {
            // The flag is set before the callback runs so the callback already sees
            // IsCollectionChanged as true.
            _collectionChanged = true;
            if (_processCollectionChanged != null)
            {
                _processCollectionChanged();
            }
        }

        #endregion Constructor

        #region Fields

        private string[] _memberPaths;
        private object _itemsSource;
        private double[][] _values;
        private Type[] _dataTypes;

        private CollectionHelper _collectionHelper;
        private Action _processCollectionChanged;
        private bool _collectionChanged;

        #endregion fields

        #region Public

        public string[] MemberPaths
        {
            get { return _memberPaths; }
            set { _memberPaths = value; }
        }

        public object ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Reference comparison; a different source drops every cached dimension so the
                // next read rebuilds against it.
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    _values = null;
                    _dataTypes = null;
                    _collectionChanged = false;
                    _collectionHelper.ItemsSource = _itemsSource;
                }
            }
        }

        public bool IsCollectionChanged
        {
            get { return _collectionChanged; }
        }

        public double[] GetValus(int dim)
        {
            if (!BuildCache(dim))
            {
                return null;
            }
            return _values[dim];
        }

        public Type GetDataType(int dim)
        {
            if (!BuildCache(dim))
            {
                return null;
            }
            return _dataTypes[dim];
        }

        /// <summary>
        /// ClearCache also nulls the member paths, so MemberPaths must be assigned again before
        /// values are read.
        /// </summary>
        public void ResetAll()
        {
            ClearCache();
            _collectionChanged = false;
        }

        #endregion Public

        #region Private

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
        /// Needs the arrays to exist and dim to be within them; only this dimension is rebuilt on
        /// the next read.
        /// </summary>
        public void ClearCache(int dim)
        {
            _values[dim] = null;
            _dataTypes[dim] = null;
        }

        /// <summary>
        /// Returns false with no items source or an out-of-range dim, e.g. dim 2 with two paths. It
        /// returns true even when the dimension's array stays null, so GetValus may still return
        /// null.
        /// </summary>
        private bool BuildCache(int dim)
        {
            if (_values == null)
            {
                if (!InitBoundSeries())
                {
                    return false;
                }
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

		/// <summary>
		/// String-typed data is discarded rather than plotted as numbers; because the slot stays
		/// null, every later read walks the source again.
		/// </summary>
		private bool BindValues(int dim)
        {
            _values[dim] = GetDoubleValues(_itemsSource, dim);
            if (_dataTypes[dim] == typeof(string))
            {
                _values[dim] = null;
            }
            return _values[dim] != null;
        }

        /// <summary>
        /// Reads the path from each item and converts it to double; the recorded type is that of
        /// the last non-null value, e.g. 1, null, "a" gives string. A blank path returns null; a
        /// non-enumerable source gives an empty array.
        /// </summary>
        private double[] GetDoubleValues(object itemsSource, int dim)
        {
            System.Collections.Generic.List<double> result = new System.Collections.Generic.List<double>();
            IEnumerable enm = itemsSource as System.Collections.IEnumerable;
            Type type = null;
            if (enm != null)
            {
                string s = _memberPaths[dim].Trim();
                if (string.IsNullOrEmpty(s))
				{
					return null;
				}
                foreach (object obj in enm)
                {
                    object o = DataUtils.GetValue(obj, s);
                    if (o != null)
                    {
                        type = o.GetType();
                    }
                    result.Add(DataUtils.ToDouble(o));
                }
                _dataTypes[dim] = type;

                // Series puts its X path at index 1, so an X dimension with no non-null values
                // becomes an empty array rather than one entry per item.
                if (type == null && dim == 1) 
                    result.Clear();
            }
            return result == null ? null : result.ToArray();
        }
        #endregion Private

        #region IDisposable Members

        public void Dispose()
        {
            if (_collectionHelper != null)
            {
                // Unsubscribing before disposal stops further callbacks into the owner.
                _collectionHelper.CollectionChanged -= OnCollectionChanged;
                _collectionHelper.Dispose();
                _collectionHelper = null;
            }
        }
        #endregion
    }
}
