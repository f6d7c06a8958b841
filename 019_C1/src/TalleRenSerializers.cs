using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Util;
using C1.Util;
#if PRINT_CORE
using OwnedCollectionBase = C1.FenleVel.OwnedCollection;
using CodeRange = C1.FenleVel.C1FontSubSet.CodeRange;
#endif

/// <summary>
/// Writes the item count and then each string in order. On read the target collection is cleared
/// first, so loaded strings replace any existing ones rather than being added to them.
/// </summary>
internal class StringCollectionSerializer : SerializeContext
{
	public new static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		StringCollection strColl = (StringCollection)value;
		writer.WriteInt32(strColl.Count);
		for (int i = 0; i < strColl.Count; i++)
			writer.WriteString(strColl[i]);
	}

	/// <summary>
	/// A null target gets a new StringCollection. A non-null one is reused and emptied, and the
	/// result is then stored through the context.
	/// </summary>
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		if (value == null)
			value = new StringCollection();

		StringCollection strColl = (StringCollection)value;
		int count = reader.ReadInt32();
		strColl.Clear();
		for (int i = 0; i < count; i++)
			strColl.Add(reader.ReadString());
		reader.Context.SetPropValue(index, value);
	}
}

internal class VersionSerializer : SerializeContext
{
	public new static readonly VersionSerializer Instance = new VersionSerializer();

	/// <summary>
	/// Stores the version as its text form, so reading must parse it back with the Version string
	/// constructor.
	/// </summary>
	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		Version v = (Version)value;
		writer.WriteString(value.ToString());
	}

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		string ci = reader.ReadString();
		value = new Version(ci);
		reader.Context.SetPropValue(index, value);
	}
}

internal class FontSerializer : SerializeContext
{
	public new static readonly FontSerializer Instance = new FontSerializer();

	/// <summary>
	/// Converts the font to one string with the Font type converter under the invariant culture, so
	/// the text does not depend on the machine's regional settings.
	/// </summary>
	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		Font font = (Font)value;
		string val = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, font);
		writer.WriteString(val);
	}

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		value = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, reader.ReadString());
		reader.Context.SetPropValue(index, value);
	}
}

internal class SolidBrushSerializer : SerializeContext
{
	public new static readonly SolidBrushSerializer Instance = new SolidBrushSerializer();

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		SolidBrush brush = (SolidBrush)value;
		writer.WriteColor(brush.Color);
	}

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		SolidBrush sb = new SolidBrush(reader.ReadColor());
		value = sb;
		reader.Context.SetPropValue(index, value);
	}
}

internal class HatchBrushSerializer : SerializeContext
{
	public new static readonly HatchBrushSerializer Instance = new HatchBrushSerializer();

	/// <summary>
	/// The field order is background colour, foreground colour, then hatch style. Read must consume
	/// them in exactly that order.
	/// </summary>
	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		HatchBrush brush = (HatchBrush)value;
		writer.WriteColor(brush.BackgroundColor);
		writer.WriteColor(brush.ForegroundColor);
		writer.WriteLongValue((int)brush.HatchStyle);
	}

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		Color bcolor = reader.ReadColor();
		Color fcolor = reader.ReadColor();
		HatchStyle style = (HatchStyle)reader.ReadLongValue();
		// The HatchBrush constructor takes the foreground colour before the background colour,
		// which is the reverse of the order in the stream.
		value = new HatchBrush(style, fcolor, bcolor);
		reader.Context.SetPropValue(index, value);
	}
}

internal class BlendSerializer : SerializeContext
{
	public new static readonly BlendSerializer Instance = new BlendSerializer();

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		Blend blend = (Blend)value;
		writer.WriteSingleArray(blend.Factors);
		writer.WriteSingleArray(blend.Positions);
	}
	/// <summary>
	/// Allocates the Blend from the factor count and indexes positions with the same index, so the
	/// stored positions array must be at least as long as the factors array.
	/// </summary>
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		var factors = reader.ReadSingleArray();
		var positions = reader.ReadSingleArray();
		var blend = new Blend(factors.Length);
		for (var i = 0; i < factors.Length; i++)
		{
			blend.Factors[i] = factors[i];
			blend.Positions[i] = positions[i];
		}
		value = blend;
		reader.Context.SetPropValue(index, value);
	}
}

