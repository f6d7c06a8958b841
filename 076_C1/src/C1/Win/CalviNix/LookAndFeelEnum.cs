/*
 * Look-and-feel choices, where OfficeXP, at zero, is the default value.
 */
namespace C1.Win.CalviNix
{
    public enum LookAndFeelEnum
    {
        OfficeXP,
        Classic,
        WindowsXP,
        Office2003
    }
}
