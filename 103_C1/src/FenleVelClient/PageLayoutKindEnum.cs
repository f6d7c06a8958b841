namespace C1.FenleVelClient
{
	/// <summary>
	/// Specifies which PageLayout are affected by PageLayout command.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum PageLayoutKindEnum
	{
		/// <summary>
		/// <para>No page layout.</para>
		/// </summary>
		None = 0,
		/// <summary>
		/// <para>Invokes DefaultPageLayout.</para>
		/// </summary>
		Default,
		/// <summary>
		/// <para>Invokes FirstPageLayout.</para>
		/// </summary>
		FirstPage,
		/// <summary>
		/// <para>Invokes LastPageLayout.</para>
		/// </summary>
		LastPage,          
		/// <summary>
		/// <para>Invokes EvenPagesLayout.</para>
		/// </summary>
		EvenPages,
		/// <summary>
		/// <para>Invokes OddPagesLayout.</para>
		/// </summary>
		OddPages
	}

}
