// Written from its callers (GridBase, GridColumnHeaderCell, GridGroupRowCell): the marker the suite's cores put on
// objects that hold dependency properties (as 392_C1Xaml's and the mobile cores' IDependencyObject); no UWP core part
// holds a public one, and nothing calls a member through it.
namespace C1.UWP.Grid
{
    /// <summary>Marks an object that holds dependency properties.</summary>
    public interface IDependencyObject
    {
    }
}
