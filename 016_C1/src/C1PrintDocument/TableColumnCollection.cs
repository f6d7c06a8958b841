using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;

using C1.C1PrintDocument.Internal;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Contains <see cref="TableColumn"/> objects.
	/// </summary>
	public class TableColumnCollection : DocumentElementCollection
	{
		/// <summary>
		/// Creates a new instance of the TableColumnCollection type.
		/// </summary>
		/// <param name="table"><see cref="RenderTable"/> object, to which this collection is attached.</param>
		public TableColumnCollection(RenderTable table) : base(table)
		{
		}

		/// <summary>
		/// <see cref="RenderTable"/> object, to which this collection is attached.
		/// </summary>
		public RenderTable Owner
		{
			get { return (RenderTable)base.Owner; }
		}

		/// <summary>
		/// Gets the <see cref="TableColumn"/> item in the collection by index.
		/// </summary>
		[Browsable(false)]
		public new TableColumn this[int index]
		{
			get { return (TableColumn)base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// Returns the index of the last visible column in the collection.
		/// </summary>
		public int GetLastVisibleIndex()
		{
			// Stays -1 when the collection is empty or no column is visible.
			int ret = -1;
			// Scanning from the end lets the first visible column found be the last one.
			for (int i = base.Count - 1; i >= 0; i--)
			{
				if (this[i].Visible)
				{
					ret = i;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Sets width value for all elements in the collection.
		/// </summary>
		public object AllWidths
		{
			// Write-only; each column parses the same value, so one bad value fails on the first
			// column and leaves the rest unchanged.
			set
			{
				foreach (TableColumn c in this)
					c.WidthUnit.AssignFromObject(value);
			}
		}

		///<SummaryInherit/>
		protected override Type GetItemTypeInternal()
		{
			return typeof(TableColumn);
		}

		/// <summary>
		/// Result is in inches; with visibleOnly, hidden columns add nothing, so widths of 1 and 2
		/// inches with the second hidden give 1.
		/// </summary>
		internal double GetTotalWidth(bool visibleOnly)
		{
			double ret = 0;
			foreach (TableColumn c in this)
			{
				if (!visibleOnly || c.Visible)
					ret += c.WidthUnit[UnitTypeEnum.Inch];
			}
			return ret;
		}
	}
}
