namespace C1.MellaTro.Wildcards
{
	#region TestResult

	/// <summary>
	/// Results of the window char swallow test.
	/// </summary>
	enum TestResult
	{
		/// <summary>Accepted as a char to swallow.</summary>
		AcceptedSwallow,
		
		/// <summary>Rejected as a char to swallow.</summary>
		RejectedSwallow,

		/// <summary>Accepted as a non-word character: window should be avoided for this char.</summary>
		AcceptedSkip,

		/// <summary>Rejected awaiting contextual test.</summary>
		Rejected
	}

	#endregion TestResult
}
