using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;

using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.GrapeCity.Editors.Fields;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	#region MaskInfo

	/// <summary>
	/// Provides an extended ability to edit masked values.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class MaskInfo : MarshalByRefObject, IDisposable, ISupportInitialize, ICustomTypeDescriptor, IComparerProvider
	{
		#region Mask Editing

		/// <summary>
		/// Null when no plain mask is set; HasEditMask and UsesEditMask test this field against
		/// null, so an empty mask string is always stored as null.
		/// </summary>
		private string editMask;										// text of the mask

		private bool autoTabWhenFilled = false;							// autotab when filled?

		/// <summary>
		/// Shown to the user in edit mode, while storedEmptyChar marks the same empty position
		/// inside content strings. GetContent maps one to the other.
		/// </summary>
		private char blank = '_';										// prompt character for empty mask positions in edit mode
		private char storedEmptyChar = '_';								// character stored in empty mask positions

		private PlaceholderCollection customPlaceholders;				// user-defined mask characters

		/// <summary>
		/// When true, a typed character that does not fit the current position may skip forward
		/// over positions until one accepts it (see SkipToMatchingPosition).
		/// </summary>
		private bool skipOptional = true;
		private bool saveLiterals = true;
		private bool saveBlanks;

		private ShowLiteralsEnum showLiteralsMethod = ShowLiteralsEnum.ShowAlways;  // literal display method
		/// <summary>
		/// Set through SetEditingState and read by IsEditing. Despite its name, a true value takes
		/// the mask out of masked mode (IsMaskedMode requires it to be false), and it makes
		/// GetDisplayText and GetContent work with literals shown.
		/// </summary>
		private bool showAlwaysLiterals = true;
		private Control control;										// text-based control hosting this mask
		private MaskInfoInheritFlags inherit = MaskInfoInheritFlags.All;
		private bool emptyAsNull;
		private IValueComparer uv;
		private string errorMessage = "";
		private bool caseSensitive;
		private bool copyWithLiterals = true;
		private bool isContentInvalid;
		/// <summary>
		/// The host control, seen through the input-behaviour interface; it supplies culture, text,
		/// selection and validation callbacks.
		/// </summary>
		private IInputBehavior mc;
		private TextInfo textInfo;
		private int charCount = 0;										// count of mask positions
		private char[] charMask;										// array of characters for each mask position
		private char[] ucMask;											// same, but case converted (upper-cased or identical)
		private bool[] isLiteralMask;									// array of flags indicating literalness for each mask position
		/// <summary>
		/// For a native mask letter the code is its index in editLetters minus editLetters.Length.
		/// With 19 letters, 'H' (index 0) gives -19 and 'C' (index 18) gives -1. Custom placeholder
		/// k gives k, and a regexp pattern field gives its field index.
		/// </summary>
		private int[] userMask;											// placeholder code for each mask position: negative for native mask characters, otherwise the index of the user-defined placeholder or pattern field
		/// <summary>
		/// Adjacent '!' positions form a group. ValidateContent, ContentChanged and Pair push the
		/// characters of such a group toward its right end.
		/// </summary>
		private bool[] mustTypeEmpty;									// array of flags set by the '!' modifier; such positions are filled from the right
		private bool[] isOptionalMask;									// array of flags indicating optionality
		private int[] pcMask;											// array of case conversion codes for each mask position
		/// <summary>
		/// varMask[k] is the mask position of the k-th editable position. Content strings are
		/// indexed by k, while display text is indexed by mask position.
		/// </summary>
		private int[] varMask;											// additional array to have direct access to editable positions
		/// <summary>
		/// Content strings produced by GetContent and MakeExactLength always have exactly this
		/// length.
		/// </summary>
		private int editablePositions;									// position count is counted only against keyboard editable positions (i.e. variable and user-defined)

		private string suspendedEditMask;
		private bool suspendInitialize;
		private bool isSpeakingMask;

		// selection state, filled by AnalyzeSelection
		private int selectionStart;
		private int selectionLength;
		private int selectedEditableCount;
		private int previousEditable;
		private int firstSelectedEditable;
		private int nextEditable;
		private int editableAfterSelection;
		private int previousGroupStart;
		private int nextGroupStart;

		private bool suspended;
		private bool suspendError;
		private bool trimEnd;
		private bool replacePromptWithSpace;
		private bool literalsRequired;

		/// <summary>
		/// Keyboard-editable positions:
		/// 0, 9 - digit
		/// # - digit or sign
		/// L, ? - letter
		/// A, a - letter or digit
		/// &amp;, C - any character
		/// </summary>
		private readonly string editLetters = "HK９ＫＪＺNＮＧＴ09#L?Aa&C";	// native mask characters; their order defines the placeholder codes below

		// placeholder codes of the native mask characters
		private const int PlaceholderHalfWidth = -19;
		private const int PlaceholderHalfWidthKatakana = -18;
		private const int PlaceholderFullWidthDigit = -17;
		private const int PlaceholderFullWidthKatakana = -16;
		private const int PlaceholderHiragana = -15;
		private const int PlaceholderFullWidth = -14;
		private const int PlaceholderHalfWidthBigKatakana = -13;
		private const int PlaceholderFullWidthBigKatakana = -12;
		private const int PlaceholderFullWidthBigHiragana = -11;
		private const int PlaceholderSurrogate = -10;
		private const int PlaceholderDigitRequired = -9;
		private const int PlaceholderDigit = -8;
		private const int PlaceholderDigitOrSign = -7;
		private const int PlaceholderLetterRequired = -6;
		private const int PlaceholderLetter = -5;
		private const int PlaceholderAlphanumericRequired = -4;
		private const int PlaceholderAlphanumeric = -3;
		private const int PlaceholderAnyRequired = -2;
		private const int PlaceholderAny = -1;

		// case conversion codes
		private const int CaseNone = 0;
		private const int CaseUpper = 1;
		private const int CaseLower = -1;

		/// <summary>
		/// Every character that has a meaning in a plain mask. It is passed to
		/// PlaceholderCollection, and FindCharacter indexes that collection with non-negative
		/// codes.
		/// </summary>
		private static readonly string _allPossiblePlaceholders = "HK９ＫＪＺNＮＧＴ09#L?Aa&C.,:/\\><~!^\"";

		/// <summary>
		/// The edit mask in regexp style with custom keywords.
		/// </summary>
		private string regexpEditMask = "";

		/// <summary>
		/// Validation and processing rules.
		/// </summary>
		private RegexpMaskType regexpMaskType = RegexpMaskType.RegexpMask;

		/// <summary>
		/// Starts as an empty pattern so that IsValid can call Match before any regexp mask has
		/// been compiled.
		/// </summary>
		internal Regex compiledRegex = new Regex("");

		#endregion

		#region Regexp Masking

		// is the regular expression mask active in plain regexp mode?
		internal bool UsesRegexpMask
		{
			// Plain regexp mode validates the whole text with compiledRegex and forces free-format
			// entry. The other regexp mode (C1RegexpEditMask) builds per-position arrays and edits
			// like a plain mask.
			get { return isRegexpMask && RegexpMaskType == RegexpMaskType.RegexpMask; }
		}

		/// <summary>
		/// Determines whether the specified <see cref="MaskInfo.RegexpEditMask"/> has a compatible format or not.
		/// </summary>
		[Browsable(false)]
		public bool IsRegexpPatternRecognized { get; private set; } = true;

		/// <summary>
		/// Builds per-position mask arrays from a token-style regexp mask and then re-applies the
		/// previous content. If parsing throws, the mask is switched off and reported as
		/// unrecognized.
		/// </summary>
		internal void ApplyRegexpEditMask(string mask)
		{
			regexpEditMask = mask;

			// The old content must be read before InitEditMask replaces the arrays, because
			// reading it decodes with the current mask.
			string oldContent = saveBlanks ? Content : EffectiveText;
			try
			{
				editPlaceHolders = FormatParser.ParseTokens(mask);

				isRegexpMask = editPlaceHolders.Length > 0;
				// An empty mask counts as recognized even though it yields no fields.
				IsRegexpPatternRecognized = isRegexpMask || mask == "";

				InitEditMask();

				if (oldContent != null)
				{
					try
					{
						// This must run after InitEditMask so that the old content is decoded
						// against the new positions. Content that no longer fits clears the
						// control instead of propagating the error.
						if (saveBlanks) Content = oldContent;
						else EffectiveText = oldContent;
					}
					catch (Exception)
					{
						ResetContent();
					}
				}
			}
			catch
			{
				isRegexpMask = false;
				IsRegexpPatternRecognized = false;
			}
		}

		Field[] editPlaceHolders;

		bool isRegexpMask;

		/// <summary>
		/// Two passes over the fields. The first pass sizes the arrays: labels add their text
		/// length and pattern fields add MaxLength. The second pass fills them.
		/// </summary>
		void InitEditMask()
		{
			CultureInfo ci = mc.GetCulture();
			textInfo = ci.TextInfo;
			int length = 0;
			foreach (Field field in editPlaceHolders)
			{
				LabelField label = field as LabelField;
				if (label != null)
				{
					length += label.Text.Length;
				}
				else
				{
					PatternField pattern = field as PatternField;
					if (pattern != null)
						length += pattern.MaxLength;
				}
			}

			editablePositions = 0;
			charMask = new char[length];
			ucMask = new char[length];
			isLiteralMask = new bool[length];
			// Label positions keep userMask at 0. FindCharacter is only reached for positions
			// where isLiteralMask is false, so the value is not read for labels.
			userMask = new int[length];
			mustTypeEmpty = new bool[length];
			isOptionalMask = new bool[length];
			pcMask = new int[length];

			int pos = 0;
			int fieldIndex = 0;
			foreach (Field field in editPlaceHolders)
			{
				LabelField label = field as LabelField;
				if (label != null)
				{
					string text = label.Text;
					for (int i = 0; i < text.Length; i++)
					{
						char ch = text[i];
						charMask[pos] = ch;
						ucMask[pos] = textInfo.ToUpper(ch);
						pcMask[pos] = CaseNone;
						isLiteralMask[pos] = true;
						isOptionalMask[pos] = false;
						mustTypeEmpty[pos] = false;
						pos++;
					}
				}
				else
				{
					PatternField pattern = field as PatternField;
					if (pattern != null)
					{
						for (int i = 0; i < pattern.MaxLength; i++)
						{
							editablePositions++;
							isLiteralMask[pos] = false;
							// Every position of one pattern field shares the field index, and
							// FindCharacter uses it to pick that field's Filter.
							userMask[pos] = fieldIndex;
							pcMask[pos] = CaseNone;
							mustTypeEmpty[pos] = false;
							// The first RepeatCount slots of a field are required and the rest, up
							// to MaxLength, are optional. For example, RepeatCount 2 with
							// MaxLength 4 gives required, required, optional, optional.
							isOptionalMask[pos] = i >= pattern.RepeatCount;
							pos++;
						}
					}
				}
				// Incremented for labels too, so the index always matches the field's position in
				// editPlaceHolders.
				fieldIndex++;
			}
			charCount = length;

			// varMask is rebuilt only when there is an editable position. With none, code paths
			// that read it first check editablePositions.
			if (editablePositions > 0)
			{
				varMask = new int[editablePositions];
				int editableIndex = 0;
				for (int i = 0; i < length; i++)
				{
					if (!isLiteralMask[i])
					{
						varMask[editableIndex++] = i;
					}
				}
			}
		}

		/// <summary>
		/// Translates the custom keywords of the regexp mask into a .NET pattern and compiles it.
		/// Any failure, whether unbalanced brackets or an invalid pattern, leaves isRegexpMask
		/// false and the pattern flagged as unrecognized.
		/// </summary>
		private void CompileRegexpMask(string mask)
		{
			try
			{
				regexpEditMask = mask;
				if (mask == "")
				{
					isRegexpMask = false;
					IsRegexpPatternRecognized = true;
					return;
				}

				// The pattern is built by string concatenation, which is quadratic in the mask
				// length; masks are expected to be short.
				string pattern = "";
				int squareDepth = 0;
				int curlyDepth = 0;
				int length = mask.Length;
				int i = 0;
				while (i < length)
				{
					bool replaced = false;
					if (mask[i] == '[')
					{
						// The depth counters feed only the balance checks after each step and at
						// the end. A negative depth fails immediately, and a nonzero depth at the
						// end also fails.
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\')
							squareDepth++;
						pattern += mask[i].ToString();
					}
					else if (mask[i] == ']')
					{
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\')
							squareDepth--;
						pattern += mask[i].ToString();
					}
					else if (mask[i] == '{')
					{
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\')
							curlyDepth++;
						pattern += mask[i].ToString();
					}
					else if (mask[i] == '}')
					{
						if (i <= 1 || mask[i - 1] != '\\' || mask[i - 2] != '\\')
							curlyDepth--;
						pattern += mask[i].ToString();
					}
					else if (mask[i] == '\\' && i + 1 < length)
					{
						// A two-character keyword such as a backslash followed by a letter is
						// replaced by its character-class body. Outside square brackets the body
						// is wrapped in brackets so that it stands as one class; inside brackets
						// it is merged into the enclosing class.
						foreach (KeyValuePair<string, string> pair in regexpDictionary)
						{
							if (mask.Substring(i, 2) == pair.Key)
							{
								if (squareDepth == 0)
									pattern = pattern + "[" + pair.Value + "]";
								else
									pattern += pair.Value;
								replaced = true;
								break;
							}
						}
						if (!replaced)
							pattern += mask[i].ToString();
					}
					else if (mask[i] == '.' && i >= 1 && mask[i - 1] != '\\')
					{
						pattern += "\\.";
					}
					else
					{
						pattern += mask[i].ToString();
					}

					// A replaced keyword consumes both the backslash and the keyword letter.
					if (replaced)
						i += 2;
					else
						i++;

					if (squareDepth < 0)
						throw new FormatException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errRegexpMaskSquareBracketsError, mask));
					if (curlyDepth < 0)
						throw new FormatException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errRegexpMaskFigureBracketsError, mask));
				}
				if (squareDepth != 0)
					throw new FormatException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errRegexpMaskSquareBracketsError, mask));
				if (curlyDepth != 0)
					throw new FormatException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errRegexpMaskFigureBracketsError, mask));

				// Matching against "" forces any deferred pattern error to surface inside this try
				// block, rather than later during validation.
				compiledRegex = new Regex(pattern, RegexOptions.Compiled);
				compiledRegex.Match("");
				isRegexpMask = true;
				// Plain regexp masks allow only free-format entry.
				ShowLiterals = ShowLiteralsEnum.FreeFormatEntry;
				IsRegexpPatternRecognized = true;
			}
			catch
			{
				isRegexpMask = false;
				IsRegexpPatternRecognized = false;
			}
		}

		/// <summary>
		/// Gets or sets the type of processing and validation of the mask in regular expression style.
		/// </summary>
		[
		C1Description("MaskInfo.RegexpMaskType", "Type of processing and valdation of the mask in regular expression style."),
		DefaultValue(RegexpMaskType.RegexpMask)
		]
		public RegexpMaskType RegexpMaskType
		{
			get { return this.regexpMaskType; }
			set
			{
				// When switching modes on an active regexp mask, the same mask text is recompiled
				// for plain regexp mode, or re-parsed into fields for C1RegexpEditMask.
				if (this.regexpMaskType != value)
				{
					this.regexpMaskType = value;
					if (isRegexpMask)
					{
						if (this.regexpMaskType == RegexpMaskType.RegexpMask)
						{
							CompileRegexpMask(regexpEditMask);
							return;
						}
						ApplyRegexpEditMask(regexpEditMask);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the edit mask in regexp style with custom keywords.
		/// </summary>
		[
		C1Description("MaskInfo.RegexpEditMask", "The edit mask in regexp style with custom keywords."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue("")
		]
		public string RegexpEditMask
		{
			get { return regexpEditMask; }
			set
			{
				if (regexpEditMask != value)
				{
					// C1RegexpEditMask builds positional fields, while the other mode compiles a
					// validating regex.
					if (RegexpMaskType == RegexpMaskType.C1RegexpEditMask)
					{
						ApplyRegexpEditMask(value);
						return;
					}
					CompileRegexpMask(value);
				}
			}
		}

		#endregion Regexp Masking

		/// <summary>
		/// Creates and initializes a new instance of the MaskInfo class.
		/// </summary>
		/// <param name="control">A control that hosts the MaskInfo.</param>
		/// <param name="speakingMask">A speaking mask is supported.</param>
		/// <exception cref="ArgumentException">Thrown when the control parameter is 
		/// not C1.Win.GaldaZo control.</exception>
		internal MaskInfo(Control control, bool speakingMask)
		{
			// The host must implement IInputBehavior, because every text, selection and culture
			// call goes through it.
			IInputBehavior behavior = control as IInputBehavior;
			if (behavior == null)
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			this.uv = FlagsConverter.NewUpdateValidator(this, "Inherit");
			this.customPlaceholders = new PlaceholderCollection(_allPossiblePlaceholders);
			this.customPlaceholders.Changed += new EventHandler(this.OnCustomPlaceholdersChanged);
			this.control = control;
			this.mc = (IInputBehavior)control;
			this.isSpeakingMask = speakingMask;
			this.DeferredCommit = false;
			// This refills the shared static keyword table on every construction.
			InitRegexpDictionary();
		}

		#region IDisposable

		/// <summary>
		/// Provides a mechanism for releasing unmanaged resources.
		/// </summary>
		void IDisposable.Dispose()
		{
		}

		#endregion

		#region IInheritable Members

		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			return uv;
		}

		internal bool IsEmptyText(string value)
		{
			// Text counts as empty when it equals the display form of empty content, for example
			// "__:__" for mask "00:00" in ShowAlways mode.
			return string.IsNullOrEmpty(value) || string.Compare(value, GetDisplayText("", false), false) == 0;
		}

		/// <summary>
		/// While true, an auto-tab triggered by a filled mask is only recorded in suspendError.
		/// Setting the property back to false performs the recorded validation and focus move once.
		/// </summary>
		internal bool DeferredCommit
		{
			get { return this.suspended; }
			set
			{
				if (value)
				{
					this.suspendError = false;
				}
				else if (this.suspended && this.suspendError)
				{
					this.mc.SetValidationState(true, false);
					this.suspendError = false;
				}
				this.suspended = value;
			}
		}

		#endregion

		#region ISupportInitialize

		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			suspendInitialize = true;
			// Cleared so that EndInit applies a mask only if one was assigned during
			// initialization.
			suspendedEditMask = null;
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			suspendInitialize = false;
			// The EditMask setter stores the value in suspendedEditMask while suspendInitialize is
			// true; this replays it once initialization is complete.
			if (suspendedEditMask != null)
				EditMask = suspendedEditMask;    // apply format
		}

		#endregion

		#region ICustomTypeDescriptor

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetAttributes/*'/>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetClassName/*'/>
		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetComponentName/*'/>
		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetConverter/*'/>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetDefaultEvent/*'/>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetDefaultProperty/*'/>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetEditor/*'/>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetEvents1/*'/>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetEvents2/*'/>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// For a speaking mask, the listed properties are removed from the design-time property
		/// list. Every other property passes through unchanged.
		/// </summary>
		private PropertyDescriptorCollection AdjustPropertiesToHost(PropertyDescriptorCollection properties)
		{
			if (!this.isSpeakingMask)
				return properties;

			string[] neededProps = new string[] {
				"Inherit", "CaseSensitive", "CopyWithLiterals", "EmptyAsNull",
				"ErrorMessage", "AutoTabWhenFilled", "PromptChar", "SkipOptional"
			};

			System.Collections.ArrayList coll = new ArrayList(properties.Count);

			foreach (PropertyDescriptor desc in properties)
			{
				bool isNeeded = false;

				string propName = desc.Name;
				for (int i = 0; i < neededProps.Length; i++)
				{
					if (propName == neededProps[i])
					{
						isNeeded = true;
						break;
					}
				}

				if (!isNeeded)
					coll.Add(desc);
			}

			PropertyDescriptor[] propArr = new PropertyDescriptor[coll.Count];
			coll.CopyTo(propArr, 0);
			return new PropertyDescriptorCollection(propArr);
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetProperties1/*'/>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return AdjustPropertiesToHost(TypeDescriptor.GetProperties(this, true));
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetProperties2/*'/>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored, so both overloads expose the same property set.
			return AdjustPropertiesToHost(TypeDescriptor.GetProperties(this, true));
		}

		/// <include file='..\..\doc\MaskInfo.uex' path='docs/CDataObject/GetPropertyOwner/*'/>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion

		#region public

		#region Masked Mode

		/// <summary>
		/// Gets or sets a mask pattern string restricting user input.
		/// </summary>
		/// <remarks>
		///<para>
		/// The <see cref="EditMask"/> property allows the developer to specify what characters can be contained
		/// within the masked text at specific locations.
		/// In addition, hard-coded characters (mask literals), which cannot be changed by the user, can be
		/// included in the masked text at any location.
		/// An edit mask may contain any combination of mask definition characters and mask literals.
		/// </para>
		/// </remarks>
		[
		C1Description("MaskInfo.EditMask", "The edit mask string restricting user input."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string EditMask
		{
			get
			{
				// there can be cases when OnDisplayLayoutChanged is executed before
				// EndInit (e.g. if new value of Direction is set). The following code
				// snippet is here to ensure the correct state of the object within
				// its designer.
				return suspendInitialize ? this.suspendedEditMask : editMask;
			}
			set
			{
				// Assigning a plain mask always turns the regexp-style mask off.
				this.editPlaceHolders = new Field[0];
				this.isRegexpMask = false;
				IsRegexpPatternRecognized = false;
				string oldTx = null;
				// Old content is read only when it can be decoded. An exception while reading
				// leaves oldTx null, so the new mask starts without content.
				if (!this.isContentInvalid)
				{
					try
					{
						oldTx = saveBlanks ? Content : EffectiveText;
					}
					catch (Exception)
					{
					}
				}

				// An empty string is stored as null, which means no mask.
				editMask = (value != null && value.Length > 0) ? value : null;
				editablePositions = 0;
				if (editMask == null || suspendInitialize)
				{
					// While initializing, the value is parked and no arrays are built. EndInit
					// assigns it again.
					charCount = 0;
					if (suspendInitialize)
					{
						this.suspendedEditMask = editMask;
						editMask = null;
					}
					return;
				}
				CultureInfo ci = mc.GetCulture();
				NumberFormatInfo nfi = ci.NumberFormat;
				DateTimeFormatInfo dtfi = ci.DateTimeFormat;
				textInfo = ci.TextInfo;
				// First pass: computes the number of mask positions. Modifiers and quotes take
				// none, escapes drop the backslash, "\n" becomes two positions, and culture
				// separators take their real length. For example, "00:00" with TimeSeparator ":"
				// gives 5, and "\"ab\"0" gives 3.
				int max = editMask.Length;
				charCount = max;

				bool inside = false;
				for (int i = 0; i < charCount; i++)
				{
					if (!inside)
					{

						switch (editMask[i])
						{
							case '!':
							case '<':
							case '>':
							case '^':
							case '~':
								max--;
								break;
							case '.':
								max += nfi.CurrencyDecimalSeparator.Length - 1;
								break;
							case ',':
								max += nfi.CurrencyGroupSeparator.Length - 1;
								break;
							case ':':
								max += dtfi.TimeSeparator.Length - 1;
								break;
							case '/':
								max += dtfi.DateSeparator.Length - 1;
								break;
							case '"':
								max--;
								inside = true;
								break;
							case '\\':
								max--;
								if (i < charCount - 1)
								{
									i++;
									if (editMask[i] == 'n') max++;
								}
								break;
							default:
								break;
						}
					}
					else
					{
						if (editMask[i] == '"')
						{
							max--;
							inside = false;
						}
					}
				}

				charMask = new char[max];
				ucMask = new char[max];
				isLiteralMask = new bool[max];
				userMask = new int[max];
				mustTypeEmpty = new bool[max];
				isOptionalMask = new bool[max];
				pcMask = new int[max];

				// Second pass: charCount now counts filled positions. It is reused as the write
				// index by InsertCharacter and by the placeholder branch.
				max = charCount;
				charCount = 0;
				inside = false;
				// Case and '!' modifiers persist for all following positions until changed again
				// by '~' or '^'.
				int caseModifier = CaseNone;
				bool isOptional = false;

				for (int i = 0; i < max; i++)
				{
					char ch = editMask[i];
					if (!inside)
					{
						switch (ch)
						{
							case '>':
								caseModifier = CaseUpper;
								continue;
							case '<':
								caseModifier = CaseLower;
								continue;
							case '~':
								caseModifier = CaseNone;
								continue;
							case '!':
								isOptional = true;
								continue;
							case '^':
								isOptional = false;
								continue;
							case '.':
								// The separator characters become literal positions, one per
								// character of the culture string.
								string s = nfi.CurrencyDecimalSeparator;
								for (int j = 0; j < s.Length; j++)
								{
									char ch2 = s[j];
									InsertCharacter(ch2);
								}
								continue;
							case ',':
								s = nfi.CurrencyGroupSeparator;
								for (int j = 0; j < s.Length; j++)
								{
									char ch2 = s[j];
									InsertCharacter(ch2);
								}
								continue;
							case ':':
								s = dtfi.TimeSeparator;
								for (int j = 0; j < s.Length; j++)
								{
									char ch2 = s[j];
									InsertCharacter(ch2);
								}
								continue;
							case '/':
								s = dtfi.DateSeparator;
								for (int j = 0; j < s.Length; j++)
								{
									char ch2 = s[j];
									InsertCharacter(ch2);
								}
								continue;
							case '"':
								inside = true;
								continue;
							case '\\':
								if (i < max - 1)
								{
									i++;
									if (editMask[i] != 'n')
										InsertCharacter(editMask[i]);
									else
									{
										InsertCharacter('\r');
										InsertCharacter('\n');
									}
								}
								continue;
							default:
								int foundIndex = editLetters.IndexOf(ch);
								bool isOpt;

								if (foundIndex != (-1))
								{
									// Among the native letters, only these are optional. Required
									// placeholders must be filled for ValidateContent to accept
									// the content.
									isOpt = ch == '#' || ch == '?' || ch == '9' || ch == 'C' || ch == 'a';
								}
								else
								{
									foundIndex = customPlaceholders.IndexOf(ch);
									if (foundIndex != -1)
									{
										isOpt = customPlaceholders[foundIndex].Optional;
										// The offset makes the code computed below equal the
										// custom placeholder's collection index.
										foundIndex += editLetters.Length;
									}
									else
									{
										// Any other character outside quotes is a literal.
										InsertCharacter(ch);
										continue;
									}
								}
								editablePositions++;
								int l = charCount;
								charCount++;
								isLiteralMask[l] = false;
								userMask[l] = foundIndex - editLetters.Length;
								pcMask[l] = caseModifier;
								mustTypeEmpty[l] = isOptional;
								isOptionalMask[l] = isOpt;
								continue;

						}
					}
					else
					{
						if (ch == '"')
							inside = false;
						else
							InsertCharacter(ch);
						continue;
					}
				}

				// varMask must be rebuilt for every mask, because all content-to-display
				// conversions index through it.
				if (editablePositions > 0)
				{
					this.varMask = new int[editablePositions];

					int k = 0;
					for (int i = 0; i < charCount; i++)
					{
						if (!isLiteralMask[i])
						{
							this.varMask[k++] = i;
						}
					}
				}

				// The old content is re-applied under the new mask. If it does not fit, the
				// content is reset.
				if (oldTx != null)
				{
					try
					{
						if (saveBlanks)
							Content = oldTx;
						else
							EffectiveText = oldTx;
					}
					catch (Exception)
					{
						ResetContent();
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the EditMask property should be serialized to the InitializeComponent method.
		/// </summary>
		/// <returns>True if EditMask property should be serialized.</returns>
		protected bool ShouldSerializeEditMask()
		{
			// Serialized only for non-focusable hosts.
			return !mc.IsFocusable() && editMask != null;
		}

		/// <summary>
		/// Appends a literal at the next write position; callers must have sized the arrays to
		/// include it.
		/// </summary>
		void InsertCharacter(char ch)
		{
			charMask[charCount] = ch;
			ucMask[charCount] = textInfo.ToUpper(ch);
			pcMask[charCount] = CaseNone;
			isLiteralMask[charCount] = true;
			isOptionalMask[charCount] = false;
			mustTypeEmpty[charCount] = false;
			charCount++;
		}

		/// <summary>
		/// Manages inheritance of the MaskInfo properties from the host control properties.
		/// </summary>
		/// <remarks>
		/// Determines which properties of the <see cref="MaskInfo"/> class take their values
		/// from corresponding properties of the host control.
		/// </remarks>
		[
		C1Description("MaskInfo.Inherit", "Manages inheritance of the MaskInfo properties from the host control properties."),
		DefaultValue(MaskInfoInheritFlags.All),
		ParenthesizePropertyName(true),
		RefreshProperties(RefreshProperties.All),
		Browsable(false),
		Localizable(true)
		]
		public MaskInfoInheritFlags Inherit
		{
			get { return this.inherit; }
			set
			{
				// The comparer decides whether the new flags are accepted.
				if (this.uv.Compare(this.inherit, value))
					this.inherit = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether the comparison with the mask literals is case-sensitive.
		/// </summary>
		[
		C1Description("MaskInfo.CaseSensitive", "True if comparison with mask literals is case-sensitive; otherwise, False."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool CaseSensitive
		{
			get
			{
				// While the CaseSensitive inherit flag is set, the value comes from the host, not
				// from caseSensitive. Assigning the property clears the flag.
				return (inherit & MaskInfoInheritFlags.CaseSensitive) != 0 ? mc.IsReadOnlyMode() : caseSensitive;
			}
			set
			{
				caseSensitive = value;
				this.inherit &= ~MaskInfoInheritFlags.CaseSensitive;
			}
		}

		/// <summary>
		/// Indicates whether the CaseSensitive property should be serialized to the InitializeComponent method.
		/// </summary>
		/// <returns>True if CaseSensitive property should be serialized.</returns>
		protected bool ShouldSerializeCaseSensitive()
		{
			return ((inherit & MaskInfoInheritFlags.CaseSensitive) == 0 && caseSensitive != mc.IsReadOnlyMode());
		}

		/// <summary>
		/// Resets the CaseSensitive property to its default value.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			caseSensitive = mc.IsReadOnlyMode();
			inherit |= MaskInfoInheritFlags.CaseSensitive;
		}

		/// <summary>
		/// Gets or sets the value that determines whether the text, copied to the clipboard, will contain mask literals.
		/// </summary>
		/// <remarks>
		/// If true (the default setting), the mask literal characters will be copied to the clipboard, otherwise only
		/// unmasked characters will be copied.
		/// </remarks>
		[
		C1Description("MaskInfo.CopyWithLiterals", "If True, text copied to the clipboard includes literals."),
		Localizable(true),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true)
		]
		public bool CopyWithLiterals
		{
			get { return this.copyWithLiterals; }
			set { this.copyWithLiterals = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether empty strings are interpreted as null values (DBNull).
		/// </summary>
		[
		C1Description("MaskInfo.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool EmptyAsNull
		{
			get
			{
				return (inherit & MaskInfoInheritFlags.EmptyAsNull) != 0 ? mc.IsAllowNull() : emptyAsNull;
			}
			set
			{
				emptyAsNull = value;
				this.inherit &= ~MaskInfoInheritFlags.EmptyAsNull;
			}
		}

		/// <summary>
		/// Indicates whether the EmptyAsNull property should be serialized to the InitializeComponent method.
		/// </summary>
		/// <returns>True if EmptyAsNull property should be serialized.</returns>
		protected bool ShouldSerializeEmptyAsNull()
		{
			return ((inherit & MaskInfoInheritFlags.EmptyAsNull) == 0 && emptyAsNull != mc.IsAllowNull());
		}

		/// <summary>
		/// Resets the EmptyAsNull property to its default value.
		/// </summary>
		protected void ResetEmptyAsNull()
		{
			emptyAsNull = mc.IsAllowNull();
			this.inherit |= MaskInfoInheritFlags.EmptyAsNull;
		}

		/// <summary>
		/// Error message shown in the standard message box and/or if an exception occurs.
		/// </summary>
		/// <remarks>
		/// If an exception occurs, the error message is used as the exception message. If the ErrorMessage property
		/// is blank, a default message describing the error is used.
		/// </remarks>
		[
		C1Description("MaskInfo.ErrorMessage", "Error message shown in the standard message box and/or if an exception occurs."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string ErrorMessage
		{
			get
			{
				return (inherit & MaskInfoInheritFlags.ErrorMessage) != 0 ? mc.GetNullText() : errorMessage;
			}
			set
			{
				this.errorMessage = value != null ? value : "";
				this.inherit &= ~MaskInfoInheritFlags.ErrorMessage;
			}
		}

		/// <summary>
		/// Indicates whether the ErrorMessage property should be serialized to the InitializeComponent method.
		/// </summary>
		/// <returns>True if ErrorMessage property should be serialized.</returns>
		protected bool ShouldSerializeErrorMessage()
		{
			return (this.inherit & MaskInfoInheritFlags.ErrorMessage) == 0 && !TextHelper.IsNullOrEmptyString(this.errorMessage);
		}

		/// <summary>
		/// Resets the ErrorMessage property to its default value.
		/// </summary>
		protected void ResetErrorMessage()
		{
			this.errorMessage = "";
			this.inherit |= MaskInfoInheritFlags.ErrorMessage;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the focus automatically moves to the next control when
		/// the mask is filled.
		/// </summary>
		[
		C1Description("MaskInfo.AutoTabWhenFilled", "If True, focus automatically moves to the next control when the mask is filled."),
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool AutoTabWhenFilled
		{
			get { return this.autoTabWhenFilled; }
			set { this.autoTabWhenFilled = value; }
		}

		/// <summary>
		/// Gets or sets the prompt character displayed on empty mask positions in edit mode.
		/// </summary>
		/// <remarks>
		/// The assigned character will be used on all mask positions that have not been filled in by
		/// a developer at design time or by a user.
		/// </remarks>
		/// <exception cref="ArgumentException">Thrown when the character is not printable.</exception>
		[
		C1Description("MaskInfo.PromptChar", "Character displayed on empty mask positions in edit mode."),
		DefaultValue('_'),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public char PromptChar
		{
			get { return this.blank; }
			set
			{
				if (value < ' ')
					throw new ArgumentException(GaldaZoStrings.errNonPrintablePromptChar);

				if (this.blank != value)
				{
					// Changing the prompt rewrites the displayed text. The content has to be
					// decoded with the old prompt first, so blank is replaced only after
					// GetContent. If decoding fails, only the character is changed.
					if (IsMaskedMode() && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry && !isContentInvalid)
					{
						try
						{
							string content = GetContent(this.mc.GetPromptText(), true, true, this.blank);
							this.blank = value;
							SetDisplayText(GetDisplayText(content, false));
						}
						catch (Exception)
						{
							this.blank = value;
						}
					}
					else
					{
						this.blank = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that optional mask positions are skipped until the first position allowing the typed character.
		/// </summary>
		/// <remarks>
		/// If this property is set to <b>false</b> the mask will stop to the nearest, even optional, instance.
		/// </remarks>
		[
		C1Description("MaskInfo.SkipOptional", "If True (default), optional mask positions are automatically skipped until the first position allowing the typed character."),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool SkipOptional
		{
			get { return this.skipOptional; }
			set { this.skipOptional = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating that stored text includes mask literals.
		/// </summary>
		/// <remarks>
		/// The mask literal characters are included in the result of the <see cref="StoredContent"/> property,
		/// if the SaveLiterals property is true.
		/// </remarks>
		[
		C1Description("MaskInfo.SaveLiterals", "If True (default), the stored text includes literals."),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool SaveLiterals
		{
			get { return this.saveLiterals; }
			set
			{
				if (this.saveLiterals != value)
				{
					// The selection is cleared through the host when the stored form changes and
					// the content is valid.
					this.saveLiterals = value;
					if (IsMaskedMode() && !isContentInvalid)
						mc.ClearSelection();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating that stored text includes blank positions.
		/// </summary>
		/// <remarks>
		/// The SaveBlanks property works in conjunction with the SaveLiterals property; empty mask positions are
		/// saved in the StoredContent property using the value of the <see cref="StoredEmptyChar"/> property, if the SaveBlanks
		/// property is true. The SaveLiterals property determine whether mask literals are included in the
		/// result of the StoredContent property.
		/// </remarks>
		[
		C1Description("MaskInfo.SaveBlanks", "If True, the stored text includes blank positions as StoredEmptyChar."),
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool SaveBlanks
		{
			get { return this.saveBlanks; }
			set
			{
				if (this.saveBlanks != value)
				{
					this.saveBlanks = value;
					if (IsMaskedMode() && !isContentInvalid)
						mc.ClearSelection();
				}
			}
		}

		/// <summary>
		/// Gets or sets a character stored in empty mask positions.
		/// </summary>
		/// <remarks>
		/// The StoredEmptyChar property works in conjunction with the SaveLiterals property; empty mask positions are
		/// saved in the StoredContent property using the value of the StoredEmptyChar property, if the SaveBlanks
		/// property is true. The SaveLiterals property determine whether mask literals are included in the
		/// result of the StoredContent property.
		/// </remarks>
		[
		C1Description("MaskInfo.StoredEmptyChar", "Character stored in empty mask positions."),
		DefaultValue('_'),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public char StoredEmptyChar
		{
			get { return this.storedEmptyChar; }
			set
			{
				if (this.storedEmptyChar != value)
				{
					this.storedEmptyChar = value;
					if (IsMaskedMode() && this.saveBlanks && !isContentInvalid)
						mc.ClearSelection();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the way the literals are displayed in the masked control.
		/// </summary>
		/// <remarks>
		/// If a mask contains a combination of mask placeholder characters and mask literals, you can continue to display the
		/// mask literals during edit. Set a value indicating the way the literals are displayed in the ShowLiterals
		/// property of the MaskInfo object.
		/// </remarks>
		[
		C1Description("MaskInfo.ShowLiterals", "Literal display method."),
		DefaultValue(ShowLiteralsEnum.ShowAlways),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public ShowLiteralsEnum ShowLiterals
		{
			get { return this.showLiteralsMethod; }
			set
			{
				if (this.showLiteralsMethod != value)
				{
					// Without a positional mask, or in plain regexp mode, the value is only
					// stored.
					if (this.editMask == null || isContentInvalid || UsesRegexpMask)
					{
						this.showLiteralsMethod = value;
						return;
					}

					// The content is decoded with the old display method, and the text is then
					// redrawn with the new one. The decode expects blanks unless the old method
					// was free-format entry.
					if (!showAlwaysLiterals)
					{
						try
						{
							string content = GetContent(this.mc.GetPromptText(), true, (this.showLiteralsMethod != ShowLiteralsEnum.FreeFormatEntry), this.blank);
							this.showLiteralsMethod = value;
							SetDisplayText(GetDisplayText(content, false));
						}
						catch (Exception)
						{
							this.showLiteralsMethod = value;
						}
						return;
					}

					this.showLiteralsMethod = value;
					this.mc.Validate();
				}
			}
		}

		internal ShowLiteralsEnum GetEffectiveShowLiterals()
		{
			return (IsRegexpEnabled && RegexpMaskType == RegexpMaskType.RegexpMask) ? ShowLiteralsEnum.FreeFormatEntry : ShowLiterals;
		}

		/// <summary>
		/// Gets the collection of user-defined mask characters.
		/// </summary>
		/// <remarks>
		/// The user-defined mask character is a specific placeholder character (not included in the predefined
		/// mask characters list). You can define any number of user-defined mask characters for any specific
		/// data format.
		/// </remarks>
		[
		C1Description("MaskInfo.CustomPlaceholders", "The collection of user-defined mask characters."),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Localizable(true)
		]
		public PlaceholderCollection CustomPlaceholders
		{
			get { return customPlaceholders; }
		}

		/// <summary>
		/// Indicates whether the CustomPlaceholders property should be serialized to the InitializeComponent method.
		/// </summary>
		/// <returns>True if CustomPlaceholders property should be serialized.</returns>
		protected bool ShouldSerializeCustomPlaceholders()
		{
			return customPlaceholders.Count > 0;
		}

		/// <summary>
		/// Clears the collection of user-defined mask characters.
		/// </summary>
		protected void ResetCustomPlaceholders()
		{
			customPlaceholders.Clear();
		}

		/// <summary>
		/// Gets an integer number representing count of keyboard editable positions of the mask.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditablePositionCount
		{
			get { return this.editablePositions; }
		}

		// content is invalid now?
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal bool IsContentInvalid
		{
			get { return this.isContentInvalid; }
			set { this.isContentInvalid = value; }
		}

		/// <summary>
		/// Gets or sets a content of the control, aware of masking mode.
		/// </summary>
		/// <remarks>
		/// If there is not a mask assigned to the control, the Content property returns the text of the control.
		/// </remarks>
		/// <exception cref="ApplicationException">Thrown when invalid characters not permitted by the mask are entered.</exception>
		/// <example>
		/// If there is a mask bound, the Content and EffectiveText properties can return different values.
		/// For example, with EditMask = "00:00" and the content set to "10:25", the EffectiveText returns "10:25", while Content
		/// returns "1025", since the positions of the mask don't contain literals.
		/// </example>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string Content
		{
			get
			{
				string text = mc.GetPromptText();
				if (UsesEditMask)
				{
					try
					{
						// If decoding fails, the flag is set and the raw text is returned instead
						// of throwing.
						return GetContent(text, true, (!showAlwaysLiterals && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry), this.blank);
					}
					catch
					{
						this.isContentInvalid = true;
					}
				}
				return text;
			}
			set
			{
				if (IsMaskedMode())
				{
					// A content string has editable positions only. It is expanded to display text
					// before being written to the host.
					SetContent(GetDisplayText(value, false));
					this.isContentInvalid = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets text including the mask literals and placeholders, aware of masking mode.
		/// </summary>
		/// <remarks>
		/// If the mask contains mask literals, the EffectiveText property includes them; otherwise
		/// the property returns exactly the same value as the Text property. The difference between
		/// the EffectiveText and the <see cref="Content"/> properties is caused by the representation of the
		/// mask literals.
		/// </remarks>
		/// <example>
		/// If there is a mask bound, the Content and EffectiveText properties can return different values.
		/// For example, with EditMask = "00:00" and the content set to "10:25", the EffectiveText returns "10:25", while Content
		/// returns "1025", since the positions of the mask don't contain literals.
		/// </example>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string EffectiveText
		{
			get
			{
				string content = mc.GetPromptText();
				if (UsesEditMask)
				{
					try
					{
						return GetDisplayText(GetContent(content, true, (!showAlwaysLiterals && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry), this.blank), true);
					}
					catch
					{
						this.isContentInvalid = true;
					}
				}
				return content;
			}
			set
			{
				if (IsMaskedMode())
				{
					// The value is first decoded as text with literals and without blanks, then
					// redisplayed.
					SetContent(GetDisplayText(GetContent(value, true, false, '\0'), false));
					this.isContentInvalid = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the content in the stored form, determined by the <see cref="SaveLiterals"/>,
		/// <see cref="SaveBlanks"/> and <see cref="StoredEmptyChar"/> properties.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string StoredContent
		{
			get
			{
				string content = mc.GetPromptText();
				if (UsesEditMask)
				{
					try
					{
						return GetStoredText(GetContent(content, true, (!showAlwaysLiterals && GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry), this.blank));
					}
					catch
					{
						this.isContentInvalid = true;
					}
				}
				return content;
			}
			set
			{
				if (IsMaskedMode())
				{
					// The value is decoded using the same settings that StoredContent uses when
					// producing stored text.
					SetContent(GetDisplayText(GetContent(value, this.saveLiterals, this.saveBlanks, this.storedEmptyChar), false));
					this.isContentInvalid = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that is kept for compatibility; it does not affect masking.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool TrimEnd
		{
			get { return this.trimEnd; }
			set { this.trimEnd = value; }
		}

		/// <summary>
		/// Gets or sets a value that is kept for compatibility; it does not affect masking.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ReplacePromptWithSpace
		{
			get { return this.replacePromptWithSpace; }
			set { this.replacePromptWithSpace = value; }
		}

		/// <summary>
		/// Gets or sets a value that is kept for compatibility; it does not affect masking.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool LiteralsRequired
		{
			get { return this.literalsRequired; }
			set { this.literalsRequired = value; }
		}

		internal bool IsEditing
		{
			get { return this.showAlwaysLiterals; }
		}

		/// <summary>
		/// Converts a stored content to the displayed text of the mask.
		/// </summary>
		/// <param name="storedContent">A content in the stored form; may contain null value.</param>
		/// <returns>Formatted content.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FormatStoredContent(string storedContent)
		{
			if (UsesEditMask)
			{
				// Leading spaces of the mask are literals; they are prepended to the stored value
				// once for each leading space in the mask.
				if (!IsRegexpEnabled && editMask.TrimStart() != editMask && !TextHelper.IsNullOrEmptyString(storedContent))
				{
					// restore the leading spaces of the mask that trimming may have removed
					for (int i = 0; i < charCount; i++)
					{
						if (editMask[i] == ' ')
							storedContent = " " + storedContent;
						else break;
					}
				}
				return GetDisplayText(GetContent(storedContent, this.saveLiterals, this.saveBlanks, this.storedEmptyChar), showAlwaysLiterals);
			}
			else
			{
				return storedContent;
			}
		}

		/// <summary>
		/// Determines whether the mask has been inputed and specified.
		/// </summary>
		public bool IsMaskedMode()
		{
			// Masked mode requires a mask and showAlwaysLiterals to be false.
			return HasEditMask && !showAlwaysLiterals;
		}

		internal bool HasEditMask
		{
			get { return this.editMask != null || isRegexpMask; }
		}

		internal bool UsesEditMask
		{
			// Plain regexp masks have no positions, so positional conversion applies only to plain
			// masks and C1RegexpEditMask.
			get { return this.editMask != null || (isRegexpMask && RegexpMaskType == RegexpMaskType.C1RegexpEditMask); }
		}

		#region Reset

		/// <summary>
		/// Resets settings to the default mask settings (as when instantiated);
		/// EditMask, and Content values are not affected.
		/// </summary>
		/// <remarks>
		/// If you want the control to reset mask content, use the <see cref="ResetContent"/> method.
		/// </remarks>
		public void Reset()
		{
			// Assigned through the property so that the comparer sees the change.
			this.Inherit = MaskInfoInheritFlags.All;
			this.autoTabWhenFilled = false;
			this.blank = '_';
			this.skipOptional = true;
			this.saveLiterals = true;
			this.saveBlanks = false;
			this.copyWithLiterals = true;
			this.storedEmptyChar = '_';
			this.showLiteralsMethod = ShowLiteralsEnum.ShowAlways;
			this.errorMessage = "";
			this.customPlaceholders.Clear();
			regexpEditMask = "";
			isRegexpMask = false;
			regexpMaskType = RegexpMaskType.RegexpMask;
		}

		#endregion

		#region ResetContent

		/// <summary>
		/// Resets mask content to its empty state according to the <see cref="ShowLiterals"/> setting.
		/// </summary>
		/// <remarks>
		/// This method is useful when invalid data was registered in the control. It resets the content
		/// without losing the input mask.
		/// </remarks>
		public void ResetContent()
		{
			if (!IsMaskedMode())
				return;

			switch (GetEffectiveShowLiterals())
			{
				case ShowLiteralsEnum.FreeFormatEntry:
				case ShowLiteralsEnum.WhenNextStarted:
					SetContent("");
					break;

				case ShowLiteralsEnum.ShowAlways:
					string s = GetDisplayText("", false);
					SetContent(s);
					// The first editable character is selected, so typing replaces it.
					if (editablePositions > 0)
						mc.SetSelection(varMask[0], 1);
					break;

				case ShowLiteralsEnum.WhenPrevFilled:
					// In WhenPrevFilled mode, only the literals before the first editable position
					// are shown. For example, mask "(000)" shows "(" with the caret after it.
					int length = charCount;
					if (editablePositions > 0)
						length = varMask[0];
					if (length > 0)
					{
						SetContent(new string(charMask, 0, length));
						mc.SetSelection(length, 0);
					}
					else
						SetContent("");
					break;
			}
			this.isContentInvalid = false;
		}

		#endregion

		/// <summary>
		/// Gets a displayed representation of a content.
		/// </summary>
		/// <param name="content">A content containing only the editable positions; may contain null value.</param>
		/// <param name="skipBlanks">If <b>true</b> the empty positions are omitted.</param>
		public string GetDisplayText(string content, bool skipBlanks)
		{
			if (!UsesEditMask)
				return content;
			// A mask with literals only always displays all its literals, whatever the content.
			if (editablePositions == 0)
				return new string(charMask, 0, charCount);

			content = MakeExactLength(content);
			System.Text.StringBuilder sb = new System.Text.StringBuilder(charCount);
			// Mode 2 writes every mask position. Modes 0 and 1 stop after the last filled editable
			// position; mode 1 also appends the literals that immediately follow it.
			int mode = 0; // modes: 0 -- free format, 1 -- literals before filled positions, 2 -- show all literals

			switch (GetEffectiveShowLiterals())
			{
				case ShowLiteralsEnum.ShowAlways:
					mode = 2;
					break;
				case ShowLiteralsEnum.FreeFormatEntry:
					// In free-format entry, empty positions are omitted. When blanks are saved,
					// the full layout is still shown, but without prompts.
					skipBlanks = true;
					if (this.saveBlanks)
						mode = 2;
					break;
				case ShowLiteralsEnum.WhenPrevFilled:
					mode = 1;
					break;
			}

			int pos;
			int index;
			if (mode == 2)
			{
				index = 0;
				for (pos = 0; pos < charCount; pos++)
				{
					if (isLiteralMask[pos])
					{
						sb.Append(charMask[pos]);
					}
					else
					{
						if (content[index] != storedEmptyChar)
						{
							sb.Append(content[index]);
						}
						else
						{
							if (!skipBlanks)
								sb.Append(this.blank);
						}
						index++;
					}
				}
			}
			else
			{
				int last = (editablePositions - 1);
				// Trailing empty positions are trimmed. For example, mask "00:00" with content
				// "10__" gives count 2: mode 1 displays "10:" and mode 0 displays "10".
				while (last >= 0 && content[last] == storedEmptyChar)
					last--;

				int count = last + 1;
				pos = index = 0;
				while (index < count)
				{
					if (isLiteralMask[pos])
					{
						sb.Append(charMask[pos]);
					}
					else
					{
						if (content[index] != storedEmptyChar)
						{
							sb.Append(content[index]);
						}
						else
						{
							if (!skipBlanks)
								sb.Append(this.blank);
						}
						index++;
					}
					pos++;
				}

				// When every editable position is filled, the trailing literals are appended as
				// well.
				if (count == editablePositions)
				{
					sb.Append(charMask, pos, charCount - pos);
				}
				else if (mode == 1)
				{
					// When count is less than editablePositions, an editable position still
					// follows, so this loop stops before running past charCount.
					for (; isLiteralMask[pos]; pos++)
					{
						sb.Append(charMask[pos]);
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Converts a content containing only the editable positions to the stored form, determined by the
		/// <see cref="SaveLiterals"/> and <see cref="SaveBlanks"/> properties.
		/// </summary>
		/// <param name="content">A content which contains only the editable positions; may contain null value.</param>
		public string GetStoredText(string content)
		{
			if (!UsesEditMask)
				return content;
			// With no editable positions, the stored form is all literals, or nothing.
			if (editablePositions == 0)
				return saveLiterals == true ? new string(charMask, 0, charCount) : "";

			content = MakeExactLength(content);
			if (!this.saveLiterals)
			{
				// With blanks saved and without literals, the stored form is the content itself.
				if (saveBlanks)
				{
					return content;
				}

				StringBuilder sb2 = new StringBuilder(content.Length);
				for (int i = 0; i < content.Length; i++)
				{
					if (content[i] != storedEmptyChar)
					{
						sb2.Append(content[i]);
					}
				}
				return sb2.ToString();
			}

			int max = charCount;
			StringBuilder res = new StringBuilder(charCount);
			int index = 0;
			for (int i = 0; i < max; i++)
			{
				if (isLiteralMask[i])
				{
					res.Append(charMask[i]);
				}
				else
				{
					if (saveBlanks || content[index] != storedEmptyChar)
					{
						res.Append(content[index]);
					}
					index++;
				}
			}

			string resStr = res.ToString();
			NumberFormatInfo nfi = mc.GetCulture().NumberFormat;
			// A stored result of only the decimal separator counts as empty. For example, mask
			// "99.99" with nothing typed gives "." and is stored as "".
			if (resStr == nfi.NumberDecimalSeparator)
				resStr = "";
			return resStr;
		}

		/// <summary>
		/// Extracts the editable positions of a text according to the mask.
		/// </summary>
		/// <param name="text">A text to be decoded by the mask; may contain null value.</param>
		/// <param name="textContainsLiterals">If <b>true</b> the text contains literals.</param>
		/// <param name="textContainsBlanks">If <b>true</b> the text contains the empty positions.</param>
		/// <param name="blankCharacter">The character that marks an empty position in the text.</param>
		/// <exception cref="ApplicationException">Throw when the text contains non-permissible characters for the setting mask.</exception>
		public string GetContent(string text, bool textContainsLiterals, bool textContainsBlanks, char blankCharacter)
		{
			if (!UsesEditMask)
				return text;
			if (editablePositions == 0)
				return "";

			int len = 0;
			if (text != null)
				len = text.Length;
			// Empty or null text decodes to all-empty content, which is never rejected.
			if (len == 0)
				return new string(storedEmptyChar, editablePositions);

			// The four decoders differ in what the input is assumed to contain: literals, blanks
			// (marked by blankCharacter), both, or neither.
			if (textContainsLiterals)
			{
				if (textContainsBlanks)
					return GetContentFromStringWithLiteralsAndBlanks(text, len, blankCharacter);
				else
					return GetContentFromStringWithLiterals(text, len);
			}
			else
			{
				if (textContainsBlanks)
					return GetContentFromStringWithBlanks(text, len, blankCharacter);
				else
					return GetContentFromString(text, len);
			}
		}

		#endregion

		#endregion

		#region internal

		/// <summary>
		/// Checks whether the current content is valid for the mask.
		/// If it is, the displayed text is normalized.
		/// </summary>
		public bool IsValid()
		{
			if (!IsMaskedMode())
				return true;
			if (isContentInvalid)
				return false;

			string text = mc.GetPromptText();
			string s = null;

			if (UsesEditMask)
			{
				try
				{
					// Blanks are expected unless entry is free-format. A decode failure means the
					// content is invalid.
					s = GetContent(text, true, (GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry), this.blank);
				}
				catch (Exception)
				{
					return false;
				}

				// ValidateContent returns null when a required position is empty or a '!' group
				// cannot be right-aligned. On success, the normalized text is written back.
				s = ValidateContent(s);
				if (s != null)
				{
					SetContent(GetDisplayText(s, false));
					return true;
				}
			}
			else
			{
				try
				{
					// In regexp mode an empty text is valid. Otherwise, the regex must match the
					// entire text.
					if (text == "")
						return true;
					Match match = compiledRegex.Match(text);
					if (match.Success && match.Value == text)
					{
						SetContent(text);
						return true;
					}
				}
				catch (System.ArgumentException)
				{
					return false;
				}
			}
			return false;
		}

		// skip optional items?
		internal bool CanSkipOptional
		{
			get { return this.SkipOptional || this.IsRegexpEnabled; }
		}

		internal bool IsRegexpEnabled
		{
			get { return this.isRegexpMask; }
		}

		// it is not a regexp mask?
		internal bool IsPlainMask
		{
			get { return !IsRegexpEnabled; }
		}

		string MakeExactLength(string text)
		{
			// Null or short content is padded with stored-empty characters to the editable length.
			// Longer content throws ApplicationException.
			if (text == null)
				return new string(this.storedEmptyChar, editablePositions);
			int len = text.Length;
			if (len < editablePositions)
				return text + new string(this.storedEmptyChar, editablePositions - len);
			if (len > editablePositions)
				throw new ApplicationException(string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errLongContentError, text, editMask));
			return text;
		}

		internal void SetEditingState(bool editing)
		{
			this.showAlwaysLiterals = editing;
		}

		internal void ReapplyEditMask()
		{
			// Rebuilds the arrays, for example after a culture change alters the separators.
			if (!suspendInitialize)
				EditMask = editMask;
		}

		internal string ExtractRawContent(string text)
		{
			if (!UsesEditMask)
				return text;
			if (editablePositions == 0)
				return "";

			// Editable characters are extracted with empty positions removed. For mask "00:00" and
			// text "1_:2_", this gives "12".
			text = GetContent(text, true, GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, storedEmptyChar);
			text = MakeExactLength(text);
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] != storedEmptyChar)
					sb.Append(text[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Text is aligned position for position with the mask; position i of the text is read as
		/// mask position i. Each editable character must pass FindCharacter, and positions past the
		/// end of the text stay empty.
		/// </summary>
		string GetContentFromStringWithLiteralsAndBlanks(string text, int length, char blank)
		{
			if (length > charCount)
				ShowError(text);
			char[] result = new char[editablePositions];
			int j = 0;
			for (int i = 0; i < length; i++)
			{
				if (!isLiteralMask[i])
				{
					char ch = text[i];
					if (ch == blank)
					{
						result[j] = storedEmptyChar;
					}
					else
					{
						ch = CHANGE_CASE(ch, pcMask[i]);
						if (!FindCharacter(ch, userMask[i]))
							ShowError(text);
						result[j] = ch;
					}
					j++;
				}
			}
			for (; j < editablePositions; j++)
			{
				result[j] = storedEmptyChar;
			}
			return new string(result);
		}

		/// <summary>
		/// Text may omit optional positions. This is a backtracking search that assigns each text
		/// character to a mask position: the candidates for character i start after the position
		/// given to character i-1 and extend over optional positions up to and including the next
		/// required one. A dead end steps back to the previous character's next candidate. If the
		/// first character runs out of candidates, ShowError throws.
		/// </summary>
		string GetContentFromStringWithLiterals(string text, int length)
		{
			if (length > charCount)
				ShowError(text);
			// couples caches each character-against-position test: 0 is untested, 1 matches, -1
			// fails. Memory grows as length times charCount.
			int[][] couples = new int[length][];
			int[][] pairs = new int[length][];
			int[] pairCount = new int[length];
			int[] pointer = new int[length];
			int[] prevPtr = new int[length];
			for (int i = 0; i < length; i++)
			{
				couples[i] = new int[charCount];
				pairs[i] = new int[charCount];
				pointer[i] = -1;
			}
			string ucText = null;
			bool caseInsensitive = !CaseSensitive;
			if (caseInsensitive)
				ucText = textInfo.ToUpper(text);
			int i0 = 0;
			while (true)
			{
				if (pointer[i0] == -1)
				{
					char ch = text[i0];
					pairCount[i0] = 0;
					// The scan stops at the first required position. Literals are required, so a
					// literal cannot be skipped.
					for (int j = i0 > 0 ? prevPtr[(i0 - 1)] + 1 : 0; j < charCount; j++)
					{
						int result = couples[i0][j];
						if (result == 0)
						{
							if (!isLiteralMask[j])
							{
								result = (FindCharacter(CHANGE_CASE(ch, pcMask[j]), userMask[j]) ? 1 : -1);
							}
							else
							{
								// Literals match exactly or, when case-insensitive, by their
								// upper-cased forms.
								result = (ch == charMask[j] || (caseInsensitive && ucText[i0] == ucMask[j]) ? 1 : -1);
							}
							couples[i0][j] = result;
						}
						if (result > 0)
							Pair(pairCount, pairs, i0, j);
						if (!isOptionalMask[j])
							break;
					}
				}
				pointer[i0]++;
				if (pointer[i0] == pairCount[i0])
				{
					if (i0 == 0)
						ShowError(text);
					pointer[i0] = -1;
					i0--;
				}
				else
				{
					prevPtr[i0] = pairs[i0][pointer[i0]];
					i0++;
					if (i0 == length)
						break;
				}
			}
			// After a successful search, prevPtr holds the chosen mask position of each character.
			// Editable positions that received no character are stored as empty.
			int i1 = 0;
			int j1 = 0;
			char[] ch3 = new char[editablePositions];
			for (int i = 0; i < charCount; i++)
			{
				if (i1 < length && prevPtr[i1] == i)
				{
					if (!isLiteralMask[i])
					{
						ch3[(j1++)] = CHANGE_CASE(text[i1], pcMask[i]);
					}
					i1++;
					continue;
				}
				if (!isLiteralMask[i])
				{
					ch3[(j1++)] = storedEmptyChar;
				}
			}
			return new string(ch3);
		}

		/// <summary>
		/// Adds candidate x for character y. When x and the position before it are both in a '!'
		/// group, x is placed ahead of that earlier candidate, so that the rightmost slot of the
		/// group is tried first.
		/// </summary>
		void Pair(int[] count, int[][] pairs, int y, int x)
		{
			int i = count[y];
			count[y] = (i + 1);
			if ((i > 0) && (!isLiteralMask[x]) && (mustTypeEmpty[x]))
			{
				int prev = (x - 1);
				if ((!isLiteralMask[prev]) && (mustTypeEmpty[prev]))
				{
					for (int i3 = (i - 1); i3 >= 0; i3--)
						if (pairs[y][i3] == prev)
						{
							for (int i4 = i; i4 > i3; i4--)
								pairs[y][i4] = pairs[y][(i4 - 1)];
							i = i3;
							break;
						}
				}
			}
			pairs[y][i] = x;
		}

		string GetContentFromStringWithBlanks(string text, int length, char blank)
		{
			// Input holds editable positions only, with blanks included, so it may not be longer
			// than editablePositions.
			if (length > editablePositions)
				ShowError(text);
			char[] result = new char[editablePositions];
			int i = 0;
			int j = 0;
			while (i < length)
			{
				if (!isLiteralMask[j])
				{
					char ch = text[i];
					if (ch == blank)
					{
						result[i] = storedEmptyChar;
					}
					else
					{
						ch = CHANGE_CASE(ch, pcMask[j]);
						if (!FindCharacter(ch, userMask[j]))
							ShowError(text);
						result[i] = ch;
					}
					i++;
				}
				j++;
			}
			for (; i < editablePositions; i++)
			{
				result[i] = storedEmptyChar;
			}
			return new string(result);
		}

		/// <summary>
		/// Input holds only the typed characters, without literals or blanks. Characters are placed
		/// greedily into editable positions, and optional positions that reject a character are
		/// left empty. When a required position rejects a character, the next iteration first tries
		/// TryDeleteLast on copies of the placed prefix, to shift what was placed so far.
		/// </summary>
		string GetContentFromString(string text, int length)
		{
			char[] result = new char[editablePositions];
			char[] pla = new char[editablePositions];
			char[] tle = new char[editablePositions];
			char[] crl = new char[editablePositions];
			// result holds case-converted characters; pla holds the same characters as originally
			// typed, which are needed to re-test them against other positions.
			bool shouldDeleteLast = false;
			int i0 = 0;
			for (int i = 0; i < editablePositions; i++)
			{
				if (i0 < length)
				{
					if (shouldDeleteLast)
					{
						// The copies go into tle and crl, so a failed rearrangement leaves result
						// and pla unchanged. On success the arrays are swapped instead of copied.
						Array.Copy(result, 0, tle, 0, i);
						Array.Copy(pla, 0, crl, 0, i);
						if (!TryDeleteLast(tle, crl, i - 1))
						{
							result[i] = storedEmptyChar;
							pla[i] = storedEmptyChar;
							continue;
						}
						char[] swA = result;
						result = tle;
						tle = swA;
						char[] swB = pla;
						pla = crl;
						crl = swB;
						shouldDeleteLast = false;
					}
					char ch = CHANGE_CASE(text[i0], pcMask[varMask[i]]);
					if (FindCharacter(ch, userMask[varMask[i]]))
					{
						result[i] = ch;
						pla[i] = text[i0];
						i0++;
					}
					else
					{
						result[i] = storedEmptyChar;
						pla[i] = storedEmptyChar;
						if (!isOptionalMask[varMask[i]])
						{
							// If the very first editable position rejects the character, decoding
							// stops, and the unconsumed text then triggers ShowError.
							if (i == 0)
								break;
							shouldDeleteLast = true;
						}
					}
				}
				else
				{
					result[i] = storedEmptyChar;
					pla[i] = storedEmptyChar;
				}
			}
			// All input characters must have been consumed; otherwise the text does not fit the
			// mask.
			if (i0 < length)
				ShowError(text);
			ContentChanged(result, pla);
			return new string(result);
		}

		/// <summary>
		/// Re-places the typed characters in stamp[0..pos-1] right-aligned into positions 0..pos,
		/// leaving one position free. Optional placements are pushed on a stack so that a later
		/// failure can backtrack to them. Returns false when no arrangement fits.
		/// </summary>
		bool TryDeleteLast(char[] result, char[] stamp, int pos)
		{
			int cnt = pos - 1;
			int ptr = pos;
			int[] prevPos = new int[pos];
			int[] prevPtr = new int[pos];
			int pointer = 0;
			while (ptr >= 0)
			{
				while (cnt >= 0 && stamp[cnt] == storedEmptyChar)
					cnt--;
				if (cnt < 0)
				{
					for (; ptr >= 0 && isOptionalMask[varMask[ptr]]; ptr--)
					{
						result[ptr] = storedEmptyChar;
						stamp[ptr] = storedEmptyChar;
					}
					if (ptr < 0)
						break;
					if (pointer > 0)
					{
						pointer--;
						cnt = prevPos[pointer];
						ptr = prevPtr[pointer];
						result[ptr] = storedEmptyChar;
						stamp[ptr] = storedEmptyChar;
						ptr--;
					}
					else
					{
						return false;
					}
				}
				char ch = CHANGE_CASE(stamp[cnt], pcMask[varMask[ptr]]);
				if (FindCharacter(ch, userMask[varMask[ptr]]))
				{
					result[ptr] = ch;
					stamp[ptr] = stamp[cnt];
					if (isOptionalMask[varMask[ptr]])
					{
						prevPos[pointer] = cnt;
						prevPtr[pointer] = ptr;
						pointer++;
					}
					cnt--;
				}
				else if (isOptionalMask[varMask[ptr]])
				{
					result[ptr] = storedEmptyChar;
				}
				else if (pointer > 0)
				{
					pointer--;
					cnt = prevPos[pointer];
					ptr = prevPtr[pointer];
					result[ptr] = storedEmptyChar;
					stamp[ptr] = storedEmptyChar;
				}
				else
				{
					return false;
				}
				ptr--;
			}
			return true;
		}

		/// <summary>
		/// Moves each filled optional '!' character to the rightmost empty, adjacent '!' position
		/// that still accepts it. Scanning runs from right to left, so later groups settle first.
		/// </summary>
		void ContentChanged(char[] result, char[] stamp)
		{
			for (int i = editablePositions - 2; i >= 0; i--)
			{
				if (result[i] != storedEmptyChar && isOptionalMask[varMask[i]] && mustTypeEmpty[varMask[i]])
				{
					int j = i + 1;
					for (; j < editablePositions && (varMask[j] - 1 == varMask[j - 1] && (result[j] == storedEmptyChar && mustTypeEmpty[varMask[j]])); j++)
					{
						if (!FindCharacter(CHANGE_CASE(stamp[i], pcMask[varMask[j]]), userMask[varMask[j]]))
						{
							break;
						}
					}
					j--;
					if (j > i)
					{
						result[j] = result[i];
						result[i] = storedEmptyChar;
					}
				}
			}
		}

		/// <summary>
		/// Returns null if any required position is empty. Each run of adjacent '!' positions is
		/// repacked right-aligned. The input string is not modified.
		/// </summary>
		internal string ValidateContent(string content)
		{
			char[] result = content.ToCharArray();
			for (int i = 0; i < editablePositions; i++)
			{
				if (!isOptionalMask[varMask[i]])
				{
					if (content[i] == storedEmptyChar)
						return null;
				}
				else if (mustTypeEmpty[varMask[i]])
				{
					int last = i + 1;
					while (last < editablePositions && varMask[last] - 1 == varMask[last - 1] && mustTypeEmpty[varMask[last]])
						last++;
					last--;
					if (i < last)
					{
						if (!AlignGroupRight(result, content, i, last))
							return null;
						// The whole group has been handled, so the loop continues after it.
						i = last;
					}
				}
			}
			return new string(result);
		}

		/// <summary>
		/// Right-aligns the characters of content[first..last] into result, backtracking through
		/// earlier optional choices when a required slot rejects every remaining character. Returns
		/// false if no arrangement exists.
		/// </summary>
		private bool AlignGroupRight(char[] result, string content, int first, int last)
		{
			int src = last;
			int dst = last;
			int[] prevSrc = new int[last - first + 1];
			int[] prevDst = new int[last - first + 1];
			int pointer = 0;
			while (dst >= first)
			{
				while (src >= first && content[src] == storedEmptyChar)
					src--;
				if (src < first)
				{
					for (; dst >= first && isOptionalMask[varMask[dst]]; dst--)
						result[dst] = storedEmptyChar;
					if (dst < first)
						break;
					if (pointer > 0)
					{
						pointer--;
						src = prevSrc[pointer];
						dst = prevDst[pointer];
						result[dst] = storedEmptyChar;
						dst--;
					}
					else
					{
						return false;
					}
				}
				char ch = CHANGE_CASE(content[src], pcMask[varMask[dst]]);
				if (FindCharacter(ch, userMask[varMask[dst]]))
				{
					result[dst] = ch;
					if (isOptionalMask[varMask[dst]])
					{
						prevSrc[pointer] = src;
						prevDst[pointer] = dst;
						pointer++;
					}
					src--;
				}
				else if (isOptionalMask[varMask[dst]])
				{
					result[dst] = storedEmptyChar;
				}
				else if (pointer > 0)
				{
					pointer--;
					src = prevSrc[pointer];
					dst = prevDst[pointer];
					result[dst] = storedEmptyChar;
				}
				else
				{
					return false;
				}
				dst--;
			}
			return true;
		}

		/// <summary>
		/// Fills the selection fields from the host selection. The fields hold mask positions, with
		/// -1 meaning none. Literal runs separate groups of editable positions, and these group
		/// boundaries drive Tab and Shift+Tab.
		/// </summary>
		private void AnalyzeSelection(int length)
		{
			selectionStart = mc.GetSelectionStart();
			selectionLength = mc.GetSelectionLength();
			selectedEditableCount = 0;
			previousEditable = -1;
			firstSelectedEditable = -1;
			nextEditable = -1;
			editableAfterSelection = -1;
			previousGroupStart = -1;
			nextGroupStart = -1;
			bool groupStart = true;
			bool passedStart = false;
			bool nextGroupFound = false;
			int lastGroup = -1;
			int currentGroup = -1;
			int i = 0;
			for (; i < charCount; i++)
			{
				if (!isLiteralMask[i])
				{
					if (groupStart)
					{
						groupStart = false;
						currentGroup = i;
						// The first group starting strictly after the caret is the target for Tab.
						if (i > selectionStart && !nextGroupFound)
						{
							nextGroupStart = i;
							nextGroupFound = true;
						}
					}
					if (i < selectionStart)
					{
						previousEditable = i;
						continue;
					}
					if (!passedStart)
					{
						previousGroupStart = lastGroup;
						passedStart = true;
					}
					if (i < selectionStart + selectionLength)
					{
						// firstSelectedEditable is the first editable position inside the
						// selection. nextEditable becomes the second one, or else the first one
						// after the selection.
						if (firstSelectedEditable == -1)
							firstSelectedEditable = i;
						else if (nextEditable == -1)
							nextEditable = i;
						selectedEditableCount++;
						continue;
					}
					// A caret placed exactly at the start of a group makes that group the Tab
					// target, instead of the next one.
					if (selectionLength == 0 && !nextGroupFound && selectionStart <= currentGroup)
					{
						nextGroupStart = currentGroup;
						nextGroupFound = true;
					}
					if (nextEditable == -1)
						nextEditable = i;
					if (editableAfterSelection == -1)
						editableAfterSelection = i;
					break;
				}
				if (!groupStart)
				{
					groupStart = true;
					lastGroup = currentGroup;
				}
			}
			if (!passedStart)
			{
				// When no editable position lies at or after the caret, Shift+Tab goes back to the
				// last group, unless the caret sits inside that group's editable run.
				if (selectionStart >= charCount || isLiteralMask[selectionStart])
					previousGroupStart = currentGroup;
				else
					previousGroupStart = lastGroup;
			}
			if (!nextGroupFound)
			{
				for (; i < charCount; i++)
				{
					if (isLiteralMask[i])
					{
						groupStart = true;
					}
					else if (groupStart)
					{
						if (i != selectionStart)
						{
							nextGroupStart = i;
							return;
						}
						groupStart = false;
					}
				}
			}
		}

		/// <summary>
		/// Handles the editing and navigation keys that ignore the prompt layout. Other keys,
		/// modifier combinations other than Shift+Tab, and free-format entry are left to the
		/// control. e.Handled is set at the end, so the control never sees the keys handled here.
		/// </summary>
		internal void HandleKeyDown(KeyEventArgs e)
		{
			if (!IsMaskedMode())
				return;
			if (isContentInvalid)
				ResetContent();
			Keys key = e.KeyCode;
			if (GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry
				|| (e.Modifiers & (Keys.Control | Keys.Alt)) != 0
				|| ((e.Modifiers & Keys.Shift) == Keys.Shift && key != Keys.Tab))
				return;

			switch (key)
			{
				case Keys.Back:
				case Keys.Tab:
				case Keys.Enter:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Delete:
					break;
				default:
					return;
			}

			string text = mc.GetPromptText();
			int length = text.Length;
			// With empty text, Tab only moves focus. Other keys first restore the empty mask
			// layout, except in WhenNextStarted mode, which keeps the text empty.
			if (length == 0)
			{
				if (key == Keys.Tab)
				{
					if ((e.Modifiers & Keys.Shift) == 0)
						mc.SetValidationState(true, true);
					else
						mc.SetValidationState(false, true);
					e.Handled = true;
					return;
				}
				if (GetEffectiveShowLiterals() != ShowLiteralsEnum.WhenNextStarted)
				{
					ResetContent();
					mc.SetSelection(0, 0);
					text = mc.GetPromptText();
					length = text.Length;
					e.Handled = true;
				}
			}

			// In the partial-display modes, End at the end of the text expands the display to the
			// full mask so the caret can move across it.
			if (key == Keys.End && length < charCount)
			{
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted)
				{
					selectionStart = mc.GetSelectionStart();
					if (selectionStart == length)
					{
						StringBuilder sb = new StringBuilder(text, charCount);
						for (; length < charCount; length++)
						{
							if (isLiteralMask[length])
								sb.Append(charMask[length]);
							else
								sb.Append(blank);
						}
						SetContent(sb.ToString());
					}
				}
			}

			// The remaining keys need the selection analysis below. Home, Up, Down and the paging
			// keys are handled by the control.
			if (key == Keys.Home || key == Keys.End || key == Keys.Up || key == Keys.Down || key == Keys.PageUp || key == Keys.PageDown)
				return;

			AnalyzeSelection(length);
			if (key == Keys.Left || key == Keys.Right)
			{
				if (key == Keys.Left)
				{
					if (previousEditable != -1)
						mc.SetSelection(previousEditable, 1);
					else
						mc.SetSelection(0, 0);
				}
				else if (selectionStart < length)
				{
					// Right with a multi-character selection collapses to the first editable
					// position after the selection.
					if (selectionLength > 1 && selectedEditableCount > 0)
					{
						if (editableAfterSelection != -1)
							mc.SetSelection(editableAfterSelection, 1);
						else
							mc.SetSelection(length, 0);
					}
					else if (nextEditable != -1)
					{
						mc.SetSelection(nextEditable, 1);
					}
					else
					{
						mc.SetSelection(length, 0);
					}
				}
				else if (length < charCount && (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted))
				{
					StringBuilder sb = new StringBuilder(text, charCount);
					if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled)
					{
						sb.Append(blank);
						length++;
						while (length < charCount && isLiteralMask[length])
						{
							sb.Append(charMask[length]);
							length++;
						}
					}
					else
					{
						while (length < charCount && isLiteralMask[length])
						{
							sb.Append(charMask[length]);
							length++;
						}
						sb.Append(blank);
						length++;
						if (length < charCount)
						{
							int end = length;
							while (end < charCount && isLiteralMask[end])
								end++;
							if (end == charCount)
							{
								sb.Append(charMask, length, end - length);
								length = end;
							}
						}
					}
					SetContent(sb.ToString());
					mc.SetSelection(length, 0);
				}
			}
			else if (key == Keys.Delete || key == Keys.Back)
			{
				// When the whole text is selected, Delete empties the text and Backspace restores
				// the empty mask layout.
				if (selectionLength == length)
				{
					if (key == Keys.Delete)
						SetContent("");
					else
						ResetContent();
				}
				else if (selectionStart + selectionLength == length
					&& (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled)
					&& ((key == Keys.Delete && selectedEditableCount > 0)
						|| (key == Keys.Back && ((selectionLength == 0 && previousEditable != -1) || selectedEditableCount > 1))))
				{
					int pos = selectionStart;
					if (selectionLength == 0)
						pos = previousEditable;
					if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted)
					{
						pos--;
						while (pos >= 0 && isLiteralMask[pos])
							pos--;
						pos++;
					}
					else
					{
						while (pos < length && isLiteralMask[pos])
							pos++;
					}
					SetContent(text.Substring(0, pos));
					mc.SetSelection(pos, 0);
				}
				else if (selectedEditableCount > 1 || (key == Keys.Delete && selectedEditableCount == 1 && text[selectionStart] != blank))
				{
					// Inside the text, deleted editable positions become prompt characters and
					// literals stay. The caret selects the first cleared position.
					char[] chars = text.ToCharArray();
					for (int i = firstSelectedEditable; i < selectionStart + selectionLength; i++)
					{
						if (!isLiteralMask[i])
							chars[i] = blank;
					}
					SetContent(new string(chars));
					mc.SetSelection(firstSelectedEditable, 1);
				}
				else if (key == Keys.Back && previousEditable != -1)
				{
					char[] chars = text.ToCharArray();
					chars[previousEditable] = blank;
					SetContent(new string(chars));
					mc.SetSelection(previousEditable, 1);
				}
				else if (key == Keys.Delete && nextEditable != -1)
				{
					char[] chars = text.ToCharArray();
					chars[nextEditable] = blank;
					SetContent(new string(chars));
					mc.SetSelection(nextEditable, 1);
				}
			}
			else if (key == Keys.Tab)
			{
				if ((e.Modifiers & Keys.Shift) == 0)
				{
					// From inside the mask with no further group, Tab goes to the end before it
					// moves focus on.
					if (nextGroupStart == -1 && selectionStart < charCount)
						nextGroupStart = charCount;
					if (nextGroupStart == -1)
					{
						mc.SetValidationState(true, true);
					}
					else
					{
						// A target beyond the current text is filled in first, with literals and
						// blanks up to that point.
						if (nextGroupStart > length)
						{
							StringBuilder sb = new StringBuilder(text, charCount);
							for (; length < nextGroupStart; length++)
							{
								if (isLiteralMask[length])
									sb.Append(charMask[length]);
								else
									sb.Append(blank);
							}
							SetContent(sb.ToString());
						}
						mc.SetSelection(nextGroupStart, nextGroupStart < length ? 1 : 0);
					}
				}
				else if (previousGroupStart != -1)
				{
					mc.SetSelection(previousGroupStart, 1);
				}
				else
				{
					mc.SetValidationState(false, true);
				}
			}
			e.Handled = true;
		}

		/// <summary>
		/// Used when a character lands past a required position. It shifts the characters typed
		/// before position, within the '!' run that ends at last, to the right end of that run in
		/// sb, with backtracking over optional slots. Returns false if they cannot be placed or if
		/// no such run precedes position.
		/// </summary>
		private bool ShiftFilledRight(string text, int length, int position, StringBuilder sb, int last)
		{
			int start = last;
			while (start >= 0 && mustTypeEmpty[start])
				start--;
			start++;
			if (start < position)
			{
				int src = position - 1;
				int dst = last;
				// The stacks can hold at most one entry per position in the run.
				int[] prevSrc = new int[last - start];
				int[] prevDst = new int[last - start];
				int pointer = 0;
				while (dst >= start)
				{
					while (src >= start && text[src] == blank)
						src--;
					if (src < start)
					{
						for (; dst >= start && isOptionalMask[dst]; dst--)
							sb[dst] = blank;
						if (dst < start)
							break;
						if (pointer > 0)
						{
							pointer--;
							src = prevSrc[pointer];
							dst = prevDst[pointer];
							sb[dst] = blank;
							dst--;
						}
						else
						{
							return false;
						}
					}
					char ch = CHANGE_CASE(text[src], pcMask[dst]);
					if (FindCharacter(ch, userMask[dst]))
					{
						sb[dst] = ch;
						if (isOptionalMask[dst])
						{
							prevSrc[pointer] = src;
							prevDst[pointer] = dst;
							pointer++;
						}
						src--;
					}
					else if (isOptionalMask[dst])
					{
						sb[dst] = blank;
					}
					else if (pointer > 0)
					{
						pointer--;
						src = prevSrc[pointer];
						dst = prevDst[pointer];
						sb[dst] = blank;
					}
					else
					{
						return false;
					}
					dst--;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when keyChar does not fit the selected position. It looks forward for the first
		/// literal that equals the character, or an editable position that accepts it, and blanks
		/// the positions it passes. Passing a required position is allowed only if the earlier
		/// input can be shifted right by ShiftFilledRight. Returns true if the character was
		/// placed.
		/// </summary>
		private bool SkipToMatchingPosition(string text, int length, char keyChar, int position)
		{
			StringBuilder sb = new StringBuilder(text, charCount);
			bool mustShift = !isOptionalMask[position];
			if (position < length)
				sb[position] = blank;
			else
				sb.Append(blank);
			bool done = false;
			int i = position + 1;
			for (; i < charCount; i++)
			{
				if (isLiteralMask[i])
				{
					if (mustShift && !ShiftFilledRight(text, length, position, sb, i - 1))
						return false;
					bool matched = false;
					do
					{
						if (!matched)
						{
							// A literal can be matched by typing it. Whitespace literals are
							// stepped over on the way to a matching literal, and any other
							// mismatching literal stops the search.
							if (keyChar == charMask[i] || (!CaseSensitive && textInfo.ToUpper(keyChar) == ucMask[i]))
								matched = true;
							else if (!char.IsWhiteSpace(charMask[i]))
								break;
						}
						if (i >= length)
							sb.Append(charMask[i]);
						i++;
					} while (i < charCount && isLiteralMask[i]);
					if (!matched)
						return false;
					SetContent(sb.ToString());
					length = sb.Length;
					if (i < length)
						mc.SetSelection(i, 1);
					else
						mc.SetSelection(length, 0);
					done = true;
					break;
				}
				char ch = CHANGE_CASE(keyChar, pcMask[i]);
				if (FindCharacter(ch, userMask[i]) && (!mustShift || ShiftFilledRight(text, length, position, sb, i - 1)))
				{
					if (i < length)
						sb[i] = ch;
					else
						sb.Append(ch);
					nextEditable = -1;
					i++;
					for (int j = i; j < charCount; j++)
					{
						if (!isLiteralMask[j])
						{
							nextEditable = j;
							break;
						}
					}
					// The last editable position is filled: the caret goes to the end and any
					// trailing literals are appended.
					if (nextEditable == -1)
					{
						selectionStart = charCount;
						selectionLength = 0;
						if (i >= length)
							sb.Append(charMask, i, charCount - i);
					}
					else if (nextEditable < length)
					{
						selectionStart = nextEditable;
						selectionLength = 1;
					}
					else if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled)
					{
						selectionStart = nextEditable;
						selectionLength = 0;
						sb.Append(charMask, i, nextEditable - i);
					}
					else if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted)
					{
						selectionStart = i;
						selectionLength = 0;
					}
					SetContent(sb.ToString());
					mc.SetSelection(selectionStart, selectionLength);
					done = true;
					break;
				}
				mustShift |= !isOptionalMask[i];
				if (i < length)
					sb[i] = blank;
				else
					sb.Append(blank);
			}
			// Placing a character at the last editable position can trigger an auto-tab, either at
			// once or deferred as described for DeferredCommit.
			if (done && i == charCount && autoTabWhenFilled)
			{
				if (!DeferredCommit)
					mc.SetValidationState(true, false);
				else
					suspendError = true;
			}
			return done;
		}

		/// <summary>
		/// Places one typed character according to the mask. Every key is marked handled in masked
		/// mode, so characters the mask rejects never reach the text. Control characters are
		/// dropped here.
		/// </summary>
		internal void HandleKeyPress(KeyPressEventArgs e)
		{
			if (!IsMaskedMode() || GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry)
				return;
			e.Handled = true;
			if (e.KeyChar < ' ')
				return;

			string text = mc.GetPromptText();
			int length = text.Length;
			// The effective length is capped by the host's own limit when that is shorter than the
			// mask.
			int maxLength = charCount > mc.GetMaskLength() ? mc.GetMaskLength() : charCount;
			AnalyzeSelection(length);
			// Typing over a full selection restarts from the empty layout, then re-analyzes the
			// selection.
			if (selectionStart == 0 && selectionLength == length)
			{
				ResetContent();
				text = mc.GetPromptText();
				length = text.Length;
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.ShowAlways)
				{
					for (int i = 0; i < length; i++)
					{
						if (!isLiteralMask[i])
						{
							mc.SetSelection(i, 1);
							break;
						}
					}
				}
				AnalyzeSelection(length);
			}

			// A bare caret is turned into a one-character selection on the next editable position.
			// When nothing editable is left and the text is at full length, the key is ignored.
			if (selectionLength == 0)
			{
				if (length == maxLength || selectionStart < length)
				{
					if (nextEditable != -1)
					{
						mc.SetSelection(nextEditable, 1);
					}
					else
					{
						mc.SetSelection(length, 0);
						if (length == maxLength)
							return;
					}
					AnalyzeSelection(length);
				}
			}

			if (selectionLength > 0)
			{
				// A selection holding only literals moves the caret on without inserting anything.
				if (selectedEditableCount == 0)
				{
					if (nextEditable != -1)
					{
						mc.SetSelection(nextEditable, 1);
						return;
					}
					mc.SetSelection(length, 0);
					return;
				}
				char ch = CHANGE_CASE(e.KeyChar, pcMask[firstSelectedEditable]);
				if (!FindCharacter(ch, userMask[firstSelectedEditable]))
				{
					// When skipping is enabled, the search can still place the character further
					// on. InvalidInput is raised either way.
					if (skipOptional)
						SkipToMatchingPosition(text, length, e.KeyChar, firstSelectedEditable);
					C1TextBox textBox = mc as C1TextBox;
					if (textBox != null)
						textBox.RaiseInvalidInput(new EventArgs());
					return;
				}
				char[] chars = text.ToCharArray();
				chars[firstSelectedEditable] = ch;
				// The typed character replaces the first selected editable position, and the other
				// selected editable positions become blanks.
				if (selectedEditableCount > 1)
				{
					for (int i = firstSelectedEditable + 1; i < selectionStart + selectionLength; i++)
					{
						if (!isLiteralMask[i])
							chars[i] = blank;
					}
				}
				SetContent(new string(chars));
				if (nextEditable != -1)
				{
					mc.SetSelection(nextEditable, 1);
					return;
				}
				mc.SetSelection(length, 0);
				if (length == maxLength && autoTabWhenFilled)
				{
					if (!DeferredCommit)
					{
						mc.SetValidationState(true, false);
						return;
					}
					suspendError = true;
					return;
				}
			}
			else if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted)
			{
				StringBuilder sb = null;
				bool changed = false;
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled)
				{
					char ch = CHANGE_CASE(e.KeyChar, pcMask[length]);
					if (FindCharacter(ch, userMask[length]))
					{
						sb = new StringBuilder(text, charCount);
						sb.Append(ch);
						length++;
						for (; length < charCount && isLiteralMask[length]; length++)
							sb.Append(charMask[length]);
						changed = true;
					}
					else if (skipOptional)
					{
						SkipToMatchingPosition(text, length, e.KeyChar, length);
					}
				}
				else
				{
					sb = new StringBuilder(text, maxLength);
					while (length < maxLength && isLiteralMask[length])
					{
						sb.Append(charMask[length]);
						length++;
						changed = true;
					}
					if (length < maxLength)
					{
						char ch = CHANGE_CASE(e.KeyChar, pcMask[length]);
						if (FindCharacter(ch, userMask[length]))
						{
							sb.Append(ch);
							length++;
							if (length < maxLength)
							{
								int end = length;
								while (end < maxLength && isLiteralMask[end])
									end++;
								if (end == maxLength)
								{
									sb.Append(charMask, length, end - length);
									length = end;
								}
							}
							changed = true;
						}
						else if (skipOptional)
						{
							// SkipToMatchingPosition writes the text itself on success, so the
							// pending append is dropped.
							if (SkipToMatchingPosition(changed ? sb.ToString() : text, length, e.KeyChar, length))
								changed = false;
						}
					}
				}
				if (changed)
				{
					SetContent(sb.ToString());
					mc.SetSelection(length, 0);
					if (length == maxLength && autoTabWhenFilled)
					{
						if (!DeferredCommit)
						{
							mc.SetValidationState(true, false);
							return;
						}
						suspendError = true;
					}
				}
			}
		}

		/// <summary>
		/// Applies a position's case code. Any code other than CaseUpper or CaseNone lower-cases
		/// the character.
		/// </summary>
		char CHANGE_CASE(char ch, int caseMode)
		{
			switch (caseMode)
			{
				case CaseUpper:
					return textInfo.ToUpper(ch);
				case CaseNone:
					return ch;
			}
			return textInfo.ToLower(ch);
		}

		/// <summary>
		/// Tests whether a character may occupy a position with the given placeholder code. In
		/// C1RegexpEditMask mode the code is a field index, and only pattern fields accept
		/// characters. Negative codes are native mask letters, and non-negative codes index the
		/// custom placeholders.
		/// </summary>
		bool FindCharacter(char ch, int placeholder)
		{
			if (IsRegexpEnabled && RegexpMaskType == RegexpMaskType.C1RegexpEditMask)
			{
				if (editPlaceHolders.Length <= placeholder)
					return false;
				PatternField pattern = editPlaceHolders[placeholder] as PatternField;
				return pattern != null && pattern.Filter.IsMatch(ch);
			}

			if (placeholder < 0)
			{
				switch (placeholder)
				{
					case PlaceholderHalfWidth:
						return WidthHelper.IsNotFullWidth(ch);
					case PlaceholderHalfWidthKatakana:
						return WidthHelper.IsNotFullWidth(ch) && WidthHelper.IsKatakana(ch);
					case PlaceholderFullWidthDigit:
						return WidthHelper.IsFullWidth(ch) && CharHelper.IsDigit(ch);
					case PlaceholderFullWidthKatakana:
						return WidthHelper.IsFullWidth(ch) && WidthHelper.IsKatakana(ch);
					case PlaceholderHiragana:
						return WidthHelper.IsHiragana(ch);
					case PlaceholderFullWidth:
						return WidthHelper.IsFullWidth(ch);
					case PlaceholderHalfWidthBigKatakana:
						return WidthHelper.IsNotFullWidth(ch) && WidthHelper.IsKatakana(ch) && CharHelper.IsBigKana(ch);
					case PlaceholderFullWidthBigKatakana:
						return WidthHelper.IsFullWidth(ch) && WidthHelper.IsKatakana(ch) && CharHelper.IsBigKana(ch);
					case PlaceholderFullWidthBigHiragana:
						return WidthHelper.IsFullWidth(ch) && WidthHelper.IsHiragana(ch) && CharHelper.IsBigKana(ch);
					case PlaceholderSurrogate:
						return WidthHelper.IsSurrogate(ch);
					case PlaceholderDigitRequired:
					case PlaceholderDigit:
						return char.IsDigit(ch);
					case PlaceholderDigitOrSign:
						return char.IsDigit(ch) || ch == '+' || ch == '-';
					case PlaceholderLetterRequired:
					case PlaceholderLetter:
						return char.IsLetter(ch);
					case PlaceholderAlphanumericRequired:
					case PlaceholderAlphanumeric:
						return char.IsLetterOrDigit(ch);
					case PlaceholderAnyRequired:
					case PlaceholderAny:
						return true;
					default:
						return false;
				}
			}

			CustomPlaceholder custom = customPlaceholders[placeholder];
			if (custom.CaseSensitive)
				return custom.Excluding ^ (custom.LookupChars.IndexOf(ch) != -1);
			string lookup = custom.LookupChars;
			// When case is ignored, the character matches if either its lower or its upper form is
			// in the list.
			int index = lookup.IndexOf(textInfo.ToLower(ch));
			if (index == -1)
				index = lookup.IndexOf(textInfo.ToUpper(ch));
			return custom.Excluding ^ (index != -1);
		}

		private void SetContent(string text)
		{
			// Writing only on change avoids redundant text-changed notifications from the host.
			if (text != mc.GetPromptText())
				mc.SetText(text, true);
		}

		private void SetDisplayText(string text)
		{
			if (text != mc.GetPromptText())
				mc.SetDisplayText(text);
		}

		internal void DeleteSelectedText()
		{
			if (!IsMaskedMode())
				return;
			selectionLength = mc.GetSelectionLength();
			if (selectionLength == 0)
				return;
			if (isContentInvalid)
			{
				ResetContent();
				return;
			}
			string text = mc.GetPromptText();
			int length = text.Length;
			selectionStart = mc.GetSelectionStart();
			// Free-format entry, or a selection covering the whole text, removes the characters
			// outright; otherwise literals are kept and editable positions become blanks.
			if (selectionLength == length || GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry)
			{
				SetContent(text.Remove(selectionStart, selectionLength));
				mc.SetSelection(selectionStart, 0);
				return;
			}
			AnalyzeSelection(length);
			if (selectionStart + selectionLength == length && selectedEditableCount > 0
				&& (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted || GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenPrevFilled))
			{
				int pos = selectionStart;
				if (GetEffectiveShowLiterals() == ShowLiteralsEnum.WhenNextStarted)
				{
					pos--;
					while (pos > 0 && isLiteralMask[pos])
						pos--;
					pos++;
				}
				else
				{
					while (pos < length && isLiteralMask[pos])
						pos++;
				}
				SetContent(text.Substring(0, pos));
				mc.SetSelection(pos, 0);
				return;
			}
			if (selectedEditableCount > 0)
			{
				char[] chars = text.ToCharArray();
				for (int i = firstSelectedEditable; i < selectionStart + selectionLength; i++)
				{
					if (!isLiteralMask[i])
						chars[i] = blank;
				}
				SetContent(new string(chars));
				mc.SetSelection(firstSelectedEditable, 1);
			}
		}

		internal void CutSelection()
		{
			// The copy must come before the delete, because the delete rewrites the selected text.
			CopySelection();
			DeleteSelectedText();
		}

		internal void CopySelection()
		{
			selectionLength = mc.GetSelectionLength();
			if (selectionLength == 0)
				return;
			string text = mc.GetPromptText();
			if (!IsMaskedMode() || GetEffectiveShowLiterals() == ShowLiteralsEnum.FreeFormatEntry || isContentInvalid)
			{
				text = text.Substring(mc.GetSelectionStart(), selectionLength);
			}
			else
			{
				AnalyzeSelection(text.Length);
				StringBuilder sb = new StringBuilder(selectionLength);
				bool withLiterals = CopyWithLiterals;
				// Blank positions are never copied. Literals are copied only when CopyWithLiterals
				// is set. For example, "1_:2_" fully selected copies "1:2" with literals and "12"
				// without.
				for (int i = selectionStart; i < selectionStart + selectionLength; i++)
				{
					if (withLiterals)
					{
						if (isLiteralMask[i] || text[i] != blank)
							sb.Append(text[i]);
					}
					else if (!isLiteralMask[i] && text[i] != blank)
					{
						sb.Append(text[i]);
					}
				}
				text = sb.ToString();
			}
			if (text.Length > 0)
			{
				try
				{
					// Clipboard failures, such as another process holding the clipboard, are
					// ignored, so a failed copy does not interrupt editing.
					Clipboard.SetDataObject(text, true);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Always throws. ErrorMessage, when set, replaces the formatted default message.
		/// </summary>
		void ShowError(string s)
		{
			string err = ErrorMessage;
			if (TextHelper.IsNullOrEmptyString(err))
				err = string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errEditMaskError, s, editMask);
			throw new ApplicationException(err);
		}

		void OnCustomPlaceholdersChanged(object sender, EventArgs e)
		{
		}

		#endregion

		#region internal static

		/// <summary>
		/// The keys are the custom backslash keywords. The values are character-class bodies that
		/// CompileRegexpMask inserts, wrapped in brackets when they appear outside a class.
		/// </summary>
		static void InitRegexpDictionary()
		{
			regexpDictionary = new Dictionary<string, string>
				{
					{@"\A", @"\u0041-\u005a"},
					{@"\a", @"\u0061-\u007a"},
					{@"\D", @"\u0030-\u0039"},
					{@"\W", @"\u0030-\u0039\u0041-\u005a\u0061-\u007a\uff3f"},
					{@"\Ａ", @"\uff21-\uff3a"},
					{@"\ａ", @"\uff41-\uff5a"},
					{@"\Ｄ", @"\uff10-\uff19"},
					{@"\Ｗ", @"\uff10-\uff19\uff21-\uff3a\uff41-\uff5a\uff3f"},
					{@"\K", @"\uff65-\uff9f"},
					{@"\Ｋ", @"\u30a0-\u30ff"},
					{@"\H", @"\u0020-\u005e\u0060-\u10ff\u1200-\u2e7f\u2f00-\u2fff\u3200-\u32ff\ua000-\uabff\ufb00-\ufe2f\ufe50-\ufeff\uff61-\uffdf\uffe8-\uffff"},
					{@"\Ｊ", @"\u30fc\u3040-\u309f"},
					{@"\Ｚ", @"\u1100-\u11ff\u2e80-\u2eff\u3000-\u31ff\u3300-\u9fff\uac00-\ufaff\ufe30-\ufe4f\uff00-\uff60\uffe0-\uffe7"},
					{@"\N", @"\uff65-\uff66\uff70-\uff9f"},
					{@"\Ｎ", @"\u30a2\u30a4\u30a6\u30a8\u30aa-\u30c2\u30c4-\u30e2\u30e4\u30e6\u30e8-\u30ed\u30ef-\u30f4\u30f7-\u30ff"},
					{@"\Ｇ", @"\u3040\u3042\u3044\u3046\u3048\u304a-\u3062\u3064-\u3082\u3084\u3086\u3088-\u308d\u308f-\u3094\u3097-\u309f\u30fc"},
					{@"\Ｔ", @"\ud800-\udfff"}
				};
		}

		#endregion

		#region Regexp Mask

		static Dictionary<string, string> regexpDictionary;

		#endregion Regexp Mask
	}
	#endregion MaskInfo.
}
