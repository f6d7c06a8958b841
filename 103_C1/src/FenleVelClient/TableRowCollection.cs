/*
 * Holds a table's row entries and supplies the row side of the base collection's insert, delete
 * and count logic. Each hook passes zeros for the first argument pair and the row range as the
 * second pair to the cell and user-group collections, and measures extents by height. Sizing and
 * split defaults come from the owning table. The indexer creates missing rows, while FindRow does
 * not.
 */
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class TableRowCollection : TableVectorCollection
	{
		internal TableRowCollection()
		{
		}

		internal TableRowCollection(RenderTable owner)
			: base(owner)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DeleteCells(int ordinal, int count)
		{
			// A zero first pair and the row range in the second pair, the reverse of the column
			// collection's argument order.
			Cells.Delete(0, 0, ordinal, count);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DeleteUserCellGroups(int ordinal, int count)
		{
			UserGroups.Delete(0, 0, ordinal, count);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override int GetMaxCell()
		{
			return Cells.GetSize().Height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override int GetMaxUserCellGroup()
		{
			return UserGroups.GetRightBottomBounds().Height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override TableVector CreateVector(int ordinal)
		{
			return new TableRow(this, ordinal);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InsertCells(int ordinal, int count)
		{
			Cells.Insert(0, 0, ordinal, count);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InsertUserCellGroups(int ordinal, int count)
		{
			UserGroups.Insert(0, 0, ordinal, count);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override TableSizingModeEnum GetDefaultSizingMode()
		{
			// A table RowSizingMode of 0 falls back to Auto, so rows with no setting anywhere size
			// automatically, while columns fall back to Fixed.
			if (Owner.RowSizingMode != 0)
			{
				return Owner.RowSizingMode;
			}
			return TableSizingModeEnum.Auto;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SplitBehaviorEnum GetDefaultSplitBehavior()
		{
			return Owner.RowsSplitBehavior;
		}

		public TableRow FindRow(int index)
		{
			return (TableRow)FindVector(index);
		}

		public override TableVectorGroupCollection Groups
		{
			get
			{
				return Owner.RowGroups;
			}
		}

		public TableRow this[int index]
		{
			get
			{
				// A missing index is created and stored on first read, so FindRow is the way to
				// test for a row without adding one.
				return (TableRow)FindOrCreateVector(index);
			}
		}
	}
}
