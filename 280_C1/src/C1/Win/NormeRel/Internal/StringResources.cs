/*
 * Exposes a flat set of static read-only string fields, each filled once from a member of the
 * nested Strings hierarchy. Code in this assembly can then reach dialog, menu, message,
 * transaction, validation and comment text through one class with shorter names. The static
 * initializers run in declaration order before the class is first used. There are no methods and
 * no other state. Because each value is captured at that moment, a later change in what a Strings
 * member returns is not seen through these fields.
 */
namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// The class is internal, so only code in this assembly can read these fields. Every member is
    /// static, so callers reach the text as StringResources.FieldName and never need an instance.
    /// </summary>
    internal class StringResources
    {
        #region String table
        /// <summary>
        /// Each field name is the group name joined to the last part of its Strings path. For
        /// example, AlignmentBottom holds what Strings.Dialogs.Alignment.Bottom returned during
        /// type initialization, and later reads return that same reference without querying Strings
        /// again. No initializer here refers to another field of this class, so reordering
        /// declarations changes no value.
        /// </summary>
        public readonly static string AlignmentBottom = Strings.Dialogs.Alignment.Bottom;
        public readonly static string AlignmentCenter = Strings.Dialogs.Alignment.Center;
        public readonly static string AlignmentDefault = Strings.Dialogs.Alignment.Default;
        public readonly static string AlignmentLeft = Strings.Dialogs.Alignment.Left;
        public readonly static string AlignmentMiddle = Strings.Dialogs.Alignment.Middle;
        public readonly static string AlignmentRight = Strings.Dialogs.Alignment.Right;
        public readonly static string AlignmentTop = Strings.Dialogs.Alignment.Top;
        /// <summary>
        /// In this first section, neighbours are placed largely by the Strings member's name rather
        /// than by prefix, so one group's fields (Transaction, Message, ContextMenu, Table,
        /// OpenFile) are spread across it. To find a field's source, read its initializer, not its
        /// position.
        /// </summary>
        public readonly static string TransactionAttribute = Strings.Transactions.Attribute;
        public readonly static string MessageBookmarkExists = Strings.Messages.BookmarkExists;
        public readonly static string ContextMenuBookmarkProperties = Strings.ContextMenu.BookmarkProperties;
        public readonly static string OpenFileBrowseTooltip = Strings.Dialogs.OpenFileDialog.BrowseTooltip;

        /// <summary>
        /// Fields with the Table prefix read from Strings.TableContextMenu, while the ContextMenu
        /// fields read from Strings.ContextMenu. These are two separate sources, so a table menu
        /// label and a general menu label with the same word can hold different text.
        /// </summary>
        public readonly static string TableCellProperties = Strings.TableContextMenu.CellProperties;
        public readonly static string TransactionChange = Strings.Transactions.Change;
        public readonly static string ContextMenuClearFormatting = Strings.ContextMenu.ClearFormatting;
        public readonly static string TableColumnProperties = Strings.TableContextMenu.ColumnProperties;
        public readonly static string ContextMenuCopy = Strings.ContextMenu.Copy;
        public readonly static string ContextMenuCut = Strings.ContextMenu.Cut;
        public readonly static string TableDelete = Strings.TableContextMenu.Delete;
        public readonly static string TableDeleteColumns = Strings.TableContextMenu.DeleteColumns;
        public readonly static string TableDeleteRows = Strings.TableContextMenu.DeleteRows;
        public readonly static string TableDeleteTable = Strings.TableContextMenu.DeleteTable;

        /// <summary>
        /// If any Strings member throws while this class is being initialized, the whole type fails
        /// to initialize. Every later access to any field here then throws
        /// TypeInitializationException, not only the field whose source failed.
        /// </summary>
        public readonly static string MessageErrorNestingTransaction = Strings.Messages.ErrorNestingTransaction;
        public readonly static string MessageErrorPageOnDesign = Strings.Messages.ErrorPageOnDesign;
        public readonly static string MessageErrorPageOnOpen = Strings.Messages.ErrorPageOnOpen;
        public readonly static string MessageErrorValidatingDocument = Strings.Messages.ErrorValidatingDocument;
        public readonly static string MessageFileNotFound = Strings.Messages.FileNotFound;
        public readonly static string MessageWrongXmlAttribute = Strings.Messages.WrongXmlAttribute;
        public readonly static string MessageWrongXmlElement = Strings.Messages.WrongXmlElement;
        public readonly static string MessageCustomElementAlreadyExists = Strings.Messages.CustomElementAlreadyExists;
        public readonly static string MessageCustomElementBadName = Strings.Messages.CustomElementBadName;
        public readonly static string MessageCustomElementExistsAsStandardElement = Strings.Messages.CustomElementExistsAsStansardElement;

        /// <summary>
        /// The FileFilter fields read from Strings.FileFilters. The field prefix is singular while
        /// the source group is plural, so search by the source name when tracing usages back to
        /// Strings.
        /// </summary>
        public readonly static string FileFilterAllFiles = Strings.FileFilters.AllFiles;
        public readonly static string FileFilterDocumentFiles = Strings.FileFilters.DocumentFiles;
        public readonly static string FileFilterImageFiles = Strings.FileFilters.ImageFiles;
        public readonly static string FileFilterFlashMovieFiles = Strings.FileFilters.FlashMovieFiles;

        /// <summary>
        /// More ContextMenu fields follow, taken from the same Strings.ContextMenu group as Copy,
        /// Cut and Paste. They sit here only because of the name-based placement.
        /// </summary>
        public readonly static string ContextMenuFlashMovieProperties = Strings.ContextMenu.FlashMovieProperties;
        public readonly static string ContextMenuFormatting = Strings.ContextMenu.Formatting;

        public readonly static string ContextMenuHyperlink = Strings.ContextMenu.Hyperlink;

        /// <summary>
        /// The WindowTarget fields form a contiguous run from Strings.Dialogs.WindowTarget. Note
        /// that WindowTargetDefault and AlignmentDefault read different members, although both end
        /// in Default.
        /// </summary>
        public readonly static string WindowTargetDefault = Strings.Dialogs.WindowTarget.Default;
        public readonly static string WindowTargetNewWindow = Strings.Dialogs.WindowTarget.NewWindow;
        public readonly static string WindowTargetParentFrame = Strings.Dialogs.WindowTarget.ParentFrame;
        public readonly static string WindowTargetSameFrame = Strings.Dialogs.WindowTarget.SameFrame;
        public readonly static string WindowTargetWholePage = Strings.Dialogs.WindowTarget.WholePage;
        /// <summary>
        /// TableInsert and TransactionInsert come from different groups (TableContextMenu and
        /// Transactions) despite the shared last word. They are two independent strings.
        /// </summary>
        public readonly static string TableInsert = Strings.TableContextMenu.Insert;
        public readonly static string TransactionInsert = Strings.Transactions.Insert;
        /// <summary>
        /// The four insert-position fields keep the After/Before and Below/Above words of their
        /// Strings members, so each field name maps directly to one TableContextMenu entry.
        /// </summary>
        public readonly static string TableInsertColumnAfter = Strings.TableContextMenu.InsertColumnAfter;
        public readonly static string TableInsertColumnBefore = Strings.TableContextMenu.InsertColumnBefore;
        public readonly static string TableInsertRowBelow = Strings.TableContextMenu.InsertRowBelow;
        public readonly static string TableInsertRowAbove = Strings.TableContextMenu.InsertRowAbove;
        public readonly static string MessageInvalidBookmarkName = Strings.Messages.InvalidBookmarkName;

        /// <summary>
        /// Merge and split live apart in this section: TableMergeCells is here and TableSplitCells
        /// further down. Both read Strings.TableContextMenu.
        /// </summary>
        public readonly static string TableMergeCells = Strings.TableContextMenu.MergeCells;

        /// <summary>
        /// The search and replace completion messages both come from Strings.Messages and are
        /// separate fields.
        /// </summary>
        public readonly static string MessageSearchComplete = Strings.Messages.SearchComplete;
        public readonly static string MessageReplaceAllComplete = Strings.Messages.ReplaceAllComplete;
        public readonly static string TransactionNode = Strings.Transactions.Node;

        public readonly static string ContextMenuPaste = Strings.ContextMenu.Paste;
        /// <summary>
        /// The SizeFormat pair, Percent and Pixels, is split by ContextMenuPictureProperties.
        /// MeasurementUnitPixels and MeasurementUnitPercentage further down read other members
        /// (Strings.Dialogs.MeasurementUnits), so the two pixel labels may differ.
        /// </summary>
        public readonly static string SizeFormatPercent = Strings.Dialogs.SizeFormat.Percent;
        public readonly static string ContextMenuPictureProperties = Strings.ContextMenu.PictureProperties;
        public readonly static string SizeFormatPixels = Strings.Dialogs.SizeFormat.Pixels;
        public readonly static string MessagePromptsToSaveChanges = Strings.Messages.PromptsToSaveChanges;

        public readonly static string TransactionRemove = Strings.Transactions.Remove;
        public readonly static string TableRowProperties = Strings.TableContextMenu.RowProperties;

        /// <summary>
        /// The OpenFile fields read Strings.Dialogs.OpenFileDialog, together with
        /// OpenFileBrowseTooltip near the top. The anchor field below reads
        /// Strings.Dialogs.AnchorDialogs, and TableProperties reads
        /// TableContextMenu.TableProperties.
        /// </summary>
        public readonly static string OpenFileSelectFileTitle = Strings.Dialogs.OpenFileDialog.SelectFileTitle;
        public readonly static string OpenFileSelectImageFileTitle = Strings.Dialogs.OpenFileDialog.SelectImageFileTitle;
        public readonly static string AnchorSelectionInDocument = Strings.Dialogs.AnchorDialogs.SelectionInDocument;
        public readonly static string TableSplitCells = Strings.TableContextMenu.SplitCells;
        public readonly static string TableProperties = Strings.TableContextMenu.TableProperties;
        /// <summary>
        /// The numbering pair comes from Strings.ContextMenu, like the other ContextMenu fields.
        /// </summary>
        public readonly static string ContextMenuRestartNumbering = Strings.ContextMenu.RestartNumbering;
        public readonly static string ContextMenuContinueNumbering = Strings.ContextMenu.ContinueNumbering;

        /// <summary>
        /// From here to TransactionAddComment, every field reads from Strings.Transactions in one
        /// run. More Transaction fields sit in the first section and after the validation block, so
        /// a search for every Transaction field must cover all three places.
        /// </summary>
        public readonly static string TransactionDefaultName = Strings.Transactions.DefaultName;
        public readonly static string TransactionApplyFormatting = Strings.Transactions.ApplyFormatting;
        public readonly static string TransactionApplyStyle = Strings.Transactions.ApplyStyle;
        public readonly static string TransactionChangeItem = Strings.Transactions.ChangeItem;
        public readonly static string TransactionDecreaseIndent = Strings.Transactions.DecreaseIndent;
        public readonly static string TransactionDeleteTableCellsRangeContent = Strings.Transactions.DeleteTableCellsRangeContent;
        public readonly static string TransactionFixSource = Strings.Transactions.FixSource;
        public readonly static string TransactionIncreaseIndent = Strings.Transactions.IncreaseIndent;
        public readonly static string TransactionNewItem = Strings.Transactions.NewItem;
        public readonly static string TransactionRemoveDeletedBookmarks = Strings.Transactions.RemoveDeletedBookmarks;
        public readonly static string TransactionRemoveFormatting = Strings.Transactions.RemoveFormatting;
        public readonly static string TransactionRemoveStyle = Strings.Transactions.RemoveStyle;
        public readonly static string TransactionSetAttribute = Strings.Transactions.SetAttribute;
        public readonly static string TransactionSetRangeText = Strings.Transactions.SetRangeText;
        public readonly static string TransactionSetDocumentText = Strings.Transactions.SetDocumentText;
        public readonly static string TransactionSourceModeChanges = Strings.Transactions.SourceModeChanges;
        public readonly static string TransactionTableColumnResize = Strings.Transactions.TableColumnResize;
        public readonly static string TransactionTableResize = Strings.Transactions.TableResize;
        public readonly static string TransactionPictureResize = Strings.Transactions.PictureResize;
        public readonly static string TransactionFlashMovieResize = Strings.Transactions.FlashMovieResize;
        /// <summary>
        /// The field name uses Xml while the source member is WriteXML. Keep the initializer
        /// pointing at the member exactly as Strings declares it.
        /// </summary>
        public readonly static string TransactionWriteXml = Strings.Transactions.WriteXML;
        public readonly static string TransactionAddComment = Strings.Transactions.AddComment;
        /// <summary>
        /// The Validation fields read Strings.Validation members whose names begin with
        /// ValidateError. The field prefix drops that wording, so the mapping is by initializer,
        /// not by name.
        /// </summary>
        public readonly static string ValidationErrorColumn = Strings.Validation.ValidateErrorColumn;
        public readonly static string ValidationErrorLine = Strings.Validation.ValidateErrorLine;
        public readonly static string ValidationErrorsDescription = Strings.Validation.ValidateErrorsDescription;
        /// <summary>
        /// These message fields read Strings.Messages like the earlier Message fields, and are
        /// placed after the validation block rather than with them.
        /// </summary>
        public readonly static string MessageBookmarkExistsValidationError = Strings.Messages.BookmarkExistsValidationError;
        public readonly static string MessageExternalMediaSource = Strings.Messages.ExternalMediaSource;
        public readonly static string MessageMissingTable = Strings.Messages.MissingTable;
        public readonly static string MessageMissingTableCell = Strings.Messages.MissingTableCell;
        public readonly static string MessageMissingTableRow = Strings.Messages.MissingTableRow;
        /// <summary>
        /// The Transaction group resumes here, apart from the run above. What the template text
        /// holds is decided in Strings.Transactions, not in this class.
        /// </summary>
        public readonly static string TransactionCommonActionTemplate = Strings.Transactions.CommonActionTemplate;
        public readonly static string TransactionEmptyAction = Strings.Transactions.EmptyAction;
        public readonly static string MessagePromptsToSaveChangesWithValidationErrors = Strings.Messages.PromptsToSaveChangesWithValidationErrors;

        /// <summary>
        /// The MeasurementUnit fields, one for each of nine units, read from
        /// Strings.Dialogs.MeasurementUnits. From this point on, each block reads a single
        /// Strings.Dialogs subgroup (or Strings.Comments at the end) and keeps its fields together.
        /// </summary>
        public readonly static string MeasurementUnitCentimeters = Strings.Dialogs.MeasurementUnits.Centimeters;
        public readonly static string MeasurementUnitEms = Strings.Dialogs.MeasurementUnits.Ems;
        public readonly static string MeasurementUnitInches = Strings.Dialogs.MeasurementUnits.Inches;
        public readonly static string MeasurementUnitMillimeters = Strings.Dialogs.MeasurementUnits.Millimeters;
        public readonly static string MeasurementUnitPercentage = Strings.Dialogs.MeasurementUnits.Percentage;
        public readonly static string MeasurementUnitPicas = Strings.Dialogs.MeasurementUnits.Picas;
        public readonly static string MeasurementUnitPixels = Strings.Dialogs.MeasurementUnits.Pixels;
        public readonly static string MeasurementUnitPoints = Strings.Dialogs.MeasurementUnits.Points;
        public readonly static string MeasurementUnitXHeight = Strings.Dialogs.MeasurementUnits.XHeight;

        /// <summary>
        /// The three StyleInheritance fields read Strings.Dialogs.StyleInheritance.
        /// </summary>
        public readonly static string StyleInheritanceInherited = Strings.Dialogs.StyleInheritance.Inherited;
        public readonly static string StyleInheritanceOverridden = Strings.Dialogs.StyleInheritance.Overridden;
        public readonly static string StyleInheritanceSpecified = Strings.Dialogs.StyleInheritance.Specified;

        /// <summary>
        /// The two Preview fields read separate members of Strings.Dialogs.Preview.
        /// </summary>
        public readonly static string PreviewParagraphText = Strings.Dialogs.Preview.ParagraphText;
        public readonly static string PreviewText = Strings.Dialogs.Preview.Text;

        /// <summary>
        /// The seven DownloadingFileForm fields read Strings.Dialogs.DownloadingFileForm. They
        /// cover the form text, a status caption, three status values, and close and cancel
        /// buttons.
        /// </summary>
        public readonly static string DownloadingFileFormText = Strings.Dialogs.DownloadingFileForm.Text;
        public readonly static string DownloadingFileFormStatusCaption = Strings.Dialogs.DownloadingFileForm.StatusCaption;
        public readonly static string DownloadingFileFormStatusInProgress = Strings.Dialogs.DownloadingFileForm.StatusInProgress;
        public readonly static string DownloadingFileFormStatusSuccessfullyCompleted = Strings.Dialogs.DownloadingFileForm.StatusSuccessfullyCompleted;
        public readonly static string DownloadingFileFormStatusFinishedWithError = Strings.Dialogs.DownloadingFileForm.StatusFinishedWithError;
        public readonly static string DownloadingFileFormCloseButton = Strings.Dialogs.DownloadingFileForm.CloseButton;
        public readonly static string DownloadingFileFormCancelButton = Strings.Dialogs.DownloadingFileForm.CancelButton;

        /// <summary>
        /// The four TextTransform fields read Strings.Dialogs.TextTransform. TextTransformNone and
        /// BorderStyleNone below read different members.
        /// </summary>
        public readonly static string TextTransformNone = Strings.Dialogs.TextTransform.None;
        public readonly static string TextTransformCapitalize = Strings.Dialogs.TextTransform.Capitalize;
        public readonly static string TextTransformLowercase = Strings.Dialogs.TextTransform.Lowercase;
        public readonly static string TextTransformUppercase = Strings.Dialogs.TextTransform.Uppercase;

        /// <summary>
        /// The four BackgroundRepeat fields read Strings.Dialogs.BackgroundRepeat.
        /// </summary>
        public readonly static string BackgroundRepeatBoth = Strings.Dialogs.BackgroundRepeat.Both;
        public readonly static string BackgroundRepeatHorizontally = Strings.Dialogs.BackgroundRepeat.Horizontally;
        public readonly static string BackgroundRepeatVertically = Strings.Dialogs.BackgroundRepeat.Vertically;
        public readonly static string BackgroundRepeatNoRepeat = Strings.Dialogs.BackgroundRepeat.NoRepeat;

        /// <summary>
        /// The ten BorderStyle fields read Strings.Dialogs.BorderStyle.
        /// </summary>
        public readonly static string BorderStyleNone = Strings.Dialogs.BorderStyle.None;
        public readonly static string BorderStyleDashed = Strings.Dialogs.BorderStyle.Dashed;
        public readonly static string BorderStyleDotted = Strings.Dialogs.BorderStyle.Dotted;
        public readonly static string BorderStyleDouble = Strings.Dialogs.BorderStyle.Double;
        public readonly static string BorderStyleGroove = Strings.Dialogs.BorderStyle.Groove;
        public readonly static string BorderStyleHidden = Strings.Dialogs.BorderStyle.Hidden;
        public readonly static string BorderStyleInset = Strings.Dialogs.BorderStyle.Inset;
        public readonly static string BorderStyleOutset = Strings.Dialogs.BorderStyle.Outset;
        public readonly static string BorderStyleRidge = Strings.Dialogs.BorderStyle.Ridge;
        public readonly static string BorderStyleSolid = Strings.Dialogs.BorderStyle.Solid;

        /// <summary>
        /// The three BorderWidth fields read Strings.Dialogs.BorderWidth.
        /// </summary>
        public readonly static string BorderWidthThin = Strings.Dialogs.BorderWidth.Thin;
        public readonly static string BorderWidthMedium = Strings.Dialogs.BorderWidth.Medium;
        public readonly static string BorderWidthThick = Strings.Dialogs.BorderWidth.Thick;

        /// <summary>
        /// The TextAlign fields read Strings.Dialogs.TextAlign, separate from the Alignment fields
        /// at the top. For example, TextAlignCenter and AlignmentCenter come from different members
        /// and can hold different text.
        /// </summary>
        public readonly static string TextAlignCenter = Strings.Dialogs.TextAlign.Center;
        public readonly static string TextAlignJustify = Strings.Dialogs.TextAlign.Justify;
        public readonly static string TextAlignRight = Strings.Dialogs.TextAlign.Right;
        public readonly static string TextAlignLeft = Strings.Dialogs.TextAlign.Left;

        /// <summary>
        /// The five Position fields read Strings.Dialogs.Position.
        /// </summary>
        public readonly static string PositionAbsolute = Strings.Dialogs.Position.Absolute;
        public readonly static string PositionFixed = Strings.Dialogs.Position.Fixed;
        public readonly static string PositionRelative = Strings.Dialogs.Position.Relative;
        public readonly static string PositionStatic = Strings.Dialogs.Position.Static;
        public readonly static string PositionAuto = Strings.Dialogs.Position.Auto;

        /// <summary>
        /// Spacing and LineHeight each expose only a Normal field, taken from separate
        /// Strings.Dialogs subgroups. The two values are independent.
        /// </summary>
        public readonly static string SpacingNormal = Strings.Dialogs.Spacing.Normal;
        public readonly static string LineHeightNormal = Strings.Dialogs.LineHeight.Normal;

        /// <summary>
        /// The Comment fields read Strings.Comments. CommentAddComment and TransactionAddComment
        /// come from different groups (Comments and Transactions) and are separate strings.
        /// </summary>
        public readonly static string CommentAddComment = Strings.Comments.AddComment;
        public readonly static string CommentEditComment = Strings.Comments.EditComment;
        public readonly static string CommentReplyComment = Strings.Comments.ReplyComment;
        public readonly static string CommentRemoveComment = Strings.Comments.RemoveComment;
        public readonly static string CommentRemoveAllComments = Strings.Comments.RemoveAllComments;
        #endregion
    }
}
