/*
 * Public and internal enumerations shared by the document model, layout, forms input and preview.
 * Several enums add alias members that reuse an existing value, so the two names compare equal and
 * either name parses to the same value. Enum.ToString on such a value may return either name. The
 * [Flags] enums define composite members whose values are ORs of single bits.
 */
using System;

namespace C1.FenleVel
{
	public enum EventCollectionChangeTypeEnum
	{
		InsertItem,
		SetItem,
		DeleteItem,
		Reset,
	}

	public enum FlowAlignEnum
	{
		Default,
		Near,
		Center,
		Far,
	}

	public enum FontHandling
	{
		None,
		BuildDocumentFonts,
		BuildActualDocumentFonts,
		EmbedFonts,
		EmbedActualFonts,
	}

	/// <summary>
	/// DoNothing, ShiftFocus and PerformAccept are the values 0, 1 and 2 again, not new members.
	/// </summary>
	public enum FormsKeyActionEnterEnum
	{
		None,
		LikeTab,
		InvokeAcceptButton,
		// the preview's names (106's DocumentHandlerC1Doc.ProcessEnter) of the same actions
		DoNothing = None,
		ShiftFocus = LikeTab,
		PerformAccept = InvokeAcceptButton,
	}

	/// <summary>
	/// The aliases pair by value, not by position: Cycle 0, IncludeInDocument 1, StayOnPage 2,
	/// IncludeInDocumentWithWrap 3, DoNothing 4 and InludeInDocumentWithFocusShifting 5.
	/// </summary>
	public enum FormsKeyActionTabEnum
	{
		MoveAccrossPage,
		MoveAccrossDoc,
		MoveAccrossPageCycle,
		MoveAccrossDocCycle,
		MoveAccrossPageOut,
		MoveAccrossDocOut,
		// the preview's names (106's DocumentHandlerC1Doc.ProcessTab) of the same moves
		Cycle = MoveAccrossPage,
		StayOnPage = MoveAccrossPageCycle,
		DoNothing = MoveAccrossPageOut,
		IncludeInDocument = MoveAccrossDoc,
		IncludeInDocumentWithWrap = MoveAccrossDocCycle,
		InludeInDocumentWithFocusShifting = MoveAccrossDocOut,
	}

	public enum FormsStyleEnum
	{
		Acrobat,
		InfoPath,
		WinXp,
		WinClassic,
	}

	public enum GrowShrinkModeEnum
	{
		TalleRen,
		Access,
	}

	public enum ImageAlignHorzEnum
	{
		Left,
		Center,
		Right,
	}

	public enum ImageAlignVertEnum
	{
		Top,
		Center,
		Bottom,
	}

	public enum MeasurementDeviceEnum
	{
		Printer,
		Screen,
	}

	public enum OutputRangeTypeEnum
	{
		All,
		PageList,
		PageRange,
	}

	public enum PageDirectionEnum
	{
		Default,
		Vertical,
		Horizontal,
	}

	/// <summary>
	/// Specific equals Absolute (4) and PlusDelta equals Relative (5), so a switch cannot give the
	/// alias and its target separate case labels.
	/// </summary>
	public enum PageJumpTypeEnum
	{
		First,
		Previous,
		Next,
		Last,
		Absolute,
		Relative,
		// the preview's names (106's FenleVelPane hyperlink jump) of the same jumps
		Specific = Absolute,
		PlusDelta = Relative,
	}

	/// <summary>
	/// None (0) is a separate value from Default (1), so a zero-initialized field reads as None.
	/// </summary>
	public enum PageLayoutKindEnum
	{
		None,
		Default,
		FirstPage,
		LastPage,
		EvenPages,
		OddPages,
	}

	public enum PageNumberingChangeModeEnum
	{
		Set,
		Increment,
	}

	public enum PageScalingEnum
	{
		None,
		FitToPaper,
		ReduceToPaper,
	}

	/// <summary>
	/// The corner bits run clockwise from top-left, and each side is the OR of its two corners. For
	/// example, Left 9 is TopLeft 1 | BottomLeft 8, and Right 6 is TopRight 2 | BottomRight 4.
	/// </summary>
	[Flags]
	internal enum RectangleCornerFlags
	{
		None = 0,
		TopLeft = 1,
		TopRight = 2,
		BottomRight = 4,
		BottomLeft = 8,
		Top = 3,
		Bottom = 12,
		Left = 9,
		Right = 6,
		All = 15,
	}

	/// <summary>
	/// Both bits together (3) has no name but is a valid combination under [Flags].
	/// </summary>
	[Flags]
	public enum RefreshModeEnum
	{
		NoRefresh = 0,
		RefreshDataBinding = 1,
		RefreshCalculatedValues = 2,
	}

	public enum SplitBehaviorEnum
	{
		Never,
		SplitIfNeeded,
		SplitIfLarge,
		SplitNewPage,
	}

	public enum StackingRulesEnum
	{
		BlockTopToBottom,
		BlockLeftToRight,
		InlineLeftToRight,
	}

	public enum StretchColumnEnum
	{
		Default,
		Yes,
		No,
		IfLastOnPage,
	}

	public enum StretchRowEnum
	{
		Default,
		Yes,
		No,
		IfLastOnPage,
	}

	/// <summary>
	/// Has the same names and the same values, 0 to 3, as StretchColumnEnum and StretchRowEnum, so
	/// a cast between any two of them keeps the member name.
	/// </summary>
	internal enum StretchVectorEnum
	{
		Default,
		Yes,
		No,
		IfLastOnPage,
	}

	public enum TabAlignmentEnum
	{
		Left,
		Center,
		Right,
	}

