/*
 * Defines a 3D chart axis and the value-label collection it owns. Chart3DAxis adds annotation
 * method, position and rotation, a major grid and value labels on top of ChartAxis. Changes to the
 * grid or to the label collection are raised again as changes of the axis's own MajorGrid or
 * ValueLabels property. The label collection enforces single ownership by setting each label's
 * Parent on insert and clearing it on remove. Default checks, copying and the serialization props
 * table all cover the same five settings.
 */
using System;
using System.ComponentModel;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.VeldeRix;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
  #region Chart3DValueLabels, Chart3DValueLabel
  /// <summary>
  /// Represents a collection of chart value labels.
  /// </summary>
  public class ChartValueLabelsCollection : ChartObjectCollection<ChartValueLabel>
  {

    /// <summary>
    /// Takes an untyped object, so anything other than a ChartValueLabel throws
    /// InvalidCastException before InternalAdd is reached.
    /// </summary>
    internal override void SerializeAdd(object obj)
    {
      var label = (ChartValueLabel)obj;
      InternalAdd(label);
    }

    internal override void OnInsertComplete(int index, ChartValueLabel label)
    {
      // A label can belong to only one collection. A label whose Parent is already set is rejected
      // before the base insert runs.
      if (label.Parent != null)
        throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "Chart3DValueLabel"));
      base.OnInsertComplete(index, label);
      // Parent is set only after the base insert has completed.
      label.Parent = this;
    }

    internal override void OnRemove(int index, ChartValueLabel label)
    {
      // Parent is reset so the removed label passes the ownership check if it is added again, here
      // or to another collection.
      base.OnRemove(index, label);
      label.Parent = null;
    }

    internal override void OnClear()
    {
      base.OnClear();
      foreach (var label in this)
        label.Parent = null;
    }


    #region IC1ArrayList
    /// <summary>
    /// Adds a specified chart value label to the collection.
    /// </summary>
    /// <param name="label">The <see cref="ChartValueLabel"/> to be added.</param>
    public void Add(ChartValueLabel label)
    {
      InternalAdd(label);
    }

    /// <summary>
    /// Creates and adds a new chart value label to the collection.
    /// </summary>
    /// <returns>The created and added <see cref="ChartValueLabel"/>.</returns>
    public ChartValueLabel AddNewLabel()
    {
      var label = new ChartValueLabel();
      Add(label);
      return label;
    }

    /// <summary>
    /// Removes the <see cref="ChartValueLabel"/> from the specified index from the collection of <see cref="ChartValueLabel"/>.
    /// </summary>
    /// <param name="index">The zero-based index of the label to remove.</param>
    public void RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes the first occurrence of a specific <see cref="ChartValueLabel"/> from a <see cref="ChartValueLabelsCollection"/>.
    /// </summary>
    /// <param name="label">The <see cref="ChartValueLabel"/> to remove.</param>
    public void Remove(ChartValueLabel label)
    {
      // IndexOf returns -1 for a label that is not in the collection, so Remove does nothing in
      // that case rather than throwing.
      int index = IndexOf(label);
      if (index >= 0)
        RemoveAt(index);
    }

    /// <summary>
    /// Removes all labels from the <see cref="ChartValueLabelsCollection"/>.
    /// </summary>
    public void Clear()
    {
      InternalClear();
    }

    #endregion
  }

  #endregion

  /// <summary>
  /// Represents a 3D-chart axis.
  /// </summary>
  public class Chart3DAxis : ChartAxis
  {
    const string c_AnnoMethod = "AnnoMethod";
    const string c_AnnoPosition = "AnnoPosition";
    const string c_AnnoRotated = "AnnoRotated";
    const string c_MajorGrid = "MajorGrid";
    const string c_ValueLabels = "ValueLabels";

    const Chart3DAnnotationMethod c_DefAnnoMethod = Chart3DAnnotationMethod.Auto;
    const Chart3DAnnoPosition c_DefAnnoPosition = Chart3DAnnoPosition.Both;
    const bool c_DefAnnoRotated = false;

    Chart3DAnnotationMethod _annoMethod = Chart3DAnnotationMethod.Auto;
    Chart3DAnnoPosition _annoPosition;
    bool _annoRotated;
    Chart3DGridLines _majorGrid;
    ChartValueLabelsCollection _valueLabels;

    Chart3DArea _area;

    /// <summary>
    /// The area must already have its Chart set, because it is passed to the base constructor.
    /// Chart3DArea.Init meets this by assigning the chart before creating the axes.
    /// </summary>
    internal Chart3DAxis(Chart3DArea area, ChartAxisId axisId)
      : base(area.Chart, axisId)
    {
      _area = area;
      Init();
    }

    void Init()
    {
      // The grid and the label collection are created once and only filled in place afterwards,
      // which keeps the handlers below attached.
      _majorGrid = new Chart3DGridLines();
      _valueLabels = new ChartValueLabelsCollection();

      _majorGrid.PropertyChanged += (s, e) => OnPropertyChanged(c_MajorGrid);
      // Any collection change to the labels surfaces as a ValueLabels property change on the axis.
      _valueLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ValueLabels);
    }

    /// <summary>
    /// Gets or sets the annotation method of the axis.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DAxis.AnnoMethod", "The annotation method of the axis.")]
    [DefaultValue(Chart3DAnnotationMethod.Auto)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DAnnotationMethod AnnoMethod
    {
      get { return _annoMethod; }
      set
      {
        // Assigning the current value returns early, so no change notification is raised.
        if (_annoMethod == value)
          return;
        _annoMethod = value;
        OnPropertyChanged(c_AnnoMethod);
      }
    }


    /// <summary>
    /// Gets or sets the position of the axis annotation and text.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DAxis.AnnoPosition", "Gets or sets the position of the axis annotation and text.")]
    [DefaultValue(Chart3DAnnoPosition.Both)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DAnnoPosition AnnoPosition
    {
      get { return _annoPosition; }
      set
      {
        if (_annoPosition == value)
          return;
        _annoPosition = value;
        OnPropertyChanged(c_AnnoPosition);
      }
    }


    /// <summary>
    /// Specifies whether annotation is rotated.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DAxis.AnnoRotated", "Specifies whether annotation is rotated.")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool AnnoRotated
    {
      get { return _annoRotated; }
      set
      {
        if (_annoRotated == value)
          return;
        _annoRotated = value;
        OnPropertyChanged(c_AnnoRotated);
      }
    }

    /// <summary>
    /// Specifies the major grid lines appearance.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DAxis.MajorGrid", "Specifies the major grid lines appearance.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DGridLines MajorGrid
    {
      get { return _majorGrid; }
    }

    bool ShouldSerializeMajorGrid()
    {
      return !_majorGrid.IsDefault;
    }

    /// <summary>
    /// Gets the labels collection for this axis.
    /// </summary>
    [C1Description(typeof(AttrStrings), "Chart3DAxis.ValueLabels", "The labels collection for this axis.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartValueLabelsCollection ValueLabels
    {
      get { return _valueLabels; }
    }

    /// <summary>
    /// Value labels count as non-default as soon as the collection holds one label. The labels'
    /// contents are not inspected.
    /// </summary>
    bool ShouldSerializeValueLabels()
    {
      return _valueLabels.Count > 0;
    }

    internal override bool IsDefault
    {
      get
      {
        // Compares against Auto, Both and false, the same values the props table writers pass as
        // defaults. Change them together to keep the two consistent.
        return base.IsDefault &&
          _annoMethod == Chart3DAnnotationMethod.Auto &&
          _annoPosition == Chart3DAnnoPosition.Both &&
          _annoRotated == false &&
          _majorGrid.IsDefault &&
          !ShouldSerializeValueLabels();
      }
    }

    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);
      var a = source as Chart3DAxis;
      if (a == null) return;

      // Fields are assigned directly rather than through the setters, so these three copies raise
      // no change notification of their own.
      _annoMethod = a._annoMethod;
      _annoPosition = a._annoPosition;
      _annoRotated = a._annoRotated;
      _majorGrid.AssignFrom(a._majorGrid);
      // The grid and labels are copied into the existing instances, keeping the Init handlers
      // attached.
      _valueLabels.AssignFrom(a._valueLabels);
    }

    #region Serialization

    sealed class PropsTable : ChartAxis.PropsTable<Chart3DAxis>
    {
      public PropsTable()
      {
        // Readers assign the backing fields directly and bypass the setters, so loading raises no
        // AnnoMethod, AnnoPosition or AnnoRotated notification.
        RegisterProp(Chart3DAxis.c_AnnoMethod,
          (w, o) => w.WriteEnum(Chart3DAxis.c_AnnoMethod, o._annoMethod, Chart3DAnnotationMethod.Auto),
          (r, o) => o._annoMethod = r.ReadEnum<Chart3DAnnotationMethod>());

        RegisterProp(Chart3DAxis.c_AnnoPosition,
          (w, o) => w.WriteEnum(Chart3DAxis.c_AnnoPosition, o._annoPosition, Chart3DAnnoPosition.Both),
          (r, o) => o._annoPosition = r.ReadEnum<Chart3DAnnoPosition>());

        RegisterProp(Chart3DAxis.c_AnnoRotated,
          (w, o) => w.WriteBool(Chart3DAxis.c_AnnoRotated, o._annoRotated, false),
          (r, o) => o._annoRotated = r.ReadBool());

        RegisterProp(Chart3DAxis.c_MajorGrid,
          (w, o) => { if (o.ShouldSerializeMajorGrid()) w.WriteObject(Chart3DAxis.c_MajorGrid, o._majorGrid, false, false); },
          (r, o) => r.ReadObject(o._majorGrid, null));

        // The collection is written only when it holds at least one label. On read, items go into
        // the existing collection, whose CollectionChanged handler stays attached.
        RegisterProp(Chart3DAxis.c_ValueLabels,
          (w, o) => { if (o.ShouldSerializeValueLabels()) w.WriteCollection(Chart3DAxis.c_ValueLabels, o._valueLabels, false, false, false, true); },
          (r, o) => r.ReadCollection(o._valueLabels, null));
      }
    }

    static readonly PropsTable s_PropsTable = new PropsTable();

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #endregion
  }
}
