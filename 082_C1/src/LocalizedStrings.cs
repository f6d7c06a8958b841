/*
 * Copies each string the editor needs from the localization classes DesignStrings and Strings into
 * a flat set of static read-only fields, so callers can reach any of them through one short name.
 * Every field is set once, in the order written, when the runtime initializes the class, no later
 * than the first read of any field. After that the fields never change, so if a source member
 * would later return different text, the field keeps the text it read first. If any source member
 * throws while being read, the class fails to initialize, and every later access to any of its
 * fields raises TypeInitializationException.
 */
using C1.Win.NormeRel.Localization;

/// <summary>
/// Short access to the localized and technical strings used in the editor.
/// </summary>
internal class LocalizedStrings
{
	/// <summary>
	/// The seven alignment labels come from DesignStrings.Dialogs.Alignment. Left, Center and Right
	/// here are separate fields from TextAlignLeft, TextAlignCenter and TextAlignRight further
	/// down, which read a different source group, so changing one set does not change the other.
	/// </summary>
	public static readonly string AlignmentBottom = DesignStrings.Dialogs.Alignment.Bottom;
	public static readonly string AlignmentCenter = DesignStrings.Dialogs.Alignment.Center;
	public static readonly string AlignmentDefault = DesignStrings.Dialogs.Alignment.Default;
	public static readonly string AlignmentLeft = DesignStrings.Dialogs.Alignment.Left;
	public static readonly string AlignmentMiddle = DesignStrings.Dialogs.Alignment.Middle;
	public static readonly string AlignmentRight = DesignStrings.Dialogs.Alignment.Right;
	public static readonly string AlignmentTop = DesignStrings.Dialogs.Alignment.Top;
	/// <summary>
	/// The Transaction* fields all read DesignStrings.Transactions but are spread through the list
	/// rather than kept together. No initializer reads another field of this class, so moving or
	/// regrouping lines changes neither the values nor how initialization turns out.
	/// </summary>
	public static readonly string TransactionAttribute = DesignStrings.Transactions.Attribute;
	public static readonly string BookmarkExistsMessage = DesignStrings.Messages.BookmarkExists;
	/// <summary>
	/// Menu captions come from the Strings class, not DesignStrings. Context menu entries such as
	/// this one read Strings.ContextMenu, and table entries read Strings.TableContextMenu.
	/// </summary>
	public static readonly string BookmarkPropertiesMenuItem = Strings.ContextMenu.BookmarkProperties;
	public static readonly string BrowseTooltip = DesignStrings.Dialogs.OpenFileDialog.BrowseTooltip;
	/// <summary>
	/// Table context menu captions read Strings.TableContextMenu; the Delete*, Insert*, Merge and
	/// Split entries below belong to the same group.
	/// </summary>
	public static readonly string CellPropertiesMenuItem = Strings.TableContextMenu.CellProperties;
	public static readonly string TransactionChange = DesignStrings.Transactions.Change;
	public static readonly string ClearFormattingMenuItem = Strings.ContextMenu.ClearFormatting;
	public static readonly string ColumnPropertiesMenuItem = Strings.TableContextMenu.ColumnProperties;
	public static readonly string CopyMenuItem = Strings.ContextMenu.Copy;
	public static readonly string CutMenuItem = Strings.ContextMenu.Cut;
	public static readonly string DeleteMenuItem = Strings.TableContextMenu.Delete;
	public static readonly string DeleteColumnsMenuItem = Strings.TableContextMenu.DeleteColumns;
	public static readonly string DeleteRowsMenuItem = Strings.TableContextMenu.DeleteRows;
	public static readonly string DeleteTableMenuItem = Strings.TableContextMenu.DeleteTable;
	/// <summary>
	/// Error and status texts read DesignStrings.Messages, and the field names add a Message suffix
	/// that the source names lack, so ErrorNestingTransactionMessage maps to
	/// Messages.ErrorNestingTransaction.
	/// </summary>
	public static readonly string ErrorNestingTransactionMessage = DesignStrings.Messages.ErrorNestingTransaction;
	public static readonly string ErrorPageOnDesignMessage = DesignStrings.Messages.ErrorPageOnDesign;
	public static readonly string ErrorPageOnOpenMessage = DesignStrings.Messages.ErrorPageOnOpen;
	public static readonly string ErrorValidatingDocumentMessage = DesignStrings.Messages.ErrorValidatingDocument;
	public static readonly string FileNotFoundMessage = DesignStrings.Messages.FileNotFound;
	public static readonly string WrongXmlAttributeMessage = DesignStrings.Messages.WrongXmlAttribute;
	public static readonly string WrongXmlElementMessage = DesignStrings.Messages.WrongXmlElement;
	public static readonly string CustomElementAlreadyExistsMessage = DesignStrings.Messages.CustomElementAlreadyExists;
	public static readonly string CustomElementBadNameMessage = DesignStrings.Messages.CustomElementBadName;
	/// <summary>
	/// The field name and the source member name are spelled differently here (Standard against
	/// Stansard). A search or rename on one must allow for the other, since the compiler binds only
	/// the name on the right.
	/// </summary>
	public static readonly string CustomElementExistsAsStandardElementMessage = DesignStrings.Messages.CustomElementExistsAsStansardElement;
	/// <summary>
	/// The file dialog filter strings read DesignStrings.FileFilters, and the field names append
	/// Filter to the source names; for example, AllFiles becomes AllFilesFilter.
	/// </summary>
	public static readonly string AllFilesFilter = DesignStrings.FileFilters.AllFiles;
	public static readonly string DocumentFilesFilter = DesignStrings.FileFilters.DocumentFiles;
	public static readonly string ImageFilesFilter = DesignStrings.FileFilters.ImageFiles;
	public static readonly string FlashMovieFilesFilter = DesignStrings.FileFilters.FlashMovieFiles;
	public static readonly string FlashMoviePropertiesMenuItem = Strings.ContextMenu.FlashMovieProperties;
	public static readonly string FormattingMenuItem = Strings.ContextMenu.Formatting;
	public static readonly string HyperlinkMenuItem = Strings.ContextMenu.Hyperlink;
	/// <summary>
	/// Five window target labels read DesignStrings.Dialogs.WindowTarget. WindowTargetDefault and
	/// AlignmentDefault are distinct fields from distinct source groups, even though both end in
	/// Default.
	/// </summary>
	public static readonly string WindowTargetDefault = DesignStrings.Dialogs.WindowTarget.Default;
	public static readonly string WindowTargetNewWindow = DesignStrings.Dialogs.WindowTarget.NewWindow;
	public static readonly string WindowTargetParentFrame = DesignStrings.Dialogs.WindowTarget.ParentFrame;
	public static readonly string WindowTargetSameFrame = DesignStrings.Dialogs.WindowTarget.SameFrame;
	public static readonly string WindowTargetWholePage = DesignStrings.Dialogs.WindowTarget.WholePage;
	public static readonly string InsertMenuItem = Strings.TableContextMenu.Insert;
	/// <summary>
	/// TransactionInsert reads Transactions.Insert, while InsertMenuItem just above reads
	/// TableContextMenu.Insert. The two look alike but come from different classes and can hold
	/// different text.
	/// </summary>
	public static readonly string TransactionInsert = DesignStrings.Transactions.Insert;
	public static readonly string InsertColumnAfterMenuItem = Strings.TableContextMenu.InsertColumnAfter;
	public static readonly string InsertColumnBeforeMenuItem = Strings.TableContextMenu.InsertColumnBefore;
	public static readonly string InsertRowBelowMenuItem = Strings.TableContextMenu.InsertRowBelow;
	public static readonly string InsertRowAboveMenuItem = Strings.TableContextMenu.InsertRowAbove;
	public static readonly string InvalidBookmarkNameMessage = DesignStrings.Messages.InvalidBookmarkName;
	public static readonly string MergeCellsMenuItem = Strings.TableContextMenu.MergeCells;
	public static readonly string SearchCompleteMessage = DesignStrings.Messages.SearchComplete;
	public static readonly string ReplaceAllCompleteMessage = DesignStrings.Messages.ReplaceAllComplete;
	public static readonly string TransactionNode = DesignStrings.Transactions.Node;
	public static readonly string PasteMenuItem = Strings.ContextMenu.Paste;
	/// <summary>
	/// The two size format labels, Percent and Pixels, are split by an unrelated field, and both
	/// read DesignStrings.Dialogs.SizeFormat. SizeFormatPixels is a separate field from
	/// MeasurementPixels further down.
	/// </summary>
	public static readonly string SizeFormatPercent = DesignStrings.Dialogs.SizeFormat.Percent;
	public static readonly string PicturePropertiesMenuItem = Strings.ContextMenu.PictureProperties;
	public static readonly string SizeFormatPixels = DesignStrings.Dialogs.SizeFormat.Pixels;
	public static readonly string PromptsToSaveChangesMessage = DesignStrings.Messages.PromptsToSaveChanges;
	public static readonly string TransactionRemove = DesignStrings.Transactions.Remove;
	public static readonly string RowPropertiesMenuItem = Strings.TableContextMenu.RowProperties;
	public static readonly string SelectFileTitle = DesignStrings.Dialogs.OpenFileDialog.SelectFileTitle;
	public static readonly string SelectImageFileTitle = DesignStrings.Dialogs.OpenFileDialog.SelectImageFileTitle;
	public static readonly string SelectionInDocumentAnchor = DesignStrings.Dialogs.AnchorDialogs.SelectionInDocument;
	public static readonly string SplitCellsMenuItem = Strings.TableContextMenu.SplitCells;
	public static readonly string TablePropertiesMenuItem = Strings.TableContextMenu.TableProperties;
	/// <summary>
	/// The restart and continue numbering captions belong to the Strings.ContextMenu group, like
	/// CopyMenuItem and PasteMenuItem above, not to the table menu group.
	/// </summary>
	public static readonly string RestartNumberingMenuItem = Strings.ContextMenu.RestartNumbering;
	public static readonly string ContinueNumberingMenuItem = Strings.ContextMenu.ContinueNumbering;
	/// <summary>
	/// From here to TransactionAddComment the Transaction* fields sit together. TransactionWriteXml
	/// reads WriteXML, whose casing differs from the field name, which matters when searching for
	/// it.
	/// </summary>
	public static readonly string TransactionDefaultName = DesignStrings.Transactions.DefaultName;
	public static readonly string TransactionApplyFormatting = DesignStrings.Transactions.ApplyFormatting;
	public static readonly string TransactionApplyStyle = DesignStrings.Transactions.ApplyStyle;
	public static readonly string TransactionChangeItem = DesignStrings.Transactions.ChangeItem;
	public static readonly string TransactionDecreaseIndent = DesignStrings.Transactions.DecreaseIndent;
	public static readonly string TransactionDeleteTableCellsRangeContent = DesignStrings.Transactions.DeleteTableCellsRangeContent;
	public static readonly string TransactionFixSource = DesignStrings.Transactions.FixSource;
	public static readonly string TransactionIncreaseIndent = DesignStrings.Transactions.IncreaseIndent;
	public static readonly string TransactionNewItem = DesignStrings.Transactions.NewItem;
	public static readonly string TransactionRemoveDeletedBookmarks = DesignStrings.Transactions.RemoveDeletedBookmarks;
	public static readonly string TransactionRemoveFormatting = DesignStrings.Transactions.RemoveFormatting;
	public static readonly string TransactionRemoveStyle = DesignStrings.Transactions.RemoveStyle;
	public static readonly string TransactionSetAttribute = DesignStrings.Transactions.SetAttribute;
	public static readonly string TransactionSetRangeText = DesignStrings.Transactions.SetRangeText;
	public static readonly string TransactionSetDocumentText = DesignStrings.Transactions.SetDocumentText;
	public static readonly string TransactionSourceModeChanges = DesignStrings.Transactions.SourceModeChanges;
	public static readonly string TransactionTableColumnResize = DesignStrings.Transactions.TableColumnResize;
	public static readonly string TransactionTableResize = DesignStrings.Transactions.TableResize;
	public static readonly string TransactionPictureResize = DesignStrings.Transactions.PictureResize;
	public static readonly string TransactionFlashMovieResize = DesignStrings.Transactions.FlashMovieResize;
	public static readonly string TransactionWriteXml = DesignStrings.Transactions.WriteXML;
	public static readonly string TransactionAddComment = DesignStrings.Transactions.AddComment;
	/// <summary>
	/// The validation captions read DesignStrings.Validation and keep the source member names
	/// unchanged, with no suffix added.
	/// </summary>
	public static readonly string ValidateErrorColumn = DesignStrings.Validation.ValidateErrorColumn;
	public static readonly string ValidateErrorLine = DesignStrings.Validation.ValidateErrorLine;
	public static readonly string ValidateErrorsDescription = DesignStrings.Validation.ValidateErrorsDescription;
	public static readonly string BookmarkExistsValidationError = DesignStrings.Messages.BookmarkExistsValidationError;
	public static readonly string ExternalMediaSourceMessage = DesignStrings.Messages.ExternalMediaSource;
	public static readonly string MissingTableMessage = DesignStrings.Messages.MissingTable;
	public static readonly string MissingTableCellMessage = DesignStrings.Messages.MissingTableCell;
	public static readonly string MissingTableRowMessage = DesignStrings.Messages.MissingTableRow;
	public static readonly string TransactionCommonActionTemplate = DesignStrings.Transactions.CommonActionTemplate;
	public static readonly string TransactionEmptyAction = DesignStrings.Transactions.EmptyAction;
	public static readonly string PromptsToSaveChangesWithValidationErrorsMessage = DesignStrings.Messages.PromptsToSaveChangesWithValidationErrors;
	/// <summary>
	/// Nine measurement unit labels read DesignStrings.Dialogs.MeasurementUnits, listed in
	/// alphabetical order of unit name from Centimeters to XHeight.
	/// </summary>
	public static readonly string MeasurementCentimeters = DesignStrings.Dialogs.MeasurementUnits.Centimeters;
	public static readonly string MeasurementEms = DesignStrings.Dialogs.MeasurementUnits.Ems;
	public static readonly string MeasurementInches = DesignStrings.Dialogs.MeasurementUnits.Inches;
	public static readonly string MeasurementMillimeters = DesignStrings.Dialogs.MeasurementUnits.Millimeters;
	public static readonly string MeasurementPercentage = DesignStrings.Dialogs.MeasurementUnits.Percentage;
	public static readonly string MeasurementPicas = DesignStrings.Dialogs.MeasurementUnits.Picas;
	public static readonly string MeasurementPixels = DesignStrings.Dialogs.MeasurementUnits.Pixels;
	public static readonly string MeasurementPoints = DesignStrings.Dialogs.MeasurementUnits.Points;
	public static readonly string MeasurementXHeight = DesignStrings.Dialogs.MeasurementUnits.XHeight;
	/// <summary>
	/// Three style inheritance labels read DesignStrings.Dialogs.StyleInheritance: Inherited,
	/// Overridden and Specified.
	/// </summary>
	public static readonly string StyleInherited = DesignStrings.Dialogs.StyleInheritance.Inherited;
	public static readonly string StyleOverridden = DesignStrings.Dialogs.StyleInheritance.Overridden;
	public static readonly string StyleSpecified = DesignStrings.Dialogs.StyleInheritance.Specified;
	/// <summary>
	/// The preview texts read DesignStrings.Dialogs.Preview; PreviewParagraphText and PreviewText
	/// come from two separate source members.
	/// </summary>
	public static readonly string PreviewParagraphText = DesignStrings.Dialogs.Preview.ParagraphText;
	public static readonly string PreviewText = DesignStrings.Dialogs.Preview.Text;
	/// <summary>
	/// Seven strings for the download dialog read DesignStrings.Dialogs.DownloadingFileForm: the
	/// form caption, a status caption, three status texts, and the close and cancel button labels.
	/// </summary>
	public static readonly string DownloadingFileFormText = DesignStrings.Dialogs.DownloadingFileForm.Text;
	public static readonly string DownloadingFileStatusCaption = DesignStrings.Dialogs.DownloadingFileForm.StatusCaption;
	public static readonly string DownloadingStatusInProgress = DesignStrings.Dialogs.DownloadingFileForm.StatusInProgress;
	public static readonly string DownloadingStatusSuccessfullyCompleted = DesignStrings.Dialogs.DownloadingFileForm.StatusSuccessfullyCompleted;
	public static readonly string DownloadingStatusFinishedWithError = DesignStrings.Dialogs.DownloadingFileForm.StatusFinishedWithError;
	public static readonly string DownloadingCloseButton = DesignStrings.Dialogs.DownloadingFileForm.CloseButton;
	public static readonly string DownloadingCancelButton = DesignStrings.Dialogs.DownloadingFileForm.CancelButton;
	/// <summary>
	/// Four text transform labels read DesignStrings.Dialogs.TextTransform, with None listed first.
	/// </summary>
	public static readonly string TextTransformNone = DesignStrings.Dialogs.TextTransform.None;
	public static readonly string TextTransformCapitalize = DesignStrings.Dialogs.TextTransform.Capitalize;
	public static readonly string TextTransformLowercase = DesignStrings.Dialogs.TextTransform.Lowercase;
	public static readonly string TextTransformUppercase = DesignStrings.Dialogs.TextTransform.Uppercase;
	/// <summary>
	/// Four background repeat labels read DesignStrings.Dialogs.BackgroundRepeat, with NoRepeat
	/// last, after the three repeat choices.
	/// </summary>
	public static readonly string BackgroundRepeatBoth = DesignStrings.Dialogs.BackgroundRepeat.Both;
	public static readonly string BackgroundRepeatHorizontally = DesignStrings.Dialogs.BackgroundRepeat.Horizontally;
	public static readonly string BackgroundRepeatVertically = DesignStrings.Dialogs.BackgroundRepeat.Vertically;
	public static readonly string BackgroundRepeatNoRepeat = DesignStrings.Dialogs.BackgroundRepeat.NoRepeat;
	/// <summary>
	/// Ten border style labels read DesignStrings.Dialogs.BorderStyle, with None first and the
	/// other nine in alphabetical order.
	/// </summary>
	public static readonly string BorderStyleNone = DesignStrings.Dialogs.BorderStyle.None;
	public static readonly string BorderStyleDashed = DesignStrings.Dialogs.BorderStyle.Dashed;
	public static readonly string BorderStyleDotted = DesignStrings.Dialogs.BorderStyle.Dotted;
	public static readonly string BorderStyleDouble = DesignStrings.Dialogs.BorderStyle.Double;
	public static readonly string BorderStyleGroove = DesignStrings.Dialogs.BorderStyle.Groove;
	public static readonly string BorderStyleHidden = DesignStrings.Dialogs.BorderStyle.Hidden;
	public static readonly string BorderStyleInset = DesignStrings.Dialogs.BorderStyle.Inset;
	public static readonly string BorderStyleOutset = DesignStrings.Dialogs.BorderStyle.Outset;
	public static readonly string BorderStyleRidge = DesignStrings.Dialogs.BorderStyle.Ridge;
	public static readonly string BorderStyleSolid = DesignStrings.Dialogs.BorderStyle.Solid;
	/// <summary>
	/// Three border width labels, Thin, Medium and Thick, read DesignStrings.Dialogs.BorderWidth.
	/// </summary>
	public static readonly string BorderWidthThin = DesignStrings.Dialogs.BorderWidth.Thin;
	public static readonly string BorderWidthMedium = DesignStrings.Dialogs.BorderWidth.Medium;
	public static readonly string BorderWidthThick = DesignStrings.Dialogs.BorderWidth.Thick;
	/// <summary>
	/// The text alignment labels read DesignStrings.Dialogs.TextAlign. Justify exists only in this
	/// group, not among the Alignment* fields at the top.
	/// </summary>
	public static readonly string TextAlignCenter = DesignStrings.Dialogs.TextAlign.Center;
	public static readonly string TextAlignJustify = DesignStrings.Dialogs.TextAlign.Justify;
	public static readonly string TextAlignRight = DesignStrings.Dialogs.TextAlign.Right;
	public static readonly string TextAlignLeft = DesignStrings.Dialogs.TextAlign.Left;
	/// <summary>
	/// Five position labels read DesignStrings.Dialogs.Position, with PositionAuto listed after the
	/// four named position kinds.
	/// </summary>
	public static readonly string PositionAbsolute = DesignStrings.Dialogs.Position.Absolute;
	public static readonly string PositionFixed = DesignStrings.Dialogs.Position.Fixed;
	public static readonly string PositionRelative = DesignStrings.Dialogs.Position.Relative;
	public static readonly string PositionStatic = DesignStrings.Dialogs.Position.Static;
	public static readonly string PositionAuto = DesignStrings.Dialogs.Position.Auto;
	/// <summary>
	/// SpacingNormal and LineHeightNormal each read their own Normal member from a different dialog
	/// group, so they stay two fields even if their text matches.
	/// </summary>
	public static readonly string SpacingNormal = DesignStrings.Dialogs.Spacing.Normal;
	public static readonly string LineHeightNormal = DesignStrings.Dialogs.LineHeight.Normal;
	/// <summary>
	/// Five comment command labels read DesignStrings.Comments. AddCommentCommand and
	/// TransactionAddComment both name adding a comment but read different source classes, Comments
	/// and Transactions.
	/// </summary>
	public static readonly string AddCommentCommand = DesignStrings.Comments.AddComment;
	public static readonly string EditCommentCommand = DesignStrings.Comments.EditComment;
	public static readonly string ReplyCommentCommand = DesignStrings.Comments.ReplyComment;
	public static readonly string RemoveCommentCommand = DesignStrings.Comments.RemoveComment;
	public static readonly string RemoveAllCommentsCommand = DesignStrings.Comments.RemoveAllComments;
}
