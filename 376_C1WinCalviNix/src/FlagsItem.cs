/*
 * Defines where a flag item appears, and whether a flag value stands for all flags or none.
 */
using System.ComponentModel.Design.Serialization;

namespace C1.Win.CalviNix
{
    internal enum FlagsItem
    {
        Everywhere,
        ExpandableList,
        DropDownList,
        Hide
    }

    internal enum FlagsSpecial
    {
        None,
        IsAll,
        IsNone
    }
}
