/*
 * Signed arbitrary-precision integer held as a sign flag plus base-10000 limbs. Comp, Add and
 * Subtract work on magnitudes; the + and - operators pick one of them from the signs and then set
 * the sign. Multiplication uses schoolbook long multiplication, and Divide uses long division with
 * a trial quotient that serves both / and %. The string and long overloads convert their argument
 * first, and strings are parsed by SetValue.
 */
using System;
using System.Collections;
using C1.Xaml;
using System.Globalization;

namespace C1.BarCode
{
	// 自前の任意精度整数演算クラス
	internal class Integer
	{
		public enum NumericError
		{
			Overflow = 1,
		}

		/// <summary>
		/// Used as the limb base: each limb holds four decimal digits, 0 to 9999.
		/// </summary>
		protected const int MaxDigits = 10000;				// 0 <= item_value < MAX_DIGITS
		protected bool m_Signed = false;					// +ならfalse,-ならtrue
		/// <summary>
		/// Index 0 is the least significant limb, so 123456789 is stored as [6789, 2345, 1].
		/// </summary>
		protected C1.Xaml.ArrayList m_Vals = new C1.Xaml.ArrayList( );	// 格納する配列。リストの一番下が先頭

		public class Defines
		{
			public class NumericErrMessage
			{
				internal NumericError cd;
				internal string Message;

				internal NumericErrMessage( NumericError code, string message )
				{
					cd = code;
					Message = message;
				}
			};

			// 定義
			public static NumericErrMessage[ ] MessageList = new NumericErrMessage[ ] 
			{ 
				new NumericErrMessage( NumericError.Overflow, "Overflow" ),
			};
		};

		public class NumericException : ApplicationException
		{
			internal string m_Message;

			public NumericException( ) { }
			public NumericException( string message ) :
				base( message )
			{ }
			public NumericException( string message, Exception innerException ) { }
			/// <summary>
			/// Looks up the message for the code in the table; a code not listed gives "Error = "
			/// followed by the code.
			/// </summary>
			public NumericException( NumericError cd )
			{
				int i;
				for( i = 0; i < Defines.MessageList.Length; ++i )
				{
					if( Defines.MessageList[ i ].cd == cd )
						break;
				}

				if( i < Defines.MessageList.Length )
					m_Message = Defines.MessageList[ i ].Message;
				else
					m_Message = "Error = " + cd;
			}

			public override string Message
			{
				get
				{
					return m_Message;
				}
			}
		};

		// コンストラクタ
		public Integer( )
		{
		}

		public Integer( string val )
		{
			SetValue( val );
		}

		/// <summary>
		/// A do-loop always stores at least one limb, so 0 becomes [0].
		/// </summary>
		public Integer( long val )
		{
			m_Vals.Clear( );
			m_Signed = val < 0;
			if( m_Signed )
				val = -val;

			do
			{
				m_Vals.Add( (int)( val % MaxDigits ) );
				val /= MaxDigits;
			}
			while( val != 0 );
		}

		// コンストラクタ Copy
		public virtual object Clone( )
		{
			Integer newObj = new Integer( );
			newObj.m_Signed = m_Signed;
			newObj.m_Vals = new C1.Xaml.ArrayList( );
			newObj.m_Vals.AddRange( m_Vals );
			return newObj;
		}

		// ToString オーバーライド
		public override string ToString( )
		{
			// No limbs prints "0". Lower limbs are padded to four digits and the top limb is not,
			// so [5, 12] prints as "120005".
			string valStr = "";

			if( m_Vals.Count == 0 )
			{
				valStr = "0";
			}
			else
			{
				int i;
				for( i = 0; i < m_Vals.Count - 1; ++i )
				{
					int val = (int)m_Vals[ i ];
					valStr = val.ToString( "d4", CultureInfo.CurrentCulture ) + valStr;
				}

				valStr = ( (int)m_Vals[ i ] ).ToString( CultureInfo.CurrentCulture ) + valStr;
			}

			if( m_Signed == true )
				valStr = "-" + valStr;

			return valStr;
		}

		public static Integer operator +( Integer a, string b )
		{
			return a + new Integer( b );
		}
		public static Integer operator +( Integer a, long b )
		{
			return a + new Integer( b );
		}

