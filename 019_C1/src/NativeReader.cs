/*
 * Deserializes values from the stream held by the base serializer. Derived classes supply the
 * primitive reads, and the concrete methods here build composite values from them. Arrays and the
 * string dictionary are read as an Int32 count followed by that many elements, each read with the
 * matching single-value method. A negative count throws InvalidDataException, and a count of zero
 * yields null rather than an empty collection. Structs such as rectangles, points and offsets are
 * read as fixed runs of Int32, float or double values, in the same member order that NativeWriter
 * writes them.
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

abstract partial class NativeReader : NativeSerializer
{
	public NativeReader(Stream stream)
		: base(stream)
	{
	}

	public abstract void ReadStringAndInt32(out string str, out int nullMarkIndex);

	public abstract bool ReadBoolean();

	public abstract int ReadInt32();

	public abstract long ReadInt64();

	public abstract string ReadString();

	public abstract bool ReadFlag();

	public abstract long ReadLongValue();

	public abstract double ReadDouble();

	public abstract byte ReadByte();

	public abstract Int16 ReadInt16();

	public abstract UInt32 ReadUInt32();

	public abstract UInt16 ReadUInt16();

	public abstract UInt64 ReadUInt64();

	public abstract float ReadSingle();

	public abstract decimal ReadDecimal();

	public abstract Color ReadColor();

	public abstract DateTime ReadDateTime();

	public abstract Type ReadType();

	public abstract char ReadChar();

	public abstract MemoryStream ReadStream();

	public abstract void ReadSerializableInPlace<T>(ref T value) where T : IC1NativeSerializable;

	public abstract object ReadObjectWithContext(object ignoreValue, SerializeContext context, Type knownType);

	public abstract void ReadItems(ChildCollection value);

	public abstract void ReadItems(IList value);

	public abstract void ReadTerminator();

	public abstract Image ReadImage();

	public abstract Icon ReadIcon();

	public abstract LengthBase ReadLength();

	/// <summary>
	/// The encoding is stored as its Int32 code page, as WriteEncodingField writes it; for example
	/// 65001 resolves to UTF-8, and a code page the platform does not know makes
	/// Encoding.GetEncoding throw.
	/// </summary>
	public Encoding ReadEncoding()
	{
		return Encoding.GetEncoding(ReadInt32());
	}

	/// <summary>
	/// Shared by every array and dictionary reader. The writers only emit a Length, a Count or 0,
	/// so a negative value is rejected as invalid data before any element is read.
	/// </summary>
	private int ReadCount()
	{
		int count = ReadInt32();

		if (count < 0)
		{
			throw new InvalidDataException();
		}

		return count;
	}

	public T[] ReadSerializableArray<T>() where T : IC1NativeSerializable
	{
		int count = ReadCount();

		// The writers store a count of 0 for both a null and an empty array, so the two cannot be
		// told apart and null is returned.
		if (count == 0)
		{
			return null;
		}

		var result = new List<T>();

		for (int i = 0; i < count; i++)
		{
			// Each element starts as default(T) and is passed by ref, so the derived reader may
			// either fill it or replace it.
			T item = default(T);
			ReadSerializableInPlace(ref item);
			result.Add(item);
		}

		return result.ToArray();
	}

	public T[] ReadObjectArray<T>()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<T>();

		for (int i = 0; i < count; i++)
		{
			// Elements are read with no ignore value, context or known type. Each result is cast
			// to T, so a stored object of another type throws InvalidCastException, and a null
			// result passes the cast only when T is a reference type.
			result.Add((T)ReadObjectWithContext(null, null, null));
		}

		return result.ToArray();
	}

	public int[] ReadInt32Array()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<int>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadInt32());
		}

		return result.ToArray();
	}

	public string[] ReadStringArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<string>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadString());
		}

		return result.ToArray();
	}

	public float[] ReadSingleArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<float>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadSingle());
		}

		return result.ToArray();
	}

	public double[] ReadDoubleArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<double>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadDouble());
		}

		return result.ToArray();
	}

	public Color[] ReadColorArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<Color>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadColor());
		}

		return result.ToArray();
	}

	public float[] ReadMatrixElements()
	{
		return ReadSingleArray();
	}

	public Matrix ReadMatrix()
	{
		// WriteMatrix stores the six floats in the order m11, m12, m21, m22, dx, dy, which is the
		// order this constructor takes them.
		float[] elements = ReadSingleArray();
		return new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
	}

	public RectangleF ReadRectangleF()
	{
		// Object initializers run in textual order and each ReadSingle consumes the next value, so
		// the property order here is the wire order: X, Y, Width, Height.
		return new RectangleF
		{
			X = ReadSingle(),
			Y = ReadSingle(),
			Width = ReadSingle(),
			Height = ReadSingle()
		};
	}

	public PointF ReadPointF()
	{
		return new PointF
		{
			X = ReadSingle(),
			Y = ReadSingle()
		};
	}

	public Rectangle ReadRectangle()
	{
		return new Rectangle
		{
			X = ReadInt32(),
			Y = ReadInt32(),
			Width = ReadInt32(),
			Height = ReadInt32()
		};
	}

	public byte[] ReadByteArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<byte>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadByte());
		}

		return result.ToArray();
	}

	public char[] ReadCharArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<char>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadChar());
		}

		return result.ToArray();
	}

	public RectangleD ReadRectangleD()
	{
		return new RectangleD
		{
			X = ReadDouble(),
			Y = ReadDouble(),
			Width = ReadDouble(),
			Height = ReadDouble()
		};
	}

	public OffsetsD ReadOffsetsD()
	{
		return new OffsetsD
		{
			Left = ReadDouble(),
			Top = ReadDouble(),
			Right = ReadDouble(),
			Bottom = ReadDouble()
		};
	}

	public PointD ReadPointD()
	{
		return new PointD
		{
			X = ReadDouble(),
			Y = ReadDouble()
		};
	}

	public PointD[] ReadPointDArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<PointD>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadPointD());
		}

		return result.ToArray();
	}

	public Rectangle[] ReadRectangleArray()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new List<Rectangle>();

		for (int i = 0; i < count; i++)
		{
			result.Add(ReadRectangle());
		}

		return result.ToArray();
	}

	public Dictionary<string, string> ReadStringDictionary()
	{
		int count = ReadCount();

		if (count == 0)
		{
			return null;
		}

		var result = new Dictionary<string, string>();

		for (int i = 0; i < count; i++)
		{
			string key = ReadString();
			string value = ReadString();
			// Dictionary.Add throws on a repeated key, so a stream holding the same key twice
			// fails instead of keeping one of the values.
			result.Add(key, value);
		}

		return result;
	}

	public Style ReadStyle(Style owner)
	{
		// The owner is passed as the ignore value and Style as the known type; whatever
		// ReadObjectWithContext returns is cast to Style.
		return (Style)ReadObjectWithContext(owner, null, typeof(Style));
	}

	public int FormatVersion { get; internal set; }
}
