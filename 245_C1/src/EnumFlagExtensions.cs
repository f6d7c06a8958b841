/*
 * Returns Enum.HasFlag: true when every bit of flag is also set in value.
 */
using System;

internal static class EnumFlagExtensions {
  public static bool ContainsFlag(Enum value, Enum flag) {
    return value.HasFlag(flag);
  }
}
