/*
 * Enumerates price fields and combined values such as HighLow, HL2 and HLOC4.
 */
namespace C1.Web.Mvc.Finance
{
    public enum DataFields
    {
        Close,
        High,
        Low,
        Open,
        HighLow,
        HL2,
        HLC3,
        HLOC4
    }
}
