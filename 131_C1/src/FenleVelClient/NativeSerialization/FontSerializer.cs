using System;
using System.Drawing;

namespace C1.FenleVelClient.NativeSerialization
{
  /// <summary>
  /// Serializer for Font object.
  /// </summary>
  internal class FontSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly FontSerializer Instance = new FontSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      Font font = (Font)o;
      // The invariant culture keeps the text the same on every machine, for example "Arial,
      // 8.25pt" rather than a comma decimal separator under some locales.
      string str = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, font);
      writer.WriteString(str);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      o = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, reader.ReadString());
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for SolidBrush; only the colour is stored.
  /// </summary>
  internal class SolidBrushSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly SolidBrushSerializer Instance = new SolidBrushSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      SolidBrush sb = (SolidBrush)o;
      writer.WriteColor(sb.Color);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      o = new SolidBrush(reader.ReadColor());
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for HatchBrush. The stream order is background colour, foreground colour, hatch
  /// style, and Deserialize must read in that order.
  /// </summary>
  internal class HatchBrushSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly HatchBrushSerializer Instance = new HatchBrushSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      System.Drawing.Drawing2D.HatchBrush hb = (System.Drawing.Drawing2D.HatchBrush)o;
      writer.WriteColor(hb.BackgroundColor);
      writer.WriteColor(hb.ForegroundColor);
      writer.WriteEnum((int)hb.HatchStyle);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      Color backColor = reader.ReadColor();
      Color foreColor = reader.ReadColor();
      System.Drawing.Drawing2D.HatchStyle hatchStyle = (System.Drawing.Drawing2D.HatchStyle)(int)reader.ReadEnum();
      // The constructor takes style, foreground, background, while the stream holds background
      // first, so mixing up the two locals above swaps the colours.
      o = new System.Drawing.Drawing2D.HatchBrush(hatchStyle, foreColor, backColor);
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for Blend; factors are written first, then positions, each as a float array.
  /// </summary>
  internal class BlendSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly BlendSerializer Instance = new BlendSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      System.Drawing.Drawing2D.Blend blend = (System.Drawing.Drawing2D.Blend)o;
      writer.WriteFloatArray(blend.Factors);
      writer.WriteFloatArray(blend.Positions);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      float[] fc = reader.ReadFloatArray();
      float[] pos = reader.ReadFloatArray();
      // Blend(count) allocates both arrays with fc.Length entries. pos must hold at least that
      // many values or the loop throws; Serialize writes both arrays from the same Blend.
      System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(fc.Length);
      for (int i = 0; i < fc.Length; i++)
      {
        blend.Factors[i] = fc[i];
        blend.Positions[i] = pos[i];
      }
      o = blend;
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for ColorBlend; colours first, then positions.
  /// </summary>
  internal class ColorBlendSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      System.Drawing.Drawing2D.ColorBlend cb = (System.Drawing.Drawing2D.ColorBlend)o;
      writer.WriteColorArray(cb.Colors);
      writer.WriteFloatArray(cb.Positions);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      Color[] colors = reader.ReadColorArray();
      float[] pos = reader.ReadFloatArray();
      // The loop is sized by colors.Length, so pos must hold at least that many entries.
      System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend(colors.Length);
      for (int i = 0; i < colors.Length; i++)
      {
        cb.Colors[i] = colors[i];
        cb.Positions[i] = pos[i];
      }
      o = cb;
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for LinearGradientBrush. Stream order: transform, end colours, rectangle, blend,
  /// gamma flag, interpolation colours or null, wrap mode. Deserialize reads the same order.
  /// </summary>
  internal class LinearGradientBrushSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      System.Drawing.Drawing2D.LinearGradientBrush lgb = (System.Drawing.Drawing2D.LinearGradientBrush)o;
      writer.WriteMatrix(lgb.Transform);
      writer.WriteColorArray(lgb.LinearColors);
      writer.WriteRectangleF(lgb.Rectangle);
      writer.WriteObject(lgb.Blend, BlendSerializer.Instance, false, false, false);
      writer.WriteBool(lgb.GammaCorrection);
      // When the brush has no interpolation colours, a null object is written in the same slot, so
      // the reader still finds one object here and gets null back.
      if (GraphicsUtils.IsLinearGradientBrushHasInterpolationColors(lgb) && lgb.InterpolationColors != null)
        writer.WriteObject(lgb.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
      else
        writer.WriteObject(null, false, false);
      writer.WriteEnum((int)lgb.WrapMode);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      double angl;
      System.Drawing.Drawing2D.Blend blend;
      System.Drawing.Drawing2D.ColorBlend icblend;

      float[] matrix = reader.ReadMatrix();

      // Elements 1 to 5 of the stored matrix give the rotation in radians, which is then turned
      // into degrees for the constructor; for example π/2 becomes 90. The matrix is used only for
      // this angle and is not assigned to Transform.
      angl = GraphicsUtils.GetAngleFromTransformMatrix(matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
      angl = angl * 180 / Math.PI;

      // Only the first two colours are used; LinearColors always holds the start and end colour.
      Color[] clrs = reader.ReadColorArray();

      // The rectangle is read here as the first argument, after the colours, which matches the
      // write order. The final false makes the angle not scale with the rectangle.
      System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
        reader.ReadRectangleF(),
        clrs[0],
        clrs[1],
        (float)angl, false);

      // A null blend keeps the blend the constructor set up.
      blend = (System.Drawing.Drawing2D.Blend)reader.ReadObject(null, BlendSerializer.Instance, null);
      if (blend != null)
        lgb.Blend = blend;

      lgb.GammaCorrection = reader.ReadBool();
      // Null here matches the null Serialize writes when the brush had no interpolation colours.
      icblend = (System.Drawing.Drawing2D.ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance, null);
      if (icblend != null)
        lgb.InterpolationColors = icblend;

      lgb.WrapMode = (System.Drawing.Drawing2D.WrapMode)(int)reader.ReadEnum();

      o = lgb;
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for PathGradientBrush. Stream order: blend, centre colour, centre point, focus
  /// scales, interpolation colours or null, rectangle, surround colours, transform, wrap mode.
  /// </summary>
  internal class PathGradientBrushSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly PathGradientBrushSerializer Instance = new PathGradientBrushSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      System.Drawing.Drawing2D.PathGradientBrush pgb = (System.Drawing.Drawing2D.PathGradientBrush)o;
      writer.WriteObject(pgb.Blend, BlendSerializer.Instance, false, false, false);
      writer.WriteColor(pgb.CenterColor);
      writer.WritePointF(pgb.CenterPoint);
      writer.WritePointF(pgb.FocusScales);
      // If reading InterpolationColors throws, a null is written instead, so the slot still holds
      // exactly one object for the reader.
      try
      {
        writer.WriteObject(pgb.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
      }
      catch
      {
        writer.WriteObject(null, false, false);
      }
      writer.WriteRectangleF(pgb.Rectangle);
      writer.WriteColorArray(pgb.SurroundColors);
      writer.WriteMatrix(pgb.Transform);
      writer.WriteEnum((int)pgb.WrapMode);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      // Created from an empty point array; all stored settings are then assigned in stream order.
      System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(new PointF[] { });
      pgb.Blend = (System.Drawing.Drawing2D.Blend)reader.ReadObject(null, BlendSerializer.Instance, typeof(System.Drawing.Drawing2D.Blend));
      pgb.CenterColor = reader.ReadColor();
      pgb.CenterPoint = reader.ReadPointF();
      pgb.FocusScales = reader.ReadPointF();
      System.Drawing.Drawing2D.ColorBlend icblend = (System.Drawing.Drawing2D.ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance, typeof(System.Drawing.Drawing2D.ColorBlend));
      if (icblend != null)
        pgb.InterpolationColors = icblend;
      // The rectangle is read-only on the brush; it is read only to keep the stream in step.
      reader.ReadRectangleF();
      pgb.SurroundColors = reader.ReadColorArray();
      pgb.Transform = reader.ReadMatrixObject();
      pgb.WrapMode = (System.Drawing.Drawing2D.WrapMode)(int)reader.ReadEnum();
      o = pgb;
      reader.Serializer.AddRef(refId, o);
    }
  }

  /// <summary>
  /// Serializer for TextureBrush; image, then transform, then wrap mode.
  /// </summary>
  internal class TextureBrushSerializer : ObjectSerializerBase
  {
    #region singleton

    /// <summary>
    /// Gets static instance of the serializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly TextureBrushSerializer Instance = new TextureBrushSerializer();

    #endregion

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      System.Drawing.TextureBrush tb = (System.Drawing.TextureBrush)o;
      writer.WriteImage(tb.Image);
      writer.WriteMatrix(tb.Transform);
      writer.WriteEnum((int)tb.WrapMode);
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      // The image comes first in the stream and is needed by the constructor, so it is read before
      // the other settings.
      System.Drawing.TextureBrush tb = new System.Drawing.TextureBrush(reader.ReadImage());
      tb.Transform = reader.ReadMatrixObject();
      tb.WrapMode = (System.Drawing.Drawing2D.WrapMode)(int)reader.ReadEnum();
      o = tb;
      reader.Serializer.AddRef(refId, o);
    }
  }

}
