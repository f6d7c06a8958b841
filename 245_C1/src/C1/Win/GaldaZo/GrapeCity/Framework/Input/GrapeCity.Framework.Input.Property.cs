/*
 * Translates between the Windows Forms ImeMode and ImeSentenceMode values and the state of an Ime
 * object: its Enable flag, its status window's open status, its conversion mode flags and its
 * sentence mode. The mode table is chosen from the current input language on every call, so the
 * same Ime can report different ImeMode values under a Japanese, Korean or Chinese layout. Any
 * other language makes SetImeMode do nothing and GetImeMode report NoControl. SetImeMode first
 * enables or disables the editor and opens or closes it, then resolves On, Off and Close to a
 * concrete mode and applies that mode's set and clear flags; GetImeMode reads the flags back
 * through the index constants into the active table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.GrapeCity.Framework.Input
{
	/// <summary>
	/// A class to support IME control with System.Windows.Forms.ImeMode
	/// </summary>
	public class ImeHelper
	{
		/// <summary>
		/// Sets ImeMode.
		/// </summary>
		/// <param name="ime">The Ime object that is associated with the target control of ImeMode setting.</param>
		/// <param name="imeMode">A System.Windows.Ime.ImeMode enumeration value.</param>
		/// <remarks>
		/// Japanese-IME and Korean-IME only support this opration.
		/// </remarks>
		public static void SetImeMode(Ime ime, ImeMode imeMode)
		{
			// Inherit and NoControl return here, before any editor state is touched.
			if (imeMode == ImeMode.Inherit || imeMode == ImeMode.NoControl)
				return;

			// Any input language not listed in ActiveModeTable leaves the editor unchanged.
			if (ImeModeRule.ActiveModeTable == ImeModeRule.NoControlModes)
				return;

			// Every mode except Disable enables the editor and opens it. Disable turns an open
			// editor Off and then returns in the switch below.
			bool isEnable = imeMode != ImeMode.Disable;
			ime.Enable = isEnable;
			if (isEnable)
			{
				// An editor that is enabled but not open is opened, so that any later Off
				// or Close handling starts from an open state.
				if (ime.StatusWindow.Status != Ime.ImeStatus.On)
					ime.StatusWindow.Status = Ime.ImeStatus.On;
			}
			else if (ime.StatusWindow.Status == Ime.ImeStatus.On)
			{
				ime.StatusWindow.Status = Ime.ImeStatus.Off;
			}

			// On, Off and Close are resolved per language. On becomes Hiragana. Off closes a
			// Japanese editor but becomes Alpha elsewhere. Close becomes Alpha only for Korean and
			// closes the editor otherwise. Example: Off under a Korean layout sets Alphanumeric
			// and clears Native, Katakana and FullShape.
			switch (imeMode)
			{
				case ImeMode.NoControl:
				case ImeMode.Disable:
					return;

				case ImeMode.On:
					// This also applies under Korean and Chinese layouts, so On sets Native and
					// FullShape and clears Katakana there too.
					imeMode = ImeMode.Hiragana;
					break;
				case ImeMode.Off:
					if (ImeModeRule.ActiveModeTable == ImeModeRule.JapaneseModes)
					{
						ime.StatusWindow.Status = Ime.ImeStatus.Off;
						return;
					}

					imeMode = ImeMode.Alpha;
					break;
				case ImeMode.Close:
					if (ImeModeRule.ActiveModeTable != ImeModeRule.KoreanModes)
					{
						ime.StatusWindow.Status = Ime.ImeStatus.Off;
						return;
					}

					imeMode = ImeMode.Alpha;
					break;
				default:
					break;
			}

			// OnHalf has no rule, so it only enables and opens the editor.
			if (ImeModeRule.Rules.ContainsKey(imeMode))
			{
				ImeModeRule rule = ImeModeRule.Rules[imeMode];

				// Set flags are ORed in before clear flags are masked out, so a flag named in both
				// ends up cleared. Example: Hiragana turns Native and FullShape on and Katakana
				// off, and keeps every other existing bit.
				ime.StatusWindow.ConversionMode
					= (Ime.ImeConversionMode)(
						(int)(ime.StatusWindow.ConversionMode | rule.setFlags)
						& ~(int)rule.clearFlags);
			}
		}

		/// <summary>
		/// Holds one mode's flags to set and clear, together with the per-language tables.
		/// GetImeMode indexes those tables with the constants below, and each language table has
		/// ten entries, one per index from 0 to 9.
		/// </summary>
		private class ImeModeRule
		{
			public const int InheritIndex = 0;
			public const int DisableIndex = 1;
			public const int OffIndex = 2;
			public const int CloseIndex = 3;
			/// <summary>
			/// On the native non-katakana branch GetImeMode reads this slot when FullShape is set
			/// and SecondNativeIndex otherwise. For Korean these are HangulFull and Hangul.
			/// </summary>
			public const int NativeFullShapeIndex = 4;
			public const int SecondNativeIndex = 5;
			public const int KatakanaFullIndex = 6;
			public const int KatakanaHalfIndex = 7;
			public const int AlphaFullIndex = 8;
			public const int AlphaIndex = 9;

			/// <summary>
			/// Under Japanese, Off and Close both read back as Off, and both native slots read as
			/// Hiragana.
			/// </summary>
			public static readonly ImeMode[] JapaneseModes = {
					ImeMode.Inherit, ImeMode.Disable, ImeMode.Off, ImeMode.Off,
					ImeMode.Hiragana, ImeMode.Hiragana, ImeMode.Katakana,
					ImeMode.KatakanaHalf, ImeMode.AlphaFull, ImeMode.Alpha };
			/// <summary>
			/// Under Korean, native katakana states still read as Hangul modes, and Off and Close
			/// read back as Alpha.
			/// </summary>
			public static readonly ImeMode[] KoreanModes = {
					ImeMode.Inherit, ImeMode.Disable,
					ImeMode.Alpha, ImeMode.Alpha,
					ImeMode.HangulFull, ImeMode.Hangul,
					ImeMode.HangulFull, ImeMode.Hangul,
					ImeMode.AlphaFull, ImeMode.Alpha };
			/// <summary>
			/// Under Chinese, every native state reads as On and every non-native state reads as
			/// Off. Only a NotFound status reports Close.
			/// </summary>
			public static readonly ImeMode[] ChineseModes = {
					ImeMode.Inherit, ImeMode.Disable,
					ImeMode.Off, ImeMode.Close,
					ImeMode.On, ImeMode.On, ImeMode.On, ImeMode.On,
					ImeMode.Off, ImeMode.Off };
			/// <summary>
			/// This array is empty and is compared by reference, so only this exact instance
			/// signals that the input language is not handled.
			/// </summary>
			public static readonly ImeMode[] NoControlModes = new ImeMode[] { };

			private static Dictionary<ImeMode, ImeModeRule> rules = null;

			public readonly Ime.ImeConversionMode setFlags;
			public readonly Ime.ImeConversionMode clearFlags;

			private ImeModeRule(
				Ime.ImeConversionMode setFlags, Ime.ImeConversionMode clearFlags)
			{
				this.setFlags = setFlags;
				this.clearFlags = clearFlags;
			}

			public static ImeMode[] ActiveModeTable
			{
				get
				{
					// The low word of the current keyboard layout handle is its language
					// identifier. It is read on every access, so switching layouts changes the
					// table at once.
					switch (InputLanguage.CurrentInputLanguage.Handle.ToInt64() & 0x0000FFFF)
					{
						case 0x0404: // ?, Taiwan
						case 0x0804: // ?, China
						case 0x0c04: // ?, Hong Kong
						case 0x1004: // ?, Singapore
						case 0x1404: // ?, Macao S.A.R
							return ChineseModes;

						case 0x0412: // ?, Korea
						case 0x0812: // ?, Korea (Johab)
							return KoreanModes;

						case 0x0411: // ?, Japan
							return JapaneseModes;
						default:
							return NoControlModes;
					}
				}
			}

			/// <summary>
			/// The dictionary is built on first read and then reused. Off, Close, On, OnHalf,
			/// Disable, Inherit and NoControl have no entries; SetImeMode either maps these before
			/// the lookup or finds nothing for them.
			/// </summary>
			public static Dictionary<ImeMode, ImeModeRule> Rules
			{
				get
				{
					if (rules == null)
					{
						rules = new Dictionary<ImeMode, ImeModeRule>();
						rules.Add(ImeMode.Hiragana, new ImeModeRule(
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape,
							Ime.ImeConversionMode.Katakana));
						rules.Add(ImeMode.Katakana, new ImeModeRule(
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana
								| Ime.ImeConversionMode.FullShape,
							Ime.ImeConversionMode.Alphanumeric));
						rules.Add(ImeMode.KatakanaHalf, new ImeModeRule(
							Ime.ImeConversionMode.Language, Ime.ImeConversionMode.FullShape));
						rules.Add(ImeMode.AlphaFull, new ImeModeRule(
							Ime.ImeConversionMode.FullShape,
							Ime.ImeConversionMode.Language));
						rules.Add(ImeMode.Alpha, new ImeModeRule(
							Ime.ImeConversionMode.Alphanumeric,
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana
								| Ime.ImeConversionMode.FullShape));
						rules.Add(ImeMode.HangulFull, new ImeModeRule(
							Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape,
							Ime.ImeConversionMode.Alphanumeric));
						rules.Add(ImeMode.Hangul, new ImeModeRule(
							Ime.ImeConversionMode.Native,
							Ime.ImeConversionMode.FullShape));
					}
					return rules;
				}
			}
		}

		/// <summary>
		/// The checks run in order: unsupported language, disabled editor, NotFound status, then
		/// the conversion flags. Native selects the native branch, Katakana inside it selects the
		/// katakana pair, and FullShape selects the full or half slot. Example: Native|FullShape
		/// gives index 4, which is HangulFull under Korean and Hiragana under Japanese.
		/// </summary>
		public static ImeMode GetImeMode(Ime ime)
		{
			ImeMode[] imeModes = ImeModeRule.ActiveModeTable;
			if (imeModes == ImeModeRule.NoControlModes)
				return ImeMode.NoControl;

			if (!ime.Enable)
				return imeModes[ImeModeRule.DisableIndex];

			// A NotFound status reads as the language's Close slot: Off for Japanese, Alpha for
			// Korean and Close for Chinese.
			if (ime.StatusWindow.Status == Ime.ImeStatus.NotFound)
				return imeModes[ImeModeRule.CloseIndex];

			Ime.ImeConversionMode convMode = ime.StatusWindow.ConversionMode;
			if ((convMode & Ime.ImeConversionMode.Native) != 0)
			{
				if ((convMode & Ime.ImeConversionMode.Katakana) != 0)
				{
					return (convMode & Ime.ImeConversionMode.FullShape) != 0 ?
						imeModes[ImeModeRule.KatakanaFullIndex] :
						imeModes[ImeModeRule.KatakanaHalfIndex];
				}
				else
				{
					return (convMode & Ime.ImeConversionMode.FullShape) != 0 ?
						imeModes[ImeModeRule.NativeFullShapeIndex] :
						imeModes[ImeModeRule.SecondNativeIndex];
				}
			}
			else
			{
				return (convMode & Ime.ImeConversionMode.FullShape) != 0 ?
					imeModes[ImeModeRule.AlphaFullIndex] :
					imeModes[ImeModeRule.AlphaIndex];
			}
		}

		/// <summary>
		/// Sets ImeSentenceMode.
		/// </summary>
		/// <param name="ime">The Ime object that is associated with the target control of ImeMode setting.</param>
		/// <param name="sentenceMode">An ImeSentenceMode enumeration value.</param>
		/// <remarks>
		/// Japanese-IME only supports this opration.
		/// </remarks>
		public static void SetImeSentenceMode(Ime ime, ImeSentenceMode sentenceMode)
		{
			// Only a ja-JP culture on the Ime's language is handled; any other culture leaves the
			// sentence mode as it is.
			if (ime.Language.Culture.Name != "ja-JP")
				return;

			// NoControl and any unlisted value reach default and change nothing.
			switch (sentenceMode)
			{
				default:
					return;
				case ImeSentenceMode.Normal:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PhrasePredict;
					return;
				case ImeSentenceMode.BiasForNames:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PluralClause;
					return;
				case ImeSentenceMode.BiasForSpeech:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.Conversation;
					return;
				case ImeSentenceMode.Direct:
					ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.None;
					return;
			}
		}

		public static ImeSentenceMode GetImeSentenceMode(Ime ime)
		{
			if (ime.Language.Culture.Name != "ja-JP")
				return ImeSentenceMode.NoControl;

			// This mapping is the inverse of SetImeSentenceMode. Any editor sentence mode outside
			// the four mapped ones reads as NoControl.
			switch (ime.StatusWindow.SentenceMode)
			{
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
		/// Displays the conversion candidates of the specified string on the conversion candidate window.
		/// </summary>
		/// <param name="ime">The Ime object used for input control.</param>
		/// <param name="convertString">The literal string displayed on the composition window.</param>
		/// <param name="mode">Defines what to do with regard to conversion process.</param>
		public static void Convert(Ime ime, string convertString, ConvertMode mode)
		{
			// Null or empty input does nothing, and so does an editor whose status is not On.
			if (convertString == null || convertString == string.Empty)
				return;

			if (ime.StatusWindow.Status == Ime.ImeStatus.On)
			{
				// Every mode first cancels any pending composition and writes the string as the
				// new composition. NoCandidate stops there and FirstInCandidate also converts.
				// ShowCandidate converts, shows the first candidate window and selects its first
				// candidate.
				switch (mode)
				{
					case ConvertMode.NoCandidate:
						ime.CompositionWindow.Cancel();
						ime.CompositionWindow.String = convertString;
						return;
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

					default:
						return;
				}
			}
		}
	}
}
