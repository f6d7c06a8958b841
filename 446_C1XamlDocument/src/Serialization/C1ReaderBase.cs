using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using C1.Xaml.Document.Serialization;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document.Serialization
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1ReaderBase : C1WriterReaderBase
    {
        /// <summary>
        /// The name of the property the reader is on at the moment, exposed through PropName.
        /// </summary>
        protected string m_PropName;

        internal abstract void ReadRootObject(IC1Serializable v);
        public abstract bool ReadProp();
        public abstract C1ImageHelper ReadImage();
        public abstract object ReadObject(object v, Type type, string fallbackTypeName);
        public abstract IList ReadCollection(IList v, Type type);
        /// <summary>
        /// Reads a collection as <see cref="ReadCollection(IList, Type)"/> does; an item whose type cannot be
        /// resolved is handed to <paramref name="readUnknownObjectHandler"/> (when given), which reads its
        /// properties and returns the object to add (the report reads a field of an unknown type so).
        /// </summary>
        public virtual IList ReadCollection(IList v, Type type = null, ReadUnknownObjectDelegate readUnknownObjectHandler = null)
        {
            return ReadCollection(v, type);
        }
        /// <summary>
        /// Reads a dictionary written by <see cref="C1WriterBase.WriteDictionary"/> into <paramref name="v"/>, or
        /// into a new instance of <paramref name="type"/> when v is null; null when null was written.
        /// </summary>
        public abstract IDictionary ReadDictionary(IDictionary v, Type type);
        /// <summary>Reads a byte array written by <see cref="C1WriterBase.WriteBytesIfNotEmpty"/>.</summary>
        public byte[] ReadBytes()
        {
            var s = ReadString();
            return string.IsNullOrEmpty(s) ? null : Convert.FromBase64String(s);
        }
        public abstract char ReadChar();
        public abstract string ReadString();
        public abstract int ReadInt();
        public abstract long ReadLong();
        public abstract T ReadEnum<T>() where T : struct;
        public abstract bool ReadBool();
        public abstract bool? ReadNullableBool();
        public abstract double ReadDouble();
        public abstract float ReadFloat();
        public abstract Color ReadColor();
        public abstract CultureInfo ReadCultureInfo();
        public abstract byte ReadByte();
        public abstract DateTime ReadDateTime();

        public C1ReaderBase(C1Serializer serializer)
            : base(serializer)
        {
        }

        #region Read simple types
        /// <summary>
        /// Sets or clears only the bits in mask and leaves the other bits of flags as they are. For
        /// example, flags 0b1010 with mask 0b0001 and true gives 0b1011.
        /// </summary>
        public void ReadFlag(ref int flags, int mask)
        {
            if (ReadBool())
                flags |= mask;
            else
                flags &= ~mask;
        }

        public Encoding ReadEncoding()
        {
            ReadString();
            return Encoding.GetEncoding(ReadString());
        }

        public Point ReadPoint()
        {
            var s = ReadString();
            Point p;
            // A string that cannot be parsed throws instead of returning a default Point.
            if (!C1Serializer.TryPointFromString(s, out p))
                throw new Exception(string.Format(Strings.InvalidString, typeof(Point)));
            return p;
        }

        /// <summary>A size written by <see cref="C1WriterBase.WriteSize"/> ("width,height").</summary>
        public Size ReadSize()
        {
            var p = ReadPoint();
            return new Size(p.X, p.Y);
        }

        public CornerRadius ReadCornerRadius()
        {
            var s = ReadString();
            CornerRadius p;
            if (!C1Serializer.TryCornerRadiusFromString(s, out p))
                throw new Exception(string.Format(Strings.InvalidString, typeof(CornerRadius)));
            return p;
        }

        public void ReadBrush(ref C1Brush brush, PropertyChangedEventHandler pceh)
        {
            // The brush type comes from the stored type name, because no type is passed here.
            var v = ReadObject(null, null) as C1Brush;
            // The handler is moved from the old brush to the new one, so change events keep
            // following the current brush and the old brush does not keep the owner alive.
            if (brush != null)
                brush.PropertyChanged -= pceh;
            brush = v;
            if (brush != null)
                brush.PropertyChanged += pceh;
        }

        public Type ReadType()
        {
            var sv = ReadString();
            var dv = Serializer.ResolveType(sv);
            // A type name that cannot be resolved throws, so ReadType never returns null.
            if (dv == null)
                throw new Exception(string.Format(Strings.InvalidString, typeof(Type)));
            return dv;
        }

        // Reads into an existing object, of its own type.
        public object ReadObject(object v)
        {
            return ReadObject(v, null, null);
        }

        public object ReadObject(object v, Type type)
        {
            return ReadObject(v, type, null);
        }

        public string PropName { get { return m_PropName; } }
        #endregion
    }
}
