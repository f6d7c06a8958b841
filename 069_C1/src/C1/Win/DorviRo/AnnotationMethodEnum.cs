namespace C1.Win.DorviRo
{
	#region AnnotationMethodEnum

	/// <summary>
	/// AnnotationMethodEnum
	/// </summary>
	public enum AnnotationMethodEnum
	{
		/// <summary>
		/// Values
		/// </summary>
		Values,
		/// <summary>
		/// ValueLabels
		/// </summary>
		ValueLabels
	}

	#endregion
}