		/// <summary>
		/// For mixed signs, the smaller magnitude is taken from the larger one and the result takes
		/// the larger one's sign. For example, 5 + (-8) compares 5 &lt; 8, computes 8 - 5 = 3 and
		/// marks it negative, giving -3. For equal signs the magnitudes are added and keep a's
		/// sign.
		/// </summary>
		public static Integer operator +( Integer a, Integer b )
		{
			Integer wint;

			if( ( a.m_Signed == false ) && ( b.m_Signed == true ) )
			{
				int ret = Comp( a, b, false );
				if( ret >= 0 )
					return Subtract( a, b );
				else
				{
					wint = Subtract( b, a );
					wint.m_Signed = true;
					return wint;
				}
			}
			else if( ( a.m_Signed == true ) && ( b.m_Signed == false ) )
			{
				int ret = Comp( a, b, false );
				if( ret <= 0 )
					return Subtract( b, a );
				else
				{
					wint = Subtract( a, b );
					wint.m_Signed = true;
					return wint;
				}
			}

			wint = Add( a, b );
			wint.m_Signed = a.m_Signed;
			return wint;
		}

		public static Integer operator ++( Integer a )
		{
			return a + new Integer( 1 );
		}

		public static Integer operator -( Integer a, string b )
		{
			return a - new Integer( b );
		}
		public static Integer operator -( Integer a, long b )
		{
			return a - new Integer( b );
		}

		/// <summary>
		/// For different signs, the magnitudes are added and keep a's sign. For equal signs, the
		/// magnitudes are compared: equal gives 0, a smaller |a| gives |b| - |a| with the opposite
		/// of a's sign, and a larger |a| keeps it. For example, -3 - (-7) gives 4.
		/// </summary>
		public static Integer operator -( Integer a, Integer b )
		{
			Integer wint;

			if( ( a.m_Signed == true ) && ( b.m_Signed == false ) )
			{
				wint = Add( a, b );
				wint.m_Signed = true;
				return wint;
			}
			else if( ( a.m_Signed == false ) && ( b.m_Signed == true ) )
			{
				return Add( a, b );
			}
			
			int cmpVal = Comp( a, b, false );
			if( cmpVal == 0 )
				return new Integer( 0 );
			else if( cmpVal < 0 )
			{
				wint = Subtract( b, a );
				wint.m_Signed = ( a.m_Signed == false );
			}
			else
			{
				wint = Subtract( a, b );
				wint.m_Signed = a.m_Signed;
			}

			return wint;
		}

		public static Integer operator --( Integer a )
		{
			return a - new Integer( 1 );
		}

		public static Integer operator *( Integer a, string b )
		{
			return a * new Integer( b );
		}
		public static Integer operator *( Integer a, long b )
		{
			return a * new Integer( b );
		}

		/// <summary>
		/// The result has max_a + max_b zeroed slots, enough for any product. Each limb product is
		/// added into slot i + j, and any part of 10000 or more goes into i + j + 1.
		/// </summary>
		public static Integer operator *( Integer a, Integer b )
		{
			Integer wint;
			int max_a = a.m_Vals.Count;
			int max_b = b.m_Vals.Count;
			int max = max_a + max_b;

			wint = new Integer( );
			wint.m_Vals = new C1.Xaml.ArrayList( );
			for( int k = 0; k < max; ++k )
			{
				wint.m_Vals.Add( 0 );
			}

			for( int i = 0; i < max_b; ++i )
			{
				for( int j = 0; j < max_a; ++j )
				{
					int abm = (int)b.m_Vals[ i ] * (int)a.m_Vals[ j ];
					if( abm < MaxDigits )
						wint.m_Vals[ i + j ] = (int)wint.m_Vals[ i + j ] + abm;
					else 
					{
						wint.m_Vals[ i + j + 1 ] = (int)wint.m_Vals[ i + j + 1 ] + abm / MaxDigits;
						wint.m_Vals[ i + j ] = (int)wint.m_Vals[ i + j ] + abm % MaxDigits;
					}
				}
			}

			// One upward carry pass brings every slot back below 10000.
			for( int i = 0; i < max; ++i )
			{
				if( (int)wint.m_Vals[ i ] >= MaxDigits )
				{
					wint.m_Vals[ i + 1 ] = (int)wint.m_Vals[ i + 1 ] + (int)wint.m_Vals[ i ] / MaxDigits;
					wint.m_Vals[ i ] = (int)wint.m_Vals[ i ] % MaxDigits;
				}
			}

			// High zero limbs are removed, but at least one is kept, so a zero product is [0].
			int k1 = max - 1;
			while( ( k1 > 0 ) && ( (int)wint.m_Vals[ k1 ] == 0 ) )
			{
				--k1;
				--max;
			}

			if( wint.m_Vals.Count != max )
				wint.m_Vals.RemoveRange( max, wint.m_Vals.Count - max );

			// The sign is the XOR of the operand signs; a zero product stays positive.
			wint.m_Signed = ( a.m_Signed != b.m_Signed ) && ( (int)wint.m_Vals[ max - 1 ] != 0 );
			return wint;
		}

