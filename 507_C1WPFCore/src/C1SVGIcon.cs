/*
 * Renders an SVG resource as WPF shapes that are hosted directly as this control's visual
 * children. Setting Source triggers UpdateSVG, which reads the resource stream and takes the
 * viewBox. It then walks the XML into a flat list of path and polygon descriptions, plus CSS class
 * blocks, and turns each description into a Path or Polygon added as a visual child. A null Source
 * removes them all. ArrangeOverride fits the viewBox into the available size, keeping the aspect
 * ratio and centering, by handing one scale and offset to every shape.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents an icon that loads an SVG source and creates its shapes.
    /// </summary>
    [C1Control(NeedsInitializeStatic = true)]
    public class C1SVGIcon : C1Icon
    {
        #region invariant strings
        private const string SVG_NAMESPACE = "http://www.w3.org/2000/svg";
        #endregion

        #region static

        /// <summary>
        /// Matches the whole style text only when it is a run of zero or more .name{...} blocks
        /// with nothing between them, and captures each block in the class group. For
        /// ".a{fill:red}.b{fill:blue;opacity:0.5}" it yields two captures. Leading whitespace or
        /// text between blocks makes the whole match fail, and then no classes are read.
        /// </summary>
        private static readonly Regex STYLE_REGEX = new Regex("^(?<class>\\.[^{\\}]+\\{[^{\\}]+\\})*$", RegexOptions.Compiled);

        /// <summary>
        /// Splits one block into a class name and semicolon-separated setters. For
        /// ".b{fill:blue;opacity:0.5}" it gives className "b" and the setters "fill:blue" and
        /// "opacity:0.5".
        /// </summary>
        private static readonly Regex CLASS_REGEX = new Regex(@"^\.(?<className>[^{\}]+)\{((?<setter>[^{\};]+);?)*\}$", RegexOptions.Compiled);

        /// <summary>
        /// The default is null. Every change, including a change to null, goes through
        /// OnSourceChanged to reload or clear the shapes.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyPropertyEx.Register<C1SVGIcon, Uri>(nameof(Source), null, null, (c, o, n) =>
        {
            c.OnSourceChanged();
        }, null, false);

        private static Style DEFAULT_SHAPE_STYLE;
        #endregion

        #region field

        [C1DependencyProperty]
        private Uri? _source;

        /// <summary>
        /// Parsed shape descriptions in document order. UpdateSVG assigns a new list on each load.
        /// </summary>
        private List<SVGShape> _elements = new List<SVGShape>();
        /// <summary>
        /// Maps class names to their setters, filled from style elements. It is cleared on every
        /// load.
        /// </summary>
        private Dictionary<string, SVGStyle> _styles = new Dictionary<string, SVGStyle>();
        private Dictionary<string, SVGBrush> _brushes = new Dictionary<string, SVGBrush>();
        /// <summary>
        /// The Path and Polygon objects built from _elements, in the same order.
        /// VisualChildrenCount and GetVisualChild read this list, so drawing order follows it.
        /// </summary>
        private List<Shape> _nativeElements = new List<Shape>();

        #endregion

        #region public

        /// <summary>
        /// Gets or sets the source of the SVG file.
        /// </summary>
        public Uri? Source
        {
            get { return (Uri?)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets the ViewBox.
        /// </summary>
        public Rect ViewBox
        {
            // Set on each load from the viewBox attribute, or from width and height. It stays all
            // zero until a source loads.
            get;
            private set;
        }

        /// <summary>
        /// Clones the current object.
        /// </summary>
        /// <returns></returns>
        public C1SVGIcon Clone()
        {
            // Copies only Source, Foreground and Background. The new icon parses the SVG again
            // through its own Source change callback, so no shapes are shared.
            var icon = new C1SVGIcon()
            {
                Source = this.Source,
                Foreground = base.Foreground,
                Background = base.Background,
            };

            return icon;
        }

        #endregion

        #region object model

        /// <inheritdoc />
        protected override int VisualChildrenCount
        {
            get
            {
                // The generated shapes are the only visual children reported, so layout and
                // rendering see exactly those.
                return _nativeElements.Count;
            }
        }

        /// <inheritdoc />
        protected override Visual GetVisualChild(int index)
        {
            return _nativeElements[index];
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Fits the viewBox uniformly and centers it. For a 48x24 slot and viewBox 0 0 24 24,
            // scale is min(2, 1) = 1, offsetX is (48 - 24) / 2 = 12 and offsetY is 0. A viewBox
            // starting at x = 2 lowers offsetX by a further 2 * scale, to 10. Before a source
            // loads, ViewBox is all zero and these divisions give infinity or NaN, but the shape
            // list is then empty.
            var scale = Math.Min(arrangeBounds.Width / ViewBox.Width, arrangeBounds.Height / ViewBox.Height);
            var offsetX = (arrangeBounds.Width - ViewBox.Width * scale) / 2;
            var offsetY = (arrangeBounds.Height - ViewBox.Height * scale) / 2;

            offsetX -= ViewBox.Left * scale;
            offsetY -= ViewBox.Top * scale;

            foreach (var nativeElement in _nativeElements)
            {
                // Each shape is arranged at its own SVG coordinates, up to the viewBox's right and
                // bottom edges. Fitting to the slot comes only from the scale and offset passed to
                // ViewEx.
                nativeElement.Arrange(new Rect(0, 0, ViewBox.Right, ViewBox.Bottom));
                ViewEx.SetRenderScale(nativeElement, scale);
                ViewEx.SetRenderTranslate(nativeElement, offsetX, offsetY);
            }

            return arrangeBounds;
        }

        /// <inheritdoc />
        protected override Geometry? GetLayoutClip(Size layoutSlotSize)
        {
            // Returning null means no layout clip, so shapes still draw where they extend past the
            // arranged slot.
            return null;
        }

        /// <inheritdoc />
        protected override C1Icon CloneOverride()
        {
            return Clone();
        }

        #endregion

        #region private

        private bool IsUIInitialized
        {
            get;
            set;
        }

        private void OnSourceChanged()
        {
            UpdateSVG(Source);
        }

        /// <summary>
        /// OnSourceChanged does not await this method. Any exception while reading or parsing ends
        /// in the catch below and is not rethrown, leaving whatever state had been reached by then.
        /// </summary>
        private async void UpdateSVG(Uri source)
        {
            try
            {
                if (source != null)
                {
                    using (var stream = await GetResourceStreamAsync(source))
                    {
                        // The root must be an svg element in the SVG namespace. Otherwise
                        // rootElement is null and the next line throws into the catch.
                        var rootElement = XDocument.Load(stream).Element(XName.Get("svg", SVG_NAMESPACE));

                        var viewBoxAttribute = rootElement.Attribute("viewBox");

                        if (viewBoxAttribute != null)
                        {
                            ViewBox = RectEx.Parse(viewBoxAttribute.Value);
                        }
                        else
                        {
                            var widthAttribute = rootElement.Attribute("width");
                            var heightAttribute = rootElement.Attribute("height");
                            // Without a viewBox, the box starts at 0,0 and takes width and height,
                            // parsed with the invariant culture, so width "24" and height "16"
                            // give 0 0 24 16. A missing attribute, or a value with a unit such as
                            // "24px", makes double.Parse throw and ends the load in the catch.
                            ViewBox = new Rect(0, 0, double.Parse(widthAttribute?.Value, CultureInfo.InvariantCulture), double.Parse(heightAttribute?.Value, CultureInfo.InvariantCulture));
                        }

                        // A new list is assigned before parsing, and styles are cleared so classes
                        // from the previous source do not remain.
                        _elements = new List<SVGShape>();
                        _styles.Clear();

                        foreach (var element in rootElement.Elements())
                        {
                            ParseElement(element);
                        }

                        // Each description creates its shape once, in document order, and each
                        // shape becomes a visual child so it renders and takes part in layout.
                        _nativeElements = _elements.Select(e => e.CreateNative(this)).ToList();

                        foreach (var nativeElement in _nativeElements)
                        {
                            AddVisualChild(nativeElement);
                        }
                    }
                }
                else
                {
                    // With no source, every shape is detached as a visual child before the lists
                    // are emptied, so VisualChildrenCount drops to zero.
                    foreach (var nativeElement in _nativeElements)
                    {
                        RemoveVisualChild(nativeElement);
                    }

                    _nativeElements.Clear();
                    _elements.Clear();
                    _styles.Clear();
                    _brushes.Clear();
                }

                InvalidateVisual();
            }
            catch (Exception ex)
            {

            }
        }

        private async Task<Stream> GetResourceStreamAsync(Uri resourceUri)
        {
            // Reads the application resource stream for the Source property, so pack URIs like the
            // ones C1IconTemplate builds are resolved here.
            var stream = Application.GetResourceStream(Source).Stream;

            return stream;
        }

        private void ParseElement(XElement element)
        {
            // Dispatches on element name within the SVG namespace using independent if checks.
            // Elements with any other name or namespace are ignored.
            if (element.Name == XName.Get("path", SVG_NAMESPACE))
            {
                var data = element.Attribute("d")?.Value;
                var fill = element.Attribute("fill")?.Value;
                var @class = element.Attribute("class")?.Value;
                var opacity = 1.0;

                // A missing or unparsable opacity falls back to 1.0. TryParse sets the out value
                // to 0 on failure, so the explicit reset keeps the shape visible.
                if (!double.TryParse(element.Attribute("opacity")?.Value, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out opacity))
                {
                    opacity = 1.0;
                }

                var shape = new SVGPath()
                {
                    Data = data,
                    Fill = fill,
                    Class = @class,
                    Opacity = opacity
                };

                _elements.Add(shape);
            }

            // Polygons read no opacity, so they keep the SVGShape default of 1.0.
            if (element.Name == XName.Get("polygon", SVG_NAMESPACE))
            {
                var points = element.Attribute("points")?.Value;
                var fill = element.Attribute("fill")?.Value;
                var @class = element.Attribute("class")?.Value;

                var shape = new SVGPolygon()
                {
                    Points = points,
                    Fill = fill,
                    Class = @class,
                };

                _elements.Add(shape);
            }

            if (element.Name == XName.Get("style", SVG_NAMESPACE))
            {
                var match = STYLE_REGEX.Match(element.Value);

                if (match.Success)
                {
                    foreach (var capture in match.Groups["class"].Captures)
                    {
                        var classMatch = CLASS_REGEX.Match(capture.ToString());

                        if (classMatch.Success)
                        {
                            var className = classMatch.Groups["className"].Value;
                            var style = new SVGStyle();

                            foreach (var setterCapture in classMatch.Groups["setter"].Captures)
                            {
                                // Each setter is split on ':' and kept only if it yields exactly
                                // two parts. So "fill:blue" stores fill = blue, while a value that
                                // contains another ':' is dropped.
                                var setterParts = setterCapture.ToString().Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                                if (setterParts.Length == 2)
                                {
                                    style.Add(setterParts[0], setterParts[1]);
                                }
                            }

                            // Dictionary.Add throws when the same class name appears twice, which
                            // ends the whole load in UpdateSVG's catch.
                            _styles.Add(className, style);
                        }
                    }
                }
            }

            // Groups and defs are flattened: their child paths and polygons join the same list as
            // top-level ones, and no attribute of the group is applied.
            if (element.Name == XName.Get("g", SVG_NAMESPACE))
            {
                foreach (var childElement in element.Elements())
                {
                    ParseElement(childElement);
                }
            }

            if (element.Name == XName.Get("defs", SVG_NAMESPACE))
            {
                foreach (var childElement in element.Elements())
                {
                    ParseElement(childElement);
                }
            }
        }

        #endregion

        #region lifetime

        static C1SVGIcon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1SVGIcon), new FrameworkPropertyMetadata(typeof(C1SVGIcon)));
            InitializeStatic();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SVGIcon" /> class.
        /// </summary>
        public C1SVGIcon()
        {
            LicenseHelper.Validate(typeof(C1SVGIcon), this);
            InitializeModel();
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            var templateApplied = this.IsUIInitialized;

            base.OnApplyTemplate();
            this.IsUIInitialized = true;
            InitializeUI();
        }

        /// <summary>
        /// Releases resources before the object is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether it is necessary to free the managed resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {

                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }

            base.Dispose(disposing);
        }

        private static void InitializeStatic()
        {
            // Builds a Shape style, once for the type, whose Fill setter holds the application
            // theme's foreground brush.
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

        #region class
        /// <summary>
        /// Describes one SVG shape by its raw attribute strings. CreateNative turns it into a WPF
        /// Shape tied to the given icon.
        /// </summary>
        private abstract class SVGShape
        {
            public abstract Shape CreateNative(C1SVGIcon icon);

            public string? Fill { get; set; }
            public string? Class { get; set; }
            public double Opacity { get; set; } = 1.0;
        }

        private class SVGPath : SVGShape
        {
            public string? Data { get; set; }

            public override Shape CreateNative(C1SVGIcon icon)
            {
                // Parses the d attribute with WPF path markup syntax.
                var geometry = Geometry.Parse(Data);
                // Stretch.None keeps the geometry in SVG coordinates. The transform group applies
                // its scale before its translate, matching ArrangeOverride, whose offsets are
                // already in scaled units.
                var path = new System.Windows.Shapes.Path()
                {
                    Data = geometry,
                    Stretch = Stretch.None,
                    RenderTransform = new TransformGroup()
                    {
                        Children = new TransformCollection() { new ScaleTransform(), new TranslateTransform() }
                    },
                    Opacity = Opacity,
                    SnapsToDevicePixels = false
                };

                // An explicit fill attribute becomes a fixed solid brush. Without one, the fill is
                // bound to the icon's Foreground, so recoloring the icon recolors the shape.
                if (Fill != null)
                {
                    path.Fill = ColorEx.Parse(Fill).ToSolidBrush();
                }
                else
                {
                    path.SetBinding(Shape.FillProperty, icon, nameof(C1SVGIcon.Foreground), BindingMode.Default, null, true);
                }

                return path;
            }
        }

        private class SVGPolygon : SVGShape
        {
            public string? Points { get; set; }

            public override Shape CreateNative(C1SVGIcon icon)
            {
                // Parses the points attribute, such as "0,0 10,0 5,8", into a PointCollection.
                var pointCollection = PointCollection.Parse(Points);
                var polygon = new Polygon()
                {
                    Points = pointCollection,
                    Stretch = Stretch.None,
                    RenderTransform = new TransformGroup()
                    {
                        Children = new TransformCollection() { new ScaleTransform(), new TranslateTransform() }
                    },
                };

                if (Fill != null)
                {
                    polygon.Fill = ColorEx.Parse(Fill).ToSolidBrush();
                }
                else
                {
                    polygon.SetBinding(Shape.FillProperty, icon, nameof(C1SVGIcon.Foreground), BindingMode.Default, null, true);
                }

                return polygon;
            }
        }

        /// <summary>
        /// Maps property names to values for one CSS class, such as fill to blue.
        /// </summary>
        private class SVGStyle : Dictionary<string, string>
        {
        }

        private class SVGBrush
        {
        }
        #endregion
    }
}
