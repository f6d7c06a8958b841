/*
 * Restricts and formats text typed into an InputControl host according to an edit mask. It
 * converts between three text forms: the displayed text with literals and prompt characters, the
 * content string with one character per editable position and StoredEmptyChar for blanks, and the
 * stored text shaped by SaveLiterals and SaveBlanks. Setting EditMask, or a regexp mask of type
 * C1RegexpEditMask, compiles the mask into parallel per-position arrays that the formatting,
 * parsing, validation and key-handling methods all read. Key handlers call FillCursorParameters to
 * find editable positions around the selection, then write results back through the host. A
 * RegexpMask instead compiles a Regex that IsValid matches against the whole text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using C1.Win.GaldaZo.GrapeCity.Editors.Fields;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo {

	#region MaskInfo class

	/// <summary>
	/// Stores the properties used to restrict user input. 
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class MaskInfo : MarshalByRefObject, IDisposable, ISupportInitialize, ICustomTypeDescriptor, IValidatorProvider {

		/// <summary>
		/// Null means no classic mask is set; the EditMask setter turns an empty string into null,
		/// so HasMask and UsesMaskProcessing test this field against null.
		/// </summary>
		private string m_editMask;
		private bool m_autoTabWhenFilled;
		private char m_promptChar = '_';
		private bool m_skipOptional = true;
		private bool m_saveLiterals = true;
		private bool m_saveBlanks;
		private char m_storedEmptyChar = '_';
		private bool m_copyWithLiterals = true;
		private ShowLiteralsEnum m_showLiterals;
		/// <summary>
		/// Starts true, so IsMaskedMode returns false until the host calls SetSuspended(false); the
		/// content getters also treat the text as having no blanks while this is set.
		/// </summary>
		private bool m_suspended = true;
		private PlaceholderCollection m_customPlaceholders;
		private bool m_caseSensitive;
		private Control m_control;
		private bool m_emptyAsNull;
		private UpdateValidator m_validator;
		private string m_errorMessage = "";
		private bool m_contentInvalid;
		/// <summary>
		/// While a bit is set, the matching property getter returns the host's value; the setter
		/// stores the local value and clears the bit, and the Reset method for that property sets
		/// it again.
		/// </summary>
		private MaskInfoInheritFlags m_inheritFlags = MaskInfoInheritFlags.All;
		private InputControl m_host;
		private System.Globalization.TextInfo m_currentTextInfo;
		/// <summary>
		/// Logical mask length; every per-position array below is indexed 0..m_length-1 and all of
		/// them are rebuilt together by the EditMask setter or by BuildMaskFromFields.
		/// </summary>
		private int m_length;					// number of characters in mask
		private char[] m_maskChars;				// mask chars (literals)
		private char[] m_maskOriginalChars;		// mask chars converted to upper case in current culture
		private bool[] m_maskIsLiteral;			// characters not requested from the user (literals)
		/// <summary>
		/// Negative values select a built-in placeholder (see the FIELD_ constants), non-negative
		/// values index CustomPlaceholders, and in C1 regexp mode the value indexes m_fields;
		/// FitsTheMask decides which reading applies.
		/// </summary>
		private int[] m_maskLookupIndex;		// indexes in lookup patterns
		private bool[] m_maskIsExcluding;		// ! modifier
		private bool[] m_maskIsJoinOptional;	// optional positions
		/// <summary>
		/// 1 converts to upper case, 0 leaves the character, and any other value (the mask uses -1)
		/// converts to lower case; see ApplyChangeCaseTo.
		/// </summary>
		private int[] m_maskLookupMode;			// conversion to upper, lower, none
		/// <summary>
		/// Maps a content index to its mask position; for mask "00-00" it holds {0, 1, 3, 4},
		/// skipping the literal '-' at position 2.
		/// </summary>
		private int[] m_maskEffectiveIndex;		// indexes of mask chars in mask without literals
		private int m_positionCount;			// count of editable positions in the mask
		private string m_editMaskSaved;
		private bool m_initializing;
		private bool m_attachProxy;
		/// <summary>
		/// The fields from here to m_tabForwardPosition are scratch values written by
		/// FillCursorParameters for the key and clipboard handlers; -1 means the position was not
		/// found.
		/// </summary>
		private int m_selectionStart;
		private int m_selectionLength;
		private int m_selectedEditableCount;
		private int m_prevEditablePosition;
		private int m_firstSelectedPosition;
		private int m_nextEditablePosition;
		private int m_afterSelectionPosition;
		private int m_tabBackwardPosition;
		private int m_tabForwardPosition;
		/// <summary>
		/// True when a regexp mask is in effect, whether of type RegexpMask or C1RegexpEditMask;
		/// HasMask counts it as a mask even when m_editMask is null.
		/// </summary>
		private bool m_regexpActive;
		/// <summary>
		/// Parsed fields of the C1 regexp mask; BuildMaskFromFields stores their indexes as lookup
		/// indexes, and FitsTheMask reads them back in C1RegexpEditMask mode.
		/// </summary>
		private Field[] m_fields;

		/// <summary>
		/// Each value equals the index of the placeholder character in m_fieldChars minus that
		/// string's length of 19: '0' sits at index 10, giving -9 (FIELD_DIGIT), and 'C' at index
		/// 18 gives -1 (FIELD_ANY_OPTIONAL).
		/// </summary>
		private const int FIELD_HALF_WIDTH = -19;
		private const int FIELD_HALF_WIDTH_KATAKANA = -18;
		private const int FIELD_FULL_WIDTH_DIGIT = -17;
		private const int FIELD_FULL_WIDTH_KATAKANA = -16;
		private const int FIELD_HIRAGANA = -15;
		private const int FIELD_FULL_WIDTH = -14;
		private const int FIELD_HALF_WIDTH_BIG_KATAKANA = -13;
		private const int FIELD_FULL_WIDTH_BIG_KATAKANA = -12;
		private const int FIELD_BIG_HIRAGANA = -11;
		private const int FIELD_SURROGATE = -10;
		private const int FIELD_DIGIT = -9;
		private const int FIELD_DIGIT_OPTIONAL = -8;
		private const int FIELD_DIGIT_OR_SIGN = -7;
		private const int FIELD_LETTER = -6;
		private const int FIELD_LETTER_OPTIONAL = -5;
		private const int FIELD_ALPHANUMERIC = -4;
		private const int FIELD_ALPHANUMERIC_OPTIONAL = -3;
		private const int FIELD_ANY = -2;
		private const int FIELD_ANY_OPTIONAL = -1;
		/// <summary>
		/// Memo states stored in the candidates table of GetContent_10, so a text character is
		/// tested against a mask position at most once even across backtracking.
		/// </summary>
		private const int CANDIDATE_UNKNOWN = 0;
		private const int CANDIDATE_FITS = 1;
		private const int CANDIDATE_UNFITS = -1;

		private bool m_hasFocus;
		/// <summary>
		/// Set when the mask was filled while the control had focus; the HasFocus setter performs
		/// the focus move once focus is given up.
		/// </summary>
		private bool m_autoTabPending;
		private bool m_trimEnd;
		private bool m_replacePromptWithSpace;
		private bool m_literalsRequired;
		/// <summary>
		/// Static and rebuilt by InitPairs in every constructor; RegExpCreate substitutes its
		/// values for the two-character keywords it finds in the mask.
		/// </summary>
		private static Dictionary<string, string> s_pairs;
		private RegexpMaskType m_regexpMaskType;
		/// <summary>
		/// Built-in placeholder characters; their order must match the FIELD_ constants because the
		/// EditMask setter derives the lookup index from the position of a character in this
		/// string.
		/// </summary>
		private readonly string m_fieldChars = "HK９ＫＪＺNＮＧＴ09#L?Aa&C";
		private string m_regexpEditMask = "";
		/// <summary>
		/// Starts with an empty pattern and is replaced by RegExpCreate; IsValid uses it only when
		/// the mask is not processed position by position.
		/// </summary>
		internal Regex compiledRegex = new Regex("");
		/// <summary>
		/// Handed to the PlaceholderCollection, covering the built-in placeholders plus the
		/// modifier, separator, escape and quote characters that the EditMask setter interprets.
		/// </summary>
		private static readonly string s_reservedChars = "HK９ＫＪＺNＮＧＴ09#L?Aa&C.,:/\\><~!^\"";

		/// <summary>
		/// Returns True if current mask recognized as valid regular expression.
		/// </summary>
		[Browsable(false)]
		public bool IsRegexpPatternRecognized { get; private set; } = true;

		/// <summary>
		/// Creates new instance of MaskInfo.
		/// </summary>
		/// <param name="control">The parent control.</param>
		/// <param name="attachProxy">If True the user TypeDescriptor proxy is attached to this instance.</param>
		internal MaskInfo(Control control, bool attachProxy) {
			// Every formatting and editing path calls back into the host through m_host, so a
			// control that is not an InputControl is rejected at once.
			if (!(control is InputControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			// One validator serves all properties; IValidatorProvider.GetValidator returns it
			// whatever name is asked for, and the Inherit setter consults it before accepting new
			// flags.
			m_validator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			m_customPlaceholders = new PlaceholderCollection(s_reservedChars);
			m_customPlaceholders.Changed += new EventHandler(MaskInfo_PlaceholderCollectionChanged);
			m_control = control;
			m_host = (InputControl)control;
			m_attachProxy = attachProxy;
			// m_hasFocus is still false here, so the setter only stores false and cannot trigger a
			// pending auto-tab.
			HasFocus = false;
			InitPairs();
		}

		void IDisposable.Dispose() {
		}

		/// <summary>
		/// Returns the validator shared by all MaskInfo properties.
		/// </summary>
		UpdateValidator IValidatorProvider.GetValidator(string name) {
			return m_validator;
		}

		/// <summary>
		/// Applies an edit mask in regexp style with custom keywords.
		/// </summary>
		internal void ApplyC1RegexpMask(string mask) {
			// Stored before parsing so the RegexpMaskType setter can rebuild from it even if
			// parsing fails.
			m_regexpEditMask = mask;
			// The current text is captured in the form that will be written back: raw content with
			// blanks when SaveBlanks is set, otherwise the display form with prompts removed.
			string textOld = m_saveBlanks ? Content : EffectiveText;
			try {
				m_fields = MaskParser.Parse(mask);
				// A mask that parses to no fields leaves the regexp inactive; the next line still
				// reports an empty mask as recognized.
				m_regexpActive = m_fields.Length != 0;
				IsRegexpPatternRecognized = m_regexpActive || mask == "";
				BuildMaskFromFields();
				// Old text is reapplied under the new mask; if it does not fit, the content falls
				// back to the empty template instead of keeping text the new mask rejects.
				if (textOld != null) {
					try {
						if (m_saveBlanks)
							Content = textOld;
						else
							EffectiveText = textOld;
					}
					catch (Exception) {
						ResetContent();
					}
				}
			}
			catch {
				// Any parse or build failure turns the regexp off and reports the pattern as
				// unrecognized.
				m_regexpActive = false;
				IsRegexpPatternRecognized = false;
			}
		}

		/// <summary>
		/// Two passes: the first sums the length (literal text length, or MaxLength for a
		/// placeholder field), the second fills the arrays. A literal "-" followed by a placeholder
		/// with MinLength 2 and MaxLength 4 gives length 5, with positions 3 and 4 marked optional.
		/// </summary>
		private void BuildMaskFromFields() {
			CultureInfo ci = m_host.GetCulture();
			m_currentTextInfo = ci.TextInfo;
			int length = 0;
			foreach (Field field in m_fields) {
				LiteralField literal = field as LiteralField;
				if (literal != null)
					length += literal.Text.Length;
				else {
					PlaceholderField placeholder = field as PlaceholderField;
					if (placeholder != null)
						length += placeholder.MaxLength;
				}
			}
			m_positionCount = 0;
			m_maskChars = new char[length];
			m_maskOriginalChars = new char[length];
			m_maskIsLiteral = new bool[length];
			m_maskLookupIndex = new int[length];
			m_maskIsExcluding = new bool[length];
			m_maskIsJoinOptional = new bool[length];
			m_maskLookupMode = new int[length];
			// maskPos walks mask positions, while fieldIndex counts every field, literals
			// included, so it can index m_fields directly.
			int maskPos = 0;
			int fieldIndex = 0;
			foreach (Field field in m_fields) {
				LiteralField literal = field as LiteralField;
				if (literal != null) {
					string text = literal.Text;
					for (int i = 0; i < text.Length; i++) {
						char c = text[i];
						m_maskChars[maskPos] = c;
						m_maskOriginalChars[maskPos] = m_currentTextInfo.ToUpper(c);
						m_maskLookupMode[maskPos] = 0;
						m_maskIsLiteral[maskPos] = true;
						m_maskIsJoinOptional[maskPos] = false;
						m_maskIsExcluding[maskPos] = false;
						maskPos++;
					}
				}
				else {
					PlaceholderField placeholder = field as PlaceholderField;
					if (placeholder != null) {
						for (int i = 0; i < placeholder.MaxLength; i++) {
							m_positionCount++;
							m_maskIsLiteral[maskPos] = false;
							// The lookup index is the field's index in m_fields, which FitsTheMask
							// uses to reach the placeholder's CharFilter.
							m_maskLookupIndex[maskPos] = fieldIndex;
							m_maskLookupMode[maskPos] = 0;
							m_maskIsExcluding[maskPos] = false;
							// Positions past MinLength within a placeholder are optional; with
							// MinLength 2, the third and later positions of that field may stay
							// blank.
							m_maskIsJoinOptional[maskPos] = i >= placeholder.MinLength;
							maskPos++;
						}
					}
				}
				fieldIndex++;
			}
			m_length = length;
			// Without editable positions the effective index map is not rebuilt, and the
			// formatting methods return early because m_positionCount is 0.
			if (m_positionCount > 0) {
				m_maskEffectiveIndex = new int[m_positionCount];
				int j = 0;
				for (int i = 0; i < length; i++)
					if (!m_maskIsLiteral[i])
						m_maskEffectiveIndex[j++] = i;
			}
		}

		/// <summary>
		/// Returns True if the text is empty or equals the empty display text.
		/// </summary>
		internal bool IsDisplayTextEmpty(string text) {
			// The empty display text is what GetDisplayText yields for empty content, e.g. "__-__"
			// for mask "00-00" under ShowAlways; the comparison is case-sensitive.
			return string.IsNullOrEmpty(text) || string.Compare(text, GetDisplayText("", false), false) == 0;
		}

		internal bool HasFocus {
			get { return m_hasFocus; }
			set {
				// Gaining focus cancels a pending auto-tab; losing focus while one is pending
				// moves focus forward.
				if (value)
					m_autoTabPending = false;
				else if (m_hasFocus && m_autoTabPending) {
					m_host.FocusNextPrevControl(true, false);
					m_autoTabPending = false;
				}
				m_hasFocus = value;
			}
		}

		#region ISupportInitialize Members

		/// <summary>
		/// During initialization the EditMask setter only parks the value in m_editMaskSaved
		/// instead of compiling it.
		/// </summary>
		void ISupportInitialize.BeginInit() {
			m_initializing = true;
			m_editMaskSaved = null;
		}

		void ISupportInitialize.EndInit() {
			m_initializing = false;
			// The parked mask goes through the setter once m_initializing is false, so it is
			// compiled at this point.
			if (m_editMaskSaved != null)
				EditMask = m_editMaskSaved;
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Returns a collection of custom attributes for the specified object.
		/// </summary>
		/// <returns>An AttributeCollection containing the attributes for the this object.</returns>
		AttributeCollection ICustomTypeDescriptor.GetAttributes() {
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// Gets the class name of this object. 
		/// </summary>
		/// <returns>The class name of this object.</returns>
		string ICustomTypeDescriptor.GetClassName() {
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <summary>
		/// Returns the name of the this object.
		/// </summary>
		/// <returns>The name of the this object, or null if there is no component name.</returns>
		string ICustomTypeDescriptor.GetComponentName() {
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// Returns the type converter for this object.
		/// </summary>
		TypeConverter ICustomTypeDescriptor.GetConverter() {
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// Returns the default event for the this object.
		/// </summary>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() {
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// Returns the default property for this object.
		/// </summary>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() {
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// Returns an editor of the specified type for the this object.
		/// </summary>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) {
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Returns the events for this instance of a component.
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() {
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Returns the events for this instance of a component using the specified attribute array as a filter.
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) {
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection p) {
			// Without the proxy all properties are returned unchanged; with it, every property
			// named in TIMES_MASK is removed from the descriptor collection.
			if (!m_attachProxy)
				return p;
			const string TIMES_MASK = "Inherit;CaseSensitive;CopyWithLiterals;EmptyAsNull;ErrorMessage;AutoTabWhenFilled;PromptChar;SkipOptional";
			string[] names = TIMES_MASK.Split(new char[] { ';' });
			System.Collections.ArrayList propsToKeep = new System.Collections.ArrayList(p.Count);
			for (int i = 0; i < p.Count; i++) {
				bool removeProp = false;
				foreach (string name in names) {
					if (p[i].Name == name) {
						removeProp = true;
						break;
					}
				}
				if (!removeProp)
					propsToKeep.Add(p[i]);
			}

			PropertyDescriptor[] propsArray = new PropertyDescriptor[propsToKeep.Count];
			propsToKeep.CopyTo(propsArray, 0);
			PropertyDescriptorCollection properties = new PropertyDescriptorCollection(propsArray);
			return properties;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() {
			return FilterProperties(TypeDescriptor.GetProperties(this, true));
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) {
			return FilterProperties(TypeDescriptor.GetProperties(this, true));
		}

		/// <summary>
		/// Returns an object that contains the property described by the specified property descriptor.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) {
			return this;
		}
		#endregion

		#region Properties

		///<summary>
		/// Gets or sets the mask to validate user entries into the control.
		/// </summary>
		[C1Description("MaskInfo.EditMask", "The edit mask string restricting user input.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string EditMask {
			// During initialization the getter returns the parked value, because m_editMask is
			// kept null until EndInit.
			get { return (m_initializing ? m_editMaskSaved : m_editMask); }
			set {
				// Setting a classic mask discards any C1 regexp fields and turns regexp processing
				// off.
				m_fields = new Field[0];
				m_regexpActive = false;
				IsRegexpPatternRecognized = false;
				// The old text is captured only when the content is interpretable; any failure
				// leaves textOld null, so nothing is restored afterwards.
				string textOld = null;
				if (!m_contentInvalid)
					try {
						textOld = m_saveBlanks ? Content : EffectiveText;
					}
					catch (Exception) { }

				// An empty string is stored as null, which means no mask.
				m_editMask = (value != null && value.Length > 0) ? value : null;
				m_positionCount = 0;
				// With no mask, or while initializing, the arrays stay as they were and m_length
				// is 0, so no mask positions are processed.
				if (m_editMask == null || m_initializing) {
					m_length = 0;
					if (m_initializing) {
						m_editMaskSaved = m_editMask;
						m_editMask = null;
					}
					return;
				}
				CultureInfo ci = m_host.GetCulture();
				NumberFormatInfo nfi = ci.NumberFormat;
				DateTimeFormatInfo dfi = ci.DateTimeFormat;
				m_currentTextInfo = ci.TextInfo;
				// First pass computes the array size: modifiers take no position, separators take
				// their culture string length, quotes and escapes take none. For ">LL\n00" the 7
				// raw characters give 7-1 ('>') -1 ('\') +1 (the 'n' becomes two characters) = 6.
				int length = m_editMask.Length;
				m_length = length;
				bool fieldLiteral = false;
				// Inside a quoted run only the closing quote is special; every other character
				// counts as one literal.
				for (int i = 0; i < m_length; i++) {
					if (!fieldLiteral)
						switch (m_editMask[i]) {
							case '!':
							case '<':
							case '>':
							case '^':
							case '~':
								length--;
								break;

							case '.':
								length += nfi.CurrencyDecimalSeparator.Length - 1;
								break;

							case ',':
								length += nfi.CurrencyGroupSeparator.Length - 1;
								break;

							case ':':
								length += dfi.TimeSeparator.Length - 1;
								break;

							case '/':
								length += dfi.DateSeparator.Length - 1;
								break;

							case '"':
								length--;
								fieldLiteral = true;
								break;

							case '\\':
								length--;
								// A backslash as the last mask character adds nothing, and the
								// second pass likewise skips it.
								if (i < m_length - 1) {
									i++;
									if (m_editMask[i] == 'n')
										length++;	// 'n' literal counts as two characters
								}
								break;
						}
					else if (m_editMask[i] == '"') {
						length--;
						fieldLiteral = false;
					}
				}

				// Arrays are sized to the computed length; the second pass uses m_length as the
				// write cursor, so the two passes must agree on how much each mask character adds.
				m_maskChars = new char[length];
				m_maskOriginalChars = new char[length];
				m_maskIsLiteral = new bool[length];
				m_maskLookupIndex = new int[length];
				m_maskIsExcluding = new bool[length];
				m_maskIsJoinOptional = new bool[length];
				m_maskLookupMode = new int[length];
				// length now holds the raw mask length for the second loop, while m_length
				// restarts at 0 and counts positions as they are written.
				length = m_length;
				m_length = 0;
				fieldLiteral = false;
				int lookup = 0;
				bool excluding = false;
				for (int i = 0; i < length; i++) {
					char c = m_editMask[i];
					if (!fieldLiteral) {
						switch (c) {
							// Case and excluding modifiers are sticky: they apply to every later
							// placeholder until another modifier changes them.
							case '>':
								lookup = 1;
								continue;
							case '<':
								lookup = -1;
								continue;
							case '~':
								lookup = 0;
								continue;
							case '!':
								excluding = true;
								continue;
							case '^':
								excluding = false;
								continue;
							// Separators come from the host culture, so the same mask yields
							// different literal text for different cultures.
							case '.':
								string s = nfi.CurrencyDecimalSeparator;
								for (int j = 0; j < s.Length; j++) {
									char c1 = s[j];
									AddLiteral(c1);
								}
								continue;
							case ',':
								s = nfi.CurrencyGroupSeparator;
								for (int j = 0; j < s.Length; j++) {
									char c1 = s[j];
									AddLiteral(c1);
								}
								continue;
							case ':':
								s = dfi.TimeSeparator;
								for (int j = 0; j < s.Length; j++) {
									char c1 = s[j];
									AddLiteral(c1);
								}
								continue;
							case '/':
								s = dfi.DateSeparator;
								for (int j = 0; j < s.Length; j++) {
									char c1 = s[j];
									AddLiteral(c1);
								}
								continue;
							case '"':
								fieldLiteral = true;
								continue;
							// "\n" becomes the two literals CR and LF, and any other escaped
							// character becomes a literal of itself, even a placeholder character.
							case '\\':
								if (i < length - 1) {
									i++;
									if (m_editMask[i] == 'n') {
										AddLiteral('\r');
										AddLiteral('\n');
									}
									else
										AddLiteral(m_editMask[i]);
								}
								continue;
							default:
								// Built-in placeholders are found first; a custom placeholder
								// never shadows one because the collection is created with the
								// reserved characters.
								int field = m_fieldChars.IndexOf(c);
								bool optional;
								if (field != -1) {		// 'editable' mask position
									// Only these five built-in placeholders are optional; they
									// match the *_OPTIONAL constants except '#', which maps to
									// FIELD_DIGIT_OR_SIGN.
									switch (c) {
										case 'C':
										case 'a':
										case '?':
										case '#':
										case '9':
											optional = true;
											break;

										default:
											optional = false;
											break;
									}
								}
								else {
									// A custom placeholder's index is offset by
									// m_fieldChars.Length so the subtraction below yields its
									// collection index: the third custom placeholder (index 2)
									// becomes 21 and is stored as 2.
									field = m_customPlaceholders.IndexOf(c);
									if (field != -1) {	// user defined 'editable' mask position
										optional = m_customPlaceholders[field].Optional;
										field += m_fieldChars.Length;
									}
									else {				// plain 'literal' mask position
										AddLiteral(c);
										continue;
									}
								}
								// Shared path for built-in and custom placeholders, recording the
								// modifiers in effect at this point of the mask.
								m_positionCount++;
								m_maskIsLiteral[m_length] = false;
								m_maskLookupIndex[m_length] = field - m_fieldChars.Length;
								m_maskLookupMode[m_length] = lookup;
								m_maskIsExcluding[m_length] = excluding;
								m_maskIsJoinOptional[m_length] = optional;
								m_length++;
								continue;
						}
					}
					else if (c == '"')
						fieldLiteral = false;
					else
						AddLiteral(c);
				}
				// Builds the content-to-mask-position map used by the parsing, validation and
				// shifting methods.
				if (m_positionCount > 0) {
					m_maskEffectiveIndex = new int[m_positionCount];
					int j = 0;
					for (int i = 0; i < m_length; i++)
						if (!m_maskIsLiteral[i])
							m_maskEffectiveIndex[j++] = i;
				}
				// Reapplies the captured text in the same form it was read; if it does not fit the
				// new mask, the content is reset to the empty template.
				if (textOld != null)
					try {
						if (m_saveBlanks)
							Content = textOld;
						else
							EffectiveText = textOld;
					}
					catch (Exception) {
						ResetContent();
					}
			}
		}

		/// <summary>
		/// Returns True if the EditMask property should be serialized.
		/// </summary>
		protected bool ShouldSerializeEditMask() {
			// Not serialized while the host reports HasML(), nor when no mask is set.
			return !m_host.HasML() && m_editMask != null;
		}

		/// <summary>
		/// Appends one literal at the write cursor m_length; callers must have sized the arrays to
		/// include it.
		/// </summary>
		private void AddLiteral(char c) {
			m_maskChars[m_length] = c;
			// The upper-case copy lets GetContent_10 and TrySkipToFit compare literals without
			// regard to case when CaseSensitive is false.
			m_maskOriginalChars[m_length] = m_currentTextInfo.ToUpper(c);
			m_maskLookupMode[m_length] = 0;
			m_maskIsLiteral[m_length] = true;
			m_maskIsJoinOptional[m_length] = false;
			m_maskIsExcluding[m_length] = false;
			m_length++;
		}

		/// <summary>
		/// Manages inheritance of the MaskInfo properties from the host control properties.
		/// </summary>
		[C1Description("MaskInfo.Inherit", "Manages inheritance of the MaskInfo properties from the host control properties.")]
		[System.ComponentModel.DefaultValue(MaskInfoInheritFlags.All)]
		[ParenthesizePropertyName(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		[Localizable(true)]
		public MaskInfoInheritFlags Inherit {
			get { return m_inheritFlags; }
			set {
				// The shared validator decides whether the new flag combination is accepted; a
				// rejected value leaves the flags unchanged.
				if (m_validator.CanUpdate(m_inheritFlags, value))
					m_inheritFlags = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether comparison with mask literals is case sensitive.
		/// </summary>
		[C1Description("MaskInfo.CaseSensitive", "True if comparison with mask literals is case-sensitive; otherwise, False.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool CaseSensitive {
			// Same inherit pattern as EmptyAsNull and ErrorMessage: the host value while the flag
			// is set, the local field otherwise.
			get {
				if ((m_inheritFlags & MaskInfoInheritFlags.CaseSensitive) != 0)
					return m_host.GetCaseSensitive();
				return m_caseSensitive;
			}
			set {
				m_caseSensitive = value;
				m_inheritFlags &= ~MaskInfoInheritFlags.CaseSensitive;
			}
		}

		/// <summary>
		/// Returns True if the CaseSensitive property should be serialized.
		/// </summary>
		protected bool ShouldSerializeCaseSensitive() {
			// Serialized only when not inherited and different from the host's value, so a local
			// value equal to the host's is dropped.
			return (m_inheritFlags & MaskInfoInheritFlags.CaseSensitive) == 0 && m_caseSensitive != m_host.GetCaseSensitive();
		}

		/// <summary>
		/// Restores the value of the CaseSensitive property to the inherited value.
		/// </summary>
		protected void ResetCaseSensitive() {
			m_caseSensitive = m_host.GetCaseSensitive();
			m_inheritFlags |= MaskInfoInheritFlags.CaseSensitive;
		}

		/// <summary>
		/// If True, text copied to the clipboard includes literals.
		/// </summary>
		[C1Description("MaskInfo.CopyWithLiterals", "If True, text copied to the clipboard includes literals.")]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		public bool CopyWithLiterals {
			get { return m_copyWithLiterals; }
			set { m_copyWithLiterals = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the host control has to convert
		/// empty strings to DbNull objects.	
		/// </summary>
		[C1Description("MaskInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull).")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool EmptyAsNull {
			get {
				if ((m_inheritFlags & MaskInfoInheritFlags.EmptyAsNull) != 0)
					return m_host.GetEmptyAsNull();
				return m_emptyAsNull;
			}
			set {
				m_emptyAsNull = value;
				m_inheritFlags &= ~MaskInfoInheritFlags.EmptyAsNull;
			}
		}

		/// <summary>
		/// Returns True if the EmptyAsNull property should be serialized.
		/// </summary>
		protected bool ShouldSerializeEmptyAsNull() {
			return (m_inheritFlags & MaskInfoInheritFlags.EmptyAsNull) == 0 && m_emptyAsNull != m_host.GetEmptyAsNull();
		}

		/// <summary>
		/// Restores the value of the EmptyAsNull property to the inherited value.
		/// </summary>
		protected void ResetEmptyAsNull() {
			m_emptyAsNull = m_host.GetEmptyAsNull();
			m_inheritFlags |= MaskInfoInheritFlags.EmptyAsNull;
		}

		/// <summary>
		/// Gets or sets the error message shown in the standard message box.
		/// </summary>
		[C1Description("MaskInfo.ErrorMessage", "Error message shown in the standard message box and/or if an exception occurs.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessage {
			get {
				if ((m_inheritFlags & MaskInfoInheritFlags.ErrorMessage) != 0)
					return m_host.GetErrorMessage();
				return m_errorMessage;
			}
			set {
				// Null is stored as an empty string, which BadContentError treats as a request for
				// the default message.
				m_errorMessage = value != null ? value : "";
				m_inheritFlags &= ~MaskInfoInheritFlags.ErrorMessage;
			}
		}

		/// <summary>
		/// Returns True if the ErrorMessage property should be serialized.
		/// </summary>
		protected bool ShouldSerializeErrorMessage() {
			return (m_inheritFlags & MaskInfoInheritFlags.ErrorMessage) == 0 && !StringHelper.IsNullOrEmpty(m_errorMessage);
		}

		/// <summary>
		/// Restores the value of the ErrorMessage property to the inherited value.
		/// </summary>
		protected void ResetErrorMessage() {
			m_errorMessage = "";
			m_inheritFlags |= MaskInfoInheritFlags.ErrorMessage;
		}

		/// <summary>
		/// If True, focus automatically moves to the next control when the mask is filled.
		/// </summary>
		[C1Description("MaskInfo.AutoTabWhenFilled", "If True, focus automatically moves to the next control when the mask is filled.")]
		[System.ComponentModel.DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool AutoTabWhenFilled {
			get { return m_autoTabWhenFilled; }
			set { m_autoTabWhenFilled = value; }
		}

		/// <summary>
		/// Character displayed in empty positions of the mask.
		/// </summary>
		[C1Description("MaskInfo.PromptChar", "Character displayed on empty mask positions in edit mode.")]
		[System.ComponentModel.DefaultValue('_')]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public char PromptChar {
			get { return m_promptChar; }
			set {
				// Characters below space, i.e. control characters, are rejected as prompts.
				if (value < ' ')
					throw new ArgumentException(GaldaZoStrings.errNonPrintablePromptChar);
				if (m_promptChar == value)
					return;
				// In masked, non-free-format mode the current text is parsed with the old prompt
				// as the blank marker before the prompt changes; otherwise the old prompts would
				// be read as typed characters.
				if (IsMaskedMode() && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry
					&& !m_contentInvalid) {
					try {
						// textContainsBlanks is true and the blank character is the old prompt, so
						// existing prompts become StoredEmptyChar in the content.
						string text = GetContent(m_host.GetText(), true, true, m_promptChar);
						m_promptChar = value;
						BackwriteProtected(GetDisplayText(text, false));
					}
					catch (Exception) {
						// If the current text cannot be parsed, only the prompt is changed and the
						// displayed text is left as it is.
						m_promptChar = value;
					}
				}
				else
					m_promptChar = value;
			}
		}

		/// <summary>
		/// If True (default), optional mask positions are automatically skipped until the first position allowing the typed character.
		/// </summary>
		[C1Description("MaskInfo.SkipOptional", "If True (default), optional mask positions are automatically skipped until the first position allowing the typed character.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool SkipOptional {
			get { return m_skipOptional; }
			set { m_skipOptional = value; }
		}

		/// <summary>
		/// If True, the stored text includes literals.
		/// </summary>
		[C1Description("MaskInfo.SaveLiterals", "If True (default), the stored text includes literals.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool SaveLiterals {
			get { return m_saveLiterals; }
			set {
				if (m_saveLiterals != value) {
					m_saveLiterals = value;
					// Stored text depends on this setting, so the host is asked to rewrite it when
					// masked and interpretable.
					if (IsMaskedMode() && !m_contentInvalid)
						m_host.BackwriteStoredText();
				}
			}
		}

		/// <summary>
		/// If True, the stored text includes blank positions as the value of property StoredEmptyChar. 
		/// </summary>
		[C1Description("MaskInfo.SaveBlanks", "If True, the stored text includes blank positions as StoredEmptyChar.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool SaveBlanks {
			get { return m_saveBlanks; }
			set {
				if (m_saveBlanks != value) {
					m_saveBlanks = value;
					if (IsMaskedMode() && !m_contentInvalid)
						m_host.BackwriteStoredText();
				}
			}
		}

		/// <summary>
		/// Character stored in empty mask positions.
		/// </summary>
		[C1Description("MaskInfo.StoredEmptyChar", "Character stored in empty mask positions.")]
		[DefaultValue('_')]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public char StoredEmptyChar {
			get { return m_storedEmptyChar; }
			set {
				if (m_storedEmptyChar != value) {
					m_storedEmptyChar = value;
					// Blank positions are stored only with SaveBlanks, so only then does changing
					// this character alter the stored text.
					if (IsMaskedMode() && m_saveBlanks && !m_contentInvalid)
						m_host.BackwriteStoredText();
				}
			}
		}

		/// <summary>
		/// Indicates how mask literals are displayed.
		/// </summary>
		[C1Description("MaskInfo.ShowLiterals", "Literal display method.")]
		[DefaultValue(ShowLiteralsEnum.ShowAlways)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public ShowLiteralsEnum ShowLiterals {
			get { return m_showLiterals; }
			set {
				if (m_showLiterals == value)
					return;
				// A plain regexp mask has no positions to redisplay, so the value is just stored.
				if (m_editMask != null && !m_contentInvalid && !IsRegexpMaskMode) {
					if (!m_suspended) {
						try {
							// The text is parsed under the old setting (blanks expected unless it
							// was FreeFormatEntry) and then redisplayed under the new one.
							string text = GetContent(m_host.GetText(), true, 
								m_showLiterals != ShowLiteralsEnum.FreeFormatEntry, m_promptChar);
							m_showLiterals = value;
							BackwriteProtected(GetDisplayText(text, false));
						}
						catch (Exception) {
							m_showLiterals = value;
						}
					}
					else {
						// While suspended the text is not touched; the host is only told that the
						// customization changed.
						m_showLiterals = value;
						m_host.OnCustomizationChanged();
						return;
					}
				}
				else
					m_showLiterals = value;
			}
		}

		/// <summary>
		/// Returns the literal display method in effect for the current mask.
		/// </summary>
		internal ShowLiteralsEnum GetEffectiveShowLiterals() {
			// A plain regexp mask forces free-format entry; classic masks and C1 regexp masks use
			// ShowLiterals.
			if (!IsRegexpActive || RegexpMaskType != RegexpMaskType.RegexpMask)
				return ShowLiterals;
			return ShowLiteralsEnum.FreeFormatEntry;
		}

		/// <summary>
		/// Gets the collection of user-defined mask characters.
		/// </summary>
		[C1Description("MaskInfo.CustomPlaceholders", "The collection of user-defined mask characters.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public PlaceholderCollection CustomPlaceholders {
			get { return m_customPlaceholders; }
		}

		/// <summary>
		/// Returns True if the CustomPlaceholders property should be serialized.
		/// </summary>
		protected bool ShouldSerializeCustomPlaceholders() {
			return m_customPlaceholders.Count > 0;
		}

		/// <summary>
		/// Restore the value of the CustomPlaceholders property to its default value.
		/// </summary>
		protected void ResetCustomPlaceholders() {
			m_customPlaceholders.Clear();
		}

		/// <summary>
		/// Gets the number of user-editable positions in the mask.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditablePositionCount {
			get { return m_positionCount; }
		}

		/// <summary>
		/// True if the current text could not be interpreted by the mask.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool SuspendProcessing {
			get { return m_contentInvalid; }
			set { m_contentInvalid = value; }
		}

		/// <summary>
		/// Gets or sets the formatted text displayed in the host control on input.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Content {
			get {
				string val = m_host.GetText();
				if (UsesMaskProcessing)
					try {
						// Blanks are expected only when not suspended and not free-format; a parse
						// failure marks the content invalid and the raw text is returned.
						return GetContent(val, true, !m_suspended && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, m_promptChar);
					}
					catch {
						m_contentInvalid = true;
					}
				return val;
			}
			set {
				if (IsMaskedMode()) {
					// The value is content, one character per editable position; GetDisplayText
					// pads a shorter value with blanks and throws on a longer one.
					BackwriteEffective(GetDisplayText(value, false));
					m_contentInvalid = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the formatted text (displayed in the host control on input) minus literals.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string EffectiveText {
			get {
				string val = m_host.GetText();
				if (UsesMaskProcessing)
					try {
						// Formatting with skipBlanks true drops prompt characters: content "12_4"
						// for mask "00-00" yields "12-4" under ShowAlways.
						return GetDisplayText(GetContent(val, true, !m_suspended && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, m_promptChar), true);
					}
					catch {
						m_contentInvalid = true;
					}
				return val;
			}
			set {
				if (IsMaskedMode()) {
					// The value is parsed as text with literals but without blanks, which routes
					// it through the backtracking matcher GetContent_10.
					BackwriteEffective(GetDisplayText(GetContent(value, true, false, '\0'), false));
					m_contentInvalid = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the content formatted for storing.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StoredContent {
			get {
				string val = m_host.GetText();
				if (UsesMaskProcessing)
					try {
						// Reads the display as content, then shapes it with SaveLiterals and
						// SaveBlanks.
						return GetStoredText(GetContent(val, true, !m_suspended && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, m_promptChar));
					}
					catch {
						m_contentInvalid = true;
					}
				return val;
			}
			set {
				if (IsMaskedMode()) {
					// The incoming value is parsed with the same SaveLiterals, SaveBlanks and
					// StoredEmptyChar settings that GetStoredText writes with.
					BackwriteEffective(GetDisplayText(GetContent(value, m_saveLiterals, m_saveBlanks, m_storedEmptyChar), false));
					m_contentInvalid = false;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the end of all user entries should be trimmed of spaces.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool TrimEnd {
			get { return m_trimEnd; }
			set { m_trimEnd = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether mask related code should replace each mask prompt character with a space.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ReplacePromptWithSpace {
			get { return m_replacePromptWithSpace; }
			set { m_replacePromptWithSpace = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether formatted text passed to the mask must include literals.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool LiteralsRequired {
			get { return m_literalsRequired; }
			set { m_literalsRequired = value; }
		}

		/// <summary>
		/// Gets a value indicating whether masked processing is suspended.
		/// </summary>
		internal bool IsSuspended {
			get { return m_suspended; }
		}

		/// <summary>
		/// Gets the formatted text as it would be displayed in the host control.
		/// </summary>
		/// <param name="storedContent">Content to format</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FormatStoredContent(string storedContent) {
			if (UsesMaskProcessing) {
				// Leading spaces in the mask are added to the stored content, one per leading
				// space of the mask.
				if (!IsRegexpActive && m_editMask.TrimStart() != m_editMask && !StringHelper.IsNullOrEmpty(storedContent))
					for (int i = 0; i < m_length && m_editMask[i] == ' '; i++)
						storedContent = " " + storedContent;
				// While suspended, blanks are left out of the result instead of being shown as
				// prompts.
				return GetDisplayText(GetContent(storedContent, m_saveLiterals, m_saveBlanks, m_storedEmptyChar), m_suspended);
			}
			return storedContent;
		}

		/// <summary>
		/// Indicates if the EditMask specifies masked input state.
		/// This property is for use in custom edit control descendants to check the EditMask.
		/// </summary>
		public bool IsMaskedMode() {
			// A mask alone is not enough: the host must also have lifted suspension through
			// SetSuspended(false).
			return HasMask && !m_suspended;
		}

		/// <summary>
		/// Returns True if EditMask or a regexp mask is set to a value.
		/// </summary>
		internal bool HasMask {
			get { return m_editMask != null || m_regexpActive; }
		}

		/// <summary>
		/// Returns True if the mask positions are processed one by one.
		/// </summary>
		internal bool UsesMaskProcessing {
			// && binds tighter than ||, so this is true for a classic mask or for an active regexp
			// of type C1RegexpEditMask, not for a plain regexp.
			get { return m_editMask != null || m_regexpActive && RegexpMaskType == RegexpMaskType.C1RegexpEditMask; }
		}

		/// <summary>
		/// Resets all MaskInfo properties to their default values.
		/// </summary>
		public void Reset() {
			// Goes through the Inherit setter so the validator still applies; EditMask and the
			// current text are not changed here.
			Inherit = MaskInfoInheritFlags.All;
			m_autoTabWhenFilled = false;
			m_promptChar = '_';
			m_skipOptional = true;
			m_saveLiterals = true;
			m_saveBlanks = false;
			m_copyWithLiterals = true;
			m_storedEmptyChar = '_';
			m_showLiterals = ShowLiteralsEnum.ShowAlways;
			m_errorMessage = "";
			m_customPlaceholders.Clear();
			m_regexpEditMask = "";
			m_regexpActive = false;
			m_regexpMaskType = RegexpMaskType.RegexpMask;
		}

		/// <summary>
		/// Resets the input text to the empty content.
		/// </summary>
		public void ResetContent() {
			if (!IsMaskedMode())
				return;
			// Each literal mode has its own empty form, shown here for mask "(000)".
			switch (GetEffectiveShowLiterals()) {
				case ShowLiteralsEnum.FreeFormatEntry:
				case ShowLiteralsEnum.WhenNextStarted:
					BackwriteEffective("");
					break;
				// ShowAlways writes the full template, e.g. "(___)", and selects the first
				// editable position.
				case ShowLiteralsEnum.ShowAlways:
					string text = GetDisplayText("", false);
					BackwriteEffective(text);
					if (m_positionCount > 0)
						m_host.MaskedEditBeforeFirstEffective(m_maskEffectiveIndex[0], 1);
					break;
				// WhenPrevFilled writes only the literals before the first editable position, "(",
				// and puts the caret after them; with no editable position the whole mask is
				// written.
				case ShowLiteralsEnum.WhenPrevFilled:
					int firstEnabled = m_length;
					if (m_positionCount > 0)
						firstEnabled = m_maskEffectiveIndex[0];
					if (firstEnabled > 0) {
						BackwriteEffective(new string(m_maskChars, 0, firstEnabled));
						m_host.MaskedEditBeforeFirstEffective(firstEnabled, 0);
					}
					else
						BackwriteEffective("");
					break;
			}
			m_contentInvalid = false;
		}

		/// <summary>
		/// Gets a value indicating formatted text formatted as it would
		/// be displayed in the host control.
		/// </summary>
		/// <param name="content">Text to format</param>
		/// <param name="skipBlanks">If True saved blanks are removed</param>
		/// <returns>Text formatted as it would be displayed in the host control</returns>
		public string GetDisplayText(string content, bool skipBlanks) {
			if (!UsesMaskProcessing)
				return content;
			// With no editable positions the display is the literal text of the mask whatever the
			// content.
			if (m_positionCount == 0)
				return new string(m_maskChars, 0, m_length);
			content = EnsureMaskedContent(content);
			StringBuilder result = new StringBuilder(m_length);
			// 2 writes the full template, 1 (WhenPrevFilled) stops after the last filled position
			// plus the literals that follow it, 0 (WhenNextStarted, or free format without
			// SaveBlanks) stops right after the last filled position.
			int maskingType = 0;
			switch (GetEffectiveShowLiterals()) {
				case ShowLiteralsEnum.ShowAlways:
					maskingType = 2;
					break;
				// Free format never shows prompts; with SaveBlanks the literals are still written
				// in full.
				case ShowLiteralsEnum.FreeFormatEntry:
					skipBlanks = true;
					if (m_saveBlanks)
						maskingType = 2;
					break;
				case ShowLiteralsEnum.WhenPrevFilled:
					maskingType = 1;
					break;
			}
			if (maskingType == 2) {
				int j = 0;
				for (int i = 0; i < m_length; i++)
					if (m_maskIsLiteral[i])
						result.Append(m_maskChars[i]);
					else {
						// StoredEmptyChar marks a blank in content; it becomes the prompt, or
						// nothing when skipping blanks.
						if (content[j] != m_storedEmptyChar)
							result.Append(content[j]);
						else if (!skipBlanks)
							result.Append(m_promptChar);
						j++;
					}
			}
			else {
				// Finds the count of content positions up to the last non-blank one; for mask
				// "00-00" and content "12__" this gives 2.
				int firstUnenabled;
				for (firstUnenabled = m_positionCount - 1; firstUnenabled >= 0 && content[firstUnenabled] == m_storedEmptyChar; firstUnenabled--)
					;
				// Continuing that example, the loop writes "12" and ends at mask position 2, the
				// literal '-'.
				firstUnenabled++;
				int i = 0;
				int j = 0;
				while (j < firstUnenabled) {
					if (m_maskIsLiteral[i])
						result.Append(m_maskChars[i]);
					else {
						if (content[j] != m_storedEmptyChar)
							result.Append(content[j]);
						else if (!skipBlanks)
							result.Append(m_promptChar);
						j++;
					}
					i++;
				}
				// When every position up to the last is filled, the remaining literals are
				// appended; otherwise WhenPrevFilled appends the literals right after, giving
				// "12-", while WhenNextStarted stops at "12".
				if (firstUnenabled == m_positionCount)
					result.Append(m_maskChars, i, m_length - i);
				else if (maskingType == 1)
					while (m_maskIsLiteral[i])
						result.Append(m_maskChars[i++]);
			}
			return result.ToString();
		}

		/// <summary>
		/// Gets a value indicating content formatted as it would be stored.
		/// </summary>
		/// <param name="content">Text to format</param>
		/// <returns>Content formatted as it would be stored</returns>
		public string GetStoredText(string content) {
			if (!UsesMaskProcessing)
				return content;
			// With no editable positions the stored text is the literal mask text or empty,
			// depending on SaveLiterals.
			if (m_positionCount == 0)
				return m_saveLiterals ? new string(m_maskChars, 0, m_length) : "";
			content = EnsureMaskedContent(content);
			// Without literals the content is stored as is when blanks are kept, otherwise with
			// the blanks removed: "12_4" becomes "124".
			if (!m_saveLiterals) {
				if (m_saveBlanks)
					return content;
				StringBuilder s = new StringBuilder(content.Length);
				for (int i = 0; i < content.Length; i++)
					if (content[i] != m_storedEmptyChar)
						s.Append(content[i]);
				return s.ToString();
			}
			int maskLength = m_length;
			StringBuilder result = new StringBuilder(m_length);
			int savePos = 0;
			for (int i = 0; i < maskLength; i++)
				if (m_maskIsLiteral[i])
					result.Append(m_maskChars[i]);
				else {
					// With literals, "12_4" for mask "00-00" becomes "12-4", or "12-_4" with
					// SaveBlanks.
					if (m_saveBlanks || content[savePos] != m_storedEmptyChar)
						result.Append(content[savePos]);
					savePos++;
				}
			string s2 = result.ToString();
			// A result that is only the culture's number decimal separator counts as empty, e.g.
			// an all-blank "99.99" where both separators are ".".
			NumberFormatInfo nfi = m_host.GetCulture().NumberFormat;
			if (s2 == nfi.NumberDecimalSeparator)
				s2 = "";
			return s2;
		}

		/// <summary>
		/// Returns the internal or stored format for the given parameters.
		/// </summary>
		public string GetContent(string text, bool textContainsLiterals, bool textContainsBlanks, char blankCharacter) {
			if (!UsesMaskProcessing)
				return text;
			// No editable positions means the content is always empty.
			if (m_positionCount == 0)
				return "";
			int length = 0;
			if (text != null)
				length = text.Length;
			// Empty or null text becomes all blanks, e.g. "____" for four positions.
			if (length == 0)
				return new string(m_storedEmptyChar, m_positionCount);
			// The two flags pick a parser: with literals and blanks, positions align one to one;
			// literals only needs the backtracking matcher; blanks only maps to editable positions
			// in order; neither uses greedy fill with shifting.
			if (textContainsLiterals)
				if (textContainsBlanks) // (3)
					return GetContent_11(text, length, blankCharacter);
				else // (1)
					return GetContent_10(text, length);
			else if (textContainsBlanks) // (4)
				return GetContent_01(text, length, blankCharacter);
			// (2)
			return GetContent_00(text, length);
		}

		#endregion Properties

		#region Validation and Matching

		/// <summary>
		/// Evaluates validity of typed text.
		/// </summary>
		public bool IsValid() {
			// Unmasked text is always valid; an uninterpretable text never is.
			if (!IsMaskedMode())
				return true;
			if (m_contentInvalid)
				return false;
			string inputText = m_host.GetText();
			string newUnformattedText = null;
			if (UsesMaskProcessing) {
				try {
					// Blanks are expected except in free format, where they are not shown.
					newUnformattedText = GetContent(inputText, true, GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, m_promptChar);
				}
				catch (Exception) {
					return false;
				}
				// A non-null result means all mandatory positions are filled; the normalized
				// content is then written back, which can right-align runs of '!' positions.
				newUnformattedText = ValidateContent(newUnformattedText);
				if (newUnformattedText != null) {
					BackwriteEffective(GetDisplayText(newUnformattedText, false));
					return true;
				}
			}
			else {
				try {
					// Empty text passes in regexp mode.
					if (inputText == "")
						return true;
					Match m = compiledRegex.Match(inputText);
					// The first match must cover the whole input: with pattern "[0-9]+", "12a"
					// matches only "12" and is rejected.
					if (m.Success && m.Value == inputText) {
						BackwriteEffective(inputText);
						return true;
					}
				}
				catch (ArgumentException) {
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns True if optional positions may be skipped.
		/// </summary>
		internal bool CanSkipOptional {
			get { return SkipOptional || IsRegexpActive; }
		}

		/// <summary>
		/// Returns True if a regexp mask is active.
		/// </summary>
		internal bool IsRegexpActive {
			get { return m_regexpActive; }
		}

		/// <summary>
		/// Returns True if no regexp mask is active.
		/// </summary>
		internal bool IsNotRegexp {
			get { return !IsRegexpActive; }
		}

		#endregion Validation and Matching

		#region Formatting

		private string EnsureMaskedContent(string rawContent) {
			// Pads short content with blanks to exactly m_positionCount: "12" becomes "12__" for
			// four positions; longer content throws.
			if (rawContent == null)
				return new string(m_storedEmptyChar, m_positionCount);
			int length = rawContent.Length;
			if (length < m_positionCount)
				return rawContent + new string(m_storedEmptyChar, m_positionCount - length);
			if (length > m_positionCount)
				throw new System.ApplicationException(string.Format(
					CultureInfo.CurrentCulture, 
					GaldaZoStrings.errLongContentError, rawContent, m_editMask));
			return rawContent;
		}

		internal void SetSuspended(bool suspended) {
			m_suspended = suspended;
		}

		internal void RefreshEditMask() {
			// Re-runs the setter with the current mask so culture separators and custom
			// placeholders are re-read and the current text is carried over.
			if (!m_initializing)
				EditMask = m_editMask;
		}

		/// <summary>
		/// Removes literals from complete content as it is typed.
		/// </summary>
		internal string StripLiterals(string unformattedText) {
			if (!UsesMaskProcessing)
				return unformattedText;
			if (m_positionCount == 0)
				return "";
			// StoredEmptyChar is passed as the blank marker, so existing blanks are recognized and
			// then dropped below, leaving only entered characters.
			unformattedText = GetContent(unformattedText, true, GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, m_storedEmptyChar);
			unformattedText = EnsureMaskedContent(unformattedText);
			StringBuilder result = new StringBuilder(unformattedText.Length);
			for (int i = 0; i < unformattedText.Length; i++)
				if (unformattedText[i] != m_storedEmptyChar)
					result.Append(unformattedText[i]);
			return result.ToString();
		}

		#region GetContent

		/// <summary>
		/// Text and mask align one to one, so characters at literal positions are skipped
		/// unchecked. Mask "00-00" with text "1_-3" and blank '_' gives "1_3_"; the last position
		/// is padded.
		/// </summary>
		private string GetContent_11(string text, int length, char blankCharacter) {
			if (length > m_length) {
				BadContentError(text);
			}
			char[] result = new char[m_positionCount];
			int resultPos = 0;
			for (int pos = 0; pos < length; pos++)
				if (!m_maskIsLiteral[pos]) {
					char c = text[pos];
					// The blank character maps to StoredEmptyChar; any other character must fit
					// its placeholder after case conversion or the text is rejected.
					if (c == blankCharacter) {
						result[resultPos] = m_storedEmptyChar;
					}
					else {
						c = ApplyChangeCaseTo(c, m_maskLookupMode[pos]);
						if (!FitsTheMask(c, m_maskLookupIndex[pos]))
							BadContentError(text);
						result[resultPos] = c;
					}
					resultPos++;
				}
			// Positions beyond the end of the text are blank.
			for (; resultPos < m_positionCount; resultPos++)
				result[resultPos] = m_storedEmptyChar;
			return new string(result);
		}

		/// <summary>
		/// Backtracking search assigning each text character (a row) to a mask position: a row may
		/// skip optional positions but stops at the first mandatory position or literal. Mask
		/// "99-00" with text "5-12": '5' can go to 0 or 1 and takes 0, '-' skips 1 and matches the
		/// literal, '1' and '2' fill 3 and 4, giving "5_12".
		/// </summary>
		private string GetContent_10(string text, int length) {
			if (length > m_length)
				BadContentError(text);

			// candidates memoizes whether a row's character fits each mask position; that depends
			// only on the character and position, so the memo stays valid across backtracking.
			int[][] candidates = new int[length][];
			// details[row] lists the positions that fit, in the order they are tried;
			// validCountInRow holds how many there are.
			int[][] details = new int[length][];
			int[] validCountInRow = new int[length];
			// lastFilledIndex is the option currently chosen for each row, -1 meaning the row's
			// options have not been computed.
			int[] lastFilledIndex = new int[length];
			// Holds the mask position chosen for each row; the next row searches from just after
			// it.
			int[] filledCountUntilRow = new int[length];
			for (int i = 0; i < length; i++) {
				candidates[i] = new int[m_length];
				details[i] = new int[m_length];
				lastFilledIndex[i] = -1;
			}
			string textUpper = null;
			// Literal comparison falls back to the culture upper-case forms unless CaseSensitive.
			bool caseInsensitiveLiteralComparison = !CaseSensitive;
			if (caseInsensitiveLiteralComparison)
				textUpper = m_currentTextInfo.ToUpper(text);
			int rowHead = 0;
			while (true) {
				if (lastFilledIndex[rowHead] == -1) {
					char tryLetter = text[rowHead];
					validCountInRow[rowHead] = 0;
					// The scan starts just past the previous row's chosen position, so characters
					// keep their order in the mask.
					for (int maskPos = (rowHead > 0) ? filledCountUntilRow[rowHead - 1] + 1 : 0; maskPos < m_length; maskPos++) {
						int fits = candidates[rowHead][maskPos];
						if (fits == CANDIDATE_UNKNOWN) {
							if (!m_maskIsLiteral[maskPos])
								fits = FitsTheMask(ApplyChangeCaseTo(tryLetter, m_maskLookupMode[maskPos]), m_maskLookupIndex[maskPos]) ? CANDIDATE_FITS : CANDIDATE_UNFITS;
							else
								fits = tryLetter == m_maskChars[maskPos] || caseInsensitiveLiteralComparison && textUpper[rowHead] == m_maskOriginalChars[maskPos] ? CANDIDATE_FITS : CANDIDATE_UNFITS;
							candidates[rowHead][maskPos] = fits;
						}
						if (fits > 0)
							AddFittingCandidate(validCountInRow, details, rowHead, maskPos);

						// Literals are never optional, so the scan also stops at the first
						// literal, whether matched or not.
						if (!m_maskIsJoinOptional[maskPos])
							break;
					}
				}
				// Advances to the next option; on a fresh row this moves from -1 to the first
				// candidate.
				lastFilledIndex[rowHead]++;
				if (lastFilledIndex[rowHead] == validCountInRow[rowHead]) {
					// Row 0 out of options means no arrangement exists, and BadContentError
					// throws.
					if (rowHead == 0)
						BadContentError(text);
					// The row is reset so its candidates are recomputed when reached again from a
					// different start position.
					lastFilledIndex[rowHead] = -1;
					rowHead--;
				}
				else {
					filledCountUntilRow[rowHead] = details[rowHead][lastFilledIndex[rowHead]];
					rowHead++;
					// All rows placed; otherwise the loop continues with the next row.
					if (rowHead != length)
						continue;
					break;
				}
			}

			// fill the result with letters, where found, and with empty characters otherwise 
			int textPos = 0;
			// Mask positions are walked in order, and each row's chosen position receives its
			// character with the case change applied; editable positions that received none are
			// blank.
			int editPos = 0;
			char[] result = new char[m_positionCount];
			for (int maskPos = 0; maskPos < m_length; maskPos++) {
				if (textPos < length && filledCountUntilRow[textPos] == maskPos) {
					if (!m_maskIsLiteral[maskPos])
						result[editPos++] = ApplyChangeCaseTo(text[textPos], m_maskLookupMode[maskPos]);
					textPos++;
				}
				else if (!m_maskIsLiteral[maskPos])
					result[editPos++] = m_storedEmptyChar;
			}
			return new string(result);
		}

		/// <summary>
		/// Appends a fitting position to the row. When it and the previous mask position are both
		/// excluding placeholders and the previous one is already listed, it is inserted before it,
		/// so later positions in a '!' run are tried first: [3] becomes [4,3], then [5,4,3].
		/// </summary>
		private void AddFittingCandidate(int[] validCountInRow, int[][] candidates, int rowHead, int possibleMaskPos) {
			int currentCountInRow = validCountInRow[rowHead];
			validCountInRow[rowHead] = currentCountInRow + 1;
			if (currentCountInRow > 0 && !m_maskIsLiteral[possibleMaskPos] && m_maskIsExcluding[possibleMaskPos]) {
				int previousMaskPos = possibleMaskPos - 1;
				if (!m_maskIsLiteral[previousMaskPos] && m_maskIsExcluding[previousMaskPos]) {
					for (int rowIndex = currentCountInRow - 1; rowIndex >= 0; rowIndex--) {
						if (candidates[rowHead][rowIndex] == previousMaskPos) {
							for (int i = currentCountInRow; i > rowIndex; i--)
								candidates[rowHead][i] = candidates[rowHead][i - 1];
							currentCountInRow = rowIndex;
							break;
						}
					}
				}
			}
			candidates[rowHead][currentCountInRow] = possibleMaskPos;
		}

		/// <summary>
		/// Text has no literals but marks blanks, so each text character maps to the next editable
		/// position in order: mask "00-00" with "1_3" gives "1_3_".
		/// </summary>
		private string GetContent_01(string text, int length, char blankCharacter) {
			if (length > m_positionCount) {
				BadContentError(text);
			}
			char[] result = new char[m_positionCount];
			int posOrig = 0;
			int posMask = 0;
			while (posOrig < length) {
				if (!m_maskIsLiteral[posMask]) {
					char c = text[posOrig];
					if (c == blankCharacter) {
						result[posOrig] = m_storedEmptyChar;
					}
					else {
						c = ApplyChangeCaseTo(c, m_maskLookupMode[posMask]);
						if (!FitsTheMask(c, m_maskLookupIndex[posMask]))
							BadContentError(text);
						result[posOrig] = c;
					}
					posOrig++;
				}
				posMask++;
			}
			for (; posOrig < m_positionCount; posOrig++)
				result[posOrig] = m_storedEmptyChar;
			return new string(result);
		}

		/// <summary>
		/// Complete the content not containing literals with blanks in that positions
		/// where no character fits.
		/// </summary>
		/// <param name="text">text to complete</param>
		/// <param name="length">length of the text</param>
		private string GetContent_00(string text, int length) {
			// Greedy left-to-right fill: a character that does not fit leaves an optional position
			// blank, while a mandatory miss triggers a second chance on the next position,
			// shifting earlier characters right. Mask "a0L" with "5x": 'a' takes '5', '0' rejects
			// 'x', then '5' shifts to '0', giving "_5x".
			char[] result = new char[m_positionCount];
			char[] source = new char[m_positionCount];
			char[] result2 = new char[m_positionCount];
			char[] source2 = new char[m_positionCount];
			// Set after a mandatory position was left blank; the next position first tries to fill
			// it by shifting earlier characters.
			bool secondChanceUsed = false;
			int textPos = 0;
			for (int posEffective = 0; posEffective < m_positionCount; posEffective++) {
				if (textPos < length) {
					if (secondChanceUsed) {
						// The shift works on copies, so a failed attempt leaves result and source
						// unchanged; on success the buffers are swapped.
						Array.Copy(result, 0, result2, 0, posEffective);
						Array.Copy(source, 0, source2, 0, posEffective);
						// try to shift the previous characters into the mandatory position left empty
						if (!ShiftInValueFromLast(result2, source2, posEffective - 1)) {
							result[posEffective] = m_storedEmptyChar;
							source[posEffective] = m_storedEmptyChar;
							continue;
						}
						// The shifted copy becomes current and the old buffers become scratch for
						// the next attempt.
						char[] swap = result;
						result = result2;
						result2 = swap;
						swap = source;
						source = source2;
						source2 = swap;
						secondChanceUsed = false;
					}
					// try to input a character
					char fromText = ApplyChangeCaseTo(text[textPos], m_maskLookupMode[m_maskEffectiveIndex[posEffective]]);
					// source keeps the original text character next to its case-converted form, so
					// later shifts can re-convert it for another position's case mode.
					if (FitsTheMask(fromText, m_maskLookupIndex[m_maskEffectiveIndex[posEffective]])) {
						result[posEffective] = fromText;
						source[posEffective] = text[textPos];
						textPos++;
					}
					else {
						result[posEffective] = m_storedEmptyChar;
						source[posEffective] = m_storedEmptyChar;
						if (!m_maskIsJoinOptional[m_maskEffectiveIndex[posEffective]]) {
							// A mandatory miss at the first position cannot be repaired; the loop
							// ends and the leftover text causes an error.
							if (posEffective == 0)
								break;
							secondChanceUsed = true;
						}
					}
				}
				else {
					result[posEffective] = m_storedEmptyChar;
					source[posEffective] = m_storedEmptyChar;
				}
			}
			// Unplaced characters mean the text does not fit the mask.
			if (textPos < length)
				BadContentError(text);
			// Filled optional positions in '!' runs are moved right before returning.
			ShiftOptionalsRight(result, source);
			return new string(result);
		}

		/// <summary>
		/// Refills positions 0..filledPos from the right, moving each earlier typed character one
		/// step or more to the right so the mandatory position filledPos receives a character.
		/// Optional placements are recorded in filled/mask so a later dead end can undo the most
		/// recent one and retry.
		/// </summary>
		private bool ShiftInValueFromLast(char[] result, char[] source, int filledPos) {
			// The characters to move come from positions before filledPos, which was itself left
			// blank.
			int posOrig = filledPos - 1;
			int posMask = filledPos;
			int[] filled = new int[filledPos];
			int[] mask = new int[filledPos];
			int filledCount = 0;
			while (posMask >= 0) {
				// find previous value in original
				while (posOrig >= 0 && source[posOrig] == m_storedEmptyChar)
					posOrig--;
				// Out of characters: remaining optional positions become blank; a mandatory one
				// forces an undo of the last optional placement, or failure when none is left.
				if (posOrig < 0) {
					for (; posMask >= 0 && m_maskIsJoinOptional[m_maskEffectiveIndex[posMask]]; posMask--) {
						result[posMask] = m_storedEmptyChar;
						source[posMask] = m_storedEmptyChar;
					}
					if (posMask < 0)
						break;
					if (filledCount > 0) {
						filledCount--;
						posOrig = filled[filledCount];
						posMask = mask[filledCount];
						result[posMask] = m_storedEmptyChar;
						source[posMask] = m_storedEmptyChar;
						posMask--;
					}
					else
						return false;	// no chances to go back, abort
				}
				char c = ApplyChangeCaseTo(source[posOrig], m_maskLookupMode[m_maskEffectiveIndex[posMask]]);
				if (FitsTheMask(c, m_maskLookupIndex[m_maskEffectiveIndex[posMask]])) {
					result[posMask] = c;
					source[posMask] = source[posOrig];
					// Only optional placements are recorded, because they are the only choices
					// that can be revised.
					if (m_maskIsJoinOptional[m_maskEffectiveIndex[posMask]]) {
						filled[filledCount] = posOrig;
						mask[filledCount] = posMask;
						filledCount++;
					}
					posOrig--;
				}
				else if (m_maskIsJoinOptional[m_maskEffectiveIndex[posMask]])
					result[posMask] = m_storedEmptyChar;
				// try to undo, there is no chance for current config
				else if (filledCount > 0) {
					filledCount--;
					posOrig = filled[filledCount];
					posMask = mask[filledCount];
					result[posMask] = m_storedEmptyChar;
					source[posMask] = m_storedEmptyChar;
				}
				else
					return false;
				// Each step fills or skips one mask position, moving leftwards.
				posMask--;
			}
			return true;
		}

		/// <summary>
		/// Right-aligns filled optional characters in runs of adjacent '!' positions: for mask
		/// "!99" the content "5_" becomes "_5". A character moves to the farthest empty, excluding,
		/// mask-adjacent position that accepts it.
		/// </summary>
		private void ShiftOptionalsRight(char[] result, char[] source) {
			// Starts at the second-to-last position because the last one has nowhere to move to.
			for (int pos = m_positionCount - 2; pos >= 0; pos--) {
				if (result[pos] != m_storedEmptyChar && m_maskIsJoinOptional[m_maskEffectiveIndex[pos]] && m_maskIsExcluding[m_maskEffectiveIndex[pos]]) {
					int target = pos + 1;
					// Adjacency is checked on mask positions, so a literal between two
					// placeholders ends the run.
					for (; target < m_positionCount
						&& m_maskEffectiveIndex[target] - 1 == m_maskEffectiveIndex[target - 1]
						&& result[target] == m_storedEmptyChar
						&& m_maskIsExcluding[m_maskEffectiveIndex[target]]; target++) {
						if (!FitsTheMask(ApplyChangeCaseTo(source[pos], m_maskLookupMode[m_maskEffectiveIndex[target]]), m_maskLookupIndex[m_maskEffectiveIndex[target]]))
							break;
					}
					target--;
					if (target > pos) {
						result[target] = result[pos];
						result[pos] = m_storedEmptyChar;
					}
				}
			}
		}

		/// <summary>
		/// Checks that all mandatory positions are filled; returns null if not.
		/// </summary>
		internal string ValidateContent(string content) {
			// Returns null when any mandatory position is blank; otherwise returns the content
			// with each optional-started '!' run repacked by FitOptionalRun.
			char[] result = content.ToCharArray();
			for (int pos = 0; pos < m_positionCount; pos++) {
				if (!m_maskIsJoinOptional[m_maskEffectiveIndex[pos]]) {
					if (content[pos] == m_storedEmptyChar)
						return null;
				}
				else if (m_maskIsExcluding[m_maskEffectiveIndex[pos]]) {
					// Extends the run over mask-adjacent excluding positions, stopping at a
					// literal or a non-excluding placeholder.
					int last = pos + 1;
					for (; last < m_positionCount
						&& m_maskEffectiveIndex[last] - 1 == m_maskEffectiveIndex[last - 1]
						&& m_maskIsExcluding[m_maskEffectiveIndex[last]]; last++) {
					}
					last--;
					// Runs of one position need no repacking; longer runs are repacked, and the
					// loop then continues after the run.
					if (pos < last) {
						if (!FitOptionalRun(result, content, pos, last))
							return null;
						pos = last;
					}
				}
			}
			return new string(result);
		}

		/// <summary>
		/// Same right-to-left backtracking as ShiftInValueFromLast, limited to positions
		/// first..last and reading the characters from the content string; returns false when a
		/// mandatory position in the run cannot be filled.
		/// </summary>
		private bool FitOptionalRun(char[] result, string source, int first, int last) {
			int posOrig = last;
			int posMask = last;
			int[] filled = new int[last - first + 1];
			int[] mask = new int[last - first + 1];
			int filledCount = 0;
			while (posMask >= first) {
				while (posOrig >= first && source[posOrig] == m_storedEmptyChar)
					posOrig--;
				// No characters left in the run: trailing optional positions become blank, and a
				// mandatory one forces an undo of the last optional placement.
				if (posOrig < first) {
					for (; posMask >= first && m_maskIsJoinOptional[m_maskEffectiveIndex[posMask]]; posMask--)
						result[posMask] = m_storedEmptyChar;
					if (posMask < first)
						break;
					if (filledCount > 0) {
						filledCount--;
						posOrig = filled[filledCount];
						posMask = mask[filledCount];
						result[posMask] = m_storedEmptyChar;
						posMask--;
					}
					else
						return false;
				}
				char c = ApplyChangeCaseTo(source[posOrig], m_maskLookupMode[m_maskEffectiveIndex[posMask]]);
				if (FitsTheMask(c, m_maskLookupIndex[m_maskEffectiveIndex[posMask]])) {
					result[posMask] = c;
					if (m_maskIsJoinOptional[m_maskEffectiveIndex[posMask]]) {
						filled[filledCount] = posOrig;
						mask[filledCount] = posMask;
						filledCount++;
					}
					posOrig--;
				}
				else if (m_maskIsJoinOptional[m_maskEffectiveIndex[posMask]])
					result[posMask] = m_storedEmptyChar;
				else if (filledCount > 0) {
					filledCount--;
					posOrig = filled[filledCount];
					posMask = mask[filledCount];
					result[posMask] = m_storedEmptyChar;
				}
				else
					return false;
				posMask--;
			}
			return true;
		}

		#endregion GetContent

		#endregion Formatting

		#region Editing

		/// <summary>
		/// Scans mask positions up to the first editable one after the selection. Groups are runs
		/// of editable positions between literals. For mask "00-00" and caret at 1: previous 0,
		/// next 1, tab backward -1 (leave the control), and the tail loop sets tab forward to 3,
		/// the next group start.
		/// </summary>
		private void FillCursorParameters(int textLength) {
			m_selectionStart = m_host.GetSelectionStart();
			m_selectionLength = m_host.GetSelectionLength();
			m_selectedEditableCount = 0;
			m_prevEditablePosition = -1;
			m_firstSelectedPosition = -1;
			m_nextEditablePosition = -1;
			m_afterSelectionPosition = -1;
			m_tabBackwardPosition = -1;
			m_tabForwardPosition = -1;
			// groupStarting is true while between groups, so the next editable position starts a
			// new group.
			bool groupStarting = true;
			bool selectionReached = false;
			bool forwardFound = false;
			// previousGroupStart remembers the start of the group before the current one, which
			// becomes the Shift+Tab target.
			int previousGroupStart = -1;
			int groupStart = -1;
			int pos = 0;
			for (; pos < m_length; pos++) {
				if (!m_maskIsLiteral[pos]) {
					if (groupStarting) {
						groupStarting = false;
						groupStart = pos;
						// The first group starting strictly after the caret is the Tab target.
						if (pos > m_selectionStart && !forwardFound) {
							m_tabForwardPosition = pos;
							forwardFound = true;
						}
					}
					// Editable positions before the selection only update the previous position.
					if (pos < m_selectionStart) {
						m_prevEditablePosition = pos;
						continue;
					}
					// On reaching the selection, Shift+Tab targets the group before the one
					// containing the caret.
					if (!selectionReached) {
						m_tabBackwardPosition = previousGroupStart;
						selectionReached = true;
					}
					// Editable positions inside the selection are counted, and the first and
					// second of them recorded.
					if (pos < m_selectionStart + m_selectionLength) {
						if (m_firstSelectedPosition == -1)
							m_firstSelectedPosition = pos;
						else if (m_nextEditablePosition == -1)
							m_nextEditablePosition = pos;
						m_selectedEditableCount++;
						continue;
					}
					// With a bare caret at or before the start of the current group, Tab selects
					// that group's start rather than the next one.
					if (m_selectionLength == 0 && !forwardFound && m_selectionStart <= groupStart) {
						m_tabForwardPosition = groupStart;
						forwardFound = true;
					}
					// The loop stops at the first editable position past the selection.
					if (m_nextEditablePosition == -1)
						m_nextEditablePosition = pos;
					if (m_afterSelectionPosition == -1)
						m_afterSelectionPosition = pos;
					break;
				}
				// A literal ends the current group.
				if (!groupStarting) {
					groupStarting = true;
					previousGroupStart = groupStart;
				}
			}
			// No editable position at or after the caret: Shift+Tab goes to the start of the last
			// group when the caret is at the end or on a literal, otherwise to the group before
			// it.
			if (!selectionReached) {
				if (m_selectionStart >= m_length || m_maskIsLiteral[m_selectionStart])
					m_tabBackwardPosition = groupStart;
				else
					m_tabBackwardPosition = previousGroupStart;
			}
			// Tab target not yet found: continue scanning for the next group start that is not at
			// the caret.
			if (!forwardFound) {
				for (; pos < m_length; pos++) {
					if (m_maskIsLiteral[pos])
						groupStarting = true;
					else if (groupStarting) {
						if (pos != m_selectionStart) {
							m_tabForwardPosition = pos;
							return;
						}
						groupStarting = false;
					}
				}
			}
		}

		/// <summary>
		/// Handles only the navigation and deletion keys listed below in masked, non-free-format
		/// mode; other keys and modifier combinations (Shift only with Tab) fall through to the
		/// host.
		/// </summary>
		internal void HandleKeyDown(KeyEventArgs e) {
			if (!IsMaskedMode())
				return;

			// An uninterpretable text is replaced with the empty template before any key is
			// processed.
			if (m_contentInvalid) {
				ResetContent();
			}

			Keys key = e.KeyCode;

			#region hot keys

			// won't process complex cases
			if (GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry
				|| (e.Modifiers & (Keys.Control | Keys.Alt)) != 0
				|| ((e.Modifiers & Keys.Shift) == Keys.Shift && key != Keys.Tab)
				)
				return;

			switch (key) {
				case Keys.Back:
				case Keys.Tab:
				case Keys.Return:
				case Keys.Prior:
				case Keys.Next:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Delete:
					// All listed keys share the setup below; Home, End, Up, Down, PageUp and
					// PageDown return after it without e.Handled being set there.
					string text = m_host.GetText();
					int textLength = text.Length;
					if (textLength == 0) {
						// With an empty text, Tab and Shift+Tab move focus to another control.
						if (key == Keys.Tab) {
							if ((e.Modifiers & Keys.Shift) == 0)
								m_host.FocusNextPrevControl(true, true);
							else
								m_host.FocusNextPrevControl(false, true);
							e.Handled = true;
							return;
						}
						// Except in WhenNextStarted, an empty text is replaced by the empty
						// template and the caret moved to the start.
						if (GetEffectiveShowLiterals() != ShowLiteralsEnum.WhenNextStarted) {
							ResetContent();
							m_host.MaskedEditBeforeFirstEffective(0, 0);
							text = m_host.GetText();
							textLength = text.Length;
							e.Handled = true;
						}
					}

					// Process END key: fill the rest of the mask if the cursor is at the end
					if (key == Keys.End && textLength < m_length) {
						// In the tail modes, End with the caret at the end of the text pads the
						// rest of the mask with literals and prompts.
						if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted) {
							m_selectionStart = m_host.GetSelectionStart();
							if (m_selectionStart == textLength) {
								StringBuilder s = new StringBuilder(text, m_length);
								for (; textLength < m_length; textLength++)
									if (m_maskIsLiteral[textLength])
										s.Append(m_maskChars[textLength]);
									else
										s.Append(m_promptChar);
								BackwriteEffective(s.ToString());
							}
						}
					}

					if (key == Keys.Home || key == Keys.End || key == Keys.Up || key == Keys.Down || key == Keys.Prior || key == Keys.Next)
						return;

					// Cursor parameters are needed by Left, Right, Delete, Backspace and Tab.
					FillCursorParameters(textLength);
					if (key == Keys.Left || key == Keys.Right) {
						// Left selects the previous editable position, or moves to the start when
						// none exists.
						if (key == Keys.Left) {
							if (m_prevEditablePosition != -1)
								m_host.MaskedEditBeforeFirstEffective(m_prevEditablePosition, 1);
							else
								m_host.MaskedEditBeforeFirstEffective(0, 0);
						}
						else if (m_selectionStart < textLength) {
							// With a multi-character selection holding editable positions, Right
							// jumps past the selection; otherwise it selects the next editable
							// position.
							if (m_selectionLength > 1 && m_selectedEditableCount > 0) {
								if (m_afterSelectionPosition != -1)
									m_host.MaskedEditBeforeFirstEffective(m_afterSelectionPosition, 1);
								else
									m_host.MaskedEditBeforeFirstEffective(textLength, 0);
							}
							else if (m_nextEditablePosition != -1)
								m_host.MaskedEditBeforeFirstEffective(m_nextEditablePosition, 1);
							else
								m_host.MaskedEditBeforeFirstEffective(textLength, 0);
						}
						else if (textLength < m_length && (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted)) {
							// the cursor is at the end: append the next position
							StringBuilder s = new StringBuilder(text, m_length);
							// At the end of the text, WhenPrevFilled appends a prompt then the
							// literals after it, while WhenNextStarted appends the literals before
							// the prompt and the trailing literals only when they run to the end.
							if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled) {
								s.Append(m_promptChar);
								textLength++;
								while (textLength < m_length && m_maskIsLiteral[textLength])
									s.Append(m_maskChars[textLength++]);
							}
							else {
								while (textLength < m_length && m_maskIsLiteral[textLength])
									s.Append(m_maskChars[textLength++]);
								s.Append(m_promptChar);
								textLength++;
								if (textLength < m_length) {
									int i = textLength;
									for (; i < m_length && m_maskIsLiteral[i]; i++) {
									}
									if (i == m_length) {
										s.Append(m_maskChars, textLength, i - textLength);
										textLength = i;
									}
								}
							}
							BackwriteEffective(s.ToString());
							m_host.MaskedEditBeforeFirstEffective(textLength, 0);
						}
					}
					else if (key == Keys.Delete || key == Keys.Back) {
						// A fully selected text: Delete empties it, Backspace restores the empty
						// template.
						if (m_selectionLength == textLength) {
							if (key == Keys.Delete)
								BackwriteEffective("");
							else
								ResetContent();
						}
						else if (m_selectionStart + m_selectionLength == textLength
							&& (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled)
							&& (key == Keys.Delete && m_selectedEditableCount > 0
								|| key == Keys.Back && (m_selectionLength == 0 && m_prevEditablePosition != -1 || m_selectedEditableCount > 1))) {
							// A deletion reaching the end in the tail modes truncates the text
							// instead of writing prompts; WhenNextStarted also drops the literals
							// before the cut, WhenPrevFilled keeps those after it.
							int p = m_selectionStart;
							if (m_selectionLength == 0)
								p = m_prevEditablePosition;
							if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted) {
								for (p--; p >= 0 && m_maskIsLiteral[p]; p--)
									;
								p++;
							}
							else
								while (p < textLength && m_maskIsLiteral[p])
									p++;
							BackwriteEffective(text.Substring(0, p));
							m_host.MaskedEditBeforeFirstEffective(p, 0);
						}
						else if (m_selectedEditableCount > 1 ||
							key == Keys.Delete && m_selectedEditableCount == 1 && text[m_selectionStart] != m_promptChar) {
							// Several editable positions selected, or Delete on one filled
							// position: every selected editable position becomes a prompt and the
							// first is selected.
							char[] newText = text.ToCharArray();
							for (int i = m_firstSelectedPosition; i < m_selectionStart + m_selectionLength; i++)
								if (!m_maskIsLiteral[i])
									newText[i] = m_promptChar;
							BackwriteEffective(new string(newText));
							m_host.MaskedEditBeforeFirstEffective(m_firstSelectedPosition, 1);
						}
						else if (key == Keys.Back && m_prevEditablePosition != -1) {
							// Backspace blanks the editable position before the caret.
							char[] newText = text.ToCharArray();
							newText[m_prevEditablePosition] = m_promptChar;
							BackwriteEffective(new string(newText));
							m_host.MaskedEditBeforeFirstEffective(m_prevEditablePosition, 1);
						}
						else if (key == Keys.Delete && m_nextEditablePosition != -1) {
							// Delete with a bare caret blanks the next editable position.
							char[] newText = text.ToCharArray();
							newText[m_nextEditablePosition] = m_promptChar;
							BackwriteEffective(new string(newText));
							m_host.MaskedEditBeforeFirstEffective(m_nextEditablePosition, 1);
						}
					}
					else if (key == Keys.Tab) {
						if ((e.Modifiers & Keys.Shift) == 0) {
							// No group ahead but the caret is inside the mask: Tab goes to the end
							// instead of leaving the control.
							if (m_tabForwardPosition == -1 && m_selectionStart < m_length)
								m_tabForwardPosition = m_length;
							if (m_tabForwardPosition == -1) {
								m_host.FocusNextPrevControl(true, true);
							}
							else {
								// A target beyond the current text is reached by padding with
								// literals and prompts, so the caret can land there.
								if (m_tabForwardPosition > textLength) {
									StringBuilder s = new StringBuilder(text, m_length);
									for (; textLength < m_tabForwardPosition; textLength++) {
										if (m_maskIsLiteral[textLength])
											s.Append(m_maskChars[textLength]);
										else
											s.Append(m_promptChar);
									}
									BackwriteEffective(s.ToString());
								}
								// The position is selected when it holds a character, otherwise
								// the caret is placed there.
								m_host.MaskedEditBeforeFirstEffective(m_tabForwardPosition, (m_tabForwardPosition < textLength) ? 1 : 0);
							}
						}
						else if (m_tabBackwardPosition != -1)
							m_host.MaskedEditBeforeFirstEffective(m_tabBackwardPosition, 1);
						else
							m_host.FocusNextPrevControl(false, true);
					}
					// Every listed key that gets here is marked handled so the host does not
					// process it again.
					e.Handled = true;
					return;
			}

			#endregion hot keys
		}

		/// <summary>
		/// Shifts the characters typed before the given position to the right, into the positions up to lastPos.
		/// Returns True on success.
		/// </summary>
		private bool ShiftPreviousIntoMask(string text, int textLength, int position, StringBuilder s, int lastPos) {
			// Works on mask positions of the displayed text. groupStart becomes the start of the
			// excluding run ending at lastPos; literals are never excluding, so the run stops at
			// one.
			int groupStart = lastPos;
			for (; groupStart >= 0 && m_maskIsExcluding[groupStart]; groupStart--)
				;
			groupStart++;
			// Shifting needs the run to start before position; otherwise there is nothing to move
			// and false is returned.
			if (groupStart < position) {
				int textPos = position - 1;
				int maskPos = lastPos;
				// Records optional placements as (text position, mask position) pairs so a dead
				// end can undo the most recent one.
				int[] optionalPositions = new int[lastPos - groupStart];
				int[] mandatoryLocs = new int[lastPos - groupStart];
				int numberOfShiftedPositions = 0;
				// Fills mask positions from lastPos leftwards with earlier typed characters,
				// skipping prompts in the text.
				while (maskPos >= groupStart) {
					// find prev filled item
					while (textPos >= groupStart && text[textPos] == m_promptChar)
						textPos--;
					if (textPos < groupStart) {
						// no filled items, fill optional positions with prompts
						for (; maskPos >= groupStart && m_maskIsJoinOptional[maskPos]; maskPos--)
							s[maskPos] = m_promptChar;
						if (maskPos < groupStart)
							break;
						if (numberOfShiftedPositions > 0) {
							numberOfShiftedPositions--;
							textPos = optionalPositions[numberOfShiftedPositions];
							maskPos = mandatoryLocs[numberOfShiftedPositions];
							s[maskPos] = m_promptChar;
							maskPos--;
						}
						else
							return false;
					}
					// The character is re-converted for the target position's case mode before
					// testing.
					char c = ApplyChangeCaseTo(text[textPos], m_maskLookupMode[maskPos]);
					if (FitsTheMask(c, m_maskLookupIndex[maskPos])) {
						s[maskPos] = c;
						if (m_maskIsJoinOptional[maskPos]) {
							optionalPositions[numberOfShiftedPositions] = textPos;
							mandatoryLocs[numberOfShiftedPositions] = maskPos;
							numberOfShiftedPositions++;
						}
						textPos--;
					}
					else if (m_maskIsJoinOptional[maskPos]) {
						s[maskPos] = m_promptChar;
					}
					else if (numberOfShiftedPositions > 0) {
						// revert the last shifted item and go on
						numberOfShiftedPositions--;
						textPos = optionalPositions[numberOfShiftedPositions];
						maskPos = mandatoryLocs[numberOfShiftedPositions];
						s[maskPos] = m_promptChar;
					}
					else
						return false;
					// Each pass fills, blanks or undoes one mask position, moving leftwards.
					maskPos--;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Skips positions after the given one until the typed character fits; returns True on success.
		/// </summary>
		private bool TrySkipToFit(string text, int textLength, char typed, int position) {
			// Called when the typed character does not fit at position: it blanks positions
			// forward until the character fits a placeholder or matches a literal, shifting
			// earlier characters with ShiftPreviousIntoMask when a mandatory position was passed
			// over. Returns true when the character was placed and the text written back.
			StringBuilder s = new StringBuilder(text, m_length);
			// Tracks whether any mandatory position has been left blank; if so, shifting earlier
			// characters right must refill them before this attempt succeeds.
			bool mandatorySkipped = !m_maskIsJoinOptional[position];
			// s holds the display text, replacing positions inside it and appending beyond its
			// end.
			if (position < textLength)
				s[position] = m_promptChar;
			else
				s.Append(m_promptChar);
			bool done = false;
			int pos = position + 1;
			for (; pos < m_length; pos++) {
				// Reaching a literal: the typed character may match it, which ends the skip;
				// otherwise only whitespace literals may be passed over.
				if (m_maskIsLiteral[pos]) {
					if (mandatorySkipped && !ShiftPreviousIntoMask(text, textLength, position, s, pos - 1))
						return false;
					bool literalMatched = false;
					do {
						if (!literalMatched) {
							// A match compares the exact character first, then the culture
							// upper-case form unless CaseSensitive.
							if (typed == m_maskChars[pos] || !CaseSensitive && m_currentTextInfo.ToUpper(typed) == m_maskOriginalChars[pos])
								literalMatched = true;
							else if (!char.IsWhiteSpace(m_maskChars[pos]))
								break;
						}
						if (pos >= textLength)
							s.Append(m_maskChars[pos]);
						pos++;
					} while (pos < m_length && m_maskIsLiteral[pos]);
					// A non-whitespace literal that does not match stops the attempt without
					// writing anything.
					if (!literalMatched)
						return false;
					BackwriteEffective(s.ToString());
					textLength = s.Length;
					if (pos < textLength)
						m_host.MaskedEditBeforeFirstEffective(pos, 1);
					else
						m_host.MaskedEditBeforeFirstEffective(textLength, 0);
					done = true;
					break;
				}
				// The first placeholder accepting the typed character receives it, after the
				// mandatory gaps have been refilled by shifting.
				char c = ApplyChangeCaseTo(typed, m_maskLookupMode[pos]);
				if (FitsTheMask(c, m_maskLookupIndex[pos])) {
					if (!mandatorySkipped || ShiftPreviousIntoMask(text, textLength, position, s, pos - 1)) {
						if (pos < textLength)
							s[pos] = c;
						else
							s.Append(c);
						// Finds the next editable position to decide where the caret goes next.
						m_nextEditablePosition = -1;
						pos++;
						for (int i = pos; i < m_length; i++) {
							if (!m_maskIsLiteral[i]) {
								m_nextEditablePosition = i;
								break;
							}
						}
						// No editable position remains: the caret goes to the end, and any
						// trailing literals are appended.
						if (m_nextEditablePosition == -1) {
							m_selectionStart = m_length;
							m_selectionLength = 0;
							if (pos >= textLength)
								s.Append(m_maskChars, pos, m_length - pos);
						}
						else if (m_nextEditablePosition < textLength) {
							m_selectionStart = m_nextEditablePosition;
							m_selectionLength = 1;
						}
						else if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled) {
							// In WhenPrevFilled the literals up to the next editable position are
							// appended and the caret placed there.
							m_selectionStart = m_nextEditablePosition;
							m_selectionLength = 0;
							s.Append(m_maskChars, pos, m_nextEditablePosition - pos);
						}
						else if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted) {
							m_selectionStart = pos;
							m_selectionLength = 0;
						}
						BackwriteEffective(s.ToString());
						m_host.MaskedEditBeforeFirstEffective(m_selectionStart, m_selectionLength);
						done = true;
						break;
					}
				}
				// Passing over this position blanks it; a mandatory one makes a later shift
				// necessary.
				mandatorySkipped |= !m_maskIsJoinOptional[pos];
				if (pos < textLength)
					s[pos] = m_promptChar;
				else
					s.Append(m_promptChar);
			}
			// Auto-tab fires only when the placement consumed the last mask position; while
			// focused, the move waits until focus is given up.
			if (done && pos == m_length && m_autoTabWhenFilled) {
				if (!HasFocus)
					m_host.FocusNextPrevControl(true, false);
				else
					m_autoTabPending = true;
			}
			return done;
		}

		/// <summary>
		/// Handles printable characters in masked, non-free-format mode, overwriting the selected
		/// or next editable position, or appending in the tail modes.
		/// </summary>
		internal void HandleKeyPress(KeyPressEventArgs e) {
			if (!IsMaskedMode() || GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry)
				return;

			// Marked handled first so the host never inserts the character itself, even when it is
			// rejected below.
			e.Handled = true;

			// Control characters are swallowed without effect.
			if (e.KeyChar < ' ')
				return;

			string text = m_host.GetText();
			int textLength = text.Length;
			// Input is limited to the shorter of the mask length and the host's maximum length.
			int sourceLength = m_length > m_host.GetMaxLength() ? m_host.GetMaxLength() : m_length;
			FillCursorParameters(textLength);
			// Typing over a fully selected text starts from the empty template, with the first
			// editable position selected under ShowAlways.
			if (m_selectionStart == 0 && m_selectionLength == textLength) {
				// whole text selected: start from the empty content
				ResetContent();
				text = m_host.GetText();
				textLength = text.Length;
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.ShowAlways) {
					for (int i = 0; i < textLength; i++) {
						if (!m_maskIsLiteral[i]) {
							m_host.MaskedEditBeforeFirstEffective(i, 1);
							break;
						}
					}
				}
				FillCursorParameters(textLength);
			}
			// With a bare caret inside the text, or a full text, the next editable position is
			// selected so typing overwrites it.
			if (m_selectionLength == 0) {
				if (textLength == sourceLength || m_selectionStart < textLength) {
					if (m_nextEditablePosition != -1) {
						m_host.MaskedEditBeforeFirstEffective(m_nextEditablePosition, 1);
					}
					else {
						m_host.MaskedEditBeforeFirstEffective(textLength, 0);
						// A full text with no editable position after the caret accepts nothing
						// more.
						if (textLength == sourceLength)		// no reason to go on
							return;
					}
					FillCursorParameters(textLength);
				}
			}

			if (m_selectionLength > 0) {
				// A selection holding only literals just moves the caret to the next editable
				// position.
				if (m_selectedEditableCount == 0) {
					if (m_nextEditablePosition != -1) {
						m_host.MaskedEditBeforeFirstEffective(m_nextEditablePosition, 1);
						return;
					}
					m_host.MaskedEditBeforeFirstEffective(textLength, 0);
					return;
				}
				char c = ApplyChangeCaseTo(e.KeyChar, m_maskLookupMode[m_firstSelectedPosition]);
				// A character that does not fit the first selected position may be placed further
				// on by TrySkipToFit; the host's invalid-input event is raised in either case.
				if (!FitsTheMask(c, m_maskLookupIndex[m_firstSelectedPosition])) {
					if (m_skipOptional)
						TrySkipToFit(text, textLength, e.KeyChar, m_firstSelectedPosition);
					C1TextBox textBox = m_host as C1TextBox;
					if (textBox != null)
						textBox.OnInvalidInput(new EventArgs());
					return;
				}
				// The first selected position takes the character and the other selected editable
				// positions become prompts.
				char[] newText = text.ToCharArray();
				newText[m_firstSelectedPosition] = c;
				if (m_selectedEditableCount > 1) {
					for (int i = m_firstSelectedPosition + 1; i < m_selectionStart + m_selectionLength; i++)
						if (!m_maskIsLiteral[i])
							newText[i] = m_promptChar;
				}
				BackwriteEffective(new string(newText));
				if (m_nextEditablePosition != -1) {
					m_host.MaskedEditBeforeFirstEffective(m_nextEditablePosition, 1);
					return;
				}
				m_host.MaskedEditBeforeFirstEffective(textLength, 0);
				// A fill that reaches the length limit triggers the auto-tab logic.
				if (textLength == sourceLength && m_autoTabWhenFilled) {
					if (!HasFocus)
						m_host.FocusNextPrevControl(true, false);
					else
						m_autoTabPending = true;
				}
			}
			else if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted) {
				StringBuilder s = null;
				bool textReplaced = false;
				// WhenPrevFilled text ends just before an editable position, so the character goes
				// at textLength, followed by any literals after it.
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled) {
					char c = ApplyChangeCaseTo(e.KeyChar, m_maskLookupMode[textLength]);
					if (FitsTheMask(c, m_maskLookupIndex[textLength])) {
						// just input at the tail of the text
						s = new StringBuilder(text, m_length);
						s.Append(c);
						textLength++;
						for (; textLength < m_length && m_maskIsLiteral[textLength]; textLength++)
							s.Append(m_maskChars[textLength]);
						textReplaced = true;
					}
					else if (m_skipOptional)
						TrySkipToFit(text, textLength, e.KeyChar, textLength);
				}
				else {
					// WhenNextStarted text may end before literals, so they are appended first,
					// then the character; trailing literals are added only when they run to the
					// end of the mask.
					s = new StringBuilder(text, sourceLength);
					while (textLength < sourceLength && m_maskIsLiteral[textLength]) {
						s.Append(m_maskChars[textLength]);
						textLength++;
						textReplaced = true;
					}
					if (textLength < sourceLength) {
						char c = ApplyChangeCaseTo(e.KeyChar, m_maskLookupMode[textLength]);
						if (FitsTheMask(c, m_maskLookupIndex[textLength])) {
							// just input at the textLength position / and literals after that
							s.Append(c);
							textLength++;
							if (textLength < sourceLength) {
								int i = textLength;
								for (; i < sourceLength && m_maskIsLiteral[i]; i++) {
								}
								if (i == sourceLength) {
									s.Append(m_maskChars, textLength, i - textLength);	// add the trailing literals
									textLength = i;
								}
							}
							textReplaced = true;
						}
						else if (m_skipOptional) {
							// TrySkipToFit writes its own result, so on success the pending
							// literal append is discarded.
							if (TrySkipToFit(textReplaced ? s.ToString() : text, textLength, e.KeyChar, textLength))
								textReplaced = false;
						}
					}
				}
				if (textReplaced) {
					BackwriteEffective(s.ToString());
					m_host.MaskedEditBeforeFirstEffective(textLength, 0);
					if (textLength == sourceLength && m_autoTabWhenFilled) {
						if (!HasFocus)
							m_host.FocusNextPrevControl(true, false);
						else
							m_autoTabPending = true;
					}
				}
			}
		}

		/// <summary>
		/// Case conversion uses the culture TextInfo captured when the mask was built.
		/// </summary>
		private char ApplyChangeCaseTo(char c, int lookupMode) {
			switch (lookupMode) {
				case 1:
					return m_currentTextInfo.ToUpper(c);
				case 0:
					return c;
				default:
					return m_currentTextInfo.ToLower(c);
			}
		}

		private bool FitsTheMask(char c, int lookupID) {
			// In C1 regexp mode the lookup index addresses m_fields and only placeholder fields
			// can accept characters; an index past the end fits nothing.
			if (IsRegexpActive && RegexpMaskType == RegexpMaskType.C1RegexpEditMask) {
				if (m_fields.Length <= lookupID)
					return false;
				PlaceholderField placeholder = m_fields[lookupID] as PlaceholderField;
				return placeholder != null && placeholder.CharFilter.Matches(c);
			}

			// Negative indexes are built-in placeholders as laid out by the FIELD_ constants.
			if (lookupID < 0) {
				switch (lookupID) {
					case FIELD_HALF_WIDTH:
						return CharClassifier.IsHalfWidth(c);

					case FIELD_HALF_WIDTH_KATAKANA:
						return CharClassifier.IsHalfWidth(c) && CharClassifier.IsKatakana(c);

					case FIELD_FULL_WIDTH_DIGIT:
						return CharClassifier.IsFullWidth(c) && CharHelper.IsDigit(c);

					case FIELD_FULL_WIDTH_KATAKANA:
						return CharClassifier.IsFullWidth(c) && CharClassifier.IsKatakana(c);

					case FIELD_HIRAGANA:
						return CharClassifier.IsHiragana(c);

					case FIELD_FULL_WIDTH:
						return CharClassifier.IsFullWidth(c);

					case FIELD_HALF_WIDTH_BIG_KATAKANA:
						return CharClassifier.IsHalfWidth(c) && CharClassifier.IsKatakana(c) && CharHelper.IsBigKana(c);

					case FIELD_FULL_WIDTH_BIG_KATAKANA:
						return CharClassifier.IsFullWidth(c) && CharClassifier.IsKatakana(c) && CharHelper.IsBigKana(c);

					case FIELD_BIG_HIRAGANA:
						return CharClassifier.IsFullWidth(c) && CharClassifier.IsHiragana(c) && CharHelper.IsBigKana(c);

					case FIELD_SURROGATE:
						return CharClassifier.IsSurrogate(c);

					case FIELD_DIGIT:
					case FIELD_DIGIT_OPTIONAL: 
						return char.IsDigit(c);

					case FIELD_DIGIT_OR_SIGN:
						return char.IsDigit(c) || c == '+' || c == '-';

					case FIELD_LETTER:
					case FIELD_LETTER_OPTIONAL:
						return char.IsLetter(c);

					case FIELD_ALPHANUMERIC:
					case FIELD_ALPHANUMERIC_OPTIONAL:
						return char.IsLetterOrDigit(c);

					case FIELD_ANY:
					case FIELD_ANY_OPTIONAL:
						return true;

					default:
						return false;
				}
			}
			// Non-negative indexes address CustomPlaceholders.
			CustomPlaceholder cp = m_customPlaceholders[lookupID];
			// Excluding inverts membership: with LookupChars "abc", 'b' fits unless the
			// placeholder is excluding.
			if (cp.CaseSensitive)
				return cp.Excluding ^ (cp.LookupChars.IndexOf(c) != -1);
			// Without case sensitivity the lower-case form is looked up first and the upper-case
			// form second, so 'B' matches "abc".
			string s = cp.LookupChars;
			int pos = s.IndexOf(m_currentTextInfo.ToLower(c));
			if (pos == -1)
				pos = s.IndexOf(m_currentTextInfo.ToUpper(c));
			return cp.Excluding ^ (pos != -1);
		}

		/// <summary>
		/// Writes only when the text differs, so unchanged text causes no host update.
		/// </summary>
		private void BackwriteEffective(string text) {
			if (text != m_host.GetText()) {
				m_host.MaskedSet(text, true);
			}
		}

		/// <summary>
		/// Also skips unchanged text, but goes through SetMaskedText instead of MaskedSet.
		/// </summary>
		private void BackwriteProtected(string text) {
			if (text != m_host.GetText()) {
				m_host.SetMaskedText(text);
			}
		}

		/// <summary>
		/// Removes the selection in mask terms: a full selection or free format removes the
		/// characters, the tail modes truncate a selection reaching the end, and otherwise the
		/// selected editable positions become prompts.
		/// </summary>
		internal void DeleteSelection() {
			if (!IsMaskedMode())
				return;
			m_selectionLength = m_host.GetSelectionLength();
			if (m_selectionLength == 0)
				return;
			if (m_contentInvalid) {
				ResetContent();
				return;
			}
			string text = m_host.GetText();
			int textLength = text.Length;
			m_selectionStart = m_host.GetSelectionStart();
			// A full selection or free-format text is removed as plain characters.
			if (m_selectionLength == textLength || GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry) {
				BackwriteEffective(text.Remove(m_selectionStart, m_selectionLength));
				m_host.MaskedEditBeforeFirstEffective(m_selectionStart, 0);
				return;
			}
			FillCursorParameters(textLength);
			// In the tail modes a selection reaching the end with editable positions truncates the
			// text, as Delete does in HandleKeyDown.
			if (m_selectionStart + m_selectionLength == textLength && m_selectedEditableCount > 0) {
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled) {
					int p = m_selectionStart;
					if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted) {
						for (p--; p > 0 && m_maskIsLiteral[p]; p--)
							;
						p++;
					}
					else
						while (p < textLength && m_maskIsLiteral[p])
							p++;
					BackwriteEffective(text.Substring(0, p));
					m_host.MaskedEditBeforeFirstEffective(p, 0);
					return;
				}
			}
			// Otherwise selected editable positions become prompts, literals stay, and the first
			// selected editable position is selected.
			if (m_selectedEditableCount > 0) {
				char[] newText = text.ToCharArray();
				for (int i = m_firstSelectedPosition; i < m_selectionStart + m_selectionLength; i++) {
					if (!m_maskIsLiteral[i])
						newText[i] = m_promptChar;
				}
				BackwriteEffective(new string(newText));
				m_host.MaskedEditBeforeFirstEffective(m_firstSelectedPosition, 1);
			}
		}

		/// <summary>
		/// Copy runs before delete because DeleteSelection rewrites the text and the selection.
		/// </summary>
		internal void CutSelection() {
			CopySelection();
			DeleteSelection();
		}

		/// <summary>
		/// Copies the selected text to the clipboard.
		/// </summary>
		internal void CopySelection() {
			m_selectionLength = m_host.GetSelectionLength();
			if (m_selectionLength == 0)
				return;
			string text = m_host.GetText();
			// Unmasked, free-format or uninterpretable text is copied exactly as selected.
			if (!IsMaskedMode() || GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry || m_contentInvalid) {
				text = text.Substring(m_host.GetSelectionStart(), m_selectionLength);
			}
			else {
				// FillCursorParameters refreshes m_selectionStart, which the loop below reads.
				FillCursorParameters(text.Length);
				StringBuilder s = new StringBuilder(m_selectionLength);
				// With CopyWithLiterals, prompts are dropped but literals kept: a selected "12-_4"
				// copies as "12-4", or "124" without literals.
				bool forceLiterals = CopyWithLiterals;
				for (int i = m_selectionStart; i < m_selectionStart + m_selectionLength; i++) {
					if (forceLiterals) {
						if (m_maskIsLiteral[i] || text[i] != m_promptChar)
							s.Append(text[i]);
					}
					else if (!m_maskIsLiteral[i] && text[i] != m_promptChar)
						s.Append(text[i]);
				}
				text = s.ToString();
			}
			if (text.Length > 0) {
				try {
					Clipboard.SetDataObject(text, true);
				}
				catch (Exception) {
					// comes here if Clipboard is busy or throws ExternalException
				}
			}
		}

		/// <summary>
		/// Always throws, so callers can use it to abort parsing; an empty ErrorMessage falls back
		/// to the default text naming the content and the mask.
		/// </summary>
		private void BadContentError(string text) {
			string message = ErrorMessage;
			if (StringHelper.IsNullOrEmpty(message))
				message = string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errEditMaskError, text, m_editMask);
			throw new System.ApplicationException(message);
		}

		private void MaskInfo_PlaceholderCollectionChanged(object sender, EventArgs e) {
		}

		#endregion Editing

		#region RegExp

		/// <summary>
		/// Fills the regexp keyword dictionary.
		/// </summary>
		private static void InitPairs() {
			// Each key is a two-character escape keyword that RegExpCreate replaces with the
			// associated character-class body.
			s_pairs = new Dictionary<string, string>() {
						{ "\\A", "\\u0041-\\u005a" },			//英大文字
						{ "\\a", "\\u0061-\\u007a" },			//英小文字
						{ "\\D", "\\u0030-\\u0039" },			//半角数字
						{ "\\W", "\\u0030-\\u0039\\u0041-\\u005a\\u0061-\\u007a\\uff3f" },	//半角英数字
						{ "\\Ａ", "\\uff21-\\uff3a" },			//英大文字(ワイド)
						{ "\\ａ", "\\uff41-\\uff5a" },			//英小文字(ワイド)
						{ "\\Ｄ", "\\uff10-\\uff19" },
						{ "\\Ｗ", "\\uff10-\\uff19\\uff21-\\uff3a\\uff41-\\uff5a\\uff3f" },
						{ "\\K", "\\uff65-\\uff9f" },			//カナ
						{ "\\Ｋ", "\\u30a0-\\u30ff" },
						{ "\\H", "\\u0020-\\u005e\\u0060-\\u10ff\\u1200-\\u2e7f\\u2f00-\\u2fff" +
							"\\u3200-\\u32ff\\ua000-\\uabff\\ufb00-\\ufe2f\\ufe50-\\ufeff\\uff61-\\uffdf\\uffe8-\\uffff" },
						{ "\\Ｊ", "\\u30fc\\u3040-\\u309f" },
						{ "\\Ｚ", "\\u1100-\\u11ff\\u2e80-\\u2eff\\u3000-\\u31ff\\u3300-\\u9fff\\uac00-\\ufaff\\ufe30-\\ufe4f\\uff00-\\uff60\\uffe0-\\uffe7" },
						{ "\\N", "\\uff65-\\uff66\\uff70-\\uff9f" },
						{ "\\Ｎ", "\\u30a2\\u30a4\\u30a6\\u30a8\\u30aa-\\u30c2\\u30c4-\\u30e2\\u30e4\\u30e6\\u30e8-\\u30ed\\u30ef-\\u30f4\\u30f7-\\u30ff" },
						{ "\\Ｇ", "\\u3040\\u3042\\u3044\\u3046\\u3048\\u304a-\\u3062\\u3064-\\u3082\\u3084\\u3086\\u3088-\\u308d\\u308f-\\u3094\\u3097-\\u309f\\u30fc" },
						{ "\\Ｔ", "\\ud800-\\udfff" },	// Surrogate Pair
					};
		}

		/// <summary>
		/// Creates the regular expression from the mask.
		/// </summary>
		/// <param name="mask">The regular expression.</param>
		private void RegExpCreate(string mask) {
			// Translates the mask into a .NET pattern: keywords from s_pairs become character
			// classes, '.' is escaped, and square and curly brackets are counted so unbalanced
			// masks fail before compiling.
			try {
				m_regexpEditMask = mask;
				// An empty mask turns regexp processing off but counts as recognized.
				if (mask == "") {
					m_regexpActive = false;
					IsRegexpPatternRecognized = true;
					return;
				}

				string regString = "";
				int countSquare = 0;
				int countFigure = 0;

				int len = mask.Length;
				int i = 0;
				// Walks the mask one character at a time, or two when a keyword is consumed.
				while (i < len) {
					bool literal = false;
					if (mask[i] == '[') {
						// Brackets preceded by two backslashes are not counted toward balance; all
						// brackets are copied.
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\') {
							countSquare++;
						}
						regString += mask[i];
					}
					else if (mask[i] == ']') {
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\') {
							countSquare--;
						}
						regString += mask[i];
					}
					else if (mask[i] == '{') {
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\') {
							countFigure++;
						}
						regString += mask[i];
					}
					else if (mask[i] == '}') {
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\') {
							countFigure--;
						}
						regString += mask[i];
					}
					else if (mask[i] == '\\' && i + 1 < len) {
						// Keywords are checked against the two characters starting at the
						// backslash; a backslash not starting a keyword is copied and the next
						// character is handled on the next pass.
						foreach (KeyValuePair<string, string> p in s_pairs) {
							if (mask.Substring(i, 2) == p.Key) {
								// Outside brackets a keyword becomes a bracketed class; inside an
								// existing class only its range body is inserted, so "[\D]" stays
								// one class.
								if (countSquare == 0)
									regString += "[" + p.Value + "]";
								else
									regString += p.Value;
								literal = true;
								break;
							}
						}
						if (!literal)
							regString += mask[i];
					}
					else if (mask[i] == '.' && i >= 1 && mask[i - 1] != '\\') {
						// A '.' after a non-backslash is escaped so it matches a literal dot
						// instead of any character.
						regString += "\\.";
					}
					else
						regString += mask[i];

					if (literal)
						i += 2;
					else
						i++;

					// A closing bracket before its opening one fails at once instead of waiting
					// for the final count.
					if (countSquare < 0)
						throw new System.FormatException(string.Format(
							CultureInfo.CurrentCulture,
							GaldaZoStrings.errRegexpMaskSquareBracketsError, mask));
					if (countFigure < 0)
						throw new System.FormatException(string.Format(
							CultureInfo.CurrentCulture,
							GaldaZoStrings.errRegexpMaskFigureBracketsError, mask));
				}

				// Any bracket left open at the end also fails.
				if (countSquare != 0)
					throw new System.FormatException(string.Format(
						CultureInfo.CurrentCulture,
						GaldaZoStrings.errRegexpMaskSquareBracketsError, mask));
				if (countFigure != 0)
					throw new System.FormatException(string.Format(
						CultureInfo.CurrentCulture,
						GaldaZoStrings.errRegexpMaskFigureBracketsError, mask));
				
				compiledRegex = new Regex(regString, RegexOptions.Compiled);
				// Matching an empty string surfaces pattern errors here, inside the try, so they
				// mark the pattern unrecognized.
				compiledRegex.Match("");   // To generate exception if wrong.
				m_regexpActive = true;
				// Set through the property, which skips reformatting because the regexp mask mode
				// is now active.
				ShowLiterals = ShowLiteralsEnum.FreeFormatEntry;
				IsRegexpPatternRecognized = true;
			}
			catch {
				m_regexpActive = false;
				IsRegexpPatternRecognized = false;
			}
		}

		/// <summary>
		/// Returns True if a regular expression mask is active.
		/// </summary>
		internal bool IsRegexpMaskMode {
			// Only a plain regexp, not a C1RegexpEditMask, counts as regexp mask mode.
			get { return m_regexpActive && RegexpMaskType == RegexpMaskType.RegexpMask; }
		}

		#region Regexp properties

		/// <summary>
		/// Type of processing and validation of the mask in regular expression style.
		/// </summary>
		[C1Description("MaskInfo.RegexpMaskType", "Type of processing and valdation of the mask in regular expression style.")]
		[DefaultValue(RegexpMaskType.RegexpMask)]
		public RegexpMaskType RegexpMaskType
		{
			get { return m_regexpMaskType; }
			set
			{
				if (m_regexpMaskType != value)
				{
					m_regexpMaskType = value;
					// Switching type while a regexp is active rebuilds the stored mask with the
					// builder for the new type.
					if (m_regexpActive)
					{
						if (m_regexpMaskType == RegexpMaskType.RegexpMask)
						{
							RegExpCreate(m_regexpEditMask);
							return;
						}
						ApplyC1RegexpMask(m_regexpEditMask);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating edit mask in regexp style with custom keywords.
		/// </summary>
		[C1Description("MaskInfo.RegexpEditMask", "The edit mask in regexp style with custom keywords.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string RegexpEditMask
		{
			get { return m_regexpEditMask; }
			set
			{
				if (m_regexpEditMask != value)
				{
					// The current RegexpMaskType picks the builder; an unchanged value is ignored.
					if (RegexpMaskType == RegexpMaskType.C1RegexpEditMask)
						ApplyC1RegexpMask(value);
					else
						RegExpCreate(value);
				}
			}
		}

		#endregion Regexp properties

		#endregion RegExp
	}
	#endregion MaskInfo class
}
