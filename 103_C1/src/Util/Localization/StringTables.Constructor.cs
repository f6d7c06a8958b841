namespace C1.Util.Localization {
	/// <summary>
	/// Holds no state and has no members beyond an empty constructor.
	/// </summary>
	internal partial class StringTables
	{
		/// <summary>
		/// Initialize the StringTable class.
		/// </summary>
		public StringTables()
		{
		}	
	}
}
