/*
 * Renders an SVG file as a WPF icon control by turning a small set of SVG elements into native WPF
 * shapes. Setting Source loads the resource, reads the view box, and walks the XML recursively.
 * During that walk, shape elements become private SVGShape models, while linear gradients and
 * style classes are stored in dictionaries. After the walk, each model builds its native Shape,
 * which becomes a visual child. Gradients are resolved only at that point, so a fill can refer to
 * a gradient declared later in the file. On each layout pass the shapes are scaled and centred to
 * fit the arranged size while keeping the view box's aspect ratio.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    [C1Control(NeedsInitializeStatic = true)]
    public class C1SVGIcon : C1Icon
    {
        #region C1DependencyProperties

        [C1DependencyProperty]
        private Uri _source;

        public static readonly DependencyProperty SourceProperty;

        #region Change handlers

        /// <summary>
        /// CLR wrapper for SourceProperty. Any change reaches OnSourceChanged through the callback
        /// registered in the static constructor, which reloads the whole drawing.
        /// </summary>
        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Runs on every change of Source, including a change to null, which clears the drawing.
        /// </summary>
        private void OnSourceChanged()
        {
            UpdateSVG(Source);
        }

        #endregion Change handlers

        #endregion C1DependencyProperties

        #region Fields

        /// <summary>
        /// Matches a fill such as url("#grad1") and captures grad1 as name. The quotes are
        /// required, so url(#grad1) without quotes does not match and falls through to the
        /// transparent brush in StringToBrush.
        /// </summary>
        private static readonly Regex UrlRegex = new Regex("^url\\(\"#(?<name>.*)\"\\)$");
        /// <summary>
        /// Accepts only the matrix(...) form of gradientTransform. The text inside the parentheses
        /// goes to TransformEx.Parse, and other forms such as rotate(...) are left unapplied.
        /// </summary>
        private static readonly Regex MatrixTransformRegex = new Regex("^matrix\\((?<values>.*)\\)$");

        private const string SVG_NAMESPACE = "http://www.w3.org/2000/svg";
        /// <summary>
        /// Requires the whole style text to be class rules written back to back, such as
        /// .a{fill:red}.b{stroke:blue}. Whitespace or newlines before, between or after the rules
        /// make the match fail, and then no class is stored.
        /// </summary>
        private static readonly Regex STYLE_REGEX = new Regex(@"^(?<class>\.[^{\}]+\{[^{\}]+\})*$", RegexOptions.Compiled);
        /// <summary>
        /// Splits one rule into the class name and its setters, each ending at an optional
        /// semicolon. For .a{fill:red;stroke:blue}, className is a and the setters are fill:red and
        /// stroke:blue.
        /// </summary>
        private static readonly Regex CLASS_REGEX = new Regex(@"^\.(?<className>[^{\}]+)\{((?<setter>[^{\};]+);?)*\}$", RegexOptions.Compiled);
        private static Style DEFAULT_SHAPE_STYLE;
        /// <summary>
        /// SVG shape models in document order. That order becomes the order of _nativeElements and
        /// so the drawing order of the visual children.
        /// </summary>
        private List<SVGShape> _elements = new List<SVGShape>();
        /// <summary>
        /// Style classes keyed by class name. Dictionary.Add throws on a repeated name, and that
        /// exception ends the load in UpdateSVG's catch.
        /// </summary>
        private Dictionary<string, SVGStyle> _styles = new Dictionary<string, SVGStyle>();
        /// <summary>
        /// Gradients keyed by their id attribute. They are looked up when fills are turned into
        /// brushes and when an href points to another gradient.
        /// </summary>
        private Dictionary<string, SVGLinearGradient> _gradients = new Dictionary<string, SVGLinearGradient>();
        /// <summary>
        /// Native shapes currently attached as visual children. VisualChildrenCount, GetVisualChild
        /// and ArrangeOverride all read this list.
        /// </summary>
        private List<Shape> _nativeElements = new List<Shape>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// The SVG coordinate rectangle that ArrangeOverride maps into the control's arranged size.
        /// It is set only when a non-null Source loads.
        /// </summary>
        public Rect ViewBox { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies only Source, Foreground and Background. Setting Source on the new instance makes
        /// it load and parse the file again rather than share this instance's shapes.
        /// </summary>
        public C1SVGIcon Clone()
        {
            return new C1SVGIcon
            {
                Source = this.Source,
                Foreground = this.Foreground,
                Background = this.Background
            };
        }

        /// <summary>
        /// Loads and rebuilds the drawing, and is async void because it is called from a
        /// property-change callback. Any exception from reading, parsing or building shapes is
        /// caught and discarded, so a malformed file raises nothing to the caller.
        /// </summary>
        private async void UpdateSVG(Uri source)
        {
            try
            {
                if (source != null)
                {
                    using (var stream = await GetResourceStreamAsync(source))
                    {
                        // Only an svg root in the SVG namespace is found. Without one, element is
                        // null and the attribute read below throws into the catch.
                        var document = XDocument.Load(stream);
                        var element = document.Element(XName.Get("svg", SVG_NAMESPACE));

                        var viewBoxAttribute = element.Attribute("viewBox");
                        if (viewBoxAttribute != null)
                        {
                            // The viewBox attribute takes priority. Width and height are read only
                            // when it is absent.
                            ViewBox = RectEx.Parse(viewBoxAttribute.Value);
                        }
                        else
                        {
                            var widthAttribute = element.Attribute("width");
                            var heightAttribute = element.Attribute("height");
                            // double.Parse throws when either attribute is missing or carries a
                            // unit such as px, and that ends the load in the catch.
                            ViewBox = new Rect(0, 0, double.Parse(widthAttribute?.Value, CultureInfo.InvariantCulture),
                                double.Parse(heightAttribute?.Value, CultureInfo.InvariantCulture));
                        }

                        // Styles and gradients are reset before the walk, so ids and class names
                        // from an earlier Source cannot collide with Dictionary.Add during this
                        // one.
                        _elements = new List<SVGShape>();
                        _styles.Clear();
                        _gradients.Clear();
                        foreach (var child in element.Elements())
                        {
                            ParseElement(child);
                        }

                        // All parsing finishes before any native shape is built. A fill that
                        // refers to a gradient declared further down the file therefore still
                        // finds it.
                        _nativeElements = _elements.Select(e => e.CreateNative(this)).ToList();
                        foreach (var nativeElement in _nativeElements)
                        {
                            // Registers each shape as a visual child. Without this, GetVisualChild
                            // would return shapes WPF does not treat as children of this control.
                            AddVisualChild(nativeElement);
                        }
                    }
                }
                else
                {
                    // A null Source detaches every native shape before the lists are cleared.
                    // Otherwise VisualChildrenCount would drop to zero while WPF still holds them
                    // as children.
                    foreach (var nativeElement in _nativeElements)
                    {
                        RemoveVisualChild(nativeElement);
                    }
                    _nativeElements.Clear();
                    _elements.Clear();
                    _styles.Clear();
                    _gradients.Clear();
                }

                // Requests a new render in both branches so the change becomes visible.
                InvalidateVisual();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns the stream from Application.GetResourceStream, which resolves application
        /// resource URIs. The method has no await, so it completes synchronously.
        /// </summary>
        private async Task<Stream> GetResourceStreamAsync(Uri resourceUri)
        {
            return Application.GetResourceStream(Source).Stream;
        }

        /// <summary>
        /// Dispatches on the element's qualified name. Elements outside the SVG namespace, or with
        /// names not listed here, are skipped together with their subtrees. Each shape branch reads
        /// its own geometry attributes, then the shared ones, and appends the model to _elements.
        /// </summary>
        private void ParseElement(XElement element)
        {
            if (element.Name == XName.Get("rect", SVG_NAMESPACE))
            {
                var rect = new SVGRect();

                // A missing or unparsable rx leaves RX at 0. When RY is also 0, SVGRect draws
                // square corners.
                if (double.TryParse(element.Attribute("rx")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double rx))
                {
                    rect.RX = rx;
                }

                if (double.TryParse(element.Attribute("ry")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double ry))
                {
                    rect.RY = ry;
                }

                this.ParseCommonAttributes(rect, element);

                _elements.Add(rect);
                return;
            }

            if (element.Name == XName.Get("path", SVG_NAMESPACE))
            {
                var path = new SVGPath();

                // The d text is kept as is and parsed only in SVGPath.CreateNative, so a bad path
                // throws later, inside UpdateSVG's try.
                path.Data = element.Attribute("d")?.Value;

                this.ParseCommonAttributes(path, element);

                _elements.Add(path);
                return;
            }

            if (element.Name == XName.Get("polygon", SVG_NAMESPACE))
            {
                var polygon = new SVGPolygon();

                // The points text is kept raw and parsed later by PointCollection.Parse in
                // CreateNative.
                polygon.Points = element.Attribute("points")?.Value;

                this.ParseCommonAttributes(polygon, element);

                _elements.Add(polygon);
                return;
            }

            if (element.Name == XName.Get("line", SVG_NAMESPACE))
            {
                var line = new SVGLine();

                // Each missing endpoint coordinate stays 0. For example, a line with only x2="10"
                // runs from (0,0) to (10,0).
                if (double.TryParse(element.Attribute("x1")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double x1))
                {
                    line.X1 = x1;
                }

                if (double.TryParse(element.Attribute("y1")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double y1))
                {
                    line.Y1 = y1;
                }

                if (double.TryParse(element.Attribute("x2")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double x2))
                {
                    line.X2 = x2;
                }

                if (double.TryParse(element.Attribute("y2")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double y2))
                {
                    line.Y2 = y2;
                }

                this.ParseCommonAttributes(line, element);

                _elements.Add(line);
                return;
            }

            if (element.Name == XName.Get("polyline", SVG_NAMESPACE))
            {
                var polyline = new SVGPolyLine();

                polyline.Points = element.Attribute("points")?.Value;

                this.ParseCommonAttributes(polyline, element);

                _elements.Add(polyline);
                return;
            }

            if (element.Name == XName.Get("ellipse", SVG_NAMESPACE))
            {
                var ellipse = new SVGEllipse();

                // Missing or unparsable centre and radius values stay 0.
                if (double.TryParse(element.Attribute("cx")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double cx))
                {
                    ellipse.CX = cx;
                }

                if (double.TryParse(element.Attribute("cy")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double cy))
                {
                    ellipse.CY = cy;
                }

                if (double.TryParse(element.Attribute("rx")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double rx))
                {
                    ellipse.RX = rx;
                }

                if (double.TryParse(element.Attribute("ry")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double ry))
                {
                    ellipse.RY = ry;
                }

                this.ParseCommonAttributes(ellipse, element);

                _elements.Add(ellipse);
                return;
            }

            if (element.Name == XName.Get("circle", SVG_NAMESPACE))
            {
                var circle = new SVGCircle();

                if (double.TryParse(element.Attribute("cx")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double cx))
                {
                    circle.CX = cx;
                }

                if (double.TryParse(element.Attribute("cy")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double cy))
                {
                    circle.CY = cy;
                }

                if (double.TryParse(element.Attribute("r")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double r))
                {
                    circle.R = r;
                }

                this.ParseCommonAttributes(circle, element);

                _elements.Add(circle);
                return;
            }

            // A style block fills _styles from its CSS class rules. With no return here, control
            // passes through the later name checks, none of which match a style element.
            if (element.Name == XName.Get("style", SVG_NAMESPACE))
            {
                var match = STYLE_REGEX.Match(element.Value);
                if (match.Success)
                {
                    foreach (Capture classCapture in match.Groups["class"].Captures)
                    {
                        var classMatch = CLASS_REGEX.Match(classCapture.Value);
                        if (classMatch.Success)
                        {
                            string className = classMatch.Groups["className"].Value;
                            var style = new SVGStyle();
                            foreach (var setterCapture in classMatch.Groups["setter"].Captures)
                            {
                                // A setter splits on colons into name and value. One with more
                                // than one colon gives more than two parts and is skipped, and the
                                // name and value are stored untrimmed.
                                string[] nameValuePair = ((Capture)setterCapture).Value.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                if (nameValuePair.Length == 2)
                                {
                                    style.Add(nameValuePair[0], nameValuePair[1]);
                                }
                            }
                            _styles.Add(className, style);
                        }
                    }
                }
            }

            if (element.Name == XName.Get("linearGradient", SVG_NAMESPACE))
            {
                var linearGradient = new SVGLinearGradient();

                // The id attribute is required. Without it, reading Value throws and the whole
                // load ends in the catch.
                linearGradient.Id = element.Attribute("id").Value;

                // Reads only an unprefixed href. An xlink:href attribute has a different XName and
                // is not seen here.
                linearGradient.Href = element.Attribute("href")?.Value;

                // Coordinates that are absent stay NaN. ApplyLinearGradientToBrush uses that to
                // leave the brush's default start and end points.
                if (double.TryParse(element.Attribute("x1")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double x1))
                {
                    linearGradient.X1 = x1;
                }

                if (double.TryParse(element.Attribute("y1")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double y1))
                {
                    linearGradient.Y1 = y1;
                }

                if (double.TryParse(element.Attribute("x2")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double x2))
                {
                    linearGradient.X2 = x2;
                }

                if (double.TryParse(element.Attribute("y2")?.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out double y2))
                {
                    linearGradient.Y2 = y2;
                }

                linearGradient.Transform = element.Attribute("gradientTransform")?.Value;

                foreach (var gradientStopElement in element.Elements(XName.Get("stop", SVG_NAMESPACE)))
                {
                    // Each stop needs both offset and style attributes, or the load throws. Stop
                    // colours come only from the style attribute, not from a stop-color attribute.
                    double offsetValue = double.Parse(gradientStopElement.Attribute("offset").Value, CultureInfo.InvariantCulture);
                    string[] styleParts = gradientStopElement.Attribute("style").Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    string color = "rgb(0,0,0)";
                    foreach (string stylePart in styleParts)
                    {
                        // Keys are compared without trimming. In "stop-color:red; stop-opacity:1"
                        // the second key begins with a space and is not recognised. A stop with no
                        // stop-color keeps the black default.
                        string[] keyValue = stylePart.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (keyValue.Length == 2)
                        {
                            if (keyValue[0].ToLower() == "stop-color")
                            {
                                color = keyValue[1].Trim();
                            }

                            if (keyValue[0].ToLower() == "stop-opacity")
                            {
                                double.Parse(keyValue[1], CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    linearGradient.GradientStops.Add(new SVGLinearGradientStop { Color = color, Offset = offsetValue });
                }

                _gradients.Add(linearGradient.Id, linearGradient);

                return;
            }

            // Groups and defs are flattened: their children are parsed as if they were top-level.
            // Attributes on the group itself, such as fill or a transform, are not passed down to
            // them.
            if (element.Name == XName.Get("g", SVG_NAMESPACE))
            {
                foreach (var child in element.Elements())
                {
                    ParseElement(child);
                }
            }

            if (element.Name == XName.Get("defs", SVG_NAMESPACE))
            {
                foreach (var child in element.Elements())
                {
                    ParseElement(child);
                }
            }
        }

        /// <summary>
        /// Reads the attributes shared by every shape. For each one, an attribute on the element
        /// wins over the same property in its inline style. Values that fail to parse leave the
        /// model's defaults, such as Opacity 1 and null for the nullable fields.
        /// </summary>
        private void ParseCommonAttributes(SVGShape shape, XElement element)
        {
            var style = element.Attribute("style")?.Value;

            // For example, fill="red" together with style="fill:blue" gives red. With only the
            // style, it gives blue.
            shape.Fill = (element.Attribute("fill")?.Value ?? GetStyleAttribute(style, "fill"))?.Trim();

            shape.Class = element.Attribute("class")?.Value.Trim();

            shape.Stroke = (element.Attribute("stroke")?.Value ?? GetStyleAttribute(style, "stroke"))?.Trim();

            if (TryParseLength(element.Attribute("stroke-width")?.Value ?? GetStyleAttribute(style, "stroke-width"), out double strokeWidth))
            {
                shape.StrokeWidth = strokeWidth;
            }

            if (double.TryParse(element.Attribute("opacity")?.Value ?? GetStyleAttribute(style, "opacity"), NumberStyles.Number, CultureInfo.InvariantCulture, out double opacity))
            {
                shape.Opacity = opacity;
            }

            if (TryParseLength(element.Attribute("width")?.Value ?? GetStyleAttribute(style, "width"), out double width))
            {
                shape.Width = width;
            }

            if (TryParseLength(element.Attribute("height")?.Value ?? GetStyleAttribute(style, "height"), out double height))
            {
                shape.Height = height;
            }

            if (TryParseLength(element.Attribute("x")?.Value ?? GetStyleAttribute(style, "x"), out double x))
            {
                shape.X = x;
            }

            if (TryParseLength(element.Attribute("y")?.Value ?? GetStyleAttribute(style, "y"), out double y))
            {
                shape.Y = y;
            }
        }

        /// <summary>
        /// Parses a number with an optional trailing px. "12px" and " 12 " both give 12. Null or
        /// blank input returns false with length 0, and other units such as em fail to parse.
        /// </summary>
        private bool TryParseLength(string str, out double length)
        {
            length = 0;
            if (string.IsNullOrWhiteSpace(str))
            {
                return false;
            }

            str = str.Trim();

            if (str.EndsWith("px"))
            {
                str = str.Substring(0, str.Length - 2);
            }

            return double.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out length);
        }

        /// <summary>
        /// Finds one property in an inline style string. For style "fill: red; stroke:blue" and
        /// property stroke, the trimmed parts are "fill: red" and "stroke:blue", and the result is
        /// blue. The match needs the colon right after the name, so stroke-width is never mistaken
        /// for stroke, and "stroke :blue" is not found.
        /// </summary>
        private string GetStyleAttribute(string style, string property)
        {
            if (string.IsNullOrWhiteSpace(style))
            {
                return null;
            }

            string stylePart = style.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(str => str.Trim()).ToList().FirstOrDefault(part => part.StartsWith(property + ":"));
            if (stylePart != null)
            {
                // Only the text between the first and second colon is returned.
                return stylePart.Split(':')?[1].Trim();
            }

            return null;
        }

        /// <summary>
        /// Turns a fill string into a brush. A colour ColorEx can parse comes first. Then "none"
        /// gives null, which means no fill, and url("#id") gives a gradient brush. Anything else
        /// gives a transparent brush.
        /// </summary>
        private static Brush StringToBrush(string fill, Dictionary<string, SVGLinearGradient> gradients)
        {
            if (ColorEx.TryParse(fill, out var color))
            {
                return ColorEx.ToSolidBrush(color);
            }

            if (fill == "none")
            {
                return null;
            }

            if (UrlRegex.Match(fill) is var urlMatch && urlMatch.Success)
            {
                return BrushFromUrl(urlMatch.Groups["name"].Value, gradients);
            }

            return BrushEx.Transparent;
        }

        /// <summary>
        /// Returns null when no gradient has that id, so the shape ends up with no fill rather than
        /// a transparent one.
        /// </summary>
        private static Brush BrushFromUrl(string id, Dictionary<string, SVGLinearGradient> gradients)
        {
            if (!gradients.TryGetValue(id, out var gradient))
            {
                return null;
            }

            var brush = new LinearGradientBrush();

            ApplyLinearGradientToBrush(brush, gradient, gradients);

            return brush;
        }

        /// <summary>
        /// Copies one SVG gradient onto a WPF brush, then follows an href to another gradient, if
        /// present, and applies that one to the same brush. The referenced gradient's finite
        /// coordinates and matrix replace the ones set here, and its stops are added after these.
        /// </summary>
        private static void ApplyLinearGradientToBrush(LinearGradientBrush brush, SVGLinearGradient svgLinearGradient, Dictionary<string, SVGLinearGradient> gradients)
        {
            // The coordinates are scaled into the unit box spanned by the two points. For example,
            // x1=10, x2=30, y1=y2=5 gives deltaX 20 and deltaY 0, so StartPoint is (0,0) and
            // EndPoint is (1,0), a horizontal gradient. An axis with zero span maps to 0 on both
            // ends.
            if (DoubleEx.IsFinite(svgLinearGradient.X1) && DoubleEx.IsFinite(svgLinearGradient.Y1) &&
                DoubleEx.IsFinite(svgLinearGradient.X2) && DoubleEx.IsFinite(svgLinearGradient.Y2))
            {
                var minX = Math.Min(svgLinearGradient.X1, svgLinearGradient.X2);
                var maxX = Math.Max(svgLinearGradient.X1, svgLinearGradient.X2);

                var minY = Math.Min(svgLinearGradient.Y1, svgLinearGradient.Y2);
                var maxY = Math.Max(svgLinearGradient.Y1, svgLinearGradient.Y2);

                var deltaX = maxX - minX;
                var deltaY = maxY - minY;
                brush.StartPoint = new Point(deltaX == 0 ? 0 : ((svgLinearGradient.X1 - minX) / deltaX), deltaY == 0 ? 0 : ((svgLinearGradient.Y1 - minY) / deltaY));
                brush.EndPoint = new Point(deltaX == 0 ? 0 : ((svgLinearGradient.X2 - minX) / deltaX), deltaY == 0 ? 0 : ((svgLinearGradient.Y2 - minY) / deltaY));
            }

            if (!string.IsNullOrWhiteSpace(svgLinearGradient.Transform))
            {
                var transformMatch = MatrixTransformRegex.Match(svgLinearGradient.Transform);
                if (transformMatch.Success)
                {
                    brush.Transform = TransformEx.Parse(transformMatch.Groups["values"].Value);
                }
            }

            foreach (var svgLinearGradientStop in svgLinearGradient.GradientStops)
            {
                // Stop colours go through ColorEx.Parse, so a colour it rejects throws and the
                // load in UpdateSVG ends.
                brush.GradientStops.Add(new System.Windows.Media.GradientStop()
                {
                    Color = ColorEx.Parse(svgLinearGradientStop.Color),
                    Offset = svgLinearGradientStop.Offset,
                });
            }

            if (!string.IsNullOrWhiteSpace(svgLinearGradient.Href) && svgLinearGradient.Href.StartsWith("#"))
            {
                if (!gradients.TryGetValue(svgLinearGradient.Href.Substring(1), out var href))
                {
                    return;
                }

                ApplyLinearGradientToBrush(brush, href, gradients);
            }
        }

        #endregion Methods

        #region Classes

        /// <summary>
        /// Model of one drawable SVG element. Each subclass turns its geometry into a WPF Shape,
        /// and InitializeCommonProperties applies the paint and opacity they all share.
        /// </summary>
        private abstract class SVGShape
        {
            #region Methods

            /// <summary>
            /// Called once per model after parsing, with the owning icon so fills can use its
            /// gradients and bind to its Foreground.
            /// </summary>
            public abstract Shape CreateNative(C1SVGIcon icon);

            #endregion Methods

            #region Properties

            public string Fill { get; set; }

            public double? StrokeWidth { get; internal set; }

            public string Stroke { get; internal set; }

            public string Class { get; set; }

            /// <summary>
            /// Starts at 1 so a shape without an opacity value is fully opaque.
            /// </summary>
            public double Opacity { get; set; } = 1;

            public double? Y { get; set; }

            public double? X { get; set; }

            public double? Width { get; set; }

            public double? Height { get; set; }

            #endregion Properties

            protected void InitializeCommonProperties(C1SVGIcon icon, Shape shape)
            {
                // Each shape gets its own scale and translate. ArrangeOverride sets them on every
                // layout pass, so the geometry never has to be rebuilt when the size changes. The
                // scale applies first, so the translation is in arranged units.
                shape.RenderTransform = new TransformGroup()
                {
                    Children =
                    {
                        new ScaleTransform(),
                        new TranslateTransform(),
                    }
                };
                shape.SnapsToDevicePixels = false;
                shape.Opacity = Opacity;

                // Both currentColor and a missing fill bind Fill to the icon's Foreground, so
                // changing Foreground recolours those shapes without a reload.
                if (string.Equals(Fill, "currentColor", StringComparison.OrdinalIgnoreCase))
                {
                    BindingEx.SetBinding(shape, Shape.FillProperty, icon, "Foreground", BindingMode.Default, null, true);
                }
                else if (Fill != null)
                {
                    // An explicit fill is resolved once, here. StringToBrush may return null for
                    // none or for an unknown gradient id.
                    shape.Fill = StringToBrush(Fill, icon._gradients);
                }
                else
                {
                    BindingEx.SetBinding(shape, Shape.FillProperty, icon, "Foreground", BindingMode.Default, null, true);
                }

                // Unlike fill, a missing or blank stroke sets nothing, so the shape has no
                // outline.
                if (string.Equals(Stroke, "currentColor", StringComparison.OrdinalIgnoreCase))
                {
                    BindingEx.SetBinding(shape, Shape.StrokeProperty, icon, "Foreground", BindingMode.Default, null, true);
                }
                else if (!string.IsNullOrWhiteSpace(Stroke))
                {
                    shape.Stroke = ColorEx.ToSolidBrush(ColorEx.Parse(Stroke));
                }

                if (StrokeWidth != null)
                {
                    shape.StrokeThickness = (double)StrokeWidth;
                }

                // The model is kept in Tag, so code holding the native shape can get back to its
                // SVG source.
                shape.Tag = this;
            }
        }

        private class SVGRect : SVGShape
        {
            public double RX { get; set; }

            public double RY { get; set; }

            /// <summary>
            /// Draws the rectangle as a path rather than a Rectangle, so its position is part of
            /// the geometry. That lets the shared scale and translate transforms place it.
            /// </summary>
            public override Shape CreateNative(C1SVGIcon icon)
            {
                var rect = new System.Windows.Shapes.Path();

                var x = X ?? 0;
                var y = Y ?? 0;

                // Rounded corners are used only when RX or RY is non-zero. For x=0, y=0, width 10
                // and height 4, the square form is "M 0 0 H 10 V 4 H 0 V 0 Z".
                if (RX == 0 && RY == 0)
                {
                    rect.Data = GeometryEx.Parse(FormattableString.Invariant($"M {x} {y} H {(x + Width)} V {(y + Height)} H {x} V {y} Z"));
                }
                else
                {
                    // Goes clockwise from the top edge, drawing one elliptical arc at each corner.
                    // Each straight edge is shortened by RX or RY at both ends.
                    rect.Data = GeometryEx.Parse(FormattableString.Invariant($"M {x} {y} H {(x + Width - RX)} A {RX} {RY} 0 0 1 {(x + Width)} {(y + RY)} V {(y + Height - RY)} A {RX} {RY} 0 0 1 {(x + Width - RX)} {(y + Height)} H {(x + RX)} A {RX} {RY} 0 0 1 {(x)} {(y + Height - RY)} V {(y + RY)} A {RX} {RY} 0 0 1 {(x + RX)} {y} Z"));
                }

                this.InitializeCommonProperties(icon, rect);

                return rect;
            }
        }

        private class SVGPath : SVGShape
        {
            public string Data { get; set; }

            public override Shape CreateNative(C1SVGIcon icon)
            {
                var data = GeometryEx.Parse(this.Data);
                var shape = new System.Windows.Shapes.Path()
                {
                    Data = data,
                };
                this.InitializeCommonProperties(icon, shape);
                return shape;
            }
        }

        private class SVGPolygon : SVGShape
        {
            public string Points { get; set; }

            public override Shape CreateNative(C1SVGIcon icon)
            {
                // Polygon closes the outline itself, so the points are used directly.
                var points = System.Windows.Media.PointCollection.Parse(this.Points);

                var shape = new System.Windows.Shapes.Polygon()
                {
                    Points = points,
                };
                this.InitializeCommonProperties(icon, shape);
                return shape;
            }
        }

        private class SVGLine : SVGShape
        {
            public double X1 { get; set; }

            public double Y1 { get; set; }

            public double X2 { get; set; }

            public double Y2 { get; set; }


            public override Shape CreateNative(C1SVGIcon icon)
            {
                var shape = new System.Windows.Shapes.Path();

                shape.Data = GeometryEx.Parse(FormattableString.Invariant($"M {X1} {Y1} L {X2} {Y2}"));

                this.InitializeCommonProperties(icon, shape);

                return shape;
            }
        }

        private class SVGPolyLine : SVGShape
        {
            public string Points { get; set; }

            /// <summary>
            /// Builds an open path rather than a Polyline. For points "0,0 10,5 20,0" the data is
            /// "M 0 0 L 10 5 L 20 0", with no closing Z.
            /// </summary>
            public override Shape CreateNative(C1SVGIcon icon)
            {
                var collection = System.Windows.Media.PointCollection.Parse(this.Points);

                var shape = new System.Windows.Shapes.Path();

                shape.Data = GeometryEx.Parse("M " + string.Join(" L ", collection.Select(p => FormattableString.Invariant($"{p.X} {p.Y}"))));

                this.InitializeCommonProperties(icon, shape);

                return shape;
            }
        }

        private class SVGEllipse : SVGShape
        {
            public double CX { get; set; }

            public double CY { get; set; }

            public double RX { get; set; }

            public double RY { get; set; }

            public override Shape CreateNative(C1SVGIcon icon)
            {
                var shape = new System.Windows.Shapes.Path();

                // Draws four clockwise quarter arcs starting at the rightmost point and closes the
                // figure. For cx=5, cy=5, rx=5 and ry=3 the path passes through (10,5), (5,8),
                // (0,5) and (5,2).
                shape.Data = GeometryEx.Parse(FormattableString.Invariant($"M {CX + RX} {CY} A {RX} {RY} 0 0 1 {CX} {CY + RY} A {RX} {RY} 0 0 1 {CX - RX} {CY} A {RX} {RY} 0 0 1 {CX} {CY - RY} A {RX} {RY} 0 0 1 {CX + RX} {CY} Z"));

                this.InitializeCommonProperties(icon, shape);

                return shape;
            }
        }

        private class SVGCircle : SVGShape
        {
            public double CX { get; set; }

            public double CY { get; set; }

            public double R { get; set; }

            public override Shape CreateNative(C1SVGIcon icon)
            {
                var shape = new System.Windows.Shapes.Path();

                // Uses the same four-arc outline as SVGEllipse with both radii equal to R. For
                // cx=cy=r=5 it starts at (10,5) and passes through (5,10), (0,5) and (5,0).
                shape.Data = GeometryEx.Parse(FormattableString.Invariant($"M {CX + R} {CY} A {R} {R} 0 0 1 {CX} {CY + R} A {R} {R} 0 0 1 {CX - R} {CY} A {R} {R} 0 0 1 {CX} {CY - R} A {R} {R} 0 0 1 {CX + R} {CY} Z"));

                this.InitializeCommonProperties(icon, shape);

                return shape;
            }
        }

        /// <summary>
        /// One CSS class's property names and values, stored exactly as split from the style block.
        /// </summary>
        private class SVGStyle : Dictionary<string, string>
        {

        }

        private class SVGLinearGradient
        {
            public string Id { get; internal set; }

            public string Href { get; internal set; }

            /// <summary>
            /// The NaN defaults mark coordinates the file did not give. ApplyLinearGradientToBrush
            /// sets start and end points only when all four are finite.
            /// </summary>
            public double X1 { get; internal set; } = double.NaN;

            public double Y1 { get; internal set; } = double.NaN;

            public double X2 { get; internal set; } = double.NaN;

            public double Y2 { get; internal set; } = double.NaN;

            public string Transform { get; internal set; }

            public List<SVGLinearGradientStop> GradientStops { get; internal set; } = new List<SVGLinearGradientStop>();
        }

        private class SVGLinearGradientStop
        {
            /// <summary>
            /// Kept as text and parsed into a WPF Color only when the brush is built.
            /// </summary>
            public string Color { get; internal set; }

            public double Offset { get; internal set; }
        }

        #endregion Classes


        #region Control

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SVGIcon"/> class.
        /// </summary>
        public C1SVGIcon()
        {
            // License validation runs before anything else in the instance is set up.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1SVGIcon), this);
            this.InitializeModel();
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="C1SVGIcon"/> when a new
        /// template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Marks the template as applied, and Dispose clears the flag again.
            IsUIInitialized = true;

            this.InitializeUI();
        }

        /// <summary>
        /// Overrides <see cref="C1ControlBase.Dispose(bool)"/>.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Clears the UI flag only on the first dispose and only during explicit disposal, then
            // always defers to the base class.
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The native shapes are this control's only visual children, in drawing order.
        /// </summary>
        protected override int VisualChildrenCount => _nativeElements.Count;

        protected override Visual GetVisualChild(int index)
        {
            return _nativeElements[index];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Fits the view box into the arranged size while keeping its aspect ratio, and centres it.
        /// For a 0 0 24 24 view box in 48x32, scale is min(2, 1.333) = 1.333, translateX = (48 -
        /// 32) / 2 = 8 and translateY = 0. A view box starting at x=2 then moves left by another 2
        /// × 1.333.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var scale = Math.Min(arrangeBounds.Width / ViewBox.Width, arrangeBounds.Height / ViewBox.Height);
            var translateX = (arrangeBounds.Width - ViewBox.Width * scale) / 2.0;
            var translateY = (arrangeBounds.Height - ViewBox.Height * scale) / 2.0;

            translateX -= ViewBox.Left * scale;
            translateY -= ViewBox.Top * scale;

            foreach (var nativeElement in _nativeElements)
            {
                // Each shape is arranged in view-box units from the origin out to the view box's
                // right and bottom edges. The scale and translate set next map those units onto
                // the control.
                nativeElement.Arrange(new Rect(0d, 0d, ViewBox.Right, ViewBox.Bottom));

                ViewEx.SetRenderScale(nativeElement, scale);
                ViewEx.SetRenderTranslate(nativeElement, translateX, translateY);
            }

            return arrangeBounds;
        }

        /// <summary>
        /// Returning null turns off layout clipping, so geometry reaching outside the arranged slot
        /// is still drawn.
        /// </summary>
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            return null;
        }

        /// <summary>
        /// Lets the C1Icon base class produce copies through this type's Clone.
        /// </summary>
        protected override C1Icon CloneOverride()
        {
            return Clone();
        }

        #region Visual Tree

        private bool IsUIInitialized { get; set; }

        #endregion Visual Tree

        #region Static constructor
        static C1SVGIcon()
        {
            // Registers Source with a null default. The change callback ignores the old and new
            // values and reloads from the current Source.
            SourceProperty = DependencyPropertyEx.Register<C1SVGIcon, Uri>("Source", null, null, new Action<C1SVGIcon, Uri, Uri>((c, o, n) => c.OnSourceChanged()), null, false);
            // Points the default style key at this type so WPF looks up a style defined for
            // C1SVGIcon instead of the base class's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1SVGIcon), new FrameworkPropertyMetadata(typeof(C1SVGIcon)));
            InitializeStatic();
        }

        #endregion Static constructor
        private static void InitializeStatic()
        {
            // Builds a shared shape style whose Fill setter uses the application theme's
            // foreground brush.
            DEFAULT_SHAPE_STYLE = new Style(typeof(Shape));
            StyleEx.AddSetter(DEFAULT_SHAPE_STYLE, Shape.FillProperty, ThemeEx.ApplicationTheme.ForegroundBrush, true);
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
        }
        #endregion
    }
}
