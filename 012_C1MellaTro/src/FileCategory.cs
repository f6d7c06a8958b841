namespace C1.MellaTro
{
	#region FileCategory

	/// <summary>
	/// Enumerates categories of file.
	/// </summary>
	enum FileCategory
	{
		/// <summary>Html file.</summary>
		Html,

		/// <summary>ResX file.</summary>
		ResX,

		/// <summary>Text file.</summary>
		Text,

		/// <summary>Xml file.</summary>
		Xml,

		/// <summary>CSharp code file.</summary>
		CsCode,

		/// <summary>Css code file.</summary>
		CssCode,

		/// <summary>VBasic code file.</summary>
		VbCode,

		/// <summary>Other file.</summary>
		Other
	}

	#endregion FileCategory
}
