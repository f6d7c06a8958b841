/*
 * Border styles numbered from None at zero to Outset at five.
 */
namespace C1.Win.CalviNix
{
    public enum BorderStyleEnum
    {
        None,
        Flat,
        Groove,
        Ridge,
        Inset,
        Outset
    }
}
