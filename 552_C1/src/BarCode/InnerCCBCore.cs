/*
 * Builds the bit stream of a CC-B composite component from an element string and passes it, as
 * bytes, to the MicroPDF417 base class for symbol construction. CodeConv drives the sequence.
 * GenerateBinaryString writes an encodation header (for a date/lot or AI90 prefix, or a single 0
 * bit otherwise), then runs a compaction state machine that moves among numeric, alphanumeric and
 * ISO646 sub-modes through latch codes, then pads to the symbol's capacity. PutBits appends to a
 * shared buffer of 16-bit words tracked by _putBitsCount. GetPurposeSymbolSize picks the smallest
 * capacity for the column count and sets the row count that Row reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.BarCode
{
	/// <summary>
	/// 複合コード(CC-B)の生成
	/// </summary>
	class InnerCCBCore : InnerMicroPDF417Core
	{
		/// <summary>
		/// Current compaction sub-mode; Alpha is set only on the AI90 path and has a case only in
		/// GeneralPurposeDataCompactionAI90.
		/// </summary>
		private enum ENC_MODE
		{
			Numeric = 0,
			Alphanumeric = 1,
			ISO646 = 2,
			Alpha = 3,
		}

		/// <summary>
		/// Bytes of the value under Encoding; GenerateBinaryString may replace them with a copy
		/// that has a U+2000 separator inserted.
		/// </summary>
		private string _ccbValue = null;
		private byte[] _ccbSymbol = null;

		private int _symbolColumn;

		/// <summary>
		/// 符号化のモード種別
		/// </summary>
		private ENC_MODE _encMode = ENC_MODE.Numeric;

		/// <summary>
		/// 出力する符号化データ
		/// </summary>
		private int[] _binaryString;

		/// <summary>
		/// ISO646文字の種類
		/// </summary>
		private const String ONLY_ISO646 = "abcdefghijklmnopqrstuvwxyz!\"%&'()+:;<=>?_ ";

		/// <summary>
		/// 現在のビットの書込み位置
		/// </summary>
		private int _putBitsCount = 0;

		/// <summary>
		/// FNC１セパレータ文字
		/// </summary>
		protected const byte FNC1 = 241;

		/// <summary>
		/// Column count 2, 3 or 4 selects the capacity table and ComponentWidth; any other count
		/// gives capacity 0.
		/// </summary>
		public int Column
		{
			get
			{
				return _symbolColumn;
			}
			set
			{
				_symbolColumn = value;
			}
		}

		/// <summary>
		/// Rows chosen by the last GetPurposeSymbolSize call; 11 until then.
		/// </summary>
		public int Row
		{
			get
			{
				return this._symbolRow;
			}
		}

		public string CCB_Value
		{
			get
			{
				return _ccbValue;
			}
			set
			{
                if (value == null)
                    value = string.Empty;
				// The value is checked and converted with the current Encoding right here, so
				// Encoding must be set before the value is assigned; a rejected value throws
				// BadValue and leaves the previous value and bytes in place.
				string penatlyPattern = @"^[A-Za-z0-9!""%&'()+:;<=>?_ *,-./" + '\u2000' + @"]*$";

				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(value, penatlyPattern);

				if (match.Success)
				{
					_ccbSymbol = InnerBarCodeBase.StringToByteArray(value, this.Encoding);
					_ccbValue = value;
				}
				else
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);
				}
			}
		}

		/// <summary>
		/// コンポーネント間隔（左右マージンサイズ）
		/// </summary>
		public int ComponentWidth
		{
			get
			{
				// Fixed spacing per column count: 57, 84 or 101 for 2, 3 or 4 columns, otherwise
				// 0.
				switch (_symbolColumn)
				{
					case 2:
						return 57;
					case 3:
						return 84;
					case 4:
						return 101;
					default:
						return 0;
				}
			}
		}

		public InnerCCBCore()
		{
			// 197 words of 16 bits give room for 3152 bits before PutBits throws TooBigValue.
			_binaryString = new int[197];
			_putBitsCount = 0;

			_encMode = ENC_MODE.Numeric;
			_symbolColumn = 4;

			_ccbValue = null;
			_ccbSymbol = null;

			this.SegmentCount = 0;
			this.SegmentIndex = 0;
			this.OptionInformation = "";
			this.LinkageStatus = Linkage.L920;
			this.CompactionMode = MicroPDF417SymbolCompactionMode.ByteCompactionMode;
		}

		private int _symbolRow = 11;

		internal override void CodeConv()
		{
		    // The order matters: generating the bits also sets _symbolRow through
		    // GetPurposeSymbolSize, and the symbol version is looked up from that row count.
		    GenerateBinaryString();
			Value = ConvertBinaryString(_binaryString, _putBitsCount);
			this.SymbolVersion = GetCustomSymbolVersion(this._symbolColumn, this.Row);
			base.CodeConv();
		}

		/// <summary>
		/// Each int holds 16 bits, emitted high byte then low byte until putBits is used up; 20
		/// bits give three bytes (12, then 4, then -4 left), and 0 bits give an empty array.
		/// </summary>
		private object ConvertBinaryString(int[] binaryString, int putBits)
		{
			List<byte> origData = new List<byte>();

			int ConvBitsCount = putBits;

			for (int i = 0; i < binaryString.Length; i++)
			{
				if (ConvBitsCount > 0)
				{
					origData.Add((Byte)(((0xff00 & binaryString[i]) >> 8)));
					ConvBitsCount = ConvBitsCount - 8;
				}

				if (ConvBitsCount <= 0)
				{
					break;
				}

				origData.Add((byte)((binaryString[i] & 0xff)));
				ConvBitsCount = ConvBitsCount - 8;
			}

			return origData.ToArray();
		}

		/// <summary>
		/// 符号化データ作成
		/// </summary>
		public void GenerateBinaryString()
		{
			String _strVal = _ccbValue;
			int cur = 0;
			Match match = null;

			// Matches a leading AI11 or AI17 with six date digits, or a bare AI10, optionally
			// followed by a lot number that starts with "10" and runs to the next U+2000.
			if ((match = Regex.Match(_strVal, @"^(?<DateAI>(?:(?<ProductDate>11)|(?<ExpireDate>17))(?:[0-9]{6})|(?<NoDate>10))(?<LotNumber>(10)[^\u2000]+)?")).Success)
			{
				// The header starts with bits 10; a date adds 16 date bits and one flag bit, while
				// AI10 without a date adds 11, so a value starting "10" opens with 1011.
				string DateAI = match.Groups["DateAI"].Value;
				string ProductDate = match.Groups["ProductDate"].Value;
				string ExpireDate = match.Groups["ExpireDate"].Value;
				string NoDate = match.Groups["NoDate"].Value;
				string LotNumber = match.Groups["LotNumber"].Value;

				// 識別ビット
				this.PutBits(2, 2);

				// AI11/AI17による年月日
				if (ProductDate != "" || ExpireDate != "")
				{
					cur += 2;
					int year = int.Parse(DateAI.Substring(cur, 2));
					int month = int.Parse(DateAI.Substring(cur + 2, 2)) - 1;// 0～11で使用するため、-1する
					int day = int.Parse(DateAI.Substring(cur + 4, 2));

					const int BitForYearRange = 384;//32 * 12;
					const int BitForMonthRange = 32;

					//年の属性ビット
					int dateBits = (year * BitForYearRange) + (month * BitForMonthRange) + day;
					// Packed as year*384 + month*32 + day; 250315 gives 25*384 + 2*32 + 15 = 9679,
					// and the largest, 991131, gives 38399, which fits 16 bits.
					PutBits(dateBits, 16);

					cur += 6;// 製造・賞味年月日

					// 符号化方式ビット
					PutBits(ProductDate == "" ? 1 : 0, 1); // AI11:0, AI17:1
				}
				// AI10
				else if (NoDate != "")
				{
					PutBits(3, 2);

					cur += 2;
				}

				// With a lot number, cur skips its own "10" so compaction starts at the lot text;
				// with a date and no lot, a separator is inserted at cur in the byte copy so the
				// remaining data starts after it.
				if (LotNumber != "" && NoDate == "")
				{
					cur += 2;
				}
				else if (ProductDate != "" || ExpireDate != "")
				{
					_ccbSymbol = InnerBarCodeBase.StringToByteArray(_strVal.Insert(cur, '\u2000'.ToString()), this.Encoding);
				}
			}

			// Matches "90", an optional number from 1 to 999 without a leading zero, one uppercase
			// letter, then characters from 0-9, A-Z and *,-./.
			if ((match = Regex.Match(_strVal, @"^(?<AI90>90)(?<AI90Data>(?<Numeric>[1-9][0-9]?[0-9]?)?(?<UpperCase>[A-Z])(?:[0-9A-Z\*\,\-\./])*)")).Success)
			{
				String _value_AI90_Data    = ((Capture)match.Groups["AI90Data"]).Value;
				int _value_AI90_Numeric    = ((Capture)match.Groups["Numeric"]).Value != "" ? int.Parse(((Capture)match.Groups["Numeric"]).Value) : 0;
				char _value_AI90_UpperCase = ((Capture)match.Groups["UpperCase"]).Value[0];

				String _strAI90_Purpose    = match.Groups["Numeric"].Value + match.Groups["UpperCase"].Value;

				// The sub-mode is chosen from the AI90 data after the number-and-letter prefix.
				ENC_MODE _value_AI90_EncodeMode = GetAI90EncodationScheme((_value_AI90_Data.Substring(_strAI90_Purpose.Length, (_value_AI90_Data.Length) - _strAI90_Purpose.Length)));

				// Header 11, then mode bits (10 numeric, 0 alphanumeric, 11 alpha), then bits for
				// what follows AI90 (0 for none or other, 10 for AI21, 11 for AI8004).
				PutBits(3, 2);
				cur += 2; 

				switch (_value_AI90_EncodeMode)
				{
					case ENC_MODE.Numeric:
						PutBits(2, 2);
						break;
					case ENC_MODE.Alphanumeric:
						PutBits(0, 1);
						break;
					case ENC_MODE.Alpha:
						PutBits(3, 2);
						break;
				}

				AIFollowAI90 purpose = GetPurposeAIFollowedAI90(_strVal, ((Capture)match).Value);

				switch (purpose)
				{
					case AIFollowAI90.None:
					case AIFollowAI90.Other:
						PutBits(0, 1);
						break;

					case AIFollowAI90.AI21:
						PutBits(2, 2);
						break;
					case AIFollowAI90.AI8004:
						PutBits(3, 2);
						break;
				}

				int upper = GetSpecialUpperCaseValue(_value_AI90_UpperCase);
				// A number below 31 with a letter from the special table takes 9 bits ("12D" gives
				// 5 bits of 12 and 4 bits of 1); otherwise an escape of 11111 is followed by 10
				// bits of number and 5 bits of letter offset, so "123K" gives 31, 123 and 10.
				if (_value_AI90_Numeric >= 31 || upper == -1)
				{
					PutBits(0x1F, 5);
					PutBits(_value_AI90_Numeric, 10);
					PutBits(_value_AI90_UpperCase - 'A', 5);
				}
				else
				{
					PutBits(_value_AI90_Numeric, 5);
					PutBits(upper, 4);
				}
				//AI90終り

				cur += _strAI90_Purpose.Length;

				_encMode = _value_AI90_EncodeMode;

				// str is the rest of the AI90 data after its prefix.
				string str = _strVal.Substring(cur, ((Capture)match).Length - cur);
				bool reach = false;

				if (!String.IsNullOrEmpty(str))
				{
					// A separator is appended when another AI follows so compaction ends on it; in
					// Alpha mode with nothing following it is also appended, and cur drops by one
					// so the later cur += str.Length counts only characters in the value.
					if (purpose != AIFollowAI90.None)
					{
						str += '\u2000';
					}
					else if (_value_AI90_EncodeMode == ENC_MODE.Alpha)
					{
						str += '\u2000';
						cur--;
					}

					byte[] gpData = InnerBarCodeBase.StringToByteArray(str, this.Encoding);
					int purposeSize = 0;
					// reach is true when compaction ended on a lone separator in numeric mode.
					reach = GeneralPurposeDataCompactionAI90(0, gpData, ref purposeSize, _strVal.Equals(((Capture)match).Value));
					cur += str.Length;
				}
				else
				{
					reach = true;
					if (purpose != AIFollowAI90.None)
					{
						cur++;
					}
				}

				// The following AI's digits ("21" or "8004") are skipped; if the separator was
				// already consumed, one is inserted after those digits in the byte copy, and
				// compaction resumes in numeric mode.
				if (purpose == AIFollowAI90.AI21 || purpose == AIFollowAI90.AI8004)
				{
					cur += purpose == AIFollowAI90.AI21 ? 2 : 4;

					if (reach)
					{
						_ccbSymbol = InnerBarCodeBase.StringToByteArray(_strVal.Insert(cur, '\u2000'.ToString()), this.Encoding);
					}

					this._encMode = ENC_MODE.Numeric;
				}
				else if (reach && purpose != AIFollowAI90.None)
				{
					// The separator after an other AI was not consumed by this path, so cur steps
					// back for general compaction to encode it.
					cur--;
				}
			}

			int gsSize = 0;
			// With no header written, a single 0 bit marks plain general-purpose data.
			if (_putBitsCount == 0)
			{
				PutBits(0, 1);
			}
			// gsSize is only set when compaction hit a lone final digit; otherwise it stays 0 and
			// GeneratePad computes the capacity itself.
			GeneralPurposeDataCompaction(cur, _ccbSymbol, ref gsSize);
			
			GeneratePad(gsSize);
		}

		/// <summary>
		/// Maps 16 letters to 4-bit codes 0 to 15; any other letter gives -1, which forces the
		/// escaped 20-bit form.
		/// </summary>
		private int GetSpecialUpperCaseValue(Char UpperCase)
		{
			int upper = -1;

			switch (UpperCase)
			{
				case 'B':
					upper = 0;
					break;
				case 'D':
					upper = 1;
					break;
				case 'H':
					upper = 2;
					break;
				case 'I':
					upper = 3;
					break;
				case 'J':
					upper = 4;
					break;
				case 'K':
					upper = 5;
					break;
				case 'L':
					upper = 6;
					break;
				case 'N':
					upper = 7;
					break;
				case 'P':
					upper = 8;
					break;
				case 'Q':
					upper = 9;
					break;
				case 'R':
					upper = 10;
					break;
				case 'S':
					upper = 11;
					break;
				case 'T':
					upper = 12;
					break;
				case 'V':
					upper = 13;
					break;
				case 'W':
					upper = 14;
					break;
				case 'Z':
					upper = 15;
					break;
			}

			return upper;
		}

		enum AIFollowAI90
		{
			None,
			Other,
			AI21,
			AI8004
		}

		private AIFollowAI90 GetPurposeAIFollowedAI90(string strVal, string AI90FullStr)
		{
			// Returns None when the AI90 match is the whole value or is not followed by U+2000;
			// after a separator it looks for "21", then "8004", and otherwise reports Other.
			int ai90FullStrLength = AI90FullStr.Length;

			if (AI90FullStr.Equals(strVal))
			{
				return AIFollowAI90.None;
			}

			if (strVal[ai90FullStrLength] == '\u2000')
			{
				if (strVal.Length - ai90FullStrLength - 1 >= 2 && strVal.Substring(ai90FullStrLength + 1, 2) == "21")
				{
					return AIFollowAI90.AI21;
				}
				else if (strVal.Length - ai90FullStrLength - 1 >= 4 && strVal.Substring(ai90FullStrLength + 1, 4) == "8004")
				{
					return AIFollowAI90.AI8004;
				}
				else
				{
					return AIFollowAI90.Other;
				}
			}

			return AIFollowAI90.None;
		}

		private ENC_MODE GetAI90EncodationScheme(string ai90Str)
		{
			// Any of *,-./ selects Alphanumeric at once; otherwise more letters than digits
			// selects Alpha, and ties or empty input select Numeric.
			int upperCaseCount = 0;
			int numericCount = 0;
			List<char> penaltyChars = new List<char>() { '*', ',', '-', '.', '/' };

			foreach (char character in ai90Str)
			{
				if (penaltyChars.Contains(character))
				{
					return ENC_MODE.Alphanumeric;
				}
				else if (character >= 'A' && character <= 'Z')
				{
					upperCaseCount++;
				}
				else if (character >= '0' && character <= '9')
				{
					numericCount++;
				}
			}
			if (upperCaseCount > numericCount)
			{
				return ENC_MODE.Alpha;
			}
			else
			{
				return ENC_MODE.Numeric;
			}
		}

		private void GeneralPurposeDataCompaction(int pos, byte[] data, ref int purposeSymbolSize)
		{
			// Walks data from pos, writing bits by the current sub-mode; latch steps change
			// _encMode without advancing pos, so the same byte is encoded again under the new
			// mode.
			int remain = 0;

			for (remain = data.Length - pos; remain > 0; remain = data.Length - pos)
			{
				byte ch = data[pos];
				switch (_encMode)
				{
					case ENC_MODE.Numeric:
						// A lone final digit is fitted to the remaining capacity, and
						// purposeSymbolSize is handed back for padding.
						if (remain == 1)
						{
							if (IsNumeric(ch) && ch != FNC1)
							{
								purposeSymbolSize = GetPurposeSymbolSize(this._symbolColumn, this._putBitsCount);
								int remainSymbolSize = purposeSymbolSize - this._putBitsCount;

								if (remainSymbolSize >= 4 && remainSymbolSize <= 6)
								{
									// With 4 to 6 bits left the digit is written as digit+1 in 4
									// bits ('3' gives 4) and the rest is zero-filled.
									int val = (ch - '0') + 1;
									PutBits(val, 4);
									PutBits(0, remainSymbolSize - 4);
								}
								else if (remainSymbolSize >= 7)
								{
									// With 7 or more bits left the digit is paired with FNC1
									// (value 10): '7' gives 11*7 + 10 + 8 = 95.
									int val = 11 * (ch - '0') + 10 + 8;
									PutBits(val, 7);
								}
								else
								{
									// With fewer than 4 bits left the capacity is recomputed for 4
									// more bits, possibly moving to a larger symbol.
									purposeSymbolSize = GetPurposeSymbolSize(this._symbolColumn, this._putBitsCount + 4);

									int val = 11 * (ch - '0') + 10 + 8;
									PutBits(val, 7);
								}

								pos++;
							}
							else
							{
								PutBits(0, 4);
								_encMode = ENC_MODE.Alphanumeric;
							}
						}
						else if (IsNumeric(ch) && IsNumeric(data[pos + 1]))
						{
							// Two FNC1s would give 11*10 + 10 + 8 = 128, beyond 7 bits, so that
							// pair latches out with 0000 instead.
							if (!(ch == FNC1 && data[pos + 1] == FNC1))
							{
								int v;
								v = ch == FNC1 ? 10 : ch - '0';

								pos++;
								ch = data[pos];
								int nv;
								nv = ch == FNC1 ? 10 : ch - '0';
								pos++;

								// Pairs take values 8 to 127; "42" gives 11*4 + 2 + 8 = 54.
								int val = 11 * v + nv + 8;

								PutBits(val, 7);
							}
							else
							{
								PutBits(0, 4);
								_encMode = ENC_MODE.Alphanumeric;
							}
						}
						else
						{
							PutBits(0, 4);
							_encMode = ENC_MODE.Alphanumeric;
						}
						break;
					case ENC_MODE.Alphanumeric:
						if (ch == FNC1)
						{
							// FNC1 is written as 01111 and returns to numeric mode.
							PutBits(0xf, 5);
							_encMode = ENC_MODE.Numeric;
							pos++;
						}
						else if (ch >= '0' && ch <= '9')
						{
							int n;
							for (n = pos + 1; n < data.Length && IsNumeric(data[n]); n++)
							{
							}

							// A run of 6 or more numeric bytes, or 4 or more reaching the end,
							// latches to numeric with 000 before encoding the digit.
							if ((n - pos) >= 6 || ((n - pos) >= 4 && n == data.Length))
							{
								PutBits(0, 3);
								_encMode = ENC_MODE.Numeric;
							}
							else
							{
								// Digits take 5-bit values 5 to 14.
								PutBits(ch - '0' + 5, 5);
								pos++;
							}
						}
						else if (ch >= 'A' && ch <= 'Z')
						{
							// Uppercase letters take 6-bit values 32 to 57.
							PutBits(ch - 'A' + 32, 6);
							pos++;
						}
						else if ((ONLY_ISO646.IndexOf((char)ch)) != -1)
						{
							// A character only ISO646 can encode latches with 00100.
							PutBits(4, 5);
							_encMode = ENC_MODE.ISO646;
						}
						else
						{
							// *,-./ take 6-bit values 58 to 62; any other byte is consumed with no
							// bits written.
							int i = "*,-./".IndexOf((char)ch);
							if (i != -1)
							{
								PutBits(i + 58, 6);
							}
							pos++;
						}
						break;
					case ENC_MODE.ISO646:
						{
							// A run of 4 or more numeric bytes latches to numeric with 000 when
							// the bytes after it reach the end with no ISO646-only character, or
							// the span before one exceeds 10.
							if (IsNumeric(ch))
							{
								int n;
								for (n = pos + 1; n < data.Length && IsNumeric(data[n]); n++)
								{
								}
								if ((n - pos) >= 4)
								{
									for (; n < data.Length && (ONLY_ISO646.IndexOf((char)data[n]) == -1); n++)
									{
									}
									if (n == data.Length || (n - pos) > 10)
									{
										PutBits(0, 3);
										_encMode = ENC_MODE.Numeric;
										continue;
									}
								}
							}
							else
							{
								int n;
								for (n = pos; n < data.Length && (ONLY_ISO646.IndexOf((char)data[n]) == -1); n++)
								{
								}
								// More than 10 bytes before the next ISO646-only character latches
								// back to alphanumeric with 00100.
								if ((n - pos) > 10)
								{
									PutBits(4, 5);
									_encMode = ENC_MODE.Alphanumeric;
									continue;
								}
							}

							if (ch == FNC1)
							{
								PutBits(0xf, 5);
								_encMode = ENC_MODE.Numeric;
								pos++;
							}
							else if (ch >= '0' && ch <= '9')
							{
								PutBits(ch - '0' + 5, 5);
								pos++;
							}
							else if (ch >= 'A' && ch <= 'Z')
							{
								// Uppercase letters take 7-bit values 64 to 89 and lowercase 90 to
								// 115.
								PutBits(ch - 'A' + 64, 7);
								pos++;
							}
							else if (ch >= 'a' && ch <= 'z')
							{
								PutBits(ch - 'a' + 90, 7);
								pos++;
							}
							else
							{
								// The 21 listed punctuation characters take 8-bit values 232 to
								// 252; other bytes are consumed silently.
								int i = "!\"%&'()*+,-./:;<=>?_ ".IndexOf((char)ch);
								if (i != -1)
								{
									PutBits(i + 232, 8);
								}
								pos++;
							}
						}
						break;
				}
			}
		}

		private bool GeneralPurposeDataCompactionAI90(int pos, byte[] data, ref int purposeSymbolSize, bool allIsAI90Element)
		{
			// Same state machine for the AI90 data, plus Alpha mode; it returns whether a lone
			// final FNC1 in numeric mode was consumed without bits.
			bool reach = false;
			int remain = 0;

			for (remain = data.Length - pos; remain > 0; remain = data.Length - pos)
			{
				byte ch = data[pos];
				switch (_encMode)
				{
					case ENC_MODE.Numeric:
						if (remain == 1)
						{
							if (IsNumeric(ch) && ch != FNC1)
							{
								purposeSymbolSize = GetPurposeSymbolSize(this._symbolColumn, this._putBitsCount);
								int remainSymbolSize = purposeSymbolSize - this._putBitsCount;

								if (remainSymbolSize >= 4 && remainSymbolSize <= 6)
								{
									int val = (ch - '0') + 1;
									PutBits(val, 4);
									PutBits(0, remainSymbolSize - 4);
								}
								else if (remainSymbolSize >= 7)
								{
									int val = 11 * (ch - '0') + 10 + 8;
									PutBits(val, 7);
								}
								else
								{
									purposeSymbolSize = GetPurposeSymbolSize(this._symbolColumn, this._putBitsCount + 4);

									int val = 11 * (ch - '0') + 10 + 8;
									PutBits(val, 7);
								}

								pos++;
							}
							else if (ch == FNC1)
							{
								reach = true;
								pos++;
							}
							else
							{
								PutBits(0, 4);
								_encMode = ENC_MODE.Alphanumeric;
							}
						}
						else if (IsNumeric(ch) && IsNumeric(data[pos + 1]))
						{
							if (!(ch == FNC1 && data[pos + 1] == FNC1))
							{
								int v;
								v = ch == FNC1 ? 10 : ch - '0';

								pos++;
								ch = data[pos];
								int nv;
								nv = ch == FNC1 ? 10 : ch - '0';
								pos++;

								int val = 11 * v + nv + 8;

								PutBits(val, 7);
							}
							else
							{
								PutBits(0, 4);
								_encMode = ENC_MODE.Alphanumeric;
							}
						}
						else
						{
							PutBits(0, 4);
							_encMode = ENC_MODE.Alphanumeric;
						}
						break;
					case ENC_MODE.Alphanumeric:
						{
							if (ch == FNC1)
							{
								PutBits(0xf, 5);
								_encMode = ENC_MODE.Numeric;
								pos++;
							}
							else if (ch >= '0' && ch <= '9')
							{
								int n;
								for (n = pos + 1; n < data.Length && IsNumeric(data[n]); n++);

								if ((n - pos) >= 6 || ((n - pos) >= 4 && n == data.Length))
								{
									PutBits(0, 3);
									_encMode = ENC_MODE.Numeric;
								}
								else
								{
									PutBits(ch - '0' + 5, 5);
									pos++;
								}
							}
							else if (ch >= 'A' && ch <= 'Z')
							{
								PutBits(ch - 'A' + 32, 6);
								pos++;
							}
							else if ((ONLY_ISO646.IndexOf((char)ch)) != -1)
							{
								PutBits(4, 5);
								_encMode = ENC_MODE.ISO646;
							}
							else
							{
								int i = "*,-./".IndexOf((char)ch);
								if (i != -1)
								{
									PutBits(i + 58, 6);
								}
								pos++;
							}
						}
						break;
					case ENC_MODE.Alpha:
						// In Alpha mode digits take 6 bits of their byte plus 4 (ASCII '0', 48,
						// gives 52) and letters 5 bits of 0 to 25.
						if (ch >= '0' && ch <= '9')
						{
							PutBits(ch + 4, 6);
						}
						if (ch >= 'A' && ch <= 'Z')
						{
							PutBits(ch - 'A', 5);
						}

						if (ch == FNC1)
						{
							// When the whole value is AI90 data and fewer than 5 bits remain, the
							// FNC1 is dropped; otherwise 11111 is written and numeric mode
							// follows.
							if (allIsAI90Element)
							{
								purposeSymbolSize = GetPurposeSymbolSize(this._symbolColumn, this._putBitsCount);

								if (purposeSymbolSize - _putBitsCount < 5)
								{
									pos++;
									continue;
								}
							}
							PutBits(0x1f, 5);
							_encMode = ENC_MODE.Numeric;
						}

						pos++;
						break;
				}
			}
			return reach;
		}

		private void GeneratePad(int purposeSymbolSize)
		{
			// Fills from _putBitsCount up to the capacity with latch patterns.
			int padCount = 0;

			//全体のシンボルキャラクター数
			if (purposeSymbolSize == 0)
			{
				purposeSymbolSize = GetPurposeSymbolSize(this._symbolColumn, this._putBitsCount);
			}

			padCount = purposeSymbolSize - this._putBitsCount;

			if (padCount > 0)
			{
				while (padCount > 0)
				{
					switch (_encMode)
					{
						case ENC_MODE.Numeric:
							// From numeric, 0000 is written first as the latch to alphanumeric; 11
							// pad bits become 0000, 00100 and 00.
							_encMode = ENC_MODE.Alphanumeric;

							if (padCount >= 4)
							{
								PutBits(0, 4);
								padCount -= 4;
							}
							else
							{
								PutBits(0, padCount);
								padCount = 0;
							}
							break;

						default:
							// Later pad bits repeat 00100, cut to 0010, 001 or zeros when fewer
							// than 5 remain.
							if (padCount >= 5)
							{
								PutBits(4, 5);
								padCount -= 5;
							}
							else if (padCount == 4)
							{
								PutBits(2, 4);
								padCount -= 4;
							}
							else if (padCount == 3)
							{
								PutBits(1, 3);
								padCount -= 3;
							}
							else
							{
								PutBits(0, padCount);
								padCount = 0;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// シンボルサイズの決定（使いたいデータサイズに対して空きのあるサイズを選ぶ）
		/// </summary>
		/// <param name="symbolColumn"></param>
		/// <param name="putBitsCount"></param>
		/// <returns></returns>
		private int GetPurposeSymbolSize(int symbolColumn, int putBitsCount)
		{
			int purposeSymbol = 0;

			// Cascaded tests leave the smallest capacity at or above putBitsCount and set its row
			// count: 200 bits in 4 columns gives 208 and 10 rows; above the top capacity
			// TooBigValue is thrown.
			switch (symbolColumn)
			{
				case 2:
					if (putBitsCount > 336)
					{
						throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
					}
					else
					{
						if (putBitsCount <= 336)
						{
							purposeSymbol = 336;
							this._symbolRow = 26;
						}
						if (putBitsCount <= 296)
						{
							purposeSymbol = 296;
							this._symbolRow = 23;

						}
						if (putBitsCount <= 256)
						{
							purposeSymbol = 256;
							this._symbolRow = 20;

						}
						if (putBitsCount <= 208)
						{
							purposeSymbol = 208;
							this._symbolRow = 17;

						}
						if (putBitsCount <= 160)
						{
							purposeSymbol = 160;
							this._symbolRow = 14;

						}
						if (putBitsCount <= 104)
						{
							purposeSymbol = 104;
							this._symbolRow = 11;

						}
						if (putBitsCount <= 56)
						{
							purposeSymbol = 56;
							this._symbolRow = 8;

						}
					}
					break;

				case 3:
					if (putBitsCount > 768)
					{
						throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
					}
					else
					{
						if (putBitsCount <= 768)
						{
							purposeSymbol = 768;
							this._symbolRow = 44;

						}
						if (putBitsCount <= 648)
						{
							purposeSymbol = 648;
							this._symbolRow = 38;

						}
						if (putBitsCount <= 536)
						{
							purposeSymbol = 536;
							this._symbolRow = 32;

						}
						if (putBitsCount <= 416)
						{
							purposeSymbol = 416;
							this._symbolRow = 26;

						}
						if (putBitsCount <= 304)
						{
							purposeSymbol = 304;
							this._symbolRow = 20;

						}
						if (putBitsCount <= 208)
						{
							purposeSymbol = 208;
							this._symbolRow = 15;

						}
						if (putBitsCount <= 152)
						{
							purposeSymbol = 152;
							this._symbolRow = 12;

						}
						if (putBitsCount <= 112)
						{
							purposeSymbol = 112;
							this._symbolRow = 10;

						}
						if (putBitsCount <= 72)
						{
							purposeSymbol = 72;
							this._symbolRow = 8;

						}
						if (putBitsCount <= 32)
						{
							purposeSymbol = 32;
							this._symbolRow = 6;

						}
					}
					break;

				case 4:
					if (putBitsCount > 1184)
					{
						throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
					}
					else
					{
						if (putBitsCount <= 1184)
						{
							purposeSymbol = 1184;
							this._symbolRow = 44;

						}
						if (putBitsCount <= 1016)
						{
							purposeSymbol = 1016;
							this._symbolRow = 38;

						}
						if (putBitsCount <= 840)
						{
							purposeSymbol = 840;
							this._symbolRow = 32;

						}
						if (putBitsCount <= 672)
						{
							purposeSymbol = 672;
							this._symbolRow = 26;

						}
						if (putBitsCount <= 496)
						{
							purposeSymbol = 496;
							this._symbolRow = 20;

						}
						if (putBitsCount <= 352)
						{
							purposeSymbol = 352;
							this._symbolRow = 15;

						}
						if (putBitsCount <= 264)
						{
							purposeSymbol = 264;
							this._symbolRow = 12;

						}
						if (putBitsCount <= 208)
						{
							purposeSymbol = 208;
							this._symbolRow = 10;

						}
						if (putBitsCount <= 152)
						{
							purposeSymbol = 152;
							this._symbolRow = 8;

						}
						if (putBitsCount <= 96)
						{
							purposeSymbol = 96;
							this._symbolRow = 6;

						}
						if (putBitsCount <= 56)
						{
							purposeSymbol = 56;
							this._symbolRow = 4;

						}
					}
					break;
			}
			return purposeSymbol;
		}

		private bool IsNumeric(byte ch)
		{
			// FNC1 counts as numeric so it can pair with a digit in numeric mode.
			if ((ch >= '0' && ch <= '9') || (ch == FNC1))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// シンボルのキャラクタ列作成用
		/// </summary>
		/// <param name="val">更新データ（プラス方向へ数値加算）※クリアしたい場合は0を渡す</param>
		/// <param name="len">更新ビット数</param>
		private void PutBits(int val, int len)
		{
			// Writes the low len bits of val most significant first; from bit 14, PutBits(5, 3)
			// puts 10 in the end of word 0 and 1 at the top of word 1.
			int pos = (_putBitsCount) / 16;
			int posBits = 16 - (_putBitsCount) % 16;

			_putBitsCount += len;

			while (len > 0)
			{
				int n = len - posBits;

				if (pos >= _binaryString.Length)
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
				}
				// Bits are ORed in, so they land correctly only on zero bits, and val must fit in
				// len bits or the excess spills into earlier positions.
				_binaryString[pos] |= (((n < 0) ? (val << -n) : (val >> n)) & 0xffff);
				len -= posBits;
				posBits = 16;
				pos++;
			}
		}
	}
}
