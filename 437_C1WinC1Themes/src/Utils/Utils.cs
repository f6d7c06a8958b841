using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using DBNull = System.DBNull;

namespace C1.Win.C1Themes.Utils
{
    /// <summary>
    /// Contains a set of utility methods.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class Utils
    {
        /// <summary>
        /// Non-public ImageFormat member fetched by reflection, so it can be null if the running
        /// framework lacks it.
        /// </summary>
        static MethodInfo _miFindEncoder;
        static System.ComponentModel.TypeConverter _colorConv;

        /// <summary>
        /// Both lookups run once per process, before any method of this class.
        /// </summary>
        static Utils()
        {
            // Looks up an instance method named FindEncoder with no parameters. It is used to
            // check whether GDI+ has an encoder for a format before saving.
            _miFindEncoder = typeof(ImageFormat).GetMethod("FindEncoder", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null);
            // The Color converter is cached and always called with the invariant culture, so theme
            // text does not depend on the user's locale.
            _colorConv = TypeDescriptor.GetConverter(typeof(Color));
        }

        /// <summary>
        /// Returns Color.Empty if <paramref name="color"/> is Color.Transparent.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Color EmptyIfTransparent(Color color)
        {
            // Transparent and Empty are treated as one value here, so callers can store a
            // transparent colour as "no colour".
            return color == Color.Transparent ? Color.Empty : color;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Blend"/> instances are considered equal.
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        public static bool IsBlendEqual(Blend b1, Blend b2)
        {
            // n1 and n2 are the first blend's factor and position counts; f1 and f2 are the second
            // blend's. A null blend or null array counts as length 0.
            int n1 = 0;
            int n2 = 0;
            int f1 = 0;
            int f2 = 0;
            if (b1 != null)
            {
                if (b1.Factors != null)
                    n1 = b1.Factors.Length;
                if (b1.Positions != null)
                    n2 = b1.Positions.Length;
            }
            if (b2 != null)
            {
                if (b2.Factors != null)
                    f1 = b2.Factors.Length;
                if (b2.Positions != null)
                    f2 = b2.Positions.Length;
            }
            if (n1 != n2 && f1 != f2)
                return true;
            if (n1 == n2 && f1 != f2 || n1 != n2 && f1 == f2)
                return false;
            if (n1 != f1)
                return false;

            // Reached only when all four counts are equal, so indexing both blends by i stays in
            // range.
            for (int i = 0; i < n1; i++)
            {
                if (b1.Positions[i] != b2.Positions[i] || b1.Factors[i] != b2.Factors[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="ColorBlend"/> instances are considered equal.
        /// </summary>
        /// <param name="cb1"></param>
        /// <param name="cb2"></param>
        /// <returns></returns>
        public static bool IsColorBlendEqual(ColorBlend cb1, ColorBlend cb2)
        {
            // n1 and n2 are the first blend's colour and position counts; f1 and f2 are the second
            // blend's. A null blend or null array counts as length 0.
            int n1 = 0;
            int n2 = 0;
            int f1 = 0;
            int f2 = 0;
            if (cb1 != null)
            {
                if (cb1.Colors != null)
                    n1 = cb1.Colors.Length;
                if (cb1.Positions != null)
                    n2 = cb1.Positions.Length;
            }
            if (cb2 != null)
            {
                if (cb2.Colors != null)
                    f1 = cb2.Colors.Length;
                if (cb2.Positions != null)
                    f2 = cb2.Positions.Length;
            }
            if (n1 != n2 && f1 != f2)
                return true;
            if (n1 == n2 && f1 != f2 || n1 != n2 && f1 == f2)
                return false;
            if (n1 != f1)
                return false;

            // Colours are compared by ARGB value, so a named colour and an unnamed colour with the
            // same components count as equal here.
            for (int i = 0; i < n1; i++)
            {
                if (cb1.Positions[i] != cb2.Positions[i] || cb1.Colors[i].ToArgb() != cb2.Colors[i].ToArgb())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converts a gradient mode into a base angle.
        /// </summary>
        /// <param name="gradientMode"></param>
        /// <returns></returns>
        public static float GradientModeToAngle(GradientMode gradientMode)
        {
            // Angles are in degrees; any unlisted mode maps to 0, the same as Horizontal.
            switch (gradientMode)
            {
                case GradientMode.Horizontal:
                    return 0.0f;
                case GradientMode.Vertical:
                    return 90.0f;
                case GradientMode.DiagonalUp:
                    return 135.0f;
                case GradientMode.DiagonalDown:
                    return 45.0f;
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Converts a base angle into a gradient mode value.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static GradientMode AngleToGradientMode(float angle)
        {
            // Exact float comparison: only the four values GradientModeToAngle produces map back,
            // and any other angle becomes Horizontal.
            if (angle == 90.0f)
                return GradientMode.Vertical;
            if (angle == 135.0f)
                return GradientMode.DiagonalUp;
            if (angle == 45.0f)
                return GradientMode.DiagonalDown;

            return GradientMode.Horizontal;
        }

        /// <summary>
        /// Converts the specified <see cref="Color"/> instance into a string representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ColorToString(Color value)
        {
            return (string)_colorConv.ConvertTo(null, CultureInfo.InvariantCulture, value, typeof(string));
        }

        /// <summary>
        /// Converts a string value into a <see cref="Color"/> instance.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Color ColorFromString(string s)
        {
            return (Color)_colorConv.ConvertFrom(null, CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// Converts a string value into a <see cref="Color"/> instance, returning a
        /// value that indicates whether the method succeeded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns><b>True</b> if converting was successfull; otherwise <b>false</b>.</returns>
        public static bool TryColorFromString(string s, out Color value)
        {
            // The converter throws on unparsable text; any exception becomes false with
            // Color.Empty.
            try
            {
                value = ColorFromString(s);
                return true;
            }
            catch
            {
                value = Color.Empty;
                return false;
            }
        }

        /// <summary>
        /// Converts a boolean value into a string representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string BoolToString(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>
        /// Converts a string value into a boolean.
        /// Returns a value that indicates whether the method succeeded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns><b>True</b> if converting was successfull; otherwise <b>false</b>.</returns>
        public static bool TryBoolFromString(string s, out bool value)
        {
            // Case-sensitive: only lower-case "true" and "false" are accepted, which matches what
            // BoolToString writes.
            switch (s)
            {
                case "true":
                    value = true;
                    return true;
                case "false":
                    value = false;
                    return true;
                default:
                    value = false;
                    return false;
            }
        }

        /// <summary>
        /// Converts the specified <see cref="Blend"/> instance into a string representation.
        /// </summary>
        /// <param name="blend"></param>
        /// <returns></returns>
        public static string BlendToString(Blend blend)
        {
            // Returns null, not an empty string, for a null blend, empty arrays or mismatched
            // lengths. It throws if either array is null.
            if (blend == null)
                return null;
            if (blend.Positions.Length != blend.Factors.Length || blend.Positions.Length == 0)
                return null;

            // Format is position,factor pairs joined by ';', for example 0,1;0.5,0.8;1,0.
            var sb = new StringBuilder();
            for (int i = 0; i < blend.Positions.Length; i++)
            {
                sb.Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
                sb.Append(",");
                sb.Append(blend.Factors[i].ToString(CultureInfo.InvariantCulture));
                if (i != blend.Positions.Length - 1)
                    sb.Append(";");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts a string value into a <see cref="Blend"/> instance,
        /// returning a value that indicates whether the method succeeded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns><b>True</b> if converting was successfull; otherwise <b>false</b>.</returns>
        public static bool TryBlendFromString(string s, out Blend value)
        {
            // Null or empty text is a success with a null Blend, so "no blend" round-trips.
            value = null;
            if (string.IsNullOrEmpty(s))
                return true;

            string[] pf = s.Split(';');
            float[] positions = new float[pf.Length];
            float[] factors = new float[pf.Length];
            for (int i = 0; i < pf.Length; i++)
            {
                int j = pf[i].IndexOf(',');
                // A pair needs a comma that is neither first nor last, for example ",1" and "0,"
                // are rejected. Extra commas go into the factor text and fail to parse.
                if (j <= 0 || j == pf[i].Length - 1)
                    return false;

                if (!float.TryParse(pf[i].Substring(0, j),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
                    return false;

                if (!float.TryParse(pf[i].Substring(j + 1),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out factors[i]))
                    return false;
            }

            value = new Blend();
            value.Positions = positions;
            value.Factors = factors;
            return true;
        }

        /// <summary>
        /// Converts the specified <see cref="ColorBlend"/> instance into a string representation.
        /// </summary>
        /// <param name="blend"></param>
        /// <returns></returns>
        public static string ColorBlendToString(ColorBlend blend)
        {
            // Returns null for a null blend, empty arrays or mismatched lengths. It throws if
            // either array is null.
            if (blend == null)
                return null;
            if (blend.Positions.Length != blend.Colors.Length || blend.Positions.Length == 0)
                return null;

            // Positions and colours are joined by '#', so the colour text may itself contain
            // commas, for example 0#Red;1#0, 0, 255.
            var sb = new StringBuilder();
            for (int i = 0; i < blend.Positions.Length; i++)
            {
                sb.Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
                sb.Append("#");
                sb.Append(ColorToString(blend.Colors[i]));
                if (i != blend.Positions.Length - 1)
                    sb.Append(";");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts a string value into a <see cref="ColorBlend"/> instance,
        /// returning a value that indicates whether the method succeeded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns><b>True</b> if converting was successfull; otherwise <b>false</b>.</returns>
        public static bool TryColorBlendFromString(string s, out ColorBlend value)
        {
            // Null or empty text is a success with a null ColorBlend.
            value = null;
            if (string.IsNullOrEmpty(s))
                return true;

            string[] pf = s.Split(';');
            float[] positions = new float[pf.Length];
            Color[] colors = new Color[pf.Length];
            for (int i = 0; i < pf.Length; i++)
            {
                // Splits at the first '#', so everything after it, including any further '#', is
                // parsed as the colour.
                int j = pf[i].IndexOf('#');
                if (j <= 0 || j == pf[i].Length - 1)
                    return false;

                if (!float.TryParse(pf[i].Substring(0, j),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
                    return false;

                if (!TryColorFromString(pf[i].Substring(j + 1),
                    out colors[i]))
                    return false;
            }

            value = new ColorBlend();
            value.Positions = positions;
            value.Colors = colors;
            return true;
        }

        /// <summary>
        /// Converts the specified <see cref="Point"/> instance into a string representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string PointToString(Point value)
        {
            // A point with equal coordinates is written as one number, for example (3,3) becomes
            // "3" and (3,4) becomes "3,4". TryPointFromString accepts both forms.
            if (value.X == value.Y)
                return value.X.ToString(CultureInfo.InvariantCulture);
            return string.Format("{0},{1}", value.X.ToString(CultureInfo.InvariantCulture), value.Y.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts a string value into a <see cref="Point"/> instance,
        /// returning a value that indicates whether the method succeeded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns><b>True</b> if converting was successfull; otherwise <b>false</b>.</returns>
        public static bool TryPointFromString(string s, out Point value)
        {
            // Unlike the blend parsers, empty text is a failure here.
            value = Point.Empty;
            if (string.IsNullOrEmpty(s))
                return false;

            // Only one or two comma-separated parts are accepted; anything else returns false with
            // Point.Empty.
            string[] valuesString = s.Split(',');
            if (valuesString.Length == 1)
            {
                int v;
                if (!int.TryParse(valuesString[0], NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                    return false;

                value.X = value.Y = v;
                return true;
            }
            else if (valuesString.Length == 2)
            {
                int x;
                if (!int.TryParse(valuesString[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x))
                    return false;

                int y;
                if (!int.TryParse(valuesString[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y))
                    return false;

                value.X = x;
                value.Y = y;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null instead of throwing when the reflected member is missing or the call fails.
        /// </summary>
        private static ImageCodecInfo GetImageCodecInfo(ImageFormat format)
        {
            try
            {
                if (_miFindEncoder == null)
                    return null;
                return _miFindEncoder.Invoke(format, null) as ImageCodecInfo;
            }
            catch
            {
                return null;
            }
        }

        #region Images and metafiles

        /// <summary>
        /// Gets theme format based on the provided file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static C1ThemeFormat GetThemeFormat(string fileName)
        {
            // Only the .c1themez extension, in any case, selects the compressed format. Null,
            // empty and every other name fall back to Xml.
            if (string.IsNullOrEmpty(fileName))
                return C1ThemeFormat.Xml;
            fileName = fileName.ToLower();
            if (fileName.EndsWith(".c1themez"))
                return C1ThemeFormat.Compressed;
            return C1ThemeFormat.Xml;
        }


        /// <summary>
        /// Determines whether both ReferencePath objects refer to the same item.
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool IsRefPathEqual(ThemeItem r1, ThemeItem r2)
        {
            // Reference equality first, so two nulls are equal. After that, only FullName is
            // compared.
            if (r1 == r2)
                return true;
            if (r1 == null || r2 == null)
                return false;
            return r1.FullName == r2.FullName;
        }

        /// <summary>
        /// Checks validity of C1Theme, Style and  ThemeItem names. 
        /// <para>A name is said to be valid if it starts with underscore or a letter and contains only letters, digits and underscore symbols.</para>
        /// <para>Any accentuated Latin character is considered as a letter.</para>
        /// </summary>
        /// <param name="name">Name to be checked for validity.</param>
        /// <returns>True if the name is considered as valid; otherwise False.</returns>
        public static bool IsNameValid(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            // char.IsLetter accepts any Unicode letter, not only Latin letters.
            if (!char.IsLetter(name[0]) && name[0] != '_')
                return false;
            for (int i = 1; i < name.Length; i++)
            {
                if (!char.IsLetterOrDigit(name, i) && name[i] != '_')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Performs a search of a string in a list of strings using a specified culture.
        /// Returns index of the found string, or -1 if nothing was found.
        /// </summary>
        /// <param name="strings">List of strings to search in.</param>
        /// <param name="s">String to find.</param>
        /// <param name="ignoreCase">Indicates whether to perform a case insensitive search.</param>
        /// <returns></returns>
        public static int IndexOfString(IList<string> strings, string s, bool ignoreCase)
        {
            // Ordinal comparison is not used: string.Compare with a bool uses the current culture.
            // Throws if strings is null.
            for (int i = 0; i < strings.Count; i++)
            {
                if (string.Compare(strings[i], s, ignoreCase) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Compares two values to determine equality. Performs a case-sensitive comparison.
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static bool IsEqual(object v1, object v2)
        {
            // Null and DBNull count as the same empty value.
            if (IsNull(v1) && IsNull(v2))
                return true;
            if (IsNull(v1) || IsNull(v2))
                return false;

            // Colours must match in both known-colour identity and ARGB. Red and an unnamed colour
            // with the same components are therefore not equal.
            if (v1 is Color && v2 is Color)
            {
                if (((Color)v1).ToKnownColor() != ((Color)v2).ToKnownColor())
                    return false;
                return ((Color)v1).ToArgb() == ((Color)v2).ToArgb();
            }

            return v1.Equals(v2);
        }

        /// <summary>
        /// Gets resource names from the assembly which correspond to the specified regex pattern with ignored case.
        /// </summary>
        /// <param name="assembly">Assembly in which to perform a search.</param>
        /// <param name="regex">Regex pattern to check resource names against.</param>
        /// <returns>Collection of found resource names.</returns>
        public static IEnumerable<string> GetResourceNames(Assembly assembly, string regex)
        {
            string[] names = assembly.GetManifestResourceNames();
            for (int i = 0; i < names.Length; i++)
            {
                string s = names[i];
                // The pattern is a regular expression, not a wildcard, and matches anywhere in the
                // name unless it is anchored.
                if (Regex.IsMatch(s, regex, RegexOptions.IgnoreCase))
                    yield return s;
            }
        }

        /// <summary>
        /// Returns a human-readible position of a XML reader's cursor.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static string GetXmlReaderPosition(XmlReader reader)
        {
            // Only XmlTextReader exposes line information; other readers get a message with the
            // node name only.
            XmlTextReader xmlTextReader = reader as XmlTextReader;
            if (xmlTextReader == null)
                return string.Format(Strings.Utils.XmlPositionMask2, reader.Name);
            else
                return string.Format(Strings.Utils.XmlPositionMask1, xmlTextReader.LineNumber, xmlTextReader.LinePosition, reader.Name);
        }

        #region Compatibility interop API

        #region DllImports

        /// <summary>
        /// Declarations for GDI calls used to copy metafile bytes. Each pair of overloads serves a
        /// two-pass size query: a zero size with a null buffer returns the needed size, then a
        /// second call fills the buffer.
        /// </summary>
        internal static class NativeMethods
        {
            #region GDI

            [DllImport("Gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern IntPtr GetEnhMetaFileBits(
                IntPtr enhmf,
                uint cbBuffer,
                [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] bits);

            [DllImport("Gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern uint GetEnhMetaFileBits(
                IntPtr enhmfHandle,
                uint cbBuffer,
                IntPtr bits);

            [DllImport("gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern bool DeleteEnhMetaFile(IntPtr hemf);

            [DllImport("Gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern IntPtr SetEnhMetaFileBits(
                uint cbBuffer,
                [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] byte[] bits);

            [DllImport("Gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern uint GetMetaFileBitsEx(
                IntPtr hMF,
                uint cbBuffer,
                [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)] byte[] bits);

            [DllImport("Gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern uint GetMetaFileBitsEx(
                IntPtr hMF,
                uint cbBuffer,
                IntPtr bits);

            [DllImport("Gdi32.dll", SetLastError = true)]
            [ResourceExposure(ResourceScope.Process)]
            public static extern bool DeleteMetaFile(IntPtr hMF);

            #endregion
        }
        #endregion

        #endregion

        /// <summary>
        /// Tries the bytes as EMF first. On success the Metafile takes ownership of the handle and
        /// deletes it.
        /// </summary>
        public static Metafile ReadMetafileFromMemory(byte[] imageData)
        {
            var ptr = NativeMethods.SetEnhMetaFileBits((uint)imageData.Length, imageData);
            if (ptr != IntPtr.Zero)
                return new Metafile(ptr, true);

            // try WMF format
            var stream = new MemoryStream();
            // Throws if imageData is null; the EMF call above does not check for that.
            stream.Write(imageData, 0, imageData.Length);
            stream.Seek(0, SeekOrigin.Begin);
            try
            {
                return new Metafile(stream);
            }
            catch
            {
                return null;
            }
        }

        public static byte[] WriteMetafileToMemory(Metafile metafile)
        {
            // Works on a clone because GetHenhmetafile makes the metafile unusable afterwards,
            // which leaves the caller's object intact.
            using (var mf = (Metafile)metafile.Clone())
            {
                var h = mf.GetMetafileHeader();
                if (h.IsWmf())
                {
                    var w = mf.Width;
                    var u = mf.Height;
                    var v = mf.VerticalResolution;
                    var hemf = mf.GetHenhmetafile();
                    // The first call with a zero size only asks for the byte count.
                    var n = NativeMethods.GetMetaFileBitsEx(hemf, 0u, IntPtr.Zero);
                    if (n > 0)
                    {
                        // make and write a file header
                        const uint key = 0x9ac6cdd7;
                        ushort hnum = 0;
                        ushort res1 = 0;
                        ushort res2 = 0;
                        short sw = (short)w;
                        short sh = (short)u;
                        ushort dpi = (ushort)v;
                        uint cs1 = 0u;
                        ushort cs = 0;

                        //checksum
                        cs = (ushort)(key & 65535);
                        cs ^= (ushort)((key & 0xffff0000) >> 16);
                        cs ^= hnum;
                        cs ^= res1;
                        cs ^= res2;
                        cs ^= (ushort)sw;
                        cs ^= (ushort)sh;
                        cs ^= dpi;
                        cs ^= (ushort)(cs1 & 65535);
                        cs ^= (ushort)((cs1 & 0xffff0000) >> 16);

                        var tmpdata = new byte[n];
                        NativeMethods.GetMetaFileBitsEx(hemf, n, tmpdata);
                        // The handle came from GetHenhmetafile and is released here; the returned
                        // bytes do not depend on it.
                        NativeMethods.DeleteMetaFile(hemf);

                        using (var ms = new MemoryStream())
                        {
                            using (var bw = new System.IO.BinaryWriter(ms))
                            {
                                bw.Write(key);
                                bw.Write(hnum);
                                bw.Write(res1);
                                bw.Write(res2);
                                bw.Write(sw);
                                bw.Write(sh);
                                bw.Write(dpi);
                                bw.Write(cs1);
                                bw.Write(cs);
                                bw.Write(tmpdata, 0, tmpdata.Length);
                                // Called inside the using blocks; ToArray still works after the
                                // writer closes the stream.
                                return ms.ToArray();
                            }
                        }
                    }
                    return null;
                }
                else if (h.IsEmfOrEmfPlus())
                {
                    var v = mf.GetHenhmetafile();
                    // Same two-pass size query as the WMF branch, but the EMF bytes are returned
                    // as they are, without a header.
                    var n = NativeMethods.GetEnhMetaFileBits(v, 0u, IntPtr.Zero);
                    if (n > 0)
                    {
                        var bits = new byte[n];
                        NativeMethods.GetEnhMetaFileBits(v, n, bits);
                        NativeMethods.DeleteEnhMetaFile(v);
                        return bits;
                    }
                    return null;
                }

                // Neither WMF nor EMF: the caller falls back to saving through an encoder.
                return null;
            }
        }

        public static bool WriteMetafileToStream(Metafile metafile, Stream stream)
        {
            var mem = WriteMetafileToMemory(metafile);
            if (mem == null)
                return false;
            // Writes at the stream's current position and does not rewind it.
            stream.Write(mem, 0, mem.Length);
            return true;
        }

        public static bool WriteMetafileToFile(Metafile metafile, string fileName)
        {
            // FileMode.Create overwrites an existing file. The file is still created, empty, when
            // the metafile cannot be written.
            using (var s = new FileStream(fileName, FileMode.Create))
            {
                return WriteMetafileToStream(metafile, s);
            }
        }

        public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat)
        {
            return SaveImageToStream(image, imageFormat, true);
        }

        /// <summary>
        /// Returns null on any failure. A returned stream is positioned at its end, so callers must
        /// rewind it before reading.
        /// </summary>
        public static MemoryStream SaveImageToStream(Image image, ImageFormat imageFormat, bool keepAsMetafile)
        {
            var stream = new MemoryStream();
            try
            {
                // Metafiles are written as raw WMF/EMF bytes when possible. Otherwise the encoder
                // path below is used.
                var isOk = keepAsMetafile && image is Metafile && WriteMetafileToStream((Metafile)image, stream);
                if (!isOk)
                {
                    // check if image encoder exists
                    if (GetImageCodecInfo(imageFormat) == null)
                    {
                        // image encoder not found, save as PNG
                        image.Save(stream, ImageFormat.Png);
                    }
                    else
                    {
                        try
                        {
                            // try to save image, note that exception can still be thrown
                            image.Save(stream, imageFormat);
                        }
                        catch
                        {
                            // One fallback to PNG after the chosen encoder fails. If PNG itself
                            // was the chosen format, the save is not retried.
                            if (imageFormat.Guid != ImageFormat.Png.Guid)
                            {
                                try
                                {
                                    // save image with PNG format
                                    image.Save(stream, ImageFormat.Png);
                                }
                                catch
                                {
                                    return null;
                                }
                            }
                            else
                                return null;
                        }
                    }
                }
                // A save that produced no bytes counts as a failure.
                if (stream.Length > 0)
                    return stream;
                stream.Close();
                return null;
            }
            catch
            {
                // could not save image - return null
                return null;
            }
        }

        /// <summary>
        /// Keeps the image's own format, for example a JPEG stays JPEG, provided an encoder for
        /// that format is found.
        /// </summary>
        public static MemoryStream SaveImageToStream(Image image)
        {
            return SaveImageToStream(image, image.RawFormat, true);
        }

        public static byte[] SaveImageToMemory(Image image, ImageFormat imageFormat, bool keepAsMetafile)
        {
            MemoryStream stream = null;
            try
            {
                stream = SaveImageToStream(image, imageFormat, keepAsMetafile);
                return stream == null ? null : stream.ToArray();
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }

        public static byte[] SaveImageToMemory(Image image)
        {
            return SaveImageToMemory(image, image.RawFormat, true);
        }

        /// <summary>
        /// The stream stays open on success because GDI+ needs it for the image's lifetime. It is
        /// disposed only when loading fails.
        /// </summary>
        public static Image LoadImageFromMemory(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            var stream = new MemoryStream();
            stream.Write(data, 0, data.Length);
            stream.Seek(0, SeekOrigin.Begin);
            try
            {
                return Image.FromStream(stream);
            }
            catch
            {
                stream.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Throws on null data, unlike LoadImageFromMemory, because the MemoryStream constructor is
        /// called before the try.
        /// </summary>
        public static Icon LoadIconFromMemory(byte[] data)
        {
            var stream = new MemoryStream(data);
            try
            {
                return new Icon(stream);
            }
            catch
            {
                stream.Dispose();
                return null;
            }
        }

        public static byte[] SaveIconToMemory(Icon icon)
        {
            using (var stream = new MemoryStream())
            {
                icon.Save(stream);
                return stream.ToArray();
            }
        }

        #endregion

        #region Other helper methods

        public static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        /// <summary>
        /// Converts the specified <see cref="Padding"/> structure into a string representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string PaddingToString(Padding value)
        {
            // Four equal sides are written as one number, for example all 2 becomes "2" and
            // 1,2,3,4 stays "1,2,3,4".
            if (value.Left == value.Top && value.Left == value.Right && value.Left == value.Bottom)
                return value.Left.ToString(CultureInfo.InvariantCulture);
            return String.Format("{0},{1},{2},{3}", value.Left.ToString(CultureInfo.InvariantCulture),
                value.Top.ToString(CultureInfo.InvariantCulture),
                value.Right.ToString(CultureInfo.InvariantCulture),
                value.Bottom.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts a string value into a <see cref="Padding"/> structure,
        /// returning a value that indicates whether the method succeeded.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns><b>True</b> if converting was successfull; otherwise <b>false</b>.</returns>
        public static bool TryPaddingFromString(string s, out Padding value)
        {
            value = Padding.Empty;
            if (string.IsNullOrEmpty(s))
                return false;

            // Only one or four comma-separated parts are accepted; two or three return false with
            // Padding.Empty.
            string[] valuesString = s.Split(',');
            if (valuesString.Length == 1)
            {
                int v;
                if (!int.TryParse(valuesString[0], NumberStyles.Any, CultureInfo.InvariantCulture, out v))
                    return false;

                value.Left = value.Top = value.Right = value.Bottom = v;
                return true;
            }
            else if (valuesString.Length == 4)
            {
                int left;
                if (!int.TryParse(valuesString[0], NumberStyles.Any, CultureInfo.InvariantCulture, out left))
                    return false;

                int top;
                if (!int.TryParse(valuesString[1], NumberStyles.Any, CultureInfo.InvariantCulture, out top))
                    return false;

                int right;
                if (!int.TryParse(valuesString[2], NumberStyles.Any, CultureInfo.InvariantCulture, out right))
                    return false;

                int bottom;
                if (!int.TryParse(valuesString[3], NumberStyles.Any, CultureInfo.InvariantCulture, out bottom))
                    return false;

                value.Left = left;
                value.Top = top;
                value.Right = right;
                value.Bottom = bottom;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns number format needed for ToString.
        /// </summary>
        /// <param name="decimalPlaces"></param>
        /// <param name="forEdit"></param>
        /// <returns></returns>
        public static string GetNumberFormat(int decimalPlaces, bool forEdit)
        {
            // Examples: (2, false) gives "#0.00" and (2, true) gives "0.00". Zero or negative
            // places give "0" or "#0".
            string format;
            if (decimalPlaces <= 0)
                format = "0";
            else
                format = string.Format("0.{0}", new string('0', decimalPlaces));
            if (!forEdit)
                format = "#" + format;
            return format;
        }

        /// <summary>
        /// String to Double conversion, first using InvariantCulture culture and then falling back to CurrentCulture.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryStringToDouble(string s, out double value)
        {
            // Invariant parsing is tried first, so "1.5" always means one and a half even where
            // ',' is the decimal separator.
            if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                return true;
            if (double.TryParse(s, out value))
                return true;
            return false;
        }

        /// <summary>
        /// Convert the specified value to a string with the specified number of decimal places.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimalPlaces">Number of places after decimal point.</param>
        /// <param name="suppressTrailingZeros">If True, any trailing zeroes will be removed from the fractional part of the number.</param>
        /// <param name="forEdit"></param>
        /// <param name="ci">Culture info to be used in the conversion.</param>
        /// <returns></returns>
        public static string DoubleToString(double value, int decimalPlaces, bool suppressTrailingZeros, bool forEdit, CultureInfo ci)
        {
            // Negative places mean no fixed format: the culture's default text is returned, and
            // trailing zeros are not trimmed.
            if (decimalPlaces < 0)
            {
                return value.ToString(ci);
            }

            string s = value.ToString(GetNumberFormat(decimalPlaces, forEdit), ci);
            if (suppressTrailingZeros)
            {
                // Trims zeros after the culture's separator, for example "1.50" becomes "1.5" and
                // "2.00" becomes "2". Integer digits are never touched.
                string dec = ci.NumberFormat.NumberDecimalSeparator;
                int ids = s.LastIndexOf(dec);
                if (ids >= 0)
                {
                    int i = s.Length - 1;
                    while (i >= ids + dec.Length && s[i] == '0')
                        i--;
                    if (i < ids + dec.Length)
                        s = s.Substring(0, ids);
                    else
                        s = s.Substring(0, i + 1);
                }
            }
            return s;
        }

        /// <summary>
        /// Convert the specified value to a string with the specified number of decimal places.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimalPlaces">Number of places after decimal point.</param>
        /// <param name="suppressTrailingZeros">If True, any trailing zeroes will be removed from the fractional part of the number.</param>
        /// <param name="forEdit"></param>
        /// <returns></returns>
        public static string DoubleToString(double value, int decimalPlaces, bool suppressTrailingZeros, bool forEdit)
        {
            return DoubleToString(value, decimalPlaces, suppressTrailingZeros, forEdit, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
