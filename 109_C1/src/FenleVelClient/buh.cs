namespace C1.FenleVelClient
{
using System;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;

	/// <summary>
	///		Специальный длинна - автоопределение.
	/// </summary>
	[Serializable]
	internal class LengthAuto : LengthBase
	{
		/// <summary>
		///		Конструктор.
		/// </summary>
		internal LengthAuto(){}

		/// <summary>
		///		Та строка, чтоо анализировалась при создании объекта.
		/// </summary>
		public override string ToString()
		{
			// Must stay "auto", since the parser maps this exact text back to the shared Auto.
			return "auto";
		}
	}


	/// <summary>
	///		Длинна заданная непосредственно.
	/// </summary>
	[Serializable]
	internal class LengthAbs : LengthBase
	{
		double _value;
		UnitTypeEnum _units;

		/// <summary>
		///		Конструктор.
		/// </summary>
		/// <param name="s">Строка содержавшая размер.</param>
		public LengthAbs(string s)
		{
			// Throws on bad input, because throwException is true.
			IsLength(s, true, ref this._value, ref this._units);
		}

		/// <summary>
		///		Конструктор.
		/// </summary>
		/// <param name="value">Значение длинны.</param>
		/// <param name="units">Единица, в которой указана длинна.</param>
		public LengthAbs(double value, UnitTypeEnum units)
		{
			this._value = value;
			this._units = units;
		}

		/// <summary>
		///		Является ли объект равным this?
		/// </summary>
		/// <param name="obj">Другой объект для сравнения.</param>
		/// <returns>true - 2 объекта равны, false - не равны.</returns>
		public override bool Equals(object obj)
		{
			LengthAbs o = obj as LengthAbs;
			if (o==null)
				return base.Equals(obj);
			// Exact double comparison, so values that differ only by rounding are not equal.
			return this._value == o._value && this._units==o._units;
		}

		/// <summary>
		///		Хэщ-код.
		/// </summary>
		public override int GetHashCode()
		{
			// The value is cut to an integer, so 1.2 and 1.8 in the same units share a hash;
			// Equals still tells them apart.
			return (int)this._value ^ (int)this._units;
		}

		/// <summary>
		///		Строка, полученная из объекта.
		/// </summary>
		public override string ToString()
		{
			// Output is number plus unit suffix, with none for Default, so it parses back, e.g.
			// "2pt".
			return this._value.ToString(NumberSymbols.Number) + LengthBase.UnitToString(this._units);
		}

		/// <summary>
		///		Значение длинны.
		/// </summary>
		public double Value{get{return this._value;}}

		/// <summary>
		///		Единица, в которой указана длинна.
		/// </summary>
		public UnitTypeEnum Units{get{return this._units;}}

		/// <summary>
		///		Сравнить две длинны, сконвертить в одни и теже единицы измерения если необходимо выполнить сравнение.
		/// </summary>
		/// <param name="b">Длинна находящаяся справа.</param>
		/// <param name="ctx">Для для контекста преобразований.</param>
		/// <returns>-1 - this меньше чем передаваемая, 0 - длинны равны, 1 - this длиннее чем передаваемая.</returns>
		public int CompareTo(LengthAbs b, C1PrintDocument ctx, Font font)
		{
			// Same units are compared with the precision set for that unit; otherwise both are
			// converted to Document units and compared with a 0.02 tolerance.
			if (this.Units == b.Units)
				return Utils.CompareDouble(this.Value, b.Value, Utils.GetPrecision(this.Units));
			// -2 means not comparable: these units need a font, the device or context to resolve,
			// and none is passed in.
			if (this.Units==UnitTypeEnum.Default || this.Units==UnitTypeEnum.Em || this.Units==UnitTypeEnum.Ex || this.Units==UnitTypeEnum.LineSpacing || this.Units==UnitTypeEnum.Pixel)
				return -2;
			if (b.Units==UnitTypeEnum.Default|| b.Units== UnitTypeEnum.Em || b.Units == UnitTypeEnum.Ex || b.Units== UnitTypeEnum.LineSpacing || b.Units == UnitTypeEnum.Pixel)
				return -2;
			return Utils.CompareDouble(
				Utils.Convert(this.Value, this.Units, UnitTypeEnum.Document, 0, 0),
				Utils.Convert(b.Value, b.Units, UnitTypeEnum.Document, 0, 0),
				0.02);
		}

		/// <summary>
		/// Статический массив часто встречаемых значений.
		/// </summary>
		public sealed class StaticValues
		{
			private static LengthAbs LayoutZero = new LengthAbs(0, UnitTypeEnum.Mm);
			private static LengthAbs Point1 = new LengthAbs(1d, UnitTypeEnum.Point);
			private static LengthAbs Point2 = new LengthAbs(2d, UnitTypeEnum.Point);
			private static LengthAbs[] cache = new LengthAbs[] {LayoutZero, Point1, Point2};

			/// <summary>
			/// Свойство для доступа к среднему кэш-у.
			/// </summary>
			public static LengthAbs LayoutZero_Mm_0 {get{return StaticValues.LayoutZero;}}

			/// <summary>
			/// Свойство для доступа к среднему кэш-у.
			/// </summary>
			public static LengthAbs Point_1 {get{return StaticValues.Point1;}}

			/// <summary>
			/// Свойство для доступа к среднему кэш-у.
			/// </summary>
			public static LengthAbs Point_2 {get{return StaticValues.Point2;}}

			/// <summary>
			/// Свойство для доступа к всем объектам.
			/// </summary>
			public static LengthAbs[] Cache {get{return StaticValues.cache;}}
		}
	}
}
