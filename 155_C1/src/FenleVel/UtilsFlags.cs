// In no part: Utils.SetFlag over a byte of flags (017's EmbeddedFont, 019's index entry occurrences keep their
// flags in a byte; Utils has the int form).
namespace C1.FenleVel
{
    internal static partial class Utils
    {
        public static void SetFlag(ref byte flags, int flag, bool value)
        {
            if (value)
                flags = (byte)(flags | flag);
            else
                flags = (byte)(flags & ~flag);
        }
    }
}
