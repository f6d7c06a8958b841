/*
 * Provides concrete value readers on ValueAccessorBase: a compiled property-path reader, a reader
 * returning the item itself, and a wrapper whose group-description subclass runs the group
 * converter on the value read. ViewCurrencyState is an immutable snapshot of a view's current-item
 * and paging state.
 */
using System;
using System.Globalization;
using Windows.Foundation.Diagnostics;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
	internal class PropertyPathValueAccessor : ValueAccessorBase
	{
		private string _path;
		private Func<object, object> _accessorFunc;

		public PropertyPathValueAccessor(string path)
		{
			_path = path;
		}

		protected override object ReadValueImpl(object item)
		{
			if (item == null)
				return null;

            // The selector is built lazily for the runtime type of the first item read and reused
            // for later items.
            if (_accessorFunc == null)
			    _accessorFunc = C1PropertyPathHelper.CreateSelector<object>(item.GetType(), _path);
            try
            {
                return _accessorFunc(item);
            }
            catch
            {
                // If the cached selector threw, for example because this item has another type, it
                // is rebuilt for this item's type and tried once more; a second failure reaches
                // ReadValue, which returns null.
                _accessorFunc = C1PropertyPathHelper.CreateSelector<object>(item.GetType(), _path);
                return _accessorFunc(item);
            }
		}
    }

	internal class EntireValueAccessor : ValueAccessorBase
	{
		public EntireValueAccessor()
		{
		}

		protected override object ReadValueImpl(object item)
		{
			return item;
		}
	}

	internal class ArbitraryPropertyValueAccessor : ValueAccessorBase
	{
		private readonly ValueAccessorBase _valueAccessor;

		public ArbitraryPropertyValueAccessor(string propertyName)
		{
			// The path's shape is classified once, here at construction.
			_valueAccessor = GetValueAccessor(propertyName);
		}

		protected override object ReadValueImpl(object item)
		{
			return _valueAccessor.ReadValue(item);
		}
	}

	internal class PropertyGroupDescriptorAccessor : ArbitraryPropertyValueAccessor
	{
		private readonly int _level;
		private readonly CultureInfo _culture;
		private readonly IValueConverter _converter;

		public PropertyGroupDescriptorAccessor(PropertyGroupDescription propGrDesc, int level, CultureInfo culture)
			: base(propGrDesc.PropertyName)
		{
			_converter = propGrDesc.Converter;
			_level = level;
			// A null culture falls back to CurrentCulture, whose Name is passed to the converter
			// as the language.
			_culture = culture ?? CultureInfo.CurrentCulture;
		}

		protected override object ReadValueImpl(object item)
		{
			var value = base.ReadValueImpl(item);

			// The converter runs even when the value read is null, with the grouping level as its
			// parameter.
			if (_converter != null)
				value = _converter.Convert(value, typeof(object), _level, _culture.Name);
			return value;
		}
	}

	internal class ViewCurrencyState
	{
		private readonly bool _isCurrentBeforeFirst;
		private readonly bool _isCurrentAfterLast;
		private readonly int _currentPosition;
		private readonly object _currentItem;
		private readonly int _pageSize;
		private readonly int _pageIndex;
		private readonly int _pageCount;

		/// <summary>
		/// Copies the view's currency and paging state at construction; later changes to the view
		/// are not reflected.
		/// </summary>
		public ViewCurrencyState(C1CollectionView view)
		{
			_isCurrentBeforeFirst = view.IsCurrentBeforeFirst;
			_isCurrentAfterLast = view.IsCurrentAfterLast;
			_currentPosition = view.CurrentPosition;
			_currentItem = view.CurrentItem;
			_pageSize = view.PageSize;
			_pageIndex = view.PageIndex;
			_pageCount = view.PageCount;
		}

		public bool IsCurrentBeforeFirst
		{
			get
			{
				return _isCurrentBeforeFirst;
			}
		}

		public bool IsCurrentAfterLast
		{
			get
			{
				return _isCurrentAfterLast;
			}
		}

		public int CurrentPosition
		{
			get
			{
				return _currentPosition;
			}
		}

		public object CurrentItem
		{
			get
			{
				return _currentItem;
			}
		}

		public int PageSize
		{
			get
			{
				return _pageSize;
			}
		}

		public int PageIndex
		{
			get
			{
				return _pageIndex;
			}
		}

		public int PageCount
		{
			get
			{
				return _pageCount;
			}
		}
	}
}
