using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Web.UI.Controls.C1Gauge;
using System.Web.UI;

namespace C1.Shared.Design.C1Gauge
{
  /// <summary>
  /// Represents a collection of shapes, which can be rotated, like hands of watch.
  /// </summary>
  internal class C1GaugeMarks : C1GaugeScaleDecorator, ICustomShapeOwner, IGaugeBrushOwner, IGaugeElementOwner
  {
    private double _length = 14;
    private double _length2 = double.NaN;
    private double _shapeAngle;
    private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
    private double _orthogonalOffset;
    private bool _isRotated = true;
    private String _imageMapName = String.Empty;
    private bool _flipShape;
    private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;

    private C1GaugeCustomImage _customImage;
    private ValueImageCollection _valueImages;
    private C1GaugeCustomShape _customShape;
    private C1GaugeBorder _border;
    private C1GaugeFilling _filling;
    private C1GaugeGradient _gradient;

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the C1GaugeMarks class.
    /// </summary>
    public C1GaugeMarks()
    {
      _border = new C1GaugeBorder(this);
      _filling = new C1GaugeFilling(this);
      _gradient = new C1GaugeGradient(this);
      _customImage = new C1GaugeCustomImage(this);
      _valueImages = new ValueImageCollection(this);

      _customShape = new C1GaugeCustomShape(this);
      _customShape.LoadPredefinedShape(_shape);
    }
    #endregion //Constructors

    #region Other public functions
    internal override void Dispose()
    {
      _customImage.Dispose();
      _valueImages.ClearAndDispose();
      base.Dispose();
    }
    #endregion //Other public functions

    #region load/save
    internal override string GetXmlNodeName()
    {
      return "marks";
    }

    internal override void LoadAttributes(XmlNode node)
    {
      // Load inherited properties
      base.LoadAttributes(node);

      // Load marks properties according DTD
      Length = XmlUtil.Read(node, "length", 14.0);
      Length2 = XmlUtil.Read(node, "length2", Double.NaN);
      ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0.0);
      string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
      if (s.Length > 0)
        OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
      else
        OrthogonalAlignment = C1GaugeAlignment.Center;
      OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
      IsRotated = XmlUtil.Read(node, "isRotated", true);
      ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
      FlipShape = XmlUtil.Read(node, "flipShape", false);
      s = XmlUtil.Read(node, "shape", string.Empty);
      if (s.Length > 0)
        Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
      else
        Shape = C1GaugeMarkShape.Rectangle;
      // A custom shape's width comes from its own element, so the width attribute is read only for
      // predefined shapes. Shape must be set first, because setting it reloads the geometry and
      // would overwrite Width.
      if (Shape != C1GaugeMarkShape.Custom)
      {
        Width = XmlUtil.Read(node, "width", 5.0);
      }
    }

    internal override void LoadElements(XmlNode node)
    {
      base.LoadElements(node);

      // The custom shape element is written only for Custom shapes, so it is read only then.
      if (Shape == C1GaugeMarkShape.Custom)
        CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
      Border.Load(XmlUtil.GetSubNode(node, "border"));
      Filling.Load(XmlUtil.GetSubNode(node, "filling"));
      Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
      CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
      // Existing value images are disposed before reloading, so a load replaces the collection
      // rather than adding to it.
      ValueImages.ClearAndDispose();
      foreach (XmlNode n in node.SelectNodes("valueImages/valueImage"))
      {
        // The image is added before it is loaded, so Load runs while the item already belongs to
        // the collection.
        C1GaugeValueImage t = new C1GaugeValueImage();
        ValueImages.Add(t);
        t.Load(n);
      }
    }

