// Ids and values of the drawing (shape) properties that OpaqueCreator writes by name. Written from
// their callers; the numbers are the drawing format's property ids and bit values, as XLShape
// reads and writes them by number (447, 511, ...).
namespace C1.ZenraFen
{
    internal static class Properties
    {
        internal const ushort PictureFileName = 0x0105;   // name of the picture file (complex)
        internal const ushort Fill = 0x01BF;              // fill style flags
        internal const ushort LineFlags = 0x01FF;         // line style flags
        internal const ushort Name = 0x0380;              // shape name (complex)
        internal const ushort AltName = 0x0381;           // alternative text (complex)
        internal const ushort HlinkAction = 0x0382;       // hyperlink of the shape (complex)
        internal const ushort HlinkUrl = 0x03BF;          // group shape flags (button)
    }

    internal static class PropertiesValues
    {
        internal const int Fill = 0x00100000;                  // fill flag set in use, not filled
        internal const int LineFlags = 0x00080008;             // line flag in use, line drawn
        internal const int LineFlagsWithoutLine = 0x00080000;  // line flag in use, no line
        internal const int HlinkUrl = 0x00080008;              // button flag in use, is a button
    }
}
