using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.C1List
{
	/// <summary>
	/// Listbox edit attributes.
	/// </summary>
	internal struct EditAttributes
	{
		/// <summary>
		/// Bounds of the edit box, in the control's coordinates.
		/// </summary>
		public System.Drawing.Rectangle bounds;
		/// <summary>
		/// Colors applied to the edit box for the cell being edited.
		/// </summary>
		public System.Drawing.Color backColor;
		public System.Drawing.Color foreColor;
		/// <summary>Editing font.</summary>
		public System.Drawing.Font font;
		/// <summary>Editing horizontal alignment.</summary>
		public System.Windows.Forms.HorizontalAlignment hAlign;
		/// <summary>Editing border.</summary>
		public System.Windows.Forms.BorderStyle border;
		/// <summary>Editing max. length.</summary>
		public int MaxLength;
		/// <summary>Editing box is readonly.</summary>
		public bool Readonly;
		/// <summary>Editing vertical alignment.</summary>
		public AlignVertEnum vAlign;
		
		/// <summary>Column is using dropdown while editing.</summary>
		public bool Dropdown;
		
		/// <summary>Cell drag support while editing is enabled.</summary>
		public bool AllowDrag;
	}

}
