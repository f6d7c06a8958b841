namespace C1.DataEngine
{
  /// <summary>
  /// Callback definition for existing or calculated values.
  /// </summary>
  /// <param name="columns">Column values as pointers.</param>
  /// <param name="offset">The first row to read.</param>
  /// <param name="count">The number of rows to read.</param>
  /// <param name="result">Match result array [1].</param>
  /// <param name="filterOids">Filtered OIDS</param>
  /// <remarks>
  /// [1] 1 for partial values like operations, 0 for tuple values like filter.
  /// </remarks>
  public unsafe delegate void OpCallback(Values[] columns, long offset, long count, Values result, long* filterOids);

  /// <summary>
  /// Callback definition for groupings.
  /// </summary>
  public delegate void GroupOpCallback(Values[] columns, long offset, long count, Values result, long offsetResult);
}
