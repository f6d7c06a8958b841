namespace C1.MellaTro
{
	#region BuildConfigTarget
	
	/// <summary>
	/// Specifies the target of build configuration.
	/// </summary>
	enum BuildConfigTarget
	{
		/// <summary>Debug</summary>
		Debug,
		/// <summary>Release</summary>
		Release,
		/// <summary>Unknown</summary>
		Unknown
	}
	
	#endregion BuildConfigTarget
}
