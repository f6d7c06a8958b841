/*
 * Defines the shared state and behaviour of a gauge shape: visibility, hit-testability, a name, a
 * relative center point, a viewport and a list of clippings, plus XML load/save and cloning.
 * Derived shapes supply the XML element name, the drawing code and a fresh instance for cloning,
 * and they extend the virtual load, save and copy steps. A shape is attached to an owner (a gauge
 * or a gauge container) through OwnerInner. Property setters report changes by redrawing that
 * owner, and hit-testing and clipping calls go through the owner's container. Save writes
 * attributes and then child elements, and Load reads them back in the same order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

using System.Windows.Forms;
using System.Xml.XPath;

namespace C1.Shared.Design.C1Gauge
{
    // Base class for all C1 Gauge shapes.
    abstract class C1GaugeBaseShape : ICloneable, IDisposable, IGaugeHitTestableItem, IGaugeElementOwner
    {

        /// <summary>
        /// Center point as fractions of the paint area; GetCenterX and GetCenterY scale these by
        /// the paint width and height, so 0.5 places the center midway.
        /// </summary>
        private double _centerPointX = 0.5;
        private double _centerPointY = 0.5;
        private string _name = string.Empty;
        private bool _visible = true;
        private bool _hitTestable = true;
        /// <summary>
        /// Owner the shape is attached to, assigned through OwnerInner; while it is null, Redraw
        /// does nothing and IsHitTestable returns false.
        /// </summary>
        private IFaceCoverOwner _owner;

        private C1GaugeViewport _viewport;
        ClippingCollection _clippings;

        // Constructor
        public C1GaugeBaseShape()
        {
            // The viewport and clipping collection are built once and receive this shape; Viewport
            // and Clippings have no setters, so loading and copying change their contents rather
            // than replacing them.
            _viewport = new C1GaugeViewport(this);
            _clippings = new ClippingCollection(this);
        }

        // ICloneable.Clone implementation
        object ICloneable.Clone()
        {
            // Cloning is a two-step template: the derived class creates an empty instance of its
            // own type, then CopySettingsFrom fills it, with each override calling down to this
            // base copy.
            C1GaugeBaseShape result = CreateInstance();
            result.CopySettingsFrom(this);
            return result;
        }

        // Creates instance of IShape, must be implemented in derived classes. Used in Clone() method.
        internal abstract C1GaugeBaseShape CreateInstance();

        // Copies all settings from passed instance to 'this', overriden in derived classes. Used in Clone() method.
        internal virtual void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            // Clippings are cloned one by one, so the copy gets its own clipping objects instead
            // of sharing the source's.
            _visible = shape._visible;
            _hitTestable = shape._hitTestable;
            _centerPointX = shape._centerPointX;
            _centerPointY = shape._centerPointY;
            _viewport.CopySettingsFrom(shape._viewport);
            foreach (C1GaugeClipping clipping in shape._clippings)
            {
                _clippings.Add((C1GaugeClipping)((ICloneable)clipping).Clone());
            }
        }

        // ---------------------------
        // public methods: load, save
        // ---------------------------

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Load(XmlDocument doc)
        {
            // The node name is used as an XPath relative to the document, so only a root element
            // with that name is matched; if none is found, the shape keeps its current settings.
            XmlNode shapeNode = doc.SelectSingleNode(GetXmlNodeName());
            if (shapeNode != null)
            {
                Load(shapeNode);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(XmlWriter writer)
        {
            // Writes one element named by the derived class, with attributes first and child
            // elements nested inside, which is the layout Load(XmlNode) reads back.
            writer.WriteStartElement(GetXmlNodeName());
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        // ---------------------------
        // internal methods: load, save
        // ---------------------------

        internal void Load(XmlNode node)
        {
            // Attributes are read before child elements, and derived overrides of both steps run
            // through these two virtual calls.
            LoadAttributes(node);
            LoadElements(node);
        }

        // Returns name of this element in the XML document.
        internal abstract string GetXmlNodeName();

        // Loads attributes of descendant.
        internal virtual void LoadAttributes(XmlNode node)
        {
            // Values are assigned through the public properties, so each load runs the setters'
            // checks (a null name becomes empty, a NaN center is ignored) and may trigger a
            // redraw. The fallback values match those passed to SaveAttributes and the
            // DefaultValue attributes.
            Name = XmlUtil.Read<string>(node, "name", string.Empty);
            Visible = XmlUtil.Read<bool>(node, "visible", true);
            HitTestable = XmlUtil.Read<bool>(node, "hitTestable", true);
            CenterPointX = XmlUtil.Read<double>(node, "centerPointX", 0.5);
            CenterPointY = XmlUtil.Read<double>(node, "centerPointY", 0.5);
        }

        // Loads descendant elements.
        internal virtual void LoadElements(XmlNode node)
        {
            Viewport.Load(XmlUtil.GetSubNode(node, "viewport"));

            // Existing clippings are cleared first, so the loaded list replaces the current one;
            // each new clipping is added to the collection before its own settings are read. A
            // missing 'clippings' element leaves the list empty.
            Clippings.Clear();
            foreach (XmlNode clippingNode in node.SelectNodes("clippings/clipping"))
            {
                C1GaugeClipping clipping = new C1GaugeClipping();
                Clippings.Add(clipping);
                clipping.Load(clippingNode);
            }
        }

        // Saves attributes of descendant.
        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // Each call passes the same default that LoadAttributes uses when reading; a new
            // attribute needs matching entries on both sides.
            XmlUtil.Write(writer, "name", Name, string.Empty);
            XmlUtil.Write(writer, "visible", Visible, true);
            XmlUtil.Write(writer, "hitTestable", HitTestable, true);
            XmlUtil.Write(writer, "centerPointX", CenterPointX, 0.5);
            XmlUtil.Write(writer, "centerPointY", CenterPointY, 0.5);
        }

        // Draws the shape.
        internal abstract void DrawShape(Graphics g, BasePaintInfo spi);

        // Saves descendant elements.
        internal virtual void SaveElements(XmlWriter writer)
        {
            // The viewport element is written only when ShouldSerializeViewport approves, and the
            // 'clippings' wrapper only when at least one clipping exists.
            if (ShouldSerializeViewport())
            {
                Viewport.Save(writer, "viewport");
            }
            if (ShouldSerializeClippings())
            {
                writer.WriteStartElement("clippings");
                foreach (C1GaugeClipping cpl in Clippings)
                {
                    cpl.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Explicit IDisposable forwards to the internal virtual Dispose, which is empty here and
        /// is where derived shapes release their resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }

        bool IGaugeHitTestableItem.IsHitTestable()
        {
            return IsHitTestable();
        }

        internal virtual void Dispose()
        {

        }

        IFaceCoverOwner IGaugeHitTestableItem.GetOwner()
        {
            return _owner;
        }

        /// <summary>
        /// Yields null when the owner is a gauge container or any other owner that is not a
        /// C1GaugeBase.
        /// </summary>
        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get { return _owner as C1GaugeBase; }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get
            {
                if (_owner == null)
                {
                    return null;
                }
                return _owner.GaugeContainer;
            }
        }

        /// <summary>
        /// The invalidateCache flag is not used: Redraw always asks the owner to redraw with cache
        /// invalidation, and only while the shape is visible.
        /// </summary>
        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw();
        }

        internal IFaceCoverOwner OwnerInner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Owner
        {
            get
            {
                // When the owner is a GaugeContainer, its Host object is exposed instead of the
                // container itself; otherwise the owner is returned as is, possibly null.
                if (_owner is GaugeContainer)
                {
                    return ((GaugeContainer)_owner).Host;
                }
                return _owner;
            }
        }

        [DefaultValue(true)]
        public bool HitTestable
        {
            get { return _hitTestable; }
            set
            {
                // On a real change, the container of an enabled owner is told through
                // AppendToStateList before the redraw; an unchanged value does nothing.
                if (_hitTestable != value)
                {
                    _hitTestable = value;

                    if (_owner != null && _owner.IsEnabled())
                    {
                        GaugeContainer container = _owner.GaugeContainer;
                        if (container != null)
                        {
                            container.AppendToStateList(_owner, this, false);
                        }
                    }

                    Redraw();
                }
            }
        }

        [DefaultValue("")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Null is stored as an empty string, so Name is never null and ToString can safely
                // test its length.
                if (value == null)
                {
                    value = string.Empty;
                }

                if (_name != value)
                {
                    _name = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.5)]
        public double CenterPointX
        {
            get { return _centerPointX; }
            set
            {
                // A NaN value is ignored, as is an unchanged one; any other double, including
                // negatives and values above 1, is stored and redraws.
                if (_centerPointX != value && !double.IsNaN(value))
                {
                    _centerPointX = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.5)]
        public double CenterPointY
        {
            get { return _centerPointY; }
            set
            {
                if (_centerPointY != value && !double.IsNaN(value))
                {
                    _centerPointY = value;
                    Redraw();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public C1GaugeViewport Viewport
        {
            get { return _viewport; }
        }

        protected bool ShouldSerializeViewport()
        {
            return GaugeUtil.ShouldSerializeObject(_viewport);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClippingCollection Clippings
        {
            get
            {
                return _clippings;
            }
        }

        protected bool ShouldSerializeClippings()
        {
            return _clippings.Count > 0;
        }

        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Uses the same container notification as HitTestable, sent only when the owner is
                // enabled.
                if (_visible != value)
                {
                    _visible = value;
                    if (_owner != null)
                    {
                        if (_owner.IsEnabled())
                        {
                            GaugeContainer container = _owner.GaugeContainer;
                            if (container != null)
                            {
                                container.AppendToStateList(_owner, this, false);
                            }
                        }
                        // The owner is redrawn directly instead of through Redraw, because Redraw
                        // skips invisible shapes; after hiding, Redraw would do nothing and the
                        // change would not be repainted.
                        _owner.Redraw(true);
                    }
                }
            }
        }

        internal bool IsHitTestable()
        {
            // A shape counts as hit-testable only when its own flag is set and it has an owner
            // that is enabled.
            return _hitTestable && _owner != null && _owner.IsEnabled();
        }

        public override string ToString()
        {
            // The type name is cut after the last dot. For a shape named "Needle" at index 2 in
            // FaceShapes of a gauge named "gauge1", the result is "TypeName [Needle,
            // gauge1.FaceShapes(2)]"; without a name it is "TypeName [gauge1.FaceShapes(2)]".
            string defName = GetType().ToString();
            defName = defName.Substring(defName.LastIndexOf('.') + 1);
            string name = Name;

            string gName = string.Empty;
            string aName = string.Empty;
            int index = -1;
            if (_owner is C1GaugeBase)
            {
                C1GaugeBase gauge = (C1GaugeBase)_owner;
                gName = gauge.Name;
                if (gName.Length > 0)
                {
                    // FaceShapes is searched first, then CoverShapes; if neither contains the
                    // shape, index stays -1 and only the shape's own name is shown.
                    index = gauge.FaceShapes.IndexOf(this);
                    if (index >= 0)
                    {
                        aName = ".FaceShapes";
                    }
                    else
                    {
                        index = gauge.CoverShapes.IndexOf(this);
                        aName = ".CoverShapes";
                    }
                }
            }
            else if (_owner is GaugeContainer)
            {
                // For a container, the name comes from the host component's site; with no site,
                // gName stays empty and no index is looked up.
                GaugeContainer container = (GaugeContainer)_owner;
                IComponent comp = container.Host as IComponent;
                if (comp != null && comp.Site != null)
                {
                    gName = comp.Site.Name;
                }
                if (gName.Length > 0)
                {
                    index = container.FaceShapes.IndexOf(this);
                    if (index >= 0)
                    {
                        aName = ".FaceShapes";
                    }
                    else
                    {
                        index = container.CoverShapes.IndexOf(this);
                        aName = ".CoverShapes";
                    }
                }
            }

            if (index >= 0)
            {
                if (name.Length > 0)
                {
                    defName = string.Format("{0} [{1}, {2}{3}({4})]", defName, name, gName, aName, index);
                }
                else
                {
                    defName = string.Format("{0} [{1}{2}({3})]", defName, gName, aName, index);
                }
            }
            else
            {
                if (name.Length > 0)
                {
                    defName = string.Format("{0} [{1}]", defName, name);
                }
            }

            return defName;
        }

        internal float GetCenterX(BasePaintInfo spi)
        {
            // Absolute center: for a paint width of 200, CenterPointX 0.5 and OffsetX 10, the
            // result is 200 * 0.5 + 10 = 110.
            return (float)(spi.Width * CenterPointX + spi.OffsetX);

        }

        internal float GetCenterY(BasePaintInfo spi)
        {
            return (float)(spi.Height * CenterPointY + spi.OffsetY);
        }

        internal void UpdateClipping(Graphics g)
        {
            // UpdateClipping, ResetClipping and AddSpot require an attached owner whose
            // GaugeContainer is set. The shape is passed as a filled shape when it is one, and as
            // null otherwise.
            _owner.GaugeContainer.UpdateClipping(g, _owner, this as C1GaugeFilledShape, _clippings);
        }

        internal void ResetClipping(Graphics g)
        {
            _owner.GaugeContainer.ResetClipping(g);
        }

        internal void AddSpot(HitTestSpot spot)
        {
            _owner.GaugeContainer.HotSpotList.Add(spot);
        }

        internal void Redraw()
        {
            // Redraw is skipped when the shape is unattached or hidden; callers that must repaint
            // after hiding call the owner directly.
            if (_owner != null && _visible)
            {
                _owner.Redraw(true);
            }
        }
    }
}
