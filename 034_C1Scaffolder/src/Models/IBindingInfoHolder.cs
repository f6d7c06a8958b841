/*
 * Lets converters reach the binding info of the object being edited.
 */
namespace C1.Scaffolder.Models
{
    public interface IBindingInfoHolder
    {
        IBindingInfo BindingInfo { get; }
    }
}
