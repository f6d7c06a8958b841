// Written from its caller (jpeg/jj2000/j2k/util/Stubs.cs, MathUtil.lcm): the JPEG 2000 codec's messages, whose
// resources are in no part; the one message a built file names, its text made from its name.
namespace GrapeCity.Documents.Imaging.Localization
{
    internal static class StringsJpeg2000
    {
        /// <summary>The least common multiple of {0} and {1} was not found.</summary>
        internal static string MathUtil_LCMFailed => "The least common multiple of {0} and {1} was not found.";
    }
}
