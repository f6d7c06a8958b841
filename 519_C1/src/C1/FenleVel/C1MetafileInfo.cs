using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Util.Win;

namespace C1.FenleVel {
  /// <summary>
  /// Contains the information on a metafile. Used by render engine for PDF export
  /// from rendered document.
  /// </summary>
  /// <remarks>
  /// The information in this class cannot be obtained from the metafile itself
  /// since GDI+ does not provide the corresponding API. E.g. Graphics.DpiX returns
  /// the screen resolution even when the graphics object is the metafile recording one.
  /// </remarks>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1MetafileInfo {

    private float widthMm;
    private float heightMm;
    private float dpiX;
    private float dpiY;
    private bool isPrinter;

    /// <summary>
    /// Initializes a new instance of the C1MetafileInfo class.
    /// </summary>
    public C1MetafileInfo() { }

    /// <summary>
    /// Initializes a new instance of the C1MetafileInfo class.
    /// </summary>
    /// <param name="widthMm">The metafile width, in millimeters.</param>
    /// <param name="heightMm">The metafile height, in millimeters.</param>
    /// <param name="dpiX">Horizontal resolution in dots per inch.</param>
    /// <param name="dpiY">Vertical resolution in dots per inch.</param>
    /// <param name="isPrinter">A value that indicates whether the metafile contains printer specific content.</param>
    public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY, bool isPrinter)
      : this() {
      this.isPrinter = isPrinter;
      this.widthMm = widthMm;
      this.heightMm = heightMm;
      this.dpiX = dpiX;
      this.dpiY = dpiY;
    }

    /// <summary>
    /// Initializes a new instance of the C1MetafileInfo class.
    /// </summary>
    /// <param name="widthMm">The metafile width, in millimeters.</param>
    /// <param name="heightMm">The metafile height, in millimeters.</param>
    /// <param name="dpiX">Horizontal resolution in dots per inch.</param>
    /// <param name="dpiY">Vertical resolution in dots per inch.</param>
    public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY) :
      this(widthMm, heightMm, dpiX, dpiY, !GraphicsUtils.IsScreenResolution(dpiX, dpiY)) {
    }

    /// <summary>
    /// Creates a C1MetafileInfo from a metafile tag.
    /// </summary>
    /// <param name="tag">The metafile tag.</param>
    /// <returns>A C1MetafileInfo instance, or null if the tag is not valid.</returns>
    public static C1MetafileInfo FromMetafileTag(string tag) {
      XmlReaderSettings settings = new XmlReaderSettings {
        DtdProcessing = DtdProcessing.Parse,
        MaxCharactersFromEntities = 1024,
        XmlResolver = null,
        IgnoreWhitespace = true,
        IgnoreComments = true,
        IgnoreProcessingInstructions = true,
        CheckCharacters = false
      };

      using (StringReader sr = new StringReader(tag)) {
        using (XmlReader reader = XmlReader.Create(sr, settings)) {
          reader.MoveToContent();

          // Advances until an element is reached; if none is found the tag is treated as invalid.
          while (reader.Name != "C1MetafileInfo" && reader.NodeType != XmlNodeType.Element) {
            reader.Read();
          }

          if (reader.NodeType != XmlNodeType.Element) {
            return null;
          }

          float widthMm = 0;
          float heightMm = 0;
          float dpiX = 0f;
          float dpiY = 0f;
          bool isPrn = false;

          // Attribute names are compared in lower case, so "dpiX" as written matches "dpix".
          // Missing attributes stay zero, and unknown ones are ignored.
          while (reader.MoveToNextAttribute()) {
            switch (reader.Name.ToLower()) {
              case "w":
                // Any value that is not a valid number rejects the whole tag.
                if (!float.TryParse(reader.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out widthMm)) return null;
                break;

              case "h":
                if (!float.TryParse(reader.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out heightMm)) return null;
                break;

              case "dpix":
                if (!float.TryParse(reader.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dpiX)) return null;
                break;

              case "dpiy":
                if (!float.TryParse(reader.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dpiY)) return null;
                break;

              case "prn":
                // Anything other than exactly "true" reads as false.
                isPrn = reader.Value == "true";
                break;
            }
          }

          return new C1MetafileInfo(widthMm, heightMm, dpiX, dpiY, isPrn);
        }
      }
    }

    /// <summary>
    /// Layout: the marker value, the XML length in characters, then the XML as UTF-16 bytes,
    /// matching what the reader checks for.
    /// </summary>
    private byte[] ToByteArray() {
      string xml = ToMetafileTag();
      var arr = Encoding.Unicode.GetBytes(xml);
      MemoryStream ms = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(ms);
      bw.Write(0x88880004);
      bw.Write((uint)xml.Length); //in chars
      bw.Write(arr);
      bw.Flush();
      return ms.ToArray();
    }

    /// <summary>
    /// Returns a metafile tag that contains this C1MetafileInfo.
    /// </summary>
    public string ToMetafileTag() {
      StringBuilder sb = new StringBuilder();
      using (StringWriter sw = new StringWriter(sb)) {
        using (XmlTextWriter xtw = new XmlTextWriter(sw)) {
          xtw.WriteStartElement("C1MetafileInfo");
          // Invariant culture keeps the decimal separator a period whatever the current locale, so
          // FromMetafileTag can parse it back.
          xtw.WriteAttributeString("w", widthMm.ToString(CultureInfo.InvariantCulture));
          xtw.WriteAttributeString("h", heightMm.ToString(CultureInfo.InvariantCulture));
          xtw.WriteAttributeString("dpiX", dpiX.ToString(CultureInfo.InvariantCulture));
          xtw.WriteAttributeString("dpiY", dpiY.ToString(CultureInfo.InvariantCulture));
          xtw.WriteAttributeString("prn", isPrinter ? "true" : "false");
          xtw.WriteEndElement();
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Writes the C1 MetafileInfo to the specified graphics object.
    /// The graphics object must be a Graphics obtained from a Metafile.
    /// </summary>
    /// <param name="graphics">The Graphics.</param>
    public void WriteToMetafile(Graphics graphics) {
      // Failures are swallowed, so a metafile can simply end up without a tag. If writing throws,
      // ReleaseHdc is skipped.
      try {
        IntPtr hdc = graphics.GetHdc();
        WriteToMetafile(hdc);
        graphics.ReleaseHdc(hdc);
      }
      catch { }
    }

    /// <summary>
    /// Writes the C1 MetafileInfo to the specified Hdc.
    /// The graphics object must be a Graphics obtained from a Metafile.
    /// </summary>
    /// <param name="hdc">The Hdc.</param>
    public void WriteToMetafile(IntPtr hdc) {
      try {
        byte[] data = ToByteArray();
        Win32.GdiComment(hdc, (uint)data.Length, data);
      }
      catch { }
    }

    /// <summary>
    /// Metafile width in millimeters.
    /// </summary>
    public float WidthMm {
      get { return widthMm; }
      set { widthMm = value; }
    }

    /// <summary>
    /// Metafile height in millimeters.
    /// </summary>
    public float HeightMm {
      get { return heightMm; }
      set { heightMm = value; }
    }

    /// <summary>
    /// Horizontal metafile resolution in dots per inch.
    /// </summary>
    public float DpiX {
      get { return dpiX; }
      set { dpiX = value; }
    }

    /// <summary>
    /// Vertical metafile resolution in dots per inch.
    /// </summary>
    public float DpiY {
      get { return dpiY; }
      set { dpiY = value; }
    }

    /// <summary>
    /// True if the metafile contains printer specific content.
    /// </summary>
    public bool IsPrinter {
      get { return isPrinter; }
      set { isPrinter = value; }
    }

    /// <summary>
    /// Metafile width in pixels.
    /// </summary>
    [XmlIgnore()]
    public float WidthPx {
      // Millimetres to inches, then to pixels; e.g. 254 mm at 96 dpi gives 254/25.4*96 = 960 px.
      get { return (float)(widthMm / 25.4 * dpiX); }
    }

    /// <summary>
    /// Metafile height in pixels.
    /// </summary>
    [XmlIgnore()]
    public float HeightPx {
      get { return (float)(heightMm / 25.4 * dpiY); }
    }

    /// <summary>
    /// Metafile width in points.
    /// </summary>
    [XmlIgnore()]
    public float WidthPoints {
      // At 72 points per inch, 254 mm gives 720 points.
      get { return (float)(widthMm / 25.4 * 72); }
    }

    /// <summary>
    /// Metafile height in points.
    /// </summary>
    [XmlIgnore()]
    public float HeightPoints {
      get { return (float)(heightMm / 25.4 * 72); }
    }
  }
}
