// In no part: helpers of the engine's Utils and GraphicsUtils that its core calls, written from their callers:
// 017's UserCellGroup (CutPartOfRect), LengthBase (Compare, GetComparePrecisionForUnit), 155's TextFilter (TwipsFC), LayoutChange
// (EmptyTypeArray) and LinkTargets (IsUrlString), 519's LengthExp (TryParseDouble), 155's TalleRen script engine
// (BracketEqual), 015's DataSetHandler (IdName) and RenderFieldOw (LoadImage, LoadFromByteArray), 155's TextFilter (IsPiecesIntersect), 019's LineDef (ColorToString, StringToColor, ArrayToString, StringToFloatArray, IsEqual), 519's pages (Swap),
// 519's document handler (CopyStream), 019's GDI fonts (RoundAngle), 155's TalleRen utilities (ContainsCJK), the C1d and XLS exporters (CloneC1PrintDocument), 018's document (FindType,
// GetVirtualProgress), 155's RenderFieldOw (GetApproximateCountOfFragmentsToProcess), 015's RenderRoundRectangle
// (CreateRoundRectPath) and BarCodeUtils (GetImageSize).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;

namespace C1.FenleVel
{
    internal static partial class Utils
    {
        /// <summary>An empty type list (a parameterless constructor's signature).</summary>
        public static readonly Type[] EmptyTypeArray = new Type[0];

        /// <summary>Cuts a deleted band of columns (<paramref name="colCount"/> from <paramref name="col"/>) and of
        /// rows out of a cell range: the part before the band stays, the part after it moves back by the band's
        /// size; false when nothing of the range is left.</summary>
        public static bool CutPartOfRect(ref Rectangle range, int col, int colCount, int row, int rowCount)
        {
            int left, width, top, height;
            CutBand(range.Left, range.Width, col, colCount, out left, out width);
            CutBand(range.Top, range.Height, row, rowCount, out top, out height);
            range = new Rectangle(left, top, width, height);
            return width > 0 && height > 0;
        }

        private static void CutBand(int start, int length, int bandStart, int bandLength, out int newStart, out int newLength)
        {
            newStart = start;
            newLength = length;
            if (bandLength <= 0)
                return;
            int end = start + length;
            int bandEnd = bandStart + bandLength;
            int overlap = Math.Max(0, Math.Min(end, bandEnd) - Math.Max(start, bandStart));
            newLength = length - overlap;
            if (start >= bandEnd)
                newStart = start - bandLength;
            else if (start >= bandStart)
                newStart = bandStart;
        }

        /// <summary>-1, 0 or 1 as <paramref name="a"/> is less than, within <paramref name="precision"/> of, or
        /// greater than <paramref name="b"/>.</summary>
        public static int Compare(double a, double b, double precision)
        {
            if (Math.Abs(a - b) <= precision)
                return 0;
            return a < b ? -1 : 1;
        }

        private static FC s_twipsFC;

        /// <summary>A comparer of lengths in twips (155's text filter lays a report's fields out in them).</summary>
        public static FC TwipsFC
        {
            get { return s_twipsFC ?? (s_twipsFC = new FC(GetComparePrecisionForUnit(UnitTypeEnum.Twip))); }
        }

        /// <summary>The tolerance lengths of a unit are compared with: a hundredth of a millimetre in that unit
        /// for the fixed-size units, 0 for those whose size depends on a font or device.</summary>
        public static double GetComparePrecisionForUnit(UnitTypeEnum unit)
        {
            int i = (int)unit;
            if (i < 0 || i >= s_comparePrecisions.Length || double.IsNaN(s_comparePrecisions[i]))
                return 0;
            return s_comparePrecisions[i];
        }

        /// <summary>A colour as text a type converter reads back (named colours by name, others as
        /// "R, G, B" or "A, R, G, B").</summary>
        public static string ColorToString(Color color, ITypeDescriptorContext context)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
            return converter.ConvertToString(context, CultureInfo.InvariantCulture, color);
        }

