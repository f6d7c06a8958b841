namespace C1.Win.DorviRo
{
	#region FunctionCodeLanguageEnum

	/// <summary>
	/// FunctionCodeLanguageEnum is an enumeration of function code language.
	/// </summary>
	public enum FunctionCodeLanguageEnum
	{
		/// <summary>
		/// CSharp
		/// </summary>
		CSharp,
		/// <summary>
		/// Visual Basic
		/// </summary>
		VB
	}

	#endregion

	#region FunctionCodeTypeEnum

	/// <summary>
	/// FunctionCodeTypeEnum is an enumeration of 
	/// all the available types for function code.
	/// </summary>
	public enum FunctionCodeTypeEnum
	{
		/// <summary>
		/// Formula
		/// </summary>
		Formula,
		/// <summary>
		/// Method
		/// </summary>
		Method,
		/// <summary>
		/// Unit
		/// </summary>
		Unit
	}

	#endregion
}
