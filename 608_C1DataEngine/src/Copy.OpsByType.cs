/*
 * Copies the values of one numeric source column into a result column as a unary operation.
 * `process` first rejects a string source and then hands control to `UnaryOperation.process`. The
 * `Op` members override typed hooks declared by that base class, one for each ordered pair of nine
 * element types: long, int, short, sbyte, byte, char, double, float and decimal. Every overload
 * forwards its two pointers and count unchanged to `Utils.Copy`, so any conversion between two
 * element types is decided there and not in this class.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Collections.Concurrent;

namespace C1.DataEngine
{
	/// <summary>
	/// Both constructors set the same operation name, so an instance built either way reports
	/// itself identically.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class Copy : UnaryOperation
	{
		/// <summary>
		/// The source column and result column name go to the base constructor. The name is
		/// assigned only after that constructor has finished.
		/// </summary>
		public Copy(ColumnImpl column, string resultColumn)
			: base(column, resultColumn)
		{
			_name = "Copy";
		}

		/// <summary>
		/// Parameterless form that calls the parameterless base constructor and gives the same
		/// operation name as the other constructor.
		/// </summary>
		public Copy()
			: base()
		{
			_name = "Copy";
		}

		/// <summary>
		/// Only the first source column is checked. With an empty column array the check is skipped
		/// and `base.process` runs as usual.
		/// </summary>
		internal override void process()
		{
			if (_columns.Length > 0)
			{
				// A string source throws `NotSupportedException` before `base.process` does any
				// work, since none of the `Op` overloads below takes string data.
				if (_columns[0] is StringColumn)
				{
					throw new NotSupportedException("StringColumn is not supported");
				}
			}
			base.process();
		}

		#region TypeProcessing
		/// <summary>
		/// Source long block. The compiler binds `Utils.Copy` by both pointer types, so changing a
		/// parameter type here quietly switches which `Utils.Copy` overload runs.
		/// </summary>
		internal override unsafe void Op(long* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Long into a narrower integer destination. How values outside the destination range end
		/// up is whatever `Utils.Copy` does for this pair.
		/// </summary>
		internal override unsafe void Op(long* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(long* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(long* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(long* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Char destination with the same call shape. Turning a long into a 16-bit code unit is
		/// left to `Utils.Copy`.
		/// </summary>
		internal override unsafe void Op(long* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Floating-point and decimal destinations follow. Any precision change for large long
		/// values comes from `Utils.Copy`.
		/// </summary>
		internal override unsafe void Op(long* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(long* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(long* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source int block. Every source block lists its destinations in the same order as the
		/// long block: long, int, short, sbyte, byte, char, double, float, decimal.
		/// </summary>
		internal override unsafe void Op(int* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Same-type pairing. It still goes through `Utils.Copy` rather than a raw memory block
		/// copy, so it takes the same path as the other pairs.
		/// </summary>
		internal override unsafe void Op(int* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(int* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source short block. As in every block, `count` is a long and is passed on without any
		/// narrowing here.
		/// </summary>
		internal override unsafe void Op(short* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(short* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source sbyte block. Pairing with the byte destination mixes signed and unsigned 8-bit
		/// types, and that case is resolved inside `Utils.Copy`.
		/// </summary>
		internal override unsafe void Op(sbyte* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(sbyte* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source byte block, the unsigned counterpart of the sbyte block, with the same nine
		/// destinations.
		/// </summary>
		internal override unsafe void Op(byte* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(byte* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source char block. Here char is treated as one more element type with the same
		/// destinations as the numeric sources.
		/// </summary>
		internal override unsafe void Op(char* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(char* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source double block. Its destinations include every integral type, so how fractional
		/// values are rounded or cut is whatever `Utils.Copy` does for each pair.
		/// </summary>
		internal override unsafe void Op(double* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Double into float narrows the floating-point precision, and that happens inside
		/// `Utils.Copy`.
		/// </summary>
		internal override unsafe void Op(double* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(double* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source float block, with the same destination order and the same forwarding as the
		/// double block.
		/// </summary>
		internal override unsafe void Op(float* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(float* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		/// <summary>
		/// Source decimal block. It is the last block in the table and ends with the
		/// decimal-to-decimal pairing.
		/// </summary>
		internal override unsafe void Op(decimal* values, long* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, int* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, short* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, sbyte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, byte* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, char* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, double* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, float* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		internal override unsafe void Op(decimal* values, decimal* res, long count)
		{
			Utils.Copy(values, res, count);
		}

		#endregion
	}
}
