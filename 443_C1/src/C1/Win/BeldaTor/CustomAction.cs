namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Represents the custom action defined in the report definition. 
  /// </summary>
  /// <remarks>
  /// See the Developer's guide for the detailed explanation of the custom action concepts.
  /// </remarks>
  /// <seealso cref="Report.Actions"/>
  public abstract class CustomAction
  {
    /// <summary>
    /// Creates new instance of CustomAction. Used by the descendants.
    /// </summary>
    protected CustomAction()
    {
    }
  }
}
