using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;

using C1.C1PrintDocument.Internal;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Contains <see cref="TableRow"/> objects.
	/// </summary>
	public class TableRowCollection : DocumentElementCollection
	{
		/// <summary>
		/// Creates a new instance of the TableRowCollection type.
		/// </summary>
		/// <param name="band"><see cref="TableBand"/> object, to which this collection is attached.</param>
		public TableRowCollection(TableBand band) : base(band)
		{
		}

		/// <summary>
		/// <see cref="TableBand"/> object, to which this collection is attached.
		/// </summary>
		public TableBand Owner
		{
			get { return (TableBand)base.Owner; }
		}

		/// <summary>
		/// Gets the <see cref="TableRow"/> item in the collection by index.
		/// </summary>
		[Browsable(false)]
		public new TableRow this[int index]
		{
			get { return (TableRow)base[index]; }
			set { base[index] = value; }
		}

		/// <summary>
		/// Sets height value for all elements in the collection.
		/// </summary>
		public object AllHeights
		{
			// Write-only; heights are set inside one band update so the band is not refreshed once
			// per row.
			set
			{
				TableBand band = Owner;
				// Without an owning band the rows are still updated, just without update batching.
				if (band != null)
					band.BeginUpdateInternal();
				try
				{
					foreach (TableRow c in this)
						c.HeightUnit.AssignFromObject(value);
				}
				finally
				{
					// Runs even when a value fails to parse, so the band is never left in update
					// mode.
					if (band != null)
						band.EndUpdateInternal();
				}
			}
		}

		///<SummaryInherit/>
		protected override Type GetItemTypeInternal()
		{
			return typeof(TableRow);
		}

		///<SummaryInherit/>
		protected override Object CreateNewItem()
		{
			// New rows are created for the owning band.
			return new TableRow(Owner);
		}
	}
}
