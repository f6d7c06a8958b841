using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// System information.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate()]
	internal class SystemInfo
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
		/// Creates new <see cref="SystemInfo"/> object.
		/// </summary>
		public SystemInfo()
		{
		}

		#region Internal methods.
		/// <summary>
		/// Initializes SystemInfo.
		/// </summary>
		public void Initialize()
		{
			// The fields are filled only by Initialize; a freshly constructed object holds zeros
			// and nulls until this runs or until deserialization sets them.
			_screenCount = Screen.AllScreens.Length;
			_logicalDpiX = GraphicsUtils.ScreenDpiX;
			_logicalDpiY = GraphicsUtils.ScreenDpiY;
			_physicalDpiX = GraphicsUtils.RealDpiX;
			_physicalDpiY = GraphicsUtils.RealDpiY;
			// Bounds are in virtual screen coordinates, so on a multi-monitor setup the origin
			// need not be (0, 0).
			_primaryScreenBounds = Screen.PrimaryScreen.Bounds;
			_measurementPrinterName = C1PrintDocument.MeasurementPrinterName;
			_measurementDpi = C1PrintDocument.MeasurementDpi;
			_measurementDevice = C1PrintDocument.MeasurementDevice;
			_documentFormatVersion = C1PrintDocument.DocumentFormatVersion;
			// The assembly version is stored as its string form, for example "2.0.20081.123", not
			// as a Version object.
			_assemblyVersion = C1PrintDocument.FormatVersion.AssemblyVersion.ToString();
			_culture = Application.CurrentCulture.ToString();
			_osVersion = Environment.OSVersion.VersionString;
		}
		#endregion

		#region Internal properties.
		/// <summary>
		/// Gets number of display monitors on the system.
		/// </summary>
		public int ScreenCount
		{
			get {return _screenCount;}
		}
		/// <summary>
		/// Gets the horizontal resolution, in dots per inch, of the display device.
		/// </summary>
		public float LogicalDpiX
		{
			get { return _logicalDpiX; }
		}
		/// <summary>
		/// Gets the vertical resolution, in dots per inch, of the display device.
		/// </summary>
		public float LogicalDpiY
		{
			get { return _logicalDpiY; }
		}
		/// <summary>
		/// Gets the horizontal resolution, in dots per inch, of the device.
		/// </summary>
		public float PhysicalDpiX
		{
			get { return _physicalDpiX; }
		}
		/// <summary>
		/// Gets the vertical resolution, in dots per inch, of the device.
		/// </summary>
		public float PhysicalDpiY
		{
			get { return _physicalDpiY; }
		}
		/// <summary>
		/// Gets the <see cref="System.Drawing.Rectangle"/> that represents the bounds of the primary display monitor in virtual screen coordinates.
		/// </summary>
		public System.Drawing.Rectangle PrimaryScreenBounds
		{
			get { return _primaryScreenBounds; }
		}
		/// <summary>
		/// Gets measurement device.
		/// </summary>
		public MeasurementDeviceEnum MeasurementDevice
		{
			get { return _measurementDevice; }
		}
		/// <summary>
		/// Gets measurement printer name.
		/// </summary>
		public string MeasurementPrinterName
		{
			// A null printer name is reported as an empty string, so callers never need a null
			// check.
			get 
			{
				if(_measurementPrinterName != null)
					return _measurementPrinterName; 
				else 
					return string.Empty;
			}
		}
		/// <summary>
		/// Gets measurement screen or printer dpi.
		/// </summary>
		public float MeasurementDpi
		{
			get { return _measurementDpi; }
		}
		/// <summary>
		/// Gets measurement device description.
		/// </summary>
		public string MeasurementDeviceDescription
		{
			get 
			{
				// With a screen device the description is the fixed word "Screen"; otherwise it is
				// the printer name, which may be empty.
				if(_measurementDevice == MeasurementDeviceEnum.Screen)
					return "Screen";
				else
					return MeasurementPrinterName;
			}
		}
		/// <summary>
		/// Gets document format version.
		/// </summary>
		public string DocumentFormatVersion
		{
			get { return _documentFormatVersion; }
		}
		/// <summary>
		/// Gets assembly version.
		/// </summary>
		public string AssemblyVersion
		{
			get { return _assemblyVersion; }
		}
		/// <summary>
		/// Gets culture.
		/// </summary>
		public string Culture
		{
			get { return _culture; }
		}
		/// <summary>
		/// Gets OS version.
		/// </summary>
		public string OSVersion
		{
			get { return _osVersion; }
		}
		#endregion
	}
}
