// The change data of a nullable value (C1.Xaml's, 415_C1Xaml/src/NullablePropertyChangedEventArgs.cs, over C1.WPF.4's
// PropertyChangedEventArgs<T>), which the date-time picker's and time editor's change events carry.
namespace C1.WPF.DateTimeEditors
{
    /// <summary>
    /// Provides data for the PropertyChangedEvent which works with nullable types
    /// </summary>
    public class NullablePropertyChangedEventArgs<T> : PropertyChangedEventArgs<T?>
        where T : struct
    {
    }
}
