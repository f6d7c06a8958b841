using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the styles to be applied to the FlexChart's SVGElements.
    /// </summary>

    public class SVGStyle
    {
        /// <summary>
        /// True only when every string property is null or empty and every nullable number has no
        /// value.
        /// </summary>
        internal bool IsDefault
        {
            get
            {
                return StyleIsDefault();
            }
        }

        /// <summary>
        /// Create a new SVGStyle instance.
        /// </summary>
        public SVGStyle()
        {
            Initialize();
        }

        private bool StyleIsDefault()
        {
            // An empty string counts the same as null, so an empty Fill does not mark the style as
            // changed. ArrowEnd is tested twice, and any property left out of this list would
            // never make a style serializable.
            return string.IsNullOrEmpty(ArrowEnd) &&
                string.IsNullOrEmpty(ClipRect) &&
                string.IsNullOrEmpty(Cursor) &&
                string.IsNullOrEmpty(Fill) &&
                string.IsNullOrEmpty(Font) &&
                string.IsNullOrEmpty(ArrowEnd) &&
                string.IsNullOrEmpty(FontFamily) &&
                string.IsNullOrEmpty(FontWeight) &&
                string.IsNullOrEmpty(Href) &&
                string.IsNullOrEmpty(Path) &&
                string.IsNullOrEmpty(R) &&
                string.IsNullOrEmpty(Src) &&
                string.IsNullOrEmpty(Stroke) &&
                string.IsNullOrEmpty(StrokeDasharray) &&
                string.IsNullOrEmpty(StrokeLinecap) &&
                string.IsNullOrEmpty(StrokeLinejoin) &&
                string.IsNullOrEmpty(Target) &&
                string.IsNullOrEmpty(Text) &&
                string.IsNullOrEmpty(TextAnchor) &&
                string.IsNullOrEmpty(Title) &&
                string.IsNullOrEmpty(Transform) &&
                (!Cx.HasValue) &&
                (!Cy.HasValue) &&
                (!FillOpacity.HasValue) &&
                (!FontSize.HasValue) &&
                (!Height.HasValue) &&
                (!Opacity.HasValue) &&
                (!Rx.HasValue) &&
                (!Ry.HasValue) &&
                (!StrokeMiterlimit.HasValue) &&
                (!StrokeOpacity.HasValue) &&
                (!StrokeWidth.HasValue) &&
                (!Width.HasValue) &&
                (!X.HasValue) &&
                (!Y.HasValue);
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the arrow style.
        /// </summary>
        [C1.JsonNet.Json("arrow-end")]
        public string ArrowEnd { get; set; }

        /// <summary>
        /// Gets or sets the clip rectangle style. 
        /// </summary>
        [C1.JsonNet.Json("clip-rect")]
        public string ClipRect { get; set; }

        /// <summary>
        /// Gets or sets the cursor style. 
        /// </summary>
        public string Cursor { get; set; }

        /// <summary>
        /// Gets or sets the circle horizontal center coordinate.
        /// </summary>
        public double? Cx { get; set; }

        /// <summary>
        /// Gets or sets the circle vertical center coordinate.
        /// </summary>
        public double? Cy { get; set; }

        /// <summary>
        /// Gets or sets the fill style.
        /// </summary>
        public string Fill { get; set; }

        /// <summary>
        /// Gets or sets the  fill opacity style.
        /// </summary>
        [C1.JsonNet.Json("fill-opacity")]
        public double? FillOpacity { get; set; }

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        public string Font { get; set; }

        /// <summary>
        /// Gets or sets the font family style.
        /// </summary>
        [C1.JsonNet.Json("font-family")]
        public string FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the font size style.
        /// </summary>
        [C1.JsonNet.Json("font-size")]
        public float? FontSize { get; set; }

        /// <summary>
        /// Gets or sets the font weight style.
        /// </summary>
        [C1.JsonNet.Json("font-weight")]
        public string FontWeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the element.
        /// </summary>
        public int? Height { get; set; }

        /// <summary>
        /// Gets or sets the URL linked for the element.
        /// </summary>
        public string Href { get; set; }

        /// <summary>
        /// Gets or sets the element opacity style.
        /// </summary>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets the path style.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the radius of the element.
        /// </summary>
        public string R { get; set; }

        /// <summary>
        /// Gets or sets the vertical radius of the element.
        /// </summary>
        public double? Rx { get; set; }

        /// <summary>
        /// Gets or sets the horizontal radius of the element.
        /// </summary>
        public double? Ry { get; set; }

        /// <summary>
        /// Gets or sets the src style.
        /// </summary>
        public string Src { get; set; }

        /// <summary>
        /// Gets or sets the stroke style.
        /// </summary>
        public string Stroke { get; set; }

        /// <summary>
        /// Gets or sets the stroke dash array style.
        /// </summary>
        [C1.JsonNet.Json("stroke-dasharray")]
        public string StrokeDasharray { get; set; }

        /// <summary>
        /// Gets or sets the stroke line caps style.
        /// </summary>
        [C1.JsonNet.Json("stroke-linecap")]
        public string StrokeLinecap { get; set; }

        /// <summary>
        /// Gets or sets the stroke line join style.
        /// </summary>
        [C1.JsonNet.Json("stroke-linejoin")]
        public string StrokeLinejoin { get; set; }

        /// <summary>
        /// Gets or sets the stroke miter limit style.
        /// </summary>
        [C1.JsonNet.Json("stroke-miterlimit")]
        public double? StrokeMiterlimit { get; set; }

        /// <summary>
        /// Gets or sets the stroke opacity style.
        /// </summary>
        [C1.JsonNet.Json("stroke-opacity")]
        public double? StrokeOpacity { get; set; }
        /// <summary>
        /// Gets or sets the width of the stroke.
        /// </summary>
        [C1.JsonNet.Json("stroke-width")]
        public int? StrokeWidth { get; set; }

        /// <summary>
        /// Gets or sets the target style.
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// Gets or sets the text style.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the text anchor style.
        /// </summary>
        [C1.JsonNet.Json("text-anchor")]
        public string TextAnchor { get; set; }

        /// <summary>
        /// Gets or sets the title style.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the transform style.
        /// </summary>
        public string Transform { get; set; }

        /// <summary>
        /// Gets or sets the width of the element.
        /// </summary>
        public double? Width { get; set; }

        /// <summary>
        /// Gets or sets the horizontal coordinate style.
        /// </summary>
        public double? X { get; set; }

        /// <summary>
        ///  Gets or sets the vertical coordinate style.
        /// </summary>
        public double? Y { get; set; }
    }

    /// <summary>
    /// Defines the styles to be applied to the FlexChart's WaterfallStyle.
    /// </summary>
    public class WaterfallStyles
    {
        /// <summary>
        /// Each of the six styles is created on first read; a null set through a setter is replaced
        /// by a new empty style on the next read.
        /// </summary>
        private SVGStyle _start;
        private SVGStyle _total;
        private SVGStyle _intermediateTotal;
        private SVGStyle _falling;
        private SVGStyle _rising;
        private SVGStyle _connectorLines;

        private SVGStyle _GetStart()
        {
            return _start ?? (_start = new SVGStyle());
        }

        private void _SetStart(SVGStyle value)
        {
            _start = value;
        }

        private SVGStyle _GetTotal()
        {
            return _total ?? (_total = new SVGStyle());
        }

        private void _SetTotal(SVGStyle value)
        {
            _total = value;
        }

        private SVGStyle _GetIntermediateTotal()
        {
            return _intermediateTotal ?? (_intermediateTotal = new SVGStyle());
        }

        private void _SetIntermediateTotal(SVGStyle value)
        {
            _intermediateTotal = value;
        }

        private SVGStyle _GetFalling()
        {
            return _falling ?? (_falling = new SVGStyle());
        }

        private void _SetFalling(SVGStyle value)
        {
            _falling = value;
        }

        private SVGStyle _GetRising()
        {
            return _rising ?? (_rising = new SVGStyle());
        }

        private void _SetRising(SVGStyle value)
        {
            _rising = value;
        }

        private SVGStyle _GetConnectorLines()
        {
            return _connectorLines ?? (_connectorLines = new SVGStyle());
        }

        private void _SetConnectorLines(SVGStyle value)
        {
            _connectorLines = value;
        }

        /// <summary>
        /// Create new WaterfallStyles instance.
        /// </summary>
        public WaterfallStyles()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the starting style.
        /// </summary>
        public SVGStyle Start { get { return _GetStart(); } set { _SetStart(value); } }

        /// <summary>
        /// Gets or sets the total style.
        /// </summary>
        public SVGStyle Total { get { return _GetTotal(); } set { _SetTotal(value); } }

        /// <summary>
        /// Gets or sets the intermediate total style.
        /// </summary>
        public SVGStyle IntermediateTotal { get { return _GetIntermediateTotal(); } set { _SetIntermediateTotal(value); } }

        /// <summary>
        /// Gets or sets the falling style.
        /// </summary>
        public SVGStyle Falling { get { return _GetFalling(); } set { _SetFalling(value); } }

        /// <summary>
        /// Gets or sets the rising style.
        /// </summary>
        public SVGStyle Rising { get { return _GetRising(); } set { _SetRising(value); } }

        /// <summary>
        /// Gets or sets the connector lines style.
        /// </summary>
        public SVGStyle ConnectorLines { get { return _GetConnectorLines(); } set { _SetConnectorLines(value); } }
    }
}
