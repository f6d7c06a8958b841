namespace C1.Win.DorviRo
{
    /// <summary>
    /// Designer dialog types supported by the DorviRo.
    /// Setting this property has no effect at runtime.
    /// </summary>
    public enum DesignerDialogEnum {

		/// <summary>
		/// Explicit values keep any persisted setting stable if members are added.
		/// </summary>
		Default = 0,
		V1 = 1,
		V2 = 2,
	}
}
