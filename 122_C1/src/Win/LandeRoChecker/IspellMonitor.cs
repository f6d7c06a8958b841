using System;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Interface declaration
	/// </summary>
	interface ISpellMonitor : IDisposable
	{
		/// <summary>
		/// Clears
		/// </summary>
		void Clear();

		/// <summary>
		/// Scans text.
		/// </summary>
		void CheckAll(bool spellChecking);
	}
}
