namespace C1.Xaml.FlexGrid
{
    using System.Collections;
    using System.ComponentModel;
    using Windows.UI.Text;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Media;

    public abstract class RowCol
    {
        /// <summary>
        /// Sizes, positions and indexes start at -1 until they are assigned.
        /// </summary>
        private double _size = -1;
        private double _position = -1;
        private int _index = -1;
        private int _dataIndex = -1;
        private int _visIndex = -1;
        /// <summary>
        /// A new row or column starts with the RowDefault flag set.
        /// </summary>
        private RowColFlags _flags = RowColFlags.RowDefault;
        private IList _list;
        private object _tag;
        private SellaRex _style;
        private SellaRex _styleHdr;

        protected RowCol()
        {
        }

        #region Public API

        [DefaultValue(true)]
        public bool Visible
        {
            get { return this.GetFlag(RowColFlags.Visible); }
            set { this.SetFlag(RowColFlags.Visible, value); }
        }

        public bool IsVisible
        {
            // True only when this row or column is Visible and its parent is not collapsed, so a
            // row hidden by a collapsed parent still reports Visible as true.
            get { return this.GetFlag(RowColFlags.Visible) && !this.GetFlag(RowColFlags.ParentCollapsed); }
        }

        public int VisibleIndex
        {
            get { return _visIndex; }
            // Only code inside the grid assembly sets this, when it recomputes the visible order.
            internal set { _visIndex = value; }
        }

        [DefaultValue(true)]
        public bool AllowResizing
        {
            get { return GetFlag(RowColFlags.AllowResizing); }
            set { SetFlag(RowColFlags.AllowResizing, value); }
        }

        [DefaultValue(true)]
        public bool AllowDragging
        {
            get { return GetFlag(RowColFlags.AllowDragging); }
            set { this.SetFlag(RowColFlags.AllowDragging, value); }
        }

