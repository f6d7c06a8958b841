/*
 * Lists the glyph images the data filter can draw. Check boxes and radio buttons each come in
 * rounded and plain shapes, with checked, unchecked and, for check boxes only, indeterminate
 * states. Each of these has normal, hot, pressed and disabled variants. Collapse and expand
 * buttons come in plain and arrow forms with normal, hot and pressed variants. Then come the spin
 * arrows, expression commands and comparison-operator symbols.
 */
namespace C1.Win.DataFilter
{
	using C1.Win.DataFilter.Styles;

	/// <summary>
	/// The 70 members are numbered from 0 by position, so the four variants of each check box or
	/// radio state sit on consecutive numbers, e.g. CheckBoxChecked is 12 and
	/// CheckBoxCheckedDisabled is 15.
	/// </summary>
	internal enum Glyphs
	{
		CheckBoxRoundedChecked,
		CheckBoxRoundedCheckedHot,
		CheckBoxRoundedCheckedPressed,
		CheckBoxRoundedCheckedDisabled,
		CheckBoxRoundedUnchecked,
		CheckBoxRoundedUncheckedHot,
		CheckBoxRoundedUncheckedPressed,
		CheckBoxRoundedUncheckedDisabled,
		CheckBoxRoundedIndeterminate,
		CheckBoxRoundedIndeterminateHot,
		CheckBoxRoundedIndeterminatePressed,
		CheckBoxRoundedIndeterminateDisabled,
		CheckBoxChecked,
		CheckBoxCheckedHot,
		CheckBoxCheckedPressed,
		CheckBoxCheckedDisabled,
		CheckBoxUnchecked,
		CheckBoxUncheckedHot,
		CheckBoxUncheckedPressed,
		CheckBoxUncheckedDisabled,
		CheckBoxIndeterminate,
		CheckBoxIndeterminateHot,
		CheckBoxIndeterminatePressed,
		CheckBoxIndeterminateDisabled,
		RadioRoundedChecked,
		RadioRoundedCheckedHot,
		RadioRoundedCheckedPressed,
		RadioRoundedCheckedDisabled,
		RadioRoundedUnchecked,
		RadioRoundedUncheckedHot,
		RadioRoundedUncheckedPressed,
		RadioRoundedUncheckedDisabled,
		RadioChecked,
		RadioCheckedHot,
		RadioCheckedPressed,
		RadioCheckedDisabled,
		RadioUnchecked,
		RadioUncheckedHot,
		RadioUncheckedPressed,
		RadioUncheckedDisabled,
		Collapsed,
		CollapsedHot,
		CollapsedPressed,
		CollapsedArrow,
		CollapsedArrowHot,
		CollapsedArrowPressed,
		Expanded,
		ExpandedHot,
		ExpandedPressed,
		ExpandedArrow,
		ExpandedArrowHot,
		ExpandedArrowPressed,
		SpinArrowDown,
		SpinArrowUp,
		ClearFilter,
		RemoveExpression,
		DragExpression,
		AddExpression,
		Equal,
		NotEqual,
		GreaterThan,
		GreaterThanOrEqual,
		LessThan,
		LessThanOrEqual,
		EqualText,
		NotEqualText,
		Contains,
		StartsWith,
		EndsWith,
		IsOneOf
	}

}
