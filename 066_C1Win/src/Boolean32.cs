/*
 * Stores a bool as a four-byte int so it fills exactly four bytes in sequentially laid-out native
 * structs; the constructor, the Value setter and the conversion from bool write 1 for true and 0
 * for false.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

/// <summary>
/// 4-byte boolean structure for use in native structs and functions.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct Boolean32 : IEquatable<Boolean32>
{
	public const int SizeBytes = 4;

	/// <summary>
	/// Value and the conversion to bool read any nonzero int as true, but Equals, == and != compare
	/// the raw int, so 1 and 2 both read as true yet are unequal.
	/// </summary>
	private int _value;

	public Boolean32(bool value)
	{
		_value = value ? 1 : 0;
	}

	public bool Value
	{
		get { return _value != 0; }
		set { _value = value ? 1 : 0; }
	}

	public bool Equals(Boolean32 other)
	{
		return _value == other._value;
	}

	public override bool Equals(object obj)
	{
		return (obj is Boolean32) && Equals((Boolean32)obj);
	}

	public static bool operator ==(Boolean32 left, Boolean32 right)
	{
		return left._value == right._value;
	}

	public static bool operator !=(Boolean32 left, Boolean32 right)
	{
		return left._value != right._value;
	}

	public static implicit operator bool(Boolean32 value)
	{
		return value._value != 0;
	}

	public static implicit operator Boolean32(bool boolValue)
	{
		return new Boolean32(boolValue);
	}

	public override int GetHashCode()
	{
		// Returns the raw int, which matches the raw comparison in Equals.
		return _value;
	}

	public override string ToString()
	{
		return Value.ToString();
	}

	/// <summary>
	/// false
	/// </summary>
	public static readonly Boolean32 False = new Boolean32(false);
	/// <summary>
	/// true
	/// </summary>
	public static readonly Boolean32 True = new Boolean32(true);

}
