/*
 * Holds three internal helpers for an element-based UI library: a four-sided integer thickness
 * value with a designer type converter, a print document that cuts a laid-out element tree into
 * printed pages, and a manager that fades hot-state changes of elements through overlay forms.
 * Thickness is an independent value type; ThicknessConverter parses and formats it as text, builds
 * InstanceDescriptors for code generation and recreates it from sub-property values.
 * ElementPrintDocument computes every page rectangle when the first page prints, then renders one
 * rectangle per page into a metafile. StyleTransitionManager keeps one overlay form per element
 * and drives all of them from a single 20 ms timer.
 */
namespace C1.Framework {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Windows.Forms;
    using System.ComponentModel;
    
    #region Thickness
    /// <summary>
    /// Per-side integer spacing; the converter lets a property grid edit it as a list-separated
    /// string or as four expandable sub-properties.
    /// </summary>
    [TypeConverter(typeof(ThicknessConverter))]
    internal struct Thickness {
        /// <summary>
        /// Sides are plain ints with no range check, so negative values are stored as given.
        /// </summary>
        int _left, _top, _right, _bottom;
        /// <summary>
        /// A default struct, with all four sides at zero.
        /// </summary>
        static Thickness _empty = new Thickness();

        #region object model
        public Thickness(int left, int top, int right, int bottom) {
            _left = left; _top = top; _right = right; _bottom = bottom;
        }
        /// <summary>
        /// Mirrors the sides: Thickness(2, 3) gives Left = Right = 2 and Top = Bottom = 3.
        /// </summary>
        public Thickness(int leftRight, int topBottom) : this(leftRight, topBottom, leftRight, topBottom) {
        }
        public Thickness(int width) : this(width, width, width, width) {
        }
        public static Thickness Empty {
            get { return _empty; }
        }
        [DefaultValue(0)]
        public int Left { 
            get {return _left;}
            set {_left = value;}
        }
        [DefaultValue(0)]
        public int Top { 
            get { return _top; } 
            set { _top = value; } 
        }
        [DefaultValue(0)]
        public int Right {
            get { return _right; }
            set { _right = value; }
        }
        [DefaultValue(0)]
        public int Bottom {
            get { return _bottom; }
            set { _bottom = value; }
        }
        [Browsable(false)]
        public bool IsEmpty { 
            // Negative sides count as empty as well, so Thickness(-1) reports IsEmpty although it
            // is not equal to Empty.
            get {return _left <= 0 && _right <= 0 && _top <= 0 && _bottom <= 0;} 
        }
        [Browsable(false)]
        public int Height {
            // Total vertical thickness: Thickness(1, 2, 3, 4) gives Height 2 + 4 = 6 and Width 1 +
            // 3 = 4.
            get { return _top + _bottom; }
        }
        [Browsable(false)]
        public int Width {
            get {return _left + _right;}
        }
        public Thickness Inflate(int width, int height) {
            // Returns a new value, since the struct is copied; width grows Left and Right, height
            // grows Top and Bottom.
            return new Thickness(Left + width, Top + height, Right + width, Bottom + height);
        }
        public Thickness Inflate(int size) {
            return this.Inflate(size, size);
        }
        public Rectangle Inflate(Rectangle r) {
            // Grows the rectangle outward by each side: Thickness(1, 2, 3, 4) turns (10, 10, 100,
            // 50) into (9, 8, 104, 56).
            r.X -= _left; r.Y -= _top;
            r.Width += _left + _right; r.Height += _top + _bottom;
            return r;
        }
        public Rectangle Deflate(Rectangle r) {
            // Exact inverse of Inflate(Rectangle): the same thickness turns (10, 10, 100, 50) into
            // (11, 12, 96, 44); a thickness wider than the rectangle leaves a negative Width or
            // Height.
            r.X += _left; r.Y += _top;
            r.Width -= _left + _right; r.Height -= _top + _bottom;
            return r;
        }
        #endregion

        #region implicit operators
        /// <summary>
        /// Lets a plain int be assigned where a Thickness is expected, with all four sides set to
        /// it: 5 becomes (5, 5, 5, 5).
        /// </summary>
        public static implicit operator Thickness(int width) {
            return new Thickness(width);
        }
        #endregion implicit operators

