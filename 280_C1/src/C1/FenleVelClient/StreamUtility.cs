/*
 * Copies the remainder of one stream into another in 16 KB chunks until the source is exhausted,
 * leaving both streams open and unrewound.
 */
using System.IO;

namespace C1.FenleVelClient
{
    /// <summary>
    /// This class include general-purpose compression functions.
    /// </summary>
    internal class StreamUtility
    {
        #region Save output
        [SmartAssembly.Attributes.DoNotObfuscate()]
        internal static void CopyStream(Stream source, Stream destination)
        {
            byte[] buffer = new byte[0x4000];
            int num;
            // Read may return fewer bytes than requested, so only num bytes are written; zero
            // signals end of stream.
            while ((num = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, num);
            }
        }

        
        #endregion
    }
}
