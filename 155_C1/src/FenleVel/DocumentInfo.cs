// In no part of this engine: what C1PrintDocument (018's and 019's halves) and C1MultiDocumentItem (519) record
// of a document: where it came from, how it was made, the format version it is written in, the machine it was
// made on, and a change of page numbering. Written from their callers.
using System;
using System.Windows.Forms;

namespace C1.FenleVel
{
    /// <summary>Where a document came from (saved documents keep the number).</summary>
    public enum DocumentOriginEnum
    {
        /// <summary>Made as a C1PrintDocument.</summary>
        C1PrintDocument,
        /// <summary>Rendered from a TalleRen report.</summary>
        TalleRen,
        /// <summary>Imported from a TalleRen report definition.</summary>
        ImportedTalleRen,
        /// <summary>Imported from an RDL file.</summary>
        ImportedRdl,
    }

    /// <summary>How a document's body was made.</summary>
    public enum DocumentCreationMode
    {
        /// <summary>Not known (a new or loaded document).</summary>
        Unknown,
        /// <summary>By Generate.</summary>
        Generate,
        /// <summary>Between StartDoc and EndDoc.</summary>
        StartEndDoc,
    }

    /// <summary>The version of the document format and the lowest assembly version that reads it.</summary>
    public class C1FormatVersion
    {
        private readonly Version _formatVersion;
        private readonly Version _assemblyVersion;

        /// <summary>Both versions as text ("2.7", "4.8.20251.708"); malformed text throws.</summary>
        public C1FormatVersion(string formatVersion, string assemblyVersion)
            : this(new Version(formatVersion), new Version(assemblyVersion))
        {
        }

        public C1FormatVersion(Version formatVersion, Version assemblyVersion)
        {
            _formatVersion = formatVersion;
            _assemblyVersion = assemblyVersion;
        }

        public Version FormatVersion => _formatVersion;

        public Version AssemblyVersion => _assemblyVersion;

        public override string ToString()
        {
            return string.Format("{0} ({1})", _formatVersion, _assemblyVersion);
        }
    }

    /// <summary>An object that tells the format version it is written in.</summary>
    internal interface IC1FormatVersionProvider
    {
        C1FormatVersion GetFormatVersion();
    }

    /// <summary>A change of page numbering at the start of a multi-document's item: the number set, or
    /// increased.</summary>
    public partial class PageNumberingChange
    {
        private PageNumberingChangeModeEnum _mode;
        private int _value;

        public PageNumberingChange(PageNumberingChangeModeEnum mode, int value)
        {
            _mode = mode;
            _value = value;
        }

        public PageNumberingChangeModeEnum Mode => _mode;

        public int Value => _value;

        /// <summary>The number a page numbered <paramref name="curPageNo"/> gets: the value (Set), or the
        /// number plus the value (Increment).</summary>
        public int GetPageNo(int curPageNo)
        {
            switch (_mode)
            {
                case PageNumberingChangeModeEnum.Set:
                    return _value;
                case PageNumberingChangeModeEnum.Increment:
                    return curPageNo + _value;
                default:
                    return curPageNo;
            }
        }
    }

    /// <summary>The conditions a document was made under (screens, resolutions, the measurement device, the
    /// versions, the culture and system), taken from the running machine by <see cref="Initialize"/>.</summary>
    internal partial class SystemInfo
    {
        // the C1d form: the members 104's SystemInfo writes (the physical resolutions as read by the writer)
        [System.Xml.Serialization.XmlAttribute("ScreenCount")] private int _screenCount;
        [System.Xml.Serialization.XmlAttribute("LogicalDpiX")] private float _logicalDpiX;
        [System.Xml.Serialization.XmlAttribute("LogicalDpiY")] private float _logicalDpiY;
        [System.Xml.Serialization.XmlAttribute("PhysicalDpiX")] private float _physicalDpiX;
        [System.Xml.Serialization.XmlAttribute("PhysicalDpiY")] private float _physicalDpiY;
        [System.Xml.Serialization.XmlAttribute("PrimaryScreenBounds")] private System.Drawing.Rectangle _primaryScreenBounds;
        [System.Xml.Serialization.XmlAttribute("MeasurementDevice")] private MeasurementDeviceEnum _measurementDevice;
        [System.Xml.Serialization.XmlAttribute("MeasurementPrinterName")] private string _measurementPrinterName;
        [System.Xml.Serialization.XmlAttribute("MeasurementDpi")] private float _measurementDpi;
        [System.Xml.Serialization.XmlAttribute("DocumentFormatVersion")] private string _documentFormatVersion;
        [System.Xml.Serialization.XmlAttribute("AssemblyVersion")] private string _assemblyVersion;
        [System.Xml.Serialization.XmlAttribute("Culture")] private string _culture;
        [System.Xml.Serialization.XmlAttribute("OSVersion")] private string _osVersion;

        public void Initialize()
        {
            Screen[] screens = Screen.AllScreens;
            _screenCount = screens.Length;
            _primaryScreenBounds = Screen.PrimaryScreen != null ? Screen.PrimaryScreen.Bounds : System.Drawing.Rectangle.Empty;
            _logicalDpiX = GraphicsUtils.ScreenDpiX;
            _logicalDpiY = GraphicsUtils.ScreenDpiY;
            _measurementPrinterName = C1PrintDocument.MeasurementPrinterName;
            _measurementDpi = C1PrintDocument.MeasurementDpi;
            _measurementDevice = C1PrintDocument.MeasurementDevice;
            _documentFormatVersion = C1PrintDocument.DocumentFormatVersion;
            _assemblyVersion = C1PrintDocument.FormatVersion.AssemblyVersion.ToString();
            _culture = Application.CurrentCulture.ToString();
            _osVersion = Environment.OSVersion.VersionString;
        }

        public int ScreenCount => _screenCount;
        public float LogicalDpiX => _logicalDpiX;
        public float LogicalDpiY => _logicalDpiY;
        public System.Drawing.Rectangle PrimaryScreenBounds => _primaryScreenBounds;
        public MeasurementDeviceEnum MeasurementDevice => _measurementDevice;
        public string MeasurementPrinterName => _measurementPrinterName ?? string.Empty;
        public float MeasurementDpi => _measurementDpi;
        public string DocumentFormatVersion => _documentFormatVersion;
        public string AssemblyVersion => _assemblyVersion;
        public string Culture => _culture;
        public string OSVersion => _osVersion;
    }
}
