namespace C1.Util.Design.Floaties
{
	using System.Drawing;

	/// <summary>
	///  An interface for objects owned by the <see cref="Shadow"/>, which
	///  calculates positions of semitransparent shadows over areas contained by the owner.
	/// </summary>
	internal interface IShadowOwner
	{
		/// <summary>
		/// Returns a disposable region which represents areas owned by the control,
		/// except rectangles obtained by <see cref="GetRectangles"/> method call.
		/// </summary>
		/// <returns></returns>
        Region GetDisposableRegion();

		/// <summary>
		/// Returns areas which shouldn't be overlayed by the shadow.
        /// All returned rectangles are in the parent coordinates.
		/// </summary>
		/// <returns></returns>
		Rectangle[] GetRectangles();
	}
}
