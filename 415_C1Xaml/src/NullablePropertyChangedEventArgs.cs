namespace C1.Xaml
{
  /// <summary>
  /// Provides data for the PropertyChangedEvent which works with nullable types
  /// </summary>
  /// <typeparam name="T">The nullable type of the property with underlying value type of T</typeparam>
  public class NullablePropertyChangedEventArgs<T> : PropertyChangedEventArgs<T?>
    where T : struct
  {
  }
}