    internal override void SaveAttributes(XmlWriter writer)
    {
      base.SaveAttributes(writer);

      XmlUtil.Write(writer, "length", Length, 14.0);
      XmlUtil.Write(writer, "length2", Length2, Double.NaN);
      XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);
      // Defaults are omitted when writing. The matching Load methods restore the same defaults
      // when an attribute is absent.
      if (OrthogonalAlignment != C1GaugeAlignment.Center)
        writer.WriteAttributeString("orthogonalAlignment", 
          OrthogonalAlignment.ToString());
      XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);
      // IsRotated is written only when false on a radial gauge. Load defaults it to true.
      if (ShouldSerializeIsRotated())
        writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
      XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
      XmlUtil.Write(writer, "flipShape", FlipShape, false);
      if (Shape != C1GaugeMarkShape.Rectangle)
        writer.WriteAttributeString("shape", Shape.ToString());
      if (ShouldSerializeWidth())
        writer.WriteAttributeString("width", Width.ToString());
    }

    internal override void SaveElements(XmlWriter writer)
    {
      base.SaveElements(writer);

      if (ShouldSerializeCustomShape())
        CustomShape.Save(writer, "customShape");
      if (ShouldSerializeBorder())
        Border.Save(writer, "border");
      if (ShouldSerializeFilling())
        Filling.Save(writer, "filling");
      if (ShouldSerializeGradient())
        Gradient.Save(writer, "gradient");
      if (ShouldSerializeCustomImage())
        CustomImage.Save(writer, "customImage");
      if (ShouldSerializeValueImages())
      {
        writer.WriteStartElement("valueImages");
        foreach (C1GaugeValueImage vimage in ValueImages)
          vimage.Save(writer);
        writer.WriteEndElement();
      }
    }

    internal override void LoadViewAttributes(XmlNode node)
    {
      // Load inherited properties
      base.LoadViewAttributes(node);

      // Load marks properties according DTD
      Length = XmlUtil.Read(node, "length", 14.0);
      Length2 = XmlUtil.Read(node, "length2", Double.NaN);
      ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0.0);
      string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
      if (s.Length > 0)
        OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
      else
        OrthogonalAlignment = C1GaugeAlignment.Center;
      OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
      IsRotated = XmlUtil.Read(node, "isRotated", true);
      ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
      FlipShape = XmlUtil.Read(node, "flipShape", false);
      s = XmlUtil.Read(node, "shape", string.Empty);
      if (s.Length > 0)
        Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
      else
        Shape = C1GaugeMarkShape.Rectangle;
      if (Shape != C1GaugeMarkShape.Custom)
      {
        Width = XmlUtil.Read(node, "width", 5.0);
      }
    }

    internal override void LoadViewElements(XmlNode node)
    {
      base.LoadViewElements(node);

      if (Shape == C1GaugeMarkShape.Custom)
        CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
      Border.Load(XmlUtil.GetSubNode(node, "border"));
      Filling.Load(XmlUtil.GetSubNode(node, "filling"));
      Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
      CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

      // View data is matched to existing value images by view tag. Unmatched entries are ignored,
      // and no images are added or removed.
      foreach (XmlNode n in node.SelectNodes("valueImages/valueImageView"))
      {
        long vt = XmlUtil.ReadViewTag(n);
        C1GaugeValueImage image = this.ValueImages.SearchByViewTag(vt);
        if (image != null)
        {
          image.LoadView(n);
        }
      }
    }

    internal override void SaveViewAttributes(XmlWriter writer)
    {
      base.SaveViewAttributes(writer);

      XmlUtil.Write(writer, "length", Length, 14.0);
      XmlUtil.Write(writer, "length2", Length2, Double.NaN);
      XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);
      if (OrthogonalAlignment != C1GaugeAlignment.Center)
        writer.WriteAttributeString("orthogonalAlignment", 
          OrthogonalAlignment.ToString());
      XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);
      if (ShouldSerializeIsRotated())
        writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
      XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
      XmlUtil.Write(writer, "flipShape", FlipShape, false);
      if (Shape != C1GaugeMarkShape.Rectangle)
        writer.WriteAttributeString("shape", Shape.ToString());
      if (ShouldSerializeWidth())
        writer.WriteAttributeString("width", Width.ToString());
    }

    internal override void SaveViewElements(XmlWriter writer)
    {
      base.SaveViewElements(writer);

      if (ShouldSerializeCustomShape())
        CustomShape.Save(writer, "customShape");
      if (ShouldSerializeBorder())
        Border.Save(writer, "border");
      if (ShouldSerializeFilling())
        Filling.Save(writer, "filling");
      if (ShouldSerializeGradient())
        Gradient.Save(writer, "gradient");
      if (ShouldSerializeCustomImage())
        CustomImage.Save(writer, "customImage");
      if (ShouldSerializeValueImages())
      {
        writer.WriteStartElement("valueImages");
        foreach (C1GaugeValueImage vimage in ValueImages)
          vimage.SaveView(writer);
        writer.WriteEndElement();
      }
    }
    #endregion //load/save

    #region Other overridden stuff
    internal override C1GaugeDecorator CreateInstance()
    {
      return new C1GaugeMarks();
    }

    internal override void CopySettingsFrom(C1GaugeDecorator d)
    {
      base.CopySettingsFrom(d);

      C1GaugeMarks m = (C1GaugeMarks)d;

      // Fields are copied directly to avoid one Redraw per property. The Shape setter is also
      // bypassed, so the custom shape copied next is not reset.
      _length = m._length;
      _length2 = m._length2;
      _shapeAngle = m._shapeAngle;
      _orthogonalAlignment = m._orthogonalAlignment;
      _orthogonalOffset = m._orthogonalOffset;
      _isRotated = m._isRotated;
      _imageMapName = m._imageMapName;
      _flipShape = m._flipShape;
      _shape = m._shape;

      _customShape.CopySettingsFrom(m._customShape);
      _border.CopySettingsFrom(m._border);
      _filling.CopySettingsFrom(m._filling);
      _gradient.CopySettingsFrom(m._gradient);
      _customImage.CopySettingsFrom(m._customImage);

      // Value images are cloned, so the two objects do not share items.
      foreach (C1GaugeValueImage image in m._valueImages)
      {
        _valueImages.Add((C1GaugeValueImage)image.Clone());
      }
    }

    internal override bool IsPropertyBrowsable(string name)
    {
      // IsRotated is important for Radial Scale only
      if (name == "IsRotated" && Owner is C1LinearGauge)
        return false;

      // if ImageMapName is specified, then ValueImages are unavailable
      if (_imageMapName.Length > 0 )
      {
        if (name == "ValueImages")
          return false;
      }

      return base.IsPropertyBrowsable(name);
    }
    #endregion //Other overridden stuff

    #region Public properties
    // ICustomShapeOwner implementation
    bool ICustomShapeOwner.IsCustomShape
    {
      get { return Shape == C1GaugeMarkShape.Custom; }
      // Any assignment switches to the custom shape. The field is set directly, so the Shape
      // setter's reset of the custom shape is skipped and its current geometry is kept.
      set { _shape = C1GaugeMarkShape.Custom; }
    }
    bool ICustomShapeOwner.FlipShape
    {
      get { return FlipShape; }
    }
    C1GaugeFilling IGaugeBrushOwner.Filling
    {
      get { return Filling; }
    }
    C1GaugeGradient IGaugeBrushOwner.Gradient
    {
      get { return Gradient; }
    }

    /// <summary>
    /// Gets or sets a value indicating the length of marks along
    /// the direction of gauge axis.
    /// </summary>
    /// <remarks>
    /// The default value of Length is 14.
    /// </remarks>
    [DefaultValue(14.0)]
    public double Length
    {
      get { return _length; }
      set
      {
        if (_length != value)
        {
          // Rejects negative values and NaN, because NaN fails the >= test.
          if (!(value >= 0)) 
            return;
          _length = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the length of marks along
    /// the direction of gauge axis at the end of the scale.
    /// </summary>
    /// <remarks>
    /// Quite often the length of marks is to be changed along
    /// the scale, C1GaugeMarks.Length2 sets mark length at
    /// the end of scale, whereas usual Length property sets it at 
    /// the beginning. If Length2 is set to double.NaN, it is 
    /// supposed that the length of marks is constant along the
    /// whole scale and is set by Length. The default value of
    /// Length2 is double.NaN.
    /// </remarks>
    [DefaultValue(Double.NaN)]
    public double Length2
    {
      get { return _length2; }
      set
      {
        if (_length2 != value)
        {
          // NaN is allowed and means constant length. Only negative values are rejected.
          if (!double.IsNaN(value))
          {
            if (value < 0) 
              return;
          }
          _length2 = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the main shape angle of rotatable marks.
    /// </summary>
    /// <remarks>
    /// For linear gauges, the main angle of 0 corresponds to mark shape pointed rightwards 
    /// for horizontal linear gauge and upwards for vertical linear gauge. For radial gauges
    /// the angle of 0 corresponds to shapes that are directed from the center by the radius.
    /// </remarks>
    [DefaultValue(0.0)]
    public double ShapeAngle
    {
      get { return _shapeAngle; }
      set
      {
        if (_shapeAngle != value)
        {
          // NaN angles are ignored so marks never get a NaN transform.
          if (double.IsNaN(value))
            return;
          _shapeAngle = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating how to align marks along the scale direction.
    /// </summary>
    [DefaultValue(C1GaugeAlignment.Center)]
    public C1GaugeAlignment OrthogonalAlignment
    {
      get { return _orthogonalAlignment; }
      set
      {
        if (_orthogonalAlignment != value)
        {
          _orthogonalAlignment = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets an offset of marks relatively to their initial position.
    /// </summary>
    /// <remarks>
    /// Used for fine-tuning a layout of shapes in complex projects. Value defines an additional shift
    /// for each mark shape after its aligning to the scale.
    /// </remarks>
    [DefaultValue(0.0)]
    public double OrthogonalOffset
    {
      get { return _orthogonalOffset; }
      set
      {
        if (_orthogonalOffset != value)
        {
          if (double.IsNaN(value))
            return;
          _orthogonalOffset = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether each individual mark 
    /// should be rotated for the radial scale.
    /// </summary>
    /// <remarks>
    /// Sometimes it is necessary to have marks with constant orientation
    /// on gauge surface. In such case, this property must be set to false. 
    /// Default value is true.
    /// </remarks>
    public bool IsRotated
    {
      get { return _isRotated; }
      set
      {
        if (_isRotated != value)
        {
          _isRotated = value;
          Redraw();
        }
      }
    }
    /// <summary>
    /// Checks whether IsRotated should be serialized.
    /// </summary>
    /// <returns>Whether IsRotated should be serialized.</returns>
    protected bool ShouldSerializeIsRotated()
    {
      return !IsRotated && this.Owner is C1RadialGauge;
    }
    /// <summary>
    /// Resets IsRotated to its default value.
    /// </summary>
    protected void ResetIsRotated()
    {
      IsRotated = true;
    }

    /// <summary>
    /// Gets or sets a value indicating whether marks should flip relatively
    /// to their local center axes.
    /// </summary>
    /// <remarks>
    /// Value of FlipShape = false (default) preserves the original orientation
    /// of mark shapes. Value flipShape = true flips them relatively to local
    /// center axes.
    /// </remarks>
    [DefaultValue(false)]
    public bool FlipShape
    {
      get { return _flipShape; }
      set
      {
        if (_flipShape != value)
        {
          _flipShape = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating a predefined shape of marks.
    /// </summary>
    [DefaultValue(C1GaugeMarkShape.Rectangle)]
    public C1GaugeMarkShape Shape
    {
      get { return _shape; }
      set
      {
        if (_shape != value)
        {
          // Choosing Custom clears the custom shape's geometry. Any predefined shape reloads its
          // geometry, which also sets the Width it reports.
          _shape = value;
          switch (value)
          {
            case C1GaugeMarkShape.Custom:
              CustomShape.ResetShape();
              break;
            default:
              CustomShape.LoadPredefinedShape(value);
              Redraw();
              break;

          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the width of base marks.
    /// </summary>
    /// <remarks>Returns MaxWidth field from CustomShape.</remarks>
    public double Width
    {
      // Width lives in the custom shape, so loading a predefined shape can change it.
      get { return CustomShape.MaxWidth; }
      set { CustomShape.MaxWidth = value; }
    }
    /// <summary>
    /// Checks whether Width should be serialized.
    /// </summary>
    /// <returns>Whether Width should be serialized.</returns>
    protected bool ShouldSerializeWidth()
    {
      // A custom shape stores its own width, so Width is written only for predefined shapes that
      // differ from 5.
      return Shape != C1GaugeMarkShape.Custom &&
        Width != 5.0;
    }
    /// <summary>
    /// Resets Width to its default value.
    /// </summary>
    protected void ResetWidth()
    {
      Width = 5.0;
    }

    /// <summary>
    /// Gets or sets an instance of C1GaugeCustomShape to draw marks.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(CustomShapeExpandableConverter))]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public C1GaugeCustomShape CustomShape
    {
      get { return _customShape; }
      set
      {
        // Null is ignored. Settings are copied into the owned instance, which stays the same
        // object.
        if (value != null)
        {
          ((ICustomShapeOwner)this).IsCustomShape = true;
          _customShape.CopySettingsFrom(value);
          Redraw();
        }
      }
    }
    /// <summary>
    /// Checks whether CustomShape needs to be serialized.
    /// </summary>
    /// <returns>Whether CustomShape needs to be serialized.</returns>
    protected bool ShouldSerializeCustomShape()
    {
      return Shape == C1GaugeMarkShape.Custom && 
        GaugeUtil.ShouldSerializeObject(_customShape);
    }
    /// <summary>
    /// Resets CustomShape to its default value.
    /// </summary>
    protected void ResetCustomShape()
    {
      _customShape.CommonShapeName = string.Empty;
    }

    /// <summary>
    /// Gets or sets an instance of C1GaugeBorder to draw markss's border.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(BorderExpandableConverter))]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public C1GaugeBorder Border
    {
      get { return _border; }
      set
      {
        if (value != null)
        {
          _border.CopySettingsFrom(value);
          Redraw();
        }
      }
    }
    /// <summary>
    /// Checks whether Border needs to be serialized.
    /// </summary>
    /// <returns>Whether Border needs to be serialized.</returns>
    protected bool ShouldSerializeBorder()
    {
      return GaugeUtil.ShouldSerializeObject(_border);
    }
    /// <summary>
    /// Resets Border to its default value.
    /// </summary>
    protected void ResetBorder()
    {
      _border.CommonBorderName = string.Empty;
    }

    /// <summary>
    /// Gets or sets an instance of C1GaugeFilling to paint the interior of marks.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(FillingExpandableConverter))]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public C1GaugeFilling Filling
    {
      get { return _filling; }
      set
      {
        if (value != null)
        {
          _filling.CopySettingsFrom(value);
          Redraw();
        }
      }
    }
    /// <summary>
    /// Checks whether Filling needs to be serialized.
    /// </summary>
    /// <returns>Whether Filling needs to be serialized.</returns>
    protected bool ShouldSerializeFilling()
    {
      return GaugeUtil.ShouldSerializeObject(_filling);
    }
    /// <summary>
    /// Resets Filling to its default value.
    /// </summary>
    protected void ResetFilling()
    {
      _filling.CommonFillingName = string.Empty;
    }

    /// <summary>
    /// Gets or sets an instance of C1GaugeGradient to paint the interior of marks with gradient.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(GradientExpandableConverter))]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public C1GaugeGradient Gradient
    {
      get { return _gradient; }
      set
      {
        if (value != null)
        {
          _gradient.CopySettingsFrom(value);
          Redraw();
        }
      }
    }
    /// <summary>
    /// Checks whether Gradient needs to be serialized.
    /// </summary>
    /// <returns>Whether Gradient needs to be serialized.</returns>
    protected bool ShouldSerializeGradient()
    {
      return GaugeUtil.ShouldSerializeObject(_gradient);
    }
    /// <summary>
    /// Resets Gradient to its default value.
    /// </summary>
    protected void ResetGradient()
    {
      _gradient.CommonGradientName = string.Empty;
    }

    /// <summary>
    /// Gets or sets an instance of C1GaugeCustomImage to paint the interior of marks with image.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [TypeConverter(typeof(CustomImageExpandableConverter))]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public C1GaugeCustomImage CustomImage
    {
      get { return _customImage; }
      set
      {
        if (value != null)
        {
          _customImage.CopySettingsFrom(value);
          Redraw();
        }
      }
    }
    /// <summary>
    /// Checks whether CustomImage needs to be serialized.
    /// </summary>
    /// <returns>Whether CustomImage needs to be serialized.</returns>
    protected bool ShouldSerializeCustomImage()
    {
      return GaugeUtil.ShouldSerializeObject(_customImage);
    }
    /// <summary>
    /// Resets CustomImage to its default value.
    /// </summary>
    protected void ResetCustomImage()
    {
      _customImage.CommonImageName = string.Empty;
    }

    /// <summary>
    /// Gets or sets a name of the image map to use with marks.
    /// </summary>
    /// <remarks>
    /// If ImageMapName is set, then marks are drawn with images specified
    /// by the given map. Image map must be specified by Images property
    /// of the owner gauge.
    /// </remarks>
    [DefaultValue("")]
    public String ImageMapName
    {
      get { return _imageMapName; }
      set
      {
        // Null is stored as empty, which means no image map is used.
        if (value == null)
          value = String.Empty;

        if (_imageMapName != value)
        {
          _imageMapName = value;
          Redraw();
        }
      }
    }

    /// <summary>
    /// Gets an instance of ValueImageCollection.
    /// </summary>
    /// <remarks>Each value image set the value and an image to draw mark shape.
    /// </remarks>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public ValueImageCollection ValueImages
    {
      get { return _valueImages; }
    }
    /// <summary>
    /// Checks whether ValueImages needs to be serialized.
    /// </summary>
    /// <returns>Whether ValueImages needs to be serialized.</returns>
    protected bool ShouldSerializeValueImages()
    {
      return _valueImages.Count > 0;
    }
    #endregion //Public properties

    #region Other
    // Overridden default properties
    internal override double DefaultLocation
    {
      // The default location of marks on the scale, in scale location units.
      get { return 85; }
    }

    internal override void Render(Graphics g, bool shadow)
    {
      GaugeContainer cont = Owner.GaugeContainer;

      // Set clipping region for the whole object
      cont.UpdateClipping(g, this.Owner, null, Clippings);

      // Main section
      HitTestSpot spot = null;
      if (Owner is C1RadialGauge)
        RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, 
          shadow, ref spot);
      else if (Owner is C1LinearGauge)
        RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, 
          shadow, ref spot);

      // Complete with hit test info
      if (spot != null)
      {
        spot.UpdateClipping(g.Clip);
        cont.HotSpotList.Add(spot);
      }

      // Release clipping regions
      cont.ResetClipping(g);
    }

    internal override bool IsBound()
    {
      CommonImageMap comap = Owner.ImageMaps[ImageMapName];
      // Bound images are looked up in the named image map if it exists, and otherwise in this
      // object's own collection.
      ValueImageCollection vcoll = comap != null ? comap.ValueImages : _valueImages;
      if (vcoll.ContainsBoundImages())
        return true;

      return base.IsBound();
    }

    internal override bool IsInSequence()
    {
      // Marks join a sequence when they have a regular interval, or when they show irregular ends
      // with no interval width.
      return SequenceNo >= 0 && (!double.IsNaN(Interval) ||
        ((ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth)));
    }

    internal override void CountValues()
    {
      if (SequenceNo >= 0)
      {
        bool genregs = !double.IsNaN(Interval);
        if (genregs || ((ShowIrregularFrom || ShowIrregularTo) && Double.IsNaN(IntervalWidth)))
        {
          double vmin, vmax, alphamin, alphamax;
          if (this.PrepareFromTo(out vmin, out vmax, out alphamin, out alphamax))
          {
            List<double> reference_values = Owner.PaintInfo.GetMarks(SequenceNo);
            List<double> result = new List<double>();
            if (genregs)
            {
              GenerateValues(reference_values, result, vmin, vmax, alphamin, alphamax);
            }
            else
            {
              AddEnds(reference_values, result, vmin, vmax, alphamin, alphamax);
            }
          }
        }
      }
    }

    private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, 
      bool shadow, ref HitTestSpot spot)
    {
      // Prepare parameters
      double vmin, vmax, alphamin, alphamax;
      // Nothing is drawn when the From/To range cannot be prepared.
      if (!PrepareFromTo(out vmin, out vmax, out alphamin, out alphamax)) 
        return;

      double startph = rgi.StartAngle;
      double sweepph = rgi.SweepAngle;

      // Prepare scale
      double rmin, rmax;
      GetLocations(out rmin, out rmax, rgi.K);
      // AlignmentOffset shifts both ends of the radial range equally.
      rmin += AlignmentOffset;
      rmax += AlignmentOffset;

      // Prepare marks
      double lgth = Length;
      double lgth2 = Length2;
      // A NaN Length2 means constant length, so both ends use Length. Lengths are in gauge units
      // and are scaled by K into device units.
      if (Double.IsNaN(lgth2))
        lgth2 = lgth;
      lgth *= rgi.K;
      lgth2 *= rgi.K;

      // I) Format values
      List<double> values = new List<double>();

      // I.1) If interval is specified
      if (!double.IsNaN(Interval))
        GenerateValues(rgi.GetMarks(SequenceNo), values, vmin, vmax, alphamin, alphamax);

      // I.2) If interval width is specified
      else if (!double.IsNaN(IntervalWidth))
        GenerateRadialValues(values, vmin, vmax, alphamin, alphamax, 
          rmin, rmax, IntervalWidth * rgi.K, sweepph);

      // I.3) Otherwise take two marks at the ends
      else
        AddEnds(Owner.PaintInfo.GetMarks(SequenceNo), values, vmin, vmax,
          alphamin, alphamax);

      // 1.4) Check nothing to draw
      if (values.Count == 0)
        return;

      // II) Prepare image, if such can be used
      double imageWidth, imageHeight;
      bool imageSizeDefined;

      int cival = 1;
      C1GaugeValueImage civimage = null;
      // An image map named by ImageMapName replaces this object's own ValueImages.
      CommonImageMap comap = Owner.ImageMaps[ImageMapName];
      List<C1GaugeValueImage> valueImages;
      if (comap != null)
      {
        valueImages = comap.ValueImages.GetItemList(this);
      }
      else
      {
        valueImages = ValueImages.GetItemList(this);
      }

      C1GaugeCustomImage image;
      // II.1) Obtain marks with value image maps
      if (valueImages.Count > 0)
      {
        // The first value image applies from the start. civimage then holds the next threshold to
        // reach, and cival indexes the one after it.
        civimage = valueImages[0];
        image = civimage.InnerCustomImage;
        imageSizeDefined = image.GetImageSize(rgi.K, out imageWidth, out imageHeight);
        if (valueImages.Count > 1)
          civimage = valueImages[1];
      }

      // II.2) Otherwise obtain marks with custom image
      else
      {
        image = CustomImage;
        // A named common image on the owner takes precedence over this object's own custom image
        // settings.
        CommonImage cimage = Owner.GetCommonImage(image.CommonImageName);
        if (cimage != null)
          image = cimage.CustomImage;
        imageSizeDefined = image.GetImageSize(rgi.K, out imageWidth, out imageHeight);
        // A custom image that resolves to zero size means no mark can be drawn at all.
        if (imageSizeDefined && (imageWidth == 0 || imageHeight == 0))
          return;
      }

      // III) Prepare color map
      int icvl = 0;
      int iccl = 0;
      C1GaugeValueColor civlow = null;
      C1GaugeValueColor civcurr = null;
      ColorData cifalllow = null;
      ColorData cifallcurr = null;
      double cifvrange = 0;

      ValueColorCollection civc;
      C1GaugeValueColorFalloff cifalltype = GetInnerValueColors(out civc);
      List<C1GaugeValueColor> valueColors = null;

      C1GaugeBrushType filtype = Filling.BrushType;
      Brush outerbrush = null;
      Pen outerpen = null;

      // IV) Prepare brushes and pens
      if (shadow)
      {
        // brush for marks
        outerbrush = new SolidBrush(Shadow.ColorInt);
      }
      else
      {
        // Value colours apply only to solid, gradient and hatch fillings. Other brush types always
        // use the plain filling.
        if (filtype == C1GaugeBrushType.SolidColor ||
            filtype == C1GaugeBrushType.Gradient ||
            filtype == C1GaugeBrushType.Hatch)
        {
          valueColors = civc.GetItemList(this);
        }

        // Creating brush for marks
        if (valueColors != null && valueColors.Count > 0)
        {
          civlow = valueColors[0];
          civcurr = civlow;
          cifalllow = new ColorData(civlow.ColorIntBack, 0);
          cifallcurr = cifalllow;
        }
        else if (filtype != C1GaugeBrushType.Gradient)
        {
          // Without value colours, non-gradient fillings do not depend on the mark box, so one
          // brush serves every mark. Gradient brushes are built per box inside the loop.
          outerbrush = Filling.CreateBrush((RectangleD)null);
        }

        // Creating pen for Scale Mark outer border
        outerpen = Border.CreatePen(rgi.K);
      }

      // V) Create path for mark
      GraphicsPath path = null;
      C1GaugeAlignment markalign = Alignment;
      C1GaugeAlignment orthalign = OrthogonalAlignment;
      bool isrotated = IsRotated;
      bool lengthdiff = lgth != lgth2;
      bool ralignment = markalign != C1GaugeAlignment.Center ||
        orthalign != C1GaugeAlignment.Center;
      // A fresh shape or image box is needed per mark only when its length changes along the scale
      // or the mark's alignment shift depends on its radius. The shift depends on radius only when
      // a rotated mark sits on a scale whose start and end locations differ.
      bool needrend = lengthdiff || (ralignment && isrotated &&
        !(rmin == rmax));
      // Radius and length are interpolated per value whenever lengths differ or the scale location
      // varies. Otherwise the values from before the loop hold for every mark.
      bool needrecalc = needrend || !(rmin == rmax);

      // VI) Calculate the rest possible options
      double markangle = GaugeUtil.Mod360(ShapeAngle);
      double currangle = markangle;
      // A negative sweep runs the scale counter-clockwise. Sideways offsets and In/Out
      // across-scale alignment are then mirrored so they keep pointing the same way relative to
      // the scale.
      bool flipdir = sweepph < 0;
      double orthoffset = OrthogonalOffset * rgi.K;
      if (flipdir)
        orthoffset = -orthoffset;
      double currortho = orthoffset;

      // VII) Iterate through values
      RectangleD markbbox = new RectangleD();
      double dx, dy;
      double offx = 0;
      double offy = 0;
      double currrmark = rmin;
      double currlmark = lgth;
      double img_offx = rgi.PX;
      double img_offy = rgi.PY;
      if (shadow)
      {
        // The shadow is drawn with the same geometry, just shifted by the shadow offset.
        img_offx += Shadow.OffsetXInt;
        img_offy += Shadow.OffsetYInt;
      }

      for (int i = 0; i < values.Count; i++)
      {
        double value = values[i];

        // Skip invalid images
        if (civimage != null)
        {
          // Value images are sorted by threshold. The cursor advances past every threshold the
          // current value reaches, so each mark uses the image of the last threshold at or below
          // its value. Values must arrive in ascending order for this to work.
          if (cival < valueImages.Count &&
            value >= civimage.InnerValue)
          {
            do
            {
              ++cival;
              image = civimage.InnerCustomImage;
              if (cival >= valueImages.Count) 
                break;
              civimage = valueImages[cival];
            } while (value >= civimage.InnerValue);
            // The image size is re-queried only when the selected image changes.
            imageSizeDefined = image.GetImageSize(rgi.K, out imageWidth, out imageHeight);
          }

          // A defined but zero-sized image means nothing is drawn for this mark, yet later marks
          // may still pick another image.
          if (imageSizeDefined && (imageWidth == 0 || imageHeight == 0))
            continue;
        }

        double alpha = Owner.ValueToAlpha(value);
        double phi = sweepph * alpha + startph;
        // For rotated marks the shape angle is relative to the radius. The extra 90 degrees turns
        // the shape's own axis so that a shape angle of 0 points outward along the radius.
        if (isrotated)
          currangle = GaugeUtil.Mod360(phi + markangle + 90);
        // phi is kept in degrees up to here for RotateTransform, then converted to radians for
        // Cos, Sin and Atan2.
        phi = phi * (Math.PI / 180);

        if (needrecalc)
        {
          alpha = Owner.ValueToAlpha(value, alphamin, alphamax);
          currrmark = (rmax - rmin) * alpha + rmin;
          currlmark = (lgth2 - lgth) * alpha + lgth;
        }

        // re-render image if size has changed
        if (lengthdiff || i == 0)
        {
          if (imageSizeDefined)
          {
            // KeepSize uses the image's own scaled size and ignores Length. KeepAspectRatio scales
            // the width from the current length. Otherwise Width is used with the length, possibly
            // distorting the image.
            if (image.KeepSize)
            {
              currlmark = imageHeight;
              markbbox.Width = imageWidth;
            }
            else if (image.KeepAspectRatio)
            {
              // Example: an image 20 wide by 40 high and a length of 14 give a box width of 7.
              markbbox.Width = currlmark * imageWidth / imageHeight;
            }
            else
            {
              markbbox.Width = Width * rgi.K;
            }
            markbbox.Height = currlmark;
            markbbox.X = -markbbox.Width * 0.5;
            markbbox.Y = -currlmark * 0.5;
          }
          else
          {
            if (path != null)
              path.Dispose();
            // The shape is centred on the mark position along its length, from -length/2 to
            // +length/2. CreatePath also fills in markbbox, which alignment and brushes read
            // later.
            path = CustomShape.CreatePath(markbbox, -currlmark * 0.5, currlmark, rgi.K);
          }
        }

        if (ralignment)
        {
          if (needrend || i == 0)
          {
            bool dorot = false;
            if (isrotated)
            {
              currortho = orthoffset;
              // At 0 or 180 degrees the box's X half-extent lies across the radius and its Y
              // half-extent along it. At 90 or 270 degrees they swap. No trigonometry is needed in
              // these cases.
              if (markangle == 0.0 || markangle == 180.0)
              {
                if (orthalign == C1GaugeAlignment.Out)
                  currortho += flipdir ? markbbox.X : -markbbox.X;
                else if (orthalign == C1GaugeAlignment.In)
                  currortho += flipdir ? -markbbox.X : markbbox.X;
                if (markalign == C1GaugeAlignment.Out)
                  currrmark -= markbbox.Y;
                else if (markalign == C1GaugeAlignment.In)
                  currrmark += markbbox.Y;
              }
              else if (markangle == 270.0 || markangle == 90.0)
              {
                if (orthalign == C1GaugeAlignment.Out)
                  currortho += flipdir ? markbbox.Y : -markbbox.Y;
                else if (orthalign == C1GaugeAlignment.In)
                  currortho += flipdir ? -markbbox.Y : markbbox.Y;
                if (markalign == C1GaugeAlignment.Out)
                  currrmark -= markbbox.X;
                else if (markalign == C1GaugeAlignment.In)
                  currrmark += markbbox.X;
              }
              else
              {
                dorot = true;
              }
            }
            else
            {
              dorot = true;
            }
            if (dorot)
            {
              dx = 0.0;
              dy = 0.0;
              if (orthalign == C1GaugeAlignment.Out)
                dx = flipdir ? markbbox.X : -markbbox.X;
              else if (orthalign == C1GaugeAlignment.In)
                dx = flipdir ? -markbbox.X : markbbox.X;
              if (markalign == C1GaugeAlignment.Out)
                dy = markbbox.Y;
              else if (markalign == C1GaugeAlignment.In)
                dy = -markbbox.Y;
              // The alignment shift (dx, dy) is rotated by the shape angle. Asin gives the angle
              // of the vector in -90..90 degrees, and a negative dx mirrors it into the left
              // half-plane. Example: dx = -3, dy = 0 gives ad = 180 degrees, and a shape angle of
              // 90 turns it to (0, -3).
              double adx = Math.Sqrt(dx * dx + dy * dy);
              // With a zero shape angle or a zero-length shift, the vector is used unrotated,
              // which also avoids dividing by zero in Asin.
              if (markangle != 0.0 && adx > 0)
              {
                double ad = Math.Asin(dy / adx);
                if (dx < 0)
                  ad = Math.PI - ad;
                ad = (ad * (180 / Math.PI) + markangle) * (Math.PI / 180);
                dx = Math.Cos(ad) * adx;
                dy = Math.Sin(ad) * adx;
              }
              // Rotated marks take the shift in polar terms (across and along the radius).
              // Unrotated marks take it as a fixed screen offset.
              if (isrotated)
              {
                currortho += dx;
                currrmark -= dy;
              }
              else
              {
                offx = dx;
                offy = dy;
              }
            }
          }
        }

        // An empty box (zero width or height) skips drawing and hit testing for this mark.
        if (markbbox.Width > 0 && markbbox.Height > 0)
        {
          // calculate current position of mark
          alpha = currrmark;
          if (currortho != 0.0)
          {
            // A sideways offset moves the mark off the radius line. It becomes an extra angle plus
            // a longer radius. Example: radius 100, ortho 10 gives about 5.7 degrees more and a
            // radius of about 100.5.
            phi += Math.Atan2(currortho, currrmark);
            alpha = Math.Sqrt(currrmark * currrmark + currortho * currortho);
          }
          dx = Math.Cos(phi) * alpha + offx + img_offx;
          dy = Math.Sin(phi) * alpha + offy + img_offy;

          // start drawing
          g.TranslateTransform((float)dx, (float)dy);
          g.RotateTransform((float)currangle);

          // image purposes
          if (imageSizeDefined)
          {
            if (shadow)
            {
              GaugeUtil.DrawImageShadow(g, image, markbbox, Shadow.OpacityInt);
            }
            else
            {
              g.DrawImage(image.InnerImage, markbbox.ToRectangleF());

              // The hit-test region repeats the same translate-and-rotate as the drawing
              // transform, so clickable areas match the drawn marks in gauge coordinates.
              Matrix markm = new Matrix();
              markm.Translate((float)dx, (float)dy);
              markm.Rotate((float)currangle);
              // The region is copied into the spot, so the local region can be disposed right
              // away.
              Region markreg = new Region(markbbox.ToRectangleF());
              markreg.Transform(markm);
              markm.Dispose();

              if (spot == null)
                spot = new HitTestSpot(this);
              spot.AppendRegion(markreg);
              markreg.Dispose();
            }
          }

          // shape purposes
          else
          {
            // Shadows are filled with the single shadow brush. They get no border and record no
            // hit-test area.
            if (shadow)
            {
              g.FillPath(outerbrush, path);
            }
            else
            {
              if (civcurr != null)
              {
                int markcolor;
                // The value-colour cursor advances the same way as the image cursor. civcurr is
                // the band the value falls in and civlow is the next band's start, used as the
                // blend target.
                if (iccl < valueColors.Count &&
                  value >= civlow.InnerValue)
                {
                  do
                  {
                    ++iccl;
                    civcurr = civlow;
                    cifallcurr = cifalllow;
                    if (iccl >= valueColors.Count) 
                      break;
                    civlow = valueColors[iccl];
                    cifalllow = new ColorData(civlow.ColorIntBack, 0);
                  } while (value >= civlow.InnerValue);
                  // cifvrange holds the reciprocal of the band width, so the blend factor is
                  // (value - band start) / width. Example: bands at 0 and 50 with value 20 give
                  // 0.4. A zero width or the last band falls back to the solid band colour.
                  cifvrange = civlow.InnerValue - civcurr.InnerValue;
                  if (cifvrange != 0)
                    cifvrange = 1.0 / cifvrange;
                }
                if (cifalltype == C1GaugeValueColorFalloff.None || cifvrange == 0.0)
                  markcolor = civcurr.ColorIntBack.ToArgb();
                else
                  markcolor = cifallcurr.BlendRich((float)((value - civcurr.InnerValue) * cifvrange),
                    cifalllow, cifalltype);
                // The brush is rebuilt only when the colour changes, or for gradients whose box
                // size changes per mark. This keeps one brush per run of equal colours.
                if (markcolor != icvl || outerbrush == null ||
                  filtype == C1GaugeBrushType.Gradient && lengthdiff)
                {
                  if (outerbrush != null)
                    outerbrush.Dispose();
                  // The previous brush is disposed before being replaced, because only one brush
                  // is kept alive across the loop.
                  outerbrush = Filling.CreateBrush(markbbox, markcolor);
                  icvl = markcolor;
                }
              }
              else if (filtype == C1GaugeBrushType.Gradient)
              {
                if (lengthdiff || i == 0)
                {
                  if (outerbrush != null)
                    outerbrush.Dispose();
                  outerbrush = Filling.CreateBrush(markbbox);
                }
              }

              // draw mark anyway
              if (outerbrush != null)
                g.FillPath(outerbrush, path);

              // draw pen for mark
              if (outerpen != null)
                g.DrawPath(outerpen, path);

              // enviroment for Scale Mark hit test
              Matrix markm = new Matrix();
              markm.Translate((float)dx, (float)dy);
              markm.Rotate((float)currangle);
              Region markreg = new Region(path);
              markreg.Transform(markm);
              markm.Dispose();

              if (spot == null)
                spot = new HitTestSpot(this);
              spot.AppendRegion(markreg);
              markreg.Dispose();
            }
          }

          g.ResetTransform();
        }
      }

      // Disposing resources
      if (path != null)
        path.Dispose();
      if (outerbrush != null)
        outerbrush.Dispose();
      if (outerpen != null)
        outerpen.Dispose();
    }

    private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, 
      bool shadow, ref HitTestSpot spot)
    {
      // Prepare parameters
      double vmin, vmax, alphamin, alphamax;
      if (!PrepareFromTo(out vmin, out vmax, out alphamin, out alphamax)) 
        return;

      // On an inverted X axis, the offset along the axis and the across-axis alignment are
      // mirrored.
      bool flipdirection = false;
      double orthoffset = OrthogonalOffset * lgi.Kabs;
      if (lgi.XAxisInverted)
      {
        orthoffset = -orthoffset;
        flipdirection = true;
      }
      // The axis start is added into the along-axis offset, so position = axis length * alpha +
      // offset already lands in gauge coordinates.
      orthoffset += lgi.AxisStart;
      double alength = lgi.AxisLength;

      // Prepare scale
      double rmin, rmax;
      GetLocations(out rmin, out rmax, lgi.K);
      bool yinverted = false;
      double alignoffset = AlignmentOffset;
      // On an inverted Y axis the alignment offset is negated, and In/Out alignment along the mark
      // length swaps sides below.
      if (lgi.YAxisInverted)
      {
        alignoffset = -alignoffset;
        yinverted = true;
      }
      rmin += lgi.Base + alignoffset;
      rmax += lgi.Base + alignoffset;

      // Draw Scale Mark
      double lgth = Length;
      double lgth2 = Length2;
      if (Double.IsNaN(lgth2))
        lgth2 = lgth;
      lgth *= lgi.Kabs;
      lgth2 *= lgi.Kabs;

      // I) Format values
      List<double> values = new List<double>();

      // I.1) If interval is specified
      if (!double.IsNaN(Interval))
      {
        GenerateValues(Owner.PaintInfo.GetMarks(SequenceNo), values, vmin, vmax,
          alphamin, alphamax);
      }

      // I.2) If interval width is specified
      else if (!double.IsNaN(IntervalWidth))
      {
        GenerateLinearValues(values, vmin, vmax, alphamin, alphamax, 
          rmin, rmax, IntervalWidth * lgi.Kabs, alength);
      }

      // I.3) Otherwise take two marks at the ends
      else
      {
        AddEnds(Owner.PaintInfo.GetMarks(SequenceNo), values, vmin, vmax, 
          alphamin, alphamax);
      }

      // 1.4) Check nothing to draw
      if (values.Count == 0)
        return;

      // II) Prepare image, if such can be used
      double imageWidth, imageHeight;
      bool imageSizeDefined;

      int cival = 1;
      C1GaugeValueImage civimage = null;
      List<C1GaugeValueImage> valueImages;
      CommonImageMap comap = Owner.ImageMaps[ImageMapName];
      if (comap != null)
      {
        valueImages = comap.ValueImages.GetItemList(this);
      }
      else
      {
        valueImages = ValueImages.GetItemList(this);
      }

      C1GaugeCustomImage image;
      // II.1) Obtain marks with value image maps
      if (valueImages.Count > 0)
      {
        civimage = valueImages[0];
        image = civimage.InnerCustomImage;
        imageSizeDefined = image.GetImageSize(lgi.Kabs, out imageWidth, out imageHeight);
        if (valueImages.Count > 1)
          civimage = valueImages[1];
      }

      // II.2) Otherwise obtain marks with custom image
      else
      {
        image = CustomImage;
        CommonImage cimage = Owner.GetCommonImage(image.CommonImageName);
        if (cimage != null)
          image = cimage.CustomImage;
        imageSizeDefined = image.GetImageSize(lgi.Kabs, out imageWidth, out imageHeight);
        if (imageSizeDefined && (imageWidth == 0 || imageHeight == 0))
          return;
      }

      // III) Prepare color map
      int icvl = 0;
      int iccl = 0;
      C1GaugeValueColor civlow = null;
      C1GaugeValueColor civcurr = null;
      ColorData cifalllow = null;
      ColorData cifallcurr = null;
      List<C1GaugeValueColor> valueColors = null;

      C1GaugeBrushType filtype = Filling.BrushType;
      double cifvrange = 0;
      ValueColorCollection civc;
      C1GaugeValueColorFalloff cifalltype = GetInnerValueColors(out civc);
      Brush outerbrush = null;
      Pen outerpen = null;

      // IV) Prepare brushes and pens for mark
      if (shadow)
      {
        // brush for mark
        outerbrush = new SolidBrush(Shadow.ColorInt);
      }
      else
      {
        if (filtype == C1GaugeBrushType.SolidColor ||
            filtype == C1GaugeBrushType.Gradient ||
            filtype == C1GaugeBrushType.Hatch)
        {
          valueColors = civc.GetItemList(this);
        }

        // Creating brush for mark
        if (valueColors != null && valueColors.Count > 0)
        {
          civlow = valueColors[0];
          civcurr = civlow;
          cifalllow = new ColorData(civlow.ColorIntBack, 0);
          cifallcurr = cifalllow;
        }
        else if (filtype != C1GaugeBrushType.Gradient)
        {
          outerbrush = Filling.CreateBrush((RectangleD)null);
        }

        // Creating pen for mark outer border
        outerpen = Border.CreatePen(lgi.Kabs);
      }

      // V) Create path for mark
      GraphicsPath path = null;
      C1GaugeAlignment markalign = Alignment;
      C1GaugeAlignment orthalign = OrthogonalAlignment;
      bool lengthdiff = (lgth != lgth2);
      bool ralignment = markalign != C1GaugeAlignment.Center ||
        orthalign != C1GaugeAlignment.Center;
      bool needrecalc = lengthdiff || !(rmin == rmax);

      // VI) Calculate the rest possible options
      RectangleD markbbox = new RectangleD();
      // The shape angle is turned so that 0 points right on horizontal gauges and up on vertical
      // ones, taking axis inversion into account. Example: vertical, not inverted, shape angle 0
      // gives 90.
      double markangle = ShapeAngle;
      if (lgi.IsVertical)
      {
        if (lgi.YAxisInverted)
          markangle += 270;
        else
          markangle += 90;
      }
      else
      {
        if (lgi.YAxisInverted)
          markangle += 0;
        else
          markangle += 180;
      }
      markangle = GaugeUtil.Mod360(markangle);

      // VII) Iterate through values
      double dx = 0, dy = 0;
      double currrmark = rmin;
      double currlmark = lgth;
      double img_offx = 0;
      double img_offy = 0;
      if (shadow)
      {
        img_offx = Shadow.OffsetXInt;
        img_offy = Shadow.OffsetYInt;
      }
      for (int i = 0; i < values.Count; i++)
      {
        double value = values[i];

        // Skip invalid images
        if (civimage != null)
        {
          // The image cursor advances as in the radial case. Values must be ascending.
          if (cival < valueImages.Count &&
            value >= civimage.InnerValue)
          {
            do
            {
              ++cival;
              image = civimage.InnerCustomImage;
              if (cival >= valueImages.Count) 
                break;
              civimage = valueImages[cival];
            } while (value >= civimage.InnerValue);
            imageSizeDefined = image.GetImageSize(lgi.Kabs, out imageWidth, out imageHeight);
          }

          if (imageSizeDefined && (imageWidth == 0 || imageHeight == 0))
            continue;
        }

        double alpha = Owner.ValueToAlpha(value);
        // The along-axis position uses the owner's full value range. The across-axis location and
        // length use the From/To range in alphamin..alphamax.
        double position = alength * alpha + orthoffset;

        if (needrecalc)
        {
          alpha = Owner.ValueToAlpha(value, alphamin, alphamax);
          currrmark = (rmax - rmin) * alpha + rmin;
          currlmark = (lgth2 - lgth) * alpha + lgth;
        }

        // find current x and y coordinates
        double posx, posy;
        // On vertical gauges the axis runs along Y and the scale location along X. On horizontal
        // gauges it is the reverse.
        if (lgi.IsVertical)
        {
          posy = position;
          posx = currrmark;
        }
        else
        {
          posx = position;
          posy = currrmark;
        }

        // get size of shape or image
        if (lengthdiff || i == 0)
        {
          if (imageSizeDefined)
          {
            if (image.KeepSize)
            {
              currlmark = imageHeight;
              markbbox.Width = imageWidth;
            }
            else if (image.KeepAspectRatio)
            {
              markbbox.Width = currlmark * imageWidth / imageHeight;
            }
            else
            {
              markbbox.Width = Width * lgi.Kabs;
            }
            markbbox.Height = currlmark;
            markbbox.X = -markbbox.Width * 0.5;
            markbbox.Y = -currlmark * 0.5;
          }
          else
          {
            if (path != null)
              path.Dispose();
            path = CustomShape.CreatePath(markbbox, -currlmark * 0.5, currlmark, lgi.Kabs);
          }

          // differentiate super-special cases for fix alignments
          if (ralignment)
          {
            dx = 0;
            dy = 0;
            bool dorot = false;
            if (lgi.IsVertical)
            {
              if (markangle == 0.0 || markangle == 180.0)
              {
                if (orthalign == C1GaugeAlignment.Out)
                  dy = flipdirection ? markbbox.Y : -markbbox.Y;
                else if (orthalign == C1GaugeAlignment.In)
                  dy = flipdirection ? -markbbox.Y : markbbox.Y;
                if (markalign == C1GaugeAlignment.Out)
                  dx = yinverted ? markbbox.X : -markbbox.X;
                else if (markalign == C1GaugeAlignment.In)
                  dx = yinverted ? -markbbox.X : markbbox.X;
              }
              else
              {
                if (orthalign == C1GaugeAlignment.Out)
                  dy = flipdirection ? markbbox.X : -markbbox.X;
                else if (orthalign == C1GaugeAlignment.In)
                  dy = flipdirection ? -markbbox.X : markbbox.X;
                if (markalign == C1GaugeAlignment.Out)
                  dx = yinverted ? markbbox.Y : -markbbox.Y;
                else if (markalign == C1GaugeAlignment.In)
                  dx = yinverted ? -markbbox.Y : markbbox.Y;
                // For angles off the axes, the shift is computed for the axis-aligned case and
                // then rotated by ShapeAngle below.
                if (markangle != 90 && markangle != 270)
                  dorot = true;
              }
            }
            else
            {
              if (markangle == 90.0 || markangle == 270.0)
              {
                if (orthalign == C1GaugeAlignment.Out)
                  dx = flipdirection ? markbbox.Y : -markbbox.Y;
                else if (orthalign == C1GaugeAlignment.In)
                  dx = flipdirection ? -markbbox.Y : markbbox.Y;
                if (markalign == C1GaugeAlignment.Out)
                  dy = yinverted ? markbbox.X : -markbbox.X;
                else if (markalign == C1GaugeAlignment.In)
                  dy = yinverted ? -markbbox.X : markbbox.X;
              }
              else
              {
                if (orthalign == C1GaugeAlignment.Out)
                  dx = flipdirection ? markbbox.X : -markbbox.X;
                else if (orthalign == C1GaugeAlignment.In)
                  dx = flipdirection ? -markbbox.X : markbbox.X;
                if (markalign == C1GaugeAlignment.Out)
                  dy = yinverted ? markbbox.Y : -markbbox.Y;
                else if (markalign == C1GaugeAlignment.In)
                  dy = yinverted ? -markbbox.Y : markbbox.Y;
                if (markangle != 0.0 && markangle != 180.0)
                  dorot = true;
              }
            }
            if (dorot)
            {
              double adx = Math.Sqrt(dx * dx + dy * dy);
              if (adx > 0)
              {
                alpha = Math.Asin(dy / adx);
                if (dx < 0)
                  alpha = Math.PI - alpha;
                // ShapeAngle is used here rather than markangle, because the base 90/180/270 turn
                // is already reflected in which box half-extent was picked.
                alpha = (alpha * (180 / Math.PI) + ShapeAngle) * (Math.PI / 180);
                dx = Math.Cos(alpha) * adx;
                dy = Math.Sin(alpha) * adx;
              }
            }
          }
        }

        if (markbbox.Width > 0 &&
          markbbox.Height > 0)
        {
          // The shadow offset, the mark position and the alignment shift are summed in float,
          // matching the float graphics transform and hit-test matrix.
          float fdx = (float)(img_offx + posx + dx);
          float fdy = (float)(img_offy + posy + dy);
          g.TranslateTransform(fdx, fdy);
          g.RotateTransform((float)markangle);

          // image purposes
          if (imageSizeDefined)
          {
            if (shadow)
            {
              GaugeUtil.DrawImageShadow(g, image, markbbox, Shadow.OpacityInt);
            }
            else
            {
              g.DrawImage(image.InnerImage, markbbox.ToRectangleF());

              Matrix markm = new Matrix();
              markm.Translate(fdx, fdy);
              markm.Rotate((float)markangle);
              Region markreg = new Region(markbbox.ToRectangleF());
              markreg.Transform(markm);
              markm.Dispose();

              if (spot == null)
                spot = new HitTestSpot(this);
              spot.AppendRegion(markreg);
              markreg.Dispose();
            }
          }

          // shape purposes
          else
          {
            if (shadow)
            {
              // Shadows use only the shadow brush and add no hit-test area.
              g.FillPath(outerbrush, path);
            }
            else
            {
              if (civcurr != null)
              {
                int markcolor;
                // The value-colour bands are advanced as in the radial case, and blend between the
                // current band and the next one.
                if (iccl < valueColors.Count &&
                  value >= civlow.InnerValue)
                {
                  do
                  {
                    ++iccl;
                    civcurr = civlow;
                    cifallcurr = cifalllow;
                    if (iccl >= valueColors.Count) 
                      break;
                    civlow = valueColors[iccl];
                    cifalllow = new ColorData(civlow.ColorIntBack, 0);
                  } while (value >= civlow.InnerValue);
                  cifvrange = civlow.InnerValue - civcurr.InnerValue;
                  if (cifvrange != 0)
                    cifvrange = 1.0 / cifvrange;
                }
                if (cifalltype == C1GaugeValueColorFalloff.None || cifvrange == 0.0)
                  markcolor = civcurr.ColorIntBack.ToArgb();
                else
                  markcolor = cifallcurr.BlendRich((float)((value - civcurr.InnerValue) * cifvrange),
                    cifalllow, cifalltype);
                // The brush is recreated only on a colour change, or for gradients whose box
                // changes per mark.
                if (markcolor != icvl || outerbrush == null ||
                  filtype == C1GaugeBrushType.Gradient && lengthdiff)
                {
                  if (outerbrush != null)
                    outerbrush.Dispose();
                  outerbrush = Filling.CreateBrush(markbbox, markcolor);
                  icvl = markcolor;
                }
              }
              else if (filtype == C1GaugeBrushType.Gradient)
              {
                // Gradient brushes depend on the box, so they are rebuilt whenever the box is.
                if (lengthdiff || i == 0)
                {
                  if (outerbrush != null)
                    outerbrush.Dispose();
                  outerbrush = Filling.CreateBrush(markbbox);
                }
              }

              // draw brush for mark
              if (outerbrush != null)
                g.FillPath(outerbrush, path);

              // draw pen for mark
              if (outerpen != null)
                g.DrawPath(outerpen, path);

              // enviroment for Scale Mark hit test
              Matrix markm = new Matrix();
              // The hit-test region uses the same offset and rotation as the drawing, so clicks
              // map to the drawn shape.
              markm.Translate(fdx, fdy);
              markm.Rotate((float)markangle);
              Region markreg = new Region(path);
              markreg.Transform(markm);
              markm.Dispose();

              if (spot == null)
                spot = new HitTestSpot(this);
              spot.AppendRegion(markreg);
              markreg.Dispose();
            }
          }

          g.ResetTransform();
        }
      }

      // Disposing resources
      if (path != null)
        path.Dispose();
      if (outerpen != null)
        outerpen.Dispose();
      if (outerbrush != null)
        outerbrush.Dispose();
    }
    #endregion //Other
  }
}
