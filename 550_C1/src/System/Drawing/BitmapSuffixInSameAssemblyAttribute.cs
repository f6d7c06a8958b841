namespace System.Drawing
{
    /// <summary>
    /// Resource bitmaps, bonded with Controls, has suffix of 'Control.bmp' or 'Control.xxx.bmp'.
    /// This tag will tell the named system this assembly will contain these files.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class BitmapSuffixInSameAssemblyAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments: applying this attribute to the assembly is itself the whole signal,
        /// so it carries no data and needs no fields.
        /// </summary>
        public BitmapSuffixInSameAssemblyAttribute()
        {
        }
    }
}