		public static Integer operator /( Integer a, string b )
		{
			return a / new Integer( b );
		}
		public static Integer operator /( Integer a, long b )
		{
			return a / new Integer( b );
		}

		public static Integer operator /( Integer a, Integer b )
		{
			return Divide( a, b, true );
		}

		public static Integer operator %( Integer a, string b )
		{
			return a % new Integer( b );
		}
		public static Integer operator %( Integer a, long b )
		{
			return a % new Integer( b );
		}

		public static Integer operator %( Integer a, Integer b )
		{
			return Divide( a, b, false );
		}

		public static bool operator !=( Integer a, string b )
		{
			return a != new Integer( b );
		}
		public static bool operator !=( Integer a, long b )
		{
			return a != new Integer( b );
		}

		public static bool operator !=( Integer a, Integer b )
		{
			return Comp( a, b, true ) != 0;
		}

		public static bool operator ==( Integer a, string b )
		{
			return a == new Integer( b );
		}
		public static bool operator ==( Integer a, long b )
		{
			return a == new Integer( b );
		}

		public static bool operator ==( Integer a, Integer b )
		{
			return Comp( a, b, true ) == 0;
		}

		public static bool operator >=( Integer a, string b )
		{
			return a >= new Integer( b );
		}
		public static bool operator >=( Integer a, long b )
		{
			return a >= new Integer( b );
		}

		public static bool operator >=( Integer a, Integer b )
		{
			return Comp( a, b, true ) >= 0;
		}

		public static bool operator <=( Integer a, string b )
		{
			return a <= new Integer( b );
		}
		public static bool operator <=( Integer a, long b )
		{
			return a <= new Integer( b );
		}

		public static bool operator <=( Integer a, Integer b )
		{
			return Comp( a, b, true ) <= 0;
		}

		public static bool operator >( Integer a, string b )
		{
			return a > new Integer( b );
		}
		public static bool operator >( Integer a, long b )
		{
			return a > new Integer( b );
		}

		public static bool operator >( Integer a, Integer b )
		{
			return Comp( a, b, true ) > 0;
		}

		public static bool operator <( Integer a, string b )
		{
			return a < new Integer( b );
		}
		public static bool operator <( Integer a, long b )
		{
			return a < new Integer( b );
		}

		public static bool operator <( Integer a, Integer b )
		{
			return Comp( a, b, true ) < 0;
		}

		public static implicit operator Integer( long val )
		{
			return new Integer( val );
		}
		public static implicit operator Integer( string val )
		{
			return new Integer( val );
		}

		public static implicit operator string( Integer val )
		{
			return val.ToString( );
		}

		/// <summary>
		/// Horner's rule runs from the top limb. The multiply is checked by dividing back, and the
		/// add by the sign going negative; either failure throws NumericException with the Overflow
		/// code. The sign is applied last.
		/// </summary>
		public static explicit operator long( Integer val )
		{
			long wLong = 0;
			for( int i = val.m_Vals.Count - 1; i >= 0; --i )
			{
				long val2 = wLong;
				wLong *= MaxDigits;

				if( val2 != wLong / MaxDigits )
					throw new Integer.NumericException( Integer.NumericError.Overflow );

				wLong += (int)val.m_Vals[ i ];

				if( wLong < 0 )
					throw new Integer.NumericException( Integer.NumericError.Overflow );
			}

			if( val.m_Signed )
				wLong = -wLong;

			return wLong;
		}

