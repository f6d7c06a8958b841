/*
 * Supplies the type converters that gauge elements use in the property grid and in designer code,
 * and the abstract base that every gauge shape derives from. The shared-item converters let a
 * border, filling, gradient, image, shadow or custom shape either hold its own settings or name a
 * shared item. Those shared names come from the owning gauge or its container. Other converters
 * turn clippings, value colors and value images into constructor calls. C1GaugeBaseShape keeps the
 * settings common to all shapes, reads and writes them as XML, copies them when cloned, and
 * reports each change to the renderer set through OwnerInner. Drawing and hit-region export reach
 * the host container through that owner, so a shape must be attached before RenderTo, DrawOverlay
 * or ExportTo is called.
 */
#region Imports
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.C1Gauge.Localization;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
#endregion

namespace C1.Win.C1Gauge
{
    #region Converters

    /// <summary>
    /// Shows an expandable object in the property grid by its bare class name instead of a value
    /// string, while keeping the expandable child properties that ExpandableObjectConverter
    /// provides.
    /// </summary>
    class GenericExpandableConverter : ExpandableObjectConverter
    {

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            // A null value, or any target other than string, goes to the base conversion.
            if (destinationType.Equals(typeof(string)) && value != null)
            {
                // Everything after the last dot of the full type name is kept. For example,
                // "C1.Win.C1Gauge.C1GaugeViewport" gives "C1GaugeViewport". With no dot,
                // LastIndexOf returns -1, so index 0 keeps the whole name.
                string str = value.GetType().ToString();
                return str.Substring(str.LastIndexOf('.') + 1);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

    }

