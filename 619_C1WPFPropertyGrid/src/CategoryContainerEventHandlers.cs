/*
 * Declares delegate types for category-container-changed and property-box-changing events.
 */
namespace C1.WPF.PropertyGrid
{
    public delegate void CategoryContainerChangedEventHandler(object sender, CategoryContainerChangedEventArgs e);

    public delegate void ChangingPropertyBoxEventHandler(object sender, ChangingPropertyBoxEventArgs e);
}
