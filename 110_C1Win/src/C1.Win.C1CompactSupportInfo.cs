/*
 * Declares an internal contract that lets an implementer receive a support-information string
 * through a single update call.
 */
namespace C1.Win
{
    internal interface IC1CompactSupportInfo
    {
        void UpdateSupportInfo(string info);
    }
}
