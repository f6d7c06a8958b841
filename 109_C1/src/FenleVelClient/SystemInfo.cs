/*
 * Captures a snapshot of the display, measurement and runtime environment. After the default
 * constructor all fields are zero, null or the enum default. Init fills them at the moment it is
 * called, reading from Screen, the static members of C1Conversions and C1PrintDocument, the
 * application culture and Environment. The properties only return the stored snapshot, so the
 * values do not follow later changes unless Init is called again. Every field is mapped to an XML
 * attribute, so the snapshot can be written and read back with the data it describes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace C1.FenleVelClient {
	internal class SystemInfo {
		#region fields...
		[System.Xml.Serialization.XmlAttribute("ScreenCount")]
		private int	_screenCount;
		[System.Xml.Serialization.XmlAttribute("LogicalDpiX")]
		private float _logicalDpiX;
		[System.Xml.Serialization.XmlAttribute("LogicalDpiY")]
		private float _logicalDpiY;
		[System.Xml.Serialization.XmlAttribute("PhysicalDpiX")]
		private float _physicalDpiX;
		[System.Xml.Serialization.XmlAttribute("PhysicalDpiY")]
		private float _physicalDpiY;
		[System.Xml.Serialization.XmlAttribute("PrimaryScreenBounds")]
		private Rectangle _primaryScreenBounds;
		[System.Xml.Serialization.XmlAttribute("MeasurementDevice")]
		private MeasurementDeviceEnum _measurementDevice;
		[System.Xml.Serialization.XmlAttribute("MeasurementPrinterName")]
		private string _measurementPrinterName;
		[System.Xml.Serialization.XmlAttribute("MeasurementDpi")]
		private float _measurementDpi;
		[System.Xml.Serialization.XmlAttribute("DocumentFormatVersion")]
		private string _documentFormatVersion;
		[System.Xml.Serialization.XmlAttribute("AssemblyVersion")]
		private string _assemblyVersion;
		[System.Xml.Serialization.XmlAttribute("Culture")]
		private	string _culture;
		[System.Xml.Serialization.XmlAttribute("OSVersion")]
		private string _oSVersion;
		#endregion

		#region constructors...
		/// <summary>
		/// Default constructor to enable serialization, creating a copy and similar.
		/// </summary>
		public SystemInfo() {
		}
		#endregion 

		#region ** public
		/// <summary>
		/// Call this before relying on any property. Calling it again overwrites every field with
		/// the values current at that moment.
		/// </summary>
		public void	Init() {
            _screenCount = Screen.AllScreens.Length;
            _logicalDpiX = C1Conversions.LogicalDpiX;
            _logicalDpiY = C1Conversions.LogicalDpiY;
            _physicalDpiX = C1Conversions.PhysicalDpiX;
            _physicalDpiY = C1Conversions.PhysicalDpiY;
            // Screen bounds are in pixels and include the taskbar area, unlike the working area.
            _primaryScreenBounds = Screen.PrimaryScreen.Bounds;
            _measurementPrinterName = C1PrintDocument.MeasurementPrinterName;
            _measurementDpi = C1PrintDocument.MeasurementDpi;
            _measurementDevice = C1PrintDocument.MeasurementDevice;
            _documentFormatVersion = C1PrintDocument.DocumentFormatVersion;
            // The version is kept as its string form, so it reads back as text after
            // serialization.
            _assemblyVersion = C1PrintDocument.FormatVersion.GetAssemblyVersion().ToString();
            // CultureInfo.ToString yields the culture name, such as "en-US".
            _culture = Application.CurrentCulture.ToString();
            _oSVersion = Environment.OSVersion.VersionString;
        }
		#endregion 

		#region ** properties
		public int ScreenCount {
			get {
				return _screenCount;
			}
		}
		public float LogicalDpiX {
			get {
				return _logicalDpiX;
			}
		}
		public float LogicalDpiY {
			get {
				return _logicalDpiY;
			}
		}
		public float PhysicalDpiX {
			get {
				return _physicalDpiX;
			}
		}
		public float PhysicalDpiY {
			get {
				return _physicalDpiY;
			}
		}
		public Rectangle PrimaryScreenBounds {
			get {
				return _primaryScreenBounds;
			}
		}
		public MeasurementDeviceEnum MeasurementDevice {
			get {
				return _measurementDevice;
			}
		}
		/// <summary>
		/// Null becomes empty, which also affects MeasurementDeviceDescription.
		/// </summary>
		public	string MeasurementPrinterName {
			get {
				if (_measurementPrinterName != null) 
					return _measurementPrinterName;
				return string.Empty;
			}
		}
		public float MeasurementDpi {
			get {
				return _measurementDpi;
			}
		}
		/// <summary>
		/// Returns the literal "Screen" for the screen device. Any other device shows the printer
		/// name, which is an empty string when none was recorded.
		/// </summary>
		public string MeasurementDeviceDescription {
			get {
				if (_measurementDevice == MeasurementDeviceEnum.Screen)
					return "Screen";
				return this.MeasurementPrinterName;
			}
		}
		/// <summary>
		/// Unlike MeasurementPrinterName, this and the remaining string properties return null
		/// until Init has run.
		/// </summary>
		public string DocumentFormatVersion {
			get {
				return _documentFormatVersion;
			}
		}
		public string AssemblyVersion {
			get {
				return _assemblyVersion;
			}
		}
		public string Culture {
			get {
				return	_culture;
			}
		}
		public string OSVersion {
			get {
				return _oSVersion;
			}
		}
		#endregion 
	}	
}
