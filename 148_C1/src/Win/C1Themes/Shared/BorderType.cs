namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Describes all the different types of styles that can be used
	/// when rendering the border for a cell.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum BorderType
	{
		/// <summary>
		/// There should be no border around the cell
		/// </summary>
		None,
		/// <summary>
		/// There should be a flat border around the cell
		/// </summary>
		Flat,
		/// <summary>
		/// There should be a raised border around the cell
		/// </summary>
		Raised,
		/// <summary>
		/// Border should be inset.
		/// </summary>
		Inset,
		/// <summary>
		/// There should be a groove border around the cell
		/// </summary>
		Groove,
		/// <summary>
		/// There should be a fillet border around the cell
		/// </summary>
		Fillet,
		/// <summary>
		/// There should be a raised beveled border around the cell
		/// </summary>
		RaisedBevel,
		/// <summary>
		/// There should be a inset beveled border around the cell
		/// </summary>
		InsetBevel
	}
}
