namespace C1.TalleRen.Util
{
	/// <summary>
	/// Implemented by components that have FontFormat.
	/// </summary>
	internal interface IFontOwner
	{
		/// <summary>
		/// Called when the font format of the component is changed.
		/// </summary>
		void OnFontChanged();
	}
}
