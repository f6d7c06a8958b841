using System;

namespace Win.LandeRo
{
    /// <summary>
	/// Arguments to the BadWord event.
	/// </summary>
	public class BadWordEventArgs: EventArgs
	{
		private BadWordProblemEnum	problem;

        /// <summary>
        /// Initializes a new instance of the <see cref="BadWordEventArgs"/> class.
        /// </summary>
		public BadWordEventArgs()
		{
			// Without an argument the problem defaults to NotInDict, the dictionary-miss case.
			problem = BadWordProblemEnum.NotInDict;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="BadWordEventArgs"/> class.
        /// </summary>
        /// <param name="problem">An <see cref="BadWordProblemEnum"/> representing the spell check error.</param>
		public BadWordEventArgs(BadWordProblemEnum problem)
		{
			// Stored as passed; nothing limits it to the two problems the summary names.
			this.problem = problem;
		}

		/// <summary>
		/// Indicates the problem - either CapsProblem or NotInDict.
		/// </summary>
		public BadWordProblemEnum Problem
		{
			get
			{
				return problem;
			}
			set
			{
				problem = value;
			}
		}
	}
}
