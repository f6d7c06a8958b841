namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Specifies the order in which a transformation is applied.
    /// </summary>
	public enum TransformOrder
	{
        /// <summary>
        /// Appends transformations. The new transformation is established by postmultiplying the transformation matrix with the specified matrix.
        /// </summary>
		Append = 0,

        /// <summary>
        /// Prepends transformations. The new transformation is established by premultiplying the transformation matrix with the specified matrix.
        /// </summary>
		Prepend = 1
    }
}
