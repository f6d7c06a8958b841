// In no part of this engine (103/131's ListItemsNoReferencedSerializer is the classic engine's, in
// C1.FenleVelClient.NativeSerialization): the object and list properties of the C1WriterBase/C1ReaderBase form,
// written from their caller (155's report field, RenderFieldOw: its tab positions and its picture, a file name or
// expression text or an image). A value is written in place, as a tag of its kind and its data, inside one byte
// array property (WriteByteArrayProp); this form keeps no table of shared objects, so an object that could be
// referenced is written where it stands too. The kinds those callers hold: text, image (as PNG), tab position.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace C1.FenleVel.NativeSerialization
{
    /// <summary>Writes a list's items one after the other, each in place (no item is a reference to an object
    /// written elsewhere), and reads them back into a list.</summary>
    internal class ListItemsNoReferencedSerializer
    {
        public static readonly ListItemsNoReferencedSerializer Instance = new ListItemsNoReferencedSerializer();

        internal byte[] WriteItems(ICollection items)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new BinaryWriter(stream, Encoding.UTF8))
                {
                    w.Write(items.Count);
                    foreach (object item in items)
                        C1WriterObjects.WriteValue(w, item);
                }
                return stream.ToArray();
            }
        }

        internal void ReadItems(IList target, byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                    target.Add(C1WriterObjects.ReadValue(r));
            }
        }
    }

    internal static class C1WriterObjects
    {
        private const byte c_Null = 0;
        private const byte c_String = 1;
        private const byte c_Image = 2;
        private const byte c_TabPosition = 3;

        /// <summary>A list's items through <paramref name="serializer"/>; a null or empty list is not written.</summary>
        public static void WriteListPropIfNotEmpty(this C1WriterBase writer, int propId, ICollection list, ListItemsNoReferencedSerializer serializer, bool canBeReferenced)
        {
            if (list == null || list.Count == 0)
                return;
            writer.WriteByteArrayProp(propId, serializer.WriteItems(list));
        }

        /// <summary>An object with its kind; a null one is not written.</summary>
        public static void WriteObjectPropIfNotNull(this C1WriterBase writer, int propId, object value, bool canBeReferenced, bool writeType)
        {
            if (value == null)
                return;
            using (var stream = new MemoryStream())
            {
                using (var w = new BinaryWriter(stream, Encoding.UTF8))
                    WriteValue(w, value);
                writer.WriteByteArrayProp(propId, stream.ToArray());
            }
        }

        /// <summary>The object the current property holds.</summary>
        public static object ReadObject(this C1ReaderBase reader)
        {
            using (var r = new BinaryReader(new MemoryStream(reader.ReadByteArray()), Encoding.UTF8))
                return ReadValue(r);
        }

        /// <summary>The list the current property holds, read into <paramref name="list"/> (emptied first) or, when
        /// there is none, into a new list of <paramref name="listType"/>.</summary>
        public static object ReadObject(this C1ReaderBase reader, object list, ListItemsNoReferencedSerializer serializer, Type listType)
        {
            IList target = list as IList ?? (IList)Activator.CreateInstance(listType);
            target.Clear();
            serializer.ReadItems(target, reader.ReadByteArray());
            return target;
        }

        internal static void WriteValue(BinaryWriter w, object value)
        {
            if (value == null)
            {
                w.Write(c_Null);
            }
            else if (value is string)
            {
                w.Write(c_String);
                w.Write((string)value);
            }
            else if (value is Image)
            {
                byte[] data;
                using (var stream = new MemoryStream())
                {
                    ((Image)value).Save(stream, ImageFormat.Png);
                    data = stream.ToArray();
                }
                w.Write(c_Image);
                w.Write(data.Length);
                w.Write(data);
            }
            else if (value is TabPosition)
            {
                var tab = (TabPosition)value;
                w.Write(c_TabPosition);
                w.Write(tab.Position.ToString());
                w.Write((int)tab.Alignment);
                w.Write(tab.FillChar);
            }
            else
            {
                throw new SerializationException("Cannot write an object of type " + value.GetType().FullName + ".");
            }
        }

        internal static object ReadValue(BinaryReader r)
        {
            byte kind = r.ReadByte();
            switch (kind)
            {
                case c_Null:
                    return null;
                case c_String:
                    return r.ReadString();
                case c_Image:
                    {
                        byte[] data = r.ReadBytes(r.ReadInt32());
                        // Image.FromStream needs its stream for the image's life: a copy of the bitmap is returned
                        using (var stream = new MemoryStream(data))
                        using (Image image = Image.FromStream(stream))
                            return new Bitmap(image);
                    }
                case c_TabPosition:
                    {
                        var position = new Unit(r.ReadString());
                        var alignment = (TabAlignmentEnum)r.ReadInt32();
                        char fillChar = r.ReadChar();
                        return new TabPosition(position, alignment, fillChar);
                    }
                default:
                    throw new SerializationException("Unknown object kind " + kind + ".");
            }
        }
    }
}
