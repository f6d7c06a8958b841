/*
 * Button layouts numbered from zero, so a default value means TextOnRight.
 */
namespace C1.Win.CalviNix
{
    public enum ButtonLayoutEnum
    {
        TextOnRight,
        TextOnLeft,
        TextBelow,
        TextAbove
    }
}
