/*
 * Reads one numeric array per member path from an enumerable items source and caches it, building
 * each dimension only when it is first requested through BuildCache. The CollectionHelper wraps
 * the source, and its CollectionChanged event sets IsCollectionChanged and then runs the callback
 * given to the constructor. Dispose unhooks and disposes the helper.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;

namespace C1.Xamarin.Forms.Chart
{
	internal class BoundSeriesArrays : IDisposable
	{
		private string[] _memberPaths;
		private object _itemsSource;
		private double[][] _values = null;
		private Type[] _dataTypes = null;
		private CollectionHelper _collectionHelper;
		private Action _processCollectionChanged;

		private bool _collectionChanged = false;

		public BoundSeriesArrays(string[] mp, object itemsSource, Action processCollectionChanged)
		{
			_memberPaths = mp;
			_itemsSource = itemsSource;
			
			if(_collectionHelper == null)
			{
				_collectionHelper = new CollectionHelper(_itemsSource);
				_collectionHelper.CollectionChanged += OnCollectionChanged;
			}
			_processCollectionChanged = processCollectionChanged;
		}

		void OnCollectionChanged(object sender, EventArgs e)
		{
			// The flag is set before the callback runs, so the callback already sees
			// IsCollectionChanged as true.
			_collectionChanged = true;
			if (_processCollectionChanged != null)
				_processCollectionChanged();
		}

		public string[] MemberPaths
		{
			get { return _memberPaths; }
			set 
			{
				_memberPaths = value;
			}
		}

		public object ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				if(_itemsSource != value)
				{
					_itemsSource = value;
					// A newly assigned source starts with the changed flag cleared.
					_collectionChanged = false;				
					_collectionHelper.ItemsSource = _itemsSource;
				}
			}
		}

		public bool IsCollectionChanged
		{
			get { return _collectionChanged; }
		}

		/// <summary>
		/// Returns null when there is no items source, when dim is outside the member paths, or
		/// when the dimension holds string or char data; because null also marks an unbuilt slot,
		/// such a dimension is read again on every call.
		/// </summary>
		public double[] GetValus(int dim)
		{
			if (!BuildCache(dim))
				return null;

			return _values[dim];			
		}

		public Type GetDataType(int dim)
		{
			if (!BuildCache(dim))
				return null;

			return _dataTypes[dim];			
		}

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

		public void ClearCache(int dim)
		{
			_values[dim] = null;
			_dataTypes[dim] = null;
		}

		/// <summary>
		/// The first call sizes both arrays to the number of member paths; each later call fills at
		/// most one slot.
		/// </summary>
		private bool BuildCache(int dim)
		{
			if (_values == null)
			{
				if (!InitBoundSeries())
					return false;
			}
			if (!(dim >= 0 && dim < MemberPaths.Length))
				return false;

			if (_values[dim] == null)
			{
				BindValues(dim);
			}
			return true;
		}

		private bool BindValues(int dim)
		{
			_values[dim] = GetDoubleValues(_itemsSource, dim);
			// Text values are not kept as numbers, so the slot is cleared after the read.
			if(_dataTypes[dim] == typeof(string) || _dataTypes[dim] == typeof(char))
			{
				_values[dim] = null;
			}

			return _values[dim] != null;
		}

		private double[] GetDoubleValues(object itemsSource, int dim)
		{
			List<double> ls = new List<double>();
			IEnumerable enumerable = itemsSource as IEnumerable;
			Type dataType = null;

			if (enumerable != null)
			{
				string name = _memberPaths[dim].Trim();
				foreach (var item in enumerable)
				{
					// Each item that raises property changes is registered with the helper while
					// its value is read.
					if (item is INotifyPropertyChanged && _collectionHelper != null)
					{
						INotifyPropertyChanged ip = (INotifyPropertyChanged)item;
						_collectionHelper.AttachPropertyChangedEvent(ip);
					}

					object value = DataUtils.GetValue(item, name);
					if (value != null)
						dataType = value.GetType();
					ls.Add(DataUtils.ToDouble(value));
				}

				_dataTypes[dim] = dataType;
			}

			return ls.ToArray();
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