        public bool AllowMerging
        {
            get { return GetFlag(RowColFlags.AllowMerging); }
            set { SetFlag(RowColFlags.AllowMerging, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the row or column is selected.
        /// </summary>
        public virtual bool Selected
        {
            get { return GetFlag(RowColFlags.Selected); }
            set { SetFlag(RowColFlags.Selected, value); }
        }

        public bool IsReadOnly
        {
            get { return GetFlag(RowColFlags.ReadOnly); }
            set { this.SetFlag(RowColFlags.ReadOnly, value); }
        }

        public abstract BrateTra Grid { get; }
        public abstract GridPanel GridPanel { get; }

        /// <summary>
        /// Sets the cell style. <see cref="SellaRex"/>.
        /// </summary>
        public SellaRex SellaRex
        {
            get { return _style; }
            set
            {
                // Assigning the same style again neither re-subscribes nor redraws, so the handler
                // is never attached twice to one style.
                if (_style != value)
                {
                    if (_style != null)
                    {
                        // Detach from the outgoing style so its later edits no longer redraw this
                        // grid, and so it no longer holds a reference back to this object.
                        _style.PropertyChanged -= StylePropertyChanged;
                    }
                    _style = value;
                    if (_style != null)
                    {
                        _style.PropertyChanged += StylePropertyChanged;
                    }
                    // Grid can be null before the row or column is attached, and then the change
                    // is only stored.
                    if (this.Grid != null)
                    {
                        this.Grid.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the header cell style. <see cref="SellaRex"/>.
        /// </summary>
        public SellaRex HeaderSellaRex
        {
            get { return _styleHdr; }
            set
            {
                // Follows the same rules as SellaRex, applied to the header style.
                if (_styleHdr != value)
                {
                    if (_styleHdr != null)
                    {
                        _styleHdr.PropertyChanged -= StylePropertyChanged;
                    }
                    _styleHdr = value;
                    if (_styleHdr != null)
                    {
                        _styleHdr.PropertyChanged += StylePropertyChanged;
                    }
                    if (this.Grid != null)
                    {
                        this.Grid.Invalidate();
                    }
                }
            }
        }

        #region SellaRex

        /// <summary>
        /// Gets or sets the <see cref="T:Windows.UI.Xaml.Media.FontFamily" /> that is used in  cells in the row.
        /// </summary>
        /// <returns>
        /// The <see cref="T:Windows.UI.Xaml.Media.FontFamily" /> used in cells in the row.
        /// </returns>
        [DefaultValue(null)]
        public FontFamily FontFamily
        {
            get
            {
                // Reading never creates a style. With no style assigned this returns null rather
                // than a grid-wide default.
                return SellaRex == null
                    ? null
                    : SellaRex.FontFamily;
            }
            set
            {
                GetStyle().FontFamily = value;
            }
        }

        /// <summary>
        /// Gets or sets the font weight of cells in the row.
        /// </summary>
        /// <returns>The font weight of cells in the row. The default value is
        /// Normal.</returns>
        public FontWeight FontWeight
        {
            get
            {
                // Returns Normal both when there is no style and when the style leaves FontWeight
                // unset, so this getter never reports an unset weight.
                return SellaRex == null
                    ? FontWeights.Normal
                    : SellaRex.FontWeight ?? FontWeights.Normal;
            }
            set
            {
                GetStyle().FontWeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of cells in the row.
        /// </summary>
        /// <returns>The style of cells in the row.</returns>
        [TypeConverter(typeof(NullableObjectConverter<FontStyle>))]
        [DefaultValue(null)]
        public FontStyle? FontStyle
        {
            get
            {
                return SellaRex == null
                    ? null
                    : SellaRex.FontStyle;
            }
            set
            {
                GetStyle().FontStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the font size of cells in the row.
        /// </summary>
        /// <returns>The font size of cells in the row.</returns>
        [TypeConverter(typeof(NullableObjectConverter<double>))]
        [DefaultValue(typeof(double?), null)]
        public double? FontSize
        {
            get
            {
                return SellaRex == null
                    ? null
                    : SellaRex.FontSize;
            }
            set
            {
                GetStyle().FontSize = value;
            }
        }

        /// <summary>
        /// Gets or sets a Brush that defines the background of cells in the row.
        /// </summary>
        /// <returns>
        /// A Brush that defines the background of cells in the row. For possible
        /// values, see Brushes.
        /// </returns>
        [DefaultValue(null)]
        public Brush Background
        {
            get
            {
                return SellaRex == null
                    ? null
                    : SellaRex.Background;
            }
            set
            {
                GetStyle().Background = value;
            }
        }

        /// <summary>
        /// Gets or sets a Brush that defines the foreground color of cells in
        /// the row.
        /// </summary>
        /// <returns>
        /// A Brush that describes the foreground color of cells in the row. For
        /// possible values, see Brushes.
        /// </returns>
        [DefaultValue(null)]
        public Brush Foreground
        {
            get
            {
                return SellaRex == null
                    ? null
                    : SellaRex.Foreground;
            }
            set
            {
                GetStyle().Foreground = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment characteristics that are
        /// applied to values in cells of the row.
        /// </summary>
        /// <returns>
        /// The horizontal alignment of values in cells of the row.
        /// </returns>
        [TypeConverter(typeof(NullableObjectConverter<HorizontalAlignment>))]
        [DefaultValue(null)]
        public HorizontalAlignment? HorizontalAlignment
        {
            get
            {
                return SellaRex == null
                    ? null
                    : SellaRex.HorizontalAlignment;
            }
            set
            {
                GetStyle().HorizontalAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment characteristics that are applied
        /// to values in cells of the row.
        /// </summary>
        /// <returns>
        /// The vertical alignment of values in cells of the row.
        /// </returns>
        [TypeConverter(typeof(NullableObjectConverter<VerticalAlignment>))]
        [DefaultValue(null)]
        public VerticalAlignment? VerticalAlignment
        {
            get
            {
                return SellaRex == null
                    ? null
                    : SellaRex.VerticalAlignment;
            }
            set
            {
                GetStyle().VerticalAlignment = value;
            }
        }

        #endregion SellaRex

        #region HeaderSellaRex

        /// <summary>
        /// Gets or sets the <see cref="T:Windows.UI.Xaml.Media.FontFamily" /> that is used in  header cells in the row.
        /// </summary>
        /// <returns>
        /// The <see cref="T:Windows.UI.Xaml.Media.FontFamily" /> used in header cells in the row.
        /// </returns>
        [DefaultValue(null)]
        public FontFamily HeaderFontFamily
        {
            get
            {
                // Reading never creates the header style. With none assigned this returns null.
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.FontFamily;
            }
            set
            {
                GetHeaderStyle().FontFamily = value;
            }
        }

        /// <summary>
        /// Gets or sets the font weight of header cells in the row.
        /// </summary>
        /// <returns>The font weight of header cells in the row. The default value is
        /// Normal.</returns>
        public FontWeight HeaderFontWeight
        {
            get
            {
                // Returns Normal both when there is no header style and when it leaves FontWeight
                // unset.
                return HeaderSellaRex == null
                    ? FontWeights.Normal
                    : HeaderSellaRex.FontWeight ?? FontWeights.Normal;
            }
            set
            {
                GetHeaderStyle().FontWeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of header cells in the row.
        /// </summary>
        /// <returns>The style of header cells in the row.</returns>
        [TypeConverter(typeof(NullableObjectConverter<FontStyle>))]
        [DefaultValue(null)]
        public FontStyle? HeaderFontStyle
        {
            get
            {
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.FontStyle;
            }
            set
            {
                GetHeaderStyle().FontStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the font size of header cells in the row.
        /// </summary>
        /// <returns>The font size of header cells in the row.</returns>
        [TypeConverter(typeof(NullableObjectConverter<double>))]
        [DefaultValue(null)]
        public double? HeaderFontSize
        {
            get
            {
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.FontSize;
            }
            set
            {
                GetHeaderStyle().FontSize = value;
            }
        }

        /// <summary>
        /// Gets or sets a Brush that defines the background of header cells in the row.
        /// </summary>
        /// <returns>
        /// A Brush that defines the background of header cells in the row. For possible
        /// values, see Brushes.
        /// </returns>
        [DefaultValue(null)]
        public Brush HeaderBackground
        {
            get
            {
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.Background;
            }
            set
            {
                GetHeaderStyle().Background = value;
            }
        }

        /// <summary>
        /// Gets or sets a Brush that defines the foreground color of header cells in
        /// the row.
        /// </summary>
        /// <returns>
        /// A Brush that describes the foreground color of header cells in the row. For
        /// possible values, see Brushes.
        /// </returns>
        [DefaultValue(null)]
        public Brush HeaderForeground
        {
            get
            {
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.Foreground;
            }
            set
            {
                GetHeaderStyle().Foreground = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment characteristics that are
        /// applied to values in header cells of the row.
        /// </summary>
        /// <returns>
        /// The horizontal alignment of values in header cells of the row.
        /// </returns>
        [TypeConverter(typeof(NullableObjectConverter<HorizontalAlignment>))]
        [DefaultValue(null)]
        public HorizontalAlignment? HeaderHorizontalAlignment
        {
            get
            {
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.HorizontalAlignment;
            }
            set
            {
                GetHeaderStyle().HorizontalAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment characteristics that are applied
        /// to values in header cells of the row.
        /// </summary>
        /// <returns>
        /// The vertical alignment of values in header cells of the row.
        /// </returns>
        [TypeConverter(typeof(NullableObjectConverter<VerticalAlignment>))]
        [DefaultValue(null)]
        public VerticalAlignment? HeaderVerticalAlignment
        {
            get
            {
                return HeaderSellaRex == null
                    ? null
                    : HeaderSellaRex.VerticalAlignment;
            }
            set
            {
                GetHeaderStyle().VerticalAlignment = value;
            }
        }

        #endregion HeaderSellaRex

        #endregion

        #region Internals

        internal double Size
        {
            get { return _size; }
            set
            {
                // Notifies only on an exact change, so assigning the current size again raises
                // nothing.
                if (value != _size)
                {
                    _size = value;
                    this.OnPropertyChanged("Size");
                }
            }
        }

        internal double Position
        {
            get { return _position; }
            // Position, ItemIndex and DataIndex are plain stores that raise no notification.
            set
            {
                _position = value;
            }
        }

        internal int ItemIndex
        {
            get { return _index; }
            set { _index = value; }
        }

        internal int DataIndex
        {
            get { return _dataIndex; }
            set
            {
                _dataIndex = value;
            }
        }

        internal bool GetFlag(RowColFlags flag)
        {
            // A mask with several bits reads as true if any one of them is set, not only when all
            // are.
            return (_flags & flag) != 0;
        }

        /// <summary>
        /// The property-changed notification fires only when the bit actually changes. The property
        /// name it passes is the enum member's name, so renaming a RowColFlags member also renames
        /// the notification that derived classes receive.
        /// </summary>
        internal void SetFlag(RowColFlags flag, bool value)
        {
            if (value != this.GetFlag(flag))
            {
                _flags = (value)
                    ? _flags | flag
                    : _flags & ~flag;
                this.OnPropertyChanged(flag.ToString());
            }
        }

        /// <summary>
        /// Stores the size without the change notification that the Size setter raises.
        /// </summary>
        internal void SetSize(double size)
        {
            _size = size;
        }

        internal RowColFlags Flags
        {
            get { return _flags; }
            // Replaces every flag at once and raises no notification, unlike SetFlag.
            set { _flags = value; }
        }

        internal IList List
        {
            get { return _list; }
            set { _list = value; }
        }

        protected abstract void OnPropertyChanged(string name);
        internal abstract void UpdateBrushes();

        #endregion

        #region object model

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Ignores the sender and arguments, so one handler serves both the cell style and the
        /// header style. Any property change on either one redraws the whole grid.
        /// </summary>
        protected void StylePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                this.Grid.Invalidate();
            }
        }

        /// <summary>
        /// Creates the style on first write and subscribes to it so later edits redraw. Any style
        /// setter creates a SellaRex, even when it assigns null.
        /// </summary>
        private SellaRex GetStyle()
        {
            if (_style == null)
            {
                _style = new SellaRex();
                _style.PropertyChanged += StylePropertyChanged;
            }

            return _style;
        }

        /// <summary>
        /// Creates the header style lazily and subscribes to it, the same way GetStyle does for
        /// cell styles.
        /// </summary>
        private SellaRex GetHeaderStyle()
        {
            if (_styleHdr == null)
            {
                _styleHdr = new SellaRex();
                _styleHdr.PropertyChanged += StylePropertyChanged;
            }

            return _styleHdr;
        }

        #endregion
    }
}
