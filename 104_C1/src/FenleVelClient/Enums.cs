using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace C1.FenleVelClient
{
	#region public enums

	#region WordWrapMode
	/// <summary>
	/// Defines values that specify whether words can wrap to the previous line if they are not on the same line as the text that immediately precedes them.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum WordWrapMode
	{
		/// <summary>
		/// Specifies that words can break when they wrap to the next line. For example, a word can fit two lines, split at a hyphen.
		/// </summary>
		Normal,
		/// <summary>
		/// Specifies that words stay intact when they wrap to the next line. For example, a word that is too long for a text box is wrapped down to the next line in its entirety.
		/// </summary>
		BreakWord
	}
	#endregion

	#endregion

	#region internal enums

	#region ThreeStateEnum
	/// <summary>
    /// Defines values that specify whether a control supports a third state, in addition to true and false.
    /// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ThreeStateEnum
    {
        /// <summary>
        /// Native TalleRen value
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// .NET true value
        /// </summary>
        True = 1,
        /// <summary>
        /// .NET false value
        /// </summary>
        False = 2
    }
	#endregion

	#region VisibilityEnum
	/// <summary>
    /// Visibility control options.
    /// </summary> 
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum VisibilityEnum 
	{
		/// <summary>
		/// Element will be displayed on the screen and in exported file.
		/// </summary>
		Visible,
		/// <summary>
		/// Element will not be displayed on the screen but it will be displayed in exported file.
		/// </summary>
		Hidden, 
		///<summary>
		///Ignored by the browser. 
		///If content is visible it just appends.
		///</summary>
		Collapse 
	}
	#endregion

	#region UnitTypeEnum
	/// <summary>
	/// Different units of measurement.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum UnitTypeEnum
	{
		/// <summary>
		/// Inherit from a owner.
		/// </summary>
		Default,
		/// <summary>
		/// Document unit.
		/// </summary>
		Document,
		/// <summary>
		/// Inch units.
		/// </summary>
		Inch,
		/// <summary>
		/// Millimeter units.
		/// </summary>
		Mm,
		/// <summary>
		/// Pica units.
		/// </summary>
		Pica,
		/// <summary>
		/// Pixel units.
		/// </summary>
		Pixel,
		/// <summary>
		/// Point units.
		/// </summary>
		Point,
		/// <summary>
		/// Twip units.
		/// </summary>
		Twip,
		/// <summary>
		/// HS units.
		/// </summary>
		InHs,
		/// <summary>
		/// Display units.
		/// </summary>
		Display,
		/// <summary>
		/// Centimeter.
		/// </summary>
		Cm,
		/// <summary>
		/// Relative to the font-size of the element (2em means 2 times the size of the current font.
		/// </summary>
		Em,
		/// <summary>
		/// Relative to the x-height of the current font (rarely used).
		/// </summary>
		Ex,
		/// <summary>
		/// Lines.
		/// </summary>
		LineSpacing

	}
	#endregion

	#region TagListInputParamsTypeEnum
	/// <summary>
	/// Input parameters type for <see cref="TagList"/>.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TagListInputParamsTypeEnum
	{
		/// <summary>
		/// List box
		/// </summary>
		ListBox,
		/// <summary>
		/// Combo box
		/// </summary>		
		ComboBox
	}
	#endregion
	#region TextPositionEnum
	/// <summary>
	/// Controls the display of text.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TextPositionEnum
	{
		/// <summary>
		/// Normal text position.
		/// </summary>
		Normal,
		/// <summary>
		/// Subscript text.
		/// </summary>
		Subscript,
		/// <summary>
		/// Superscript text.
		/// </summary>
		Superscript

	}
	#endregion

	#region ReferenceEnum
	/// <summary>
	/// Hidden from editor member lists. Members take implicit values in declaration order, Parent =
	/// 0 through PageIndex = 8, so inserting a member renumbers every member after it and changes
	/// what any stored number means.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal enum ReferenceEnum
	{
		/// <summary>
		/// Parent is 0, so a field that was never assigned reads as Parent.
		/// </summary>
		Parent,
		Next,
		Prev,
		Self,
		Name,
		Page,
		Column,
		Id,
		PageIndex
	}
	#endregion

	#region Enums from Client
	#region SplitBehaviorEnum

	/// <summary>
	/// Defines rules for paginating cell groups whose contents ordinarily extend across a page break.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum SplitBehaviorEnum
	{
		/// <summary>
		/// Never split a cell group across multiple pages.
		/// </summary>
		Never,
		/// <summary>
		/// Split a cell group if it does not fit on a page starting at its ordinary position.
		/// </summary>
		SplitIfNeeded,
		/// <summary>
		/// Split a cell group if it is too large to fit entirely on the remaining space on the current page.
		/// Otherwise split only at the page break.
		/// </summary>
		SplitIfLarge,
		/// <summary>
		/// Move a cell group to start a new page if it ordinarily does not fit on the remaining space of the current page. 
		/// If it still does not fit on a page, start at the beginning of the next page and split if needed.
		/// </summary>
		SplitNewPage
	}
	#endregion

	#region TableHeaderEnum
	/// <summary>
	/// Defines values that specify whether a table header repeats on each new page, new column, or both.
	/// </summary>
	[Flags]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TableHeaderEnum
	{
		/// <summary>
		/// Do not repeat the table header on each new column or page.
		/// </summary>
		None = 0,
		/// <summary>
		/// Repeat the table header on each new page, but not a new column.
		/// </summary>
		Page = 1,
		/// <summary>
		/// Repeat the table header on new columns and pages.
		/// </summary>
		Column = 2,
		/// <summary>
		/// Repeat the table header on each new page and column.
		/// </summary>
		All = Page | Column
	}
	#endregion

	#region TableFooterEnum
	/// <summary>
	/// Defines values that specify whether a table header and footer repeat on each new page, new column, or both.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[Flags]
	internal enum TableFooterEnum
	{
		/// <summary>
		/// Do not repeat the table footer on each new column or page.
		/// </summary>
		None = 0,
		/// <summary>
		/// Repeat the table footer on each new page, but not a new column.
		/// </summary>
		Page = 1,
		/// <summary>
		/// Repeat the table footer on new columns and pages.
		/// </summary>
		Column = 2,
		/// <summary>
		/// Repeat the table footer on each new page and column.
		/// </summary>
		All = Page | Column
	}
	#endregion

	#region StretchTableEnum
	/// <summary>
	/// Defines rules for the horizontal expansion of table columns.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum StretchTableEnum
	{
		/// <summary>
		/// Don't expand any columns.
		/// </summary>
		None,

		/// <summary>
		/// Expands all columns to fill the report body.
		/// </summary>
		AllVectors,

		/// <summary>
		/// Expand all columns to fill the available space on the table, column, or body. 
		/// </summary>
		[Obsolete("Use AllVectors instead")]
		AllColumns = AllVectors,

		/// <summary>
		/// Expand only the last column on each page.
		/// </summary>
		LastVectorOnPage,

		/// <summary>
		/// Expand only the last column on each page.
		/// </summary>
		[Obsolete("Use LastVectorOnPage instead")]
		LastColumnOnPage = LastVectorOnPage
	}

	#endregion

	#region StretchRowEnum
	/// <summary>
	/// Defines rules for the vertical expansion of table rows.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum StretchRowEnum
	{
		/// <summary>
		/// Use the current property value.
		/// </summary>
		Default,
		/// <summary>
		/// Expand all rows to fill the table.
		/// </summary>
		Yes,
		/// <summary>
		/// Do not expand rows.
		/// </summary>
		No,
		/// <summary>
		/// Expand only the last row on the last page.
		/// </summary>
		IfLastOnPage
	}
	#endregion

	#region StretchColumnEnum
	/// <summary>
	/// Defines rules for the horizontal expansion of table columns.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum StretchColumnEnum
	{
		/// <summary>
		/// Use the current property value.
		/// </summary>
		Default,
		/// <summary>
		/// Expand all columns to fill the table.
		/// </summary>
		Yes,
		/// <summary>
		/// Do not expand columns.
		/// </summary>
		No,
		/// <summary>
		/// Expand only the last column on the last page.
		/// </summary>
		IfLastOnPage
	}
	#endregion

	#region PageNumberingChangeModeEnum
	/// <summary>
	/// Defines values that control how restarting the page number sequence affects the index.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum PageNumberingChangeModeEnum
	{
		/// <summary>
		/// Restart the page numbering sequence and reset page number and page count to the specified value.
		/// </summary>
		Set,
		/// <summary>
		/// Restart the page numbering sequence and increment page number and page count based upon the prior page number and page count.
		/// </summary>
		Increment
	}
	#endregion

	#region TabAlignmentEnum
	/// <summary>
	/// Implicit values are Left = 0, Center = 1 and Right = 2, so a zero-initialised field is Left.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TabAlignmentEnum
	{
		Left,
		Center,
		Right
	}
	#endregion

	#region StackingRulesEnum
	/// <summary>
	/// Specifies how this item participates in stacking with related document nodes.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum StackingRulesEnum
	{
		/// <summary>
		/// After rendering the item, move the left position to start of this item, 
		/// and adjust the top position by the height of this item.
		/// </summary>
		BlockTopToBottom,
		/// <summary>
		/// After rendering this item, move the left position by the 
		/// width of this item, and set the top position below and above the tallest item in this stack.
		/// </summary>
		BlockLeftToRight,
		/// <summary>
		/// Render this item during the same pass as its previous sibling without adjusting its dimensions 
		/// or the page positions. Move the left position by the width of this item.
		/// </summary>
		InlineLeftToRight
	}
	#endregion

	#region TableSizingModeEnum
	/// <summary>
	/// Specifies the algorithm that is used to calculate column widths.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TableSizingModeEnum
	{
		/// <summary>
		/// Allow some or all of the column widths to be determined by the contents of each row. 
		/// If content in the last row requires a table column be greater than ... 
		/// </summary>
		Default,

		/// <summary>
		/// Determine the widths of all table columns by distributing the specified table width equally.
		/// </summary>
		Fixed,

		/// <summary>
		/// Allow all of the column widths to be determined by the contents of each row. 
		/// If content in any row requires a table column to be wider than the column’s specified width, 
		/// the overflow will consume empty space on the right.
		/// </summary>
		Auto
	}
	#endregion

	#region PageJumpType
	/// <summary>
	/// Implicit values run from First = 0 to Relative = 5. Add new members at the end so existing
	/// numbers stay put.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum PageJumpTypeEnum
	{
		/// <summary>
		/// First is 0 and therefore the value of an unset field.
		/// </summary>
		First,
		Previous,
		Next,
		Last,
		Absolute,
		Relative
	}
	#endregion

	#region PageLayoutKind
	/// <summary>
	/// None = 0 comes before Default = 1, so a field that was never set reads as None, not Default.
	/// LastPage is 3, EvenPages 4 and OddPages 5.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum PageLayoutKindEnum
	{
		None,
		Default,
		FirstPage,
		LastPage,
		EvenPages,
		OddPages,
	}
	#endregion
	#endregion

	#endregion
}
