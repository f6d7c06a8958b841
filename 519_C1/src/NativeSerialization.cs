/*
 * Serializer2 subclasses that each convert one type to the native stream and back, each exposing a
 * shared static Instance. In every pair, ReadValue consumes fields in exactly the order WriteValue
 * writes them, then calls RegisterNewObject(objId, o) so that later references to that id resolve
 * to the rebuilt object. The collection serializers register the collection before reading its
 * items, so items can refer back to it. They call Begin/EndDeserializeCollection only when
 * TryCreateInstance reports that the instance was new. Subclasses of ListSerializer change the
 * item format through three virtual flags, and the reading subclasses differ in how items are
 * added back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Util;
using C1.Util;

#region StringCollection
internal class StringCollectionSerializer : Serializer2
{
	public StringCollectionSerializer()
	{
	}
	public static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();

	/// <summary>
	/// The format is an Int32 count followed by one string per element.
	/// </summary>
	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		StringCollection sc = (StringCollection)o;
		writer.Write(sc.Count);
		for (int i = 0; i < sc.Count; i++)
		{
			writer.Write(sc[i]);
		}
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		// An instance passed in through o is reused and only created when o is null, so the
		// caller's collection is filled in place.
		if (o == null) o = new StringCollection();
		StringCollection sc = (StringCollection)o;

		int cnt = reader.ReadInt32();
		// Clearing first means a reused collection ends up holding only the stored strings and not
		// its old contents.
		sc.Clear();

		for (int i = 0; i < cnt; i++)
		{
			sc.Add(reader.ReadString());
		}

		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion StringCollection

#region Version
internal class VersionSerializer : Serializer2
{
	public VersionSerializer()
	{
	}
	public static readonly VersionSerializer Instance = new VersionSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		Version version = (Version)o;
		// Version.ToString gives the dotted form with as many components as were set, and new
		// Version(s) parses that same form, so "1.2" comes back with two components.
		writer.Write(version.ToString());
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		string s = reader.ReadString();
		o = new Version(s);
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion Version

#region Font
internal class FontSerializer : Serializer2
{
	public FontSerializer()
	{
	}
	public static readonly FontSerializer Instance = new FontSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		Font f = (Font)o;
		// The invariant culture keeps the font string, such as its size separator, independent of
		// the machine culture, so a font written on one machine parses on another.
		string s = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(
			null, System.Globalization.CultureInfo.InvariantCulture, f);
		writer.Write(s);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		o = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(
			null, System.Globalization.CultureInfo.InvariantCulture, reader.ReadString());
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion Font

#region SolidBrush
internal class SolidBrushSerializer : Serializer2
{
	public SolidBrushSerializer()
	{
	}
	public static readonly SolidBrushSerializer Instance = new SolidBrushSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		SolidBrush brush = (SolidBrush)o;
		writer.WriteColor(brush.Color);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		o = new SolidBrush(reader.ReadColor());
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion SolidBrush

#region HatchBrush
internal class HatchBrushSerializer : Serializer2
{
	public HatchBrushSerializer()
	{
	}
	public static readonly HatchBrushSerializer Instance = new HatchBrushSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		HatchBrush brush = (HatchBrush)o;
		writer.WriteColor(brush.BackgroundColor);
		writer.WriteColor(brush.ForegroundColor);
		// The write order is background, foreground, style, and ReadValue reads in that same order
		// before passing the values to the constructor in style, foreground, background order.
		writer.WriteEnum((int)brush.HatchStyle);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		Color bkColor = reader.ReadColor();
		Color fgColor = reader.ReadColor();
		HatchStyle style = (HatchStyle)reader.ReadEnum();

		o = new HatchBrush(style, fgColor, bkColor);
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion HatchBrush

#region Blend serialization
internal class BlendSerializer : Serializer2
{
	public BlendSerializer()
	{
	}
	public static readonly BlendSerializer Instance = new BlendSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		Blend blend = (Blend)o;
		writer.Write(blend.Factors);
		writer.Write(blend.Positions);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		float[] factors = reader.ReadSingleArray();
		float[] positions = reader.ReadSingleArray();

		// Blend(n) allocates Factors and Positions with n elements each, and the loop copies both
		// by the factor count, so the stored positions array must be at least as long.
		Blend blend = new Blend(factors.Length);
		for (int i = 0; i < factors.Length; i++)
		{
			blend.Factors[i] = factors[i];
			blend.Positions[i] = positions[i];
		}

		o = blend;
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion Blend serialization

#region ColorBlend serialization
internal class ColorBlendSerializer : Serializer2
{
	public ColorBlendSerializer()
	{
	}
	public static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		ColorBlend blend = (ColorBlend)o;
		writer.Write(blend.Colors);
		writer.Write(blend.Positions);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		Color[] colors = reader.ReadColorArray();
		float[] positions = reader.ReadSingleArray();

		// ColorBlend(n) likewise sizes Colors and Positions to n, with the color count deciding
		// how many positions are copied.
		ColorBlend blend = new ColorBlend(colors.Length);
		for (int i = 0; i < colors.Length; i++)
		{
			blend.Colors[i] = colors[i];
			blend.Positions[i] = positions[i];
		}

		o = blend;
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion ColorBlend serialization

#region LinearGradientBrush serialization
internal class LinearGradientBrushSerializer : Serializer2
{
	public LinearGradientBrushSerializer()
	{
	}
	public static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		LinearGradientBrush brush = (LinearGradientBrush)o;

		// Field order: transform, the two linear colors, rectangle, blend, gamma flag,
		// interpolation colors or a null slot, and wrap mode.
		writer.Write(brush.Transform);
		writer.Write(brush.LinearColors);
		writer.Write(brush.Rectangle);
		writer.WriteObject(brush.Blend, BlendSerializer.Instance, false, false, false);
		writer.Write(brush.GammaCorrection);

		// When interpolation colors are not written, a null object is still written, so the reader
		// always finds an object in this slot and reads null there.
		if (GraphicsUtils.IsWritingEnabled(brush) && brush.InterpolationColors != null)
		{
			writer.WriteObject(brush.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
		}
		else
		{
			writer.WriteObject((IC1NativeSerializable)null, false, false);
		}

		writer.WriteEnum((int)brush.WrapMode);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		float[] dats = reader.ReadMatrixElements();

		// CalcAngle returns radians, which this converts to the degrees the brush constructor
		// takes; for example π/2 becomes 90.
		double angle = GraphicsUtils.CalcAngle(dats[1], dats[2], dats[3], dats[4], dats[5]) * 180 / Math.PI;

		Color[] colors = reader.ReadColorArray();
		// The rectangle follows the colors in the stream, so it is read inside this constructor
		// call, after ReadColorArray, which matches the write order.
		LinearGradientBrush brush = new LinearGradientBrush(reader.ReadRectangleF(), colors[0], colors[1], (float)angle, false);

		Blend blend = (Blend)reader.ReadObject(null, BlendSerializer.Instance, null);
		// A null blend leaves the default blend that the constructor set.
		if (blend != null) brush.Blend = blend;

		brush.GammaCorrection = reader.ReadBoolean();

		ColorBlend interploationColors = (ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance, null);
		if (interploationColors != null)
			brush.InterpolationColors = interploationColors;

		brush.WrapMode = (WrapMode)reader.ReadEnum();

		o = brush;
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion LinearGradientBrush serialization

#region TextureBrush
internal class TextureBrushSerializer : Serializer2
{
	public TextureBrushSerializer()
	{
	}
	public static readonly TextureBrushSerializer Instance = new TextureBrushSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		TextureBrush brush = (TextureBrush)o;

		// The image is written as a reference rather than inline, and ReadImage on the read side
		// resolves it back to an Image.
		writer.WriteReference(brush.Image);
		writer.Write(brush.Transform);
		writer.WriteEnum((int)brush.WrapMode);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		TextureBrush brush = new TextureBrush(reader.ReadImage());
		brush.Transform = reader.ReadMatrix();
		brush.WrapMode = (WrapMode)reader.ReadEnum();
		o = brush;
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion TextureBrush

#region IList
internal class ListSerializer : Serializer2
{
	/// <summary>
	/// Passed to WriteObject as its type flag for each item when items are not inlined.
	/// </summary>
	protected virtual bool SerializeItemTypes { get { return true; } }
	/// <summary>
	/// When true, items go through WriteElement and AddElement instead of being written and read as
	/// separate objects.
	/// </summary>
	protected virtual bool InlineItems { get { return false; } }
	/// <summary>
	/// Passed to WriteObject as its null flag for each item.
	/// </summary>
	protected virtual bool AllowNullItems { get { return true; } }

	public ListSerializer()
	{
	}
	public static readonly ListSerializer Instance = new ListSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		// The collection info written here is read back by ReadCollectionInfo, which gives the
		// type name and object id used to find or create the instance.
		writer.WriteCollectionInfo(o, useCreateSerializerFromCache);

		System.Collections.IList list = (System.Collections.IList)o;

		writer.Write(list.Count);

		if (InlineItems)
		{
			for (int i = 0; i < list.Count; i++)
			{
				writer.WriteElement(list[i]);
			}
		}
		else
		{
			for (int i = 0; i < list.Count; i++)
			{
				writer.WriteObject(list[i], SerializeItemTypes, AllowNullItems);
			}
		}
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		string typeName;
		int collectionObjId;

		reader.ReadCollectionInfo(out typeName, out collectionObjId);

		bool existed;
		// TryCreateInstance may reuse o or an instance already known under collectionObjId, and
		// existed tells which happened.
		reader.Owner.TryCreateInstance(typeName, collectionObjId, objectType, ref o, out existed);

		if (!existed)
			reader.Owner.BeginDeserializeCollection(o);

		System.Collections.IList list = (System.Collections.IList)o;
		// The list is cleared before it is registered and filled, so a reused list holds only the
		// deserialized items.
		list.Clear();
		reader.Owner.RegisterNewObject(objId, o); // Need to do it here, because these objects can referenced to each other

		int cnt = reader.ReadInt32();

		if (InlineItems)
		{
			for (int i = 0; i < cnt; i++)
			{
				reader.AddElement(list);
			}
		}
		else
		{
			for (int i = 0; i < cnt; i++)
			{
				// Items are read with no serializer hint, so each item's own stored type
				// information decides how it is read.
				list.Add(reader.ReadObject(null, null, null));
			}
		}

		if (!existed)
			reader.Owner.EndDeserializeCollection();
	}
}
#endregion IList

#region FastList
/// <summary>
/// Reads like ListSerializer but adds items through AppendInner, so items keep their stored order.
/// This also skips the IComparable search and the duplicate check that IList.Add would run. Writing
/// is inherited unchanged.
/// </summary>
internal class FastListSerializer : ListSerializer
{
	public FastListSerializer()
	{
	}

	public static readonly new FastListSerializer Instance = new FastListSerializer();

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		string typeName;
		int collectionObjId;

		reader.ReadCollectionInfo(out typeName, out collectionObjId);

		bool existed;
		reader.Owner.TryCreateInstance(typeName, collectionObjId, objectType, ref o, out existed);

		if (!existed)
			reader.Owner.BeginDeserializeCollection(o);

		FastList list = (FastList)o;
		list.Clear();
		reader.Owner.RegisterNewObject(objId, o); // Need to do it here, because these objects can referenced to each other

		int cnt = reader.ReadInt32();

		if (InlineItems)
		{
			for (int i = 0; i < cnt; i++)
			{
				reader.AddElement(list);
			}
		}
		else
		{
			for (int i = 0; i < cnt; i++)
			{
				// The items were written in the list's sorted order, so appending them in stream
				// order keeps the binary-search invariant.
				list.AppendInner(reader.ReadObject(null, null, null));
			}
		}

		if (!existed)
			reader.Owner.EndDeserializeCollection();
	}
}
#endregion FastList

#region Collection
/// <summary>
/// The same list format with the item type flag turned off and items written as separate objects.
/// </summary>
internal class PlainListSerializer : ListSerializer
{
	public PlainListSerializer()
	{
	}
	public static readonly new PlainListSerializer Instance = new PlainListSerializer();

	protected override bool SerializeItemTypes { get { return false; } }
	protected override bool InlineItems { get { return false; } }
}
#endregion Collection

#region CodeRange
internal class CodeRangeSerializer : Serializer2
{
	public CodeRangeSerializer()
	{
	}
	public static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		CodeRange range = (CodeRange)o;
		// First and Last are cast to UInt16, so values outside 0 to 65535 are truncated on write.
		writer.Write((UInt16)range.First);
		writer.Write((UInt16)range.Last);
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		// Like the other serializers, the result is registered under objId.
		o = new CodeRange(reader.ReadUInt16(), reader.ReadUInt16());
		reader.Owner.RegisterNewObject(objId, o);
	}
}
#endregion CodeRange

#region Collection of OwnedCollectionBase
/// <summary>
/// Reads an OwnedCollectionBase, sets its Owner to the reader's current RenderObject, then appends
/// items without going through the collection's add logic. Writing is inherited from
/// ListSerializer.
/// </summary>
internal class OwnedCollectionSerializer : ListSerializer
{
	public OwnedCollectionSerializer()
	{
	}
	public static readonly new OwnedCollectionSerializer Instance = new OwnedCollectionSerializer();

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		string typeName;
		int collectionObjId;

		reader.ReadCollectionInfo(out typeName, out collectionObjId);

		bool existed;
		reader.Owner.TryCreateInstance(typeName, collectionObjId, objectType, ref o, out existed);

		if (!existed)
			reader.Owner.BeginDeserializeCollection(o);

		OwnedCollectionBase ownedCol = (OwnedCollectionBase)o;
		// The owner is set before the collection is cleared and filled, so both steps run with the
		// collection already attached.
		ownedCol.Owner = reader.Owner.RenderObject;

		ownedCol.Clear();
		reader.Owner.RegisterNewObject(objId, o); // Need to do it here, because these objects can referenced to each other

		int cnt = reader.ReadInt32();

		if (InlineItems)
		{
			for (int i = 0; i < cnt; i++)
			{
				reader.AddElement(ownedCol);
			}
		}
		else
		{
			for (int i = 0; i < cnt; i++)
			{
				// AppendInner adds each item directly to the inner list, bypassing any ordering or
				// checks in the collection's public add path.
				ownedCol.AppendInner(reader.ReadObject(null, null, null));
			}
		}

		if (!existed)
			reader.Owner.EndDeserializeCollection();
	}
}
#endregion Collection of OwnedCollectionBase

#region Collection of OwnedCollectionBase (inline items)
/// <summary>
/// Items are inlined through WriteElement and AddElement, and the item type flag is off.
/// </summary>
internal class InlineOwnedCollectionSerializer : OwnedCollectionSerializer
{
	public InlineOwnedCollectionSerializer()
	{
	}
	public new static readonly InlineOwnedCollectionSerializer Instance = new InlineOwnedCollectionSerializer();

	protected override bool SerializeItemTypes { get { return false; } }
	protected override bool InlineItems { get { return true; } }
}
#endregion Collection of OwnedCollectionBase (inline items)

#region Collection of OwnedCollectionBase (plain)
/// <summary>
/// Items are written as separate objects with the item type flag off.
/// </summary>
internal class PlainOwnedCollectionSerializer : OwnedCollectionSerializer
{
	public PlainOwnedCollectionSerializer()
	{
	}
	public new static readonly PlainOwnedCollectionSerializer Instance = new PlainOwnedCollectionSerializer();

	protected override bool SerializeItemTypes { get { return false; } }
	protected override bool InlineItems { get { return false; } }
}
#endregion Collection of OwnedCollectionBase (plain)
