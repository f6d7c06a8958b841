/*
 * Translates between the Windows Forms ImeMode and ImeSentenceMode values and the state of an Ime
 * object, and can push text into the IME's composition window. The nested ImeModeConversion class
 * picks a ten-entry lookup table from the current keyboard language on every access. GetImeMode
 * reads the IME's enabled flag, open status and conversion bits, turns them into a slot index and
 * looks that index up in the table. SetImeMode works the other way: it enables and opens or closes
 * the IME, then applies the set and clear bit masks stored for the requested mode. Sentence modes
 * are mapped only for a Japanese culture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using C1.Win.GaldaZo;

#region System.ImeHelper

namespace C1.Win.GaldaZo.GrapeCity.Framework.Input {
	public class ImeHelper {
		/// <summary>
		/// The checks run in priority order: disabled wins over closed, and the conversion bits are
		/// read only for an enabled, open IME. Example: on a Japanese layout, Native and Katakana
		/// set with FullShape clear gives slot 7, which is KatakanaHalf. On a Korean layout, Native
		/// with FullShape gives slot 4, which is HangulFull. The Chinese table maps every native
		/// slot to On.
		/// </summary>
		public static ImeMode GetImeMode(Ime ime) {
			ImeMode[] inputLanguageTable = ImeModeConversion.InputLanguageTable;
			// The empty table is compared by reference, so any layout that is not recognised
			// reports NoControl.
			if( inputLanguageTable == ImeModeConversion.UnsupportedTable ) {
				return ImeMode.NoControl;
			}

			if( !ime.Enable ) {
				return inputLanguageTable[ImeModeConversion.ImeDisabled];
			}

			if( ime.StatusWindow.Status == Ime.ImeStatus.Off ) {
				return inputLanguageTable[ImeModeConversion.ImeClosed];
			}

			Ime.ImeConversionMode conversionMode = ime.StatusWindow.ConversionMode;
			// Without the Native bit the IME is in alphanumeric input, so only the width bit
			// decides between slots 8 and 9.
			if( ( conversionMode & Ime.ImeConversionMode.Native ) != 0 ) {
				if( ( conversionMode & Ime.ImeConversionMode.Katakana ) != 0 ) {
					return inputLanguageTable[( ( conversionMode & Ime.ImeConversionMode.FullShape ) != 0 )
						? ImeModeConversion.ImeNativeFullKatakana : ImeModeConversion.ImeNativeHalfKatakana];
				}
				else {
					return inputLanguageTable[( ( conversionMode & Ime.ImeConversionMode.FullShape ) != 0 )
						? ImeModeConversion.ImeNativeFullHiragana : ImeModeConversion.ImeNativeHalfHiragana];
				}
			}
			else {
				return inputLanguageTable[( ( conversionMode & Ime.ImeConversionMode.FullShape ) != 0 )
					? ImeModeConversion.ImeAlphaFull : ImeModeConversion.ImeAlphaHalf];
			}
		}

		/// <summary>
		/// Inherit, NoControl and an unrecognised layout leave the IME untouched. Otherwise the
		/// enabled flag and open status are set first, and only then is the requested mode narrowed
		/// to a key of ImeModeConversionBits.
		/// </summary>
		public static void SetImeMode(Ime ime, ImeMode imeMode) {
			if( imeMode == ImeMode.Inherit || imeMode == ImeMode.NoControl ) {
				return;
			}

			if( ImeModeConversion.InputLanguageTable == ImeModeConversion.UnsupportedTable ) {
				return;
			}

			// Any mode other than Disable enables the IME. An enabled IME is also opened so that
			// the conversion bits written below take effect, and a disabled IME is closed.
			bool enable = ( imeMode != ImeMode.Disable );
			ime.Enable = enable;
			if( enable ) {
				if( ime.StatusWindow.Status == Ime.ImeStatus.Off ) {
					ime.StatusWindow.Status = Ime.ImeStatus.On;
				}
			}
			else {
				if( ime.StatusWindow.Status == Ime.ImeStatus.On ) {
					ime.StatusWindow.Status = Ime.ImeStatus.Off;
				}
			}

			switch( imeMode ) {
				case ImeMode.NoControl:
				case ImeMode.Disable:
					return;
				case ImeMode.On:
					imeMode = ImeMode.Hiragana;
					break;
				case ImeMode.Off:
					// For Japanese, Off means closing the IME. For the Korean and Chinese tables
					// it becomes half-width alphanumeric input with the IME left open.
					if( ImeModeConversion.InputLanguageTable == ImeModeConversion.JapaneseTable ) {
						ime.StatusWindow.Status = Ime.ImeStatus.Off;
						return;
					}
					imeMode = ImeMode.Alpha;
					break;
				case ImeMode.Close:
					// Korean input keeps the IME open and switches to alphanumeric instead of
					// closing it.
					if( ImeModeConversion.InputLanguageTable == ImeModeConversion.KoreanTable ) {
						imeMode = ImeMode.Alpha;
					}
					else {
						ime.StatusWindow.Status = Ime.ImeStatus.Off;
						return;
					}
					break;
			}

			// The new mode keeps every bit that the entry does not name, computed as (current |
			// SetBits) & ~ClearBits. Example: Alpha turns on Alphanumeric and turns off Native,
			// Katakana and FullShape. A mode with no entry keeps the bits as they were after the
			// enable and open step.
			if( ImeModeConversion.ImeModeConversionBits.ContainsKey( imeMode ) ) {
				ImeModeConversion imeModeConversion = (ImeModeConversion)ImeModeConversion.ImeModeConversionBits[imeMode];
				ime.StatusWindow.ConversionMode = (Ime.ImeConversionMode)( ( ime.StatusWindow.ConversionMode | imeModeConversion.SetBits ) & ~imeModeConversion.ClearBits );
			}
		}

		/// <summary>
		/// Any sentence mode value without a case, such as NoControl, leaves the IME's sentence
		/// mode unchanged.
		/// </summary>
		public static void SetImeSentenceMode(Ime ime, ImeSentenceMode sentenceMode) {
			if( ime.Language.Culture.Name != "ja-JP" ) {
				return;
			}

			switch( sentenceMode ) {
				case ImeSentenceMode.Normal:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PhrasePredict;
					break;
				case ImeSentenceMode.BiasForNames:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PluralClause;
					break;
				case ImeSentenceMode.BiasForSpeech:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.Conversation;
					break;
				case ImeSentenceMode.Direct:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.None;
					break;
			}
		}

		/// <summary>
		/// Inverse of SetImeSentenceMode for the four mapped values. A non-Japanese culture or any
		/// other IME sentence mode reports NoControl.
		/// </summary>
		public static ImeSentenceMode GetImeSentenceMode(Ime ime) {
			if( ime.Language.Culture.Name != "ja-JP" ) {
				return ImeSentenceMode.NoControl;
			}

			switch( ime.StatusWindow.SentenceMode ) {
				case Ime.ImeSentenceMode.PhrasePredict:
					return ImeSentenceMode.Normal;
				case Ime.ImeSentenceMode.PluralClause:
					return ImeSentenceMode.BiasForNames;
				case Ime.ImeSentenceMode.Conversation:
					return ImeSentenceMode.BiasForSpeech;
				case Ime.ImeSentenceMode.None:
					return ImeSentenceMode.Direct;
				default:
					return ImeSentenceMode.NoControl;
			}
		}

		/// <summary>
		/// Does nothing for null or empty text or a closed IME. Each handled mode first cancels the
		/// pending composition so the new string is not merged into it. ShowCandidate also converts
		/// and opens the first candidate window with its first entry selected. FirstInCandidate
		/// converts without showing a list, and NoCandidate leaves the string unconverted.
		/// </summary>
		public static void Convert(Ime ime, string convertString, ConvertMode mode) {
			if( convertString == null || convertString == String.Empty ) {
				return;
			}

			if( ime.StatusWindow.Status == Ime.ImeStatus.On ) {
				switch( mode ) {
					case ConvertMode.NoCandidate:
						ime.CompositionWindow.Cancel();
						ime.CompositionWindow.String = convertString;
						break;
					case ConvertMode.ShowCandidate:
						ime.CompositionWindow.Cancel();
						ime.CompositionWindow.String = convertString;
						ime.CompositionWindow.Convert();
						ime.CandidateWindows[0].Show();
						ime.CandidateWindows[0].SelectedCandidateIndex = 0;
						break;
					case ConvertMode.FirstInCandidate:
						ime.CompositionWindow.Cancel();
						ime.CompositionWindow.String = convertString;
						ime.CompositionWindow.Convert();
						break;
				}
			}
		}

		/// <summary>
		/// Holds the per-language tables, which are indexed by the slot constants below, and the
		/// bit masks that move an IME into a mode. Instances come only from the private
		/// constructor, one per entry in ImeModeConversionBits.
		/// </summary>
		private class ImeModeConversion {
			/// <summary>
			/// Each table has ten entries, one per slot from NotAvailable (0) to ImeAlphaHalf (9).
			/// Here both direct input (2) and closed (3) map to Off.
			/// </summary>
			public readonly static ImeMode[] JapaneseTable = new ImeMode[]{
				ImeMode.Inherit, ImeMode.Disable,
				ImeMode.Off, ImeMode.Off, ImeMode.Hiragana, ImeMode.Hiragana, ImeMode.Katakana, ImeMode.KatakanaHalf, ImeMode.AlphaFull, ImeMode.Alpha
			};

			public readonly static ImeMode[] KoreanTable = new ImeMode[]{
				ImeMode.Inherit, ImeMode.Disable,
				ImeMode.Alpha, ImeMode.Alpha, ImeMode.HangulFull, ImeMode.Hangul, ImeMode.HangulFull, ImeMode.Hangul, ImeMode.AlphaFull, ImeMode.Alpha
			};

			public readonly static ImeMode[] ChineseTable = new ImeMode[]{
				ImeMode.Inherit, ImeMode.Disable,
				ImeMode.Off, ImeMode.Close, ImeMode.On, ImeMode.On, ImeMode.On, ImeMode.On, ImeMode.Off, ImeMode.Off
			};

			/// <summary>
			/// Zero-length marker for an unrecognised layout. Callers compare against it by
			/// reference and never index it.
			/// </summary>
			public readonly static ImeMode[] UnsupportedTable = new ImeMode[0];

			/// <summary>
			/// Recomputed on every access, so a change of keyboard layout is seen on the next
			/// GetImeMode or SetImeMode call.
			/// </summary>
			public static ImeMode[] InputLanguageTable {
				get {
					// The low 16 bits of the current input language handle hold the language
					// identifier that these cases match.
					switch( (int)InputLanguage.CurrentInputLanguage.Handle & (int)0xffff) {
						// Chinese (Simplified Trad./Simp.)
						case 0x0804:
						case 0x0404:
						case 0x0c04:
						case 0x1404:
						case 0x1004:
							return ChineseTable;
						// Korean
						case 0x0412:       // Korean language ID
						case 0x0812:       // Korean language ID (Johab)
							return KoreanTable;
						// Japanese
						case 0x0411:       // Japanese language ID
							return JapaneseTable;
						default:
							return UnsupportedTable;
					}
				}
			}

			private static Dictionary<ImeMode, ImeModeConversion> _imeModeConversionBits;
			/// <summary>
			/// Built on first access and reused afterwards. Each value pairs the bits to turn on
			/// with the bits to turn off for that mode.
			/// </summary>
			public static Dictionary<ImeMode, ImeModeConversion> ImeModeConversionBits {
				get {
					if( _imeModeConversionBits == null ) {
						_imeModeConversionBits = new Dictionary<ImeMode, ImeModeConversion>();
						_imeModeConversionBits.Add(
							ImeMode.Hiragana, new ImeModeConversion(
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Katakana ) );
						_imeModeConversionBits.Add(
							ImeMode.Katakana, new ImeModeConversion(
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric ) );
						_imeModeConversionBits.Add(
							ImeMode.KatakanaHalf, new ImeModeConversion(
							Ime.ImeConversionMode.Language, Ime.ImeConversionMode.FullShape ) );
						_imeModeConversionBits.Add(
							ImeMode.AlphaFull, new ImeModeConversion(
							Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Language ) );
						_imeModeConversionBits.Add(
							ImeMode.Alpha, new ImeModeConversion(
							Ime.ImeConversionMode.Alphanumeric,
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape ) );
						_imeModeConversionBits.Add(
							ImeMode.HangulFull, new ImeModeConversion(
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric ) );
						_imeModeConversionBits.Add(
							ImeMode.Hangul, new ImeModeConversion(
							Ime.ImeConversionMode.Native, Ime.ImeConversionMode.FullShape ) );
					}
					return _imeModeConversionBits;
				}
			}

			/// <summary>
			/// No associated ime mode
			/// </summary>
			public const int NotAvailable = 0;

			/// <summary>
			/// Ime disabled
			/// </summary>
			public const int ImeDisabled = 1;

			/// <summary>
			/// Ime direct input
			/// </summary>
			public const int ImeDirectInput = 2;

			/// <summary>
			/// The ime is closed
			/// </summary>
			public const int ImeClosed = 3;

			/// <summary>
			/// Ime native input mode
			/// </summary>
			public const int ImeNativeInput = 4;

			/// <summary>
			/// Ime native full width hiragana input
			/// </summary>
			public const int ImeNativeFullHiragana = 4;

			/// <summary>
			/// Ime native half width hiragana input
			/// </summary>
			public const int ImeNativeHalfHiragana = 5;

			/// <summary>
			/// Ime native full width katakana input
			/// </summary>
			public const int ImeNativeFullKatakana = 6;

			/// <summary>
			/// Ime native half width katakana input
			/// </summary>
			public const int ImeNativeHalfKatakana = 7;

			/// <summary>
			/// Full width alphanumeric input
			/// </summary>
			public const int ImeAlphaFull = 8;

			/// <summary>
			///  Half width alphanumeric input
			/// </summary>
			public const int ImeAlphaHalf = 9;

			/// <summary>
			/// These bits are OR-ed into the conversion mode before ClearBits is masked out, so a
			/// bit present in both ends up clear.
			/// </summary>
			public readonly Ime.ImeConversionMode SetBits;
			public readonly Ime.ImeConversionMode ClearBits;

			private ImeModeConversion(Ime.ImeConversionMode setBits, Ime.ImeConversionMode clearBits) {
				SetBits = setBits;
				ClearBits = clearBits;
			}
		}
	}
}
#endregion
