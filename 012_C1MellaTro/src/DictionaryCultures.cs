/*
 * Holds a fixed table of spell-check dictionary cultures, each keyed by a DictionaryCulture and
 * mapped to an English display name. The static constructor fills the table once and copies its
 * display names into an array. SupportedCultures returns that array, SupportedCulturesEx returns
 * the live dictionary, and ByDisplayName maps a display name back to its culture. Because the copy
 * is taken only once, later changes made to the dictionary through SupportedCulturesEx never show
 * up in the array.
 */
using System;

namespace C1.MellaTro
{
	static class DictionaryCultures
	{
		/// <summary>
		/// Its native name is empty, unlike the en-US table entries.
		/// </summary>
		public static readonly DictionaryCulture Default = new DictionaryCulture("en-US", string.Empty);
		public static readonly DictionaryCulture Empty = new DictionaryCulture(string.Empty, string.Empty);
		static System.Collections.Generic.Dictionary<DictionaryCulture, string> _ddc;
		static string[] _adc;
		static DictionaryCultures()
		{
			_ddc = new System.Collections.Generic.Dictionary<DictionaryCulture, string>();
			_ddc.Add(new DictionaryCulture("da-DK", "dansk (Danmark)"), "Danish (Denmark)");
			_ddc.Add(new DictionaryCulture("de-DE", "Deutsch (Deutschland)"), "German (Germany)");
			_ddc.Add(new DictionaryCulture("de-CH", "Deutsch (Schweiz)"), "German (Switzerland)");
			_ddc.Add(new DictionaryCulture("el-GR", "ελληνικά (Ελλάδα)"), "Greek (Greece)");
			_ddc.Add(new DictionaryCulture("en-AU", "English (Australia)"), "English (Australia)");
			_ddc.Add(new DictionaryCulture("en-CA", "English (Canada)"), "English (Canada)");
			_ddc.Add(new DictionaryCulture("en-GB", "English (United Kingdom)"), "English (United Kingdom)");
			_ddc.Add(new DictionaryCulture("en-US", "English (United States)"), "English (United States)");
			// Second en-US entry, told apart by an extra constructor argument and its own display
			// name.
			_ddc.Add(new DictionaryCulture("en-US", "English (United States)", "medical"), "English (United States) medical");
			_ddc.Add(new DictionaryCulture("es-AR", "Español (Argentina)"), "Spanish (Argentina)");
			_ddc.Add(new DictionaryCulture("es-ES", "español (España)"), "Spanish (Spain)");
			_ddc.Add(new DictionaryCulture("es-MX", "Español (México)"), "Spanish (Mexico)");
			_ddc.Add(new DictionaryCulture("fr-CA", "français (Canada)"), "French (Canada)");
			_ddc.Add(new DictionaryCulture("fr-FR", "français (France)"), "French (France)");
			_ddc.Add(new DictionaryCulture("it-IT", "italiano (Italia)"), "Italian (Italy)");
			_ddc.Add(new DictionaryCulture("nl-NL", "Nederlands (Nederland)"), "Dutch (Netherlands)");
			_ddc.Add(new DictionaryCulture("no-NB", "norsk, bokmål (Norge)"), "Norwegian, Bokmål (Norway)");
			_ddc.Add(new DictionaryCulture("pt-BR", "Português (Brasil)"), "Portuguese (Brazil)");
			_ddc.Add(new DictionaryCulture("pt-PT", "português (Portugal)"), "Portuguese (Portugal)");
			_ddc.Add(new DictionaryCulture("ru-RU", "русский (Россия)"), "Russian (Russia)");
			_ddc.Add(new DictionaryCulture("sv-SE", "svenska (Sverige)"), "Swedish (Sweden)");
			// The array is sized to the value count and filled in a single copy after the last
			// Add.
			_ddc.Values.CopyTo(_adc = new string[_ddc.Values.Count], 0);
		}

		public static string[] SupportedCultures
		{
			get { return _adc; }
		}

		public static System.Collections.Generic.Dictionary<DictionaryCulture, string> SupportedCulturesEx
		{
			get { return _ddc; }
		}

		/// <summary>
		/// Linear search over the display-name values using ordinal, case-sensitive equality; for
		/// example "Spanish (Mexico)" returns the es-MX key, while "spanish (mexico)", null or an
		/// unknown name returns Empty.
		/// </summary>
		public static DictionaryCulture ByDisplayName(string displayName)
		{
			foreach (var kv in _ddc)
				if (string.Equals(kv.Value, displayName))
					return kv.Key;
			return Empty;
		}
	}
}
