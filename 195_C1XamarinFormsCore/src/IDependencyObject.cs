// Written from its callers: no part declares it. The controls, icons, behaviors and chart pieces that carry
// bindable properties name it; on Xamarin.Forms those properties live in BindableObject, so it declares nothing.
namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Marks an object whose properties are registered through <see cref="BindablePropertyEx"/>.
    /// </summary>
    public interface IDependencyObject
    {
    }
}
