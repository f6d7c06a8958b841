namespace System.Drawing
{
    /// <summary>
    /// Resource bitmaps, bonded with Controls, has suffix of 'Control.bmp' or 'Control.xxx.bmp'.
    /// This tag will tell the named system this assembly will not contain these files,
    /// instead look for satellite assembly it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments, like the same-assembly tag: its presence on the assembly alone sends
        /// bitmap lookups to the satellite assembly.
        /// </summary>
        public BitmapSuffixInSatelliteAssemblyAttribute()
        {
        }
    }
}
