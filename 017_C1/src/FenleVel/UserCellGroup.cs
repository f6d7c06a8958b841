using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

using C1.FenleVel.Scripting;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    [C1ClassSerializationAttribute(true)]
    public partial class UserCellGroup : IStyleOwner, IDocumentLocation, IScriptContext
    {
		[C1ParentReference]
		private UserCellGroupCollection _owner;
		[XmlElement("Ranges"), C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Rectangle[] _ranges;
		[XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.None),
		C1ReferenceDest]
		private Style _style;
		[XmlElement("SellaRex"), C1TypeSerialization(C1TypeSerializationEnum.None),
		C1ReferenceDest]
		private Style _sellaRex;

		internal UserCellGroup()
		{
		}

		public UserCellGroup(Rectangle range)
		{
			_ranges = new Rectangle[] {range};
		}

		public UserCellGroup(Point cell)
		{
			_ranges = new Rectangle[] {new Rectangle(cell.X, cell.Y, 1, 1)};
		}

		public UserCellGroup(params Rectangle[] ranges)
		{
			_ranges = (Rectangle[])ranges.Clone();
		}

		public UserCellGroup(params Point[] cells)
		{
			_ranges = new Rectangle[cells.Length];
			for(int i = 0; i < cells.Length; i++)
			{
				_ranges[i] = new Rectangle(cells[i].X, cells[i].Y, 1, 1);
			}
		}

		/// <summary>
		/// Elements that are neither Rectangle nor Point leave an empty rectangle in their slot.
		/// </summary>
		public UserCellGroup(params object[] areas)
		{
			_ranges = new Rectangle[areas.Length];
			for(int i = 0; i < areas.Length; i++)
			{
				if(areas[i] is Rectangle)
					_ranges[i] = (Rectangle)areas[i];
				else if(areas[i] is Point)
				{
					Point cell = (Point)areas[i];
					_ranges[i] = new Rectangle(cell.X, cell.Y, 1, 1);
				}
			}
		}

		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeStyle()
        {
			// Serialized only if the style has values or child styles, so a lazily created empty
			// style is not written.
			return (_style != null && (!_style.IsEmpty() || _style.ChildCount > 0));
		}

		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSellaRex()
        {
			return (_sellaRex != null && (!_sellaRex.IsEmpty() || _sellaRex.ChildCount > 0));
		}

		internal void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			if(_style != null)
				fonts.AddStyle(_style);
			if(_sellaRex != null)
				fonts.AddStyle(_sellaRex);
		}

		internal UserCellGroupCollection OwnerInt { get { return _owner; } set { _owner = value; } }
		internal Rectangle[] RangesInt { get { return _ranges; } set { _ranges = value; } }


		public void AssignFrom(UserCellGroup source)
		{
			// Reading Style or SellaRex creates an inline style on demand, so a non-null source
			// style always produces one here; a null source clears ours.
			if(source._style != null)
				Style.AssignNonInheritedFrom(source.Style);
			else
				_style = null;
			if(source._sellaRex != null)
				SellaRex.AssignNonInheritedFrom(source.SellaRex);
			else
				_sellaRex = null;
		}

		public bool ContainsCell(int row, int col)
		{
			for(int i = 0; i < _ranges.Length; i++)
			{
				// Rectangle.Contains takes x then y, so column is passed before row.
				if(_ranges[i].Contains(col, row))
					return true;
			}
			return false;
		}

		public UserCellGroupCollection Owner { get{ return _owner; } }
		public RenderTable Table
		{
			get
			{
				if(_owner != null)
					return _owner.Owner;
				return null;
			}
		}
		public Style Style { get { if(_style == null) _style = C1.FenleVel.Style.CreateInlineStyle(this); return _style; } }
		public Style SellaRex { get { if(_sellaRex == null) _sellaRex = C1.FenleVel.Style.CreateInlineStyle(this); return _sellaRex; } }

		public Rectangle[] Ranges { get { return _ranges; } }

		#region IStyleOwner interface
		/// <summary>
		/// The group holds no properties of its own; values come from its Style and ambient values
		/// from the table.
		/// </summary>
		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{ return null; }
		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{ return null; }
		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{ return null; }
		Style IStyleOwner.Style
		{
			get
			{
				return Style;
			}
		}
		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				return Table;
			}
		}
		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				// Requires the group to belong to a table; Table is null otherwise.
				return ((IStyleOwner)Table).Dictionary;
			}
		}
		EmbeddedFontCollection IStyleOwner.EmbeddedFonts
		{
			get
			{
				return ((IStyleOwner)Table).EmbeddedFonts;
			}
		}
		#endregion


		#region DataBinding

		internal DataBinding.C1DataBinding GetActiveDataBinding()
		{
			// With no ranges the table's own binding applies; Table must be set, or this
			// dereferences null.
			if(_ranges == null || _ranges.Length <= 0)
				return Table.GetActiveDataBinding();
			// Data binding is chosen by the top-left corner of the union of all ranges, column
			// groups first, then row groups, then the table.
			int left = _ranges[0].Left;
			int top = _ranges[0].Top;
			for(int i = 1; i < _ranges.Length; i++)
			{
				left = Math.Min(left, _ranges[i].Left);
				top = Math.Min(top, _ranges[i].Top);
			}
			DataBinding.C1DataBinding ret = Table.ColGroups.GetDataBinding(left);
			if(ret != null)
				return ret;
			ret = Table.RowGroups.GetDataBinding(top);
			if(ret != null)
				return ret;

			return Table.GetActiveDataBinding();
		}
		#endregion

		internal bool HasStyle
		{
			get
			{
				return _style != null;
			}
		}
