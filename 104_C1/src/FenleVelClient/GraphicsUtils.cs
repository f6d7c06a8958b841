using System;
using C1.Util.Win;
using System.Drawing.Imaging;
using System.Drawing;
using System.Reflection;
using ComponentModel=System.ComponentModel;
using Drawing=System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;

namespace C1.FenleVelClient
{
    /// <summary>
    /// All members are static; the static constructor caches the screen DPI values and two
    /// reflection handles once per process, so later display changes are seen only after
    /// RecalcScreenDpi.
    /// </summary>
    internal class GraphicsUtils
    {
        static GraphicsUtils()
        {
            GetScreenDpi(out _screenDpiX, out _screenDpiY, out _realDpiX, out _realDpiY, out _realScreenDpiX, out _realScreenDpiY);
            // Looks up ImageFormat.FindEncoder by reflection; the result can be null, which
            // FindImageCodecInfo checks for.
            s_methodInfoImageFormatFindEncoder = typeof(ImageFormat).GetMethod("FindEncoder", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] {}, null);
            // Reflection handle for the "interpolationColorsWasSet" field of LinearGradientBrush;
            // null if that field does not exist.
            s_fieldInfoLinearGradientBruhInterpolationColorsWasSet = typeof(LinearGradientBrush).GetField("interpolationColorsWasSet", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        /// <summary>
        /// Returns angle for particular angle distortion transform matrix
        /// </summary>
        /// <param name="m12"></param>
        /// <param name="m21"></param>
        /// <param name="m22"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <returns></returns>
        static internal double GetAngleFromTransformMatrix(double m12, double m21, double m22, double dx, double dy)
        {
            // The cosine of the angle is m22 divided by the length of the (m21, m22) column, so
            // scale cancels out; with m21 = 0 and m22 = 2 this gives Acos(1) = 0. When m21 and m22
            // are both zero the division yields NaN.
            double angle = Math.Acos(m22 / Math.Sqrt(m21 * m21 + m22 * m22));
            // Acos only returns 0..PI, so a negative m12 mirrors the angle into PI..2*PI; for
            // example, PI/2 becomes 3*PI/2. The dx and dy arguments are not used.
            if(m12 < 0) angle = (2.0 * Math.PI) - angle;
            return angle;
        }

        static internal Drawing.Color ConvertColor(Drawing.Color source)
        {
            return source;
        }

        static internal bool IsLinearGradientBrushHasInterpolationColors(LinearGradientBrush brush)
        {
            // Throws if the field was not found (null handle) or the brush is null.
            return (bool)s_fieldInfoLinearGradientBruhInterpolationColorsWasSet.GetValue(brush);
        }

        /// <summary>
        /// Reads a <see cref="System.Drawing.Imaging.Metafile">Metafile</see> from a binary array.
        /// </summary>
        /// <param name="imageData">A binary array stores metafile data.</param>
        /// <returns>A <see cref="System.Drawing.Imaging.Metafile">Metafile</see> instance, or null.</returns>
        public static System.Drawing.Imaging.Metafile ReadMetafileFromMemory(byte[] imageData)
        {
            // Tries the bytes as an enhanced metafile first; the returned handle is passed to
            // Metafile with deleteEmf true, so the Metafile owns it and deletes it on dispose.
            IntPtr handle = Win32.SetEnhMetaFileBits((uint)imageData.Length, imageData);
            if (handle != IntPtr.Zero)
                return new Metafile(handle, true);
            // Fallback for other formats that GDI+ can parse. The stream stays open on success
            // because the Metafile reads from it later, and a parse failure returns null instead
            // of throwing.
            MemoryStream ms = new MemoryStream();
            ms.Write(imageData, 0, imageData.Length);
            ms.Seek(0, SeekOrigin.Begin);
            try
            {
                return new Metafile(ms);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a metafile to a binary array.
        /// </summary>
        /// <param name="metafile">The metafile instance.</param>
        /// <returns>A binary array of the specified metafile object.</returns>
        public static byte[] WriteMetafileToMemory(System.Drawing.Imaging.Metafile metafile)
        {
            // Works on a clone because GetHenhmetafile makes the metafile it is called on invalid,
            // so the caller's instance stays usable.
            using (Metafile metafile0 = (Metafile)metafile.Clone())
            {
                MetafileHeader header = metafile0.GetMetafileHeader();
                if (header.IsWmf())
                {
                    // Replace the non-standard WMF header received from GetMetaFileBitsEx
                    int width = metafile0.Width;
                    int height = metafile0.Height;
                    float dpi = metafile0.VerticalResolution;
                    IntPtr henhmetafile = metafile0.GetHenhmetafile();
                    // A first call with a zero buffer returns the required byte count; zero means
                    // the bits cannot be read and the method returns null.
                    uint size = Win32.GetMetaFileBitsEx(henhmetafile, 0, IntPtr.Zero);
                    if (size > 0)
                    {
                        Win32.WMF_SPECIAL_HEADER templateHeader = new Win32.WMF_SPECIAL_HEADER();
                        // hardcode correct "Special (placeable) device-independent Metafile 32-bit" header (22 bytes)
                        // 0x9AC6CDD7 Id - in little endian order
                        templateHeader.Key = 0x9AC6CDD7;
                        templateHeader.Handle = 0;
                        templateHeader.Left = 0;
                        templateHeader.Top = 0;
                        // The bounds are cast to short, so widths or heights above 32767 wrap
                        // around.
                        templateHeader.Right = (short)width;
                        templateHeader.Bottom = (short)height;
                        templateHeader.Inch = (ushort)dpi;
                        templateHeader.Reserved = 0;
                        templateHeader.Checksum = 0;
                        // The checksum is the XOR of the preceding ten 16-bit words of the header,
                        // so every header field must be set before this chain runs.
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Key >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Key >> 16) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Handle >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Left >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Top >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Right >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Bottom >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Inch >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Reserved >> 0) & 0xFFFF));
                        templateHeader.Checksum ^= ((ushort)((templateHeader.Reserved >> 16) & 0xFFFF));

                        // Second call fills the buffer, then the handle is deleted because the
                        // clone no longer owns it.
                        byte[] data = new byte[size];
                        Win32.GetMetaFileBitsEx(henhmetafile, size, data);
                        Win32.DeleteMetaFile(henhmetafile);

                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (BinaryWriter writer = new BinaryWriter(ms))
                            {
                                // The fields are written one at a time in header order
                                // (4+2+2+2+2+2+2+4+2 = 22 bytes) so no struct padding ends up in
                                // the output; the raw WMF bits follow directly.
                                writer.Write(templateHeader.Key);
                                writer.Write(templateHeader.Handle);
                                writer.Write(templateHeader.Left);
                                writer.Write(templateHeader.Top);
                                writer.Write(templateHeader.Right);
                                writer.Write(templateHeader.Bottom);
                                writer.Write(templateHeader.Inch);
                                writer.Write(templateHeader.Reserved);
                                writer.Write(templateHeader.Checksum);
                                writer.Write(data, 0, data.Length);
                            }

                            return ms.ToArray();
                        }
                    }

                    return null;
                }
                else if (header.IsEmfOrEmfPlus())
                {
                    // Same two-call pattern as the WMF branch: query the size, fill the buffer,
                    // free the handle. Any metafile that is neither WMF nor EMF returns null.
                    IntPtr henhmetafile = metafile0.GetHenhmetafile();
                    uint size = Win32.GetEnhMetaFileBits(henhmetafile, 0, IntPtr.Zero);
                    if (size > 0)
                    {
                        byte[] data = new byte[size];
                        Win32.GetEnhMetaFileBits(henhmetafile, size, data);
                        Win32.DeleteEnhMetaFile(henhmetafile);
                        return data;
                    }
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false and writes nothing when the metafile cannot be serialized, so the caller
        /// can fall back to a raster format.
        /// </summary>
        public static bool WriteMetafileToStream(System.Drawing.Imaging.Metafile metafile, Stream stream)
        {
            byte[] metafileData = WriteMetafileToMemory(metafile);
            if (metafileData == null)
                return false;
            stream.Write(metafileData, 0, metafileData.Length);
            return true;
        }

        public static bool WriteMetafileToFile(System.Drawing.Imaging.Metafile metafile, string fileName)
        {
            // FileMode.Create truncates an existing file, and the file is still created even when
            // false is returned.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
                return WriteMetafileToStream(metafile, fs);
        }

        public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat)
        {
            return SaveImageToStream(image, imageFormat, true);
        }
        public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat, bool keepAsMetafile)
        {
            // Returns either a non-empty stream or null. Every exception is swallowed and becomes
            // null.
            MemoryStream stream = new MemoryStream();
            try
            {
                // Metafiles are written as native metafile bytes when allowed; if that fails, the
                // raster path below is used instead.
                bool ok = keepAsMetafile && image is Metafile;
                if (ok)
                    ok = WriteMetafileToStream((Metafile)image, stream);
                if (!ok)
                {
                    // When no encoder is registered for the requested format, the image is saved
                    // as PNG, so the returned bytes may not match imageFormat.
                    if (FindImageCodecInfo(imageFormat) == null)
                        // this is standard bug in libgdiplib (Mono 2.0/2.2(?)): ImageFormat.Jpeg value == Guid.Empty,
                        // but it exists in the encoders collection.
                        // encoder not found - save by default to PNG
                        image.Save(stream, ImageFormat.Png);
                    else
                    {
                        try
                        {
                            image.Save(stream, imageFormat);
                        }
                        catch
                        {
                            // Retries once as PNG after a failed save; if PNG itself was
                            // requested, there is no further fallback. The stream may already hold
                            // partial data from the failed attempt.
                            if (imageFormat.Guid != ImageFormat.Png.Guid)
                                image.Save(stream, ImageFormat.Png);
                            else
                                return null;
                        }
                    }
                }
                // An empty result counts as failure, so callers never receive a zero-length
                // stream.
                if (stream.Length > 0)
                    return stream;
                stream.Close();
                return null;
            }
            catch
            {
                return null;
            }
        }

