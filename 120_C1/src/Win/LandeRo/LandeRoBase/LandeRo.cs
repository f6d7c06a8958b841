/*
 * Supplies data for spell checking: built-in English and Spanish word lists, a user dictionary
 * stored as a text file with one word per line, and a case-insensitive comparison under the
 * invariant culture. The word arrays are static and each ends with a null entry. CustomDictionary
 * opens its file through its DataFile base, reads every line into a de-duplicated collection kept
 * in a field, and appends new words one line at a time. CheckSpelling or CheckSuggestions must run
 * before GetWords, because only they create the collection that GetWords clears and fills.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using C1.Win.LandeRo.LandeRoBase;

namespace C1.Win.LandeRo.LandeRoBase {
	/// <summary>
	/// Static word data only; nothing here is created per instance, so every caller shares the same
	/// arrays.
	/// </summary>
	internal class SpellDictionaryData {
		/// <summary>
		/// Fixed count kept next to the arrays; nothing in this class reads it or compares it with
		/// the length of EnglishWords.
		/// </summary>
		public const int WordCount = 1284;
        /// <summary>
        /// Count of the letters A through Z.
        /// </summary>
        public const int AlphabetSize = 26;

		/// <summary>
		/// English words in uppercase, listed alphabetically; the final null entry marks the end,
		/// so code that walks the array can stop at null instead of reading Length. The field is
		/// public, static and not readonly, so the whole array could be replaced, and any element
		/// changed, for every user.
		/// </summary>
		public static string[] EnglishWords =
			{
				"A", "ABILITY", "ABLE", "ABOUT", "ABOVE", "ACADEMY", "ACCESS", "ACCOMMODATES",
				"ACCORDING", "ACCOUNT", "ACCOUNTS", "ACHIEVED", "ACID", "ACROSS", "ACT", "ACTION",
				"ACTIVE", "ACTIVITIES", "ACTIVITY", "ACTUALLY", "AD", "ADD", "ADDED", "ADDITION",
				"ADDRESS", "ADMINISTRATION", "ADOPTED", "ADVANCED", "ADVANTAGE", "AFFECT", "AFRICA",
				"AFRICAN", "AFTER", "AGAIN", "AGAINST", "AGE", "AGES", "AGO", "AGRICULTURAL",
				"AGRICULTURE", "AID", "AIR", "AIRCRAFT", "AL", "ALEXANDER", "ALL", "ALMOST", "ALONG",
				"ALSO", "ALTHOUGH", "ALWAYS", "AM", "AMERICA", "AMERICAN", "AMONG", "AMOUNT", "AN",
				"ANCIENT", "AND", "ANIMAL", "ANIMALS", "ANNUAL", "ANOTHER", "ANSWER", "ANTICIPATION",
				"ANY", "ANYONE", "APPEARED", "APPLICATION", "APPLICATIONS", "APPLIED", "APPOINTED",
				"APPROXIMATELY", "APR", "ARCHITECTURE", "ARCHIVE", "ARE", "AREA", "AREAS", "ARMY",
				"AROUND", "ART", "ARTHUR", "ARTICLE", "ARTICLES", "ARTISTS", "ARTS", "AS", "ASIA",
				"ASSOCIATED", "ASSOCIATION", "AT", "ATLANTIC", "ATMOSPHERE", "ATOMIC", "ATOMS", "AUG",
				"AUSTRALIA", "AUTHENTICATION", "AUTHOR", "AVAILABLE", "AVERAGE", "AWAY", "BACK",
				"BACKGROUND", "BACTERIA", "BALLET", "BANK", "BASE", "BASED", "BASIC", "BASIS", "BATTLE",
				"BAY", "BC", "BE", "BECAME", "BECAUSE", "BECOME", "BEEN", "BEFORE", "BEGAN", "BEGINNING",
				"BEGUN", "BEHAVIOR", "BEING", "BELIEVED", "BESIDES", "BEST", "BETWEEN", "BIBLIOGRAPHY",
				"BILL", "BILLION", "BINARY", "BIRDS", "BLACK", "BLEND", "BLOOD", "BLUE", "BODY", "BOOK",
				"BOOKS", "BORN", "BOSTON", "BOTH", "BOTTLE", "BRAIN", "BRITAIN", "BRITISH", "BROUGHT",
				"BROWN", "BROWSER", "BROWSERS", "BUILDING", "BUILDINGS", "BUILT", "BUSINESS", "BUT", "BY",
				"CALIFORNIA", "CALL", "CALLED", "CAME", "CAN", "CANADA", "CANADIAN", "CAPITAL", "CAPTIONS",
				"CARBON", "CAREER", "CARRIED", "CASE", "CASES", "CATHOLIC", "CATTLE", "CAUSE", "CAUSED",
				"CAUSES", "CELL", "CELLS", "CENTER", "CENTRAL", "CENTURIES", "CENTURY", "CERTAIN",
				"CERTIFICATE", "CERTIFICATES", "CHANGE", "CHANGES", "CHARACTERISTIC", "CHARACTERIZED",
				"CHARGE", "CHARLES", "CHEMICAL", "CHEMISTRY", "CHICAGO", "CHIEF", "CHILD", "CHILDREN",
				"CHINA", "CHINESE", "CHRISTIAN", "CHURCH", "CHURCHES", "CITIES", "CITY", "CIVIL", "CLASS",
				"CLASSICAL", "CLIENT", "CLIMATE", "CLOSE", "COAL", "COAST", "COASTAL", "CODE", "COKE",
				"COLD", "COLLECTION", "COLLEGE", "COLOMBIA", "COLOR", "COMMERCIAL", "COMMON", "COMMONLY",
				"COMMUNIST", "COMMUNITY", "COMPANY", "COMPLETE", "COMPLEX", "COMPONENT", "COMPONENTS",
				"COMPOSED", "COMPOUND", "COMPOUNDS", "COMPUTER", "CONDITIONS", "CONGRESS", "CONNECTION",
				"CONSIDERED", "CONSISTS", "CONSTITUTION", "CONSTRUCTION", "CONTAIN", "CONTAINER",
				"CONTAINS", "CONTEMPORARY", "CONTENT", "CONTINUED", "CONTROL", "CONTROLS", "COPPER",
				"COPY", "CORNER", "CORRESPONDING", "COULD", "COUNCIL", "COUNTRIES", "COUNTRY",
				"COUNTY", "COURT", "COVERED", "CREATE", "CREATED", "CREATION", "CRITICAL", "CROPS",
				"CROSS", "CULTURAL", "CULTURE", "CURRENT", "DANCE", "DATA", "DATABASE", "DATABASES",
				"DAVID", "DAY", "DAYS", "DE", "DEAR", "DEATH", "DEC", "DEEP", "DEFEATED", "DEFENSE",
				"DEG", "DELETE", "DEMOCRATIC", "DEPARTMENT", "DEPOSITS", "DERIVED", "DESIGN", "DESIGNED",
				"DESIGNS", "DESPITE", "DEVELOP", "DEVELOPED", "DEVELOPER", "DEVELOPERS",
				"DEVELOPMENT", "DIALING", "DID",

				"DIED", "DIFFERENT", "DIRECT", "DIRECTLY", "DIRECTOR", "DIRECTORY", "DISCOVERED",
				"DISEASE", "DISEASES", "DISPLAY", "DISPLAYED", "DISTRIBUTED", "DISTRIBUTION", "DIVIDED",
				"DO", "DOCUMENT", "DOCUMENTATION", "DOCUMENTS", "DOES", "DOG", "DOING", "DOMAIN",
				"DOMAINS", "DONE", "DOWN", "DRAMA", "DRUG", "DRUGS", "DRY", "DURING", "DUTCH", "DYNAMIC",
				"DYNASTY", "EACH", "EARLIER", "EARLIEST", "EARLY", "EARTH", "EAST", "EASTERN", "EASY",
				"ECONOMIC", "ECONOMY", "ED", "EDIT", "EDITING", "EDITION", "EDS", "EDUCATION",
				"EDUCATIONAL", "EDWARD", "EFFECT", "EFFECTIVE", "EFFECTS", "EFFORTS", "EGYPT", "EITHER",
				"ELECTED", "ELECTRIC", "ELECTRICAL", "ELECTRON", "ELECTRONS", "ELEMENT", "ELEMENTS",
				"ELIMINATE", "ELIMINATING", "ELIZABETH", "EM", "EMPEROR", "EMPIRE", "ENABLED", "END",
				"ENERGY", "ENG", "ENGLAND", "ENGLISH", "ENOUGH", "ENTERPRISE", "ENTIRE", "ENVIRONMENT",
				"EQUAL", "ERA", "ESPECIALLY", "EST", "ESTABLISHED", "EUROPE", "EUROPEAN", "EVEN",
				"EVENTUALLY", "EVERY", "EVIDENCE", "EVOLUTION", "EXACTLY", "EXAMPLE", "EXAMPLES",
				"EXCEPT", "EXCHANGE", "EXECUTE", "EXIST", "EXISTING", "EXPERIENCE", "EXPLORER",
				"EXTENDED", "EXTENSIBLE", "EXTENSIONS", "EXTENSIVE", "FALL", "FAMILY", "FAMOUS",
				"FAR", "FATHER", "FEATURES", "FEB", "FEDERAL", "FEEDBACK", "FEEL", "FEMALE", "FEW",
				"FIELD", "FIELDS", "FIGURE", "FIGURES", "FILE", "FILM", "FILMS", "FINALLY", "FIND",
				"FINE", "FINLAND", "FIRE", "FIRST", "FISH", "FISHING", "FIVE", "FLIGHT", "FLOW",
				"FLOWERS", "FOLK", "FOLLOW", "FOLLOWED", "FOLLOWING", "FOOD", "FOR", "FORCE",
				"FORCED", "FORCES", "FOREIGN", "FOREST", "FORM", "FORMAT", "FORMED", "FORMER",
				"FORMS", "FORWARD", "FOUND", "FOUNDED", "FOUR", "FRANCE", "FRANCIS", "FRANK",
				"FREDERICK", "FREE", "FREEDOM", "FRENCH", "FREQUENTLY", "FROM", "FRUIT", "FT",
				"FULL", "FUNCTION", "FUNDAMENTAL", "FURTHER", "FUTURE", "GAME", "GAMES", "GAS",
				"GAVE", "GENERAL", "GENERALLY", "GENETIC", "GENUS", "GEORGE", "GERMAN", "GERMANY",
				"GET", "GIVEN", "GLASS", "GOD", "GOING", "GOLD", "GONE", "GOOD", "GOVERNMENT",
				"GOVERNOR", "GRAHAM", "GRAPHICS", "GREAT", "GREATER", "GREATEST", "GREEK", "GREEN",
				"GROUND", "GROUP", "GROUPS", "GROW", "GROWING", "GROWN", "GROWTH", "HAD", "HALF",
				"HAND", "HARD", "HAS", "HAVE", "HAVING", "HE", "HEAD", "HEALTH", "HEART", "HEAT", "HEAVY",
				"HELD", "HELP", "HELPED", "HENRY", "HER", "HERE", "HIGH", "HIGHER", "HIGHEST", "HIGHLY",
				"HIM", "HIMSELF", "HIS", "HISTORICAL", "HISTORY", "HOME", "HOUSE", "HOW", "HOWEVER",
				"HUMAN", "HUMANS", "HYBRID", "HYDROGEN", "I", "IDEAS", "IF", "II", "III", "IMAGE",
				"IMAGES", "IMPLEMENTATION", "IMPORTANCE", "IMPORTANT", "IN", "INCLUDE", "INCLUDED",
				"INCLUDES", "INCLUDING", "INCREASE", "INCREASED", "INDEPENDENCE", "INDEPENDENT", "INDIA",
				"INDIAN", "INDIANS", "INDIVIDUAL", "INDUSTRIAL", "INDUSTRIES", "INDUSTRY", "INFLUENCE",
				"INFLUENCED", "INFORMATION", "INFRASTRUCTURE", "INSERT", "INSTITUTE", "INSTITUTIONS",
				"INTEGRATE", "INTEREST", "INTERFACE", "INTERIOR", "INTERNAL", "INTERNATIONAL",
				"INTERNET", "INTO", "INTRODUCED", "INTRODUCTION", "INVOLVED", "IRON", "IS", "ISLAND",
				"ISLANDS", "IT", "ITALIAN", "ITALY", "ITS", "ITSELF", "JAMES", "JAN", "JAPAN", "JEAN",
				"JOB", "JOHN", "JOINED", "JOSEPH", "JOURNAL", "JR", "JULY", "JUNE", "JUST", "KEY", "KG",
				"KING", "KINGDOM", "KM", "KNOW", "KNOWLEDGE", "KNOWN", "KNOWS", "LA", "LABOR", "LAKE",
				"LAND", "LANGUAGE", "LANGUAGES", "LARGE", "LARGELY", "LARGER", "LARGEST", "LAST",
				"LATE", "LATER", "LATIN", "LATTER", "LAW", "LAWS", "LAYOUT", "LB", "LEAD", "LEADER",
				"LEADING", "LEARNING", "LEAST", "LEAVES", "LED", "LEFT", "LEGAL", "LENGTH", "LESS",
				"LEVEL", "LIBRARY", "LIFE", "LIGHT", "LIKE", "LIMITED", "LINE", "LINES", "LINK", "LIST",
				"LITERARY", "LITERATURE", "LITTLE", "LIVE", "LIVED", "LIVING", "LOCAL", "LOCATED",
				"LOCK", "LOCKED", "LONDON", "LONG", "LOOK", "LOOSE", "LOST", "LOT", "LOUIS", "LOVE",
				"LOW", "LOWER", "MACHINE", "MADE", "MAIN", "MAINLY", "MAJOR", "MAKE", "MAKING", "MALE",
				"MAN", "MANAGEMENT", "MANUFACTURING", "MANY", "MAR", "MARTIN", "MARY",
				"MASK", "MASKED", "MASS", "MATERIAL", "MATERIALS", "MATTER", "MAY", "MEANS",
				"MEDICAL", "MEDICINE", "MEDIEVAL", "MEMBER", "MEMBERS",

				"MEN", "MENUS", "MESSAGE", "MESSAGING", "METAL", "METHOD", "METHODS", "MEXICO",
				"MI", "MICHAEL", "MICROSOFT", "MID", "MIDDLE", "MIGHT", "MILITARY", "MILLION", "MIME",
				"MINISTER", "MM", "MODEL", "MODERN", "MODIFY", "MORE", "MOST", "MOSTLY", "MOTION",
				"MOUNTAIN", "MOUNTAINS", "MOVE", "MOVED", "MOVEMENT", "MUCH", "MULTIMEDIA",
				"MULTITHREADED", "MUSEUM", "MUSIC", "MUSICAL", "MUST", "MY", "NAME", "NAMED", "NATION",
				"NATIONAL", "NATIONS", "NATIVE", "NATURAL", "NATURE", "NAVIGATION", "NEAR", "NEARLY",
				"NECESSARY", "NEED", "NEITHER", "NETWORK", "NEVER", "NEW", "NEXT", "NO", "NORTH",
				"NORTHERN", "NOT", "NOTE", "NOTED", "NOTEPAD", "NOV", "NOVEL", "NOVELS", "NOW",
				"NUCLEAR", "NUMBER", "NUMBERS", "NUMEROUS", "OBJECT", "OBJECTS", "OCCUR", "OCCURS",
				"OCEAN", "OCT", "OCTOBER", "OF", "OFF", "OFFICE", "OFFICIAL", "OFTEN", "OIL", "OLD",
				"ON", "ONCE", "ONE", "ONLINE", "ONLY", "OPEN", "OPERA", "OPERATING", "OR", "ORDER",
				"ORGANIC", "ORGANISMS", "ORGANIZATION", "ORGANIZED", "ORIGIN", "ORIGINAL",
				"ORIGINALLY", "OTHER", "OTHERS", "OUT", "OVER", "OWN", "OXYGEN", "PACIFIC", "PAGE",
				"PAGES", "PAINTER", "PAINTING", "PAINTINGS", "PAPER", "PARIS", "PART", "PARTIAL",
				"PARTICLES", "PARTICULAR", "PARTICULARLY", "PARTS", "PARTY", "PAST", "PAUL", "PEACE",
				"PEOPLE", "PER", "PERCENT", "PERFORMANCE", "PERHAPS", "PERIOD", "PERSON", "PERSONAL",
				"PERSONS", "PETER", "PHILIP", "PHILOSOPHY", "PHYSICAL", "PHYSICS", "PICTURE", "PLACE",
				"PLACED", "PLANT", "PLANTS", "PLAY", "PLAYED", "PLAYER", "PLAYS", "POEMS", "POET", "POETRY",
				"POINT", "POLICY", "POLITICAL", "POLITICS", "POPE", "POPULAR", "POPULATION", "PORT",
				"POSITION", "POSSIBLE", "POWER", "POWERFUL", "PRACTICE", "PRESENT", "PRESIDENT",
				"PRESSURE", "PRIMARILY", "PRIMARY", "PRIMER", "PRINCIPAL", "PRINCIPLES", "PRINTING",
				"PRIVATE", "PROBABLY", "PROBLEM", "PROBLEMS", "PROCEDURE", "PROCEDURES", "PROCESS",
				"PROCESSES", "PRODUCE", "PRODUCED", "PRODUCES", "PRODUCING", "PRODUCTION", "PRODUCTS",
				"PROFESSIONAL", "PROGRAM", "PROGRAMMER", "PROGRAMMERS", "PROGRAMMING", "PROGRAMS",
				"PROPERTIES", "PROPERTY", "PROVIDE", "PROVIDED", "PROVIDES", "PROVINCE", "PUBLIC",
				"PUBLISHED", "PURPOSE", "PUT", "QUESTION", "QUESTIONS", "RADIATION", "RADIO", "RANGE",
				"RAPIDLY", "RATE", "RATHER", "REACH", "REACHED", "REACTION", "READ", "REAL", "REALLY",
				"RECEIVED", "RECENT", "RECIPIENT", "RECOGNIZED", "RECORD", "RED", "REGION", "REGIONS",
				"RELATED", "RELATIVELY", "RELIGION", "RELIGIOUS", "REMAINED", "REMAINS", "REMOVE",
				"RENAISSANCE", "REPLACED", "REPLIES", "REPR", "REPUBLIC", "REQUEST", "REQUIRED",
				"REQUIRING", "RESEARCH", "RESOURCE", "RESOURCES", "RESPONSE", "RESTART", "RESULT",
				"RESULTS", "RETURN", "RETURNED", "REUSABLE", "REV", "REVERT", "REVOLUTION", "RICH",
				"RICHARD", "RICHER", "RIGHT", "RIGHTS", "RISE", "RIVER", "RIVERS", "ROBERT", "ROCK",
				"ROCKS", "ROLE", "ROMAN", "ROME", "ROYAL", "RULE", "RULES", "RUN", "RUNNING", "RUNS",
				"RUSSIA", "RUSSIAN", "SAINT", "SAME", "SAMPLE", "SAMUEL", "SAN", "SAVE", "SAY", "SAYS",
				"SCALE", "SCHEDULE", "SCHEME", "SCHOOL", "SCHOOLS", "SCIENCE", "SCIENTIFIC",
				"SCULPTURE", "SEA", "SECOND", "SECRETARY", "SECTION", "SECURE", "SECURITY", "SEE",
				"SEEN", "SELF", "SEND", "SENSE", "SEPARATE", "SEPARATING", "SEPT", "SEPTEMBER", "SERIES",
				"SERVED", "SERVER", "SERVERS", "SERVICE", "SERVICES", "SET", "SETTLED", "SEVERAL",
				"SHAPED", "SHE", "SHELVES", "SHORT", "SHOULD", "SHOW", "SIAMESE", "SIDE", "SIGNIFICANT",
				"SILVER", "SIMILAR", "SIMPLE", "SIMPLER", "SIMPLY", "SINCE", "SINGLE", "SIR", "SITE",
				"SIX", "SIZE", "SKIN", "SKY", "SMALL", "SMALLER", "SO", "SOCIAL", "SOCIETY", "SOFTWARE",
				"SOIL", "SOLUTIONS", "SOME", "SOMETHING", "SOMETIMES", "SON", "SOON", "SOUGHT", "SOUND",
				"SOURCE", "SOUTH", "SOUTHERN", "SOVIET", "SPACE", "SPAIN", "SPANISH", "SPECIAL",
				"SPECIES", "SPECIFIC", "SPEED", "ST", "STAGE", "STANDARD", "STAR", "STARS", "STARTING",
				"STARTS", "STATE", "STATES", "STEEL", "STEPS", "STEVE", "STILL", "STONE", "STORE",
				"STORY", "STRONG", "STRUCTURE", "STRUCTURES", "STUDENTS", "STUDIED", "STUDIES", "STUDY",
				"STYLE", "STYLES", "SUBJECT", "SUCCEEDED", "SUCCESS", "SUCCESSFUL", "SUCH", "SUMMER",
				"SUN", "SUPPLY", "SUPPORT", "SURE", "SURFACE", "SYSTEM", "SYSTEMS", "TAB", "TAKE",
				"TAKEN", "TAUGHT", "TEAM", "TECHNIQUES", "TECHNOLOGIES", "TECHNOLOGY", "TELEPHONY",
				"TELEVISION", "TELLS", "TEMPERATURE", "TEMPERATURES", "TERM", "TERMS", "TERRITORY",
				"TESTING", "TEXT", "THAN", "THAT", "THE", "THEATER", "THEIR", "THEM", "THEMSELVES",
				"THEN", "THEORY", "THERE", "THEREFORE", "THESE", "THEY", "THINK", "THIRD", "THIS",
				"THOMAS", "THOSE", "THOUGHT", "THREAD", "THREADS", "THREE", "THROUGH", "THROUGHOUT",
				"THUS", "TIME", "TIMES", "TO", "TODAY", "TOGETHER", "TOO", "TOOK", "TOOL", "TOOLS",
				"TOPIC", "TOPICS", "TOTAL", "TOWARD", "TOWN", "TRADE", "TRADITION", "TRADITIONAL",
				"TRANS", "TRANSACTION", "TREATMENT", "TREATY", "TREE", "TREES", "TROPICAL", "TRYING",
				"TURN", "TWO", "TYPE", "TYPES", "TYPOGRAPHY", "UH", "UNDER", "UNDERSTANDING", "UNION",
				"UNITED", "UNIVERSITIES", "UNIVERSITY", "UNTIL", "UP", "UPDATE", "UPON", "UPPER",
				"URBAN", "USE", "USED", "USER", "USERS", "USES", "USING", "USSR", "USUALLY", "VALLEY",
				"VALUE", "VAN", "VARIETY", "VARIOUS", "VERSION", "VERSIONS", "VERY", "VIEW", "VISUAL",
				"VOID", "VOLS", "VOLUME", "VON", "WALTER", "WANT", "WAR", "WARS", "WAS", "WASHINGTON",
				"WATER", "WAY", "WAYS", "WE", "WEB", "WEEK", "WEIGHT", "WELL", "WENT", "WERE", "WEST",
				"WESTERN", "WHAT", "WHEN", "WHERE", "WHICH", "WHILE", "WHITE", "WHO", "WHOM",
				"WHOSE", "WHY", "WIDE", "WIDELY", "WILL", "WILLIAM", "WINDOWS", "WINTER", "WISH",
				"WITH", "WITHIN", "WITHOUT", "WOMEN", "WON", "WOOD", "WORD", "WORK", "WORKED",
				"WORKERS", "WORKING", "WORKS", "WORLD", "WOULD", "WRITE", "WRITER", "WRITERS",
				"WRITING", "WRITTEN", "WROTE", "YEAR", "YEARS", "YELLOW", "YET", "YORK", "YOU",
				"YOUNG", "YOUR",
				null
			};


		/// <summary>
		/// Short list of common Spanish words in uppercase, also ending with a null entry so it can
		/// be walked the same way as EnglishWords.
		/// </summary>
		public static string[] SpanishWords =
			{
				"A", "AL", "COMO", "DE", "DEL", "EL", "ELLA", "ELLAS", "ELLO", "ELLOS",
				"EN", "ES", "ESTA", "LA", "LO", "MI", "MIS", "NOSOTROS", "POR", "PORQUE",
				"QUE", "SU", "USTED", "Y", "YO",
				null
			};
	}

	/// <summary>
	/// User dictionary backed by a file that the DataFile base opens, reads and appends to; this
	/// class only decides which open mode to use, trims words and filters duplicates.
	/// </summary>
	internal class CustomDictionary : DataFile {
		/// <summary>
		/// Sorted, duplicate-free word list built by GetWords; it stays null until CheckSpelling or
		/// CheckSuggestions creates it.
		/// </summary>
		private System.Collections.Specialized.StringCollection
			_words_already_displayed;

		/// <summary>
		/// The path is handed straight to the base class; no file is opened here.
		/// </summary>
		public CustomDictionary(string pszFile)
			: base(pszFile) {
			// Left null on purpose; calling GetWords before one of the Check methods makes Clear
			// run on null and throw NullReferenceException.
			this._words_already_displayed = null;
		}

		/// <summary>
		/// Opens the file for reading only and reports success only when the base returns
		/// SpellBaseKind.First; any other result gives false. It starts a new empty collection each
		/// time, so a reference returned by an earlier GetWords call is no longer the one that is
		/// filled.
		/// </summary>
		public bool CheckSpelling() {
			this._words_already_displayed = new System.Collections.Specialized.StringCollection();
			SpellBaseKind result = this.OpenForRead(false);
			return (result == SpellBaseKind.First);
		}

		/// <summary>
		/// Same as CheckSpelling except that the file is opened for reading and writing, which lets
		/// AddWord be used afterwards; success again means only a result of SpellBaseKind.First.
		/// </summary>
		public bool CheckSuggestions() {
			this._words_already_displayed = new System.Collections.Specialized.StringCollection();
			SpellBaseKind result = this.OpenForReadWrite(false);
			return (result == SpellBaseKind.First);
		}

		/// <summary>
		/// Rereads the whole file on each call. It rewinds the text, trims each line, and uses
		/// FindSorted both to test whether the word is already present and to get the index that
		/// keeps the list sorted. For example, lines "beta", " alpha " and "beta " become "beta"
		/// and "alpha" after trimming, and the second "beta" is skipped because FindSorted reports
		/// it as found. A blank line trims to an empty string and is stored once like any other
		/// word.
		/// </summary>
		public System.Collections.Specialized.StringCollection GetWords() {
			// Clearing reuses the field's instance, so a collection returned by an earlier call is
			// emptied and refilled rather than copied.
			this._words_already_displayed.Clear();
			// A new reader per call, closed at the end of the loop, so the file is not held open
			// between calls.
			this.CreateStreamReader();
			// Rewinding makes the read start at the first line even if an earlier read left the
			// position further on.
			this.RewindText();
			while (this.HasMoreText()) {
				string szNextWord = this.ReadLine().Trim();
				int nInsertHere;
				// The true argument is passed through to FindSorted unchanged; nInsertHere is used
				// only when the word is not found.
				if (FileNameFormatter.FindSorted(this._words_already_displayed, szNextWord,
					true, out nInsertHere) == false) {
					this._words_already_displayed.Insert(nInsertHere,
						szNextWord);
				}
			}
			// If ReadLine or FindSorted throws, this close is skipped and the reader stays open,
			// because there is no try/finally.
			this.CloseStreamReader();
			// Returns the field itself, not a copy, so changes the caller makes to it show up in
			// later reads of the field.
			return this._words_already_displayed;
		}

		/// <summary>
		/// Appends one trimmed word as a new line and returns whether anything was written.
		/// Duplicates are not checked here; GetWords drops them when it reads the file. The
		/// in-memory collection is not updated, so the new word shows up only after the next
		/// GetWords call. A null argument throws NullReferenceException at Trim.
		/// </summary>
		public bool AddWord(string pszWord) {
			string szWord = pszWord.Trim();
			// A word that is empty or all whitespace is rejected before any writer is created, so
			// the file is left untouched and false is returned.
			if (szWord.Length == 0) {
				return false;
			}
			// The writer is opened and closed around this single line, so each added word is
			// written out right away rather than waiting for a later close.
			this.CreateStreamWriter();
			this.AppendLine(szWord);
			this.CloseStreamWriter();

			return true;
		}
	}

	/// <summary>
	/// Holds a single static comparison that ignores case under the invariant culture, so the
	/// result does not change with the current thread's culture.
	/// </summary>
	internal sealed class IgnoreCaseComparer {
		/// <summary>
		/// Fetched once per type and shared by every call, which avoids looking up the culture on
		/// each comparison.
		/// </summary>
		private static CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;

		/// <summary>
		/// Returns a negative, zero or positive int as the Compare convention requires; "apple"
		/// against "APPLE" returns 0 because of IgnoreCase. Both arguments are cast to string, so
		/// any non-string object throws InvalidCastException, while a null reference passes the
		/// cast.
		/// </summary>
		public static int CompareIgnoreCase(object pA0, object pA1) {
			// StringSort makes hyphens, apostrophes and other non-alphanumeric symbols sort before
			// letters and digits, instead of the default word sort that gives hyphens and
			// apostrophes special treatment.
			return compareInfo.Compare((string)pA0, (string)pA1,
				CompareOptions.IgnoreCase |
				CompareOptions.StringSort);
		}
	}
}
