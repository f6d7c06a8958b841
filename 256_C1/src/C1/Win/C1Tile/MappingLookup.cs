/*
 * Replaces a mapped field value with a value taken from a second list. The field value is matched
 * against the lookup list's value member, and the matching row's display member, or the whole row,
 * takes its place. Setting DataSource, ValueMember or DisplayMember calls RebindList, which gets a
 * CurrencyManager and property descriptors from the owning tile control's BindingContext. Until
 * that succeeds, IsBound is false and PropertyMapping skips the lookup. A data source that is
 * still initializing is waited on through its Initialized event, and a disposed source is dropped;
 * both then rebind and refresh the mapping's tiles.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1Tile.Localization;
using System.Data;
using System.Drawing.Design;
using System.Collections;

namespace C1.Win.C1Tile
{
  public class MappingLookup
  {
    #region Fields

    /// <summary>
    /// The owning mapping: its TileControl supplies the BindingContext, and its InvalidateTiles is
    /// called after any rebind that asks for a refresh.
    /// </summary>
    private PropertyMapping mapping;
    private object dataSource;
    /// <summary>
    /// Non-null only while the lookup is bound. It is set together with valueProperty, and with
    /// displayProperty when a display member is given, at the end of a successful RebindList.
    /// </summary>
    private CurrencyManager currencyManager;
    private PropertyDescriptor displayProperty;
    private BindingMemberInfo displayMemberInfo = new BindingMemberInfo("");
    private PropertyDescriptor valueProperty;
    private BindingMemberInfo valueMemberInfo = new BindingMemberInfo("");
    /// <summary>
    /// Records whether the Initialized handler was subscribed, so DetachDataSource only removes a
    /// handler that was actually added.
    /// </summary>
    private bool initializedHandlerAttached;
    /// <summary>
    /// Gates RebindList: while false, the lookup stays unbound even if a source and members are
    /// set.
    /// </summary>
    private bool isInitialized;

    #endregion

    #region Ctor

    internal MappingLookup(PropertyMapping mapping)
    {
      this.mapping = mapping;
    }

    #endregion

    #region Public properties

    [C1Category("Data")]
    [C1Description("MappingLookup.DataSource", "The data source object for the lookup.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [AttributeProvider(typeof(IListSource))]
    [MergableProperty(false)]
    [DefaultValue(null)]
    public object DataSource
    {
      get { return this.dataSource; }
      set
      {
        // Only null, IList or IListSource values are accepted; anything else throws before any
        // state changes.
        if (value != null && !(value is IList) && !(value is IListSource))
        {
          throw new System.ApplicationException(Strings.InsufficientDataSource);
        }
        if (!object.Equals(this.dataSource, value))
        {
          // Member names are cleared only when an earlier source is being replaced; on a first
          // assignment from null, members set beforehand are kept.
          if (this.dataSource != null)
          {
            this.valueMemberInfo = new BindingMemberInfo("");
            this.displayMemberInfo = new BindingMemberInfo("");
          }
          // Handlers move from the old source to the new one before the rebind, so isInitialized
          // already reflects the new source when RebindList checks it.
          this.DetachDataSource();
          this.dataSource = value;
          this.AttachDataSource();
          this.RebindList(true);
        }
      }
    }

    [C1Category("Data")]
    [C1Description("MappingLookup.ValueMember", "The field to use as the source of value (primary key) matching the foreign key in DataField.")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
    public string ValueMember
    {
      get { return this.valueMemberInfo.BindingMember; }
      set
      {
        // Null is stored as an empty string, so the Length checks in RebindList never meet null.
        if (value == null)
        {
          value = string.Empty;
        }
        if (this.valueMemberInfo.BindingMember != value)
        {
          this.valueMemberInfo = new BindingMemberInfo(value);
          this.RebindList(true);
        }
      }
    }

    [C1Category("Data")]
    [C1Description("MappingLookup.DisplayMember", "The field to use as the source of meaningful value.")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
    public string DisplayMember
    {
      get { return this.displayMemberInfo.BindingMember; }
      set
      {
        if (value == null)
        {
          value = string.Empty;
        }
        if (this.displayMemberInfo.BindingMember != value)
        {
          this.displayMemberInfo = new BindingMemberInfo(value);
          this.RebindList(true);
        }
      }
    }

    internal bool IsBound
    {
      get { return this.currencyManager != null; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Shares the source's data source object and member names and attaches this instance's own
    /// handlers. It does not rebind: any existing binding stays as it was until RebindList runs,
    /// for a cloned mapping when AttachToControl is called.
    /// </summary>
    internal void CopyFrom(MappingLookup source)
    {
      this.DetachDataSource();
      this.dataSource = source.dataSource;
      this.AttachDataSource();
      this.displayMemberInfo = source.displayMemberInfo;
      this.valueMemberInfo = source.valueMemberInfo;
    }

    #endregion

    #region Private & Internal methods

    /// <summary>
    /// Components are watched for disposal. An ISupportInitializeNotification that is not yet
    /// initialized marks the lookup uninitialized until its Initialized event fires; every other
    /// source, null included, counts as initialized.
    /// </summary>
    private void AttachDataSource()
    {
      var component = this.dataSource as IComponent;
      if (component != null)
      {
        component.Disposed += new EventHandler(this.OnDataSourceDisposed);
      }
      var isn = this.dataSource as ISupportInitializeNotification;
      if (isn != null && !isn.IsInitialized)
      {
        isn.Initialized += new EventHandler(this.OnDataSourceInitialized);
        this.initializedHandlerAttached = true;
        this.isInitialized = false;
      }
      else
      {
        this.isInitialized = true;
      }
    }

    /// <summary>
    /// Leaves isInitialized alone; the AttachDataSource call that follows resets it.
    /// </summary>
    private void DetachDataSource()
    {
      var component = this.dataSource as IComponent;
      if (component != null)
      {
        component.Disposed -= new EventHandler(this.OnDataSourceDisposed);
      }
      var isn = this.dataSource as ISupportInitializeNotification;
      if (isn != null && this.initializedHandlerAttached)
      {
        isn.Initialized -= new EventHandler(this.OnDataSourceInitialized);
        this.initializedHandlerAttached = false;
      }
    }

    /// <summary>
    /// Needs IsBound. It uses IBindingList.Find when searching is supported and otherwise scans
    /// rows, taking the first whose value property Equals the value, so the match is
    /// type-sensitive. Example: rows {Id=1, Name=A} and {Id=2, Name=B}, with ValueMember Id and
    /// DisplayMember Name. A value of 2 gives B; with no DisplayMember it gives the row itself; no
    /// match gives null.
    /// </summary>
    internal object FindItemByValue(object value)
    {
      object result = null;
      IList list = this.currencyManager.List;
      if (list.Count > 0)
      {
        var blist = list as IBindingList;
        var index = -1;
        if (blist != null && blist.SupportsSearching)
        {
          index = blist.Find(this.valueProperty, value);
        }
        else
        {
          for (var n = 0; n < list.Count; n++)
          {
            if (value.Equals(this.valueProperty.GetValue(list[n])))
            {
              index = n;
              break;
            }
          }

        }
        if (index >= 0)
        {
          result = list[index];
          if (this.displayProperty != null)
          {
            result = this.displayProperty.GetValue(result);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// The previous binding is always dropped first, so a rebind that cannot complete leaves the
    /// lookup unbound rather than still attached to an old list.
    /// </summary>
    internal void RebindList(bool refreshMappings)
    {
      if (this.currencyManager != null)
      {
        this.currencyManager.ListChanged -= new ListChangedEventHandler(this.OnListChanged);
      }
      this.currencyManager = null;
      this.displayProperty = null;
      this.valueProperty = null;
      var tile = this.mapping.TileControl;
      // Nothing can be bound without a source or while it is still initializing. Tiles are still
      // refreshed so they stop showing looked-up values.
      if (this.dataSource == null || !this.isInitialized)
      {
        if (refreshMappings && tile != null && !tile.IsDisposed)
        {
          this.mapping.InvalidateTiles();
        }
        return;
      }
      // flag is true when a display member is set. Both members must share one binding path, since
      // both are read from a single CurrencyManager: for example, Orders.Id with Orders.Name is
      // accepted, but Orders.Id with Customers.Name is not.
      var flag = this.displayMemberInfo.BindingMember.Length > 0;
      var bindingPath = this.valueMemberInfo.BindingPath;
      if (tile == null || tile.IsDisposed || this.valueMemberInfo.BindingMember.Length == 0 || (flag && this.displayMemberInfo.BindingPath != bindingPath))
      {
        if (refreshMappings && tile != null && !tile.IsDisposed)
        {
          this.mapping.InvalidateTiles();
        }
        return;
      }
      var bindingContext = tile.BindingContext;
      if (bindingContext != null)
      {
        PropertyDescriptor lookupValueProperty = null;
        PropertyDescriptor lookupDisplayProperty = null;
        CurrencyManager source = null;
        // Any exception while resolving the manager or its properties is swallowed by the empty
        // catch, leaving the lookup unbound.
        try
        {
          source = (CurrencyManager)bindingContext[this.dataSource, bindingPath];
          if (source != null)
          {
            PropertyDescriptorCollection properties;
            var tlist = source.List as ITypedList;
            if (tlist != null)
            {
              properties = tlist.GetItemProperties(null);
            }
            else
            {
              properties = source.GetItemProperties();
            }
            string name = null;
            var valueName = this.valueMemberInfo.BindingField;
            if (flag)
            {
              name = this.displayMemberInfo.BindingField;
            }
            foreach (PropertyDescriptor descriptor in properties)
            {
              // List-typed properties are skipped; names must match the binding fields exactly.
              if (!typeof(IList).IsAssignableFrom(descriptor.PropertyType))
              {
                if (flag && descriptor.Name == name)
                {
                  lookupDisplayProperty = descriptor;
                }
                if (descriptor.Name == valueName)
                {
                  lookupValueProperty = descriptor;
                }
              }
            }
          }
        }
        catch
        {
        }
        // The binding is committed only when the value property was found and, if a display member
        // was requested, its property was found as well.
        if (source != null && lookupValueProperty != null)
        {
          if (!flag || lookupDisplayProperty != null)
          {
            this.currencyManager = source;
            this.displayProperty = lookupDisplayProperty;
            this.valueProperty = lookupValueProperty;
            this.currencyManager.ListChanged += new ListChangedEventHandler(this.OnListChanged);
          }
        }
      }
      // Callers pass false when they refresh tiles themselves or are attaching, as AttachToControl
      // and RefreshLookup do.
      if (refreshMappings)
      {
        this.mapping.InvalidateTiles();
      }
    }

    /// <summary>
    /// The deferred rebind for a source that was still initializing when it was attached.
    /// </summary>
    private void OnDataSourceInitialized(object sender, EventArgs e)
    {
      this.isInitialized = true;
      this.RebindList(true);
    }

    /// <summary>
    /// A disposed source is treated as if DataSource had been set to null, but member names are
    /// kept.
    /// </summary>
    private void OnDataSourceDisposed(object sender, EventArgs e)
    {
      this.DetachDataSource();
      this.dataSource = null;
      this.RebindList(true);
    }

    /// <summary>
    /// Any change in the lookup list can change looked-up values, so every mapped tile is
    /// refreshed.
    /// </summary>
    private void OnListChanged(object sender, ListChangedEventArgs e)
    {
      this.mapping.InvalidateTiles();
    }

    #endregion
  }
}