		// パブリックメソッド
		public override bool Equals( object obj )
		{
			// These keep object's reference behaviour, unlike ==, which compares values; two
			// equal-valued instances are == but not Equals.
			return base.Equals( obj );
		}

		public override int GetHashCode( )
		{
			return base.GetHashCode( );
		}

		// プロテクトメソッド
		protected void SetValue( string val )
		{
			// A leading '-' sets the sign and leading zeros are skipped. Digits are then read from
			// the right, and a limb is pushed every four digits, once j passes MAX_KETA. A
			// non-digit discards the limbs gathered so far, so "12a34" parses as 12, and an empty
			// string leaves no limbs.
			m_Vals.Clear( );

			int len = val.Length;
			int MAX_KETA = 1000;

			// 値を入れる
			if( len >= 1 )
			{
				int i = ( val[ 0 ] == '-' ) ? 1 : 0;

				// 符号を確認
				if( i == 1 )
				{
					m_Signed = true;
				}

				// 先頭の0を除去
				while( i < len && val[ i ] == '0' )
				{
					i++;
				}

				int k = val.Length - 1;
				int wInt = 0;
				int j = 1;

				// 下の桁から１桁毎に入れていく
				for( ; k >= i; --k )
				{
					char wkey = val[ k ];
					// 0 ～ 9 以外の文字はエラー
					if( ( wkey >= '0' ) && ( wkey <= '9' ) )
					{
						// 最大桁を超えた時の処理
						if( j > MAX_KETA )
						{
							m_Vals.Add( wInt );
							j = 1;
							wInt = 0;
						}

						wInt = wInt + ( wkey - '0' ) * j;
						j *= 10;
					}
					else
					{
						m_Vals.Clear( );
						j = 1;
						wInt = 0;
					}
				}

				m_Vals.Add( wInt );
			}
		}

		// 自身と b を比較
		protected static int Comp( Integer a, Integer b, bool flg )
		{
			// With flg set, differing signs decide the result and two negatives reverse it.
			// Otherwise the limb count decides first, which requires that there are no high zero
			// limbs, and then the limbs are compared from the top.
			bool sign = false;

			if( flg )
			{
				sign = a.m_Signed;

				// 前半で符号の比較で判定する。phase1
				if( ( a.m_Signed == true ) && ( b.m_Signed == false ) )
					return -1;
				else if( ( a.m_Signed == false ) && ( b.m_Signed == true ) )
					return 1;
			}

			int a_Cnt = a.m_Vals.Count;
			int b_Cnt = b.m_Vals.Count;

			// 要素の数で判定する。phase2
			if( a_Cnt > b_Cnt )
				return sign ? -1 : 1;
			else if( a_Cnt < b_Cnt )
				return sign ? 1 : -1;

			for( int i = a_Cnt - 1; i >= 0; --i )
			{
				// 後半で値の比較で判定する。phase3
				if( (int)a.m_Vals[ i ] > (int)b.m_Vals[ i ] )
					return sign ? -1 : 1;
				else if( (int)a.m_Vals[ i ] < (int)b.m_Vals[ i ] )
					return sign ? 1 : -1;
			}

			// 完全一致
			return 0;
		}

		// 自身と B を足して新しいオブジェクトを返す
		protected static Integer Add( Integer a, Integer b )
		{
			// Adds magnitudes limb by limb with a carry, continuing while a carry remains; the
			// sign is left positive.
			int i, s;
			int carry = 0;
			int max_a = a.m_Vals.Count;
			int max_b = b.m_Vals.Count;
			Integer wint = new Integer( );

			for( i = 0; i < max_a || i < max_b || carry != 0; ++i )
			{
				s = carry;
				carry = 0;
				if( i < max_a )
					s += (int)a.m_Vals[ i ];
				if( i < max_b )
					s += (int)b.m_Vals[ i ];
				if( s >= MaxDigits )
				{
					carry = s / MaxDigits;
					s = s % MaxDigits;
				}
				wint.m_Vals.Add( s );
			}

			return wint;
		}

