using System;
using System.Windows;
using System.Windows.Media;
using System.Collections;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Shared state for one grid line: its size and position, its indexes, a set of flag bits
    /// behind the boolean properties, and two optional styles whose edits repaint the owning grid.
    /// </summary>
    public abstract class RowCol
    {
        // ** fields
        double _size = -1;
        /// <summary>
        /// Size, position and the indexes start at -1, which marks a value not yet assigned.
        /// </summary>
        double _position = -1;
        int _index = -1;
        int _dataIndex = -1;
        int _visIndex = -1;
        /// <summary>
        /// Every boolean property below reads and writes one bit of this field through GetFlag and
        /// SetFlag.
        /// </summary>
        RowColFlags _flags = RowColFlags.RowDefault;
        IList _list;
        object _tag;
        SellaRex _style;
        SellaRex _styleHdr;

        // ** ctor
        protected RowCol()
        {
        }

        // ** properties
        /// <summary>
        /// Gets or sets whether the row is visible.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Visible
        {
            get { return GetFlag(RowColFlags.Visible); }
            set { SetFlag(RowColFlags.Visible, value); }
        }
        /// <summary>
        /// Gets whether the row is actually visible (the Visible property is not FALSE, and the row's 
        /// parent group is not collapsed).
        /// </summary>
        public bool IsVisible
        {
            // This is kept apart from Visible so that collapsing a group never overwrites the
            // row's own setting. A row with Visible false stays hidden after its group is expanded
            // again, and a visible row reappears.
            get { return GetFlag(RowColFlags.Visible) && !GetFlag(RowColFlags.ParentCollapsed); }
        }
        /// <summary>
        /// Gets the index of this row among the visible rows.
        /// </summary>
        public int VisibleIndex
        {
            // This stays -1 until the owner assigns it.
            get { return _visIndex; }
            internal set { _visIndex = value; }
        }

        /// <summary>
        /// Gets or sets the row can be resized using the mouse.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowResizing
        {
            get { return GetFlag(RowColFlags.AllowResizing); }
            set { SetFlag(RowColFlags.AllowResizing, value); }
        }
        /// <summary>
        /// Gets or sets whether the user can drag the row to move it.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowDragging
        {
            get { return GetFlag(RowColFlags.AllowDragging); }
            set { SetFlag(RowColFlags.AllowDragging, value); }
        }
        public bool AllowMerging
        {
            get { return GetFlag(RowColFlags.AllowMerging); }
            set { SetFlag(RowColFlags.AllowMerging, value); }
        }

        /// <summary>
        /// Gets or sets whether this row is initially selected.
        /// </summary>
        public virtual bool Selected
        {
            get { return GetFlag(RowColFlags.Selected); }
            set { SetFlag(RowColFlags.Selected, value); }
        }
        /// <summary>
        /// Gets or sets whether the cell can be changed by the user.
        /// </summary>
        public bool IsReadOnly
        {
            get { return GetFlag(RowColFlags.ReadOnly); }
            set { SetFlag(RowColFlags.ReadOnly, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="SellaRex"/> that determines the default appearance of cells in the column.
        /// </summary>
        public SellaRex SellaRex
        {
            get { return _style; }
            set
            {
                // Assigning the instance already held does nothing, so the handler is not attached
                // twice and no repaint happens.
                if (_style != value)
                {
                    if (_style != null)
                    {
                        // Detach from the old style first. Otherwise its edits would still repaint
                        // this grid, and the old style would keep this object reachable through
                        // its event.
                        _style.PropertyChanged -= StylePropertyChanged;
                    }

                    _style = value; // apply new style

                    if (_style != null)
                    {
                        _style.PropertyChanged += StylePropertyChanged;
                    }

                    // Grid is null until the object belongs to a grid, and then the style is only
                    // stored.
                    if (Grid != null)
                    {
                        Grid.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="SellaRex"/> that determines the appearance of this header cell.
        /// </summary>
        public SellaRex HeaderSellaRex
        {
            get { return _styleHdr; }
            set
            {
                // The same rules apply as for SellaRex: the same instance is a no-op, and the old
                // handler is detached before the new one is attached.
                if (_styleHdr != value)
                {
                    if (_styleHdr != null)
                    {
                        _styleHdr.PropertyChanged -= StylePropertyChanged;
                    }

                    _styleHdr = value; // apply new style

                    if (_styleHdr != null)
                    {
                        _styleHdr.PropertyChanged += StylePropertyChanged;
                    }

                    if (Grid != null)
                    {
                        Grid.Invalidate();
                    }
                }
            }
        }

        // cell styles
        /// <summary>
        /// Gets or sets the default font family.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public FontFamily FontFamily
        {
            // Getters return null when no style exists and never create one. Setters go through
            // GetStyle, so even assigning null allocates a SellaRex and repaints the grid.
            get { return SellaRex == null ? null : SellaRex.FontFamily; }
            set { GetStyle(false).FontFamily = value; }
        }
        /// <summary>
        /// Gets or sets the default font weight.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.FontWeight>))]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.FontWeight? FontWeight
        {
            get { return SellaRex == null ? null : SellaRex.FontWeight; }
            set { GetStyle(false).FontWeight = value; }
        }
        /// <summary>
        /// Gets or sets the default font style.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.FontStyle>))]
        public System.Windows.FontStyle? FontStyle
        {
            get { return SellaRex == null ? null : SellaRex.FontStyle; }
            set { GetStyle(false).FontStyle = value; }
        }
        /// <summary>
        /// Gets or sets the default font size.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<double>))]
        [System.ComponentModel.DefaultValue(typeof(System.Nullable<double>), null)]
        public double? FontSize
        {
            get { return SellaRex == null ? null : SellaRex.FontSize; }
            set { GetStyle(false).FontSize = value; }
        }
        /// <summary>
        /// Gets or sets whether text is wrapped in column cells.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<bool>))]
        [System.ComponentModel.DefaultValue(null)]
        public bool? TextWrapping
        {
            get { return SellaRex == null ? null : SellaRex.TextWrapping; }
            set { GetStyle(false).TextWrapping = value; }
        }
        /// <summary>
        /// Gets or sets whether text is trimmed (and ellipsed) in column cells.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.TextTrimming>))]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.TextTrimming? TextTrimming
        {
            get { return SellaRex == null ? null : SellaRex.TextTrimming; }
            set { GetStyle(false).TextTrimming = value; }
        }
        /// <summary>
        /// Gets or sets the default background for cells in this column.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Brush Background
        {
            get { return SellaRex == null ? null : SellaRex.Background; }
            set { GetStyle(false).Background = value; }
        }
        /// <summary>
        /// Gets or sets the default foreground for cells in this column.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Brush Foreground
        {
            get { return SellaRex == null ? null : SellaRex.Foreground; }
            set { GetStyle(false).Foreground = value; }
        }
        /// <summary>
        /// Gets or sets the default horizontal alignment for cells in this column.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.HorizontalAlignment>))]
        public System.Windows.HorizontalAlignment? HorizontalAlignment
        {
            get { return SellaRex == null ? null : SellaRex.HorizontalAlignment; }
            set { GetStyle(false).HorizontalAlignment = value; }
        }
        /// <summary>
        /// Gets or sets the default vertical alignment for cells in this column.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.VerticalAlignment>))]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.VerticalAlignment? VerticalAlignment
        {
            get { return SellaRex == null ? null : SellaRex.VerticalAlignment; }
            set { GetStyle(false).VerticalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the default font family.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public FontFamily HeaderFontFamily
        {
            // The same pattern applies to HeaderSellaRex: reading never creates it, and writing
            // always does.
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.FontFamily; }
            set { GetStyle(true).FontFamily = value; }
        }
        /// <summary>
        /// Gets or sets the default font weight.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.FontWeight>))]
        public System.Windows.FontWeight? HeaderFontWeight
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.FontWeight; }
            set { GetStyle(true).FontWeight = value; }
        }
        /// <summary>
        /// Gets or sets the default font style.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.FontStyle>))]
        public System.Windows.FontStyle? HeaderFontStyle
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.FontStyle; }
            set { GetStyle(true).FontStyle = value; }
        }
        /// <summary>
        /// Gets or sets the default font size.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<double>))]
        [System.ComponentModel.DefaultValue(null)]
        public double? HeaderFontSize
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.FontSize; }
            set { GetStyle(true).FontSize = value; }
        }
        /// <summary>
        /// Gets or sets whether text is wrapped in column cells.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<bool>))]
        [System.ComponentModel.DefaultValue(null)]
        public bool? HeaderTextWrapping
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.TextWrapping; }
            set { GetStyle(true).TextWrapping = value; }
        }
        /// <summary>
        /// Gets or sets whether text is trimmed (and ellipsed) in column cells.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.TextTrimming>))]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.TextTrimming? HeaderTextTrimming
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.TextTrimming; }
            set { GetStyle(true).TextTrimming = value; }
        }
        /// <summary>
        /// Gets or sets the default background for cells in this column.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Brush HeaderBackground
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.Background; }
            set { GetStyle(true).Background = value; }
        }
        /// <summary>
        /// Gets or sets the default foreground for cells in this column.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public Brush HeaderForeground
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.Foreground; }
            set { GetStyle(true).Foreground = value; }
        }
        /// <summary>
        /// Gets or sets the default horizontal alignment for cells in this column.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.HorizontalAlignment>))]
        [System.ComponentModel.DefaultValue(null)]
        public System.Windows.HorizontalAlignment? HeaderHorizontalAlignment
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.HorizontalAlignment; }
            set { GetStyle(true).HorizontalAlignment = value; }
        }
        /// <summary>
        /// Gets or sets the default vertical alignment for cells in this column.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.TypeConverter(typeof(NullableObjectConverter<System.Windows.VerticalAlignment>))]
        public System.Windows.VerticalAlignment? HeaderVerticalAlignment
        {
            get { return HeaderSellaRex == null ? null : HeaderSellaRex.VerticalAlignment; }
            set { GetStyle(true).VerticalAlignment = value; }
        }

        /// <summary>
        /// Any property change on either style repaints the whole grid. The sender is not checked,
        /// so a style shared by several rows repaints the grid of each one.
        /// </summary>
        protected void StylePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Grid != null) Grid.Invalidate();
        }

        SellaRex GetStyle(bool header)
        {
            if (header)
            {
                // Create through the property rather than the field, so the new style gets the
                // change handler and the grid is invalidated.
                if (HeaderSellaRex == null) HeaderSellaRex = new SellaRex();
                return HeaderSellaRex;
            }
            else
            {
                if (SellaRex == null) SellaRex = new SellaRex();
                return SellaRex;
            }
        }

        // ** internal
        internal double Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Raise "Size" only on a real change. SetSize writes the field with no
                // notification.
                if (value != _size)
                {
                    _size = value;
                    OnPropertyChanged("Size");
                }
            }
        }
        internal double Position
        {
            get { return _position; }
            set { _position = value; }
        }
        internal int ItemIndex
        {
            get { return _index; }
            set { _index = value; }
        }
        internal int DataIndex
        {
            get { return _dataIndex; }
            set { _dataIndex = value; }
        }
        internal bool GetFlag(RowColFlags flag)
        {
            // This is true when any bit of flag is set, so a combined mask tests for any of its
            // members, not all of them.
            return ((RowColFlags)(_flags & flag) != 0);
        }
        internal void SetFlag(RowColFlags flag, bool value)
        {
            // No event is raised when the bit already holds the requested value.
            if (value != GetFlag(flag))
            {
                _flags = (RowColFlags)(value
                    ? ((int)_flags | (int)flag)
                    : ((int)_flags & ~(int)flag));
                // The event name is the enum name, not the property name: IsReadOnly raises
                // "ReadOnly" and IsCollapsed raises "Collapsed".
                OnPropertyChanged(flag.ToString());
            }
        }
        /// <summary>
        /// This skips the change check and the OnPropertyChanged call that the Size setter
        /// performs.
        /// </summary>
        internal void SetSize(double size)
        {
            _size = size;
        }

        /// <summary>
        /// This replaces all bits at once and, unlike SetFlag, raises no property change.
        /// </summary>
        internal RowColFlags Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        internal IList List
        {
            get { return _list; }
            set { _list = value; }
        }

        // ** public members

        /// <summary>
        /// Gets or sets an arbitrary object storing data for the row.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        // ** abstract members (overrides)

        /// <summary>
        /// Gets the grid that contains the row.
        /// </summary>
        abstract public BrateTra Grid { get; }
        /// <summary>
        /// Gets the grid panel containing this row.
        /// </summary>
        abstract public GridPanel GridPanel { get; }

        /// <summary>
        /// This receives "Size", "Level" or a RowColFlags name from SetFlag.
        /// </summary>
        abstract protected void OnPropertyChanged(string name);
        abstract internal void UpdateBrushes();
    }
}
