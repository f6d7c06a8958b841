using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Collection of the grid's rows.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RowCollection : RowColCollection
	{
		internal int maxNodeLevel;
		internal int minNodeLevel;
		private int glyphRow = -1;

		internal RowCollection(GridCore grid, int count, int fixedRows, int rowSize)
		{
			owner = grid;
			fixedCount = fixedRows;
			frozenCount = 0;
			defaultSize = rowSize;
			items = new ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				items.Add(new Row(this));
			}
			MarkDirty();
		}

		/// <summary>
		/// Gets the row at the given index.
		/// </summary>
		public new Row this[int index]
		{
			get { return (Row)items[index]; }
		}

		/// <summary>
		/// Gets or sets the number of rows in the grid.
		/// </summary>
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RCR.Count", "Gets or sets the number of rows in the grid.")]
		[DefaultValue(50)]
		public override int Count
		{
			get { return items.Count; }
			set
			{
				if (items.Count == value)
				{
					return;
				}
				owner.RefreshDataBinding();
				SetCount(value);
			}
		}

		/// <summary>
		/// Gets or sets the index of the row used to display the sorting and filtering glyphs.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "RCR.GlyphRow", "Gets or sets the index of the row used to display the sorting and filtering glyphs.")]
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Layout")]
		[DefaultValue(-1)]
		public int GlyphRow
		{
			get { return glyphRow; }
			set
			{
				glyphRow = value;
				NotifyChanged(GridChangedTypeEnum.RepaintGrid);
			}
		}

		internal int ResolveGlyphRow()
		{
			if (glyphRow >= 0)
			{
				return glyphRow;
			}
			return Fixed - 1;
		}

		/// <summary>
		/// Gets or sets the number of fixed rows.
		/// </summary>
		public override int Fixed
		{
			get { return fixedCount; }
			set
			{
				if (owner.IsDataBound())
				{
					while (value > fixedCount)
					{
						fixedCount++;
						InsertRowAt(fixedCount - 1, false);
					}
					while (value < fixedCount)
					{
						fixedCount--;
						RemoveRowAt(fixedCount, false);
					}
					return;
				}
				base.Fixed = value;
			}
		}

		/// <summary>
		/// Gets a collection with the selected rows.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RowCollection Selected
		{
			get
			{
				ArrayList selected = new ArrayList();
				foreach (Row row in items)
				{
					if (row.Selected)
					{
						selected.Add(row);
					}
				}
				RowCollection result = new RowCollection(owner, 0, 0, defaultSize);
				result.items = selected;
				return result;
			}
		}

		/// <summary>
		/// Adds a row at the end of the collection.
		/// </summary>
		public Row Add()
		{
			return InsertRowAt(items.Count, true);
		}

		/// <summary>
		/// Adds a number of rows at the end of the collection.
		/// </summary>
		public void Add(int count)
		{
			InsertRange(items.Count, count);
		}

		/// <summary>
		/// Inserts a row at the given position.
		/// </summary>
		public Row Insert(int index)
		{
			return InsertRowAt(index, true);
		}

		/// <summary>
		/// Inserts a node row at the given position.
		/// </summary>
		public Node InsertNode(int index, int level)
		{
			Row row = InsertRowInternal(index, false, RowFlags.IsNode, level);
			return row.Node;
		}

		/// <summary>
		/// Inserts a node row at the given position.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Node InsertNode(int index, bool collapsed, bool parentCollapsed, int level)
		{
			Row row;
			RowFlags rowFlags = RowFlags.Node;
			if (collapsed)
			{
				rowFlags |= RowFlags.Collapsed;
			}
			if (parentCollapsed)
			{
				rowFlags |= RowFlags.ParentCollapsed;
			}
			if (level <= 0)
			{
				row = InsertRowInternal(index, false, rowFlags, level);
			}
			else
			{
				row = InsertRowInternal(index, false, rowFlags, level);
			}
			return row.Node;
		}

		/// <summary>
		/// Adds a node row at the end of the collection.
		/// </summary>
		public Node AddNode(int level)
		{
			return InsertNode(Count, level);
		}

		/// <summary>
		/// Inserts a number of rows at the given position.
		/// </summary>
		public void InsertRange(int index, int count)
		{
			owner.RefreshDataBinding();
			for (int i = 0; i < count; i++)
			{
				items.Insert(index, new Row(this));
			}
			MarkDirty();
			NotifyChangedRange(GridChangedTypeEnum.RowAdded, index, -1, index + count - 1, -1);
		}

		/// <summary>
		/// Removes the row at the given position.
		/// </summary>
		public Row Remove(int index)
		{
			return RemoveRowAt(index, true);
		}

		/// <summary>
		/// Removes the given row.
		/// </summary>
		public Row Remove(Row row)
		{
			return Remove(row.Index);
		}

		/// <summary>
		/// Removes a number of rows starting at the given position.
		/// </summary>
		public void RemoveRange(int index, int count)
		{
			if (index < 0 || count < 0 || index + count > Count)
			{
				throw new IndexOutOfRangeException();
			}
			owner.RefreshDataBinding();
			for (int i = 0; i < count; i++)
			{
				this[index].parentCollection = null;
				items.RemoveAt(index);
			}
			MarkDirty();
			NotifyChangedAt(GridChangedTypeEnum.RowRemoved, index, -1);
		}

		/// <summary>
		/// Moves a row to a new position.
		/// </summary>
		public override void Move(int indexOld, int indexNew)
		{
			MoveRowInternal(indexOld, indexNew, true);
		}

		/// <summary>
		/// Moves a range of rows to a new position.
		/// </summary>
		public override void MoveRange(int index, int count, int indexNew)
		{
			owner.RefreshDataBinding();
			base.MoveRange(index, count, indexNew);
			NotifyChangedRange(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
		}

		internal void SetCount(int count)
		{
			ResizeTo(count, true);
		}

		internal void ResizeTo(int count, bool notify)
		{
			int current = items.Count;
			if (count > current)
			{
				if (items.Capacity < count)
				{
					items.Capacity = count;
				}
				for (int i = current; i < count; i++)
				{
					items.Add(new Row(this));
				}
				MarkDirty();
				if (notify)
				{
					NotifyChanged(GridChangedTypeEnum.RowAdded);
				}
				return;
			}
			if (count < current)
			{
				items.RemoveRange(count, current - count);
				MarkDirty();
				if (notify)
				{
					NotifyChanged(GridChangedTypeEnum.RowRemoved);
				}
			}
		}

		internal Row InsertRowAt(int index, bool useDataSource)
		{
			return InsertRowInternal(index, useDataSource, 0, 0);
		}

		internal Row InsertRowInternal(int index, bool useDataSource, RowFlags rowFlags, int level)
		{
			if (useDataSource && owner.IsDataBound())
			{
				owner.Binding.AddRow(index - fixedCount);
				if (index >= items.Count)
				{
					return null;
				}
				return this[index];
			}
			if (index == items.Count && index > 0 && ((Row)items[index - 1]).IsNew)
			{
				index--;
			}
			bool wasDirty = needsUpdate;
			Row row = new Row(this);
			items.Insert(index, row);
			MarkDirty();
			if (index > 0 && index == items.Count - 1 && items[index] == row && !wasDirty)
			{
				RebuildLayout(index);
			}
			bool flagsChanged = false;
			if (rowFlags != 0)
			{
				row.level = (short)level;
				row.flags |= rowFlags;
				flagsChanged = true;
			}
			if (owner.GetUpdateDepth() <= 0)
			{
				for (Node node = row.Node; node != null; node = node.GetNode(NodeTypeEnum.Parent))
				{
					if (node.Row.IsCollapsed || node.Collapsed)
					{
						row.flags |= RowFlags.ParentCollapsed;
						flagsChanged = true;
						break;
					}
				}
			}
			if (flagsChanged)
			{
				MarkDirty();
			}
			NotifyChangedAt(GridChangedTypeEnum.RowAdded, index, -1);
			return row;
		}

		internal Row RemoveRowAt(int index, bool useDataSource)
		{
			Row row = this[index];
			if (row.IsNode)
			{
				row.Node.Collapsed = false;
			}
			if (useDataSource && owner.IsDataBound())
			{
				if (row.DataIndex > -1)
				{
					owner.Binding.RemoveRow(row.DataIndex);
					row.parentCollection = null;
					return row;
				}
				if (index < frozenCount)
				{
					frozenCount--;
				}
				if (index < fixedCount)
				{
					fixedCount--;
				}
			}
			items.RemoveAt(index);
			row.parentCollection = null;
			MarkDirty();
			NotifyChangedAt(GridChangedTypeEnum.RowRemoved, index, -1);
			return row;
		}

		internal void MoveRowInternal(int indexOld, int indexNew, bool useDataSource)
		{
			if (useDataSource && owner.IsDataBound())
			{
				int dataOld = this[indexOld].DataIndex;
				int dataNew = this[indexNew].DataIndex;
				if (dataOld > -1 && dataNew > -1)
				{
					owner.Binding.MoveRow(dataOld, dataNew);
					NotifyChangedRange(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
					return;
				}
				if (dataOld > -1 || dataNew > -1)
				{
					throw new ArgumentException(RuntimeStrings.Errors.InvalidDataRowPos);
				}
			}
			base.Move(indexOld, indexNew);
			NotifyChangedRange(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
		}

		internal void RebuildLayout(int start)
		{
			if (!needsUpdate)
			{
				return;
			}
			int position = 0;
			int dataIndex = -1;
			if (start < 1)
			{
				start = 0;
				maxNodeLevel = -1;
				minNodeLevel = int.MaxValue;
			}
			else
			{
				Row previous = (Row)items[start - 1];
				position = previous.begin + previous.SizeDisplay;
				dataIndex = previous.dataIndex;
				if (dataIndex < 0)
				{
					start = 0;
					position = 0;
					dataIndex = -1;
					maxNodeLevel = -1;
					minNodeLevel = int.MaxValue;
				}
			}
			for (int i = start; i < items.Count; i++)
			{
				Row row = (Row)items[i];
				row.cachedIndex = i;
				row.begin = position;
				position += row.SizeDisplay;
				if (row.IsNode)
				{
					row.dataIndex = -1;
					if (maxNodeLevel < row.level)
					{
						maxNodeLevel = row.level;
					}
					if (minNodeLevel > row.level)
					{
						minNodeLevel = row.level;
					}
				}
				else
				{
					if (row.IsNew)
					{
						if (i == items.Count - 1)
						{
							row.dataIndex = -1;
							break;
						}
						if (row.dataItem == null)
						{
							items.Remove(row);
							MarkDirty();
							Update();
							return;
						}
						row.SetFlag(RowFlags.NewItem, false);
					}
					if (i < fixedCount)
					{
						row.dataIndex = -1;
					}
					else
					{
						dataIndex++;
						row.dataIndex = dataIndex;
					}
				}
			}
			needsUpdate = false;
			owner.Merger.ClearCache();
		}

		/// <summary>
		/// Recalculates the positions, data indices and node levels of the rows.
		/// </summary>
		protected internal override void Update()
		{
			RebuildLayout(-1);
		}

		internal int MaxNodeLevel
		{
			get
			{
				if (needsUpdate)
				{
					Update();
				}
				return maxNodeLevel;
			}
		}
	}
}
