// Written from the callers (078's DocumentObject creates each object's style, clears it and copies it with
// AssignNonInheritedFrom; IStyleOwner gives a style its ambient parent; 443's RtfFilter and C1DXTextLayout read the
// properties below): a style holds only the values set on it; a value not set comes from the explicit parent style,
// else, for the ambient (text) properties, from the style of the owner's container, else the default.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Win.BeldaTor
{
    public class Style
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        Style _parent;

        /// <summary>The object whose style this is; its container gives the ambient values.</summary>
        [Browsable(false)]
        public IStyleOwner Owner { get; internal set; }

        /// <summary>The style this one takes the values not set on it from, before the ambient ones.</summary>
        public Style Parent
        {
            get { return _parent; }
            set
            {
                for (var s = value; s != null; s = s._parent)
                    if (s == this)
                        throw new System.ArgumentException();
                _parent = value;
            }
        }

        /// <summary>Removes every value set on this style.</summary>
        public void Clear()
        {
            _values.Clear();
        }

        /// <summary>Takes the values set on <paramref name="source"/> in place of its own; the parent is kept.</summary>
        public void AssignNonInheritedFrom(Style source)
        {
            _values.Clear();
            foreach (var kv in source._values)
                _values.Add(kv.Key, kv.Value);
        }

        /// <summary>Whether a value of the property is set on this style.</summary>
        public bool IsSet(string name)
        {
            return _values.ContainsKey(name);
        }

        T Get<T>(string name, bool ambient, T def)
        {
            object v;
            for (var s = this; s != null; s = s._parent)
                if (s._values.TryGetValue(name, out v))
                    return (T)v;
            if (ambient && Owner != null)
            {
                var ambientStyle = Owner.GetAmbientParentStyle();
                if (ambientStyle != null && ambientStyle != this)
                    return ambientStyle.Get(name, true, def);
            }
            return def;
        }

        void Set(string name, object value)
        {
            _values[name] = value;
        }

        /// <summary>The fill behind an object; not ambient: a container's back color shows through, it is not taken.</summary>
        public Color BackColor
        {
            get { return Get("BackColor", false, Color.Transparent); }
            set { Set("BackColor", value); }
        }

        public Color ForeColor
        {
            get { return Get("ForeColor", true, Color.Black); }
            set { Set("ForeColor", value); }
        }

        public string FontName
        {
            get { return Get("FontName", true, "Arial"); }
            set { Set("FontName", value); }
        }

        /// <summary>The font size in points.</summary>
        public float FontSize
        {
            get { return Get("FontSize", true, 10f); }
            set
            {
                if (value <= 0)
                    throw new System.ArgumentOutOfRangeException("value");
                Set("FontSize", value);
            }
        }

        public CultureInfo Culture
        {
            get { return Get("Culture", true, CultureInfo.CurrentCulture); }
            set { Set("Culture", value); }
        }

        public bool RightToLeft
        {
            get { return Get("RightToLeft", true, false); }
            set { Set("RightToLeft", value); }
        }

        /// <summary>The object's rotation in degrees, counter-clockwise.</summary>
        public float Rotation
        {
            get { return Get("Rotation", false, 0f); }
            set { Set("Rotation", value); }
        }

        /// <summary>The angle of the object's text in degrees.</summary>
        public float TextAngle
        {
            get { return Get("TextAngle", false, 0f); }
            set { Set("TextAngle", value); }
        }

        // written from 476's report bricks and style keys (the XAML library's style, 446, has the same members)

        /// <summary>The parent style (the XAML library's name for <see cref="Parent"/>).</summary>
        public Style Parents
        {
            get { return Parent; }
            set { Parent = value; }
        }

        StyleCollection _children;

        /// <summary>Styles whose ambient values come from this one.</summary>
        public StyleCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new StyleCollection { Owner = this };
                return _children;
            }
        }

        public C1FontWeight FontWeight
        {
            get { return Get("FontWeight", true, C1FontWeight.Normal); }
            set { Set("FontWeight", value); }
        }

        public C1FontStyle FontStyle
        {
            get { return Get("FontStyle", true, C1FontStyle.Normal); }
            set { Set("FontStyle", value); }
        }

        public C1TextDecoration TextDecoration
        {
            get { return Get("TextDecoration", true, C1TextDecoration.None); }
            set { Set("TextDecoration", value); }
        }

        public AlignHorzEnum TextAlignHorz
        {
            get { return Get("TextAlignHorz", true, AlignHorzEnum.Near); }
            set { Set("TextAlignHorz", value); }
        }

        public AlignVertEnum TextAlignVert
        {
            get { return Get("TextAlignVert", true, AlignVertEnum.Top); }
            set { Set("TextAlignVert", value); }
        }

        /// <summary>The line spacing in percent of the font's line height.</summary>
        public float LineSpacing
        {
            get { return Get("LineSpacing", true, 100f); }
            set { Set("LineSpacing", value); }
        }

        public TextFitMode TextFitMode
        {
            get { return Get("TextFitMode", true, TextFitMode.None); }
            set { Set("TextFitMode", value); }
        }

        public bool WordWrap
        {
            get { return Get("WordWrap", true, true); }
            set { Set("WordWrap", value); }
        }

        public WritingMode WritingMode
        {
            get { return Get("WritingMode", true, WritingMode.Horizontal); }
            set { Set("WritingMode", value); }
        }

        /// <summary>The space between the borders and the content, in document units.</summary>
        public C1.Win.Interop.Thickness Padding
        {
            get { return Get("Padding", false, default(C1.Win.Interop.Thickness)); }
            set { Set("Padding", value); }
        }

        /// <summary>The fill behind the object when it is not a plain colour (a plain one is <see cref="BackColor"/>).</summary>
        public C1Brush Brush
        {
            get { return Get<C1Brush>("Brush", false, null); }
            set { Set("Brush", value); }
        }

        /// <summary>The borders; an empty border when none is set.</summary>
        public IBorder Borders
        {
            get { return GetBorder(); }
            set { Set("Borders", value); }
        }

        internal Border GetBorder()
        {
            return Get<Border>("Borders", false, null) ?? new Border();
        }

        public IImageAlign ImageAlign
        {
            get { return Get<IImageAlign>("ImageAlign", false, null) ?? new ImageAlign(); }
            set { Set("ImageAlign", value); }
        }

        public ILine ShapeLine
        {
            get { return Get<ILine>("ShapeLine", false, null) ?? new Line(); }
            set { Set("ShapeLine", value); }
        }

        public C1Brush ShapeFillBrush
        {
            get { return Get<C1Brush>("ShapeFillBrush", false, null); }
            set { Set("ShapeFillBrush", value); }
        }

        public Color ShapeFillColor
        {
            get { return Get("ShapeFillColor", false, Color.Transparent); }
            set { Set("ShapeFillColor", value); }
        }

        /// <summary>Whether the text is raised or lowered (ambient).</summary>
        public TextPositionEnum TextPosition
        {
            get { return Get("TextPosition", true, TextPositionEnum.Normal); }
            set { Set("TextPosition", value); }
        }

        /// <summary>The indent of a paragraph's first line, in document units (ambient).</summary>
        public double TextIndent
        {
            get { return Get("TextIndent", true, 0d); }
            set { Set("TextIndent", value); }
        }

        /// <summary>The space around the object, outside its borders, in document units.</summary>
        public C1.Win.Interop.Thickness Spacing
        {
            get { return Get("Spacing", false, default(C1.Win.Interop.Thickness)); }
            set { Set("Spacing", value); }
        }

        /// <summary>The picture behind the object, or null.</summary>
        public C1Image BackgroundImage
        {
            get { return Get<C1Image>("BackgroundImage", false, null); }
            set { Set("BackgroundImage", value); }
        }

        /// <summary>The name the background picture is known by in the document's dictionary.</summary>
        public string BackgroundImageName
        {
            get { return Get<string>("BackgroundImageName", false, null); }
            set { Set("BackgroundImageName", value); }
        }

        public IImageAlign BackgroundImageAlign
        {
            get { return Get<IImageAlign>("BackgroundImageAlign", false, null) ?? new ImageAlign(); }
            set { Set("BackgroundImageAlign", value); }
        }

        /// <summary>How a hyperlink's text looks before it is visited (ambient).</summary>
        public C1HyperlinkAttrs HyperlinkAttrs
        {
            get { return Get("HyperlinkAttrs", true, C1HyperlinkAttrs.NormalDefault); }
            set { Set("HyperlinkAttrs", value); }
        }

        /// <summary>How a hyperlink's text looks while it is clicked (ambient).</summary>
        public C1HyperlinkAttrs ActiveHyperlinkAttrs
        {
            get { return Get("ActiveHyperlinkAttrs", true, C1HyperlinkAttrs.HoverDefault); }
            set { Set("ActiveHyperlinkAttrs", value); }
        }

        /// <summary>How a hyperlink's text looks under the mouse (ambient).</summary>
        public C1HyperlinkAttrs HoverHyperlinkAttrs
        {
            get { return Get("HoverHyperlinkAttrs", true, C1HyperlinkAttrs.HoverDefault); }
            set { Set("HoverHyperlinkAttrs", value); }
        }

        /// <summary>How a visited hyperlink's text looks (ambient).</summary>
        public C1HyperlinkAttrs VisitedHyperlinkAttrs
        {
            get { return Get("VisitedHyperlinkAttrs", true, C1HyperlinkAttrs.VisitedDefault); }
            set { Set("VisitedHyperlinkAttrs", value); }
        }
    }
}
