using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.FenleVelClient
{
	/// <summary>
	/// The result of comparing two lengths whose units cannot be converted one into the other
	/// without the font or the device they are measured on.
	/// </summary>
	internal enum Comparison
	{
		PossibleConversionBrokenByMargins = int.MinValue,
	}

	/// <summary>
	/// The print engine's static helpers: unit conversion, invariant number text, flags, colours and
	/// type names. Written from the object model's callers (no part holds this class; 319_C1Win's
	/// Utils is another assembly's stream copier).
	/// </summary>
	internal static class Utils
	{
		public static readonly NumberFormatInfo FloatFormatInfo = NumberFormatInfo.InvariantInfo;
		public static readonly Type[] EmptyTypeArray = new Type[0];

		#region units
		/// <summary>
		/// How many of each unit make an inch; font-relative units (Em, Ex, LineSpacing) use the
		/// font size in points given, Pixel the dpi given (the screen's when 0), Default stands for
		/// Document units.
		/// </summary>
		private static double UnitsPerInch(UnitTypeEnum unit, double dpi, double fontSize)
		{
			switch (unit)
			{
				case UnitTypeEnum.Default:
				case UnitTypeEnum.Document: return 300;
				case UnitTypeEnum.Inch: return 1;
				case UnitTypeEnum.Mm: return 25.4;
				case UnitTypeEnum.Cm: return 2.54;
				case UnitTypeEnum.Pica: return 6;
				case UnitTypeEnum.Point: return 72;
				case UnitTypeEnum.Twip: return 1440;
				case UnitTypeEnum.InHs: return 100;
				case UnitTypeEnum.Display: return 75;
				case UnitTypeEnum.Pixel: return dpi > 0 ? dpi : 96;
				case UnitTypeEnum.Em: return 72 / (fontSize > 0 ? fontSize : 10);
				case UnitTypeEnum.Ex: return 144 / (fontSize > 0 ? fontSize : 10);
				case UnitTypeEnum.LineSpacing: return 72 / ((fontSize > 0 ? fontSize : 10) * 1.2);
			}
			throw new ArgumentException("unit");
		}

		public static double ConvertUnits(double value, UnitTypeEnum from, UnitTypeEnum to, float dpi, float fontSize)
		{
			if (from == to)
				return value;
			return value / UnitsPerInch(from, dpi, fontSize) * UnitsPerInch(to, dpi, fontSize);
		}

		/// <summary>The precision two values in one unit are compared with: about a hundredth of a millimetre.</summary>
		public static double GetComparePrecisionForUnit(UnitTypeEnum unit)
		{
			return UnitsPerInch(unit, 96, 10) / 2540;
		}

		/// <summary>-1, 0 or 1; values closer than precision are equal.</summary>
		public static int Compare(double a, double b, double precision)
		{
			if (Math.Abs(a - b) <= precision)
				return 0;
			return a < b ? -1 : 1;
		}

		public static bool TryParseInv(string s, out int value)
		{
			return int.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value);
		}
		#endregion

		#region flags
		public static bool GetFlag(int flags, int flag)
		{
			return (flags & flag) != 0;
		}

		public static void SetFlag(ref int flags, int flag, bool value)
		{
			if (value)
				flags |= flag;
			else
				flags &= ~flag;
		}

		public static bool GetFlag(byte flags, int flag)
		{
			return (flags & flag) != 0;
		}

		public static void SetFlag(ref byte flags, int flag, bool value)
		{
			if (value)
				flags |= (byte)flag;
			else
				flags &= (byte)~flag;
		}

		public static bool GetFlag(long flags, long flag)
		{
			return (flags & flag) != 0;
		}

		public static void SetFlag(ref long flags, long flag, bool value)
		{
			if (value)
				flags |= flag;
			else
				flags &= ~flag;
		}
		#endregion

		#region colours and arrays
		public static bool IsColorEmpty(Color color)
		{
			return color.IsEmpty || color == Color.Transparent;
		}

		/// <summary>The name the hyperlink attributes use for IsColorEmpty.</summary>
		public static bool IsEmptyColor(Color color)
		{
			return IsColorEmpty(color);
		}

		public static string ColorToString(Color color, ITypeDescriptorContext context)
		{
			return TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(context, CultureInfo.InvariantCulture, color);
		}

		public static bool ColorFromString(string s, out Color color, ITypeDescriptorContext context = null)
		{
			try
			{
				color = (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(context, CultureInfo.InvariantCulture, s);
				return true;
			}
			catch (Exception)
			{
				color = Color.Empty;
				return false;
			}
		}

		public static bool IsArraysEqual(float[] a, float[] b)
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

		public static string FloatArrayToString(float[] values, char separator)
		{
			if (values == null)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < values.Length; i++)
			{
				if (i > 0)
					sb.Append(separator);
				sb.Append(values[i].ToString(FloatFormatInfo));
			}
			return sb.ToString();
		}

		public static float[] FloatArrayFromString(string s, char separator)
		{
			if (s == null || s.Trim().Length == 0)
				return null;
			string[] parts = s.Split(separator);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				values[i] = float.Parse(parts[i].Trim(), FloatFormatInfo);
			return values;
		}
		#endregion

		#region types
		/// <summary>Finds a type by its (assembly-qualified or full) name in the loaded assemblies.</summary>
		public static Type FindType(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
				return null;
			Type t = Type.GetType(typeName, false);
			if (t != null)
				return t;
			string name = typeName.Split(',')[0].Trim();
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name, false);
				if (t != null)
					return t;
			}
			return null;
		}

		/// <summary>A type name made fit for an XML name: generic brackets and separators become underscores.</summary>
		public static string EncodeTypeName(string typeName)
		{
			StringBuilder sb = new StringBuilder(typeName.Length);
			foreach (char c in typeName)
				sb.Append(char.IsLetterOrDigit(c) || c == '.' || c == '_' ? c : '_');
			return sb.ToString();
		}

		/// <summary>Whether the type or one of its bases is one of this engine's own (C1) types.</summary>
		public static bool IsTypeDerivedFromC1Type(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Namespace != null && t.Namespace.StartsWith("C1."))
					return true;
			return false;
		}
		#endregion

		/// <summary>
		/// Deflates the whole stream (from its start) at the level given; the result is positioned at
		/// its start. The dictionary's images are kept this way.
		/// </summary>
		public static MemoryStream Compress(Stream source, C1.C1Zip.CompressionLevelEnum level)
		{
			if (source.CanSeek)
				source.Position = 0;
			MemoryStream result = new MemoryStream();
			System.IO.Compression.CompressionLevel deflateLevel =
				level == C1.C1Zip.CompressionLevelEnum.BestSpeed ? System.IO.Compression.CompressionLevel.Fastest
				: level == C1.C1Zip.CompressionLevelEnum.NoCompression ? System.IO.Compression.CompressionLevel.NoCompression
				: System.IO.Compression.CompressionLevel.Optimal;
			using (System.IO.Compression.DeflateStream deflate = new System.IO.Compression.DeflateStream(result, deflateLevel, true))
				CopyStream(source, deflate);
			result.Position = 0;
			return result;
		}

		/// <summary>Inflates what Compress wrote; the result is positioned at its start.</summary>
		public static MemoryStream Decompress(Stream source)
		{
			if (source.CanSeek)
				source.Position = 0;
			MemoryStream result = new MemoryStream();
			using (System.IO.Compression.DeflateStream inflate = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress, true))
				CopyStream(inflate, result);
			result.Position = 0;
			return result;
		}

		public static void CopyStream(Stream source, Stream dest)
		{
			byte[] buffer = new byte[16384];
			int l;
			while ((l = source.Read(buffer, 0, buffer.Length)) != 0)
				dest.Write(buffer, 0, l);
		}
	}
	/// <summary>
	/// Bit flags kept in an int (the table groups' header, footer and split flags). Written from its callers.
	/// </summary>
	internal static class FlagUtils
	{
		public static bool TestFlag(int flags, int flag)
		{
			return (flags & flag) != 0;
		}

		public static void SetFlag(ref int flags, int flag, bool value)
		{
			Utils.SetFlag(ref flags, flag, value);
		}
	}

	/// <summary>
	/// The page settings' unit conversion (value, from, to, dpi, font size), handed on to Utils.ConvertUnits.
	/// Written from its callers.
	/// </summary>
	internal static class PlatformConverterAccessByEquation
	{
		public static double ConvertUnitTo(double value, UnitTypeEnum from, UnitTypeEnum to, float dpi, float fontSize)
		{
			return Utils.ConvertUnits(value, from, to, dpi, fontSize);
		}
	}
	/// <summary>
	/// The version of the assembly that holds the engine (the document information's creator text). Written
	/// from its caller.
	/// </summary>
	internal static class VersionInfo
	{
		public static string AssemblyVersion
		{
			get { return typeof(VersionInfo).Assembly.GetName().Version.ToString(); }
		}
	}
}
