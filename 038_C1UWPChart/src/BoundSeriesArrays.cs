using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using C1.UWP.Localization;
using C1.UWP.Core;
#if WINDOWS_UWP
using Windows.UI.Xaml.Data;
using Point = Windows.Foundation.Point;
using Size = Windows.Foundation.Size;
using Rect = Windows.Foundation.Rect;
#endif

namespace C1.UWP.Chart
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
                _collectionHelper.CollectionChanged += new EventHandler(OnCollectionChanged);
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

        public string[] MemberPaths
        {
            get { return _memberPaths; }
            set
            {
                _memberPaths = value;
            }
        }
        /// <summary>
        /// Gets or sets a reference to an object containing numeric values to be plotted as data series.
        /// </summary>
        public object ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    _collectionChanged = false;
                    _collectionHelper.ItemsSource = _itemsSource;
                }
            }
        }
        
        public bool IsCollectionChanged 
        {
            get
            {
                return _collectionChanged;
            }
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

        public void ResetAll()
        {
            ClearCache();
        }

        #region Workers


        private bool InitBoundSeries()
        {
            if (_itemsSource == null)
            {
                return false;
            }
            this._values = new double[this._memberPaths.Length][];
			this._dataTypes = new Type[this._memberPaths.Length];
			return true;
        }

        private void ClearCache()
        {
            _memberPaths = null;
            _values = null;
            _dataTypes = null;
        }

        public void ClearCache(int dim)
        {
            _values[dim] = null;
			_dataTypes[dim] = null;
        }

        private bool BuildCache(int dim)
        {
			if (_values == null && !InitBoundSeries())
			{
                return false;
			}
			if (dim < 0 || dim >= MemberPaths.Length)
			{
				return false;
			}
			if (_values[dim] == null)
			{
				this.BindValues(dim);
			}
            return true;
        }

        private bool BindValues(int dim)
        {
			_values[dim] = GetDoubleValues(_itemsSource, dim);
			if (_dataTypes[dim] == typeof(string) || _dataTypes[dim] == typeof(Char))
			{
				_values[dim] = null;
			}
            return _values[dim] != null;
        }

        private double[] GetDoubleValues(object itemsSource, int dim)
        {
            List<double> values = new List<double>();
            IEnumerable enumerable = itemsSource as IEnumerable;
            Type dataType = null;
            if (enumerable != null)
            {
                string mp = this._memberPaths[dim].Trim();
                foreach (object item in enumerable)
                {
                    // hook event.
                    INotifyPropertyChanged notify = item as INotifyPropertyChanged;
                    if (notify != null && _collectionHelper != null)
                    {
                        // hook item property changed event for collection changed event notification.
                        _collectionHelper.AttachPropertyChangedEvent(notify);
                    }

                    object objValue = DataUtils.GetValue(item, mp);
                    if (objValue != null)
                    {
                        dataType = objValue.GetType();
                    }
                    values.Add(DataUtils.ToDouble(objValue));
                }
                _dataTypes[dim] = dataType;
            }
            return values.ToArray();
        }
        #endregion

        public void Dispose()
        {
            if (this._collectionHelper != null)
            {
                this._collectionHelper.CollectionChanged -= new EventHandler(OnCollectionChanged);
                this._collectionHelper.Dispose();
                if (_collectionHelper != null)
                {
                    _collectionHelper = null;
                }
            }
        }
    }
}
