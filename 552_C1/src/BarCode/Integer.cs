using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace C1.BarCode
{
	/// <summary>
	/// アラビア数省気を使用することなく大きさに制限がない整数のクラス。
	/// </summary>
	internal class Integer
	{
		/// <summary>
		/// Sign and magnitude are stored apart: m_Signed is the sign and m_Vals holds the absolute
		/// value as base-10000 limbs, least significant first.
		/// </summary>
		protected bool m_Signed;
		/// <summary>
		/// Each limb holds four decimal digits, 0 to 9999. For example, 123456789 is stored as
		/// [6789, 2345, 1].
		/// </summary>
		protected const int MaxDigits = 10000;
		/// <summary>
		/// List of Integers
		/// </summary>
		protected List<int> m_Vals = new List<int>();

		/// <summary>
		/// 空文字列に相当する整数1のインスタンスを初期化する場合に使用する。
		/// </summary>
		public Integer()
		{
		}

		/// <summary>
		/// 文字列に相当する整数のインスタンスを初期化する場合に使用する。
		/// </summary>
		/// <param name="val">初期化値</param>
		public Integer(string val)
		{
			SetValue(val);
		}

		/// <summary>
		/// 数値に相当する整数のインスタンスを初期化する場合に使用する。
		/// </summary>
		/// <param name="val">初期化値</param>
		public Integer(long val)
		{
			m_Vals.Clear();
			m_Signed = (val < 0);

			if (m_Signed)
				val = -val;

			// The do-while always adds at least one limb, so zero is stored as [0] rather than as
			// an empty list.
			do
			{
				m_Vals.Add((int)(val % MaxDigits));
				val /= MaxDigits;
			} while (val != 0);
		}

		/// <summary>
		/// 整数のシャローコピー
		/// </summary>
		/// <returns>Object</returns>
		public virtual object Clone()
		{
			// The limb list is copied with ToList, so changes to the result's limbs do not touch
			// this instance.
			Integer result = new Integer();
			result.m_Signed = m_Signed;
			result.m_Vals = m_Vals.ToList();
			return result;
		}

		/// <summary>
		/// 整数を文字列に変換したものを取得する。
		/// </summary>
		/// <returns>文字列変換した整数の取得結果を返す。</returns>
		public override string ToString()
		{
			string result = "";

			// An instance with no limbs, such as one made by the parameterless constructor, prints
			// as "0".
			if (m_Vals.Count == 0)
			{
				result = "0";
			}
			else
			{
				int i = 0;

				// Lower limbs are padded to four digits and the top limb is not. For example, [5,
				// 12] prints as "120005".
				for (; i < m_Vals.Count - 1; i++)
				{
					result = m_Vals[i].ToString("d4", CultureInfo.CurrentCulture) + result;
				}
				result = m_Vals[i].ToString(CultureInfo.CurrentCulture) + result;
			}

			if (m_Signed)
			{
				result = "-" + result;
			}
			return result;
		}

		/// <summary>
		/// +演算子による整数と文字列に相当する値の加算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator +(Integer a, string b)
		{
			return a + new Integer(b);
		}

		/// <summary>
		/// +演算子による整数と数値に相当する値の加算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator +(Integer a, long b)
		{
			return a + new Integer(b);
		}

		/// <summary>
		/// +演算子による整数と整数に相当する値の加算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator +(Integer a, Integer b)
		{
			Integer result;

			// With mixed signs the addition turns into a subtraction of magnitudes, and the result
			// takes the sign of the operand with the larger magnitude.
			if (!a.m_Signed && b.m_Signed)
			{
				if (Integer.Comp(a, b, false) >= 0)
					return Integer.Subtract(a, b);
				result = Integer.Subtract(b, a);
				result.m_Signed = true;
			}
			else if (a.m_Signed && !b.m_Signed)
			{
				if (Integer.Comp(a, b, false) <= 0)
					return Integer.Subtract(b, a);
				result = Integer.Subtract(a, b);
				result.m_Signed = true;
			}
			else
			{
				result = Integer.Add(a, b);
				result.m_Signed = a.m_Signed;
			}
			return result;
		}

		/// <summary>
		/// ++演算子による整数の加算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <returns>左辺値に1加えた結果を返す。</returns>
		public static Integer operator ++(Integer a)
		{
			return a + (new Integer(1L));
		}

		/// <summary>
		/// -演算子による整数と文字列に相当する値の減算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator -(Integer a, string b)
		{
			return a - new Integer(b);
		}

		/// <summary>
		/// -演算子による整数と数値に相当する値の減算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator -(Integer a, long b)
		{
			return a - new Integer(b);
		}

		/// <summary>
		/// -演算子による整数と整数に相当する値の減算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator -(Integer a, Integer b)
		{
			// Different signs.
			if (a.m_Signed && !b.m_Signed)
			{
				Integer result = Integer.Add(a, b);
				result.m_Signed = true;
				return result;
			}
			if (!a.m_Signed && b.m_Signed)
			{
				return Integer.Add(a, b);
			}

			// The comparison here uses magnitudes only, because the signs are already known to
			// match.
			int Comparison = Integer.Comp(a, b, false);

			if (Comparison == 0)
				return new Integer(0);

			// Both integer is same sign.
			Integer result1;
			if (Comparison < 0)
			{
				result1 = Integer.Subtract(b, a);
				// When |a| < |b| the difference b - a is computed, so the sign is flipped relative
				// to a. For example, 3 - 5 gives -(5 - 3).
				result1.m_Signed = !a.m_Signed;
			}
			else
			{
				result1 = Integer.Subtract(a, b);
				result1.m_Signed = a.m_Signed;
			}
			return result1;
		}

		/// <summary>
		/// --演算子による整数の減算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <returns>左辺値から1減じた結果を返す。</returns>
		public static Integer operator --(Integer a)
		{
			return a - new Integer(1L);
		}

		/// <summary>
		/// *演算子による整数と文字列に相当する値の乗算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator *(Integer a, string b)
		{
			return a * new Integer(b);
		}

		/// <summary>
		/// *演算子による整数と数値に相当する値の乗算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator *(Integer a, long b)
		{
			return a * new Integer(b);
		}

		/// <summary>
		/// *演算子による整数と整数に相当する値の乗算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator *(Integer a, Integer b)
		{
			Integer result;

			int aCount = a.m_Vals.Count;
			int bCount = b.m_Vals.Count;
			int countSum = aCount + bCount;

			result = new Integer();

			// The product can have up to aCount + bCount limbs, so the list is pre-sized to that
			// length with zeros before partial products are added in.
			result.m_Vals = new List<int>(new int[countSum]);

			for (int i = 0; i < bCount; i++)
			{
				for (int j = 0; j < aCount; j++)
				{
					// Two limbs below 10000 multiply to less than 10^8, which fits in an int.
					// Carries are settled in the next loop.
					int signs = b.m_Vals[i] * a.m_Vals[j];

					if (signs < MaxDigits)
					{
						result.m_Vals[i + j] += signs;
					}
					else
					{
						result.m_Vals[i + j + 1] += signs / MaxDigits;
						result.m_Vals[i + j] += signs % MaxDigits;
					}
				}
			}

			/* Adjustment over MaxDigits amount. */
			for (int j = 0; j < countSum; j++)
			{
				// This single pass pushes each limb's excess into the next limb, working from low
				// to high.
				if (result.m_Vals[j] >= MaxDigits)
				{
					result.m_Vals[j + 1] += result.m_Vals[j] / MaxDigits;
					result.m_Vals[j] %= MaxDigits;
				}
			}

			/* Adjustment ignored digits and set value. */
			int k = countSum - 1;

			// Leading zero limbs are removed. If the product is zero, a single zero limb is kept.
			while (k > 0 && result.m_Vals[k] == 0)
			{
				k--;
				countSum--;
			}

			if (result.m_Vals.Count != countSum)
				result.m_Vals.RemoveRange(countSum, result.m_Vals.Count - countSum);

			// The sign is negative when the operand signs differ and the product is not zero.
			result.m_Signed = !(a.m_Signed == b.m_Signed) && result.m_Vals.Any(v => v != 0);
			return result;
		}

		/// <summary>
		/// /演算子による整数と文字列に相当する値の除算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator /(Integer a, string b)
		{
			return a / new Integer(b);
		}

		/// <summary>
		/// /演算子による整数と数値に相当する値の除算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator /(Integer a, long b)
		{
			return a / new Integer(b);
		}

		/// <summary>
		/// /演算子による整数と整数に相当する値の除算結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator /(Integer a, Integer b)
		{
			return Divide(a, b, true);
		}

		/// <summary>
		/// %演算子による整数と文字列に相当する値の剰余算出結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator %(Integer a, string b)
		{
			return a % new Integer(b);
		}

		/// <summary>
		/// %演算子による整数と数値に相当する値の剰余算出結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator %(Integer a, long b)
		{
			return a % new Integer(b);
		}

		/// <summary>
		/// %演算子による整数と整数に相当する値の剰余算出結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の算出結果を返す。</returns>
		public static Integer operator %(Integer a, Integer b)
		{
			return Divide(a, b, false);
		}

		/// <summary>
		/// !=演算子による整数と文字列に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator !=(Integer a, string b)
		{
			return a != new Integer(b);
		}

		/// <summary>
		/// !=演算子による整数と数値に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator !=(Integer a, long b)
		{
			return a != new Integer(b);
		}

		/// <summary>
		/// !=演算子による整数と整数に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator !=(Integer a, Integer b)
		{
			return Integer.Comp(a, b, true) != 0;
		}

		/// <summary>
		/// ==演算子による整数と文字列に相当する値の等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の等式の成否結果を返す。</returns>
		public static bool operator ==(Integer a, string b)
		{
			return a == new Integer(b);
		}

		/// <summary>
		/// ==演算子による整数と数値に相当する値の等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の等式の成否結果を返す。</returns>
		public static bool operator ==(Integer a, long b)
		{
			return a == new Integer(b);
		}

		/// <summary>
		/// ==演算子による整数と整数に相当する値の等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の等式の成否結果を返す。</returns>
		public static bool operator ==(Integer a, Integer b)
		{
			return Integer.Comp(a, b, true) == 0;
		}

		/// <summary>
		/// >=演算子による整数と文字列に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator >=(Integer a, string b)
		{
			return a >= new Integer(b);
		}

		/// <summary>
		/// >=演算子による整数と数値に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator >=(Integer a, long b)
		{
			return a >= new Integer(b);
		}

		/// <summary>
		/// >=演算子による整数と整数に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator >=(Integer a, Integer b)
		{
			return Integer.Comp(a, b, true) >= 0;
		}

		/// <summary>
		/// <=演算子による整数と文字列に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator <=(Integer a, string b)
		{
			return a <= new Integer(b);
		}

		/// <summary>
		/// <=演算子による整数と数値に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator <=(Integer a, long b)
		{
			return a <= new Integer(b);
		}

		/// <summary>
		/// <=演算子による整数と整数に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator <=(Integer a, Integer b)
		{
			return Integer.Comp(a, b, true) <= 0;
		}

		/// <summary>
		///>演算子による整数と文字列に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator >(Integer a, string b)
		{
			return a > new Integer(b);
		}

		/// <summary>
		/// >演算子による整数と数値に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator >(Integer a, long b)
		{
			return a > new Integer(b);
		}

		/// <summary>
		/// >演算子による整数と整数に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator >(Integer a, Integer b)
		{
			return Integer.Comp(a, b, true) > 0;
		}

		/// <summary>
		/// <演算子による整数と文字列に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(文字列)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator <(Integer a, string b)
		{
			return a < new Integer(b);
		}

		/// <summary>
		/// <演算子による整数と数値に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値(数値)</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator <(Integer a, long b)
		{
			return a < new Integer(b);
		}

		/// <summary>
		/// <演算子による整数と整数に相当する値の不等式の成否結果を取得する。
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <returns>左辺と右辺の不等式の成否結果を返す。</returns>
		public static bool operator <(Integer a, Integer b)
		{
			return Integer.Comp(a, b, true) < 0;
		}

		/// <summary>
		/// 明示的型変換演算子によるLong型に相当する整数を取得する。
		/// </summary>
		/// <param name="val">整数</param>
		/// <returns>整数と等しい値</returns>
		public static implicit operator Integer(long val)
		{
			return new Integer(val);
		}

		/// <summary>
		/// 明示的型変換演算子による文字列に相当する整数を取得する。
		/// </summary>
		/// <param name="val">文字列</param>
		/// <returns>文字列と等しい値</returns>
		public static implicit operator Integer(string val)
		{
			return new Integer(val);
		}

		/// <summary>
		/// 明示的型変換演算子による文字列に相当する整数を取得する。
		/// </summary>
		/// <param name="val">文字列</param>
		/// <returns>文字列と等しい値</returns>
		public static implicit operator string(Integer val)
		{
			return val.ToString();
		}

		/// <summary>
		/// 明示的型変換演算子による整数を数値に変換したものを取得する。
		/// </summary>
		/// <param name="val">整数</param>
		/// <returns>数値に変換した結果</returns>
		public static explicit operator long(Integer val)
		{
			long result = 0;

			// Limbs are folded in from the most significant end. Dividing back by 10000 detects
			// overflow in the multiply step, and a negative sum detects overflow in the add step.
			for (int i = val.m_Vals.Count - 1; i >= 0; i--)
			{
				long expWork = result;
				result *= MaxDigits;

				if (expWork != result / MaxDigits)
					throw new NumericException(NumericError.Overflow);
				result += val.m_Vals[i];
				if (result < 0)
				{
					throw new NumericException(NumericError.Overflow);
				}
			}
			if (val.m_Signed)
			{
				result = -result;
			}
			return result;
		}

		/// <summary>
		/// 一致演算
		/// <see cref="Object.Equals"/>
		/// </summary>
		/// <param name="obj">比較対象</param>
		/// <returns>bool</returns>
		public override bool Equals(object obj)
		{
			// Equals and GetHashCode keep reference identity, while == compares values through
			// Comp. Two equal values can therefore still be unequal under Equals.
			return base.Equals(obj);
		}

		/// <summary>
		/// <see cref="Object.GetHashCode"/>
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// 整数に値設定を行なうとき使用する。
		/// </summary>
		/// <param name="val">設定値</param>
		protected void SetValue(string val)
		{
			int valLength;

			m_Vals.Clear();
			valLength = val.Length;

			// A limb is pushed once pow passes 1000, which means after every fourth digit read
			// from the right.
			int displayNum = 1000;
			if (valLength > 0)
			{
				int i = 0;
				if (val[0] == '-')
				{
					i = 1;
					m_Signed = true;
				}

				while (i < valLength && val[i] == '0') i++;

				int j = val.Length - 1;

				int valNum = 0;
				int pow = 1;

				while (j >= i)
				{
					char chr = val[j];
					if (chr >= '0' && chr <= '9')
					{
						if (pow > displayNum)
						{
							m_Vals.Add(valNum);
							pow = 1;
							valNum = 0;
						}
						valNum += ((int)chr - (int)'0') * pow;
						pow *= 10;
					}
					else
					{
						// A non-digit character throws away every limb gathered so far, so only
						// the digits to the right of the leftmost non-digit are kept.
						m_Vals.Clear();
						pow = 1;
						valNum = 0;
					}
					j--;
				}
				m_Vals.Add(valNum);
			}
		}

		/// <summary>
		/// 比較演算
		/// </summary>
		/// <param name="a">左辺値</param>
		/// <param name="b">右辺値</param>
		/// <param name="flg"></param>
		/// <returns></returns>
		protected static int Comp(Integer a, Integer b, bool flg)
		{
			bool sign = false;

			// When flg is false only magnitudes are compared. When it is true, the signs decide
			// first and a negative pair reverses the order of the magnitudes.
			if (flg)
			{
				sign = a.m_Signed;

				if (a.m_Signed && !b.m_Signed)
				{
					return (-1);
				}
				if (!a.m_Signed && b.m_Signed)
				{
					return (1);
				}
			}
			int aIndex = a.m_Vals.Count;
			int bIndex = b.m_Vals.Count;

			// Limb counts are compared before limb values, which assumes neither operand has
			// leading zero limbs.
			if (aIndex > bIndex)
			{
				if (!sign)
				{
					return (1);
				}
				return (-1);
			}
			if (aIndex < bIndex)
			{
				if (!sign)
				{
					return (-1);
				}
				return (1);
			}
			for (int i = aIndex - 1; i >= 0; i--)
			{
				if (a.m_Vals[i] > b.m_Vals[i])
				{
					if (!sign)
					{
						return (1);
					}
					return (-1);
				}
				if (a.m_Vals[i] < b.m_Vals[i])
				{
					if (!sign)
					{
						return (-1);
					}
					return (1);
				}
			}
			return (0);
		}

		/// <summary>
		/// 加算演算を行う。
		/// </summary>
		/// <param name="a">被演算値1</param>
		/// <param name="b">被演算値2</param>
		/// <returns>演算結果</returns>
		protected static Integer Add(Integer a, Integer b)
		{
			int i, mod10k;
			int ues = 0;
			int index = a.m_Vals.Count;
			int bIndex = b.m_Vals.Count;
			Integer result = new Integer();

			// The loop keeps running while a carry is pending, so the result can be one limb
			// longer than the longer input.
			for (i = 0; i < index || i < bIndex || ues > 0; i++)
			{
				mod10k = ues;
				ues = 0;
				if (i < index)
				{
					mod10k += a.m_Vals[i];
				}
				if (i < bIndex)
				{
					mod10k = mod10k + b.m_Vals[i];
				}
				if (mod10k >= MaxDigits)
				{
					ues = mod10k / MaxDigits;
					mod10k %= MaxDigits;
				}
				result.m_Vals.Add(mod10k);
			}
			return result;
		}

		/// <summary>
		/// 減算演算を行う。
		/// </summary>
		/// <param name="a">被演算値1</param>
		/// <param name="b">被演算値2</param>
		/// <returns>演算結果</returns>
		private static Integer Subtract(Integer a, Integer b)
		{
			// The caller must pass |a| >= |b|. Borrows are taken from result[i+1], and results are
			// worked on a copy of a.
			Integer result = (Integer)a.Clone();
			int aCount = a.m_Vals.Count;
			int bCount = b.m_Vals.Count;
			int i;

			for (i = 0; i < aCount || i < bCount; i++)
			{
				if (result.m_Vals[i] < 0)
				{
					result.m_Vals[i] = MaxDigits - 1;
					result.m_Vals[i + 1] = result.m_Vals[i + 1] - 1;
				}

				if (i < bCount)
				{
					if (result.m_Vals[i] < b.m_Vals[i])
					{
						result.m_Vals[i + 1] = result.m_Vals[i + 1] - 1;
						result.m_Vals[i] += MaxDigits;
					}
					result.m_Vals[i] = result.m_Vals[i] - b.m_Vals[i];
				}
			}

			i = aCount - 1;

			// Zero limbs at the top are trimmed. An exact difference of zero leaves a single zero limb.
			while (i > 0 && result.m_Vals[i] == 0)
			{
				i--;
				aCount--;
			}
			if (result.m_Vals.Count != aCount)
				result.m_Vals.RemoveRange(aCount, result.m_Vals.Count - aCount);

			return result;
		}

		/// <summary>
		/// 除算演算を行う。
		/// </summary>
		/// <param name="a">被演算値1</param>
		/// <param name="b">被演算値2</param>
		/// <param name="flg">
		/// true = 商を返す
		/// false = 剰余を返す</param>
		/// <returns>演算結果</returns>
		private static Integer Divide(Integer a, Integer b, bool flg)
		{
			Integer div = new Integer(0);
			Integer mod = (Integer)a.Clone();
			int bCount = b.m_Vals.Count;
			int i, j;
			long digit;
			long bdigit = 0;
			int c;
			Integer digit_add;
			Integer diver;

			// The divisor's top one or two limbs form the estimate divisor bdigit, and j records
			// how many lower limbs were left out.
			for (i = bCount - 1, c = 0; i >= 0 && c < 2; c++)
				bdigit = bdigit * MaxDigits + b.m_Vals[i--];

			j = i + 1;
			while (Integer.Comp(b, mod, false) <= 0)
			{
				int mCount = mod.m_Vals.Count;
				// Leading limbs of the remainder are gathered until they reach bdigit, giving a
				// trial quotient digit that is then scaled by powers of 10000.
				for (i = mCount - 1, digit = 0, c = 0; i >= 0 && digit < bdigit; c++)
					digit = digit * MaxDigits + mod.m_Vals[i--];
				i += 1;
				digit /= bdigit;

				if (i > j)
					digit_add = new Integer(digit.ToString() + new string('0', (i - j) * 4));
				else
					digit_add = new Integer(digit);

				// The estimate may be too high, so it is lowered one step at a time until
				// digit_add * b no longer exceeds the remainder.
				while (Integer.Comp(mod, diver = digit_add * b, false) < 0)
					digit_add--;
				
				mod = Subtract(mod, diver);
				div = Add(div, digit_add);
			}
			Integer result = flg ? div : mod;
			// The quotient gets the XOR of the signs; the remainder takes the dividend's sign. A
			// zero result stays positive.
			result.m_Signed = (flg ? !(a.m_Signed == b.m_Signed) : a.m_Signed) && result.m_Vals.Any(v => v != 0);
			return result;
		}

		/// <summary>
		/// エラー内容の一覧
		/// </summary>
		public class Defines
		{
			/// <summary>
			/// Empty constructor
			/// </summary>
			public Defines()
			{
			}

			/// <summary>
			/// Error mesage lists
			/// </summary>
			public static NumericErrMessage[] MessageList = new NumericErrMessage[]
			{
				new NumericErrMessage(NumericError.Overflow, "Overflow")
			};

			/// <summary>
			/// エラーメッセージ
			/// </summary>
			public class NumericErrMessage
			{
				internal NumericError cd;
				internal string Message;

				/// <summary>
				/// エラーメッセージの一覧を初期化する。
				/// </summary>
				/// <param name="code">エラーコード</param>
				/// <param name="message">エラーメッセージ</param>
				internal NumericErrMessage(NumericError code, string message)
				{
					cd = code;
					Message = message;
				}
			}
		}

		/// <summary>
		/// 数値演算時に想定外のエラーが発生した場合の列挙型
		/// </summary>
		public enum NumericError
		{
			/// <summary>
			/// 整数値が許容範囲を超過を検知した場合に使用する。
			/// </summary>
			Overflow = 1
		}

		/// <summary>
		/// 整数の演算処理中に想定外のエラーが発生した場合の例外
		/// </summary>
		public class NumericException : ApplicationException
		{
			internal string m_Message;

			/// <summary>
			/// 例外の発生原因に関する情報がない整数のインスタンスを初期化する。
			/// </summary>
			public NumericException()
			{

			}

			/// <summary>
			/// <see cref="Exception.Exception(string)"/>
			/// </summary>
			public NumericException(string message)
				: base(message)
			{
			}

			/// <summary>
			/// <see cref="Exception.Exception(string,Exception)"/>
			/// </summary>
			public NumericException(string message, Exception innerException)
			{
			}

			/// <summary>
			/// エラー対応コードの対応テーブルのエラーメッセージに対する整数のインスタンスを初期化する。
			/// </summary>
			/// <param name="cd">エラー対応コード</param>
			public NumericException(NumericError cd)
			{
				// The code is looked up in MessageList. A code with no entry falls back to "Error
				// = " followed by the enum name.
				int i = 0;
				for (; i < Defines.MessageList.Length; i++)
				{
					if (Defines.MessageList[i].cd == cd)
						break;
				}
				if (i < Defines.MessageList.Length)
					m_Message = Defines.MessageList[i].Message;
				else
					m_Message = "Error = " + cd.ToString();
			}

			/// <summary>
			/// 例外の説明を表す文字列を取得する。
			/// </summary>
			public override string Message
			{
				get
				{
					return m_Message;
				}
			}
		}
	}
}
