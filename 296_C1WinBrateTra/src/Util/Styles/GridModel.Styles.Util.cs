#if (WINFORMS || WPF) && WIJMO
#define STYLE_UTIL
#endif

#if (STYLE_UTIL)
#define STYLE_UTIL_XML
#endif
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
#if (STYLE_UTIL)
#if STYLE_UTIL_XML
#endif
using C1.Win.BrateTra.Util.Styles.Design.Runtime;
using C1.Win.BrateTra.Util;
#endif

namespace C1.Win.BrateTra.Util.Styles
{
#if (STYLE_UTIL)
    [DisplayName("Deprecated: Style")]
#else
    [EditorBrowsable(EditorBrowsableState.Never)]
#endif
    public class Style
    {
#pragma warning disable 1591

        private StyleContext _context;
        private string _name;
        private Style _parent;
        private Hashtable _atts;
        private bool _drawBackImage;
        private Style _original;

        StyleContext Context
        {
            get
            {
                return _original == null ? _context : _original.Context;
            }
            set
            {
                if (_original == null)
                {
                    _context = value;
                }
                else
                {
                    _original.Context = value;
                }
            }
        }
        string Name
        {
            get
            {
                return _original == null ? _name : _original.Name;
            }
            set
            {
                if (_original == null)
                    _name = value;
                else
                    _original._name = value;
            }
        }

        Hashtable Atts
        {
            get
            {
                return _original == null ? _atts : _original.Atts;
            }
        }
        
        internal Style(string name)
        {
            CheckNameLength(name);
            CheckNameExistance(Context, name);

            Name = name;
        }

        Style(StyleContext context, Style parent, Hashtable atts = null)
        {
            CheckContext(context);
            CheckParent(context, parent);

            InitStyle(context, parent);

            if (atts != null)
            {
                _atts = atts;
            }
        }
        internal Style(StyleContext context, string name, Style parent)
        {
            CheckContext(context);
            CheckNameLength(name);
            CheckNameExistance(context, name);
            CheckParent(context, parent);
            
            InitStyle(context, parent);

            Name = name;
        }

        void InitStyle(StyleContext context, Style parent)
        {
            Context = context;
            _parent = parent;
            _atts = new Hashtable();
        }

        void CheckContext(StyleContext context)
        {
            if (context == null)
            {
                throw new ArgumentException("Invalid style context (null).");
            }
        }

        void CheckNameLength(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Invalid style name (null or empty).");
            }
        }

        void CheckNameExistance(StyleContext context, string name)
        {
            if (context != null && context.HasStyle(name))
            {
                throw new ArgumentException("Style is already defined.", name);
            }
        }