internal class ColorBlendSerializer : SerializeContext
{
	public new static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		ColorBlend blend = (ColorBlend)value;
		writer.WriteColorArray(blend.Colors);
		writer.WriteSingleArray(blend.Positions);
	}
	/// <summary>
	/// Same layout as the Blend reader: colours first, then positions. The positions array must
	/// have at least as many entries as the colours array.
	/// </summary>
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		var colors = reader.ReadColorArray();
		var positions = reader.ReadSingleArray();
		var blend = new ColorBlend(colors.Length);
		for (var i = 0; i < colors.Length; i++)
		{
			blend.Colors[i] = colors[i];
			blend.Positions[i] = positions[i];
		}
		value = blend;
		reader.Context.SetPropValue(index, value);
	}
}

internal class LinearGradientBrushSerializer : SerializeContext
{
	public new static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();

	/// <summary>
	/// Field order is transform, the two linear colours, rectangle, blend, gamma flag, optional
	/// interpolation colours, then wrap mode. Read depends on this order.
	/// </summary>
	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		LinearGradientBrush brush = (LinearGradientBrush)value;
		writer.WriteMatrix(brush.Transform);
		writer.WriteColorArray(brush.LinearColors);
		writer.WriteRectangleFValue(brush.Rectangle);
		writer.WriteObjectValue(brush.Blend, BlendSerializer.Instance, false, false, false);
		writer.WriteBoolean(brush.GammaCorrection);
		// Interpolation colours are written only when the brush has a blend configured. Otherwise
		// a null object is written, so the reader always finds a slot to read at this position.
		if (GraphicsUtils.IsBlendConfigured(brush) && brush.InterpolationColors != null)
			writer.WriteObjectValue(brush.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
		else
			writer.WriteObjectValue(null, false, false);

		writer.WriteLongValue((int)brush.WrapMode);
	}
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		// Reads back the transform written first, as raw matrix elements.
		float[] rectangle = reader.ReadMatrixElements();

		// trick to calculate the angle, LinearGradientBrush angle property must set
		double angle = GraphicsUtils.GetRadian(rectangle[1], rectangle[2], rectangle[3], rectangle[4], rectangle[5]) * 180 / Math.PI;

		Color[] colors = reader.ReadColorArray();
		// The rectangle comes next in the stream and is read inside the constructor call. Only the
		// first two colours are used.
		LinearGradientBrush brush = new LinearGradientBrush(reader.ReadRectangleF(), colors[0], colors[1], (float)angle, false);
		Blend blend = (Blend)reader.ReadObjectWithContext(null, BlendSerializer.Instance, null);
		if (blend != null)
			brush.Blend = blend;
		brush.GammaCorrection = reader.ReadFlag();

		// Read unconditionally, because the writer always fills this slot, even if only with null.
		ColorBlend colorBlend = (ColorBlend)reader.ReadObjectWithContext(null, ColorBlendSerializer.Instance, null);
		if (colorBlend != null)
			brush.InterpolationColors = colorBlend;

		brush.WrapMode = (WrapMode)reader.ReadLongValue();

		value = brush;
		reader.Context.SetPropValue(index, value);
	}
}

internal class PathGradientBrushSerializer : SerializeContext
{
	public new static readonly PathGradientBrushSerializer Instance = new PathGradientBrushSerializer();

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		PathGradientBrush brush = (PathGradientBrush)value;
		writer.WriteObjectValue(brush.Blend, BlendSerializer.Instance, false, false, false);
		writer.WriteColor(brush.CenterColor);
		writer.WritePointFValue(brush.CenterPoint);
		writer.WritePointFValue(brush.FocusScales);
		// If reading the interpolation colours throws, a null object is written in their place.
		// This keeps the slot present so the reader stays aligned.
		try
		{
			writer.WriteObjectValue(brush.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
		}
		catch
		{
			writer.WriteObjectValue(null, false, false);
		}

		writer.WriteRectangleFValue(brush.Rectangle);
		writer.WriteColorArray(brush.SurroundColors);
		writer.WriteMatrix(brush.Transform);

		writer.WriteLongValue((int)brush.WrapMode);
	}
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		// Starts from an empty point set and then applies every stored property.
		PathGradientBrush brush = new PathGradientBrush(new System.Drawing.PointF[] { });
		brush.Blend = (Blend)reader.ReadObjectWithContext(null, BlendSerializer.Instance, typeof(Blend));
		brush.CenterColor = reader.ReadColor();
		brush.CenterPoint = reader.ReadPointF();
		brush.FocusScales = reader.ReadPointF();
		var interpolateColor = (ColorBlend)reader.ReadObjectWithContext(null, ColorBlendSerializer.Instance, typeof(ColorBlend));
		if (interpolateColor != null)
			brush.InterpolationColors = interpolateColor;
		// The rectangle is read and discarded. It must still be consumed so the fields after it
		// are read from the right place.
		reader.ReadRectangleF();
		brush.SurroundColors = reader.ReadColorArray();
		brush.Transform = reader.ReadMatrix();
		brush.WrapMode = (WrapMode)reader.ReadLongValue();

