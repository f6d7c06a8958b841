using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using C1.Util.Win;

namespace C1.FenleVel {
  /// <summary>
  /// Reads a special info that is incorporated in image metafiles generated
  /// by GdiStream.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1MetafileInfoReader : IDisposable {
    private C1MetafileInfo info;

    /// <summary>
    /// Initializes a new C1MetafileInfoReader instance.
    /// </summary>
    public C1MetafileInfoReader() {
    }

    /// <summary>
    /// Only the first GDI comment carrying the tag marker is decoded; later records are ignored
    /// once info is set.
    /// </summary>
    private bool metafile_EnumerateCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData) {
      if (info == null && recordType == EmfPlusRecordType.EmfGdiComment) {
        byte[] buff = null;
        if (data != IntPtr.Zero) {
          buff = new byte[dataSize];
          Marshal.Copy(data, buff, 0, dataSize);
        }
        if (buff != null && buff.Length > 0) {
          BinaryReader br = new BinaryReader(new MemoryStream(buff));
          // Skips the leading 32-bit value of the comment data before checking the marker written
          // by ToByteArray.
          br.ReadUInt32();
          if (br.ReadUInt32() == 0x88880004) {
            // The length is in UTF-16 characters, so two bytes are read per character.
            uint len = br.ReadUInt32();
            string xml = Encoding.Unicode.GetString(br.ReadBytes((int)(len * 2)));
            try {
              info = C1MetafileInfo.FromMetafileTag(xml);
            }
            catch {
              info = null;
            }
          }
        }
      }
      // Returning true keeps the enumeration going through every record.
      return true;
    }

    /// <summary>
    /// Reads a C1MetafileInfo instance from an image created by GdiStream.
    /// </summary>
    /// <param name="metafile">The metafile written by GdiStream.</param>
    /// <returns>A C1MetafileInfo instance, or null if nothing is found.</returns>
    public C1MetafileInfo ReadMetafileInfo(Metafile metafile) {
      // Cleared first so a reader used again does not return the previous result.
      info = null;
      using (GraphicsHolder gh = GraphicsHolder.FromBitmap()) {
        gh.Graphics.EnumerateMetafile(metafile, PointF.Empty, new Graphics.EnumerateMetafileProc(metafile_EnumerateCallback));
      }
      return info;
    }

    /// <summary>
    /// Releases the metafile info that was read.
    /// </summary>
    public void Dispose() {
      info = null;
    }
  }
}
