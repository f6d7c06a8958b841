/*
 * Parses an edit mask into per-position arrays and uses them to convert between three forms of a
 * masked host control's text: the display text with literals and prompt characters, the content
 * string with one character per editable position, and the stored text shaped by SaveLiterals and
 * SaveBlanks. SetEditMask expands the mask with the host culture's separators, and the parse,
 * display, keystroke and clipboard routines all read the arrays it fills, so these must be rebuilt
 * when the mask or culture changes. OnKeyDown, OnKeyPress, Clear and Copy call CalcSels, which
 * leaves its selection analysis in shared fields that they then act on. Parse failures are thrown
 * as ApplicationException, mostly through Malformed, and the text properties catch them and set
 * TextErroneous. Several options read the host's value while their Inherit flag is set, and
 * BeginInit/EndInit defer parsing of the mask until initialization ends.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Text;
	using C1.Win.GaldaZo.Localization;
	using C1.Win.GaldaZo.Design;

	/// <summary>
	/// Management of support for ordinary string editing and input masks.
	/// </summary>
	/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo"]/*' />
	[TypeConverter(typeof(GenericInheritConverter))]
	public partial class MaskInfo : MarshalByRefObject, IDisposable, ISupportInitialize, 
		ICustomTypeDescriptor, IFlagsUpdateValidatorHost
	{
	// Private:

		private string qualifiedMask;
		/// <summary>
		/// When set, filling the last mask position moves focus to the next control; during an IME
		/// composition the move is deferred through doNextTab.
		/// </summary>
		private bool autoTab;
		/// <summary>
		/// Custom placeholders; a mask character found here gets its collection index as
		/// placeholder id, which IsTypeValid uses to fetch the entry again.
		/// </summary>
		private PlaceholderCollection custom;
		/// <summary>
		/// Selects whether stored text keeps blank positions; SetEditMask also uses it to carry the
		/// old value across a mask change as Content rather than EffectiveText.
		/// </summary>
		private bool saveBlanks;
		private ShowLiteralsEnum showLiteralsMode;
		private Control host;
		private bool emptyAsNull;
		/// <summary>
		/// Validator created for the Inherit property and returned for any property name by
		/// GetValidator; the Inherit setter assigns only when it reports that an update is needed.
		/// </summary>
		private IFlagsUpdateValidator newInheritValidator;
		private bool caseSensitiveMask;
		/// <summary>
		/// Set when the host text could not be parsed against the mask; while set, SetEditMask
		/// captures no old value and the key and clipboard handlers reset the content first.
		/// </summary>
		private bool textErroneous;
		/// <summary>
		/// The same object as host, viewed through IGaldaZoControl; culture, text, selection and
		/// focus moves all go through it.
		/// </summary>
		private IGaldaZoControl hostIconst;
		/// <summary>
		/// Culture TextInfo taken from the host by SetEditMask and used for every case conversion;
		/// it stays null until a non-empty mask has been parsed outside initialization.
		/// </summary>
		private TextInfo caseTable;
		/// <summary>
		/// Number of expanded mask positions, which is the length of the per-position arrays below;
		/// SetEditMask uses it first as the raw mask length and then as the write cursor.
		/// </summary>
		private int maskLen;
		/// <summary>
		/// Literal character per expanded position, with its culture upper-case form in
		/// upperLiteralChar for case-insensitive matching; meaningless at editable positions.
		/// </summary>
		private char[] literalChar;
		private char[] upperLiteralChar;
		/// <summary>
		/// True at literal positions; optional and followedByOptional are always false there, which
		/// is what makes literals stop the candidate scans.
		/// </summary>
		private bool[] isLiteralPosition;
		/// <summary>
		/// Placeholder id per editable position: negative for built-in placeholders, as listed by
		/// the Placeholder constants, and the collection index for custom ones.
		/// </summary>
		private int[] placeholderId;
		/// <summary>
		/// Marks editable positions parsed while the shift-optional keyword was active; adjacent
		/// marked positions form runs whose content is aligned to their right end.
		/// </summary>
		private bool[] followedByOptional;
		/// <summary>
		/// True for optional editable positions, which parsers may leave blank or skip: among
		/// built-in placeholders only C, a, ?, # and 9, plus custom placeholders flagged Optional.
		/// </summary>
		private bool[] optional;
		/// <summary>
		/// Case rule per position, one of TestU, TestL and TestNoShift, applied by AppliedCase
		/// before a character is validated.
		/// </summary>
		private int[] placeholderTest;
		/// <summary>
		/// Maps the n-th editable position to its mask index; content strings are indexed by n, so
		/// this aligns content with display text. Example: mask 99-99 gives 0, 1, 3, 4.
		/// </summary>
		private int[] editablePosIndex;
		/// <summary>
		/// Number of editable positions, which is also the length of every content string.
		/// </summary>
		private int editablePosCount;
		/// <summary>
		/// Mask held back while initialization is in progress; EndInit applies it through EditMask.
		/// </summary>
		private string theEditMask;
		/// <summary>
		/// True between BeginInit and EndInit; SetEditMask then only stores the mask, so it is
		/// parsed once, at EndInit.
		/// </summary>
		private bool bSaveEditMaskSuspended;
		private bool isStaticControl;
		/// <summary>
		/// The fields from here to newSelDot hold the selection analysis written by CalcSels and
		/// read right after by the key and clipboard handlers; TryShift, Clear and Copy also
		/// overwrite some of them.
		/// </summary>
		private int newSelStart;
		private int newSelLen;
		private int selWithinSize;
		private int newSelConfirmed;
		private int newSelMIN;
		private int newSelMax;
		private int newSelEndless;
		private int newSelPrevBlock;
		private int newSelDot;
		/// <summary>
		/// Counts as a masked mode on its own in AnyMaskedMode and forces SkipOptionalActual;
		/// SetEditMask and ResetAllFields clear it.
		/// </summary>
		private bool regexpMaskMode;
		/// <summary>
		/// promptChar fills empty editable positions in the display, storedEmptyChar marks them in
		/// content strings; GetContent and GetDisplayText convert one into the other.
		/// </summary>
		private char promptChar = '_';
		private char storedEmptyChar = '_';
		private bool skipOptional = true;
		private bool saveLiterals = true;
		/// <summary>
		/// Starts true, so the mask stays inactive until Suppress(false) is called; IsMaskedMode
		/// and the handlers check it.
		/// </summary>
		private bool suppressed = true;
		private MaskInfoInheritFlags inherit = MaskInfoInheritFlags.All;
		private string errorMessage = "";
		private bool copyWithLiterals = true;
		private string nonStandardMask = "";
		/// <summary>
		/// Built-in placeholder characters; a character's index minus the string length of 19 is
		/// its placeholder id, so 'H' at index 0 gives -19, '0' at index 10 gives -9 and 'C' at
		/// index 18 gives -1.
		/// </summary>
		private readonly string maskChars = "HK９ＫＪＺNＮＧＴ09#L?Aa&C";
		/// <summary>
		/// The placeholder characters plus the separator, case, shift, quote and escape keywords;
		/// handed to the custom placeholder collection at construction.
		/// </summary>
		private static readonly string knownChars = "HK９ＫＪＺNＮＧＴ09#L?Aa&C.,:/\\><~!^\"";

		/// <summary>
		/// Restores the defaults of the settable options and empties the custom placeholders; the
		/// mask, the parsed arrays, caseSensitiveMask and emptyAsNull are left as they are.
		/// </summary>
		private void ResetAllFields()
		{
			// Goes through the Inherit setter, so the validator decides; with All set,
			// CaseSensitive, EmptyAsNull and ErrorMessage read from the host again.
			this.Inherit = MaskInfoInheritFlags.All;
			this.autoTab = false;
			this.promptChar = '_';
			this.skipOptional = true;
			this.saveLiterals = true;
			this.saveBlanks = false;
			this.copyWithLiterals = true;
			this.storedEmptyChar = '_';
			this.showLiteralsMode = ShowLiteralsEnum.ShowAlways;
			this.errorMessage = "";
			this.custom.Clear();
			this.nonStandardMask = "";
			this.regexpMaskMode = false;
		}

		/// <summary>
		/// Parses a mask in two passes over the raw string: the first sizes the per-position
		/// arrays, the second fills them. Keywords and quotes take no position, an escape takes one
		/// (two for n), and each separator keyword expands to the host culture's separator string.
		/// The current value is read before and written back after, so reassigning the same mask
		/// re-expands separators for a changed culture without losing input. During initialization
		/// the mask is only stashed.
		/// </summary>
		private void SetEditMask(String newValue)
		{
			// Parsing a plain mask always leaves regular-expression mode.
			this.regexpMaskMode = false;
			// First, we try to save the old content
			String oldContent = null;
			// No old value is captured while the text is flagged erroneous, since reading it would
			// fail to parse.
			if (!this.textErroneous)
			{	// Save content even if only the locale has changed!
				try
				{
					// Content keeps blank positions and EffectiveText does not, matching the
					// property used to write the value back below; a parse failure just means
					// nothing is restored.
					oldContent = this.saveBlanks ? this.Content : this.EffectiveText;
				}
				catch (Exception)
				{ }
			}
			// Then we assign the new mask
			this.qualifiedMask = ((newValue != null) && (newValue.Length > 0)) ? newValue : null;
			// Reset first so that a null or stashed mask leaves no editable positions counted.
			this.editablePosCount = 0;
			// An empty string is treated like null: the mask becomes inactive with maskLen zero,
			// and during initialization the stash is cleared too.
			if (this.qualifiedMask == null)
			{
				this.maskLen = 0;
				if (this.bSaveEditMaskSuspended)
				{
					this.theEditMask = this.qualifiedMask;
					this.qualifiedMask = null;
				}
				return;
			}
			// Inside BeginInit/EndInit the mask goes to theEditMask and qualifiedMask stays null,
			// so AnyMaskedMode is false until EndInit reassigns it.
			if (this.bSaveEditMaskSuspended)
			{
				this.maskLen = 0;
				this.theEditMask = this.qualifiedMask;
				this.qualifiedMask = null;
				return;
			}
			// The culture is read from the host on every parse; the separators and the case table
			// come from it.
			CultureInfo cultInfo = this.hostIconst.GetCultureInfo();
			NumberFormatInfo numFmtInfo = cultInfo.NumberFormat;
			DateTimeFormatInfo datetimeFmtInfo = cultInfo.DateTimeFormat;
			this.caseTable = cultInfo.TextInfo;

			// First pass: rawMaskLen starts at the raw length and is adjusted per character to the
			// number of positions. Example: with a one-character date separator 99/99 stays 5,
			// with a two-character one it becomes 6; quote, a, b, quote, 9 loses two for the
			// quotes and gives 3.
			this.maskLen = this.qualifiedMask.Length;
			int rawMaskLen = this.maskLen;
			bool inExact = false;
			for (int i = 0; i < this.maskLen; i++)
			{
				if (!inExact)
				{
					switch (this.qualifiedMask[i])
					{
						case KeywordNoShift:
						case KeywordToLower:
						case KeywordToUpper:
						case KeywordShiftOptional:
						case KeywordNoShiftOptional:
							// Case and shift keywords only change state applied to later
							// placeholders.
							rawMaskLen--;
							break;
						case DecimalSepChar:
							// Each separator keyword becomes as many literal positions as the
							// culture string has characters.
							rawMaskLen += numFmtInfo.CurrencyDecimalSeparator.Length - 1;
							break;
						case GroupSepChar:
							rawMaskLen += numFmtInfo.CurrencyGroupSeparator.Length - 1;
							break;
						case TimeSepChar:
							rawMaskLen += datetimeFmtInfo.TimeSeparator.Length - 1;
							break;
						case DateSepChar:
							rawMaskLen += datetimeFmtInfo.DateSeparator.Length - 1;
							break;
						// Text between quotes is copied literally; the quotes themselves take no
						// position.
						case ExactChar:
							rawMaskLen--;
							inExact = true;
							break;
						// The backslash takes no position and the next character becomes one
						// literal, except n, which stands for two (carriage return and line feed);
						// a trailing backslash adds nothing.
						case EscapeChar:
							rawMaskLen--;
							if (i < this.maskLen - 1)
							{
								i++;
								if (this.qualifiedMask[i] == 'n')
								{	// escape sequence \n => newline(s)
									rawMaskLen++;
								}
							}
							break;
					}
				}
				else
				{
					// Inside quotes only the closing quote is special.
					if (this.qualifiedMask[i] == ExactChar)
					{
						rawMaskLen--;
						inExact = false;
					}
				}
			}

			// Arrays are sized to the expanded length; the second pass must write exactly that
			// many positions.
			this.literalChar = new char[rawMaskLen];
			this.upperLiteralChar = new char[rawMaskLen];
			this.isLiteralPosition = new bool[rawMaskLen];
			this.placeholderId = new int[rawMaskLen];
			this.followedByOptional = new bool[rawMaskLen];
			this.optional = new bool[rawMaskLen];
			this.placeholderTest = new int[rawMaskLen];

			// Second pass: maskLen becomes the write cursor advanced by GenerateMask and by
			// placeholders, while lookup and shiftOptional are sticky states set by keywords and
			// stamped on every following placeholder.
			rawMaskLen = this.maskLen;
			this.maskLen = 0;
			inExact = false;
			int lookup = TestNoShift;
			bool shiftOptional = false;
			bool isOptional = false;
			for (int i = 0; i < rawMaskLen; i++)
			{
				char c = this.qualifiedMask[i];
				if (!inExact)
				{
					switch (c)
					{
						case KeywordToUpper:
							lookup = TestU;
							break;
						case KeywordToLower:
							lookup = TestL;
							break;
						case KeywordNoShift:
							lookup = TestNoShift;
							break;
						case KeywordShiftOptional:
							shiftOptional = true;
							break;
						case KeywordNoShiftOptional:
							shiftOptional = false;
							break;
						case DecimalSepChar:
						{
							String str = numFmtInfo.CurrencyDecimalSeparator;
							for (int j = 0; j < str.Length; j++)
							{
								char ch = str[j];
								GenerateMask(ch);
							}
							break;
						}
						case GroupSepChar:
						{
							String str = numFmtInfo.CurrencyGroupSeparator;
							for (int j = 0; j < str.Length; j++)
							{
								char ch = str[j];
								GenerateMask(ch);
							}
							break;
						}
						case TimeSepChar:
						{
							String str = datetimeFmtInfo.TimeSeparator;
							for (int j = 0; j < str.Length; j++)
							{
								char ch = str[j];
								GenerateMask(ch);
							}
							break;
						}
						case DateSepChar:
						{
							String str = datetimeFmtInfo.DateSeparator;
							for (int j = 0; j < str.Length; j++)
							{
								char ch = str[j];
								GenerateMask(ch);
							}
							break;
						}
						case ExactChar:
							inExact = true;
							break;
						case EscapeChar:
							if (i < rawMaskLen - 1)
							{
								i++;
								if (this.qualifiedMask[i] == 'n')
								{	// escape sequence \n => newline(s)
									GenerateMask('\r');
									GenerateMask('\n');
								}
								else
								{
									GenerateMask(this.qualifiedMask[i]);
								}
							}
							break;
						default:
						{
							// Built-in placeholder: its index yields a negative id, and only C, a,
							// ?, # and 9 are optional.
							int index = maskChars.IndexOf(c);
							if (index != -1)
							{
								isOptional = (c == 'C') || (c == 'a') || (c == '?') || (c == '#') || (c == '9');
							}
							else
							{
								// Otherwise a custom placeholder: its collection index is offset
								// by maskChars.Length so the subtraction below yields the plain
								// index; any other character becomes a literal.
								index = this.custom.IndexOf(c);
								if (index != -1)
								{
									isOptional = this.custom[index].Optional;
									index += maskChars.Length;
								}
								else
								{
									GenerateMask(c);
									break;
								}
							}
							// Placeholder position: counted as editable and stamped with the
							// current case rule and shift state; its literal fields keep the new
							// arrays' defaults.
							editablePosCount++;
							isLiteralPosition[maskLen] = false;
							placeholderId[maskLen] = index - maskChars.Length;
							placeholderTest[maskLen] = lookup;
							followedByOptional[maskLen] = shiftOptional;
							optional[maskLen] = isOptional;

							maskLen++;
							break;
						}
					}
				}
				else
				{
					if (c == ExactChar)
					{
						inExact = false;
					}
					else
					{
						GenerateMask(c);
					}
				}
			}
			// Builds the editable-to-mask index map; with no placeholders the map is not rebuilt.
			if (this.editablePosCount > 0)
			{
				this.editablePosIndex = new int[this.editablePosCount];
				int cntr = 0;
				for (int i = 0; i < this.maskLen; i++)
				{
					if (!this.isLiteralPosition[i])
					{
						this.editablePosIndex[cntr++] = i;
					}
				}
			}
			// Writes the captured value back through the matching property, so it is reparsed
			// against the new mask; if it no longer fits, the content is reset to the mask's empty
			// state.
			if (oldContent != null)
			{
				try
				{
					if (this.saveBlanks)
					{	// could be type other than string!
						this.Content = oldContent;
					}
					else
					{
						this.EffectiveText = oldContent;
					}
				}
				catch (Exception)
				{
					this.ResetContent();
				}
			}
		}

		/// <summary>
		/// Appends a mask literal (internal storage only).
		/// </summary>
		private void GenerateMask(char c)
		{
			// Writes one literal at the cursor maskLen and advances it; the upper-case form needs
			// caseTable, which SetEditMask sets before the second pass.
			this.literalChar[this.maskLen] = c;
			this.upperLiteralChar[this.maskLen] = this.caseTable.ToUpper(c);
			this.placeholderTest[this.maskLen] = TestNoShift;
			this.isLiteralPosition[this.maskLen] = true;
			this.optional[this.maskLen] = false;
			this.followedByOptional[this.maskLen] = false;
			this.maskLen++;
		}

		/// <summary>
		/// Treats null, the empty string and the display of fully blank content as empty. Example:
		/// mask 99-99 with prompt '_' and ShowAlways displays blank content as __-__, so that text
		/// counts as empty; the comparison is case-sensitive.
		/// </summary>
		internal bool IsValueEmpty(String text)
		{
			return ((text == null) || (text.Length == 0) || (String.Compare(text, GetDisplayText("", false), false) == 0));
		}

	// Internal and Implementation:

		const char KeywordNoShift = '~';
		/// <summary>
		/// Mask keywords: ~ &lt; &gt; set the case rule for following placeholders, ! and ^ switch
		/// right-shifting optional runs on and off, and . , : / stand for the culture's currency
		/// decimal, currency group, time and date separators.
		/// </summary>
		const char KeywordToLower = '<';
		const char KeywordToUpper = '>';
		const char KeywordShiftOptional = '!';
		const char KeywordNoShiftOptional = '^';
		const char DecimalSepChar = '.';
		const char GroupSepChar = ',';
		const char TimeSepChar = ':';
		const char DateSepChar = '/';
		/// <summary>
		/// A double quote opens and closes a literal section; a backslash escapes one character.
		/// </summary>
		const char ExactChar = '\"';
		const char EscapeChar = '\\';

		/// <summary>
		/// Built-in placeholder ids, each equal to the index of its character in maskChars minus
		/// 19; custom placeholders use ids of 0 and up.
		/// </summary>
		const int PlaceholderHKatakana = -19;
		const int PlaceholderHKatakana2 = -18;
		const int PlaceholderWideDigit = -17;
		const int PlaceholderWKatakana = -16;
		const int PlaceholderHiragana = -15;
		/// <summary>Marker for editable DBCS character position</summary>
		const int PlaceholderWideChar = -14;
		const int PlaceholderSKatakana = -13;
		const int PlaceholderSpecialWKatakana = -12;
		const int PlaceholderSpecialHiragana = -11;
		const int PlaceholderWideSurrogate = -10;
		/// <summary>Marker for digit position</summary>
		const int PlaceholderDigit = -9;
		/// <summary>Marker for mustDigit position</summary>
		const int PlaceholderMustDigit = -8;
		/// <summary>Marker for DigitSignDigit position</summary>
		const int PlaceholderDigitSignDigit = -7;
		/// <summary>Marker for alpha position</summary>
		const int PlaceholderAlpha = -6;
		/// <summary>Marker for MustAlpha position</summary>
		const int PlaceholderMustAlpha = -5;
		const int PlaceholderOptionalAlpha = -4;
		/// <summary>Marker for letter or digit position</summary>
		const int PlaceholderDefault = -3;
		/// <summary>Marker for printable position</summary>
		const int PlaceholderPrintable = -2;
		/// <summary>Marker for all chars/catchall</summary>
		const int PlaceholderAll = -1;

		/// <summary>
		/// Case rules stored per position and applied by AppliedCase.
		/// </summary>
		const int TestNoShift = 0;
		const int TestU = 1;
		const int TestL = -1;

		/// <summary>
		/// readOnly marks a static control, for which the property grid hides the editing options;
		/// no mask is parsed here, so the object starts unmasked and suppressed.
		/// </summary>
		internal MaskInfo(Control control, bool readOnly)
		{
			if (!(control is IGaldaZoControl))
			{
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}
			// The host must implement IGaldaZoControl, since culture, text and selection are all
			// read through that interface.
			this.newInheritValidator = FlagsConverter.NewUpdateValidator(this, "Inherit");
			this.custom = new PlaceholderCollection(knownChars);
			// The handler is empty, so changing the collection does not reparse an existing mask.
			this.custom.Changed += new EventHandler(this.OnCollectionChange);
			this.host = control;
			this.hostIconst = (IGaldaZoControl) control;
			this.isStaticControl = readOnly;
			// Assigned through the property; at this point it only stores false, since no tab can
			// be pending.
			this.ImeComposition = false; // Initialize value.
		}

		void IDisposable.Dispose()
		{
		}

		/// <summary>
		/// The same validator is returned whatever property name is asked for.
		/// </summary>
		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(String propertyName)
		{
			return this.newInheritValidator;
		}

		// ===

		bool m_ImeComposition;

		/// <summary>
		/// Tracks an IME composition in the host: starting one cancels a pending auto-tab, and
		/// ending one performs the tab that TryShift or OnKeyPress deferred through doNextTab while
		/// it was active.
		/// </summary>
		internal bool ImeComposition
		{
			get
			{
				return this.m_ImeComposition;
			}

			set
			{
				if (value)
				{
					this.doNextTab = false;
				}
				else if (m_ImeComposition && this.doNextTab)
				{
					this.hostIconst.TabToNextControl(true, false);
					this.doNextTab = false;
				}
				this.m_ImeComposition = value;
			}
		}

		/// <summary>
		/// Pending auto-tab, set instead of tabbing when the mask fills during an IME composition.
		/// </summary>
		bool doNextTab;

		void ISupportInitialize.BeginInit()
		{	// Suspend editMask updates
			this.bSaveEditMaskSuspended = true;
			// Clears the stash so that only a mask assigned during initialization is applied by
			// EndInit.
			this.theEditMask = null;
		}

		void ISupportInitialize.EndInit()
		{	// Resume editMask updates
			this.bSaveEditMaskSuspended = false;
			// If no mask was assigned during initialization, the mask parsed before BeginInit
			// stays in effect.
			if (this.theEditMask != null)
			{
				// Set this.qualifiedMask as saved value:
				this.EditMask = this.theEditMask;
			}
		}

		// ICustomTypeDescriptor:

		/// <summary>
		/// Delegates to TypeDescriptor.GetAttributes(Object)
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			// Passing true bypasses this custom descriptor, so the standard reflection-based
			// description is returned instead of calling back into these methods.
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetClassName(Object)
		/// </summary>
		String ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetComponentName(Object)
		/// </summary>
		String ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetConverter(Object)
		/// </summary>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetDefaultEvent(Object)
		/// </summary>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetDefaultProperty(Object)
		/// </summary>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetEditor(Object)
		/// </summary>
		Object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetEvents(Object)
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetEvents(Object, Attribute[])
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Hides some properties from the property browser.
		/// </summary>
		private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection raw)
		{
			// Editable controls expose every property unchanged.
			if (!this.isStaticControl)
			{
				return raw;
			}
			// These eight properties are removed for static controls; matching is by exact name.
			string[] hiddenPropertyNames = 
				{ "Inherit", "CaseSensitive", "CopyWithLiterals", "EmptyAsNull", "ErrorMessage", "AutoTabWhenFilled", "PromptChar", "SkipOptional" };
			int i;
			ArrayList filter = new ArrayList(raw.Count);

			foreach (PropertyDescriptor pd in raw)
			{
				bool hidden = false;
				String propertyName = pd.Name;
				for (i = 0; i < hiddenPropertyNames.Length; i++)
				{
					if (propertyName == hiddenPropertyNames[i])
					{
						hidden = true;
						break;
					}
				}
				if (!hidden)
				{
					filter.Add(pd);
				}
			}

			PropertyDescriptor[] filtered = new PropertyDescriptor[filter.Count];
			filter.CopyTo(filtered, 0);
			return new PropertyDescriptorCollection(filtered);
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetProperties(Object) and hides
		/// some properties when the containing control isStaticControl.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return FilterProperties(TypeDescriptor.GetProperties(this, true));
		}

		/// <summary>
		/// Delegates to TypeDescriptor.GetProperties(Object) and hides
		/// some properties when the containing control isStaticControl.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// Returns the same filtered collection as the parameterless overload.
			return FilterProperties(TypeDescriptor.GetProperties(this, true));
		}

		/// <summary>
		/// Returns this instance.
		/// </summary>
		Object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		// MaskInfo properties which delegate if Inherit flag was set:

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.EditMask"]/*' />
		[
		C1Description("MaskInfo.EditMask", "The edit mask string restricting user input."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public String EditMask
		{
			get
			{
				// During initialization the stashed mask is reported, so a value assigned before
				// EndInit can be read back.
				return this.bSaveEditMaskSuspended ? this.theEditMask : this.qualifiedMask;
			}
			set
			{
				this.SetEditMask(value);
			}
		}

		protected bool ShouldSerializeEditMask()
		{
			// Not serialized when the host serializes the mask itself or when no mask is set.
			return !this.hostIconst.IsEditMaskSerialized() && qualifiedMask != null;
		}

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.Inherit"]/*' />
		[
		Browsable(false),
		DefaultValue(MaskInfoInheritFlags.All),
		C1Description("MaskInfo.Inherit", "Manages inheritance of the MaskInfo properties from the host control properties."),
		RefreshProperties(RefreshProperties.All),
		ParenthesizePropertyName(true),
		Localizable(true)
		]
		public MaskInfoInheritFlags Inherit
		{
			get
			{
				return this.inherit;
			}
			set
			{
				// The validator decides whether the new flag set replaces the old one.
				if (this.newInheritValidator.NeedsUpdate(this.inherit, value))
				{
					this.inherit = value;
				}
			}
		}

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.CaseSensitive"]/*' />
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		C1Description("MaskInfo.CaseSensitive", "True if comparison with mask literals is case-sensitive; otherwise, False.")
		]
		public bool CaseSensitive
		{
			get
			{
				// While the CaseSensitive flag is set in Inherit, the host's value is used and
				// caseSensitiveMask is ignored.
				if ((this.inherit & MaskInfoInheritFlags.CaseSensitive) != 0)
				{
					return this.hostIconst.GetCaseSensitive();
				}
				return this.caseSensitiveMask;
			}
			set
			{
				// Assigning clears the flag, so from then on the local value is used even if it
				// equals the host's.
				this.caseSensitiveMask = value;
				this.inherit &= ~MaskInfoInheritFlags.CaseSensitive;
			}
		}

		protected bool ShouldSerializeCaseSensitive()
		{
			// Serialized only for a local value that differs from the host's.
			return ((inherit & MaskInfoInheritFlags.CaseSensitive) == 0)
				&& (CaseSensitive != this.hostIconst.GetCaseSensitive());
		}

		protected void ResetCaseSensitive()
		{
			// Resetting copies the host's value and turns inheritance back on.
			this.caseSensitiveMask = this.hostIconst.GetCaseSensitive();
			this.inherit |= MaskInfoInheritFlags.CaseSensitive;
		}

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.CopyWithLiterals"]/*' />
		[
		Localizable(true),
		C1Description("MaskInfo.CopyWithLiterals", "If True, text copied to the clipboard includes literals."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)
		]
		public bool CopyWithLiterals
		{
			get
			{
				return this.copyWithLiterals;
			}
			set
			{
				this.copyWithLiterals = value;
			}
		}

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.EmptyAsNull"]/*' />
		[
		Localizable(true),
		C1Description("MaskInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool EmptyAsNull
		{
			get
			{
				// Same inheritance pattern as CaseSensitive: the flag selects the host's value,
				// assignment clears it and reset restores it.
				if ((inherit & MaskInfoInheritFlags.EmptyAsNull) != 0)
				{
					return this.hostIconst.GetEmptyAsNull();
				}
				return this.emptyAsNull;
			}
			set
			{
				this.emptyAsNull = value;
				inherit &= ~MaskInfoInheritFlags.EmptyAsNull;
			}
		}

		protected bool ShouldSerializeEmptyAsNull()
		{
			// Compares the field directly, since inheritance is already excluded by the first
			// condition.
			return ((inherit & MaskInfoInheritFlags.EmptyAsNull) == 0)
				&& (this.emptyAsNull != this.hostIconst.GetEmptyAsNull());
		}

		protected void ResetEmptyAsNull()
		{
			this.emptyAsNull = this.hostIconst.GetEmptyAsNull();
			inherit |= MaskInfoInheritFlags.EmptyAsNull;
		}

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.ErrorMessage"]/*' />
		[
		Localizable(true),
		C1Description("MaskInfo.ErrorMessage", "Error message shown in the standard message box and/or if an exception occurs."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public string ErrorMessage
		{
			get
			{
				// Inherited from the host by default; Malformed reads this property, so an
				// inherited host message is what parse errors carry.
				if ((this.inherit & MaskInfoInheritFlags.ErrorMessage) != 0)
				{
					return this.hostIconst.GetErrorMessage();
				}
				return this.errorMessage;
			}
			set
			{
				// Null is stored as the empty string, which Malformed treats as no message and
				// replaces with a generated one.
				this.errorMessage = value != null ? value : "";
				this.inherit &= ~MaskInfoInheritFlags.ErrorMessage;
			}
		}

		protected bool ShouldSerializeErrorMessage()
		{
			return ((inherit & MaskInfoInheritFlags.ErrorMessage) == 0)
				&& !Util.IsStringEmpty(this.errorMessage);
		}

		protected void ResetErrorMessage()
		{
			this.errorMessage = "";
			inherit |= MaskInfoInheritFlags.ErrorMessage;
		}

		// AutoTabWhenFilled properties with just one owner

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.AutoTabWhenFilled"]/*' />
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		DefaultValue(false),
		C1Description("MaskInfo.AutoTabWhenFilled", "If True, focus automatically moves to the next control when the mask is filled.")
		]
		public bool AutoTabWhenFilled
		{
			get
			{
				return this.autoTab;
			}
			set
			{
				this.autoTab = value;
			}
		}

		// Placeholder properties with just one owner which may become a subset thereof

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.PromptChar"]/*' />
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		DefaultValue('_'),
		C1Description("MaskInfo.PromptChar", "Character displayed on empty mask positions in edit mode.")
		]
		public char PromptChar
		{
			get
			{
				return this.promptChar;
			}
			set
			{
				// Characters below space are rejected with ArgumentException.
				if (value < ' ')
				{
					throw new ArgumentException(GaldaZoStrings.errNonPrintablePromptChar);
				}
				if (this.promptChar != value)
				{
					// With an active mask and valid text, the text is parsed with the old prompt,
					// the prompt switched and the content redisplayed, so blanks shown with the
					// old prompt become the new one instead of being read as typed characters.
					// Example: __-12 with '_' changed to '#' becomes ##-12.
					if (this.IsMaskedMode()
						&& (this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry)
						&& !this.textErroneous)
					{
						try
						{
							String content = this.GetContent(this.hostIconst.GetText(), true, true, this.promptChar);
							this.promptChar = value;
							this.SetEffectiveText(GetDisplayText(content, false));
							return;
						}
						catch (Exception)
						{ }
					}
					// Reached when the mask is inactive, free-format entry is in use, the text is
					// erroneous or parsing failed; the text is left as it is.
					this.promptChar = value;
				}
			}
		}

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.SkipOptional"]/*' />
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		C1Description("MaskInfo.SkipOptional", "If True (default), optional mask positions are automatically skipped until the first position allowing the typed character.")
		]
		public bool SkipOptional
		{
			get
			{
				return this.skipOptional;
			}
			set
			{
				this.skipOptional = value;
			}
		}

		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		C1Description("MaskInfo.SaveLiterals", "If True (default), the stored text includes literals.")
		]
		///<summary>
		///  If True (default), the stored text includes literals.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.SaveLiterals"]/*' />        
		public bool SaveLiterals
		{
			get
			{
				return this.saveLiterals;
			}
			set
			{
				if (this.saveLiterals != value)
				{
					this.saveLiterals = value;
					// The stored form depends on this option, so the host is told its stored value
					// changed, but only while a valid mask is active.
					if (this.IsMaskedMode()
						&& !this.textErroneous)
					{
						this.hostIconst.StoredValueChanged();
					}
				}
			}
		}

		///<summary>
		///  If True, the stored text includes blank positions as StoredEmptyChar.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.SaveBlanks"]/*' />
		[
		DefaultValue(false),
		C1Description("MaskInfo.SaveBlanks", "If True, the stored text includes blank positions as StoredEmptyChar."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool SaveBlanks
		{
			get
			{
				return this.saveBlanks;
			}
			set
			{
				if (this.saveBlanks != value)
				{
					this.saveBlanks = value;
					if (this.IsMaskedMode()
						&& !this.textErroneous)
					{
						this.hostIconst.StoredValueChanged();
					}
				}
			}
		}

		///<summary>
		///  Character stored in empty mask positions.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.StoredEmptyChar"]/*' />
		[
		RefreshProperties(RefreshProperties.Repaint),
		C1Description("MaskInfo.StoredEmptyChar", "Character stored in empty mask positions."),
		DefaultValue('_'),
		Localizable(true)
		]
		public char StoredEmptyChar
		{
			get
			{
				return this.storedEmptyChar;
			}
			set
			{
				if (this.storedEmptyChar != value)
				{
					this.storedEmptyChar = value;
					// Blanks are stored only with SaveBlanks, so without it the stored value
					// cannot change.
					if (this.IsMaskedMode()
						&& this.saveBlanks
						&& !this.textErroneous)
					{
						this.hostIconst.StoredValueChanged();
					}
				}
			}
		}

		///<summary>
		///  Literal display method.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.ShowLiterals"]/*' />
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true),
		DefaultValue(ShowLiteralsEnum.ShowAlways),
		C1Description("MaskInfo.ShowLiterals", "Literal display method.")
		]
		public ShowLiteralsEnum ShowLiterals
		{
			get
			{
				return this.showLiteralsMode;
			}
			set
			{
				if (this.showLiteralsMode != value)
				{
					if (this.qualifiedMask != null && !this.textErroneous)
					{
						//On changing ShowLiterals, parse text to content(slToContent branch) then reset text (slToText branch, 
						//may cut results if string is longer than new text mask)
						if (!this.suppressed)
						{
							try
							{
								// Blanks are expected in the text only if the old mode was not
								// free-format entry, because free-format text carries no prompts.
								String content = this.GetContent(this.hostIconst.GetText(), true, this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry, this.promptChar);
								this.showLiteralsMode = value;
								this.SetEffectiveText(GetDisplayText(content, false));
							}
							catch (Exception)
							{
								// If the text cannot be parsed, the mode still changes and the
								// text is left as it is.
								this.showLiteralsMode = value;
							}
						}
						else
						{
							// While suppressed the text is not rewritten; only the host's Update
							// is called.
							this.showLiteralsMode = value;
							this.hostIconst.Update();
							return;
						}
					}
					else
					{
						// Without a mask, or with erroneous text, only the mode is stored.
						this.showLiteralsMode = value;
					}
				}
			}
		}

		// User defined mask chars

		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.CustomPlaceholders"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Localizable(true),
		C1Description("MaskInfo.CustomPlaceholders", "The collection of user-defined mask characters."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public PlaceholderCollection CustomPlaceholders
		{
			get
			{
				return this.custom;
			}
		}

		protected bool ShouldSerializeCustomPlaceholders()
		{
			// Only a non-empty collection is serialized.
			return this.custom.Count > 0;
		}

		protected void ResetCustomPlaceholders()
		{
			this.custom.Clear();
		}

		///<summary>
		///  Number of editable positions (number of placeholders) in the edit mask.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.EditablePositionCount"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public int EditablePositionCount
		{
			get
			{
				return this.editablePosCount;
			}
		}

		///<summary>
		///  True if the current text doesn't match the mask.</summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.TextErroneous"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		internal bool TextErroneous
		{
			get
			{
				return this.textErroneous;
			}
			set
			{
				this.textErroneous = value;
			}
		}

		/// <summary>
		///  The host control's content using input mask.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.Content"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public string Content
		{
			get
			{
				String val = this.hostIconst.GetText();
				// The text is parsed only in masked mode, with blanks expected only when the mask
				// is active and not free-format; on failure the text is flagged erroneous and
				// returned raw instead of throwing.
				if (this.AnyMaskedMode)
				{
					try
					{
						return GetContent(val, true, (!this.suppressed) && (this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry), this.promptChar);
					}
					catch
					{
						this.textErroneous = true;
					}
				}
				return val;
			}
			set
			{
				// Ignored while suppressed or unmasked; otherwise the content is displayed with
				// prompts and the error flag cleared, and content longer than the editable
				// position count throws from CheckContentLen.
				if (this.IsMaskedMode())
				{
					SetText(GetDisplayText(value, false));
					this.textErroneous = false;
				}
			}
		}

		///<summary>
		///  The content from which literals are skipped.
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.EffectiveText"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public string EffectiveText
		{
			get
			{
				String val = this.hostIconst.GetText();
				if (this.AnyMaskedMode)
				{
					try
					{
						// Parses to content and displays it with blanks skipped, so prompts
						// disappear while literals stay. Example: __-12 gives -12.
						return GetDisplayText(GetContent(val, true,
							(!this.suppressed) && (this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry), this.promptChar), true);
					}
					catch
					{
						this.textErroneous = true;
					}
				}
				return val;
			}
			set
			{
				if (this.IsMaskedMode())
				{
					// The value is read as literals plus typed characters without blanks, which
					// GetContent matches against the mask by backtracking; an empty value gives
					// fully blank content.
					SetText(GetDisplayText(GetContent(value, true, false, '\0'), false));
					this.textErroneous = false;
				}
			}
		}

		///<summary>
		///  The content saved when storing text in the control using the mask.
		///  StoredContent is only used when SaveLiterals or SaveBlanks delivers a different results than EffectiveText.
		///  (used by Designer serialization (see @ designer))
		///  </summary>
		///<include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.StoredContent"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public string StoredContent
		{
			get
			{
				String val = this.hostIconst.GetText();
				if (this.AnyMaskedMode)
				{
					try
					{
						// Shapes the parsed content with GetStoredText according to SaveLiterals
						// and SaveBlanks.
						return GetStoredText(GetContent(val, true,
							(this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry) && (!this.suppressed), this.promptChar));
					}
					catch
					{
						this.textErroneous = true;
					}
				}
				return val;
			}
			set
			{
				if (this.IsMaskedMode())
				{
					// Parses the value in the layout selected by SaveLiterals and SaveBlanks with
					// StoredEmptyChar as the blank, which is the layout GetStoredText writes.
					SetText(GetDisplayText(GetContent(value, this.saveLiterals, this.saveBlanks, this.storedEmptyChar), false));
					this.textErroneous = false;
				}
			}
		}

		bool trimEnd = false;

		///<summary>
		///  Indicates whether to use private Trimmed(StoredContent) or StoredContent
		///  (used by Designer serialization (see @ designer))
		///  </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool TrimEnd
		{
			set
			{
				this.trimEnd = value;
			}

			get
			{
				return this.trimEnd;
			}
		}

		bool replacePromptWithSpace = false;

		///<summary>
		///  Indicates whether to use private ReplacedText(StoredContent) or StoredContent
		///  (used by Designer serialization (see @ designer))
		///  </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReplacePromptWithSpace
		{
			get
			{
				return this.replacePromptWithSpace;
			}

			set
			{
				this.replacePromptWithSpace = value;
			}
		}

		bool literalsRequired = false;

		///<summary>
		///  Indicates whether to use private RequiredContent(StoredContent) or StoredContent
		///  (used by Designer serialization (see @ designer))
		///  </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool LiteralsRequired
		{
			get
			{
				return literalsRequired;
			}

			set
			{
				this.literalsRequired = value;
			}
		}

		/// <summary>
		/// True while the mask is suppressed.
		/// </summary>
		internal bool Suppressed
		{
			get
			{
				return this.suppressed;
			}
		}

		/// <summary>
		/// Formats stored content for display.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.FormatStoredContent"]/*' />
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string FormatStoredContent(string storedContent)
		{
			// Converts stored text back to display text: the stored layout is parsed with the
			// current save options and displayed, with blanks skipped while the mask is
			// suppressed.
			if (this.AnyMaskedMode)
			{
				// Stored text loses leading blanks, so one space is prepended for each leading
				// space in the mask before parsing.
				if (!this.RegexpMaskMode && (qualifiedMask.TrimStart() != qualifiedMask) && !Util.IsStringEmpty(storedContent))
				{
					// Example: for a mask starting with two spaces, stored text 12 becomes two
					// spaces followed by 12 before parsing.
					for (int i = 0; i < maskLen && qualifiedMask[i] == ' '; i++)
					{
						storedContent = " " + storedContent;
					}
				}
				return GetDisplayText(this.GetContent(storedContent, saveLiterals, saveBlanks, storedEmptyChar), this.suppressed);
			}
			return storedContent;
		}

		/// <summary>
		/// True if an edit mask is active and not suppressed.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.IsMaskedMode"]/*' />
		public bool IsMaskedMode()
		{
			return this.AnyMaskedMode && !this.suppressed;
		}

		/// <summary>
		/// True if an edit mask is set.
		/// </summary>
		internal bool AnyMaskedMode
		{
			get
			{
				// Masked whenever a mask is set or regular-expression mode is on, whatever the
				// suppression state.
				return (qualifiedMask != null) || this.regexpMaskMode;
			}
		}

		/// <summary>
		/// Resets all properties to their default values.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.Reset"]/*' />
		public void Reset()
		{
			ResetAllFields();
		}

		/// <summary>
		/// ResetContent() - Set the control to it's initial state of the mask, thus the
		/// content.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.ResetContent"]/*' />
		public void ResetContent()
		{
			// Acts only while the mask is active; the empty state depends on the literal display
			// mode.
			if (this.IsMaskedMode())
			{
				switch (this.showLiteralsMode)
				{
					case ShowLiteralsEnum.FreeFormatEntry:
					case ShowLiteralsEnum.WhenNextStarted:
					{
						// These modes show nothing until input starts.
						SetText("");
					}
						break;
					case ShowLiteralsEnum.ShowAlways:
					{
						// All positions appear as prompts, and the first editable position is
						// selected for overtyping.
						String content = GetDisplayText("", false);
						SetText(content);
						if (this.editablePosCount > 0)
						{
							hostIconst.Select(this.editablePosIndex[0], 1);
						}
					}
						break;
					case ShowLiteralsEnum.WhenPrevFilled:
					{
						// Shows only the literals before the first editable position and puts the
						// caret after them. Example: mask (999) shows ( with the caret at 1.
						int newLen = maskLen;
						if (this.editablePosCount > 0)
						{
							newLen = this.editablePosIndex[0];
						}
						if (newLen > 0)
						{
							SetText(new String(literalChar, 0, newLen));
							hostIconst.Select(newLen, 0);
						}
						else
						{
							SetText("");
						}
					}
						break;
				}
				this.textErroneous = false;
			}
		}
		
		/// <summary>
		/// Returns the text to display for the given content.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.GetDisplayText"]/*' />
		public string GetDisplayText(String content, bool skipBlanks)
		{
			int i;
			// Literals are copied from the mask, and content characters equal to storedEmptyChar
			// are shown as the prompt or dropped when skipBlanks is set.
			if (!this.AnyMaskedMode)
			{
				return content;
			}
			// A mask without placeholders always displays all its literals.
			if (this.editablePosCount == 0)
			{
				return new String(literalChar, 0, maskLen);
			}
			// Short content is padded with blanks; longer content throws.
			content = this.CheckContentLen(content);
			StringBuilder retval = new StringBuilder(maskLen);
			// slToText 2 renders every position; 1 (WhenPrevFilled) and 0 (WhenNextStarted, or
			// free format without SaveBlanks) stop after the last filled position. Free format
			// always skips blanks.
			int slToText = 0;

			switch (showLiteralsMode)
			{
				case ShowLiteralsEnum.ShowAlways:
					slToText = 2;
					break;
				case ShowLiteralsEnum.FreeFormatEntry:
					skipBlanks = true;
					if (this.saveBlanks)
					{
						slToText = 2;
					}
					break;
				case ShowLiteralsEnum.WhenPrevFilled:
					slToText = 1;
					break;
			}

			// Example for mask 99-99 and content 12__: ShowAlways displays 12-__.
			if (slToText == 2)
			{
				int cntr = 0;
				for (i = 0; i < maskLen; i++)
				{
					if (isLiteralPosition[i])
					{
						retval.Append(literalChar[i]);
					}
					else
					{
						if (content[cntr] != this.storedEmptyChar)
						{
							retval.Append(content[cntr]);
						}
						else
						{
							if (!skipBlanks)
							{
								retval.Append(this.promptChar);
							}
						}
						cntr++;
					}
				}
			}
			else
			{
				// Finds the last filled editable position; max is the number of editable positions
				// to render.
				int end = this.editablePosCount - 1;
				for (; (end >= 0) && (content[end] == this.storedEmptyChar); end--)
				{
				}
				int max = end + 1;
				int cntr = end = 0;
				// end now walks the content and cntr the mask, so literals between rendered
				// positions are included. Example: content 1_3_ renders 1_-3.
				while (end < max)
				{
					if (isLiteralPosition[cntr])
					{
						retval.Append(literalChar[cntr]);
					}
					else
					{
						if (content[end] != this.storedEmptyChar)
						{
							retval.Append(content[end]);
						}
						else
						{
							if (!skipBlanks)
							{
								retval.Append(this.promptChar);
							}
						}
						end++;
					}
					cntr++;
				}
				// Fully filled content also gets the literals after the last placeholder.
				if (max == this.editablePosCount)
				{	// Append possible trailing literals content
					retval.Append(literalChar, cntr, maskLen - cntr);
				}
				else
				{
					// WhenPrevFilled also shows the literals following the last rendered position
					// up to the next placeholder, so content 12__ displays 12- rather than 12;
					// empty content yields the leading literals, as ResetContent shows them.
					if (slToText == 1)
					{	// Append preceding literals
						for (; isLiteralPosition[cntr]; cntr++)
						{
							retval.Append(literalChar[cntr]);
						}
					}
				}
			}
			return retval.ToString();
		}

		/// <summary>
		/// Returns the text to store for the given content.
		/// </summary>
		/// <returns></returns>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.GetStoredText"]/*' />
		public string GetStoredText(String content)
		{
			// Unmasked content is returned unchanged.
			if (!this.AnyMaskedMode)
			{
				return content;
			}
			if (this.editablePosCount == 0)
			{
				// Without placeholders only literals can be stored.
				return this.saveLiterals ? new String(literalChar, 0, maskLen) : "";
			}
			content = this.CheckContentLen(content);
			int i;

			// Without literals the content is returned as is when blanks are stored, or with blank
			// positions removed. Example: content 12__ gives 12__ or 12.
			if (!this.saveLiterals)
			{
				if (this.saveBlanks)
				{
					return content;
				}

				StringBuilder res = new StringBuilder(content.Length);
				for (i = 0; i < content.Length; i++)
				{
					if (content[i] != this.storedEmptyChar)
					{
						res.Append(content[i]);
					}
				}
				return res.ToString();
			}

			// With literals every literal is kept and editable positions add their character, or
			// nothing when blank unless SaveBlanks is set. Example: mask 99-99 with content 12__
			// gives 12-, or 12-__ with SaveBlanks.
			int max = this.maskLen;
			StringBuilder retval = new StringBuilder(maskLen);
			int cntr = i = 0;
			while (i < max)
			{
				if (isLiteralPosition[i])
				{
					retval.Append(literalChar[i]);
				}
				else
				{
					if (this.saveBlanks || content[cntr] != this.storedEmptyChar)
					{
						retval.Append(content[cntr]);
					}
					cntr++;
				}
				i++;
			}
			String ret = retval.ToString();

			NumberFormatInfo numFmtInfo = this.hostIconst.GetCultureInfo().NumberFormat;
			// A result that is exactly the culture's NumberDecimalSeparator, as from a blank mask
			// whose only literal is that separator, is stored as the empty string.
			if (ret == numFmtInfo.NumberDecimalSeparator)
			{	// Mask has single digit matching culture's NumberDecimalSeparator
				ret = "";
			}
			return ret;
		}

		/// <summary>
		/// Parses text into content (one char per editable position).
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.GetContent"]/*' />
		public String GetContent(String text, bool textContainsLiterals, bool textContainsBlanks, char blankCharacter)
		{
			// Unmasked text passes through unchanged, and a mask without placeholders has empty
			// content.
			if (!this.AnyMaskedMode)
			{
				return text;
			}
			if (this.editablePosCount == 0)
			{
				return "";
			}
			int txtLen = 0;
			if (text != null)
			{
				txtLen = text.Length;
			}
			// Null or empty text parses to fully blank content.
			if (txtLen == 0)
			{
				return new String(storedEmptyChar, editablePosCount);
			}
			// The two flags select one of four parsers: literals and blanks is positional
			// (GetContent_NONE), literals only is matched by backtracking (GetContent_EL), blanks
			// only maps one character per editable position (GetContent_NL), and neither fills
			// left to right with shifting (IgnoreBlanks). Each throws through Malformed when the
			// text does not fit.
			if (textContainsLiterals)
			{
				if (textContainsBlanks)
				{
					return GetContent_NONE(text, txtLen, blankCharacter);
				}
				return GetContent_EL(text, txtLen);
			}
			if (textContainsBlanks)
			{
				return GetContent_NL(text, txtLen, blankCharacter);
			}
			return IgnoreBlanks(text, txtLen);
		}

		/// <summary>
		/// Checks the entered text of the host control against the mask.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.IsValid"]/*' />
		public bool IsValid()
		{
			// Always valid without an active mask, and never while the text is flagged erroneous.
			if (!this.IsMaskedMode())
			{
				return true;
			}
			if (this.textErroneous)
			{
				return false;
			}
			String text = this.hostIconst.GetText();
			String retval = null;
			try
			{
				// Parse errors make the text invalid rather than propagating.
				retval = GetContent(text, true, this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry, this.promptChar);
			}
			catch (Exception)
			{
				return false;
			}
			// A blank required position yields null; otherwise shifting runs may come back
			// right-aligned, and that normalized content is written to the host before returning
			// true.
			retval = CheckRequiredPositions(retval);
			if (retval != null)
			{
				SetText(GetDisplayText(retval, false));
				return true;
			}
			return false;
		}

		// Some properties by request to access outside

		internal bool SkipOptionalActual
		{
			get
			{
				// Regular-expression mode always skips optional positions.
				return this.skipOptional || this.regexpMaskMode;
			}
		}

		internal bool RegexpMaskMode
		{
			get
			{
				return this.regexpMaskMode;
			}
		}

		internal bool PromptAtOpional
		{
			get
			{
				return !this.regexpMaskMode;
			}
		}

		private String CheckContentLen(String check)
		{
			// Normalizes content to exactly editablePosCount characters: null becomes all blanks,
			// short content is padded at the end and longer content throws. Example: three
			// editable positions and content 1 give 1__ with storedEmptyChar '_'.
			if (check == null)
			{
				return new String(storedEmptyChar, editablePosCount);
			}
			int len = check.Length;
			if (len < editablePosCount)
			{
				return check + new String(storedEmptyChar, editablePosCount - len);
			}
			if (len > editablePosCount)
			{
				throw new System.ApplicationException(
					String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errLongContentError, check, this.qualifiedMask));
			}
			return check;
		}
		
		/// <summary>
		/// Suppresses or resumes the mask.
		/// </summary>
		internal void Suppress(bool value)
		{	// Called by this.host only
			this.suppressed = value;
		}

		/// <summary>
		/// UpdateContent()
		/// </summary>
		internal void UpdateContent()
		{	// Called by this.host only
			// Reassigning the current mask reparses it with the host's current culture and carries
			// the value across; skipped during initialization.
			if (!this.bSaveEditMaskSuspended)
			{
				EditMask = this.qualifiedMask;
			}
		}

		/// <summary>
		/// Returns the editor's text reduced to its filled editable positions.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.GetParsingText"]/*' />
		internal string GetParsingText(string content)
		{
			if (!AnyMaskedMode)
			{
				return content;
			}
			if (this.editablePosCount == 0)
			{
				return "";
			}
			// The text is parsed with storedEmptyChar as blank marker and blanks are then dropped.
			// Example: mask 99-99 with text 12-3_ gives content 123_ and returns 123.
			content = GetContent(content, true, this.showLiteralsMode != ShowLiteralsEnum.FreeFormatEntry, this.storedEmptyChar);
			content = this.CheckContentLen(content);
			StringBuilder retval = new StringBuilder(content.Length);
			for (int i = 0; i < content.Length; i++)
			{
				if (content[i] != storedEmptyChar)
				{
					retval.Append(content[i]);
				}
			}
			return retval.ToString();
		}

		/// <summary>
		/// Scan and fill from input text which contains literals and blanks at their positions.
		/// </summary>
		private String GetContent_NONE(String text, int txtLen, char textUsesBlanksInsteadOfEmptyChar)
		{
			// Text indexes mask positions directly, so it cannot be longer than the mask; a
			// shorter text leaves the remaining editable positions blank.
			if (txtLen > maskLen)
			{
				Malformed(text);
			}
			char[] result = new char[this.editablePosCount];
			int cntr = 0;

			for (int i = 0; i < txtLen; i++)
			{
				if (!this.isLiteralPosition[i])
				{
					char c = text[i];
					// The blank character becomes storedEmptyChar; other characters must pass the
					// position's case rule and placeholder test or Malformed throws. Literal
					// positions are skipped without comparing them.
					if (c == textUsesBlanksInsteadOfEmptyChar)
					{
						result[cntr] = this.storedEmptyChar;
					}
					else
					{
						c = AppliedCase(c, this.placeholderTest[i]);
						if (!IsTypeValid(c, this.placeholderId[i]))
						{
							Malformed(text);
						}
						result[cntr] = c;
					}
					cntr++;
				}
			}
			while (cntr < editablePosCount)
			{
				result[cntr] = this.storedEmptyChar;
				cntr++;
			}
			return new String(result);
		}

		/// <summary>
		/// Scan and fill from input text which contains literals (EL for Empty Literals).
		/// </summary>
		private String GetContent_EL(String text, int txtLen)
		{
			// Every text character consumes at least one mask position, so a text longer than the
			// mask cannot match.
			if (txtLen > maskLen)
			{
				Malformed(text);
			}
			// Dynamic arrays of int
			int[][] candidate = new int[txtLen][];
			// candidate caches per text index and mask position whether the character fits (1),
			// does not (-1) or is untested (0); candTxt lists the positions to try per character,
			// numCands counts them, candIndex is the one being tried (-1 means the list must be
			// built) and contentEnd the position chosen.
			int[][] candTxt = new int[txtLen][];
			int[] numCands = new int[txtLen];
			int[] candIndex = new int[txtLen];
			int[] contentEnd = new int[txtLen];

			for (int i = 0; i < txtLen; i++)
			{
				candidate[i] = new int[maskLen];
				candTxt[i] = new int[maskLen];
				candIndex[i] = -1;
			}

			// Allow culturespecific case-translation
			String upperText = null;
			// Without case sensitivity, literals are also matched against the culture upper-case
			// form of the text.
			bool ignore = !this.CaseSensitive;
			if (ignore)
			{
				upperText = caseTable.ToUpper(text);
			}

			// Depth-first search: each character takes a candidate position after the previous
			// character's choice, and when a character runs out of candidates the search backs up
			// to the previous character and tries its next one.
			int i2 = 0;
			while (true)
			{
				if (candIndex[i2] == -1)
				{	// i.e. first attempt at txt[i2]
					char c = text[i2];
					numCands[i2] = 0;
					// Scans forward from the position after the previous choice, collecting
					// fitting positions and stopping after the first non-optional one, because a
					// required placeholder or a literal cannot be skipped. Example: mask 99-99,
					// text 1-34: position 1 rejects '-' and is optional, so '-' lands on the
					// literal and content is 1_34.
					for (int j = i2 > 0 ? contentEnd[i2 - 1] + 1 : 0; j < maskLen; j++)
					{
						int isCand = candidate[i2][j];
						if (isCand == 0)
						{
							if (!this.isLiteralPosition[j])
							{
								isCand = this.IsTypeValid(this.AppliedCase(c, placeholderTest[j]), placeholderId[j]) ? 1 : -1;
								// One-shot per pchar & placeholder
							}
							else
							{
								// Literal positions match by exact character or, when
								// case-insensitive, by upper-case form.
								isCand = (c == this.literalChar[j]) || (ignore && (upperText[i2] == this.upperLiteralChar[j])) ? 1 : -1;
							}
							candidate[i2][j] = isCand;
						}
						if (isCand > 0)
						{
							addCand(numCands, candTxt, i2, j);
						}
						if (!this.optional[j])
						{
							break;
						}
					}
				}
				candIndex[i2]++;
				// Moves to the next candidate; an exhausted list is reset for a rebuild and the
				// search backs up one character.
				if (candIndex[i2] == numCands[i2])
				{
					if (i2 == 0)
					{	// Worst case - no solution at all
						// The first character has nothing left, so no assignment of positions
						// exists.
						Malformed(text);
					}
					candIndex[i2] = -1;
					i2--;
				}
				else
				{
					contentEnd[i2] = candTxt[i2][candIndex[i2]];
					i2++;
					// Every character has a position, so the search is done.
					if (i2 == txtLen)
					{
						break;
					}
				}
			}

			char[] chars = new char[this.editablePosCount];
			int cntr = 0;
			int cntr2 = 0;
			// Builds content from the chosen positions: an editable position chosen by a character
			// gets it after the case rule, a chosen literal adds nothing, and unchosen editable
			// positions are blank.
			for (int i = 0; i < maskLen; i++)
			{
				if ((cntr < txtLen) && (contentEnd[cntr] == i))
				{
					if (!this.isLiteralPosition[i])
					{
						chars[cntr2++] = this.AppliedCase(text[cntr], this.placeholderTest[i]);
					}
					cntr++;
				}
				else
				{
					if (!this.isLiteralPosition[i])
					{
						chars[cntr2++] = this.storedEmptyChar;
					}
				}
			}
			return new String(chars);
		}

		/// <summary>
		/// Scan and fill from input text which contains blanks (NL for No Literals)
		/// </summary>
		private String GetContent_NL(String text, int txtLen, char blankChar)
		{
			// Text holds one character per editable position and no literals, so it may not exceed
			// editablePosCount.
			if (txtLen > editablePosCount)
			{
				Malformed(text);
			}
			char[] tmpResult = new char[this.editablePosCount];
			int cntr = 0;
			int cntr2 = 0;

			// cntr walks text and content together while cntr2 walks the mask, skipping literal
			// positions.
			while (cntr < txtLen)
			{
				if (!this.isLiteralPosition[cntr2])
				{
					char c = text[cntr];
					if (c != blankChar)
					{
						c = AppliedCase(c, this.placeholderTest[cntr2]);
						if (!IsTypeValid(c, this.placeholderId[cntr2]))
						{
							Malformed(text);
						}
						tmpResult[cntr] = c;
					}
					else
					{
						tmpResult[cntr] = this.storedEmptyChar;
					}
					cntr++;
				}
				cntr2++;
			}
			for (; cntr < editablePosCount; cntr++)
			{
				tmpResult[cntr] = this.storedEmptyChar;
			}
			return new String(tmpResult);
		}

		private void addCand(int[] numCands, int[][] candTxt, int index1, int index2)
		{
			// Appends mask position index2 to the list of text index index1, except within a
			// shifting run: if the previous mask position is also a shifting placeholder already
			// listed, index2 goes in front of it, so later run positions are tried first. Example:
			// list [3] with positions 3 and 4 both shifting becomes [4, 3].
			int i = numCands[index1];

			numCands[index1] = i + 1;
			if (i > 0 && !this.isLiteralPosition[index2] && this.followedByOptional[index2])
			{
				int j = index2 - 1;
				if (!this.isLiteralPosition[j] && this.followedByOptional[j])
				{
					for (int k = i - 1; k >= 0; k--)
					{
						if (candTxt[index1][k] == j)
						{
							for (int l = i; l > k; l--)
							{
								candTxt[index1][l] = candTxt[index1][l - 1];
							}
							i = k;
							break;
						}
					}
				}
			}
			candTxt[index1][i] = index2;
		}

		/// <summary>
		/// Scan and fill from input text which contains neither literals nor blanks.
		/// </summary>
		private String IgnoreBlanks(String text, int txtLen)
		{
			// result holds the content built so far and txt the raw characters placed, so they can
			// be revalidated after a shift; the New arrays are scratch copies for a trial shift.
			char[] result = new char[this.editablePosCount];
			char[] txt = new char[this.editablePosCount];
			char[] resultNew = new char[this.editablePosCount];
			char[] txtNew = new char[this.editablePosCount];
			bool rightShifted = false;
			int txtLcntr = 0;

			// Places text characters left to right, each on the next editable position accepting
			// it. A rejecting optional position stays blank; a rejecting required position stays
			// blank but sets rightShifted, after which the content placed so far must shift right
			// to cover it before the next character is placed.
			for (int i = 0; i < editablePosCount; i++)
			{
				if (txtLcntr < txtLen)
				{
					// The trial shift works on copies and only a successful one is swapped in;
					// when it fails, this position is blanked and the shift is tried again one
					// position further on.
					if (rightShifted)
					{
						Array.Copy(result, 0, resultNew, 0, i);
						Array.Copy(txt, 0, txtNew, 0, i);
						if (!IgnoreBlanks(resultNew, txtNew, i - 1))
						{	// Content ahead can't be shifted over
							result[i] = storedEmptyChar;
							txt[i] = this.storedEmptyChar;
							continue;
						}
						char[] tmpCharArr = result;
						result = resultNew;
						resultNew = tmpCharArr;
						tmpCharArr = txt;
						txt = txtNew;
						txtNew = tmpCharArr;
						rightShifted = false;
					}
					char c = AppliedCase(text[txtLcntr], this.placeholderTest[editablePosIndex[i]]);
					if (IsTypeValid(c, placeholderId[editablePosIndex[i]]))
					{	// Good
						result[i] = c;
						txt[i] = text[txtLcntr];
						txtLcntr++;
					}
					else
					{	// Fail
						result[i] = storedEmptyChar;
						txt[i] = this.storedEmptyChar;
						if (!this.optional[editablePosIndex[i]])
						{
							if (i == 0)
							{	// Cannot fill this first one - keep on getting prompt chars
								// A required first position can never be covered by shifting, so
								// placement stops and the leftover text triggers Malformed below.
								break;
							}
							rightShifted = true;
						}
					}
				}
				else
				{
					result[i] = this.storedEmptyChar;
					txt[i] = this.storedEmptyChar;
				}
			}
			if (txtLcntr < txtLen)
			{	// Something's left to copy - hence no solution found above
				Malformed(text);
			}
			// Finally moves characters of shifting runs to the right end of their runs.
			IgnoreBlanksValidate(result, txt);

			return new String(result);
		}

		/// <summary>
		/// Shifts the content up to stopAt one position to the right; returns false if it doesn't fit.
		/// </summary>
		private bool IgnoreBlanks(char[] dest, char[] destTxt, int stopAt)
		{
			// Walks from stopAt leftwards, pulling each placed character from actIndex into
			// dstIndex, one or more places to its right. Characters placed on optional positions
			// are retrace points; when a required position cannot be filled, the latest retrace
			// point is undone so its character can serve further left. Positions left without a
			// character must be optional, or the shift fails.
			int actIndex = stopAt - 1;
			int dstIndex = stopAt;
			int[] retraceAct = new int[stopAt];
			int[] retraceDst = new int[stopAt];
			int retCntr = 0;

			while (dstIndex >= 0)
			{
				// Skips blanks in the source range.
				while ((actIndex >= 0) && (destTxt[actIndex] == this.storedEmptyChar))
				{
					actIndex--;
				}
				if (actIndex < 0)
				{
					// Source exhausted: the remaining destination positions are blanked while
					// optional, and reaching the start means success.
					for (; (dstIndex >= 0) && this.optional[this.editablePosIndex[dstIndex]]; dstIndex--)
					{
						dest[dstIndex] = this.storedEmptyChar;
						destTxt[dstIndex] = this.storedEmptyChar;
					}
					if (dstIndex < 0)
					{	// break OK
						break;
					}
					if (retCntr > 0)
					{	// No right shift over literals => get last retrace
						retCntr--;
						actIndex = retraceAct[retCntr];
						dstIndex = retraceDst[retCntr];
						dest[dstIndex] = this.storedEmptyChar;
						destTxt[dstIndex] = this.storedEmptyChar;
						dstIndex--;
					}
					else
					{
						return false;
					}
				}
				char c = AppliedCase(destTxt[actIndex], this.placeholderTest[this.editablePosIndex[dstIndex]]);
				if (this.IsTypeValid(c, placeholderId[this.editablePosIndex[dstIndex]]))
				{
					dest[dstIndex] = c;
					destTxt[dstIndex] = destTxt[actIndex];
					if (this.optional[this.editablePosIndex[dstIndex]])
					{	// Additional (new) retrace point
						retraceAct[retCntr] = actIndex;
						retraceDst[retCntr] = dstIndex;
						retCntr++;
					}
					actIndex--;
				}
				else
				{
					// A character that doesn't fit an optional destination leaves it blank and is
					// tried one position further left.
					if (this.optional[this.editablePosIndex[dstIndex]])
					{
						dest[dstIndex] = this.storedEmptyChar;
					}
					else if (retCntr > 0)
					{	// Get a retrace
						retCntr--;
						actIndex = retraceAct[retCntr];
						dstIndex = retraceDst[retCntr];
						dest[dstIndex] = this.storedEmptyChar;
						destTxt[dstIndex] = this.storedEmptyChar;
					}
					else
					{	// No shifting allowed
						return false;
					}
				}
				dstIndex--;
			}
			return true;
		}

		/// <summary>
		/// Moves filled shifting optional positions to the right end of their run.
		/// </summary>
		private void IgnoreBlanksValidate(char[] dest, char[] destTxt)
		{
			// Scans right to left, so characters further right have already moved when an earlier
			// one is examined. Example: mask !99 with text 5 gives 5_ from the left-to-right fill,
			// which becomes _5 here.
			for (int i = editablePosCount - 2; i >= 0; i--)
			{
				if (dest[i] != this.storedEmptyChar)
				{
					bool optional = this.optional[this.editablePosIndex[i]];
					bool followedByOptional = this.followedByOptional[this.editablePosIndex[i]];
					if (optional && followedByOptional)
					{
						// Add the chars to right
						int followNum = i + 1;
						// Extends over adjacent mask positions, with no literal between, that are
						// empty, shifting and accept the character; the last one reached receives
						// it.
						while (followNum < editablePosCount && this.editablePosIndex[followNum] - 1 == this.editablePosIndex[followNum - 1]
							&& dest[followNum] == this.storedEmptyChar && this.followedByOptional[this.editablePosIndex[followNum]])
						{
							if (!this.IsTypeValid(this.AppliedCase(destTxt[i], placeholderTest[this.editablePosIndex[followNum]]), placeholderId[this.editablePosIndex[followNum]]))
							{
								break;
							}
							followNum++;
						}
						followNum--;
						if (followNum > i)
						{
							dest[followNum] = dest[i];
							dest[i] = storedEmptyChar;
						}
					}
				}
			}
		}

		/// <summary>
		/// CheckRequiredPositions
		/// </summary>
		internal string CheckRequiredPositions(string content)
		{
			// conArr receives the rearranged runs, while content stays the source for the checks.
			char[] conArr = content.ToCharArray();
			for (int i = 0; i < this.editablePosCount;)
			{
				bool optional = this.optional[this.editablePosIndex[i]];
				// A blank required position makes the whole content invalid.
				if (!optional && content[i] == this.storedEmptyChar)
				{
					return null;
				}
				else if (optional && this.followedByOptional[this.editablePosIndex[i]])
				{	// No check before each position
					int runThrough = i + 1;
					while (true)
					{	// Look for the end of the run
						if (runThrough >= editablePosCount || (this.editablePosIndex[runThrough] - 1 != this.editablePosIndex[runThrough - 1]))
						{
							break;
						}
						if (runThrough >= editablePosCount || (!this.followedByOptional[this.editablePosIndex[runThrough]]))
						{
							break;
						}
						runThrough++;
					}
					// Either the last place in a run or a single place if break from initial loop - is any optional runspace left?
					runThrough--;
					if (i < runThrough)
					{	// Yep - block is evaluated entirely
						// Runs of two or more adjacent shifting positions are right-aligned by
						// CheckRequiredBlock, which fails when required positions in the run
						// cannot be filled. Example: mask !99 with content 5_ returns _5.
						if (!this.CheckRequiredBlock(conArr, content, i, runThrough))
						{
							return null;
						}
						i = runThrough;
					}
				}
				i++;
			}
			return new String(conArr);
		}
		
		/// <summary>
		/// CheckRequiredBlock
		/// </summary>
		/// <param name="conArrMirror">Op content array</param>
		/// <param name="content">Fix content from</param>
		/// <param name="minEditablePosIndex">Start of 'run'</param>
		/// <param name="maxEditablePosIndex">End of 'run'</param>
		private bool CheckRequiredBlock(char[] conArrMirror, String content, int minEditablePosIndex, int maxEditablePosIndex)
		{
			// Same backtracking right alignment as the array overload of IgnoreBlanks, confined to
			// one run: characters are taken from content right to left and written into
			// conArrMirror from the run's end, optional positions receiving characters are retrace
			// points, and false means a required position cannot be filled.
			int storedContentPosn = maxEditablePosIndex;
			int editablePosIndex2 = maxEditablePosIndex;
			int[] retraceStoredContentPosn = new int[maxEditablePosIndex - minEditablePosIndex + 1];
			int[] retraceEditablePosIndex2 = new int[maxEditablePosIndex - minEditablePosIndex + 1];
			int retCntr = 0;
			while (editablePosIndex2 >= minEditablePosIndex)
			{
				while ((storedContentPosn >= minEditablePosIndex) && (content[storedContentPosn] == this.storedEmptyChar))
				{
					storedContentPosn--;
				}
				if (storedContentPosn < minEditablePosIndex)
				{
					for (; editablePosIndex2 >= minEditablePosIndex && this.optional[this.editablePosIndex[editablePosIndex2]]; editablePosIndex2--)
					{
						conArrMirror[editablePosIndex2] = this.storedEmptyChar;
					}
					if (editablePosIndex2 < minEditablePosIndex)
					{
						break;
					}
					if (retCntr > 0)
					{	// No right shift over literals means no solutions 
						retCntr--;
						storedContentPosn = retraceStoredContentPosn[retCntr];
						editablePosIndex2 = retraceEditablePosIndex2[retCntr];
						conArrMirror[editablePosIndex2] = this.storedEmptyChar;
						editablePosIndex2--;
					}
					else
					{
						return false;
					}
				}
				char c = AppliedCase(content[storedContentPosn], this.placeholderTest[this.editablePosIndex[editablePosIndex2]]);
				if (this.IsTypeValid(c, placeholderId[this.editablePosIndex[editablePosIndex2]]))
				{
					conArrMirror[editablePosIndex2] = c;
					if (this.optional[this.editablePosIndex[editablePosIndex2]])
					{
						retraceStoredContentPosn[retCntr] = storedContentPosn;
						retraceEditablePosIndex2[retCntr] = editablePosIndex2;
						retCntr++;
					}
					storedContentPosn--;
				}
				else
				{
					if (this.optional[this.editablePosIndex[editablePosIndex2]])
					{
						conArrMirror[editablePosIndex2] = this.storedEmptyChar;
					}
					else if (retCntr > 0)
					{
						retCntr--;
						storedContentPosn = retraceStoredContentPosn[retCntr];
						editablePosIndex2 = retraceEditablePosIndex2[retCntr];
						conArrMirror[editablePosIndex2] = this.storedEmptyChar;
					}
					else
					{
						return false;
					}
				}
				editablePosIndex2--;
			}
			return true;
		}

		/// <summary>
		/// Calculates the editable positions around the current selection of the host control:
		/// the last one before it, the first two in or after it, the first one after it and the
		/// starts of the previous and next blocks of editable positions.
		/// </summary>
		private void CalcSels(int maxLen)
		{
			// The main scan covers only positions below maxLen, the text length. Example: mask
			// 99-99, text 12-34, caret at 1: newSelConfirmed is 0, newSelMIN stays -1, newSelMax
			// and newSelEndless are 1, selWithinSize is 0 and newSelDot is 3.
			this.newSelStart = this.hostIconst.GetSelStart();
			this.newSelLen = this.hostIconst.GetSelLength();
			this.selWithinSize = 0;

			this.newSelConfirmed = -1;
			this.newSelMIN = -1;
			this.newSelMax = -1;
			this.newSelEndless = -1;
			this.newSelPrevBlock = -1;
			this.newSelDot = -1;

			bool blockStarts = true;
			bool startReached = false;
			bool nextBlockFound = false;
			int prevBlockStart = -1;
			int blockStart = -1;
			int selScanCntr = 0;
			for (; selScanCntr < maxLen; selScanCntr++)
			{
				// blockStarts is true at the start and after each literal, so the first editable
				// position after it begins a new block.
				if (!this.isLiteralPosition[selScanCntr])
				{
					if (blockStarts)
					{
						blockStarts = false;
						blockStart = selScanCntr;
						if (selScanCntr > this.newSelStart && !nextBlockFound)
						{
							this.newSelDot = selScanCntr;
							nextBlockFound = true;
						}
					}
					// Editable positions before the selection: the last one is the target of Left
					// and Backspace.
					if (selScanCntr < this.newSelStart)
					{
						this.newSelConfirmed = selScanCntr;
						continue;
					}
					// The first editable position at or after the selection start fixes the
					// previous block used by Shift+Tab.
					if (!startReached)
					{
						this.newSelPrevBlock = prevBlockStart;
						startReached = true;
					}
					// Inside the selection the first editable position becomes newSelMIN, the
					// second newSelMax, and all are counted.
					if (selScanCntr < this.newSelStart + this.newSelLen)
					{
						if (this.newSelMIN == -1)
						{
							this.newSelMIN = selScanCntr;
						}
						else if (this.newSelMax == -1)
						{
							this.newSelMax = selScanCntr;
						}
						this.selWithinSize++;
						continue;
					}
					// With a bare caret at or before the start of this block, Tab stays on this
					// block.
					if (this.newSelLen == 0 && !nextBlockFound && this.newSelStart <= blockStart)
					{
						this.newSelDot = blockStart;
						nextBlockFound = true;
					}
					// First editable position after the selection: it becomes newSelMax when the
					// selection held fewer than two, and newSelEndless in any case; the scan stops
					// here.
					if (this.newSelMax == -1)
					{
						this.newSelMax = selScanCntr;
					}
					this.newSelEndless = selScanCntr;
					break;
				}
				if (!blockStarts)
				{
					blockStarts = true;
					prevBlockStart = blockStart;
				}
			}
			// Caret beyond the editable positions of the text: at the mask end or on a literal,
			// Shift+Tab goes to the last block seen, otherwise to the one before it.
			if (!startReached)
			{
				if (this.newSelStart == this.maskLen || this.isLiteralPosition[this.newSelStart])
				{
					this.newSelPrevBlock = blockStart;
				}
				else
				{
					this.newSelPrevBlock = prevBlockStart;
				}
			}
			// No next block inside the text: the rest of the mask is scanned and newSelDot becomes
			// the next block start other than the caret position.
			if (!nextBlockFound)
			{
				for (; selScanCntr < this.maskLen; selScanCntr++)
				{
					if (this.isLiteralPosition[selScanCntr])
					{
						blockStarts = true;
					}
					else if (blockStarts)
					{
						if (selScanCntr != this.newSelStart)
						{
							this.newSelDot = selScanCntr;
							return;
						}
						blockStarts = false;
					}
				}
			}
		}

		/// <summary>
		/// Handles navigation and deletion keys in masked mode.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.OnKeyDown"]/*' />
		internal void OnKeyDown(KeyEventArgs e)
		{
			if (!this.IsMaskedMode())
			{
				return;
			}

			// Erroneous text is replaced by the mask's empty state before any key is processed.
			if (this.textErroneous)
			{
				this.ResetContent();
			}

			Keys k = e.KeyCode;
			// Free-format entry, Ctrl or Alt combinations and shifted keys other than Shift+Tab
			// get default handling, so Shift+arrow selection still works.
			if ((this.showLiteralsMode == ShowLiteralsEnum.FreeFormatEntry)
				|| (e.Modifiers & (Keys.Control | Keys.Alt)) != 0
				|| ((e.Modifiers & Keys.Shift) == Keys.Shift && k != Keys.Tab))
			{
				return;
			}
			// Only the keys listed are handled; all others reach the host unchanged.
			switch (k)
			{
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
				{
					String text = this.hostIconst.GetText();
					int txtLen = text.Length;
					// Empty text: Tab leaves the control at once, and other keys first restore the
					// empty display except in WhenNextStarted, which shows nothing until typing.
					if (txtLen == 0)
					{
						if (k == Keys.Tab)
						{
							if ((e.Modifiers & Keys.Shift) == 0)
							{
								this.hostIconst.TabToNextControl(true, true);
							}
							else
							{
								this.hostIconst.TabToNextControl(false, true);
							}
							e.Handled = true;
							return;
						}
						if (showLiteralsMode != ShowLiteralsEnum.WhenNextStarted)
						{
							ResetContent();
							hostIconst.Select(0, 0);
							text = hostIconst.GetText();
							txtLen = text.Length;
							e.Handled = true;
						}
					}

					// End with the caret at the end of a partial display first pads the text to
					// the whole mask with prompts and literals, so the default End handling
					// reaches the true end.
					if ((k == Keys.End) && (txtLen < maskLen) && (showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled ||
						showLiteralsMode == ShowLiteralsEnum.WhenNextStarted))
					{
						this.newSelStart = hostIconst.GetSelStart();
						if (this.newSelStart == txtLen)
						{
							StringBuilder retval = new StringBuilder(text, maskLen);
							while (txtLen < maskLen)
							{
								if (!isLiteralPosition[txtLen])
								{
									retval.Append(promptChar);
								}
								else
								{
									retval.Append(literalChar[txtLen]);
								}
								txtLen++;
							}
							SetText(retval.ToString());
						}
					}

					// These keys keep the default caret movement after the padding above.
					if ((k == Keys.Home) || (k == Keys.End) || (k == Keys.Up) || (k == Keys.Down)
						|| (k == Keys.Prior) || (k == Keys.Next))
					{
						return;
					}
					CalcSels(txtLen);
					if (k == Keys.Left || k == Keys.Right)
					{
						if (k == Keys.Left)
						{
							// Left selects the previous editable position, or goes to the start
							// when there is none.
							if (this.newSelConfirmed != -1)
							{
								hostIconst.Select(this.newSelConfirmed, 1);
							}
							else
							{
								hostIconst.Select(0, 0);
							}
						}
						else
						{	// (k == Keys.Right)
							if (this.newSelStart < txtLen)
							{
								// With a multi-position selection, Right jumps past it to the
								// first editable position after it; otherwise it selects
								// newSelMax, which for a bare caret is the position at or after
								// the caret. The text end is the fallback.
								if (this.newSelLen > 1 && selWithinSize > 0)
								{
									if (this.newSelEndless != -1)
									{
										hostIconst.Select(newSelEndless, 1);
									}
									else
									{
										hostIconst.Select(txtLen, 0);
									}
								}
								else
								{
									if (this.newSelMax != -1)
									{
										hostIconst.Select(newSelMax, 1);
									}
									else
									{
										hostIconst.Select(txtLen, 0);
									}
								}
							}
							else
							{
								// At the end of a partial display Right reveals one more position:
								// WhenPrevFilled appends a prompt and then its following literals,
								// WhenNextStarted appends pending literals, then the prompt, then
								// trailing literals if only literals remain.
								if (txtLen < maskLen && (showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled || showLiteralsMode == ShowLiteralsEnum.WhenNextStarted))
								{
									StringBuilder retval = new StringBuilder(text, maskLen);
									if (this.showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled)
									{
										retval.Append(promptChar);
										txtLen++;
										while (txtLen < maskLen && this.isLiteralPosition[txtLen])
										{
											retval.Append(literalChar[txtLen]);
											txtLen++;
										}
									}
									else
									{
										while (txtLen < maskLen && this.isLiteralPosition[txtLen])
										{
											retval.Append(literalChar[txtLen]);
											txtLen++;
										}
										retval.Append(promptChar);
										txtLen++;
										if (txtLen < maskLen)
										{
											int end = txtLen;
											while (end < maskLen && this.isLiteralPosition[end])
											{
												end++;
											}
											if (end == maskLen)
											{
												retval.Append(literalChar, txtLen, end - txtLen);
												txtLen = end;
											}
										}
									}
									SetText(retval.ToString());
									hostIconst.Select(txtLen, 0);
								}
							}
						}
					}
					else if (k == Keys.Delete || k == Keys.Back)
					{
						// Whole text selected: Delete empties it and Backspace restores the empty
						// display.
						if (this.newSelLen == txtLen)
						{
							if (k == Keys.Delete)
							{
								SetText("");
							}
							else
							{
								ResetContent();
							}
						}
						else
						{
							// BlockDelete
							if (this.newSelStart + this.newSelLen == txtLen)
							{
								// A deletion reaching the end of a partial display shortens the
								// text instead of writing prompts; the cut is at the selection
								// start, or the previous editable position for Backspace with a
								// bare caret. WhenNextStarted also drops literals before the cut,
								// WhenPrevFilled keeps literals after it.
								if (this.showLiteralsMode == ShowLiteralsEnum.WhenNextStarted || this.showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled)
								{
									if (k == Keys.Delete && this.selWithinSize > 0 || (k == Keys.Back && (newSelLen == 0
										&& newSelConfirmed != -1 || this.selWithinSize > 1)))
									{
										int fix = this.newSelStart;
										if (this.newSelLen == 0)
										{
											fix = this.newSelConfirmed;
										}
										if (this.showLiteralsMode == ShowLiteralsEnum.WhenNextStarted)
										{
											fix--;
											for (; fix >= 0 && this.isLiteralPosition[fix]; fix--)
											{
											}
											fix++;
										}
										else
										{
											while (fix < txtLen && this.isLiteralPosition[fix])
											{
												fix++;
											}
										}
										SetText(text.Substring(0, fix));
										hostIconst.Select(fix, 0);
										e.Handled = true;
										return;
									}
								}
							}
							// Otherwise editable positions become prompts: the whole selection
							// when it covers two or more, or when Delete hits one filled position;
							// Backspace blanks the previous editable position, and Delete blanks
							// newSelMax.
							if (this.selWithinSize > 1 || (k == Keys.Delete && this.selWithinSize == 1 && text[this.newSelStart] != this.promptChar))
							{
								char[] filtered = text.ToCharArray();
								for (int fix = newSelMIN; fix < this.newSelStart + this.newSelLen; fix++)
								{
									if (!this.isLiteralPosition[fix])
									{
										filtered[fix] = this.promptChar;
									}
								}
								SetText(new string(filtered));
								hostIconst.Select(newSelMIN, 1);
							}
							else if (k == Keys.Back && this.newSelConfirmed != -1)
							{
								char[] filtered = text.ToCharArray();
								filtered[newSelConfirmed] = promptChar;
								SetText(new string(filtered));
								hostIconst.Select(this.newSelConfirmed, 1);
							}
							else if (k == Keys.Delete && this.newSelMax != -1)
							{
								char[] filtered = text.ToCharArray();
								filtered[newSelMax] = promptChar;
								SetText(new string(filtered));
								hostIconst.Select(this.newSelMax, 1);
							}
						}
					}
					else if (k == Keys.Tab)
					{
						if ((e.Modifiers & Keys.Shift) == 0)
						{
							// No next block: the caret goes to the end of the mask, so Tab first
							// leaves the last block and only passes focus on when already at the
							// end.
							if (newSelDot == -1 && this.newSelStart < maskLen)
							{
								newSelDot = this.maskLen;
							}
							if (newSelDot == -1)
							{
								hostIconst.TabToNextControl(true, true);
							}
							else
							{
								// A target beyond the current text is reached by padding the text
								// with prompts and literals.
								if (newSelDot > txtLen)
								{	// will never hit single posn selection here
									StringBuilder retval = new StringBuilder(text, maskLen);
									while (txtLen < newSelDot)
									{
										if (!isLiteralPosition[txtLen])
										{
											retval.Append(promptChar);
										}
										else
										{
											retval.Append(literalChar[txtLen]);
										}
										txtLen++;
									}
									SetText(retval.ToString());
								}
								hostIconst.Select(newSelDot, newSelDot < txtLen ? 1 : 0);
							}
						}
						else
						{	// Shift+Tab moves back to the previous block
							if (this.newSelPrevBlock != -1)
							{
								hostIconst.Select(this.newSelPrevBlock, 1);
							}
							else
							{
								hostIconst.TabToNextControl(false, true);
							}
						}
					}
					// Every handled key that gets this far is consumed.
					e.Handled = true;
				}
					break;
			}
		}

		/// <summary>
		/// Refills the run of shifting positions ending at txtLcntr with the text before selStart,
		/// moved one position to the right. Returns false if it doesn't fit.
		/// </summary>
		private bool RightFractured(String text, int txtLen, int selStart, StringBuilder content, int txtLcntr)
		{
			// Walks left from txtLcntr over the shifting run it belongs to; literals end the walk
			// since followedByOptional is false there. Only a run starting before selStart lets
			// the text before selStart move right within it.
			int cntr = txtLcntr;
			for (; cntr >= 0 && followedByOptional[cntr]; cntr--)
			{
			}
			cntr++;
			if (cntr < selStart)
			{
				// Refills the run from right to left with the non-prompt characters of the text
				// before selStart, with the retrace scheme of CheckRequiredBlock; leftover
				// optional positions become prompts, while a leftover required one undoes the last
				// retrace.
				int ed1 = selStart - 1;
				int crntr2 = txtLcntr;
				int[] retraceText = new int[txtLcntr - cntr];
				int[] retraceContent = new int[txtLcntr - cntr];
				int retCntr = 0;
				while (crntr2 >= cntr)
				{
					while ((ed1 >= cntr) && (text[ed1] == promptChar))
					{
						ed1--;
					}
					if (ed1 < cntr)
					{
						for (; crntr2 >= cntr && this.optional[crntr2]; crntr2--)
						{
							content[crntr2] = this.promptChar;
						}
						if (crntr2 < cntr)
						{
							break;
						}
						if (retCntr > 0)
						{	// Try next retrace point
							retCntr--;
							ed1 = retraceText[retCntr];
							crntr2 = retraceContent[retCntr];
							content[crntr2] = this.promptChar;
							crntr2--;
						}
						else
						{	// No other chance
							return false;
						}
					}
					char c = AppliedCase(text[ed1], this.placeholderTest[crntr2]);
					if (this.IsTypeValid(c, placeholderId[crntr2]))
					{
						content[crntr2] = c;
						if (this.optional[crntr2])
						{
							retraceText[retCntr] = ed1;
							retraceContent[retCntr] = crntr2;
							retCntr++;
						}
						ed1--;
					}
					else
					{
						if (this.optional[crntr2])
						{
							content[crntr2] = this.promptChar;
						}
						else if (retCntr > 0)
						{
							retCntr--;
							ed1 = retraceText[retCntr];
							crntr2 = retraceContent[retCntr];
							content[crntr2] = this.promptChar;
						}
						else
						{
							return false;
						}
					}
					crntr2--;
				}
				return true;
			}
			// No run reaches back before selStart, so nothing can be shifted.
			return false;
		}

		/// <summary>
		/// Tries to place a typed char rejected at parsePos at a later position, leaving the
		/// positions skipped over as prompts.
		/// </summary>
		/// <param name="previousText">Current text of the control</param>
		/// <param name="txtLen">Actual text length</param>
		/// <param name="newTyped">Char typed</param>
		/// <param name="parsePos">Position where the char was rejected</param>
		/// <returns><c>true</c> if the char was placed; <c>false</c> otherwise.</returns>
		private bool TryShift(String previousText, int txtLen, char newTyped, int parsePos)
		{
			// chars starts as the current text and receives all changes, written to the host only
			// on success; mustShift records that a required position was skipped, so
			// RightFractured must move earlier input right before the character can be placed.
			StringBuilder chars = new StringBuilder(previousText, this.maskLen);
			bool mustShift = !this.optional[parsePos];
			// The rejected position becomes a prompt, appended if it lies beyond the text.
			if (parsePos < txtLen)
			{
				chars[parsePos] = this.promptChar;
			}
			else
			{
				chars.Append(this.promptChar);
			}
			bool done = false;
			int fix = parsePos + 1;
			for (; fix < maskLen; fix++)
			{
				// At a literal the typed character may stand for it, or for a literal after
				// whitespace literals in the same run. Example: mask 99-99 with text 1 in
				// WhenPrevFilled, typing '-' gives 1_- with the caret at 3.
				if (this.isLiteralPosition[fix])
				{
					if (mustShift && !this.RightFractured(previousText, txtLen, parsePos, chars, fix - 1))
					{
						return false;
					}
					bool matched = false;
					do
					{
						if (!matched)
						{
							if (newTyped == this.literalChar[fix]
								|| (!this.CaseSensitive && this.caseTable.ToUpper(newTyped) == this.upperLiteralChar[fix]))
							{
								matched = true;
							}
							else if (!char.IsWhiteSpace(this.literalChar[fix]))
							{
								break;
							}
						}
						// Literals beyond the text are appended, and the loop runs to the end of
						// the literal run even after the match.
						if (fix >= txtLen)
						{
							chars.Append(literalChar[fix]);
						}
						fix++;
					} while (fix < maskLen && this.isLiteralPosition[fix]);
					if (!matched)
					{
						return false;
					}
					this.SetText(chars.ToString());
					txtLen = chars.Length;
					if (fix < txtLen)
					{	// Select next
						this.hostIconst.Select(fix, 1);
					}
					else
					{
						this.hostIconst.Select(txtLen, 0);
					}
					done = true;
					break;
				}

				char c2 = this.AppliedCase(newTyped, this.placeholderTest[fix]);
				// An accepting editable position takes the character, provided RightFractured
				// succeeds when a required position was skipped; otherwise it is treated like a
				// rejecting one.
				if (this.IsTypeValid(c2, this.placeholderId[fix]))
				{
					if (!mustShift || this.RightFractured(previousText, txtLen, parsePos, chars, fix - 1))
					{
						if (fix < txtLen)
						{
							chars[fix] = c2;
						}
						else
						{
							chars.Append(c2);
						}
						this.newSelMax = -1;
						fix++;
						// Finds the next editable position for the new selection: none left means
						// caret at the mask end with trailing literals appended; one inside the
						// text is selected; one beyond it is reached by appending literals in
						// WhenPrevFilled, while WhenNextStarted leaves the caret after the typed
						// character.
						for (int next = fix; next < maskLen; next++)
						{
							if (!this.isLiteralPosition[next])
							{
								this.newSelMax = next;
								break;
							}
						}
						if (this.newSelMax == -1)
						{
							this.newSelStart = maskLen;
							this.newSelLen = 0;
							if (fix >= txtLen)
							{
								chars.Append(literalChar, fix, maskLen - fix);
							}
						}
						else if (this.newSelMax < txtLen)
						{
							this.newSelStart = this.newSelMax;
							this.newSelLen = 1;
						}
						else if (this.showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled)
						{
							this.newSelStart = this.newSelMax;
							this.newSelLen = 0;
							chars.Append(literalChar, fix, this.newSelMax - fix);
						}
						else if (this.showLiteralsMode == ShowLiteralsEnum.WhenNextStarted)
						{
							this.newSelStart = fix;
							this.newSelLen = 0;
						}
						this.SetText(chars.ToString());
						this.hostIconst.Select(this.newSelStart, this.newSelLen);
						done = true;
						break;
					}
				}
				// Each rejecting position becomes a prompt, and skipping a required one turns
				// mustShift on.
				mustShift |= !this.optional[fix];
				if (fix < txtLen)
				{
					chars[fix] = this.promptChar;
				}
				else
				{
					chars.Append(this.promptChar);
				}
			}
			// Auto-tab fires only when placement ended at the end of the mask, and is deferred
			// during an IME composition.
			if (done && fix == maskLen && this.autoTab)
			{
				if (!this.ImeComposition)
				{
					this.hostIconst.TabToNextControl(true, false);
				}
				else
				{
					this.doNextTab = true;
				}
			}
			return done;
		}

		/// <summary>
		/// Filters typed chars in masked mode: overtypes selected positions, appends at the end
		/// of the text and tries to shift over optional positions for rejected chars.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.OnKeyPress"]/*' />
		internal void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!this.IsMaskedMode() || this.showLiteralsMode == ShowLiteralsEnum.FreeFormatEntry)
			{
				return;
			}
			// Every character is consumed in masked mode, so typing never reaches the host
			// unfiltered; characters below space are just dropped here.
			e.Handled = true;
			if (e.KeyChar < ' ')
			{
				return;
			}

			String text = this.hostIconst.GetText();
			int txtLen = text.Length;
			this.CalcSels(txtLen);
			// Typing over the whole text first resets it; in WhenNextStarted the first editable
			// position is then selected, as the empty display has none to select.
			if (newSelStart == 0 && newSelLen == txtLen)
			{
				ResetContent();
				text = hostIconst.GetText();
				txtLen = text.Length;
				if (showLiteralsMode == ShowLiteralsEnum.WhenNextStarted)
				{	// Reset cursor to first typeable position
					for (int fix = 0; fix < txtLen; fix++)
					{
						if (!this.isLiteralPosition[fix])
						{
							hostIconst.Select(fix, 1);
							break;
						}
					}
				}
				CalcSels(txtLen);
			}
			// A bare caret inside the text, or any caret when the mask is full, becomes a
			// one-position selection of the next editable position so the character overtypes it;
			// a full mask with nothing left ignores the character.
			if (newSelLen == 0)
			{
				if (txtLen == this.maskLen || newSelStart < txtLen)
				{
					if (this.newSelMax != -1)
					{
						this.hostIconst.Select(newSelMax, 1);
					}
					else
					{
						this.hostIconst.Select(txtLen, 0);
						if (txtLen == maskLen)
						{
							return;
						}
					}
					this.CalcSels(txtLen);
				}
			}
			if (this.newSelLen > 0)
			{
				// A selection holding only literals just moves on to the next editable position.
				if (this.selWithinSize == 0)
				{
					if (this.newSelMax != -1)
					{
						hostIconst.Select(newSelMax, 1);
						return;
					}
					hostIconst.Select(txtLen, 0);
					return;
				}
				// Overtype
				char c = this.AppliedCase(e.KeyChar, this.placeholderTest[this.newSelMIN]);
				if (!this.IsTypeValid(c, placeholderId[this.newSelMIN]))
				{
					// A rejected character may still be placed further on by TryShift, and a
					// C1TextBox host gets RaiseInvalidInput either way.
					if (this.skipOptional)
					{
						this.TryShift(text, txtLen, e.KeyChar, this.newSelMIN);
					}
					C1TextBox textBox = this.hostIconst as C1TextBox;
					if (textBox != null)
					{
						textBox.RaiseInvalidInput(new EventArgs());
					}
					return;
				}
				char[] filter = text.ToCharArray();
				filter[newSelMIN] = c;
				if (this.selWithinSize > 1)
				{	// Reblank selection
					for (int fix = this.newSelMIN + 1; fix < this.newSelStart + this.newSelLen; fix++)
					{
						if (!this.isLiteralPosition[fix])
						{
							filter[fix] = this.promptChar;
						}
					}
				}
				SetText(new String(filter));
				// Advances the selection to the next editable position; at the end of a full mask
				// auto-tab may fire.
				if (newSelMax != -1)
				{
					hostIconst.Select(newSelMax, 1);
					return;
				}
				hostIconst.Select(txtLen, 0);
				if (txtLen == this.maskLen && this.autoTab)
				{
					if (!this.ImeComposition)
					{
						this.hostIconst.TabToNextControl(true, false);
						return;
					}
					this.doNextTab = true;
					return;
				}
			} // overtype END
			else if (showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled ||
				showLiteralsMode == ShowLiteralsEnum.WhenNextStarted)
			{
				StringBuilder chars = null;
				bool filled = false;
				// Appending at the end of a partial display: WhenPrevFilled checks the position at
				// the text end and then shows the literals after it.
				if (this.showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled)
				{
					char c = AppliedCase(e.KeyChar, this.placeholderTest[txtLen]);
					if (this.IsTypeValid(c, placeholderId[txtLen]))
					{
						chars = new StringBuilder(text, this.maskLen);
						chars.Append(c);
						txtLen++;
						while (txtLen < maskLen && this.isLiteralPosition[txtLen])
						{
							chars.Append(literalChar[txtLen]);
							txtLen++;
						}
						filled = true;
					}
					else if (this.skipOptional)
					{
						this.TryShift(text, txtLen, e.KeyChar, txtLen);
					}
				}
				else
				{
					// WhenNextStarted first appends the literals preceding the next placeholder,
					// then the character, then trailing literals if only literals remain.
					chars = new StringBuilder(text, this.maskLen);
					while (txtLen < maskLen && this.isLiteralPosition[txtLen])
					{
						chars.Append(literalChar[txtLen]);
						txtLen++;
						filled = true;
					}
					if (txtLen < maskLen)
					{
						char c = AppliedCase(e.KeyChar, this.placeholderTest[txtLen]);
						if (IsTypeValid(c, placeholderId[txtLen]))
						{
							chars.Append(c);
							txtLen++;
							if (txtLen < maskLen)
							{
								int end = txtLen;
								while (end < maskLen && this.isLiteralPosition[end])
								{
									end++;
								}
								if (end == maskLen)
								{
									chars.Append(literalChar, txtLen, end - txtLen);
									txtLen = end;
								}
							}
							filled = true;
						}
						else if (this.skipOptional)
						{
							// TryShift gets the text with the pending literals when some were
							// appended; on success it has already written the text, so filled is
							// cleared to keep it from being overwritten.
							if (this.TryShift(filled ? chars.ToString() : text, txtLen, e.KeyChar, txtLen))
							{
								filled = false;
							}
						}
					}
				}
				if (filled)
				{
					this.SetText(chars.ToString());
					hostIconst.Select(txtLen, 0);
					if (txtLen == maskLen && this.autoTab)
					{
						if (!this.ImeComposition)
						{
							this.hostIconst.TabToNextControl(true, false);
							return;
						}
						this.doNextTab = true;
					}
				}
			}
		}

		/// <summary>
		/// Applies the case conversion of a mask position.
		/// </summary>
		/// <returns>The casted char.</returns>
		private char AppliedCase(char c, int test)
		{
			// Any test value other than TestU and TestNoShift converts to lower case, using the
			// culture's TextInfo.
			switch (test)
			{
				case TestU: return caseTable.ToUpper(c);
				case TestNoShift: return c;
			}
			return caseTable.ToLower(c);
		}

		/// <summary>
		/// Checks whether a char is allowed by a built-in or custom placeholder.
		/// </summary>
		private bool IsTypeValid(char c, int id)
		{
			// Negative ids are built-in placeholders, and an unknown negative id rejects every
			// character.
			if (id < 0)
			{
				switch (id)
				{
					case PlaceholderHKatakana:
						return JpnHelper.IsSBCS(c);
					case PlaceholderHKatakana2:
						return JpnHelper.IsSBCS(c) && JpnHelper.IsKatakana(c);
					case PlaceholderWideDigit:
						return JpnHelper.IsDBCS(c) && CharHelper.IsDigit(c);
					case PlaceholderWKatakana:
						return JpnHelper.IsDBCS(c) && JpnHelper.IsKatakana(c);
					case PlaceholderHiragana:
						return JpnHelper.IsHiragana(c);
					case PlaceholderWideChar:
						return JpnHelper.IsDBCS(c);
					case PlaceholderSKatakana:
						return JpnHelper.IsSBCS(c) && JpnHelper.IsKatakana(c) && CharHelper.IsBigKana(c);
					case PlaceholderSpecialWKatakana:
						return JpnHelper.IsDBCS(c) && JpnHelper.IsKatakana(c) && CharHelper.IsBigKana(c);
					case PlaceholderSpecialHiragana:
						return JpnHelper.IsDBCS(c) && JpnHelper.IsHiragana(c) && CharHelper.IsBigKana(c);
					case PlaceholderWideSurrogate:
						return JpnHelper.IsSurrogate(c);
					// These tests use char.IsDigit and char.IsLetter, so Unicode digits and
					// letters beyond ASCII are accepted.
					case PlaceholderMustDigit:
					case PlaceholderDigit:
						return char.IsDigit(c);
					case PlaceholderDigitSignDigit:
						return char.IsDigit(c) || (c == '+' || c == '-');
					case PlaceholderMustAlpha:
					case PlaceholderAlpha:
						return char.IsLetter(c);
					case PlaceholderOptionalAlpha:
					case PlaceholderDefault:
						return char.IsLetter(c) || char.IsDigit(c);
					case PlaceholderPrintable:
					case PlaceholderAll:
						return true;
				}
				return false;
			}
			// Nonnegative ids index the custom collection, and Excluding inverts the lookup.
			// Example: LookupChars abc, not case-sensitive: 'B' is found through its lower-case
			// form, so it is valid, and invalid when Excluding is set.
			CustomPlaceholder pAt = custom[id];
			if (!pAt.CaseSensitive)
			{
				String lkUp = pAt.LookupChars;
				int index = lkUp.IndexOf(caseTable.ToLower(c));
				if (index == -1)
				{
					index = lkUp.IndexOf(caseTable.ToUpper(c));
				}
				return (pAt.Excluding != (index != -1));
			}
			return (pAt.Excluding != (pAt.LookupChars.IndexOf(c) != -1));
		}

		/// <summary>
		/// Sets the text of the host control if it changed.
		/// </summary>
		private void SetText(String newText)
		{
			// Writes only when the text differs, so unchanged text causes no host update.
			if (newText != this.hostIconst.GetText())
			{
				this.hostIconst.SetText(newText);
			}
		}

		/// <summary>
		/// Sets the text of the host control internally if it changed.
		/// </summary>
		private void SetEffectiveText(String newText)
		{
			// Same check, but the text goes through the host's InternalSetText.
			if (newText != this.hostIconst.GetText())
			{
				this.hostIconst.InternalSetText(newText);
			}
		}

		/// <summary>
		/// Throws for malformed content.
		/// </summary>
		private void Malformed(String text)
		{
			// Always throws, with the ErrorMessage property, possibly inherited from the host, or
			// a formatted default naming the text and the mask.
			String message = this.ErrorMessage;
			if (Util.IsStringEmpty(message))
			{
				message = String.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errEditMaskError, text, this.qualifiedMask);
			}
			throw new System.ApplicationException(message);
		}

		/// <summary>
		/// Clears all selected content. This method could be useful for a customized clipboard support.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.Clear"]/*' />
		internal void Clear()
		{
			if (!this.IsMaskedMode())
			{
				return;
			}
			this.newSelLen = this.hostIconst.GetSelLength();
			// No selection means nothing to clear; erroneous text is reset instead.
			if (this.newSelLen == 0)
			{
				return;
			}
			if (this.textErroneous)
			{
				this.ResetContent();
				return;
			}
			String text = this.hostIconst.GetText();
			int txtLen = text.Length;
			this.newSelStart = this.hostIconst.GetSelStart();
			// Whole text or free-format entry: the selected characters are simply removed.
			if (this.newSelLen == txtLen || (this.showLiteralsMode == ShowLiteralsEnum.FreeFormatEntry))
			{
				this.SetText(text.Remove(this.newSelStart, this.newSelLen));
				hostIconst.Select(newSelStart, 0);
				return;
			}
			this.CalcSels(txtLen);
			// A selection reaching the end of a partial display and holding editable positions
			// shortens the text, as Delete does in OnKeyDown.
			if (this.newSelStart + this.newSelLen == txtLen && this.selWithinSize > 0)
			{
				if (showLiteralsMode == ShowLiteralsEnum.WhenNextStarted || showLiteralsMode == ShowLiteralsEnum.WhenPrevFilled)
				{
					int fix = this.newSelStart;
					if (showLiteralsMode == ShowLiteralsEnum.WhenNextStarted)
					{
						fix--;
						for (; fix > 0 && this.isLiteralPosition[fix]; fix--)
						{
						}
						fix++;
					}
					else
					{
						while (fix < txtLen && this.isLiteralPosition[fix])
						{
							fix++;
						}
					}
					SetText(text.Substring(0, fix));
					hostIconst.Select(fix, 0);
					return;
				}
			}
			// Otherwise the selected editable positions become prompts and the first of them is
			// selected.
			if (this.selWithinSize > 0)
			{
				char[] filtered = text.ToCharArray();
				for (int fix = newSelMIN; fix < this.newSelStart + this.newSelLen; fix++)
				{
					if (!isLiteralPosition[fix])
					{
						filtered[fix] = this.promptChar;
					}
				}
				this.SetText(new String(filtered));
				hostIconst.Select(newSelMIN, 1);
			}
		}

		/// <summary>
		/// Copies currently selected content to clipboard then calls CLear(). This method could be
		/// useful for a customized clipboard support.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.Cut"]/*' />
		internal void Cut()
		{
			// Copy runs first, since Clear changes the text.
			Copy();
			Clear();
		}

		/// <summary>
		/// Copies current selected content to clipboard.
		/// </summary>
		/// <include file='doc\MaskInfo.uex' path='docs/doc[@for="MaskInfo.Copy"]/*' />
		internal void Copy()
		{
			this.newSelLen = this.hostIconst.GetSelLength();
			if (newSelLen == 0)
			{
				return;
			}
			String content = hostIconst.GetText();
			// Without an active mask, in free-format entry or with erroneous text the selection is
			// copied as is.
			if (!this.IsMaskedMode() || (this.showLiteralsMode == ShowLiteralsEnum.FreeFormatEntry)
				|| this.textErroneous)
			{
				content = content.Substring(hostIconst.GetSelStart(), newSelLen);
			}
			else
			{	// Copy with (or without) EL
				int txtLen = content.Length;
				// Refreshes newSelStart and newSelLen from the host for the loop below.
				this.CalcSels(txtLen);
				StringBuilder txt = new StringBuilder(newSelLen);
				// Prompts are always left out and literals are kept only with CopyWithLiterals.
				// Example: selecting all of 12-_4 copies 12-4, or 124 without literals.
				bool addLits = copyWithLiterals;
				for (int i = this.newSelStart; i < this.newSelStart + this.newSelLen; i++)
				{
					if (addLits)
					{
						if (isLiteralPosition[i] || content[i] != promptChar)
						{
							txt.Append(content[i]);
						}
					}
					else
					{
						if (!this.isLiteralPosition[i] && content[i] != promptChar)
						{
							txt.Append(content[i]);
						}
					}
				}
				content = txt.ToString();
			}

			// An empty result leaves the clipboard untouched, and a failure to set it is ignored.
			if (content.Length > 0)
			{
				try
				{
					System.Windows.Forms.Clipboard.SetDataObject(content, true);
				}
				catch (Exception)
				{ }
			}
		}

		/// <summary>
		/// Handler for the custom collection's Changed event; it does nothing, so a parsed mask
		/// keeps the placeholder ids and optional flags computed at parse time until EditMask is
		/// assigned again.
		/// </summary>
		private void OnCollectionChange(object sender, EventArgs e)
		{
		}
	}
}
