/*
 * Serializes values to the stream held by the base serializer, mirroring NativeReader. Derived
 * classes supply the primitive writes, and the concrete helpers here compose them. Tagged field
 * helpers write an Int32 field id and then the value. Their IfChanged, IfPresent and IfNotEmpty
 * variants write nothing at all when the value equals a given default, is null, or is empty, so an
 * omitted field does not appear in the stream. The untagged array writers emit an Int32 count
 * followed by each element and write a count of 0 for null, which the reader turns back into null.
 * Composite structs are written as fixed runs of Int32, float or double values whose order the
 * reader depends on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;

abstract class NativeWriter : NativeSerializer
{
	public NativeWriter(Stream stream)
		: base(stream)
	{
	}

	public abstract void WriteObject(object value, bool writeNull);

	public abstract void WriteInt32(int value);

	public abstract void WriteInt64(long value);

	public abstract void WriteString(string value);

	public abstract void WriteBoolean(bool value);

	public abstract void WriteLongValue(long value);

	public abstract void WriteDouble(double value);

	public abstract void WriteByte(byte value);

	public abstract void WriteInt16(Int16 value);

	public abstract void WriteUInt32(UInt32 value);

	public abstract void WriteUInt16(UInt16 value);

	public abstract void WriteUInt64(UInt64 value);

	public abstract void WriteSingle(float value);

	public abstract void WriteDecimal(decimal value);

	public abstract void WriteColor(Color value);

	public abstract void WriteDateTime(DateTime value);

	public abstract void WriteType(Type value);

	public abstract void WriteChar(char value);

	public abstract void WriteStream(Stream value);

	public abstract void WriteSerializable<T>(T value) where T : IC1NativeSerializable;

	public abstract void WriteObjectValue(IC1NativeSerializable value, bool writeType, bool writeNull);

	public abstract void WriteObjectValue(object value, SerializeContext context, bool writeType, bool writeLength, bool writeNull);

	public abstract void WriteObjectValue(object value, bool writeType, bool writeNull);

	public abstract void WriteReference(object value);

	public abstract void WriteImage(Image value);

	public abstract void WriteIcon(Icon value);

	public abstract void WriteLength(LengthBase value);

	/// <summary>
	/// Like every *Field helper, this writes the Int32 field id before the value, with no length or
	/// marker in between.
	/// </summary>
	public void WriteImageField(int fieldId, Image value)
	{
		WriteInt32(fieldId);
		WriteImage(value);
	}

	public void WriteImageIfPresent(int fieldId, Image value)
	{
		if (value != null)
		{
			WriteImageField(fieldId, value);
		}
	}

	public void WriteIconField(int fieldId, Icon value)
	{
		WriteInt32(fieldId);
		WriteIcon(value);
	}

	public void WriteIconIfPresent(int fieldId, Icon value)
	{
		if (value != null)
		{
			WriteIconField(fieldId, value);
		}
	}

	/// <summary>
	/// Only the code page is stored, so ReadEncoding can rebuild the encoding with
	/// Encoding.GetEncoding; UTF-8, for example, is written as 65001.
	/// </summary>
	public void WriteEncodingField(int fieldId, Encoding value)
	{
		WriteInt32(fieldId);
		WriteInt32(value.CodePage);
	}

	public void WriteInt32Field(int fieldId, int value)
	{
		WriteInt32(fieldId);
		WriteInt32(value);
	}

	/// <summary>
	/// The IfChanged variants compare against a caller-supplied default and omit both the id and
	/// the value when they match. For example, WriteInt32IfChanged(5, 0, 0) writes nothing, while
	/// WriteInt32IfChanged(5, 3, 0) writes 5 and then 3.
	/// </summary>
	public void WriteInt32IfChanged(int fieldId, int value, int ignoreValue)
	{
		if (value != ignoreValue)
		{
			WriteInt32Field(fieldId, value);
		}
	}

	public void WriteInt64Field(int fieldId, long value)
	{
		WriteInt32(fieldId);
		WriteInt64(value);
	}

	public void WriteStringField(int fieldId, string value)
	{
		WriteInt32(fieldId);
		WriteString(value);
	}

	public void WriteStringIfNotEmpty(int fieldId, string value)
	{
		if (!String.IsNullOrEmpty(value))
		{
			WriteStringField(fieldId, value);
		}
	}

	public void WriteBooleanField(int fieldId, bool value)
	{
		WriteInt32(fieldId);
		WriteBoolean(value);
	}

	public void WriteBooleanIfChanged(int fieldId, bool value, bool ignoreValue)
	{
		if (value != ignoreValue)
		{
			WriteBooleanField(fieldId, value);
		}
	}

	public void WriteLongField(int fieldId, long value)
	{
		WriteInt32(fieldId);
		WriteLongValue(value);
	}

	public void WriteLongIfChanged(int fieldId, long value, long ignoreValue)
	{
		if (value != ignoreValue)
		{
			WriteLongField(fieldId, value);
		}
	}

	public void WriteDoubleField(int fieldId, double value)
	{
		WriteInt32(fieldId);
		WriteDouble(value);
	}

	public void WriteDoubleIfChanged(int fieldId, double value, double ignoreValue)
	{
		// NaN never compares equal, so a NaN value is always written. Negative zero equals 0.0, so
		// it is skipped when the default is zero.
		if (value != ignoreValue)
		{
			WriteDoubleField(fieldId, value);
		}
	}

	public void WriteByteField(int fieldId, byte value)
	{
		WriteInt32(fieldId);
		WriteByte(value);
	}

	public void WriteByteIfChanged(int fieldId, byte value, byte ignoreValue)
	{
		if (value != ignoreValue)
		{
			WriteByteField(fieldId, value);
		}
	}

	public void WriteInt16Field(int fieldId, Int16 value)
	{
		WriteInt32(fieldId);
		WriteInt16(value);
	}

	public void WriteUInt32Field(int fieldId, UInt32 value)
	{
		WriteInt32(fieldId);
		WriteUInt32(value);
	}

	public void WriteUInt16Field(int fieldId, UInt16 value)
	{
		WriteInt32(fieldId);
		WriteUInt16(value);
	}

	public void WriteUInt64Field(int fieldId, UInt64 value)
	{
		WriteInt32(fieldId);
		WriteUInt64(value);
	}

	public void WriteUInt64IfChanged(int fieldId, UInt64 value, UInt64 ignoreValue)
	{
		if (value != ignoreValue)
		{
			WriteUInt64Field(fieldId, value);
		}
	}

	public void WriteSingleField(int fieldId, float value)
	{
		WriteInt32(fieldId);
		WriteSingle(value);
	}

	public void WriteSingleIfChanged(int fieldId, float value, float ignoreValue)
	{
		// Float comparison follows the same rules as the double variant: NaN is always written,
		// and negative zero matches a zero default.
		if (value != ignoreValue)
		{
			WriteSingleField(fieldId, value);
		}
	}

	public void WriteDecimalField(int fieldId, decimal value)
	{
		WriteInt32(fieldId);
		WriteDecimal(value);
	}

	public void WriteDecimalIfChanged(int fieldId, decimal value, decimal ignoreValue)
	{
		// Decimal equality ignores scale, so 1.00m against a default of 1m counts as unchanged and
		// is not written.
		if (value != ignoreValue)
		{
			WriteDecimalField(fieldId, value);
		}
	}

	public void WriteColorField(int fieldId, Color value)
	{
		WriteInt32(fieldId);
		WriteColor(value);
	}

	public void WriteColorIfChanged(int fieldId, Color value, Color ignoreValue)
	{
		// Colors are compared through Utils.IsColorEquals instead of the == operator, so that
		// helper decides what counts as unchanged.
		if (!Utils.IsColorEquals(value, ignoreValue))
		{
			WriteColorField(fieldId, value);
		}
	}

	public void WriteDateTimeField(int fieldId, DateTime value)
	{
		WriteInt32(fieldId);
		WriteDateTime(value);
	}

	public void WriteDateTimeIfChanged(int fieldId, DateTime value, DateTime ignoreValue)
	{
		// DateTime equality compares ticks only, so a value that differs from the default only in
		// Kind is treated as unchanged and omitted.
		if (value != ignoreValue)
		{
			WriteDateTimeField(fieldId, value);
		}
	}

	public void WriteTypeField(int fieldId, Type value)
	{
		WriteInt32(fieldId);
		WriteType(value);
	}

	public void WriteTypeIfPresent(int fieldId, Type value)
	{
		if (value != null)
		{
			WriteTypeField(fieldId, value);
		}
	}

	public void WriteCharField(int fieldId, char value)
	{
		WriteInt32(fieldId);
		WriteChar(value);
	}

	public void WriteCharIfChanged(int fieldId, char value, char ignoreValue)
	{
		if (value != ignoreValue)
		{
			WriteCharField(fieldId, value);
		}
	}

	public void WriteStreamField(int fieldId, Stream value)
	{
		WriteInt32(fieldId);
		WriteStream(value);
	}

	public void WriteSerializableField<T>(int fieldId, T value) where T : IC1NativeSerializable
	{
		WriteInt32(fieldId);
		WriteSerializable(value);
	}

	public void WriteSerializableIfChanged<T>(int fieldId, T value, T ignoreValue) where T : IC1NativeSerializable
	{
		// The value's own Equals decides what counts as unchanged. For a struct without an
		// override, the default field-by-field comparison applies.
		if (!value.Equals(ignoreValue))
		{
			WriteSerializableField(fieldId, value);
		}
	}

	public void WriteObjectValueField(int fieldId, IC1NativeSerializable value, bool writeType, bool writeNull)
	{
		WriteInt32(fieldId);
		// This call binds to the IC1NativeSerializable overload because value is declared with
		// that interface type. WriteObjectFlagsField passes object and reaches the three-argument
		// object overload instead.
		WriteObjectValue(value, writeType, writeNull);
	}

	public void WriteObjectValueIfPresent(int fieldId, IC1NativeSerializable value, bool writeType, bool writeNull)
	{
		if (value != null)
		{
			WriteObjectValueField(fieldId, value, writeType, writeNull);
		}
	}

	public void WriteObjectWithContextField(int fieldId, object value, SerializeContext context, bool writeType, bool writeLength, bool writeNull)
	{
		WriteInt32(fieldId);
		// Forwards the context and the writeLength flag, which only this overload accepts.
		WriteObjectValue(value, context, writeType, writeLength, writeNull);
	}

	public void WriteObjectWithContextIfPresent(int fieldId, object value, SerializeContext context, bool writeType, bool writeLength, bool writeNull)
	{
		if (value != null)
		{
			WriteObjectWithContextField(fieldId, value, context, writeType, writeLength, writeNull);
		}
	}

	public void WriteObjectFlagsField(int fieldId, object value, bool writeType, bool writeNull)
	{
		WriteInt32(fieldId);
		WriteObjectValue(value, writeType, writeNull);
	}

	public void WriteObjectFlagsIfPresent(int fieldId, object value, bool writeType, bool writeNull)
	{
		if (value != null)
		{
			WriteObjectFlagsField(fieldId, value, writeType, writeNull);
		}
	}

	public void WriteReferenceIfPresent(int fieldId, object value)
	{
		// Unlike the other IfPresent helpers, this writes the id and the reference directly rather
		// than through a *Field helper.
		if (value != null)
		{
			WriteInt32(fieldId);
			WriteReference(value);
		}
	}

	/// <summary>
	/// Unlike most array field helpers, this always writes the id, so a null array is stored as the
	/// id plus a count of 0. WriteColorArrayField behaves the same way.
	/// </summary>
	public void WriteSerializableArrayField<T>(int fieldId, T[] value) where T : IC1NativeSerializable
	{
		WriteInt32(fieldId);
		WriteSerializableArray(value);
	}

	public void WriteObjectArrayField(int fieldId, object[] value, bool writeType, bool writeNull)
	{
		// A null or empty array writes neither id nor count, so the field is absent from the
		// stream rather than stored as 0.
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteObjectArray(value, writeType, writeNull);
		}
	}

	public void WriteInt32ArrayField(int fieldId, int[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteInt32Array(value);
		}
	}

	public void WriteStringArrayField(int fieldId, string[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteStringArray(value);
		}
	}

	public void WriteStringDictionaryField(int fieldId, Dictionary<string, string> value)
	{
		if (value != null && value.Count > 0)
		{
			WriteInt32(fieldId);
			WriteStringDictionary(value);
		}
	}

	public void WriteSingleArrayField(int fieldId, float[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteSingleArray(value);
		}
	}

	public void WriteDoubleArrayField(int fieldId, double[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteDoubleArray(value);
		}
	}

	public void WriteColorArrayField(int fieldId, Color[] value)
	{
		WriteInt32(fieldId);
		WriteColorArray(value);
	}

	public void WriteRectangleFField(int fieldId, RectangleF value)
	{
		WriteInt32(fieldId);
		WriteRectangleFValue(value);
	}

	public void WritePointFField(int fieldId, PointF value)
	{
		WriteInt32(fieldId);
		WritePointFValue(value);
	}

	public void WriteRectangleField(int fieldId, Rectangle value)
	{
		WriteInt32(fieldId);
		WriteRectangleValue(value);
	}

	public void WriteByteArrayField(int fieldId, byte[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteByteArray(value);
		}
	}

	public void WriteCharArrayField(int fieldId, char[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteCharArray(value);
		}
	}

	public void WriteRectangleDField(int fieldId, RectangleD value)
	{
		WriteInt32(fieldId);
		WriteRectangleDValue(value);
	}

	public void WriteRectangleDIfNotEmpty(int fieldId, RectangleD value)
	{
		// The field is written unless all four components are exactly zero: (0, 0, 5, 0) is
		// written, while (0, 0, 0, 0) is skipped.
		if (value.X != 0 || value.Y != 0 || value.Width != 0 || value.Height != 0)
		{
			WriteRectangleDField(fieldId, value);
		}
	}

	public void WriteOffsetsDField(int fieldId, OffsetsD value)
	{
		WriteInt32(fieldId);
		WriteOffsetsDValue(value);
	}

	public void WriteOffsetsDIfNotEmpty(int fieldId, OffsetsD value)
	{
		// Emptiness is decided by OffsetsD.IsEmpty rather than by comparing components here.
		if (!value.IsEmpty)
		{
			WriteOffsetsDField(fieldId, value);
		}
	}

	public void WritePointDField(int fieldId, PointD value)
	{
		WriteInt32(fieldId);
		WritePointDValue(value);
	}

	public void WritePointDArrayField(int fieldId, PointD[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WritePointDArray(value);
		}
	}

	public void WriteObjectListField(int fieldId, IList value, SerializeContext context, bool writeType)
	{
		// The list goes out as one object through the context-aware overload, with writeLength and
		// writeNull false, not as a count-prefixed array. Null and empty lists write nothing.
		if (value != null && value.Count > 0)
		{
			WriteObjectWithContextField(fieldId, value, context, writeType, false, false);
		}
	}

	/// <summary>
	/// The style is skipped when it is null or its ShouldSerialize returns false; otherwise it is
	/// written with writeType true and writeNull false.
	/// </summary>
	public void WriteStyleIfSerializable(int fieldId, Style value)
	{
		if (value != null && value.ShouldSerialize())
		{
			// a style is no IC1NativeSerializable: it is written as an object through its type's serializer
			WriteInt32(fieldId);
			WriteObjectValue((object)value, true, false);
		}
	}

	public void WriteRectangleArrayField(int fieldId, Rectangle[] value)
	{
		if (value != null && value.Length > 0)
		{
			WriteInt32(fieldId);
			WriteRectangleArray(value);
		}
	}

	/// <summary>
	/// Six elements in Matrix order m11, m12, m21, m22, dx, dy, describing the identity transform.
	/// The array is static readonly, so every null matrix shares it, and WriteSingleArray only
	/// reads from it.
	/// </summary>
	private static readonly float[] s_identityMatrixElements = new float[] { 1f, 0f, 0f, 1f, 0f, 0f };

	public void WriteSerializableArray<T>(T[] value) where T : IC1NativeSerializable
	{
		if (value == null)
		{
			// A null array is written as a count of 0 with no elements, which is the same output
			// as an empty array.
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		foreach (T v in value)
		{
			WriteSerializable(v);
		}
	}

	public void WriteObjectArray(object[] value, bool writeType, bool writeNull)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			// Each element has the static type object, so the three-argument object overload of
			// WriteObjectValue handles it whatever the element's runtime type.
			WriteObjectValue(value[i], writeType, writeNull);
		}
	}

	public void WriteInt32Array(int[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteInt32(value[i]);
		}
	}

	public void WriteStringArray(string[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteString(value[i]);
		}
	}

	public void WriteStringDictionary(Dictionary<string, string> value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Count);

		foreach (var pair in value)
		{
			// Each pair is written key first, then value, which is the order ReadStringDictionary
			// reads them back in.
			WriteString(pair.Key);
			WriteString(pair.Value);
		}
	}

	public void WriteSingleArray(float[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteSingle(value[i]);
		}
	}

	public void WriteDoubleArray(double[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteDouble(value[i]);
		}
	}

	public void WriteColorArray(Color[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteColor(value[i]);
		}
	}

	public void WriteMatrix(Matrix value)
	{
		if (value == null)
		{
			// A null matrix is stored as the identity rather than as a count of 0, so ReadMatrix
			// finds six elements where it would otherwise get null.
			WriteSingleArray(s_identityMatrixElements);
			return;
		}

		// The elements are written count-prefixed like any float array, with a count of 6.
		WriteSingleArray(value.Elements);
	}

	public void WriteRectangleFValue(RectangleF value)
	{
		// The member order X, Y, Width, Height must match the initializer order in ReadRectangleF.
		WriteSingle(value.X);
		WriteSingle(value.Y);
		WriteSingle(value.Width);
		WriteSingle(value.Height);
	}

	public void WritePointFValue(PointF value)
	{
		WriteSingle(value.X);
		WriteSingle(value.Y);
	}

	public void WriteRectangleValue(Rectangle value)
	{
		WriteInt32(value.X);
		WriteInt32(value.Y);
		WriteInt32(value.Width);
		WriteInt32(value.Height);
	}

	public void WriteByteArray(byte[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteByte(value[i]);
		}
	}

	public void WriteCharArray(char[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			WriteChar(value[i]);
		}
	}

	public void WriteRectangleDValue(RectangleD value)
	{
		// This order must match ReadRectangleD; OffsetsD below uses Left, Top, Right, Bottom in
		// the same way.
		WriteDouble(value.X);
		WriteDouble(value.Y);
		WriteDouble(value.Width);
		WriteDouble(value.Height);
	}

	public void WriteOffsetsDValue(OffsetsD value)
	{
		WriteDouble(value.Left);
		WriteDouble(value.Top);
		WriteDouble(value.Right);
		WriteDouble(value.Bottom);
	}

	public void WritePointDValue(PointD value)
	{
		WriteDouble(value.X);
		WriteDouble(value.Y);
	}

	public void WritePointDArray(PointD[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			// Points are written inline, X then Y, with no per-element marker, so the single count
			// written before them is all the reader has to find the end.
			WritePointDValue(value[i]);
		}
	}

	public void WriteRectangleArray(Rectangle[] value)
	{
		if (value == null)
		{
			WriteInt32(0);
			return;
		}

		WriteInt32(value.Length);

		for (int i = 0; i < value.Length; i++)
		{
			// Each rectangle is written inline as four Int32 values, so n rectangles follow the
			// count as 4n values.
			WriteRectangleValue(value[i]);
		}
	}
}
