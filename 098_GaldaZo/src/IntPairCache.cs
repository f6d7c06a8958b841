/*
 * Declares a shared static int-to-int dictionary and two integer range bounds.
 */
using System.Collections.Generic;

internal static partial class IntPairCache
{
  /// <summary>
  /// Static readonly, so one dictionary instance is shared across all callers.
  /// </summary>
  private static readonly Dictionary<int, int> cache;

  private const int RangeStart = 917760;

  private const int RangeEnd = 917999;
}
