namespace C1.FenleVelClient
{
	/// <summary>
	///  A layout change that is performed when laying out a new column 
	/// </summary>
	internal class LayoutChangeNewColumn : LayoutChangeBase
	{
		/// <summary>
		/// Creates a new instance of the LayoutChangeNewColumn class.
		/// </summary>
		public LayoutChangeNewColumn()
		{}
	}

	/// <summary>
	///  A layout change that is performed when laying out a new line 
	/// </summary>
	internal class LayoutChangeNewLine : LayoutChangeBase
	{

        /// <summary>
        /// Creates a new instance of the LayoutChangeNewLine class.
        /// </summary>
		public LayoutChangeNewLine()
		{}
    }
}
