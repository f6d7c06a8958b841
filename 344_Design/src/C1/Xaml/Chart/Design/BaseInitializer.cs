/*
 * Empty shared base class that ties each chart initializer to the designer's DefaultInitializer.
 */
namespace C1.Xaml.Chart.Design
{
    class BaseInitializer : Microsoft.Windows.Design.Model.DefaultInitializer
    {
    }
}
