/*
 * Lists the Fixed, ATR and Percentage range modes; Fixed is zero, the default.
 */
namespace C1.Web.Mvc.Finance
{
    public enum RangeMode {
        Fixed,
        ATR,
        Percentage
    }
}
