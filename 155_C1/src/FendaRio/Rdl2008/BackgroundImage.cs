/*
 * Holds the background image settings of a report style and turns them into a BackgroundImageRec
 * for one script context. Each Get method passes one stored RDL value to RdlReportScriptEngine.
 * With it go the host received through IScriptHostOwner.SetHost, a per-property number and, for
 * most properties, a static default. ShouldSerialize and the ShouldSerialize<Property> methods
 * leave out values equal to their defaults when the object is written. BackgroundImageRec carries
 * the evaluated result and reports through Defined whether the chosen source yields an image.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class BackgroundImage : IScriptHostOwner
    {
        private const ImageSource c_DefSource = ImageSource.External;

        /// <summary>
        /// Style that created this image; assigned once in the constructor and not touched by
        /// AssignFrom.
        /// </summary>
        private Style _owner;
        [XmlElement("Source")]
        private ImageSource _source;
        [XmlElement("Value")]
        private RdlObject _value;
        [XmlElement("MIMEType")]
        private RdlString _MIMEType;
        /// <summary>
        /// Expression host set through IScriptHostOwner.SetHost and handed to every engine call; it
        /// is null until SetHost runs.
        /// </summary>
        private BackgroundImageHostBase _host;
        /// <summary>
        /// Never null after construction: it starts from the static default, and both Clear and the
        /// property setter put that default back instead of storing null.
        /// </summary>
        [XmlElement("BackgroundRepeat")]
        [TypeConverter(typeof(RdlEnum<BackgroundRepeatType>.TypeConverter))]
        private RdlEnum<BackgroundRepeatType> _backgroundRepeat = c_DefBackgroundRepeat;
        [XmlElement("TransparentColor")]
        private RdlColor _transparentColor = c_DefTransparentColor;
        [XmlElement("Position")]
        [TypeConverter(typeof(RdlEnum<BackgroundImagePosition>.TypeConverter))]
        private RdlEnum<BackgroundImagePosition> _position = c_DefPosition;

        /// <summary>
        /// Clear does not touch _source, so a new instance keeps the default value of the
        /// ImageSource enum until Source is assigned.
        /// </summary>
        internal BackgroundImage(Style owner)
        {
            _owner = owner;
            Clear();
        }

        /// <summary>
        /// True when any of the three styled properties differs from its default or a value or MIME
        /// type is present; a non-default Source alone does not make this true.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerializeBackgroundRepeat() || ShouldSerializeTransparentColor() || ShouldSerializePosition()
                || !RdlObject.IsNullOrEmpty(_value) || !RdlString.IsNullOrEmpty(_MIMEType);
        }

        /// <summary>
        /// ShouldSerialize&lt;Property&gt; methods are matched to their properties by name through
        /// reflection, so each name must keep matching its property exactly.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBackgroundRepeat()
        {
            return _backgroundRepeat != c_DefBackgroundRepeat;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeTransparentColor()
        {
            return _transparentColor != c_DefTransparentColor;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePosition()
        {
            return _position != c_DefPosition;
        }

        /// <summary>
        /// Evaluates Value first, then reads it according to Source. For External and Embedded the
        /// value must convert to a string, which is registered with the master report through
        /// AddEmbeddedImage and replaced by the reference that call returns. For Database it is
        /// taken as a byte array, so a Database expression that yields a string leaves ImageData
        /// null and Defined false.
        /// </summary>
        internal BackgroundImageRec GetBackgroundImage(IScriptContext context)
        {
            BackgroundImageRec result = default(BackgroundImageRec);
            result.Source = Source;
            object value = RdlReportScriptEngine.GetObject(this, _value, context, _host, 0, null);
            switch (result.Source)
            {
                case ImageSource.External:
                case ImageSource.Embedded:
                    string reference = null;
                    if (RdlReportScriptEngine.ToString(value, ref reference))
                        result.ImageReference = context.Report.MasterReport.AddEmbeddedImage(context.Report, reference);
                    else
                        result.ImageReference = null;
                    break;
                case ImageSource.Database:
                    result.ImageData = value as byte[];
                    break;
                default:
                    throw new ShouldNeverBeHereException();
            }
            result.MIMEType = GetMIMEType(context);
            result.Position = GetPosition(context);
            result.RepeatType = GetBackgroundRepeatType(context);
            result.TransparentColor = GetTransparentColor(context);
            return result;
        }

        /// <summary>
        /// Passes null as the default, unlike the other getters, which each pass their static
        /// default value.
        /// </summary>
        internal string GetMIMEType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetString(this, _MIMEType, context, _host, 1, null);
        }

        internal BackgroundRepeatType GetBackgroundRepeatType(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<BackgroundRepeatType>(this, _backgroundRepeat, context, _host, 2, c_DefBackgroundRepeat.Value);
        }

        internal System.Drawing.Color GetTransparentColor(IScriptContext context)
        {
            return RdlReportScriptEngine.GetColor(this, _transparentColor, context, _host, 3, c_DefTransparentColor.Value);
        }

        internal BackgroundImagePosition GetPosition(IScriptContext context)
        {
            return RdlReportScriptEngine.GetEnum<BackgroundImagePosition>(this, _position, context, _host, 4, c_DefPosition.Value);
        }

        /// <summary>
        /// Assigns all six stored values from source; the owner and the host of this instance stay
        /// as they were.
        /// </summary>
        public void AssignFrom(BackgroundImage source)
        {
            _source = source._source;
            _value = source._value;
            _MIMEType = source._MIMEType;
            _backgroundRepeat = source._backgroundRepeat;
            _transparentColor = source._transparentColor;
            _position = source._position;
        }

        /// <summary>
        /// Resets everything except Source: Value and MIMEType become null, the other three return
        /// to their static defaults.
        /// </summary>
        public void Clear()
        {
            _value = null;
            _MIMEType = null;
            _backgroundRepeat = c_DefBackgroundRepeat;
            _transparentColor = c_DefTransparentColor;
            _position = c_DefPosition;
        }

        public ImageSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public RdlObject Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public RdlString MIMEType
        {
            get { return _MIMEType; }
            set { _MIMEType = value; }
        }

        /// <summary>
        /// Assigning null restores the default, so this property, TransparentColor and Position
        /// never return null, while Value and MIMEType can.
        /// </summary>
        public RdlEnum<BackgroundRepeatType> BackgroundRepeat
        {
            get { return _backgroundRepeat; }
            set { _backgroundRepeat = value == null ? c_DefBackgroundRepeat : value; }
        }

        public RdlColor TransparentColor
        {
            get { return _transparentColor; }
            set { _transparentColor = value == null ? c_DefTransparentColor : value; }
        }

        public RdlEnum<BackgroundImagePosition> Position
        {
            get { return _position; }
            set { _position = value == null ? c_DefPosition : value; }
        }

        /// <summary>
        /// Tells the scripting layer which host type to supply; SetHost casts to this same type and
        /// throws InvalidCastException for any other host.
        /// </summary>
        System.Type IScriptHostOwner.HostType
        {
            get { return typeof(BackgroundImageHostBase); }
        }

        void IScriptHostOwner.SetHost(ExpressionHostBase host)
        {
            _host = (BackgroundImageHostBase)host;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return null;
        }

        /// <summary>
        /// Shared default instances; the field initializers, Clear, the setters and the
        /// ShouldSerialize methods all compare with or assign these same objects.
        /// </summary>
        private static readonly RdlEnum<BackgroundRepeatType> c_DefBackgroundRepeat = new RdlEnum<BackgroundRepeatType>(BackgroundRepeatType.Default);
        private static readonly RdlColor c_DefTransparentColor = RdlColor.Predefined.Transparent;
        private static readonly RdlEnum<BackgroundImagePosition> c_DefPosition = new RdlEnum<BackgroundImagePosition>(BackgroundImagePosition.Default);
    }

    internal struct BackgroundImageRec
    {
        public string ImageReference;
        public byte[] ImageData;
        public ImageSource Source;
        public string MIMEType;
        public BackgroundRepeatType RepeatType;
        public System.Drawing.Color TransparentColor;
        public BackgroundImagePosition Position;

        /// <summary>
        /// Combines fields by XOR, using only the image part that matches Source. An array's hash
        /// follows its identity, so equal bytes in two different arrays usually hash differently.
        /// XOR can cancel values: RepeatType 2 and Position 2 together add nothing.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = (int)Source;
            switch (Source)
            {
                case ImageSource.External:
                case ImageSource.Embedded:
                    if (!string.IsNullOrEmpty(ImageReference))
                        hash ^= ImageReference.GetHashCode();
                    break;
                case ImageSource.Database:
                    if (ImageData != null)
                        hash ^= ImageData.GetHashCode();
                    break;
            }
            if (!string.IsNullOrEmpty(MIMEType))
                hash ^= MIMEType.GetHashCode();
            hash ^= (int)RepeatType;
            hash ^= TransparentColor.GetHashCode();
            hash ^= (int)Position;
            return hash;
        }

        /// <summary>
        /// True only when the part selected by Source is present: a non-empty reference for
        /// External or Embedded, a non-null array for Database; any other Source throws.
        /// </summary>
        public bool Defined
        {
            get
            {
                switch (Source)
                {
                    case ImageSource.External:
                    case ImageSource.Embedded:
                        return !string.IsNullOrEmpty(ImageReference);
                    case ImageSource.Database:
                        return ImageData != null;
                    default:
                        throw new ShouldNeverBeHereException();
                }
            }
        }
    }
}
