using System.ComponentModel;
using System.Drawing;
using C1.FlexMap;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines the marker element that can be displayed at the C1Map along with geopolygons showing the fact or specifying geographical points.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Marker : NotifyObject, ICustomShapeHolder
  {
    #region Constructors & Fields
    private const MarkerShape DefShape = MarkerShape.None;
    private const LabelPosition DefLabelPosition = LabelPosition.Center;
    private static readonly SizeF DefaultSize = new SizeF(10, 10);
    private string _caption = string.Empty;
    private MarkerShape _shape = DefShape;
    private LabelPosition _labelPosition = DefLabelPosition;
    private SizeF _size = DefaultSize;
    /// <summary>
    /// No custom shape is set by default.
    /// </summary>
    private CustomShape _customShape;

    /// <summary>
    /// Initializes a new instance of the <see cref="Marker"/> class.
    /// </summary>
    public Marker()
    {
    }
    #endregion
    #region Public properties

    /// <summary>
    /// Gets or sets the caption of this marker.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Marker.Caption", "Gets or sets the caption of this marker.")]
    [NotifyParentProperty(true)]
    [DefaultValue("")]
    public string Caption
    {
      get { return _caption; }
      set
      {
        if (_caption == value) return;
        _caption = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the shape of this marker.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Marker.Shape", "Gets or sets the shape of this marker.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefShape)]
    public MarkerShape Shape
    {
      get { return _shape; }
      set
      {
        if (_shape == value) return;
        _shape = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the custom shape if <see cref="Shape"/> property is <see cref="MarkerShape.Custom"/>.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Marker.CustomShape", "Gets or sets the custom shape if Shape property is Custom.")]
    [NotifyParentProperty(true)]
    [TypeConverter("C1.Win.Map.Design.CustomShapeConverter, C1.Win.Map.4.Design")]
    public CustomShape CustomShape
    {
      get { return _customShape; }
      set
      {
        // The previous shape is detached so it stops notifying this marker, and the new one is
        // attached.
        if (_customShape == value) return;
        if (_customShape != null) _customShape.SetNotify(null);
        _customShape = value;
        if (_customShape != null) _customShape.SetNotify(this);
        // Replacing the custom shape notifies only while Shape is Custom; otherwise the swap is
        // silent.
        if (_shape == MarkerShape.Custom) NotifyChanges();
      }
    }
    private bool ShouldSerializeCustomShape()
    {
      // Any non-null custom shape is saved, even when Shape is not Custom.
      return _customShape != null;
    }
    private void ResetCustomShape()
    {
      this.CustomShape = null;
    }

    /// <summary>
    /// Gets or sets the label position relatively to the marker.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("Marker.LabelPosition", "Gets or sets the label position relatively to the marker.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefLabelPosition)]
    public LabelPosition LabelPosition
    {
      get { return _labelPosition; }
      set
      {
        if (_labelPosition == value) return;
        _labelPosition = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the size of the marker shape.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("Marker.Size", "Gets or sets the size of the marker shape.")]
    [NotifyParentProperty(true)]
    public SizeF Size
    {
      get { return _size; }
      set
      {
        if (_size == value) return;
        _size = value;
        NotifyChanges();
      }
    }
    private bool ShouldSerializeSize()
    {
      return _size != DefaultSize;
    }

    private void ResetSize()
    {
      this.Size = DefaultSize;
    }
    #endregion

    #region Internals

    internal virtual bool ShouldSerialize()
    {
      // A null caption counts as the default, the same as an empty one.
      return 
        _shape != DefShape || 
        _labelPosition != DefLabelPosition ||
        !string.IsNullOrEmpty(_caption) ||
        ShouldSerializeSize()||
        ShouldSerializeCustomShape();
    }

    internal virtual void Reset()
    {
      // Shape, label position and caption are reset through the fields without notification. Size
      // and CustomShape go through their setters.
      _shape = DefShape;
      _labelPosition = DefLabelPosition;
      _caption = string.Empty;
      ResetSize();
      ResetCustomShape();
    }
    #endregion
  }
}
