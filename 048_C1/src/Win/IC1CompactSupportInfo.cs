/*
 * Contract for anything that takes an updated support-information string.
 */
namespace C1.Win
{
    internal interface IC1CompactSupportInfo
    {
        void UpdateSupportInfo(string info);
    }
}
