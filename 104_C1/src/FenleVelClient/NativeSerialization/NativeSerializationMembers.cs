using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.FenleVelClient.NativeSerialization
{
	// Written from their callers (the print engine's IC1NativeSerializable classes, the object serializers of
	// Serializers.cs and C1BinaryWriter): the members of the native serialization bases that name the
	// serializer, the object graph, arrays, styles and the drawing types. A property is its id followed by its
	// value; the *Prop writers leave out a value equal to its default (the reader keeps the default when the
	// property is absent) and the *IfNotNull / *IfNotEmpty writers leave out null or empty values.

	#region C1WriterBase
	internal abstract partial class C1WriterBase
	{
		/// <summary>The serializer that writes the document (its type aliases and reference ids).</summary>
		public NativeSerializer Serializer { get; set; }

		public void WriteBoolProp(int propId, bool v, bool defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteBool(v);
		}

		// the forms without a default write the property whatever its value
		public void WriteIntProp(int propId, int v)
		{
			WriteInt(propId);
			WriteInt(v);
		}

		public void WriteEnumProp(int propId, long v)
		{
			WriteInt(propId);
			WriteEnum(v);
		}

		public void WriteFloatProp(int propId, float v)
		{
			WriteInt(propId);
			WriteFloat(v);
		}

		public void WriteBoolProp(int propId, bool v)
		{
			WriteInt(propId);
			WriteBool(v);
		}

		public void WriteByteProp(int propId, byte v, byte defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteByte(v);
		}

		public void WriteCharProp(int propId, char v, char defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteChar(v);
		}

		public void WriteFloatProp(int propId, float v, float defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteFloat(v);
		}

		public void WriteDecimalProp(int propId, decimal v, decimal defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteDecimal(v);
		}

		public void WriteColorProp(int propId, Color v, Color defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteColor(v);
		}

		public void WriteDateTimeProp(int propId, DateTime v, DateTime defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteDateTime(v);
		}

		/// <summary>Writes the string whatever its value (null as the empty string).</summary>
		public void WriteStringProp(int propId, string v)
		{
			WriteInt(propId);
			WriteString(v ?? string.Empty);
		}

		public void WriteTypeProp(int propId, Type v)
		{
			WriteInt(propId);
			WriteType(v);
		}

		public void WriteTypePropIfNotNull(int propId, Type v)
		{
			if (v == null)
				return;
			WriteTypeProp(propId, v);
		}

		public void WriteImagePropIfNotNull(int propId, Image v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteImage(v);
		}

		public void WriteIconPropIfNotNull(int propId, Icon v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteIcon(v);
		}

		public void WriteFloatArrayProp(int propId, float[] v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteFloatArray(v);
		}

		public void WriteStringArrayProp(int propId, string[] v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteStringArray(v);
		}

		/// <summary>Writes the struct unless it equals its default.</summary>
		public void WriteStructProp<T>(int propId, T v, T defaultValue) where T : struct, IC1NativeSerializable
		{
			if (v.Equals(defaultValue))
				return;
			WriteStructProp(propId, v);
		}

		public void WriteStructArrayProp<T>(int propId, T[] v) where T : struct, IC1NativeSerializable
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteStructArray(v);
		}

		/// <summary>A string dictionary as its count and key/value pairs; left out when null or empty.</summary>
		public void WriteStringDictionaryProp(int propId, IDictionary<string, string> v)
		{
			if (v == null || v.Count == 0)
				return;
			WriteInt(propId);
			WriteInt(v.Count);
			foreach (KeyValuePair<string, string> kv in v)
			{
				WriteString(kv.Key);
				WriteString(kv.Value ?? string.Empty);
			}
		}

		/// <summary>An object that serializes itself, or any other value (see WriteObject).</summary>
		public void WriteObjectProp(int propId, object v, bool canBeReferenced, bool writeType)
		{
			WriteInt(propId);
			IC1NativeSerializable ns = v as IC1NativeSerializable;
			if (ns != null || v == null)
				WriteObject(ns, canBeReferenced, writeType);
			else
				WriteObject(v, canBeReferenced, true);
		}

		public void WriteObjectPropIfNotNull(int propId, object v, bool canBeReferenced, bool writeType)
		{
			if (v == null)
				return;
			WriteObjectProp(propId, v, canBeReferenced, writeType);
		}

		public void WriteObjectPropIfNotNull(int propId, object v, bool canBeReferenced)
		{
			WriteObjectPropIfNotNull(propId, v, canBeReferenced, true);
		}

		public void WriteObjectPropIfNotNull(int propId, object v)
		{
			WriteObjectPropIfNotNull(propId, v, false, true);
		}

		/// <summary>An object through the given object serializer; left out when null.</summary>
		public void WriteObjectPropIfNotNull(int propId, object v, ObjectSerializerBase objectSerializer, bool canBeReferenced, bool writeType, bool writeObjectSerializerType)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteObject(v, objectSerializer, canBeReferenced, writeType, writeObjectSerializerType);
		}

		/// <summary>A list through its object serializer; left out when null or empty.</summary>
		public void WriteListPropIfNotEmpty(int propId, ICollection v, ObjectSerializerBase listSerializer, bool canBeReferenced)
		{
			if (v == null || v.Count == 0)
				return;
			WriteInt(propId);
			WriteObject(v, listSerializer, canBeReferenced, false, false);
		}

		/// <summary>A reference to an object that the document writes elsewhere; left out when null.</summary>
		public void WriteRefProp(int propId, object v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteRef(v);
		}

		/// <summary>A style with its own values; left out when it is null or holds none.</summary>
		public void WriteStylePropIfNotEmpty(int propId, Style v)
		{
			if (v == null || v.IsEmpty)
				return;
			WriteInt(propId);
			WriteObject(v, true, false);
		}

		public void WriteStructArray<T>(T[] v) where T : struct, IC1NativeSerializable
		{
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteStruct(v[i]);
		}

		public void WriteCharArray(char[] v)
		{
			WriteString(v == null ? null : new string(v));
		}

		public void WriteStringArray(string[] v)
		{
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteString(v[i] ?? string.Empty);
		}

		public void WriteFloatArray(float[] v)
		{
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteFloat(v[i]);
		}

		public void WriteDoubleArray(double[] v)
		{
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteDouble(v[i]);
		}

		public void WriteColorArray(Color[] v)
		{
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteColor(v[i]);
		}

		public void WriteByteArray(byte[] v)
		{
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteByte(v[i]);
		}

		public void WriteRectangle(Rectangle v)
		{
			WriteInt(v.X);
			WriteInt(v.Y);
			WriteInt(v.Width);
			WriteInt(v.Height);
		}

		public void WriteRectangleF(RectangleF v)
		{
			WriteFloat(v.X);
			WriteFloat(v.Y);
			WriteFloat(v.Width);
			WriteFloat(v.Height);
		}

		public void WritePointF(PointF v)
		{
			WriteFloat(v.X);
			WriteFloat(v.Y);
		}

		/// <summary>A transform as its six elements (an identity or null matrix as an empty array).</summary>
		public void WriteMatrix(Matrix v)
		{
			WriteFloatArray(v == null || v.IsIdentity ? new float[0] : v.Elements);
		}
	}
	#endregion

	#region C1ReaderBase
	// The reading side: each member reads what the writer's member of the same name wrote. No part holds a
	// reader over a stream (the native format is only written here), so the primitives stay abstract.
	internal abstract partial class C1ReaderBase
	{
		/// <summary>The serializer that reads the document (its types, references and the object being read).</summary>
		public NativeSerializer Serializer { get; set; }

		public abstract bool ReadBool();
		public abstract byte ReadByte();
		public abstract char ReadChar();
		public abstract ushort ReadUint16();
		public abstract float ReadFloat();
		public abstract decimal ReadDecimal();
		public abstract Color ReadColor();
		public abstract DateTime ReadDateTime();
		public abstract Type ReadType();
		public abstract Image ReadImage();
		public abstract Icon ReadIcon();
		public abstract LengthBase ReadLength();
		/// <summary>Reads an object's type as written by WriteObjType (its name, or empty, and the bytes read).</summary>
		public abstract void ReadObjType(out string typeName, out int typeLen);
		/// <summary>Reads an object into v (or a new one), through objectSerializer when one is given.</summary>
		public abstract object ReadObject(object v, ObjectSerializerBase objectSerializer, Type type);
		/// <summary>Reads a reference; method receives the object once the serializer resolves it.</summary>
		public abstract void ReadRef(SetReferencedObjectDelegate method);
		/// <summary>Reads a reference that the serializer adds to list once it resolves it.</summary>
		public abstract void ReadRef(IList list);

		public object ReadObject(object v)
		{
			return ReadObject(v, null, null);
		}

		/// <summary>Reads a style's values into style (or a new style) and returns it.</summary>
		public abstract Style ReadStyle(Style style);

		public string[] ReadStringArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			string[] result = new string[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadString();
			return result;
		}

		public float[] ReadFloatArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			float[] result = new float[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadFloat();
			return result;
		}

		public Color[] ReadColorArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			Color[] result = new Color[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadColor();
			return result;
		}

		public T[] ReadStructArray<T>() where T : struct, IC1NativeSerializable
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			T[] result = new T[count];
			for (int i = 0; i < count; i++)
				ReadStruct(ref result[i]);
			return result;
		}

		public Dictionary<string, string> ReadStringDictionary()
		{
			int count = ReadInt();
			Dictionary<string, string> result = new Dictionary<string, string>();
			for (int i = 0; i < count; i++)
			{
				string key = ReadString();
				result[key] = ReadString();
			}
			return result;
		}

		public Rectangle ReadRectangle()
		{
			int x = ReadInt(), y = ReadInt(), w = ReadInt();
			return new Rectangle(x, y, w, ReadInt());
		}

		public RectangleF ReadRectangleF()
		{
			float x = ReadFloat(), y = ReadFloat(), w = ReadFloat();
			return new RectangleF(x, y, w, ReadFloat());
		}

		public PointF ReadPointF()
		{
			float x = ReadFloat();
			return new PointF(x, ReadFloat());
		}

		/// <summary>The six elements that WriteMatrix wrote (empty for the identity).</summary>
		public float[] ReadMatrix()
		{
			return ReadFloatArray();
		}

		public Matrix ReadMatrixObject()
		{
			float[] m = ReadMatrix();
			if (m == null || m.Length < 6)
				return new Matrix();
			return new Matrix(m[0], m[1], m[2], m[3], m[4], m[5]);
		}
	}
	#endregion
}
