/*
 * Lays out and paints a rectangular container of child tile elements (text, images and nested
 * panels), and saves, loads and clones its settings as XML. Layout has two entry points:
 * DrawElement for a panel in the normal flow and LayoutDocked for a panel docked to an edge of its
 * parent's free area. Both sort children with ProcessDeviation into a flow list and a "deviated"
 * list. They measure the flow list with GetOccupiedSize, turn the leftover space into a smaller
 * size or extra padding, and measure again with that padding set. DoDeviation then places the
 * deviated children. During layout the inherited Column, Row, ColumnSpan and RowSpan hold width,
 * height, X and Y of the panel's rectangle, and DefaultValues later fills that rectangle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents an element that is an interior panel that can be contained within 
    /// the C1Tile object.
    /// </summary>
    [DefaultProperty("Children")]
    public class PanelElement : BaseElement, ISlideHost
    {
        #region Fields

        /// <summary>
        /// Child elements in layout order; the same instance is exposed through Children and
        /// ISlideHost.GetElements.
        /// </summary>
        private ElementCollection _elements;
        private LayoutOrientation _orientation;
        /// <summary>
        /// Starts as TileLayout.EmptyPadding, the value ShouldSerializePadding and ResetPadding
        /// treat as the default.
        /// </summary>
        private Padding _padding = TileLayout.EmptyPadding;
        /// <summary>
        /// Gap in pixels between neighbouring flow children; 5 matches the DefaultValue attribute
        /// and the XML read and write defaults.
        /// </summary>
        private int _childSpacing = 5;
        /// <summary>
        /// Color.Empty means "no fill": DefaultValues skips painting and ShouldSerializeBackColor
        /// skips persisting.
        /// </summary>
        private Color _backColor = Color.Empty;
        /// <summary>
        /// While Unbound, _backColor is the fill colour; otherwise GetBackColor reads a colour from
        /// the owning tile.
        /// </summary>
        private BackColorSelector _backColorSelector = BackColorSelector.Unbound;
        private DockStyle _dock = DockStyle.None;
        /// <summary>
        /// Only used while _visibleSelector is Unbound; GetVisible otherwise asks the tile.
        /// </summary>
        private bool _visible = true;
        /// <summary>
        /// Selects which integer of the owning tile decides visibility (non-zero means visible);
        /// Unbound falls back to _visible.
        /// </summary>
        private IntValueSelector _visibleSelector = IntValueSelector.Unbound;

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelElement"/> class.
        /// </summary>
        public PanelElement()
            : base()
        {
            _elements = new ElementCollection(this);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used, releasing the unmanaged resources.
        /// </summary>
        /// <param name="disposing">Release managed resources?</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, and only then are the children cleared with
            // Clear(true), the same call ReadCustomXml uses before it reloads children.
            base.Dispose(disposing);

            if (disposing)
            {
                _elements.Clear(true);
            }
        }

        #endregion

        #region XML persistence

        internal override string GetXmlElementName()
        {
            // Tag name under which this element is written, so the reader can recognise a panel.
            return "panelElement";
        }

        internal override void ReadSettings(XmlNode node)
        {
            // Each attribute that is absent is set back to its default, so reading into an element
            // that already holds values leaves none of the old settings behind.
            base.ReadSettings(node);
            
            Visible = XmlUtil.Read(node, "visible", true);
            // Selector names must match the enum member names written by WriteSettings; Enum.Parse
            // throws on any other text.
            string visibleSelector = XmlUtil.Read(node, "visibleSelector", string.Empty);
            if (visibleSelector.Length > 0)
                VisibleSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), visibleSelector);
            else
                VisibleSelector = IntValueSelector.Unbound;

            string orientationStr = XmlUtil.Read(node, "orientation", string.Empty);
            if (orientationStr.Length > 0)
                Orientation = (LayoutOrientation)Enum.Parse(typeof(LayoutOrientation), orientationStr);
            else
                Orientation = LayoutOrientation.Horizontal;

            // Goes through the ChildSpacing setter, so a stored value outside 0..10000 reaches the
            // range check there.
            ChildSpacing = XmlUtil.Read(node, "childSpacing", 5);
            
            // The colour string format belongs to TileHelpers.StringToColor and must match
            // TileHelpers.ColorToString in WriteSettings.
            string color = XmlUtil.Read(node, "backColor", string.Empty);
            if (color.Length > 0)
                BackColor = TileHelpers.StringToColor(color);
            else
                ResetBackColor();

            string backColorSelector = XmlUtil.Read(node, "backColorSelector", string.Empty);
            if (backColorSelector.Length > 0)
                this.BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), backColorSelector);
            else
                this.BackColorSelector = BackColorSelector.Unbound;

            // Padding is parsed with the invariant culture so text written on one machine reads
            // the same on another; WriteSettings formats it the same way.
            string padding = XmlUtil.Read(node, "padding", string.Empty);
            if (padding.Length > 0)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
                Padding = (Padding)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, padding);
            }
            else
                ResetPadding();
            // The dock name is parsed like the selectors; an absent attribute means
            // DockStyle.None.
            string dockStr = XmlUtil.Read(node, "dock", string.Empty);
            if (dockStr.Length > 0)
                Dock = (DockStyle)Enum.Parse(typeof(DockStyle), dockStr);
            else
                Dock = DockStyle.None;
        }

        internal override void ReadCustomXml(XmlNode node)
        {
            base.ReadCustomXml(node);

            // Existing children are cleared first, so reading the same node twice replaces the
            // children instead of appending them.
            Children.Clear(true);
            TileHelpers.LoadElements(node, Children, "children");
        }

        internal override void WriteSettings(XmlWriter xmlWriter)
        {
            base.WriteSettings(xmlWriter);

            // Non-default values are written as attributes; the defaults passed here (true, 5)
            // must match those in ReadSettings, which also supplies them when an attribute is
            // missing.
            XmlUtil.Write(xmlWriter, "visible", Visible, true);
            if (VisibleSelector != IntValueSelector.Unbound)
                xmlWriter.WriteAttributeString("visibleSelector", VisibleSelector.ToString());

            if (Orientation != LayoutOrientation.Horizontal)
                xmlWriter.WriteAttributeString("orientation", Orientation.ToString());

            XmlUtil.Write(xmlWriter, "childSpacing", ChildSpacing, 5);

            // An empty colour is not written, and ReadSettings turns a missing backColor back into
            // Color.Empty.
            if (ShouldSerializeBackColor())
                xmlWriter.WriteAttributeString("backColor", TileHelpers.ColorToString(BackColor));

            if (BackColorSelector != BackColorSelector.Unbound)
                xmlWriter.WriteAttributeString("backColorSelector", this.BackColorSelector.ToString());

            if (ShouldSerializePadding())
            {
                // Invariant culture keeps the separators fixed so ReadSettings can parse the text
                // back.
                string paddingText = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(
                    null, System.Globalization.CultureInfo.InvariantCulture, Padding);
                xmlWriter.WriteAttributeString("padding", paddingText);
            }
            if (Dock != DockStyle.None)
                xmlWriter.WriteAttributeString("dock", Dock.ToString());
        }

        internal override void WriteCustomXml(XmlWriter xmlWriter)
        {
            base.WriteCustomXml(xmlWriter);

            // The children element is written only when there is at least one child; on reading,
            // its absence simply leaves the cleared collection empty.
            if (ShouldSerializeChildren())
            {
                xmlWriter.WriteStartElement("children");
                foreach (BaseElement element in Children)
                    element.WriteXml(xmlWriter);
                xmlWriter.WriteEndElement();
            }
        }

        #endregion

        #region Cloning

        /// <summary>
        /// Creates an instance of the <see cref="PanelElement"/> class.
        /// </summary>
        /// <returns>An instance of the <see cref="PanelElement"/> class.</returns>
        protected override BaseElement CreateInstance()
        {
            return new PanelElement();
        }

        /// <summary>
        /// Copies the settings from the specified instance to the current instance.
        /// </summary>
        /// <param name="element">The instance to copy settings from.</param>
        protected override void CopySettingsFrom(BaseElement element)
        {
            base.CopySettingsFrom(element);
            // The cast throws InvalidCastException if the source is not a PanelElement.
            PanelElement panelElement = (PanelElement)element;
            // Fields are copied directly, not through the setters, so no NotifyChanged is raised
            // and the ChildSpacing range check is skipped.
            _padding = panelElement._padding;
            _orientation = panelElement._orientation;
            _childSpacing = panelElement._childSpacing;
            _backColor = panelElement._backColor;
            _backColorSelector = panelElement._backColorSelector;
            _dock = panelElement._dock;
            _visible = panelElement._visible;
            _visibleSelector = panelElement._visibleSelector;
            // Each child is cloned and appended in order; on an instance from CreateInstance the
            // collection starts empty, so the result holds exactly the copies.
            foreach (BaseElement b in panelElement._elements)
                _elements.Add((BaseElement)b.Clone());
        }

        #endregion

        #region ISlideHost

        Template ISlideHost.GetTemplate()
        {
            // A panel has no template of its own; it forwards to its Host and returns null while
            // it has none.
            if (Host != null)
                return Host.GetTemplate();
            return null;
        }

        ElementCollection ISlideHost.GetElements()
        {
            // Returns the live collection, not a copy, so changes made through the interface show
            // up in Children.
            return _elements;
        }

        void ISlideHost.PerformInvalidate()
        {
            // A change in a child repaints only if the panel can be seen: Visible is true, or a
            // bound selector may make it visible at draw time.
            if (_visible || _visibleSelector != IntValueSelector.Unbound)
                NotifyChanged();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether the panel element is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("PanelElement.Visible", "Indicates whether the panel element is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    // While a selector is bound, GetVisible ignores _visible, so the new value is
                    // stored without a repaint.
                    if (_visibleSelector == IntValueSelector.Unbound)
                        NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selector that specifies which property of a <see cref="Tile"/> 
        /// is checked to determine whether the panel is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("PanelElement.VisibleSelector", "Specifies which property of a Tile is checked to determine whether the panel is visible.")]
        [DefaultValue(IntValueSelector.Unbound)]
        public IntValueSelector VisibleSelector
        {
            get { return _visibleSelector; }
            set
            {
                if (_visibleSelector != value)
                {
                    _visibleSelector = value;
                    // Changing the selector always repaints, because it changes where visibility
                    // comes from.
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets a collection of child elements contained in this panel element.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("PanelElement.Children", "The collection of child elements contained in this panel element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(ElementCollectionEditor), typeof(UITypeEditor))]
        public ElementCollection Children
        {
            get { return _elements; }
        }

        /// <summary>
        /// A value indicating whether the <see cref="Children"/> property should be persisted.
        /// </summary>
        /// <returns><c>true</c> if the property should be persisted; <c>false</c> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeChildren()
        {
            // An empty collection is not persisted by the designer, matching WriteCustomXml.
            return _elements.Count > 0;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the child elements are arranged horizontally
        /// or vertically.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.Orientation", "Indicates whether the child elements are arranged horizontally or vertically.")]
        [DefaultValue(LayoutOrientation.Horizontal)]
        public LayoutOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount of space between child elements.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.ChildSpacing", "Specifies the amount of space between child elements.")]
        [DefaultValue(5)]
        public int ChildSpacing
        {
            get { return _childSpacing; }
            set
            {
                // Values below 0 or above 10000 are passed to the TileHelpers throw helpers before
                // the field is touched.
                if (value < 0) TileHelpers.ThrowMustBeGreaterOrEqual("ChildSpacing", value, 0);

                if (value > 10000) TileHelpers.ThrowMustBeLessOrEqual("ChildSpacing", value, 10000);

                if (_childSpacing != value)
                {
                    _childSpacing = value;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a background color value.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("PanelElement.BackColor", "Specifies the background color of the panel element.")]
        [Localizable(true)]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    // As with Visible, a bound selector means this colour is not used for drawing,
                    // so no repaint is requested.
                    if (_backColorSelector == BackColorSelector.Unbound)
                        NotifyChanged();
                }
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="BackColor"/> property should be persisted.
        /// </summary>
        /// <returns><c>true</c> if the property should be persisted; <c>false</c> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            // Color.Empty is the default and is never persisted.
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property back to its default value.
        /// </summary>
        public void ResetBackColor()
        {
            // Goes through the setter, so the reset repaints only when the colour actually changes
            // and the selector is Unbound.
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the selector that specifies which property of a <see cref="Tile"/> object behaves 
        /// as the source of background color.
        /// </summary> 
        [C1Category("Appearance")]
        [C1Description("PanelElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        [DefaultValue(BackColorSelector.Unbound)]
        public BackColorSelector BackColorSelector
        {
            get { return _backColorSelector; }
            set 
            {
                if (_backColorSelector != value)
                {
                    _backColorSelector = value;
                    // Always repaints, since the fill now comes from a different source.
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the interior spacing of the panel element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.Padding", "The interior spacing of the panel element.")]
        [Localizable(true)]
        public Padding Padding
        {
            get { return _padding; }
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// Initializes the <see cref="Padding"/> property without invalidating
        /// the control.
        /// </summary>
        /// <param name="padding"></param>
        internal void SetPaddingSilently(Padding padding)
        {
            // Writes the field without NotifyChanged; layout uses it to swap in temporary padding
            // during a draw without requesting another repaint.
            _padding = padding;
        }

        /// <summary>
        /// A value indicating whether the <see cref="Padding"/> property should be persisted.
        /// </summary>
        /// <returns><c>true</c> if the property should be persisted; <c>false</c> otherwise.</returns>
        protected bool ShouldSerializePadding()
        {
            // Compared with TileLayout.EmptyPadding, the field's initial value.
            return this.Padding != TileLayout.EmptyPadding;
        }

        /// <summary>
        /// Resets the <see cref="Padding"/> property back to its default value.
        /// </summary>
        public void ResetPadding()
        {
            // Uses the setter, so a reset to the same value raises no notification.
            this.Padding = TileLayout.EmptyPadding;
        }

        /// <summary>
        /// Gets or sets a value indicating which panel borders are docked to its parent element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("PanelElement.Dock", "Specifies which panel borders are docked to its parent element.")]
        [DefaultValue(DockStyle.None)]
        public DockStyle Dock
        {
            get { return _dock; }
            set
            {
                if (_dock != value)
                {
                    _dock = value;
                    // Docking only changes how LayoutDocked and DoDeviation place the panel; any
                    // change repaints.
                    NotifyChanged();
                }
            }
        }

        #endregion

        #region Internal

        internal override void ApplyScale(float dx)
        {
            base.ApplyScale(dx);

            // Padding's sides are properties and cannot be passed by ref, so they are copied to
            // locals, scaled and rebuilt into a new Padding.
            int left = _padding.Left;
            int right = _padding.Right;
            int top = _padding.Top;
            int bottom = _padding.Bottom;
            TileHelpers.ScaleInPlace(dx, ref left);
            TileHelpers.ScaleInPlace(dx, ref right);
            TileHelpers.ScaleInPlace(dx, ref top);
            TileHelpers.ScaleInPlace(dx, ref bottom);
            _padding = new Padding(left, top, right, bottom);

            // The field is scaled directly, so the result is not checked against the 0..10000
            // range of the ChildSpacing setter.
            TileHelpers.ScaleInPlace(dx, ref _childSpacing);

            // Children are scaled by the same factor, which recurses through nested panels.
            foreach (BaseElement element in _elements)
                element.ApplyScale(dx);
        }

        internal void RefreshImages()
        {
            // Walks the whole subtree: each ImageElement gets NotifyChanged and each nested panel
            // recurses; other children are left alone.
            foreach (BaseElement be in _elements)
            {
                ImageElement e = be as ImageElement;
                if (e != null)
                {
                    e.NotifyChanged();
                }
                else // PanelElement
                {
                    PanelElement panelElement = be as PanelElement;
                    if (panelElement != null)
                        panelElement.RefreshImages();
                }
            }
        }

        internal override void DefaultValues(Graphics g, Tile owner)
        {
            // Paints the background into the rectangle the last layout pass stored in ColumnSpan,
            // RowSpan, Column and Row (X, Y, width, height).
            Color color = GetBackColor(owner);
            if (!color.IsEmpty)
            {
                Brush brush = new SolidBrush(color);
                // Argument order is x, y, width, height, matching how layout fills these four
                // properties.
                g.FillRectangle(brush, ColumnSpan, RowSpan, Column, Row);
                brush.Dispose();
            }

            foreach (BaseElement element in _elements)
            {
                // Children that layout collapsed to zero width or height are skipped, so hidden or
                // empty elements paint nothing.
                if (element.Column > 0 && element.Row > 0)
                    element.DefaultValues(g, owner);
            }
        }

        internal void LayoutDocked(Graphics g, Tile owner, ref Rectangle client)
        {
            // A hidden panel or an empty client area collapses the panel to zero size and leaves
            // client untouched, so later docked siblings get all of it.
            if (client.Width <= 0 || client.Height <= 0 || !GetVisible(owner))
            {
                Column = 0;
                Row = 0;
                return;
            }

            // list holds children laid out in sequence; deviated holds images and docked panels
            // that are placed afterwards by DoDeviation.
            List<BaseElement> list = new List<BaseElement>();
            List<BaseElement> deviated = new List<BaseElement>();
            ProcessDeviation(owner, list, deviated);
            bool fillHorz = false;
            bool fillVert = false;

            // The panel starts by covering the whole client rectangle; the dock cases below narrow
            // it along one axis.
            Column = client.Width;
            Row = client.Height;
            ColumnSpan = client.X;
            RowSpan = client.Y;

            DockStyle dock = Dock;
            // In group layout, Left and Right are swapped, mirroring the horizontal docking as
            // elsewhere in this file when rtl is true.
            if (owner.IsInGroupLayout)
            {
                if (dock == DockStyle.Left)
                    dock = DockStyle.Right;
                else if (dock == DockStyle.Right)
                    dock = DockStyle.Left;
            }
            switch (dock)
            {
                case DockStyle.Left:
                    // With a fixed width, the panel takes that width but never more than the
                    // client offers, and stays at the left edge.
                    if (FixedWidth > 0)
                    {
                        Column = Math.Min(Column, FixedWidth);
                    }
                    else
                    {
                        // Without a fixed width, the width comes from the content; with no flow
                        // children there is none, so the panel collapses to zero width, client is
                        // not reduced, and deviated children are not placed.
                        if (list.Count == 0)
                        {
                            Column = 0;
                            return;
                        }
                        fillHorz = true;
                    }
                    break;
                case DockStyle.Right:
                    if (FixedWidth > 0)
                    {
                        // The panel is moved to the right edge: for client X 10, width 100 and
                        // FixedWidth 30, ColumnSpan goes 10 to 110, Column becomes 30, and
                        // ColumnSpan ends at 80.
                        ColumnSpan += Column;
                        Column = Math.Min(Column, FixedWidth);
                        ColumnSpan -= Column;
                    }
                    else
                    {
                        if (list.Count == 0)
                        {
                            Column = 0;
                            return;
                        }
                        fillHorz = true;
                    }
                    break;
                // Top and Bottom mirror Left and Right on the vertical axis using FixedHeight, Row
                // and RowSpan; Fill and None change nothing here.
                case DockStyle.Top:
                    if (FixedHeight > 0)
                    {
                        Row = Math.Min(Row, FixedHeight);
                    }
                    else
                    {
                        if (list.Count == 0)
                        {
                            Row = 0;
                            return;
                        }
                        fillVert = true;
                    }
                    break;
                case DockStyle.Bottom:
                    if (FixedHeight > 0)
                    {
                        // Same right-edge step on the vertical axis: the panel ends flush with the
                        // bottom of client.
                        RowSpan += Row;
                        Row = Math.Min(Row, FixedHeight);
                        RowSpan -= Row;
                    }
                    else
                    {
                        if (list.Count == 0)
                        {
                            Row = 0;
                            return;
                        }
                        fillVert = true;
                    }
                    break;
            }
            // Rectangle(x, y, width, height) built from the panel's current position and size.
            Rectangle r = new Rectangle(ColumnSpan, RowSpan, Column, Row);
            // First pass: flow children are laid out inside r with the real padding, and the space
            // they left unused comes back as size.
            Size size = GetOccupiedSize(g, owner, r, list);
            if (size.Width > 0 || size.Height > 0)
            {
                Padding padding = Padding;
                Padding oldPadding = padding;
                // Leftover width either shrinks a content-sized panel or, for a fixed-size panel,
                // becomes extra padding that aligns the content.
                if (size.Width > 0)
                {
                    if (fillHorz)
                    {
                        // For a Right dock the left edge moves right by the amount removed, so the
                        // panel stays flush with the right edge.
                        Column -= size.Width;
                        if (dock == DockStyle.Right)
                        {
                            ColumnSpan += size.Width;
                        }
                    }
                    else
                    {
                        // AlignmentOfContents decides where the leftover goes: a left alignment
                        // pads on the right, a right alignment on the left, and a centre alignment
                        // on both sides.
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.BottomLeft:
                                padding.Right += size.Width;
                                break;
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.BottomCenter:
                                // Odd leftovers give the extra pixel to the right: 41 spare pixels
                                // become 20 on the left and 21 on the right.
                                padding.Left += size.Width / 2;
                                padding.Right += size.Width - size.Width / 2;
                                break;
                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight:
                                padding.Left += size.Width;
                                break;
                        }
                    }
                }
                // The vertical leftover follows the same rule: it shrinks a content-sized Top or
                // Bottom panel, otherwise it becomes top and bottom padding by alignment.
                if (size.Height > 0)
                {
                    if (fillVert)
                    {
                        Row -= size.Height;
                        if (dock == DockStyle.Bottom)
                        {
                            RowSpan += size.Height;
                        }
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.TopRight:
                                padding.Bottom += size.Height;
                                break;
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.MiddleRight:
                                padding.Top += size.Height / 2;
                                padding.Bottom += size.Height - size.Height / 2;
                                break;
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.BottomCenter:
                            case ContentAlignment.BottomRight:
                                padding.Top += size.Height;
                                break;
                        }
                    }
                }

                // Rebuilt because the size or position may have changed above; DoDeviation also
                // uses this final rectangle.
                r = new Rectangle(ColumnSpan, RowSpan, Column, Row);

                // Second pass with the adjusted padding moves the children into place; the
                // original padding is restored straight after, and SetPaddingSilently avoids a
                // repaint request and keeps the stored Padding unchanged.
                SetPaddingSilently(padding);
                GetOccupiedSize(g, owner, r, list);
                SetPaddingSilently(oldPadding);
            }
            // The space the panel took is removed from the shared client rectangle, so the next
            // docked sibling is laid out in what remains.
            switch (dock)
            {
                case DockStyle.Left:
                    client.Width -= Column;
                    client.X += Column;
                    break;
                case DockStyle.Right:
                    client.Width -= Column;
                    break;
                case DockStyle.Top:
                    client.Height -= Row;
                    client.Y += Row;
                    break;
                case DockStyle.Bottom:
                    client.Height -= Row;
                    break;
            }
            // Deviated children are placed last, inside the panel's final rectangle.
            DoDeviation(g, owner, r, deviated);
        }

        internal override void DrawElement(Graphics g, Tile owner, Rectangle client, Padding parentPadding)
        {
            // Hidden or zero-area input collapses the panel so parents and DefaultValues treat it
            // as absent.
            if (client.Width <= 0 || client.Height <= 0 || !GetVisible(owner))
            {
                Column = 0;
                Row = 0;
                return;
            }

            // Fixed sizes are the starting point; zero in either means that axis fills the client
            // area and then shrinks to the content.
            Column = FixedWidth;
            Row = FixedHeight;

            List<BaseElement> list = new List<BaseElement>();
            List<BaseElement> deviated = new List<BaseElement>();
            ProcessDeviation(owner, list, deviated);
            // With no flow children and no fixed size on both axes, nothing can give the panel a
            // size, so it returns without placing deviated children.
            if (list.Count == 0 && (Column == 0 || Row == 0))
                return;

            bool fillHorz = false;
            bool fillVert = false;

            // In group layout the horizontal margin is mirrored, the same rtl flag that
            // GetOccupiedSize and DoDeviation use.
            bool rtl = owner.IsInGroupLayout;
            Padding parentMargin = TileHelpers.MirrorPadding(this.Margin, rtl);
            if (Column > 0)
                TileHelpers.LayoutHorizontally(this, rtl, client, parentPadding);
            else
            {
                // The fill case starts as wide as the client minus this panel's margin and the
                // parent's padding; a result of zero or less leaves nothing to draw.
                ColumnSpan = client.X + parentMargin.Left + parentPadding.Left;
                Column = client.Width - parentMargin.Horizontal - parentPadding.Horizontal;
                if (Column <= 0)
                    return;
                fillHorz = true;
            }
            if (Row > 0)
                TileHelpers.LayoutVertically(this, client, parentPadding);
            else
            {
                RowSpan = client.Y + parentMargin.Top + parentPadding.Top;
                Row = client.Height - parentMargin.Vertical - parentPadding.Vertical;
                if (Row <= 0)
                    return;
                fillVert = true;
            }
            // Rectangle(x, y, width, height) used for the first measuring pass.
            Rectangle r = new Rectangle(ColumnSpan, RowSpan, Column, Row);

            // Same two-pass scheme as LayoutDocked: measure, convert leftover space, then lay out
            // again with temporary padding.
            Size size = GetOccupiedSize(g, owner, r, list);
            if (size.Width > 0 || size.Height > 0)
            {
                Padding padding = Padding;
                Padding oldPadding = padding;
                if (size.Width > 0)
                {
                    if (fillHorz)
                    {
                        // The filled width shrinks to the content, then LayoutHorizontally is
                        // called again so the narrower panel is placed within client.
                        Column -= size.Width;
                        TileHelpers.LayoutHorizontally(this, rtl, client, parentPadding);
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.BottomLeft:
                                padding.Right += size.Width;
                                break;
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.BottomCenter:
                                padding.Left += size.Width / 2;
                                padding.Right += size.Width - size.Width / 2;
                                break;
                            case ContentAlignment.TopRight:
                            case ContentAlignment.MiddleRight:
                            case ContentAlignment.BottomRight:
                                padding.Left += size.Width;
                                break;
                        }
                    }
                }
                if (size.Height > 0)
                {
                    if (fillVert)
                    {
                        Row -= size.Height;
                        TileHelpers.LayoutVertically(this, client, parentPadding);
                    }
                    else
                    {
                        switch (AlignmentOfContents)
                        {
                            case ContentAlignment.TopLeft:
                            case ContentAlignment.TopCenter:
                            case ContentAlignment.TopRight:
                                padding.Bottom += size.Height;
                                break;
                            case ContentAlignment.MiddleLeft:
                            case ContentAlignment.MiddleCenter:
                            case ContentAlignment.MiddleRight:
                                padding.Top += size.Height / 2;
                                padding.Bottom += size.Height - size.Height / 2;
                                break;
                            case ContentAlignment.BottomLeft:
                            case ContentAlignment.BottomCenter:
                            case ContentAlignment.BottomRight:
                                padding.Top += size.Height;
                                break;
                        }
                    }
                }

                r = new Rectangle(ColumnSpan, RowSpan, Column, Row);

                // Temporary padding for the final pass only; the stored value is restored without
                // notification.
                SetPaddingSilently(padding);
                GetOccupiedSize(g, owner, r, list);
                SetPaddingSilently(oldPadding);
            }
            // Deviated images and docked panels are placed inside the final rectangle after the
            // flow children.
            DoDeviation(g, owner, r, deviated);
        }

        #endregion

        #region Private

        /// <summary>
        /// Sorts children into flow (list) and deviated, and sets Column and Row to 0 on each child
        /// that will show nothing, so later size checks skip it; children of any other type go to
        /// neither list and are not laid out here.
        /// </summary>
        private void ProcessDeviation(Tile owner, List<BaseElement> list, List<BaseElement> deviated)
        {
            ElementCollection elements = _elements;
            for (int i = 0; i < elements.Count; i++)
            {
                BaseElement e = elements[i];
                TextElement text = e as TextElement;
                if (text != null)
                {
                    // A text element takes part if it has a fixed size on both axes or has text
                    // for this tile; otherwise it is collapsed.
                    if ((text.FixedWidth > 0 && text.FixedHeight > 0) || text.GetText(owner).Length > 0)
                        list.Add(e);
                    else
                    {
                        e.Column = 0;
                        e.Row = 0;
                    }
                    continue;
                }
                ImageElement imageElement = e as ImageElement;
                if (imageElement != null)
                {
                    ForeImageLayout layout = imageElement.ImageLayout;
                    // ClipNoPadding images are always deviated so DoDeviation places them apart
                    // from the flow children.
                    if (layout == ForeImageLayout.ClipNoPadding)
                    {
                        if (imageElement.GetImage(owner) != null)
                            deviated.Add(e);
                        else
                        {
                            e.Column = 0;
                            e.Row = 0;
                        }
                    }
                    else
                    {
                        bool horzFixed = imageElement.FixedWidth > 0;
                        bool vertFixed = imageElement.FixedHeight > 0;

                        // An image missing a fixed size on either axis needs a real image to
                        // measure, so with no image it is collapsed.
                        if (!horzFixed || !vertFixed)
                        {
                            if (imageElement.GetImage(owner) == null)
                            {
                                e.Column = 0;
                                e.Row = 0;
                                continue;
                            }
                        }
                        // The image stays in the flow when its size along the flow axis is known:
                        // both sizes fixed, no scaling (None), a fixed size along the orientation,
                        // or any fixed size with ScaleInner/ScaleOuter; every other image is
                        // deviated.
                        if (horzFixed && vertFixed || layout == ForeImageLayout.None || (horzFixed && Orientation == LayoutOrientation.Horizontal) || (vertFixed && Orientation == LayoutOrientation.Vertical) || ((horzFixed || vertFixed) && (layout == ForeImageLayout.ScaleInner || layout == ForeImageLayout.ScaleOuter)))
                            list.Add(e);
                        else
                            deviated.Add(e);
                    }
                    continue;
                }
                PanelElement panelElement = e as PanelElement;
                if (panelElement != null)
                {
                    // Hidden nested panels collapse; visible ones flow unless docked, and docked
                    // ones are deviated so DoDeviation hands them to LayoutDocked.
                    if (!panelElement.GetVisible(owner))
                    {
                        e.Column = 0;
                        e.Row = 0;
                    }
                    else if (panelElement.Dock == DockStyle.None)
                        list.Add(e);
                    else
                        deviated.Add(e);
                }
            }
        }

        /// <summary>
        /// Lays out children one after another along Orientation inside r minus this panel's
        /// padding, and returns the unused space: the remaining length along the flow axis and the
        /// cross size minus the largest child on that axis.
        /// </summary>
        private Size GetOccupiedSize(Graphics g, Tile owner, Rectangle r, List<BaseElement> children)
        {
            bool rtl = owner.IsInGroupLayout;
            // Padding is mirrored in group layout, the same rtl flag DrawElement and DoDeviation
            // use.
            Padding orgPadding = TileHelpers.MirrorPadding(Padding, rtl);

            r.Width -= orgPadding.Horizontal;
            r.X += orgPadding.Left;
            r.Height -= orgPadding.Vertical;
            r.Y += orgPadding.Top;
            int spacing;
            // Horizontal flow: each child is drawn at the current left edge and the remaining
            // width shrinks by its width plus margins.
            if (Orientation == LayoutOrientation.Horizontal)
            {
                int maxHeight = 0;
                for (int i = 0; i < children.Count; i++)
                {
                    spacing = ChildSpacing;
                    // The gap goes before every child except the first; in group layout X stays
                    // put and only the width shrinks.
                    if (i > 0)
                    {                        
                        if (!rtl)
                            r.X += spacing;
                        r.Width -= spacing;
                    }
                    BaseElement child = children[i];

                    // Centre and right alignments are forced to left on the same row while
                    // measuring, so each child sits at the start of its slot; the original is
                    // restored straight after drawing.
                    ContentAlignment originalChildAlignment = child.Alignment;
                    switch (originalChildAlignment)
                    {
                        case ContentAlignment.TopCenter:
                        case ContentAlignment.TopRight:
                            child.SetAlignment(ContentAlignment.TopLeft);
                            break;
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.MiddleRight:
                            child.SetAlignment(ContentAlignment.MiddleLeft);
                            break;
                        case ContentAlignment.BottomCenter:
                        case ContentAlignment.BottomRight:
                            child.SetAlignment(ContentAlignment.BottomLeft);
                            break;
                    }

                    // Padding.Empty is passed because r is already inset by this panel's padding.
                    child.DrawElement(g, owner, r, Padding.Empty);

                    child.SetAlignment(originalChildAlignment);

                    // A child that collapsed takes no space, so the gap added before it is given
                    // back.
                    if (child.Column <= 0 || child.Row <= 0)
                    {
                        if (i > 0)
                        {
                            if (!rtl)
                                r.X -= spacing;
                            r.Width += spacing;
                        }
                        continue;
                    }
                    // spacing now means the child's full footprint: its width plus left and right
                    // margins.
                    spacing = child.Column + child.Margin.Horizontal;

                    if(!rtl)
                        r.X += spacing;
                    r.Width -= spacing;

                    ImageElement iElem = child as ImageElement;
                    if (iElem != null)
                    {
                        ForeImageLayout layout = iElem.ImageLayout;
                        // Images that scale to the available height (layout not None, no fixed
                        // height, and not a fixed width with ScaleInner/ScaleOuter) are left out
                        // of maxHeight, so they don't decide the cross size.
                        if (layout != ForeImageLayout.None && child.FixedHeight == 0 && (child.FixedWidth == 0 || layout != ForeImageLayout.ScaleInner && layout != ForeImageLayout.ScaleOuter))
                            continue;
                    }
                    maxHeight = Math.Max(maxHeight, child.Row + child.Margin.Vertical);
                }
                // Example: inner width 100, spacing 5, children 30 and 20 wide with no margins
                // leaves 100 − 30 − 5 − 20 = 45; with inner height 40 and tallest child 12 the
                // result is (45, 28).
                return new Size(r.Width, r.Height - maxHeight);
            }
            // Vertical flow mirrors the horizontal case: children stack downwards, the gap comes
            // before every child but the first, and the widest child sets the cross size.
            int maxWidth = 0;
            for (int i = 0; i < children.Count; i++)
            {
                int spacing2 = ChildSpacing;
                if (i > 0)
                {
                    r.Y += spacing2;
                    r.Height -= spacing2;
                }
                BaseElement child = children[i];

                ContentAlignment originalChildAlignment = child.Alignment;
                // Middle and bottom alignments are forced to the top of the same column while
                // measuring, then restored.
                switch (originalChildAlignment)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        child.SetAlignment(ContentAlignment.TopLeft);
                        break;
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        child.SetAlignment(ContentAlignment.TopCenter);
                        break;
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        child.SetAlignment(ContentAlignment.TopRight);
                        break;
                }

                child.DrawElement(g, owner, r, Padding.Empty);

                child.SetAlignment(originalChildAlignment);

                if (child.Column <= 0 || child.Row <= 0)
                {
                    if (i > 0)
                    {
                        r.Y -= spacing2;
                        r.Height += spacing2;
                    }
                    continue;
                }
                // The child's footprint is its height plus top and bottom margins; unlike the
                // horizontal case, group layout does not change how Y advances.
                spacing2 = child.Row + child.Margin.Vertical;

                r.Y += spacing2;
                r.Height -= spacing2;

                ImageElement iElem = child as ImageElement;
                if (iElem != null)
                {
                    ForeImageLayout layout = iElem.ImageLayout;
                    if (layout != ForeImageLayout.None && child.FixedWidth == 0 && (child.FixedHeight == 0 || layout != ForeImageLayout.ScaleInner && layout != ForeImageLayout.ScaleOuter))
                        continue;
                }
                maxWidth = Math.Max(maxWidth, child.Column + child.Margin.Horizontal);
            }
            // Remaining width is the inner width minus the widest counted child; remaining height
            // is what the stack left unused.
            return new Size(r.Width - maxWidth, r.Height);
        }

        /// <summary>
        /// Places deviated children: docked panels each take a strip of r2, the padded interior,
        /// which shrinks with each docked panel in list order, while other children are drawn into
        /// the whole r with the padding passed as parent padding.
        /// </summary>
        private void DoDeviation(Graphics g, Tile owner, Rectangle r, List<BaseElement> children)
        {
            Padding orgPadding = TileHelpers.MirrorPadding(Padding, owner.IsInGroupLayout);

            // r2 is a copy, so the docked panels use up only this local rectangle and r stays
            // intact for the non-docked children.
            Rectangle r2 = r;
            r2.X += orgPadding.Left;
            r2.Width -= orgPadding.Horizontal;
            r2.Y += orgPadding.Top;
            r2.Height -= orgPadding.Vertical;
            foreach (BaseElement child in children)
            {
                PanelElement panelElement = child as PanelElement;
                // LayoutDocked shrinks r2 by ref, so each later docked panel gets only the space
                // left by the earlier ones.
                if (panelElement != null && panelElement.Dock != DockStyle.None)
                    panelElement.LayoutDocked(g, owner, ref r2);
                else
                    child.DrawElement(g, owner, r, orgPadding);
            }
        }

        /// <summary>
        /// Bound selectors read the matching integer of the owning tile and treat non-zero as
        /// visible; Unbound uses the Visible property.
        /// </summary>
        private bool GetVisible(Tile owner)
        {
            switch(VisibleSelector)
            {
                case IntValueSelector.Default:  return owner.IntValue != 0;
                case IntValueSelector.Unbound:  return Visible;
                case IntValueSelector.IntValue1:  return owner.IntValue1 != 0;
                case IntValueSelector.IntValue2:  return owner.IntValue2 != 0;
                case IntValueSelector.IntValue3:  return owner.IntValue3 != 0;
                case IntValueSelector.IntValue4:  return owner.IntValue4 != 0;
                case IntValueSelector.IntValue5:  return owner.IntValue5 != 0;
                default:  return true;
            }
        }

        /// <summary>
        /// Picks the fill colour: Default asks the tile for its background colour, Unbound uses
        /// BackColor, and BackColor1 to BackColor5 read the tile's numbered colours; an empty
        /// result means DefaultValues paints nothing.
        /// </summary>
        private Color GetBackColor(Tile owner)
        {
            switch (this.BackColorSelector)
            {
                case BackColorSelector.Default: return owner.GetBackColor();
                case BackColorSelector.Unbound: return BackColor;
                case BackColorSelector.BackColor1: return owner.BackColor1;
                case BackColorSelector.BackColor2: return owner.BackColor2;
                case BackColorSelector.BackColor3: return owner.BackColor3;
                case BackColorSelector.BackColor4: return owner.BackColor4;
                case BackColorSelector.BackColor5: return owner.BackColor5;
                default: return Color.Magenta;
            }
        }

        #endregion
    }
}
