/*
 * Wraps a BaseStyle attribute record in a public, property-based view that the grid uses to
 * describe, measure and paint cells. Each property getter reads one attribute from m_style; each
 * setter writes it and then calls OnChanged, which clears IsDefault and raises StyleChanged unless
 * m_fire is off. Styles live in a StyleContext and form a parent chain, and the merge helpers
 * build attribute masks from that chain and copy only the masked attributes into this style. Cell
 * conditions are kept as an ArrayList attribute and are matched first on this style and then up
 * the parent chain. A style read back from XML holds only a name, a parent name and image indexes
 * until Attach resolves them against an owner frame.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.C1TrueDBGrid.Styles;
using C1.Win.C1TrueDBGrid.Styles.Borders;
using System.Collections;
using System.Xml.Serialization;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid {
    /// <summary>
    /// Represents how a <see cref="C1TrueDBGrid"/> control's <see cref="Cell"/> 
    /// is displayed. Settings in a style determine how a
    /// cell is painted and its appearance.  
    /// </summary>
    [
    TypeConverter(typeof(GenericTypeConverter)),
    Editor("C1.Win.C1TrueDBGrid.Design.StyleUITypeEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(UITypeEditor))
    ]
    public class Style : IDisposable {

        /// <summary>
        /// Signature of StyleChanged; the event args carry the AttributeFlags value that changed.
        /// </summary>
        internal delegate void GridStyleEventHandler(object sender, GridStyleEventArgs e);

        /// <summary>
        /// Fixed set of attributes that _consumeAttrs copies, in this order. A bit in a merge mask
        /// that has no entry here is never copied, whatever else the mask holds. Padding is listed
        /// but goes through SetPadding instead of SetAttribute.
        /// </summary>
        private static readonly AttributeFlags[] s_consumedAttributes =
        {
            AttributeFlags.BackColor,
            AttributeFlags.ForeColor,
            AttributeFlags.Opaque,
            AttributeFlags.Font,
            AttributeFlags.Trimming,
            AttributeFlags.WrapText,
            AttributeFlags.Margins,
            AttributeFlags.Padding,
            AttributeFlags.Border,
            AttributeFlags.AlignHorz,
            AttributeFlags.AlignVert,
            AttributeFlags.AlignImage,
            AttributeFlags.Spacing,
            AttributeFlags.BackgroundImage,
            AttributeFlags.ForegroundImage,
            AttributeFlags.ForegroundImagePos,
            AttributeFlags.Locked,
            AttributeFlags.CellCondition,
            AttributeFlags.Alpha,
            AttributeFlags.GammaCorrection,
            AttributeFlags.GradientMode,
            AttributeFlags.BackColor2
        };

        /// <summary>
        /// Owner frame that supplies the flat mode, theme, named styles, style context and image
        /// list. It stays null after the public constructor, and Draw, the image index getters and
        /// _mergeWithNameStyle all read it, so those need an owner to be set first.
        /// </summary>
        internal BaseGrid.Frame m_owner;
        /// <summary>
        /// When true, the Name setter throws instead of renaming.
        /// </summary>
        internal bool _isBuiltIn;
        /// <summary>
        /// Underlying attribute store; every property, merge helper and draw call reads or writes
        /// through it.
        /// </summary>
        internal BaseStyle m_style;
        /// <summary>
        /// Border view over the same BaseStyle as m_style; most constructors subscribe
        /// OnBorderChanged so that border edits surface as a Border change.
        /// </summary>
        private GridBorders m_borders;
        /// <summary>
        /// Background image position in the owner's m_propImages, written by the XML setter and
        /// consumed by Attach; the getter recomputes it from the current image.
        /// </summary>
        private int m_backImg;
        /// <summary>
        /// Foreground image counterpart of m_backImg, with the same read-on-get and store-on-set
        /// behavior.
        /// </summary>
        private int m_foreImg;
        /// <summary>
        /// Set by the first Dispose(bool) call so that the style is removed from its context only
        /// once.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// When false, OnChanged still clears IsDefault but raises no StyleChanged; Clone turns it
        /// off on the copy.
        /// </summary>
        private bool m_fire = true;

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="Style"/> class.
        /// </summary>
        public Style()
        {
            // Standalone style with a fresh BaseStyle and no owner; its borders are not wired to
            // OnBorderChanged, so border edits here raise no StyleChanged.
            m_style = new BaseStyle();
            m_borders = new GridBorders(m_style);
        }

        /// <summary>
        /// Leaves m_style and m_borders null; Clone fills both immediately after calling this.
        /// </summary>
        internal Style(BaseGrid.Frame owner)
        {
            m_owner = owner;
        }

        internal Style(BaseGrid.View v)
        {
        }

        /// <summary>
        /// Wraps an existing BaseStyle rather than creating one, so two Style objects built over
        /// the same BaseStyle share every attribute.
        /// </summary>
        internal Style(BaseStyle s, BaseGrid.Frame owner)
        {
            m_owner = owner;
            m_style = s;
            m_borders = new GridBorders(s);
            m_borders.BorderChanged += new GridBorderEventHandler(OnBorderChanged);
        }

        /// <summary>
        /// Copy constructor: a new unnamed style is added to the source's context, under the
        /// source's parent, with the source passed to AddStyle.
        /// </summary>
        internal Style(Style g)
        {
            m_owner = g.m_owner;
            BaseStyle source = g.m_style;
            StyleContext context = source.GetContext();
            m_style = context.AddStyle(null, source, source.GetParent());
            // The border attribute is set again explicitly when the source holds it locally, so
            // the copy carries the source's border.
            if (source.HasAttribute(AttributeFlags.Border))
                m_style.SetAttribute(AttributeFlags.Border, source.GetAttribute(AttributeFlags.Border));
            m_borders = new GridBorders(m_style);
            m_borders.BorderChanged += new GridBorderEventHandler(OnBorderChanged);
        }

        #endregion

        /// <summary>
        /// Only records the name; Attach is what turns it into a real parent link.
        /// </summary>
        internal void SetParentName(string name)
        {
            m_parent = name;
        }

        /// <summary>
        /// Returns a detached copy: its BaseStyle and borders are cloned and bound to each other,
        /// and m_fire is false, so changes to the clone raise no StyleChanged.
        /// </summary>
        internal Style Clone()
        {
            Style clone = new Style(m_owner);
            clone.m_style = m_style.Clone();
            clone.m_borders = m_borders.Clone(clone.m_style);
            clone.m_fire = false;
            return clone;
        }

        /// <summary>
        /// Creates a child style named s in the parent's context with the parent's BaseStyle as its
        /// parent; the new wrapper shares the parent's owner.
        /// </summary>
        internal static Style AddStyle(string s, Style parent)
        {
            BaseStyle parentStyle = parent.m_style;
            return new Style(parentStyle.GetContext().AddStyle(s, parentStyle), parent.m_owner);
        }

        /// <summary>
        /// Creates a style named s under the same parent as style, so style must have a parent; the
        /// result shares style's owner.
        /// </summary>
        internal static Style AddSibling(string s, Style style)
        {
            return new Style(style.Parent.GetContext().AddStyle(s, style.Parent), style.m_owner);
        }

        /// <summary>
        /// Releases the resources used by the style.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the resources used by the style.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        public virtual void Dispose(bool disposing)
        {
            // A second call does nothing, so the style is not removed from its context twice.
            if (!disposed)
            {
                if (disposing)
                {
                    // The style is removed from its context and the border handler detached; a new
                    // delegate over the same target and method matches the one added, so the -=
                    // takes effect.
                    m_style.GetContext().RemoveStyle(m_style);
                    m_borders.BorderChanged -= new GridBorderEventHandler(OnBorderChanged);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Returns an empty string.
        /// </summary>
        public override string ToString()
        {
            // Always empty, whatever the style's name or attributes.
            return "";
        }

        internal BaseStyle getBaseStyle()
        {
            return m_style;
        }

        internal bool hasAttribute(AttributeFlags a)
        {
            return m_style.HasAttribute(a);
        }

        /// <summary>
        /// Copies only the attributes that other sets locally (its own mask), limited to the
        /// s_consumedAttributes list; attributes other merely inherits are not copied.
        /// </summary>
        internal void setAttributes(Style other)
        {
            _consumeAttrs(other, other.getBaseStyle().GetMask());
        }

        /// <summary>
        /// ORs the local masks of this style and every ancestor except the root, which is the one
        /// style in the chain with no parent. Example: chain A to B to Root gives mask(A) |
        /// mask(B); mask(Root) is ignored. A style with no parent yields 0.
        /// </summary>
        private AttributeFlags _getMask()
        {
            AttributeFlags mask = 0;
            BaseStyle style = m_style;
            while (style != null)
            {
                BaseStyle parent = style.GetParent();
                if (parent != null)
                    mask |= style.GetMask();
                style = parent;
            }
            return mask;
        }

        /// <summary>
        /// For every listed attribute whose bit is in mask, the value is read from other's
        /// BaseStyle and set locally on this style, overwriting any local value. Bits outside
        /// s_consumedAttributes are ignored.
        /// </summary>
        internal void _consumeAttrs(Style other, AttributeFlags mask)
        {
            BaseStyle source = other.m_style;
            foreach (AttributeFlags flag in s_consumedAttributes)
            {
                if ((mask & flag) == 0)
                    continue;
                // Padding is a Margins value with its own accessor pair, so it is copied through
                // GetPadding/SetPadding instead of the generic path.
                if (flag == AttributeFlags.Padding)
                    m_style.SetPadding(source.GetPadding());
                else
                    m_style.SetAttribute(flag, source.GetAttribute(flag));
            }
        }

        /// <summary>
        /// Builds the merge mask from other's local mask. When current is false it also walks
        /// other's chain (root excluded), adding each style's mask and, where the owner has a named
        /// style with the same name, that named style's whole chain mask from _getMask. When
        /// current is true only other's own name is looked up. The attributes in the final mask are
        /// then copied from other.
        /// </summary>
        internal void _mergeWithNameStyle(Style other, bool current)
        {
            AttributeFlags mask = other.m_style.GetMask();
            BaseStyle style = other.m_style;
            if (!current)
            {
                while (style != null)
                {
                    BaseStyle parent = style.GetParent();
                    if (parent != null)
                    {
                        mask |= style.GetMask();
                        // Looks up the owner's named style with the same name as this ancestor;
                        // the named style's own chain may add attributes that other's chain does
                        // not set.
                        Style named = m_owner.m_namedStyles[style.GetName()];
                        if (named != null)
                            mask |= named._getMask();
                    }
                    style = parent;
                }
            }
            else if (style.GetName() != null && m_owner.m_namedStyles[style.GetName()] != null)
            {
                mask |= m_owner.m_namedStyles[style.GetName()]._getMask();
            }
            _consumeAttrs(other, mask);
        }

        /// <summary>
        /// Mask is other's own bits plus every non-root ancestor's bits. With withparents true,
        /// bits already set locally on this style are removed, so local settings survive. Example:
        /// other sets Font and ForeColor and this style sets ForeColor locally; with withparents
        /// only Font is copied, without it both are.
        /// </summary>
        internal void _mergeSpecialized(Style other, bool withparents)
        {
            AttributeFlags mask = other.m_style.GetMask();
            BaseStyle style = other.m_style;
            while (style != null)
            {
                BaseStyle parent = style.GetParent();
                if (parent != null)
                    mask |= style.GetMask();
                style = parent;
            }
            if (withparents)
                mask &= ~m_style.GetMask();
            _consumeAttrs(other, mask);
        }

        /// <summary>
        /// Content rectangle for r, computed by the BaseStyle using its border, padding and related
        /// settings.
        /// </summary>
        internal Rectangle innerRect(Rectangle r)
        {
            return m_style.GetContentRectangle(r);
        }

        /// <summary>
        /// Same as innerRect but passes false to GetContentRectangle, which selects the other
        /// computation mode of that call.
        /// </summary>
        internal Rectangle innerRectNOBDR(Rectangle r)
        {
            return m_style.GetContentRectangle(r, false);
        }

        /// <summary>
        /// Maps the horizontal and vertical alignment pair to a ContentAlignment. Center picks the
        /// centre column, Far the right column, and any other horizontal value the left column.
        /// Example: Far with Center gives MiddleRight. A vertical value other than Top, Center or
        /// Bottom leaves TopLeft whatever the horizontal value.
        /// </summary>
        internal ContentAlignment contentAlignment
        {
            get
            {
                ContentAlignment alignment = ContentAlignment.TopLeft;
                AlignHorzEnum horz = HorizontalAlignment;
                AlignVertEnum vert = VerticalAlignment;
                if (horz == AlignHorzEnum.Center)
                {
                    switch (vert)
                    {
                        case AlignVertEnum.Top:
                            alignment = ContentAlignment.TopCenter;
                            break;
                        case AlignVertEnum.Center:
                            alignment = ContentAlignment.MiddleCenter;
                            break;
                        case AlignVertEnum.Bottom:
                            alignment = ContentAlignment.BottomCenter;
                            break;
                    }
                }
                else if (horz == AlignHorzEnum.Far)
                {
                    switch (vert)
                    {
                        case AlignVertEnum.Top:
                            alignment = ContentAlignment.TopRight;
                            break;
                        case AlignVertEnum.Center:
                            alignment = ContentAlignment.MiddleRight;
                            break;
                        case AlignVertEnum.Bottom:
                            alignment = ContentAlignment.BottomRight;
                            break;
                    }
                }
                else
                {
                    switch (vert)
                    {
                        case AlignVertEnum.Top:
                            alignment = ContentAlignment.TopLeft;
                            break;
                        case AlignVertEnum.Center:
                            alignment = ContentAlignment.MiddleLeft;
                            break;
                        case AlignVertEnum.Bottom:
                            alignment = ContentAlignment.BottomLeft;
                            break;
                    }
                }
                return alignment;
            }
        }

        /// <summary>
        /// Linear search of the CellCondition list for an entry that isEqual reports as the same as
        /// cs; returns its index, or -1 when the list is missing or nothing matches.
        /// </summary>
        private int _findCellCondition(cellCond cs)
        {
            ArrayList cc = null;
            if (m_style.GetAttribute(AttributeFlags.CellCondition) != null)
                cc = (ArrayList)m_style.GetAttribute(AttributeFlags.CellCondition);
            if (cc != null)
            {
                int l = cc.Count;
                for (int x = 0; x < l; x++)
                {
                    if (((cellCond)cc[x]).isEqual(cs))
                        return x;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates and stores an empty list when this style has no local CellCondition attribute,
        /// so later additions land in this style's own list rather than an inherited one.
        /// </summary>
        private void _addCellCondition(cellCond cs)

        {
            int loc;
            ArrayList cc = null;
            if (m_style.HasAttribute(AttributeFlags.CellCondition))
            {
                cc = (ArrayList)m_style.GetAttribute(AttributeFlags.CellCondition);
            }
            else
            {
                cc = new ArrayList();
                m_style.SetAttribute(AttributeFlags.CellCondition, cc);
            }

            // _findCellCondition uses isEqual, so an equal condition is replaced in place and
            // keeps its position; duplicates never accumulate.
            if ((loc = _findCellCondition(cs)) != -1)
            {
                // We already have a condition of that type
                cc[loc] = cs;
            }
            else
            {
                // List order is match order in _match, so an AllCells condition goes to the front
                // and is tried before every status-specific condition; others are appended in
                // insertion order.
                if (cs.status == SellaRexFlag.AllCells)
                    cc.Insert(0, cs);
                else
                    cc.Add(cs);
            }
        }

        /// <summary>
        /// Wraps the status and target style in a plain condition and adds or replaces it.
        /// </summary>
        internal void addStatusCondition(SellaRexFlag status, Style style)
        {
            cellCond c = new cellCond(status, style);
            _addCellCondition(c);
        }

        /// <summary>
        /// Same as addStatusCondition but with a regular-expression condition carrying regExpr.
        /// </summary>
        internal void addRegexCondition(SellaRexFlag status,
                        string regExpr, Style style)
        {
            cellCondRegex c = new cellCondRegex(status, style, regExpr);
            _addCellCondition(c);
        }

        /// <summary>
        /// Tries each condition of this BaseStyle in list order and stops at the first one whose
        /// match succeeds, which also sets result. Only when none matches does it recurse into the
        /// parent, so a child's conditions win over inherited ones. If no style in the chain
        /// matches, it returns false with result null.
        /// </summary>
        private bool _match(out Style result, BaseStyle style,
                SellaRexFlag status, string text)
        {
            result = null;
            if (style.GetAttribute(AttributeFlags.CellCondition) != null)
            {
                ArrayList cc = (ArrayList)style.GetAttribute(AttributeFlags.CellCondition);
                int l = cc.Count;
                for (int x = 0; x < l; x++)
                {
                    if (((cellCond)cc[x]).match(out result, status, text))
                        return true;
                }
            }

            if (style.GetParent() != null)
                return _match(out result, style.GetParent(), status, text);
            return false;
        }


        /// <summary>
        /// Entry point for condition matching, starting at this style's own BaseStyle.
        /// </summary>
        internal bool match(out Style result, SellaRexFlag status, string text)
        {
            return _match(out result, m_style, status, text);
        }

        /// <summary>
        /// Removes every condition whose getType equals ccmask and reports whether any were
        /// removed.
        /// </summary>
        private bool _clearCellConditions(CellCondEnum ccmask)
        {
            ArrayList cc = null;
            if (m_style.GetAttribute(AttributeFlags.CellCondition) != null)
            {
                cc = (ArrayList)m_style.GetAttribute(AttributeFlags.CellCondition);
            }
            if (cc == null)
                return false;

            bool rv = false;

            int n = cc.Count;
            // Walks from Count-1 down to 0, so RemoveAt shifts only entries already visited.
            while (n-- != 0)
            {
                cellCond c = (cellCond)cc[n];
                if (ccmask == c.getType())
                {
                    cc.RemoveAt(n);
                    rv = true;
                }
            }

            // Once the list is empty the attribute itself is removed, so HasAttribute and
            // hasCellCondition stop reporting conditions for this style.
            if (cc.Count == 0)
                m_style.RemoveAttribute(AttributeFlags.CellCondition);

            return rv;
        }

        /// <summary>
        /// AllCells clears every status-type condition in one pass. For any other status a probe
        /// condition with this style is built and the entry that isEqual reports as the same is
        /// removed. Returns true only when something was removed.
        /// </summary>
        internal bool clearStatusCondition(SellaRexFlag status)
        {
            if (status == SellaRexFlag.AllCells)
                return _clearCellConditions(CellCondEnum.CCOND_STATUS);

            cellCond c = new cellCond(status, this);
            int loc;
            if ((loc = _findCellCondition(c)) != -1)
            {
                ArrayList cc = null;
                if (m_style.GetAttribute(AttributeFlags.CellCondition) != null)
                {
                    cc = (ArrayList)m_style.GetAttribute(AttributeFlags.CellCondition);
                }

                cc.RemoveAt(loc);
                return true;
            }
            return false;
        }

        // This one will only clear out the conditions that match
        // both type and expr; a blank expr will match all for 
        // that type
        internal bool clearRegexCondition(SellaRexFlag status, string regExpr)
        {
            ArrayList cc = null;
            if (m_style.GetAttribute(AttributeFlags.CellCondition) != null)
            {
                cc = (ArrayList)m_style.GetAttribute(AttributeFlags.CellCondition);
            }
            if (cc == null)
                return false;

            bool rv = false;

            // With AllCells, a blank expression clears every regex condition. Otherwise every
            // regex condition whose non-empty expression text equals regExpr is removed, whatever
            // its status.
            if (status == SellaRexFlag.AllCells)
            {
                if (regExpr.Length == 0)
                    return _clearCellConditions(CellCondEnum.CCOND_REGEX);

                int n = cc.Count;
                while (n-- != 0)
                {
                    // The as-cast skips plain status conditions, so only regex entries are
                    // compared.
                    cellCondRegex e = cc[n] as cellCondRegex;
                    if (e != null && e.expr_text.Length > 0 &&
                        regExpr.CompareTo(e.expr_text) == 0)
                    {
                        cc.RemoveAt(n);
                        rv = true;
                    }
                }
                return rv;
            }
            // A specific status with a blank expression removes every condition with that status,
            // whether it is a status or a regex condition, since entries are cast to the base type
            // and only status is compared.
            if (regExpr.Length == 0)
            {
                int n = cc.Count;
                while (n-- != 0)
                {
                    cellCond e = (cellCond)cc[n];
                    if (e.status == status)
                    {
                        cc.RemoveAt(n);
                        rv = true;
                    }
                }
                return rv;
            }

            // Specific status with a non-empty expression: a probe regex condition is built and
            // the single equal entry, if any, is removed.
            cellCondRegex c = new cellCondRegex(status, this, regExpr);
            int loc;
            if ((loc = _findCellCondition(c)) != -1)
            {
                cc.RemoveAt(loc);
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when this style or any ancestor holds a CellCondition attribute locally; it does
        /// not look at whether the lists are empty.
        /// </summary>
        private bool _hasCellCondition(BaseStyle style)
        {
            if (style.HasAttribute(AttributeFlags.CellCondition) == true)
                return true;

            if (style.GetParent() != null)
                return _hasCellCondition(style.GetParent());
            return false;
        }

        internal bool hasCellCondition()
        {
            return _hasCellCondition(m_style);
        }

        /// <summary>
        /// The getter returns a shallow copy made by ArrayList.Clone, so adding or removing entries
        /// on it leaves the style's list unchanged while the condition objects stay shared. The
        /// setter stores the given list itself.
        /// </summary>
        internal ArrayList CellCond
        {
            get
            {
                return (ArrayList)((ArrayList)m_style.GetAttribute(
                                       AttributeFlags.CellCondition)).Clone();
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.CellCondition, value);
            }

        }

        /// <summary>
        /// Reads and replaces the BaseStyle parent directly; no StyleChanged is raised.
        /// </summary>
        internal BaseStyle Parent
        {
            get { return m_style.GetParent(); }
            set { m_style.SetParent(value); }
        }

        /// <summary>
        /// Measured by the BaseStyle with null as its last argument.
        /// </summary>
        internal int computeWidth(Graphics g, string text)
        {
            return m_style.GetWidth(g, text, null);
        }

        /// <summary>
        /// Height for the given width, so wrapped text can grow the result.
        /// </summary>
        internal int computeHeight(Graphics g, int wid, string text)
        {
            return m_style.GetHeight(g, wid, text, null);
        }

        /// <summary>
        /// An empty clip rectangle means the themed header is drawn without clipping.
        /// </summary>
        internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed)
        {
            Draw(g, r, s, selected, pressed, new Rectangle(), DrawCellFlags.All);
        }

        internal void Draw(Graphics g, Rectangle r, string s, bool selected, bool pressed, DrawCellFlags flags)
        {
            Draw(g, r, s, selected, pressed, new Rectangle(), flags);
        }

        internal void Draw(Graphics g, Rectangle r, string s,
            bool selected, bool pressed, Rectangle clip)
        {
            Draw(g, r, s, selected, pressed, clip, DrawCellFlags.All);
        }

        /// <summary>
        /// Reads m_owner first, so the style needs an owner frame. The themed path applies only in
        /// System flat mode with XP themes available, a solid background brush, no background image
        /// and an owner theme. The back color must also be the system Control color and the border
        /// must match the default header border. Otherwise the style's own renderer draws the cell.
        /// </summary>
        internal void Draw(Graphics g, Rectangle r, string s,
            bool selected, bool pressed, Rectangle clip, DrawCellFlags flags)
        {

            if (m_owner.m_flatMode == FlatModeEnum.System && Util.C1XpTheme.Available)
            {
                // Selection is turned off in design mode, so the header is drawn Normal or Pressed
                // but never Hot there.
                selected &= !m_owner.isDesignMode();

                Brush backgroundBrush = (Brush)m_style.GetAttribute(AttributeFlags.BackColor);
                Image backgroundImage = (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
                BorderBase border = (BorderBase)m_style.GetAttribute(AttributeFlags.Border);
                if (backgroundBrush is SolidBrush && backgroundImage == null && m_owner._theme != null)
                {
                    Color backColor = ((SolidBrush)backgroundBrush).Color;
                    // The border attribute is dereferenced here, so this path expects the style to
                    // carry one.
                    Margins margins = border.GetMargins();
                    // Recognizes the default header border: flat type, 1 pixel on the right and
                    // bottom, none on the left and top, painted in ControlDark.
                    bool correctBorder = (border.BorderType == BorderTypeEnum.Flat &&
                        margins.Bottom == 1 &&
                        margins.Left == 0 &&
                        margins.Right == 1 &&
                        margins.Top == 0 &&
                        border.GetBrushColor() == SystemColors.ControlDark);
                    if (backColor.IsSystemColor && backColor.IsNamedColor &&
                        backColor.Name == "Control" && correctBorder)
                    {
                        // Pressed takes precedence over selected, and selected maps to the Hot
                        // theme state.
                        Util.ThemeStateEnum state = Util.ThemeStateEnum.Normal;
                        if (pressed)
                            state = Util.ThemeStateEnum.Pressed;
                        else if (selected)
                            state = Util.ThemeStateEnum.Hot;
                        //patch for removing double right border of the headers
                        int widthOffset = (Borders.Right == 0 ? 2 : 0);
                        r.Width += widthOffset;
                        // Background is drawn only when requested; with a non-empty clip, the
                        // header is drawn into the intersection of r and clip.
                        if ((flags & DrawCellFlags.Background) != 0)
                            if (clip.IsEmpty)
                                m_owner._theme.DrawHeader(g, r, state);
                            else
                                m_owner._theme.DrawHeader(g, Rectangle.Intersect(r, clip),
                                    state);

                        // The width is restored before content is laid out. Example: width 80 with
                        // Borders.Right 0 draws the header 82 wide, then content uses 80.
                        r.Width -= widthOffset;

                        Margins padding = m_style.GetPadding();
                        // Content is inset by the padding and drawn through the context, bypassing
                        // the style's own background and border rendering.
                        r = StyleContext.InnerRect(r, padding);
                        if ((flags & DrawCellFlags.Content) != 0)
                            m_style.m_Context.RenderContent(m_style, g, r, s);
                        return;
                    }
                }
            }
            // Non-themed path: padding splits rendering into two passes, while zero padding
            // renders everything in one call.
            Margins m = m_style.GetPadding();
            if (m.Left != 0 || m.Right != 0 || m.Top != 0 || m.Bottom != 0)
            {
                // Render without content
                m_style.Render(g, r, s, flags & (~DrawCellFlags.Content));

                // Inset by the padding. Example: r (10,20,100,30) with left 2, right 3, top 1,
                // bottom 4 gives (12,21,95,25).
                r = new Rectangle(r.X + m.Left, r.Y + m.Top,
                    r.Width - (m.Left + m.Right),
                    r.Height - (m.Top + m.Bottom));
                if ((flags & DrawCellFlags.Content) != 0)
                    // Render only content
                    m_style.Render(g, r, s, DrawCellFlags.Content);
            }
            else
                m_style.Render(g, r, s, flags);
        }

        internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed)
        {
            Draw(g, r, img, selected, pressed, new Rectangle(), DrawCellFlags.All);
        }

        internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed, DrawCellFlags flags)
        {
            Draw(g, r, img, selected, pressed, new Rectangle(), flags);
        }

        /// <summary>
        /// Image counterpart of the string Draw. The themed path checks the brush, image and
        /// Control color but not the border shape, does not clear selection in design mode, and
        /// renders content with a null string.
        /// </summary>
        internal void Draw(Graphics g, Rectangle r, Image img, bool selected, bool pressed,
            Rectangle clip, DrawCellFlags flags)
        {
            if (m_owner.m_flatMode == FlatModeEnum.System && Util.C1XpTheme.Available)
            {
                Brush backgroundBrush = (Brush)m_style.GetAttribute(AttributeFlags.BackColor);
                Image backgroundImage = (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
                if (backgroundBrush is SolidBrush && backgroundImage == null && m_owner._theme != null)
                {
                    Color backColor = ((SolidBrush)backgroundBrush).Color;
                    if (backColor.IsSystemColor && backColor.IsNamedColor &&
                        backColor.Name == "Control")
                    {
                        Util.ThemeStateEnum state = Util.ThemeStateEnum.Normal;
                        if (pressed)
                            state = Util.ThemeStateEnum.Pressed;
                        else if (selected)
                            state = Util.ThemeStateEnum.Hot;


                        // The same 2-pixel widening as the string overload, undone before the
                        // content rectangle is computed.
                        int widthOffset = (Borders.Right == 0 ? 2 : 0);
                        //patch for removing double right border of the headers
                        r.Width += widthOffset;
                        if ((flags & DrawCellFlags.Background) != 0)
                            if (clip.IsEmpty)
                                m_owner._theme.DrawHeader(g, r, state);
                            else
                                m_owner._theme.DrawHeader(g,
                                    Rectangle.Intersect(r, clip), state);

                        r.Width -= widthOffset;

                        Margins padding = m_style.GetPadding();
                        r = StyleContext.InnerRect(r, padding);
                        if ((flags & DrawCellFlags.Content) != 0)
                            m_style.m_Context.RenderContent(m_style, g, r, null, img);
                        return;
                    }
                }
            }
            // Outside the themed case, the whole image cell is drawn in a single Render call
            // without a separate padding pass.
            m_style.Render(g, r, img, flags);
        }

        /// <summary>
        /// This method should be called to perform custom style rendering.
        /// </summary>
        /// <remarks>
        /// Using this method, you can create an instance of the <b>Style</b> class, set its 
        /// properties and use '<b>Render</b>' to apply this style to the custom rectangle you specify.
        /// </remarks>
        /// <param name="g">The drawing surface to render the style.</param>
        /// <param name="r">Where to draw the style.</param>
        /// <param name="s">String to draw with style.</param>
        public void Render(Graphics g, Rectangle r, string s)
        {
            // Draws in the normal state with every part enabled; it runs through the same
            // owner-based Draw path as grid cells.
            Render(g, r, s, DrawCellFlags.All);
        }

        /// <summary>
        /// This method should be called to perform custom style rendering.
        /// </summary>
        /// <remarks>
        /// Using this method, you can create an instance of the <b>Style</b> class, set its 
        /// properties and use '<b>Render</b>' to apply this style to the custom rectangle you specify.
        /// </remarks>
        /// <param name="g">The drawing surface to render the style.</param>
        /// <param name="r">Where to draw the style.</param>
        /// <param name="s">String to draw with style.</param>
        /// <param name="flags">Additional flags for drawing the cell.</param>
        public void Render(Graphics g, Rectangle r, string s, DrawCellFlags flags)
        {
            // Forwards to Draw with selected and pressed both false, so a themed header is drawn
            // in the Normal state.
            Draw(g, r, s, flags);
        }

        internal void Draw(Graphics g, Rectangle r, string s)
        {
            Draw(g, r, s, false, false, DrawCellFlags.All);
        }

        internal void Draw(Graphics g, Rectangle r, string s, DrawCellFlags flags)
        {
            Draw(g, r, s, false, false, flags);
        }

        /// <summary>
        /// Zero or negative sizes return without drawing anything.
        /// </summary>
        internal void DrawNoBDR(Graphics g, Rectangle r, string s)
        {
            if (r.Height <= 0 || r.Width <= 0)
                return;
            m_style.RenderNoBDR(g, r, s);
        }

        internal void Draw(Graphics g, Rectangle r, Image img)
        {
            Draw(g, r, img, false, false, DrawCellFlags.All);
        }

        internal void Draw(Graphics g, Rectangle r, Image img, DrawCellFlags flags)
        {
            Draw(g, r, img, false, false, flags);
        }

        /// <summary>
        /// Measured by the BaseStyle within the bounding size sz.
        /// </summary>
        internal SizeF GetTextSize(Graphics g, string str, SizeF sz)
        {
            return m_style.GetTextSize(g, str, sz);
        }

        internal event GridStyleEventHandler StyleChanged;

        /// <summary>
        /// IsDefault is cleared even when m_fire is false, so clones and silenced styles still stop
        /// counting as default.
        /// </summary>
        private void OnChanged(AttributeFlags ae)
        {
            IsDefault = false;
            if (m_fire && StyleChanged != null)
                StyleChanged(this, new GridStyleEventArgs(ae));
        }

        
#region private methods

        /// <summary>
        /// Routes any border edit to a single Border change notification.
        /// </summary>
        private void OnBorderChanged(object sender, EventArgs e)
        {
            OnChanged(AttributeFlags.Border);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Retrieves the GridBorders that this style renders.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Retrieves the GridBorders that this style renders.")
        ]
        public GridBorders Borders
        {
            get
            {
                return m_borders;
            }
        }

        /// <summary>
        /// Resets the BackColor property associated with Style.
        /// </summary>
        public void ResetBackColor()
        {
            // The change is raised only when the attribute was set locally, so resetting an unset
            // color is silent; the reset style then uses whatever value the BaseStyle resolves.
            if (m_style.HasAttribute(AttributeFlags.BackColor))
            {
                m_style.RemoveAttribute(AttributeFlags.BackColor);
                OnChanged(AttributeFlags.BackColor);
            }
        }
        /// <summary>
        /// Sets or retrieves the background color associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the background color associated with a style.")
        ]
        public Color BackColor
        {
            get
            {
                // The attribute stores a brush; the getter reads its Color, and the setter wraps
                // the color in a new SolidBrush.
                return ((SolidBrush)m_style.GetAttribute(AttributeFlags.BackColor)).Color;
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.BackColor, new SolidBrush(value));
                OnChanged(AttributeFlags.BackColor);
            }
        }

        /// <summary>
        /// Sets or retrieves the background color that represents the ending color of a linear gradient.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the background color that represents the ending color of a linear gradient.")
        ]
        public Color BackColor2
        {
            get
            {
                // Same brush wrapping as BackColor, used as the end color of a gradient.
                return ((SolidBrush)m_style.GetAttribute(AttributeFlags.BackColor2)).Color;
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.BackColor2, new SolidBrush(value));
                OnChanged(AttributeFlags.BackColor2);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gamma correction is enabled when a linear
        /// gradient style is rendered.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(false),
        C1Description("Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.")
        ]
        public bool GammaCorrection
        {
            get
            {
                // Stored boxed as bool and unboxed on read.
                return (bool)m_style.GetAttribute(AttributeFlags.GammaCorrection);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.GammaCorrection, value);
                OnChanged(AttributeFlags.GammaCorrection);
            }
        }

        /// <summary>
        /// Specifies the direction of a linear gradient.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(GradientModeEnum.None),
        C1Description("Specifies the direction of a linear gradient.")
        ]
        public GradientModeEnum GradientMode
        {
            get
            {
                return (GradientModeEnum)m_style.GetAttribute(AttributeFlags.GradientMode);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.GradientMode, value);
                OnChanged(AttributeFlags.GradientMode);
            }
        }



        /// <summary>
        /// Gets or sets the alpha component when the style is rendered.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(255),
        C1Description("Gets or sets the alpha component when the style is rendered.")
        ]
        public int Alpha
        {
            get
            {
                return (int)m_style.GetAttribute(AttributeFlags.Alpha);
            }
            set
            {
                // Values outside 0 to 255 throw before anything is stored, so the style and its
                // listeners are left unchanged.
                if (value < 0 || value > 255)
                    throw new ArgumentOutOfRangeException(C1Localizer.GetString("Value must be between 0 and 255"));
                m_style.SetAttribute(AttributeFlags.Alpha, value);
                OnChanged(AttributeFlags.Alpha);
            }
        }

        internal Brush BackBrush
        {
            get
            {
                // Raw brush as stored, without reducing it to a color.
                return (Brush)m_style.GetAttribute(AttributeFlags.BackColor);
            }
        }


        /// <summary>
        /// Resets the ForeColor property associated with Style.
        /// </summary>
        public void ResetForeColor()
        {
            // Silent when no local fore color is set.
            if (m_style.HasAttribute(AttributeFlags.ForeColor))
            {
                m_style.RemoveAttribute(AttributeFlags.ForeColor);
                OnChanged(AttributeFlags.ForeColor);
            }
        }
        /// <summary>
        /// Sets or retrieves the foreground color associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the foreground color associated with a style.")
        ]
        public Color ForeColor
        {
            get
            {
                return ((SolidBrush)m_style.GetAttribute(AttributeFlags.ForeColor)).Color;
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.ForeColor, new SolidBrush(value));
                OnChanged(AttributeFlags.ForeColor);
            }
        }

        /// <summary>
        /// Resets the Font property associated with Style.
        /// </summary>
        public void ResetFont()
        {
            // Removing the local font lets the value resolve again through the BaseStyle.
            if (m_style.HasAttribute(AttributeFlags.Font))
            {
                m_style.RemoveAttribute(AttributeFlags.Font);
                OnChanged(AttributeFlags.Font);
            }
        }
        /// <summary>
        /// Sets or retrieves the font associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the font associated with a style.")
        ]
        public Font Font
        {
            get
            {
                // Returned as stored; no copy of the Font is made.
                return (Font)m_style.GetAttribute(AttributeFlags.Font);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.Font, value);
                OnChanged(AttributeFlags.Font);
            }
        }

        /// <summary>
        /// Resets the HorzAlignment property associated with Style.
        /// </summary>
        public void ResetHorizontalAlignment()
        {
            if (m_style.HasAttribute(AttributeFlags.AlignHorz))
            {
                m_style.RemoveAttribute(AttributeFlags.AlignHorz);
                OnChanged(AttributeFlags.AlignHorz);
            }
        }
        /// <summary>
        /// Sets or retrieves the horizontal text alignment.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the horizontal text alignment.")
        ]
        public AlignHorzEnum HorizontalAlignment
        {
            get
            {
                return (AlignHorzEnum)m_style.GetAttribute(AttributeFlags.AlignHorz);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.AlignHorz, value);
                OnChanged(AttributeFlags.AlignHorz);
            }
        }

        /// <summary>
        /// Resets the VertAlignment property associated with Style.
        /// </summary>
        public void ResetVerticalAlignment()
        {
            if (m_style.HasAttribute(AttributeFlags.AlignVert))
            {
                m_style.RemoveAttribute(AttributeFlags.AlignVert);
                OnChanged(AttributeFlags.AlignVert);
            }
        }

        /// <summary>
        /// Sets or retrieves the vertical text alignment.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the vertical text alignment.")
        ]
        public AlignVertEnum VerticalAlignment
        {
            get
            {
                return (AlignVertEnum)m_style.GetAttribute(AttributeFlags.AlignVert);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.AlignVert, value);
                OnChanged(AttributeFlags.AlignVert);
            }
        }

        /// <summary>
        /// Resets the BackgroundPictureDrawMode property associated with Style
        /// to default value.
        /// </summary>
        public void ResetBackgroundPictureDrawMode()
        {
            if (m_style.HasAttribute(AttributeFlags.AlignImage))
            {
                m_style.RemoveAttribute(AttributeFlags.AlignImage);
                OnChanged(AttributeFlags.AlignImage);
            }
        }
        /// <summary>
        /// Sets or retrieves the background picture draw mode associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the background picture draw mode associated with a style.")
        ]
        public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode
        {
            get
            {
                // The value is stored as AlignImageEnum under AlignImage and cast back on read,
                // which relies on both enums sharing numeric values.
                return (BackgroundPictureDrawModeEnum)m_style.GetAttribute(AttributeFlags.AlignImage);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.AlignImage, (AlignImageEnum)value);
                OnChanged(AttributeFlags.AlignImage);
            }
        }

        /// <summary>
        /// Resets the BackgroundImage property associated with Style.
        /// </summary>
        public void ResetBackgroundImage()
        {
            if (m_style.HasAttribute(AttributeFlags.BackgroundImage))
            {
                // Goes through the setter, so OnChanged fires; the owner, when present, is also
                // marked dirty.
                BackgroundImage = null;
                if (m_owner != null)
                    m_owner.setControlDirty();
            }
        }
        /// <summary>
        /// Sets or retrieves the background image associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        RefreshProperties(RefreshProperties.All),
        C1Description("Sets or retrieves the background image associated with a style."),
        Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))
        ]
        public Image BackgroundImage
        {
            get
            {
                return (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
            }
            set
            {
                // Null removes the attribute instead of storing null. OnChanged fires in either
                // case, even when no image was set.
                if (value == null)
                {
                    if (m_style.HasAttribute(AttributeFlags.BackgroundImage))
                        m_style.RemoveAttribute(AttributeFlags.BackgroundImage);
                }
                else
                    m_style.SetAttribute(AttributeFlags.BackgroundImage, value);
                OnChanged(AttributeFlags.BackgroundImage);
            }
        }

        /// <summary>
        /// Resets the ForeGroundPosition property associated with Style.
        /// </summary>
        public void ResetForeGroundPicturePosition()
        {
            if (m_style.HasAttribute(AttributeFlags.ForegroundImagePos))
            {
                m_style.RemoveAttribute(AttributeFlags.ForegroundImagePos);
                OnChanged(AttributeFlags.ForegroundImagePos);
            }
        }
        /// <summary>
        /// Sets or retrieves the foreground image position associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the foreground image position associated with a style.")
        ]
        public ForeGroundPicturePositionEnum ForeGroundPicturePosition
        {
            get
            {
                return (ForeGroundPicturePositionEnum)m_style.GetAttribute(AttributeFlags.ForegroundImagePos);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.ForegroundImagePos, value);
                OnChanged(AttributeFlags.ForegroundImagePos);
            }
        }

        /// <summary>
        /// Resets the ForegroundImage property associated with this Style.
        /// </summary>
        public void ResetForegroundImage()
        {
            if (m_style.HasAttribute(AttributeFlags.ForegroundImage))
            {
                // Removed directly, then the change is raised and the owner, when present, marked
                // dirty.
                m_style.RemoveAttribute(AttributeFlags.ForegroundImage);
                OnChanged(AttributeFlags.ForegroundImage);
                if (m_owner != null)
                    m_owner.setControlDirty();
            }
        }
        /// <summary>
        /// Sets or retrieves the foreground image associated with a style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the foreground image associated with a style."),
        Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))
        ]
        public Image ForegroundImage
        {
            get
            {
                return (Image)m_style.GetAttribute(AttributeFlags.ForegroundImage);
            }
            set
            {
                if (value == null)
                {
                    if (m_style.HasAttribute(AttributeFlags.ForegroundImage))
                        m_style.RemoveAttribute(AttributeFlags.ForegroundImage);
                }
                else
                    m_style.SetAttribute(AttributeFlags.ForegroundImage, value);
                OnChanged(AttributeFlags.ForegroundImage);
            }
        }

        /// <summary>
        /// Resets the Locked property associated with this Style.
        /// </summary>
        public void ResetLocked()
        {
            if (m_style.HasAttribute(AttributeFlags.Locked))
            {
                m_style.RemoveAttribute(AttributeFlags.Locked);
                OnChanged(AttributeFlags.Locked);
            }
        }
        /// <summary>
        /// Sets or retrieves whether data entry is permitted for the associated object.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves whether data entry is permitted for the associated object.")
        ]
        public bool Locked
        {
            get
            {
                return (bool)m_style.GetAttribute(AttributeFlags.Locked);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.Locked, value);
                OnChanged(AttributeFlags.Locked);
            }
        }

        /// <summary>
        /// Resets the WrapText property associated with this Style.
        /// </summary>
        public void ResetWrapText()
        {
            // Same as ResetWrap.
            ResetWrap();
        }


        /// <summary>
        /// Sets or retrieves whether text is word-wrapped in the associated object.
        /// </summary>
        [Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves whether text is word-wrapped in the associated object."),
        Obsolete("Use Wrap property instead.", false),
        ]
        public bool WrapText
        {
            // Only WrapWithOverflow reads as true, and any other Wrap value reads false. Setting
            // false stores NoWrap rather than removing the attribute.
            get { return Wrap == TextWrapping.WrapWithOverflow; }
            set
            {
                if (value)
                    Wrap = TextWrapping.WrapWithOverflow;
                else
                    Wrap = TextWrapping.NoWrap;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether text is wrapped when it
        /// does not fit into a layout shape.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Gets or sets a value indicating whether text is wrapped when it does not fit into a layout shape.")
        ]
        public TextWrapping Wrap
        {
            get
            {
                return (TextWrapping)m_style.GetAttribute(AttributeFlags.WrapText);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.WrapText, value);
                OnChanged(AttributeFlags.WrapText);
            }
        }

        /// <summary>
        /// Resets the Wrap property associated with this Style.
        /// </summary>
        public void ResetWrap()
        {
            if (m_style.HasAttribute(AttributeFlags.WrapText))
            {
                m_style.RemoveAttribute(AttributeFlags.WrapText);
                OnChanged(AttributeFlags.WrapText);
            }
        }

        /// <summary>
        /// Sets or retrieves the name of the style.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves the name of the style.")
        ]
        public string Name
        {
            get
            {
                return m_style.GetName();
            }
            set
            {
                // Built-in styles cannot be renamed. SetName returning false means the BaseStyle
                // rejected the name, and the exception leaves the old name in place.
                if (this._isBuiltIn)
                    throw new ArgumentException(C1Localizer.GetString("Can not renamed Built in Style"));
                if (!m_style.SetName(value))
                    throw new ArgumentException(C1Localizer.GetString("Invalid or Duplicate name"));
            }
        }

        /// <summary>
        /// Resets the Trimming property associated with Style.
        /// </summary>
        public void ResetTrimming()
        {
            if (m_style.HasAttribute(AttributeFlags.Trimming))
            {
                m_style.RemoveAttribute(AttributeFlags.Trimming);
                OnChanged(AttributeFlags.Trimming);
            }
        }
        /// <summary>
        /// Sets or retrieves how to trim characters from a string that does not completely
        /// fit into a layout shape.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description("Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.")
        ]
        public StringTrimming Trimming
        {
            get
            {
                return (StringTrimming)m_style.GetAttribute(AttributeFlags.Trimming);
            }
            set
            {
                m_style.SetAttribute(AttributeFlags.Trimming, value);
            }
        }

        /// <summary>
        /// Gets or sets the spacing between cell content and its edges, in pixels.
        /// </summary>
        [C1Description("Gets or sets the spacing between cell content and its edges, in pixels."),
        Browsable(true),
        RefreshProperties(RefreshProperties.Repaint),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Margins Padding
        {
            get
            {
                return m_style.GetPadding();
            }
            set
            {
                // Stored through SetPadding and reported as a Padding change.
                m_style.SetPadding(value);
                OnChanged(AttributeFlags.Padding);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets all of the attributes on the current style.
        /// </summary>
        public void Reset()
        {
            // All attributes are cleared, and a single StyleChanged follows with
            // AttributeFlags.Font as the changed attribute.
            m_style.Clear();
            OnChanged(AttributeFlags.Font);
        }

        #endregion

        #region Private/Internal methods

        /// <summary>
        /// XML parent name: the getter reports the current parent's name, or empty with no parent.
        /// The setter only records the name for Attach and does not reparent.
        /// </summary>
        [XmlAttribute,
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        protected string parent
        {
            get
            {
                if (m_style.GetParent() != null)
                {
                    return m_style.GetParent().GetName();
                }
                else
                    return string.Empty;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// XML style name: the getter reads the BaseStyle name; the setter stores m_name for
        /// Attach.
        /// </summary>
        [XmlAttribute,
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        protected string me
        {
            get
            {
                return m_style.GetName();
            }

            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// The getter stores and returns the background image's position in the owner's
        /// m_propImages, 0 when no image is set locally; IndexOf gives -1 for an image missing from
        /// the list. The setter only records the index for Attach.
        /// </summary>
        [XmlAttribute,
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(0)]
        protected int backimgIdx
        {
            get
            {
                m_backImg = 0;
                if (m_style.HasAttribute(AttributeFlags.BackgroundImage))
                {
                    Image trackedImage = (Image)m_style.GetAttribute(AttributeFlags.BackgroundImage);
                    m_backImg = m_owner.m_propImages.IndexOf(trackedImage);
                }
                return m_backImg;
            }
            set
            {
                m_backImg = value;
            }
        }

        /// <summary>
        /// Same as backimgIdx, for the foreground image.
        /// </summary>
        [XmlAttribute,
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        DefaultValue(0)]
        protected int foreimgIdx
        {
            get
            {
                m_foreImg = 0;
                if (m_style.HasAttribute(AttributeFlags.ForegroundImage))
                {
                    Image trackedImage = (Image)m_style.GetAttribute(AttributeFlags.ForegroundImage);
                    m_foreImg = m_owner.m_propImages.IndexOf(trackedImage);
                }
                return m_foreImg;
            }
            set
            {
                m_foreImg = value;
            }
        }

        /// <summary>
        /// Binds a deserialized style to its owner, and the order matters. m_style is fetched by
        /// m_name first, then reparented when a parent name was read, and only then are borders
        /// built over the resolved style. Images are restored last, because their setters write
        /// m_style and call OnChanged. An index of 0, which is what the getters write when no image
        /// is set, restores nothing, and an index at or beyond the list count is ignored.
        /// </summary>
        internal void Attach(BaseGrid.Frame owner)
        {
            m_owner = owner;
            m_style = owner.m_styles.GetStyle(m_name);
            if (m_parent.Length > 0)
            {
                // The extra false argument to SetParent selects that overload's alternate behavior
                // for the link made during loading.
                m_style.SetParent(owner.m_styles.GetStyle(m_parent), false);
            }
            m_borders = new GridBorders(m_style);
            m_borders.BorderChanged += new GridBorderEventHandler(OnBorderChanged);

            if (m_foreImg > 0 && m_owner.m_propImages.Count > m_foreImg)
            {
                ForegroundImage = m_owner.m_propImages[m_foreImg];
            }
            if (m_backImg > 0 && m_owner.m_propImages.Count > m_backImg)
            {
                BackgroundImage = m_owner.m_propImages[m_backImg];
            }

        }
        #endregion

        #region C1PropertyItem
        /// <summary>
        /// True until the first OnChanged; it never returns to true once a change has been
        /// reported.
        /// </summary>
        internal bool IsDefault { get; set; } = true;
               
        /// <summary>
        /// Parent name captured from XML or SetParentName, used by Attach; an empty name means the
        /// parent link is left alone.
        /// </summary>
        private string m_parent = string.Empty;
        /// <summary>
        /// Style name captured from XML, used by Attach to look up the BaseStyle in the owner's
        /// style collection.
        /// </summary>
        internal string m_name = string.Empty;
        #endregion
    }
}
