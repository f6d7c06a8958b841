using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1Tile.Localization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.ComponentModel.Design;
using C1.Framework;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a template for tiles in a specific <see cref="C1TileControl"/>.
    /// </summary>
    /// <remarks>
    /// <para>You can share one <b>Template</b> among several <see cref="Tile"/> objects. You can also change all the elements in
    /// all tiles that use the <b>Template</b> just by changing properties on the <b>Template</b> itself.</para>
    /// <para><b>Template</b> has a default name that is the same as the variable used to reference it.</para>
    /// <para>If you use <b>Template</b> objects over and over again, a better solution may be to create your own class, 
    /// derived from <b>Template</b>, then create as many objects of that class as you need.</para>
    /// </remarks>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class Template : Component, ICloneable, IElementCollectionOwner
    {
        C1TileControl _tc;
        Color _backColor = Color.Empty;
        BackColorSelector _backColorSelector;
        Padding _padding = Const.DefaultPanelPadding;
        string _name = string.Empty;
        string _description = string.Empty;
        int _defaultHorizontalSize = 1;
        int _defaultVerticalSize = 1;
        IntValueSelector _enabledSelector = IntValueSelector.Unbound;
        bool _enabled = true;
        ElementCollection _elements;
        ElementCollection _topmostElements;
        SlideCollection _slides;
        ColorMatrix _colorMatrix;
        bool _isDefault;
        bool _disposed;


        //----------------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        public Template()
        {
            _elements = new ElementCollection(this);
            _topmostElements = new ElementCollection(this);
            _slides = new SlideCollection(this);
        }

        internal Template(bool isDefault) : this()
        {
            _isDefault = isDefault;
        }

        #endregion

        //----------------------------------------------------------------------------
        #region ** IDisposable

        /// <summary>
        /// Releases the unmanaged resources used by the template and optionally releases the managed 
        /// resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Detaches every tile that uses this template and removes the template from its
            // control before clearing the collections. The default template skips the detaching
            // and removal and keeps its control reference.
            if (disposing)
            {
                if (_tc != null && !_isDefault)
                {
                    GroupCollection gc = _tc.Groups;
                    for (int i = 0; i < gc.Count; i++)
                    {
                        TileCollection tc = gc[i].Tiles;
                        for (int j = 0; j < tc.Count; j++)
                        {
                            if (tc[j].Template == this)
                            {
                                tc[j].Template = null;
                            }
                        }
                    }
                    TemplateCollection c = _tc.Templates;
                    if (c.Count > 0)
                    {
                        // The Count check avoids a Remove call on an empty collection.
                        c.Remove(this);
                    }
                    _tc = null;
                }
                // The collections are cleared even when the template has no control.
                _elements.Clear(true);
                _topmostElements.Clear(true);
                _slides.Clear(true);
            }
            base.Dispose(disposing);
            // The flag is set after base disposal, so IsDisposed reads false while Disposed
            // handlers run.
            _disposed = true;
        }

        #endregion

        //----------------------------------------------------------------------------
        #region ** serialization

        internal void Load(XmlNode node)
        {
            // The default template has a fixed localized description, so none is read for it. The
            // name is not read here either, although Save writes it.
            if (!IsDefault)
            {
                Description = XmlUtil.Read(node, "description", string.Empty);
            }
            Enabled = XmlUtil.Read(node, "enabled", true);
            string s = XmlUtil.Read(node, "enabledSelector", string.Empty);
            if (s.Length > 0)
            {
                // Enum.Parse throws for an unknown name, so an invalid selector value in the XML
                // stops the load at this point.
                EnabledSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
            }
            else EnabledSelector = IntValueSelector.Unbound;

            s = XmlUtil.Read(node, "backColor", string.Empty);
            if (s.Length > 0)
            {
                BackColor = Util.ParseColor(s);
            }
            else ResetBackColor();

            s = XmlUtil.Read(node, "backColorSelector", string.Empty);
            if (s.Length > 0)
            {
                BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
            }
            else BackColorSelector = C1Tile.BackColorSelector.Default;

            s = XmlUtil.Read(node, "padding", string.Empty);
            if (s.Length > 0)
            {
                // The invariant culture matches the one Save uses, so the padding text reads back
                // the same way on any locale.
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Windows.Forms.Padding));
                Padding = (System.Windows.Forms.Padding)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
            }
            else ResetPadding();

            // These go through the setters, so values outside 1 to 1000 in the XML reach the range
            // checks there.
            DefaultHorizontalSize = XmlUtil.Read(node, "defaultHorizontalSize", 1);
            DefaultVerticalSize = XmlUtil.Read(node, "defaultVerticalSize", 1);

            //-------------------------------------------------------
            PropertyDescriptor pd = null;
            IComponentChangeService ccs = null;
            // Change notifications go to the designer only for a non-default template attached to
            // a control, so edits to the collections can be tracked and undone at design time.
            if (!IsDefault)
            {
                C1TileControl tc = TileControl;
                if (tc != null)
                {
                    ccs = tc.GetChangeService();
                }
            }
            if (ccs != null)
            {
                pd = System.ComponentModel.TypeDescriptor.GetProperties(this).Find("Elements", false);
                ccs.OnComponentChanging(this, pd);
            }
            // Each collection is replaced as a whole: it is cleared first, then refilled from the
            // XML, between one changing and changed notification pair.
            Elements.Clear(true);
            Util.LoadElements(node, Elements, "elements");
            if (ccs != null)
            {
                ccs.OnComponentChanged(this, pd, null, null);
            }
            //-------------------------------------------------------
            if (ccs != null)
            {
                pd = System.ComponentModel.TypeDescriptor.GetProperties(this).Find("TopmostElements", false);
                ccs.OnComponentChanging(this, pd);
            }
            TopmostElements.Clear(true);
            Util.LoadElements(node, TopmostElements, "topmostElements");
            if (ccs != null)
            {
                ccs.OnComponentChanged(this, pd, null, null);
            }
            //-------------------------------------------------------
            if (ccs != null)
            {
                pd = System.ComponentModel.TypeDescriptor.GetProperties(this).Find("Slides", false);
                ccs.OnComponentChanging(this, pd);
            }
            Slides.Clear(true);
            XmlNode nd = node.SelectSingleNode("slides");
            if (nd != null)
            {
                foreach (XmlNode subNode in nd.ChildNodes)
                {
                    // Only child elements named "slide" are loaded; comments, text and other
                    // elements are skipped.
                    if (subNode.NodeType == XmlNodeType.Element && subNode.Name == "slide")
                    {
                        Slide s2 = new Slide();
                        s2.Load(subNode);
                        Slides.Add(s2);
                    }
                }
            }
            if (ccs != null)
            {
                ccs.OnComponentChanged(this, pd, null, null);
            }
        }

        /// <summary>
        /// Writes the template as one element. Attributes equal to their defaults, and empty
        /// collections, are left out, and Load restores those defaults.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            if (!IsDefault)
            {
                XmlUtil.Write(writer, "name", this.Name, string.Empty);
                XmlUtil.Write(writer, "description", this.Description, string.Empty);
            }
            XmlUtil.Write(writer, "enabled", this.Enabled, true);
            // Attributes must be written before the child elements that follow.
            if (this.EnabledSelector != IntValueSelector.Unbound) writer.WriteAttributeString("enabledSelector", EnabledSelector.ToString());
            if (ShouldSerializeBackColor()) writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
            if (BackColorSelector != C1Tile.BackColorSelector.Default) writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());

            if (ShouldSerializePadding())
            {
                string s = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Padding);
                writer.WriteAttributeString("padding", s);
            }
            XmlUtil.Write(writer, "defaultHorizontalSize", DefaultHorizontalSize, 1);
            XmlUtil.Write(writer, "defaultVerticalSize", DefaultVerticalSize, 1);
            if (ShouldSerializeElements())
            {
                writer.WriteStartElement("elements");
                foreach (BaseElement be in Elements)
                {
                    be.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (ShouldSerializeTopmostElements())
            {
                writer.WriteStartElement("topmostElements");
                foreach (BaseElement be in TopmostElements)
                {
                    be.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (ShouldSerializeSlides())
            {
                writer.WriteStartElement("slides");
                foreach (Slide s in Slides)
                {
                    s.Save(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        #endregion

        //----------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets a value indicating whether the object has been disposed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsDisposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Gets or sets name of the component.
        /// </summary>
        /// <remarks>
        /// The value of this property is equal to the <see cref="IComponent.Site"/>.<see cref="ISite.Name"/> property.
        /// </remarks>
        [Browsable(false)]
        [DefaultValue("")]
        public string Name
        {
            get
            {
                // A sited template reports the site's name, and the stored name is used otherwise.
                // The default template always has an empty name, and setting it is ignored.
                return _isDefault ? string.Empty : Site == null ? _name : Site.Name;
            }
            set
            {
                if (!_isDefault)
                {
                    _name = value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// The field value, ignoring the site and the default flag.
        /// </summary>
        internal string StoredName
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the parent control that contains this template.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1TileControl TileControl
        {
            get { return _tc; }
        }

        /// <summary>
        /// Gets a value indicating whether the template is the default template of a tile.
        /// </summary>
        /// <remarks>
        /// This property has the value of <c>true</c> if this template is used by a <see cref="Tile"/> by default.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsDefault
        {
            get { return _isDefault; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the 
        /// end user.
        /// </summary>
        /// <remarks>
        /// If the <see cref="EnabledSelector"/> property has any value except Unbound, then the value of the 
        /// corresponding property of the associated tile is used instead of this property.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("Template.Enabled", "Indicates whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the end user.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    // When a selector is bound the tile's own value decides, so changing Enabled
                    // does not require a redraw.
                    if (_enabledSelector == IntValueSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> is checked to determine whether the tile is enabled.
        /// </summary>
        /// <remarks>
        /// You can set this property to IntValueSelector.Unbound if you want the tile to use the <see cref="Enabled"/> property,
        /// or set this property to any other value if you want the tile to use the value of the corresponding <see cref="Tile"/> 
        /// property.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("Template.EnabledSelector", "Specifies which property of a Tile is checked to determine whether the tile is enabled.")]
        [DefaultValue(IntValueSelector.Unbound)]
        public IntValueSelector EnabledSelector
        {
            get { return _enabledSelector; }
            set
            {
                if (_enabledSelector != value)
                {
                    _enabledSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the collection of template elements.
        /// </summary>
        /// <remarks>
        /// Elements are automatically shared between slides if this template has slides.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("Template.Elements", "The collection of template elements.")]
        [Editor(typeof(Design.ElementCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementCollection Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Determines whether the Elements property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeElements()
        {
            return _elements.Count > 0;
        }

        /// <summary>
        /// Gets the collection of elements that appear above all slides.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.TopmostElements", "The collection of elements that appear above all slides.")]
        [Editor(typeof(Design.ElementCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ElementCollection TopmostElements
        {
            get { return _topmostElements; }
        }

        /// <summary>
        /// Determines whether the TopmostElements property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopmostElements()
        {
            return _topmostElements.Count > 0;
        }

        /// <summary>
        /// Gets the collection of template slides.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.Slides", "The collection of template slides.")]
        [Editor(typeof(Design.SlideCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SlideCollection Slides
        {
            get { return _slides; }
        }

        /// <summary>
        /// Determines whether the Slides property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeSlides()
        {
            return _slides.Count > 0;
        }

        /// <summary>
        /// Specifies the description of this template.
        /// </summary>
        /// <remarks>
        /// For the default template, this property is read only, and has a localized value in the <see cref="Localization.Strings.DefaultTemplate"/> string.
        /// For other templates, this property is read/write, and has an empty string as its default value. This property
        /// can be used to identify a particular template. For the default template, the read-only property has a localized "Default"
        /// value, so you can distinguish the default template from other templates in the user interface.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("Template.Description", "Specifies the description of this template.")]
        public string Description
        {
            get
            {
                return _isDefault ? Localization.Strings.DefaultTemplate : _description;
            }
            set
            {
                if (!_isDefault)
                {
                    if (value == null) 
                        value = string.Empty;
                    _description = value;
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Description"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeDescription()
        {
            return !_isDefault && Description.Length > 0;
        }

        /// <summary>
        /// Resets the <see cref="Description"/> property to its default value.
        /// </summary>
        public void ResetDescription()
        {
            Description = string.Empty;
        }

        /// <summary>
        /// Specifies the background color for tiles drawn with this template.
        /// </summary>
        /// <remarks>
        /// You can use <c>Empty</c> to specify that good color is not available. If <see cref="C1Tile.BackColorSelector"/> has 
        /// the value of <c>Unbound</c>, the value of this property determines the background color of the tiles controlled by the template;
        /// otherwise, the value of this property is ignored and the value of the specified property of the tile is used.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("Template.BackColor", "Specifies the background color for tiles drawn with this template.")]
        [Localizable(true)]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    // The color matters only when the selector is Unbound, so only then are the
                    // tiles redrawn.
                    if (_backColorSelector == C1Tile.BackColorSelector.Unbound)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="BackColor"/> property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> object behaves as the source of background color.
        /// </summary>
        /// <remarks>
        /// You can use this property to customize the background color per individual tile whose template property is set to
        /// this template. You can set this property to <c>Unbound</c> if you want the background color of the tile to be determined 
        /// by the value of the <b>BackColor</b> property of this template. You can set this property to any other property of the
        /// tile e.g. <b>BackColor3</b> if you want the background color to be determined by the corresponding property of the
        /// individual tile you are working with.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("Template.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        [DefaultValue(C1Tile.BackColorSelector.Default)]
        public BackColorSelector BackColorSelector
        {
            get { return _backColorSelector; }
            set
            {
                if (_backColorSelector != value)
                {
                    _backColorSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the interior spacing of the <b>Template</b>.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Template.Padding", "The interior spacing of the Template.")]
        [Localizable(true)]
        public Padding Padding
        {
            get { return _padding; }
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Padding"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return this.Padding != Const.DefaultPanelPadding;
        }

        /// <summary>
        /// Resets the <see cref="Padding"/> property to its default value.
        /// </summary>
        public void ResetPadding()
        {
            Padding = Const.DefaultPanelPadding;
        }

        /// <summary>
        /// Gets or sets the default width of an auto-generated tile, in cells.
        /// </summary>
        /// <remarks>
        /// If this property has the value of 2, the <see cref="Tile.Size"/>.<see cref="Size.Width"/> of each tile that uses this template will be two cells by default.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("Template.DefaultHorizontalSize", "Specifies the default width of an auto-generated tile, in cells.")]
        [DefaultValue(1)]
        public int DefaultHorizontalSize
        {
            get { return _defaultHorizontalSize; }
            set
            {
                // The value must be in the range 1 to 1000. The field is assigned afterwards, so
                // the range checks must throw for an out-of-range value to be kept out.
                if (value < 1)
                {
                    Util.ConstraintGE("DefaultHorizontalSize", value, 1);
                }
                if (value > 1000)
                {
                    Util.ConstraintLE("DefaultHorizontalSize", value, 1000);
                }
                _defaultHorizontalSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the default height of an auto-generated tile, in cells.
        /// </summary>
        /// <remarks>
        /// If this property has the value of 2, the <see cref="Tile.Size"/>.<see cref="Size.Height"/> of each tile that uses this template will be two cells by default.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("Template.DefaultVerticalSize", "Specifies the default height of an auto-generated tile, in cells.")]
        [DefaultValue(1)]
        public int DefaultVerticalSize
        {
            get { return _defaultVerticalSize; }
            set
            {
                // Same 1 to 1000 range as DefaultHorizontalSize.
                if (value < 1)
                {
                    Util.ConstraintGE("DefaultVerticalSize", value, 1);
                }
                if (value > 1000)
                {
                    Util.ConstraintLE("DefaultVerticalSize", value, 1000);
                }
                _defaultVerticalSize = value;
            }
        }

        /// <summary>
        /// Occurs when the template is used for drawing a tile.
        /// </summary>
        /// <remarks>
        /// You can use this event to draw truly customized tiles. Note that the specified rectangle may not cover the entire tile, as
        /// the associated template may have a specified <see cref="Template.Padding"/> property.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("Template.Paint", "Occurs when the template is used for drawing a tile.")]
        public event EventHandler<TemplatePaintEventArgs> Paint;
        /// <summary>
        /// Raises the <see cref="Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="TemplatePaintEventArgs"/> that contains the event data.</param>
        protected virtual void OnPaint(TemplatePaintEventArgs e)
        {
            if (Paint != null)
            {
                Paint(this, e);
            }
        }

        #endregion
        
        //----------------------------------------------------------------------------
        #region ** internals

        internal void SetTileControl(C1TileControl tc)
        {
            _tc = tc;
        }

        /// <summary>
        /// Scales the padding and all elements and slides by factor k. The padding field is set
        /// directly, so no tile is invalidated here.
        /// </summary>
        internal void Scale(float k)
        {
            int l = _padding.Left;
            int r = _padding.Right;
            int t = _padding.Top;
            int b = _padding.Bottom;
            Util.Scale(k, ref l);
            Util.Scale(k, ref r);
            Util.Scale(k, ref t);
            Util.Scale(k, ref b);
            _padding = new Padding(l, t, r, b);
            //
            foreach (BaseElement be in _elements)
            {
                be.Scale(k);
            }
            foreach (BaseElement be in _topmostElements)
            {
                be.Scale(k);
            }
            foreach (Slide s in _slides)
            {
                s.Scale(k);
            }
        }

        /// <summary>
        /// Refreshes tiles after a change to the slides. Hidden groups and hidden tiles are
        /// skipped.
        /// </summary>
        internal void InvalidateSlides()
        {
            if (_tc != null)
            {
                bool inv = false;
                GroupCollection gc = _tc.Groups;
                for (int i = 0; i < gc.Count; i++)
                {
                    Group g = gc[i];
                    if (g.Visible)
                    {
                        TileCollection tc = g.Tiles;
                        for (int j = 0; j < tc.Count; j++)
                        {
                            Tile t = tc[j];
                            if (t.Visible)
                            {
                                // && binds tighter than ||, so this matches tiles with no template
                                // when this is the default template, plus tiles that use this
                                // template directly.
                                if (_isDefault && t.Template == null || t.Template == this)
                                {
                                    // Every matching tile restarts its pending slide show, but
                                    // only tiles that show slides have their bitmap dropped.
                                    t.ToPendingSlideShow();
                                    if (t.ShowSlides)
                                    {
                                        inv |= t.ClearBitmap();
                                    }
                                }
                            }
                        }
                    }
                }
                // The control is repainted only once, and only when at least one bitmap was
                // actually cleared.
                if (inv)
                {
                    _tc.InvalidateInt();
                }
            }
        }

        /// <summary>
        /// Refreshes tiles after a change that affects how they look. Cached slide bitmaps and the
        /// tile bitmap are dropped for every visible tile that uses this template, or for tiles
        /// without a template when this is the default template.
        /// </summary>
        internal void Invalidate()
        {
            if (_tc != null)
            {
                bool inv = false;
                GroupCollection gc = _tc.Groups;
                for (int i = 0; i < gc.Count; i++)
                {
                    Group g = gc[i];
                    if (g.Visible)
                    {
                        TileCollection tc = g.Tiles;
                        for (int j = 0; j < tc.Count; j++)
                        {
                            Tile t = tc[j];
                            if (t.Visible)
                            {
                                // Same matching rule as in InvalidateSlides: default template for
                                // tiles with no template, otherwise only an exact match.
                                if (_isDefault && t.Template == null || t.Template == this)
                                {
                                    t.ClearSlideBmps(false);
                                    inv |= t.ClearBitmap();
                                }
                            }
                        }
                    }
                }
                if (inv)
                {
                    _tc.InvalidateInt();
                }
            }
        }

        /// <summary>
        /// Clears cached images of image elements and of panel elements in the main and topmost
        /// collections; slide elements are not visited here.
        /// </summary>
        internal void ClearImageCache()
        {
            foreach (BaseElement be in _elements)
            {
                ImageElement ie = be as ImageElement;
                if (ie != null)
                {
                    ie.ClearCache();
                }
                else
                {
                    PanelElement pe = be as PanelElement;
                    if (pe != null)
                    {
                        pe.ClearImageCache();
                    }
                }
            }
            foreach (BaseElement be in _topmostElements)
            {
                ImageElement ie = be as ImageElement;
                if (ie != null)
                {
                    ie.ClearCache();
                }
                else
                {
                    PanelElement pe = be as PanelElement;
                    if (pe != null)
                    {
                        pe.ClearImageCache();
                    }
                }
            }
        }

        /// <summary>
        /// Draws one slide: slide background, the slide's elements inside this template's padding,
        /// then the Paint event with the slide passed along.
        /// </summary>
        internal void RenderSlide(Graphics g, Tile tile, Slide slide)
        {
            // A slide background with zero alpha (including Color.Empty) leaves the surface as it
            // is rather than clearing it.
            Color c = slide.GetBackColor(tile);
            if (c.A > 0)
            {
                g.Clear(c);
            }

            RenderElements(g, tile, slide.Elements);

            TemplatePaintEventArgs e = new TemplatePaintEventArgs(
                g, new Rectangle(0, 0, tile.Width, tile.Height), tile, slide);
            OnPaint(e);
        }

        /// <summary>
        /// Draws the template without slides: background, the main elements, then the Paint event
        /// with the full tile rectangle.
        /// </summary>
        internal void RenderBitmap0(Graphics g, Tile tile)
        {
            Color c = GetBackColor(tile);
            // An empty color clears to transparent so the surface does not keep earlier content.
            g.Clear(!c.IsEmpty ? c : Color.Transparent);

            RenderElements(g, tile, _elements);

            TemplatePaintEventArgs e = new TemplatePaintEventArgs(
                g, new Rectangle(0, 0, tile.Width, tile.Height), tile);
            OnPaint(e);
        }

        /// <summary>
        /// Composes a finished slide bitmap with the topmost elements drawn over it.
        /// </summary>
        internal void RenderBitmap1(Graphics g, Tile tile, Bitmap slideBmp)
        {
            g.Clear(Color.Transparent);
            g.DrawImage(slideBmp, 0, 0, new Rectangle(0, 0, tile.Width, tile.Height), GraphicsUnit.Pixel);

            RenderElements(g, tile, _topmostElements);
        }

        /// <summary>
        /// Draws one frame of a transition between two rendered slide bitmaps. Both bitmaps are
        /// read from (0, 0) with the tile's size, so they are expected to be at least that large.
        /// </summary>
        internal void RenderBitmap2(Graphics g, Tile tile, Bitmap slideOld, Bitmap slideNew, SlideTransition transition, double k)
        {
            g.Clear(Color.Transparent);

            int cx = tile.Width;
            int cy = tile.Height;

            // The switch uses the direction adjusted for right-to-left tiles, but the fade test
            // below uses the unadjusted value, so a Fade transition must stay Fade after
            // adjustment.
            SlideTransition adjusted = Util.AdjustRtl(transition, tile.Rtl);

            switch (adjusted)
            {
                // For a fade the old slide is drawn fully here, and the new slide is blended over
                // it after the switch.
                case SlideTransition.Fade:
                    g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                    break;
                case SlideTransition.PushFromBottom:
                    {
                        // k is the transition progress; k1 is how many pixel rows of the new slide
                        // are visible. For example, k = 0.25 and cy = 100 give k1 = 25: the old
                        // slide is drawn shifted up by 25 rows and the new slide fills the bottom
                        // 25 rows.
                        int k1 = (int)(k * cy + .5);
                        // At the ends of the range only one bitmap is drawn, so no zero-height
                        // source rectangle is passed to DrawImage.
                        if (k1 == 0)
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else if (k1 == cy)
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, k1, cx, cy - k1), GraphicsUnit.Pixel);
                            g.DrawImage(slideNew, 0, cy - k1, new Rectangle(0, 0, cx, k1), GraphicsUnit.Pixel);
                        }
                    }
                    break;
                case SlideTransition.PushFromTop:
                    {
                        // Same rounding as PushFromBottom; here the new slide enters from the top,
                        // so its bottom k1 rows are drawn at the top and the old slide is shifted
                        // down by k1.
                        int k1 = (int)(k * cy + .5);
                        if (k1 == 0)
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else if (k1 == cy)
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, cy - k1, cx, k1), GraphicsUnit.Pixel);
                            g.DrawImage(slideOld, 0, k1, new Rectangle(0, 0, cx, cy - k1), GraphicsUnit.Pixel);
                        }
                    }
                    break;
                case SlideTransition.PushFromLeft:
                    {
                        // Horizontal push uses the tile width. For example, k = 0.5 and cx = 150
                        // give k1 = (int)75.5 = 75 columns of the new slide.
                        int k1 = (int)(k * cx + .5);
                        if (k1 == 0)
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else if (k1 == cx)
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else
                        {
                            // The new slide's rightmost k1 columns appear at the left edge while
                            // the old slide moves right by k1.
                            g.DrawImage(slideNew, 0, 0, new Rectangle(cx - k1, 0, k1, cy), GraphicsUnit.Pixel);
                            g.DrawImage(slideOld, k1, 0, new Rectangle(0, 0, cx - k1, cy), GraphicsUnit.Pixel);
                        }
                    }
                    break;
                case SlideTransition.PushFromRight:
                    {
                        // Here the old slide moves left: its columns from k1 onward are drawn at x
                        // = 0 and the new slide's first k1 columns fill the right edge.
                        int k1 = (int)(k * cx + .5);
                        if (k1 == 0)
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else if (k1 == cx)
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, cx, cy), GraphicsUnit.Pixel);
                        }
                        else
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(k1, 0, cx - k1, cy), GraphicsUnit.Pixel);
                            g.DrawImage(slideNew, cx - k1, 0, new Rectangle(0, 0, k1, cy), GraphicsUnit.Pixel);
                        }
                    }
                    break;
            }

            // The new slide is drawn with its alpha scaled by k, so k = 0 shows only the old slide
            // and k = 1 shows the new slide opaque. For example, k = 0.3 draws the new slide at
            // 30% opacity over the old one.
            if (transition == SlideTransition.Fade)
            {
                // The matrix is built once and kept; later calls only change the alpha scale in
                // Matrix33, so one template holds a single shared matrix across fades.
                if (_colorMatrix == null)
                {
                    float[][] matrix = new float[][]{
                    new float[]{1, 0, 0, 0, 0},
                    new float[]{0, 1, 0, 0, 0},
                    new float[]{0, 0, 1, 0, 0},
                    new float[]{0, 0, 0, (float)k, 0},
                    new float[]{0, 0, 0, 0, 1}
                    };
                    _colorMatrix = new ColorMatrix(matrix);
                }
                else
                {
                    _colorMatrix.Matrix33 = (float)k;
                }
                // ImageAttributes is created per call and disposed right after drawing; it is not
                // disposed if DrawImage throws.
                ImageAttributes ia = new ImageAttributes();
                ia.SetColorMatrix(_colorMatrix);
                g.DrawImage(slideNew, new Rectangle(0, 0, cx, cy),
                    0, 0, cx, cy, GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }

            // Topmost elements are drawn last so they stay above both slides during a transition.
            RenderElements(g, tile, _topmostElements);
        }
        
        /// <summary>
        /// Lays out and draws elements in collection order. Docked panels consume space from the
        /// padded rectangle r, so the order of docked panels in the collection decides which edges
        /// they take; other elements are laid out against the full tile rectangle and the padding.
        /// </summary>
        void RenderElements(Graphics g, Tile tile, ElementCollection elements)
        {
            // The padding is mirrored for right-to-left tiles before it is applied.
            Padding padding = Util.AdjustRtl(Padding, tile.Rtl);

            Rectangle r1 = new Rectangle(0, 0, tile.Width, tile.Height);
            Rectangle r = r1;
            r.X += padding.Left;
            r.Width -= padding.Horizontal;
            r.Y += padding.Top;
            r.Height -= padding.Vertical;
            foreach (BaseElement el in elements)
            {
                PanelElement pel = el as PanelElement;
                if (pel != null && pel.Dock != DockStyle.None)
                {
                    pel.LayoutDocked(g, tile, ref r);
                }
                else
                {
                    el.Layout(g, tile, r1, padding);
                }
                // Elements whose layout left them with zero or negative size are skipped, not
                // rendered.
                if (el.Width > 0 && el.Height > 0)
                {
                    el.Render(g, tile);
                }
            }
        }

        /// <summary>
        /// Resolves the background color from the selector. Default defers to the tile, Unbound
        /// uses this template's BackColor, and BackColor1 to BackColor5 read that tile property.
        /// </summary>
        private Color GetBackColor(Tile tile)
        {
            switch (this.BackColorSelector)
            {
                case C1Tile.BackColorSelector.Default:
                    return tile.GetBackColor();
                case C1Tile.BackColorSelector.Unbound:
                    return BackColor;
                case C1Tile.BackColorSelector.BackColor1:
                    return tile.BackColor1;
                case C1Tile.BackColorSelector.BackColor2:
                    return tile.BackColor2;
                case C1Tile.BackColorSelector.BackColor3:
                    return tile.BackColor3;
                case C1Tile.BackColorSelector.BackColor4:
                    return tile.BackColor4;
                case C1Tile.BackColorSelector.BackColor5:
                    return tile.BackColor5;
            }
            // Any selector value not listed above yields magenta.
            return Color.Magenta;
        }
        #endregion

        //----------------------------------------------------------------------------
        #region ** ICloneable

        /// <summary>
        /// Clones this template.
        /// </summary>
        /// <returns>A template that is an exact copy of this template.</returns>
        protected virtual Template CloneTemplate()
        {
            // The copy has no control, no name and no site, and it is never the default template.
            // Elements and slides are cloned so the copy shares no elements with this template.
            Template r = new Template();
            r._description = _description;
            r._enabled = _enabled;
            r._enabledSelector = _enabledSelector;
            r._backColor = _backColor;
            r._backColorSelector = _backColorSelector;
            // Fields are assigned directly so the copy does not try to refresh any tiles.
            r._padding = _padding;
            r._defaultHorizontalSize = _defaultHorizontalSize;
            r._defaultVerticalSize = _defaultVerticalSize;
            foreach (BaseElement be in _elements)
            {
                r._elements.Add((BaseElement)be.Clone());
            }
            foreach (BaseElement be in _topmostElements)
            {
                r._topmostElements.Add((BaseElement)be.Clone());
            }
            foreach (Slide s in _slides)
            {
                r._slides.Add((Slide)s.Clone());
            }
            return r;
        }

        /// <summary>
        /// Creates a copy of this template.
        /// </summary>
        /// <returns>A template that is an exact copy of this template.</returns>
        public object Clone()
        {
            return CloneTemplate();
        }
        #endregion

        //----------------------------------------------------------------------------
        #region ** IElementCollectionOwner

        Template IElementCollectionOwner.GetTemplate()
        {
            return this;
        }

        ElementCollection IElementCollectionOwner.GetElements()
        {
            return _elements;
        }

        void IElementCollectionOwner.Invalidate()
        {
            Invalidate();
        }
        #endregion    
    }
}
