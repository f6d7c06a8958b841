/*
 * C1DisplayColumn holds one view's presentation settings for a data column: its heading, cell and
 * footer styles, size, position, visibility, fixed state, dividers and button flags. It reports
 * changes to its owning ListBase.View so the view can lay out and repaint again. _syncStyleEvents
 * routes style and divider events through small handlers, and each handler calls a different owner
 * notification. A column made by the parameterless constructor has no owner or data column until
 * Attach binds it and resolves its data column from a stored index. cellCond and cellCondRegex are
 * conditional style entries chosen by cell status flags, and the regex form also requires the cell
 * text to match.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using C1.Win.C1List.Util;
using C1.Win.C1List.Styles;
using C1.Util.Localization;


namespace C1.Win.C1List
{
    /// <summary>
    /// This drawable class keeps track of how the user wishes a datacolumn to be presented.
    /// There may be multiple instances of this pointing to the same datacolumn.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
    public class C1DisplayColumn : IDisposable
    {
        /// <summary>
        /// The owning view. It is null for a column made by the parameterless constructor until
        /// Attach runs, which is why every change handler checks it before notifying.
        /// </summary>
        internal ListBase.View m_owner = null;
        private bool disposed;        /* true iff object has been disposed	*/
        internal bool m_visible = true;
        /// <summary>
        /// Divider lines drawn between columns. Their LineChanged event goes to OnLineChanged,
        /// which tells the owner through OnColumnLineChanged.
        /// </summary>
        private GridLines m_line = new GridLines();
        private bool m_allowFocus = true;
        internal bool m_fixed;
        internal bool m_isFixed;
        /// <summary>
        /// The heading, cell and footer styles. Each constructor creates all three before
        /// _syncStyleEvents subscribes to them.
        /// </summary>
        private Style m_styleCaption;
        private Style m_styleColumn;
        private Style m_styleFooter;
        private bool m_allowSizing = true;
        private bool m_locked;
        /// <summary>
        /// Width defaults to 100 and height to 0. The constructor that takes a data column replaces
        /// the height with the view's default row height and may replace the width with the grid's
        /// default column width.
        /// </summary>
        internal Size m_size = new Size(100, 0);
        internal Size m_preferredSize = new Size(100, 0);
        private int m_minWidth = 0;
        private Point m_location = new Point(0, 0);
        private TypeCode m_type;
        private bool m_merge;
        private bool m_grouped;
        private bool m_collapse;
        private float m_springRatio;
        private bool m_headDivider = true;
        private bool m_footDivider = true;
        internal int m_subline;
        internal C1DataColumn m_dataCol = null;
        
        private bool m_buttonText;
        private bool m_buttonAlways;
        private bool m_button;
        private bool m_filterButton;
        private bool m_fetchStyle;
        private bool m_buttonHeader;
        private bool m_buttonFooter;
        private bool m_autoDropdown;
        private bool m_dropdownList;
        private bool m_autoCompletion;
        private bool m_ownerDraw;

        // for serialization
 		private int m_internalIdx = -1;
        /// <summary>
        /// True only for a column made by the parameterless constructor. While it is set, DCIdx
        /// returns -1 instead of searching the grid, since there is no owner to search. Attach
        /// clears it.
        /// </summary>
        internal bool m_serializing;
        internal float SpringRatio
        {
            get { return m_springRatio; }
            set { m_springRatio = value; }
        }

        /// <summary>
        /// Constructor with no C1DataColumn attached
        /// </summary>
        internal C1DisplayColumn()
        {
            // The styles are built without a view's base styles because no owner exists yet.
            // Attach later attaches each one to the grid.
            m_styleCaption = new Style(null);
            m_styleColumn = new Style(null);
            m_styleFooter = new Style(null);
            m_serializing = true;
        }

        /// <summary>
        /// Constructor using C1DataColumn that has no style bound.
        /// </summary>
        internal C1DisplayColumn(ListBase.View v, C1DataColumn g)
        {
            m_owner = v;
            // The styles must exist before _setAlignment writes their alignment and before
            // _syncStyleEvents subscribes to them, so this call comes first.
            _initializeStyles();
            // The data type's TypeCode chooses the default alignment. For example, an Int32 column
            // becomes Far aligned, a Boolean column is centered and a String column stays Near.
            m_type = System.Type.GetTypeCode(g.DataType);
            this._setAlignment();
            // use default height
            m_size.Height = m_owner.DefaultRowHeight;
            _syncStyleEvents();
            m_dataCol = g;

            // we need to set the default width
            // that is specified in the grid object model (m_defColWidth)
            int wid = m_owner.m_owner.m_defColWidth;
            if (wid != 0)
                m_size.Width = wid;             
        }

        // DISPLAY column does not have data column attached
        internal C1DisplayColumn(ListBase.View v)
        {
            // Used for a column with no data column. The type is fixed to String and m_dataCol
            // stays null, so Name returns an empty string and ToString falls back to the default
            // text.
            m_owner = v;
            _initializeStyles();
            // These Near values match what _setAlignment then writes for TypeCode.String, so the
            // caption and cells end up Near either way.
            m_styleCaption.HorizontalAlignment = AlignHorzEnum.Near;
            m_styleColumn.HorizontalAlignment = AlignHorzEnum.Near;
            m_type = System.TypeCode.String;
            this._setAlignment();
            _syncStyleEvents();
        }

        /// <summary>
        /// Copy constructor.
        /// Create and set attributes from <c>other</c>.
        /// </summary>
        internal C1DisplayColumn(ListBase.View v, C1DisplayColumn other)
        {
            m_owner = v;
            // Each new style is based on this view's heading, normal or footer style and then
            // takes the source column's attributes.
            m_styleCaption = Style.AddStyle(null, m_owner.m_styleHeading);
            m_styleCaption.setAttributes(other.m_styleCaption);
            m_styleColumn = Style.AddStyle(null, m_owner.m_styleNormal);
            m_styleColumn.setAttributes(other.m_styleColumn);
            m_styleFooter = Style.AddStyle(null, m_owner.m_styleFooter);
            m_styleFooter.setAttributes(other.m_styleFooter);

            m_visible = other.m_visible;
            m_allowFocus = other.m_allowFocus;
            m_locked = other.m_locked;
            m_allowSizing = other.m_allowSizing;
            // Size and Point are value types, so these assignments copy the values rather than
            // share them with the source.
            m_size = other.m_size;
            m_preferredSize = other.m_preferredSize;
            m_minWidth = other.m_minWidth; 
            m_location = other.m_location;

            m_type = other.m_type;
            m_merge = other.m_merge;
            m_grouped = other.m_grouped;
            m_collapse = other.m_collapse;
            m_subline = other.m_subline;
            // The data column is shared with the source, not copied. Several display columns can
            // point at the same data column.
            m_dataCol = other.m_dataCol;
            m_buttonText = other.m_buttonText;
            m_buttonAlways = other.m_buttonAlways;
            m_button = other.m_button;
            m_filterButton = other.m_filterButton;
            m_headDivider = other.m_headDivider;
            m_footDivider = other.m_footDivider;
            m_fetchStyle = other.m_fetchStyle;

            m_buttonHeader = other.m_buttonHeader;
            m_buttonFooter = other.m_buttonFooter;
            m_autoDropdown = other.m_autoDropdown;
            m_dropdownList = other.m_dropdownList;
            m_autoCompletion = other.m_autoCompletion;
            m_ownerDraw = other.m_ownerDraw;

            // The divider gets its own GridLines instance, so the OnLineChanged subscription made
            // by _syncStyleEvents attaches to this column's object and not to the source's.
            m_line = new GridLines(other.m_line);
            _syncStyleEvents();
        }
        /// <summary>
        /// Produces a copy with no owner, in serializing state and without a data column. It
        /// carries only the settings that CopyProps transfers.
        /// </summary>
        internal C1DisplayColumn DesignClone()
        {
            C1DisplayColumn newobj = new C1DisplayColumn();
            CopyProps(this, newobj);
            return newobj;
        }

        /// <summary>
        /// Copies a fixed subset of settings from p to q; the button, merge, lock, type and
        /// location fields are left out. ColumnDivider and the three styles are assigned by
        /// reference, so p and q then share those objects. Width, Height and Style go through their
        /// setters, which notify q's owner only when q has one.
        /// </summary>
        internal void CopyProps(C1DisplayColumn p, C1DisplayColumn q)
        {
            q.m_allowFocus = p.m_allowFocus;
            q.m_allowSizing = p.m_allowSizing;
            q.ColumnDivider = p.ColumnDivider;
            q.m_fetchStyle = p.m_fetchStyle;
            q.m_footDivider = p.m_footDivider;
            q.m_headDivider = p.m_headDivider;
            q.FooterStyle = p.FooterStyle;
            q.HeadingStyle = p.HeadingStyle;
            q.Height = p.Height;
            q.MinWidth = p.MinWidth;
            q.OwnerDraw = p.OwnerDraw;
            q.m_visible = p.m_visible;
            q.Width = p.Width;
            q.Style = p.Style;
		}
        /// <summary>
        /// Applies the settings of p onto this column, the reverse direction of DesignClone.
        /// </summary>
        internal void SetDesignProp(C1DisplayColumn p)
        {
            CopyProps(p, this);           
        }
        /// <summary>
        /// Completes a column made by the parameterless constructor once its view exists. It
        /// attaches the styles to the grid, resolves the data column from the index stored through
        /// DCIdx, leaves serializing state and subscribes the event handlers. That constructor
        /// never subscribes, so these handlers are added here once; a second Attach call would add
        /// them again.
        /// </summary>
        internal void Attach(ListBase.View owner)
        {
            m_owner = owner;
            m_styleCaption.Attach(owner.m_owner);
            m_styleColumn.Attach(owner.m_owner);
            m_styleFooter.Attach(owner.m_owner);
            // set column after its attached; old DC should be restored now..
            m_dataCol = m_owner.m_owner.m_gridColumns[m_internalIdx];
            m_serializing = false;
            _syncStyleEvents();
        }
        /// <summary>
        /// Release all resource used by this control.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Clean up managed/unmanaged resources.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {				// no second try
                if (disposing)
                {			// Called By User
                    m_styleCaption.StyleChanged -= new StyleEventHandler(OnCaptionStyleChanged);
                    m_styleColumn.StyleChanged -= new StyleEventHandler(OnStyleChanged);
                    m_styleFooter.StyleChanged -= new StyleEventHandler(OnCaptionStyleChanged);
                    m_line.LineChanged -= new GridLines.LineStyleEventHandler(OnLineChanged);
                    //
                    // Remove our styles from grid (disposes too)
                    //
                    m_owner.m_owner._styleContext.RemoveStyle(m_styleCaption.Name);
                    m_owner.m_owner._styleContext.RemoveStyle(m_styleColumn.Name);
                    m_owner.m_owner._styleContext.RemoveStyle(m_styleFooter.Name);

                 }
                // This is set even when disposing is false, so a later Dispose(true) skips the
                // cleanup.
                disposed = true;
            }
        }
        private void _initializeStyles()
        {
            m_styleCaption = Style.AddStyle(null, m_owner.m_styleHeading);
            m_styleColumn = Style.AddStyle(null, m_owner.m_styleNormal);
            m_styleFooter = Style.AddStyle(null, m_owner.m_styleFooter);
        }
        public override string ToString()
        {
            // Falls back to the default text when no data column is attached, as with a column
            // built only for design copying.
            return m_dataCol != null ? m_dataCol.ToString() : base.ToString();
        }
        /// <summary>
        /// Heading and footer changes both go to OnCaptionStyleChanged, cell style changes go to
        /// OnStyleChanged and divider changes go to OnLineChanged. Every handler ignores the event
        /// while there is no owner.
        /// </summary>
        private void _syncStyleEvents()
        {
            m_styleCaption.StyleChanged += new StyleEventHandler(OnCaptionStyleChanged);
            m_styleColumn.StyleChanged += new StyleEventHandler(OnStyleChanged);
            m_styleFooter.StyleChanged += new StyleEventHandler(OnCaptionStyleChanged);
            m_line.LineChanged += new GridLines.LineStyleEventHandler(OnLineChanged);
        }

        private void OnCaptionStyleChanged(object sender, StyleEventArgs e)
        {
            if (m_owner != null) m_owner.OnCaptionStyleChanged(this);
        }

        private void OnStyleChanged(object sender, StyleEventArgs e)
        {
            OnChanged();
        }
        private void OnLineChanged(object sender, EventArgs e)
        {
            if (m_owner != null)
                m_owner.OnColumnLineChanged(this);
        }
        /// <summary>
        /// Shared notification for the Style, Height, Merge, button, FooterDivider and FetchStyle
        /// setters and for the conditional style methods. It passes this column to the view's
        /// OnNormalStyleChanged.
        /// </summary>
        private void OnChanged()
        {
            if (m_owner != null)
                m_owner.OnNormalStyleChanged(this);
        }

        private void OnCaptionDividerChanged()
        {
            if (m_owner != null)
                m_owner.OnCaptionDividerChanged(this);
        }

        /// <summary>
        /// Chooses the alignment from m_type. Boolean is centered; DateTime, Decimal, Double,
        /// Single and the signed and unsigned 16-, 32- and 64-bit integer codes use Far; every
        /// other code, such as String, Char, Byte or Object, keeps Near. The value is written to
        /// the heading and cell styles but not to the footer.
        /// </summary>
        private void _setAlignment()
        {
            AlignHorzEnum mNearAlignment = AlignHorzEnum.Near;
            bool changeCaption = true;

            switch (m_type)
            {
                case TypeCode.Boolean:
                    mNearAlignment = AlignHorzEnum.Center;
                    break;
                case TypeCode.DateTime:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    mNearAlignment = AlignHorzEnum.Far;
                    break;
            }
            if (changeCaption)
            {
                m_styleCaption.HorizontalAlignment = mNearAlignment;
                m_styleColumn.HorizontalAlignment = mNearAlignment;
            }
        }


        [DefaultValue(false)]
        internal bool AutoDropDown
        {
            get { return m_autoDropdown; }
            set
            {
                m_autoDropdown = value;
            }
        }

        [DefaultValue(false)]
        internal bool AutoComplete
        {
            get { return m_autoCompletion; }
            set
            {
                m_autoCompletion = value;
            }
        }
        //+ Style
        [Browsable(false)]
        [C1Description("Returns the vertical offset of the top of the cell for the current row.")]
        public int CellTop
        {
            // Asks the owner view for the top of this column's cell in the current row, so the
            // column must have an owner.
            get
            {
                return ((ListBase.View)m_owner).getCellTop(this);
            }
        }

        [DefaultValue(false)]
        internal bool DropDownList
        {
            get { return m_dropdownList; }
            set
            {
                m_dropdownList = value;
            }
        }

        [C1Description("Returns the style used to render the column header.")]
        public Style HeadingStyle
        {
            get
            {
                return m_styleCaption;
            }
            set
            {
                // Unlike the Style setter, this raises no change notification.
                m_styleCaption = value;
            }
        }
        [C1Description("Returns the style used to render a column.")]
        public Style Style
        {
            get
            {
                return m_styleColumn;
            }
            set
            {
                m_styleColumn = value;
                OnChanged();
            }
        }

        [C1Description("Returns the style used to render the column footer.")]
        public Style FooterStyle
        {
            get
            {
                return m_styleFooter;
            }
            set
            {
                m_styleFooter = value;
            }
        }

        //--
        [C1Description("Sets or retrieves the columns visibility.")]
        [DefaultValue(true)]
        public bool Visible
        {
            // A grouped column always reports itself hidden. m_visible is kept, so the stored
            // value returns once the column is no longer grouped.
            get
            {
                if (m_grouped)
                    return false;

                return m_visible;
            }
            set
            {
                // Only a real change does any work. Showing a column at or left of the view's left
                // column, or hiding the left column itself, resets m_leftColumn to -1. It then
                // raises the grid's left-column change with this view's split index.
                if (m_visible != value)
                {
                    if (value)
                    {
                        // Like the hide branch, this branch skips the reset when there is no
                        // owner.
                        if (m_owner != null && DCIdx <= m_owner.getLeftCol())
                        {
                            m_owner.m_leftColumn = -1;
                            m_owner.m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_owner.m_splits.IndexOf(m_owner)));
                        }
                    }
                    else
                    {
                        if (m_owner != null && m_owner.getLeftCol() == DCIdx)
                        {
                            m_owner.m_leftColumn = -1;
                            m_owner.m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_owner.m_splits.IndexOf(m_owner)));
                        }
                    }
                    m_visible = value;
                    // The grid adjusts widths across views for this data column. The view then
                    // resets its subrow count, lays out again and repaints.
                    if (m_owner != null && m_owner.m_owner != null) m_owner.m_owner.m_views.adjustViewColWidth(m_owner, m_dataCol, m_size.Width, value);
                    if (m_owner != null)
                    {
                        m_owner.m_subrows = 0;
                        m_owner.OnSize();
                        m_owner.Invalidate();
                    }
                }
            }
        }

        [C1Description("Sets or retrieves the style of the border drawn between columns.")]
        public GridLines ColumnDivider
        {
            get { return m_line; }
            set
            {
                m_line = value;
                // no need to call OnChanged when changing gridline range
            }
        }
        internal void setWidth(int value)
        {
            m_size.Width = value;
        }

        [C1Description("Sets or retrieves the width of a column.")]
        [DefaultValue(100)]
        public int Width
        {
            get
            {
                return m_size.Width;
            }
            // While the view is moving columns, the width is stored with no notification at all.
            // Otherwise only a change does work, and a change to or from zero is treated like
            // showing or hiding. For example, going from 100 to 0 while this is the left column
            // resets m_leftColumn to -1 and notifies the grid. During the view's own sizing
            // (m_onsizing) the grid's cross-view adjustment is skipped, but OnSize and Invalidate
            // still run.
            set
            {
                if (m_owner != null && m_owner._colMoving)
                {
                    m_size.Width = value;
                }
                else if (m_size.Width != value)
                {
                    bool notify = false; ;
                    if (value == 0 || m_size.Width == 0)
                        notify = true;
                    if (notify && m_owner != null && m_owner.getLeftCol() == DCIdx)
                    {
                        m_owner.m_leftColumn = -1;
                        m_owner.m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_owner.m_splits.IndexOf(m_owner)));
                    }
                    m_size.Width = value;
                    if (m_owner != null && m_owner.m_owner != null && !m_owner.m_onsizing)
                        m_owner.m_owner.m_views.adjustViewColWidth(m_owner, m_dataCol, value, m_visible);
                    if (m_owner != null)
                    {
                        m_owner.OnSize();
                        m_owner.Invalidate();
                    }
                }
            }
        }

        [DefaultValue(0)]
        [C1Description("Sets or retrieves the height of a column.")]
        public int Height
        {
            get
            {
                return m_size.Height;
            }
            set
            {
                // A height change goes through OnChanged, not through the OnSize and Invalidate
                // path that Width uses.
                if (m_size.Height != value)
                {
                    m_size.Height = value;
                    OnChanged();
                }
            }
        }

        //--
        internal int Left
        {
            get { return m_location.X; }
            set
            {
                m_location.X = value;
            }
        }

        internal int Top
        {
            get { return m_location.Y; }
            set
            {
                m_location.Y = value;
            }
        }

        //+ Access
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(true)]
        [C1Description("Sets or retrieves the ability of a column to receive focus.")]
        public bool AllowFocus
        {
            get { return m_allowFocus; }
            set { m_allowFocus = value; }
        }

        [DefaultValue(false)]
        internal bool Locked
        {
            get { return m_locked; }
            set { m_locked = value; }
        }

        [DefaultValue(false)]
        internal bool Merge
        {
            get { return m_merge; }
            set
            {
                if (m_merge != value)
                {
                    m_merge = value;
                    OnChanged();
                }
            }
        }

        internal bool Grouped
        {
            get { return m_grouped; }
            set { m_grouped = value; }
        }
        /// <summary>
        /// Fixing asks for position 0 and unfixing asks for the last position, MaxCols - 1. The
        /// two-argument overload then clamps the position.
        /// </summary>
        public void FixColumn(bool v)
        {

            int count = m_owner.m_fixedColIndices.Count;
            int totCount = m_owner.MaxCols;

            if (v)
                FixColumn(v, 0);
            else
                FixColumn(v, totCount - 1); // last
        }
        /// <summary>
        /// Creates or Removes A Fixed Column.
        /// </summary>
        /// <param name="v">Whether to fix this column or not.</param>
        /// <param name="pos">The position the column is moved to.</param>
        public void FixColumn(bool v, int pos)
        {
            // Fixing throws when the fixed count would go past MaxCols, returns at once if the
            // column is already fixed and clamps pos to the range 0 to the current fixed count. It
            // records the data-column index, moves this display column to pos and turns off
            // interactive sizing. For example, with 2 fixed columns and pos 5, the column lands at
            // index 2, right after the others.
            int dci = DCIdx;
            if (v)  // fix!!
            {
                if (m_owner.m_fixedColIndices.Count + 1 > m_owner.MaxCols) // can't fix anymore columns.
                    throw new Exception("The fixed columns must be less or equal to the total columns.");

                if (m_owner.m_fixedColIndices.Contains(dci))
                    return; // already so!!!
                if (pos > m_owner.m_fixedColIndices.Count)
                    pos = m_owner.m_fixedColIndices.Count;
                if (pos < 0)
                    pos = 0;
                m_owner.m_fixedColIndices.Add(dci);
                m_owner.m_columns.RemoveAt(m_owner.m_columns.IndexOf(this));
                m_owner.m_columns.Insert(pos, this);
                m_owner.m_columns[0].m_fixed = true;
                this.AllowSizing = false;
            }
            else
            {
                // Unfixing acts only on a fixed column. pos is clamped between the remaining fixed
                // count and MaxCols - 1, so the column lands after every column that is still
                // fixed, and the horizontal scroll state is reset. For example, with 3 fixed
                // columns and pos 0, the count drops to 2 and the column goes to index 2.
                if (m_owner.m_fixedColIndices.Contains(dci))
                {
                    m_owner.m_fixedColIndices.Remove(dci);
                    int count = m_owner.m_fixedColIndices.Count;
                    if (pos < count)
                        pos = count;
                    else if (pos >= m_owner.MaxCols - 1)
                        pos = m_owner.MaxCols - 1;
                    m_owner.m_columns.RemoveAt(m_owner.m_columns.IndexOf(this));
                    m_owner.m_columns.Insert(pos, this);
                    m_owner.m_leftColumn = -1;
                    m_owner.m_fixScrollLeft = 0;
                }
                else
                    return;
            }
            // Both branches end here: the fixed width and column positions are recomputed,
            // scrolling returns to 0 and the view lays out again. An early return above skips all
            // of this.
            m_owner.GetFixedTotalWidth(); // update information
            m_owner.computeColumnPositions();
            m_owner.m_scrollPos = 0;
            m_owner.OnSize();
        }


        bool Fixed
        {
            get
            {
                return m_fixed;
            }
            set
            {
                if (m_fixed == value)
                    return;
                m_fixed = value;
            }
        }

        //+ Size property
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int SubLine
        {
            get
            {
                return m_subline;
            }
        }
        //--

        [DefaultValue(false)]
        internal bool Collapse
        {
            get { return m_collapse; }
            set { m_collapse = value; }
        }

        //+ Sizing

        [C1Description("Sets or retrieves interactive column resizing.")]
        [DefaultValue(true)]
        public bool AllowSizing
        {
            // A grouped column is never resizable. FixColumn sets this to false when fixing, and
            // unfixing does not set it back.
            get
            {
                if (m_grouped)
                    return false;

                return m_allowSizing;
            }
            set { m_allowSizing = value; }
        }

        //--

        //+ Buttons and criteria

        [DefaultValue(false)]
        internal bool ButtonText
        {
            get { return m_buttonText; }
            set
            {
                if (m_buttonText != value)
                {
                    m_buttonText = value;
                    OnChanged();
                }
            }
        }

        [DefaultValue(false)]
        internal bool ButtonAlways
        {
            get { return m_buttonAlways; }
            set
            {
                if (m_buttonAlways != value)
                {
                    m_buttonAlways = value;
                    OnChanged();
                }
            }
        }

        [DefaultValue(false)]
        internal bool Button
        {
            get { return m_button; }
            set
            {
                if (m_button != value)
                {
                    m_button = value;
                    OnChanged();
                }
            }
        }

        [DefaultValue(false)]
        internal bool FilterButton
        {
            get { return m_filterButton; }
            set
            {
                if (m_filterButton != value)
                {
                    m_filterButton = value;
                    OnChanged();
                }
            }
        }

        [DefaultValue(0)]
        [C1Description("Sets or retrieves the minimum width a column can resize to when in springmode.")]
        public int MinWidth
        {
            get { return m_minWidth; }
            set { m_minWidth = value; }
        }

        [C1Description("Sets or retrieves whether to display the divider for this column in the header area.")]
        [DefaultValue(true)]
        public bool HeaderDivider
        {
            get { return m_headDivider; }
            set
            {
                // A header divider change goes to OnCaptionDividerChanged, whereas FooterDivider
                // uses the general OnChanged.
                if (m_headDivider != value)
                {
                    m_headDivider = value;
                    OnCaptionDividerChanged();
                }
            }
        }

        [DefaultValue(true)]
        [C1Description("Sets or retrieves whether to display the divider for this column in the footer area.")]
        public bool FooterDivider
        {
            get { return m_footDivider; }
            set
            {
                if (m_footDivider != value)
                {
                    m_footDivider = value;
                    OnChanged();    // redraws the whole thing.
                }
            }
        }

        [C1Description("Sets or retrieves whether the FetchSellaRex event will be raised for a column.")]
        [DefaultValue(false)]
        public bool FetchStyle
        {
            get { return m_fetchStyle; }
            set
            {
                if (m_fetchStyle != value)
                {
                    m_fetchStyle = value;
                    OnChanged();
                }
            }
        }

        [DefaultValue(false)]
        [C1Description("Controls whether a column header will act like a standard button.")]
        public bool ButtonHeader
        {
            get { return m_buttonHeader; }
            set {m_buttonHeader = value;}
        }

        [C1Description("Controls whether a column footer will act like a standard button.")]
        [DefaultValue(false)]
        public bool ButtonFooter
        {
            get { return m_buttonFooter; }
            set { m_buttonFooter = value; }
        }

        [C1Description("Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event.")]
        [DefaultValue(false)]
        public bool OwnerDraw
        {
            get { return m_ownerDraw; }
            set { m_ownerDraw = value; }
        }

        //--

        //+ Data column
        [Browsable(false)]
        [C1Description("Returns the C1DataColumn associated with this column.")]
        public C1DataColumn DataColumn
        {
            get { return m_dataCol; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        protected virtual int DCIdx
        {
            // Returns this column's data-column index in the grid's column list, or -1 while
            // serializing. Outside serializing the getter needs an owner. The setter moves
            // nothing; it only stores the index for Attach to resolve.
            get
            {
                if (m_serializing)
                    return -1;
                return m_owner.m_owner.m_gridColumns.IndexOf(m_dataCol);
            }
            set
            {
                m_internalIdx = value;
            }
        }
        //--
        

        /// <summary>
        /// Adds a conditional style that is only applied to a certain cell status. 
        /// </summary>
        /// <param name="condition">The cell status condition to look for.</param>
        /// <param name="style">The style that will be applied when the defined condition is encountered.</param>
        public void AddSellaRex(SellaRexFlag condition, Style style)
        {
            // Conditional styles are kept on the cell style only, not on the heading or footer
            // styles. Every add and clear calls OnChanged so the view is told.
            this.m_styleColumn.addStatusCondition(condition, style);
            this.OnChanged();
        }

        /// <summary>
        /// Adds a conditional style that is only applied to a certain cell status 
        /// using a regular expression to match the data in the column. 
        /// </summary>
        /// <param name="condition">The cell status condition to look for.</param>
        /// <param name="style">The style that will be applied when the defined condition is encountered.</param>
        /// <param name="regex">The regular expression to apply to the column data to find matches.</param>
        public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
        {
            this.m_styleColumn.addRegexCondition(condition, regex, style);
            this.OnChanged();
        }

        /// <summary>
        /// Removes any conditional formatting applied to the selected cell status condition.
        /// </summary>
        /// <param name="condition">The cell status condition to clear.</param>
        public void ClearSellaRex(SellaRexFlag condition)
        {
            this.m_styleColumn.clearStatusCondition(condition);
            this.OnChanged();
        }

        /// <summary>
        ///  Removes a conditional regular expression style from the conditional list for the selected cell status.
        /// </summary>
        /// <param name="condition">The cell status condition to clear.</param>
        public void ClearRegexSellaRex(SellaRexFlag condition)
        {
            this.m_styleColumn.clearRegexCondition(condition, "");
            this.OnChanged();
        }

        /// <summary>
        /// Removes a specific conditional regular expression style from the conditional list for the selected cell status.
        /// </summary>
        /// <param name="condition">The cell status condition to clear.</param>
        /// <param name="regex">The regular expression to remove for the specific cell status.</param>
        public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
        {
            this.m_styleColumn.clearRegexCondition(condition, regex);
            this.OnChanged();
        }

        /// <summary>
        /// Performs the autosize operation on this column.
        /// </summary>
        public void AutoSize()
        {
            // Delegates to the owner view's AutoSizeCol, so the column must be attached.
            m_owner.AutoSizeCol(this);
        }
        /// <summary>
        /// Returns the name of this column (the header text).
        /// </summary>
        public string Name { get { return m_dataCol != null ? m_dataCol.Caption : string.Empty; } }

    }

    // class for the conditional styles
    internal class cellCond
    {
        /// <summary>
        /// status is a flag set. A match occurs when it equals the queried flags, shares any bit
        /// with them, or is AllCells.
        /// </summary>
        internal SellaRexFlag status;
        internal Style style;

        internal cellCond(SellaRexFlag qcds, Style s) { style = s; status = qcds; }
        internal cellCond(cellCond other)
        {
            this.status = other.status; 
            this.style = other.style;
        }

        internal virtual CellCondEnum getType() { return CellCondEnum.CCOND_STATUS; }
        /// <summary>
        /// Returns the stored style for a status match and ignores the text. For example, an entry
        /// with two flags set matches a query that carries either one of them.
        /// </summary>
        internal virtual bool match(out Style result, SellaRexFlag qcds, string text)
        {
            result = null;
            if (this.status == qcds ||
                (this.status & qcds) != 0 ||
                SellaRexFlag.AllCells == this.status)
            {
                result = this.style;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Equal only when both entries are plain status conditions with the same flags. On a
        /// cellCondRegex this returns false, because getType reports CCOND_REGEX, and the regex
        /// override depends on that.
        /// </summary>
        internal virtual bool isEqual(cellCond other)
        {
            return (this.status == other.status &&
                this.getType() == CellCondEnum.CCOND_STATUS &&
                this.getType() == other.getType());
        }
    }

    internal class cellCondRegex : cellCond
    {
        /// <summary>
        /// The compiled expression. It is null when the pattern was null or zero length, and match
        /// then never succeeds.
        /// </summary>
        private Regex expr;
        internal string expr_text;

        internal cellCondRegex(SellaRexFlag qcds, Style s, string reg) : base(qcds, s) { set(reg); }
        internal override CellCondEnum getType() { return CellCondEnum.CCOND_REGEX; }
        /// <summary>
        /// A null or zero-length pattern leaves expr null and expr_text empty. Otherwise the
        /// pattern is compiled and its text is kept for isEqual.
        /// </summary>
        private void set(string reg)
        {
            if (reg != null)
            {
                reg.Trim();
                if (reg.Length > 0)
                {
                    expr = new Regex(reg, System.Text.RegularExpressions.RegexOptions.Compiled);
                    expr_text = (string)reg.Clone();
                    return;
                }
            }
            expr_text = string.Empty;
        }

        internal override bool match(out Style result, SellaRexFlag qcds, string text)
        {
            result = null;
            // Empty text never matches. The same status test as the base class runs first, so the
            // expression is evaluated only for cells whose status qualifies.
            if (text.Length == 0 || expr == null)
                return false;   // happens with un-filled columns
            if (status == qcds || (status & qcds) != 0 || SellaRexFlag.AllCells == status)
            {
                System.Text.RegularExpressions.Match m = expr.Match(text);
                if (m.Success)
                {
                    result = style;
                    return true;
                }
            }
            return false;
        }
        internal override bool isEqual(cellCond other)
        {
            // When both entries have a pattern, they are compared by pattern text, ignoring case,
            // under the invariant culture.
            if (base.isEqual(other))
                return false;
            cellCondRegex o = other as cellCondRegex;

            if (o == null)
                return false;
            string oExpr_Text = o.expr_text;

            if (oExpr_Text.Length > 0 && expr_text.Length > 0)
            {
                return (string.Compare(oExpr_Text, expr_text, true, System.Globalization.CultureInfo.InvariantCulture) == 0);
            }
            else
            {
                return (expr_text.Length != 0 && oExpr_Text.Length != 0);
            }
        }
    }
}
