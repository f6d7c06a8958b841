using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Xml;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// It's a base class for shapes that have border, filling, and gradient options. 
    /// </summary>
    public abstract class C1GaugeFilledShape : C1GaugeBaseShape, IFillProvider
    {
        /// <summary>
        /// Created once in the constructor and kept for the shape's lifetime. The setters copy into
        /// these objects rather than replacing them.
        /// </summary>
        private C1GaugeBorder _border;
        private C1GaugeFilling _filling;
        private C1GaugeGradient _gradient;

        /// <summary>
        /// This abstract method must be redefined in derived types.
        /// Returns the region occupied by the shape.
        /// </summary>
        /// <param name="spi">Layout size info.</param>
        /// <param name="scaleFactor">Scaling factor.</param>
        internal abstract Region GetRegion(LayoutBox spi, double scaleFactor);

        /// <summary>
        /// Initializes a new instance of the C1GaugeFilledShape class.
        /// </summary>
        public C1GaugeFilledShape()
        {
            // The border gets this shape as its node, and the filling and gradient get it as their
            // fill provider. Through IFillProvider each can obtain both the filling and the
            // gradient of this shape.
            _border = new C1GaugeBorder((IGaugeNode)this);
            _filling = new C1GaugeFilling((IFillProvider)this);
            _gradient = new C1GaugeGradient((IFillProvider)this);
        }

        #region serialization

        /// <summary>
        /// All three parts are loaded even when their element is absent. This pairs with
        /// SaveElements, which leaves out parts that have no serializable properties.
        /// </summary>
        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);
            Border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
            Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
            Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
        }

        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);
            if (ShouldSerializeBorder()) Border.SaveToXml(writer, "border");
            if (ShouldSerializeFilling()) Filling.SaveToXml(writer, "filling");
            if (ShouldSerializeGradient()) Gradient.SaveToXml(writer, "gradient");
        }

        #endregion serialization

        /// <summary>
        /// Throws InvalidCastException if shape is not a C1GaugeFilledShape. The values are copied
        /// into the existing part objects, so each part keeps the owner it was created with.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            base.CopySettingsFrom(shape);
            C1GaugeFilledShape obj = (C1GaugeFilledShape)shape;
            _border.CopyFrom(obj._border);
            _filling.CopyFrom(obj._filling);
            _gradient.CopyFrom(obj._gradient);
        }

        #region IFillProvider

        C1GaugeFilling IFillProvider.GetFilling() => Filling;

        C1GaugeGradient IFillProvider.GetGradient() => Gradient;

        #endregion

        #region public properties

        /// <summary>
        /// The properties of the shape border.
        /// </summary>
        [TypeConverter(typeof(BorderExpandableConverter))]
        [C1Description("C1GaugeFilledShape.Border", "The properties of the shape border.")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Appearance")]
        public C1GaugeBorder Border
        {
            get => _border;
            set
            {
                // Null is ignored. Otherwise the values are copied into the existing border, so a
                // reference obtained from the getter earlier stays in use.
                if (value != null)
                {
                    _border.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether Border property should be persisted.
        /// </summary>
        /// <returns>
        /// If Border property is not empty (has differences with Empty one), ShouldSerializeBorder method returns true.
        /// </returns>
        protected bool ShouldSerializeBorder() => GaugeUtils.HasSerializableProperties(_border);

        /// <summary>
        /// Resets the Border property to the default value.
        /// </summary>
        protected void ResetBorder() => _border.CommonBorderName = string.Empty;

        /// <summary>
        /// Adjusts the interior filling of the shape.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(FillingExpandableConverter))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeFilledShape.Filling", "Adjusts the interior filling of the shape.")]
        public C1GaugeFilling Filling
        {
            get => _filling;
            set
            {
                // Null is ignored; otherwise the values are copied into the existing filling
                // object.
                if (value != null)
                {
                    _filling.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether Filling property should be persisted.
        /// </summary>
        /// <returns>
        /// If Filling property is not empty (has differences with Empty one), ShouldSerializeFilling method returns true.
        /// </returns>
        protected bool ShouldSerializeFilling() => GaugeUtils.HasSerializableProperties(_filling);

        /// <summary>
        /// Resets the Filling property to the default value.
        /// </summary>
        protected void ResetFilling() => _filling.CommonFillingName = string.Empty;

        /// <summary>
        /// Encapsulates properties of a color gradient.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GradientExpandableConverter))]
        [C1Description("C1GaugeFilledShape.Gradient", "Encapsulates properties of a color gradient.")]
        [C1Category("Appearance")]
        public C1GaugeGradient Gradient
        {
            get => _gradient;
            set
            {
                // Null is ignored; otherwise the values are copied into the existing gradient
                // object.
                if (value != null)
                {
                    _gradient.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether Gradient property should be persisted.
        /// </summary>
        /// <returns>
        /// If Gradient property is not empty (has differences with Empty one), ShouldSerializeGradient method returns true.
        /// </returns>
        protected bool ShouldSerializeGradient() => GaugeUtils.HasSerializableProperties(_gradient);

        /// <summary>
        /// Resets the Gradient property to the default value.
        /// </summary>
        protected void ResetGradient() => _gradient.CommonGradientName = string.Empty;

        #endregion
    }
}
