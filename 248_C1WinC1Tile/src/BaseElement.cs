using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Tile.Localization;
using C1.Framework;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents all elements that can be defined in a <see cref="Template"/>. 
    /// </summary>
    /// <remarks>
    /// Do not create subclass of this class directly. Inherit from one of <see cref="TilesetElement"/>, 
    /// <see cref="TextElement"/>, or <see cref="BitmapElement"/>.
    /// </remarks>
    public abstract class BaseElement : IDisposable, ICloneable
    {
        #region Fields
        //Description string("")
        private string _description = string.Empty;
        //Outer spacing of the element
        private Padding _margin = Const.DefaultMargin;
        //Alignment of the element within its parent
        private ContentAlignment _alignment = ContentAlignment.MiddleCenter;
        //Alignment of the contents within the element
        private ContentAlignment _alignmentOfContents = ContentAlignment.TopLeft;
        IElementCollectionOwner _owner;
        private int _x;
        private int _y;
        private int _w;
        private int _h;
        int _fixedWidth;
        int _fixedHeight;
        #endregion

        #region Constructors

        protected BaseElement() 
        {
        }

        #endregion

        #region Overrides
        internal abstract string GetXmlNodeName();
        protected abstract BaseElement CreateInstance();
        internal abstract void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp);
        internal abstract void Render(Graphics g, Tile tile);
        #endregion

        #region Disposable
        /// <summary>
        /// Releases all the resources used by this <see cref="BaseElement"/>.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_owner != null)
                {
                    bool removed = false;

                    var prop = _owner.GetElements();

                    if (prop.Count > 0)
                        removed = prop.Remove(this);

                    if (!removed && _owner is Template)
                    {
                        prop = ((Template)_owner).TopmostElements;

                        if (prop.Count > 0)
                            prop.Remove(this);
                    }
                }
                _owner = null;
            }
        }

        /// <summary>
        /// Releases all the resources used by this <see cref="BaseElement"/>.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion

        #region XmlPersist
        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
            LoadElements(node);
        }

        internal virtual void LoadAttributes(XmlNode node)
        {
            // description
            Description = XmlUtil.Read(node, "description", string.Empty);

            // margin
            TypeConverter tc;
            string s = XmlUtil.Read(node, "margin", string.Empty);
            if (s.Length > 0)
            {
                tc = TypeDescriptor.GetConverter(typeof(Padding));
                Margin = (Padding)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            }
            else
                ResetMargin();

            // alignment
            s = XmlUtil.Read(node, "alignment", string.Empty);
            if (s.Length > 0)
            {
                Alignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), s);
            }
            else
                Alignment = ContentAlignment.MiddleCenter;

            s = XmlUtil.Read(node, "alignmentOfContents", string.Empty);
            if (s.Length > 0)
            {
                AlignmentOfContents = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), s);
            }
            else
                AlignmentOfContents = ContentAlignment.TopLeft;

            // fixedWidth
            FixedWidth = XmlUtil.Read(node, "fixedWidth", 0);

            // fixedHeight
            FixedHeight = XmlUtil.Read(node, "fixedHeight", 0);
        }

        internal virtual void LoadElements(XmlNode node)
        {
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement(GetXmlNodeName());

            SaveAttributes(writer);
            SaveElements(writer);

            writer.WriteEndElement();
        }

        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // description
            XmlUtil.Write(writer, "description", Description, string.Empty);

            // margin
            if (ShouldSerializeMargin())
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Padding));
                string s = tc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Margin);
                writer.WriteAttributeString("margin", s);
            }

            // alignment
            if (Alignment != ContentAlignment.MiddleCenter)
            {
                writer.WriteAttributeString("alignment", Alignment.ToString());
            }

            if (AlignmentOfContents != ContentAlignment.TopLeft)
            {
                writer.WriteAttributeString("alignmentOfContents", AlignmentOfContents.ToString());
            }

            // fixedWidth
            XmlUtil.Write(writer, "fixedWidth", FixedWidth, 0);

            // fixedHeight
            XmlUtil.Write(writer, "fixedHeight", FixedHeight, 0);
        }

        internal virtual void SaveElements(XmlWriter writer)
        {
        }

        #endregion

        /// <summary>
        /// Copy all settings of the specified element.
        /// </summary>
        /// <param name="element"></param>
        protected virtual void CopySettingsFrom(BaseElement element)
        {
            _description = element._description;
            _alignment = element._alignment;
            _alignmentOfContents = element._alignmentOfContents;
            _fixedWidth = element._fixedWidth;
            _fixedHeight = element._fixedHeight;
            _margin = element._margin;
        }

        #region ICloneable
        /// <summary>
        /// Creates a copy of this <see cref="BaseElement"/> object.
        /// </summary>
        /// <returns>A new instance of the same kind of BaseElement</returns>
        public object Clone()
        {
            BaseElement elem = CreateInstance();
            elem.CopySettingsFrom(this);
            return elem;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the description for this element.
        /// </summary>
        /// <remarks>
        /// This is useful for describing something on the <see cref="Template"/> while designing in <b>Visual Studio.</b>
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("BaseElement.Description", "Specifies the description for this element.")]
        [DefaultValue("")]
        public string Description
        {
            get { return _description; }
            set { _description = (value != null ? value : string.Empty); }
        }


        /// <summary>
        /// Gets or sets the outer spacing of the element.
        /// </summary>
        /// <remarks>
        /// The Margin property adds spaces around this element, shifting it to the left,
        /// right, up, or down. The Margin is always relative to the
        /// parent element.
        /// Margin property is of type Padding.
        /// It contains property for Left, Right, Top and Bottom.
        /// While the default Tile.Padding property specifies a margin around the whole content area, 
        /// Margin property adds spaces around this element, shifting it to the left,
        /// right, up, or down. The Margin is always relative to the
        /// owning collection.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("BaseElement.Margin", "The outer spacing of the element.")]
        [Localizable(true)]
        public Padding Margin
        {
            get { return _margin; }
            set
            {
                if (_margin != value)
                {
                    _margin = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the Margin property should be persisted.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeMargin()
        {
            return Margin != Const.DefaultMargin;
        }

        /// <summary>
        /// Resets the <see cref="Margin"/> property to its default value.
        /// </summary>
        public void ResetMargin()
        {
            Margin = Const.DefaultMargin;
        }

        /// <summary>
        /// Gets or sets the alignment of element within its parent bounds.
        /// This further decides how the element should align within its parent tile, 
        /// or element collection in the parent tile, stuff panel in the parent, etc. 
        /// </summary>
        /// <remarks>
        /// The Alignment property can be used to offset the element from is parent based
        /// on what corner or side the element should align to. For example setting the
        /// align to TopRight will cause the stuff to place itself in the upper right corner
        /// of the parent. Horizontal alignments will typically have the effect of placing the
        /// item in the center vertically. And conversely, vertical alignments places the element in the
        /// center horizontally.
        /// Note that the margin of the element will always be relative to the alignment.
        /// You can use AlignmentOfContents to align the content inside the tile.
        /// </remarks>
        /// <seealso cref="AlignmentOfContents"/>
        [C1Category("Layout")]
        [C1Description("BaseElement.Alignment", "Specifies the alignment of element within its parent bounds.")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    Invalidate();
                }
            }
        }

        internal void SetAlignmentInt(ContentAlignment align)
        {
            // make sure we don't invalidate the tile, else we can't do relayout afterwards
            _alignment = align;
        }

        /// <summary>
        /// Gets or sets the alignment of contents within the element.
        /// </summary>
        /// <remarks>
        /// The AlignmentOfContents property can be used to specify how the contents (image
        /// in <see cref="BitmapElement"/>, text in <see cref="TextElement"/>, and 
        /// nested elements in <see cref="TilesetElement"/>) align within 
        /// the element. In other words if the element bounds are not the same size as the
        /// content, the contents are aligned based on this value.
        /// </remarks>
        /// <seealso cref="Alignment"/>
        [C1Category("Layout")]
        [C1Description("BaseElement.AlignmentOfContents", "Specifies the alignment of contents within the element.")]
        [DefaultValue(ContentAlignment.TopLeft)]
        public ContentAlignment AlignmentOfContents
        {
            get { return _alignmentOfContents; }
            set
            {
                if (_alignmentOfContents != value)
                {
                    _alignmentOfContents = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fixed width of the contents, if appropriate. Set to 0 to calculate width dynamically.
        /// </summary>
        /// <remarks>
        /// Setting this property to 0 indicates that rendering will calculate width fitting to its content.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("BaseElement.FixedWidth", "Specifies the fixed width of the contents, if appropriate. Set to 0 to calculate width dynamically.")]
        [DefaultValue(0)]
        public int FixedWidth
        {
            get { return _fixedWidth; }
            set
            {
                if (value < 0)
                    Util.ConstraintGE("FixedWidth", value, 0);
                if (value > 10000)
                    Util.ConstraintLE("FixedWidth", value, 10000);
                if (_fixedWidth != value)
                {
                    _fixedWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fixed height of the contents, if appropriate. Set to 0 to calculate height dynamically.
        /// </summary>
        /// <remarks>
        /// Setting this property to 0 indicates that rendering will calculate height fitting to its content.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("BaseElement.FixedHeight", "Specifies the fixed height of the contents, if appropriate. Set to 0 to calculate height dynamically.")]
        [DefaultValue(0)]
        public int FixedHeight
        {
            get { return _fixedHeight; }
            set
            {
                if (value < 0)
                    Util.ConstraintGE("FixedHeight", value, 0);
                if (value > 10000)
                    Util.ConstraintLE("FixedHeight", value, 10000);
                if (_fixedHeight != value)
                {
                    _fixedHeight = value;
                    Invalidate();
                }
            }
        }

        internal IElementCollectionOwner Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        #endregion Properties

        #region Oberriden methods
        internal virtual void Scale(float k)
        {
            int left = _margin.Left;
            int right = _margin.Right;
            int top = _margin.Top;
            int bottom = _margin.Bottom;
            Util.Scale(k, ref left);
            Util.Scale(k, ref right);
            Util.Scale(k, ref top);
            Util.Scale(k, ref bottom);
            _margin = new Padding(left, top, right, bottom);
            Util.Scale(k, ref _fixedWidth);
            Util.Scale(k, ref _fixedHeight);
        }

        internal void Invalidate()
        {
            if (_owner != null)
                _owner.Invalidate();
        }
        #endregion


        internal int Width { get { return _w; } set { _w = value; } }
     
        internal int Height { get { return _h; } set { _h = value; } }
    
        internal int X { get { return _x; } set { _x = value; } }
    
        internal int Y { get { return _y; } set { _y = value; } }
    }  
}