		value = brush;
		reader.Context.SetPropValue(index, value);
	}
}

internal class TextureBrushSerializer : SerializeContext
{
	public new static readonly TextureBrushSerializer Instance = new TextureBrushSerializer();

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		TextureBrush brush = (TextureBrush)value;
		// The image comes first because the brush can only be constructed from it. The transform
		// and wrap mode are applied afterwards.
		writer.WriteImage(brush.Image);
		writer.WriteMatrix(brush.Transform);
		writer.WriteLongValue((int)brush.WrapMode);
	}
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		TextureBrush brush = new TextureBrush(reader.ReadImage());
		brush.Transform = reader.ReadMatrix();
		brush.WrapMode = (WrapMode)reader.ReadLongValue();

		value = brush;
		reader.Context.SetPropValue(index, value);
	}
}

/// <summary>
/// Writes the list object itself, then its count and its items. Subclasses change only the three
/// flags below.
/// </summary>
internal class ListSerializer : SerializeContext
{
	public new static readonly ListSerializer Instance = new ListSerializer();

	protected virtual bool ItemTypeRequired { get { return true; } }
	/// <summary>
	/// When true, items are written as references and read back with ReadItems instead of as full
	/// object values.
	/// </summary>
	protected virtual bool ItemsInline { get { return false; } }
	protected virtual bool ItemsAsObjects { get { return true; } }

	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		IList list = (IList)value;
		writer.WriteObject(value, forceNoReference);
		writer.WriteInt32(list.Count);

		if (this.ItemsInline)
		{
			for (int i = 0; i < list.Count; i++)
				writer.WriteReference(list[i]);
		}
		else
		{
			for (int i = 0; i < list.Count; i++)
				writer.WriteObjectValue(list[i], this.ItemTypeRequired, this.ItemsAsObjects);
		}
	}

	/// <summary>
	/// Reuses an existing target when the context says it is not new. In that case ReplaceValue and
	/// EndReplaceValue must bracket the whole read.
	/// </summary>
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		string type;
		int version;
		reader.ReadStringAndInt32(out type, out version);
		bool isNew;
		reader.Context.GetNewInstance(type, version, t, ref value, out isNew);
		if (!isNew)
			reader.Context.ReplaceValue(value);

		IList list = (IList)value;
		// The list is cleared before it is registered as the property value and before items are
		// added, so loaded items replace any old contents.
		list.Clear();
		reader.Context.SetPropValue(index, value);
		int count = reader.ReadInt32();

		if (this.ItemsInline)
		{
			for (int i = 0; i < count; i++)
				reader.ReadItems(list);
		}
		else
		{
			for (int i = 0; i < count; i++)
				list.Add(reader.ReadObjectWithContext(null, null, null));
		}
		
		if (!isNew)
			reader.Context.EndReplaceValue();
	}
}

internal class InlineListSerializer : ListSerializer
{
	public new static readonly InlineListSerializer Instance = new InlineListSerializer();

	protected override bool ItemTypeRequired { get { return false; } }

	protected override bool ItemsInline { get { return true; } }
}

internal class PlainListSerializer : ListSerializer
{
	public new static readonly PlainListSerializer Instance = new PlainListSerializer();

	protected override bool ItemTypeRequired { get { return false; } }

	protected override bool ItemsInline { get { return false; } }
}

/// <summary>
/// Same read sequence as the base class, but non-inline items are appended with AddItem. This skips
/// FastList's sorted insert and duplicate check, so the stored order is kept as written.
/// </summary>
internal class FastListSerializer : ListSerializer
{
	public new static readonly FastListSerializer Instance = new FastListSerializer();

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		string type;
		int version;
		reader.ReadStringAndInt32(out type, out version);
		bool isNew;
		reader.Context.GetNewInstance(type, version, t, ref value, out isNew);
		if (!isNew)
			reader.Context.ReplaceValue(value);

		FastList list = (FastList)value;
		list.Clear();
		reader.Context.SetPropValue(index, value);
		int count = reader.ReadInt32();