        /// <summary>Reads a colour written by ColorToString (a name or "R, G, B" / "A, R, G, B"); throws on text that
        /// is no colour.</summary>
        public static void StringToColor(string s, out Color color)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
            color = (Color)converter.ConvertFromInvariantString(s.Trim());
        }

        /// <summary>Whether a link's file name is an address on the web (a scheme other than file, such as http://,
        /// ftp:// or mailto:, or a name starting "www.") rather than a local or network file.</summary>
        public static bool IsUrlString(string s)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            if (s.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
                return true;
            Uri uri;
            return Uri.TryCreate(s, UriKind.Absolute, out uri) && uri.Scheme != Uri.UriSchemeFile && !uri.IsUnc;
        }

        /// <summary>Whether the open ranges (a1, a2) and (b1, b2) overlap.</summary>
        public static bool IsPiecesIntersect(double a1, double a2, double b1, double b2)
        {
            return a1 < b2 && b1 < a2;
        }

        /// <summary>An image read from a file: the name as given, else relative to <paramref name="directory"/> (the
        /// document's); null when there is no such file or it is no image. The file is read whole, so it stays
        /// free.</summary>
        public static Image LoadImage(string fileName, string directory)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            string path = fileName;
            try
            {
                if (!System.IO.File.Exists(path) && !string.IsNullOrEmpty(directory) && !System.IO.Path.IsPathRooted(fileName))
                    path = System.IO.Path.Combine(directory, fileName);
                if (!System.IO.File.Exists(path))
                    return null;
                return LoadFromByteArray(System.IO.File.ReadAllBytes(path));
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (System.IO.IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>An image from its bytes (a picture field's data); null for bytes that are no image.</summary>
        public static Image LoadFromByteArray(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            try
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
                using (Image image = Image.FromStream(stream))
                    return image is Metafile ? (Image)new Metafile(new System.IO.MemoryStream(data)) : new Bitmap(image);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>The items of an array joined by <paramref name="separator"/> (invariant culture); empty for
        /// none.</summary>
        public static string ArrayToString(Array items, char separator)
        {
            if (items == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (object item in items)
            {
                if (sb.Length > 0)
                    sb.Append(separator);
                IFormattable formattable = item as IFormattable;
                sb.Append(formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(item, CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>A copy of the document made through its binary form (saved to memory and loaded into a new
        /// document): the C1d exporter and the XLS exporter change their copy's page settings.</summary>
        public static C1PrintDocument CloneC1PrintDocument(C1PrintDocument document)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                document.Save(stream);
                stream.Position = 0;
                var copy = new C1PrintDocument();
                copy.IsCreatingClone = true;
                try
                {
                    copy.Load(stream);
                }
                finally
                {
                    copy.IsCreatingClone = false;
                }
                return copy;
            }
        }

        /// <summary>519's XLS exporter's name of CloneC1PrintDocument.</summary>
        public static C1PrintDocument ClonePrintDocument(C1PrintDocument document)
        {
            return CloneC1PrintDocument(document);
        }

        /// <summary>The numbers of a text ArrayToString wrote (invariant culture); null for an empty text.</summary>
        public static float[] StringToFloatArray(string s, char separator)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            string[] parts = s.Split(separator);
            float[] result = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                result[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>Whether two arrays hold the same numbers (both null, or of one length and equal item by item).</summary>
        public static bool IsEqual(float[] a, float[] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }

        /// <summary>Copies the rest of <paramref name="from"/> into <paramref name="to"/>.</summary>
        public static void CopyStream(System.IO.Stream from, System.IO.Stream to)
        {
            from.CopyTo(to);
        }

        /// <summary>An angle as a GDI font takes it: in [0, 360), to a tenth of a degree (its escapement's unit).</summary>
        public static float RoundAngle(float angle)
        {
            float a = (float)(Math.Round(NormalizeAngle(angle) * 10f) / 10.0);
            return a >= 360f ? 0f : a;
        }

        /// <summary>Whether the text holds Chinese, Japanese or Korean characters (ideographs, kana, hangul, their
        /// punctuation and full-width forms), which a report's vertical text writes top to bottom.</summary>
        public static bool ContainsCJK(string text)
        {
            if (text == null)
                return false;
            foreach (char c in text)
            {
                if ((c >= '\u3000' && c <= '\u30FF') || (c >= '\u3400' && c <= '\u4DBF') || (c >= '\u4E00' && c <= '\u9FFF')
                    || (c >= '\u1100' && c <= '\u11FF') || (c >= '\uAC00' && c <= '\uD7AF') || (c >= '\uF900' && c <= '\uFAFF')
                    || (c >= '\uFF00' && c <= '\uFFEF'))
                    return true;
            }
            return false;
        }

        /// <summary>The type of an assembly-qualified or plain name, looked up in the loaded assemblies when the
        /// name does not say its assembly; null when there is none.</summary>
        public static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            Type type = Type.GetType(typeName, false);
            if (type != null)
                return type;
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName, false);
                if (type != null)
                    return type;
            }
            return null;
        }

        /// <summary>Whether two names are the same, case aside, either written in brackets or not ("[Order ID]"
        /// is "order id"), as a report's expressions name its fields, sections and groups.</summary>
        public static bool BracketEqual(string a, string b)
        {
            return string.Equals(StripBrackets(a), StripBrackets(b), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A column name as a DataView's sort or filter names it: in brackets, a closing bracket escaped
        /// ("Unit]Price" is "[Unit\]Price]"); 015's DataSetHandler sorts by it.</summary>
        public static string IdName(string name)
        {
            return "[" + (name ?? string.Empty).Replace("\\", "\\\\").Replace("]", "\\]") + "]";
        }

        private static string StripBrackets(string s)
        {
            if (s != null && s.Length >= 2 && s[0] == '[' && s[s.Length - 1] == ']')
                return s.Substring(1, s.Length - 2);
            return s;
        }

        /// <summary>Reads a number written with the invariant format (a '.' decimal point).</summary>
        public static bool TryParseDouble(string s, out double value)
        {
            return double.TryParse(s, NumberStyles.Float, FloatFormatInfo, out value);
        }

        /// <summary>A progress fraction (0 to 1) for work whose total is not known: it grows with the items
        /// done and nears 1 without reaching it (half at 50 items).</summary>
        public static double GetVirtualProgress(int itemsDone)
        {
            if (itemsDone <= 0)
                return 0;
            return itemsDone / (itemsDone + 50.0);
        }

        /// <summary>How many more fragments an object needs, from the characters of its text, the characters
        /// its fragments so far hold and their count (at least 1).</summary>
        public static int GetApproximateCountOfFragmentsToProcess(int totalLength, int processedLength, int fragmentCount)
        {
            if (processedLength <= 0 || fragmentCount <= 0)
                return 1;
            int remaining = totalLength - processedLength;
            if (remaining <= 0)
                return 1;
            double perFragment = (double)processedLength / fragmentCount;
            return Math.Max(1, (int)Math.Ceiling(remaining / perFragment));
        }
    }

    internal static partial class GraphicsUtils
    {
        /// <summary>A rectangle's outline with its corners rounded by ellipses of <paramref name="ellipseSize"/>
        /// (at most the rectangle's size); a plain rectangle for an empty size.</summary>
        public static GraphicsPath CreateRoundRectPath(Rectangle rect, Size ellipseSize)
        {
            GraphicsPath path = new GraphicsPath();
            int ew = Math.Min(Math.Abs(ellipseSize.Width), rect.Width);
            int eh = Math.Min(Math.Abs(ellipseSize.Height), rect.Height);
            if (ew <= 0 || eh <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }
            path.AddArc(rect.Left, rect.Top, ew, eh, 180, 90);
            path.AddArc(rect.Right - ew, rect.Top, ew, eh, 270, 90);
            path.AddArc(rect.Right - ew, rect.Bottom - eh, ew, eh, 0, 90);
            path.AddArc(rect.Left, rect.Bottom - eh, ew, eh, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>An image's size in <paramref name="unit"/>: a metafile's from its header (its frame at its
        /// own resolution), a bitmap's from its pixels and resolution; the dpi given converts to pixels (the
        /// image's own resolution when 0).</summary>
        public static SizeF GetImageSize(Image image, UnitTypeEnum unit, float dpiX, float dpiY)
        {
            Metafile metafile = image as Metafile;
            if (metafile != null)
                return GetMetafileSize(metafile, unit, dpiX, dpiY);
            float resX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f;
            float resY = image.VerticalResolution > 0 ? image.VerticalResolution : 96f;
            return new SizeF(
                (float)Utils.ConvertUnits(image.Width, UnitTypeEnum.Pixel, unit, resX, dpiX > 0 ? dpiX : resX),
                (float)Utils.ConvertUnits(image.Height, UnitTypeEnum.Pixel, unit, resY, dpiY > 0 ? dpiY : resY));
        }

        /// <summary>A metafile's size in <paramref name="unit"/> from its header.</summary>
        public static SizeF GetMetafileSize(Metafile metafile, UnitTypeEnum unit, float dpiX, float dpiY)
        {
            MetafileHeader header = metafile.GetMetafileHeader();
            float resX = header.DpiX > 0 ? header.DpiX : 96f;
            float resY = header.DpiY > 0 ? header.DpiY : 96f;
            return new SizeF(
                (float)Utils.ConvertUnits(header.Bounds.Width, UnitTypeEnum.Pixel, unit, resX, dpiX > 0 ? dpiX : resX),
                (float)Utils.ConvertUnits(header.Bounds.Height, UnitTypeEnum.Pixel, unit, resY, dpiY > 0 ? dpiY : resY));
        }
    }
}