#if PRINT_CORE
		bool IStyleOwner.HasStyle
		{
			get { return HasStyle; }
		}
#endif
		internal bool HasSellaRex
		{
			get
			{
				return _sellaRex != null;
			}
		}

		#region IDocumentLocation interface
		C1Page IDocumentLocation.Page
		{
			get
			{
                if(_ranges == null || _ranges.Length == 0)
					return null;

                for(int i = 0; i < _ranges.Length; i++)
                {
				    RenderTableFragment f = null;
				    RectangleD rc = RectangleD.Empty;
				    // The first range that has rendered bounds decides the page; later ranges are
				    // ignored.
				    if(Table.GetCellRangeBounds(_ranges[i].Left, _ranges[i].Top, _ranges[i].Width, _ranges[i].Height, ref f, ref rc))
					    return f.Page;
                }

                return null;
			}
		}
		RectangleD IDocumentLocation.Location
		{
			get
			{
				if(_ranges == null || _ranges.Length == 0)
					return RectangleD.Empty;

                for(int i = 0; i < _ranges.Length; i++)
                {
				    RenderTableFragment f = null;
				    RectangleD rc = RectangleD.Empty;
				    if(Table.GetCellRangeBounds(_ranges[i].Left, _ranges[i].Top, _ranges[i].Width, _ranges[i].Height, ref f, ref rc))
				    {
					    // Bounds come relative to the fragment interior, so they are shifted by
					    // the inner offset and then by the fragment's page position.
					    rc.Offset(f.InnerLeft, f.InnerTop);
					    rc.Offset(f.BoundsOnPage.TopLeft);
					    return rc;
				    }
                }

                return RectangleD.Empty;
			}
		}
		string IDocumentLocation.Description
		{
			get
            {
                if(_ranges == null || _ranges.Length == 0)
					return null;

                for(int i = 0; i < _ranges.Length; i++)
                {
				    RenderTableFragment f = null;
				    RectangleD rc = RectangleD.Empty;
				    if(Table.GetCellRangeBounds(_ranges[i].Left, _ranges[i].Top, _ranges[i].Width, _ranges[i].Height, ref f, ref rc))
					    return string.Format(Strings.DocumentLocation.TableCell, _ranges[i].Left + 1, _ranges[i].Top + 1, f.Page.PageNo);
                }

                return string.Empty;
			}
		}
		UnitTypeEnum IDocumentLocation.LocationUnit
		{
			get
			{
				return Table.Document.ResolvedUnit;
			}
		}
		float IDocumentLocation.LocationDpi
		{
			get
			{
				return Table.Document.CreationDpi;
			}
		}
		#endregion

		#region IScriptContext Members

		C1PrintDocument IScriptContext.Document
		{
			get { return Table.Document; }
		}

#if !PRINT_CORE // the engine's IScriptContext (155's) has no such member and nothing reads it
		bool IScriptContext.SubstituteDependedValues
		{
			get { return false; }
		}
