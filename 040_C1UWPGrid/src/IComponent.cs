// Written from its caller: GridBase names IComponent among its interfaces (without System.ComponentModel in its
// usings) and implements none of that interface's members, so it is the grid's own empty marker interface.
namespace C1.UWP.Grid
{
    /// <summary>Marks a grid as a component.</summary>
    public interface IComponent
    {
    }
}
