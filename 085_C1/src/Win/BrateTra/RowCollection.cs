//----------------------------------------------------------------------------
//
// RowCollection
// 
// RowColCollection subclass that holds Row objects.
//
//----------------------------------------------------------------------------

using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using C1.Win.BrateTra.Util;
using C1.Util.Localization;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Row list for the grid. Besides add, insert, remove and move, it computes each row's display
	/// position and data index and tracks the range of node levels.
	/// </summary>
	[ TypeConverter(typeof(ExpandableObjectConverter))]
	public class RowCollection : RowColCollection
	{
		/// <summary>
		/// Both are recomputed by RecalcRowPositions: -1 and int.MaxValue mean no node rows were
		/// seen.
		/// </summary>
		internal int 	highestNodeLevel;		// max level of nodes
		internal int 	lowestNodeLevel;		// min level of nodes

		//-------------------------------------------------------------------
		// ** constructor

		internal RowCollection(GridModel g, int rows, int fixedRows, int defaultRows)
		{
			// Creates the requested number of empty rows; RecalcBounds then clamps fixedCount to
			// that count.
			ownerGrid = g;
			fixedCount = fixedRows;
			frozenCount = 0;
			defaultSizeValue = defaultRows;
			items = new ArrayList(rows);
			for (int index = 0; index < rows; index++)
				items.Add(new Row(this));
			RecalcBounds();
		}

		//-------------------------------------------------------------------
		// ** indexer
		public Row this[int index] { get { return (Row) items[index]; } }

		//-------------------------------------------------------------------
		// ** public properties
		[ DefaultValue(50), C1Category("Layout"), C1Description("RCR.Count", "Gets or sets the number of rows in the grid.")]
		public override int Count
		{
			get { return items.Count; }
			set
			{
				// Unchanged counts return before CheckCanChange. Other values grow or shrink the
				// list at its end.
				if (items.Count == value) return;
				ownerGrid.CheckCanChange();
				this.SetRowCount(value);
			}
		}

		/// <summary>
		/// Gets or sets the number of fixed rows.
		/// </summary>

		public override int Fixed
		{
			get { return fixedCount; }
			set 
			{
				// When bound, fixed rows are added or removed one at a time at the fixed boundary,
				// bypassing the data source. Going from 1 to 3 inserts rows at 1 and then 2.
				// fixedCount is adjusted before each call so the index names the boundary row.
				if (ownerGrid.IsDataBound())
				{
					while (value > fixedCount)
					{
						fixedCount++;
						this.AddRowAt(fixedCount - 1, false);
					}

					while (value < fixedCount)
					{
						fixedCount--;
						this.RemoveRowAt(fixedCount, false);
					}

				}
				else
					base.Fixed = value;
			}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public RowCollection Selected
		{
			get
			{
				// Returns a new collection holding the same Row objects that report Selected; it
				// is not linked back to this list.
				ArrayList selected = new ArrayList();
				foreach (Row row in this.items)
					if (row.Selected)
						selected.Add(row);
				RowCollection rc = new RowCollection(ownerGrid, 0, 0, defaultSizeValue);
				rc.items = selected;
				return rc;
			}
		}

		//-------------------------------------------------------------------
		// ** public methods
		public Row Add()
		{
			return AddRowAt(this.items.Count, true);
		}

		public void Add(int count)
		{
			// Goes through InsertRange, so unlike Add() it never inserts into a bound data source.
			InsertRange(this.items.Count, count);
		}

		public Row Insert(int index)
		{
			return AddRowAt(index, true);
		}

		public Node InsertNode(int index, int level)
		{
			// Node rows are created with Flag128 and the given level, outside the data source.
			Row row = this.CreateRow(index, false, GridOptionFlags.Flag128, level);
			return row.Node;
		}

		public Node AddNode(int level)
		{
			return InsertNode(Count, level);
		}

		public void InsertRange(int index, int count)
		{
			ownerGrid.CheckCanChange();

			// Inserting each row at the same index yields count contiguous rows. The notification
			// covers rows index through index+count-1.
			for (int loop = 0; loop < count; loop++)
			{
				this.items.Insert(index, new Row(this));
			}
			RecalcBounds();
			this.NotifyChangedRange(GridChangedTypeEnum.RowAdded, index, -1, index + count - 1, -1);
		}

		public Row Remove(int index)
		{
			return this.RemoveRowAt(index, true);
		}

		public Row Remove(Row row)
		{
			return Remove(row.Index);
		}

		public void RemoveRange(int index, int count)
		{
			// Each row's owner link is cleared before removal, so it is already detached when
			// RowRemoved fires.
			if (index<0 || count<0 || index+count > Count ) 
				throw new IndexOutOfRangeException();
			ownerGrid.CheckCanChange();
			for (int loop = 0; loop < count; loop++)
			{
				this[index]._owner = null; // remove before event
				items.RemoveAt(index);
			}
			RecalcBounds();
			base.NotifyChangedIndex(GridChangedTypeEnum.RowRemoved, index, -1);
		}

		public override void Move(int indexOld, int indexNew)
		{
			this.MoveRowInternal(indexOld, indexNew, true);
		}

		public override void MoveRange(int index, int count, int indexNew)
		{
			// Unlike the base method, this one checks that the grid may change and raises RowMoved
			// with the source and target indexes.
			ownerGrid.CheckCanChange();
			base.MoveRange(index, count, indexNew);
			this.NotifyChangedRange(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
		}
		

		//-------------------------------------------------------------------
		// ** implementation

		internal void SetRowCount(int count) 
		{ this.ResizeRows(count, true); }

		/// <summary>
		/// Growth reserves capacity once, then appends. Shrinking drops rows from the end.
		/// Notifications carry no range, which means -1 for all indexes.
		/// </summary>
		internal void ResizeRows(int newCount, bool notify)
		{
			// count changed
			int count = this.items.Count;
			if (newCount > count)
			{
				// adding
				if (this.items.Capacity < newCount)
					this.items.Capacity = newCount;
				for (int index = count; index < newCount; index++)
				{
					this.items.Add(new Row(this));
				}
				RecalcBounds();
				if (notify)
					base.NotifyChange(GridChangedTypeEnum.RowAdded);
			}
			else if (newCount < count)
			{
				// remove
				this.items.RemoveRange(newCount, count - newCount);
				RecalcBounds();
				if (notify)
					base.NotifyChange(GridChangedTypeEnum.RowRemoved);
			}

		}

		internal Row AddRowAt(int index, bool useDataSource)
		{
			return this.CreateRow(index, useDataSource, GridOptionFlags.None, 0);
		}

		// index	row index
		// flags	row flags
		// level	node level
		internal Row CreateRow(int index, bool useDataSource, GridOptionFlags flags, int level)
		{
			// When bound, insertion is delegated to the data info at index minus fixedCount. The
			// returned row is whatever sits at index afterwards, or null past the end.
			if (useDataSource && ownerGrid.IsDataBound())
			{
				ownerGrid.dataInfo.InsertRow(index - fixedCount);
				if (index >= items.Count)
					return null;
				return this[index];
			}

			// keep the new row last
			if (index == this.items.Count && index > 0 && ((Row) items[index-1]).IsNew)
				index --;

			// If the layout was clean before this append, positions are recomputed only from the
			// new last row onward. RecalcBounds has just marked the layout dirty, so
			// RecalcRowPositions does not return early.
			bool wasDirty = this.layoutDirty;
			Row row = new Row(this);
			this.items.Insert(index, row);
			RecalcBounds();

			// update if it is a last row in the grid.
			if (index > 0 && index == this.items.Count - 1 && items[index] == row && !wasDirty)
				RecalcRowPositions(index);

			bool changed = false;

			if (flags != GridOptionFlags.None)
			{
				row._level = (short) level;
				row._flags = row._flags | flags;
				changed = true;
			}

			// hide new row if in tree and parent node is collapsed
			if (ownerGrid.GetSuspendCount() <= 0)
			{
				// The walk starts at the row's own node and climbs through its parents, hiding the
				// new row when any of them is invisible or collapsed.
				for (Node node = row.Node; node != null; node = node.GetNode(NodeTypeEnum.Parent))
				{
					if (!node.Row.Visible || node.Collapsed)
					{
						row._flags |= GridOptionFlags.Flag1;
						changed = true;
						break;
					}
				}
			}

			// A second RecalcBounds marks the layout dirty again after the flag or visibility
			// change.
			if (changed) RecalcBounds();
			this.NotifyChangedIndex(GridChangedTypeEnum.RowAdded, index, -1);
			return row;
		}

		internal Row RemoveRowAt(int index, bool useDataSource)
		{
			Row row = this[index];
			if (row.IsNode) 
				row.Node.Collapsed = false;

			if (useDataSource && ownerGrid.IsDataBound())
			{
				// A data row is only deleted in the data info and detached here. It stays in
				// items, and no RowRemoved is raised by this method.
				if (row.DataIndex > -1)
				{
					ownerGrid.dataInfo.DeleteRow(row.DataIndex);
					row._owner = null;
					return row;
				}
				else // attempt to remove empty or fixed row.
				{
					// Removing a fixed or frozen row without a data index shrinks those counts so
					// they still cover the same remaining rows.
					if (index < frozenCount)
						frozenCount--;
					if (index < fixedCount)
						fixedCount--;
				}
			}

			this.items.RemoveAt(index);
			row._owner = null;
			RecalcBounds();
			base.NotifyChangedIndex(GridChangedTypeEnum.RowRemoved, index, -1);
			return row;
		}

		internal void MoveRowInternal(int indexOld, int indexNew, bool useDataSource)
		{
			if (useDataSource && ownerGrid.IsDataBound() )
			{
				// Both rows must map to data rows for the move to go to the data source. Mixing a
				// data row with a fixed, node or new row throws. If neither is a data row, the
				// list is reordered locally.
				int oI = this[indexOld].DataIndex;
				int nI = this[indexNew].DataIndex;
				if (oI > -1 && nI > -1)
				{
					ownerGrid.dataInfo.MoveRow(oI, nI);
					NotifyChangedRange(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
					return;
				}
				else if (oI > -1 || nI > -1)
					throw new ArgumentException(Localizer.GetString("Invalid position for data row."));
			}

			base.Move(indexOld, indexNew);
			this.NotifyChangedRange(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
		}

		// called to set row positions and level info
		// start, if >= 1, gives the index of the lowest-index row that has changed
		internal void RecalcRowPositions(int start)
		{
			// Skipped when the layout is clean. Otherwise every row from start onward gets its
			// list index, display offset and data index.
			if (!layoutDirty)
				return;

			int pos = 0;
			int dataPos = -1;
			if (start < 1)
			{
				start = 0;
				highestNodeLevel = -1;
				lowestNodeLevel = int.MaxValue;
			}
			else
			{
				Row previous = (Row)this.items[start - 1];
				pos = previous._posDisp + previous.SizeDisplay;
				dataPos = previous._posData;

				// A preceding row with no data index cannot seed the data count, so the pass
				// restarts from row 0.
				if (dataPos < 0)
				{
					start = 0;
					pos = 0;
					dataPos = -1;
					highestNodeLevel = -1;
					lowestNodeLevel = int.MaxValue;
				}
			}

			for (int index = start; index < this.items.Count; index++)
			{
				Row row = (Row)this.items[index];
				row._pos = index;
				row._posDisp = pos;
				pos += row.SizeDisplay;

				if (row.IsNode)
				{
					// Node rows take no data index; they only widen the node level range.
					row._posData = -1;

					if (highestNodeLevel < row._level)
						highestNodeLevel = row._level;
					if (lowestNodeLevel > row._level)
						lowestNodeLevel = row._level;
				}
				else 
				{
					if (row.IsNew)
					{
						// A new row at the end keeps data index -1, and the loop stops there.
						if (index == this.items.Count-1)
						{
							row._posData = -1;
							break;
						}
						else if (row._dataRow == null) // remove incorrectly created By-Cell empty row
						{
							// After removing a new row that has no data row, Update runs a full
							// pass from row 0, because RecalcBounds marked the layout dirty.
							this.items.Remove(row);
							RecalcBounds();
							Update();
							return;
						}
						else
							row._bt((GridOptionFlags)1024, false);
					}

					if (index < fixedCount)
						row._posData = -1;
					else
					{
						// With 1 fixed row and no nodes, rows 1, 2 and 3 get data indexes 0, 1 and
						// 2.
						dataPos++;
						row._posData = dataPos;
					}
				}
			}

			this.layoutDirty = false;
			// The node cache is invalidated because row positions and levels may have changed.
			ownerGrid.nodeCache.Invalidate();
		}

		protected internal override void Update() { RecalcRowPositions(-1); }

		internal int MaxNodeLevel
		{
			get 
			{ 
				// Refreshes the layout first, so the value reflects current rows. It is -1 when
				// there are no nodes.
				if (this.layoutDirty) 
					this.Update();
				return this.highestNodeLevel;
			}
		}
	}
}
