namespace C1.Win
{
	/// <summary>
	/// IC1RuntimeSupport Interface.
	/// </summary>
	internal interface IC1RuntimeSupport
	{
		/// <summary>Returns runtime support info.</summary>
		string GetRuntimeSupportInfo();
	}
}
