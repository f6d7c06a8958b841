namespace C1.Win.CalviNix
{
  /// <summary>
  /// An interface for validation of updating properties in <see cref="CalviNixDock"/> and <see cref="C1ActionContainer"/>.
  /// </summary>
  internal interface IFlagsUpdateValidator
  {
    /// <summary>
    /// Returns true when changing a property from oldValue to newValue requires an update; either
    /// value may be null.
    /// </summary>
    bool NeedsUpdate(object oldValue, object newValue);
  }

  /// <summary>
  /// An interface for providing validators that will be used to validate updating properties in <see cref="CalviNixDock"/> and <see cref="C1ActionContainer"/>.
  /// </summary>
  internal interface IFlagsUpdateValidatorHost
  {
    /// <summary>
    /// Returns the validator registered for the given property name.
    /// </summary>
    IFlagsUpdateValidator GetValidator(string propertyName);
  }
}
