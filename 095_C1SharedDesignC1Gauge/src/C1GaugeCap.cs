/*
 * Models a radial gauge's cap as a settings object: a radius, visibility and hit-test flags,
 * styling parts, a list of extra circles and a list of clippings. Drawing is handed to the owning
 * gauge's DrawPointerCap. Each setting change calls back into the owner, so the gauge repaints
 * and, where needed, records the state change in its container. The cap reads and writes one "cap"
 * XML element, attributes first and child elements second. The circle and clipping types are parts
 * that the cap owns; each finds its gauge only through its owner reference, and until that is set
 * their Redraw calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// Every styling part is built with this cap as its owner, so the parts reach the gauge through
    /// the IGaugeElementOwner members below.
    /// </summary>
    internal class C1GaugeCap :
        IGaugeHitTestableItem,
        IGaugeBrushOwner, 
        IGaugeElementOwner, 
        IRenderableItem
    {
        /// <summary>
        /// Set once in the constructor; all redraws, state-list updates and rendering go through
        /// it.
        /// </summary>
        private C1RadialGauge _owner;

        private C1GaugeCustomImage _customImage;
        private C1GaugeBorder _border;
        private ClippingCollection _clippings;
        private C1GaugeFilling _filling;
        private C1GaugeGradient _gradient;
        private CapCircleCollection _moreCircles;
        private C1GaugeShadow _shadow;

        private bool _behindPointers;
        private double _radius = 10.0;
        private bool _visible = true;
        private bool _hitTestable = true;

        /// <summary>
        /// Builds every part up front, so the Border, Filling and other getters never return null
        /// and the setters can copy into existing objects.
        /// </summary>
        internal C1GaugeCap(C1RadialGauge owner)
        {
            _owner = owner;

            _customImage = new C1GaugeCustomImage(this);
            _border      = new C1GaugeBorder(this);
            _clippings   = new ClippingCollection(this);
            _filling     = new C1GaugeFilling(this);
            _gradient    = new C1GaugeGradient(this);
            _moreCircles = new CapCircleCollection(this);
            _shadow      = new C1GaugeShadow(this, false);
        }

        /// <summary>
        /// Of the parts, only the custom image is disposed here.
        /// </summary>
        internal void Dispose()
        {
            _customImage.Dispose();
        }

        #region Serialization Logic

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Load(XmlDocument doc)
        {
            // The XPath is relative to the document node, so it matches only a root element named
            // "cap". If there is none, the cap keeps its current settings.
            XmlNode node = doc.SelectSingleNode("cap");
            if (node != null)
                Load(node);
        }

        internal void Load(XmlNode node)
        {
            // Attributes are read before child elements, the same order Save writes them.
            LoadAttributes(node);
            LoadElements(node);
        }

        internal void LoadAttributes(XmlNode node)
        {
            // These go through the property setters, so each changed value triggers a redraw. A
            // negative radius in the XML leaves the old radius in place, as the Radius setter
            // rejects it.
            Visible        = XmlUtil.Read(node, "visible", true);
            HitTestable    = XmlUtil.Read(node, "hitTestable", true);
            BehindPointers = XmlUtil.Read(node, "behindPointers", false);
            Radius         = XmlUtil.Read(node, "radius", 10.0);
        }

        internal void LoadElements(XmlNode node)
        {
            // Each part loads itself from its own sub-node.
            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
            Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));

            // The list is cleared first, so loading replaces the existing circles instead of
            // appending to them. A missing "moreCircles" element leaves the list empty, which
            // matches Save skipping the element when the list has no items.
            MoreCircles.Clear();
            foreach (XmlNode cNode in node.SelectNodes("moreCircles/capCircle"))
            {
                var c = new C1GaugeCapCircle();
                // Each circle is put into the collection before its settings are loaded from the
                // node.
                MoreCircles.Add(c);
                c.Load(cNode);
            }

            // Rebuilt the same way as the circles: cleared, then one new clipping per "clipping"
            // node, in document order.
            Clippings.Clear();
            foreach (XmlNode cNode in node.SelectNodes("clippings/clipping"))
            {
                var c = new C1GaugeClipping();

                Clippings.Add(c);
                c.Load(cNode);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(XmlWriter writer)
        {
            // Writes a single "cap" element that Load(XmlDocument) can find again as the root
            // node.
            writer.WriteStartElement("cap");
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        internal void SaveAttributes(XmlWriter writer)
        {
            // The default passed to each Write call is the same default LoadAttributes uses, so a
            // saved and reloaded cap gets back the same values.
            XmlUtil.Write(writer, "visible", Visible, true);
            XmlUtil.Write(writer, "hitTestable", HitTestable, true);
            XmlUtil.Write(writer, "behindPointers", BehindPointers, false);
            XmlUtil.Write(writer, "radius", Radius, 10.0);
        }

        internal void SaveElements(XmlWriter writer)
        {
            // A part is written only when its ShouldSerialize check passes; on load, that part is
            // handed whatever XmlUtil.GetSubNode returns for the missing node.
            if (ShouldSerializeBorder())
                Border.Save(writer, "border");

            if (ShouldSerializeFilling())
                Filling.Save(writer, "filling");

            if (ShouldSerializeGradient())
                Gradient.Save(writer, "gradient");

            if (ShouldSerializeCustomImage())
                CustomImage.Save(writer, "customImage");

            if (ShouldSerializeShadow())
                Shadow.Save(writer, "shadow");

            // The wrapper element is written only when there is at least one circle, so an empty
            // list produces no "moreCircles" element at all.
            if (ShouldSerializeMoreCircles())
            {
                writer.WriteStartElement("moreCircles");
                foreach (C1GaugeCapCircle c in MoreCircles)
                    c.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeClippings())
            {
                writer.WriteStartElement("clippings");

                foreach (C1GaugeClipping c in Clippings)
                    c.Save(writer);

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the fields directly instead of using the setters, so copying triggers no redraws
        /// or state-list updates. Circles and clippings are cloned, so the two caps never share
        /// those objects.
        /// </summary>
        internal void CopySettingsFrom(C1GaugeCap cap)
        {
            _visible = cap._visible;
            _hitTestable = cap._hitTestable;
            _behindPointers = cap._behindPointers;
            _radius = cap._radius;
            _border.CopySettingsFrom(cap._border);
            _filling.CopySettingsFrom(cap._filling);
            _gradient.CopySettingsFrom(cap._gradient);
            _customImage.CopySettingsFrom(cap._customImage);
            _shadow.CopySettingsFrom(cap._shadow);

            // Clones are added to the lists already in this cap; the lists are not cleared first.
            foreach (C1GaugeCapCircle element in cap._moreCircles)
                _moreCircles.Add((C1GaugeCapCircle)((ICloneable)element).Clone());

            foreach (C1GaugeClipping element in cap._clippings)
                _clippings.Add((C1GaugeClipping)((ICloneable)element).Clone());
        }
        #endregion Serialization Logic

        #region Explicit Members for IGaugeBrushOwner, IGaugeElementOwner, IRenderableItem

        /// <summary>
        /// Hit testing needs both the cap's own flag and an enabled owner gauge.
        /// </summary>
        bool IGaugeHitTestableItem.IsHitTestable()
        {
            return IsHitTestable();
        }

        IFaceCoverOwner IGaugeHitTestableItem.GetOwner()
        {
            // The owner is cast to IFaceCoverOwner; this cast throws if the gauge does not
            // implement that interface.
            return (IFaceCoverOwner)_owner;
        }

        C1GaugeFilling IGaugeBrushOwner.Filling
        {
            get { return Filling; }
        }

        C1GaugeGradient IGaugeBrushOwner.Gradient
        {
            get { return Gradient; }
        }

        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get { return _owner; }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get { return _owner.GaugeContainer; }
        }

        /// <summary>
        /// The invalidateCache flag is ignored; the cap always goes through its own Redraw, which
        /// does nothing while the cap is hidden.
        /// </summary>
        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw();
        }

        void IRenderableItem.Render(Graphics g, bool shadow)
        {
            // The normal pass always draws. The shadow pass draws only when the shadow's
            // OpacityInt is above zero, so a fully transparent shadow adds no drawing work.
            if (!shadow || _shadow.OpacityInt > 0)
                _owner.DrawPointerCap(g, shadow);
        }

        bool IRenderableItem.HasShadow()
        {
            // Reports the result of the shadow's UpdateIntValues call.
            return _shadow.UpdateIntValues();
        }

        #endregion Explicit Members for IGaugeBrushOwner, IGaugeElementOwner, IRenderableItem

        #region Public Settigs -----------------------------------------------

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1RadialGauge Owner
        {
            get { return _owner; }
        }

        [DefaultValue(true)]
        public bool HitTestable
        {
            get { return _hitTestable; }
            // When the flag changes and the owner gauge is enabled, the change is recorded in the
            // container's state list before the repaint.
            set
            {
                if (_hitTestable != value)
                {
                    _hitTestable = value;

                    if (_owner.InnerEnabled)
                    {
                        GaugeContainer gc = _owner.GaugeContainer;
                        if (gc != null)
                            gc.AppendToStateList(_owner, this, false);
                    }

                    Redraw();
                }
            }
        }

        [DefaultValue(10.0)]
        public double Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                // Negative values are ignored without an error: after Radius = 12, setting Radius
                // = -3 leaves 12. Setting the same value again skips the redraw.
                if (_radius != value && value >= 0)
                {
                    _radius = value;
                    Redraw();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(BorderExpandableConverter))]
        public C1GaugeBorder Border
        {
            get { return _border; }
            // Copies the incoming settings into the existing border instead of replacing it, so
            // the border keeps this cap as its owner. A null value is ignored.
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
        /// Border, Filling, Gradient, CustomImage and Shadow all rely on
        /// GaugeUtil.ShouldSerializeObject to decide whether the part is written.
        /// </summary>
        protected bool ShouldSerializeBorder()
        {
            return GaugeUtil.ShouldSerializeObject(_border);
        }

        protected void ResetBorder()
        {
            // Reset only sets the common border name to empty; the other border settings stay as
            // they are.
            _border.CommonBorderName = String.Empty;
        }

        /// <summary>
        /// There is no setter; callers change the clippings by editing this collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClippingCollection Clippings
        {
            get { return _clippings; }
        }

        protected bool ShouldSerializeClippings()
        {
            // A non-empty list is the only condition for writing clippings.
            return _clippings.Count > 0;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(FillingExpandableConverter))]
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

        protected bool ShouldSerializeFilling()
        {
            return GaugeUtil.ShouldSerializeObject(_filling);
        }

        protected void ResetFilling()
        {
            _filling.CommonFillingName = String.Empty;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GradientExpandableConverter))]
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

        protected bool ShouldSerializeGradient()
        {
            return GaugeUtil.ShouldSerializeObject(_gradient);
        }

        protected void ResetGradient()
        {
            _gradient.CommonGradientName = String.Empty;
        }

        /// <summary>
        /// There is no setter; callers change the extra circles by editing this collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CapCircleCollection MoreCircles
        {
            get { return _moreCircles; }
        }

        protected bool ShouldSerializeMoreCircles()
        {
            return _moreCircles.Count > 0;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(CustomImageExpandableConverter))]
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

        protected bool ShouldSerializeCustomImage()
        {
            return GaugeUtil.ShouldSerializeObject(_customImage);
        }

        protected void ResetCustomImage()
        {
            _customImage.CommonImageName = String.Empty;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ShadowExpandableConverter))]
        public C1GaugeShadow Shadow
        {
            get { return _shadow; }
            set
            {
                if (value != null)
                {
                    _shadow.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        protected bool ShouldSerializeShadow()
        {
            return GaugeUtil.ShouldSerializeObject(_shadow);
        }

        protected void ResetShadow()
        {
            _shadow.CommonShadowName = String.Empty;
        }

        [DefaultValue(false)]
        public bool BehindPointers
        {
            get { return _behindPointers; }
            set
            {
                if (_behindPointers != value)
                {
                    _behindPointers = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Unlike the other setters, this one calls _owner.Redraw directly. Redraw()
                // returns early when Visible is false, so hiding the cap through it would never
                // trigger the repaint that removes the cap.
                if (_visible != value)
                {
                    _visible = value;

                    if (_owner.InnerEnabled)
                    {
                        GaugeContainer gc = _owner.GaugeContainer;
                        if (gc != null)
                            gc.AppendToStateList(_owner, this, false);
                    }

                    _owner.Redraw(false);
                }
            }
        }

        #endregion Public Settigs --------------------------------------------

        public override string ToString()
        {
            // Keeps only the text after the last dot of the full type name. With an owner named
            // "gauge1" the result is "C1GaugeCap [gauge1.Cap]"; with an empty owner name it is
            // just "C1GaugeCap".
            string s = GetType().ToString();
            s = s.Substring(s.LastIndexOf('.') + 1);

            string gName = _owner.Name;
            if (gName.Length > 0)
                s = String.Format("{0} [{1}.Cap]", s, gName);

            return s;
        }

        #region Not public methods -------------------------------------------

        internal bool IsHitTestable()
        {
            // Both the cap's flag and the owner's InnerEnabled must be true; turning off either
            // one turns off hit testing.
            return _hitTestable && _owner.InnerEnabled;
        }

        internal void Redraw()
        {
            // A hidden cap adds nothing to the picture, so changes made while it is hidden cause
            // no repaint.
            if (this.Visible)
                _owner.Redraw(false);
        }
        #endregion Not public methods ----------------------------------------
    }

    /// <summary>
    /// An extra circle with its own radius, filling and gradient. It has no owner when built and
    /// gets one only through SetOwner, and it draws itself with DrawCircle.
    /// </summary>
    internal class C1GaugeCapCircle : ICloneable, IGaugeBrushOwner, IGaugeElementOwner
    {
        /// <summary>
        /// This stays null until SetOwner is called; while it is null the Gauge and GaugeContainer
        /// members return null and Redraw does nothing.
        /// </summary>
        private C1GaugeCap _owner;

        private C1GaugeFilling _filling;
        private C1GaugeGradient _gradient;

        private double _radius = 10.0;

        public C1GaugeCapCircle()
        {
            _filling  = new C1GaugeFilling(this);
            _gradient = new C1GaugeGradient(this);
        }

        #region Serialization Logic

        /// <summary>
        /// Goes through the setters, so once an owner is set each change reaches the cap's Redraw.
        /// The radius default of 10.0 matches the one Save uses.
        /// </summary>
        internal virtual void Load(XmlNode node)
        {
            Radius = XmlUtil.Read(node, "radius", 10.0);
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
        }

        internal virtual void Save(XmlWriter writer)
        {
            writer.WriteStartElement("capCircle");
            XmlUtil.Write(writer, "radius", Radius, 10.0);

            if (ShouldSerializeFilling())
                Filling.Save(writer, "filling");

            if (ShouldSerializeGradient())
                Gradient.Save(writer, "gradient");

            writer.WriteEndElement();
        }

        // no internal/public CopySettingsFrom() method here because ICloneable.Clone() does the trick

        object ICloneable.Clone()
        {
            // The object initializer sets the field directly, so the clone gets its radius without
            // calling Redraw. The clone has no owner until it is added somewhere that sets one.
            var clone = new C1GaugeCapCircle
            {
                _radius = _radius
            };

            // The filling and gradient settings are copied into the clone's own parts, so the
            // clone shares no brush objects with this circle.
            clone._filling.CopySettingsFrom(_filling);
            clone._gradient.CopySettingsFrom(_gradient);

            return clone;
        }

        #endregion Serialization Logic

        #region Explicit Members for IGaugeElementOwner, IGaugeBrushOwner 

        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get { return _owner == null ? null : ((IGaugeElementOwner)_owner).Gauge; }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get { return _owner == null ? null : ((IGaugeElementOwner)_owner).GaugeContainer; }
        }

        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw();
        }

        C1GaugeFilling IGaugeBrushOwner.Filling
        {
            get { return Filling; }
        }

        C1GaugeGradient IGaugeBrushOwner.Gradient
        {
            get { return Gradient; }
        }
        #endregion Explicit Members for IGaugeElementOwner, IGaugeBrushOwner 

        #region Public Settings ----------------------------------------------

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1GaugeCap Owner
        {
            get { return _owner; }
        }

        [DefaultValue(10.0)]
        public double Radius
        {
            get
            {
                return _radius;
            }
            set
            {
                // Works like the cap's radius: negative or unchanged values are ignored.
                if (_radius != value && value >= 0)
                {
                    _radius = value;
                    Redraw();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(FillingExpandableConverter))]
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

        protected bool ShouldSerializeFilling()
        {
            return GaugeUtil.ShouldSerializeObject(_filling);
        }

        protected void ResetFilling()
        {
            _filling.CommonFillingName = String.Empty;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GradientExpandableConverter))]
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

        protected bool ShouldSerializeGradient()
        {
            return GaugeUtil.ShouldSerializeObject(_gradient);
        }

        protected void ResetGradient()
        {
            _gradient.CommonGradientName = String.Empty;
        }
        #endregion Public Settings -------------------------------------------

        #region Not public methods -------------------------------------------

        /// <summary>
        /// Gives the circle its owner, which its Redraw and IGaugeElementOwner members use. Until
        /// this is called, those members return null or do nothing.
        /// </summary>
        internal void SetOwner(C1GaugeCap owner)
        {
            _owner = owner;
        }

        internal void DrawCircle(Graphics g, RadialGaugePaintInfo rgi)
        {
            // The radius is scaled by rgi.K and the square is centred on (PX, PY). For example,
            // Radius 10 with K 1.5 gives r = 15, so a centre of (100, 80) gives the rectangle (85,
            // 65, 30, 30).
            double r = this.Radius * rgi.K;
            var rf = new RectangleD(rgi.PX - r, rgi.PY - r, r + r, r + r);

            // Only the filling creates the brush. The gradient set on this circle is not passed to
            // this call.
            Brush b = this.Filling.CreateBrush(rf);

            // A null brush means the circle is skipped. The brush is created for each call and
            // disposed right after the fill.
            if (b != null)
            {
                g.FillEllipse(b, rf.ToRectangleF());
                b.Dispose();
            }
        }

        internal void Redraw()
        {
            // Passes the change to the owning cap, which repaints only while it is visible.
            if (_owner != null)
                _owner.Redraw();
        }
        #endregion Not public methods ----------------------------------------
    }

    /// <summary>
    /// One clipping entry: the name of a shape, an operation, and a scale factor. Its owner is set
    /// only through OwnerInner and is used to list shape names and to ask for a redraw.
    /// </summary>
    internal class C1GaugeClipping : ICloneable
    {
        private IGaugeElementOwner _owner;
        private C1GaugeClipOperation _operation;
        /// <summary>
        /// A factor of 1 is the default: Save omits it and ToString adds no "(*x)" suffix.
        /// </summary>
        private double _scaleFactor = 1;
        private String _shapeName = String.Empty;

        public C1GaugeClipping() { }

        public C1GaugeClipping(String shapeName, C1GaugeClipOperation operation, double scaleFactor)
        {
            // A null name is stored as an empty string, the same rule the ShapeName setter
            // applies.
            _shapeName = shapeName ?? String.Empty;
            _operation = operation;
            _scaleFactor = scaleFactor;
        }

        internal void Load(XmlNode node)
        {
            ShapeName = XmlUtil.Read(node, "shapeName", String.Empty);

            // A missing or empty attribute means None. Any other text must match a
            // C1GaugeClipOperation name, or Enum.Parse throws an ArgumentException.
            String s = XmlUtil.Read(node, "operation", String.Empty);
            if (s.Length > 0)
                Operation = (C1GaugeClipOperation)Enum.Parse(typeof(C1GaugeClipOperation), s);
            else
                Operation = C1GaugeClipOperation.None;

            ScaleFactor = XmlUtil.Read(node, "scaleFactor", 1.0);
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("clipping");
            XmlUtil.Write(writer, "shapeName", ShapeName, String.Empty);

            // None is never written, which matches Load treating a missing attribute as None.
            if (Operation != C1GaugeClipOperation.None)
                writer.WriteAttributeString("operation", Operation.ToString());

            XmlUtil.Write(writer, "scaleFactor", ScaleFactor, 1.0);
            writer.WriteEndElement();
        }

        // no internal/public CopySettingsFrom() method here because it ICloneable.Clone() does the trick
        object ICloneable.Clone()
        {
            // The clone copies the three values but not the owner.
            return new C1GaugeClipping(_shapeName, _operation, _scaleFactor);
        }

        #region Settings -----------------------------------------------------

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Object Owner
        {
            get { return _owner; }
        }

        [DefaultValue("")]
        public String ShapeName
        {
            get
            {
                return _shapeName;
            }
            set
            {
                // Null is stored as an empty string, so _shapeName is never null and the Length
                // checks in ToString are safe.
                if (value == null)
                    value = String.Empty;

                if (_shapeName != value)
                {
                    _shapeName = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(C1GaugeClipOperation.None)]
        public C1GaugeClipOperation Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                if (_operation != value)
                {
                    _operation = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(1.0)]
        public double ScaleFactor
        {
            get
            {
                return _scaleFactor;
            }
            set
            {
                // Negative factors are ignored, the same way the radius setters ignore negative
                // radii.
                if (_scaleFactor != value && value >= 0)
                {
                    _scaleFactor = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Fills list with names of all available shapes for a given owner.
        /// </summary>
        /// <param name="list">Input list.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillShapeNames(System.Collections.IList list)
        {
            // The list is always cleared, so a clipping with no owner leaves it empty.
            list.Clear();

            if (_owner != null)
            {
                C1GaugeBase gauge = _owner.Gauge;
                if (gauge != null)
                {
                    // The gauge's face and cover shapes are added first, then the container's
                    // shapes. When both exist, names from both sources end up in the list.
                    GaugeUtil.AddShapeNames(list, gauge.FaceShapes, gauge.CoverShapes);
                }

                var container = _owner.GaugeContainer;
                if (container != null)
                {
                    GaugeUtil.AddShapeNames(list, container.FaceShapes, container.CoverShapes);
                }
            }
        }
        #endregion Settings --------------------------------------------------

        public override String ToString()
        {
            String s;
            // A shape name of "Ring" with operation None gives "[Ring]: None". An empty name shows
            // "<this>: None" instead.
            if (_shapeName.Length > 0)
                s = String.Format("[{0}]: {1}", _shapeName, _operation);
            else
                s = String.Format("<{0}>: {1}", "this", _operation);

            // With a factor of 0.9 the text becomes "[Ring]: None (*0.9)".
            if (_scaleFactor != 1.0)
                s = String.Format("{0} (*{1})", s, _scaleFactor);

            return s;
        }

        #region Not public methods -------------------------------------------

        /// <summary>
        /// This is the only way to set the owner.
        /// </summary>
        internal IGaugeElementOwner OwnerInner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        internal void Redraw()
        {
            // Passes true for invalidateCache, which the cap's and the circle's Redraw members
            // ignore.
            if (_owner != null)
                _owner.Redraw(true);
        }
        #endregion Not public methods ----------------------------------------
    }
}
