/*
 * Holds the cell ranges that belong to one ConditionalFormatting owner, plus a dirty flag that is
 * changed only through SetDirty. ToString joins each range's text with single spaces, and an empty
 * list gives an empty string.
 */
using System.Text;
using System.Collections.ObjectModel;

namespace C1.ZenraFen
{
	internal class CellRangeList : Collection<CellRange3>
	{
		private ConditionalFormatting sheet;
		private bool dirty;

		internal CellRangeList(ConditionalFormatting owner)
		{
			this.SetSheet(owner);
		}

		public ConditionalFormatting Sheet()
		{
			return this.sheet;
		}

		private void SetSheet(ConditionalFormatting value)
		{
			this.sheet = value;
		}

		public bool IsDirty()
		{
			return this.dirty;
		}

		public void SetDirty(bool value)
		{
			this.dirty = value;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			foreach (CellRange3 range in this)
			{
				if (builder.Length > 0)
				{
					builder.Append(' ');
				}
				builder.Append(range);
			}
			return builder.ToString();
		}

	}

}
