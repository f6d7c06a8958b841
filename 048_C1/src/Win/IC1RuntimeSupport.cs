/*
 * Contract for reporting runtime support information as one string.
 */
namespace C1.Win
{
    internal interface IC1RuntimeSupport
    {
        string GetRuntimeSupportInfo();
    }
}
