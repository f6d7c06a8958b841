/*
 * Supplies the grid's user-visible text (error messages, context-menu captions, filter-editor
 * choices and the null and empty placeholders) through read-only static properties. Each property
 * passes StringsManager its own getter method together with built-in English text. Two nested
 * static classes group the error and context-menu strings. FillItemsFromLocalizedString and
 * GetCultureForLanguage work as a pair: the second turns a grid's chosen language into a
 * CultureInfo, and the first uses that culture to fetch a '|'-separated list and load it into a
 * ComboBox or ListBox. No property caches its result, so every read calls StringsManager again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.BrateTra.Util;
using System.Reflection;
using Language = C1.Util.Localization.Language;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Runtime Strings.
    /// </summary>
    public static class RuntimeStrings
    {
        /// <summary>
        /// Defines a ResourceManager instance to be used for runtime messages.
        /// The property can be used to extended the default set of strings with
        /// a new user-defined resource.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            // Returns whatever was last assigned, or null if nothing has been assigned, since the
            // backing static field has no initializer.
            get
            {
                return _resourceManager;
            }
            // Replaces the manager for every caller in the process, because the field is static;
            // nothing here checks the value, so null can be stored.
            set
            {
                _resourceManager = value;
            }
        }

        /// <summary>
        /// Gets UI culture used by RuntimeStrings.
        /// </summary>
        public static CultureInfo UICulture
        {
            // Reads CultureInfo.CurrentUICulture on every call instead of storing it, so the
            // result follows the calling thread's current UI culture and can differ between
            // threads.
            get
            {
                return CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Backing store for ResourceManager, shared by all callers and starting as null.
        /// </summary>
        static System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// Loads a control's item list from one localized string whose entries are separated by
        /// '|'. Only a ComboBox or a ListBox is filled. Any other control type is left as it is,
        /// and a null lookup result leaves even those two unchanged. Example: with the built-in
        /// filter text the list becomes eleven items, with '(Not Set)' first and 'Ends with' last.
        /// </summary>
        internal static void FillItemsFromLocalizedString(Control control, string strName, C1.Util.Localization.ILocalizableGrid language)
        {
            // The culture is resolved from the grid's language before the lookup; a null language
            // argument fails here with a NullReferenceException, because GetCultureForLanguage
            // calls GetLanguage on it.
            CultureInfo cultureInfo = GetCultureForLanguage(language);

            // Cast with 'as' so that a control which is not a ComboBox yields null instead of
            // throwing; the ListBox case is tried only after this one.
            ComboBox comboBox = control as ComboBox;
            // The string is chosen by the caller-supplied strName rather than by the current
            // method, in the resolved culture. The third argument is the English filter list from
            // the ConditionFilterEditorCmbItems property, which does its own two-argument lookup
            // that does not receive cultureInfo.
            string localizedString = StringsManager.GetString(typeof(RuntimeStrings), strName, ConditionFilterEditorCmbItems, cultureInfo);
            // A null result skips both branches, so the control keeps whatever items it already
            // had.
            if (localizedString != null)
            {
                if (comboBox != null)
                {
                    // Existing items are cleared first, so repeated calls replace the list instead
                    // of appending to it.
                    comboBox.Items.Clear();
                    // String.Split keeps empty entries, so a doubled '|' or a trailing '|' adds an
                    // empty item.
                    foreach (string selector in localizedString.Split('|'))
                    {
                        comboBox.Items.Add(selector);
                    }
                    // A ComboBox is not a ListBox, so returning here only skips the second type
                    // test.
                    return;
                }

                // Reached only when the control is not a ComboBox; a control that is neither type
                // falls through both checks, and the method ends without changes.
                ListBox listBox = control as ListBox;
                if (listBox != null)
                {
                    // Same clear-then-fill order as the ComboBox branch, with the same split.
                    listBox.Items.Clear();
                    foreach (string selector in localizedString.Split('|'))
                    {
                        listBox.Items.Add(selector);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a string value for the Not Set option.
        /// </summary>
        public static string NullString
        {
            get
            {
                // GetCurrentMethod inside a getter returns the accessor method, here
                // get_NullString, so StringsManager learns which property asked; renaming the
                // property changes what it receives, while the English text stays the same.
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(null)");
            }
        }

        /// <summary>
        /// Gets a string value for the empty string.
        /// </summary>
        public static string EmptyString
        {
            get
            {
                // Same pattern as NullString, with the accessor get_EmptyString and its
                // parenthesised English text.
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(empty)");
            }
        }

        /// <summary>
        /// Gets a string value for Equals option.
        /// </summary>
        public static string ConditionFilterEditorCmbItems
        {
            get
            {
                // Eleven '|'-separated choices. Their order is the order in which
                // FillItemsFromLocalizedString adds them, so position 0 is '(Not Set)'. A
                // translated resource must keep the same separator for that split to work.
                return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Not Set)|Equals|does Not Equal|is Greater than|is Less than|is Greater than or Equal to|is Less than or Equal to|Contains|does Not Contain|Begins with|Ends with");
            }
        }

        /// <summary>
        /// Builds the culture for a grid's language, starting from the thread's current UI culture
        /// name and letting an explicit language override it; a new CultureInfo is created on every
        /// call.
        /// </summary>
        internal static CultureInfo GetCultureForLanguage(C1.Util.Localization.ILocalizableGrid language)
        {
            // The current UI culture is read once here, so when no case below applies the result
            // depends on the calling thread.
            string cultureInfo = CultureInfo.CurrentUICulture.Name;
            // Traditional Chinese regions are folded into one name: a current UI culture of zh-HK
            // or zh-MO becomes zh-TW, while any other name, such as zh-CN, passes through
            // unchanged.
            if (cultureInfo == "zh-TW" || cultureInfo == "zh-HK" || cultureInfo == "zh-MO")
            {
                cultureInfo = "zh-TW";
            }
            // Each listed language replaces the name with a fixed culture name, and a language
            // value with no case here keeps the name from the lines above. Example: current UI
            // culture fr-CA with Language.German gives 'de', while fr-CA with an unlisted value
            // stays 'fr-CA'.
            switch (language.GetLanguage())
            {
                case Language.Arabic: cultureInfo = "ar"; break;
                case Language.Czech: cultureInfo = "cs"; break;
                case Language.Danish: cultureInfo = "da"; break;
                case Language.Dutch: cultureInfo = "nl"; break;
                // English maps to the neutral 'en', so choosing it drops any region in the current
                // UI culture; for example, en-GB becomes 'en'.
                case Language.English: cultureInfo = "en"; break;
                case Language.Finnish: cultureInfo = "fi"; break;
                case Language.French: cultureInfo = "fr"; break;
                case Language.German: cultureInfo = "de"; break;
                case Language.Greek: cultureInfo = "el"; break;
                case Language.Hebrew: cultureInfo = "he"; break;
                case Language.Italian: cultureInfo = "it"; break;
                case Language.Japanese: cultureInfo = "ja"; break;
                case Language.Norwegian: cultureInfo = "no"; break;
                case Language.Polish: cultureInfo = "pl"; break;
                case Language.Portuguese: cultureInfo = "pt"; break;
                case Language.Russian: cultureInfo = "ru"; break;
                case Language.Slovak: cultureInfo = "sk"; break;
                case Language.Spanish: cultureInfo = "es"; break;
                case Language.Swedish: cultureInfo = "sv"; break;
                // Chinese maps to the neutral 'zh', not to a regional name, so it overrides even
                // the zh-TW folding done above.
                case Language.Chinese: cultureInfo = "zh"; break;
                // Note that ChineseTraditional maps to zh-TW here, matching the region check above
                // that maps Traditional regions to zh-TW.
                case Language.ChineseTraditional: cultureInfo = "zh-TW"; break;
                case Language.Turkish: cultureInfo = "tr"; break;
                case Language.Persian: cultureInfo = "fa"; break;
                case Language.Korean: cultureInfo = "ko"; break;
                case Language.Hungarian: cultureInfo = "hu"; break;
            }
            // Neutral names such as 'de' produce a neutral CultureInfo, while 'zh-TW' produces a
            // specific one.
            return new CultureInfo(cultureInfo);
        }
        /// <summary>
        /// Error messages.
        /// </summary>
        public static class Errors
        {
            /// <summary>
            /// Property 'Name' of the expression column cannot be empty.
            /// </summary>
            public static string InvalidExpressionColumnName
            {
                // Each Errors property follows the same getter pattern, but its accessor's
                // declaring type is the nested Errors class, so moving a property between nested
                // classes changes the method StringsManager receives.
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The Name property of the expression column cannot be empty.");
                }
            }

            /// <summary>
            /// Design-time error.
            /// </summary>
            public static string PropIsReadOnly
            {
                // Plain message with no placeholders, so it needs no String.Format call.
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This property is read-only.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string ClipSeparatorsMustBeDistinctChars
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ClipSeparators must be a string with two distinct characters.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string EditorCannotBeSet
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The Editor property can only be set from the StartEdit event handler.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidAggregateEnumValue
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid value for AggregateEnum parameter.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string RowColRemoved
            {
                get
                {
                    // RowColRemoved concerns a row or column already detached from its collection,
                    // while RowsColsHaveNoParent, next, concerns a collection with no grid;
                    // neither takes format arguments.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row/Column has been removed from collection.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string RowsColsHaveNoParent
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row/Column collection does not have a parent grid.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string RowNotInGrid
            {
                get
                {
                    // RowNotInGrid and ColNotInGrid form a pair for rows and columns respectively;
                    // both are plain text.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row does not belong to grid.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string ColNotInGrid
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Column does not belong to grid.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotMoveRowCol
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot move row/column, new index is out of range.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string MoveRangeTooManyItems
            {
                get
                {
                    // MoveRangeTooManyItems and MoveRangeIndexOutOfRange separate bad MoveRange
                    // calls by cause: this one covers index plus count beyond the list size, and
                    // the next covers a target index out of range.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bad arguments in MoveRange command (index+count > list size)");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string MoveRangeIndexOutOfRange
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bad arguments in MoveRange command (indexNew is out of range)");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidDataRowPos
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid position for data row.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotFindColFmt
            {
                get
                {
                    // Contains the placeholder {0}, so callers must pass it through String.Format
                    // with at least one argument; used raw, the braces appear literally in the
                    // message.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot find column '{0}'.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string ColsCountMustBePositive
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Number of columns must be positive.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string RowsCountMustBePositive
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Number of rows must be positive.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string RowsCountMustBeGreaterZero
            {
                get
                {
                    // Unlike RowsCountMustBePositive, this text is specific to the AllowAddNew
                    // case, so the two are not interchangeable.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "When using AllowAddNew, the number of rows must be greater than zero.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidParamInSubtotalCall
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid parameters in call to Subtotal method.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidCellRange
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "CellRange is invalid.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotInsertRowsIfBound
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot insert rows when bound (only appending is supported).");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string ActionNotSupportedIfBound
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Action not supported in bound mode.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string NullStyleInOwnerDraw
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "OwnerDrawCellEventArgs has null Style.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string AutoSearchDelayMustBePositive
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "AutoSearchDelay must be > 0.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string SourceRowNotNode
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Source Row is not a node.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotAddParentNode
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot add Parent/Root nodes.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotFindVisibleNode
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot find visible node.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotFindNewNodeLocation
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot find location for new node.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string NeedTargetNodeForMove
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Need target node argument for this type of move.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidTreeColumnIndex
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tree.Column property is not set to a valid column index.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidFileFormat
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid file format.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidFlagsFormat
            {
                get
                {
                    // Describes two mutually exclusive flags, SelectedRowsOnly and
                    // SelectedRangesOnly, so at most one of them may be combined; the text has no
                    // placeholders.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "There can be only one flag from SelectedRowsOnly and SelectedRangesOnly.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidSelectParam
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid parameters for Select method.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidStyleName
            {
                get
                {
                    // The style messages here and below (invalid name, built-in removal, not
                    // found, duplicate, not defined) are all plain text; none includes the style
                    // name, so a caller that wants it shown must add it.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid style name.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string CannotRemoveBuiltinStyle
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot remove built-in styles.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string StyleNotFound
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Style not found in Collection.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string InvalidOrDuplicateStyleName
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid or duplicate style name.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string BadMaskPlaceHolder
            {
                get
                {
                    // The text requires a printable placeholder character but does not say which
                    // one was rejected.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Mask placeHolder must be a printable character.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string StyleNotDefined
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Style not defined.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string NoFlexGridInXml
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot find 'BrateTra' node in Xml document.");
                }
            }

            /// <summary>
            /// Error message that describes how printing failed on the specified printer.
            /// </summary>
            public static string CannotPrint
            {
                get
                {
                    // Short text with no printer name or placeholder; any detail about the failure
                    // has to be appended by the caller.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot print");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string NotC1SuperErrorProvider
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Argument must be of C1SuperErrorProvider type.");
                }
            }

            /// <summary>
            /// Error.
            /// </summary>
            public static string ExpressionEditorInvalidUsage
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid usage of ExpressionEditor. Please check, whether the ExpressionEditor is referenced.");
                }
            }

#region DataAnnotation attributes related strings
            /// <summary>
            /// SValidationRequired
            /// </summary>
            public static string ValidationRequired
            {
                get
                {
                    // {0} is the only placeholder and receives the field label.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The {0} field is required.");
                }
            }

            /// <summary>
            /// SValidationStringLengthMinimum
            /// </summary>
            public static string ValidationStringLengthMinimum
            {
                get
                {
                    // Only {0} and {2} appear, so argument index 2 holds the minimum length and
                    // index 1 is skipped. Formatting therefore needs three arguments even though
                    // just two are shown, which keeps the same index order as
                    // ValidationStringLengthMaximum and ValidationStringLengthBetween.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The field {0} must be a string with a minimum length of {2}.");
                }
            }

            /// <summary>
            /// SValidationStringLengthMaximum
            /// </summary>
            public static string ValidationStringLengthMaximum
            {
                get
                {
                    // {1} is the maximum length; the same index means the maximum in
                    // ValidationStringLengthBetween.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The field {0} must be a string with a maximum length of {1}.");
                }
            }

            /// <summary>
            /// SValidationStringLengthBetween
            /// </summary>
            public static string ValidationStringLengthBetween
            {
                get
                {
                    // Example: String.Format(text, "Code", 10, 3) yields 'The field Code must be a
                    // string with a minimal length of 3 and a maximum length of 10.', since {2} is
                    // the minimum and {1} the maximum.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The field {0} must be a string with a minimal length of {2} and a maximum length of {1}.");
                }
            }

            /// <summary>
            /// SValidationRange
            /// </summary>
            public static string ValidationRange
            {
                get
                {
                    // {1} is the lower bound and {2} the upper bound, in the order they appear in
                    // the sentence.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The field {0} must be between {1} and {2}.");
                }
            }

            /// <summary>
            /// SValidationCompare
            /// </summary>
            public static string ValidationCompare
            {
                get
                {
                    // Two placeholders, one for each compared value, each wrapped in single quotes
                    // by the text itself.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "'{0}' and '{1}' do not match.");
                }
            }

            /// <summary>
            /// SelectionModeIsNotMultiRange
            /// </summary>
            public static string SelectionModeIsNotMultiRange
            {
                get
                {
                    // Has no placeholders; the text names the required selection mode value
                    // 'MultiRange'.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "FlexGrid selection mode is not 'MultiRange'.");
                }
            }
#endregion DataAnnotation attributes related strings
        }
        /// <summary>
        /// Microsoft Access(Context Menu) related strings
        /// </summary>
        public static class ContextMenu
        {
            /// <summary>
            /// String for the C1 MS Access's Context menu item.
            /// </summary>
            public static string ClearGrouping
            {
                get
                {
                    // Context-menu captions follow the same getter pattern, with accessors
                    // declared in the nested ContextMenu class and each English caption passed as
                    // the second argument.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear Grouping");
                }
            }

            /// <summary>
            /// Sort Ascending of context menu item.
            /// </summary>
            public static string SortAscending
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sort Ascending");
                }
            }
            /// <summary>
            /// Sort Descending of context menu item.
            /// </summary>
            public static string SortDescending
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sort Descending");
                }
            }
            /// <summary>
            /// Group by this column of context menu item.
            /// </summary>
            public static string GroupByThisColumn
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group by This Column");
                }
            }
            /// <summary>
            /// UnGroup of context menu item.
            /// </summary>
            public static string UnGroup
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "UnGroup");
                }
            }
            /// <summary>
            /// Hide this column of context menu item.
            /// </summary>
            public static string HideThisColumn
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide This Column");
                }
            }
            /// <summary>
            /// Auto Size of context menu item.
            /// </summary>
            public static string AutoSize
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto Size");
                }
            }
            /// <summary>
            /// Auto Size (All Columns) of context menu item.
            /// </summary>
            public static string AutoSizeAllColumns
            {
                get
                {
                    // The parenthesised suffix is part of the caption text and distinguishes it
                    // from the single-column AutoSize caption.
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto Size (All Columns)");
                }
            }
            /// <summary>
            /// Open Column Picker of context menu item.
            /// </summary>
            public static string OpenColumnPicker
            {
                get
                {
                    return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open Column Picker");
                }
            }
        }
    }
}
