// Joined into C1.WPF from 415_C1Xaml/src/PropertyChangedEventArgs.cs (namespace C1.Xaml): no C1.WPF part holds it.
using System;

namespace C1.WPF
{
  /// <summary>
  /// Provides data for the PropertyChangedEvent
  /// </summary>
  /// <typeparam name="T">Type of the property that had changed</typeparam>
  public class PropertyChangedEventArgs<T> : EventArgs
  {
    /// <summary>
    /// The new value of the property
    /// </summary>
    public T NewValue { get; set; }
    /// <summary>
    /// The old value of the property
    /// </summary>
    public T OldValue { get; set; }
  }
}
