using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Delegate for the LongOpInProgress event.
	/// </summary>
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
}
