namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides a way to convert a <see cref="NumericInputKeyFlags"/> value to a string
	/// and vice versa.
	/// </summary>
	internal class NumericInputKeyConverter : C1.Util.Design.FlagsConverter
	{
		/// <summary>
		/// Binds the flags enum to its name table so designers can show and parse combined flag
		/// values as text.
		/// </summary>
		public NumericInputKeyConverter()
			: base(typeof(NumericInputKeyFlags), InputResources.NumericInputKeyTable) 
		{
		}
	}
}
