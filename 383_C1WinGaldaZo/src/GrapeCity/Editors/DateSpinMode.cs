using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	/// <summary>
	/// This enum represents how the control working with spin button.
	/// </summary>
	internal enum DateSpinMode
	{
		/// <summary>
		/// DateTime field will be spinned. for example add one to current month.
		/// </summary>
		Field,
		/// <summary>
		/// DateTime value will be spinned. for example add one day to the current datetime.
		/// </summary>
		Value
	}
}
