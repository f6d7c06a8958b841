using System;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C1.FenleVel;
using C1.Util.Win;
using System.Drawing;

namespace C1.FenleVel
{
	/// <summary>
	/// Contains information about properties stored within a metafile.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1MetafileInfo
	{
		private float _widthMm;
		private float _heightMm;
		private float _dpiX;
		private float _dpiY;
		private bool _isPrinter;

		public C1MetafileInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MetafileInfo"/> class.
		/// </summary>
		/// <param name="widthMm">The width of the metafile, in millimeters.</param>
		/// <param name="heightMm">The height of the metafile, in millimeters.</param>
		/// <param name="dpiX">The horizontal resolution, in dots per inch.</param>
		/// <param name="dpiY">The vertical resolution, in dots per inch.</param>
		/// <param name="isPrinter">
		/// True to indicate the metafile is for rendering primarily for printing;
		/// False to indicate the metafile is for rendering primarily for the screen.
		/// </param>
		public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY, bool isPrinter)
			: this()
		{
			_isPrinter = isPrinter;
			_widthMm = widthMm;
			_heightMm = heightMm;
			_dpiX = dpiX;
			_dpiY = dpiY;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MetafileInfo"/> class.
		/// Automatically determines whether the metadata is for screen rendering or
		/// print rendering based on the resolution.
		/// </summary>
		/// <param name="widthMm">The width of the metafile, in millimeters.</param>
		/// <param name="heightMm">The height of the metafile, in millimeters.</param>
		/// <param name="dpiX">The horizontal resolution, in dots per inch.</param>
		/// <param name="dpiY">The vertical resolution, in dots per inch.</param>
		public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY)
			: this(widthMm, heightMm, dpiX, dpiY, !GraphicsUtils.IsScreenResolution(dpiX, dpiY))
		{
		}

		/// <summary>
		/// Returns null when no element is found or when a numeric attribute does not parse;
		/// attributes that are absent stay 0 or false.
		/// </summary>
		public static C1MetafileInfo FromMetafileTag(string tag)
		{
			using (var sr = new StringReader(tag))
			{
				using (var xtr = new XmlTextReader(sr))
				{
					// Clearing the resolver keeps the reader from resolving external resources
					// referenced by the tag text.
					xtr.XmlResolver = null;

					// Read root.
					xtr.MoveToContent();
					while (xtr.Name != "C1MetafileInfo" && xtr.NodeType != XmlNodeType.Element)
						xtr.Read();
					if (xtr.NodeType != XmlNodeType.Element)
						return null;

					// Read attributes.
					var widthMm = 0.0f;
					var heightMm = 0.0f;
					var dpiX = 0.0f;
					var dpiY = 0.0f;
					var isPrinter = false;
					while (xtr.MoveToNextAttribute())
					{
						// Attribute names are matched case-insensitively, so the "dpiX" and "dpiY"
						// written by ToMetafileTag match the lowercase cases here.
						switch (xtr.Name.ToLower())
						{
							case "w":
								if (!float.TryParse(xtr.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out widthMm))
									return null;
								break;
							case "h":
								if (!float.TryParse(xtr.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out heightMm))
									return null;
								break;
							case "dpix":
								if (!float.TryParse(xtr.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dpiX))
									return null;
								break;
							case "dpiy":
								if (!float.TryParse(xtr.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dpiY))
									return null;
								break;
							case "prn":
								// Only the exact lowercase "true" marks a printer record; any
								// other value means screen.
								isPrinter = xtr.Value == "true";
								break;
						}
					}

					// The four-argument constructor is not used here, so the stored printer flag
					// is kept rather than recomputed from the resolution.
					return new C1MetafileInfo(widthMm, heightMm, dpiX, dpiY, isPrinter);
				}
			}
		}

		/// <summary>
		/// Layout is a marker value, the tag length in UTF-16 characters, then the UTF-16 bytes.
		/// The reader multiplies the length by 2 to get the byte count, so the length and the
		/// encoding must change together.
		/// </summary>
		private byte[] Encode()
		{
			var tag = ToMetafileTag();
			var tagBytes = Encoding.Unicode.GetBytes(tag);

			var memStream = new MemoryStream();
			var binWriter = new BinaryWriter(memStream);
			binWriter.Write(2290614276u);
			binWriter.Write((uint)tag.Length);
			binWriter.Write(tagBytes);

			binWriter.Flush();
			return memStream.ToArray();
		}

