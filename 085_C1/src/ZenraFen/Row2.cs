using System; 
using System.Collections; 

namespace C1.ZenraFen 
{
	/// <summary>
	/// One row of a worksheet. Cells holds its cells by column position, with null slots for empty
	/// columns.
	/// </summary>
	internal class Row2
	{
		public bool Visible
		{
			get { return IsHidden == false; }
			set
			{	
				// update variables
				if (value && Index == 0) Index = -1;
				IsHidden = (value == false);
			}
		}

		public bool Collapsed
		{
			get { return IsCollapsed; }
			set
			{	
				// update variables
				IsCollapsed = value;
			}
		}

		// Row height measured in pixels
		public int RowIndex
		{
			get
			{
				if (Index >= 0) return Index;
				return -1;
			}
			set
			{
				// Any negative value is stored as -1.
				Index = (value < 0) ? -1 : value;
			}
		}

		public CellFormat Style
		{
			get { return RowStyle; }
			set
			{	
				// update variables
				RowStyle = value;
			}
		}
		public Worksheet Sheet
		{
			get { return OwnerSheet; }
		}
		public Workbook Book
		{
			get
			{
				if (OwnerSheet == null) return null;
				return OwnerSheet.g();
			}
		}

		internal Row2 Clone()
		{
			// return clone
			Row2 copy = (Row2)MemberwiseClone();
			// The copy starts detached and must be given an owner when it is added to a sheet.
			copy.OwnerSheet = null;
			
			// get deep copy of cells
			if (Cells != null)
			{
				copy.Cells = new ArrayList();
				Cell2 cellCopy;
				foreach (Cell2 cell in Cells)
				{
					// Null slots are copied as null so cell positions stay aligned with the
					// columns.
					if (cell == null)
					{
						copy.Cells.Add(null);
					}
					else
					{
						cellCopy = cell.d();
						copy.Cells.Add(cellCopy);
					}
				}
			}
			
			// done
			return copy;
		}

		internal Worksheet OwnerSheet; // sheet this row belongs to
		internal int Index = -1; // height measured in pixels
		internal bool IsHidden = false; // whether the row is hidden
		internal bool IsCollapsed = false;
		internal CellFormat RowStyle = null; // row format
		internal int OutlineLevel = 0; // outline level
		internal ArrayList Cells = null; // array of cells (cached version)
	}
}
