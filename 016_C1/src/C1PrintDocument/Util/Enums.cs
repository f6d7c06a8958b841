/*
 * Provides string-convertible value types for document settings: image alignment, length units and
 * printer page settings. Each type has a nested TypeConverter that sends string conversions
 * through TypeConverterBase to the type's own parse and format code. Image alignment and page
 * settings are written as semicolon-separated key:value lists. They are read back by splitting on
 * both separators, so the pieces alternate between key and value, and unknown keys are skipped.
 * LengthUnit wraps a Units value, maps it to and from short suffixes such as "mm" or "%", and
 * converts numbers between physical units through a fixed lookup table. It also splits a qualified
 * length such as "12.5mm" into number and unit, builds one back, and maps four units onto
 * System.Drawing unit enums.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace C1.C1PrintDocument.Util
{
	#region TypeConverterBase
	/// <summary>
	/// Base for the nested converters: it handles only string as source or target and defers
	/// everything else to TypeConverter, so subclasses implement just the two abstract methods.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class TypeConverterBase : TypeConverter
	{
		/// <summary>
		/// Reports string as convertible in addition to whatever the base converter accepts.
		/// </summary>
		public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom (context, sourceType);
		}
		public override bool CanConvertTo (ITypeDescriptorContext context, Type type)
		{
			return type == typeof(string) || base.CanConvertTo (context, type);
		}
		public override object ConvertFrom ( 
			ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value )
		{
			// The context and culture are not passed on for strings; any culture handling is up to
			// ObjFromString.
			if (value is string)
				return ObjFromString((string)value);

			return base.ConvertFrom (context, culture, value );
		}
		public override object ConvertTo (
			ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type type)
		{
			// StringFromObj receives only the value, so the text format is fixed by the subclass
			// whatever culture argument is given.
			if (type == typeof(string))
				return StringFromObj(value);

			return base.ConvertTo (context, culture, value, type);
		}
		/// <summary>
		/// The result is returned as the converted object as it is, including null if the subclass
		/// gives null.
		/// </summary>
		protected abstract object   ObjFromString(string str);
		protected abstract string   StringFromObj(object o);
	}
	#endregion

	#region C1DImageAlign
	/// <summary>
	/// Holds how an image is placed in its area: horizontal and vertical alignment, zoom, aspect,
	/// fit and tiling flags, with a text form used by its converter.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[TypeConverter(typeof(C1DImageAlign.TypeConverter))]
	public sealed class C1DImageAlign
	{
		#region converter
		/// <summary>
		/// Delegates both directions to the explicit string operators below.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
				{return (C1DImageAlign)str;}
			protected override string StringFromObj(object o)
				{return (string)(C1DImageAlign)o;}
		}
		#endregion

		#region class members & locals
		/// <summary>
		/// Defaults are left and top alignment, zoom 100, aspect 0, no fit and no tiling; a new
		/// instance formats as "align:left,top;zoom:100;aspect:0;fit:False;tile:False".
		/// </summary>
		C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment       _horz = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.left;
		C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment       _vert = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.top;
		float                                                       _zoom = 100;
		float                                                       _asp  =   0;
		bool                                                        _fit  = false;
		bool                                                        _tileHorz =false, _tileVert = false;

		/// <summary>
		/// One shared instance whose properties are settable, so a change made through any
		/// reference is seen by every user of this field.
		/// </summary>
		public static readonly C1DImageAlign    DefaultImageAlign = new C1DImageAlign();
		#endregion

		#region properties
		//------------------------------------------
		public C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment    AlignHorz
							{get {return _horz;} set {_horz = value;}}
		public C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment    AlignVert
							{get {return _vert;} set {_vert = value;}}
		/// <summary>
		/// Write-only shortcut that sets both axes to the same value; read AlignHorz and AlignVert
		/// separately.
		/// </summary>
		public C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment    Align
							{set {_horz = _vert = value;}}
		public float                            Zoom
							{get {return _zoom;} set {_zoom = value;}}
		public float                            Aspect
							{get {return _asp;}  set {_asp = value;}}
		public bool                             Fit
							{get {return _fit;}  set {_fit = value;}}
		public bool                             TileHorz
							{get {return _tileHorz;} set {_tileHorz = value;}}
		public bool                             TileVert
							{get {return _tileVert;} set {_tileVert = value;}}
		/// <summary>
		/// Same shortcut for tiling: sets both flags at once.
		/// </summary>
		public bool                             Tile
							{set {_tileHorz = _tileVert = value;}}
		#endregion

		#region methods
		//------------------------------------------
		public override bool Equals (object o)
		{
			// Compares all seven values field by field; a null argument is never equal.
			if (o == null)
				return false;
			C1DImageAlign ia = (C1DImageAlign)o;
			return 
				ia.AlignHorz == AlignHorz &&
				ia.AlignVert == AlignVert &&
				ia.Zoom == Zoom &&
				ia.Aspect == Aspect &&
				ia.Fit == Fit &&
				ia.TileHorz == TileHorz &&
				ia.TileVert == TileVert;
		}
		#endregion

		#region explicit string->ImageAlign
		//------------------------------------------
		public static explicit operator C1DImageAlign (string str)
		{
			// Starts from defaults, so any key that is missing or fails to parse keeps its default
			// value.
			C1DImageAlign ia = new C1DImageAlign();
			try
			{
				// Splitting on both ';' and ':' turns "align:left,top;zoom:50" into align,
				// "left,top", zoom, "50", so the pieces alternate key then value.
				string[] braces = str.Split(toksBraces);
				string   tok = string.Empty;
				foreach (string brace in braces)
				{
					// While no key is pending, the piece becomes the key; empty pieces from
					// doubled separators are skipped because tok stays empty.
					if (tok.Length == 0)
						tok = brace;
					else
					{
						// An empty value ends parsing at once; keys read so far are kept and the
						// rest stay at defaults.
						if (brace.Length == 0)
							return ia;
						// Unknown keys are ignored; zoom and aspect are read with the invariant
						// culture so '.' is always the decimal point, matching what the string
						// operator writes.
						string key = tok;
						tok = string.Empty;
						if (key == "align")
						{
							// One part sets both axes, two parts set horizontal then vertical, and
							// any other count leaves alignment unchanged. Enum.Parse here is
							// case-sensitive, so names must match the enum members exactly.
							string[] a = brace.Split(toksComma);
							if (a.Length == 1)
								ia.AlignHorz = ia.AlignVert = (C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment)Enum.Parse(typeof(C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment), a[0]);
							else if (a.Length == 2)
							{
								ia.AlignHorz = (C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment)Enum.Parse(typeof(C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment), a[0]);
								ia.AlignVert = (C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment)Enum.Parse(typeof(C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment), a[1]);
							}
						}
						else if (key == "zoom")
							ia.Zoom = float.Parse(brace, System.Globalization.CultureInfo.InvariantCulture);
						else if (key == "aspect")
							ia.Aspect = float.Parse(brace, System.Globalization.CultureInfo.InvariantCulture);
						else if (key == "fit")
							ia.Fit = bool.Parse(brace);
						else if (key == "tile")
						{
							// Tile follows the same one-or-two-part rule as align, using
							// bool.Parse, which accepts "True" and "False" in any letter case.
							string[] a = brace.Split(toksComma);
							if (a.Length == 1)
								ia.TileHorz = ia.TileVert = bool.Parse(a[0]);
							else if (a.Length == 2)
							{
								ia.TileHorz = bool.Parse(a[0]);
								ia.TileVert = bool.Parse(a[1]);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// do nothing
			}
			// Any exception, including a null input or a bad number, is swallowed above and leaves
			// whatever was parsed before it; the caller never sees a failure.
			return ia;
		}
		//------------------------------------------
		public static explicit operator string (C1DImageAlign ia)
		{
			// Writes all five keys in a fixed order with invariant formatting. Align and tile
			// collapse to one value when both axes match, which the parser reads back as setting
			// both. Example: horz left, vert left, zoom 50 gives
			// "align:left;zoom:50;aspect:0;fit:False;tile:False".
			return
				"align:" + ((ia.AlignHorz == ia.AlignVert)
				?   ((Enum)ia.AlignHorz).ToString(System.Globalization.CultureInfo.InvariantCulture)
				:   ((Enum)ia.AlignHorz).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
					((Enum)ia.AlignVert).ToString(System.Globalization.CultureInfo.InvariantCulture))+
				";zoom:" +      ia.Zoom .ToString(System.Globalization.CultureInfo.InvariantCulture)+
				";aspect:" +    ia.Aspect .ToString(System.Globalization.CultureInfo.InvariantCulture)+
				";fit:" +       ia.Fit .ToString(System.Globalization.CultureInfo.InvariantCulture)+
				";tile:" +      ((ia.TileHorz == ia.TileVert)
				?   ia.TileHorz .ToString(System.Globalization.CultureInfo.InvariantCulture)
				:   ia.TileHorz .ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
					ia.TileVert .ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		/// <summary>
		/// Used only by the parse operator; the formatter writes the same separators literally.
		/// </summary>
		static char[] toksBraces = new char[]{';',':'},
					  toksComma  = new char[]{','};
		#endregion
	}
	#endregion
	#region LengthUnit
	//-----------------------------------------------
	#region LengthUnit class
	[TypeConverter(typeof(LengthUnit.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public struct LengthUnit
	{
		#region converter
		/// <summary>
		/// Parses through the string constructor, so the suffix goes through UnitsFromStr, and
		/// formats through the implicit string operator.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
				{return new LengthUnit(str);}
			protected override string StringFromObj(object o)
				{return (string)((LengthUnit)o);}
		}
		#endregion

		#region enum & static
		/// <summary>
		/// Ratios kept as float constants; the conversion table below carries its own factors.
		/// </summary>
		public const float MmPerInch = 25.4f;
		public const float CmPerInch = 2.54f;        
		//------------------------------------------
		public enum Units
		{
			/// <summary>
			/// None (0) means a bare number without a suffix; it formats as an empty string.
			/// </summary>
			None =  0,
			Em   =  1,
			Ex   =  2,
			Px   =  3,
			Percent=4,
			In   =  5,
			Cm   =  6,
			Mm   =  7,
			Pt   =  8,
			Pc   =  9,
			Tw   = 10,
			Doc  = 11,
		}
		/// <summary>
		/// Pairs each unit with its lowercase suffix; lookups pass lowercased text, so "MM" and
		/// "mm" give the same unit. Em, Ex, Percent and None are mapped here but have no rows in
		/// the conversion table.
		/// </summary>
		static readonly C1.Util.SimpleStrIntMapper   mapper = new C1.Util.SimpleStrIntMapper (new C1.Util.StrIntPair[]{
				new C1.Util.StrIntPair("em",      Units.Em),
				new C1.Util.StrIntPair("ex",      Units.Ex),
				new C1.Util.StrIntPair("px",      Units.Px),
				new C1.Util.StrIntPair("%",       Units.Percent),
				new C1.Util.StrIntPair("in",      Units.In),
				new C1.Util.StrIntPair("cm",      Units.Cm),
				new C1.Util.StrIntPair("mm",      Units.Mm),
				new C1.Util.StrIntPair("pt",      Units.Pt),
				new C1.Util.StrIntPair("pc",      Units.Pc),
				new C1.Util.StrIntPair("tw",      Units.Tw),
				new C1.Util.StrIntPair("doc",      Units.Doc),
			}, "", Units.None);
		//------------------------------------------
		public static Units UnitsFromStr (string str)
		{
			// An empty string short-circuits to None before the mapper is asked; a null string
			// throws on Length.
			return str.Length == 0   ?   Units.None   :   (Units)mapper.IntFromStr (str.ToLower());
		}
		//------------------------------------------
		public static string UnitsToStr (Units u)
		{
			// None formats as empty, so a unitless length prints as just its number.
			return ((int)u == 0)   ?   string.Empty    :  mapper.StrFromInt(u);
		}
		//------------------------------------------
		public static float Convert (float val, Units luFrom, Units luTo)
		{
			// A zero value or matching units returns the input untouched, even for units absent
			// from the table such as Em or Percent.
			if (val == 0 || luFrom == luTo)
				return val;
			// The row is found by the source unit in column 0, which every entry in that row
			// shares, then the row is scanned for the target. Example: 2 In to Pt hits row 1,
			// column 3, factor 72, giving 144.
			for (int i = 0; i < cMaxDim; ++i)
			{
				if (convTable[i,0].luFrom == luFrom)
				{
					for (int j = 0; j < cMinDim; ++j)
					{
						if (convTable[i,j].luTo == luTo)
							return (float)(val * convTable[i,j].factor);
					}
				}
			}
			// Reached when either unit has no row or column, e.g. Em, Ex, Percent or None with a
			// nonzero value and different units.
			throw new ArgumentOutOfRangeException();
		}
		//------------------------------------------
		public static float Convert (float val, LengthUnit from, LengthUnit to)
		{
			return Convert (val, (Units)from, (Units)to);
		}
		//------------------------------------------
		public static System.Drawing.GraphicsUnit ToGraphicsUnit (Units from)
		{
			// Only inch, millimeter, point and document have a GraphicsUnit counterpart here; Cm,
			// Px and the rest throw C1DebugException, so convert to one of these four first.
			switch (from)
			{
				case Units.In: return System.Drawing.GraphicsUnit.Inch;
				case Units.Mm: return System.Drawing.GraphicsUnit.Millimeter;
				case Units.Pt: return System.Drawing.GraphicsUnit.Point;
				case Units.Doc:return System.Drawing.GraphicsUnit.Document;
				default: throw new C1.Util.C1DebugException();
			}
		}
		//------------------------------------------
		public static System.Drawing.GraphicsUnit ToGraphicsUnit (LengthUnit from)
		{
			return ToGraphicsUnit ((Units)from);
		}
		//------------------------------------------
		public static System.Drawing.Imaging.MetafileFrameUnit ToMetafileFrameUnit (Units from)
		{
			// Same four-unit mapping as ToGraphicsUnit, for metafile frame units.
			switch (from)
			{
				case Units.In: return System.Drawing.Imaging.MetafileFrameUnit.Inch;
				case Units.Mm: return System.Drawing.Imaging.MetafileFrameUnit.Millimeter;
				case Units.Pt: return System.Drawing.Imaging.MetafileFrameUnit.Point;
				case Units.Doc:return System.Drawing.Imaging.MetafileFrameUnit.Document;
				default: throw new C1.Util.C1DebugException();
			}
		}
		//------------------------------------------
		public static System.Drawing.Imaging.MetafileFrameUnit ToMetafileFrameUnit (LengthUnit from)
		{
			return ToMetafileFrameUnit ((Units)from);
		}
		//------------------------------------------
		public static void ParseQualifiedLength (string str, out float length, out Units units)
		{
			// The pattern allows digits and a dot in any amount, so an empty string or "." also
			// matches and then gives a length of 0. Any text that does not fit the pattern yields
			// 0 and None.
			System.Text.RegularExpressions.Match
					match = qlRegex.Match(str);
			// Example: "12.5MM" matches with IgnoreCase, giving num "12.5" and unit "MM", which
			// UnitsFromStr lowercases to Mm.
			if (match.Success)
			{
				// TryParse leaves length at 0 if the number group is empty or only a dot; its
				// result is not checked.
				float.TryParse(match.Groups["num"].ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out length);
				if (match.Groups["unit"].Success)
					units = UnitsFromStr(match.Groups["unit"].ToString());
				else
					units = Units.None;
			}
			else
			{
				length = 0;
				units = Units.None;
			}
		}
		//------------------------------------------
		public static string MakeQualifiedLength (float length, Units units)
		{
			// Invariant formatting plus the suffix, so (2.5f, Units.Mm) gives "2.5mm" and
			// Units.None gives "2.5"; ParseQualifiedLength reads either back.
			return length.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)+UnitsToStr(units);
		}
		// regexp for qualified lengths including optional 'em','ex','px' suffixes
		static System.Text.RegularExpressions.Regex qlRegex = new System.Text.RegularExpressions.Regex(@"^((?'num'\d*\.?\d*)(?'unit'em|ex|px|in|cm|mm|pt|pc|tw|doc|%)?)$", System.Text.RegularExpressions.RegexOptions.Compiled|System.Text.RegularExpressions.RegexOptions.IgnoreCase);

		/// <summary>
		/// One table entry: multiplying a value in luFrom by factor gives the value in luTo.
		/// </summary>
		struct UnitConversion
		{
			public Units    luFrom;
			public Units    luTo;
			public double   factor;
			public UnitConversion (Units luFrom, Units luTo, double factor)
			{
				this.luFrom     = luFrom;
				this.luTo       = luTo;
				this.factor     = factor;
			}
		}

		/// <summary>
		/// Eight rows, one per convertible unit (Px, In, Cm, Mm, Pt, Pc, Tw, Doc), and seven
		/// columns, one per other unit; the identity case is handled before the lookup in Convert.
		/// </summary>
		const int cMaxDim = 8;
		const int cMinDim = 7;

		// conversion table storage 8x7 matrix
		static readonly UnitConversion[,] convTable = new UnitConversion[cMaxDim, cMinDim]{
			{new UnitConversion(Units.Px, Units.In, 0.010416666666666666), new UnitConversion(Units.Px, Units.Cm, 0.026458332935969036), new UnitConversion(Units.Px, Units.Mm, 0.26458332935969037), new UnitConversion(Units.Px, Units.Pt, 0.75), new UnitConversion(Units.Px, Units.Pc, 0.0625), new UnitConversion(Units.Px, Units.Tw, 15), new UnitConversion(Units.Px, Units.Doc, 3.125)},
			{new UnitConversion(Units.In, Units.Px, 96), new UnitConversion(Units.In, Units.Cm, 2.5399999618530273), new UnitConversion(Units.In, Units.Mm, 25.399999618530273), new UnitConversion(Units.In, Units.Pt, 72), new UnitConversion(Units.In, Units.Pc, 6), new UnitConversion(Units.In, Units.Tw, 1440), new UnitConversion(Units.In, Units.Doc, 300)}, 
			{new UnitConversion(Units.Cm, Units.Px, 37.79527615817928), new UnitConversion(Units.Cm, Units.In, 0.39370079331436747), new UnitConversion(Units.Cm, Units.Mm, 10), new UnitConversion(Units.Cm, Units.Pt, 28.346457118634458), new UnitConversion(Units.Cm, Units.Pc, 2.362204759886205), new UnitConversion(Units.Cm, Units.Tw, 566.9291423726892), new UnitConversion(Units.Cm, Units.Doc, 118.11023799431024)},
			{new UnitConversion(Units.Mm, Units.Px, 3.7795276158179276), new UnitConversion(Units.Mm, Units.In, 0.03937007933143675), new UnitConversion(Units.Mm, Units.Cm, 0.1), new UnitConversion(Units.Mm, Units.Pt, 2.834645711863446), new UnitConversion(Units.Mm, Units.Pc, 0.23622047598862048), new UnitConversion(Units.Mm, Units.Tw, 56.692914237268916), new UnitConversion(Units.Mm, Units.Doc, 11.811023799431025)},
			{new UnitConversion(Units.Pt, Units.Px, 1.3333333333333333), new UnitConversion(Units.Pt, Units.In, 0.013888888888888888), new UnitConversion(Units.Pt, Units.Cm, 0.03527777724795871), new UnitConversion(Units.Pt, Units.Mm, 0.35277777247958714), new UnitConversion(Units.Pt, Units.Pc, 0.08333333333333333), new UnitConversion(Units.Pt, Units.Tw, 20), new UnitConversion(Units.Pt, Units.Doc, 4.166666666666667)}, 
			{new UnitConversion(Units.Pc, Units.Px, 16), new UnitConversion(Units.Pc, Units.In, 0.16666666666666666), new UnitConversion(Units.Pc, Units.Cm, 0.4233333269755046), new UnitConversion(Units.Pc, Units.Mm, 4.233333269755046), new UnitConversion(Units.Pc, Units.Pt, 12), new UnitConversion(Units.Pc, Units.Tw, 240), new UnitConversion(Units.Pc, Units.Doc, 50)},
			{new UnitConversion(Units.Tw, Units.Px, 0.06666666666666667), new UnitConversion(Units.Tw, Units.In, 0.0006944444444444445), new UnitConversion(Units.Tw, Units.Cm, 0.0017638888623979357), new UnitConversion(Units.Tw, Units.Mm, 0.017638888623979356), new UnitConversion(Units.Tw, Units.Pc, 0.004166666666666667), new UnitConversion(Units.Tw, Units.Pt, 0.05), new UnitConversion(Units.Tw, Units.Doc, 0.20833333333333334)},
			{new UnitConversion(Units.Doc, Units.Px, 0.32), new UnitConversion(Units.Doc, Units.In, 0.0033333333333333335), new UnitConversion(Units.Doc, Units.Cm, 0.00846666653951009), new UnitConversion(Units.Doc, Units.Mm, 0.08466666539510091), new UnitConversion(Units.Doc, Units.Pt, 0.24), new UnitConversion(Units.Doc, Units.Pc, 0.02), new UnitConversion(Units.Doc, Units.Tw, 4.8)}
			};
		#endregion
		#region class members & locals
		/// <summary>
		/// default(LengthUnit) holds None, the zero value of Units.
		/// </summary>
		Units  _unit;
		#endregion
		#region properties
		//----------------------------------------------
		public Units Unit {get {return _unit;} set {_unit = value;}}
		#endregion
		#region constructors
		public LengthUnit (Units unit)
			{_unit = unit;}
		public LengthUnit (LengthUnit lu)
			{_unit      = lu._unit;}
		/// <summary>
		/// The unit comes from the suffix text, e.g. "pt" gives Pt and "" gives None.
		/// </summary>
		public LengthUnit (string str)
			{_unit = UnitsFromStr(str);}
		#endregion
		#region convertors Units<->string and string<->LengthUnit
		//----------------------------------------
		//  convert a string to LengthUnit
		public static implicit operator LengthUnit (string str)
			{return new LengthUnit(UnitsFromStr(str));}
		//----------------------------------------
		//  convert a LengthUnit to string
		public static implicit operator string (LengthUnit lu)
			{return UnitsToStr(lu);}
		//----------------------------------------
		//  convert a Units to LengthUnit
		public static implicit operator LengthUnit (Units unit)
			{return new LengthUnit(unit);}
		//----------------------------------------
		//  convert a LengthUnit to Units
		public static implicit operator Units (LengthUnit lu)
			{return lu._unit;}
		#endregion
	}
	#endregion
	#endregion

	#region C1DPageSettings
	//--------------------------------------------
	[TypeConverter(typeof(C1DPageSettings.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public sealed class C1DPageSettings
	{
		#region converter
		/// <summary>
		/// Text form is "color:True;landscape:False;margins:L,T,R,B;papersize:W,H,name". It is read
		/// into a fresh PageSettings, so keys that are absent keep that object's own defaults.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object   ObjFromString(string str)
			{
				try
				{
					System.Drawing.Printing.PageSettings ps = new System.Drawing.Printing.PageSettings();
					string[] braces = str.Split(toksBraces);
					string   tok = string.Empty;
					foreach (string brace in braces)
					{
						if (tok.Length == 0)
							tok = brace;
						else
						{
							// Unlike the image alignment parser, an empty value rejects the whole
							// string and yields null.
							if (brace.Length == 0)
								return null;
							string key = tok;
							tok = string.Empty;
							// A bad bool here throws to the outer catch, which also yields null.
							if (key == "color")
								ps.Color = bool.Parse(brace);
							else if (key == "landscape")
								ps.Landscape = bool.Parse(brace);
							else if (key == "margins")
							{
								string[] sa = brace.Split(toksComma);
								// Margins need exactly four integers; all four are parsed before
								// any is assigned, so one bad number leaves every margin
								// unchanged.
								if (sa.Length == 4)
								{
									try
									{
										int left  = int.Parse(sa[0]),
											top   = int.Parse(sa[1]),
											right = int.Parse(sa[2]),
											bottom= int.Parse(sa[3]);
										ps.Margins.Left  = left;
										ps.Margins.Top   = top;
										ps.Margins.Right = right;
										ps.Margins.Bottom= bottom;
									}
									catch (Exception)
									{
										// do nothing
									}
								}
							}
							else if (key == "papersize")
							{
								string[] sa = brace.Split(toksComma);
								// Paper size needs width, height and name. The name is stored as
								// Base64 of its UTF-16 bytes, which keeps any ';', ':' or ',' in
								// it from breaking the split. A failure here only skips the paper
								// size.
								if (sa.Length == 3)
								{
									try
									{
										int w = int.Parse(sa[0]),
											h = int.Parse(sa[1]);
										System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
										string n = ue.GetString(System.Convert.FromBase64String(sa[2]));
										ps.PaperSize = new System.Drawing.Printing.PaperSize(n, w, h);
									}
									catch
									{
										// do nothing
									}
								}
							}
						}
					}
					// Returns the wrapper even if every key was skipped or unknown.
					return new C1DPageSettings(ps);
				}
				catch
				{
					// do nothing
				}
				return null;
			}
			protected override string   StringFromObj(object o)
			{
				try
				{
					System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
					System.Drawing.Printing.PageSettings ps = ((C1DPageSettings)o).PageSettings;
					// Booleans print as "True" or "False", which bool.Parse reads back; the paper
					// name is encoded with the same UnicodeEncoding the parser decodes with.
					return
						"color:"+       ps.Color.ToString()+
						";landscape:"+  ps.Landscape.ToString()+
						";margins:"+    ps.Margins.Left+","+ps.Margins.Top+","+ps.Margins.Right+","+ps.Margins.Bottom+
						";papersize:"+  ps.PaperSize.Width+","+ps.PaperSize.Height+","+Convert.ToBase64String(ue.GetBytes(ps.PaperSize.PaperName));
				}
				catch
				{
					// Any failure gives null instead of text, including a wrapper made with the
					// parameterless constructor, whose PageSettings is null.
					return null;
				}
			}
			private static char[]   toksBraces = new char[]{';',':'},
								    toksComma  = new char[]{','};
		}
		#endregion

		// locals & properties
		//------------------------------
		private System.Drawing.Printing.PageSettings _pageSettings;
		/// <summary>
		/// Read-only; only the constructor sets it, and the parameterless constructor leaves it
		/// null.
		/// </summary>
		public System.Drawing.Printing.PageSettings PageSettings {get {return _pageSettings;}}
		//------------------------------
		public C1DPageSettings ()
			{}
		/// <summary>
		/// Keeps a reference to the given object itself, so later changes to ps show through
		/// PageSettings.
		/// </summary>
		public C1DPageSettings (System.Drawing.Printing.PageSettings ps)
			{ _pageSettings = ps; }
	}
	#endregion
}
