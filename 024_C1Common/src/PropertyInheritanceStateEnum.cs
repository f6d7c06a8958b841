/*
 * Three inheritance states that PropertyInheritanceBag.GetState reports.
 */
namespace C1.Common
{
    public enum PropertyInheritanceStateEnum : int
    {
        Inherited = 0,
        Overriden = 1,
        Mixed = 2
    }
}
