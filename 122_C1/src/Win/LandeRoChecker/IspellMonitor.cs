using System;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Interface declaration
	/// </summary>
	interface ISpellMonitor : IDisposable
	{
		/// <summary>
		/// Checks the text again and shows its errors.
		/// </summary>
		void Start(bool spellChecking);

		/// <summary>
		/// Clears the errors shown.
		/// </summary>
		void Stop();
	}
}
