using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Linq;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.BrateTra.Util.Styles;
using System.Collections;
using C1.Framework;
using C1.Design;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Base class for the <see cref="Column"/> and <see cref="Row"/> classes.
	/// </summary>
	public abstract class RowCol
	{
		#region Fields
		/// <summary>
		/// Stored size in pixels. A negative value means "use the owner's default size", as
		/// DisplaySize reads it.
		/// </summary>
		internal int sizeSetting;
		internal int position;
		internal int dataIndex;
		internal RowFlag flags;
		internal RowColCollection owner;
		internal object userValue;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructs a new <see cref="RowCol"/> object.
		/// </summary>
		protected RowCol()
		{
			// Start at -1 so a new row or column takes the owner's default size until a size is
			// set.
			sizeSetting = -1;
		}
		#endregion

		#region Public properties.
		/// <summary>
		/// Gets or sets whether this row or column is visible.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("RC.Visible", "Gets or sets whether this row or column is visible.")]
        [DefaultValue(true)]
		public virtual bool Visible
		{
			get
			{
				// The stored bit is the inverse of Visible, so all-zero flags mean visible.
				// AllowDragging, AllowResizing and AllowEditing are stored the same way.
				return (flags & RowFlag.b) == 0;
			}
			set
			{
				// Relayout and notify only when the bit actually changed, so repeated sets of the
				// same value cost nothing.
				if (SetFlag(RowFlag.b, !value))
				{
					Relayout();
					NotifyGrid(GridChangedTypeEnum.GridChanged);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this row or column is collapsed.
		/// </summary>
		[Browsable(false)]
		public bool IsCollapsed
		{
			get
			{
				return (flags & RowFlag.k) != 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this row or column is visible and not collapsed.
		/// </summary>
		[Browsable(false)]
		public bool IsVisible
		{
			get
			{
				// A row can be Visible and still not shown because it is collapsed. Use this when
				// deciding whether it takes up space.
				return Visible && !IsCollapsed;
			}
		}

		/// <summary>
		/// Gets or sets whether this row or column is selected
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		public virtual bool Selected
		{
			get
			{
				return (flags & RowFlag.c) != 0;
			}
			set
			{
				if (SetFlag(RowFlag.c, value))
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets user-defined data associated with this row or column.
		/// </summary>
		[Browsable(false)]
		public virtual object UserData
		{
			get
			{
				return userValue;
			}
			set
			{
				userValue = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the user can drag this row or column with the mouse.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowDragging", "Gets or sets whether the user can drag this row or column with the mouse.")]
		[DefaultValue(true)]
		public virtual bool AllowDragging
		{
			get
			{
				return (flags & RowFlag.d) == 0;
			}
			set
			{
				SetFlag(RowFlag.d, !value);
			}
		}

		/// <summary>
		/// Gets or sets whether the user can resize this row or column with the mouse.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowResizing", "Gets or sets whether the user can resize this row or column with the mouse.")]
		[DefaultValue(true)]
		public virtual bool AllowResizing
		{
			get
			{
				return (flags & RowFlag.f) == 0;
			}
			set
			{
				SetFlag(RowFlag.f, !value);
			}
		}

		/// <summary>
		/// Specifies whether adjacent cells with similar contents will be merged.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowMerging", "Specifies whether adjacent cells with similar contents will be merged.")]
		[DefaultValue(false)]
		public virtual bool AllowMerging
		{
			get
			{
				return (flags & RowFlag.h) != 0;
			}
			set
			{
				if (SetFlag(RowFlag.h, value))
				{
					NotifyGrid(GridChangedTypeEnum.RepaintGrid);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether cells on this row or column can be edited by the user.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowEditing", "Gets or sets whether cells on this row or column can be edited by the user.")]
		[DefaultValue(true)]
		public virtual bool AllowEditing
		{
			get
			{
				return (flags & RowFlag.g) == 0;
			}
			set
			{
				if (SetFlag(RowFlag.g, !value))
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of object stored in this row or column.
		/// </summary>
		/// <remarks>
		/// If you don't set this property, cell contents will be stored as strings.
		/// </remarks>
		[C1Category("Layout")]
		[C1Description("RC.DataType", "Gets or sets the type of object stored in this row or column.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[TypeConverter(typeof(GridDataTypeConverter))]
		public virtual Type DataType
		{
			get
			{
				return StyleDisplay.DataType;
			}
			set
			{
				// The new type is stored on the style first, so the default alignment chosen below
				// is added on top of it.
				StyleNew.DataType = value;

				// While the owner has this state set, only the type is recorded. Default alignment
				// and the date format are left untouched.
				if (owner != null && owner.aat)
					return;

				ApplyDefaultAlignment(value);

				// DateTime columns default to the short date format. Moving away from DateTime
				// clears the format only if it is still "d", so a custom format survives a type
				// change.
				if (value == typeof(DateTime) || value == typeof(DateTime?))
					Format = "d";
				else if (Format == "d")
					Format = null;
			}
		}

		/// <summary>
		/// Gets boolean value indicating if <see cref="DataType"/> is value type.
		/// </summary>
		internal bool HasValueType()
		{
			var type = DataType;
			// No DataType counts as not a value type.
			if (type == null)
				return false;
			return type.IsValueType;
		}

		/// <summary>
		/// Gets or sets the format used to display values in this row or column.
		/// </summary>
		/// <remarks>
		/// This property is treated as a format string to the Format method of the type specified 
		/// in the <see cref="DataType"/> property.
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("RC.Format", "Gets or sets the format used to display values in this row or column.")]
		[Editor(typeof(C1FormatStringUITypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public string Format
		{
			get
			{
				return StyleDisplay.Format;
			}
			set
			{
				StyleNew.Format = value;
			}
		}

		/// <summary>
		/// Gets or sets the edit mask to be used when editing entries in this row or column.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.EditMask", "Gets or sets the edit mask to be used when editing entries in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Editor(typeof(EditMaskEditor), typeof(UITypeEditor))]
		public string EditMask
		{
			get
			{
				return StyleDisplay.EditMask;
			}
			set
			{
				StyleNew.EditMask = value;
			}
		}

		/// <summary>
		/// Returns this row or column's index.
		/// </summary>
		/// <remarks>
		/// For columns, this method returns the column's index.
		/// For rows, this method returns the position occupied by the <see cref="Row"/> in the rows collection.
		/// Note that even within the <see cref="Rows"/> collection the actual positions of rows are subject to changes 
		/// if offsetting and sorting are in effect. 
		/// This method updates the value of the <see cref="Row.DataIndex"/> and <see cref="Row.Index"/> properties, 
		/// which contain the corresponding data offset and true index.
		/// </remarks>
		[Browsable(false)]
		public virtual int Index
		{
			get
			{
				if (owner == null)
					return -1;

				// The base index is the position in the owner's list. Row overrides this to use a
				// cached index.
				return owner.m.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SellaRex"/> associated with this row or column.
		/// </summary>
		/// <remarks>
		/// If the grid has no <see cref="SellaRex"/> specified for this object, this property will return null. 
		/// <para>
		/// Setting this property to a null reference (<b>Nothing</b> in Basic), clears the association with a style,
		/// so subsequent modifications to this property's <see cref="Row.Style"/> will have no effect on this grid.
		/// </para>
		/// </remarks>
		[Browsable(false)]
		public virtual SellaRex Style
		{
			get
			{
				if (sellaRex == null)
					return null;

				// Returns null when no style was assigned, unlike StyleNew, which creates one.
				return new SellaRex(sellaRex);
			}
			set
			{
				Style st = value == null ? null : value.abs;

				// Assigning the same style again returns here, so no StyleApplied notification or
				// repaint is sent.
				if (st == sellaRex)
					return;

				sellaRex = st;

				NotifyGrid(GridChangedTypeEnum.StyleApplied);
				Invalidate();
			}
		}

		internal Style sellaRex;

		/// <summary>
		/// Returns the <see cref="C1.Win.BrateTra.SellaRex"/> object used to format cells.
		/// </summary>
		/// <remarks>
		/// If the row doesn't have its own <see cref="SellaRex"/> specified, a new <see cref="SellaRex"/> object will be created.
		/// </remarks>
		[Browsable(false)]
		public virtual SellaRex StyleNew
		{
			get
			{
				// Creates this row's or column's own style on first use. With no owner there is
				// nothing to create it from, so setters that go through StyleNew need an attached
				// row or column.
				if (sellaRex == null && owner != null)
					sellaRex = owner.h();

				if (sellaRex != null)
					return new SellaRex(sellaRex);

				return null;
			}
		}

		/// <summary>
		/// Returns the <see cref="SellaRex"/> that was applied to the row, 
		/// or a new <see cref="SellaRex"/> object with <see cref="SellaRex.VisuallyInheritFrom"/> method executed with the row's parent style.
		/// </summary>
		[Browsable(false)]
		public virtual SellaRex StyleDisplay
		{
			get
			{
				// Without an own style, the shared style is picked by position. Example with Fixed
				// = 1 and Frozen = 2: index 0 gets Fixed, index 1 gets FrozenAlternate, index 2
				// gets Frozen. For rows only, index 3 gets Alternate and index 4 gets Normal.
				Style cs = sellaRex;

				if (cs == null && owner != null)
				{
					cs = owner.i(SellaRexEnum.Normal);

					int index = Index;

					if (index < owner.Fixed)
						cs = owner.i(SellaRexEnum.Fixed);
					else if (index < owner.Fixed + owner.Frozen)
					{
						// Frozen alternation applies to both rows and columns. The Alternate style
						// below is used only for rows.
						if ((index - owner.Fixed) % 2 == 0)
							cs = owner.i(SellaRexEnum.FrozenAlternate);
						else
							cs = owner.i(SellaRexEnum.Frozen);
					}
					else if (owner is RowCollection && (index - owner.Fixed) % 2 == 0)
						cs = owner.i(SellaRexEnum.Alternate);
				}

				if (cs != null)
					return new SellaRex(cs);

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SellaRex"/> associated with the fixed part of this row or column.
		/// </summary>
		/// <remarks>
		/// If the grid has no <see cref="SellaRex"/> specified for the fixed part of this row or column, 
		/// this property will return null.
		/// <para>
		/// Setting this property to a null reference (<b>Nothing</b> in Basic), clears the association with a style,
		/// so subsequent modifications to this property's <see cref="Row.Style"/> will have no effect on this grid.
		/// </para>
		/// </remarks>
		[Browsable(false)]
		public virtual SellaRex StyleFixed
		{
			get
			{
				if (fixedSellaRex == null)
					return null;

				return new SellaRex(fixedSellaRex);
			}
			set
			{
				Style st = value == null ? null : value.abs;

				if (st == fixedSellaRex)
					return;

				fixedSellaRex = st;

				NotifyGrid(GridChangedTypeEnum.StyleApplied);
				Invalidate();
			}
		}

		internal Style fixedSellaRex;

		/// <summary>
		/// Returns the <see cref="C1.Win.BrateTra.SellaRex"/> object that will be used to format the fixed part of this row or column.
		/// </summary>
		/// <remarks>
		/// If the row doesn't have its own <see cref="SellaRex"/> specified, a new <see cref="SellaRex"/> object will be created.
		/// </remarks>
		[Browsable(false)]
		public virtual SellaRex StyleFixedNew
		{
			get
			{
				// Same lazy creation as StyleNew, but for the fixed-cell style.
				if (fixedSellaRex == null && owner != null)
					fixedSellaRex = owner.h();

				if (fixedSellaRex != null)
					return new SellaRex(fixedSellaRex);

				return null;
			}
		}

		/// <summary>
		/// Returns the <see cref="SellaRex"/> that was applied to the fixed part of this row or column,
		/// or a new <see cref="SellaRex"/> object with <see cref="SellaRex.VisuallyInheritFrom"/> method executed with the grid's <see cref="C1.Win.BrateTra.FixedStyle"/>.
		/// </summary>
		[Browsable(false)]
		public virtual SellaRex StyleFixedDisplay
		{
			get
			{
				Style cs = fixedSellaRex;

				// The fixed part falls back to the Fixed style only, with no alternation.
				if (cs == null && owner != null)
					cs = owner.i(SellaRexEnum.Fixed);

				if (cs != null)
					return new SellaRex(cs);

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the alignment for text in this row or column.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.TextAlign", "Gets or sets the alignment for text in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(TextAlignEnum.GeneralCenter)]
		public TextAlignEnum TextAlign
        {
			get
			{
				return StyleDisplay.TextAlign;
			}
			set
			{
				StyleNew.TextAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment for text in fixed cells in this row or column.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.TextAlignFixed", "Gets or sets the alignment for text in fixed cells in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(TextAlignEnum.GeneralCenter)]
		public TextAlignEnum TextAlignFixed
        {
			get
			{
				return StyleFixedDisplay.TextAlign;
			}
			set
			{
				StyleFixedNew.TextAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment for images in this row or column.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.ImageAlign", "Gets or sets the alignment for images in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(ImageAlignEnum.LeftCenter)]
		public ImageAlignEnum ImageAlign
		{
			get
			{
				return StyleDisplay.ImageAlign;
			}
			set
			{
				StyleNew.ImageAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the alignment for images in fixed cells in this row or column.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.ImageAlignFixed", "Gets or sets the alignment for images in fixed cells in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(ImageAlignEnum.LeftCenter)]
		public ImageAlignEnum ImageAlignFixed
		{
			get
			{
				return StyleFixedDisplay.ImageAlign;
			}
			set
			{
				StyleFixedNew.ImageAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets a dictionary used to map values in this row or column to images.
		/// </summary>
		/// <value>
		/// The Dictionary object uses strings for keys, and images for values.
		/// </value>
		[Browsable(false)]
		public IDictionary ImageMap
		{
			get
			{
				return StyleDisplay.ImageMap;
			}
			set
			{
				StyleNew.ImageMap = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the grid shows both image and text in this row or column.
		/// </summary>
		/// <remarks>
		/// Checking this property returns true unless the <see cref="SellaRex.Display"/> value for this row or column 
		/// is <see cref="DisplayEnum.ImageOnly"/>.
		/// Setting this property to true results in the <see cref="SellaRex.Display"/> being set to <see cref="DisplayEnum.Both"/>,
		/// while setting it to false results in <see cref="DisplayEnum.Text"/>.
		/// </remarks>
		[Browsable(false)]
		public bool ImageAndText
		{
			get
			{
				return StyleDisplay.Display != DisplayEnum.ImageOnly;
			}
			set
			{
				StyleNew.Display = value ? DisplayEnum.Both : DisplayEnum.Text;
			}
		}

		/// <summary>
		/// Gets or sets a dictionary used to map specific data values to display values in this row or column.
		/// </summary>
		/// <value>
		/// The Dictionary object uses arbitrary objects for keys, and values to be displayed instead of values of the keys.
		/// </value>
		[Browsable(false)]
		public IDictionary DataMap
		{
			get
			{
				return StyleDisplay.DataMap;
			}
			set
			{
				// The map is stored first. Alignment is then chosen from the type of the values it
				// displays rather than from DataType.
				StyleNew.DataMap = value;

				Type type = DataType;

				if (value != null)
				{
					// The first non-null value decides the type. For example, a map from int codes
					// to strings aligns like a string column, so text is left-aligned. An empty or
					// all-null map keeps DataType.
					foreach (object value2 in value.Values)
					{
						if (value2 != null)
						{
							type = value2.GetType();
							break;
						}
					}
				}

				ApplyDefaultAlignment(type);
			}
		}

		/// <summary>
		/// Gets or sets a pipe-delimited list of items used in the list editor for this row or column.
		/// </summary>
		/// <remarks>
		/// Set this property to a string, similar to the one the Visual Basic replacement for control arrays uses:
		/// "item 1|item 2|item 3".
		/// <para>
		/// Alternatively, if <see cref="DataMap"/> is set, this property will return all values in the <see cref="DataMap"/>,
		/// in the format discussed above.
		/// </para>
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("RC.ComboList", "Gets or sets a pipe-delimited list of items used in the list editor for this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public string ComboList
		{
			get
			{
				return StyleDisplay.ComboList;
			}
			set
			{
				StyleNew.ComboList = value;
			}
		}

		/// <summary>
		/// Gets or sets the custom editor used to edit cells in this column.
		/// </summary>
		/// <remarks>
		/// <para>Starting with .NET 2.0, the grid allows you to define custom Windows Forms controls to be used as editors in specific columns.
		/// To use this feature, set the <b>Editor</b> property to a control of the type that implements
		/// the cell editor. Any control deriving from <b>System.Windows.Forms.Control</b> class can be used.</para>
		/// <para>The control becomes visible whenever the user attempts to edit a cell. You can implement the 
		/// <see cref="ICellEditor"/> interface to give more control over how the grid behaves while your custom editor is activated.</para>
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("RC.Editor", "Gets or sets the custom editor used to edit cells in this column.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(EditorConverter))]
		public virtual System.Windows.Forms.Control Editor
		{
			get
			{
				return StyleDisplay.Editor;
			}
			set
			{
				// Assigning an editor control clears any stored editor name.
				StyleNew.Editor = value;
				EditorName = "";
			}
		}

		/// <summary>
		/// Gets or sets the name of custom editor used to edit cells in this column.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string EditorName
		{
			get;
			set;
		}
		#endregion

		#region Misc public methods.

		/// <summary>
		/// Clears the properties of a row or column.
		/// </summary>
		/// <param name="clearFlags">Specifies which parts of the rows and columns are to be cleared.</param>
		/// <remarks>
		/// Use this method to restore a row or column to its default state.
		/// </remarks>
		[Browsable(false)]
		public virtual void Clear(ClearFlags clearFlags)
		{
			// Each ClearFlags bit is checked on its own, so callers can combine them.
			if ((clearFlags & ClearFlags.UserData) != 0)
				UserData = null;

			if ((clearFlags & ClearFlags.Style) != 0)
			{
				sellaRex = null;
				fixedSellaRex = null;
			}

			if ((clearFlags & ClearFlags.Style) != 0)
			{
				// Clearing keeps only the bit that IsNew reads, so a new-entry row stays marked as
				// new. Visibility, selection and the Allow* settings go back to their defaults.
				flags &= RowFlag.l;
				// Back to the default size; see the constructor.
				sizeSetting = -1;
				Relayout();
				NotifyGrid(GridChangedTypeEnum.GridChanged);
			}

			Invalidate();
		}

		/// <summary>
		/// Moves a row or column within the grid.
		/// </summary>
		/// <param name="indexNew">Index this row or column should be moved to.</param>
		public virtual void Move(int indexNew)
		{
			// Moving to the current index is a no-op and is checked before the range check.
			if (indexNew == Index)
				return;

			if (owner == null || indexNew < 0 || indexNew >= owner.Count)
				throw new IndexOutOfRangeException();

			// Remove first, then insert into the shorter list. This is why indexNew must be below
			// Count. Example: moving index 1 to 3 in five items leaves the item at index 3.
			owner.m.RemoveAt(Index);
			owner.m.Insert(indexNew, this);
			// After the reorder, the owner is refreshed the same way Relayout does it.
			owner.e();
		}
		#endregion
		#region Misc internal properties and methods

		/// <summary>
		/// Invalidates the row/column, causing its redrawal without refetching.
		/// Powerful performance optimization technique.
		/// </summary>
		public abstract void Invalidate();

		/// <summary>
		/// Gets the grid that contains this row or column.
		/// </summary>
		[Browsable(false)] 
		public BrateTraBase Grid
		{
			get
			{
				// Throws rather than returning null when the row or column has been removed from
				// its grid; see OwnerGrid.
				return OwnerGrid.bb_;
			}
		}

		internal bool IsMarked
		{
			get
			{
				return (flags & RowFlag.m) != 0;
			}
		}

		internal bool IsSorted
		{
			get
			{
				return (flags & RowFlag.n) != 0;
			}
		}

		/// <summary>
		/// Gets or sets the current height (<see cref="Row"/> object)or width (<see cref="Column"/> object) of the row or column, in pixels.
		/// </summary>
		/// <remarks>
		/// To automatically size a row or column so that the text fits it, set this property to -1.
		/// </remarks>
		internal int Size
		{
			get
			{
				return sizeSetting;
			}
			set
			{
				// Setting the same size skips relayout and notification.
				if (sizeSetting == value)
					return;

				// -1 (or any negative value) means default size; see DisplaySize.
				sizeSetting = value;

				Relayout();
				NotifyGrid(GridChangedTypeEnum.GridChanged);
			}
		}

		/// <summary>
		/// Gets or sets the current height (<see cref="Row"/> object)or width (<see cref="Column"/> object) of the row or column, in pixels.
		/// </summary>
		internal int DisplaySize
		{
			get
			{
				bool visible = Visible;
				// For columns only, a hidden column is still given its width while the grid's bi_
				// is set.
				if (!visible
					&& this is Column
					&& owner != null
					&& owner.aas.bi_)
				{
					visible = true;
				}

				// Hidden or collapsed takes no space. This is why End equals Position for such an
				// item.
				if (!visible || IsCollapsed)
					return 0;

				if (owner == null)
					return Math.Max(0, sizeSetting);

				int size = sizeSetting < 0 ? owner.DefaultSizeDisplay : sizeSetting;

				// An auto-sized first fixed column is one third of the default width unless
				// resizing is uniform. Example: a default of 60 gives 20.
				if (sizeSetting < 0 && owner.Fixed > 0 && this is Column && owner[0] == this)
				{
					AllowResizingEnum aar = Grid.AllowResizing;
					if (aar != AllowResizingEnum.BothUniform && aar != AllowResizingEnum.ColumnsUniform)
						size = owner.DefaultSizeDisplay / 3;
				}

				// Clamp to the owner's lower bound, then to its upper bound only when that bound
				// is positive. An upper bound of 0 or less means no cap.
				if (size < owner.aaq)
					size = owner.aaq;

				if (owner.aar > 0 && size > owner.aar)
					size = owner.aar;

				return size;
			}
			set
			{
				// Assigning a display size also makes the item visible. That triggers its own
				// relayout before the size is stored.
				Visible = true;
				Size = value;
			}
		}

		/// <summary>
		/// Returns the row's or column's position within its container, from 0, zero based.
		/// </summary>
		internal int Position
		{
			get
			{
				// Detached items report 0 here, while Index reports -1.
				if (owner == null)
					return 0;

				// The owner is refreshed first so the cached position is current.
				if (owner.aan)
					owner.Update();

				return position;
			}
		}

		/// <summary>
		/// Gets the position of the far edge of the row or column.
		/// </summary>
		internal int End
		{
			get
			{
				// Example: Position 100 and DisplaySize 20 give End 120. A hidden item has End
				// equal to Position.
				return Position + DisplaySize;
			}
		}

		/// <summary>
		/// Sets a flag and notifies the associated grid is something got changed.
		/// </summary>
		/// <param name="flag">Flag number.</param>
		/// <param name="value">Flag value.</param>
		internal bool SetFlag(RowFlag flag, bool value)
		{
			// Returns true only when the flags really changed. Callers rely on this to skip
			// relayout or repaint.
			RowFlag old = flags;

			if (value)
				flags |= flag;
			else
				flags = (RowFlag) (short) ((int) flags & ~(int) flag);

			if (flags == old)
				return false;

			if (owner != null && (flag | RowFlag.c) != 0)
				owner.aau = true;

			return true;
		}

		/// <summary>
		/// Notifies the associated grid that something got changed.
		/// </summary>
		internal void Relayout()
		{
			if (owner != null)
				owner.e();
		}

		/// <summary>
		/// Notify the associated grid that something has changed in specific range of cells.
		/// </summary>
		/// <param name="action">Type of change</param>
		/// <param name="row1">Row index of the first cell changed.</param>
		/// <param name="col1">Column index of the first cell changed.</param>
		/// <param name="row2">Row index of the last cell changed.</param>
		/// <param name="col2">Column index of the last cell changed.</param>
		internal void NotifyRange(GridChangedTypeEnum action, int row1, int col1, int row2, int col2)
		{
			if (owner != null)
				owner.j(action, row1, col1, row2, col2);
		}

		internal void NotifyAt(GridChangedTypeEnum action, int row, int col)
		{
			NotifyRange(action, row, col, row, col);
		}

		/// <summary>
		/// Notify the associated grid that something has changed in the whole grid.
		/// </summary>
		/// <param name="action">Type of action that changed the cells.</param>
		/// <remarks>
		/// This calls <see cref="NotifyRange"/> with -1 for all indices.
		/// </remarks>
		internal void NotifyGrid(GridChangedTypeEnum action)
		{
			// -1 for every index means the whole grid.
			NotifyRange(action, -1, -1, -1, -1);
		}

		internal Grid2 OwnerGrid
		{
			get
			{
				// Both checks throw NullReferenceException with a message. Every member that goes
				// through OwnerGrid therefore fails on a detached row or column.
				if (owner == null)
					throw new NullReferenceException(RuntimeStrings.Errors.RowColRemoved);

				if (owner.aas == null)
					throw new NullReferenceException(RuntimeStrings.Errors.RowsColsHaveNoParent);

				return owner.aas;
			}
		}

		private void ApplyDefaultAlignment(Type dataType)
		{
			// Booleans and images get left text and centered images. Strings and dates are
			// left-aligned. Any other type, including null, uses GeneralCenter.
			if (dataType == typeof(bool) || dataType == typeof(bool?) || dataType == typeof(Image))
			{
				TextAlign = TextAlignEnum.LeftCenter;
				ImageAlign = ImageAlignEnum.CenterCenter;
			}
			else if (dataType == typeof(string) || dataType == typeof(DateTime) || dataType == typeof(DateTime?))
				TextAlign = TextAlignEnum.LeftCenter;
			else
				TextAlign = TextAlignEnum.GeneralCenter;
		}
		#endregion
	}
}