		// 自身と B を引いて新しいオブジェクトを返す
		private static Integer Subtract( Integer a, Integer b )
		{
			// Requires |a| >= |b|, which callers ensure with Comp. The work is done on a clone of
			// a, borrowing from the next limb.
			int i;
			Integer c = (Integer)a.Clone( );
			int max_a = a.m_Vals.Count;
			int max_b = b.m_Vals.Count;

			for( i = 0; i < max_a || i < max_b; ++i )
			{
				// A limb left at -1 by the previous borrow becomes 9999 and passes the borrow
				// upward.
				if( (int)c.m_Vals[ i ] < 0 )
				{
					c.m_Vals[ i ] = 9 * 1000 + 9 * 100 + 9 * 10 + 9;
					c.m_Vals[ i + 1 ] = (int)c.m_Vals[ i + 1 ] - 1;
				}

				if( i < max_b )
				{
					if( (int)c.m_Vals[ i ] < (int)b.m_Vals[ i ] )
					{
						c.m_Vals[ i + 1 ] = (int)c.m_Vals[ i + 1 ] - 1;
						c.m_Vals[ i ] = (int)c.m_Vals[ i ] + Integer.MaxDigits;
					}

					c.m_Vals[ i ] = (int)c.m_Vals[ i ] - (int)b.m_Vals[ i ];
				}
			}

			// Strip high zero limbs; a zero result keeps one limb, stored as [0].
			i = max_a - 1;
			while( ( i > 0 ) && ( (int)c.m_Vals[ i ] == 0 ) )
			{
				--i;
				--max_a;
			}

			if( c.m_Vals.Count != max_a )
				c.m_Vals.RemoveRange( max_a, c.m_Vals.Count - max_a );

			return c;
		}

		// 自身を B で割った余りを求める、flgが trueの時は商を返す。
		private static Integer Divide( Integer a, Integer b, bool flg )
		{
			// _d holds the top one or two limbs of b, and j is the index of the lowest limb used.
			// Each pass takes top limbs of d until they reach _d and divides them to get a trial
			// quotient digit. That digit is shifted into place, lowered until c * b <= d, then
			// subtracted from d and added to rem. For example, 100000 / 3 gives 30000 and then
			// 3333, for a quotient of 33333 and a remainder of 1. A zero divisor reaches _r / _d
			// with _d equal to 0 and throws DivideByZeroException.
			int i, j;
			int max_r;
			int max_d;
			long _d, _r;
			int cnt;
			Integer rem = new Integer( 0 );
			Integer d = (Integer)a.Clone( );

			// B の最上位 item_valueと次の item_valueを合成したものを _d に入れておく
			max_d = b.m_Vals.Count;

			cnt = 0;
			i = max_d - 1;
			_d = 0;
			while( i >= 0 && cnt < 2 )
			{
				_d = _d * Integer.MaxDigits + (int)b.m_Vals[ i ];
				--i;
				++cnt;
			}

			j = i + 1;

			// Repeats while |b| <= |d|, taking a trial quotient each pass.
			while( Integer.Comp( b, d, false ) <= 0 )
			{
				max_r = d.m_Vals.Count;

				cnt = 0;
				i = max_r - 1;
				_r = 0;

				while( i >= 0 && _r < _d )
				{
					_r = _r * Integer.MaxDigits + (int)d.m_Vals[ i ];
					--i;
					++cnt;
				}

				int k;

				k = i + 1;
				_r = _r / _d;

				Integer c;

				if( k > j )
				{
					// The trial value is shifted up by k - j limbs, by appending four decimal
					// zeros per limb.
					c = new Integer( _r + new string( '0', ( k - j ) * 4 ) );
				}
				else
				{
					c = new Integer( _r );
				}

				Integer bc;

				// The trial comes from a cut-down divisor and can be too large, so it is decreased
				// until the product fits.
				for( ; ; )
				{
					bc = c * b;
					if( Integer.Comp( d, bc, false ) >= 0 )
						break;

					// 【注意】 ここに入るとループする可能性あり
					--c;
				}

				d = Integer.Subtract( d, bc );
				rem = Integer.Add( rem, c );
			}

			Integer r1 = flg ? rem : d;
			// The quotient gets the XOR of the signs; the remainder takes the dividend's sign. A
			// zero result stays positive.
			r1.m_Signed = ( flg ? ( a.m_Signed != b.m_Signed ) : a.m_Signed ) && ( Comp( r1, new Integer( 0 ), false ) != 0 );

			return r1;
		}
	}
}
