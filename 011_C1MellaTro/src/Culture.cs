/*
 * Provides a fixed catalog of spell-check languages and a lookup from a language's English name
 * back to its key. DictionaryName is the key: a culture tag plus an optional variant, matched
 * case-insensitively, with a native display name that is carried along but never compared. The
 * static constructor fills the catalog once, then snapshots its English names into an array for
 * DisplayNames. FindLanguage reverses the mapping by scanning the entries and returns NoLanguage
 * when no name matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.MellaTro
{
	/// <summary>
	/// Identity is Culture plus Variant only, so DisplayName can differ between two values that are
	/// still treated as the same key.
	/// </summary>
	internal struct DictionaryName
	{
		public string Variant;
		public string Culture; 
		public string DisplayName;
		 
		public DictionaryName( 
			string  culture,
			string  displayName, 
			string variant ) 
		{ 
			this.Variant= variant; 
			this.Culture  = culture; 
			this.DisplayName  = displayName;
		} 
  
		/// <summary>
		/// The variant becomes the empty string, so these entries equal only other keys whose
		/// variant is also empty.
		/// </summary>
		public DictionaryName( 
			string culture, 
			string displayName )
			: this( culture, displayName, string.Empty )
		{
		}

		/// <summary>
		/// The hash uses only the lowercased culture, which keeps equal keys hashing alike; "en-US"
		/// and "en-US"/medical share a hash but stay separate keys because their variants differ.
		/// </summary>
		public override int GetHashCode()
		{
			return( this.Culture.ToLowerInvariant().GetHashCode() ); 
		}

		public override bool Equals( object obj )
		{
			DictionaryName xobj= (DictionaryName) obj; 
			return( this == xobj ); 
		}

		public static bool operator ==( 
			DictionaryName v, 
			DictionaryName value )
        {
			// The comparisons are case-insensitive under the invariant culture, so ("EN-us", "")
			// equals ("en-US", "") whatever their display names.
			if( 
				string.Compare
					( v.Culture, value.Culture, true, System.Globalization.CultureInfo.InvariantCulture ) == 0
				&& string.Compare
					( v.Variant, value.Variant, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 )
					return( true ); 

			return( false ); 
		}

		public static bool operator !=( DictionaryName v, DictionaryName value )
		{
			return( !( v == value ) );
		} 
	} 

	internal static class LanguageCatalog
	{
		/// <summary>
		/// This equals the plain en-US catalog key, whose variant is empty, so it can index
		/// Languages directly.
		/// </summary>
		static public readonly DictionaryName DefaultLanguage= 
			new DictionaryName( "en-US",
                string.Empty ); 

		/// <summary>
		/// No catalog key has an empty culture, so this value never matches an entry and serves as
		/// FindLanguage's not-found result.
		/// </summary>
		static public readonly DictionaryName NoLanguage= 
			new DictionaryName( string.Empty,
                string.Empty ); 

		/// <summary>
		/// Each value is the language's English name, and that name is what FindLanguage searches.
		/// </summary>
		private static System.Collections.Generic.Dictionary<DictionaryName, string> languages;

		private static string[] displayNames; 

		static LanguageCatalog()
		{
			LanguageCatalog.languages = new System.Collections.Generic.Dictionary<DictionaryName, string>();
		 
            LanguageCatalog.languages.Add(
                new DictionaryName("da-DK", "dansk (Danmark)"),
                "Danish (Denmark)");

			LanguageCatalog.languages.Add( 
				new DictionaryName( "de-DE", "Deutsch (Deutschland)" ), 
				"German (Germany)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "de-CH", "Deutsch (Schweiz)" ), 
				"German (Switzerland)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "el-GR", "ελληνικά (Ελλάδα)" ), 
				"Greek (Greece)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "en-AU", "English (Australia)" ), 
				"English (Australia)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "en-CA", "English (Canada)" ), 
				"English (Canada)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "en-GB", "English (United Kingdom)" ), 
				"English (United Kingdom)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "en-US", "English (United States)" ), 
				"English (United States)" ); 
			// This key shares en-US's culture but has a different variant, so Add accepts it; a
			// second key equal in both culture and variant would throw and make the type
			// initializer fail.
			LanguageCatalog.languages.Add( 
				new DictionaryName( "en-US", "English (United States)", @"medical" ), 
				"English (United States) medical" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "es-AR", "Español (Argentina)" ), 
				"Spanish (Argentina)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "es-ES", "español (España)" ), 
				"Spanish (Spain)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "es-MX", "Español (México)" ), 
				"Spanish (Mexico)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "fr-CA", "français (Canada)" ), 
				"French (Canada)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "fr-FR", "français (France)" ), 
				"French (France)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "it-IT", "italiano (Italia)" ), 
				"Italian (Italy)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "nl-NL", "Nederlands (Nederland)" ), 
				"Dutch (Netherlands)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "no-NB", "norsk, bokmål (Norge)" ), 
				"Norwegian, Bokmål (Norway)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "pt-BR", "Português (Brasil)" ), 
				"Portuguese (Brazil)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "pt-PT", "português (Portugal)" ), 
				"Portuguese (Portugal)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "ru-RU", "русский (Россия)" ), 
				"Russian (Russia)" ); 
			LanguageCatalog.languages.Add( 
				new DictionaryName( "sv-SE", "svenska (Sverige)" ), 
				"Swedish (Sweden)" ); 
			// The array is sized to the entry count and filled once, here, from the dictionary's
			// values.
			LanguageCatalog.languages.Values.CopyTo( LanguageCatalog.displayNames = new string[ LanguageCatalog.languages.Values.Count ], 0 ); 
		} 

		/// <summary>
		/// The same array instance is returned on every call, so a change made by one caller is
		/// seen by all others.
		/// </summary>
		static public string[] DisplayNames 
		{ 
			get
			{
				return( LanguageCatalog.displayNames );
			}
		}

		/// <summary>
		/// This is the live dictionary, not a copy.
		/// </summary>
		static public System.Collections.Generic.Dictionary<DictionaryName, string> Languages
		{
			get
			{
				return( LanguageCatalog.languages ); 
			}
		} 

		// returns the language with this display name,
		// or NoLanguage if there is none
		public static DictionaryName FindLanguage( 
			string displayName )

		{ 
			// The scan is linear and uses ordinal, case-sensitive string.Equals on the English
			// name; "English (United States) medical" yields the en-US/medical key, while "english
			// (United States)" yields NoLanguage.
			IEnumerator en = LanguageCatalog.languages.GetEnumerator(); 
			while( en.MoveNext() )
			{ 
				if( string.Equals(
						((KeyValuePair<DictionaryName, string>) en.Current).Value,
						displayName ) )
					return( ((KeyValuePair<DictionaryName, string>) en.Current).Key ); 
			} 

			return( LanguageCatalog.NoLanguage ); 
		} 
	} 
}
