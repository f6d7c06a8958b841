/*
 * Stores a page's size in millimetres, its DPI and a printer flag, and carries them inside a
 * metafile as a GDI comment record. ToMetafileTag writes the values as an XML element with
 * invariant-culture numbers. ToMetafileRecord prefixes that XML with a marker and a character
 * count, and WriteToMetafile emits the result as a comment on a device context.
 * C1MetafileInfoReader enumerates a metafile's records, takes the first comment carrying the
 * marker, and rebuilds the object with FromMetafileTag. The pixel and point properties are derived
 * from millimetres.
 */
using System;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using C1.Util.Win;

namespace C1.FenleVel
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1MetafileInfo
	{
		float _widthMm;
		float _heightMm;
		float _dpiX;
		float _dpiY;
		bool _isPrinter;

		public C1MetafileInfo()
		{
		}

		public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY, bool isPrinter) : this()
		{
			_isPrinter = isPrinter;
			_widthMm = widthMm;
			_heightMm = heightMm;
			_dpiX = dpiX;
			_dpiY = dpiY;
		}

		/// <summary>
		/// The printer flag is derived from the DPI: anything GraphicsUtils does not treat as
		/// screen resolution counts as a printer.
		/// </summary>
		public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY)
			: this(widthMm, heightMm, dpiX, dpiY, !GraphicsUtils.IsScreenResolution(dpiX, dpiY))
		{
		}

		public static C1MetafileInfo FromMetafileTag(string tag)
		{
			using (StringReader tr = new StringReader(tag))
			{
				using (XmlTextReader xtr = new XmlTextReader(tr))
				{
					xtr.DtdProcessing = DtdProcessing.Ignore;
					xtr.XmlResolver = null;
					xtr.MoveToContent();
					while (xtr.Name != "C1MetafileInfo" && xtr.NodeType != XmlNodeType.Element) xtr.Read();

					if (xtr.NodeType != XmlNodeType.Element)
					{
						return null;
					}

					float widthMm = 0;
					float heightMm = 0;
					float dpiX = 0;
					float dpiY = 0;
					bool isPrinter = false;
					
					while (xtr.MoveToNextAttribute())
					{
						// Attribute names are lowercased, so the written "dpiX" matches "dpix".
						// Unknown attributes are ignored, a missing value stays 0, and a number
						// that fails to parse makes the whole result null.
						switch (xtr.Name.ToLower())
						{
							case "w":
								if (!float.TryParse(xtr.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out widthMm))
								{
									return null;
								}
								break;
							case "h":
								if (!float.TryParse(xtr.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out heightMm))
								{
									return null;
								}
								break;
							case "dpix":
								if (!float.TryParse(xtr.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dpiX))
								{
									return null;
								}
								break;
							case "dpiy":
								if (!float.TryParse(xtr.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out dpiY))
								{
									return null;
								}
								break;
							case "prn":
								// Only the exact value "true" sets the flag; any other value,
								// including "True", leaves it false.
								isPrinter = (xtr.Value == "true");
								break;
						}
					}

					return new C1MetafileInfo(widthMm, heightMm, dpiX, dpiY, isPrinter);
				}
			}
		}

		byte[] ToMetafileRecord()
		{
			// The record is a uint marker, then the string length in characters, then the UTF-16
			// bytes, which are twice that count.
			string str = ToMetafileTag();
			byte[] strBytes = Encoding.Unicode.GetBytes(str);

			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(0x88880004);
			bw.Write((uint)str.Length);
			bw.Write(strBytes);
			bw.Flush();

			return ms.ToArray();
		}

		public string ToMetafileTag()
		{
			StringBuilder sb = new StringBuilder();
			using (StringWriter sw = new StringWriter(sb))
			{
				using (XmlTextWriter xw = new XmlTextWriter(sw))
				{
					xw.WriteStartElement("C1MetafileInfo");
					// Invariant culture keeps '.' as the decimal separator in every locale,
					// matching the invariant parsing in FromMetafileTag.
					xw.WriteAttributeString("w", _widthMm.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteAttributeString("h", _heightMm.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteAttributeString("dpiX", _dpiX.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteAttributeString("dpiY", _dpiY.ToString(System.Globalization.CultureInfo.InvariantCulture));
					xw.WriteAttributeString("prn", _isPrinter ? "true" : "false");
					xw.WriteEndElement();
				}
			}
			return sb.ToString();
		}

		public void WriteToMetafile(Graphics graphics)
		{
			try
			{
				// get the handle to the device context that created this metafile
				IntPtr hdc = graphics.GetHdc();
				WriteToMetafile(hdc);
				graphics.ReleaseHdc(hdc);
			}
			catch
			{
			}
		}

		public void WriteToMetafile(IntPtr hdc)
		{
			try
			{
				byte[] metafileBytes = ToMetafileRecord();
				Win32.GdiComment(hdc, (uint)metafileBytes.Length, metafileBytes);
			}
			catch
			{
			}
		}

		public float WidthMm
		{
			get { return _widthMm; }
			set { _widthMm = value; }
		}

		public float HeightMm
		{
			get { return _heightMm; }
			set { _heightMm = value; }
		}

		public float DpiX
		{
			get { return _dpiX; }
			set { _dpiX = value; }
		}

		public float DpiY
		{
			get { return _dpiY; }
			set { _dpiY = value; }
		}

		public bool IsPrinter
		{
			get { return _isPrinter; }
			set { _isPrinter = value; }
		}

		[XmlIgnore]
		public float WidthPx
		{
			// Millimetres are converted to inches, then multiplied by DPI; for example, 210 mm at
			// 96 dpi gives about 793.7 px.
			get { return (float)(_widthMm / 25.4 * _dpiX); }
		}

		[XmlIgnore]
		public float HeightPx
		{
			get { return (float)(_heightMm / 25.4 * _dpiY); }
		}

		[XmlIgnore]
		public float WidthPoints
		{
			// Points are 72 per inch, so 210 mm gives about 595.3 points.
			get { return (float)(_widthMm / 25.4 * 72); }
		}

		[XmlIgnore]
		public float HeightPoints
		{
			get { return (float)(_heightMm / 25.4 * 72); }
		}
	}


	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1MetafileInfoReader : IDisposable
	{
		C1MetafileInfo _metafileInfo;

		public C1MetafileInfoReader()
		{
		}

		bool Callback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			// Only the first comment that parses is kept; once _metafileInfo is set, later records
			// are skipped.
			if (_metafileInfo == null && recordType == EmfPlusRecordType.EmfGdiComment)
			{
				byte[] bytes = null;
				if (data != IntPtr.Zero)
				{
					bytes = new byte[dataSize];
					Marshal.Copy(data, bytes, 0, dataSize);
				}
				if (bytes != null && bytes.Length > 0)
				{
					BinaryReader br = new BinaryReader(new MemoryStream(bytes));
					// comment length in bytes
					br.ReadUInt32();
					// The reader skips one leading uint, then accepts the comment only if the next
					// uint equals the marker ToMetafileRecord writes first.
					if (br.ReadUInt32() == 0x88880004)
					{
						uint charCount = br.ReadUInt32();
						// The stored count is in characters, so twice as many bytes are read for
						// UTF-16.
						string comment = Encoding.Unicode.GetString(br.ReadBytes((int) charCount * 2));
						try
						{
							_metafileInfo = C1MetafileInfo.FromMetafileTag(comment);
						}
						catch
						{
							// A malformed tag leaves the field null, so a later comment record can
							// still supply the info.
							_metafileInfo = null;
						}
					}
				}
			}
			// Returning true lets enumeration continue through every record.
			return true;
		}

		public C1MetafileInfo ReadMetafileInfo(Metafile metafile)
		{
			// The field is cleared first so the same reader can be used for several metafiles.
			_metafileInfo = null;
			using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
			{
				gh.Graphics.EnumerateMetafile(
					metafile,
					PointF.Empty,
					new Graphics.EnumerateMetafileProc(Callback));
			}
			return _metafileInfo;
		}

		public void Dispose()
		{
			_metafileInfo = null;
		}
	}
}
