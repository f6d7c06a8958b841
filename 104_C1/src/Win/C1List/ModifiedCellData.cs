namespace C1.Win.C1List
{

	///<summary>
	///This class is used to accumulate data from the user as the user
	///is in the process of editing a ListBox cell. Normally edits are
	///accepted by the ListBox when the focus is removed from the cell 
	///being edited. The user may also press Enter to accept an edit
	///when the Edit mode is enabled. When a cell is selected by default
	///edit operations are enabled.
	///</summary>
	///<value>
	///Returns an object containing the text and data value accumulated from
	///the user edit operations.
	///</value>
	///<seealso cref="C1DataColumn.Text"/>
	internal class ModifiedCellData
	{
		//these are not exposed as public properties because the property names look
		//unfriendly when intellisense pops up, particularly with C# because the same name (Text/Value/Column) exists
		//on the parent object as well.

		internal string text;
		/// <summary>
		/// Both fields hold the pending edit. While the owner frame holds one, the column's Text
		/// and Value return these instead of the bound data.
		/// </summary>
		internal string value;

		internal ModifiedCellData(string txt, string val)
		{
			this.text = txt;
			this.value = val;
		}
	}
}