	/// <summary>
	/// All (3) is Page | Column; TableHeaderEnum below uses the same values.
	/// </summary>
	[Flags]
	public enum TableFooterEnum
	{
		None = 0,
		Page = 1,
		Column = 2,
		All = 3,
	}

	[Flags]
	public enum TableHeaderEnum
	{
		None = 0,
		Page = 1,
		Column = 2,
		All = 3,
	}

	public enum TableSizingModeEnum
	{
		Default,
		Fixed,
		Auto,
	}

	public enum TagListInputParamsTypeEnum
	{
		ListBox,
		ComboBox,
	}

	public enum TextPositionEnum
	{
		Normal,
		Subscript,
		Superscript,
	}

	/// <summary>
	/// Undefined is 0, so a default field reads as Undefined. True is 1 and False is 2, which do
	/// not line up with the 1 and 0 of a bool-to-int conversion.
	/// </summary>
	public enum ThreeStateEnum
	{
		Undefined,
		True,
		False,
	}

	/// <summary>
	/// The values are explicit and out of declaration order. Some integers in range, such as 8, 12
	/// and 14, name no member, so Enum.IsDefined returns false for them; the largest value is 152.
	/// </summary>
	public enum UnicodeRangeEnum
	{
		AlphabeticPresentationForms = 62,
		ArabicPresentationFormsA = 63,
		ArabicPresentationFormsB = 67,
		Armenian = 10,
		Arrows = 37,
		BasicArabic = 13,
		BasicGeorgian = 26,
		BasicGreek = 7,
		BasicHebrew = 11,
		BasicLatin = 0,
		Bengali = 16,
		BlockElements = 44,
		Bopomofo = 151,
		BoxDrawing = 43,
		Braille = 82,
		CanadianAboriginalSyllabics = 77,
		Cherokee = 76,
		ChineseJapaneseAndKoreanSymbolsAndPunctuation = 48,
		CJKCompatibility = 55,
		CJKCompatibilityForms = 65,
		CJKCompatibilityIdeographs = 61,
		CJKMiscellaneous = 53,
		CJKRadicalsSupplement = 59,
		CJKUnifiedIdeographExtensionA = 103,
		CJKUnifiedIdeographs = 104,
		CombiningDiacriticalMarks = 6,
		CombiningDiacriticalMarksForSymbols = 34,
		CombiningHalfMarks = 64,
		ControlPictures = 40,
		CurrencySymbols = 33,
		Cyrillic = 9,
		Devanagari = 15,
		Dingbats = 47,
		EnclosedAlphanumerics = 42,
		EnclosedCJKLettersAndMonths = 54,
		Ethiopic = 75,
		ExtendedBopomofo = 152,
		GeneralPunctuation = 31,
		GeometricShapes = 45,
		GreekExtended = 30,
		Gujarati = 18,
		Gurmukhi = 17,
		HalfwidthAndFullwidthForms = 68,
		Hangul = 56,
		HangulCompatibilityJamo = 52,
		HangulJamo = 28,
		Hiragana = 49,
		IdeographicDescription = 102,
		IPAExtensions = 4,
		KangxiRadicals = 101,
		Kannada = 22,
		Katakana = 50,
		Khmer = 80,
		Lao = 25,
		Latin1Supplement = 1,
		LatinExtendedA = 2,
		LatinExtendedAdditional = 29,
		LatinExtendedB = 3,
		LetterLikeSymbols = 35,
		Malayalam = 23,
		MathematicalOperators = 38,
		MiscellaneousSymbols = 46,
		MiscellaneousTechnical = 39,
		Mongolian = 81,
		Myanmar = 74,
		NumberForms = 36,
		Ogham = 78,
		OpticalCharacterRecognition = 41,
		Oriya = 19,
		PrivateUseArea = 60,
		Runic = 79,
		Sinhala = 73,
		SmallFormVariants = 66,
		SpacingModifierLetters = 5,
		Specials = 69,
		SubscriptsAndSuperscripts = 32,
		Surrogates = 57,
		Syriac = 71,
		Tamil = 20,
		Telugu = 21,
		Thaana = 72,
		Thai = 24,
		Tibetan = 70,
		Yi = 83,
	}

	/// <summary>
	/// The values are implicit: Mm is 3 and InHs is 8, and the aliases at the end take those
	/// values. Inserting a member earlier renumbers every later one, and the aliases follow their
	/// targets.
	/// </summary>
	public enum UnitTypeEnum
	{
		Default,
		Document,
		Inch,
		Mm,
		Pica,
		Pixel,
		Point,
		Twip,
		InHs,
		Display,
		Cm,
		Em,
		Ex,
		LineSpacing,
		// the preview's names of hundredths of an inch (106's DocumentHandlers, FenleVelPane.6) and of millimetres
		// (106's SampleC1PrintDocument)
		HundredthsOfInch = InHs,
		Hundredths_Inch = InHs,
		Millimeter = Mm,
	}

	/// <summary>
	/// MouseClick and the Link* names share the plain action's value, so code that switches on the
	/// value cannot tell which name was used.
	/// </summary>
	public enum UserActionEnum
	{
		Click,
		MouseUp,
		MouseDown,
		MouseEnter,
		MouseLeave,
		Enter,
		Leave,
		// the preview's names (106's RenderInputLink and DocumentHandlerC1Doc) of the same actions on an input
		// field's control
		MouseClick = Click,
		LinkClick = Click,
		LinkMouseDown = MouseDown,
		LinkMouseUp = MouseUp,
		LinkMouseEnter = MouseEnter,
		LinkMouseLeave = MouseLeave,
		LinkGotFocus = Enter,
		LinkLostFocus = Leave,
	}

	public enum VisibilityEnum
	{
		Visible,
		Hidden,
		Collapse,
	}
}
