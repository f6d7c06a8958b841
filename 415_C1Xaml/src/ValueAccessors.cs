/*
 * Reads values out of data items by a property path. GetValueAccessor classifies the path and
 * returns one of four strategies: the item itself, a compiled single-property getter, a reflective
 * walk of a dotted chain, or a one-time XAML binding for indexers and slashes. Callers go through
 * ReadValue, which turns any failure into null. Wrapper accessors build on this for grouping by
 * applying a group description's converter to the value. The file also holds a snapshot of a
 * collection view's currency and paging state and a mapping from StringComparison values to string
 * comparers.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    #region ValueAccessors
    /// <summary>
    /// Value accessors are used internally in data providers to abstract access to property values
    /// of the source items. An arbitrary property name is specified, and the value accessor returns
    /// a result of evaluation of that property for any given item. If needed, a data provider may 
    /// be intelligent enough to return a cached value, or it may raise an event in case of change
    /// of such property value - both cases depend on whether a source object implements INotifyPropertyChanged
    /// interface and what is the target type of binding.
    /// </summary>
    internal abstract class ValueAccessorBase : DependencyObject
    {
        // Note: there is no overload that takes a PropertyDescriptor.
        internal static ValueAccessorBase GetValueAccessor(string propertyName, MiscHelpers.BindingPathComplexity pathComplexity)
        {
            // Example: "" yields EntireValueAccessor, "Name" a compiled getter, "Customer.Name" a
            // chain walk, and "Items[0]" a binding.
            switch (pathComplexity)
            {
                case MiscHelpers.BindingPathComplexity.Empty:
                    return new EntireValueAccessor();
                case MiscHelpers.BindingPathComplexity.SingleProperty:
                    return new PropertyDescriptorValueAccessor(propertyName);
                case MiscHelpers.BindingPathComplexity.PropertyChain:
                    return new PropertyChainValueAccessor(propertyName);
                default:
                    return new BindingValueAccessor(propertyName);
            }
        }

        public static ValueAccessorBase GetValueAccessor(string propertyName)
        {
            return GetValueAccessor(propertyName, MiscHelpers.GetBindingPathComplexity(propertyName));
        }

        public object ReadValue(object item)
        {
            try
            {
                // A missing property, a failed cast and a throwing getter all end as null, so
                // callers cannot tell a missing value from an error.
                return ReadValueImpl(item);
            }
            catch
            {
                return null;
            }
        }

        protected abstract object ReadValueImpl(object item);

    }

    internal class PropertyDescriptorValueAccessor : ValueAccessorBase
    {
        PropertyInfo _propertyDescriptor;
        string _propertyName;
        Func<object, object> _accessorFunc;

        public PropertyDescriptorValueAccessor(string propertyName)
        {
            _propertyName = propertyName;
        }

        protected override object ReadValueImpl(object item)
        {
            if (item == null)
            {
                return null;
            }

            // The getter is compiled once, for the runtime type of the first non-null item read,
            // and reused for later items.
            if (_accessorFunc == null)
            {
                _accessorFunc = GetAccessorFunc(item.GetType(), _propertyName);
            }

            try
            {
                return _accessorFunc(item);
            }
            catch
            {
                //WORKAROUND: item type might have been changed
                _accessorFunc = GetAccessorFunc(item.GetType(), _propertyName);
                // When an item's type differs from the cached one, the compiled getter fails, so
                // it is rebuilt for the new type and retried. If the retry throws too, ReadValue
                // returns null. From then on the cache serves the newest type.
                return _accessorFunc(item);
            }
        }

        private static Func<object, object> GetAccessorFunc(Type objType, string propName)
        {
            // Throwing below instead of returning null lets ReadValue's catch turn a missing
            // property into null.
            var prop = TypeEx.GetProperty(objType, propName);
            if (prop == null)
            {
                throw new ArgumentException(String.Format("Property '{0}' is not found on an item of type '{1}'",
                    propName, objType.FullName));
            }
            var inputParam = Expression.Parameter(typeof(object), "item");
            UnaryExpression typedInput = null;
            try
            {
                // TypeAs works only for reference and nullable types and throws for other value
                // types, which then fall back to the unboxing Convert below.
                typedInput = Expression.TypeAs(inputParam, objType);
            }
            catch
            {
                typedInput = Expression.Convert(inputParam, objType);
            }
            var propGetterExpr = Expression.Property(typedInput, prop);
            UnaryExpression objReturnExpr = Expression.TypeAs(propGetterExpr, typeof(object));
            // The compiled delegate behaves like item => (object)((T)item).Prop, boxing value-type
            // results. With TypeAs, an item of another type becomes null, so the property access
            // throws.
            var lambda = Expression.Lambda<Func<object, object>>(objReturnExpr, inputParam);
            return lambda.Compile();
        }
    }

    /// <summary>
    /// The value accessor to use when a complex binding path is specified, but the path still has 
    /// properties chained only with dots.
    /// </summary>
    internal class PropertyChainValueAccessor : ValueAccessorBase
    {
        readonly string[] _propChain;
        readonly PropertyInfo[] _propDescs;

        public PropertyChainValueAccessor(string path)
        {
            // Example: "Customer.Address.City" splits into three names that are read in order,
            // starting from the item.
            _propChain = path.Split('.');
            _propDescs = new PropertyInfo[_propChain.Length];
        }

        protected override object ReadValueImpl(object item)
        {
            if (item == null)
            {
                return null;
            }

            object result = item;
            for (int i = 0; i < _propDescs.Length; i++)
            {
                PropertyInfo desc = _propDescs[i];
                if (desc == null)
                {
                    // Each name is resolved against the runtime type of the current intermediate
                    // value, so every step can use a different type.
                    desc = TypeEx.GetProperty(result.GetType(), _propChain[i]);
                }
                if (desc != null)
                {
                    result = desc.GetValue(result);
                }
                else
                {
                    return null;
                }
                // A null at any step ends the walk with null instead of throwing on the next
                // lookup.
                if (result == null)
                {
                    return null;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// This value accessor delegates the value retrieval to the XAML complex path binding mechanism.
    /// </summary>
    internal class BindingValueAccessor : ValueAccessorBase
    {
        /// <summary>
        /// Binding target used for path evaluation; registering it relies on the DependencyObject
        /// base of ValueAccessorBase.
        /// </summary>
        private static readonly DependencyProperty ValueSinkProperty = DependencyProperty.Register("ValueSink", typeof(object), typeof(BindingValueAccessor), new PropertyMetadata(null));

        readonly string _path;

        public BindingValueAccessor(string path)
        {
            _path = path;
        }

        protected override object ReadValueImpl(object item)
        {
            if (item == null)
            {
                return null;
            }

            // Every read attaches a fresh OneTime binding to this object's sink property, then
            // reads the property back to get the value the binding engine resolved from the item
            // for the path.
            Binding binding = new Binding();
            binding.Path = new PropertyPath(_path);
            binding.Mode = BindingMode.OneTime;
            binding.Source = item;
            BindingOperations.SetBinding(this, BindingValueAccessor.ValueSinkProperty, binding);
            return base.GetValue(BindingValueAccessor.ValueSinkProperty);
        }
    }

    /// <summary>
    /// Value accessor of this type returns individual items
    /// without any transformation, which is the basic behavior encountered in sorting and
    /// filtering. It's not used for grouping.
    /// </summary>
    internal class EntireValueAccessor : ValueAccessorBase   
    {
        public EntireValueAccessor()
        {
        }

        protected override object ReadValueImpl(object item)
        {
            // Returns the item unchanged, including null.
            return item;
        }
    }

    internal class ArbitraryPropertyValueAccessor : ValueAccessorBase
    {
        private readonly ValueAccessorBase _valueAccessor;

        public ArbitraryPropertyValueAccessor(string propertyName)
        {
            // The inner accessor is chosen once, from the path, using the same classification as
            // GetValueAccessor.
            _valueAccessor = GetValueAccessor(propertyName);
        }

        protected override object ReadValueImpl(object item)
        {
            // Goes through ReadValue, so errors inside the inner accessor already come back as
            // null.
            return _valueAccessor.ReadValue(item);
        }
    }

    /// <summary>
    /// Grouping Specific Value Accessor: Allows hierarchical data provider.
    /// </summary>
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
            // Falls back to the current culture when no culture is given.
            _culture = culture ?? CultureInfo.CurrentCulture;
        }

        protected override object ReadValueImpl(object item)
        {
            object value = base.ReadValueImpl(item);
            if (_converter != null)
            {
                // The converter receives object as the target type, the grouping level as the
                // parameter and the culture's name as the language string.
                value = _converter.Convert(value, typeof(object), _level, _culture.Name);
            }

            return value;
        }
    }


    #endregion ValueAccessors

    #region Misc
    class ViewCurrencyState
    {
        readonly bool _isCurrentBeforeFirst;
        readonly bool _isCurrentAfterLast;
        readonly int _currentPosition;
        readonly object _currentItem;
        readonly int _pageSize;
        readonly int _pageIndex;
        readonly int _pageCount;

        /// <summary>
        /// Copies the view's values at construction, so later changes to the view are not
        /// reflected.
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

    internal static class ComparisonUtils
    {
        public static StringComparer GetStringComparer(StringComparison comparison)
        {
            switch (comparison)
            {
                case StringComparison.CurrentCulture:
                    return StringComparer.CurrentCulture;
                case StringComparison.CurrentCultureIgnoreCase:
                    return StringComparer.CurrentCultureIgnoreCase;
                case StringComparison.Ordinal:
                    return StringComparer.Ordinal;
                case StringComparison.OrdinalIgnoreCase:
                    return StringComparer.OrdinalIgnoreCase;
                default:
                    // InvariantCulture and InvariantCultureIgnoreCase also reach this default and
                    // get ordinal case-insensitive comparison.
                    return StringComparer.OrdinalIgnoreCase;
            }
        }
    }
    #endregion Misc
}