    /// <summary>
    /// Base for converters of elements that either hold their own settings or point to a shared
    /// item by name. Each subclass maps one element type to its common-name property, to the
    /// matching collections on the gauge and on the container, and to the class name shown when no
    /// shared item is chosen. An empty common name means "own settings", and it is displayed as
    /// that class name.
    /// </summary>
    abstract class CommonBaseExpandableConverter : TypeConverter
    {
        /// <summary>
        /// Returns the node the element is attached to, or null when unowned; GetStandardValues
        /// uses it to reach the gauge and container that hold the shared items.
        /// </summary>
        abstract internal IGaugeNode GetElementOwner(object obj);
        abstract internal string GetCommonItemName(object obj);
        /// <summary>
        /// Must return a new element copied from obj with only its common name changed, so the grid
        /// receives a fresh object rather than an altered original.
        /// </summary>
        abstract internal object CreateInstance(object obj, string commonItemName);
        abstract internal CommonItemCollection GetGaugeItems(C1GaugeBase gauge);
        abstract internal CommonItemCollection GetContainerItems(GaugeContainer2 container);
        abstract internal string GetOwnerClassName();
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Child properties are offered only while the common name is empty. An element that
            // names a shared item appears collapsed, as a name only.
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                object value = context.PropertyDescriptor.GetValue(context.Instance);
                return GetCommonItemName(value).Length == 0;
            }
            return false;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// Together with GetStandardValuesExclusive, this makes the grid offer a drop-down and
        /// accept only entries from it, not free text.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Builds the drop-down list: the empty name first, then names added by the gauge's
        /// collection, then by the container's. Both sources are asked, so either or both may
        /// contribute.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                ArrayList names = new ArrayList();
                // The empty entry comes first and is always present, so "own settings" can be
                // picked even when no shared items exist.
                names.Add(string.Empty);
                object value = context.PropertyDescriptor.GetValue(context.Instance);
                IGaugeNode layoutable = GetElementOwner(value);
                if (layoutable != null)
                {
                    C1GaugeBase gauge = layoutable.NotifyOwner();
                    // NotifyOwner here is the IGaugeNode member; it yields the owner as a
                    // C1GaugeBase, or null when the element's owner is not a gauge.
                    if (gauge != null) GetGaugeItems(gauge).CopyNamesTo(names);
                    GaugeContainer2 container = layoutable.GetHost();
                    if (container != null) GetContainerItems(container).CopyNamesTo(names);
                }
                ArrayList list = new ArrayList();
                // Each name becomes a full copy of the current value, so picking an entry keeps
                // all other settings and changes only the common name. ConvertTo then labels each
                // entry by its name, and the empty one by the class name.
                foreach (string name in names) list.Add(CreateInstance(value, name));
                return new StandardValuesCollection(list);
            }
            return base.GetStandardValues(context);
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType.Equals(typeof(string))) return true;
            return base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// Reverses ConvertTo. The owner class name maps back to the empty name, and any other
        /// string becomes the common name of a copy of the current property value. Without a full
        /// context, the string goes to the base conversion.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string str = (string)value;
                if (str == GetOwnerClassName())
                    str = string.Empty;
                if (context != null && context.Instance != null && context.PropertyDescriptor != null)
                    return CreateInstance(context.PropertyDescriptor.GetValue(context.Instance), str);
            }
            return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Strings pass through unchanged. An element shows its common name, or the owner class
        /// name when it has none. For example, a border whose CommonBorderName is "Frame" shows
        /// "Frame", and one with an empty name shows "C1GaugeBorder".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType.Equals(typeof(string)) && value != null)
            {
                if (value is string) return value;
                string name = GetCommonItemName(value);
                if (name.Length > 0)
                    return name;
                return GetOwnerClassName();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Applies the shared-item pattern to C1GaugeBorder through CommonBorderName, the gauge's
    /// CommonBorders and the container's CommonBorders(). Arguments are cast directly, so this
    /// converter works only on C1GaugeBorder values; the converters below follow the same rule for
    /// their types.
    /// </summary>
    class BorderExpandableConverter : CommonBaseExpandableConverter
    {
        internal override IGaugeNode GetElementOwner(object obj)
        {
            return ((C1GaugeBorder)obj).OwnerInner;
        }
        internal override string GetCommonItemName(object obj)
        {
            return ((C1GaugeBorder)obj).CommonBorderName;
        }
        internal override object CreateInstance(object obj, string commonItemName)
        {
            C1GaugeBorder border = new C1GaugeBorder();
            border.CopyFrom((C1GaugeBorder)obj);
            border.CommonBorderName = commonItemName;
            return border;
        }
        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonBorders;
        }
        internal override CommonItemCollection GetContainerItems(GaugeContainer2 container)
        {
            return container.CommonBorders();
        }
        internal override string GetOwnerClassName()
        {
            return "C1GaugeBorder";
        }
    }

    /// <summary>
    /// Same pattern for C1GaugeFilling, using CommonFillingName and the CommonFillings collections
    /// of gauge and container.
    /// </summary>
    class FillingExpandableConverter : CommonBaseExpandableConverter
    {
        internal override IGaugeNode GetElementOwner(object obj)
        {
            return ((C1GaugeFilling)obj).OwnerInner;
        }
        internal override string GetCommonItemName(object obj)
        {
            return ((C1GaugeFilling)obj).CommonFillingName;
        }
        internal override object CreateInstance(object obj, string commonItemName)
        {
            C1GaugeFilling filling = new C1GaugeFilling();
            filling.CopyFrom((C1GaugeFilling)obj);
            filling.CommonFillingName = commonItemName;
            return filling;
        }
        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonFillings;
        }
        internal override CommonItemCollection GetContainerItems(GaugeContainer2 container)
        {
            return container.CommonFillings();
        }
        internal override string GetOwnerClassName()
        {
            return "C1GaugeFilling";
        }
    }

    /// <summary>
    /// Same pattern for C1GaugeGradient, using CommonGradientName and the CommonGradients
    /// collections.
    /// </summary>
    class GradientExpandableConverter : CommonBaseExpandableConverter
    {
        internal override IGaugeNode GetElementOwner(object obj)
        {
            return ((C1GaugeGradient)obj).OwnerInner;
        }
        internal override string GetCommonItemName(object obj)
        {
            return ((C1GaugeGradient)obj).CommonGradientName;
        }
        internal override object CreateInstance(object obj, string commonItemName)
        {
            C1GaugeGradient gradient = new C1GaugeGradient();
            gradient.CopyFrom((C1GaugeGradient)obj);
            gradient.CommonGradientName = commonItemName;
            return gradient;
        }
        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonGradients;
        }
        internal override CommonItemCollection GetContainerItems(GaugeContainer2 container)
        {
            return container.CommonGradients();
        }
        internal override string GetOwnerClassName()
        {
            return "C1GaugeGradient";
        }
    }

    /// <summary>
    /// Same pattern for C1GaugeCustomImage, using CommonImageName and the CommonImages collections.
    /// </summary>
    class CustomImageExpandableConverter : CommonBaseExpandableConverter
    {
        internal override IGaugeNode GetElementOwner(object obj)
        {
            return ((C1GaugeCustomImage)obj).OwnerInner;
        }
        internal override string GetCommonItemName(object obj)
        {
            return ((C1GaugeCustomImage)obj).CommonImageName;
        }
        internal override object CreateInstance(object obj, string commonItemName)
        {
            C1GaugeCustomImage image = new C1GaugeCustomImage();
            image.CopyFrom((C1GaugeCustomImage)obj);
            image.CommonImageName = commonItemName;
            return image;
        }
        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonImages;
        }
        internal override CommonItemCollection GetContainerItems(GaugeContainer2 container)
        {
            return container.CommonImages();
        }
        internal override string GetOwnerClassName()
        {
            return "C1GaugeCustomImage";
        }
    }
    /// <summary>
    /// Same pattern for C1GaugeShadow, using CommonShadowName and the CommonShadows collections.
    /// </summary>
    class ShadowExpandableConverter : CommonBaseExpandableConverter
    {
        internal override IGaugeNode GetElementOwner(object obj)
        {
            return ((C1GaugeShadow)obj).OwnerInner;
        }
        internal override string GetCommonItemName(object obj)
        {
            return ((C1GaugeShadow)obj).CommonShadowName;
        }
        internal override object CreateInstance(object obj, string commonItemName)
        {
            C1GaugeShadow shadow = new C1GaugeShadow();
            shadow.CopyFrom((C1GaugeShadow)obj);
            shadow.CommonShadowName = commonItemName;
            return shadow;
        }
        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonShadows;
        }
        internal override CommonItemCollection GetContainerItems(GaugeContainer2 container)
        {
            return container.CommonShadows();
        }
        internal override string GetOwnerClassName()
        {
            return "C1GaugeShadow";
        }
    }

    /// <summary>
    /// Same pattern for C1GaugeCustomShape, using CommonShapeName and the CommonShapes collections.
    /// </summary>
    class CustomShapeExpandableConverter : CommonBaseExpandableConverter
    {
        internal override IGaugeNode GetElementOwner(object obj)
        {
            return ((C1GaugeCustomShape)obj).OwnerInner;
        }
        internal override string GetCommonItemName(object obj)
        {
            return ((C1GaugeCustomShape)obj).CommonShapeName;
        }
        internal override object CreateInstance(object obj, string commonItemName)
        {
            C1GaugeCustomShape shape = new C1GaugeCustomShape();
            shape.CopyFrom((C1GaugeCustomShape)obj);
            shape.CommonShapeName = commonItemName;
            return shape;
        }
        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonShapes;
        }
        internal override CommonItemCollection GetContainerItems(GaugeContainer2 container)
        {
            return container.CommonShapes();
        }
        internal override string GetOwnerClassName()
        {
            return "C1GaugeCustomShape";
        }
    }

    /// <summary>
    /// Lets the designer write a clipping as a constructor call taking shape name, operation and
    /// scale factor. In the grid the clipping is shown through its own ToString.
    /// </summary>
    class ClippingConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string) || type == typeof(InstanceDescriptor)) return true;
            return base.CanConvertTo(context, type);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (destinationType == typeof(string))
            {
                return value.ToString();
            }
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type type = value.GetType();
                // The constructor looked up takes (string, C1GaugeClipOperation, double). The
                // argument array below must list ShapeName, Operation and ScaleFactor in that same
                // order.
                ConstructorInfo ci = typeof(C1GaugeClipping).GetConstructor(new Type[] { typeof(string), typeof(C1GaugeClipOperation), typeof(double) });
                // The properties are read by reflection from the value's runtime type, not from
                // C1GaugeClipping itself.
                PropertyInfo shapeName = type.GetProperty("ShapeName");
                PropertyInfo operation = type.GetProperty("Operation");
                PropertyInfo scaleFactor = type.GetProperty("ScaleFactor");
                return new InstanceDescriptor(ci, new object[] { shapeName.GetValue(value, null), operation.GetValue(value, null), scaleFactor.GetValue(value, null) });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Extends the framework opacity converter so that NaN can be entered and displayed as an
    /// opacity value.
    /// </summary>
    class OpacityWithNaNConverter : System.Windows.Forms.OpacityConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string str = (string)value;
                // The NaN symbol of either the current culture or the invariant culture is
                // accepted. Text in either form yields double.NaN instead of reaching the base
                // parser.
                if (str == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NaNSymbol ||
                    str == System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NaNSymbol) return double.NaN;
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            double opacity = (double)value;
            // Only a NaN value going to a string is handled here, using the current culture's NaN
            // text. Every other value and target takes the base opacity formatting.
            if (!(destinationType != typeof(string)) && double.IsNaN(opacity))
                return opacity.ToString(System.Globalization.CultureInfo.CurrentCulture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Lets the designer write a value color as a five-argument constructor call, and shows it in
    /// the grid through its ToString.
    /// </summary>
    class ValueColorConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string) || type == typeof(InstanceDescriptor)) return true;
            return base.CanConvertTo(context, type);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (destinationType == typeof(string))
            {
                return value.ToString();
            }
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type type = value.GetType();
                // Constructor signature is (double, int, Color, double, long). Value,
                // PointerIndex, Color, Opacity and ViewTag are passed positionally in exactly this
                // order.
                ConstructorInfo ci = typeof(C1GaugeValueColor).GetConstructor(new Type[] { typeof(double), typeof(int), typeof(Color), typeof(double), typeof(long)});
                PropertyInfo pi0 = type.GetProperty("Value");
                PropertyInfo pi1 = type.GetProperty("PointerIndex");
                PropertyInfo pi2 = type.GetProperty("Color");
                PropertyInfo pi3 = type.GetProperty("Opacity");
                PropertyInfo pi4 = type.GetProperty("ViewTag");
                return new InstanceDescriptor(ci, new object[] { pi0.GetValue(value, null), pi1.GetValue(value, null),
                                            pi2.GetValue(value, null), pi3.GetValue(value, null), pi4.GetValue(value, null) });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Lets the designer write a value image as a call to its parameterless constructor.
    /// </summary>
    class ValueImageConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string) || type == typeof(InstanceDescriptor)) return true;
            return base.CanConvertTo(context, type);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (destinationType == typeof(string))
            {
                return value.ToString();
            }
            if (destinationType == typeof(InstanceDescriptor))
            {
                // Passing false for isComplete tells the designer serializer that the constructor
                // call does not fully describe the object, so its properties are written after it.
                return new InstanceDescriptor(typeof(C1GaugeValueImage).GetConstructor(Type.EmptyTypes), null, false);
            }
           return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion

	/// <summary>
	/// Abstract base class for gauge shapes.
	/// </summary>
	public abstract class C1GaugeBaseShape : ICloneable, IDisposable, IHitTarget, IGaugeNode
	{
        /// <summary>
        /// Renderer this shape is attached to, null until OwnerInner is set. All change
        /// notifications, repaint requests and host lookups go through it.
        /// </summary>
        private IShapeRenderer _owner = null;
        private C1GaugeViewport _viewport;
        private ClippingCollection _clippings;
        /// <summary>
        /// Center fractions default to the middle of the layout box. The same 0.5 appears in the
        /// DefaultValue attributes and as the XML load and save defaults.
        /// </summary>
        private double _centerPointX = 0.5;
        private double _centerPointY = 0.5;
        /// <summary>
        /// Kept non-null: the Name setter turns null into an empty string, and ToString relies on
        /// that when it reads Length.
        /// </summary>
        private string _name = string.Empty;
        private bool _visible = true;
        private bool _hitTestable = true;

        /// <summary>
        /// Element name of the concrete shape. Load searches for this element, and Save writes it.
        /// </summary>
        internal abstract string GetXmlNodeName();
        /// <summary>
        /// Draws the concrete shape into the given layout box.
        /// </summary>
        internal abstract void DrawShape(Graphics g, LayoutBox spi);

		#region Constructors
        /// <summary>
        /// Creates an instance of the <see cref="C1GaugeBaseShape"/> class.
        /// </summary>
		public C1GaugeBaseShape()
		{
            // Viewport and clipping collection are created once and given this shape. Their
            // properties have no setters, so these objects are never replaced, only changed in
            // place.
            _viewport = new C1GaugeViewport(this);
            _clippings = new ClippingCollection(this);
		}
        /// <summary>
        /// Does nothing here; the explicit IDisposable.Dispose forwards to it, and derived shapes
        /// can override it.
        /// </summary>
        internal virtual void Dispose()
        {
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Loads the shape from an XML document.
        /// </summary>
        /// <param name="doc">The XML document that contains the shape.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Load(XmlDocument doc)
        {
            // SelectSingleNode on the document matches the root element only when it has this
            // shape's element name. Otherwise nothing is loaded and current settings stay as they
            // are.
            XmlNode node = doc.SelectSingleNode(GetXmlNodeName());
            if (node != null)
                LoadFromNode(node);
        }
        internal void LoadFromNode(XmlNode node)
        {
            // Attributes are read before child elements, the same order in which Save writes them.
            LoadAttributes(node);
            LoadElements(node);
        }
        /// <summary>
        /// Loads common attributes of the shape from XML.
        /// </summary>
        /// <param name="node">The XML node representing this shape.</param>
        internal virtual void LoadAttributes(XmlNode node)
        {
            // Values go through the property setters, so a NaN center is ignored, a null name
            // becomes empty, and each change notifies the owner. A missing attribute sets the
            // default, replacing any earlier value.
            Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            Visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", true);
            HitTestable = GaugeXmlHelper.ReadBoolAttribute(node, "hitTestable", true);
            CenterPointX = GaugeXmlHelper.ReadDoubleAttribute(node, "centerPointX", 0.5);
            CenterPointY = GaugeXmlHelper.ReadDoubleAttribute(node, "centerPointY", 0.5);
        }
        /// <summary>
        /// Loads common sub-elements of the shape from XML.
        /// </summary>
        /// <param name="node">The XML node representing this shape.</param>
        internal virtual void LoadElements(XmlNode node)
        {
            // The viewport reads from the "viewport" child node, or from whatever
            // SelectNodeOrDummy returns when that child is absent.
            Viewport.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "viewport"));
            // Clearing first makes loading replace the list. A node without a clippings element
            // leaves it empty, which matches Save omitting the element for an empty list.
            _clippings.Clear();
            foreach(XmlNode clippingNode in node.SelectNodes("clippings/clipping"))
            {
                C1GaugeClipping clipping = new C1GaugeClipping();
                // Each clipping is added to the collection before it reads its own node.
                _clippings.Add(clipping);
                clipping.ReadXml(clippingNode);
            }
        }
        /// <summary>
        /// Saves the shape to XML.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter" /> class for writing a startElement</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(XmlWriter writer)
        {
            // XmlWriter requires an element's attributes before any child content, so
            // SaveAttributes must run before SaveElements, inside this start element.
            writer.WriteStartElement(GetXmlNodeName());
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Saves common attributes of the shape to XML.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter" /> class for writing a startElement</param>
        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // Each attribute is given the same default that LoadAttributes uses for it.
            GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
            GaugeXmlHelper.WriteBoolAttribute(writer, "visible", Visible, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "hitTestable", HitTestable, true);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "centerPointX", CenterPointX, 0.5);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "centerPointY", CenterPointY, 0.5);
        }
        /// <summary>
        /// Saves common sub-elements of the shape to XML.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter" /> class for writing a startElement</param>
        internal virtual void SaveElements(XmlWriter writer)
        {
            // The viewport element is written only when GaugeUtils reports serializable properties
            // on it.
            if (ShouldSerializeViewport())
                Viewport.WriteXml(writer, "viewport");
            // Same test as the designer uses: the clippings element appears only when at least one
            // clipping exists.
            if (ShouldSerializeClippings())
            {
                writer.WriteStartElement("clippings");
                foreach (C1GaugeClipping clipping in _clippings)
                    clipping.WriteXml(writer);
                writer.WriteEndElement();
            }
        }
        #endregion

        #region Assignment

        /// <summary>
        /// Returns a copy of this shape.
        /// </summary>
        /// <returns>The newly created copy of this shape.</returns>
        object ICloneable.Clone()
        {
            // CreateInstance supplies a new object of the concrete shape type, and the overridable
            // CopySettingsFrom fills it from this one.
            C1GaugeBaseShape shape = CreateInstance();
            shape.CopySettingsFrom(this);
            return shape;
        }
        internal abstract C1GaugeBaseShape CreateInstance();

        /// <summary>
        /// Copies the common settings from shape into this one. Name and owner are not touched, so
        /// a clone keeps whatever CreateInstance gave it. Clippings are appended to this
        /// collection.
        /// </summary>
        internal virtual void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            // Fields are assigned directly, bypassing the setters, so copying raises no owner
            // notifications and queues no repaint.
            _visible = shape._visible;
            _hitTestable = shape._hitTestable;
            _centerPointX = shape._centerPointX;
            _centerPointY = shape._centerPointY;
            // The viewport is copied into the existing object rather than replaced.
            _viewport.CopyFrom(shape._viewport);
            // Each clipping is cloned, so source and copy never share clipping objects.
            foreach(C1GaugeClipping clipping in shape._clippings)
                _clippings.Add((C1GaugeClipping)((ICloneable)clipping).Clone());
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the object that owns this shape.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object Owner
        {
            // A shape held by a GaugeContainer2 reports that container's OwnerObject. Any other
            // renderer is returned as is, and null is returned when the shape is unattached.
            get
            {
                GaugeContainer2 container = (object)_owner as GaugeContainer2;
                if (container != null)
                    return container.OwnerObject();
                return _owner;
            }
        }

        /// <summary>
        /// Gets or sets whether the shape can be hit-tested.
        /// </summary>
        [C1Description("C1GaugeBaseShape.HitTestable", "Indicates whether the shape can be hit-tested.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool HitTestable
        {
            get { return _hitTestable; }
            set
            {
                // Assigning the current value does nothing, so no repaint or notification happens.
                if (_hitTestable != value)
                {
                    _hitTestable = value;
                    // A repaint is queued only when the owner is visible and has a host container.
                    // NotifyOwner below runs in every case.
                    if (_owner != null && _owner.IsVisible())
                    {
                        GaugeContainer2 container = ((IGaugeNode)_owner).GetHost();
                        if (container != null)
                            container.QueuePaint(_owner, this, false);
                    }
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name associated with the shape.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue("")]
        [C1Description("C1GaugeBaseShape.Name", "Name associated with the shape.")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Null is stored as an empty string, so Name never returns null.
                if (value == null)
                    value = string.Empty;
                if (_name != value)
                {
                    _name = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fraction-based X coordinate of the shape center.
        /// </summary>
        [DefaultValue(0.5)]
        [C1Description("C1GaugeBaseShape.CenterPointX", "Fraction-based X coordinate of the shape center.")]
        [C1Category("Layout")]
        public double CenterPointX
        {
            get { return _centerPointX; }
            set
            {
                // NaN is silently ignored. Any other value is accepted, including values outside 0
                // to 1. For example, 1.2 puts the center past the right edge of the layout box.
                if (_centerPointX != value && !double.IsNaN(value))
                {
                    _centerPointX = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fraction-based Y coordinate of the shape center.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(0.5)]
        [C1Description("C1GaugeBaseShape.CenterPointY", "Fraction-based Y coordinate of the shape center.")]
        public double CenterPointY
        {
            get { return _centerPointY; }
            set
            {
                // Same rule as CenterPointX: NaN is ignored and any other value is stored and
                // reported.
                if (_centerPointY != value && !double.IsNaN(value))
                {
                    _centerPointY = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Gets the outer bounds for the shape.
        /// </summary>
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1GaugeBaseShape.Viewport", "Specifies the outer bounds for the shape.")]
        [C1Category("Appearance")]
        public C1GaugeViewport Viewport
        {
            get { return _viewport; }
        }
        /// <summary>
        /// Found by the designer through the ShouldSerialize naming pattern, and also used by
        /// SaveElements.
        /// </summary>
        protected bool ShouldSerializeViewport()
        {
            return GaugeUtils.HasSerializableProperties(_viewport);
        }

        /// <summary>
        /// Gets the collection of shapes that form the clipping region.
        /// </summary>
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1GaugeBaseShape.Clippings", "Collection of shapes that form the clipping region.")]
        public ClippingCollection Clippings
        {
            get { return _clippings; }
        }
        /// <summary>
        /// Found by the designer through the ShouldSerialize naming pattern, and also used by
        /// SaveElements.
        /// </summary>
        protected bool ShouldSerializeClippings()
        {
            return _clippings.Count > 0;
        }

        /// <summary>
        /// Gets or sets whether the shape is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeBaseShape.Visible", "Indicates whether the shape is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Assigning the current value does nothing.
                if (_visible != value)
                {
                    _visible = value;
                    // NotifyOwner does nothing for a hidden shape, so this setter calls the
                    // owner's SetVisible directly. That way hiding a shape still reaches the
                    // owner, whether or not a repaint was queued.
                    if (_owner != null)
                    {
                        if (_owner.IsVisible())
                        {
                            GaugeContainer2 container = ((IGaugeNode)_owner).GetHost();
                            if (container != null)
                                container.QueuePaint(_owner, this, false);
                        }
                        ((IGaugeNode)_owner).SetVisible(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a string that describes the shape.
        /// </summary>
        /// <returns>The type name, followed by the shape name and its place in the owner, if any.</returns>
        public override string ToString()
        {
            // Builds a label from the short type name, the shape name and its place in the owner.
            // For example, a shape named "Needle" at index 2 of the FaceShapes of a gauge named
            // "gauge1" gives "TypeName [Needle, gauge1.FaceShapes(2)]". The same shape unnamed
            // gives "TypeName [gauge1.FaceShapes(2)]". Named but unplaced, it gives "TypeName
            // [Needle]".
            string text = GetType().ToString();
            text = text.Substring(text.LastIndexOf('.') + 1);
            string shapeName = Name;
            string ownerName = string.Empty;
            string listName = string.Empty;
            int index = -1;
            object owner = _owner;
            if (owner is C1GaugeBase)
            {
                C1GaugeBase gauge = (C1GaugeBase)owner;
                ownerName = gauge.Name;
                // The index is looked up only when the owner has a name. With no owner name, index
                // stays -1 and at most the shape name is shown.
                if (ownerName.Length > 0)
                {
                    index = gauge.FaceShapes.IndexOf(this);
                    if (index >= 0)
                        listName = ".FaceShapes";
                    else
                    {
                        // If the shape is not among the face shapes, the cover shapes are
                        // searched. When that also gives -1, the list name set here is never used.
                        index = gauge.CoverShapes.IndexOf(this);
                        listName = ".CoverShapes";
                    }
                }
            }
            else if (owner is GaugeContainer2)
            {
                GaugeContainer2 container = (GaugeContainer2)owner;
                // A container's owner name comes from its component's Site, so it is known only
                // when that owner object is a sited component. Otherwise the name stays empty and
                // no index is shown.
                IComponent component = container.OwnerObject() as IComponent;
                if (component != null && component.Site != null)
                    ownerName = component.Site.Name;
                if (ownerName.Length > 0)
                {
                    index = container.FaceShapes().IndexOf(this);
                    if (index >= 0)
                        listName = ".FaceShapes";
                    else
                    {
                        index = container.CoverShapes().IndexOf(this);
                        listName = ".CoverShapes";
                    }
                }
            }
            if (index >= 0)
            {
                if (shapeName.Length > 0)
                    text = string.Format("{0} [{1}, {2}{3}({4})]", text, shapeName, ownerName, listName, index);
                else
                    text = string.Format("{0} [{1}{2}({3})]", text, ownerName, listName, index);
            }
            else if (shapeName.Length > 0)
                text = string.Format("{0} [{1}]", text, shapeName);
            return text;
        }

        #endregion

        #region Non-public members

        /// <summary>
        /// Set from outside, by whatever takes ownership of the shape. Setting it raises no
        /// notification and queues no repaint.
        /// </summary>
        internal IShapeRenderer OwnerInner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// IHitTarget.NotifyOwner answers whether the shape can be hit-tested right now, by
        /// delegating to CanHitTest.
        /// </summary>
        bool IHitTarget.NotifyOwner()
        {
            return CanHitTest();
        }
        IShapeRenderer IHitTarget.GetHost()
        {
            return _owner;
        }
        /// <summary>
        /// IGaugeNode.NotifyOwner returns the owner only when it is a C1GaugeBase; for any other
        /// owner it returns null.
        /// </summary>
        C1GaugeBase IGaugeNode.NotifyOwner()
        {
            return _owner as C1GaugeBase;
        }
        /// <summary>
        /// The host is found through the owner's own GetHost, and is null when the shape is
        /// unattached.
        /// </summary>
        GaugeContainer2 IGaugeNode.GetHost()
        {
            if (_owner == null) return null;
            return ((IGaugeNode)_owner).GetHost();
        }
        /// <summary>
        /// The flag is ignored; the call always forwards to NotifyOwner, which passes nothing on
        /// for a hidden or unowned shape.
        /// </summary>
        void IGaugeNode.SetVisible(bool invalidateCache)
        {
            NotifyOwner();
        }

        /// <summary>
        /// True only when the shape is hit-testable, attached, and its owner is visible. The
        /// shape's own Visible flag is not part of the test.
        /// </summary>
        internal bool CanHitTest()
        {
            return _hitTestable && _owner != null && _owner.IsVisible();
        }
        /// <summary>
        /// Maps the center fraction into screen space. For example, box x=10, width=200 and
        /// CenterPointX=0.25 give 200*0.25+10 = 60.
        /// </summary>
        internal float GetScreenX(LayoutBox box)
        {
            return (float)(box.width * CenterPointX + box.x);
        }
        /// <summary>
        /// Same mapping vertically. For example, box y=20, height=100 and CenterPointY=0.5 give 70.
        /// </summary>
        internal float GetScreenY(LayoutBox box)
        {
            return (float)(box.height * CenterPointY + box.y);
        }
        /// <summary>
        /// Needs an owner whose host is not null. Shapes that are not a C1GaugeFilledShape pass
        /// null as the filled-shape argument.
        /// </summary>
        internal void RenderTo(Graphics graphics)
        {
            ((IGaugeNode)_owner).GetHost().ApplyClipping(graphics, _owner, this as C1GaugeFilledShape, _clippings);
        }
        /// <summary>
        /// Calls the host's RestoreClip on the same graphics, the counterpart of the ApplyClipping
        /// call in RenderTo. It has the same requirement of an owner with a host.
        /// </summary>
        internal void DrawOverlay(Graphics graphics)
        {
            ((IGaugeNode)_owner).GetHost().RestoreClip(graphics);
        }
        /// <summary>
        /// Adds the region to the host's painter. It has the same requirement of an owner with a
        /// host.
        /// </summary>
        internal void ExportTo(HitRegion region)
        {
            ((IGaugeNode)_owner).GetHost().Painter().AddItem(region);
        }
        /// <summary>
        /// Central change notification used by most setters after storing a new value. It does
        /// nothing while the shape is unattached or hidden; otherwise it calls the owner's
        /// SetVisible(true).
        /// </summary>
        internal void NotifyOwner()
        {
            if (_owner != null && _visible)
                ((IGaugeNode)_owner).SetVisible(true);
        }

        #endregion
    }
}
