/*
 * Declares a public class with no members in the OutlookBar design namespace, so it adds no
 * behavior of its own.
 */
namespace C1.WPF.OutlookBar.Design
{
    public class ProvideAttributeTable
    {
    }
}
