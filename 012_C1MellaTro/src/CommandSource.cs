namespace C1.MellaTro
{
	#region CommandSource

	/// <summary>
	/// Determines the source of the command was executed (clicked).
	/// </summary>
	enum CommandSource
	{
		/// <summary>CommandSource is code context window.</summary>
		CodeContext,

		/// <summary>CommandSource is task list window.</summary>
		TaskList,
	}

	#endregion CommandSource
}
