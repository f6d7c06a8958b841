using System;
using C1.Data.DataSource;
using System.ComponentModel;
using C1.Data;
using System.Collections.ObjectModel;

namespace C1.Win.Data
{
    /// <summary>
    /// Encapsulates the properties os a ClientViewSource.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class ViewSourceProperties
    {
		/// <summary>
		/// Gets or sets the <see cref="IC1DataSource"/> that owns this instance, if any
		/// </summary>
        internal IC1DataSource DataSourceOwner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ClientViewSource.Load is automatically invoked on startup and when a change occurs that impacts the query composed by the ClientViewSource.
        /// </summary>
        [Description("Gets or sets a value indicating whether ClientViewSource.Load is automatically invoked on startup and when a change occurs that impacts the query composed by the ClientViewSource.")]
        [Category("Common")]
        [DefaultValue(true)]
        public bool AutoLoad { get; set; }

        /// <summary>
        /// Gets or sets the period of time entities loaded in virtual mode are kept in the cache without checking whether they are needed or not.
        /// </summary>
        [Description("Gets or sets the period of time entities loaded in virtual mode are kept in the cache without checking whether they are needed or not.")]
        [DefaultValue(20)]
        public int CacheTimeout { get; set; }

        /// <summary>
        /// Gets or sets a comma-separated list of property paths that specify related objects to include during the ClientViewSource.Load() operation.
        /// </summary>
        [Description("Gets or sets a comma-separated list of property paths that specify related objects to include during the ClientViewSource.Load() operation.")]
        [Category("Common")]
        [DefaultValue("")]
        public string Include { get; set; }
        
        /// <summary>
        /// Gets or sets the maximum number of items to load each time a ClientViewSource.Load() is executed. When equal to 0, all requested entities will be loaded.
        /// </summary>
        [Description("Gets or sets the maximum number of items to load each time a ClientViewSource.Load() is executed. When equal to 0, all requested entities will be loaded.")]
        [DefaultValue(0)]
        public int LoadSize { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating that the first item must be made current after ClientViewSource.Load() operation is completed if current item was not set by other means.
        /// </summary>
        [Description("Gets or sets a value indicating that the first item must be made current after ClientViewSource.Load() operation is completed if current item was not set by other means.")]
        [DefaultValue(true)]
        public bool MoveToFirstOnLoad { get; set; }

        /// <summary>
        /// Gets or sets the number of items displayed on each page of the ClientViewSource.DataView, or the number of items to fetch in each query in virtual mode, or 0 to disable paging.
        /// </summary>
        [Description("Gets or sets the number of items displayed on each page of the ClientViewSource.DataView, or the number of items to fetch in each query in virtual mode, or 0 to disable paging.")]
        [Category("Common")]
        [DefaultValue(0)]
        public int PageSize { get; set; }

        /// <summary>
        /// Gets or sets the name of the <see cref="ClientViewSource"/>.
        /// </summary>
        [DefaultValue("")]
        public string NameOverride
        {
            get
            {
                return _nameOverride;
            }
            set
            {
                var oldName = _nameOverride;
                // The new value is stored before validation because ValidateName reads it through
                // Name, which in subclasses may be derived from it.
                _nameOverride = value;
                if (!ValidateName())
                {
                    // Restoring the previous name keeps the instance unchanged when the duplicate
                    // check fails, so the exception leaves no half-applied rename.
                    _nameOverride = oldName;
                    throw new ArgumentException(EMData.C1DataSource_DuplicateViewName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ClientViewSource is in virtual mode.
        /// </summary>
        [Description("Gets or sets a value indicating whether the ClientViewSource is in virtual mode.")]
        [Category("Common")]
        [DefaultValue(VirtualModeKind.None)]
        public VirtualModeKind VirtualMode { get; set; }

        /// <summary>
        /// Gets or sets the delay before an automatic data loading operation is started.
        /// </summary>
        [Description("Gets or sets the delay before an automatic data loading operation is started.")]
        [Category("Common")]
        [DefaultValue(typeof(TimeSpan), "0:0:0.25")]
        public TimeSpan LoadDelay { get; set; }

        /// <summary>
        /// Gets the collection of FilterDescriptor objects used when performing loads.
        /// </summary>
        [Description("Gets the collection of FilterDescriptor objects used when performing loads.")]
        [Category("Common")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Collection<FilterDescriptorProperties> FilterDescriptors { get; private set; }

        /// <summary>
        /// Gets or sets the logical operator used for combinining FilterDescriptor objects in the filter collection.
        /// </summary>
        [Description("Gets or sets the logical operator used for combinining FilterDescriptor objects in the filter collection.")]
        [Category("Common")]
        [DefaultValue(FilterDescriptorLogicalOperator.And)]
        public FilterDescriptorLogicalOperator FilterOperator { get; set; }

        /// <summary>
        /// Gets the collection of SortDescriptor objects used to sort the data.
        /// </summary>
        [Description("Gets the collection of SortDescriptor objects used to sort the data.")]
        [Category("Common")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Collection<SortDescriptorProperties> SortDescriptors { get; private set; }

        string _nameOverride = string.Empty;

        /// <summary>
        /// Creates a new instance of the ViewSourceProperties class.
        /// </summary>
        public ViewSourceProperties()
        {
            // These values mirror the DefaultValue attributes above; if one changes, the other
            // must change with it, or the designer will serialize or reset the wrong values.
            this.AutoLoad = true;
            this.CacheTimeout = 20;
            this.Include = string.Empty;
            this.LoadSize = 0;
            this.MoveToFirstOnLoad = true;
            this.PageSize = 0;
            this.VirtualMode = VirtualModeKind.None;
            this.FilterOperator = FilterDescriptorLogicalOperator.And;
            this.FilterDescriptors = new Collection<FilterDescriptorProperties>();
            this.SortDescriptors = new Collection<SortDescriptorProperties>();
            // Parsed from the same text as the DefaultValue attribute, so the designer treats 0.25
            // seconds as the default and does not serialize it.
            this.LoadDelay = TimeSpan.Parse("0:0:0.25");
        }

        /// <summary>
        /// Copies every design-time setting onto a runtime view, replacing its filter and sort
        /// lists rather than merging with them.
        /// </summary>
        internal virtual void InitProperties(ClientViewSource cvs)
        {
            cvs.NameOverride = this.NameOverride;
            cvs.AutoLoad = this.AutoLoad;
            // CacheTimeout is kept as whole seconds, so the default of 20 becomes a 20-second
            // TimeSpan on the runtime view.
            cvs.CacheTimeout = TimeSpan.FromSeconds(this.CacheTimeout);
            cvs.Include = this.Include;
            cvs.LoadSize = this.LoadSize;
            cvs.MoveToFirstOnLoad = this.MoveToFirstOnLoad;
            cvs.PageSize = this.PageSize;
            cvs.VirtualMode = this.VirtualMode;
            cvs.FilterOperator = this.FilterOperator;
            cvs.LoadDelay = this.LoadDelay;
            // Clearing first makes repeated calls idempotent; without it each call would append
            // another copy of every descriptor.
            cvs.FilterDescriptors.Clear();
            foreach (var fdp in this.FilterDescriptors)
            {
                var fd = new FilterDescriptor();
                // Each descriptor is added to the view before its properties are set, so the view
                // already holds it when those values are assigned.
                cvs.FilterDescriptors.Add(fd);
                fdp.InitProperties(fd);
            }
            cvs.SortDescriptors.Clear();
            foreach (var sdp in this.SortDescriptors)
            {
                var sd = new SortDescriptor();
                cvs.SortDescriptors.Add(sd);
                sdp.InitProperties(sd);
            }
        }

        /// <summary>
        /// Gets the name of the <see cref="ClientViewSource"/>.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _nameOverride;
            }
        }

        /// <summary>
        /// Returns false when another entry in the owner's view collection already has the same
        /// Name, compared case-insensitively with the invariant culture. With no owner or an empty
        /// Name there is nothing to clash with, so it returns true.
        /// </summary>
        internal bool ValidateName()
        {
            // Null and empty names are never checked, so several views may share an empty name
            // without error.
            if (DataSourceOwner != null && !string.IsNullOrEmpty(Name))
            {
                // Every entry is cast to ViewSourceProperties, so the owner's collection must hold
                // only this type or its subclasses, or the cast throws.
                foreach (ViewSourceProperties cvs in DataSourceOwner.ViewSourceCollection)
                {
                    // Reference comparison skips this instance itself, so re-assigning the current
                    // name to the same object is not reported as a duplicate.
                    if (!ReferenceEquals(cvs, this))
                    {
                        // "Orders" and "ORDERS" count as the same name here, matching the
                        // case-insensitive lookup by name in EntityViewSourceCollection.
                        if (string.Compare(Name, cvs.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Defines the filtering criteria for a filter descriptor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class FilterDescriptorProperties
    {
        /// <summary>
        /// Gets or sets the name of the property path used as the left operand.
        /// </summary>
        [Description("Gets or sets the name of the property path used as the left operand.")]
        [DefaultValue("")]
        public string PropertyPath { get; set; }

        /// <summary>
        /// Gets or sets the filter operator.
        /// </summary>
        [Description("Gets or sets the filter operator.")]
        [DefaultValue(FilterOperator.StartsWith)]
        public FilterOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the FilterDescriptor is case sensitive for string values.
        /// </summary>
        [Description("Gets or sets a value indicating whether the FilterDescriptor is case sensitive for string values.")]
        [DefaultValue(false)]
        public bool IsCaseSensitive { get; set; }

        /// <summary>
        /// Gets or sets the value of the right operand.
        /// </summary>
        [Description("Gets or sets the value of the right operand.")]
        [DefaultValue("")]
        [TypeConverter(typeof(StringConverter))]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the value for the right operand for which this filter should be ignored.
        /// </summary>
        [Description("Gets or sets the value for the right operand for which this filter should be ignored.")]
        [DefaultValue("")]
        [TypeConverter(typeof(StringConverter))]
        public object IgnoredValue { get; set; }

        /// <summary>
        /// Creates a new instance of the FilterDescriptor class.
        /// </summary>
        public FilterDescriptorProperties()
        {
            this.PropertyPath = string.Empty;
            this.Operator = FilterOperator.StartsWith;
            this.IsCaseSensitive = false;
            this.Value = string.Empty;
            this.IgnoredValue = string.Empty;
        }

        internal virtual void InitProperties(FilterDescriptor filterDesc)
        {
            filterDesc.PropertyPath = this.PropertyPath;
            filterDesc.Operator = this.Operator;
            filterDesc.IsCaseSensitive = this.IsCaseSensitive;
            filterDesc.Value = this.Value;
            // An empty string means no ignored value was set; any other value, including null or a
            // non-string object, is copied across.
            if (IgnoredValue as string != string.Empty)
            {
                filterDesc.IgnoredValue = IgnoredValue;
            }
        }
    }

    /// <summary>
    /// Defines a request for data sorting.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class SortDescriptorProperties
    {
        /// <summary>
        /// Gets or sets the sort direction: Ascending or Descending.
        /// </summary>
        [Description("Gets or sets the sort direction: Ascending or Descending.")]
        [DefaultValue(ListSortDirection.Ascending)]
        public ListSortDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets the name of the property path used to sort data.
        /// </summary>
        [Description("Gets or sets the name of the property path used to sort data.")]
        [DefaultValue("")]
        public string PropertyPath { get; set; }

        /// <summary>
        /// Creates a new instance of the SortDescriptor class.
        /// </summary>
        public SortDescriptorProperties()
        {
            this.Direction = ListSortDirection.Ascending;
            this.PropertyPath = string.Empty;
        }

        /// <summary>
        /// Only direction and path are copied; the runtime descriptor keeps its defaults for
        /// anything else.
        /// </summary>
        internal virtual void InitProperties(SortDescriptor sortDesc)
        {
            sortDesc.Direction = this.Direction;
            sortDesc.PropertyPath = this.PropertyPath;
        }
    }
}