		/// <summary>
		/// Numbers are written with the invariant culture so that FromMetafileTag, which parses
		/// with the invariant culture, reads them back regardless of the current locale.
		/// </summary>
		public string ToMetafileTag()
		{
			var sb = new StringBuilder();
			using (var sw = new StringWriter(sb))
			{
				using (var xtw = new XmlTextWriter(sw))
				{
					xtw.WriteStartElement("C1MetafileInfo");
					xtw.WriteAttributeString("w", _widthMm.ToString(CultureInfo.InvariantCulture));
					xtw.WriteAttributeString("h", _heightMm.ToString(CultureInfo.InvariantCulture));
					xtw.WriteAttributeString("dpiX", _dpiX.ToString(CultureInfo.InvariantCulture));
					xtw.WriteAttributeString("dpiY", _dpiY.ToString(CultureInfo.InvariantCulture));
					xtw.WriteAttributeString("prn", _isPrinter ? "true" : "false");
					xtw.WriteEndElement();
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Writes metadata information to the current drawing context.
		/// </summary>
		/// <param name="graphics">
		/// The context to receive the metadata.
		/// An enhanced metafile must be opened using this context.
		/// </param>
		public void WriteToMetafile(Graphics graphics)
		{
			// Failures are swallowed so that writing the record never breaks rendering.
			try
			{
				var hdc = graphics.GetHdc();
				WriteToMetafile(hdc);
				// ReleaseHdc is skipped if GetHdc succeeds and a later step throws.
				graphics.ReleaseHdc(hdc);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes metadata information to the current drawing context.
		/// </summary>
		/// <param name="hdc">
		/// Handle to a device context.
		/// The device context must reference an enhanced metafile.
		/// </param>
		public void WriteToMetafile(IntPtr hdc)
		{
			try
			{
				var d = Encode();
				// The record is stored as a GDI comment, which adds no drawing output to the
				// metafile.
				Win32.GdiComment(hdc, (uint)d.Length, d);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Gets or sets the width of the metafile, in millimeters.
		/// </summary>
		public float WidthMm
		{
			get { return _widthMm; }
			set { _widthMm = value; }
		}

		/// <summary>
		/// Gets or sets the height of the metafile, in millimeters.
		/// </summary>
		public float HeightMm
		{
			get { return _heightMm; }
			set { _heightMm = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal resolution of the metafile, in dots per inch.
		/// </summary>
		public float DpiX
		{
			get { return _dpiX; }
			set { _dpiX = value; }
		}

		/// <summary>
		/// Gets or sets the vertical resolution of the metafile, in dots per inch.
		/// </summary>
		public float DpiY
		{
			get { return _dpiY; }
			set { _dpiY = value; }
		}

		/// <summary>
		/// Gets or sets whether the metafile is primarily for print rendering (true) or for screen rendering (false).
		/// Normally this is determined automatically based on the resolution.
		/// </summary>
		public bool IsPrinter
		{
			get { return _isPrinter; }
			set { _isPrinter = value; }
		}

		/// <summary>
		/// Gets the width of the metafile, in pixels.
		/// </summary>
		[XmlIgnore]
		public float WidthPx
		{
			// Converts millimetres to inches and then to pixels; for example, 254 mm at 96 dpi
			// gives 960 px.
			get { return (float)(_widthMm / 25.4 * _dpiX); }
		}

		/// <summary>
		/// Gets the height of the metafile, in pixels.
		/// </summary>
		[XmlIgnore]
		public float HeightPx
		{
			get { return (float)(_heightMm / 25.4 * _dpiY); }
		}

		/// <summary>
		/// Gets the width of the metafile, in 1/72nds of an inch.
		/// </summary>
		[XmlIgnore]
		public float WidthPoints
		{
			// 254 mm is 10 inches, which gives 720 points.
			get { return (float)(_widthMm / 25.4 * 72); }
		}

		/// <summary>
		/// Gets the height of the metafile, in 1/72nds of an inch.
		/// </summary>
		[XmlIgnore]
		public float HeightPoints
		{
			get { return (float)(_heightMm / 25.4 * 72); }
		}
	}

	/// <summary>
	/// Reads metadata information in a metafile that was written with the <see cref="C1MetafileInfo"/> class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1MetafileInfoReader : IDisposable
	{
		private C1MetafileInfo _metafileInfo;

		/// <summary>
		/// Creates a new <see cref="C1MetafileInfoReader"/>.
		/// </summary>
		public C1MetafileInfoReader()
		{
		}

		/// <summary>
		/// Only the first comment that carries the marker is parsed; later records are skipped once
		/// a result is set. Returning true keeps enumeration running to the end either way.
		/// </summary>
		private bool FindMetafileInfoCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			if (_metafileInfo == null)
			{
				if (recordType == EmfPlusRecordType.EmfGdiComment)
				{
					byte[] d = null;
					if (data != IntPtr.Zero)
					{
						d = new byte[dataSize];
						Marshal.Copy(data, d, 0, dataSize);
					}

					if (d != null && d.Length > 0)
					{
						var r = new BinaryReader(new MemoryStream(d));
						// The leading 32 bits of the comment data come before the encoded record
						// and are skipped, so the marker is compared in the second slot.
						r.ReadUInt32();
						if (r.ReadUInt32() == 2290614276u)
						{
							var stringByteLength = r.ReadUInt32();
							// The stored length counts UTF-16 characters, so twice that number of
							// bytes is read.
							var s = Encoding.Unicode.GetString(r.ReadBytes((int)(2 * stringByteLength)));

							// A malformed tag yields null instead of aborting enumeration.
							try { _metafileInfo = C1MetafileInfo.FromMetafileTag(s); }
							catch { _metafileInfo = null; }
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Reads metadata information from a metafile.
		/// </summary>
		/// <param name="metafile">The metafile from which to read the data.</param>
		/// <returns>The values of the metadata location within the metafile.</returns>
		public C1MetafileInfo ReadMetafileInfo(Metafile metafile)
		{
			// Reset so that a result from an earlier metafile is never returned; null means no
			// record was found.
			_metafileInfo = null;

			using (var gdi = GraphicsHolder.FromBitmap())
			{
				// The metafile is enumerated against a bitmap-backed context only to reach its
				// records through the callback.
				gdi.Graphics.EnumerateMetafile(metafile, PointF.Empty, FindMetafileInfoCallback);
			}

			return _metafileInfo;
		}

		/// <summary>
		/// Releases resources allocated by the <see cref="C1MetafileInfoReader"/>.
		/// </summary>
		public void Dispose()
		{
			// Remind that this methods can be called multiple times.
			_metafileInfo = null;
		}
	}
}
