/*
 * Holds a table's column entries and supplies the column side of the base collection's insert,
 * delete and count logic. Each hook passes the column range as the first pair of arguments to the
 * cell and user-group collections, with zeros for the second pair, and measures extents by width.
 * Sizing and split defaults come from the owning table. The indexer creates missing columns, while
 * FindCol does not.
 */
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class TableColCollection : TableVectorCollection
	{
		internal TableColCollection()
		{
		}

		internal TableColCollection(RenderTable owner)
			: base(owner)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DeleteCells(int ordinal, int count)
		{
			// The column range goes in the first pair and a zero pair in the second, the mirror
			// image of the row collection's calls.
			Cells.Delete(ordinal, count, 0, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DeleteUserCellGroups(int ordinal, int count)
		{
			UserGroups.Delete(ordinal, count, 0, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override int GetMaxCell()
		{
			return Cells.GetSize().Width;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override int GetMaxUserCellGroup()
		{
			return UserGroups.GetRightBottomBounds().Width;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override TableVector CreateVector(int ordinal)
		{
			return new TableCol(this, ordinal);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InsertCells(int ordinal, int count)
		{
			Cells.Insert(ordinal, count, 0, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InsertUserCellGroups(int ordinal, int count)
		{
			UserGroups.Insert(ordinal, count, 0, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override TableSizingModeEnum GetDefaultSizingMode()
		{
			// A table ColumnSizingMode of 0 falls back to Fixed, while the row collection falls
			// back to Auto instead.
			if (Owner.ColumnSizingMode != 0)
			{
				return Owner.ColumnSizingMode;
			}
			return TableSizingModeEnum.Fixed;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SplitBehaviorEnum GetDefaultSplitBehavior()
		{
			return Owner.ColsSplitBehavior;
		}

		public TableCol FindCol(int index)
		{
			return (TableCol)FindVector(index);
		}

		public override TableVectorGroupCollection Groups
		{
			get
			{
				return Owner.ColGroups;
			}
		}

		public TableCol this[int index]
		{
			get
			{
				// Reading an index that has no entry creates one and stores it, so use FindCol to
				// look for a column without adding it.
				return (TableCol)FindOrCreateVector(index);
			}
		}
	}
}
