/*
 * Supplies the map data text for the nested Japan1 map class.
 */
namespace C1.TorveRex
{
    internal partial class AdobeCmap
    {
        internal partial class AdobeCmapJapan1 : AdobeCmapBase
        {
            /// <summary>
            /// Holds only one header line followed by an empty line.
            /// </summary>
            public const string c_MapData = "#<Sjis-UCS2\n\n";
        }
    }
}
