/*
 * Gathers shared numeric values, a default padding and decimal-derived limits in one place. The
 * int and long members are compile-time constants, and the rest are static fields computed once
 * during type initialization. Members are independent: several names hold equal values, so editing
 * one leaves the others unchanged.
 */
using System;
using System.Windows.Forms;

internal static class InputConstants
{
  /// <summary>
  /// Values repeat under different names: 100 appears six times, 0 four times, 500 and 150 three
  /// times each, and 1, 2, 8, 10 and 22 twice each.
  /// </summary>
  internal const int Size08 = 8;
  internal const int Size16 = 16;
  internal const int Size40 = 40;
  internal const int Size100 = 100;
  internal const int Size30 = 30;
  internal const int Size9998 = 9998;
  internal const int Size02 = 2;
  internal const int Size02Alt = 2;
  internal const int Size08Alt = 8;
  internal const int Size22 = 22;
  internal const int Size24 = 24;
  internal const int Size25 = 25;
  internal const int Size100Alt = 100;
  internal const int Size50 = 50;
  internal const int Size500 = 500;
  internal const int Size150 = 150;
  internal const int Size100Beta = 100;
  internal const int Size29 = 29;
  internal const int Size70 = 70;
  internal const int Size100Gamma = 100;
  internal const int Size15 = 15;
  internal const int Size21 = 21;
  internal const int Size100Delta = 100;
  internal const int Size00 = 0;
  internal const int Size10 = 10;
  internal const int Size00Alt = 0;
  internal const int Size102 = 102;
  internal const int Size01 = 1;
  internal const int Size07 = 7;
  internal const int Size300 = 300;
  internal const int Size80 = 80;
  internal const int Size500Alt = 500;
  internal const int Size150Alt = 150;
  internal const int Size250 = 250;
  internal const int Size100Epsilon = 100;
  internal const int Size120 = 120;
  internal const int Size10Alt = 10;
  internal const int Size00Beta = 0;
  internal const int Size500Beta = 500;
  internal const int Size150Beta = 150;
  internal const int Size01Alt = 1;
  internal const int Size05 = 5;
  internal const int Size00Gamma = 0;
  internal const int Size22Alt = 22;
  internal const int Size14 = 14;
  internal const int Size20 = 20;
  /// <summary>
  /// Declared long, so arithmetic that mixes them with int operands is done in 64 bits.
  /// </summary>
  internal const long Ticks1000000 = 1000000;
  internal const long Ticks3200000 = 3200000;
  internal const long Ticks1500000 = 1500000;

  /// <summary>
  /// Padding(2) puts 2 on all four sides; it is static readonly because a struct such as Padding
  /// cannot be a const.
  /// </summary>
  internal static readonly Padding DefaultPadding = new Padding(2);

  /// <summary>
  /// With lo, mid and hi all -1, all 96 mantissa bits are set, and scale 0 with the sign set gives
  /// decimal.MinValue (about -7.92e28); conversion rounds it to the nearest double.
  /// </summary>
  internal static readonly double NegativeOneDecimalDouble =  Convert.ToDouble(new Decimal(-1, -1, -1, true, default(byte)));

  /// <summary>
  /// Same bits with the sign clear give decimal.MaxValue (about 7.92e28).
  /// </summary>
  internal static readonly double PositiveOneDecimalDouble =  Convert.ToDouble(new Decimal(-1, -1, -1, false, default(byte)));

  /// <summary>
  /// About -7.92e28 is well inside float range (about ±3.4e38), so the conversion rounds but does
  /// not overflow.
  /// </summary>
  internal static readonly float NegativeOneDecimalSingle = Convert.ToSingle(new Decimal(-1, -1, -1, true, default(byte)));

  internal static readonly float PositiveOneDecimalSingle = Convert.ToSingle(new Decimal(-1, -1, -1, false, default(byte)));

  internal static readonly decimal DecimalOne = Decimal.One;

  internal static readonly decimal DecimalOneHundred = new decimal(100);

  internal static readonly decimal DecimalZero = Decimal.Zero;
}
