namespace C1.Win.BrateTra
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Collections;
	using System.Drawing.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using C1.Win.BrateTra;
	using C1.Win.BrateTra.Util;
	using C1.Win.BrateTra.Util.Styles;
	using C1.Win.Localization;

	/// <summary>
	/// Abstract base class for the <see cref="Row"/> and <see cref="Column"/> classes.
	/// Holds state and style properties that are common to rows and columns.
	/// </summary>
	/// <seealso cref="Row"/>
	/// <seealso cref="Column"/>
	/// <seealso cref="RowColCollection"/>
	public abstract partial class RowCol
	{
		#region ** fields
		internal int size;
		/// <summary>
		/// Start coordinate, filled in by the collection's Update and read through Beg.
		/// </summary>
		internal int begin;
		internal int dataIndex;
		internal RowFlags flags;
		internal RowColCollection parentCollection;
		internal Style style;
		internal Style fixedStyle;
		internal object userData;
		#endregion

		#region ** ctor
		/// <summary>
		/// Creates a new <see cref="RowCol"/> instance.
		/// </summary>
		protected RowCol()
		{
			// -1 marks "no explicit size" until one is assigned.
			size = -1;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets whether this row or column is visible.
		/// </summary>
		[C1Category(typeof(RuntimeStrings), "Layout"),
		DefaultValue(true),
		C1Description(typeof(RuntimeStrings), "RC.Visible", "Gets or sets whether this row or column is visible.")]
		public virtual bool Visible
		{
			// The Visible bit stores the hidden state, so a cleared bit (the default) means
			// visible.
			get { return (flags & RowFlags.Visible) == 0; }
			set {
				if (SetFlag(RowFlags.Visible, !value))
				{ 
					if (parentCollection != null) parentCollection.VisibleChanged = true;
					MarkLayoutDirty();
					NotifyChanged(GridChangedTypeEnum.GridChanged);
				}
			}
		}

		/// <summary>
		/// Gets whether the row or column is collapsed.
		/// </summary>
		[Browsable(false)]
		public bool IsCollapsed
		{
			get { return (flags & RowFlags.Collapsed) != 0; }
		}

		/// <summary>
		/// Gets whether the row or column is visible and not collapsed.
		/// </summary>
		[Browsable(false)]
		public bool IsVisible
		{
			get { return Visible && !IsCollapsed; }
		}

		/// <summary>
		/// Gets or sets whether the row or column is selected.
		/// </summary>
		[DefaultValue(false), Browsable(false)]
		public virtual bool Selected
		{
			get { return (flags & RowFlags.Selected) != 0; }
			set {
				if (SetFlag(RowFlags.Selected, value))
					Invalidate();
			}

		}

		/// <summary>
		/// Gets or sets a user-defined object associated with this row or column.
		/// </summary>
		[Browsable(false)]
		public virtual object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// Gets or sets whether the user can drag this row or column with the mouse.
		/// </summary>
		[C1Category(typeof(RuntimeStrings), "Behavior"), DefaultValue(true),
		C1Description(typeof(RuntimeStrings), "RC.AllowDragging", "Gets or sets whether the user can drag this row or column with the mouse.")]
		public virtual bool AllowDragging
		{
			// NoDragging, NoResizing and RowColNotEditable are also stored inverted, so all of
			// them default to "allowed" when flags is zero.
			get { return (flags & RowFlags.NoDragging) == 0; }
			set { SetFlag(RowFlags.NoDragging, !value); }
		}

		/// <summary>
		/// Gets or sets whether the user can resize this row or column with the mouse.
		/// </summary>
		[C1Category(typeof(RuntimeStrings), "Behavior"), DefaultValue(true),
		C1Description(typeof(RuntimeStrings), "RC.AllowResizing", "Gets or sets whether the user can resize this row or column with the mouse.")]
		public virtual bool AllowResizing
		{
			get { return (flags & RowFlags.NoResizing) == 0;}
			set { SetFlag(RowFlags.NoResizing, !value);}
		}

		/// <summary>
		/// Specifies whether adjacent cells with similar contents will be merged.
		/// </summary>
		[C1Category(typeof(RuntimeStrings), "Behavior"), DefaultValue(false),
		C1Description(typeof(RuntimeStrings), "RC.AllowMerging", "Specifies whether adjacent cells with similar contents will be merged.")]
		public virtual bool AllowMerging
		{
			get { return (flags & RowFlags.AllowMerging) != 0; }
			set {
				if (SetFlag(RowFlags.AllowMerging, value))
					NotifyChanged(GridChangedTypeEnum.RepaintGrid);
			}
		}

		/// <summary>
		/// Gets or sets whether cells on this row or column can be edited by the user.
		/// </summary>
		[C1Category(typeof(RuntimeStrings), "Behavior"), DefaultValue(true),
		C1Description(typeof(RuntimeStrings), "RC.AllowEditing", "Gets or sets whether cells on this row or column can be edited by the user.")]
		public virtual bool AllowEditing
		{
			get { return (flags & RowFlags.RowColNotEditable) == 0; }
			set { 
				if (SetFlag(RowFlags.RowColNotEditable, !value))
					Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the type of object stored in this row or column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		TypeConverter("C1.Win.BrateTra.Design.GridDataTypeConverter, C1.Win.BrateTra.4.Design"),
		DefaultValue(null),
		C1Category(typeof(RuntimeStrings), "Layout"),
		C1Description(typeof(RuntimeStrings), "RC.DataType", "Gets or sets the type of object stored in this row or column.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual Type DataType
		{
			get { return StyleDisplay.DataType; }
			set {
				StyleNew.DataType = value;
				// Once the collection is ready, only the stored type changes. Alignment and the
				// default date format are left as they are.
				if (parentCollection != null && parentCollection.isReady) return;
				SetTypeStyle(value);

				// set default format for DateTime fields
				if (value == typeof(DateTime))
				{
					// DateTime defaults to the "d" format when this setter is used.
					Format = "d";
				}
				else if (Format == "d")
				{
					Format = null;
				}
			}
		}

		[Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor)),
		DefaultValue(null),
		C1Description(typeof(RuntimeStrings), "RC.Format", "Gets or sets the format used to display values in this row or column.")]
		public string Format
		{
			get { return StyleDisplay.Format; }
			set { StyleNew.Format = value; }
		}

		/// <summary>
		/// Gets or sets the edit mask to be used when editing entries in this row or column.
		/// </summary>
		[C1Category(typeof(RuntimeStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Editor("C1.Win.BrateTra.Design.InputMaskEditor, C1.Win.BrateTra.4.Design", typeof(UITypeEditor)),
		DefaultValue(null),
		C1Description(typeof(RuntimeStrings), "RC.EditMask", "Gets or sets the edit mask to be used when editing entries in this row or column.")]
		public string EditMask
		{
			get { return StyleDisplay.EditMask; }
			set { StyleNew.EditMask = value; }
		}

		/// <summary>
		/// Gets the index of this row or column within the <see cref="RowColCollection"/>.
		/// </summary>
		[Browsable(false)]
		public virtual int Index
		{
			get {
				// -1 means the item is not in a collection.
				if (parentCollection == null) return -1;
				return parentCollection.items.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets a copy of the style used to display cells in this row or column.
		/// </summary>
		/// <see cref="StyleNew"/>
		/// <see cref="StyleDisplay"/>
		[Browsable(false)]
		public virtual SellaRex Style
		{
			get {
				if (style == null) return null;
				// A new SellaRex object is built on every read.
				return new SellaRex(style);
			}
			set {
				// The style object held by the given SellaRex is stored, and changes are detected
				// by reference. A null value reverts to the collection styles.
				Style style = value == null ? null : value.nativeStyle;
				if (style == this.style)
					return;
				this.style = style;
				NotifyChanged(GridChangedTypeEnum.StyleApplied);
				Invalidate();
			}
		}

		/// <summary>
		/// Gets a copy of the style used to display cells in this row or column.
		/// </summary>
		/// <remarks>
		/// Unlike the <see cref="Style"/> property, this property always returns a 
		/// usable <see cref="SellaRex"/> object.
		/// If this row or column has no custom style yet, then this property creates 
		/// a new one which is applied to this <see cref="RowCol"/>, then returns it.
		/// </remarks>
		/// <see cref="StyleDisplay"/>
		[Browsable(false)]
		public virtual SellaRex StyleNew
		{
			get {
				// if not using custom style, create it now
				if (style == null && parentCollection != null)
					style = parentCollection.GetStyle();
				return style != null ? new SellaRex(style) : null;
			}
		}

		/// <summary>
		/// Gets a copy of the style that is currently being used to display cells in this row or column.
		/// </summary>
		/// <seealso cref="StyleNew"/>
		[Browsable(false)]
		public virtual SellaRex StyleDisplay
		{
			get {
				Style style = this.style;
				if (style == null && parentCollection != null)
				{
					style = parentCollection.GetStyleFor(SellaRexEnum.Normal);
					int n = Index;
					// Precedence is fixed, then frozen, then alternate. Only rows alternate,
					// counting from the first non-fixed row. With Fixed=1, rows 1, 3, 5 get
					// Alternate and rows 2, 4 get Normal.
					if (n < parentCollection.Fixed)
						style = parentCollection.GetStyleFor(SellaRexEnum.Fixed);
					else if (n < parentCollection.Fixed + parentCollection.Frozen)
						style = parentCollection.GetStyleFor(SellaRexEnum.Frozen);
					else if (parentCollection is RowCollection && (n - parentCollection.Fixed) % 2 == 0)
						style = parentCollection.GetStyleFor(SellaRexEnum.Alternate);
				}
				return style != null ? new SellaRex(style) : null;
			}
		}

		/// <summary>
		/// Gets or sets a copy of the style used to display fixed cells in this row or column.
		/// </summary>
		[Browsable(false)]
		public virtual SellaRex StyleFixed
		{
			get {
				if (fixedStyle == null) return null;
				return new SellaRex(fixedStyle);
			}
			set {
				Style style = value == null ? null : value.nativeStyle;
				if (style == fixedStyle)
					return;
				fixedStyle = style;
				NotifyChanged(GridChangedTypeEnum.StyleApplied);
				Invalidate();
			}
		}

		/// <summary>
		/// Gets a copy of the style used to display fixed cells in this row or column.
		/// </summary>
		/// <remarks>
		/// Unlike the <see cref="StyleFixed"/> property, this property always returns a 
		/// usable <see cref="SellaRex"/> object.
		/// If this row or column has no custom fixed style yet, then this property creates 
		/// a new one which is applied to this <see cref="RowCol"/>, then returns it.
		/// </remarks>
		/// <see cref="StyleFixedDisplay"/>
		[Browsable(false)]
		public virtual SellaRex StyleFixedNew
		{
			get {
				// if not using custom style, create it now
				if (fixedStyle == null && parentCollection != null)
					fixedStyle = parentCollection.GetStyle();
				return fixedStyle != null ? new SellaRex(fixedStyle) : null;
			}
		}

		/// <summary>
		/// Gets a copy of the style that is currently being used to display fixed cells in this row or column.
		/// </summary>
		/// <see cref="StyleFixedNew"/>
		[Browsable(false)]
		public virtual SellaRex StyleFixedDisplay
		{
			get {
				Style style = fixedStyle;
				// With no custom fixed style, the collection's Fixed style is used, whatever the
				// item's position.
				if (style == null && parentCollection != null)
					style = parentCollection.GetStyleFor(SellaRexEnum.Fixed);
				return style != null ? new SellaRex(style) : null;
			}
		}

		/// <summary>
		/// Gets or sets the alignment for text in this row or column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(TextAlignEnum.GeneralCenter),
		C1Description(typeof(RuntimeStrings), "RC.TextAlign", "Gets or sets the alignment for text in this row or column."),
		Category("Appearance")]
		public TextAlignEnum TextAlign
		{
			get { return StyleDisplay.TextAlign; }
			set { StyleNew.TextAlign = value; }
		}

		/// <summary>
		/// Gets or sets the alignment for text in fixed cells in this row or
		/// column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(TextAlignEnum.GeneralCenter),
		C1Description(typeof(RuntimeStrings), "RC.TextAlignFixed", "Gets or sets the alignment for text in fixed cells in this row or column."),
		Category("Appearance")]
		public TextAlignEnum TextAlignFixed
		{
			get { return StyleFixedDisplay.TextAlign; }
			set { StyleFixedNew.TextAlign = value; }
		}

		/// <summary>
		/// Gets or sets the alignment for images in this row or column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(ImageAlignEnum.LeftCenter),
		C1Description(typeof(RuntimeStrings), "RC.ImageAlign", "Gets or sets the alignment for images in this row or column."),
		Category("Appearance")]
		public ImageAlignEnum ImageAlign
		{
			get { return StyleDisplay.ImageAlign; }
			set { StyleNew.ImageAlign = value; }
		}

		/// <summary>
		/// Gets or sets the alignment for images in fixed cells in this row or column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(ImageAlignEnum.LeftCenter),
		C1Description(typeof(RuntimeStrings), "RC.ImageAlignFixed", "Gets or sets the alignment for images in fixed cells in this row or column."),
		Category("Appearance")]
		public ImageAlignEnum ImageAlignFixed
		{
			get { return StyleFixedDisplay.ImageAlign; }
			set { StyleFixedNew.ImageAlign = value; }
		}

		/// <summary>
		/// Gets or sets a map of values to images for this row or column.
		/// </summary>
		/// <see cref="SellaRex.ImageMap"/>
		[Browsable(false)]
		public IDictionary ImageMap
		{
			get { return StyleDisplay.ImageMap; }
			set { StyleNew.ImageMap = value; }
		}

		/// <summary>
		/// Gets or sets whether images should be displayed along with text in cells
		/// in this row or column.
		/// </summary>
		/// <see cref="SellaRex.Display"/>
		/// <see cref="DisplayEnum"/>
		[Browsable(false)]
		public bool ImageAndText
		{
			// Any display mode other than ImageOnly reads as true. Setting true always selects
			// ImageAndText.
			get { return StyleDisplay.Display != DisplayEnum.ImageOnly; }
			set { StyleNew.Display = value ? DisplayEnum.Stack : DisplayEnum.ImageOnly; }
		}

		/// <summary>
		/// Gets or sets a map of values to display strings for this row or column.
		/// </summary>
		/// <see cref="SellaRex.DataMap"/>
		[Browsable(false)]
		public IDictionary DataMap
		{
			get { return StyleDisplay.DataMap; }
			set {
				StyleNew.DataMap = value;

				Type type = DataType;
				// The type comes from the first non-null map value. An empty map, or one holding
				// only nulls, keeps the current DataType.
				if (value != null)
				{
					foreach (object v in value.Values)
					{
						if (v != null)
						{
							type = v.GetType();
							break;
						}
					}
				}
				SetTypeStyle(type);
			}
		}

		/// <summary>
		/// Gets or sets a pipe-delimited list of items used in the list editor for this row or column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		C1Category(typeof(RuntimeStrings), "Behavior"),
		C1Description(typeof(RuntimeStrings), "RC.ComboList", "Gets or sets a pipe-delimited list of items used in the list editor for this row or column.")]
		public string ComboList
		{
			get { return StyleDisplay.ComboList; }
			set { StyleNew.ComboList = value; }
		}

		/// <summary>
		/// Gets or sets the control used to edit cells in this row or column.
		/// </summary>
		[DefaultValue(null),
		TypeConverter("C1.Win.BrateTra.Design.GridColumnEditorConverter, C1.Win.BrateTra.4.Design")]
		public virtual System.Windows.Forms.Control Editor
		{
			get { return StyleDisplay.Editor; }
			set { StyleNew.Editor = value; }
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Clears specified attributes of this <see cref="RowCol"/>.
		/// </summary>
		/// <param name="clearFlags">Attributes to clear.</param>
		[Browsable(false)]
		public virtual void Clear(ClearFlags clearFlags)
		{
			if ((clearFlags & ClearFlags.UserData) != 0)
				UserData = null;

			if ((clearFlags & ClearFlags.Style) != 0)
				style = fixedStyle = null;

			if ((clearFlags & ClearFlags.Style) != 0)
			{
				// Every other flag is reset here. Because several bits are stored inverted, this
				// makes the item visible, draggable, resizable and editable again, and removes its
				// selected, collapsed and node bits.
				flags &= RowFlags.IsNewRow;	// keep new row state
				// -1 restores the collection default size.
				size = -1;
				MarkLayoutDirty();
				NotifyChanged(GridChangedTypeEnum.GridChanged);
			}

			Invalidate();
		}

		/// <summary>
		/// Moves this row or column to a new position.
		/// </summary>
		/// <param name="indexNew">The new index for this row or column.</param>
		public virtual void Move(int indexNew)
		{
			if (indexNew == Index) return;
			// indexNew must lie within 0..Count-1, and a detached item cannot move at all. The
			// equality check above runs first, so a detached item moved to -1 returns without
			// throwing.
			if (parentCollection == null || indexNew < 0 || indexNew >= parentCollection.Count)
				throw new IndexOutOfRangeException();

			// The item is removed before it is inserted, so indexNew is its position in the final
			// list. In a list of 6, moving index 2 to 5 leaves it last.
			parentCollection.items.RemoveAt(Index);
			parentCollection.items.Insert(indexNew, this);
			parentCollection.MarkDirty();
		}

		/// <summary>
		/// Gets the grid that owns this row or column.
		/// </summary>
		[Browsable(false)]
		public BrateTraBase Grid
		{
			get { return OwnerGrid.Owner; }
		}
		#endregion

		#region ** implementation
		/// <summary>
		/// Raw stored size, where -1 means default. SizeDisplay gives the effective value.
		/// </summary>
		internal int Size
		{
			get { return size; }
			set {
				// Assigning the same value does nothing. -1 means the item uses the collection
				// default.
				if (size == value) return;
				size = value;
				MarkLayoutDirty();
				NotifyChanged(GridChangedTypeEnum.GridChanged);
			}
		}

		/// <summary>
		/// Gets or sets the size of this row or column.
		/// </summary>
		public int SizeDisplay
		{
			get {
				bool visible = Visible;
				// While the grid structure is locked, hidden columns still report their width.
				// Hidden rows never do.
				if (!visible && this is Column && parentCollection != null && parentCollection.owner.GetStructureLocked())
					visible = true;
				if (!visible || (IsCollapsed)) return 0;

				// A detached row or column has no default to fall back on, so the -1 "unset" size
				// reports as 0.
				if (parentCollection == null) return Math.Max(0, this.size);

				int size = this.size < 0 ? parentCollection.defaultSize : this.size;
				// A negative size means "use the collection default". The first column, when it is
				// fixed and has no explicit width, gets only a third of that default unless
				// resizing is uniform. For example, defaultSize 75 gives 25.
				if (this.size < 0 && parentCollection.Fixed > 0 && this is Column && parentCollection[0] == this)
				{
					AllowResizingEnum AllowResizing = Grid.AllowResizing;
					if (AllowResizing != AllowResizingEnum.BothUniform && AllowResizing != AllowResizingEnum.ColumnsUniform)
						size = parentCollection.defaultSize / 3;
				}

				// The minimum applies even to explicit sizes. The maximum applies only when
				// maxSize is positive, so 0 means no cap.
				if (size < parentCollection.minSize) size = parentCollection.minSize;

				// cap if a maximum is specified
				if (parentCollection.maxSize > 0 && size > parentCollection.maxSize) size = parentCollection.maxSize;

				return size;
			}
			internal set {
				// Giving an item a display size also makes it visible.
				Visible = true;
				Size = value;
			}
		}

		internal int Beg
		{
			get {
				if (parentCollection == null) return 0;
				// Begin offsets are recomputed lazily. Reading Beg with a pending layout triggers
				// that recompute first.
				if (parentCollection.needsUpdate)
					parentCollection.Update();
				return begin;
			}
		}

		internal int End
		{
			// SizeDisplay is 0 for hidden or collapsed items, so End equals Beg for them.
			get { return Beg + SizeDisplay; }
		}

		internal bool SetFlag(RowFlags flag, bool value)
		{
			RowFlags prevFlags = flags;
			if (value)
				flags |= flag;
			else
				flags &= ~flag;
			// Returns true only when the flags really changed. Callers use this to skip redundant
			// layout and repaint notifications.
			if (flags == prevFlags)
				return false;
			if (parentCollection != null)
				parentCollection.isBuilt = true;
			return true;
		}

		internal void MarkLayoutDirty()
		{
			if (parentCollection != null)
				parentCollection.MarkDirty();
		}

		internal void NotifyChanged(GridChangedTypeEnum gridChange, int row1, int col1, int row2, int col2)
		{
			if (parentCollection != null)
				parentCollection.NotifyChangedRange(gridChange, row1, col1, row2, col2);
		}

		internal void NotifyChanged(GridChangedTypeEnum gridChange, int row1, int col1)
		{
			NotifyChanged(gridChange, row1, col1, row1, col1);
		}

		internal void NotifyChanged(GridChangedTypeEnum gridChange)
		{
			NotifyChanged(gridChange, -1, -1, -1, -1);
		}
		#endregion

		internal GridCore OwnerGrid
		{
			get {
				// Detached items, and collections with no owner grid, throw here. Grid and the
				// cell accessors depend on this.
				if (parentCollection == null) throw new NullReferenceException(RuntimeStrings.Errors.RowColRemoved);
				if (parentCollection.owner == null) throw new NullReferenceException(RuntimeStrings.Errors.RowsColsHaveNoParent);
				return parentCollection.owner;
			}
		}

		/// <summary>
		/// Updates the grid display.
		/// </summary>
		public abstract void Invalidate();

		void SetTypeStyle(Type dataType)
		{
			// Booleans and images get left text with centered images. Strings and dates get left
			// text. Every other type gets GeneralCenter. Image alignment is changed only for the
			// first group.
			if (dataType == typeof(bool) || dataType == typeof(bool?) || dataType == typeof(System.Drawing.Image))
			{
				TextAlign = TextAlignEnum.LeftCenter;
				ImageAlign = ImageAlignEnum.CenterCenter;
			}
			else if (dataType == typeof(string) || dataType == typeof(DateTime) || dataType == typeof(DateTime?))
				TextAlign = TextAlignEnum.LeftCenter;
			else
				TextAlign = TextAlignEnum.GeneralCenter;
		}
	}

	/// <summary>
	/// Provides members that hold information about a grid row.
	/// </summary>
	/// <seealso cref="RowCol"/>
	/// <seealso cref="Column"/>
	/// <seealso cref="RowCollection"/>
	public partial class Row : RowCol
	{
		#region ** fields
		internal ArrayList CellValues;
		internal ArrayList CellNodes;
		internal short level;

		/// <summary>
		/// Valid only after the collection's Update has run.
		/// </summary>
		internal int cachedIndex;
		#endregion

		#region ** ctor
		internal Row(RowCollection owner)
		{
			parentCollection = owner;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the value of the specified cell in this row.
		/// </summary>
		[Browsable(false)]
		public object this[int columnIndex]
		{
			get { return OwnerGrid.GetCellValue(this.Index, columnIndex); }
			set { OwnerGrid.SetCellValue(this.Index, columnIndex, value); }
		}

		/// <summary>
		/// Gets or sets the value of the specified cell in this row.
		/// </summary>
		[Browsable(false)]
		public object this[string columnName]
		{
			get { GridCore grid = OwnerGrid; return grid.GetCellValue(this.Index, grid.Columns.IndexOf(columnName)); }
			set { GridCore grid = OwnerGrid; grid.SetCellValue(this.Index, grid.Columns.IndexOf(columnName), value); }
		}

		/// <summary>
		/// Gets the absolute Top coordinate of this row.
		/// </summary>
		/// <remarks>
		/// To get the Top coordinate of the row relative
		/// to the grid viewport, use the <see cref="BrateTraBase.GetCellRect(int,int,bool)"/>
		/// method.
		/// </remarks>
		public int Top
		{
			get { return Beg; }
		}

		/// <summary>
		/// Gets the absolute Bottom coordinate of this row.
		/// </summary>
		/// <remarks>
		/// To get the Bottom coordinate of the row relative
		/// to the grid viewport, use the <see cref="BrateTraBase.GetCellRect(int,int,bool)"/>
		/// method.
		/// </remarks>
		public int Bottom
		{
			get { return End; }
		}

		/// <summary>
		/// Gets or sets the height of this row.
		/// </summary>
		/// <seealso cref="HeightDisplay"/>
		[DefaultValue(-1)]
		public int Height
		{
			get { return Size; }
			set { Size = value; }
		}

		/// <summary>
		/// Gets the display height of this row.
		/// </summary>
		/// <remarks>
		/// The display height may differ from the <see cref="Height"/> property 
		/// value when the row is hidden, or a default height has been assigned
		/// to the <see cref="RowCollection"/>.
		/// When setting the <see cref="HeightDisplay"/>, the <see cref="Height"/>
		/// property value is updated, and the row becomes visible.
		/// </remarks>
		public int HeightDisplay
		{
			get { return SizeDisplay; }
			set { SizeDisplay = value; }
		}

		/// <summary>
		/// Gets the index of this row within the <see cref="RowCollection"/>.
		/// </summary>
		public override int Index
		{
			// Update refreshes cachedIndex. This avoids the linear IndexOf search that the base
			// class uses.
			get {
				if (parentCollection == null) return -1;
				parentCollection.Update();
				return cachedIndex;
			}
		}

		/// <summary>
		/// Row index.
		/// </summary>
		/// <remarks>
		/// Same as <see cref="Index"/> but not allow value less then 0.
		/// <para>Row is removed from a grid when its index is less then 0.</para>
		/// </remarks>
		/// <exception cref="System.InvalidOperationException">when row not in grid</exception>
		public virtual int SafeIndex
		{
			get {
				int index = Index;
				// A negative index means the row is no longer in the grid.
				if (index < 0)
					throw new InvalidOperationException(RuntimeStrings.Errors.RowNotInGrid);
				return index;
			}
		}

		/// <summary>
		/// Gets the index of this row within the data source.
		/// </summary>
		public int DataIndex
		{
			get {
				if (parentCollection == null) return -1;
				parentCollection.Update();
				return dataIndex;
			}
		}

		/// <summary>
		/// Gets or sets a text string to display in the fixed cell of the leftmost fixed column of this row.
		/// </summary>
		[Browsable(false)]
		public string Caption
		{
			get {
				GridCore grid = OwnerGrid;
				// With no fixed column there is no caption cell. The getter then returns an empty
				// string and the setter does nothing.
				if (grid != null && grid.Columns.fixedCount > 0)
					return grid.GetCellText(SafeIndex, 0);
				return string.Empty;
			}
			set {
				GridCore grid = OwnerGrid;
				if (grid != null && grid.Columns.fixedCount > 0)
					grid.SetCellValue(SafeIndex, 0, value, false);
			}
		}

		/// <summary>
		/// Indicates whether this is a new row added by the user when <see cref="BrateTraBase.AllowAddNew"/> property is set to true.
		/// </summary>
		[Browsable(false)]
		public bool IsNew
		{
			get { return (flags & RowFlags.IsNewRow) != 0; }
		}

		/// <summary>
		/// Data source of this row.
		/// </summary>
		public object DataSource
		{
			get {
				GridCore grid = OwnerGrid;
				// Unbound grids have no data object for a row.
				if (!grid.IsDataBound())
					return null;
				return grid.Binding.GetRowItem(Index);
			}
		}

		/// <summary>
		/// Clears specified attributes of this <see cref="Row"/>.
		/// </summary>
		/// <param name="clearFlags">Attributes to clear.</param>
		[Browsable(false)]
		public override void Clear(ClearFlags clearFlags)
		{
			base.Clear (clearFlags);
			if ((clearFlags & ClearFlags.Content) != 0) 
			{
				GridCore g = OwnerGrid;
				int r = Index;
				// Content is cleared cell by cell across every column, fixed ones included.
				for (int c = 0; c < g.Columns.Count; c++)
				{
					g.ClearCell(r, c, ClearFlags.Content);
				}
			}
		}

		/// <summary>
		/// Moves this row to a new position.
		/// </summary>
		/// <param name="indexNew">The new index for this row.</param>
		public override void Move(int indexNew)
		{
			// The old index is read before base.Move changes it, so that the RowMoved notification
			// can report both positions.
			int prevIndex = Index;
			if (prevIndex != indexNew)
			{
				base.Move(indexNew);
				NotifyChanged(GridChangedTypeEnum.RowMoved, prevIndex, -1, indexNew, -1);
			}
		}

		/// <summary>
		/// Gets or sets whether the row is a node.
		/// </summary>
		[DefaultValue(false)]
		public bool IsNode
		{
			get { return (flags & RowFlags.IsNode) != 0; }
			set {
				if (IsNode == value) return;

				GridCore g = OwnerGrid;
				// Binding is refreshed before the tree changes, so the node change applies to
				// current rows.
				g.RefreshDataBinding();

				// when removed from IsNode need to expand
				if (!value) Node.Collapsed = false;

				else {Node node = Node; if (node != null && node.Expanded) SetFlag(RowFlags.Collapsed, false);}

				g.Tree.SetRowNode(this, value);
			}
		}

		/// <summary>
		/// Gets the node for this row.
		/// </summary>
		public Node Node
		{
			get { return OwnerGrid.Tree.GetNodeFor(this); }
		}

		/// <summary>
		/// Gets or sets whether the row is selected.
		/// </summary>
		[DefaultValue(false), Browsable(false)]
		public override bool Selected
		{
			get { return (flags & RowFlags.Selected) != 0; }
			set {
				if (Selected == value) return;

				// BeforeSelChange is raised before the flag changes. RowSelected and
				// AfterSelChange are raised after it.
				NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
				SetFlag(RowFlags.Selected, value);
				NotifyChanged(GridChangedTypeEnum.RowSelected, this.Index, -1);
				NotifyChanged(GridChangedTypeEnum.AfterSelChange, this.Index, -1);
			}
		}

		/// <summary>
		/// Updates the grid display.
		/// </summary>
		public override void Invalidate()
		{
			// Repaints are suppressed while the grid is inside an update block, which is whenever
			// the update depth is above zero.
			if (parentCollection != null && parentCollection.owner != null && parentCollection.owner.GetUpdateDepth() <= 0)
			{
				NotifyChanged(GridChangedTypeEnum.RepaintRange, this.Index, -1);
			}
		}
		#endregion
	}
}
