namespace C1.FenleVelClient.NativeSerialization
{
	// Written from their callers (C1BinaryWriter): the tags that the native (binary) format writes before a
	// value, so that a reader knows what follows. The values are the format's own; they only have to stay
	// the same between the writer and a reader.

	/// <summary>The kind of a value written by WriteObject, after its null flag.</summary>
	internal enum NativeSerializationObjType
	{
		Serializable = 1,
		OtherObject,
		TypeConverterSupport,
		DbNull,
		Length,
		Image,
		Icon,
		Byte,
		Int,
		Int16,
		Int64,
		UInt,
		UInt16,
		UInt64,
		Decimal,
		Float,
		Double,
		String,
		Boolean,
		Char,
		Color,
		DateTime,
		Type,
		Rectangle,
		RectangleF,
		PointF,
		PaperKind,
		ImageAlignHorzEnum,
		ImageAlignVertEnum,
		AlignHorzEnum,
		AlignVertEnum,
		TextPositionEnum,
		FlowAlignEnum,
		WordWrapMode,
		CharArray,
		IntArray,
		StringArray,
		FloatArray,
		DoubleArray,
		ColorArray,
		ByteArray,
		UnitArray,
		UnitPointArray,
	}

	/// <summary>The kind of a length written by WriteLength.</summary>
	internal enum LengthObjType
	{
		Null,
		Auto,
		Abs,
		Ref,
		Exp,
	}

	/// <summary>The kind of one element of a length expression written by WriteLength.</summary>
	internal enum LengthExpElementType
	{
		Add = 1,
		Sub,
		Mul,
		Div,
		Percent,
		UnMinus,
		UnPlus,
		Bracket,
		EmptyArg,
		Min,
		Max,
		Unit,
		EmbeddedLength,
		EmbeddedObject,
	}
}
