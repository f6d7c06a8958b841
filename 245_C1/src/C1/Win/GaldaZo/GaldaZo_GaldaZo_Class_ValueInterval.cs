/*
 * Keeps the value rules used to check input after editing: allowed values, excluded values and
 * ranges, all held as values of one item type. ValueInterval holds two optional bounds with
 * inclusive flags. When its DataType changes it converts the bounds to that type with the owning
 * control's culture and swaps them if they are out of order. ValueIntervalCollection gives the
 * owner and its item type to every interval that enters it. PostValidation keeps the arrays and
 * the collection for its current item type, and can set them aside per type and restore them when
 * the type changes back. Validate either runs the built-in check, where excluded values win over
 * matches, or calls a handler, and on success it calls the after-validation handler.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Runtime.Serialization;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Class that defines interval in validation settings.
  /// </summary>
  [Serializable]
  [TypeConverter(typeof(ValueIntervalConverter))]
  public class ValueInterval : ICloneable, ISerializable
  {
    /// <summary>
    /// Default constructor of ValueInterval class.
    /// </summary>
    public ValueInterval()
    {
    }

    /// <summary>
    /// Constructor of ValueInterval class.
    /// </summary>
    public ValueInterval(object minValue, object maxValue, bool includeMin, bool includeMax)
    {
      // No conversion or order check happens here, so the bounds are stored exactly as given.
      // Owner and DataType stay unset until a collection's Add, Insert or OnInsert stamps them,
      // and that is when the bounds get converted and ordered.
      this.pvMinValue = minValue;
      this.pvMaxValue = maxValue;
      this.pvIncludeMin = includeMin;
      this.pvIncludeMax = includeMax;
    }

    /// <summary>
    /// Serialize constructor of ValueInterval class.
    /// </summary>
    protected ValueInterval(SerializationInfo info, StreamingContext context)
    {
      // Entries are matched by name, and unknown names are ignored. A missing entry leaves the
      // field default: no bound, and an inclusive flag of true. Owner and DataType are not
      // serialized, so a deserialized interval is not stamped until it is added to a collection.
      SerializationInfoEnumerator enumerator = info.GetEnumerator();
      while (enumerator.MoveNext())
      {
        SerializationEntry entry = enumerator.Current;
        switch (entry.Name)
        {
          case "MinValue":
            this.pvMinValue = entry.Value;
            break;
          case "MaxValue":
            this.pvMaxValue = entry.Value;
            break;
          case "IncludeMin":
            // The unboxing cast expects the bool that GetObjectData writes under this name. A
            // value of another type throws InvalidCastException.
            this.pvIncludeMin = (bool) entry.Value;
            break;
          case "IncludeMax":
            this.pvIncludeMax = (bool) entry.Value;
            break;
        }
      }
    }

    // ISerializable implementation.
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Writes exactly the four names that the serialization constructor reads back. The owner and
      // the data type are not written.
      info.AddValue("MinValue", this.pvMinValue);
      info.AddValue("MaxValue", this.pvMaxValue);
      info.AddValue("IncludeMin", this.pvIncludeMin);
      info.AddValue("IncludeMax", this.pvIncludeMax);
    }

    #region ICloneable Members

    /// <summary>
    /// The bounds and flags go through the plain constructor, which does no conversion. Owner and
    /// data type are then copied field to field, so the clone has the same state without running
    /// the DataType setter. The bound objects themselves are shared with the original, not copied.
    /// </summary>
    object ICloneable.Clone()
    {
      ValueInterval res = new ValueInterval(this.pvMinValue, this.pvMaxValue, this.pvIncludeMin, this.pvIncludeMax);
      res.pvCulture = this.pvCulture;
      res.pvDataType = this.pvDataType;
      return res;
    }
    #endregion

    /// <summary>
    /// Specifies data type of XXXValue properties.
    /// </summary>
    [Browsable(false)]
    public System.Type DataType
    {
      // The setter does nothing when the type is unchanged. Otherwise it converts each bound that
      // is present to the new type, stores the type and re-checks the order. When the new type is
      // object, the bounds are kept as they are.
      get{return this.pvDataType;}
      set
      {
        if (value != this.pvDataType)
        {
          // The owner must already be set here, because its culture drives the conversion. The
          // collection methods call SetOwner before they assign DataType for this reason.
          CultureInfo culture = this.pvCulture.GetCulture();
          if (!TextHelper.IsNullOrDBNull(this.pvMinValue) && !value.Equals(typeof(object)))
            this.pvMinValue = TextHelper.ConvertValue(this.pvMinValue, value, culture);
          if (!TextHelper.IsNullOrDBNull(this.pvMaxValue) && !value.Equals(typeof(object)))
            this.pvMaxValue = TextHelper.ConvertValue(this.pvMaxValue, value, culture);
          this.pvDataType = value;
          EnsureProperOrder();
        }
      }
    }

    /// <summary>
    /// Interval lower bound.
    /// </summary>
    [C1Description("ValueInterval.MinValue", "Lower bound.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [TypeConverter(typeof(MultitypeValueConverter))]
    [Localizable(true)]
    [Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
    public object MinValue
    {
      get{return this.pvMinValue;}
      set
      {
        // This is a reference comparison on object, so an equal boxed value that is a different
        // instance still goes through. Null and DBNull clear the bound, which UseMinValue then
        // reports as no lower bound.
        if (value != this.pvMinValue)
        {
          if (!TextHelper.IsNullOrDBNull(value))
          {
            // A value already of DataType, or any value when DataType is object, is stored as is.
            // Anything else is converted with the owner's culture, and a failed conversion throws
            // before the field changes.
            if (value.GetType().Equals(this.pvDataType) || this.pvDataType.Equals(typeof(object)))
              this.pvMinValue = value;
            else
              this.pvMinValue = TextHelper.ConvertValue(value, this.pvDataType, this.pvCulture.GetCulture());

            // The assigned value may move to MaxValue here if it is greater than the current upper
            // bound.
            EnsureProperOrder();
          }
          else
          {
            this.pvMinValue = null;
          }
        }
      }
    }

    /// <summary>
    /// Serializes the MinValue.
    /// </summary>
    /// <returns>If MinValue is not empty.</returns>
    protected bool ShouldSerializeMinValue()
    {
      // A missing lower bound is left out of designer serialization, so it stays null when the
      // code is reloaded.
      return this.UseMinValue;
    }

    /// <summary>
    /// Interval upper bound.
    /// </summary>
    [C1Description("ValueInterval.MaxValue", "Upper bound.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [TypeConverter(typeof(MultitypeValueConverter))]
    [Localizable(true)]
    [Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
    public object MaxValue
    {
      get{return this.pvMaxValue;}
      set
      {
        // Follows the same rules as MinValue: null or DBNull clears the bound, other types are
        // converted to DataType, and a non-null assignment may swap the bounds.
        if (value != this.pvMaxValue)
        {
          if (!TextHelper.IsNullOrDBNull(value))
          {
            if (value.GetType().Equals(this.pvDataType) || this.pvDataType.Equals(typeof(object)))
              this.pvMaxValue = value;
            else
              this.pvMaxValue = TextHelper.ConvertValue(value, this.pvDataType, this.pvCulture.GetCulture());

            // The assigned value may move to MinValue if it is lower than the current lower bound.
            EnsureProperOrder();
          }
          else
          {
            this.pvMaxValue = null;
          }
        }
      }
    }

    /// <summary>
    /// Serializes the MaxValue.
    /// </summary>
    /// <returns>If MaxValue is not empty.</returns>
    protected bool ShouldSerializeMaxValue()
    {
      return this.UseMaxValue;
    }

    /// <summary>
    /// Determines whether to use <see cref="MinValue"/> at all.
    /// </summary>
    [C1Description("ValueInterval.UseMinValue", "If False (default), the lower bound is negative infinity.")]
    [DefaultValue(false)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool UseMinValue {
      // The flag is derived from the bound. Setting it to false clears MinValue, while setting it
      // to true changes nothing; a lower bound only comes back by assigning MinValue.
      get { return (!TextHelper.IsNullOrDBNull(this.pvMinValue)); }
      set { if (!value) { this.pvMinValue = null; } }
    }

    /// <summary>
    /// Determines whether to use <see cref="MaxValue"/> at all.
    /// </summary>
    [C1Description("ValueInterval.UseMaxValue", "If False (default), the upper bound is positive infinity.")]
    [DefaultValue(false)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool UseMaxValue {
      // Works like UseMinValue: false clears MaxValue, and true has no effect until a value is
      // assigned.
      get { return (!TextHelper.IsNullOrDBNull(this.pvMaxValue)); }
      set { if (!value) { this.pvMaxValue = null; } }
    }

    /// <summary>
    /// Determines whether to include MinValue.
    /// </summary>
    [C1Description("ValueInterval.IncludeMin", "If True (default), the lower bound is included (>=).")]
    [DefaultValue(true)]
    [Localizable(true)]
    public bool IncludeMin
    {
      // Read only by ValidateValuesAndIntervals. False makes a value equal to MinValue fail that
      // interval.
      get{return pvIncludeMin;}
      set{pvIncludeMin = value;}
    }

    /// <summary>
    /// Determines whether to include MaxValue.
    /// </summary>
    [C1Description("ValueInterval.IncludeMax", "If True (default), the upper bound is included (<=).")]
    [DefaultValue(true)]
    [Localizable(true)]
    public bool IncludeMax
    {
      // False makes a value equal to MaxValue fail that interval during validation.
      get{return pvIncludeMax;}
      set{pvIncludeMax = value;}
    }

    /// <summary>
    /// Swaps only when both bounds are present and the lower one is IComparable. For example, Min
    /// 10 and Max 5 compare greater than zero, so the interval becomes Min 5 and Max 10. IncludeMin
    /// and IncludeMax are not swapped, so an exclusive lower end stays on the lower side after the
    /// swap.
    /// </summary>
    private void EnsureProperOrder()
    {
      if (UseMinValue && UseMaxValue && this.pvMinValue is IComparable &&
          ((IComparable) this.pvMinValue).CompareTo(this.pvMaxValue) > 0)
      {
        // Swap!
        object tempValue = this.pvMinValue;
        this.pvMinValue = this.pvMaxValue;
        this.pvMaxValue = tempValue;
      }
    }

    /// <summary>
    /// The owner is used only for its culture, which the DataType, MinValue and MaxValue setters
    /// use when they convert values.
    /// </summary>
    internal void SetOwner(IInputBehavior control)
    {
      this.pvCulture = control;
    }

    /// <summary>
    /// Null until the first stamping. The bound setters read it, so they expect an interval that
    /// has been stamped.
    /// </summary>
    private System.Type pvDataType;
    private object pvMinValue = null;
    private object pvMaxValue = null;
    private bool pvIncludeMin = true;
    private bool pvIncludeMax = true;
    /// <summary>
    /// The owning control, which is read only through GetCulture.
    /// </summary>
    private IInputBehavior pvCulture;
  }

  /// <summary>
  /// Collection of ValueIntervals.
  /// </summary>
  [Editor(typeof(GenericCollectionEditor), typeof(UITypeEditor))]
  [ListBindable(false)]
  public class ValueIntervalCollection : CollectionBase
  {
    /// <summary>
    /// The control and the type given here are copied onto every interval that is added, inserted
    /// or set, so all members share one owner and one data type.
    /// </summary>
    internal ValueIntervalCollection(IInputBehavior control, System.Type dataType)
    {
      this.pvControl = control;
      this.pvDataType = dataType;
    }

    private IInputBehavior pvControl;
    private System.Type pvDataType;

    /// <summary>
    /// Property of ValueIntervalCollection to get at each index and no modify the collection.
    /// </summary>
    public ValueInterval this[int index]
    {
      // The indexer is read-only. Replacing an item has to go through IList, which runs OnSet and
      // stamps the new item.
      get{return (ValueInterval)this.List[index];}
    }

    /// <summary>
    /// AddRange method to add a range of objects to this collection.
    /// </summary>
    public void AddRange(ValueInterval[] values)
    {
      // Every interval is stamped before any is stored. If a conversion throws partway, nothing is
      // added, but the intervals already stamped keep their new type. InnerList skips the OnInsert
      // hook, which is why the stamping happens here.
      foreach (ValueInterval vi in values)
      {
        vi.SetOwner(this.pvControl);
        vi.DataType = this.pvDataType;
      }
      InnerList.AddRange(values);
    }

    /// <summary>
    /// Add method to add item to this collection.
    /// </summary>
    public void Add(ValueInterval vi)
    {
      // Stamping comes first, so an interval whose bounds cannot be converted to the item type is
      // never added. InnerList.Add skips OnInsert.
      vi.SetOwner(this.pvControl);
      vi.DataType = this.pvDataType;
      InnerList.Add(vi);
    }

    /// <summary>
    /// Insert method to insert item at the particular index to this collection.
    /// </summary>
    public void Insert(int index, ValueInterval vi)
    {
      // Works like Add. A failed conversion throws before the insert, and the index follows
      // ArrayList.Insert rules.
      vi.SetOwner(this.pvControl);
      vi.DataType = this.pvDataType;
      InnerList.Insert(index, vi);
    }

    ///<summary>
    ///OnInsert performs additional custom processes when inserting a new ValueInterval item within this collection.
    ///</summary>
    protected override void OnInsert(int index, object value)
    {
      // This covers additions made through the untyped IList, such as those from a designer
      // collection editor. CollectionBase calls it before storing the item, so a non-ValueInterval
      // (which fails the cast) or a failed conversion keeps the item out.
      base.OnInsert(index, value);
      ValueInterval vi = (ValueInterval)value;
      vi.SetOwner(this.pvControl);
      vi.DataType = this.pvDataType;
    }

    ///<summary>
    ///OnSet performs additional custom processes when setting a new ValueInterval item within this collection.
    ///</summary>
    protected override void OnSet(int index, object oldValue, object newValue)
    {
      // A replacement through IList gets the same owner and type stamping. An exception here stops
      // the replacement.
      base.OnSet(index, oldValue, newValue);
      ValueInterval vi = (ValueInterval)newValue;
      vi.SetOwner(this.pvControl);
      vi.DataType = this.pvDataType;
    }

    /// <summary>
    /// The type is stored first so that later additions use it. Existing intervals are then
    /// converted in place, and if one fails, the ones before it are already converted.
    /// </summary>
    internal void SetItemType(System.Type value)
    {
      this.pvDataType = value;
      foreach (object vi in List)
      {
        ((ValueInterval)vi).DataType = value;
      }
    }

    /// <summary>
    /// Specifies whether a particular ValueInterval contained in ValueIntervals.
    /// </summary>
    public bool Contains(ValueInterval vi)
    {
      // Matching uses ValueInterval.Equals, which is not overridden here, so only the same
      // instance matches.
      return InnerList.Contains(vi);
    }

    /// <summary>
    /// Gets the index of a particular item, if it is in the list.
    /// </summary>
    public int IndexOf(ValueInterval vi)
    {
      return InnerList.IndexOf(vi);
    }

    /// <summary>
    /// Removes a ValueInterval from ValueIntervals.
    /// </summary>
    public void Remove(ValueInterval vi)
    {
      // Removes the first matching instance directly from InnerList, bypassing the OnRemove hooks.
      // Nothing happens if the instance is absent.
      InnerList.Remove(vi);
    }

    /// <summary>
    /// CopyTo method to copy content of collection to specified array.
    /// </summary>
    public void CopyTo(ValueInterval[] array, int index)
    {
      // Copies through ArrayList.CopyTo, which throws if the array is too small for the items from
      // the given index on.
      InnerList.CopyTo(array, index);
    }
  }

  /// <summary>
  /// Class that defines validation settings.
  /// </summary>
  [TypeConverter(typeof(GenericInheritConverter))]
  public class PostValidation : MarshalByRefObject, IDisposable, IComparerProvider
  {
    private PostValidationTypeEnum pvValidation;
    private ValueIntervalCollection pvIntervals;
    private IValueComparer pvValidator;
    /// <summary>
    /// Called by Validate in PostValidatingEvent mode to decide whether the value passes.
    /// </summary>
    private PostValidationHandler pvPostValidationBlister;
    /// <summary>
    /// Called after a successful validation in either mode. It is never called on failure.
    /// </summary>
    private PostValidationHandler pvAfterPostValidationBlister;
    private bool pvCaseSensitive;
    /// <summary>
    /// The host control. It supplies the culture for conversion and comparison and the values of
    /// settings that are inherited.
    /// </summary>
    private IInputBehavior pvControlInherit;

    /// <summary>
    /// Gets the type of the values used in validation.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Type ItemType
    {
      get{return this.itemType;}
    }

    /// <summary>
    /// The element type shared by Values, ValuesExcluded and the intervals. It starts as string and
    /// only SetItemType changes it.
    /// </summary>
    internal System.Type itemType = typeof(string);
    private bool pvAllowDbNull = true;
    private Array pvValues = Array.CreateInstance(typeof(string), 0);
    /// <summary>
    /// Together with the two hashtables that follow, this stores the value sets of earlier item
    /// types, keyed by Type, so that a temporary type switch can be undone.
    /// </summary>
    private Hashtable pvValuesByType = new Hashtable();
    private Array pvValuesExcluded = Array.CreateInstance(typeof(string), 0);
    private Hashtable pvValuesExcludedByType = new Hashtable();
    private Hashtable pvIntervalsByType = new Hashtable();
    private PostValidationInheritFlags pvInherit = PostValidationInheritFlags.All;
    private string pvErrorMessage = "";

    /// <summary>
    /// Constructor of PostValidation class.
    /// </summary>
    internal PostValidation(Control control, PostValidationHandler pVBlister, PostValidationHandler pVHlister)
    {
      // Any control that does not implement IInputBehavior is rejected before any field is set.
      if (!(control is IInputBehavior))
      {
        throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
      }
      // The Inherit setter consults this validator to decide whether to accept a new flag value.
      // GetComparer also returns it.
      this.pvValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");

      this.pvControlInherit = (IInputBehavior) control;
      // The collection starts with the string type to match the initial itemType.
      this.pvIntervals = new ValueIntervalCollection(this.pvControlInherit, typeof(string));
      this.pvPostValidationBlister = pVBlister;
      this.pvAfterPostValidationBlister = pVHlister;
    }

    #region IDisposable Members

    void System.IDisposable.Dispose()
    {
    }

    #endregion

    #region IComparerProvider Members

    /// <summary>
    /// The property name is ignored, so every property gets the same comparer.
    /// </summary>
    IValueComparer IComparerProvider.GetComparer(string propertyName)
    {
      return this.pvValidator;
    }

    #endregion

    /// <summary>
    /// Works on clones, so the source collection keeps its original bounds. Add stamps each clone
    /// with the new type, which converts its bounds, and a failed conversion throws out of this
    /// method.
    /// </summary>
    private ValueIntervalCollection CloneIntervals(ValueIntervalCollection source, System.Type type)
    {
      ValueIntervalCollection res = new ValueIntervalCollection(this.pvControlInherit, type);
      foreach (ValueInterval vi in source)
      {
        res.Add((ValueInterval) ((ICloneable) vi).Clone());
      }
      return res;
    }

    /// <summary>
    /// A temporary switch stores the current sets under the old type and restores or creates the
    /// sets for the new one. For example, switching from string with Values ["a"] to int stores
    /// ["a"], and switching back to string brings ["a"] back from the table. A permanent switch
    /// converts the sets in place and stores nothing.
    /// </summary>
    internal void SetItemType(System.Type itemType, bool permanently)
    {
      if (itemType != this.itemType)
      {
        if (!permanently)
        {
          this.pvValuesByType[this.itemType] = this.pvValues;
          this.pvValuesExcludedByType[this.itemType] = this.pvValuesExcluded;
          this.pvIntervalsByType[this.itemType] = this.pvIntervals;

          // When no sets are stored for the new type, empty arrays of that type are created, so
          // the two value lists start empty for a type seen for the first time.
          this.pvValues = this.pvValuesByType[itemType] as Array;
          if (this.pvValues == null)
          {
            this.pvValues = Array.CreateInstance(itemType, 0);
          }
          this.pvValuesExcluded = this.pvValuesExcludedByType[itemType] as Array;
          if (this.pvValuesExcluded == null)
          {
            this.pvValuesExcluded = Array.CreateInstance(itemType, 0);
          }
          if (this.pvIntervals != null && this.pvIntervalsByType[itemType] == null)
          {
            // A copy of the intervals is converted, so the stashed collection keeps its bounds; if
            // conversion fails, an empty collection is created below.
            try
            {
              this.pvIntervals = CloneIntervals(this.pvIntervals, itemType);
            }
            catch
            {
              this.pvIntervals = null;
            }
          }
          else
          {
            // A collection stored earlier for this type is restored as it was, without any
            // conversion.
            this.pvIntervals = this.pvIntervalsByType[itemType] as ValueIntervalCollection;
          }
          if (this.pvIntervals == null)
          {
            this.pvIntervals = new ValueIntervalCollection(this.pvControlInherit, itemType);
          }
        }
        else
        {
          // Arrays are replaced only when they are empty. A non-empty array keeps its existing
          // element type and its items.
          if (this.pvValues.GetLength(0) == 0)
          {
            this.pvValues = Array.CreateInstance(itemType, 0);
          }
          if (this.pvValuesExcluded.GetLength(0) == 0)
          {
            this.pvValuesExcluded = Array.CreateInstance(itemType, 0);
          }
          // The intervals are converted in place. If this throws, itemType below is not updated.
          this.pvIntervals.SetItemType(itemType);
        }
        this.itemType = itemType;
      }
    }

    /// <summary> 
    /// Used to select the way of validation.
    /// </summary>
    [C1Description("PostValidation.Validation", "Validation method.")]
    [DefaultValue(PostValidationTypeEnum.ValuesAndIntervals)]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true)]
    public PostValidationTypeEnum Validation
    {
      get{return this.pvValidation;}
      set{this.pvValidation = value;}
    }

    /// <summary> 
    /// Used to select whether DBNull input is allowed. 
    /// </summary>
    [C1Description("PostValidation.AllowDbNull", "Determines whether it is possible to enter DbNull value in the control.")]
    [DefaultValue(true)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public bool AllowDbNull
    {
      get{return this.pvAllowDbNull;}
      set{this.pvAllowDbNull = value;}
    }

    /// <summary> 
    /// Used to select the inherit flags for postvalidation properties from InputBase properties.
    /// </summary> 
    [C1Description("PostValidation.Inherit", "Manages inheritance of the PostValidation properties from the host control properties.")]
    [DefaultValue(PostValidationInheritFlags.All)] // all inheritance
    [ParenthesizePropertyName(true)]
    [RefreshProperties(RefreshProperties.All)]
    [Browsable(false)]
    [Localizable(true)]
    public PostValidationInheritFlags Inherit
    {
      get{return this.pvInherit;}
      set
      {
        // The new flags are stored only when the validator's Compare returns true. Otherwise the
        // assignment is silently ignored.
        if (this.pvValidator.Compare(this.pvInherit, value))
        {
          this.pvInherit = value;
        }
      }
    }

    /// <summary> 
    /// Set if the comparison is case-sensitive.
    /// </summary>
    [C1Description("PostValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true)]
    public bool CaseSensitive
    {
      // While the CaseSensitive flag is set in Inherit, the value is read from the host control
      // and the stored field is ignored.
      get{return (this.pvInherit & PostValidationInheritFlags.CaseSensitive) != 0 ? this.pvControlInherit.IsReadOnlyMode() : this.pvCaseSensitive;}
      set
      {
        // Any assignment, even one with the current value, clears the inherit flag, and from then
        // on the stored value is used.
        this.pvCaseSensitive = value;
        // remove CaseSensitive from Inherit
        this.pvInherit &= ~PostValidationInheritFlags.CaseSensitive;
      }
    }
    /// <summary>
    /// Serializes CaseSensitive property.
    /// </summary>
    /// <returns></returns>
    protected bool ShouldSerializeCaseSensitive()
    {
      // Serialized only when the setting is not inherited and the stored value differs from the
      // host's value.
      return 
        (this.pvInherit & PostValidationInheritFlags.CaseSensitive) == 0 && 
        this.pvCaseSensitive != this.pvControlInherit.IsReadOnlyMode();
    }

    /// <summary>
    /// Resets to inheritance all post validation settings connected with case sensitiveness.
    /// </summary>
    protected void ResetCaseSensitive()
    {
      // Copies the host's current value into the field, then turns inheritance back on.
      this.pvCaseSensitive = this.pvControlInherit.IsReadOnlyMode();
      this.pvInherit |= PostValidationInheritFlags.CaseSensitive;
    }

    /// <summary>
    /// Error message shown in the standard message box and/or in the exception. 
    /// </summary>
    [C1Description("PostValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [Localizable(true)]
    public string ErrorMessage
    {
      // While the ErrorMessage flag is set, the getter returns the host's GetNullText() result
      // instead of the stored text.
      get{return (this.pvInherit & PostValidationInheritFlags.ErrorMessage) != 0 ? this.pvControlInherit.GetNullText() : this.pvErrorMessage;}
      set
      {
        // A null message is stored as an empty string, so the serialization check below can call
        // Equals without a null check.
        this.pvErrorMessage = value != null ? value : "";

        // remove ErrorMessage from Inherit
        this.pvInherit &= ~PostValidationInheritFlags.ErrorMessage;
      }
    }
    /// <summary>
    /// Serializes ErrorMessage property.
    /// </summary>
    /// <returns></returns>
    protected bool ShouldSerializeErrorMessage()
    {
      return (this.pvInherit & PostValidationInheritFlags.ErrorMessage) == 0 && !this.pvErrorMessage.Equals("");
    }

    /// <summary>
    /// Resets to inheritance all post validation settings connected with error message string.
    /// </summary>
    protected void ResetErrorMessage()
    {
      this.pvErrorMessage = "";
      this.pvInherit |= PostValidationInheritFlags.ErrorMessage;
    }

    /// <summary> 
    /// Used to define the allowed values. 
    /// </summary>
    [C1Description("PostValidation.Values", "Predefined values used for matching the input value.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Localizable(true)]
    [Editor(typeof(MultitypeArrayEditor), typeof(UITypeEditor))]
    public Array Values
    {
      // The array is stored as given, without any conversion. In the string branch its elements
      // are cast to string, and in other branches they are passed to the value's CompareTo.
      get{return this.pvValues;}
      set{this.pvValues = value;}
    }
    /// <summary>
    /// Serializes the Values property.
    /// </summary>
    /// <returns>If exists Values greater then 0.</returns>
    protected bool ShouldSerializeValues()
    {
      return this.pvValues.GetLength(0) > 0;
    }

    /// <summary> 
    /// Used to define the values that are not permitted. 
    /// </summary>
    [C1Description("PostValidation.ValuesExcluded", "List of values that are not permitted as input value.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Localizable(true)]
    [Editor(typeof(MultitypeArrayEditor), typeof(UITypeEditor))]
    public Array ValuesExcluded
    {
      get{return this.pvValuesExcluded;}
      set{this.pvValuesExcluded = value;}
    }

    /// <summary>
    /// Serializes the ValuesExcluded property.
    /// </summary>
    /// <returns>If exists Values greater then 0.</returns>
    protected bool ShouldSerializeValuesExcluded()
    {
      return this.pvValuesExcluded.GetLength(0) > 0;
    }

    /// <summary> 
    /// Used to define the allowed intervals.
    /// </summary>
    [C1Description("PostValidation.Intervals", "Collection of intervals. The input value must belong to one of these intervals.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Localizable(true)]
    public ValueIntervalCollection Intervals
    {
      // The property is read-only, but a temporary SetItemType replaces the collection, so a
      // reference taken earlier may no longer be the active one.
      get{return this.pvIntervals;}
    }

    /// <summary>
    /// Serializes the Intervals property.
    /// </summary>
    /// <returns>If exists Intervals greater then 0.</returns>
    protected bool ShouldSerializeIntervals()
    {
      return this.pvIntervals.Count > 0;
    }

    /// <summary>
    /// Resets all post validation settings.
    /// </summary>
    public void Reset()
    {
      // Only the active settings are reset. The sets stored per type stay in their hashtables and
      // come back on a later temporary type switch.
      this.pvInherit = PostValidationInheritFlags.All;
      this.pvAllowDbNull = true;
      this.pvValidation = PostValidationTypeEnum.ValuesAndIntervals;
      this.pvValues = Array.CreateInstance(this.itemType, 0);
      this.pvValuesExcluded = Array.CreateInstance(this.itemType, 0);
      // The collection and the value arrays keep the current item type.
      this.pvIntervals.Clear();
      this.pvErrorMessage = "";
      // Set to false directly. The restored Inherit flag makes the getter return the host's value
      // anyway.
      this.pvCaseSensitive = false;
    }

    /// <summary>
    /// Checks if a string is valid according to the values and intervals.
    /// </summary>
    /// <returns>Result of validating.</returns>
    public bool ValidateValuesAndIntervals(object value, ErrorInfo errorInfo)
    {
      // A null or DBNull value fails only when AllowDbNull is false. Otherwise it passes without
      // any list being checked. Each message here is written only if errorInfo has no message yet,
      // so an earlier message is kept.
      if (TextHelper.IsNullOrDBNull(value))
      {
        if (!this.pvAllowDbNull)
        {
          if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
            errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
          return false;
        }

        return this.pvAllowDbNull;
      }

      IComparable comparableValue = null;
      string stringValue = null;
      // Read once through the property, so an inherited setting is taken from the host. It affects
      // only string comparisons.
      CompareOptions compareOptions = (this.CaseSensitive) ? CompareOptions.None : CompareOptions.IgnoreCase;
      CompareInfo cInfo = null;    
      
      if (this.itemType != typeof(string))
      {
        // An item type without IComparable cannot be compared, so the value passes only when all
        // three lists are empty.
        if (this.itemType.GetInterface("IComparable") == null)
        {
          return (this.pvValues.GetLength(0) == 0 && this.pvValuesExcluded.GetLength(0) == 0 && this.pvIntervals.Count == 0);
        }
        try
        {
          // Only FormatException and OverflowException are caught, so other conversion failures
          // such as InvalidCastException propagate to the caller.
          comparableValue = (IComparable) Convert.ChangeType(value, this.itemType, this.pvControlInherit.GetCulture());
        }
        catch (Exception e) when (e is FormatException || e is OverflowException)
        {
          if(errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
            errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;
          return false;
        }
      }
      else
      {
        // In the string branch any value is accepted through ToString and compared with the host
        // culture's CompareInfo.
        stringValue = value.ToString();        
        cInfo = this.pvControlInherit.GetCulture().CompareInfo;
      }

      // Excluded values are checked first and take priority. A value listed in both Values and
      // ValuesExcluded is rejected. Null and DBNull entries are skipped.
      bool isValueWithin = false;
      int excLength = this.pvValuesExcluded.GetLength(0);
      object excObj;
      if (this.itemType != typeof(string))
      {
        for (int i = 0; i < excLength; i++)
        {
          excObj = this.pvValuesExcluded.GetValue(i);
          if (!TextHelper.IsNullOrDBNull(excObj) && comparableValue.CompareTo(excObj) == 0)
          {
            isValueWithin = true;
            break;
          }
        }
      }
      else
      {
        for (int i = 0; i < excLength; i++)
        {
          excObj = this.pvValuesExcluded.GetValue(i);
          // When the comparison is not case-sensitive, IgnoreCase makes "ABC" equal "abc", so
          // either form of an excluded string is rejected.
          if (!TextHelper.IsNullOrDBNull(excObj) && cInfo.Compare(stringValue, (string) excObj, compareOptions) == 0)
          {
            isValueWithin = true;
            break;
          }
        }
      }

      if (isValueWithin)
      {
        if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
            errorInfo.ErrorMessage = GaldaZoStrings.errForbiddenValue;
        return false;
      }

      int valuesLength = this.pvValues.GetLength(0);
      int intervLength = this.pvIntervals.Count;

      // With no allowed values and no intervals, any value that is not excluded passes.
      if (valuesLength == 0 && intervLength == 0)
      {
        return true;
      }
      // The value passes if it equals any allowed value or falls inside any single interval. A
      // missing bound leaves that side open, so an interval with no bounds accepts everything.
      if (this.itemType != typeof(string))
      {
        for (int i = 0; i < valuesLength; i++)
        {
          object obj = this.pvValues.GetValue(i);
          if (!TextHelper.IsNullOrDBNull(obj) && comparableValue.CompareTo(obj) == 0)
          {
            return true;
          }
        }

        for (int i = 0; i < this.pvIntervals.Count; i++)
        {
          ValueInterval interval = this.pvIntervals[i];
          int result;
          if (interval.UseMinValue)
          {
            result = comparableValue.CompareTo(interval.MinValue);
            // For example, with Min 1 and IncludeMin false, the value 1 gives a result of 0 and
            // skips this interval, while 2 continues on to the upper-bound check.
            if (result < 0 || (!interval.IncludeMin && result == 0))
              continue;
          }
          if (interval.UseMaxValue)
          {
            result = comparableValue.CompareTo(interval.MaxValue);
            // For example, with Max 10 and IncludeMax true, the value 10 gives 0 and stays in the
            // interval, while 11 gives a positive result and moves on to the next interval.
            if (result > 0 || (!interval.IncludeMax && result == 0))
              continue;
          }

          return true;
        }
      }
      else
      {
        for (int i = 0; i < valuesLength; i++)
        {
          object obj = this.pvValues.GetValue(i);
          if (!TextHelper.IsNullOrDBNull(obj) && cInfo.Compare(stringValue, (string) obj, compareOptions) == 0)
          {
            return true;
          }
        }

        for (int i = 0; i < this.pvIntervals.Count; i++)
        {
          ValueInterval interval = this.pvIntervals[i];
          int result;
          if (interval.UseMinValue)
          {
            // The ordering is culture text order, not numeric order. For example, with bounds "1"
            // and "5", the value "10" sorts after "1" and before "5", so it passes.
            result = cInfo.Compare(stringValue, (string) interval.MinValue, compareOptions);
            if (result < 0 || (!interval.IncludeMin && result == 0))
              continue;
          }
          if (interval.UseMaxValue)
          {
            result = cInfo.Compare(stringValue, (string) interval.MaxValue, compareOptions);
            if (result > 0 || (!interval.IncludeMax && result == 0))
              continue;
          }

          return true;
        }
      }
      // Reached only when there are allowed values or intervals and none of them matched.
      if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
        errorInfo.ErrorMessage = GaldaZoStrings.errValuesIntervalsError;

      return false;
    }

    /// <summary>
    /// Checks if a string is valid according to POST validation settings.
    /// </summary>
    /// <returns>Result of validating.</returns>
    public bool Validate(object value, ErrorInfo errorInfo)
    {
      // In any mode other than the two cases below, res stays false and the value fails with the
      // generic message.
      bool res = false;
      switch (this.pvValidation)
      {
        case PostValidationTypeEnum.ValuesAndIntervals:
          res = ValidateValuesAndIntervals(value, errorInfo);
          break;
        case PostValidationTypeEnum.PostValidatingEvent:
          PostValidationEventArgs e = new PostValidationEventArgs(value, this, errorInfo);
          // Only DBNull is marked as failed in advance. A null reference is passed to the handler
          // unmarked. The handler still runs and may set Succeeded back to true.
          if (value is DBNull && !AllowDbNull)
          {
            if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
              errorInfo.ErrorMessage = GaldaZoStrings.errDbNullNotAllowed;
            e.Succeeded = false;
          }          
          // Success is whatever Succeeded holds after the handler returns, and only then is the
          // after-validation handler called, with the same event args.
          this.pvPostValidationBlister(e);
          if( e.Succeeded)
            this.pvAfterPostValidationBlister(e);
          else if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
              errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
          // Returns directly, so the shared code below runs only in ValuesAndIntervals mode.
          return e.Succeeded;
      }

      if (res)
      {
        // The after-validation handler gets new event args with Succeeded at its default of true.
        this.pvAfterPostValidationBlister(new PostValidationEventArgs(value, this, errorInfo));
      }
      else if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
        errorInfo.ErrorMessage = GaldaZoStrings.errPostValidationError;
            
      return res;
    }
  }
}
