using System;
using System.IO;

namespace C1.FenleVelClient.NativeSerialization
{
	// Written from their callers (the print engine's IC1NativeSerializable classes and C1BinaryWriter):
	// the bases of the native (binary) serialization, which stand in no part. A property is written as
	// its id followed by its value, and an object's properties end with the id 0 (C1BinaryWriter writes
	// that 0 after each object's members), so a reader loops on ReadProp until it returns false.
	// The members that name the serializer, lengths and the object graph (Serializer, WriteLength,
	// WriteObject, ReadObject, refs) join these bases with NativeSerializer and the length classes.

	#region ObjectSerializerBase
	/// <summary>
	/// Serializes objects of a type that does not implement IC1NativeSerializable (a Version, a
	/// StringCollection): each derived class keeps one static Instance.
	/// </summary>
	internal abstract class ObjectSerializerBase
	{
		public abstract void Serialize(C1WriterBase writer, object o, bool writeType);
		public abstract void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o);
	}
	#endregion

	#region C1WriterBase
	internal abstract partial class C1WriterBase : IDisposable
	{
		private readonly Stream _baseStream;

		protected C1WriterBase(Stream stream)
		{
			_baseStream = stream;
		}

		public Stream BaseStream
		{
			get { return _baseStream; }
		}

		public abstract void Dispose();

		public void Close()
		{
			Dispose();
		}

		public abstract void WriteInt(int v);
		public abstract void WriteInt64(long v);
		public abstract void WriteString(string v);
		public abstract void WriteBool(bool v);
		public abstract void WriteEnum(long v);
		public abstract void WriteDouble(double v);
		public abstract void WriteByte(byte v);
		public abstract void WriteInt16(short v);
		public abstract void WriteUint(uint v);
		public abstract void WriteUint16(ushort v);
		public abstract void WriteUint64(ulong v);
		public abstract void WriteFloat(float v);
		public abstract void WriteDecimal(decimal v);
		public abstract void WriteColor(System.Drawing.Color v);
		public abstract void WriteDateTime(DateTime v);
		public abstract void WriteType(Type v);
		public abstract void WriteChar(char v);
		public abstract void WriteStream(Stream v);

		/// <summary>
		/// Writes a struct's members and the terminating 0, with no null flag, type or reference id.
		/// </summary>
		public abstract void WriteStruct<T>(T v) where T : struct, IC1NativeSerializable;

		/// <summary>
		/// Writes the object's type (when writeType is true) or the 0 that says the reader knows it.
		/// </summary>
		public abstract void WriteObjType(object o, bool writeType);
		/// <summary>An object that serializes itself: null flag, kind, type, reference id, members, 0.</summary>
		public abstract void WriteObject(IC1NativeSerializable v, bool canBeReferenced, bool writeType);
		/// <summary>An object that a separate serializer writes.</summary>
		public abstract void WriteObject(object v, ObjectSerializerBase objectSerializer, bool canBeReferenced, bool writeType, bool writeObjectSerializerType);
		/// <summary>Any object, through its own serialization or the serializer registered for its type.</summary>
		public abstract void WriteObject(object v, bool canBeReferenced, bool throwExceptionIfCanNotBeSerialized);
		/// <summary>A reference to an object written before.</summary>
		public abstract void WriteRef(object v);
		public abstract void WriteImage(System.Drawing.Image v);
		public abstract void WriteIcon(System.Drawing.Icon v);

		public void WriteIntArray(int[] v)
		{
			// A null array is written as -1 so that the reader gives back null, not an empty array.
			if (v == null)
			{
				WriteInt(-1);
				return;
			}
			WriteInt(v.Length);
			for (int i = 0; i < v.Length; i++)
				WriteInt(v[i]);
		}

		/// <summary>
		/// Writes the property unless the value equals its default, which the reader keeps when the
		/// property is absent.
		/// </summary>
		public void WriteUint64Prop(int propId, ulong v, ulong defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteUint64(v);
		}

		public void WriteIntProp(int propId, int v, int defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteInt(v);
		}

		public void WriteEnumProp(int propId, long v, long defaultValue)
		{
			if (v == defaultValue)
				return;
			WriteInt(propId);
			WriteEnum(v);
		}

		public void WriteStringPropIfNotEmpty(int propId, string v)
		{
			if (string.IsNullOrEmpty(v))
				return;
			WriteInt(propId);
			WriteString(v);
		}

		public void WriteStructProp<T>(int propId, T v) where T : struct, IC1NativeSerializable
		{
			WriteInt(propId);
			WriteStruct(v);
		}

		/// <summary>
		/// Writes the property unless the array is null; an empty array is written.
		/// </summary>
		public void WriteIntArrayProp(int propId, int[] v)
		{
			if (v == null)
				return;
			WriteInt(propId);
			WriteIntArray(v);
		}
	}
	#endregion

	#region C1ReaderBase
	internal abstract partial class C1ReaderBase : IDisposable
	{
		private int _propId;

		public abstract void Dispose();

		public abstract int ReadInt();
		public abstract string ReadString();
		public abstract long ReadEnum();
		public abstract uint ReadUint();
		public abstract ulong ReadUint64();

		/// <summary>
		/// The id that the last ReadProp read.
		/// </summary>
		public int PropId
		{
			get { return _propId; }
		}

		/// <summary>
		/// Reads the next property id; false at the 0 that ends an object's (or a struct's) members.
		/// </summary>
		public bool ReadProp()
		{
			_propId = ReadInt();
			return _propId != 0;
		}

		/// <summary>
		/// Reads the 0 that closes a struct's record (what a struct whose members are read in a fixed
		/// order, without ReadProp, calls last in its Deserialize).
		/// </summary>
		public void ReadEnd()
		{
			ReadInt();
		}

		/// <summary>
		/// Reads a struct written by WriteStruct into v: its members up to the terminating 0.
		/// </summary>
		public void ReadStruct<T>(ref T v) where T : struct, IC1NativeSerializable
		{
			// Deserialize on the boxed copy, so that the struct's own fields are filled.
			IC1NativeSerializable boxed = v;
			boxed.Deserialize(this);
			v = (T)boxed;
		}

		public int[] ReadIntArray()
		{
			int count = ReadInt();
			if (count < 0)
				return null;
			int[] result = new int[count];
			for (int i = 0; i < count; i++)
				result[i] = ReadInt();
			return result;
		}
	}
	#endregion
}
