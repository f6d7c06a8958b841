namespace C1.Win.C1Gauge
{
  /// <summary>
  /// IFillProvider is implemented by handing out this range's own Filling and Gradient objects. The
  /// border, filling and gradient are created once in the constructor and are only ever overwritten
  /// through CopyFrom, never replaced.
  /// </summary>
  public class C1GaugeRange : C1.Win.C1Gauge.C1GaugeMultivalueDecorator, C1.Win.C1Gauge.IFillProvider
  {
    /// <summary>
    /// Number of entries in the arctangent table and in the per-octant sample table; the literal
    /// 450 used throughout the radial code is this same count.
    /// </summary>
    private const int SampleCount = 450;
    private const float AngleEpsilon = 0.0001f;
    /// <summary>
    /// Float values of π/2, π/4, 3π/2 and 2π, the same values used as octant offsets and turn sizes
    /// in the radial fill.
    /// </summary>
    private const float HalfPi = 1.5707964f;
    private const float QuarterPi = 0.7853982f;
    private const float ThreeHalfPi = 4.712389f;
    private const float TwoPi = 6.2831855f;
    /// <summary>
    /// Owned appearance objects, each constructed with this range as its argument; their identity
    /// stays fixed for the range's lifetime.
    /// </summary>
    private C1.Win.C1Gauge.C1GaugeBorder border;
    private C1.Win.C1Gauge.C1GaugeFilling filling;
    private C1.Win.C1Gauge.C1GaugeGradient gradient;
    private C1GaugeRangeAntiAliasing antiAliasing;
    /// <summary>
    /// Set by the Render methods from GetEffectiveValueColors just before a value-color fill, and
    /// read by FillLinearValueColors and ComputeSamples to choose how colors blend between stops.
    /// </summary>
    private C1GaugeValueColorFalloff falloff;
    private bool adjustAngle;
    /// <summary>
    /// baseAngle, innerRadius, outerRadius and the two slopes describe the radial band as radius =
    /// slope * (angle - baseAngle) + start radius, in radians and pixels (bitmap pixels when
    /// anti-aliasing). FillRadialValueColors sets them; ComputeSamples reads them.
    /// </summary>
    private float baseAngle;
    private float innerRadius;
    private float innerSlope;
    private float outerRadius;
    private float outerSlope;
    /// <summary>
    /// Gauge center in the coordinates of the surface being filled: device coordinates, or bitmap
    /// coordinates scaled by the anti-aliasing factor.
    /// </summary>
    private System.Drawing.PointF center;
    /// <summary>
    /// During a radial ramp fill, one GaugeColor per value color whose weight is that value's
    /// absolute angle in radians; null at other times.
    /// </summary>
    private C1.Win.C1Gauge.GaugeColor[] colorStops;
    /// <summary>
    /// Per-octant table of 450 RangeSample entries, rewritten by each ComputeSamples call and set
    /// to null when the radial fill ends.
    /// </summary>
    private C1GaugeRange.RangeSample[] samples;
    /// <summary>
    /// True when the range's sweep is negative; ComputeSamples then visits the samples from high
    /// angle to low.
    /// </summary>
    private bool isReversed;
    /// <summary>
    /// Shared across instances and filled once by the static constructor.
    /// </summary>
    private static float[] atanTable;
    /// <summary>
    /// Octant boundaries in radians, read as octantAngles[octant] and octantAngles[octant + 1].
    /// </summary>
    private static float[] octantAngles;
    
    static C1GaugeRange()
    {
      // Entry i is atan((i + 0.5) / 450), the angle whose tangent is the midpoint of the i-th of
      // 450 equal tangent slices of [0, 1]. The table therefore spans just above 0 to just below
      // π/4: entry 0 is about 0.00111 rad and entry 449 about 0.7848 rad.
      atanTable = new float[450];
      for (int index = 0; index < 450; index++)
      {
        atanTable[index] = (float) System.Math.Atan(((double) index + 0.5) / 450.0);
      }
      // Nine entries, multiples of π/4 from 0 to 2π, so the octant 7 case can still read the
      // boundary at index 8.
      octantAngles = new float[9];
      octantAngles[0] = 0f;
      octantAngles[1] = 0.7853982f;
      octantAngles[2] = 1.5707964f;
      octantAngles[3] = 2.3561945f;
      octantAngles[4] = 3.1415927f;
      octantAngles[5] = 3.9269907f;
      octantAngles[6] = 4.712389f;
      octantAngles[7] = 5.497787f;
      octantAngles[8] = 6.2831855f;
    }
    
    /// <summary>
    /// Widths are logical units: RenderLinear scales them by trackLength and RenderRadial by the
    /// layout scale. NaN in width2 means the end width equals Width, giving a band of constant
    /// thickness.
    /// </summary>
    private double width = 12.0;
    private double width2 = double.NaN;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="C1GaugeRange"/> class.
    /// </summary>
    public C1GaugeRange()
    {
      // Each owned object receives this range in its constructor.
      this.border = new C1.Win.C1Gauge.C1GaugeBorder(this);
      this.filling = new C1.Win.C1Gauge.C1GaugeFilling(this);
      this.gradient = new C1.Win.C1Gauge.C1GaugeGradient(this);
    }
    /// <summary>
    ///  Returns the XML node name associated with this component.
    /// </summary>
    /// <returns>The XML node name owned by this object.</returns>
    internal override string GetXmlNodeName()
    {
      return "range";
    }

    /// <summary>
    /// Missing attributes fall back to the same defaults the fields start with. Values pass through
    /// the property setters, so a negative stored width is ignored and the previous width kept. An
    /// empty or absent antiAliasing resets to None, while a string Enum.Parse cannot parse makes it
    /// throw.
    /// </summary>
    internal override void LoadAttributes(System.Xml.XmlNode node)
    {
      base.LoadAttributes(node);
      this.Width = C1.Win.C1Gauge.GaugeXmlHelper.ReadDoubleAttribute(node, "width", 12.0);
      this.Width2 = C1.Win.C1Gauge.GaugeXmlHelper.ReadDoubleAttribute(node, "width2", double.NaN);
      this.AdjustAngle = C1.Win.C1Gauge.GaugeXmlHelper.ReadBoolAttribute(node, "adjustAngle", false);
      string value = C1.Win.C1Gauge.GaugeXmlHelper.ReadStringAttribute(node, "antiAliasing", string.Empty);
      if (value.Length > 0)
      {
        this.AntiAliasing = (C1GaugeRangeAntiAliasing) System.Enum.Parse(typeof(C1.Win.C1Gauge.C1GaugeRangeAntiAliasing), value);
      }
      else
      {
        this.AntiAliasing = C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.None;
      }
    }

    /// <summary>
    /// LoadFromXml is called on all three owned objects on every load, whatever child elements the
    /// node has.
    /// </summary>
    internal override void LoadElements(System.Xml.XmlNode node)
    {
      base.LoadElements(node);
      this.Border.LoadFromXml(C1.Win.C1Gauge.GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
      this.Filling.LoadFromXml(C1.Win.C1Gauge.GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
      this.Gradient.LoadFromXml(C1.Win.C1Gauge.GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
    }

    /// <summary>
    /// Uses the same default values as LoadAttributes. antiAliasing is written only when it is not
    /// None, which is the value LoadAttributes assigns when the attribute is absent.
    /// </summary>
    internal override void SaveAttributes(System.Xml.XmlWriter writer)
    {
      base.SaveAttributes(writer);
      C1.Win.C1Gauge.GaugeXmlHelper.WriteDoubleAttribute(writer, "width", this.Width, 12.0);
      C1.Win.C1Gauge.GaugeXmlHelper.WriteDoubleAttribute(writer, "width2", this.Width2, double.NaN);
      C1.Win.C1Gauge.GaugeXmlHelper.WriteBoolAttribute(writer, "adjustAngle", this.AdjustAngle, false);
      if (this.AntiAliasing != C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.None)
      {
        writer.WriteAttributeString("antiAliasing", this.AntiAliasing.ToString());
      }
    }

    /// <summary>
    /// A child element is written only when its ShouldSerialize method finds serializable
    /// properties; the load side still calls LoadFromXml for all three.
    /// </summary>
    internal override void SaveElements(System.Xml.XmlWriter writer)
    {
      base.SaveElements(writer);
      if (this.ShouldSerializeBorder())
      {
        this.Border.SaveToXml(writer, "border");
      }
      if (this.ShouldSerializeFilling())
      {
        this.Filling.SaveToXml(writer, "filling");
      }
      if (this.ShouldSerializeGradient())
      {
        this.Gradient.SaveToXml(writer, "gradient");
      }
    }

    /// <summary>
    /// Reads the same attributes with the same defaults and the same Enum.Parse behavior as
    /// LoadAttributes; only the base call differs.
    /// </summary>
    internal override void LoadViewAttributes(System.Xml.XmlNode node)
    {
      base.LoadViewAttributes(node);
      this.Width = C1.Win.C1Gauge.GaugeXmlHelper.ReadDoubleAttribute(node, "width", 12.0);
      this.Width2 = C1.Win.C1Gauge.GaugeXmlHelper.ReadDoubleAttribute(node, "width2", double.NaN);
      this.AdjustAngle = C1.Win.C1Gauge.GaugeXmlHelper.ReadBoolAttribute(node, "adjustAngle", false);
      string value = C1.Win.C1Gauge.GaugeXmlHelper.ReadStringAttribute(node, "antiAliasing", string.Empty);
      if (value.Length > 0)
      {
        this.AntiAliasing = (C1GaugeRangeAntiAliasing) System.Enum.Parse(typeof(C1.Win.C1Gauge.C1GaugeRangeAntiAliasing), value);
      }
      else
      {
        this.AntiAliasing = C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.None;
      }
    }

    /// <summary>
    /// Same element handling as LoadElements, after the view-specific base call.
    /// </summary>
    internal override void LoadViewElements(System.Xml.XmlNode node)
    {
      base.LoadViewElements(node);
      this.Border.LoadFromXml(C1.Win.C1Gauge.GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
      this.Filling.LoadFromXml(C1.Win.C1Gauge.GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
      this.Gradient.LoadFromXml(C1.Win.C1Gauge.GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
    }

    /// <summary>
    /// Mirrors SaveAttributes, including leaving antiAliasing out when it is None.
    /// </summary>
    internal override void SaveViewAttributes(System.Xml.XmlWriter writer)
    {
      base.SaveViewAttributes(writer);
      C1.Win.C1Gauge.GaugeXmlHelper.WriteDoubleAttribute(writer, "width", this.Width, 12.0);
      C1.Win.C1Gauge.GaugeXmlHelper.WriteDoubleAttribute(writer, "width2", this.Width2, double.NaN);
      C1.Win.C1Gauge.GaugeXmlHelper.WriteBoolAttribute(writer, "adjustAngle", this.AdjustAngle, false);
      if (this.AntiAliasing != C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.None)
      {
        writer.WriteAttributeString("antiAliasing", this.AntiAliasing.ToString());
      }
    }

    /// <summary>
    /// Mirrors SaveElements, writing each child element only when it has serializable properties.
    /// </summary>
    internal override void SaveViewElements(System.Xml.XmlWriter writer)
    {
      base.SaveViewElements(writer);
      if (this.ShouldSerializeBorder())
      {
        this.Border.SaveToXml(writer, "border");
      }
      if (this.ShouldSerializeFilling())
      {
        this.Filling.SaveToXml(writer, "filling");
      }
      if (this.ShouldSerializeGradient())
      {
        this.Gradient.SaveToXml(writer, "gradient");
      }
    }

    internal override C1.Win.C1Gauge.C1GaugeDecorator CreateInstance()
    {
      return new C1.Win.C1Gauge.C1GaugeRange();
    }

    /// <summary>
    /// Fields are copied directly, bypassing the setters, so no NotifyOwner is raised and the width
    /// checks are not repeated. The cast throws InvalidCastException when d is another decorator
    /// type. Border, filling and gradient values are copied into this range's own objects rather
    /// than sharing the source's.
    /// </summary>
    internal override void CopySettingsFrom(C1.Win.C1Gauge.C1GaugeDecorator d)
    {
      base.CopySettingsFrom(d);
      C1.Win.C1Gauge.C1GaugeRange source = (C1.Win.C1Gauge.C1GaugeRange) d;
      this.width = source.width;
      this.width2 = source.width2;
      this.adjustAngle = source.adjustAngle;
      this.antiAliasing = source.antiAliasing;
      this.border.CopyFrom(source.border);
      this.filling.CopyFrom(source.filling);
      this.gradient.CopyFrom(source.gradient);
    }

    /// <summary>
    /// AdjustAngle is read only by RenderLinear, so it is hidden from the property browser when the
    /// owner is a radial gauge.
    /// </summary>
    internal override bool IsPropertyBrowsable(string name)
    {
      if (name == "AdjustAngle" && (object) this.Owner is C1.Win.C1Gauge.C1RadialGauge)
      {
        return false;
      }
      return base.IsPropertyBrowsable(name);
    }

    /// <summary>
    /// Returns the live owned object, so changes made through it apply directly to this range.
    /// </summary>
    C1.Win.C1Gauge.C1GaugeFilling C1.Win.C1Gauge.IFillProvider.GetFilling()
    {
      return this.Filling;
    }

    C1.Win.C1Gauge.C1GaugeGradient C1.Win.C1Gauge.IFillProvider.GetGradient()
    {
      return this.Gradient;
    }
    /// <summary>
    /// Indicates whether the angle of a linear range should depend
    /// on the location difference.
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Category("Layout")]
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.AdjustAngle", "Indicates whether the angle of a linear range should depend on the location difference.")]
    [System.ComponentModel.DefaultValue(false)]
    public bool AdjustAngle
    {
      get
      {
        return this.adjustAngle;
      }
      set
      {
        if (this.adjustAngle != value)
        {
          this.adjustAngle = value;
          // RenderLinear rotates only when the two locations differ, so the owner is notified only
          // when Location2 is set and differs from Location. In other cases the flag changes
          // nothing visible.
          if (!double.IsNaN(base.Location2) && base.Location != base.Location2)
          {
            this.NotifyOwner();
          }
        }
      }
    }
    /// <summary>
    /// Specifies the anti-aliasing method for the range
    /// filling (drawing a border is more preferable method).
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.AntiAliasing", "Specifies the anti-aliasing method for the range filling (drawing a border is more preferable method).")]
    [System.ComponentModel.DefaultValue(C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.None)]
    [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
    public C1GaugeRangeAntiAliasing AntiAliasing
    {
      get
      {
        return this.antiAliasing;
      }
      set
      {
        if (this.antiAliasing != value)
        {
          // Any change triggers a redraw, because the choice between direct drawing and the
          // supersampled bitmap happens at render time.
          this.antiAliasing = value;
          this.NotifyOwner();
        }
      }
    }
    /// <summary>
    /// Specifies the range's logical width.
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Category("Layout")]
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.Width", "Specifies the range's logical width.")]
    [System.ComponentModel.DefaultValue(12.0)]
    public double Width
    {
      get
      {
        return this.width;
      }
      set
      {
        // A negative value is ignored without an error; zero is accepted, and the band then
        // collapses to its outline.
        if (this.width != value && value >= 0.0)
        {
          this.width = value;
          this.NotifyOwner();
        }
      }
    }
    /// <summary>
    /// Specifies the end width of the <see cref="T:C1.Win.C1Gauge.C1GaugeRange">C1GaugeRange</see> (<see cref="P:C1.Win.C1Gauge.C1GaugeRange.Width">Width</see> is the start width).
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.Width2", "Specifies the end width of the C1GaugeRange (Width is the start width).")]
    [System.ComponentModel.DefaultValue(double.NaN)]
    [C1.Win.C1Gauge.Localization.C1Category("Layout")]
    public double Width2
    {
      get
      {
        return this.width2;
      }
      set
      {
        // NaN restores the constant-width behavior, and negatives are ignored. Because NaN never
        // equals NaN, assigning NaN while already NaN still passes the first test and notifies the
        // owner.
        if (this.width2 != value)
        {
          if (double.IsNaN(value) || value >= 0.0)
          {
            this.width2 = value;
            this.NotifyOwner();
          }
        }
      }
    }
    /// <summary>
    /// The properties of the border of this <see cref="T:C1.Win.C1Gauge.C1GaugeRange">C1GaugeRange</see>.
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.Border", "The properties of the border of this C1GaugeRange.")]
    [System.ComponentModel.TypeConverter(typeof(C1.Win.C1Gauge.BorderExpandableConverter))]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public C1.Win.C1Gauge.C1GaugeBorder Border
    {
      get
      {
        return this.border;
      }
      set
      {
        // Null is ignored. Otherwise the values are copied into the owned border, so the object
        // passed in is not kept.
        if (value != null)
        {
          this.border.CopyFrom(value);
          this.NotifyOwner();
        }
      }
    }
    
    /// <summary>
    /// This method returns true if the <see cref="P:C1.Win.C1Gauge.C1GaugeRange.Border">Border</see>
    /// should be persisted.
    /// </summary>
    /// <returns>True if the Border should be persisted.</returns>
    protected bool ShouldSerializeBorder()
    {
      return C1.Win.C1Gauge.GaugeUtils.HasSerializableProperties(this.border);
    }
    
    /// <summary>
    /// This method resets the <see cref="P:C1.Win.C1Gauge.C1GaugeRange.Border">Border</see> to its default value.
    /// </summary>
    protected void ResetBorder()
    {
      // Clears only the common border name; other border settings keep their values.
      this.border.CommonBorderName = string.Empty;
    }
    /// <summary>
    /// Adjusts the interior filling of this <see cref="T:C1.Win.C1Gauge.C1GaugeRange">C1GaugeRange</see>.
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
    [System.ComponentModel.TypeConverter(typeof(C1.Win.C1Gauge.FillingExpandableConverter))]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.Filling", "Adjusts the interior filling of this C1GaugeRange.")]
    public C1.Win.C1Gauge.C1GaugeFilling Filling
    {
      get
      {
        return this.filling;
      }
      set
      {
        // As with Border, the values are copied into the owned filling, and a null assignment
        // leaves it unchanged.
        if (value != null)
        {
          this.filling.CopyFrom(value);
          this.NotifyOwner();
        }
      }
    }
    
    /// <summary>
    /// This method returns true if the <see cref="P:C1.Win.C1Gauge.C1GaugeRange.Filling">Filling</see>
    /// should be persisted.
    /// </summary>
    /// <returns>True if the Filling should be persisted.</returns>
    protected bool ShouldSerializeFilling()
    {
      return C1.Win.C1Gauge.GaugeUtils.HasSerializableProperties(this.filling);
    }
    
    /// <summary>
    /// This method resets the <see cref="P:C1.Win.C1Gauge.C1GaugeRange.Filling">Filling</see> to its default value.
    /// </summary>
    protected void ResetFilling()
    {
      // Clears only the common filling name.
      this.filling.CommonFillingName = string.Empty;
    }
    /// <summary>
    /// Encapsulates properties of a color gradient.
    /// </summary>
    [C1.Win.C1Gauge.Localization.C1Description("C1GaugeRange.Gradient", "Encapsulates properties of a color gradient.")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    [System.ComponentModel.TypeConverter(typeof(C1.Win.C1Gauge.GradientExpandableConverter))]
    [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
    public C1.Win.C1Gauge.C1GaugeGradient Gradient
    {
      get
      {
        return this.gradient;
      }
      set
      {
        // Copies into the owned gradient; null is ignored.
        if (value != null)
        {
          this.gradient.CopyFrom(value);
          this.NotifyOwner();
        }
      }
    }
    
    /// <summary>
    /// This method returns true if the <see cref="P:C1.Win.C1Gauge.C1GaugeRange.Gradient">Gradient</see>
    /// should be persisted.
    /// </summary>
    /// <returns>True if the Gradient should be persisted.</returns>
    protected bool ShouldSerializeGradient()
    {
      return C1.Win.C1Gauge.GaugeUtils.HasSerializableProperties(this.gradient);
    }
    
    /// <summary>
    /// This method resets the <see cref="P:C1.Win.C1Gauge.C1GaugeRange.Gradient">Gradient</see> to its default value.
    /// </summary>
    protected void ResetGradient()
    {
      // Clears only the common gradient name.
      this.gradient.CommonGradientName = string.Empty;
    }
    
    internal override double DefaultLocation
    {
      get
      {
        return 45.0;
      }
    }
    
    internal override void Render(System.Drawing.Graphics g, bool shadow)
    {
      C1.Win.C1Gauge.GaugeContainer2 container = this.Owner.GaugeContainer;
      // Clipping is applied before either renderer runs and restored at the end, so the hit region
      // below can be intersected with the clip still in effect.
      container.ApplyClipping(g, this.Owner, null, this.Clippings);
      C1.Win.C1Gauge.HitRegion region = null;
      // An owner that is neither radial nor linear draws nothing, though its clip is still applied
      // and restored.
      if (this.Owner is C1.Win.C1Gauge.C1RadialGauge)
      {
        this.RenderRadial(g, (C1.Win.C1Gauge.RadialLayout) this.Owner.PaintInfo, shadow, ref region);
      }
      else if (this.Owner is C1.Win.C1Gauge.C1LinearGauge)
      {
        this.RenderLinear(g, (C1.Win.C1Gauge.LinearLayout) this.Owner.PaintInfo, shadow, ref region);
      }
      // The renderers leave region null for shadow passes and when GetHost() is false. A region
      // that is produced is trimmed to the current clip before the painter records it.
      if (region != null)
      {
        region.Intersect(g.Clip);
        container.Painter().AddItem(region);
      }
      container.RestoreClip(g);
    }
    
    private void RenderLinear(System.Drawing.Graphics graphics, C1.Win.C1Gauge.LinearLayout layout, bool shadow, ref C1.Win.C1Gauge.HitRegion hitRegion)
    {
      double start;
      double end;
      double minimum;
      double maximum;
      // Nothing is drawn when the bounds cannot be resolved, or when the range or the scale has
      // zero extent.
      if (!this.ResolveBounds(out start, out end, out minimum, out maximum) || start == end || minimum == maximum)
      {
        return;
      }
      double location;
      double location2;
      this.ResolveLocation(out location, out location2, ((C1.Win.C1Gauge.LayoutBox) layout).scale);
      // NaN Width2 means the end width equals the start width.
      double startWidth = this.Width;
      double endWidth = this.Width2;
      if (double.IsNaN(endWidth))
      {
        endWidth = startWidth;
      }
      // Linear widths scale with trackLength; the radial path uses the layout scale instead.
      startWidth *= layout.trackLength;
      endWidth *= layout.trackLength;
      // Location and width are given at the scale's minimum and maximum and interpolated linearly
      // to the range's two ends. The end values are computed first because they read the original
      // location and startWidth, which the next lines overwrite. Example: Location 0, Location2 10
      // and fractions 0.2 and 0.7 give location 2 and location2 7.
      double fraction = this.Owner.GetFraction(end, minimum, maximum);
      double locationDelta = location2 - location;
      double widthDelta = endWidth - startWidth;
      location2 = locationDelta * fraction + location;
      endWidth = widthDelta * fraction + startWidth;
      fraction = this.Owner.GetFraction(start, minimum, maximum);
      location = location + locationDelta * fraction;
      startWidth = startWidth + widthDelta * fraction;
      // start and end become fractions of the track. position is then the range's start coordinate
      // along the track, and length its signed extent, negative when the range runs toward smaller
      // coordinates.
      start = this.Owner.ToFraction(start);
      end = this.Owner.ToFraction(end);
      double position = layout.startPosition;
      double length = layout.span;
      position = position + length * start;
      length = length * (end - start);
      // Locations are made relative to the start location, and that base is folded into the
      // translation. The polygon is therefore built around the local origin that the rotation
      // pivots on.
      double baseLocation = location;
      location -= baseLocation;
      location2 -= baseLocation;
      double angle = 0.0;
      double stretch = 1.0;
      // With AdjustAngle the slanted band is drawn straight and then rotated: stretch is
      // hypotenuse over length, and angle is atan2 in degrees. Example: length 100 and location2
      // 20 give stretch ≈ 1.0198 and angle ≈ 11.31°; length becomes ≈ 101.98 and location2 is
      // reset to 0. Vertical tracks negate the angle and descending tracks add a half turn.
      if (this.AdjustAngle && length != 0.0 && location != location2)
      {
        stretch = System.Math.Abs(System.Math.Sqrt(length * length + location2 * location2) / length);
        angle = System.Math.Atan2(location2, length) * 57.29577951308232;
        if (layout.isVertical)
        {
          angle = -angle;
        }
        if (layout.isDescending)
        {
          angle += 180.0;
        }
        location2 = location;
        length *= stretch;
      }
      // Center straddles the location line. In on a normal track, or Out on a flipped one,
      // subtracts the full width so the band lies before the line. The remaining combinations
      // extend from the line by the width.
      if (this.Alignment == C1.Win.C1Gauge.C1GaugeAlignment.Center)
      {
        location = location - startWidth * 0.5;
        location2 = location2 - endWidth * 0.5;
      }
      else if ((layout.isFlipped && this.Alignment == C1.Win.C1Gauge.C1GaugeAlignment.Out || !layout.isFlipped && this.Alignment == C1.Win.C1Gauge.C1GaugeAlignment.In))
      {
        location = location - startWidth;
        location2 = location2 - endWidth;
      }
      // The alignment offset is negated on flipped tracks so that it runs in the flipped
      // direction.
      double offset = this.AlignmentOffset;
      if (layout.isFlipped)
      {
        offset = -offset;
      }
      // baseLocation now holds the across-track coordinate of the local origin: the range's start
      // location plus the layout origin and the offset.
      baseLocation = baseLocation + (layout.origin + offset);
      double offsetX;
      double offsetY;
      // A quadrilateral in local coordinates: points 0 and 1 trace the location edge from the
      // start to the end of the range, and points 3 and 2 the far edge at location plus width. On
      // vertical tracks X runs across the track and Y along it; horizontal tracks swap these, and
      // the translation is swapped to match.
      System.Drawing.PointF[] points = new System.Drawing.PointF[4];
      if (layout.isVertical)
      {
        points[0].X = (float) location;
        points[0].Y = 0f;
        points[1].X = (float) location2;
        points[1].Y = (float) length;
        points[2].X = (float) (location2 + endWidth);
        points[2].Y = points[1].Y;
        points[3].X = (float) (location + startWidth);
        points[3].Y = points[0].Y;
        offsetX = baseLocation;
        offsetY = position;
      }
      else
      {
        points[0].X = 0f;
        points[0].Y = (float) location;
        points[1].X = (float) length;
        points[1].Y = (float) location2;
        points[2].X = points[1].X;
        points[2].Y = (float) (location2 + endWidth);
        points[3].X = points[0].X;
        points[3].Y = (float) (location + startWidth);
        offsetX = position;
        offsetY = baseLocation;
      }
      // The shadow is the same shape, shifted by the shadow offset.
      if (shadow)
      {
        offsetX += this.Shadow.OffsetXInt;
        offsetY += this.Shadow.OffsetYInt;
      }
      System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
      path.AddPolygon(points);
      // Translate then rotate, so the rotation turns the polygon about the range's start point on
      // the location line.
      graphics.TranslateTransform((float) offsetX, (float) offsetY);
      graphics.RotateTransform((float) angle);
      if (shadow)
      {
        System.Drawing.Brush shadowBrush = new System.Drawing.SolidBrush(this.Shadow.ColorInt);
        graphics.FillPath(shadowBrush, path);
        shadowBrush.Dispose();
      }
      else
      {
        System.Collections.Generic.List<C1.Win.C1Gauge.C1GaugeValueColor> valueColors = null;
        // The per-pixel value-color ramp is used only with a solid-color filling; any other brush
        // type is filled through Filling.CreateBrush. The falloff stored here is what the ramp
        // fill reads.
        if (this.Filling.BrushType == C1.Win.C1Gauge.C1GaugeBrushType.SolidColor)
        {
          C1.Win.C1Gauge.ValueColorCollection collection;
          this.falloff = this.GetEffectiveValueColors(out collection);
          valueColors = collection.GetSortedColors(this);
        }
        // Axis-aligned bounds of the polygon in local coordinates. They serve as the brush
        // rectangle, or as the area of the anti-aliasing bitmap.
        float left = (float) System.Math.Min(System.Math.Min(points[0].X, points[1].X), System.Math.Min(points[2].X, points[3].X));
        float top = (float) System.Math.Min(System.Math.Min(points[0].Y, points[1].Y), System.Math.Min(points[2].Y, points[3].Y));
        float right = (float) System.Math.Max(System.Math.Max(points[0].X, points[1].X), System.Math.Max(points[2].X, points[3].X));
        float bottom = (float) System.Math.Max(System.Math.Max(points[0].Y, points[1].Y), System.Math.Max(points[2].Y, points[3].Y));
        if (valueColors != null && valueColors.Count > 0)
        {
          this.FillLinearValueColors(graphics, layout, valueColors, position, stretch, length, location, location2, startWidth, endWidth, new System.Drawing.RectangleF(left, top, right - left, bottom - top));
        }
        else
        {
          C1.Win.C1Gauge.GaugeRect bounds = new C1.Win.C1Gauge.GaugeRect((double) left, (double) top, (double) (right - left), (double) (bottom - top));
          System.Drawing.Brush brush = this.Filling.CreateBrush(bounds);
          if (brush != null)
          {
            graphics.FillPath(brush, path);
            brush.Dispose();
          }
        }
        // The border pen is sized from trackLength and drawn after the fill, so it lies on top of
        // it.
        System.Drawing.Pen pen = this.Border.CreatePen(layout.trackLength);
        if (pen != null)
        {
          graphics.DrawPath(pen, path);
          pen.Dispose();
        }
        // The region is built from the untransformed path, so the same translate and rotate are
        // applied to it explicitly to match where the band was drawn.
        if (this.GetHost())
        {
          System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
          matrix.Translate((float) offsetX, (float) offsetY);
          matrix.Rotate((float) angle);
          System.Drawing.Region hitArea = new System.Drawing.Region(path);
          hitArea.Transform(matrix);
          matrix.Dispose();
          hitRegion = new C1.Win.C1Gauge.HitRegion(this);
          hitRegion.Union(hitArea);
          hitArea.Dispose();
        }
      }
      // ResetTransform sets the world transform to identity, which also discards any transform the
      // caller had set.
      graphics.ResetTransform();
      path.Dispose();
    }
    
    /// <summary>
    /// Paints the band row by row on vertical tracks, or column by column on horizontal ones.
    /// Colors are interpolated between value-color stops placed along the track, written into an
    /// int pixel buffer and passed to GaugeUtils.DrawPixels. Coordinates are RenderLinear's local
    /// ones: along the track measured from the range start (first = 0), across it by location and
    /// widths.
    /// </summary>
    private void FillLinearValueColors(System.Drawing.Graphics graphics, C1.Win.C1Gauge.LinearLayout layout, System.Collections.Generic.List<C1.Win.C1Gauge.C1GaugeValueColor> valueColors, double position, double stretch, double length, double location, double location2, double startWidth, double endWidth, System.Drawing.RectangleF bounds)
    {
      bounds.Inflate(1f, 1f);
      double first = 0.0;
      // A value at scale fraction f maps to f * colorScale + colorOffset along the band. Example:
      // startPosition 10, span 200, range start position 50 and stretch 1; f = 0.5 gives 100 - 40
      // = 60, which is 60 past the range start, at track position 110.
      double colorOffset = (layout.startPosition - position) * stretch;
      double colorScale = layout.span * stretch;
      // Each extent grows by half a pixel in the direction of its sign; Sign(0) is 0, so a zero
      // extent stays zero.
      length += (double) ((float) System.Math.Sign(length)) * 0.5;
      colorScale += (double) ((float) System.Math.Sign(colorScale)) * 0.5;
      startWidth += (double) ((float) System.Math.Sign(startWidth)) * 0.5;
      endWidth += (double) ((float) System.Math.Sign(endWidth)) * 0.5;
      System.Drawing.Bitmap bitmap = null;
      System.Drawing.Graphics target = graphics;
      float step;
      C1.Win.C1Gauge.GaugeColor[] stops;
      float rangeStart;
      float rangeEnd;
      float leftEdge;
      float rightEdge;
      float leftSlope;
      float rightSlope;
      int stopIndex;
      int stopCount;
      C1.Win.C1Gauge.GaugeColor current;
      C1.Win.C1Gauge.GaugeColor next;
      C1GaugeValueColorFalloff falloffMode;
      // Anti-aliasing draws into a bitmap 2 (LowQuality) or 4 times the size of the bounds. The
      // along and across coordinates are shifted so the bounds' corner becomes the bitmap origin,
      // then every coordinate and extent is multiplied by the factor. Widths are only scaled, not
      // shifted, because they are lengths.
      if (this.antiAliasing != C1GaugeRangeAntiAliasing.None)
      {
        float factor = (this.antiAliasing == C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.LowQuality ? 2f : 4f);
        if (layout.isVertical)
        {
          first = first - bounds.Y;
          colorOffset = colorOffset - bounds.Y;
          location -= bounds.X;
          location2 -= bounds.X;
        }
        else
        {
          first = first - bounds.X;
          colorOffset = colorOffset - bounds.X;
          location -= bounds.Y;
          location2 -= bounds.Y;
        }
        first = first * factor;
        length *= factor;
        colorOffset = colorOffset * factor;
        colorScale *= factor;
        startWidth *= factor;
        location *= factor;
        endWidth *= factor;
        location2 *= factor;
        // Bitmap size is bounds times factor, rounded to the nearest pixel, in premultiplied ARGB
        // with the target graphics' resolution.
        bitmap = new System.Drawing.Bitmap((int) (bounds.Width * factor + 0.5f), (int) (bounds.Height * factor + 0.5f), System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
        target = System.Drawing.Graphics.FromImage(bitmap);
      }
      // Each stop's weight is its along-track coordinate, in the same space as the scan loops
      // below, so stops and pixels compare directly.
      stops = new C1.Win.C1Gauge.GaugeColor[valueColors.Count];
      for (int index = 0; index < valueColors.Count; index++)
      {
        C1.Win.C1Gauge.C1GaugeValueColor valueColor = valueColors[index];
        step = (float) (this.Owner.ToFractionSafe(valueColor.InnerValue) * colorScale + colorOffset);
        stops[index] = new C1.Win.C1Gauge.GaugeColor(valueColor.ColorIntBack, step);
      }
      // From here on startWidth and endWidth hold the far-edge positions at the range's start and
      // end, not widths.
      startWidth = startWidth + location;
      endWidth = endWidth + location2;
      rangeStart = (float) first;
      rangeEnd = (float) (first + length);
      // The +0.5 makes the later int truncation round non-negative edge positions to the nearest
      // pixel.
      leftEdge = (float) (location + 0.5);
      rightEdge = (float) (startWidth + 0.5);
      leftSlope = 0f;
      rightSlope = 0f;
      // Slopes give how far each edge moves across the track per unit along it; a zero length
      // leaves both at zero.
      if (length != 0.0)
      {
        leftSlope = (float) ((location2 - location) / length);
        rightSlope = (float) ((endWidth - startWidth) / length);
      }
      stopIndex = 0;
      stopCount = stops.Length;
      // The stop walk starts with current and next on the first stop and step 0, so coordinates
      // before the first stop take its flat color. Whenever a coordinate passes next.weight the
      // walk advances, and step becomes 1 over the gap between the two stops for MixWithFalloff.
      // Past the last stop the loop breaks with current and next on the same stop, so step is 0
      // and the last color is used flat. stops[0] needs at least one value color, which both
      // callers check.
      current = stops[0];
      next = current;
      falloffMode = this.falloff;
      step = 0f;
      if (layout.isVertical)
      {
        if (length > 0.0)
        {
          // Pixel box: columns from the nearer location edge to the farther far edge plus one,
          // rows from the range start to its end, both rounded by the ±0.5.
          int left = (int) ((location <= location2 ? location : location2) - 0.5);
          int right = (int) ((endWidth >= startWidth ? endWidth : startWidth) + 1.0);
          int top = (int) (first - 0.5);
          int bottom = (int) (first + length + 0.5);
          int columns = right - left;
          int rows = bottom - top;
          if (columns > 0 && rows > 0)
          {
            int[] pixels = new int[columns * rows];
            int rowOffset = 0;
            leftEdge -= left;
            rightEdge -= left;
            // Rows outside [rangeStart, rangeEnd] stay transparent, but rowOffset still advances
            // so each row keeps its own slice of the buffer.
            for (int row = 0; row < rows; row++)
            {
              float coordinate = top + row;
              if (coordinate >= rangeStart && coordinate <= rangeEnd)
              {
                if (stopIndex < stopCount && coordinate >= next.weight)
                {
                  do
                  {
                    stopIndex++;
                    current = next;
                    if (stopIndex >= stopCount)
                    {
                      break;
                    }
                    next = stops[stopIndex];
                  }
                  while (coordinate >= next.weight);
                  step = next.weight - current.weight;
                  if (step != 0f)
                  {
                    step = 1f / step;
                  }
                }
                int color;
                if (falloffMode == C1GaugeValueColorFalloff.None || step == 0f)
                {
                  color = current.ToArgb();
                }
                else
                {
                  color = current.MixWithFalloff((coordinate - current.weight) * step, next, falloffMode);
                }
                // Edges are evaluated at the offset from the range start. One color fills the span
                // from the left edge to the right edge, because color varies only along the track.
                coordinate = coordinate - rangeStart;
                for (int pixel = (int) (coordinate * leftSlope + leftEdge) + rowOffset, pixelEnd = (int) (coordinate * rightSlope + rightEdge) + rowOffset; pixel < pixelEnd; pixel++)
                {
                  pixels[pixel] = color;
                }
              }
              rowOffset += columns;
            }
            C1.Win.C1Gauge.GaugeUtils.DrawPixels(target, pixels, left, top, columns, rows);
          }
        }
        else
        {
          // Negative length: the band extends toward smaller coordinates. Rows are scanned from
          // the bottom up so the range start is met first, the range and stop tests are mirrored,
          // and rowOffset counts down so row r uses offset r * columns.
          int left = (int) ((location <= location2 ? location : location2) - 0.5);
          int right = (int) ((endWidth >= startWidth ? endWidth : startWidth) + 1.0);
          int top = (int) (first + length - 0.5);
          int bottom = (int) (first + 0.5);
          int columns = right - left;
          int rows = bottom - top;
          if (columns > 0 && rows > 0)
          {
            int[] pixels = new int[columns * rows];
            int rowOffset = rows * columns;
            leftEdge -= left;
            rightEdge -= left;
            for (int row = rows - 1; row >= 0; row--)
            {
              float coordinate = top + row;
              rowOffset -= columns;
              if (coordinate >= rangeEnd && coordinate <= rangeStart)
              {
                if (stopIndex < stopCount && coordinate <= next.weight)
                {
                  do
                  {
                    stopIndex++;
                    current = next;
                    if (stopIndex >= stopCount)
                    {
                      break;
                    }
                    next = stops[stopIndex];
                  }
                  while (coordinate <= next.weight);
                  step = next.weight - current.weight;
                  if (step != 0f)
                  {
                    step = 1f / step;
                  }
                }
                int color;
                if (falloffMode == C1GaugeValueColorFalloff.None || step == 0f)
                {
                  color = current.ToArgb();
                }
                else
                {
                  color = current.MixWithFalloff((coordinate - current.weight) * step, next, falloffMode);
                }
                // coordinate - rangeStart is negative here, and so is the length that divides the
                // slopes, so the products still move the edges toward the end of the band.
                coordinate = coordinate - rangeStart;
                for (int pixel = (int) (coordinate * leftSlope + leftEdge) + rowOffset, pixelEnd = (int) (coordinate * rightSlope + rightEdge) + rowOffset; pixel < pixelEnd; pixel++)
                {
                  pixels[pixel] = color;
                }
              }
            }
            C1.Win.C1Gauge.GaugeUtils.DrawPixels(target, pixels, left, top, columns, rows);
          }
        }
      }
      else if (length > 0.0)
      {
        // Horizontal tracks swap the roles: columns run along the track and rows across it, and
        // each column is filled as a vertical run.
        int left = (int) (first - 0.5);
        int right = (int) (first + length + 0.5);
        int top = (int) ((location <= location2 ? location : location2) - 0.5);
        int bottom = (int) ((endWidth >= startWidth ? endWidth : startWidth) + 1.0);
        int columns = right - left;
        int rows = bottom - top;
        if (columns > 0 && rows > 0)
        {
          int[] pixels = new int[columns * rows];
          leftEdge -= top;
          rightEdge -= top;
          for (int column = 0; column < columns; column++)
          {
            float coordinate = left + column;
            if (coordinate >= rangeStart && coordinate <= rangeEnd)
            {
              if (stopIndex < stopCount && coordinate >= next.weight)
              {
                do
                {
                  stopIndex++;
                  current = next;
                  if (stopIndex >= stopCount)
                  {
                    break;
                  }
                  next = stops[stopIndex];
                }
                while (coordinate >= next.weight);
                step = next.weight - current.weight;
                if (step != 0f)
                {
                  step = 1f / step;
                }
              }
              int color;
              if (falloffMode == C1GaugeValueColorFalloff.None || step == 0f)
              {
                color = current.ToArgb();
              }
              else
              {
                color = current.MixWithFalloff((coordinate - current.weight) * step, next, falloffMode);
              }
              coordinate -= rangeStart;
              int pixelRow = (int) (coordinate * leftSlope + leftEdge);
              int pixelRowEnd = (int) (coordinate * rightSlope + rightEdge);
              // Row-major index of row pixelRow in this column; adding columns steps down one row.
              int pixel = pixelRow * columns + column;
              while (pixelRow < pixelRowEnd)
              {
                pixelRow++;
                pixels[pixel] = color;
                pixel += columns;
              }
            }
          }
          C1.Win.C1Gauge.GaugeUtils.DrawPixels(target, pixels, left, top, columns, rows);
        }
      }
      else
      {
        // Negative-length horizontal case: columns are scanned from right to left, with the same
        // mirrored tests as the vertical reverse branch.
        int left = (int) (first + length - 0.5);
        int right = (int) (first + 0.5);
        int top = (int) ((location <= location2 ? location : location2) - 0.5);
        int bottom = (int) ((endWidth >= startWidth ? endWidth : startWidth) + 1.0);
        int columns = right - left;
        int rows = bottom - top;
        if (columns > 0 && rows > 0)
        {
          int[] pixels = new int[columns * rows];
          leftEdge -= top;
          rightEdge -= top;
          for (int column = columns - 1; column >= 0; column--)
          {
            float coordinate = left + column;
            if (coordinate >= rangeEnd && coordinate <= rangeStart)
            {
              if (stopIndex < stopCount && coordinate <= next.weight)
              {
                do
                {
                  stopIndex++;
                  current = next;
                  if (stopIndex >= stopCount)
                  {
                    break;
                  }
                  next = stops[stopIndex];
                }
                while (coordinate <= next.weight);
                step = next.weight - current.weight;
                if (step != 0f)
                {
                  step = 1f / step;
                }
              }
              int color;
              if (falloffMode == C1GaugeValueColorFalloff.None || step == 0f)
              {
                color = current.ToArgb();
              }
              else
              {
                color = current.MixWithFalloff((coordinate - current.weight) * step, next, falloffMode);
              }
              coordinate = coordinate - rangeStart;
              int pixelRow = (int) (coordinate * leftSlope + leftEdge);
              int pixelRowEnd = (int) (coordinate * rightSlope + rightEdge);
              int pixel = pixelRow * columns + column;
              while (pixelRow < pixelRowEnd)
              {
                pixelRow++;
                pixels[pixel] = color;
                pixel += columns;
              }
            }
          }
          C1.Win.C1Gauge.GaugeUtils.DrawPixels(target, pixels, left, top, columns, rows);
        }
      }
      // The supersampled bitmap is drawn down into the inflated bounds using Low or
      // HighQualityBicubic interpolation. The caller's interpolation mode is then restored and the
      // bitmap released.
      if (bitmap != null)
      {
        target.Dispose();
        System.Drawing.RectangleF sourceRect = new System.Drawing.RectangleF(0f, 0f, (float) bitmap.Width, (float) bitmap.Height);
        System.Drawing.Drawing2D.InterpolationMode previousMode = graphics.InterpolationMode;
        graphics.InterpolationMode = (this.antiAliasing == C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.LowQuality ? System.Drawing.Drawing2D.InterpolationMode.Low : System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
        graphics.DrawImage(bitmap, bounds, sourceRect, System.Drawing.GraphicsUnit.Pixel);
        graphics.InterpolationMode = previousMode;
        bitmap.Dispose();
      }
      this.colorStops = null;
    }
    
    private void RenderRadial(System.Drawing.Graphics graphics, C1.Win.C1Gauge.RadialLayout layout, bool shadow, ref C1.Win.C1Gauge.HitRegion hitRegion)
    {
      double start;
      double end;
      double minimum;
      double maximum;
      // Same early exit as RenderLinear for unresolved or empty bounds.
      if (!this.ResolveBounds(out start, out end, out minimum, out maximum) || start == end || minimum == maximum)
      {
        return;
      }
      double location;
      double location2;
      this.ResolveLocation(out location, out location2, ((C1.Win.C1Gauge.LayoutBox) layout).scale);
      double startWidth = this.Width;
      double endWidth = this.Width2;
      if (double.IsNaN(endWidth))
      {
        endWidth = startWidth;
      }
      // Radial widths scale with the layout's scale rather than a track length.
      startWidth *= ((C1.Win.C1Gauge.LayoutBox) layout).scale;
      endWidth *= ((C1.Win.C1Gauge.LayoutBox) layout).scale;
      // Same end-first interpolation as RenderLinear: the end values are taken before location and
      // startWidth are overwritten.
      double fraction = this.Owner.GetFraction(end, minimum, maximum);
      double locationDelta = location2 - location;
      double widthDelta = endWidth - startWidth;
      location2 = locationDelta * fraction + location;
      endWidth = widthDelta * fraction + startWidth;
      fraction = this.Owner.GetFraction(start, minimum, maximum);
      location = location + locationDelta * fraction;
      startWidth = startWidth + widthDelta * fraction;
      // In pulls the band inward by its full width and Center by half; otherwise location stays
      // the inner edge. Unlike the linear case, nothing here depends on flipping, and the offset
      // is added as it is.
      if (this.Alignment == C1.Win.C1Gauge.C1GaugeAlignment.In)
      {
        location = location - startWidth;
        location2 = location2 - endWidth;
      }
      else if (this.Alignment == C1.Win.C1Gauge.C1GaugeAlignment.Center)
      {
        location = location - startWidth * 0.5;
        location2 = location2 - endWidth * 0.5;
      }
      location = location + this.AlignmentOffset;
      location2 = location2 + this.AlignmentOffset;
      // A band reaching past the center is trimmed: the part below radius 0 is taken off the
      // width, location is set to 0, and the width is floored at 0. Example: location -3 with
      // width 10 becomes 0 and 7; location -15 with width 10 becomes 0 and 0.
      if (location < 0.0)
      {
        startWidth += location;
        location = 0.0;
        if (startWidth < 0.0)
        {
          startWidth = 0.0;
        }
      }
      if (location2 < 0.0)
      {
        endWidth += location2;
        location2 = 0.0;
        if (endWidth < 0.0)
        {
          endWidth = 0.0;
        }
      }
      start = this.Owner.ToFraction(start);
      end = this.Owner.ToFraction(end);
      // angle and sweep are in degrees along the gauge arc, limited to the range's fractions of
      // the scale.
      double angle = layout.startAngle;
      double sweep = layout.sweepAngle;
      angle = angle + sweep * start;
      sweep = sweep * (end - start);
      // The path follows the inner arc from start to end, crosses to the outer arc, runs back
      // along the reversed outer arc, and crosses to the inner start. The outer arc sits one unit
      // further out. The radial edge lines are added only at ends with positive width, and with no
      // width at either end only the inner curve remains.
      System.Drawing.PointF[] innerPoints = GetArcPoints(layout, angle, sweep, location, location2);
      System.Drawing.PointF[] outerPoints = null;
      bool hasStartWidth = startWidth > 0.0;
      bool hasEndWidth = endWidth > 0.0;
      if (hasStartWidth | hasEndWidth)
      {
        outerPoints = GetArcPoints(layout, angle, sweep, location + startWidth + 1.0, location2 + endWidth + 1.0);
        System.Array.Reverse(outerPoints);
      }
      System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
      path.AddCurve(innerPoints);
      if (hasEndWidth)
      {
        path.AddLine(innerPoints[innerPoints.Length - 1], outerPoints[0]);
      }
      if (outerPoints != null)
      {
        path.AddCurve(outerPoints);
      }
      if (hasStartWidth)
      {
        path.AddLine(outerPoints[outerPoints.Length - 1], innerPoints[0]);
      }
      // The shadow is filled through a temporary translation, then ResetTransform returns the
      // world transform to identity.
      if (shadow)
      {
        System.Drawing.Brush shadowBrush = new System.Drawing.SolidBrush(this.Shadow.ColorInt);
        graphics.TranslateTransform((float) this.Shadow.OffsetXInt, (float) this.Shadow.OffsetYInt);
        graphics.FillPath(shadowBrush, path);
        graphics.ResetTransform();
        shadowBrush.Dispose();
      }
      else
      {
        System.Collections.Generic.List<C1.Win.C1Gauge.C1GaugeValueColor> valueColors = null;
        if (this.Filling.BrushType == C1.Win.C1Gauge.C1GaugeBrushType.SolidColor)
        {
          C1.Win.C1Gauge.ValueColorCollection collection;
          this.falloff = this.GetEffectiveValueColors(out collection);
          valueColors = collection.GetSortedColors(this);
        }
        // The angular ramp fill receives the path bounds, which become the bitmap area when
        // anti-aliasing.
        if (valueColors != null && valueColors.Count > 0)
        {
          this.FillRadialValueColors(graphics, layout, valueColors, angle, sweep, location, location2, startWidth, endWidth, path.GetBounds());
        }
        else
        {
          // Brush bounds are a square centered on the gauge with the largest outer radius, so a
          // brush is laid out over the full circle the band lies on.
          C1.Win.C1Gauge.GaugeRect bounds = new C1.Win.C1Gauge.GaugeRect();
          double radius = System.Math.Max(location + startWidth, location2 + endWidth);
          bounds.x = layout.centerX - radius;
          bounds.y = layout.centerY - radius;
          bounds.width = radius + radius;
          bounds.height = bounds.width;
          System.Drawing.Brush brush = this.Filling.CreateBrush(bounds);
          if (brush != null)
          {
            graphics.FillPath(brush, path);
            brush.Dispose();
          }
        }
        System.Drawing.Pen pen = this.Border.CreatePen(((C1.Win.C1Gauge.LayoutBox) layout).scale);
        if (pen != null)
        {
          graphics.DrawPath(pen, path);
          pen.Dispose();
        }
        // The path was drawn without any added transform, so the hit region is built from it
        // directly.
        if (this.GetHost())
        {
          System.Drawing.Region hitArea = new System.Drawing.Region(path);
          hitRegion = new C1.Win.C1Gauge.HitRegion(this);
          hitRegion.Union(hitArea);
          hitArea.Dispose();
        }
      }
      path.Dispose();
    }
    
    /// <summary>
    /// Returns points along a spiral from (angle, radius) to (angle + sweep, radius2), with the
    /// radius linear in the angle. Angles are degrees, and with GDI+ y pointing down, positive
    /// angles turn clockwise on screen.
    /// </summary>
    private static System.Drawing.PointF[] GetArcPoints(C1.Win.C1Gauge.RadialLayout layout, double angle, double sweep, double radius, double radius2)
    {
      System.Collections.Generic.List<System.Drawing.PointF> points = new System.Collections.Generic.List<System.Drawing.PointF>();
      // Three segments for each whole 15 degrees of sweep, counted with integer division, with the
      // sign dropped and a minimum of 9. Example: sweep 270 gives 18 * 3 = 54 segments (55
      // points); sweep 40 gives 6, raised to 9; sweep -100 gives -6 * 3 = -18, made 18.
      int segments = ((int) sweep) / 15 * 3;
      if (segments < 0)
      {
        segments = -segments;
      }
      if (segments < 9)
      {
        segments = 9;
      }
      double x = System.Math.Cos(angle * 0.017453292519943295) * radius + layout.centerX;
      double y = System.Math.Sin(angle * 0.017453292519943295) * radius + layout.centerY;
      points.Add(new System.Drawing.PointF((float) x, (float) y));
      for (int index = 0; index < segments; index++)
      {
        // Point i + 1 lies at fraction (i + 1) / segments of both the sweep and the radius change,
        // so the last point is exactly at angle + sweep and radius2.
        double fraction = (double) (index + 1) / (double) segments;
        double currentRadius = (radius2 - radius) * fraction + radius;
        double currentAngle = (sweep * fraction + angle) * 0.017453292519943295;
        x = System.Math.Cos(currentAngle) * currentRadius + layout.centerX;
        y = System.Math.Sin(currentAngle) * currentRadius + layout.centerY;
        points.Add(new System.Drawing.PointF((float) x, (float) y));
      }
      return points.ToArray();
    }
    
    /// <summary>
    /// Paints the annular band pixel by pixel, with colors interpolated by angle between
    /// value-color stops. It converts the band to radians and radii and sets the shared fields.
    /// Then it cuts [fromAngle, toAngle] into octant pieces, and the matching FillOctant method
    /// scans each piece's bounding box, finding every pixel's angle through the arctangent table.
    /// </summary>
    private void FillRadialValueColors(System.Drawing.Graphics graphics, C1.Win.C1Gauge.RadialLayout layout, System.Collections.Generic.List<C1.Win.C1Gauge.C1GaugeValueColor> valueColors, double angle, double sweep, double innerStart, double innerEnd, double startWidth, double endWidth, System.Drawing.RectangleF bounds)
    {
      bounds.Inflate(1f, 1f);
      // The scale's start and sweep in radians, so value colors map to absolute angles in the same
      // units as the sector bounds.
      double scaleStart = layout.startAngle * 0.017453292519943295;
      double scaleSweep = layout.sweepAngle * 0.017453292519943295;
      // Widths grow by half a pixel away from zero, as in the linear fill.
      startWidth += (double) ((float) System.Math.Sign(startWidth)) * 0.5;
      endWidth += (double) ((float) System.Math.Sign(endWidth)) * 0.5;
      System.Drawing.Bitmap bitmap = null;
      System.Drawing.Graphics target = graphics;
      float fromAngle;
      float toAngle;
      float swap;
      int firstOctant;
      int lastOctant;
      int octant;
      float turnOffset;
      // Without anti-aliasing, the octants draw straight onto the graphics around the layout
      // center.
      if (this.antiAliasing == C1GaugeRangeAntiAliasing.None)
      {
        this.center = new System.Drawing.PointF((float) layout.centerX, (float) layout.centerY);
      }
      else
      {
        // With anti-aliasing, radii are multiplied by the factor, and the center is moved into
        // bitmap coordinates (relative to the bounds' corner, then scaled).
        float factor = (this.antiAliasing == C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.LowQuality ? 2f : 4f);
        startWidth *= factor;
        innerStart *= factor;
        endWidth *= factor;
        innerEnd *= factor;
        this.center = new System.Drawing.PointF(((float) layout.centerX - bounds.X) * factor, ((float) layout.centerY - bounds.Y) * factor);
        bitmap = new System.Drawing.Bitmap((int) (bounds.Width * factor + 0.5f), (int) (bounds.Height * factor + 0.5f), System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
        target = System.Drawing.Graphics.FromImage(bitmap);
      }
      // Each stop's weight is the absolute angle, in radians, of its value on the scale.
      this.colorStops = new C1.Win.C1Gauge.GaugeColor[valueColors.Count];
      for (int index = 0; index < valueColors.Count; index++)
      {
        C1.Win.C1Gauge.C1GaugeValueColor valueColor = valueColors[index];
        fromAngle = (float) (this.Owner.ToFractionSafe(valueColor.InnerValue) * scaleSweep + scaleStart);
        this.colorStops[index] = new C1.Win.C1Gauge.GaugeColor(valueColor.ColorIntBack, fromAngle);
      }
      // A fresh 450-entry table that ComputeSamples and the FillOctant methods share for this fill
      // only.
      this.samples = new C1GaugeRange.RangeSample[450];
      // startWidth and endWidth become the outer radii at the range's start and end.
      startWidth = startWidth + innerStart;
      endWidth = endWidth + innerEnd;
      fromAngle = (float) (angle * 0.017453292519943295);
      toAngle = (float) ((angle + sweep) * 0.017453292519943295);
      this.baseAngle = fromAngle;
      this.innerRadius = (float) innerStart;
      this.outerRadius = (float) startWidth;
      this.innerSlope = 0f;
      // Slopes are the radius change per radian over the range's sweep. Example: an inner radius
      // of 100 at the start and 120 at the end over π/2 gives innerSlope ≈ 12.73. A zero sweep
      // leaves both slopes at 0.
      this.outerSlope = toAngle - fromAngle;
      if (this.outerSlope != 0f)
      {
        this.innerSlope = (float) (innerEnd - innerStart) / this.outerSlope;
        this.outerSlope = (float) (endWidth - startWidth) / this.outerSlope;
      }
      // The angles are swapped for a negative sweep so the octant loop always runs upward;
      // isReversed tells ComputeSamples to visit angles from high to low.
      if (fromAngle < toAngle)
      {
        this.isReversed = false;
      }
      else
      {
        this.isReversed = true;
        swap = fromAngle;
        fromAngle = toAngle;
        toAngle = swap;
      }
      // Octant numbers are floor(angle / (π/4)). The int cast truncates toward zero, so a negative
      // angle with a remainder is corrected down by one. Example: fromAngle -0.5 gives
      // (int)(-0.637) = 0, corrected to -1.
      firstOctant = (int) (fromAngle / 0.7853982f);
      lastOctant = (int) (toAngle / 0.7853982f);
      if (fromAngle - 0.7853982f * firstOctant < 0f)
      {
        firstOctant--;
      }
      if (toAngle - 0.7853982f * lastOctant < 0f)
      {
        lastOctant--;
      }
      // turnOffset is the whole turns, in radians, before the first octant, and octant is its
      // position 0 to 7 within that turn. C# division and remainder truncate toward zero, so a
      // negative octant borrows a turn. Example: firstOctant -1 gives turnOffset -2π and octant 7
      // (-π/4 to 0); firstOctant 9 gives 2π and octant 1.
      octant = firstOctant / 8;
      turnOffset = 6.2831855f * octant;
      octant = firstOctant % 8;
      if (octant < 0)
      {
        turnOffset -= 6.2831855f;
        octant += 8;
      }
      // Each octant's nominal range, shifted by turnOffset, is clipped to [fromAngle, toAngle], so
      // the first and last pieces may be partial.
      for (int current = firstOctant; current <= lastOctant; current++)
      {
        float sectorStart = octantAngles[octant] + turnOffset;
        float sectorEnd = octantAngles[octant + 1] + turnOffset;
        if (sectorStart < fromAngle)
        {
          sectorStart = fromAngle;
        }
        if (sectorEnd > toAngle)
        {
          sectorEnd = toAngle;
        }
        switch (octant)
        {
          case 0:
            this.FillOctant0(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 1:
            this.FillOctant1(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 2:
            this.FillOctant2(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 3:
            this.FillOctant3(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 4:
            this.FillOctant4(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 5:
            this.FillOctant5(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 6:
            this.FillOctant6(target, turnOffset, sectorStart, sectorEnd);
            break;
          case 7:
            this.FillOctant7(target, turnOffset, sectorStart, sectorEnd);
            break;
        }
        // After octant 7 the next turn starts at octant 0, 2π further on.
        octant++;
        if (octant == 8)
        {
          turnOffset += 6.2831855f;
          octant = 0;
        }
      }
      // The bitmap is scaled back into the inflated path bounds with the same interpolation choice
      // as the linear fill.
      if (bitmap != null)
      {
        target.Dispose();
        System.Drawing.RectangleF sourceRect = new System.Drawing.RectangleF(0f, 0f, (float) bitmap.Width, (float) bitmap.Height);
        System.Drawing.Drawing2D.InterpolationMode previousMode = graphics.InterpolationMode;
        graphics.InterpolationMode = (this.antiAliasing == C1.Win.C1Gauge.C1GaugeRangeAntiAliasing.LowQuality ? System.Drawing.Drawing2D.InterpolationMode.Low : System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
        graphics.DrawImage(bitmap, bounds, sourceRect, System.Drawing.GraphicsUnit.Pixel);
        graphics.InterpolationMode = previousMode;
        bitmap.Dispose();
      }
      // The shared tables are cleared after every fill; ComputeSamples and the FillOctant methods
      // depend on them being set by the code above.
      this.colorStops = null;
      this.samples = null;
    }
    
    /// <summary>
    /// Octant 0 covers 0 to π/4 past the turn, with x right and y down from the center, so 0 ≤ dy ≤
    /// dx. A pixel's sample is (int)(450 * dy / dx), the tangent slice it falls in. The pixel takes
    /// that sample's color when its squared distance from the center lies between the sample's
    /// squared radii.
    /// </summary>
    private void FillOctant0(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      // ComputeSamples builds the table for this sector with angle = turnOffset + atanTable[i]. If
      // no sample falls inside the sector, there is nothing to draw.
      if (!this.ComputeSamples(true, turnOffset, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      // Bounding box from the sector's end points, with minRadius for the nearest corner and
      // maxRadius for the farthest, widened by the -0.5 and +1.
      int left = (int) (System.Math.Cos(sectorEnd) * minRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorStart) * minRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorStart) * maxRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorEnd) * maxRadius + this.center.Y + 1.0);
      // The box is pulled onto this octant's side of the center. dx must be at least 0.0001
      // because it is the divisor, and dy must not be negative.
      for (; left - this.center.X < 0.0001f; left++)
      {
        ;
      }
      for (; top - this.center.Y < 0f; top++)
      {
        ;
      }
      // right and bottom become the box width and height in pixels, counting both end pixels.
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = left - this.center.X;
        float dy = top - this.center.Y;
        int pixel = 0;
        int rowEnd = 0;
        // Row-major scan of the box. Pixels beyond the diagonal (index ≥ 450), outside the band,
        // or on reset samples keep the value 0.
        while (pixel < count)
        {
          rowEnd += right;
          // dy * 450 is computed once per row; each pixel then needs one division.
          float ratio = dy * 450f;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            int sampleIndex = (int) (ratio / dx);
            if (sampleIndex < 450)
            {
              C1GaugeRange.RangeSample sample = table[sampleIndex];
              float distanceSquared = dx * dx + dySquared;
              if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
              {
                pixels[pixel] = sample.Color;
              }
            }
            pixel++;
            dx++;
          }
          dy++;
        }
        // The buffer is drawn with its top-left at (left, top), width right and height bottom.
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 1 covers π/4 to π/2, with dy ≥ dx ≥ 0, and angles are measured back from π/2.
    /// ComputeSamples uses offset - atanTable[449 - i] with offset turnOffset + π/2, while the
    /// pixel index (int)(450 - 450 * dx / dy) puts the tangent slice of dx/dy at 449 - index. dy is
    /// the divisor here, so the 0.0001 margin applies to the top edge.
    /// </summary>
    private void FillOctant1(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(false, turnOffset + 1.5707964f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorEnd) * minRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorStart) * minRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorStart) * maxRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorEnd) * maxRadius + this.center.Y + 1.0);
      for (; left - this.center.X < 0f; left++)
      {
        ;
      }
      for (; top - this.center.Y < 0.0001f; top++)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = left - this.center.X;
        float dy = top - this.center.Y;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = 450f / dy;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            // Pixels with dx > dy lie on octant 0's side of the diagonal and would give a negative
            // index, so they are skipped.
            if (dx <= dy)
            {
              int sampleIndex = (int) (450f - dx * ratio);
              if (sampleIndex < 450)
              {
                C1GaugeRange.RangeSample sample = table[sampleIndex];
                float distanceSquared = dx * dx + dySquared;
                if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
                {
                  pixels[pixel] = sample.Color;
                }
              }
            }
            pixel++;
            dx++;
          }
          dy++;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 2 covers π/2 to 3π/4. dx is measured leftward (center.X - x), so it shrinks as the
    /// scan moves right, and the angle is π/2 + atan(dx / dy). Because the left bound depends on
    /// maxRadius and the right bound on minRadius, right is pulled back to stay left of the center.
    /// </summary>
    private void FillOctant2(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(true, turnOffset + 1.5707964f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorEnd) * maxRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorEnd) * minRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorStart) * minRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorStart) * maxRadius + this.center.Y + 1.0);
      for (; this.center.X - right < 0f; right--)
      {
        ;
      }
      for (; top - this.center.Y < 0.0001f; top++)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = this.center.X - left;
        float dy = top - this.center.Y;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = 450f / dy;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            int sampleIndex = (int) (dx * ratio);
            if (sampleIndex < 450)
            {
              C1GaugeRange.RangeSample sample = table[sampleIndex];
              float distanceSquared = dx * dx + dySquared;
              if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
              {
                pixels[pixel] = sample.Color;
              }
            }
            pixel++;
            dx--;
          }
          dy++;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 3 covers 3π/4 to π, with leftward dx ≥ dy, and the angle is π - atan(dy / dx). dx is
    /// the divisor, so the right edge keeps a 0.0001 margin from the center.
    /// </summary>
    private void FillOctant3(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(false, turnOffset + 3.1415927f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorEnd) * maxRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorEnd) * minRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorStart) * minRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorStart) * maxRadius + this.center.Y + 1.0);
      for (; this.center.X - right < 0.0001f; right--)
      {
        ;
      }
      for (; top - this.center.Y < 0f; top++)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = this.center.X - left;
        float dy = top - this.center.Y;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = dy * 450f;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            // Pixels with dy > dx belong to octant 2 and would give a negative index, so they are
            // skipped.
            if (dy <= dx)
            {
              int sampleIndex = (int) (450f - ratio / dx);
              if (sampleIndex < 450)
              {
                C1GaugeRange.RangeSample sample = table[sampleIndex];
                float distanceSquared = dx * dx + dySquared;
                if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
                {
                  pixels[pixel] = sample.Color;
                }
              }
            }
            pixel++;
            dx--;
          }
          dy++;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 4 covers π to 5π/4. Both offsets are measured toward the upper left: dx leftward and
    /// dy = center.Y - y, which shrinks down the box. The angle is π + atan(dy / dx), with dx as
    /// the divisor.
    /// </summary>
    private void FillOctant4(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(true, turnOffset + 3.1415927f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorStart) * maxRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorEnd) * maxRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorEnd) * minRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorStart) * minRadius + this.center.Y + 1.0);
      for (; this.center.X - right < 0.0001f; right--)
      {
        ;
      }
      for (; this.center.Y - bottom < 0f; bottom--)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = this.center.X - left;
        float dy = this.center.Y - top;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = dy * 450f;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            int sampleIndex = (int) (ratio / dx);
            if (sampleIndex < 450)
            {
              C1GaugeRange.RangeSample sample = table[sampleIndex];
              float distanceSquared = dx * dx + dySquared;
              if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
              {
                pixels[pixel] = sample.Color;
              }
            }
            pixel++;
            dx--;
          }
          dy--;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 5 covers 5π/4 to 3π/2, with upward dy ≥ leftward dx, and the angle is 3π/2 - atan(dx
    /// / dy). dy is the divisor, so the bottom edge keeps the 0.0001 margin.
    /// </summary>
    private void FillOctant5(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(false, turnOffset + 4.712389f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorStart) * maxRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorEnd) * maxRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorEnd) * minRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorStart) * minRadius + this.center.Y + 1.0);
      for (; this.center.X - right < 0f; right--)
      {
        ;
      }
      for (; this.center.Y - bottom < 0.0001f; bottom--)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = this.center.X - left;
        float dy = this.center.Y - top;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = 450f / dy;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            if (dx <= dy)
            {
              int sampleIndex = (int) (450f - dx * ratio);
              if (sampleIndex < 450)
              {
                C1GaugeRange.RangeSample sample = table[sampleIndex];
                float distanceSquared = dx * dx + dySquared;
                if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
                {
                  pixels[pixel] = sample.Color;
                }
              }
            }
            pixel++;
            dx--;
          }
          dy--;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 6 covers 3π/2 to 7π/4, with dx rightward and dy upward, and the angle is 3π/2 +
    /// atan(dx / dy). dy is the divisor, so the margin applies to the bottom edge.
    /// </summary>
    private void FillOctant6(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(true, turnOffset + 4.712389f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorStart) * minRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorStart) * maxRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorEnd) * maxRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorEnd) * minRadius + this.center.Y + 1.0);
      for (; left - this.center.X < 0f; left++)
      {
        ;
      }
      for (; this.center.Y - bottom < 0.0001f; bottom--)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = left - this.center.X;
        float dy = this.center.Y - top;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = 450f / dy;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            int sampleIndex = (int) (dx * ratio);
            if (sampleIndex < 450)
            {
              C1GaugeRange.RangeSample sample = table[sampleIndex];
              float distanceSquared = dx * dx + dySquared;
              if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
              {
                pixels[pixel] = sample.Color;
              }
            }
            pixel++;
            dx++;
          }
          dy--;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// Octant 7 covers 7π/4 to 2π, with rightward dx ≥ upward dy, and the angle is 2π - atan(dy /
    /// dx). dx is the divisor, so the left edge keeps the 0.0001 margin.
    /// </summary>
    private void FillOctant7(System.Drawing.Graphics graphics, float turnOffset, float sectorStart, float sectorEnd)
    {
      float minRadius;
      float maxRadius;
      if (!this.ComputeSamples(false, turnOffset + 6.2831855f, sectorStart, sectorEnd, out minRadius, out maxRadius))
      {
        return;
      }
      int left = (int) (System.Math.Cos(sectorStart) * minRadius + this.center.X - 0.5);
      int top = (int) (System.Math.Sin(sectorStart) * maxRadius + this.center.Y - 0.5);
      int right = (int) (System.Math.Cos(sectorEnd) * maxRadius + this.center.X + 1.0);
      int bottom = (int) (System.Math.Sin(sectorEnd) * minRadius + this.center.Y + 1.0);
      for (; left - this.center.X < 0.0001f; left++)
      {
        ;
      }
      for (; this.center.Y - bottom < 0f; bottom--)
      {
        ;
      }
      right -= left - 1;
      bottom -= top - 1;
      if (right > 0 && bottom > 0)
      {
        int count = right * bottom;
        C1GaugeRange.RangeSample[] table = this.samples;
        int[] pixels = new int[count];
        float startX = left - this.center.X;
        float dy = this.center.Y - top;
        int pixel = 0;
        int rowEnd = 0;
        while (pixel < count)
        {
          rowEnd += right;
          float ratio = dy * 450f;
          float dx = startX;
          float dySquared = dy * dy;
          while (pixel < rowEnd)
          {
            if (dy <= dx)
            {
              int sampleIndex = (int) (450f - ratio / dx);
              if (sampleIndex < 450)
              {
                C1GaugeRange.RangeSample sample = table[sampleIndex];
                float distanceSquared = dx * dx + dySquared;
                if (distanceSquared <= sample.OuterRadiusSquared && distanceSquared >= sample.InnerRadiusSquared)
                {
                  pixels[pixel] = sample.Color;
                }
              }
            }
            pixel++;
            dx++;
          }
          dy--;
        }
        C1.Win.C1Gauge.GaugeUtils.DrawPixels(graphics, pixels, left, top, right, bottom);
      }
    }
    
    /// <summary>
    /// For each of one octant's 450 angles that falls in [sectorStart, sectorEnd], stores a color
    /// and squared inner and outer radii; angles outside are reset so no pixel matches them. With
    /// fromAxis the angle is offset + atanTable[i], otherwise offset - atanTable[449 - i], and in
    /// both forms the angle rises with i. Returns false when no angle lands in the sector. The out
    /// values give the smallest inner and largest outer radius for the caller's bounding box.
    /// </summary>
    private bool ComputeSamples(bool fromAxis, float offset, float sectorStart, float sectorEnd, out float minRadius, out float maxRadius)
    {
      float firstInner = 0f;
      float lastInner = 0f;
      float firstOuter = 0f;
      float lastOuter = 0f;
      int stopIndex = 0;
      int stopCount = this.colorStops.Length;
      C1.Win.C1Gauge.GaugeColor current = this.colorStops[0];
      C1.Win.C1Gauge.GaugeColor next = current;
      C1GaugeRange.RangeSample sample;
      sample = default(C1GaugeRange.RangeSample);
      float step = 0f;
      // When reversed, the walk starts at index 449 and moves down, so angles come from high to
      // low and the stop tests below are mirrored.
      bool reversed = this.isReversed;
      bool found = false;
      int index;
      int direction;
      if (!reversed)
      {
        index = 0;
        direction = 1;
      }
      else
      {
        index = 449;
        direction = -1;
      }
      C1GaugeValueColorFalloff falloffMode = this.falloff;
      while (index >= 0 && index < 450)
      {
        float angle = (fromAxis ? offset + atanTable[index] : offset - atanTable[449 - index]);
        if (angle < sectorStart || angle > sectorEnd)
        {
          sample.Reset();
        }
        else
        {
          // The stop walk is local, so it restarts at colorStops[0] for every octant. current,
          // next and step behave as in FillLinearValueColors: flat first color before the first
          // stop, a blend between stops, and flat last color past the end.
          if (stopIndex < stopCount)
          {
            if (!reversed)
            {
              if (angle >= next.weight)
              {
                do
                {
                  stopIndex++;
                  current = next;
                  if (stopIndex >= stopCount)
                  {
                    break;
                  }
                  next = this.colorStops[stopIndex];
                }
                while (angle >= next.weight);
                step = next.weight - current.weight;
                if (step != 0f)
                {
                  step = 1f / step;
                }
              }
            }
            else if (angle <= next.weight)
            {
              do
              {
                stopIndex++;
                current = next;
                if (stopIndex >= stopCount)
                {
                  break;
                }
                next = this.colorStops[stopIndex];
              }
              while (angle <= next.weight);
              step = next.weight - current.weight;
              if (step != 0f)
              {
                step = 1f / step;
              }
            }
          }
          if (falloffMode == C1GaugeValueColorFalloff.None || step == 0f)
          {
            sample.Color = current.ToArgb();
          }
          else
          {
            sample.Color = current.MixWithFalloff((angle - current.weight) * step, next, falloffMode);
          }
          // The radius grows linearly with the angle past the range's start angle. Example:
          // innerRadius 100, innerSlope 12.73 and an angle π/4 past baseAngle give inner ≈ 110.
          angle -= this.baseAngle;
          float inner = this.innerSlope * angle + this.innerRadius;
          float outer = this.outerSlope * angle + this.outerRadius;
          sample.InnerRadiusSquared = inner * inner;
          sample.OuterRadiusSquared = outer * outer;
          // Because the radius is linear in the angle, its extremes over the sector are at the
          // first and last accepted samples, which is why only those two are kept.
          if (!found)
          {
            found = true;
            firstInner = inner;
            firstOuter = outer;
          }
          lastInner = inner;
          lastOuter = outer;
        }
        // Every index is written on every call, so entries from the previous octant never carry
        // over.
        this.samples[index] = sample;
        index += direction;
      }
      minRadius = (lastInner < firstInner ? lastInner : firstInner);
      maxRadius = (firstOuter > lastOuter ? firstOuter : lastOuter);
      return found;
    }
    
    /// <summary>
    /// One angle's entry. The radii are stored squared so pixels can be tested without a square
    /// root, and Reset's -1 values make the outer test fail for every pixel, leaving it untouched.
    /// </summary>
    private struct RangeSample
    {
      internal float InnerRadiusSquared;
      internal float OuterRadiusSquared;
      internal int Color;
      
      internal void Reset()
      {
        this.InnerRadiusSquared = -1f;
        this.OuterRadiusSquared = -1f;
        this.Color = 0;
      }
    }
  }
}
