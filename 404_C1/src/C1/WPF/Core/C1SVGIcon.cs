/*
 * Renders an SVG resource as WPF shapes: whenever Source changes or InitializeUI runs, UpdateSVG
 * loads the document, takes its viewBox (or width and height) as ViewBox, and passes each child of
 * the root to ParseElement. ParseElement turns path and polygon elements into shapes, records
 * class styles and linear gradients, and descends into g and defs, so nested shapes land in one
 * flat list in document order. That list, _elements, is the control's whole set of visual
 * children, and ArrangeOverride scales and centres every shape so the ViewBox fits the arranged
 * size.
 */
using C1.Util.Licensing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>
    /// Displays an svg image.
    /// </summary>
    public class C1SVGIcon : C1Icon
    {
        /// <summary>
        /// Matches a whole style text made only of back-to-back rules like
        /// .a{fill:#f00}.b{fill:red}, each captured in the class group; text outside a rule, such
        /// as a newline before the first dot, fails the match and no class styles are made.
        /// </summary>
        static Regex STYLE_REGEX = new Regex(@"^(?<class>\.[^{\}]+\{[^{\}]+\})*$", RegexOptions.Compiled);
        /// <summary>
        /// Splits one rule: for .a{fill:#f00;opacity:1} className is a, without the dot, and the
        /// setter group captures fill:#f00 and opacity:1.
        /// </summary>
        static Regex CLASS_REGEX = new Regex(@"^\.(?<className>[^{\}]+)\{((?<setter>[^{\};]+);?)*\}$", RegexOptions.Compiled);
        /// <summary>
        /// Shared by every instance and given to each shape whose class has no recorded style.
        /// </summary>
        static Style DEFAULT_SHAPE_STYLE;

        #region Initializer

        static C1SVGIcon()
        {
            SourceProperty = DependencyPropertyEx.Register<C1SVGIcon, Uri>(nameof(Source), null, onPropertyChanged: (s, o, n) => s.UpdateSVG());
            DEFAULT_SHAPE_STYLE = new Style(typeof(Shape));
            // Fill comes from the theme foreground; a local Fill or binding set on a shape
            // outranks this setter under WPF value precedence.
            DEFAULT_SHAPE_STYLE.AddSetter(Shape.FillProperty, ThemeEx.ForegroundColor, theme: true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SVGIcon"/> class.
        /// </summary>
        public C1SVGIcon()
        {
            InitializeModel();
        }

        void InitializeModel()
        {
            LicenseHelper.Validate(typeof(C1SVGIcon), this);
        }

        protected override void InitializeUI()
        {
            UpdateSVG();
        }
        #endregion

        /// <summary>
        /// Shapes of the current document in drawing order; this list is the whole set of visual
        /// children, so its indexes are the ones GetVisualChild receives.
        /// </summary>
        List<Shape> _elements = new List<Shape>();
        /// <summary>
        /// Class name, without the dot, to style; cleared on each reload, and a repeated class name
        /// in one document makes Add throw.
        /// </summary>
        Dictionary<string, Style> _styles = new Dictionary<string, Style>();
        /// <summary>
        /// Gradient id to brush; cleared on each reload, and a repeated id in one document makes
        /// Add throw.
        /// </summary>
        Dictionary<string, Brush> _brushes = new Dictionary<string, Brush>();

        #region Properties

        public static readonly DependencyProperty SourceProperty;
        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Set only by UpdateSVG; the SVG coordinate rectangle that ArrangeOverride fits into the
        /// arranged size.
        /// </summary>
        public Rect ViewBox { get; private set; }

        #endregion
        /// <summary>
        /// Copies only Source, Foreground and Background; the copy parses Source again through its
        /// own property callback instead of sharing shapes.
        /// </summary>
        public C1SVGIcon Clone()
        {
            C1SVGIcon icon = new C1SVGIcon();
            icon.Source = Source;
            icon.Foreground = Foreground;
            icon.Background = Background;
            return icon;
        }

        private void UpdateSVG()
        {
            UpdateSVG(Source);
        }

        private void UpdateSVG(Uri source)
        {
            try
            {
                if (source != null)
                {
                    using (var stream = GetResourceStream(source))
                    {
                        var root = XDocument.Load(stream);
                        // Only a root named svg in the SVG namespace is found; any other root
                        // leaves svg null, svg.Attribute throws, and the catch keeps the previous
                        // shapes.
                        var svg = root.Element(XName.Get("svg", SVG_NAMESPACE));
                        var viewbox = svg.Attribute("viewBox");
                        if (viewbox != null)
                        {
                            ViewBox = RectEx.Parse(viewbox.Value);
                        }
                        else
                        {
                            var width = svg.Attribute("width");
                            var height = svg.Attribute("height");
                            // Fallback without a viewBox: width 24 and height 16 give 0,0,24,16. A
                            // missing attribute or a unit such as 24px makes double.Parse throw,
                            // and the catch keeps the previous shapes.
                            ViewBox = new Rect(0, 0,
                                double.Parse(width?.Value, CultureInfo.InvariantCulture),
                                double.Parse(height?.Value, CultureInfo.InvariantCulture));
                        }
                        // Old shapes are detached before the list is replaced so none stays in the
                        // visual tree.
                        foreach (var element in _elements)
                        {
                            RemoveVisualChild(element);
                        }
                        _styles.Clear();
                        _brushes.Clear();
                        // From here _elements holds only the new document's shapes, so a failure
                        // while parsing leaves a partial new icon rather than the old one.
                        _elements = new List<Shape>();
                        foreach (var node in svg.Elements())
                        {
                            ParseElement(node);
                        }
                        foreach (var element in _elements)
                        {
                            AddVisualChild(element);
                        }
                    }
                }
                else
                {
                    // A null Source removes every shape, leaving an empty icon.
                    foreach (var element in _elements)
                    {
                        RemoveVisualChild(element);
                    }
                    _elements.Clear();
                    _styles.Clear();
                    _brushes.Clear();
                }
                InvalidateVisual();
            }
            catch
            {
                // Shapes parsed before the error are attached, so the list and the visual tree agree.
                foreach (var element in _elements)
                {
                    // Attaches only shapes not yet parented, so none is added twice; when the
                    // failure came before the list was replaced, nothing changes and the previous
                    // icon stays.
                    if (VisualTreeHelper.GetParent(element) == null) AddVisualChild(element);
                }
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Elements outside this namespace match none of the names in ParseElement and are ignored.
        /// </summary>
        const string SVG_NAMESPACE = @"http://www.w3.org/2000/svg";

        private Stream GetResourceStream(Uri resourceUri)
        {
            return Application.GetResourceStream(Source).Stream;
        }

        /// <summary>
        /// The name checks are independent ifs, so any other element is skipped without error; a
        /// style element must come before the shapes using its classes, because each shape looks
        /// its class up as it is parsed.
        /// </summary>
        private void ParseElement(XElement element)
        {
            if (element.Name == XName.Get("path", SVG_NAMESPACE))
            {
                var data = element.Attribute("d")?.Value;
                var fill = element.Attribute("fill")?.Value;
                var className = element.Attribute("class")?.Value;
                var opacity = 1.0;
                // TryParse writes 0 when it fails, so the value is reset to 1; a missing or
                // unreadable opacity means fully opaque.
                if (!double.TryParse(element.Attribute("opacity")?.Value, out opacity)) opacity = 1;
                // Stretch.None keeps the geometry in SVG units; the group applies a scale, then a
                // translate, whose values ArrangeOverride passes through SetRenderScale and
                // SetRenderTranslate.
                var shape = new System.Windows.Shapes.Path()
                {
                    Data = ParsePathGeometry(data),
                    Stretch = Stretch.None,
                    RenderTransform = new TransformGroup
                    {
                        Children =
                            {
                                new ScaleTransform(),
                                new TranslateTransform()
                            }
                    },
                    Opacity = opacity,
                    SnapsToDevicePixels = false,
                };
                // An explicit fill becomes a fixed solid brush; otherwise Fill is bound to this
                // icon's Foreground, so the shape follows foreground changes.
                if (fill != null) shape.Fill = fill.Parse().ToSolidBrush();
                else shape.SetBinding(Shape.FillProperty, this, nameof(Foreground));
                Style style;
                if (className != null && _styles.TryGetValue(className, out style)) shape.Style = style;
                else shape.Style = DEFAULT_SHAPE_STYLE;
                _elements.Add(shape);
            }
            // Handled like path, except that opacity is not read.
            if (element.Name == XName.Get("polygon", SVG_NAMESPACE))
            {
                var data = element.Attribute("points")?.Value;
                var fill = element.Attribute("fill")?.Value;
                var className = element.Attribute("class")?.Value;
                var shape = new Polygon()
                {
                    Points = ParsePointCollection(data),
                    Stretch = Stretch.None,
                    RenderTransform = new TransformGroup
                    {
                        Children =
                        {
                            new ScaleTransform(),
                            new TranslateTransform(),
                        }
                    },
                };
                if (fill != null) shape.Fill = fill.Parse().ToSolidBrush();
                else shape.SetBinding(Shape.FillProperty, this, nameof(Foreground));
                Style style;
                if (className != null && _styles.TryGetValue(className, out style)) shape.Style = style;
                else shape.Style = DEFAULT_SHAPE_STYLE;
                _elements.Add(shape);
            }
            if (element.Name == XName.Get("style", SVG_NAMESPACE))
            {
                var match = STYLE_REGEX.Match(element.Value);
                if (match.Success)
                {
                    foreach (Capture rule in match.Groups["class"].Captures)
                    {
                        Match ruleMatch = CLASS_REGEX.Match(rule.Value);
                        if (ruleMatch.Success)
                        {
                            var className = ruleMatch.Groups["className"].Value;
                            Style style = new Style(typeof(Shape));
                            foreach (Capture setter in ruleMatch.Groups["setter"].Captures)
                            {
                                // fill:#f00 splits into fill and #f00; a setter with no colon or
                                // more than one has a length other than 2 and is skipped.
                                string[] setterProperty = setter.Value.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                                if (setterProperty.Length == 2)
                                {
                                    // Names compare case-insensitively, and fill is the only
                                    // property turned into a setter.
                                    switch (setterProperty[0].ToLower())
                                    {
                                        case "fill":
                                            style.AddSetter(Shape.FillProperty, setterProperty[1].Parse(), theme: true); break;
                                    }
                                }
                            }
                            _styles.Add(className, style);
                        }
                    }
                }
            }
            if (element.Name == XName.Get("linearGradient", SVG_NAMESPACE))
            {
                var brush = new LinearGradientBrush();
                // id, x1, y1, x2 and y2 are required: a missing one throws and the catch in
                // UpdateSVG ends the parse; values such as 50% also throw under invariant parsing.
                var id = element.Attribute("id").Value;
                var x1 = element.Attribute("x1").Value;
                var y1 = element.Attribute("y1").Value;
                var x2 = element.Attribute("x2").Value;
                var y2 = element.Attribute("y2").Value;
                brush.StartPoint = new Point(double.Parse(x1, CultureInfo.InvariantCulture), double.Parse(y1, CultureInfo.InvariantCulture));
                brush.EndPoint = new Point(double.Parse(x2, CultureInfo.InvariantCulture), double.Parse(y2, CultureInfo.InvariantCulture));
                foreach (var stop in element.Elements(XName.Get("stop", SVG_NAMESPACE)))
                {
                    var offset = double.Parse(stop.Attribute("offset").Value, CultureInfo.InvariantCulture);
                    var style = stop.Attribute("style").Value;
                    var properties = style.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    var color = "rgb(0,0,0)";
                    var opacity = 1.0;
                    foreach (var property in properties)
                    {
                        string[] setterProperty = property.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                        if (setterProperty.Length == 2)
                        {
                            switch (setterProperty[0].ToLower())
                            {
                                case "stop-color":
                                    color = setterProperty[1]; break;
                                case "stop-opacity":
                                    opacity = double.Parse(setterProperty[1], CultureInfo.InvariantCulture); break;
                            }
                        }
                    }
                    brush.GradientStops.Add(new GradientStop() { Color = ColorEx.Black, Offset = offset });
                }
                _brushes.Add(id, brush);
            }
            if (element.Name == XName.Get("g", SVG_NAMESPACE))
            {
                // Group children are parsed in place, so nested shapes join the same flat list in
                // document order.
                foreach (var node in element.Elements())
                {
                    ParseElement(node);
                }
            }
            if (element.Name == XName.Get("defs", SVG_NAMESPACE))
            {
                // Parsed the same way, so styles and gradients inside defs are recorded, and any
                // shape inside defs is drawn too.
                foreach (var node in element.Elements())
                {
                    ParseElement(node);
                }
            }
        }

        private PointCollection ParsePointCollection(string text)
        {
            return PointCollection.Parse(text);
        }

        private Geometry ParsePathGeometry(string data)
        {
            return Geometry.Parse(data);
        }

        #region Layout

        protected override int VisualChildrenCount => _elements.Count;

        protected override Visual GetVisualChild(int index)
        {
            return _elements[index];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Uses a uniform scale that fits the ViewBox and centres it. With bounds of 48x32 and a
        /// ViewBox of 0,0,24,24, the scale is min(2, 1.333) = 1.333, x = (48 - 32) / 2 = 8 and y =
        /// 0. The offset is then shifted by -Left and -Top, scaled.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var scale = Math.Min(arrangeBounds.Width / ViewBox.Width, arrangeBounds.Height / ViewBox.Height);
            var x = (arrangeBounds.Width - ViewBox.Width * scale) / 2;
            var y = (arrangeBounds.Height - ViewBox.Height * scale) / 2;
            x -= ViewBox.Left * scale;
            y -= ViewBox.Top * scale;
            foreach (var element in _elements)
            {
                // Each shape gets a slot from the origin to the ViewBox's right and bottom edges,
                // so every coordinate in the box lies inside it before the transforms apply.
                element.Arrange(new Rect(0, 0, ViewBox.Right, ViewBox.Bottom));
                element.SetRenderScale(scale);
                element.SetRenderTranslate(x, y);
            }
            return arrangeBounds;
        }

        /// <summary>
        /// A null clip means shapes reaching past the layout slot are not clipped.
        /// </summary>
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            return null;
        }

        #endregion

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }
}