        public static byte[] SaveImageToMemory(Image image, ImageFormat imageFormat, bool keepAsMetafile)
        {
            MemoryStream stream = null;
            try
            {
                stream = SaveImageToStream(image, imageFormat, keepAsMetafile);
                // ToArray copies the bytes, so the stream can be disposed in the finally block.
                return stream == null ? null : stream.ToArray();
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }

        public static Image LoadImageFromMemory(byte[] data)
        {
            // Null or empty input returns null without throwing.
            if (data == null || data.Length == 0)
                return null;
            // The stream is left open on success because Image.FromStream needs it for the
            // lifetime of the image; it is disposed only on failure.
            MemoryStream s = new MemoryStream();
            s.Write(data, 0, data.Length);
            s.Seek(0, SeekOrigin.Begin);
            try
            {
                return Image.FromStream(s);
            }
            catch
            {
                s.Dispose();
                return null;
            }
        }

        public static ImageCodecInfo FindImageCodecInfo(ImageFormat imageFormat)
        {
            try
            {
                // Returns null when reflection did not find FindEncoder or when the invoke throws.
                if (s_methodInfoImageFormatFindEncoder == null)
                    return null;
                return s_methodInfoImageFormatFindEncoder.Invoke(imageFormat, null) as ImageCodecInfo;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The current horizontal real DPI resolution
        /// </summary>
        public static float RealDpiX { get { return _realDpiX; } }
        /// <summary>
        /// The current vertical real DPI resolution
        /// </summary>
        public static float RealDpiY { get { return _realDpiY; } }

        /// <summary>
        /// The current horizontal logical DPI resolution
        /// </summary>
        public static float ScreenDpiX { get { return _screenDpiX; } }
        /// <summary>
        /// The current vertical logical DPI resolution
        /// </summary>
        public static float ScreenDpiY { get { return _screenDpiY; } }

        /// <summary>
        /// The current horizontal real-logical DPI resolution
        /// </summary>
        public static float RealScreenDpiX { get { return _realScreenDpiX; } }
        /// <summary>
        /// The current vertical real-logical DPI resolution
        /// </summary>
        public static float RealScreenDpiY { get { return _realScreenDpiY; } }

        public static void GetScreenDpi(out float logicalDpiX, out float logicalDpiY, out float physicalDpiX, out float physicalDpiY, out float realLogicalDpiX, out float realLogicalDpiY)
        {
            // NOTE: this method may be used by the scalable code, don't use test environment with partial functionality here.
            // Return only real device DPI.
            try
            {
                // Mono has no GetDeviceCaps, and its desktop Graphics fails when it is finalized with its HDC
                // still out, so Mono takes the partial support below from the start
                if (Type.GetType("Mono.Runtime") != null)
                    throw new PlatformNotSupportedException();
                // A Graphics for the desktop window provides the logical DPI and an HDC for the
                // GetDeviceCaps queries.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    logicalDpiX = g.DpiX;
                    logicalDpiY = g.DpiY;
                    IntPtr hdc = g.GetHdc();
#pragma warning disable 618
                    // HORZRES = 0x8, VERTRES = 0xA
                    int screenDpiX = Win32.GetDeviceCaps(hdc, (int)DeviceCap.HORZRES);
                    int screenDpiY = Win32.GetDeviceCaps(hdc, (int)DeviceCap.VERTRES);
                    // DESKTOPHORZRES = 0x76, DESKTOPVERTRES = 0x75
                    int screenWidth = Win32.GetDeviceCaps(hdc, (int)DeviceCap.DESKTOPHORZRES);
                    int screenHeight = Win32.GetDeviceCaps(hdc, (int)DeviceCap.DESKTOPVERTRES);
#pragma warning restore 618
                    // Physical DPI is pixels divided by millimetres times 25.4; for example, 1920
                    // px across 508 mm gives 96. A size of 0 mm would produce infinity.
                    physicalDpiX = (float)((screenDpiX * 25.4) / Win32.GetDeviceCaps(hdc, (int)DeviceCap.HORZSIZE));
                    physicalDpiY = (float)((screenDpiY * 25.4) / Win32.GetDeviceCaps(hdc, (int)DeviceCap.VERTSIZE));
                    // Scales the logical DPI by the ratio of real desktop pixels to reported
                    // pixels. With 96 DPI, a 2880 px desktop and 1920 px reported, the result is
                    // 144.
                    realLogicalDpiX = (float)Math.Round(logicalDpiX * screenWidth / screenDpiX);
                    realLogicalDpiY = (float)Math.Round(logicalDpiY * screenHeight / screenDpiY);
                    // The HDC is released before the Graphics is disposed, but it is skipped if
                    // any of the earlier calls throws.
                    g.ReleaseHdc(hdc);
                }
            }
            catch
            {
                // wrong functionality;
                // use MONO partial support
                using (Bitmap bmp = new Bitmap(1, 1))
                {
                    logicalDpiX = bmp.HorizontalResolution;
                    logicalDpiY = bmp.VerticalResolution;
                }
                // When the desktop cannot be queried, the resolution of a 1x1 bitmap is used for
                // all six values.
                physicalDpiX = logicalDpiX;
                physicalDpiY = logicalDpiY;
                realLogicalDpiX = logicalDpiX;
                realLogicalDpiY = logicalDpiY;
            }
        }

        /// <summary>Recalculate the current device dpi. <note type="note">
        /// Use only for testing purposes. Don't use it in production code.
        /// </note></summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public static void RecalcScreenDpi()
        {
            // Overwrites the values cached by the static constructor; readers on other threads may
            // see a mix of old and new values.
            GetScreenDpi(out _screenDpiX, out _screenDpiY, out _realDpiX, out _realDpiY, out _realScreenDpiX, out _realScreenDpiY);
        }

        /// <summary>
        /// Returns native font handle. <note type="note">
        /// Don't use this method because returned fonts
        /// are not optimized and can produce rendering problems.
        /// </note></summary>
        /// <param name="font">.NET font</param>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public static IntPtr CreateFontHandle(Drawing.Font font)
        {
            using (Drawing.Bitmap bitmap = new Drawing.Bitmap(1, 1))
            using (Drawing.Graphics graphics = Graphics.FromImage(bitmap))
                return CreateFontHandle(font, graphics);
        }

        /// <summary>
        /// Returns native font handle for the specified .NET font
        /// and for the specified Graphics. <note type="note">
        /// This method should be used only for faster font creation only.
        /// Don't use this method because returned fonts
        /// are not optimized and can produce rendering problems.
        /// Pass graphics with the same horizontal resolution
        /// like the resolution of graphics for font drawing </note>
        /// </summary>
        /// <param name="font">.NET font</param>
        /// <param name="graphics">Graphics object with actual horizontal resolution</param>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public static IntPtr CreateFontHandle(Drawing.Font font, Drawing.Graphics graphics)
        {
            Win32.LOGFONT lfont = new Win32.LOGFONT();
            font.ToLogFont(lfont, graphics);
            // The caller owns the returned GDI font handle and must delete it; a zero handle means
            // creation failed.
            return Win32.CreateFontIndirect(lfont);
        }

        static float _realDpiX;
        static float _realDpiY;
        static float _screenDpiX;
        static float _screenDpiY;
        static float _realScreenDpiX;
        static float _realScreenDpiY;

        static MethodInfo s_methodInfoImageFormatFindEncoder;
        static FieldInfo s_fieldInfoLinearGradientBruhInterpolationColorsWasSet;
    }

    /// <summary>
    /// Class used to simplify the work with Graphics even
    /// when Graphics is extracted from external handled
    /// (e.g. expose event of Windows metafiles).
    /// </summary>
    [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
    public class GraphicsHolder : IDisposable
    {
        /// <summary>
        /// Graphics object with actual DPI resolution and return value of
        /// <see cref="FromDC(IntPtr)"/>, <see cref="FromGraphics(Graphics)"/>,
        /// <see cref="FromScreen()"/> and <see cref="FromBitmap()"/> methods.
        /// </summary>
        public Graphics Graphics { get; private set; }

        /// <summary>
        /// Actual horizontal DPI resolution of <see cref="Graphics">Graphics object.</see>
        /// 
        /// </summary>
        public float DpiX { get; private set; }

        /// <summary>
        /// Actual vertical DPI resolution of <see cref="Graphics">Graphics object.</see>
        /// </summary>
        public float DpiY { get; private set; }

        /// <summary>
        /// Private DC of the created graphics object. Zero if DC is not available
        /// </summary>
        private IntPtr DC { get; set; }

        /// <summary>
        /// Bitmap assigned to extracted graphics object. Maybe null
        /// </summary>
        private Bitmap Bitmap { get; set; }

        /// <summary>
        /// Indicates whether to perform cleanup on Grapchics object
        /// </summary>
        private bool Disposable { get; set; }

        /// <summary>
        /// Creates <see cref="GraphicsHolder"/> object from the specified DC.
        /// </summary>
        /// <param name="dc">DC for Graphics extracting</param>
        /// <returns>Graphics holder</returns>
        public static GraphicsHolder FromDC(IntPtr dc)
        {
            // Disposing this holder also deletes the DC, so ownership of dc passes to the holder.
            return new GraphicsHolder(Graphics.FromHdc(dc), dc, null, true);
        }

        public static GraphicsHolder FromGraphics(Graphics g)
        {
            // The caller keeps ownership of g; Dispose only drops the reference.
            return new GraphicsHolder(g, IntPtr.Zero, null, false);
        }

        /// <summary>
        /// Tries to retrieve screen graphics object. If exception is occurred
        /// during <see cref="Graphics">Graphics</see> retrieval,
        /// the holder will return <see cref="FromBitmap()">FromBitmap()</see> value.
        /// <para>The similar issue may be appeared while using MONO 2.2 or 2.4.</para>
        /// </summary>
        /// <returns></returns>
        public static GraphicsHolder FromScreen()
        {
            try
            {
                return new GraphicsHolder(Graphics.FromHwnd(IntPtr.Zero), IntPtr.Zero, null, true);
            }
            catch
            {
                // mono 2.2 compability
                return FromBitmap();
            }
        }

        /// <summary>
        /// Creates a graphics object from a bitmap. Bitmap will be disposed after
        /// disposing of the graphics object.
        /// </summary>
        /// <returns></returns>
        public static GraphicsHolder FromBitmap()
        {
            // The bitmap must outlive its Graphics, so the holder keeps it and disposes it
            // together with the Graphics.
            Bitmap bmp = new Bitmap(1, 1);
            return new GraphicsHolder(Graphics.FromImage(bmp), IntPtr.Zero, bmp, true);
        }

        private GraphicsHolder(Graphics g, IntPtr dc, Bitmap bitmap, bool disposable)
        {
            Graphics = g;
            DC = dc;
            Bitmap = bitmap;
            if (Graphics != null)
            {
                DpiX = Graphics.DpiX;
                DpiY = Graphics.DpiY;
            }
            else
            {
                // A holder without Graphics reports 0 DPI, so callers must not divide by these
                // values.
                DpiX = DpiY = 0f;
            }
            Disposable = disposable;
        }

        private GraphicsHolder() : this(null, IntPtr.Zero, null, false) { }

        /// <summary>
        /// Performs graphics cleanup.
        /// <note type="inherit"><inheritdoc /></note>
        /// </summary>
        public void Dispose()
        {
            // Cleanup runs only for holders that own their resources, while the references are
            // cleared in every case, which makes a second Dispose a no-op.
            if (Disposable)
            {
                if (Graphics != null)
                {
                    Graphics.Dispose();
                }
                if (DC != IntPtr.Zero)
                {
                    Win32.DeleteDC(DC);
                }
                if (Bitmap != null)
                {
                    Bitmap.Dispose();
                }
            }
            Graphics = null;
            DC = IntPtr.Zero;
            Bitmap = null;
        }

        /// <summary>
        /// Graphics holder that contains no Graphics object.
        /// </summary>
        public static readonly GraphicsHolder Empty = new GraphicsHolder();
    }
}
