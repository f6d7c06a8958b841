namespace App.Serialization
    {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    /// <summary>
    /// Serializes<see cref="T:System.Collections.Specialized.StringCollection"/> instances.
    /// </summary>
    internal class StringCollectionSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var list = (StringCollection)value;

            writer.SetContext(list.Count);
            for (int i = 0; i < list.Count; i++)
                {
                writer.SetContext(list[i]);
                }
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            if (result == null)
                {
                result = new StringCollection();
                }
            var list = (StringCollection)result;
            int count = reader.ReadInt();
            list.Clear();
            for (int i = 0; i < count; i++)
                {
                list.Add(reader.ReadString());
                }
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Serializes <see cref="T:System.Version"/> instances.
    /// </summary>
    internal class VersionSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var version = (Version)value;

            writer.SetContext(value.ToString());
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            string str = reader.ReadString();
            result = new Version(str);
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly VersionSerializer Instance = new VersionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Serializes <see cref="T:System.Drawing.SolidBrush"/> instances.
    /// </summary>
    internal class SolidBrushSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var brush = (SolidBrush)value;

            writer.SetContext(brush.Color);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            result = new SolidBrush(reader.ReadColor());
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly SolidBrushSerializer Instance = new SolidBrushSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Serializes <see cref="T:System.Drawing.Drawing2D.HatchBrush"/> instances.
    /// </summary>
    internal class HatchBrushSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var brush = (HatchBrush)value;

            writer.SetContext(brush.BackgroundColor);
            writer.SetContext(brush.ForegroundColor);
            writer.SetContext((long)brush.HatchStyle);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            Color color1 = reader.ReadColor();
            Color color2 = reader.ReadColor();
            HatchStyle hatchStyle = (HatchStyle)(int)reader.ReadInt64Value();

            result = new HatchBrush(hatchStyle, color2, color1);
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly HatchBrushSerializer Instance = new HatchBrushSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Provides converter for <see cref="T:System.Drawing.Drawing2D.Blend"/> instances.
    /// </summary>
    internal class BlendSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var blend = (Blend)value;

            writer.SetContext(blend.Factors);
            writer.SetContext(blend.Positions);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            float[] factors = reader.ReadFloatArray();
            float[] positions = reader.ReadFloatArray();

            Blend blend = new Blend(factors.Length);
            for (int i = 0; i < factors.Length; i++)
                {
                blend.Factors[i] = factors[i];
                blend.Positions[i] = positions[i];
                }
            result = blend;
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly BlendSerializer Instance = new BlendSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Provides converter for <see cref="T:System.Drawing.Drawing2D.ColorBlend"/> instances.
    /// </summary>
    internal class ColorBlendSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var blend = (ColorBlend)value;

            writer.SetContext(blend.Colors);
            writer.SetContext(blend.Positions);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            Color[] colors = reader.ReadColorArray();
            float[] positions = reader.ReadFloatArray();

            ColorBlend blend = new ColorBlend(colors.Length);
            for (int i = 0; i < colors.Length; i++)
                {
                blend.Colors[i] = colors[i];
                blend.Positions[i] = positions[i];
                }
            result = blend;
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Reporting.Serialization;

    /// <summary>
    /// Serializes <see cref="T:System.Drawing.Drawing2D.LinearGradientBrush"/> instances.
    /// </summary>
    internal class LinearGradientBrushSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var brush = (LinearGradientBrush)value;

            writer.SetContext(brush.Transform);
            writer.SetContext(brush.LinearColors);
            writer.SetContext(brush.Rectangle);
            writer.WriteVisited(brush.Blend, BlendSerializer.Instance, false, false, false);
            writer.SetContext(brush.GammaCorrection);
            if (BrushUtil.CanGetInterpolationColors(brush) && brush.InterpolationColors != null)
                {
                writer.WriteVisited(brush.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
                }
            else
                {
                writer.WriteSerializable(null, false, false);
                }
            writer.SetContext((long)brush.WrapMode);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            float[] linearValues = reader.ReadMatrixValues();
            double angle = BrushUtil.GetAngle(linearValues[1], linearValues[2], linearValues[3], linearValues[4],
                linearValues[5]) * 180 / Math.PI;
            Color[] colors = reader.ReadColorArray();
            LinearGradientBrush brush = new LinearGradientBrush(
                reader.ReadRectangleF(),
                colors[0],
                colors[1],
                (float)angle,
                false);
            Blend blend = (Blend)reader.ReadTypedObject(null, BlendSerializer.Instance, null);
            if (blend != null)
                {
                brush.Blend = blend;
                }
            brush.GammaCorrection = reader.ReadFlag();
            ColorBlend color_blend = (ColorBlend)reader.ReadTypedObject(null, ColorBlendSerializer.Instance, null);
            if (color_blend != null)
                {
                brush.InterpolationColors = color_blend;
                }
            brush.WrapMode = (WrapMode)(int)reader.ReadInt64Value();
            result = brush;
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Serializes <see cref="T:System.Drawing.Drawing2D.PathGradientBrush"/> instances.
    /// </summary>
    internal class PathGradientBrushSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var brush = (PathGradientBrush)value;

            writer.WriteVisited(brush.Blend, BlendSerializer.Instance, false, false, false);
            writer.SetContext(brush.CenterColor);
            writer.SetContext(brush.CenterPoint);
            writer.SetContext(brush.FocusScales);
            try
                {
                writer.WriteVisited(brush.InterpolationColors, ColorBlendSerializer.Instance, false, false, false);
                }
            catch
                {
                writer.WriteSerializable(null, false, false);
                }
            writer.SetContext(brush.Rectangle);
            writer.SetContext(brush.SurroundColors);
            writer.SetContext(brush.Transform);
            writer.SetContext((long)brush.WrapMode);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            PathGradientBrush brush = new PathGradientBrush(new PointF[0]);

            brush.Blend = (Blend)reader.ReadTypedObject(null, ColorBlendSerializer.Instance, typeof(Blend));
            brush.CenterColor = reader.ReadColor();
            brush.CenterPoint = reader.ReadPointF();
            brush.FocusScales = reader.ReadPointF();
            ColorBlend color_blend = (ColorBlend)reader.ReadTypedObject(null, ColorBlendSerializer.Instance, typeof(ColorBlend));
            if (color_blend != null)
                {
                brush.InterpolationColors = color_blend;
                }
            brush.SurroundColors = reader.ReadColorArray();
            brush.Transform = reader.ReadMatrix();
            brush.WrapMode = (WrapMode)(int)reader.ReadInt64Value();
            result = brush;
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly PathGradientBrushSerializer Instance = new PathGradientBrushSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Serializes <see cref="T:System.Drawing.TextureBrush"/> instances.
    /// </summary>
    internal class LineSpec : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            TextureBrush brush = (TextureBrush)value;
            writer.SetContext(brush.Image);
            writer.SetContext(brush.Transform);
            writer.SetContext((long)brush.WrapMode);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            TextureBrush brush = new TextureBrush(reader.ReadImage());
            brush.Transform = reader.ReadMatrix();
            brush.WrapMode = (WrapMode)(int)reader.ReadInt64Value();

            result = brush;
            reader.GetContext().RegisterObject(index, result);
            }

        [App.Attributes.Singleton]
        public static readonly LineSpec Instance = new LineSpec();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Serializes <see cref="T:System.Collections.IList"/> objects.
    /// </summary>
    internal class CollectionSerializer : ValueVisitor
        {
        [SpecialName]
        protected virtual bool WriteItemType()
            {
            return true;
            }

        [SpecialName]
        protected virtual bool WriteItemsInline()
            {
            return false;
            }

        [SpecialName]
        protected virtual bool WriteItemMetadata()
            {
            return true;
            }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var list = (IList)value;
            writer.WriteObject(value, content);
            writer.SetContext(list.Count);
            if (this.WriteItemsInline())
                {
                for (int i = 0; i < list.Count; i++)
                    {
                    writer.SetContext(list[i]);
                    }
                }
            else
                {
                for (int i = 0; i < list.Count; i++)
                    {
                    writer.WriteObjectFlags(list[i], this.WriteItemType(), this.WriteItemMetadata());
                    }
                }
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            string typeName;
            int typeIndex;

            reader.ReadNameAndLength(out typeName, out typeIndex);
            bool has_parent;
            reader.GetContext().ResolveObject(typeName, typeIndex, type, ref result, out has_parent);
            if (!has_parent)
                {
                reader.GetContext().PushOwner(result);
                }
            IList list = (IList)result;
            list.Clear();
            reader.GetContext().RegisterObject(index, result);
            int count = reader.ReadInt();
            if (this.WriteItemsInline())
                {
                for (int i = 0; i < count; i++)
                    {
                    reader.ReadList(list);
                    }
                }
            else
                {
                for (int i = 0; i < count; i++)
                    {
                    list.Add(reader.ReadTypedObject(null, null, null));
                    }
                }
            if (!has_parent)
                {
                reader.GetContext().PopOwner();
                }
            }

        [App.Attributes.Singleton]
        public static readonly CollectionSerializer Instance = new CollectionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Serializes <see cref="T:System.Collections.IList"/> objects, writing the items inline.
    /// </summary>
    internal class InlineCollectionSerializer : CollectionSerializer
        {
        [SpecialName]
        protected override bool WriteItemType()
            {
            return false;
            }

        [SpecialName]
        protected override bool WriteItemsInline()
            {
            return true;
            }

        [App.Attributes.Singleton]
        public static new readonly InlineCollectionSerializer Instance = new InlineCollectionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Serializes <see cref="T:System.Collections.IList"/> objects without writing item types.
    /// </summary>
    internal class ColorStop : CollectionSerializer
        {
        [SpecialName]
        protected override bool WriteItemType()
            {
            return false;
            }

        [SpecialName]
        protected override bool WriteItemsInline()
            {
            return false;
            }

        [App.Attributes.Singleton]
        public static new readonly ColorStop Instance = new ColorStop();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Collections;
    using C1.FenleVelClient.Util;

    /// <summary>
    /// <see cref="T:System.Collections.IList"/> serializer for FastList collections.
    /// </summary>
    internal class FastListSerializer : CollectionSerializer
        {
        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            string typeName;
            int typeIndex;

            reader.ReadNameAndLength(out typeName, out typeIndex);
            bool has_parent;
            reader.GetContext().ResolveObject(typeName, typeIndex, type, ref result, out has_parent);
            if (!has_parent)
                {
                reader.GetContext().PushOwner(result);
                }
            FastList list = (FastList)result;
            list.ClearItems();
            reader.GetContext().RegisterObject(index, result);
            int count = reader.ReadInt();
            if (this.WriteItemsInline())
                {
                for (int i = 0; i < count; i++)
                    {
                    reader.ReadList(list);
                    }
                }
            else
                {
                for (int i = 0; i < count; i++)
                    {
                    list.AddItem(reader.ReadTypedObject(null, null, null));
                    }
                }
            if (!has_parent)
                {
                reader.GetContext().PopOwner();
                }
            }

        [App.Attributes.Singleton]
        public static new readonly FastListSerializer Instance = new FastListSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using System.Collections;
    using C1.FenleVelClient;

    /// <summary>
    /// <see cref="T:System.Collections.IList"/> serializer. The collections must derive from
    /// OwnedCollectionBase.
    /// </summary>
    internal class OwnedCollectionSerializer : CollectionSerializer
        {
        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            string typeName;
            int typeIndex;

            reader.ReadNameAndLength(out typeName, out typeIndex);
            bool has_parent;
            reader.GetContext().ResolveObject(typeName, typeIndex, type, ref result, out has_parent);
            if (!has_parent)
                {
                reader.GetContext().PushOwner(result);
                }
            OwnedCollectionBase list = (OwnedCollectionBase)result;
            list.Owner = reader.GetContext().GetOwner();
            list.Clear();
            reader.GetContext().RegisterObject(index, result);
            int count = reader.ReadInt();
            if (this.WriteItemsInline())
                {
                for (int i = 0; i < count; i++)
                    {
                    reader.ReadList(list);
                    }
                }
            else
                {
                for (int i = 0; i < count; i++)
                    {
                    list.AppendItem(reader.ReadTypedObject(null, null, null));
                    }
                }
            if (!has_parent)
                {
                reader.GetContext().PopOwner();
                }
            }

        [App.Attributes.Singleton]
        public static new readonly OwnedCollectionSerializer Instance = new OwnedCollectionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using C1.FenleVelClient;

    /// <summary>
    /// Serializer for OwnedCollectionBase collections which writes the items inline.
    /// </summary>
    internal class InlineOwnedCollectionSerializer : OwnedCollectionSerializer
        {
        protected override bool WriteItemType()
            {
            return false;
            }

        protected override bool WriteItemsInline()
            {
            return true;
            }

        [App.Attributes.Singleton]
        public static new readonly InlineOwnedCollectionSerializer Instance = new InlineOwnedCollectionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using C1.FenleVelClient;

    /// <summary>
    /// Serializer used for the OwnedCollectionBase collections without writing item types.
    /// </summary>
    internal class PlainOwnedCollectionSerializer : OwnedCollectionSerializer
        {
        protected override bool WriteItemType()
            {
            return false;
            }

        protected override bool WriteItemsInline()
            {
            return false;
            }

        [App.Attributes.Singleton]
        public static new readonly PlainOwnedCollectionSerializer Instance = new PlainOwnedCollectionSerializer();
        }
    }
namespace App.Serialization
    {
    using System;
    using C1.Util;

    /// <summary>
    /// Provides converter for <see cref="T:C1.Util.CodeRange"/> instances.
    /// </summary>
    internal class CodeRangeSerializer : ValueVisitor
        {
        /// <summary>
        /// Serializes an object.
        /// </summary>
        /// <param name="writer"><see cref="ObjectWriter"/> to use for serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override void VisitWriter(ObjectWriter writer, object value, bool content)
            {
            var v = (CodeRange)value;
            writer.SetContext(v.FirstCode);
            writer.SetContext(v.LastCode);
            }

        /// <summary>
        /// Deserializes an object.
        /// </summary>
        /// <param name="reader">Reader to read data from.</param>
        /// <param name="type">Object data type.</param>
        /// <param name="index">Object index.</param>
        /// <param name="result">Previously created object (or null); receives the deserialized object.</param>
        public override void VisitValue(ReaderBase reader, Type type, int index, ref object result)
            {
            var cr = result as CodeRange;
            if (cr == null)
                {
                cr = new CodeRange();
                result = cr;
                }
            cr.FirstCode = reader.ReadUShort();
            cr.LastCode = reader.ReadUShort();
            }

        [App.Attributes.Singleton]
        public static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();
        }
    }
