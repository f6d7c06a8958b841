/*
 * Defines the descriptor objects that describe filtering, grouping and sorting by property path,
 * plus observable collections that hold them. Each descriptor is a DependencyObject whose values
 * live in registered dependency properties. The collections share a base that checks every
 * inserted or replaced item with Argument.NotNull before the ObservableCollection stores it. A
 * FilterDescriptor pairs a path, an operator, a value and a case flag with an IgnoredValue. The
 * filter builder in this document skips any descriptor whose Value equals its IgnoredValue and
 * turns the rest into comparisons.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace C1.Data.DataSource
{
    /// <summary>
    /// Base for the three descriptor collections. Only insertion and replacement are overridden, so
    /// Add, Insert and indexer writes all pass through the null check, while removal and clearing
    /// behave as in ObservableCollection.
    /// </summary>
    public class DependencyObjectCollection<T> : ObservableCollection<T> where T : DependencyObject
    {
        protected override void InsertItem(int index, T item)
        {
            // The check runs before base.InsertItem, so the base list and its CollectionChanged
            // event are only reached after Argument.NotNull returns.
            Argument.NotNull(item, "item");
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            Argument.NotNull(item, "item");
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// Describes one filter condition: the member path to read from each item, the operator, the
    /// value to compare with, and the case flag. IsCaseSensitive only matters for string operands,
    /// because the expression builder forces case-sensitive comparison for every other property
    /// type.
    /// </summary>
    public class FilterDescriptor : DependencyObject
    {
        #region Constants

        const string DefaultIgnoreValueString = "FilterDescriptor.DefaultIgnoreValue";

        #endregion Constants

        #region Fields

        /// <summary>
        /// PropertyPath is registered without metadata, so its dependency-property default is null.
        /// Both constructors assign it explicitly, and the parameterless one assigns an empty
        /// string.
        /// </summary>
        public static readonly DependencyProperty PropertyPathProperty = DependencyProperty.Register("PropertyPath", typeof(string), typeof(FilterDescriptor));
        public static readonly DependencyProperty OperatorProperty = DependencyProperty.Register("Operator", typeof(FilterOperator), typeof(FilterDescriptor));
        /// <summary>
        /// Defaults to false, so string comparisons are case-insensitive unless a caller turns this
        /// on.
        /// </summary>
        public static readonly DependencyProperty IsCaseSensitiveProperty = DependencyProperty.Register("IsCaseSensitive", typeof(bool), typeof(FilterDescriptor), new PropertyMetadata(false));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(FilterDescriptor));
        /// <summary>
        /// The sentinel type does not override Equals, so only this same instance equals it. With
        /// the default IgnoredValue, ordinary values are never ignored. Setting IgnoredValue to ""
        /// makes a descriptor whose Value is "" be skipped.
        /// </summary>
        public static readonly object DefaultIgnoredValue = new IgnoredValueSentinel();
        /// <summary>
        /// Static initializers run in textual order, so DefaultIgnoredValue already exists when
        /// this metadata captures it as the default. Placing it after this line would register null
        /// as the default instead.
        /// </summary>
        public static readonly DependencyProperty IgnoredValueProperty = DependencyProperty.Register("IgnoredValue", typeof(object), typeof(FilterDescriptor), new PropertyMetadata(DefaultIgnoredValue));

        class IgnoredValueSentinel
        {
            /// <summary>
            /// Returns the same constant that the DefaultValue attribute on IgnoredValue names,
            /// keeping the sentinel and that attribute paired.
            /// </summary>
            public override string ToString()
            {
                return DefaultIgnoreValueString;
            }
        }

        #endregion Fields

        #region Constructors

        public FilterDescriptor(string propertyPath, FilterOperator filterOperator, object filterValue)
        {
            PropertyPath = propertyPath;
            Operator = filterOperator;
            // null is the property's default; it is not set (Mono's WindowsBase refuses null for any property)
            if (filterValue != null)
                Value = filterValue;
        }

        /// <summary>
        /// An empty path with IsEqualTo; Value stays at its null default because the main
        /// constructor skips null.
        /// </summary>
        public FilterDescriptor() : this(String.Empty, FilterOperator.IsEqualTo, null)
        {
        }

        #endregion Constructors

        #region Properties

        [DefaultValue("")]
        public string PropertyPath
        {
            get { return (string)GetValue(PropertyPathProperty); }
            set { SetValue(PropertyPathProperty, value); }
        }

        [DefaultValue(FilterOperator.IsEqualTo)]
        public FilterOperator Operator
        {
            get { return (FilterOperator)GetValue(OperatorProperty); }
            set { SetValue(OperatorProperty, value); }
        }

        [DefaultValue(false)]
        public bool IsCaseSensitive
        {
            get { return (bool)GetValue(IsCaseSensitiveProperty); }
            set { SetValue(IsCaseSensitiveProperty, value); }
        }

        [DefaultValue(null)]
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// If field is set to value such a filter should be ignored.
        /// </summary>
        [DefaultValue(typeof(IgnoredValueSentinel), DefaultIgnoreValueString)]
        public object IgnoredValue
        {
            get { return GetValue(IgnoredValueProperty); }
            set { SetValue(IgnoredValueProperty, value); }
        }

        #endregion Properties
    }

    public class FilterDescriptorCollection : DependencyObjectCollection<FilterDescriptor>
    {
    }

    /// <summary>
    /// Groups by a single property path. The registration default is null, but both constructors
    /// assign a string, with the parameterless one using an empty string.
    /// </summary>
    public class GroupDescriptor : DependencyObject
    {
        #region Fields

        public static readonly DependencyProperty PropertyPathProperty = DependencyProperty.Register("PropertyPath", typeof(string), typeof(GroupDescriptor));

        #endregion Fields

        #region Constructors

        public GroupDescriptor() : this(string.Empty)
        {
        }

        public GroupDescriptor(string propertyPath)
        {
            PropertyPath = propertyPath;
        }

        #endregion Constructors

        #region Properties

        [DefaultValue("")]
        public string PropertyPath
        {
            get { return (string)GetValue(PropertyPathProperty); }
            set { SetValue(PropertyPathProperty, value); }
        }

        #endregion Properties
    }

    public class GroupDescriptorCollection : DependencyObjectCollection<GroupDescriptor>
    {
    }

    public class SortDescriptor : DependencyObject
    {
        #region Fields

        /// <summary>
        /// Registered without metadata, so the registration default is default(ListSortDirection),
        /// which is Ascending. The parameterless constructor also sets Ascending explicitly.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(ListSortDirection), typeof(SortDescriptor));
        public static readonly DependencyProperty PropertyPathProperty = DependencyProperty.Register("PropertyPath", typeof(string), typeof(SortDescriptor));

        #endregion Fields

        #region Constructors

        public SortDescriptor()
            : this(string.Empty, ListSortDirection.Ascending)
        {
        }

        public SortDescriptor(string propertyPath, ListSortDirection direction)
        {
            PropertyPath = propertyPath;
            Direction = direction;
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(ListSortDirection.Ascending)]
        public ListSortDirection Direction
        {
            get { return (ListSortDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        [DefaultValue("")]
        public string PropertyPath
        {
            get { return (string)GetValue(PropertyPathProperty); }
            set { SetValue(PropertyPathProperty, value); }
        }

        #endregion Properties
    }

    public class SortDescriptorCollection : DependencyObjectCollection<SortDescriptor>
    {
    }
}
