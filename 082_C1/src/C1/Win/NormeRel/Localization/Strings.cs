/*
 * Supplies the captions and tooltips for context menus and tool strips. Each caption is read
 * through a static property that looks its text up at the moment it is read. The strings are
 * grouped into nested static classes, and each group keeps a Hashtable that maps short names to
 * English text. Each group also has a private GetString that prefixes the short name with the
 * group's dotted path and passes that key, the English text and the current UI culture to
 * StringsManager.GetCustomString. Nothing is cached here, so each read uses the calling thread's
 * UI culture at that moment.
 */
using System.Globalization;
using System.Resources;

using C1.Win.Localization;

namespace C1.Win.NormeRel.Localization
{
	/// <summary>
	/// Used for localization.
	/// </summary>
	public static class Strings
	{
		#region Resource Manager

		/// <summary>
		/// Static field, so one value is shared by every nested group and every thread. It stays
		/// null until a caller assigns one through ResourceManager.
		/// </summary>
		static ResourceManager _resourceManager;
		/// <summary>
		/// Pass-through accessor over _resourceManager, and a set replaces the shared value for
		/// every later reader. The GetString helpers in this file pass typeof(Strings) to
		/// StringsManager, not this property.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return _resourceManager; }
			set { _resourceManager = value; }
		}

		#endregion

		#region UI Culture

		/// <summary>
		/// Read on every lookup rather than stored. A change to CultureInfo.CurrentUICulture on the
		/// calling thread therefore takes effect on the very next property read. A string a caller
		/// has already read and kept still holds the text of the culture that was current when it
		/// was read.
		/// </summary>
		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		#endregion

		#region TableContextMenu

		public static class TableContextMenu
		{
            #region Original English Strings

            /// <summary>
            /// Keys must match the literals passed to GetString exactly, because Hashtable compares
            /// string keys with case-sensitive string equality. The collection initializer sends
            /// each entry through Hashtable.Add, so a repeated key throws while the type
            /// initializer runs. After that, every member of TableContextMenu fails with a
            /// TypeInitializationException.
            /// </summary>
            static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
            {
                {"Insert", "&Insert"},
                {"InsertColumnAfter", "Insert Column &After"},
                {"InsertColumnBefore", "Insert Column &Before"},
                {"InsertRowBelow", "Insert Row B&elow"},
                {"InsertRowAbove", "Insert Row Ab&ove"},
                {"Delete", "&Delete"},
                {"DeleteColumns", "Delete C&olumns"},
                {"DeleteRows", "Delete Ro&ws"},
                {"DeleteTable", "Delete T&able"},
                {"MergeCells", "&Merge Cells"},
                {"SplitCells", "&Split Cells"},
                {"TableProperties", "T&able Properties..."},
                {"RowProperties", "Ro&w Properties..."},
                {"CellProperties", "C&ell Properties..."},
                {"ColumnProperties", "C&olumn Properties..."}
            };

