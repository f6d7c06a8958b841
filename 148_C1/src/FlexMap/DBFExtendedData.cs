using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util;

namespace C1.FlexMap
{
	/// <summary>
	/// Each value is the single-character field type code from a DBF field descriptor, stored as
	/// its byte, so a raw descriptor byte can be cast straight to this type.
	/// </summary>
	internal enum DbfType : byte
	{
		Autoincrement = (byte)'+',
		Timestamp = (byte)'@',
		Binary = (byte)'B',
		Char = (byte)'C',
		Date = (byte)'D',
		Float = (byte)'F',
		Ole = (byte)'G',
		Long = (byte)'I',
		Logical = (byte)'L',
		Memo = (byte)'M',
		Numeric = (byte)'N',
		Double = (byte)'O',
		Blob = (byte)'W'
	}

	/// <summary>
	/// Defines values that represent basic types of DBF.
	/// </summary>
	public enum GeoGeometryRecordFieldType
	{
		/// <summary>
		/// String.
		/// </summary>
		String,
		/// <summary>
		/// Boolean.
		/// </summary>
		Boolean,
		/// <summary>
		/// DateTime.
		/// </summary>
		DateTime,
		/// <summary>
		/// Integer.
		/// </summary>
		Integer,
		/// <summary>
		/// Long.
		/// </summary>
		Long,
		/// <summary>
		/// Float.
		/// </summary>
		Float,
		/// <summary>
		/// Double.
		/// </summary>
		Double,
		/// <summary>
		/// Decimal.
		/// </summary>
		Decimal
	}

	/// <summary>
	/// Provides access to extended data of geo geometry,
	/// such as associated attributes from DBF Table.
	/// </summary>
	public interface IGeoGeometryRecordData
	{
		/// <summary>
		/// Gets extended data value for the specified field name.
		/// </summary>
		/// <param name="name">The field name.</param>
		/// <returns>The extended data value.</returns>
		object this[string name] { get; }

		/// <summary>
		/// Gets collection of available fields.
		/// </summary>
		IList<IGeoGeometryRecordField> Fields { get; }
	}

	/// <summary>
	/// Provides information about record of extended data of geo geometry.
	/// </summary>
	public interface IGeoGeometryRecordField
	{
		/// <summary>
		/// Gets field name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets type of field.
		/// </summary>
		GeoGeometryRecordFieldType Type { get; }
	}

	/// <summary>
	/// A record's values can be read either by field index or by field name.
	/// </summary>
	internal interface IDbfRecord
	{
		object this[int index] { get; }

		object this[string name] { get; }

		IEnumerable<IDbfField> Fields { get; }

		string GetInvariantString(int ordinal);
	}

	/// <summary>
	/// Describes one field of a DBF table: its name, its type code and its length.
	/// </summary>
	internal interface IDbfField
	{
		/// <summary>
		/// Ordinal gives the field's position within the record.
		/// </summary>
		int Ordinal { get; }

		string Name { get; }

		DbfType Type { get; }

		int Length { get; }
	}
}
