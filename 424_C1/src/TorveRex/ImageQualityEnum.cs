namespace C1.TorveRex
{
    /// <summary>
    /// Specifies an image quality used to output an image to PDF document.
    /// </summary>
    public enum ImageQualityEnum
    {
        /// <summary>
        /// Specifies low image quality.
        /// </summary>
        Low = 0,

        /// <summary>
        /// Specifies medium image quality.
        /// </summary>
        Medium = 1,

        /// <summary>
        /// Specifies default image quality.
        /// </summary>
        Default = 2,

        /// <summary>
        /// Specifies high image quality.
        /// </summary>
        High = 3
    }
}
