/*
 * Holds the input settings for a date/time tag: the allowed date range and the Windows Forms
 * DateTimePicker format with an optional custom format string. It adds these to TagInputParams
 * through the base class's serialization hooks, writing its own properties after the base ones and
 * reading them back by property id, and copies them across in AssignFrom.
 */
using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
  [DoNotObfuscate]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  internal class TagDateTimeInputParams : TagInputParams
  {
    internal static readonly DateTime c_DefMinDate = DateTime.MinValue;
    internal static readonly DateTime c_DefMaxDate = DateTime.MaxValue;
    internal const DateTimePickerFormat c_DefFormat = DateTimePickerFormat.Long;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    private const int c_pidMinDate = 1001;
    private const int c_pidMaxDate = 1002;
    private const int c_pidFormat = 1003;
    private const int c_pidCustomFormat = 1004;

    [XmlAttribute("MinDate")]
    private DateTime _minDate = c_DefMinDate;
    [XmlAttribute("MaxDate")]
    private DateTime _maxDate = c_DefMaxDate;
    [XmlAttribute("Format")]
    [DefaultValue(c_DefFormat)]
    private DateTimePickerFormat _format = c_DefFormat;
    [XmlAttribute("CustomFormat")]
    private string _customFormat;

    public TagDateTimeInputParams()
      : base()
    {
    }
    /// <summary>
    /// Chains to the format constructor first, then sets the range; field initializers have already
    /// set DateTime.MinValue and MaxValue, so the other constructors keep that full range.
    /// </summary>
    public TagDateTimeInputParams(DateTime minDate, DateTime maxDate, DateTimePickerFormat format, string customFormat)
      : this(format, customFormat)
    {
      _minDate = minDate;
      _maxDate = maxDate;
    }
    public TagDateTimeInputParams(DateTimePickerFormat format, string customFormat)
    {
      _format = format;
      _customFormat = customFormat;
    }

    #region Serialization
    internal override void NS_Serialize(C1WriterBase writer)
    {
      // Base properties go first; each own property is written with its id so NS_DeserializeProp
      // can match it by PropId.
      base.NS_Serialize(writer);
      writer.WriteDateTimeProp(c_pidMinDate, _minDate, c_DefMinDate);
      writer.WriteDateTimeProp(c_pidMaxDate, _maxDate, c_DefMaxDate);
      writer.WriteEnumProp(c_pidFormat, (long)_format, (long)c_DefFormat);
      writer.WriteStringPropIfNotEmpty(c_pidCustomFormat, _customFormat);
    }

    internal override void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
        case c_pidMinDate: _minDate = reader.ReadDateTime(); break;
        case c_pidMaxDate: _maxDate = reader.ReadDateTime(); break;
        case c_pidFormat: _format = (DateTimePickerFormat)reader.ReadEnum(); break;
        case c_pidCustomFormat: _customFormat = reader.ReadString(); break;
        // Ids not handled here go up to the base class, which is how properties written by
        // base.NS_Serialize are read back.
        default: base.NS_DeserializeProp(reader); break;
      }
    }
    #endregion

    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    private bool ShouldSerializeMinDate()
    {
      return _minDate != TagDateTimeInputParams.c_DefMinDate;
    }

    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    private bool ShouldSerializeMaxDate()
    {
      return _maxDate != TagDateTimeInputParams.c_DefMaxDate;
    }

    public override void AssignFrom(TagInputParams source)
    {
      base.AssignFrom(source);
      // A source of another TagInputParams type still has its base part copied above, but the date
      // fields here stay unchanged.
      TagDateTimeInputParams obj = source as TagDateTimeInputParams;
      if (obj != null)
      {
        _minDate = obj._minDate;
        _maxDate = obj._maxDate;
        _format = obj._format;
        _customFormat = obj._customFormat;
      }
    }

    public string CustomFormat
    {
      // Null reads as an empty string; the setter stores whatever it is given, including null.
      get { return (_customFormat != null ? _customFormat : string.Empty); }
      set { _customFormat = value; }
    }
    public DateTime MinDate
    {
      get { return _minDate; }
      set { _minDate = value; }
    }
    public DateTime MaxDate
    {
      get { return _maxDate; }
      set { _maxDate = value; }
    }
    public DateTimePickerFormat Format
    {
      get { return _format; }
      set { _format = value; }
    }
  }
}
