/*
 * Caches numeric arrays read from a bound collection, one array per member path (dimension), and
 * builds each one only when it is first requested. GetValus and GetDataType both go through
 * BuildCache, which sizes the cache from the member paths and then converts every item's value on
 * that dimension's path to a double. A CollectionHelper watches the source. Its change event sets
 * a flag that the owner polls through IsCollectionChanged, and it also runs the owner's callback.
 */
using C1.iOS.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;

namespace C1.iOS.Chart
{
	class BoundSeriesArrays:IDisposable
	{
		private string[] _memberPaths;
		private object _itemsSource;
		private double[][] _values;
		private Type[] _dataTypes;
		private CollectionHelper _collectionHelper;
		Action _processCollectionChanged;
		bool _collectionChanged;

		public BoundSeriesArrays(string[] mp,object itemsSource,Action processCollectionChanged)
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
				_processCollectionChanged();
		}

		public string[] MemberPaths
		{
			get
			{
				return _memberPaths;
			}
			set
			{
				_memberPaths = value;
			}
		}

		public object ItemsSource
		{
			get
			{
				return _itemsSource;
			}
			set
			{
				if (_itemsSource != value)
				{
					_itemsSource = value;
					// A different source, compared by reference, clears the changed flag so the
					// new source starts out unchanged.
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

		/// <summary>
		/// Returns null when no source is set or dim is outside the member paths, and also for a
		/// dimension whose values were string or char.
		/// </summary>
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
		/// This also clears MemberPaths, so assign MemberPaths again before the next read;
		/// InitBoundSeries sizes the arrays from its length.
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
		/// The arrays must already exist; the next read of this dimension rebuilds it from its
		/// path.
		/// </summary>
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
				BindValues(dim);
			}
			return true;
		}

		private bool BindValues(int dim)
		{
			_values[dim] = GetDoubleValues(_itemsSource, dim);

			// Text values are not plotted as numbers, so the array is dropped; it stays null and
			// is read again on every request.
			if (_dataTypes[dim] == typeof(string) || _dataTypes[dim] == typeof(char))
			{
				_values[dim] = null;
			}
			return _values[dim] != null;
		}

		/// <summary>
		/// The type comes from the last non-null value: values null, 3, 4.5 give double, and items
		/// that are all null leave it null. A source that is not IEnumerable yields an empty array.
		/// </summary>
		private double[] GetDoubleValues(object itemsSource, int dim)
		{
			var list = new List<double>();
			var ie = itemsSource as IEnumerable;
			Type dataType = null;
			if (ie != null)
			{
				string path = _memberPaths[dim].Trim();
				foreach (var item in ie)
				{
					// Items that raise property changes are registered with the helper so that
					// edits to them can be reported too.
					var inpc = item as INotifyPropertyChanged;
					if (inpc != null && _collectionHelper != null)
					{
						_collectionHelper.AttachPropertyChangedEvent(inpc);
					}
					var value = DataUtils.GetValue(item, path);
					if (value != null)
					{
						dataType = value.GetType();
					}
					list.Add(DataUtils.ToDouble(value));
				}
				_dataTypes[dim] = dataType;
			}
			return list.ToArray();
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
