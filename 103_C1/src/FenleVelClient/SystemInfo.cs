/*
 * Captures a snapshot of the display, measurement and runtime environment and carries it through
 * native serialization. Initialize reads live values from Windows Forms screens, GraphicsUtils,
 * C1PrintDocument statics and the environment into private fields, and the read-only properties
 * then return those captured values without querying the system again. Serialize and Deserialize
 * move the same thirteen fields in one fixed positional order, with no property ids, so the two
 * method bodies must stay in step.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
  [DoNotObfuscate]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  internal class SystemInfo : IC1NativeSerializable
  {
    [XmlAttribute("ScreenCount")]
    private int _screenCount;
    [XmlAttribute("LogicalDpiX")]
    private float _logicalDpiX;
    [XmlAttribute("LogicalDpiY")]
    private float _logicalDpiY;
    [XmlAttribute("PhysicalDpiX")]
    private float _physicalDpiX;
    [XmlAttribute("PhysicalDpiY")]
    private float _physicalDpiY;
    [XmlAttribute("PrimaryScreenBounds")]
    private System.Drawing.Rectangle _primaryScreenBounds;
    [XmlAttribute("MeasurementDevice")]
    private MeasurementDeviceEnum _measurementDevice;
    [XmlAttribute("MeasurementPrinterName")]
    private string _measurementPrinterName;
    [XmlAttribute("MeasurementDpi")]
    private float _measurementDpi;
    [XmlAttribute("DocumentFormatVersion")]
    private string _documentFormatVersion;
    [XmlAttribute("AssemblyVersion")]
    private string _assemblyVersion;
    [XmlAttribute("Culture")]
    private string _culture;
    [XmlAttribute("OSVersion")]
    private string _osVersion;

    /// <summary>
    /// Overwrites every field from the current machine state; until this runs or Deserialize fills
    /// the object, numbers are zero and strings are null.
    /// </summary>
    public void Initialize()
    {
      // Counts all attached screens, while _primaryScreenBounds below records only the primary
      // one.
      _screenCount = System.Windows.Forms.Screen.AllScreens.Length;
      _logicalDpiX = GraphicsUtils.ScreenDpiX;
      _logicalDpiY = GraphicsUtils.ScreenDpiY;
      _physicalDpiX = GraphicsUtils.RealDpiX;
      _physicalDpiY = GraphicsUtils.RealDpiY;
      _primaryScreenBounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
      _measurementPrinterName = C1PrintDocument.MeasurementPrinterName;
      _measurementDpi = C1PrintDocument.MeasurementDpi;
      _measurementDevice = C1PrintDocument.MeasurementDevice;
      _documentFormatVersion = C1PrintDocument.DocumentFormatVersion;
      // Stored as a string, so the version travels through serialization as plain text.
      _assemblyVersion = C1PrintDocument.FormatVersion.AssemblyVersion.ToString();
      _culture = System.Windows.Forms.Application.CurrentCulture.ToString();
      _osVersion = Environment.OSVersion.VersionString;
    }

    #region Properties
    public int ScreenCount
    {
      get { return _screenCount; }
    }
    public float LogicalDpiX
    {
      get { return _logicalDpiX; }
    }
    public float LogicalDpiY
    {
      get { return _logicalDpiY; }
    }
    public float PhysicalDpiX
    {
      get { return _physicalDpiX; }
    }
    public float PhysicalDpiY
    {
      get { return _physicalDpiY; }
    }
    public System.Drawing.Rectangle PrimaryScreenBounds
    {
      get { return _primaryScreenBounds; }
    }
    public MeasurementDeviceEnum MeasurementDevice
    {
      get { return _measurementDevice; }
    }
    public string MeasurementPrinterName
    {
      // A null name, as before Initialize runs, comes back as an empty string, so callers need no
      // null check.
      get { return (_measurementPrinterName != null ? _measurementPrinterName : string.Empty); }
    }
    public float MeasurementDpi
    {
      get { return _measurementDpi; }
    }
    public string MeasurementDeviceDescription
    {
      // Gives the literal "Screen" when the measurement device is the screen and the printer name
      // otherwise, which is an empty string if none was recorded.
      get { return (_measurementDevice == MeasurementDeviceEnum.Screen ? "Screen" : MeasurementPrinterName); }
    }
    public string DocumentFormatVersion
    {
      get { return _documentFormatVersion; }
    }
    public string AssemblyVersion
    {
      get { return _assemblyVersion; }
    }
    public string Culture
    {
      get { return _culture; }
    }
    public string OSVersion
    {
      get { return _osVersion; }
    }
    #endregion

    /// <summary>
    /// Writes the fields one after another with no ids; inserting or reordering a write shifts
    /// every later value, so data written in the old layout would be read into the wrong fields.
    /// </summary>
    void IC1NativeSerializable.Serialize(C1WriterBase writer)
    {
      writer.WriteInt(_screenCount);
      writer.WriteFloat(_logicalDpiX);
      writer.WriteFloat(_logicalDpiY);
      writer.WriteFloat(_physicalDpiX);
      writer.WriteFloat(_physicalDpiY);
      writer.WriteRectangle(_primaryScreenBounds);
      // The enum is written as its int value and cast back on reading, so renumbering
      // MeasurementDeviceEnum members changes what stored data means.
      writer.WriteEnum((int)_measurementDevice);
      writer.WriteString(_measurementPrinterName);
      writer.WriteFloat(_measurementDpi);
      writer.WriteString(_documentFormatVersion);
      writer.WriteString(_assemblyVersion);
      writer.WriteString(_culture);
      writer.WriteString(_osVersion);
    }

    /// <summary>
    /// Reads in exactly the order Serialize wrote, then calls ReadEnd once after the last field.
    /// </summary>
    void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
    {
      _screenCount = reader.ReadInt();
      _logicalDpiX = reader.ReadFloat();
      _logicalDpiY = reader.ReadFloat();
      _physicalDpiX = reader.ReadFloat();
      _physicalDpiY = reader.ReadFloat();
      _primaryScreenBounds = reader.ReadRectangle();
      _measurementDevice = (MeasurementDeviceEnum)reader.ReadEnum();
      _measurementPrinterName = reader.ReadString();
      _measurementDpi = reader.ReadFloat();
      _documentFormatVersion = reader.ReadString();
      _assemblyVersion = reader.ReadString();
      _culture = reader.ReadString();
      _osVersion = reader.ReadString();
      reader.ReadEnd();
    }
  }
}
