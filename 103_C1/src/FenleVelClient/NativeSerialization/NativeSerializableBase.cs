/*
 * Holds stateless singleton serializers, each reached through its static Instance, that turn
 * drawing objects, strings, versions and lists into a native stream and back. Each Serialize
 * writes fields in a fixed order, and the matching Deserialize must read them in exactly that
 * order and then rebuild the object. Most Deserialize methods register the result with
 * reader.Serializer.AddRef under the given refId, so later references in the stream can resolve to
 * it. The list serializers write a type header, a count and then the items, and three virtual
 * flags decide whether items go inline or as references. The owned-collection variants also
 * reattach the collection to the serializer's current parent object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Collections.Specialized;
using C1.FenleVelClient.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Design;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Util;
using System.Drawing.Drawing2D;
using C1.Util;

namespace C1.FenleVelClient.NativeSerialization
{
	/// <summary>
	/// Stores a StringCollection as a count followed by each string.
	/// </summary>
	internal class StringCollectionSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();

		/// <summary>
		/// For example, the collection {"a", "b"} is written as 2, "a", "b".
		/// </summary>
		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			StringCollection coll = (StringCollection)o;
			writer.WriteInt(coll.Count);
			for (int i = 0; i < coll.Count; i++)
			{
				writer.WriteString(coll[i]);
			}
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			// A collection passed in is reused and cleared first, so the stored strings replace
			// its contents instead of adding to them.
			if (o == null)
				o = new StringCollection();

			StringCollection coll = (StringCollection)o;

			int iCount = reader.ReadInt();

			coll.Clear();
			for (int i = 0; i < iCount; i++)
			{
				coll.Add(reader.ReadString());
			}

			reader.Serializer.AddRef(refId, o);				
		}
	}

	internal class VersionSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly VersionSerializer Instance = new VersionSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			Version versionValue = (Version)o;
			// Stored as the Version's text form, so 1.2.3 becomes "1.2.3", and it is parsed back
			// with the Version(string) constructor, which throws on malformed text.
			writer.WriteString(o.ToString());
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			string s = reader.ReadString();
			o = new Version(s);

			reader.Serializer.AddRef(refId, o);
		}
	}

	internal class FontSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly FontSerializer Instance = new FontSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			Font font = (Font)o;
			string res;
			// The font goes through its TypeConverter with the invariant culture, so the size's
			// decimal separator in the stored string does not depend on the machine's culture.
			TypeConverter fc = TypeDescriptor.GetConverter(typeof(Font));
			res = fc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, font);
			writer.WriteString(res);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			o = TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, reader.ReadString());
			reader.Serializer.AddRef(refId, o);
		}
	}

	internal class SolidBrushSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly SolidBrushSerializer Instance = new SolidBrushSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			SolidBrush b = (SolidBrush)o;
			// A solid brush is fully described by its color, so only that is stored.
			writer.WriteColor(b.Color);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			o = new SolidBrush(reader.ReadColor());
			reader.Serializer.AddRef(refId, o);
		}
	}

	internal class HatchBrushSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly HatchBrushSerializer Instance = new HatchBrushSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			HatchBrush b = (HatchBrush)o;
			// Written as background, foreground, style; Deserialize reads the same order but
			// passes them to the HatchBrush constructor as style, foreground, background.
			writer.WriteColor(b.BackgroundColor);
			writer.WriteColor(b.ForegroundColor);
			writer.WriteEnum((int)b.HatchStyle);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			Color bgColor = reader.ReadColor();
			Color fgColor = reader.ReadColor();
			HatchStyle hatchStyle = (HatchStyle)reader.ReadEnum();
			o = new HatchBrush(hatchStyle, fgColor, bgColor);
			reader.Serializer.AddRef(refId, o);
		}
	}

	internal class BlendSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly BlendSerializer Instance = new BlendSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			Blend bl = (Blend)o;
			// Factors and positions are stored as two separate float arrays.
			writer.WriteFloatArray(bl.Factors);
			writer.WriteFloatArray(bl.Positions);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			float[] factors = reader.ReadFloatArray();
			float[] positions = reader.ReadFloatArray();

			// The Blend is sized by the factors array, so the positions array must have at least
			// as many entries as factors.
			Blend bl = new Blend(factors.Length);
			for (int i = 0; i < factors.Length; ++i)
			{
				bl.Factors[i] = factors[i];
				bl.Positions[i] = positions[i];
			}
			o = bl;
			reader.Serializer.AddRef(refId, o);
		}
	}

	internal class ColorBlendSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			ColorBlend cb = (ColorBlend)o;
			writer.WriteColorArray(cb.Colors);
			writer.WriteFloatArray(cb.Positions);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			Color[] colors = reader.ReadColorArray();
			float[] positions = reader.ReadFloatArray();

			// Sized by the color count, so the positions array must be at least that long.
			ColorBlend cb = new ColorBlend(colors.Length);
			for (int i=0;i<colors.Length;++i)
			{
				cb.Colors[i] = colors[i];
				cb.Positions[i] = positions[i];
			}
			o = cb;
			reader.Serializer.AddRef(refId, o);
		}
	}
	
	internal class LinearGradientBrushSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			LinearGradientBrush lgb = (LinearGradientBrush)o;
			
			// Order: transform, linear colors, rectangle, blend, gamma flag, optional
			// interpolation colors, wrap mode. Deserialize reads in exactly this order.
			writer.WriteMatrix(lgb.Transform);
			writer.WriteColorArray(lgb.LinearColors);
			writer.WriteRectangleF(lgb.Rectangle);
			writer.WriteObject(lgb.Blend, BlendSerializer.Instance, false, false, false);
			writer.WriteBool(lgb.GammaCorrection);
			// Interpolation colors are written only when the helper reports that the brush has
			// them. Otherwise a null object is written, so the slot still exists and the reader's
			// ReadObject gets null.
			if (GraphicsUtils.IsLinearGradientBrushHasInterpolationColors(lgb) && lgb.InterpolationColors != null)
			{
				writer.WriteObject(lgb.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
			}
			else
			{
				writer.WriteObject((IC1NativeSerializable)null, false, false);
			}

			writer.WriteEnum((int)lgb.WrapMode);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			float[] matrix = reader.ReadMatrix();
			// The angle comes back from the matrix elements in radians and is converted to
			// degrees, so π/2 becomes 90.
			double angle = GraphicsUtils.GetAngleFromTransformMatrix(matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]) * 180 / Math.PI;
			Color[] colors = reader.ReadColorArray();
			RectangleF rect = reader.ReadRectangleF();

			// The brush is rebuilt from the rectangle, the first two linear colors and the angle;
			// the final false is the isAngleScaleable argument of LinearGradientBrush.
			LinearGradientBrush lgb = new LinearGradientBrush(rect, colors[0], colors[1], (float)angle, false);
			Blend blend = (Blend)reader.ReadObject(null, BlendSerializer.Instance);
			// A null blend leaves the brush's default blend in place.
			if (blend != null)
				lgb.Blend = blend;
			lgb.GammaCorrection = reader.ReadBool();
			ColorBlend interpolationColors = (ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance);
			if (interpolationColors != null)
				lgb.InterpolationColors = interpolationColors;
			lgb.WrapMode = (WrapMode)reader.ReadEnum();

			o = lgb;
			reader.Serializer.AddRef(refId, o);

		}
	}


	internal class PathGradientBrushSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly PathGradientBrushSerializer Instance = new PathGradientBrushSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			PathGradientBrush pgb = (PathGradientBrush)o;

			// Order: blend, center color, center point, focus scales, interpolation colors,
			// rectangle, surround colors, transform, wrap mode.
			writer.WriteObject(pgb.Blend, BlendSerializer.Instance, false, false, false);
			writer.WriteColor(pgb.CenterColor);
			writer.WritePointF(pgb.CenterPoint);
			writer.WritePointF(pgb.FocusScales);
			try
			{
				// If reading InterpolationColors throws, a null object is written instead, so the
				// stream layout stays the same for the reader.
				writer.WriteObject(pgb.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
			}
			catch
			{
				writer.WriteObject((IC1NativeSerializable)null, false, false);
			}
			writer.WriteRectangleF(pgb.Rectangle);
			writer.WriteColorArray(pgb.SurroundColors);
			writer.WriteMatrix(pgb.Transform);
			
			writer.WriteEnum((int)pgb.WrapMode);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			PathGradientBrush pgb = new PathGradientBrush(new PointF[] { });

			pgb.Blend = (Blend)reader.ReadObject(null, BlendSerializer.Instance, typeof(Blend));

			pgb.CenterColor = reader.ReadColor();
			pgb.CenterPoint = reader.ReadPointF();
			pgb.FocusScales = reader.ReadPointF();

			ColorBlend ic = (ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance, typeof(ColorBlend));
			if (ic != null)
				pgb.InterpolationColors = ic;

			// Read only to move past the value written by Serialize, because
			// PathGradientBrush.Rectangle has no setter.
			reader.ReadRectangleF();
			pgb.SurroundColors = reader.ReadColorArray();
			
			// Unlike the linear brush, which needs raw elements for its angle, this reads a ready
			// Matrix and assigns it directly.
			pgb.Transform = reader.ReadMatrixObject();
			
			pgb.WrapMode = (WrapMode)reader.ReadEnum();

			o = pgb;
			reader.Serializer.AddRef(refId, o);
		}
	}

	internal class TextureBrushSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly TextureBrushSerializer Instance = new TextureBrushSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			TextureBrush brush = (TextureBrush)o;

			// A texture brush is rebuilt from its image, transform and wrap mode, in that order.
			writer.WriteImage(brush.Image);
			writer.WriteMatrix(brush.Transform);
			writer.WriteEnum((int)brush.WrapMode);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			Image texture = reader.ReadImage();

			TextureBrush brush = new TextureBrush(texture);
			brush.Transform = reader.ReadMatrixObject();
			brush.WrapMode = (WrapMode)reader.ReadEnum();

			o = brush;
			reader.Serializer.AddRef(refId, o);
		}
	}


	/// <summary>
	/// Generic IList serializer. ItemsAreReferences writes each item as a reference; otherwise
	/// items are written inline, with ItemsCanBeReferenced and
	/// ThrowExceptionIfItemCanNotBeSerialized passed to WriteObject.
	/// </summary>
	internal class ListSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly ListSerializer Instance = new ListSerializer();

		protected virtual bool ItemsCanBeReferenced { get { return true; } }
		protected virtual bool ItemsAreReferences { get { return false; } }
		protected virtual bool ThrowExceptionIfItemCanNotBeSerialized { get { return true; } }

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			IList list = (IList)o;

			// The type header written here is read back by ReadObjType and checked by CheckObject
			// in Deserialize.
			writer.WriteObjType(o, writeType);
			writer.WriteInt(list.Count);
			if (ItemsAreReferences)
			{
				for (int i = 0; i < list.Count; i++)
				{
					writer.WriteRef(list[i]);
				}
			}
			else
			{
				for (int i = 0; i < list.Count; i++)
				{
					writer.WriteObject(list[i], ItemsCanBeReferenced, ThrowExceptionIfItemCanNotBeSerialized);
				}
			}
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			string typeName; int cookie;
			reader.ReadObjType(out typeName, out cookie);

			bool echo;
			// CheckObject may supply or replace o for the stored type name and cookie. The object
			// is pushed here and popped at the end only when echo is false, so the push and pop
			// stay balanced.
			reader.Serializer.CheckObject(typeName, cookie, type, ref o, out echo);
			if (!echo)
			{
				reader.Serializer.PushDeserializedObject(o);
			}

			IList list = (IList)o;
			// The list is cleared and registered before its items are read, so stored items
			// replace any existing ones.
			list.Clear();
			reader.Serializer.AddRef(refId, o);

			int count = reader.ReadInt();
			// The read mode must match the mode the same serializer type used when writing,
			// because each branch expects a different item encoding.
			if (ItemsAreReferences)
			{
				for (int i = 0; i < count; i++)
				{
					reader.ReadRef(list);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					list.Add(reader.ReadObject());
				}
			}

			if (!echo)
			{
				reader.Serializer.PopDeserializedObject();
			}
		}
	}

	/// <summary>
	/// Switches the list to reference mode: each item is written with WriteRef and read back with
	/// ReadRef.
	/// </summary>
	internal class ListRefsSerializer : ListSerializer
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public new static readonly ListRefsSerializer Instance = new ListRefsSerializer();

		protected override bool ItemsCanBeReferenced { get { return false; } }
		protected override bool ItemsAreReferences { get { return true; } }
	}

	/// <summary>
	/// Items are written inline and are not registered as referenceable.
	/// </summary>
	internal class ListItemsNoReferencedSerializer : ListSerializer
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public new static readonly ListItemsNoReferencedSerializer Instance = new ListItemsNoReferencedSerializer();

		protected override bool ItemsCanBeReferenced { get { return false; } }
		protected override bool ItemsAreReferences { get { return false; } }
	}

	/// <summary>
	/// Same stream layout as ListSerializer, whose Serialize it inherits; only reading differs,
	/// adding items through FastList.AddWhenDeserialize instead of IList.Add.
	/// </summary>
	internal class FastListSerializer : ListSerializer
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public new static readonly FastListSerializer Instance = new FastListSerializer();

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			string typeName; int cookie;
			reader.ReadObjType(out typeName, out cookie);

			bool echo;
			reader.Serializer.CheckObject(typeName, cookie, type, ref o, out echo);
			if (!echo)
			{
				reader.Serializer.PushDeserializedObject(o);
			}

			FastList list = (FastList)o;
			list.Clear();
			reader.Serializer.AddRef(refId, o);

			int count = reader.ReadInt();
			if (ItemsAreReferences)
			{
				for (int i = 0; i < count; i++)
				{
					reader.ReadRef(list);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					list.AddWhenDeserialize(reader.ReadObject());
				}
			}

			if (!echo)
			{
				reader.Serializer.PopDeserializedObject();
			}
		}
	}

	/// <summary>
	/// Same layout as ListSerializer, but items are added with AddWhenDeserialize on an
	/// OwnedCollectionBase.
	/// </summary>
	internal class OwnedCollectionBaseSerializer : ListSerializer
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public new static readonly OwnedCollectionBaseSerializer Instance = new OwnedCollectionBaseSerializer();

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			string typeName; int cookie;
			reader.ReadObjType(out typeName, out cookie);

			bool echo;
			reader.Serializer.CheckObject(typeName, cookie, type, ref o, out echo);
			if (!echo)
			{
				reader.Serializer.PushDeserializedObject(o);
			}

			OwnedCollectionBase list = (OwnedCollectionBase)o;
			// The owner is set from the serializer's current parent object before clearing and
			// adding items, the same source OutlineNode.NS_Deserialize uses for its own owner.
			list.Owner = reader.Serializer.ParentObject;
			list.Clear();
			reader.Serializer.AddRef(refId, o);

			int count = reader.ReadInt();
			if (ItemsAreReferences)
			{
				for (int i = 0; i < count; i++)
				{
					reader.ReadRef(list);
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					list.AddWhenDeserialize(reader.ReadObject());
				}
			}

			if (!echo)
			{
				reader.Serializer.PopDeserializedObject();
			}
		}
	}

	/// <summary>
	/// Owned-collection variant whose items are written and read as references.
	/// </summary>
	internal class OwnedCollectionBaseRefsSerializer : OwnedCollectionBaseSerializer
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public new static readonly OwnedCollectionBaseRefsSerializer Instance = new OwnedCollectionBaseRefsSerializer();

		protected override bool ItemsCanBeReferenced { get { return false; } }
		protected override bool ItemsAreReferences { get { return true; } }
	}

	/// <summary>
	/// Owned-collection variant whose items are inline and not referenceable.
	/// </summary>
	internal class OwnedCollectionBaseItemsNoReferencedSerializer : OwnedCollectionBaseSerializer
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public new static readonly OwnedCollectionBaseItemsNoReferencedSerializer Instance = new OwnedCollectionBaseItemsNoReferencedSerializer();

		protected override bool ItemsCanBeReferenced { get { return false; } }
		protected override bool ItemsAreReferences { get { return false; } }
	}

	
	/// <summary>
	/// A CodeRange is stored as its first and last values, each as a 16-bit unsigned integer.
	/// </summary>
	internal class CodeRangeSerializer : ObjectSerializerBase
	{
		[DoNotObfuscate()]
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		public static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();

		public override void Serialize(C1WriterBase writer, object o, bool writeType)
		{
			CodeRange codeRange = (CodeRange)o;
			writer.WriteUint16(codeRange._first);
			writer.WriteUint16(codeRange._last);
		}

		public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
		{
			// A CodeRange passed in is filled in place; otherwise a new one is created and
			// returned through o.
			CodeRange codeRange = o as CodeRange;
			if (codeRange == null)
			{
				codeRange = new CodeRange();
				o = codeRange;
			}

			codeRange._first = reader.ReadUint16();
			codeRange._last = reader.ReadUint16();
		}
	}
}