            /// <summary>
            /// Builds the lookup key as "TableContextMenu." plus the short name, so
            /// GetString("MergeCells") asks for "TableContextMenu.MergeCells" with "&amp;Merge
            /// Cells" as the English text. If the short name is missing from _originalStrings, the
            /// Hashtable indexer returns null, and null is passed as the English text.
            /// </summary>
            static string GetString(string value)
            {
                // typeof(Strings) is passed for every group, nested ones included, so only the
                // dotted key separates one group from another. The argument order is type, key,
                // English text, culture, and every GetString in the file uses that same order.
                return StringsManager.GetCustomString(typeof(Strings), "TableContextMenu"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
            }

            #endregion

            #region Strings for TableContextMenu
            
			/// <summary>
			/// Each property is a computed getter with no backing field, so two reads perform two
			/// lookups. This attribute is the same one on every public string property in the file.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Insert
			{
				get { return GetString("Insert"); }
			}

			/// <summary>
			/// The literal inside the getter is what ties the property to its table entry and key.
			/// Renaming only the property keeps its key as "TableContextMenu.InsertColumnAfter".
			/// Changing only the literal, without updating the table, sends null as the English
			/// text.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string InsertColumnAfter
			{
				get { return GetString("InsertColumnAfter"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string InsertColumnBefore
			{
				get { return GetString("InsertColumnBefore"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string InsertRowBelow
			{
				get { return GetString("InsertRowBelow"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string InsertRowAbove
			{
				get { return GetString("InsertRowAbove"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Delete
			{
				get { return GetString("Delete"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string DeleteColumns
			{
				get { return GetString("DeleteColumns"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string DeleteRows
			{
				get { return GetString("DeleteRows"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string DeleteTable
			{
				get { return GetString("DeleteTable"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string MergeCells
			{
				get { return GetString("MergeCells"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string SplitCells
			{
				get { return GetString("SplitCells"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string TableProperties
			{
				get { return GetString("TableProperties"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string RowProperties
			{
				get { return GetString("RowProperties"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string CellProperties
			{
				get { return GetString("CellProperties"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string ColumnProperties
			{
				get { return GetString("ColumnProperties"); }
			}
            
            #endregion 
            
        }
		#endregion

		#region ContextMenu

		/// <summary>
		/// Captions for the general context menu. Its short names overlap those of other groups,
		/// but the keys stay distinct. Copy resolves through "ContextMenu.Copy", while
		/// Strings.ToolStrips.Main.Copy uses "ToolStrips.Main.Copy", so each can carry its own
		/// translation and its own access key.
		/// </summary>
		public static class ContextMenu
		{
            #region Original English Strings

            /// <summary>
            /// Entries need not follow the order of the properties. RestartNumbering is listed
            /// before ContinueNumbering here, while the properties come in the opposite order, and
            /// key lookups are unaffected. Neither of those two texts contains an &amp;, so neither
            /// gives an access key.
            /// </summary>
            static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
            {
                {"Copy", "&Copy"},
                {"Cut", "Cu&t"},
                {"Paste", "&Paste"},
                {"ClearFormatting", "C&lear Formatting"},
                {"BookmarkProperties", "&Bookmark Properties..."},
                {"FlashMovieProperties", "Flash &Movie Properties..."},
                {"Formatting", "&Formatting..."},
                {"Hyperlink", "&Hyperlink..."},
                {"PictureProperties", "Pict&ure Properties..."},
                {"RestartNumbering", "Restart Numbering"},
                {"ContinueNumbering", "Continue Numbering"}
            };

            /// <summary>
            /// Same scheme as TableContextMenu.GetString, with the prefix "ContextMenu.". For
            /// example, GetString("Hyperlink") asks for "ContextMenu.Hyperlink" with
            /// "&amp;Hyperlink..." as the English text. The trailing dots are part of the stored
            /// text and are not added by this code.
            /// </summary>
            static string GetString(string value)
            {
                return StringsManager.GetCustomString(typeof(Strings), "ContextMenu"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
            }

            #endregion

            #region Strings for ContextMenu
            
			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Copy
			{
				get { return GetString("Copy"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Cut
			{
				get { return GetString("Cut"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Paste
			{
				get { return GetString("Paste"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string ClearFormatting
			{
				get { return GetString("ClearFormatting"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string BookmarkProperties
			{
				get { return GetString("BookmarkProperties"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string FlashMovieProperties
			{
				get { return GetString("FlashMovieProperties"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Formatting
			{
				get { return GetString("Formatting"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string Hyperlink
			{
				get { return GetString("Hyperlink"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string PictureProperties
			{
				get { return GetString("PictureProperties"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string ContinueNumbering
			{
				get { return GetString("ContinueNumbering"); }
			}

			[C1.Win.Localization.EndUserLocalizeOptions]
			public static string RestartNumbering
			{
				get { return GetString("RestartNumbering"); }
			}
            
            #endregion 
            
        }
		#endregion

		#region ToolStrips

		/// <summary>
		/// Holds no strings of its own and only nests the tool strip groups. Each nested group adds
		/// two segments to the key, so a property in Main looks up "ToolStrips.Main." followed by
		/// its name.
		/// </summary>
		public static class ToolStrips
		{
			#region Review

			/// <summary>
			/// Review strings come in label and tooltip pairs with identical English texts; for
			/// example, AddComment and AddCommentToolTip both read "New Comment". Separate keys let
			/// each member of a pair be translated differently. This group spells the suffix
			/// ToolTip with a capital T, while the other tool strip groups use Tooltip, and keys
			/// are case-sensitive.
			/// </summary>
			public static class Review
			{
                #region Original English Strings

                /// <summary>
                /// Fourteen entries, one for each property below, forming seven label and tooltip
                /// pairs.
                /// </summary>
                static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
                {
                    {"AddComment", "New Comment"},
                    {"AddCommentToolTip", "New Comment"},
                    {"ReplyComment", "Reply to Comment"},
                    {"ReplyCommentToolTip", "Reply to Comment"},
                    {"DeleteComment", "Delete Comment"},
                    {"DeleteCommentToolTip", "Delete Comment"},
                    {"DeleteAllComments", "Delete All Comments in the Document"},
                    {"DeleteAllCommentsToolTip", "Delete All Comments in the Document"},
                    {"MovePreviousComment", "Previous Comment"},
                    {"MovePreviousCommentToolTip", "Previous Comment"},
                    {"MoveNextComment", "Next Comment"},
                    {"MoveNextCommentToolTip", "Next Comment"},
                    {"ShowComments", "Show Comments"},
                    {"ShowCommentsToolTip", "Show Comments"}
                };

                /// <summary>
                /// The key has three dotted segments: GetString("ShowComments") asks for
                /// "ToolStrips.Review.ShowComments" with "Show Comments" as the English text. The
                /// group names are concatenated as separate literals, so renaming this class leaves
                /// the key unchanged unless these literals change too.
                /// </summary>
                static string GetString(string value)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips"+ "." + "Review"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
                }

                #endregion

                #region Strings for ToolStrips.Review
                
				/// <summary>
				/// In this group and every group below it, the name passed to GetString matches the
				/// property name. That match is what keeps a member, its table entry and its lookup
				/// key aligned.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AddComment
				{
					get { return GetString("AddComment"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AddCommentToolTip
				{
					get { return GetString("AddCommentToolTip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ReplyComment
				{
					get { return GetString("ReplyComment"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ReplyCommentToolTip
				{
					get { return GetString("ReplyCommentToolTip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteComment
				{
					get { return GetString("DeleteComment"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteCommentToolTip
				{
					get { return GetString("DeleteCommentToolTip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteAllComments
				{
					get { return GetString("DeleteAllComments"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteAllCommentsToolTip
				{
					get { return GetString("DeleteAllCommentsToolTip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string MovePreviousComment
				{
					get { return GetString("MovePreviousComment"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string MovePreviousCommentToolTip
				{
					get { return GetString("MovePreviousCommentToolTip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string MoveNextComment
				{
					get { return GetString("MoveNextComment"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string MoveNextCommentToolTip
				{
					get { return GetString("MoveNextCommentToolTip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ShowComments
				{
					get { return GetString("ShowComments"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ShowCommentsToolTip
				{
					get { return GetString("ShowCommentsToolTip"); }
				}
                
                #endregion 
                
            }
			#endregion

			#region Main

			/// <summary>
			/// Main tool strip captions. Unlike the context menu texts, these English texts carry
			/// no &amp; access keys. Each command also has a separate Tooltip entry, for example
			/// NewFile "New" with NewFileTooltip "New File".
			/// </summary>
			public static class Main
			{
                #region Original English Strings

                /// <summary>
                /// Thirty entries: fifteen commands, each with a Tooltip partner. SelectAll and
                /// SelectAllTooltip differ only in the case of the letter A, "Select all" against
                /// "Select All".
                /// </summary>
                static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
                {
                    {"NewFile", "New"},
                    {"NewFileTooltip", "New File"},
                    {"OpenFile", "Open"},
                    {"OpenFileTooltip", "Open File"},
                    {"SaveFile", "Save"},
                    {"SaveFileTooltip", "Save File"},
                    {"Print", "Print"},
                    {"PrintTooltip", "Print"},
                    {"Cut", "Cut"},
                    {"CutTooltip", "Cut"},
                    {"Copy", "Copy"},
                    {"CopyTooltip", "Copy"},
                    {"Paste", "Paste"},
                    {"PasteTooltip", "Paste"},
                    {"Undo", "Undo"},
                    {"UndoTooltip", "Undo"},
                    {"Redo", "Redo"},
                    {"RedoTooltip", "Redo"},
                    {"SelectAll", "Select all"},
                    {"SelectAllTooltip", "Select All"},
                    {"Find", "Find"},
                    {"FindTooltip", "Find"},
                    {"Replace", "Replace"},
                    {"ReplaceTooltip", "Replace"},
                    {"DesignMode", "Design"},
                    {"DesignModeTooltip", "Design View"},
                    {"SourceMode", "Source"},
                    {"SourceModeTooltip", "Source View"},
                    {"PreviewMode", "Preview"},
                    {"PreviewModeTooltip", "Preview View"}
                };

                /// <summary>
                /// Prefix "ToolStrips.Main.". Cut here resolves through "ToolStrips.Main.Cut" with
                /// "Cut" as the English text. ContextMenu.Cut instead uses "ContextMenu.Cut" with
                /// "Cu&amp;t", so the two can be translated independently.
                /// </summary>
                static string GetString(string value)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips"+ "." + "Main"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
                }

                #endregion

                #region Strings for ToolStrips.Main
                
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string NewFile
				{
					get { return GetString("NewFile"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string NewFileTooltip
				{
					get { return GetString("NewFileTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string OpenFile
				{
					get { return GetString("OpenFile"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string OpenFileTooltip
				{
					get { return GetString("OpenFileTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SaveFile
				{
					get { return GetString("SaveFile"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SaveFileTooltip
				{
					get { return GetString("SaveFileTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Print
				{
					get { return GetString("Print"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string PrintTooltip
				{
					get { return GetString("PrintTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Cut
				{
					get { return GetString("Cut"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string CutTooltip
				{
					get { return GetString("CutTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Copy
				{
					get { return GetString("Copy"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string CopyTooltip
				{
					get { return GetString("CopyTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Paste
				{
					get { return GetString("Paste"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string PasteTooltip
				{
					get { return GetString("PasteTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Undo
				{
					get { return GetString("Undo"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string UndoTooltip
				{
					get { return GetString("UndoTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Redo
				{
					get { return GetString("Redo"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string RedoTooltip
				{
					get { return GetString("RedoTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SelectAll
				{
					get { return GetString("SelectAll"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SelectAllTooltip
				{
					get { return GetString("SelectAllTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Find
				{
					get { return GetString("Find"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FindTooltip
				{
					get { return GetString("FindTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Replace
				{
					get { return GetString("Replace"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ReplaceTooltip
				{
					get { return GetString("ReplaceTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DesignMode
				{
					get { return GetString("DesignMode"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DesignModeTooltip
				{
					get { return GetString("DesignModeTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SourceMode
				{
					get { return GetString("SourceMode"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SourceModeTooltip
				{
					get { return GetString("SourceModeTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string PreviewMode
				{
					get { return GetString("PreviewMode"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string PreviewModeTooltip
				{
					get { return GetString("PreviewModeTooltip"); }
				}
                
                #endregion 
                
            }
			#endregion

			#region Objects

			/// <summary>
			/// Captions for inserting document objects, again as label and Tooltip pairs. Each
			/// label's English text matches its tooltip except FlashMovie, whose label has no space
			/// while its tooltip reads "Flash Movie".
			/// </summary>
			public static class Objects
			{
                #region Original English Strings

                static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
                {
                    {"Bookmark", "Bookmark"},
                    {"BookmarkTooltip", "Bookmark"},
                    {"FlashMovie", "FlashMovie"},
                    {"FlashMovieTooltip", "Flash Movie"},
                    {"Hyperlink", "Hyperlink"},
                    {"HyperlinkTooltip", "Hyperlink"},
                    {"Picture", "Picture"},
                    {"PictureTooltip", "Picture"},
                    {"Table", "Table"},
                    {"TableTooltip", "Table"}
                };

                /// <summary>
                /// Prefix "ToolStrips.Objects.". Hyperlink here is a separate key from
                /// ContextMenu.Hyperlink, and its English text has neither an &amp; nor trailing
                /// dots.
                /// </summary>
                static string GetString(string value)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips"+ "." + "Objects"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
                }

                #endregion

                #region Strings for ToolStrips.Objects
                
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Bookmark
				{
					get { return GetString("Bookmark"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BookmarkTooltip
				{
					get { return GetString("BookmarkTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FlashMovie
				{
					get { return GetString("FlashMovie"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FlashMovieTooltip
				{
					get { return GetString("FlashMovieTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Hyperlink
				{
					get { return GetString("Hyperlink"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string HyperlinkTooltip
				{
					get { return GetString("HyperlinkTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Picture
				{
					get { return GetString("Picture"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string PictureTooltip
				{
					get { return GetString("PictureTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Table
				{
					get { return GetString("Table"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string TableTooltip
				{
					get { return GetString("TableTooltip"); }
				}
                
                #endregion 
                
            }
			#endregion

			#region Table

			/// <summary>
			/// Table tool strip strings. Several short names repeat those in TableContextMenu, such
			/// as InsertRowAbove, but the prefixes keep the keys apart. That lets the English texts
			/// differ: "Row Above" here against "Insert Row Ab&amp;ove" there.
			/// </summary>
			public static class Table
			{
                #region Original English Strings

                /// <summary>
                /// The delete entries here are singular, DeleteRow and DeleteColumn, while
                /// TableContextMenu uses DeleteRows and DeleteColumns. Callers must use the exact
                /// name defined in each group, because a wrong short name yields null as the
                /// English text.
                /// </summary>
                static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
                {
                    {"InsertRowAbove", "Row Above"},
                    {"InsertRowAboveTooltip", "Insert Row Above"},
                    {"InsertRowBelow", "Row Below"},
                    {"InsertRowBelowTooltip", "Insert Row Below"},
                    {"InsertColumnBefore", "Column Before"},
                    {"InsertColumnBeforeTooltip", "Insert Column Before"},
                    {"InsertColumnAfter", "Column After"},
                    {"InsertColumnAfterTooltip", "Insert Column After"},
                    {"TableProperties", "Table Properties"},
                    {"TablePropertiesTooltip", "Table Properties"},
                    {"RowProperties", "Row Properties"},
                    {"RowPropertiesTooltip", "Row Properties"},
                    {"ColumnProperties", "Column Properties"},
                    {"ColumnPropertiesTooltip", "Column Properties"},
                    {"CellProperties", "Cell Properties"},
                    {"CellPropertiesTooltip", "Cell Properties"},
                    {"DeleteTable", "Delete Table"},
                    {"DeleteTableTooltip", "Delete Table"},
                    {"DeleteRow", "Delete Row"},
                    {"DeleteRowTooltip", "Delete Row"},
                    {"DeleteColumn", "Delete Column"},
                    {"DeleteColumnTooltip", "Delete Column"}
                };

                /// <summary>
                /// Key example: GetString("CellPropertiesTooltip") asks for
                /// "ToolStrips.Table.CellPropertiesTooltip" with "Cell Properties" as the English
                /// text.
                /// </summary>
                static string GetString(string value)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips"+ "." + "Table"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
                }

                #endregion

                #region Strings for ToolStrips.Table
                
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertRowAbove
				{
					get { return GetString("InsertRowAbove"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertRowAboveTooltip
				{
					get { return GetString("InsertRowAboveTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertRowBelow
				{
					get { return GetString("InsertRowBelow"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertRowBelowTooltip
				{
					get { return GetString("InsertRowBelowTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertColumnBefore
				{
					get { return GetString("InsertColumnBefore"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertColumnBeforeTooltip
				{
					get { return GetString("InsertColumnBeforeTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertColumnAfter
				{
					get { return GetString("InsertColumnAfter"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string InsertColumnAfterTooltip
				{
					get { return GetString("InsertColumnAfterTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string TableProperties
				{
					get { return GetString("TableProperties"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string TablePropertiesTooltip
				{
					get { return GetString("TablePropertiesTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string RowProperties
				{
					get { return GetString("RowProperties"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string RowPropertiesTooltip
				{
					get { return GetString("RowPropertiesTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ColumnProperties
				{
					get { return GetString("ColumnProperties"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ColumnPropertiesTooltip
				{
					get { return GetString("ColumnPropertiesTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string CellProperties
				{
					get { return GetString("CellProperties"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string CellPropertiesTooltip
				{
					get { return GetString("CellPropertiesTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteTable
				{
					get { return GetString("DeleteTable"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteTableTooltip
				{
					get { return GetString("DeleteTableTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteRow
				{
					get { return GetString("DeleteRow"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteRowTooltip
				{
					get { return GetString("DeleteRowTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteColumn
				{
					get { return GetString("DeleteColumn"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DeleteColumnTooltip
				{
					get { return GetString("DeleteColumnTooltip"); }
				}
                
                #endregion 
                
            }
			#endregion

			#region Style

			/// <summary>
			/// Formatting tool strip strings: font styles, alignment, lists, indents, colours,
			/// borders, block styles and font sizes. Not all are plain button labels. The Border
			/// labels carry &amp; access keys, and StyleHeading holds a format placeholder.
			/// </summary>
			public static class Style
			{
                #region Original English Strings

                /// <summary>
                /// Three colour entries exist only as tooltips, with no label partner:
                /// ForeColorTooltip, BackColorTooltip and ParagraphBackColorTooltip. The FontSize
                /// entries are display texts, and each one's key names its point size.
                /// </summary>
                static System.Collections.Hashtable _originalStrings = new System.Collections.Hashtable()
                {
                    {"Bold", "Bold"},
                    {"BoldTooltip", "Bold"},
                    {"Underline", "Underline"},
                    {"UnderlineTooltip", "Underline"},
                    {"Italic", "Italic"},
                    {"ItalicTooltip", "Italic"},
                    {"Strikethrough", "Strikethrough"},
                    {"StrikethroughTooltip", "Strikethrough"},
                    {"ClearFormatting", "Clear Formatting"},
                    {"ClearFormattingTooltip", "Clear Formatting"},
                    {"Subscript", "Subscript"},
                    {"SubscriptTooltip", "Subscript"},
                    {"Superscript", "Superscript"},
                    {"SuperscriptTooltip", "Superscript"},
                    {"SmallFont", "Small"},
                    {"SmallFontTooltip", "Small Font"},
                    {"BigFont", "Big"},
                    {"BigFontTooltip", "Big Font"},
                    {"AlignLeft", "Left"},
                    {"AlignLeftTooltip", "Align Text Left"},
                    {"AlignCenter", "Center"},
                    {"AlignCenterTooltip", "Align Text Center"},
                    {"AlignRight", "Right"},
                    {"AlignRightTooltip", "Align Text Right"},
                    {"AlignJustify", "Justify"},
                    {"AlignJustifyTooltip", "Align Text Justify"},
                    {"BulletedList", "Bulleted List"},
                    {"BulletedListTooltip", "Bulleted List"},
                    {"NumberedList", "Numbered List"},
                    {"NumberedListTooltip", "Numbered List"},
                    {"IncreaseIndent", "Increase Indent"},
                    {"IncreaseIndentTooltip", "Increase Indent"},
                    {"DecreaseIndent", "Decrease Indent"},
                    {"DecreaseIndentTooltip", "Decrease Indent"},
                    {"ForeColorTooltip", "Font Color"},
                    {"BackColorTooltip", "Text Highlight Color"},
                    {"ParagraphBackColorTooltip", "Shading"},
                    {"BorderAll", "&All Borders"},
                    {"BorderAllTooltip", "All Borders"},
                    {"BorderTop", "To&p Border"},
                    {"BorderTopTooltip", "Top Border"},
                    {"BorderLeft", "&Left Border"},
                    {"BorderLeftTooltip", "Left Border"},
                    {"BorderBottom", "&Bottom Border"},
                    {"BorderBottomTooltip", "Bottom Border"},
                    {"BorderRight", "&Right Border"},
                    {"BorderRightTooltip", "Right Border"},
                    {"BorderNone", "&No Border"},
                    {"BorderNoneTooltip", "No Border"},
                    {"StyleNone", "(None)"},
                    {"StyleParagraph", "Paragraph <p>"},
                    {"StyleHeading", "Heading {0} <h{0}>"},
                    {"StyleUnorderedList", "Unordered List <ul>"},
                    {"StyleOrderedList", "Ordered List <ol>"},
                    {"StylePreformattedText", "Preformatted <pre>"},
                    {"DefaultFontFamily", "(Default Font)"},
                    {"DefaultFontSize", "(Default Size)"},
                    {"FontSize8pt", "1 (8 pt)"},
                    {"FontSize10pt", "2 (10 pt)"},
                    {"FontSize12pt", "3 (12 pt)"},
                    {"FontSize14pt", "4 (14 pt)"},
                    {"FontSize18pt", "5 (18 pt)"},
                    {"FontSize24pt", "6 (24 pt)"},
                    {"FontSize36pt", "7 (36 pt)"}
                };

                /// <summary>
                /// Prefix "ToolStrips.Style.". For example, GetString("AlignJustifyTooltip") asks
                /// for "ToolStrips.Style.AlignJustifyTooltip" with "Align Text Justify" as the
                /// English text.
                /// </summary>
                static string GetString(string value)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips"+ "." + "Style"+ "." + value, (string)_originalStrings[value], (System.Globalization.CultureInfo)UICulture);
                }

                #endregion

                #region Strings for ToolStrips.Style
                
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Bold
				{
					get { return GetString("Bold"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BoldTooltip
				{
					get { return GetString("BoldTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Underline
				{
					get { return GetString("Underline"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string UnderlineTooltip
				{
					get { return GetString("UnderlineTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Italic
				{
					get { return GetString("Italic"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ItalicTooltip
				{
					get { return GetString("ItalicTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Strikethrough
				{
					get { return GetString("Strikethrough"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StrikethroughTooltip
				{
					get { return GetString("StrikethroughTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ClearFormatting
				{
					get { return GetString("ClearFormatting"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ClearFormattingTooltip
				{
					get { return GetString("ClearFormattingTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Subscript
				{
					get { return GetString("Subscript"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SubscriptTooltip
				{
					get { return GetString("SubscriptTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string Superscript
				{
					get { return GetString("Superscript"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SuperscriptTooltip
				{
					get { return GetString("SuperscriptTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SmallFont
				{
					get { return GetString("SmallFont"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string SmallFontTooltip
				{
					get { return GetString("SmallFontTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BigFont
				{
					get { return GetString("BigFont"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BigFontTooltip
				{
					get { return GetString("BigFontTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignLeft
				{
					get { return GetString("AlignLeft"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignLeftTooltip
				{
					get { return GetString("AlignLeftTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignCenter
				{
					get { return GetString("AlignCenter"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignCenterTooltip
				{
					get { return GetString("AlignCenterTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignRight
				{
					get { return GetString("AlignRight"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignRightTooltip
				{
					get { return GetString("AlignRightTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignJustify
				{
					get { return GetString("AlignJustify"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string AlignJustifyTooltip
				{
					get { return GetString("AlignJustifyTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BulletedList
				{
					get { return GetString("BulletedList"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BulletedListTooltip
				{
					get { return GetString("BulletedListTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string NumberedList
				{
					get { return GetString("NumberedList"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string NumberedListTooltip
				{
					get { return GetString("NumberedListTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string IncreaseIndent
				{
					get { return GetString("IncreaseIndent"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string IncreaseIndentTooltip
				{
					get { return GetString("IncreaseIndentTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DecreaseIndent
				{
					get { return GetString("DecreaseIndent"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DecreaseIndentTooltip
				{
					get { return GetString("DecreaseIndentTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ForeColorTooltip
				{
					get { return GetString("ForeColorTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BackColorTooltip
				{
					get { return GetString("BackColorTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string ParagraphBackColorTooltip
				{
					get { return GetString("ParagraphBackColorTooltip"); }
				}

				/// <summary>
				/// The Border labels are the only Style labels with &amp; access keys. When used as
				/// a menu item, "&amp;All Borders" is shown with A underlined. Their Tooltip
				/// partners, such as "All Borders", leave the &amp; out.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderAll
				{
					get { return GetString("BorderAll"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderAllTooltip
				{
					get { return GetString("BorderAllTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderTop
				{
					get { return GetString("BorderTop"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderTopTooltip
				{
					get { return GetString("BorderTopTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderLeft
				{
					get { return GetString("BorderLeft"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderLeftTooltip
				{
					get { return GetString("BorderLeftTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderBottom
				{
					get { return GetString("BorderBottom"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderBottomTooltip
				{
					get { return GetString("BorderBottomTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderRight
				{
					get { return GetString("BorderRight"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderRightTooltip
				{
					get { return GetString("BorderRightTooltip"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderNone
				{
					get { return GetString("BorderNone"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string BorderNoneTooltip
				{
					get { return GetString("BorderNoneTooltip"); }
				}

				/// <summary>
				/// StyleNone and the block style texts after it are returned as they stand. Texts
				/// such as "Paragraph &lt;p&gt;" include literal HTML tag names in angle brackets,
				/// and no escaping is done here.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StyleNone
				{
					get { return GetString("StyleNone"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StyleParagraph
				{
					get { return GetString("StyleParagraph"); }
				}

				/// <summary>
				/// Returns a composite format string that uses {0} twice, so String.Format with the
				/// value 2 gives "Heading 2 &lt;h2&gt;". This getter does no formatting itself. A
				/// translation must keep the {0} items, or the formatted result loses the heading
				/// level.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StyleHeading
				{
					get { return GetString("StyleHeading"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StyleUnorderedList
				{
					get { return GetString("StyleUnorderedList"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StyleOrderedList
				{
					get { return GetString("StyleOrderedList"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string StylePreformattedText
				{
					get { return GetString("StylePreformattedText"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DefaultFontFamily
				{
					get { return GetString("DefaultFontFamily"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string DefaultFontSize
				{
					get { return GetString("DefaultFontSize"); }
				}

				/// <summary>
				/// Each FontSize text pairs a leading ordinal with a point size, from "1 (8 pt)" to
				/// "7 (36 pt)". The text is returned as it stands, and the property name, not the
				/// text, forms the key.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize8pt
				{
					get { return GetString("FontSize8pt"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize10pt
				{
					get { return GetString("FontSize10pt"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize12pt
				{
					get { return GetString("FontSize12pt"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize14pt
				{
					get { return GetString("FontSize14pt"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize18pt
				{
					get { return GetString("FontSize18pt"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize24pt
				{
					get { return GetString("FontSize24pt"); }
				}

				[C1.Win.Localization.EndUserLocalizeOptions]
				public static string FontSize36pt
				{
					get { return GetString("FontSize36pt"); }
				}
                
                #endregion 
                
            }
			#endregion
        }

		#endregion
	}
}
