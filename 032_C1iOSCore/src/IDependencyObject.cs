// Written from its callers: no iOS part declares it. The views that carry dependency properties (C1ToggleButton,
// the controls) name it, and DependencyProperty keeps their values and bindings keyed by it.
namespace C1.iOS.Core
{
    /// <summary>
    /// Marks an object whose properties are registered through <see cref="DependencyProperty"/>.
    /// </summary>
    public interface IDependencyObject
    {
    }
}
