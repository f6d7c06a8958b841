namespace System.Drawing
{
    /// <summary>
    ///		Configures usage of 'x' and transparent-color suffixes in
    ///		assembly-embedded bitmap resources. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class BitmapSuffixInSameAssemblyAttribute : Attribute
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapSuffixInSameAssemblyAttribute"/> class.
        /// </summary>
        public BitmapSuffixInSameAssemblyAttribute()
        {
        }
    }
}
