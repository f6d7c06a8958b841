/*
 * Bar regions with explicit values, Body at 0, Border at 1 and Caption at 2.
 */
namespace C1.Win.CalviNix
{
    using App.Util.Win;
    using System.Diagnostics.CodeAnalysis;

    internal enum BarPart
    {
        Body = 0,
        Border = 1,
        Caption = 2
    }
}
