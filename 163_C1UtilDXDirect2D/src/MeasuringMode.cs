namespace C1.Util.DX.Direct2D
{
	/// <summary>
	/// Defines method of measuring text in various classes for rendering.
	/// </summary>
	public enum MeasuringMode
	{
		/// <summary>
		/// CLR objects will measure text using native DirectWrite methods. 
		/// </summary>
		Natural = 0,

		/// <summary>
		/// CLR objects will measure text using pixel aligned DirectWrite methods.
		/// </summary>
		GdiClassic = 1,

		/// <summary>
		/// CLR objects will measure text using native DirectWrite methods.
		/// </summary>
		GdiNatural = 2
	}
}
