/*
 * Copies a source column into a result column whose element type may differ, by plugging a
 * per-type-pair kernel into the UnaryOperation processing that the base class drives. This class
 * adds only a guard that rejects a string source before base.process runs. It also supplies 81 Op
 * overrides, one for every ordered pair of nine element types: long, int, short, sbyte, byte,
 * char, double, float and decimal. Each override passes its raw source pointer, result pointer and
 * element count to Utils.Copy, and the pointer types alone select which Utils.Copy overload runs.
 */
namespace C1.DataEngine
{
	using System;

	#region --Class Copy--

	/// <summary>
	/// This operator provides column or value copy operation, and can also convert a column of one type to another.
	/// </summary>
	[global::SmartAssembly.Attributes.DoNotObfuscateType ()]
	[global::System.Reflection.Obfuscation (Exclude = true, ApplyToMembers = true)]
	internal class Copy : UnaryOperation
	{
		#region ** constructor
		/// <summary>
		/// Passes the source column and the name of the result column to the base constructor, then
		/// labels the operation "Copy" through _name.
		/// </summary>
		public Copy (ColumnImpl column, string resultColumn)
			: base (column, resultColumn)
		{
			_name = "Copy";
		}
		/// <summary>
		/// Sets only the label; every other inherited field keeps whatever the base parameterless
		/// constructor gives it.
		/// </summary>
		public Copy ()
		{
			_name = "Copy";
		}
		#endregion

		#region ** overrides
		/// <summary>
		/// Only the first input column is type-checked, and only when the array is non-empty, so an
		/// empty _columns array passes straight to base.process without an index error.
		/// </summary>
		internal override void process ()
		{
			// Strings have no Op overload here, since every kernel takes fixed-size unmanaged
			// elements, so a string source is rejected before any processing starts.
			if (_columns.Length > 0 && _columns [0] is StringColumn)
				throw new NotSupportedException ("StringColumn is not supported");
			base.process ();
		}
		/// <summary>
		/// Every Op has the same body: C# overload resolution on the two pointer types picks the
		/// matching Utils.Copy, so adding an element type needs both a new Op pair here and a
		/// matching Utils.Copy. Neither pointer carries a length, so values must reach count source
		/// elements and res must reach count destination elements. Buffers are sized per side: for
		/// count 1000 the source here spans 8000 bytes and the result 8000 bytes.
		/// </summary>
		unsafe internal override void Op (long	 * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (long	 * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (long	 * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (long	 * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (long	 * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// char is a 2-byte element in C#, so for count 1000 the result buffer spans 2000 bytes
		/// against 8000 bytes read from the long source.
		/// </summary>
		unsafe internal override void Op (long	 * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (long	 * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (long	 * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// decimal is the widest element at 16 bytes, so for count 1000 the result needs 16000
		/// bytes while the long source spans only 8000.
		/// </summary>
		unsafe internal override void Op (long	 * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 4-byte ints, so count 1000 reads 4000 bytes regardless
		/// of the destination type.
		/// </summary>
		unsafe internal override void Op (int	 * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// Same-type pairs such as int to int still go through Utils.Copy, so a copy with no change
		/// of type takes the same path as a conversion.
		/// </summary>
		unsafe internal override void Op (int	 * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (int	 * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 2-byte shorts; count 1000 reads 2000 bytes.
		/// </summary>
		unsafe internal override void Op (short	 * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (short	 * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 1-byte sbytes; count 1000 reads 1000 bytes but, for
		/// example, writes 8000 bytes into a long result.
		/// </summary>
		unsafe internal override void Op (sbyte * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (sbyte * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 1-byte unsigned bytes, the same width as the sbyte
		/// group above.
		/// </summary>
		unsafe internal override void Op (byte	 * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (byte	 * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 2-byte chars, which are handled as numeric sources
		/// like every other group.
		/// </summary>
		unsafe internal override void Op (char	 * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (char	 * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 8-byte doubles; the destination pointer type still
		/// alone decides the Utils.Copy overload.
		/// </summary>
		unsafe internal override void Op (double * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (double * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 4-byte floats.
		/// </summary>
		unsafe internal override void Op (float * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (float * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		/// <summary>
		/// From here the source elements are 16-byte decimals, so count 1000 reads 16000 bytes even
		/// when writing into a 1-byte result.
		/// </summary>
		unsafe internal override void Op (decimal * values, long	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, int	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, short * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, sbyte * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, byte	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, char	 * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, double * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, float * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		unsafe internal override void Op (decimal * values, decimal * res, long count) 
		{ 
			Utils.Copy(values, res, count);
		}
		#endregion
	}
	#endregion
}