#endif

		C1Page IScriptContext.Page
		{
			get { return null; }
		}

		DataBinding.C1DataBinding IScriptContext.GetActiveDataBinding()
		{
			return GetActiveDataBinding();
		}

		C1Hyperlink IScriptContext.Hyperlink
		{
			get { return null; }
		}

		C1LinkTarget IScriptContext.LinkTarget
		{
			get { return null; }
		}

		#endregion
	}

	[C1ClassSerializationAttribute(true)]
	public class UserCellGroupCollection : CollectionBase
    {
		private RenderTable _owner;

		internal UserCellGroupCollection()
		{
		}

		internal UserCellGroupCollection(RenderTable owner)
		{
			_owner = owner;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnRemoveComplete(int index, Object value)
		{
			((UserCellGroup)value).OwnerInt = null;

			base.OnRemoveComplete(index, value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			((UserCellGroup)oldValue).OwnerInt = null;
			((UserCellGroup)newValue).OwnerInt = this;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnInsertComplete(int index, Object value)
		{
			((UserCellGroup)value).OwnerInt = this;

			base.OnInsert(index, value);
		}

		internal void Delete(int col, int colCount, int row, int rowCount)
        {
			int right = col + colCount;
			int bottom = row + rowCount;
			int i = 0;
			while(i < this.Count)
			{
				UserCellGroup ucg = (UserCellGroup)this[i];
				int newLength = 0;

				for(int ir = 0; ir < ucg.Ranges.Length; ir++)
				{
					// A range survives only if it sticks out of the deleted band both horizontally
					// and vertically; a range fully inside either span is dropped when counting.
					if((ucg.Ranges[ir].Left < col || ucg.Ranges[ir].Right > right) && (ucg.Ranges[ir].Top < row || ucg.Ranges[ir].Bottom > bottom))
						newLength++;
				}
				// A group left with no ranges is removed from the list directly, so i is not
				// advanced and the next group slides into slot i.
				if(newLength == 0)
					InnerList.RemoveAt(i);
				else
				{
					Rectangle[] ranges = new Rectangle[newLength];
					// Utils.CutPartOfRect decides which copied ranges are kept; iNew advances only
					// when it returns true, and the bound on iNew stops writes past the counted
					// length.
					for(int iNew = 0, ir = 0; ir < ucg.Ranges.Length && iNew < ranges.Length; ir++)
					{
						ranges[iNew] = (Rectangle)ucg.Ranges[ir];
						if(Utils.CutPartOfRect(ref ranges[iNew], col, colCount, row, rowCount))
							iNew++;
					}
					((UserCellGroup)this[i]).RangesInt = ranges;
					i++;
				}
			}
        }

        internal void Insert(int col, int colCount, int row, int rowCount)
        {
			// Ranges is a Rectangle array, so ucg.Ranges[ir].Width modifies the stored element in
			// place rather than a copy.
			foreach(UserCellGroup ucg in InnerList)
            {
				for(int ir = 0; ir < ucg.Ranges.Length; ir++)
				{
					// Ranges that straddle the insertion point grow; ranges starting at or after
					// it shift. Example: col 3, colCount 2, range X 1 width 4 becomes width 6;
					// range X 5 becomes X 7.
					if(ucg.Ranges[ir].Right > col)
					{
						if(ucg.Ranges[ir].Left < col)
							ucg.Ranges[ir].Width += colCount;
						else
							ucg.Ranges[ir].X += colCount;
					}
					if(ucg.Ranges[ir].Bottom > row)
                    {
						if(ucg.Ranges[ir].Top < row)
							ucg.Ranges[ir].Height += rowCount;
						else
							ucg.Ranges[ir].Y += rowCount;
					}
				}
            }
        }

		internal object GetPropValueNoDefTable(int row, int col, int propKey, IScriptContext context = null)
        {
			// Groups are checked in list order and the first group whose style yields a non-null
			// value wins, so earlier groups take precedence for overlapping cells.
			foreach(UserCellGroup ucg in InnerList)
            {
				if(ucg.ContainsCell(row, col))
                {
					object ret = ucg.Style.GetPropValueNoDefTable(propKey);
					if(ret != null)
						return ret;
                }
            }
			return null;
        }

		internal object GetPropValueNoDefTableFromSellaRex(int row, int col, int propKey, IScriptContext context = null)
        {
			foreach(UserCellGroup ucg in InnerList)
            {
				if(ucg.ContainsCell(row, col))
                {
					object ret = ucg.SellaRex.GetPropValueNoDefTable(propKey);
					if(ret != null)
						return ret;
                }
            }
			return null;
        }

		public void AssignFrom(UserCellGroupCollection source)
		{
			// Clear goes through CollectionBase without OnRemoveComplete for each item, so removed
			// groups keep their OwnerInt.
			Clear();
			foreach(UserCellGroup ucgSource in source)
			{
				// The constructor clones the source array, so the copy does not share range
				// storage with the source group.
				UserCellGroup ucg = new UserCellGroup(ucgSource.Ranges);
				ucg.AssignFrom(ucgSource);
				Add(ucg);
			}
		}

		public int Add(UserCellGroup cellGroup)
		{
			int index = Count;
			// Add bypasses CollectionBase.List so it can call the hooks itself; OnInsertComplete
			// sets the group's owner.
			OnInsert(index, cellGroup);
			InnerList.Add(cellGroup);
			OnInsertComplete(index, cellGroup); //item has been added
			return index;
		}


		public ArrayList FindGroupsAtPos(int row, int col)
        {
			// Returns null rather than an empty list both when the collection is empty and when no
			// group contains the cell.
			if(InnerList.Count == 0)
				return null;
			ArrayList list = new ArrayList();
			foreach(UserCellGroup ucg in InnerList)
			{
				if(ucg.ContainsCell(row, col))
					list.Add(ucg);
			}
			if(list.Count > 0)
				 return list;
			return null;
        }

		/// <summary>
		/// Width and Height are the largest Right and Bottom over all ranges, i.e. the column and
		/// row count needed to cover every group; 0,0 when empty.
		/// </summary>
		public Size GetRightBottomBounds()
		{
			Size ret = new Size(0, 0);
			foreach(UserCellGroup ucg in InnerList)
			{
				for(int i = 0; i < ucg.Ranges.Length; i++)
				{
					ret.Width = Math.Max(ret.Width, ucg.Ranges[i].Right);
					ret.Height = Math.Max(ret.Height, ucg.Ranges[i].Bottom);
				}
			}
			return ret;
		}

		public RenderTable Owner { get { return _owner; } }
		public UserCellGroup this[int index] { get { return (UserCellGroup)(InnerList[index]); } }
	}
}
