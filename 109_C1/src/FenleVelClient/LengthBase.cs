namespace C1.FenleVelClient
{
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Xml.Serialization;

	/// <summary>
	///		Абстрактный класс представляющий собой
	///		описание размера/величины.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(LengthBase.TypeConverter))]
	internal abstract class LengthBase
	{
		/// <summary>
		///		Размер определенный атрибутом имеет значение auto.
		/// </summary>
		internal virtual bool DependsOnAuto {get{return false;}}

		public LengthBase()
		{
		}

		#region static Helpers

		/// <summary>
		/// Статическая коллекция допустимых единиц измерения.
		/// </summary>
		private static string[] _unitNames;

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		static LengthBase()
		{
			
			// Order must follow UnitTypeEnum, because the enum's integer value indexes this array
			// in both directions.
			_unitNames = new string[]{"def","doc","in", "mm", "pc","pix", "pt", "tw", "inhs","dsp", "cm", "em", "ex", "ls"};
		}

		/// <summary>
		/// Метод для получения строки описывающей единицу измерения.
		/// </summary>
		/// <param name="unit">Единица измерения.</param>
		/// <returns>Строка описывающая единицу измерения.</returns>
		public static string UnitTypeToString (UnitTypeEnum unit)
		{
			// Default units are written as no suffix, so "5" and "5def" parse to the same value.
			if (unit==UnitTypeEnum.Default)
				return string.Empty;

			return _unitNames[(int)unit];
		}

		/// <summary>
		/// Из строки типа XXXX, извлекает единицу измерения.
		/// </summary>
		/// <param name="str">исходная строка.</param>
		/// <param name="unit">Единица измерения.</param>
		/// <returns>Успешно/неуспешно.</returns>
		public static bool UnitFromString (string str, ref UnitTypeEnum unit)
		{
			// A missing suffix means Default units; for "12" the suffix is empty.
			if (str==null || str.Length==0)
			{
				unit = UnitTypeEnum.Default;
				return true;
			}
			// Matching ignores case, so "MM" and "mm" both give Mm.
			str = str.ToLower();
			for(int i=0; i<_unitNames.Length; i++)
				if (_unitNames[i]==str)
				{
					unit = (UnitTypeEnum)i;
					return true;
				}
			return false;
		}

		/// <summary>
		/// Из строки извлекает размерность.
		/// </summary>
		/// <param name="str">Исходная строка.</param>
		/// <param name="dimension">Размерность.</param>
		/// <returns>Успешно/неуспешно.</returns>
		public static bool DimensionFromString (string str, ref DimensionEnum dimension)
		{
			// Null and blank both mean Default; any unknown word returns false and leaves
			// dimension as it was.
			if (str==null)
			{
				dimension = DimensionEnum.Default;
				return true;
			}
			str = str.Trim().ToLower();
			if (str.Length==0 || str=="default")
				dimension = DimensionEnum.Default;
			else
			if (str=="left")
				dimension = DimensionEnum.Left;
			else
			if (str=="top")
				dimension = DimensionEnum.Top;
			else
			if (str=="right")
				dimension = DimensionEnum.Right;
			else
			if (str=="bottom")
				dimension = DimensionEnum.Bottom;
			else
			if (str=="width")
				dimension = DimensionEnum.Width;
			else
			if (str=="height")
				dimension = DimensionEnum.Height;
			else
				return false;
			return true;
		}

		/// <summary>
		/// Автоопределение типа атрибута по строке.
		/// </summary>
		/// <param name="val">Строка для разбора.</param>
		/// <param name="throwException">Нужно ли выкидывать исключение в случае ошибочных входных данных.</param>
		/// <returns>Размер определяющий атрибут.</returns>
		public static LengthBase StringToLengthAttr(string val, bool throwException)
		{
			double d;
			UnitTypeEnum u;
			object[] exp;
		
			// The string comparison runs before the null check, so a null val still ends up as
			// Auto.
			if (string.Compare(val, "auto", true)==0 || val==null || val.Length==0)
				return Auto;

			// Any parenthesis or operator character sends the whole string to the expression
			// parser, even if it begins with a digit.
			if (
				val.IndexOfAny(LengthExp.Parser.SpecialChars.ToCharArray())!=-1 ||
				val.IndexOf('(')!=-1 || val.IndexOf(')')!=-1
				)
			{
				exp = null;
				if (StringToLengthExp(val, throwException, ref exp))
					return LengthExp.Create(exp);
				else
					return null;
			}
			// A leading digit or dot means an absolute length such as "10mm" or ".5in"; everything
			// else is read as a reference such as "parent.width".
			if ((val[0]>='0' && val[0]<='9') || val[0]=='.')
			{
				d = 0;
				u = UnitTypeEnum.Default;
				if (ParseLengthAbs(val, throwException, ref d, ref u))
					return new LengthAbs(d, u);
				else
					return null;
			}
			else
			{
				LengthRef.UnitRefElem[] rp = null;
				DimensionEnum device = DimensionEnum.Default;
				if (ParseLengthRef(val, throwException, ref rp, ref device))
					return new LengthRef(rp, device);
				else
					return null;
			}
		}

		#endregion

		#region CLR...

		/// <summary>
		/// Признак того, что объект является AUTO обектом.
		/// </summary>
		/// <seealso cref="Auto"/>
		public bool IsAuto{get{return this==_auto;}}

		/// <summary>
		/// Признак того, что объект является "нулевой" константной величиной.
		/// </summary>
		public bool IsEmpty{get {return this is LengthAbs && ((LengthAbs)this).Value==0;}}

		/// <summary>
		/// Признак того, что объект является константной величиной.
		/// </summary>
		public bool IsAbs{get {return this is LengthAbs;}}

		#endregion

		#region Factories and helpers

		/// <summary>
		/// Логика разбора машины состояний для LengthAbs.
		/// </summary>
		/// <param name="s">Строка для разбора.</param>
		/// <param name="throwException">Нужно ли выкидывать исключение в случае ошибочных входных данных.</param>
		/// <returns>Удачно/неудачно.</returns>
		internal static bool ParseLengthAbs(
			string s,
			bool throwException,
			ref double value,
			ref UnitTypeEnum units)
		{
			if (s==null || s.Length==0)
			{
				if (throwException)
					throw new ArgumentException("LengthBase can not be created from the empty string.");
				else
					return false;
			}
			// Takes the run of digits and dots as the number. For "12.5mm" this gives 12.5 and
			// "mm"; the text after the number must be a unit name exactly.
			int i=0;
			while(i<s.Length)
				if ((s[i]>='0' && s[i]<='9') || s[i]=='.')
					i++;
				else
					break;

			// Invariant culture, so a dot is always the decimal separator whatever the locale.
			if (i<=0 || !double.TryParse(s.Substring(0, i), NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out value))
			{
				if (throwException)
					throw new ArgumentException(string.Format("LengthAbs can not be created from the [{0}].", s));
				else
					return false;
			}
			string une = s.Substring(i);
			if (!LengthBase.UnitFromString(une, ref units))
			{
				if (throwException)
					throw new ArgumentException(string.Format("LengthAbs can not be created from the [{0}], unsupported units [{1}].", s, une));
				else
					return false;
			}

			return true;
		}

		/// <summary>
		/// Логика разбора машины состояний для LengthRef.
		/// </summary>
		/// <param name="s">Строка для разбора.</param>
		/// <param name="throwException">Нужно ли выкидывать исключение в случае ошибочных входных данных.</param>
		/// <param name="refs">Иерархия относительной адресации.</param>
		/// <param name="dimension">Размерность для текущего элемента.</param>
		/// <returns>Удачно/неудачно.</returns>
		internal static bool ParseLengthRef(
			string s,
			bool throwException,
			ref LengthRef.UnitRefElem[] refs,
			ref DimensionEnum dimension)
		{
			// Throws on null; callers route null to Auto before this point.
			s = s.Trim();
			if (s.Length==0)
			{
				if (throwException)
					throw new ArgumentException(string.Format("LengthRef can not be created from string: [{0}].", s));
				else
					return false;
			}

			// The last dotted part is a dimension if it parses as one. "parent.width" gives one
			// reference and Width; "width" alone gives the Self reference.
			string[] ss = s.Split('.');
			int cntRefs = ss.Length;
			dimension = DimensionEnum.Default;
			if (LengthBase.DimensionFromString(ss[ss.Length-1], ref dimension))
				cntRefs--;
			if (cntRefs==0)
				refs = new LengthRef.UnitRefElem[]{new LengthRef.UnitRefElem(ReferenceEnum.Self)};
			else
			{
				refs = new LengthRef.UnitRefElem[cntRefs];
				for(int idx=0; idx<cntRefs; idx++)
				{
					string nm = ss[idx];
					string lnm = nm.ToLower();

					if (lnm == "parent")
						refs[idx] = new LengthRef.UnitRefElem(ReferenceEnum.Parent);
					else if (lnm == "self")
						refs[idx] = new LengthRef.UnitRefElem(ReferenceEnum.Self);
					else if (lnm == "next")
						refs[idx] = new LengthRef.UnitRefElem(ReferenceEnum.Next);
					else if (lnm == "prev")
						refs[idx] = new LengthRef.UnitRefElem(ReferenceEnum.Prev);
					else if (lnm == "page")
						refs[idx] = new LengthRef.UnitRefElem(ReferenceEnum.Page, -1);
					else if (lnm == "column")
						refs[idx] = new LengthRef.UnitRefElem(ReferenceEnum.Column, -1);
					else if (lnm.StartsWith("page") && Utils.TryParseInv(lnm.Substring(4), out refs[idx].SourceNo))
						refs[idx].Source = ReferenceEnum.Page;
					else if (lnm.StartsWith("column") && Utils.TryParseInv(lnm.Substring(6), out refs[idx].SourceNo))
						refs[idx].Source = ReferenceEnum.Column;
					else
					{
						// Anything unrecognised becomes a reference by element name, with its
						// original case.
						refs[idx] = new LengthRef.UnitRefElem(nm);
					}
				}
			}
			// A column reference must stand alone.
			if (refs[0].Source==ReferenceEnum.Column && refs.Length>1)
			{
				if (throwException)
					throw new ArgumentException(string.Format("LengthRef can not be created from string: [{0}].", s));
				else
					return false;
			}
			// A page reference may be followed only by one column. If the page has a positive
			// index, the column must also have one: "page2.column" is rejected and "page2.column1"
			// is accepted.
			if (refs[0].Source==ReferenceEnum.Page)
			{
				if (refs.Length > 2 ||
					(refs.Length == 2 && refs[1].Source != ReferenceEnum.Column) ||
					(refs.Length == 2 && refs[0].SourceNo > 0 && refs[1].SourceNo <= 0)
					)
				{
					if (throwException)
						throw new ArgumentException(string.Format("LengthRef can not be created from string: [{0}].", s));
					else
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Логика разбора машины состояний для LengthExp.
		/// </summary>
		/// <param name="s">Строка для разбора.</param>
		/// <param name="throwException">Нужно ли выкидывать исключение в случае ошибочных входных данных.</param>
		/// <param name="exp">Элементы выражения.</param>
		/// <returns>Удачно/неудачно.</returns>
		internal static bool StringToLengthExp(
			string s,
			bool throwException,
			ref object[] exp)
		{
			string error;
			// On failure error carries the parser's message, which goes into the thrown text.
			if (LengthExp.Parser.Parse(s, out exp, out error))
				return true;
			else if (throwException)
				throw new Exception(string.Format("LengthExp can not be created from string: [{0}]. Error: [{1}].", s, error));
			else
				return false;
		}

		#endregion

		/// <summary>
		/// Автоатрибут.
		/// </summary>
		public static LengthAuto Auto {get {return _auto;}}

		/// <summary>
		/// Parses the text form of any length; invalid text throws.
		/// </summary>
		public static LengthBase Parse(string s)
		{
			return StringToLengthAttr(s, true);
		}
		/// <summary>
		/// Parses the text form of any length; invalid text throws when throwException is set, else gives null.
		/// </summary>
		public static LengthBase Parse(string s, bool throwException)
		{
			return StringToLengthAttr(s, throwException);
		}
		private static LengthAuto _auto = new LengthAuto();

		/// <summary>
		///		Класс конвертер для свойства.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return new Unit(StringToLengthAttr(str, true));
			}
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				// The text form round-trips through StringToLengthAttr, so every ToString must
				// stay parseable.
				return o.ToString();
			}
		}
	}
}
