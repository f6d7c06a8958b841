/*
 * Stores a boolean as a 4-byte int, 1 for true and 0 for false, so it matches the size of a native
 * BOOL. Implicit conversions to and from bool let callers use it like a bool, while equality and
 * hashing work on the stored int.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Represents a structure suitable for passing to Win32 APIs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct NativeBool : System.IEquatable<NativeBool>
{
  /// <summary>
  /// Equals the StructLayout size: the byte count of the single int field.
  /// </summary>
  public const int Size = 4;

  #region Static fields
  public static readonly NativeBool FalseValue = new NativeBool(false);
  public static readonly NativeBool TrueValue = new NativeBool(true);
  #endregion

  #region Private fields
  private int value;
  #endregion

  #region Constructor(s)
  public NativeBool(bool boolValue)
  {
    this.value = boolValue ? 1 : 0;
  }
  #endregion

  #region Public properties
  public bool Value
  {
    // Any nonzero int reads as true, not just 1.
    get { return this.value != 0; }
    set { this.value = value ? 1 : 0; }
  }
  #endregion

  #region Public methods
  public bool Equals(NativeBool other)
  {
    return this.value == other.value;
  }

  public override bool Equals(object obj)
  {
    return obj is NativeBool && Equals((NativeBool)obj);
  }
  #endregion

  #region Static operators
  public static bool operator ==(NativeBool left, NativeBool right)
  {
    return left.value == right.value;
  }
  public static bool operator !=(NativeBool left, NativeBool right)
  {
    return left.value != right.value;
  }

  public static implicit operator bool(NativeBool value)
  {
    return value.value != 0;
  }
  public static implicit operator NativeBool(bool boolValue)
  {
    return new NativeBool(boolValue);
  }
  #endregion

  #region Overrides
  public override int GetHashCode()
  {
    // Returns the stored int, so equal values always give equal hashes.
    return this.value;
  }
  public override string ToString()
  {
    return this.Value.ToString();
  }
  #endregion
}