        void CheckParent(StyleContext context, Style parent)
        {
            if (parent != null && (object)parent.GetContext() != (object)context)
            {
                throw new ArgumentException("Invalid parent style (null or different context).");
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style DeepClone(bool notify = true)
        {
            Style s = new Style(Context, _parent);
            s.MergeWith(this, notify);

            return s;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Hashtable GetAttributeHashTable()
        {
            return Atts;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StyleContext GetContext()
        {
            return Context;
        }

        internal void SetContext(StyleContext context)
        {
            CheckContext(context);
            CheckNameExistance(context, Name);
            CheckParent(context, _parent);

            Context = context;
            InitStyle(Context, _parent);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName()
        {
            return Name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style GetParent()
        {
            return _parent;
        }

        internal Style(Style original, Style parent)
        {
            _original = original;
            _parent = parent;
        }
        
        internal bool SetName(string newName)
        {
            bool res = Context.RenameStyle(this, newName);
            if (res)
                Name = newName;
            return res;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style SetParent(Style parent, bool notify)
        {
            if (IsValidParent(parent))
            {
                _parent = parent;
            }
            if (notify) Context.NotifyChange(this);

            return this;
        }

        internal Style SetParent(Style parent)
        {
            return SetParent(parent, true);
        }

        internal Style Clone()
        {
            return new Style(Context, this._parent, Atts == null ? null : (Hashtable)Atts.Clone());
        }

        internal bool IsValidParent(Style parent)
        {
            if (parent == null)
                return true;

            Style s = parent;
            while (s != null)
            {
                if (s == this)
                    return false;

                s = s.GetParent();
            }

            return true;
        }

        public void SetAttribute(string name, object attVal, bool notify = true)
        {
            if (Context.GetBaseStyle() == this && !Atts.Contains(name))
            {
                Atts.Add(name, attVal);
                Context.NotifyChange(this);
                return;
            }

            if (object.Equals(attVal, Atts[name])) return;

            Atts[name] = attVal;

            if (notify) Context.NotifyChange(this);
        }

        public object GetAttribute(string name)
        {
            object o = Atts[name];
            if (o != null)
            {
                return o;
            }
            else if (_parent != null)
            {
                return _parent.GetAttribute(name);
            }
            else
            {
                // take from base style
                if (name == "Font" && !Context._baseStyle.HasAttribute("Font"))
                {
                    return Context.DefaultFont;
                }

                return Context._baseStyle.Atts[name];
            }
        }

        public bool HasAttribute(string name)
        {
            return Atts.Contains(name);
        }

        internal bool HasAttribute(string name, bool checkParent)
        {
            if (Atts.Contains(name))
            {
                return true;
            }

            if (checkParent && _parent != null && _parent.HasAttribute(name, true))
            {
                return true;
            }

            return false;
        }

        internal void RemoveAttribute(string name)
        {
            Atts.Remove(name);
            Context.NotifyChange(this);
        }

        public void Clear(bool notify = true)
        {
            Atts.Clear();
            if (notify)
                Context.NotifyChange(this);
        }

        internal bool IsEmpty()
        {
            return Atts.Count == 0;
        }

        internal ICollection GetAttributes()
        {
            return Atts.Keys;
        }

        internal void MergeWith(Style src, bool notify = true, bool cloneMargins = false)
        {
            foreach (object k in src.Atts.Keys)
            {
                object v = src.Atts[k];

                if (cloneMargins)
                {
                    if (v is System.Drawing.Printing.Margins m)
                        v = m.Clone();
                }

                Atts[k] = v;
            }

            if (notify)
                Context.NotifyChange(this);
        }

        internal void Render(Graphics g, Rectangle rc, string str, IList<CharacterRange> search, Image img, RenderFlags flags, Sparkline sparkline, bool drawTopEdge = false, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
        {
            Context.Render(this, g, rc, str, search, img, flags, sparkline, drawTopEdge, colorMode, checkImage);
        }

        internal void Render(Graphics g, Rectangle rc, string str, Image img, RenderFlags flags, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
        {
            Render(g, rc, str, null, img, flags, null, false, colorMode, checkImage);
        }

        internal void Render(Graphics g, Rectangle rc, string str, Image img, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
        {
            Render(g, rc, str, null, img, RenderFlags.All, null, false, colorMode, checkImage);
        }

        internal void Render(Graphics g, Rectangle rc, string str, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
        {
            Render(g, rc, str, null, null, RenderFlags.All, null, false, colorMode, checkImage);
        }

        internal void Render(Graphics g, Rectangle rc, Image img, DrawColorMode colorMode = DrawColorMode.Color, Image checkImage = null)
        {
            Render(g, rc, null, null, img, RenderFlags.All, null, false, colorMode, checkImage);
        }

        internal void RenderContent(Graphics g, Rectangle rc, string str, Image img)
        {
            Context.RenderContent(this, g, rc, str, null, img, DrawColorMode.Color, null);
        }

        internal int GetWidth(Graphics g, bool forceGDIP, string str, Image img)
        {
            return Context.GetWidth(this, g, forceGDIP, str, img);
        }

        internal int GetWidth(Graphics g, string str, Image img)
        {
            return Context.GetWidth(this, g, false, str, img);
        }

        internal int GetWidth(Graphics g, string str)
        {
            return Context.GetWidth(this, g, false, str, null);
        }

        internal int GetWidth(Graphics g, Image img)
        {
            return Context.GetWidth(this, g, false, null, img);
        }

        internal int GetHeight(Graphics g, int wid, string str, Image img, bool measureSymbol, out int symbolRight)
        {
            return Context.GetHeight(this, g, wid, str, img, measureSymbol, out symbolRight);
        }
        internal int GetHeight(Graphics g, int wid, string str, Image img)
        {
            return Context.GetHeight(this, g, wid, str, img);
        }

        internal int GetHeight(Graphics g, int wid, string str)
        {
            return Context.GetHeight(this, g, wid, str, null);
        }

        internal int GetHeight(Graphics g, int wid, Image img)
        {
            return Context.GetHeight(this, g, wid, null, img);
        }

        internal Rectangle GetContentRectangle(Rectangle r)
        {
            return Context.GetContentRectangle(this, r);
        }

        internal Rectangle GetImageRectangle(Rectangle r, Image img, Image checkImage = null)
        {
            return Context.GetImageRectangle(this, r, img, checkImage);
        }

        internal Rectangle GetTextRectangle(Rectangle r, Image img, Image checkImage = null)
        {
            return RenderUtils.GetTextRectangle(this, r, img, Context.Rtl, checkImage);
        }

        internal StringFormat GetStringFormat()
        {
            Context.UpdateStringFormat(this, string.Empty, false);
            return Context._format;
        }

#pragma warning restore 1591
        internal static bool FontEquals(Font font, Font other)
        {
            return object.Equals(font, other);
        }

        internal bool DrawBackImage
        {
            get { return _drawBackImage; }
            set { _drawBackImage = value; }
        }
    }
}
