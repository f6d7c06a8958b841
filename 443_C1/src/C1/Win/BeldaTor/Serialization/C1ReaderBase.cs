// Written from the callers (443's C1XmlNodeReader overrides the reads; the props tables of Parameter, ImageAlign,
// CornerRadius, EllipsePartShape and 078's link targets call them): reads an object's properties back one by one.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1ReaderBase : C1WriterReaderBase
    {
        /// <summary>The name of the property <see cref="ReadProp"/> moved to.</summary>
        protected string m_PropName;

        protected C1ReaderBase(C1Serializer serializer) : base(serializer) { }

        internal abstract void ReadRootObject();
        /// <summary>Moves to the next property; false when there is none.</summary>
        public abstract bool ReadProp();
        public abstract string ReadString();
        public abstract byte[] ReadBytes();
        public abstract Image ReadImage();
        public abstract int ReadInt();
        public abstract char ReadChar();
        public abstract long ReadLong();
        public abstract T ReadEnum<T>() where T : struct;
        public abstract T? ReadNullableEnum<T>() where T : struct;
        public abstract bool ReadBool();
        public abstract bool? ReadNullableBool();
        public abstract double ReadDouble();
        public abstract double? ReadNullableDouble();
        public abstract float ReadFloat();
        public abstract Color? ReadNullableColor();
        public abstract Color ReadColor();
        public abstract CultureInfo ReadCultureInfo();
        public abstract byte ReadByte();
        public abstract DateTime ReadDateTime();
        public abstract object ReadObject(object v, Type type, string fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject);
        public abstract IList ReadCollection(IList v, Type type = null, ReadUnknownObjectDelegate readUnknownObjectHandler = null);
        public abstract IDictionary ReadDictionary(IDictionary v, Type type, ReadUnknownObjectDelegate readUnknownItem = null);

        /// <summary>Reads a brush (of the type the element names) and moves the change handler from the old brush to it.</summary>
        public void ReadBrush(ref C1Brush brush, System.ComponentModel.PropertyChangedEventHandler pceh)
        {
            var v = ReadObject(null, null) as C1Brush;
            if (brush != null && pceh != null)
                brush.PropertyChanged -= pceh;
            brush = v;
            if (brush != null && pceh != null)
                brush.PropertyChanged += pceh;
        }

        /// <summary>Reads a type by its alias or name; a name that resolves to no type throws.</summary>
        public Type ReadType()
        {
            var s = ReadString();
            var t = Serializer.ResolveType(s);
            if (t == null)
                throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(Type).Name));
            return t;
        }

        public string PropName { get { return m_PropName; } }

        /// <summary>Reads an object of the type its element names.</summary>
        public object ReadObject()
        {
            return ReadObject(null, null, null, null);
        }

        /// <summary>Reads into the existing <paramref name="v"/> (a border's line, an object's style).</summary>
        public object ReadObject(object v)
        {
            return ReadObject(v, null, null, null);
        }

        /// <summary>Reads into <paramref name="v"/>, or creates an object of <paramref name="type"/> or of the type its element names.</summary>
        public object ReadObject(object v, Type type)
        {
            return ReadObject(v, type, null, null);
        }

        /// <summary>Reads a collection's items into <paramref name="v"/>.</summary>
        public IList ReadCollection(IList v)
        {
            return ReadCollection(v, null, null);
        }

        /// <summary>Sets or clears the bits of <paramref name="mask"/> in <paramref name="flags"/> by the boolean read.</summary>
        public void ReadFlag(ref int flags, int mask)
        {
            if (ReadBool())
                flags |= mask;
            else
                flags &= ~mask;
        }

        /// <summary>Reads an encoding written by its web name.</summary>
        public Encoding ReadEncoding()
        {
            return Encoding.GetEncoding(ReadString());
        }

        public Rect ReadRect()
        {
            var s = ReadString();
            Rect r;
            if (!C1Serializer.TryRectFromString(s, out r))
                throw new Exception(string.Format(DevStrings.InvalidString, s, typeof(Rect)));
            return r;
        }

        public CornerRadius ReadCornerRadius()
        {
            var s = ReadString();
            CornerRadius cr;
            if (!C1Serializer.TryCornerRadiusFromString(s, out cr))
                throw new Exception(string.Format(DevStrings.InvalidString, s, typeof(CornerRadius)));
            return cr;
        }
    }
}
