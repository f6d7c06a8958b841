using System;
using System.Drawing;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Written from their callers (the object model of 104's Common.cs, RenderObject, the tables, the TOC and
	/// the native serialization): the members of the newer style API over 109's Style. The newer callers name a
	/// property by its key, which counts the style's properties from its spacing on (the TOC's indent, key 0, is
	/// the left spacing; the document's font key, 27, is the font): key = 109's index - Index_SpacingLeft. The
	/// parent links (Parent, Children, AmbientParent) have no key.
	/// </summary>
	internal partial class Style : IC1NativeSerializable
	{
		internal static int IndexOfKey(int propKey)
		{
			return propKey + Index_SpacingLeft;
		}

		/// <summary>A style of owner's own, with no parent (an object's or a cell's style).</summary>
		internal static Style Create(IStyleOwner owner)
		{
			Style style = new Style();
			style.styleOwner_ = owner;
			return style;
		}

		internal static Style StyleCreate(IStyleOwner owner)
		{
			return Create(owner);
		}

		internal static Style CreateInlineStyle(IStyleOwner owner)
		{
			return Create(owner);
		}

		/// <summary>True when the style sets no value of its own.</summary>
		internal bool IsDefault()
		{
			return IsEmpty;
		}

		internal bool ShouldSerialize()
		{
			return !IsEmpty;
		}

		/// <summary>Takes all of source's entries, its parent links too (CopyFrom).</summary>
		internal void Assign(Style source)
		{
			CopyFrom(source);
		}

		/// <summary>
		/// Takes source's own property values, keeping this style's parent links and children: the passed style
		/// is not attached as a parent.
		/// </summary>
		internal void AssignNonInheritedFrom(Style source)
		{
			if (source == null || source.Keys == null)
				return;
			for (int i = 0; i < source.Keys.Length; i++)
			{
				if (source.Keys[i] > Index_Parents)
					setValue(source.Keys[i], source.Values[i]);
			}
		}

		/// <summary>The value this style sets itself for the key, or null.</summary>
		internal object GetValue(int propKey)
		{
			return optionalValue(IndexOfKey(propKey), null);
		}

		/// <summary>The value this style keeps itself at a property index, or null.</summary>
		internal object GetKeptProps(int index)
		{
			return optionalValue(index, null);
		}

		/// <summary>Sets the style's own value for the key; null takes it away.</summary>
		internal void SetPropValue(int propKey, object value)
		{
			int index = IndexOfKey(propKey);
			if (value == null)
				hashtable_.Remove(index);
			else
				setValue(index, value);
		}

		/// <summary>The effective value: own, inherited, else the default.</summary>
		internal object GetPropValue(int propKey, Scripting.IScriptContext context)
		{
			return value(IndexOfKey(propKey));
		}

		/// <summary>The own or inherited value, without the default.</summary>
		internal object GetPropValueNoDef(int propKey, Scripting.IScriptContext context)
		{
			return derivedStyleValue(IndexOfKey(propKey));
		}

		internal object GetDefaultPropValue(int propKey)
		{
			return defaultValue(IndexOfKey(propKey));
		}

		/// <summary>Takes away all the style's own values.</summary>
		internal void Clear()
		{
			hashtable_.Clear();
		}

		#region native serialization
		// Each own value is written as its key + 1 (0 ends the object), then the value through the property
		// serializer of its type; the parent links are references.
		private const int PidParent = 1000;
		private const int PidAmbientParent = 1001;

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			writer.WriteRefProp(PidParent, optionalValue(Index_Parent, null));
			writer.WriteRefProp(PidAmbientParent, optionalValue(Index_AmbientParent, null));
			if (Keys == null)
				return;
			for (int i = 0; i < Keys.Length; i++)
			{
				int index = Keys[i];
				object v = Values[i];
				if (index <= Index_Parents || v == null)
					continue;
				ObjectSerializerBase serializer = PropSerializer.For(v);
				writer.WriteInt(index - Index_SpacingLeft + 1);
				if (serializer != null)
					writer.WriteObject(v, serializer, false, false, true);
				else
					writer.WriteObject(v, false, true);
			}
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				switch (reader.PropId)
				{
					case PidParent:
						reader.ReadRef(delegate(object o) { setValue(Index_Parent, o); });
						break;
					case PidAmbientParent:
						reader.ReadRef(delegate(object o) { setValue(Index_AmbientParent, o); });
						break;
					default:
						setValue(IndexOfKey(reader.PropId - 1), reader.ReadObject(null));
						break;
				}
			}
		}

		/// <summary>Writes one property value of a given type (the document's type aliases name each one).</summary>
		internal abstract class PropSerializer : ObjectSerializerBase
		{
			internal static ObjectSerializerBase For(object v)
			{
				if (v is bool) return BoolPropSerializer.Instance;
				if (v is int) return IntPropSerializer.Instance;
				if (v is float) return FloatPropSerializer.Instance;
				if (v is string) return StringPropSerializer.Instance;
				if (v is Color) return ColorPropSerializer.Instance;
				if (v is LengthBase) return LengthBasePropSerializer.Instance;
				if (v is LineDef) return LineDefPropSerializer.Instance;
				if (v is Font) return FontPropSerializer.Instance;
				if (v is Brush) return BrushPropSerializer.Instance;
				if (v is DictionaryImageLink) return DictionaryImageLinkPropSerializer.Instance;
				if (v is C1HyperlinkTextAttrs) return C1HyperlinkTextAttrsPropSerializer.Instance;
				if (v is ImageAlignHorzEnum) return ImageAlignHorzEnumPropSerializer.Instance;
				if (v is ImageAlignVertEnum) return ImageAlignVertEnumPropSerializer.Instance;
				if (v is AlignHorzEnum) return AlignHorzEnumPropSerializer.Instance;
				if (v is AlignVertEnum) return AlignVertEnumPropSerializer.Instance;
				if (v is TextPositionEnum) return TextPositionEnumPropSerializer.Instance;
				if (v is FlowAlignEnum) return FlowAlignEnumPropSerializer.Instance;
				if (v is WordWrapMode) return WordWrapModePropSerializer.Instance;
				return null;
			}

			public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
			{
				o = Read(reader);
				reader.Serializer.AddRef(refId, o);
			}

			protected abstract object Read(C1ReaderBase reader);
		}

		internal class BoolPropSerializer : PropSerializer
		{
			public static readonly BoolPropSerializer Instance = new BoolPropSerializer();
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteBool((bool)o); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadBool(); }
		}

		internal class IntPropSerializer : PropSerializer
		{
			public static readonly IntPropSerializer Instance = new IntPropSerializer();
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteInt((int)o); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadInt(); }
		}

		internal class FloatPropSerializer : PropSerializer
		{
			public static readonly FloatPropSerializer Instance = new FloatPropSerializer();
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteFloat((float)o); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadFloat(); }
		}

		internal class StringPropSerializer : PropSerializer
		{
			public static readonly StringPropSerializer Instance = new StringPropSerializer();
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteString((string)o); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadString(); }
		}

		internal class ColorPropSerializer : PropSerializer
		{
			public static readonly ColorPropSerializer Instance = new ColorPropSerializer();
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteColor((Color)o); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadColor(); }
		}

		internal class LengthBasePropSerializer : PropSerializer
		{
			public static readonly LengthBasePropSerializer Instance = new LengthBasePropSerializer();
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteLength((LengthBase)o); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadLength(); }
		}

		/// <summary>The values that serialize themselves (line definitions, image links, hyperlink attributes).</summary>
		internal abstract class SelfPropSerializer : PropSerializer
		{
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteObject(o, false, true); }
			protected override object Read(C1ReaderBase reader) { return reader.ReadObject(null); }
		}

		internal class LineDefPropSerializer : SelfPropSerializer
		{
			public static readonly LineDefPropSerializer Instance = new LineDefPropSerializer();
		}

		internal class DictionaryImageLinkPropSerializer : SelfPropSerializer
		{
			public static readonly DictionaryImageLinkPropSerializer Instance = new DictionaryImageLinkPropSerializer();
		}

		internal class C1HyperlinkTextAttrsPropSerializer : SelfPropSerializer
		{
			public static readonly C1HyperlinkTextAttrsPropSerializer Instance = new C1HyperlinkTextAttrsPropSerializer();
		}

		/// <summary>Fonts and brushes go through the serializers registered for their types.</summary>
		internal class FontPropSerializer : SelfPropSerializer
		{
			public static readonly FontPropSerializer Instance = new FontPropSerializer();
		}

		internal class BrushPropSerializer : SelfPropSerializer
		{
			public static readonly BrushPropSerializer Instance = new BrushPropSerializer();
		}

		internal abstract class EnumPropSerializer : PropSerializer
		{
			public override void Serialize(C1WriterBase writer, object o, bool writeType) { writer.WriteEnum(Convert.ToInt64(o)); }
		}

		internal class ImageAlignHorzEnumPropSerializer : EnumPropSerializer
		{
			public static readonly ImageAlignHorzEnumPropSerializer Instance = new ImageAlignHorzEnumPropSerializer();
			protected override object Read(C1ReaderBase reader) { return (ImageAlignHorzEnum)reader.ReadEnum(); }
		}

		internal class ImageAlignVertEnumPropSerializer : EnumPropSerializer
		{
			public static readonly ImageAlignVertEnumPropSerializer Instance = new ImageAlignVertEnumPropSerializer();
			protected override object Read(C1ReaderBase reader) { return (ImageAlignVertEnum)reader.ReadEnum(); }
		}

		internal class AlignHorzEnumPropSerializer : EnumPropSerializer
		{
			public static readonly AlignHorzEnumPropSerializer Instance = new AlignHorzEnumPropSerializer();
			protected override object Read(C1ReaderBase reader) { return (AlignHorzEnum)reader.ReadEnum(); }
		}

		internal class AlignVertEnumPropSerializer : EnumPropSerializer
		{
			public static readonly AlignVertEnumPropSerializer Instance = new AlignVertEnumPropSerializer();
			protected override object Read(C1ReaderBase reader) { return (AlignVertEnum)reader.ReadEnum(); }
		}

		internal class TextPositionEnumPropSerializer : EnumPropSerializer
		{
			public static readonly TextPositionEnumPropSerializer Instance = new TextPositionEnumPropSerializer();
			protected override object Read(C1ReaderBase reader) { return (TextPositionEnum)reader.ReadEnum(); }
		}

		internal class FlowAlignEnumPropSerializer : EnumPropSerializer
		{
			public static readonly FlowAlignEnumPropSerializer Instance = new FlowAlignEnumPropSerializer();
			protected override object Read(C1ReaderBase reader) { return (FlowAlignEnum)reader.ReadEnum(); }
		}

		internal class WordWrapModePropSerializer : EnumPropSerializer
		{
			public static readonly WordWrapModePropSerializer Instance = new WordWrapModePropSerializer();
			protected override object Read(C1ReaderBase reader) { return (WordWrapMode)reader.ReadEnum(); }
		}
		#endregion
	}
}