		if (this.ItemsInline)
		{
			for (int i = 0; i < count; i++)
				reader.ReadItems((IList)list);
		}
		else
		{
			for (int i = 0; i < count; i++)
				list.AddItem(reader.ReadObjectWithContext(null, null, null));
		}

		if (!isNew)
			reader.Context.EndReplaceValue();
	}
}

internal class OwnedCollectionSerializer : ListSerializer
{
	public new static readonly OwnedCollectionSerializer Instance = new OwnedCollectionSerializer();

	/// <summary>
	/// Same read sequence as the base class, but the report is set as the owner before the
	/// collection is cleared and filled.
	/// </summary>
	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		string type;
		int version;
		reader.ReadStringAndInt32(out type, out version);
		bool isNew;
		reader.Context.GetNewInstance(type, version, t, ref value, out isNew);
		if (!isNew)
			reader.Context.ReplaceValue(value);

		OwnedCollectionBase list = (OwnedCollectionBase)value;
		// The owner is set before any items are added, so the added items see an owned collection.
		list.Owner = reader.Context.TalleRen;
		list.Clear();
		reader.Context.SetPropValue(index, value);
		int count = reader.ReadInt32();

		if (this.ItemsInline)
		{
			for (int i = 0; i < count; i++)
				reader.ReadItems((IList)list);
		}
		else
		{
			// Uses AddToInnerList, which appends straight to the inner storage.
			for (int i = 0; i < count; i++)
				list.AddToInnerList(reader.ReadObjectWithContext(null, null, null));
		}

		if (!isNew)
			reader.Context.EndReplaceValue();

	}
}

internal class InlineOwnedCollectionSerializer : OwnedCollectionSerializer
{
	public new static readonly InlineOwnedCollectionSerializer Instance = new InlineOwnedCollectionSerializer();

	protected override bool ItemTypeRequired { get { return false; } }

	protected override bool ItemsInline { get { return true; } }
}

internal class PlainOwnedCollectionSerializer : OwnedCollectionSerializer
{
	public new static readonly PlainOwnedCollectionSerializer Instance = new PlainOwnedCollectionSerializer();

	protected override bool ItemTypeRequired { get { return false; } }

	protected override bool ItemsInline { get { return false; } }
}


internal class CodeRangeSerializer : SerializeContext
{
	public new static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();

	/// <summary>
	/// Each bound is written as an unsigned 16-bit value. Values above 65535 would be truncated by
	/// the cast.
	/// </summary>
	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		CodeRange range = (CodeRange)value;
		writer.WriteUInt16((ushort)range.First);
		writer.WriteUInt16((ushort)range.Last);
	}

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		value = new CodeRange(reader.ReadUInt16(), reader.ReadUInt16());
		reader.Context.SetPropValue(index, value);
	}
}

internal class PrintDocumentSerializer : SerializeContext
{
	public new static readonly PrintDocumentSerializer Instance = new PrintDocumentSerializer();

	/// <summary>
	/// Layout is the page count, then for each page its fragment count followed by the fragments.
	/// </summary>
	public override void Write(NativeWriter writer, object value, bool forceNoReference)
	{
		C1PrintDocument doc = (C1PrintDocument)value;
		writer.WriteInt32(doc.Pages.Count);
		foreach (C1Page page in (IEnumerable)doc.Pages)
		{
			writer.WriteInt32(page.Fragments.Count);
			foreach (RenderFragment fragment in page.Fragments)
				writer.WriteObjectValue(fragment, true, true);
		}
	}

	/// <summary>
	/// Adds the fragment to its render object's fragment list, then does the same for all
	/// descendants, depth first.
	/// </summary>
	private void Refragment(RenderFragment fragment)
	{
		fragment.RenderObject.Fragments.AddToInnerList(fragment);
		if (fragment.HasChildren)
		{
			foreach (RenderFragment tf in fragment.Children)
				Refragment(tf);
		}
	}

	public override void Read(NativeReader reader, Type t, int index, ref object value)
	{
		C1PrintDocument doc = (C1PrintDocument)value;
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			int countj = reader.ReadInt32();
			for (int j = 0; j < countj; j++)
			{
				RenderFragment fragment = (RenderFragment)reader.ReadObjectWithContext(null, null, null);
				// Each fragment is added to its own page and to its render object, along with all
				// of its children.
				fragment.Page.Fragments.AddToInnerList(fragment);

				// special because we can not get the root fragment, and also 
				// the child fragments have to be added to their render objects
				Refragment(fragment);
			}
		}
	}
}