        #region Public Members
        // GetHashCode must return the same value for any two objects for which Equals returns true.
        public override int GetHashCode() {
            // Each side's bits are shifted by a different amount before they are XORed, so
            // permuted sides such as (1, 0, 0, 0) and (0, 1, 0, 0) give different hashes; equal
            // fields still give equal hashes, as Equals requires.
            return _left ^ 
                (_top << 13 | _top >> 19) ^
                (_right << 26 | _right >> 6 ) ^
                (_bottom << 7 | _bottom >> 25);
        }
        public override bool Equals(Object obj) {
            // Only a boxed Thickness can be equal; any other type, including null, gives false.
            if (obj is Thickness){
                Thickness t= (Thickness) obj;
                return t.Left == _left && t.Top == _top && t.Right == _right && t.Bottom == _bottom;
            }
            return false;
        }
        /// <summary>
        /// The operators go through Equals, so they compare all four sides field by field.
        /// </summary>
        public static bool operator ==(Thickness t1, Thickness t2) {
            return t1.Equals(t2);
        }
        public static bool operator !=(Thickness t1, Thickness t2) {
            return !t1.Equals(t2);
        }
        #endregion Public Members
    }
    class ThicknessConverter : TypeConverter {
        /// <summary>
        /// Order of the sub-properties: it drives the InstanceDescriptor arguments,
        /// CreateInstance's dictionary lookups and the property grid sort, and it must match the
        /// four-int constructor.
        /// </summary>
        static string[] _propNames = new string[] { "Left", "Top", "Right", "Bottom" };
        /// <summary>
        /// Reads the named public properties of value, in the given order, into an argument array;
        /// if any name has no matching property it returns null, and the caller then falls back to
        /// another conversion.
        /// </summary>
        internal static object[] GetParametersWithReflection(object value, params string[] parmNames) {
            Type type = value.GetType();
            object[] parms = new object[parmNames.Length];
            for (int i = 0; i < parmNames.Length; i++) {
                PropertyInfo pi = type.GetProperty(parmNames[i]);
                if (pi == null) {
                    return null;
                }
                parms[i] = pi.GetValue(value, null);
            }
            return parms;
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            // Only strings are accepted here besides what the base converter handles, which
            // matches the text ConvertTo produces.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            string s = value as string;
            if (s != null) {
                // Surrounding whitespace is ignored; an empty or whitespace-only string goes to
                // the base converter rather than being parsed.
                s = s.Trim();
            }
            if (s == null || s.Length == 0) {
                return base.ConvertFrom(context, culture, value);
            }
            if (culture == null) {
                culture = System.Globalization.CultureInfo.CurrentCulture;
            }
            char[] dims = new char[1];
            // Only the first character of the culture's list separator splits the text, so "2, 3"
            // under a comma separator yields "2" and " 3", each parsed by the int converter.
            dims[0] = culture.TextInfo.ListSeparator[0];
            string[] values = s.Split(dims);
            int[] sizes = new int[values.Length];
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
            for (int i = 0; i < sizes.Length; i++) {
                sizes[i] = (int)converter.ConvertFromString(context, culture, values[i]);
            }
            // The count of parts picks the constructor: one part sets all sides, two set
            // left/right then top/bottom, four set left, top, right, bottom; three or five parts
            // fall through to the exception.
            switch (sizes.Length) {
                case 1:
                    return new Thickness(sizes[0]);
                case 2:
                    return new Thickness(sizes[0], sizes[1]);
                case 4:
                    return new Thickness(sizes[0], sizes[1], sizes[2], sizes[3]);
            }
            throw new ArgumentException("Cannot parse string value into Thickness.");           
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            if (destinationType == null) {
                // The message text is passed as the parameter name of the ArgumentNullException.
                throw new ArgumentNullException("Missing destinationType.");
            }
            // For code generation, the value is described as a call to the four-int constructor,
            // with arguments read by reflection from Left, Top, Right and Bottom in _propNames
            // order.
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                // try to create an InstanceDescriptor for the Thickness value.
                Type[] paramTypes = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                ConstructorInfo ctor = typeof(Thickness).GetConstructor(paramTypes);
                if (ctor != null) {
                    object[] parms = GetParametersWithReflection(value, _propNames);         
                    if (parms != null) {
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, parms);
                    }
                }
            }
            // This runs when the reflection path above did not return, including every string
            // conversion.
            if (value is Thickness) {
                Thickness t = (Thickness)value;
                if (destinationType == typeof(string)) {
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
                    if (culture == null) {
                        culture = System.Globalization.CultureInfo.CurrentCulture;
                    }
                    // A space follows the separator, so output such as "2, 3" is trimmed by
                    // ConvertFrom when read back.
                    string separator = culture.TextInfo.ListSeparator + " ";

                    string[] serialization;
                    // Writes the shortest form ConvertFrom can read back: (4, 4, 4, 4) becomes
                    // "4", (2, 3, 2, 3) becomes "2, 3", and anything else lists all four sides.
                    if (t.Left == t.Right && t.Left == t.Top && t.Left == t.Bottom) {
                        serialization = new string[1];
                        serialization[0] = converter.ConvertToString(context, culture, t.Left);
                    }
                    else if (t.Left == t.Right && t.Top == t.Bottom) {
                        serialization = new string[2];
                        serialization[0] = converter.ConvertToString(context, culture, t.Left);
                        serialization[1] = converter.ConvertToString(context, culture, t.Top);
                    }
                    else {
                        serialization = new string[4];
                        serialization[0] = converter.ConvertToString(context, culture, t.Left);
                        serialization[1] = converter.ConvertToString(context, culture, t.Top);
                        serialization[2] = converter.ConvertToString(context, culture, t.Right);
                        serialization[3] = converter.ConvertToString(context, culture, t.Bottom);
                    }
 
                    return String.Join(separator, serialization);
                } else if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                    // Second InstanceDescriptor route, taken for a Thickness if the reflection
                    // route above gave null; arguments come straight from the struct in
                    // constructor order.
                    Type[] paramTypes = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
                    ConstructorInfo ctor = typeof(Thickness).GetConstructor(paramTypes);
                    if (ctor != null) {
                        object[] parms = new object[] { t.Left, t.Top, t.Right, t.Bottom };
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, parms);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues) {
            // Null means no instance could be built, and the designer keeps the old value.
            if (propertyValues == null) {
                return null;
            }
            object[] parms = new object[_propNames.Length];
            for (int i = 0; i < parms.Length; i++) {
                parms[i] = propertyValues[_propNames[i]];
                // Every one of the four named entries must be present and boxed as int; one
                // missing or mistyped entry gives null instead of a partly filled value.
                if (parms[i] == null || !(parms[i] is int)) {
                    return null;
                }
            }                    
            return new Thickness((int)parms[0], (int)parms[1], (int)parms[2], (int)parms[3]);
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) {
            // Tells the property grid to rebuild the whole value through CreateInstance when one
            // sub-property changes, which a struct needs because editing a copy would be lost.
            return true;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Thickness), attributes);
            // Lists the sub-properties in Left, Top, Right, Bottom order instead of alphabetical
            // order.
            return props.Sort(_propNames);
        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }
    }
    #endregion
    
    #region ElementPrintDocument
    /// <summary>
    /// Prints an element tree in page-sized slices, with optional header and footer elements
    /// repeated on every page.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ToolboxItem(false)]
    class ElementPrintDocument : System.Drawing.Printing.PrintDocument {
        /// <summary>
        /// _eRender is the caller's body element; _eBody is what is actually laid out and sliced,
        /// either _eRender itself or a clone of it.
        /// </summary>
        private Element _eRender, _eBody, _eHeader, _eFooter;
        private ScaleMode _scaleMode;
        /// <summary>
        /// Zero-based index into _rects of the page being printed; zero also triggers layout and
        /// pagination in OnPrintPage.
        /// </summary>
        private int _currPage;
        /// <summary>
        /// Page slices in body coordinates, ordered across then down; null outside a print job.
        /// </summary>
        private List<Rectangle> _rects;
        /// <summary>
        /// Small off-screen bitmap whose Graphics serves for layout measuring and as the reference
        /// device for metafiles, so no printer or screen handle is needed.
        /// </summary>
        private Bitmap _bmp = new Bitmap(10, 10);

        public ElementPrintDocument(Element body, Element header, Element footer) {
            _eRender = body;
            _eHeader = header;
            _eFooter = footer;
            // Scaling to page width is the default, matching the DefaultValue on ScaleMode.
            _scaleMode = ScaleMode.ScaleToPageWidth;
        }

        public ElementPrintDocument(Element body) : this(body, null, null) { }

        public Element Body { get { return _eRender; } set { _eRender = value; } }
        public Element Header { get { return _eHeader; } set { _eHeader = value; } }
        public Element Footer { get { return _eFooter; } set { _eFooter = value; } }
        [DefaultValue(ScaleMode.ScaleToPageWidth)]
        public ScaleMode ScaleMode { get { return _scaleMode; } set { _scaleMode = value; } }

        protected override void OnBeginPrint(PrintEventArgs e) {
            _currPage = 0;
            // A document without a body cancels the print job before any page is requested.
            e.Cancel = _eRender == null;
            base.OnBeginPrint(e);
        }

        protected override void OnEndPrint(PrintEventArgs e) {
            // Dropping the page list makes the next print job paginate again from scratch.
            _rects = null;
            _currPage = 0;
            base.OnEndPrint(e);
        }

        protected override void OnPrintPage(PrintPageEventArgs e) {
            // The base handler runs first, so PrintPage subscribers can set Cancel before anything
            // is rendered.
            base.OnPrintPage(e);

            if (_eRender == null || e.Cancel) {
                e.HasMorePages = false;
                return;
            }

            if (_currPage == 0) {
                // Layout and pagination happen once per job, on its first page, because they need
                // that page's margin bounds.
                Setup(e);
            }

            // Also covers Setup finding no page with visible content, which leaves _rects empty
            // and prints nothing.
            if (_rects == null || _currPage < 0 || _currPage >= _rects.Count) {
                e.HasMorePages = false;
                return;
            }

            Rectangle r = _rects[_currPage];
            using (Image img = CreateImage(_eBody, r)) {
                if (img != null) {
                    DrawPageImage(e, img);
                }
                _currPage++;
                // Printing stops after the last slice, or early if a page image could not be made.
                e.HasMorePages = _currPage < _rects.Count && img != null;
            }
        }

        #region internals

        private void DrawPageImage(PrintPageEventArgs e, Image img) {
            // get rectangle available for drawing (exclude header/footer)
            Rectangle rectInner = this.GetContentRectangle(e);

            // draw header part
            if (_eHeader != null) {
                Rectangle r = e.MarginBounds;
                // The header takes the top of the margin area at its laid-out height, the footer
                // the bottom.
                r.Height = _eHeader.Height;
                DrawHeaderFooter(e.Graphics, _eHeader, r);
            }

            // draw footer part
            if (_eFooter != null) {
                Rectangle r = e.MarginBounds;
                r.Y = r.Bottom - _eFooter.Height;
                r.Height = _eFooter.Height;
                DrawHeaderFooter(e.Graphics, _eFooter, r);
            }

            // resize so that image can be scaled easy
            float scale = Math.Min(
                (float)rectInner.Height / (float)img.Height,
                (float)rectInner.Width / (float)img.Width);
            // Images are only ever shrunk, never enlarged: a 1200x800 image in a 600x800 area
            // gives scale min(1.0, 0.5) = 0.5 and is drawn at 600x400 from the top-left corner,
            // keeping its aspect ratio.
            if (scale < 1) {
                rectInner.Width = (int)Math.Ceiling(img.Width * scale);
                rectInner.Height = (int)Math.Ceiling(img.Height * scale);
            }
            else {
                rectInner.Size = img.Size;
            }

            // draw body part
            e.Graphics.DrawImage(img, rectInner);
        }
        private void DrawHeaderFooter(Graphics g, Element e, Rectangle r) {
            // Placeholders are replaced in a clone so the stored header and footer keep their
            // tokens for the following pages.
            e = e.Clone();

            // Page numbers shown are one-based, and [pages] counts only the slices kept by Setup,
            // so pages without content are not counted.
            this.ReplaceInElement(e, "[page]", _currPage + 1);
            this.ReplaceInElement(e, "[pages]", _rects.Count);
            this.ReplaceInElement(e, "[date]", DateTime.Today.ToShortDateString());
            this.ReplaceInElement(e, "[time]", DateTime.Now.ToShortTimeString());
            this.ReplaceInElement(e, "[document]", this.DocumentName);

            Image img = CreateImage(e);
            try {
                g.DrawImage(img, r);
            }
            finally {
                if (img != null) { img.Dispose(); }
            }
        }
        private void ReplaceInElement(Element e, string find, object replace) {
            TextElement te = e as TextElement;
            if (te != null) {
                // Text is rewritten only when the token occurs, so SetDirty(true) is called only
                // on text elements that actually changed.
                if (te.Text.IndexOf(find) > -1) {
                    te.Text = te.Text.Replace(find, replace.ToString());
                    te.SetDirty(true);
                }
            }
            else if (e.HasChildren) {
                foreach (Element sub in e.Children) {
                    ReplaceInElement(sub, find, replace);
                }
            }
        }
        private Rectangle GetContentRectangle(PrintPageEventArgs e) {
            // get rectangle available for drawing 
            Rectangle rectInner = e.MarginBounds;
            // Header and footer are laid out at the full margin width before their heights are
            // read, so a wrapping header reserves its wrapped height.
            if (_eHeader != null || _eFooter != null) {
                using (Graphics g = this.CreateGraphics()) {
                    if (_eHeader != null) {
                        _eHeader.Width = rectInner.Width;
                        _eHeader.Layout(g);
                        int heightHeader = _eHeader.Height;
                        rectInner.Y += heightHeader;
                        // Example: margin bounds (100, 100, 650, 900) with a 40-pixel header and a
                        // 30-pixel footer leave (100, 140, 650, 830) for the body.
                        rectInner.Height -= heightHeader;
                    }
                    if (_eFooter != null) {
                        _eFooter.Width = rectInner.Width;
                        _eFooter.Layout(g);
                        int heightFooter = _eFooter.Height;
                        rectInner.Height -= heightFooter;
                    }
                }
            }
            return rectInner;
        }
        private void Setup(PrintPageEventArgs e) {
            // get rectangle to draw inside
            Rectangle rectInner = GetContentRectangle(e);

            // create clone (so we can resize without problems)
            if (this.ScaleMode == ScaleMode.FlowToPageWidth) {
                // Flowing needs its own copy because the body gets the page's content width and is
                // laid out again, which would otherwise change the caller's element.
                _eBody = _eRender.Clone();
                _eBody.Width = rectInner.Width;
            }
            else {
                _eBody = _eRender;
            }
            // Layout is redone only when the body reports itself dirty, which covers a flowed
            // clone whose width was just changed.
            if (_eBody.IsDirty) {
                using (Graphics g = this.CreateGraphics()) {
                    _eBody.SetDirty();
                    _eBody.Layout(g);
                }
            }

            // get image parameters (size, number of pages)
            Rectangle rectImage = new Rectangle(Point.Empty, _eBody.Size);
            switch (this.ScaleMode) {
                // The page slice becomes the whole body, so the body is printed on one page and
                // shrunk to fit by DrawPageImage.
                case ScaleMode.ScaleToPageSize:
                    rectInner = rectImage;
                    break;
                case ScaleMode.ScaleToPageWidth:
                    if (rectImage.Width > rectInner.Width) {
                        // A body wider than the page widens the slice, keeping the page's aspect
                        // ratio: a 1300-wide body on a 650x830 area gives scale 2, so each slice
                        // covers 1300x1660 body pixels and is later drawn at half size.
                        float scale = (float)rectImage.Width / (float)rectInner.Width;
                        rectInner.Width = (int)Math.Ceiling(rectInner.Width * scale);
                        rectInner.Height = (int)Math.Ceiling(rectInner.Height * scale);
                    }
                    break;
            }

            // get vertical page ranges (y, height)
            List<int> pagesY = new List<int>();
            // pagesY holds page boundaries starting at 0; the last one can pass the body height,
            // since the final slice keeps its full height.
            int pageTop = 0;
            pagesY.Add(pageTop);
            for (int i = 0; pageTop < rectImage.Height; i++) {
                // Example: a 2000-pixel body with an 830-pixel slice and nothing straddling a cut
                // gives boundaries 0, 830, 1660 and 2490, that is three rows.
                int heightNatural = GetPageHeight(_eBody, pageTop, rectInner.Height);
                pageTop += heightNatural;
                pagesY.Add(pageTop);
            }

            // get horizontal page ranges (x, width)
            List<int> pagesX = new List<int>();
            int pageLeft = 0;
            pagesX.Add(pageLeft);
            for (int i = 0; pageLeft < rectImage.Width; i++) {
                // Columns are found the same way; they only give more than one column when the
                // body is wider than the slice.
                int widthNatural = GetPageWidth(_eBody, pageLeft, rectInner.Width);
                pageLeft += widthNatural;
                pagesX.Add(pageLeft);
            }

            // cut into pages
            _rects = new List<Rectangle>();
            // Every row-and-column cell becomes a candidate page, in row-major order, and cells
            // that no visible leaf element touches are dropped, which skips blank pages.
            for (int y = 0; y < pagesY.Count - 1; y++) {
                for (int x = 0; x < pagesX.Count - 1; x++) {
                    Rectangle r = new Rectangle(pagesX[x], pagesY[y], pagesX[x + 1] - pagesX[x], pagesY[y + 1] - pagesY[y]);
                    if (HasContentElements(r, _eBody)) {
                        _rects.Add(r);
                    }
                }
            }
        }
        private Image CreateImage(Element e, Rectangle r) {
            using (Graphics g = CreateGraphics()) {
                // The bitmap's device context is the reference device the metafile is recorded
                // against; it is released after drawing ends, before the metafile is returned.
                IntPtr hdc = g.GetHdc();
                Rectangle rAll = new Rectangle(Point.Empty, r.Size);
                // The metafile frame has the size of the slice only, so each page image is just as
                // big as its rectangle.
                Metafile men = new Metafile(hdc, rAll, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
                using (Graphics g2 = Graphics.FromImage(men)) {
                    // Shifting by -r.X and -r.Y puts the slice's top-left corner at the image
                    // origin, and the clip keeps whatever lies outside the slice out of the
                    // recording.
                    g2.TranslateTransform(-r.X, -r.Y);
                    g2.IntersectClip(r);
                    // The whole element is rendered at full size; the transform and clip decide
                    // which part is recorded.
                    e.Render(g2, new Rectangle(Point.Empty, e.Size));
                }
                g.ReleaseHdc(hdc);
                // The caller owns the returned metafile and disposes it.
                return men;
            }
        }
        private Image CreateImage(Element e) {
            // Records the whole element, as used for header and footer images.
            return CreateImage(e, new Rectangle(Point.Empty, e.Size));
        }
        private Graphics CreateGraphics() {
            return Graphics.FromImage(_bmp);
        }

        private int GetPageHeight(Element e, int top, int height) {
            // Leaf elements that the planned bottom edge top + height would cut through.
            List<Element> cropped = GetCroppedElementsY(e, top + height);
            if (cropped.Count > 0) {
                int yCut = top + height;
                foreach (Element c in cropped) {
                    Rectangle rect = c.GetBounds(e);
                    // The new cut goes above the highest-starting cut element, so that one moves
                    // whole onto the next page.
                    yCut = Math.Min(yCut, rect.Y);
                }
                // A shorter page is accepted only if the cut stays in the lower half and cuts
                // fewer elements: with top 0 and height 800, an element spanning 700 to 900 moves
                // the cut to 700, while one spanning 300 to 900 fails the half-page test and is
                // cut at 800.
                if (yCut > top + height / 2) { // cutting not in 1st half of page?
                    List<Element> cropped2 = GetCroppedElementsY(e, yCut);
                    if (cropped2.Count < cropped.Count) { // fewer elements cropped?
                        height = yCut - top;
                    }
                }
            }
            return height;
        }
        private int GetPageWidth(Element e, int left, int width) {
            List<Element> cropped = GetCroppedElementsX(e, left + width);
            if (cropped.Count > 0) {
                int xCut = left + width;
                foreach (Element c in cropped) {
                    Rectangle rect = c.GetBounds(e);
                    xCut = Math.Min(xCut, rect.X);
                }
                // Same rule horizontally: the cut moves left of a straddling element only if it
                // stays past half the slice width and fewer elements are cut.
                if (xCut > left + width / 2) { // cutting not in 1st half of page?
                    List<Element> cropped2 = GetCroppedElementsX(e, xCut);
                    if (cropped2.Count < cropped.Count) { // fewer elements cropped?
                        width = xCut - left;
                    }
                }
            }
            return width;
        }
        private List<Element> GetCroppedElementsY(Element e, int y) {
            List<Element> list = new List<Element>();
            // The root is passed as parent so bounds are measured in the root's coordinates, the
            // same space as the page boundaries.
            AddCroppedElementsY(list, e, e, y);
            return list;
        }
        private void AddCroppedElementsY(List<Element> list, Element parent, Element e, int y) {
            // Hidden elements and their whole subtree are ignored, so they never influence where
            // pages break.
            if (e != null && e.Visible) {
                if (e.HasChildren) {
                    foreach (Element sub in e.Children) {
                        AddCroppedElementsY(list, parent, sub, y);
                    }
                }
                else {
                    Rectangle r = e.GetBounds(parent);
                    // Strict comparisons: an element whose edge lies exactly on y counts as not
                    // cut.
                    if (r.Top < y && r.Bottom > y) {
                        list.Add(e);
                    }
                }
            }
        }
        private List<Element> GetCroppedElementsX(Element e, int x) {
            List<Element> list = new List<Element>();
            AddCroppedElementsX(list, e, e, x);
            return list;
        }
        private void AddCroppedElementsX(List<Element> list, Element parent, Element e, int x) {
            if (e != null && e.Visible) {
                if (e.HasChildren) {
                    foreach (Element sub in e.Children) {
                        AddCroppedElementsX(list, parent, sub, x);
                    }
                }
                else {
                    Rectangle r = e.GetBounds(parent);
                    // Same strict test as AddCroppedElementsY, along x.
                    if (r.Left < x && r.Right > x) {
                        list.Add(e);
                    }
                }
            }
        }
        private bool HasContentElements(Rectangle r, Element e) {
            // The root is both the element searched and the coordinate reference for bounds.
            return HasContentElements(r, e, e);
        }
        private bool HasContentElements(Rectangle r, Element e, Element parent) {
            if (e != null && e.Visible) {
                if (e.HasChildren) {
                    foreach (Element sub in e.Children) {
                        // Returns on the first visible leaf found that intersects the slice.
                        if (HasContentElements(r, sub, parent)) {
                            return true;
                        }
                    }
                }
                else {
                    Rectangle rectElement = e.GetBounds(parent);
                    // Only leaves count; a container with no visible leaves inside the slice gives
                    // false, so that page is dropped.
                    return rectElement.IntersectsWith(r);
                }
            }
            return false;
        }
        #endregion

    }
    #endregion

    #region StyleTransitionManager
    /// <summary>
    /// Fades between an element's normal and hot look by covering it with an overlay form that
    /// paints the element in its opposite hot state and lowering that form's opacity on every timer
    /// tick.
    /// </summary>
    class StyleTransitionManager {
        /// <summary>
        /// Borderless owned form placed over one element; mouse input passes through it and it is
        /// never activated.
        /// </summary>
        class StyleTransitionForm : Form {
            private Element _e;
            /// <summary>
            /// Opacity removed per tick: a 200 ms HotTransitionDelay gives 20 / 200 = 0.1, so a
            /// fade from full opacity takes about ten ticks; no delay gives a step of 100, which
            /// ends the fade on the first tick.
            /// </summary>
            private double _step;
            /// <summary>
            /// True only while Opacity is being assigned; AddTransition reads it and does not flip
            /// or close the form in that window.
            /// </summary>
            private bool _settingOpacity = false;

            public StyleTransitionForm(Element e) {
                _e = e;
                _step = e.Style != null && e.Style.HotTransitionDelay > 0 ? (double)StyleTransitionManager.TIMER_INTERVAL / (double)e.Style.HotTransitionDelay : 100d;

                this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                // Owned by the host's top-level form, so the overlay stays above that form.
                this.Owner = _e.HostControl.TopLevelControl as Form;
                this.StartPosition = FormStartPosition.Manual;
                this.FormBorderStyle = FormBorderStyle.None;
                this.BackColor = Color.Transparent;
                this.ShowInTaskbar = this.ControlBox = this.MaximizeBox = this.MinimizeBox = false;

                Rectangle rc = new Rectangle(Point.Empty, e.Size);
                // The overlay region follows the element's rendered outline inside its margins,
                // not its full rectangle.
                rc = e.RenderStyle.Margins.Deflate(rc);

                System.Drawing.Drawing2D.GraphicsPath path = e.RenderStyle.GetElementPath(rc);
                try {
                    // subtract elements from region (like combo buttons)
                    foreach (Control c in e.HostControl.Controls) {
                        Element ec = c.Tag as Element;
                        if (ec != null && ec.IsVisible) {
                            // Visible child controls tagged with an Element, such as combo
                            // buttons, are added to the region's path as extra figures, measured
                            // relative to the element.
                            rc = ec.GetBounds(e, true, false);
                            if (rc.Width > 0 && rc.Height > 0) {
                                path.AddRectangle(rc);
                            }
                        }
                    }
                    this.Region = new Region(path);
                } finally {
                    if (path != null) {
                        path.Dispose();
                    }
                }
                // Starts fully opaque, so the old look is shown at first and then fades to reveal
                // the element's new state.
                SetOpacity(1d);
                if (!this.IsDisposed) {
                    this.Visible = true;
                }
            }

            public void Flip() {
                // Reverses the fade part-way, with a small boost: opacity 0.3 becomes 0.75.
                SetOpacity(1d - Opacity + 0.05);
                if (!this.IsDisposed) {
                    this.Invalidate();
                }
                // The element is repainted too, so the part showing through the overlay matches
                // the new blend.
                _e.Invalidate();
            }

            public bool UpdateOpacity() {
                if (!_e.IsVisible) {
                    // A hidden element ends the fade at once.
                    SetOpacity(0);
                }
                // When a Pressed style applies, the fade is dropped so the pressed look shows
                // immediately.
                if (_e.IsPressed && _e.Style != null && _e.Style.Pressed != null) {
                    SetOpacity(0);
                } else {
                    SetOpacity(Opacity - _step);
                }
                _e.Invalidate();
                // Continues while visibly above 0.01 and still hosted; otherwise the form closes
                // itself and reports false, so the manager removes it.
                if (this.Opacity > 0.01 && _e.HostControl != null) {
                    return true;
                }
                this.Close();
                return false;
            }

            internal bool SettingOpacity {
                get { return _settingOpacity; }
            }
            public void SetOpacity(double value) {
                Control c = _e.HostControl;
                // The overlay closes as soon as its host is gone, hidden or disposed, so no form
                // is left floating over a closed control.
                if (c == null || !c.Visible || c.IsDisposed) {
                    this.Close();
                    return;
                }
                XView xv = c as XView;
                // The bounds are read again on every call, so the overlay follows the element if
                // the host scrolls or moves.
                Rectangle rc = xv != null ? xv.GetBounds(_e, false, true) : _e.GetBounds(null, false, true);
                rc = c.RectangleToScreen(rc);
                this.Region.Intersect(this.RectangleToClient(rc));
                this.Bounds = rc;
                try {
                    _settingOpacity = true;
                    // Any exception from the assignment is swallowed, so a failed opacity change
                    // does not escape from timer ticks or the constructor.
                    Opacity = value;
                    _settingOpacity = false;
                } catch (Exception) { }
            }
            protected override void OnPaint(PaintEventArgs e) {
                // A host that is already gone leaves the paint call without drawing anything.
                Control c = _e.HostControl;
                if (c == null) { return; }
                Graphics g = e.Graphics;

                // apply settings from host
                XView xv = c as XView;
                if (xv != null) {
                    // Copies the view's smoothing and text settings so the overlay image matches
                    // how the element is drawn in the view.
                    g.SmoothingMode = xv.SmoothingMode;
                    g.TextRenderingHint = xv.TextRenderingHint;
                }

                // align drawing to element's position
                Rectangle rc = xv != null ? xv.GetBounds(_e, false, false) : _e.GetBounds(null, false, false);
                rc = c.RectangleToScreen(rc);
                rc = this.RectangleToClient(rc);
                g.TranslateTransform(rc.X, rc.Y);

                // draw opposite of current hot state
                bool hot = _e.GetFlags(Element.ElementFlags.Hot);
                // The Hot flag is flipped only while rendering and is put back right after, so the
                // element's real state is unchanged.
                _e.SetFlags(Element.ElementFlags.Hot, !hot);
                _e.Render(g, new Rectangle(Point.Empty, _e.Size));
                _e.SetFlags(Element.ElementFlags.Hot, hot);
            }

            protected override bool ShowWithoutActivation {
                // Showing the overlay does not take focus away from the form the user works in.
                get { return true; }
            }
            protected override void WndProc(ref Message m) {
                const int WM_NCHITTEST = 0x84;
                const int HTTRANSPARENT = -1;
                // let mouse input pass through the form
                if (m.Msg == WM_NCHITTEST) {
                    // HTTRANSPARENT makes Windows pass hit testing on to the window underneath, so
                    // the overlay never catches mouse events.
                    m.Result = new IntPtr(HTTRANSPARENT);
                    return;
                }
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Tick length in milliseconds; it also sets the fade step in StyleTransitionForm.
        /// </summary>
        private const int TIMER_INTERVAL = 20;
        /// <summary>
        /// Maps each element to its overlay form; created on first use.
        /// </summary>
        private Hashtable _transitions;
        private Timer _timer;
        private XView _view;

        internal StyleTransitionManager(XView view) {
            _view = view;
        }

        internal void AddTransition(Element e) {
            // Only elements with a Hot style that are hosted by this manager's view get a
            // transition.
            if (e != null && e.Style != null && e.Style.Hot != null && e.HostControl == _view) {
                if (_transitions == null) {
                    _transitions = new Hashtable();
                }
                StyleTransitionForm stf = (StyleTransitionForm)_transitions[e];
                if (stf != null) {
                    // is already in transition, force to opposite state
                    if (!stf.SettingOpacity) {
                        // A new call for an element whose fade has only just started closes its
                        // overlay, showing the current state at once; a later call reverses the
                        // fade with Flip.
                        if (stf.Opacity > 0.9) {
                            _transitions.Remove(e);
                            stf.Close();
                            e.Invalidate();
                        } else {
                            stf.Flip();
                        }
                    }
                } else {
                    _transitions[e] = new StyleTransitionForm(e);
                }
                if (_timer == null && _transitions.Count > 0) {
                    // One timer serves all transitions; it is created on the first call and only
                    // enabled or disabled afterwards.
                    _timer = new Timer();
                    _timer.Interval = TIMER_INTERVAL;
                    _timer.Tick += new EventHandler(_timer_Tick);
                }
                // The timer runs only while at least one transition is active.
                _timer.Enabled = _transitions.Count > 0;
            }
        }
        private void _timer_Tick(object sender, EventArgs e) {
            Element[] keys = new Element[_transitions.Count];
            // Keys are copied first because entries are removed during the loop, and removing from
            // a Hashtable while enumerating it throws.
            _transitions.Keys.CopyTo(keys, 0);
            foreach (Element ee in keys) {
                StyleTransitionForm stf = (StyleTransitionForm)_transitions[ee];
                if (stf != null) {
                    // Forms that closed themselves, for example in SetOpacity, are dropped along
                    // with those whose fade has ended.
                    if (stf.IsDisposed || !stf.UpdateOpacity()) {
                        _transitions.Remove(ee);
                        if (!stf.IsDisposed) {
                            stf.Close();
                        }
                    }
                }
            }
            // Stops ticking once the last transition is gone; a later AddTransition enables the
            // timer again.
            if (_transitions.Count == 0) {
                _timer.Enabled = false;
            }
        }
    }
    #endregion

}
