using System; 

namespace C1.ZenraFen 
{
	/// <summary>
	/// One column of a worksheet: width in 1/256 character units, visibility, style and owning
	/// sheet.
	/// </summary>
	internal class Column2
	{
		#region Column visibility

		public bool Visible
		{
			get { return IsHidden == false; }
			set
			{
				// update variables
				if (value && WidthUnits == 0) WidthUnits = -1;
				IsHidden = (value == false);
			}
		}

		#endregion
		#region Bestfit setting

		public bool AutoFit
		{
			get { return AutoFitEnabled; }
			set
			{
				// update variables
				AutoFitEnabled = value;
			}
		}

		#endregion
		#region Column width

		// Column width as value measured in pixels
		public int Width
		{
			get
			{
				if (WidthUnits >= 0 && Book != null)
					return (int)Math.Round(WidthUnits * Book.h() / 256f);
				return -1;
			}
			set
			{
				// set width in pixels
				WidthUnits = (value < 0 || Book == null) ? -1 : (int)Math.Round(value * 256f / Book.h());
			}
		}

		#endregion
		#region Column format

		// Column format
		public CellFormat Style
		{
			get { return ColumnStyle; }
			set
			{
				// update variables
				ColumnStyle = value;
			}
		}

		#endregion
		#region Enumerable properties

		// Get sheet this column belongs to
		public Worksheet Sheet
		{
			get { return OwnerSheet; }
		}

		// Get workbook this column belongs to
		//     Note: This returns null if the column hasn't been added to a book;
		//           columns inherit their workbook from their sheet.
		public Workbook Book
		{
			get
			{
				if (OwnerSheet == null) return null;
				return OwnerSheet.g();
			}
		}

		#endregion
		#region Internal members

		// Return a memberwise clone
		internal Column2 Clone()
		{
			// return clone
			Column2 copy = (Column2)MemberwiseClone();
			// The copy is detached so it can be inserted into another sheet without the "belongs
			// to another sheet" check failing.
			copy.OwnerSheet = null;
			return copy;
		}

		#endregion
		
		#region Private members

		internal Worksheet OwnerSheet = null; // sheet this column belongs to
		internal int WidthUnits = -1; // width measured in 1/256 character units
		internal bool IsHidden = false; // whether the column is hidden
		internal bool AutoFitEnabled = false;
		internal CellFormat ColumnStyle = null; // column format
		internal int FormatIndex = 0; // format index
		
		#endregion
	}

}
