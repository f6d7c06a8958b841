/*
 * Defines a style collection, a snapshot of the machine and measurement settings, and the
 * document's tag model. Tags are named collection items. System tags have a fixed name and a value
 * that cannot be set. User tags carry a value, a description, bit flags, an optional type and
 * optional input parameters for editing the value: a string length, a date range and format, a
 * list of choices, or nothing extra for booleans. Each serializable class writes its base's
 * properties first, then its own property ids starting at 1001. Reading uses a switch that passes
 * unknown ids to the base, and fields start at their defaults, so a property missing from the
 * stream keeps its default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Holds child styles for a single owning style; a collection built with the parameterless
    /// constructor has no owner and cannot create styles.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class StyleCollection : OwnedCollectionBase
    {
        internal StyleCollection() { }
        internal StyleCollection(Style owner)
            : base(owner)
        {
        }
        /// <summary>
        /// Creates a style bound to the owning style's own owner, appends it and returns it.
        /// </summary>
        public Style Add()
        {
            // Both levels of ownership are needed, because the new style is constructed from the
            // owner's owner. A missing link at either level throws rather than producing an
            // unattached style.
            if (Owner == null ||
                Owner.Owner == null)
            {
                throw new Exception("StyleCollection object has no owner.");
            }

            // The constructor argument is the owning style's owner, not the owning style, so the
            // new style is tied to the same top-level owner as its parent.
            Style style = new Style(Owner.Owner);
            // AddInt is the same internal append that AddChild uses, so styles added either way
            // end up in one list.
            AddInt(style);
            return style;
        }

        /// <summary>Appends a style made under this collection's owner (the child style's constructor calls it).</summary>
        internal void AddChild(Style style)
        {
            AddInt(style);
        }

        /// <summary>
        /// Hides the base Owner with a typed view; the cast assumes the base owner is a Style and
        /// fails at runtime otherwise.
        /// </summary>
        public new Style Owner { get { return (Style)base.Owner; } }

        /// <summary>
        /// Read-only typed indexer; an index outside the list throws from the inner list, and a
        /// non-Style item would fail the cast.
        /// </summary>
        public new Style this[int index] { get { return (Style)this.InnerList[index]; } }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Snapshot of screen, DPI, measurement device, version, culture and OS settings. It is filled
    /// either by Initialize or by native deserialization, and read through getters only.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class SystemInfo : NativeSerialization.IC1NativeSerializable
    {
        public SystemInfo() { }

        /// <summary>
        /// Must be called before the getters report anything useful; a freshly constructed instance
        /// holds zeros, null strings and an empty rectangle.
        /// </summary>
        public void Initialize()
        {
            // Counts every attached screen at the moment of the call; the value is not refreshed
            // later.
            _screenCount = Screen.AllScreens.Length;
            // The logical values come from the ScreenDpi properties and the physical values from
            // the RealDpi properties, so the two pairs can differ on a scaled display.
            _logicalDpiX = GraphicsUtils.ScreenDpiX;
            _logicalDpiY = GraphicsUtils.ScreenDpiY;
            _physicalDpiX = GraphicsUtils.RealDpiX;
            _physicalDpiY = GraphicsUtils.RealDpiY;
            _primaryScreenBounds = Screen.PrimaryScreen.Bounds;

            // Copies the print document's static measurement settings, so the snapshot reflects
            // whatever device was configured when Initialize ran.
            _measurementPrinterName = C1PrintDocument.MeasurementPrinterName;
            _measurementDpi = C1PrintDocument.MeasurementDpi;
            _measurementDevice = C1PrintDocument.MeasurementDevice;

            _documentFormatVersion = C1PrintDocument.DocumentFormatVersion;
            // The version object is stored as a string so it can be written and read with
            // WriteString and ReadString like the other version field.
            _assemblyVersion = C1PrintDocument.FormatVersion.AssemblyVersion.ToString();

            // Stores the culture's name string, not the CultureInfo object.
            _culture = Application.CurrentCulture.ToString();
            _osVersion = Environment.OSVersion.VersionString;
        }

        public int ScreenCount { get { return _screenCount; } }
        public float LogicalDpiX { get { return _logicalDpiX; } }
        public float LogicalDpiY { get { return _logicalDpiY; } }
        public float PhysicalDpiX { get { return _physicalDpiX; } }
        public float PhysicalDpiY { get { return _physicalDpiY; } }
        public Rectangle PrimaryScreenBounds { get { return _primaryScreenBounds; } }
        public MeasurementDeviceEnum MeasurementDevice { get { return _measurementDevice; } }
        /// <summary>
        /// A null printer name, such as after Initialize with no name configured, is reported as an
        /// empty string.
        /// </summary>
        public string MeasurementPrinterName { get { return _measurementPrinterName != null ? _measurementPrinterName : string.Empty; } }
        public float MeasurementDpi { get { return _measurementDpi; } }
        /// <summary>
        /// Reports the literal "Screen" for the screen device; any other device reports the printer
        /// name, which may be empty.
        /// </summary>
        public string MeasurementDeviceDescription { get { return _measurementDevice == MeasurementDeviceEnum.Screen ? "Screen" : MeasurementPrinterName; } }

        public string DocumentFormatVersion { get { return _documentFormatVersion; } }
        public string AssemblyVersion { get { return _assemblyVersion; } }

        public string Culture { get { return _culture; } }
        public string OSVersion { get { return _osVersion; } }

        /// <summary>
        /// Writes the fields positionally with no property ids, so this order must match
        /// Deserialize exactly; inserting or reordering a write shifts every later read.
        /// </summary>
        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Serialize(C1.FenleVelClient.NativeSerialization.C1WriterBase writer)
        {
            writer.WriteInt(_screenCount);

            writer.WriteFloat(_logicalDpiX);
            writer.WriteFloat(_logicalDpiY);
            writer.WriteFloat(_physicalDpiX);
            writer.WriteFloat(_physicalDpiY);
            writer.WriteRectangle(_primaryScreenBounds);

            // The device enum goes out as its integer value and is cast back on reading.
            writer.WriteEnum((int)_measurementDevice);
            // The raw field is written, not the MeasurementPrinterName getter, so a null name
            // reaches the writer as null.
            writer.WriteString(_measurementPrinterName);
            writer.WriteFloat(_measurementDpi);

            writer.WriteString(_documentFormatVersion);
            writer.WriteString(_assemblyVersion);

            writer.WriteString(_culture);
            writer.WriteString(_osVersion);
        }
        /// <summary>
        /// Reads the fields in the same sequence Serialize wrote them. ReadEnd then closes the
        /// object, so no extra fields can be appended here without also writing them.
        /// </summary>
        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Deserialize(C1.FenleVelClient.NativeSerialization.C1ReaderBase reader)
        {
            _screenCount = reader.ReadInt();

            _logicalDpiX = reader.ReadFloat();
            _logicalDpiY = reader.ReadFloat();
            _physicalDpiX = reader.ReadFloat();
            _physicalDpiY = reader.ReadFloat();
            _primaryScreenBounds = reader.ReadRectangle();

            // The enum is read as an integer and cast back without a range check, so an unknown
            // number becomes an undefined enum value.
            _measurementDevice = (MeasurementDeviceEnum)(int)reader.ReadEnum();
            _measurementPrinterName = reader.ReadString();
            _measurementDpi = reader.ReadFloat();

            _documentFormatVersion = reader.ReadString();
            _assemblyVersion = reader.ReadString();

            _culture = reader.ReadString();
            _osVersion = reader.ReadString();

            reader.ReadEnd();
        }

        /// <summary>
        /// XmlAttribute names on the private fields give the XML form of this snapshot; the native
        /// form above uses only field order.
        /// </summary>
        [XmlAttribute("ScreenCount")]
        int _screenCount;
        [XmlAttribute("LogicalDpiX")]
        float _logicalDpiX;
        [XmlAttribute("LogicalDpiY")]
        float _logicalDpiY;
        [XmlAttribute("PhysicalDpiX")]
        float _physicalDpiX;
        [XmlAttribute("PhysicalDpiY")]
        float _physicalDpiY;
        [XmlAttribute("PrimaryScreenBounds")]
        Rectangle _primaryScreenBounds;

        [XmlAttribute("MeasurementDevice")]
        MeasurementDeviceEnum _measurementDevice;
        [XmlAttribute("MeasurementPrinterName")]
        string _measurementPrinterName;
        [XmlAttribute("MeasurementDpi")]
        float _measurementDpi;

        [XmlAttribute("DocumentFormatVersion")]
        string _documentFormatVersion;
        [XmlAttribute("AssemblyVersion")]
        string _assemblyVersion;

        [XmlAttribute("Culture")]
        string _culture;
        [XmlAttribute("OSVersion")]
        string _osVersion;
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Common base for all tags. It exposes an abstract Value and resolves the owning document
    /// through the collection that holds the tag.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Serialization.C1ClassSerialization(true)]
    internal abstract class TagBase : NamedCollectionItem
    {
        internal TagBase() { }

        public abstract object Value { get; set;}
        /// <summary>
        /// Goes from the tag to its collection and then to the collection's owner. The result is
        /// null when the tag is in no collection or that owner is not a print document.
        /// </summary>
        [Browsable(false)]
        public C1PrintDocument Document { get { return Owner == null ? null : Owner.Owner as C1PrintDocument; } }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Base for tags whose name is fixed by the subclass and whose value cannot be assigned.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class TagSys : TagBase
    {
        internal TagSys()
        {
            // A virtual call from the constructor. It works because every subclass returns a
            // constant from GetName and needs none of its own fields. SetNameInt is used because
            // the SetName override below always throws.
            SetNameInt(GetName());
        }

        /// <summary>
        /// Any rename attempt through the name setter fails and quotes the fixed name.
        /// </summary>
        protected override void SetName(string newName) { throw new Exception(string.Format("Name of system tag [{0}] cannot be changed.", GetName())); }
        protected abstract string GetName();

        /// <summary>
        /// Left empty because a system tag has no state of its own beyond its fixed name.
        /// </summary>
        public override void AssignFrom(NamedCollectionItem source)
        {
        }

        /// <summary>
        /// Reading always yields null and writing always throws, so system tag values cannot be
        /// stored or copied through this property.
        /// </summary>
        public override object Value
        {
            get { return null; }
            set { throw new Exception(string.Format("Value of system tag [{0}] cannot be changed.", GetName())); }
        }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Groups page-related system tags. Each subclass below only supplies its fixed name string;
    /// construction, naming and value behavior come from TagSys.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class TagPage : TagSys
    {
        internal TagPage() { }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPageNo : TagPage
    {
        internal TagPageNo() { }
        protected override string GetName() { return "PageNo"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPageCount : TagPage
    {
        internal TagPageCount() { }
        protected override string GetName() { return "PageCount"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPageX : TagPage
    {
        internal TagPageX() { }
        protected override string GetName() { return "PageX"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPageXCount : TagPage
    {
        internal TagPageXCount() { }
        protected override string GetName() { return "PageXCount"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPageY : TagPage
    {
        internal TagPageY() { }
        protected override string GetName() { return "PageY"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPageYCount : TagPage
    {
        internal TagPageYCount() { }
        protected override string GetName() { return "PageYCount"; }
    }
    /// <summary>
    /// Derives from TagSys directly rather than TagPage, so code testing for TagPage will not match
    /// it.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagHyperlinkPageNo : TagSys
    {
        internal TagHyperlinkPageNo() { }
        protected override string GetName() { return "HyperlinkPageNo"; }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Groups the usage-related system tags; like the page tags, each subclass only returns its
    /// fixed name.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class TagUsageInfo : TagSys
    {
        internal TagUsageInfo() { }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagGeneratedDateTime : TagUsageInfo
    {
        internal TagGeneratedDateTime() { }
        protected override string GetName() { return "GeneratedDateTime"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagPrintedDateTime : TagUsageInfo
    {
        internal TagPrintedDateTime() { }
        protected override string GetName() { return "PrintedDateTime"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagLastFileName : TagUsageInfo
    {
        internal TagLastFileName() { }
        protected override string GetName() { return "LastFileName"; }
    }
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagLastPrinterName : TagUsageInfo
    {
        internal TagLastPrinterName() { }
        protected override string GetName() { return "LastPrinterName"; }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// User-defined tag with a settable value and optional metadata. The type converter lets
    /// designer code recreate it from its name and value.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [TypeConverter(typeof(Tag.TagConverter))]
    internal class Tag : TagBase
    {
        /// <summary>
        /// Creates a tag with no name and a null value; only the public constructors assign a name.
        /// </summary>
        internal Tag() { }

        public Tag(string name, object value)
            : this(name, value, null)
        {
        }
        public Tag(string name)
            : this(name, null, null)
        {
        }
        /// <summary>
        /// The name goes through the Name setter, so a null or empty name throws here via SetName;
        /// value and type are stored unchecked.
        /// </summary>
        public Tag(string name, object value, Type type)
        {
            Name = name;
            _value = value;
            _type = type;
        }

        /// <summary>
        /// Base properties are written first, then the tag's own ids. When SerializeValue is false
        /// the value is left out, and reading leaves _value null.
        /// </summary>
        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            if (SerializeValue)
                writer.WriteObjectPropIfNotNull((int)c_pidValue, _value, false);
            writer.WriteStringPropIfNotEmpty(c_pidDescription, _description);
            // The default flags are passed with the value; on reading, a missing flags property
            // leaves the field at its initializer, ShowInDialog only.
            writer.WriteByteProp(c_pidFlags, _flags, c_DefFlags);
            writer.WriteTypePropIfNotNull(c_pidType, _type);
            writer.WriteObjectPropIfNotNull(c_pidInputParams, _inputParams, false, true);
        }
        /// <summary>
        /// Ids not handled here, including the name written by the base, are handed to the base so
        /// the whole hierarchy reads from one property stream.
        /// </summary>
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                // Passing null asks the reader to build a new value object rather than fill an
                // existing one.
                case (int)c_pidValue: _value = reader.ReadObject(null); break;
                case c_pidDescription: _description = reader.ReadString(); break;
                case c_pidFlags: _flags = reader.ReadByte(); break;
                case c_pidType: _type = reader.ReadType(); break;
                // Unlike the value, the existing input-params instance is passed in, so the reader
                // can fill it in place when it is already set.
                case c_pidInputParams: _inputParams = (TagInputParams)reader.ReadObject(_inputParams); break;

                default: base.NS_DeserializeProp(reader); break;
            }
        }

        /// <summary>
        /// Supports designer code generation only. Conversion to an InstanceDescriptor is offered,
        /// and conversion to string is explicitly refused.
        /// </summary>
        public class TagConverter : TypeConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
            {
                if (type == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                    return true;
                else if (type == typeof(string))
                    return false;
                return base.CanConvertTo(context, type);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
            {
                if (type == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                {
                    // Looks up the (string, object) constructor, so the generated code recreates
                    // only the name and value. Description, flags, type and input params are not
                    // passed to that constructor.
                    System.Reflection.ConstructorInfo ci = typeof(Tag).GetConstructor(new Type[] { typeof(string), typeof(object) });
                    if (ci != null)
                    {
                        Tag tag = (Tag)value;
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
                            ci, new object[] { tag.Name, tag.Value });
                    }
                }
                return base.ConvertTo(context, culture, value, type);
            }
        }
        public class TagValueConverter : StringConverter
        {
            /// <summary>
            /// An empty edit string becomes null instead of an empty string; any other string goes
            /// through the normal string conversion.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value is string && ((string)value).Length == 0)
                    return null;
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// Default is ShowInDialog only: 0x01, with Calculated off and value serialization on.
        /// </summary>
        [XmlAttribute("Flags")]
        [DefaultValue(c_DefFlags)]
        byte _flags = c_DefFlags;
        /// <summary>
        /// Value of any type. The attributes mark it for a serializable check, tolerate errors on
        /// reading, and keep type information with the value.
        /// </summary>
        [Serialization.C1CheckSerializable]
        [Serialization.C1IgnoreDeserializeError]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.Default)]
        [XmlElement("Value")]
        object _value;
        [XmlAttribute("Description")]
        string _description;
        Type _type;
        [Serialization.C1CheckSerializable]
        [Serialization.C1IgnoreDeserializeError]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.Default)]
        [XmlElement("InputParams")]
        TagInputParams _inputParams;

        /// <summary>
        /// The XML form of the type is its assembly-qualified name. The setter resolves the name
        /// back through Utils.FindType, and a null type writes no attribute.
        /// </summary>
        [XmlAttribute("Type")]
        string SerializeType
        {
            // The getter returns null when no type is set, so no type name is produced in that
            // case.
            get { return _type != null ? SerializerBase.GetAssemblyQualifiedTypeName(_type) : null; }
            set { _type = Utils.FindType(value); }
        }

        [SmartAssembly.Attributes.DoNotObfuscate] // uses reflection
        private bool ShouldSerializeValue()
        {
            return _value != null && SerializeValue;
        }

        /// <summary>
        /// Rejects null and empty names before the base stores the name; the constructors rely on
        /// this check.
        /// </summary>
        protected override void SetName(string newName)
        {
            if (newName == null || newName.Length == 0)
                throw new Exception("Name of tag can't be null or empty.");
            base.SetName(newName);
        }

        /// <summary>
        /// Copies the source tag's settings but not its name. A source that is not a Tag is ignored
        /// and leaves this tag unchanged.
        /// </summary>
        public override void AssignFrom(NamedCollectionItem source)
        {
            Tag tag = source as Tag;
            if (tag != null)
            {
                // The value reference is shared between both tags, while input params are cloned
                // so editing one tag's input settings does not change the other.
                _value = tag._value;
                _description = tag._description;
                _flags = tag._flags;
                _type = tag._type;
                _inputParams = tag._inputParams != null ? tag._inputParams.Clone() : null;
            }
        }

        /// <summary>
        /// Bit masks within _flags. For example, the default 0x01 with SerializeValue set to false
        /// becomes 0x01 | 0x04 = 0x05.
        /// </summary>
        internal const byte c_flgShowInDialog = 0x01;
        internal const byte c_flgCalculated = 0x02;
        internal const byte c_flgNotSerializeValue = 0x04;
        internal const byte c_DefFlags = c_flgShowInDialog;

        /// <summary>
        /// Stored inverted: the 0x04 bit set means the value is not serialized, so the default
        /// flags of 0x01 give true.
        /// </summary>
        public bool SerializeValue { get { return !Utils.GetFlag(_flags, c_flgNotSerializeValue); } set { Utils.SetFlag(ref _flags, c_flgNotSerializeValue, !value); } }
        public bool ShowInDialog { get { return Utils.GetFlag(_flags, c_flgShowInDialog); } set { Utils.SetFlag(ref _flags, c_flgShowInDialog, value); } }
        public bool Calculated { get { return Utils.GetFlag(_flags, c_flgCalculated); } set { Utils.SetFlag(ref _flags, c_flgCalculated, value); } }
        public string Description { get { return _description; } set { _description = value; } }
        [Browsable(false)]
        public Type Type { get { return _type; } set { _type = value; } }
        [TypeConverter(typeof(TagValueConverter))]
        public override object Value { get { return _value; } set { _value = value; } }
        [Browsable(false)]
        public TagInputParams InputParams { get { return _inputParams; } set { _inputParams = value; } }

        /// <summary>
        /// The tag's own property ids run from 1001 to 1005, counted from c_pidFirst.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal const int c_pidFirst = 1000 + 1;
        const int c_pidValue = c_pidFirst + 0;
        const int c_pidDescription = c_pidFirst + 1;
        const int c_pidFlags = c_pidFirst + 2;
        const int c_pidType = c_pidFirst + 3;
        const int c_pidInputParams = c_pidFirst + 4;
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Named collection of user tags, with lookup by position or by name.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagCollection : NamedCollection
    {
        public TagCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        public int Add(Tag tag) { return AddInt(tag); }
        public void Remove(Tag tag) { RemoveInt(tag); }

        /// <summary>
        /// Returns the position of the named tag; the string indexer below treats -1 as not found.
        /// </summary>
        public int IndexByName(string name) { return IndexOfName(name); }

        /// <summary>
        /// The getter casts the stored item to Tag. The setter goes through SetByIndex, not a
        /// direct list write.
        /// </summary>
        public new Tag this[int index]
        {
            get { return (Tag)InnerList[index]; }
            set { SetByIndex(index, value); }
        }
        /// <summary>
        /// Returns null for a name that is not present instead of throwing.
        /// </summary>
        public Tag this[string tagName]
        {
            get
            {
                int index = IndexOfName(tagName);
                return index != -1 ? this[index] : null;
            }
        }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Editing limits for a string tag, holding only a maximum length.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class TagStringInputParams : TagInputParams
    {
        public TagStringInputParams() { }

        /// <summary>
        /// Chains to the parameterless constructor and then replaces the default 32767 with the
        /// given length; the value is not range-checked.
        /// </summary>
        public TagStringInputParams(int maxLength) : this()
        {
            _maxLength = maxLength;
        }

        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            // The default is passed alongside, and a length that was never read stays at 32767
            // through the field initializer.
            writer.WriteIntProp((int)c_pidMaxLength, _maxLength, c_DefMaxLength);
        }
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case (int)c_pidMaxLength: _maxLength = reader.ReadInt(); break;

                default: base.NS_DeserializeProp(reader); break;
            }
        }

        /// <summary>
        /// The base part is copied first. The length is copied only when the source is also a
        /// string parameter set, so other kinds leave it unchanged.
        /// </summary>
        public override void AssignFrom(TagInputParams source)
        {
            base.AssignFrom(source);

            TagStringInputParams tag = source as TagStringInputParams;
            if (tag != null)
            {
                _maxLength = tag._maxLength;
            }
        }

        internal const int c_DefMaxLength = 32767; // same as TextBox.MaxLength restriction

        [XmlAttribute("MaxLength")]
        [DefaultValue(c_DefMaxLength)]
        int _maxLength = c_DefMaxLength;

        public int MaxLength { get { return _maxLength; } set { _maxLength = value; } }

        [EditorBrowsable(EditorBrowsableState.Never)] internal const int c_pidFirst = 1000 + 1;
        const int c_pidMaxLength = c_pidFirst + 0;
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Date range and display format for a date/time tag. The default range is the full DateTime
    /// span and the default format is Long.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class TagDateTimeInputParams : TagInputParams
    {
        public TagDateTimeInputParams() { }

        /// <summary>
        /// Chains to the format constructor, then narrows the range. The range is not checked, so a
        /// minimum later than the maximum is stored as given.
        /// </summary>
        public TagDateTimeInputParams(DateTime minDate, DateTime maxDate, DateTimePickerFormat format, string customFormat)
            : this(format, customFormat)
        {
            _minDate = minDate;
            _maxDate = maxDate;
        }
        /// <summary>
        /// Leaves the range at DateTime.MinValue through DateTime.MaxValue.
        /// </summary>
        public TagDateTimeInputParams(DateTimePickerFormat format, string customFormat)
        {
            _format = format;
            _customFormat = customFormat;
        }

        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            // Both bounds are written with their defaults, so an unread bound stays at the
            // full-span default through its field initializer.
            writer.WriteDateTimeProp((int)c_pidMinDate, _minDate, c_DefMinDate);
            writer.WriteDateTimeProp(c_pidMaxDate, _maxDate, c_DefMaxDate);
            writer.WriteEnumProp(c_pidFormat, (int)_format, (int)c_DefFormat);
            // An empty or null custom format is not written and reads back as null, which the
            // CustomFormat getter shows as empty.
            writer.WriteStringPropIfNotEmpty(c_pidCustomFormat, _customFormat);
        }
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case (int)c_pidMinDate: _minDate = reader.ReadDateTime(); break;
                case c_pidMaxDate: _maxDate = reader.ReadDateTime(); break;
                // The format is read as an integer and cast back without checking that it names a
                // defined format.
                case c_pidFormat: _format = (DateTimePickerFormat)(int)reader.ReadEnum(); break;
                case c_pidCustomFormat: _customFormat = reader.ReadString(); break;

                default: base.NS_DeserializeProp(reader); break;
            }
        }

        /// <summary>
        /// DateTime defaults cannot be constant attribute arguments, so these methods take the
        /// place of DefaultValue for the two bounds.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate] // uses reflection
        private bool ShouldSerializeMinDate() { return _minDate != c_DefMinDate; }
        [SmartAssembly.Attributes.DoNotObfuscate] // uses reflection
        private bool ShouldSerializeMaxDate() { return _maxDate != c_DefMaxDate; }

        /// <summary>
        /// Copies the range and both format fields only when the source is also a date/time
        /// parameter set, after the base part.
        /// </summary>
        public override void AssignFrom(TagInputParams source)
        {
            base.AssignFrom(source);

            TagDateTimeInputParams tag = source as TagDateTimeInputParams;
            if (tag != null)
            {
                _minDate = tag._minDate;
                _maxDate = tag._maxDate;
                _format = tag._format;
                _customFormat = tag._customFormat;
            }
        }

        [XmlAttribute("MinDate")]
        DateTime _minDate = c_DefMinDate;
        [XmlAttribute("MaxDate")]
        DateTime _maxDate = c_DefMaxDate;
        [XmlAttribute("Format")]
        [DefaultValue(c_DefFormat)]
        DateTimePickerFormat _format = c_DefFormat;
        [XmlAttribute("CustomFormat")]
        string _customFormat;


        /// <summary>
        /// Declared static readonly instead of const because DateTime values cannot be C#
        /// constants.
        /// </summary>
        internal static readonly DateTime c_DefMinDate = DateTime.MinValue;
        internal static readonly DateTime c_DefMaxDate = DateTime.MaxValue;
        internal const DateTimePickerFormat c_DefFormat = DateTimePickerFormat.Long;

        /// <summary>
        /// A null custom format reads as an empty string.
        /// </summary>
        public string CustomFormat { get { return _customFormat != null ? _customFormat : string.Empty; } set { _customFormat = value; } }
        public DateTime MinDate { get { return _minDate; } set { _minDate = value; } }
        public DateTime MaxDate { get { return _maxDate; } set { _maxDate = value; } }
        public DateTimePickerFormat Format { get { return _format; } set { _format = value; } }

        [EditorBrowsable(EditorBrowsableState.Never)] internal const int c_pidFirst = 1000 + 1;
        const int c_pidMinDate = c_pidFirst + 0;
        const int c_pidMaxDate = c_pidFirst + 1;
        const int c_pidFormat = c_pidFirst + 2;
        const int c_pidCustomFormat = c_pidFirst + 3;
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Choices for a list-type tag. It also owns its item collection through ICollectionOwner, with
    /// callbacks that do nothing.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class TagListInputParams : TagInputParams, ICollectionOwner
    {
        public TagListInputParams() { }

        /// <summary>
        /// A null items array leaves _items null. Any non-null array, even an empty one, creates
        /// the collection and adds each item in order.
        /// </summary>
        public TagListInputParams(TagListInputParamsTypeEnum type, params TagListInputParamsItem[] items)
            : this()
        {
            _type = type;
            if (items != null)
            {
                _items = new TagListInputParamsItemCollection(this);
                foreach (TagListInputParamsItem item in items)
                    _items.Add(item);
            }
        }

        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            writer.WriteEnumProp((int)c_pidType, (int)_type, (int)c_DefType);
            writer.WriteIntProp(c_pidVisibleItemCount, _visibleItemCount, c_DefVisibleItemCount);
            // An empty or missing item list is not written; the items go through the
            // owned-collection serializer.
            writer.WriteListPropIfNotEmpty(c_pidItems, _items, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);
        }
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case (int)c_pidType: _type = (TagListInputParamsTypeEnum)(int)reader.ReadEnum(); break;
                case c_pidVisibleItemCount: _visibleItemCount = reader.ReadInt(); break;
                // The existing collection is passed in, and the serializer and collection type
                // given here must match those used when writing.
                case c_pidItems: _items = (TagListInputParamsItemCollection)reader.ReadObject(_items, NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, typeof(TagListInputParamsItemCollection)); break;

                default: base.NS_DeserializeProp(reader); break;
            }
        }

        /// <summary>
        /// Copies type and visible count, then deep-copies the items by cloning each one. A source
        /// with no collection sets _items back to null.
        /// </summary>
        public override void AssignFrom(TagInputParams source)
        {
            base.AssignFrom(source);

            TagListInputParams tag = source as TagListInputParams;
            if (tag != null)
            {
                _type = tag._type;
                _visibleItemCount = tag._visibleItemCount;
                if (tag._items != null)
                {
                    // Touching Items creates the collection when it is null, so the clear and the
                    // copies always have a target.
                    Items.Clear();
                    foreach (TagListInputParamsItem item in tag._items)
                        Items.Add((TagListInputParamsItem)item.Clone());
                }
                else
                {
                    _items = null;
                }
            }
        }

        internal const TagListInputParamsTypeEnum c_DefType = TagListInputParamsTypeEnum.ComboBox;
        /// <summary>
        /// The visible item count defaults to 8; the property ids and defaults here are separate
        /// from those of the other input-param classes.
        /// </summary>
        internal const int c_DefVisibleItemCount = 8;

        [XmlAttribute("Type")]
        [DefaultValue(c_DefType)]
        TagListInputParamsTypeEnum _type = c_DefType;
        [XmlAttribute("VisibleItemCount")]
        [DefaultValue(c_DefVisibleItemCount)]
        int _visibleItemCount = c_DefVisibleItemCount;
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        [XmlElement("Items")]
        TagListInputParamsItemCollection _items;

        public TagListInputParamsTypeEnum Type { get { return _type; } set { _type = value; } }
        /// <summary>
        /// Checks for items without creating the collection, unlike the Items getter.
        /// </summary>
        public bool HasItems { get { return _items != null && _items.Count > 0; } }
        /// <summary>
        /// Lazily creates the collection, owned by this instance, on first access; callers never
        /// receive null.
        /// </summary>
        public TagListInputParamsItemCollection Items { get { if (_items == null) _items = new TagListInputParamsItemCollection(this); return _items; } }

        /// <summary>
        /// All collection notifications are ignored, so adding, removing or replacing items
        /// triggers no extra work here.
        /// </summary>
        void ICollectionOwner.OnClear(object sender) { }
        void ICollectionOwner.OnClearComplete(object sender) { }
        void ICollectionOwner.OnInsert(object sender, int index, object item) { }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item) { }
        void ICollectionOwner.OnRemove(object sender, int index, object item) { }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item) { }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }

        /// <summary>
        /// The list parameters use ids 1001 to 1003, counted from c_pidFirst.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal const int c_pidFirst = 1000 + 1;
        const int c_pidType = c_pidFirst + 0;
        const int c_pidVisibleItemCount = c_pidFirst + 1;
        const int c_pidItems = c_pidFirst + 2;
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// One choice in a list: a display name and a value of any type.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TagListInputParamsItem : NamedCollectionItem
    {
        internal TagListInputParamsItem() { }
        /// <summary>
        /// The name goes through the Name setter and the value is stored as given.
        /// </summary>
        public TagListInputParamsItem(string name, object value)
        {
            Name = name;
            _value = value;
        }

        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            // A null value is not written, and an item read without a value keeps null.
            writer.WriteObjectPropIfNotNull((int)c_pidValue, _value, false);
        }
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case (int)c_pidValue: _value = reader.ReadObject(null); break;

                default: base.NS_DeserializeProp(reader); break;
            }
        }
        /// <summary>
        /// Copies only the value reference; the name is not copied, and a source of another type is
        /// ignored.
        /// </summary>
        public override void AssignFrom(NamedCollectionItem source)
        {
            TagListInputParamsItem item = source as TagListInputParamsItem;
            if (item != null)
            {
                _value = item._value;
            }
        }

        [Serialization.C1CheckSerializable]
        [Serialization.C1IgnoreDeserializeError]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.Default)]
        [XmlElement("Value")]
        object _value;

        public object Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// Shows the name when set, otherwise the value's text, otherwise an empty string. For
        /// example, an empty name with value 5 gives "5".
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? (_value != null ? _value.ToString() : string.Empty) : Name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)] internal const int c_pidFirst = 1000 + 1;
        const int c_pidValue = c_pidFirst + 0;
    }
    /// <summary>
    /// Named collection of list choices, indexed by position or by name.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class TagListInputParamsItemCollection : NamedCollection
    {
        internal TagListInputParamsItemCollection() { }
        public TagListInputParamsItemCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        public int Add(TagListInputParamsItem item) { return AddInt(item); }
        public void Remove(TagListInputParamsItem item) { RemoveInt(item); }
        public new TagListInputParamsItem this[int index]
        {
            get { return (TagListInputParamsItem)InnerList[index]; }
            // The setter writes straight into the inner list and does not use SetByIndex as
            // TagCollection does.
            set { InnerList[index] = value; }
        }
        /// <summary>
        /// Returns null when no item has the given name.
        /// </summary>
        public TagListInputParamsItem this[string tagName]
        {
            get
            {
                int index = IndexOfName(tagName);
                return index != -1 ? this[index] : null;
            }
        }
    }
}

namespace C1.FenleVelClient
{
    /// <summary>
    /// Input params for a boolean tag. It has no settings of its own, so AssignFrom copies only the
    /// base part.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class TagBoolInputParams : TagInputParams
    {
        public TagBoolInputParams() { }

        public override void AssignFrom(TagInputParams source)
        {
            base.AssignFrom(source);
        }
    }
}
