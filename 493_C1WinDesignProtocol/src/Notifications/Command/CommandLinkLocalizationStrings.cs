/*
 * Carries sixty-three display strings as one object that can cross the design-tools data pipe, and
 * ShowNewCommandFormNotification.Data sends it as its LocalizationStrings. WriteProperties emits
 * each string under a key equal to the property's name, and ReadProperties asks for the same keys
 * in the same order, so what one side writes the other reads under matching keys. Every property
 * is a plain string with a public setter and no default, so it stays null until it is assigned or
 * read.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Notifications.Command
{
    /// <summary>
    /// Implements IDataPipeObject through the two methods at the end; a property is transferred
    /// only if both methods name it, so a new property needs a line in each.
    /// </summary>
    public class CommandLinkLocalizationStrings : IDataPipeObject
    {
        /// <summary>
        /// First of the standard command item texts; its key is "StandardCommandItemFile", the
        /// identifier itself.
        /// </summary>
        public string StandardCommandItemFile { get; set; }

        public string StandardCommandItemNew { get; set; }

        public string StandardCommandItemOpen { get; set; }

        /// <summary>
        /// Each text is an independent string; setting one has no effect on any other.
        /// </summary>
        public string StandardCommandItemClose { get; set; }

        public string StandardCommandItemSave { get; set; }

        public string StandardCommandItemSaveAs { get; set; }

        public string StandardCommandItemSaveAll { get; set; }

        public string StandardCommandItemPrint { get; set; }

        public string StandardCommandItemExit { get; set; }

        /// <summary>
        /// StandardCommandItemEdit is a separate key from StandardCommandItemEdit2 further down;
        /// both travel, each with its own value.
        /// </summary>
        public string StandardCommandItemEdit { get; set; }

        public string StandardCommandItemCut { get; set; }

        public string StandardCommandItemCopy { get; set; }

        public string StandardCommandItemPaste { get; set; }

        public string StandardCommandItemSelectAll { get; set; }

        public string StandardCommandItemUndo { get; set; }

        /// <summary>
        /// StandardCommandItemDelete likewise has a twin, StandardCommandItemDelete2, with an
        /// independent key and value.
        /// </summary>
        public string StandardCommandItemDelete { get; set; }

        /// <summary>
        /// Search, Find, FindNext, Replace and GoTo follow in this order, which both methods
        /// repeat.
        /// </summary>
        public string StandardCommandItemSearch { get; set; }

        public string StandardCommandItemFind { get; set; }

        public string StandardCommandItemFindNext { get; set; }

        public string StandardCommandItemReplace { get; set; }

        public string StandardCommandItemGoTo { get; set; }

        public string StandardCommandItemFormat { get; set; }

        /// <summary>
        /// The formatting texts from Format through AlignFull follow one another here and in both
        /// methods, keeping the three lists in step.
        /// </summary>
        public string StandardCommandItemBold { get; set; }

        public string StandardCommandItemItalic { get; set; }

        public string StandardCommandItemUnderline { get; set; }

        public string StandardCommandItemStrikeOut { get; set; }

        public string StandardCommandItemAlignLeft { get; set; }

        public string StandardCommandItemAlignCenter { get; set; }

        public string StandardCommandItemAlignRight { get; set; }

        public string StandardCommandItemAlignFull { get; set; }

        /// <summary>
        /// Window through Arrange form the next run, again in the order both methods use.
        /// </summary>
        public string StandardCommandItemWindow { get; set; }

        public string StandardCommandItemCloseWindow { get; set; }

        public string StandardCommandItemCascade { get; set; }

        public string StandardCommandItemTileHorz { get; set; }

        public string StandardCommandItemTileVert { get; set; }

        public string StandardCommandItemMinimizeAll { get; set; }

        public string StandardCommandItemArrange { get; set; }

        /// <summary>
        /// Help through About form the next run; their keys, like all others, are the property
        /// names unchanged.
        /// </summary>
        public string StandardCommandItemHelp { get; set; }

        public string StandardCommandItemContents { get; set; }

        public string StandardCommandItemTopicSearch { get; set; }

        public string StandardCommandItemRegister { get; set; }

        public string StandardCommandItemHomePage { get; set; }

        public string StandardCommandItemAbout { get; set; }

        /// <summary>
        /// DataSet starts the texts from First to Refresh that close the standard command items.
        /// </summary>
        public string StandardCommandItemDataSet { get; set; }

        public string StandardCommandItemFirst { get; set; }

        public string StandardCommandItemPrior { get; set; }

        public string StandardCommandItemNext { get; set; }

        public string StandardCommandItemLast { get; set; }

        public string StandardCommandItemInsert { get; set; }

        /// <summary>
        /// The 2 suffix is part of the key, "StandardCommandItemDelete2", so reading it never
        /// overwrites StandardCommandItemDelete.
        /// </summary>
        public string StandardCommandItemDelete2 { get; set; }

        public string StandardCommandItemEdit2 { get; set; }

        public string StandardCommandItemPost { get; set; }

        public string StandardCommandItemCancel { get; set; }

        /// <summary>
        /// Last property whose name starts with StandardCommandItem; the ones after it have
        /// caption, label and button names.
        /// </summary>
        public string StandardCommandItemRefresh { get; set; }

        /// <summary>
        /// The names after this point no longer start with StandardCommandItem, but each still uses
        /// its identifier as its key.
        /// </summary>
        public string NewCommandFormCaption { get; set; }

        /// <summary>
        /// Label texts from CommandPropertiesLabel to NameLabel each get their own key, so each can
        /// be set separately.
        /// </summary>
        public string CommandPropertiesLabel { get; set; }

        public string NewCommandLabel { get; set; }

        public string ExistingCommandLabel { get; set; }

        public string StandardCommandLabel { get; set; }

        public string TextLabel { get; set; }

        public string NameLabel { get; set; }

        /// <summary>
        /// DialogOK and DialogCancel close the list and are the final keys written and read.
        /// </summary>
        public string DialogOK { get; set; }

        public string DialogCancel { get; set; }

        /// <summary>
        /// Fills every property from the reader, one ReadString call per key, in declaration order.
        /// Each assignment replaces the previous value, so reading into an instance that was
        /// already used leaves nothing from before. The key passed is nameof the property, e.g.
        /// nameof(StandardCommandItemFile) gives "StandardCommandItemFile", which is the key
        /// WriteProperties uses for the same value.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            // Keys are spelled with nameof rather than literals, so renaming a property updates
            // this call and the matching Write call together.
            StandardCommandItemFile = reader.ReadString(nameof(StandardCommandItemFile));
            StandardCommandItemNew = reader.ReadString(nameof(StandardCommandItemNew));
            StandardCommandItemOpen = reader.ReadString(nameof(StandardCommandItemOpen));
            StandardCommandItemClose = reader.ReadString(nameof(StandardCommandItemClose));
            StandardCommandItemSave = reader.ReadString(nameof(StandardCommandItemSave));
            StandardCommandItemSaveAs = reader.ReadString(nameof(StandardCommandItemSaveAs));
            StandardCommandItemSaveAll = reader.ReadString(nameof(StandardCommandItemSaveAll));
            StandardCommandItemPrint = reader.ReadString(nameof(StandardCommandItemPrint));
            StandardCommandItemExit = reader.ReadString(nameof(StandardCommandItemExit));
            StandardCommandItemEdit = reader.ReadString(nameof(StandardCommandItemEdit));
            StandardCommandItemCut = reader.ReadString(nameof(StandardCommandItemCut));
            StandardCommandItemCopy = reader.ReadString(nameof(StandardCommandItemCopy));
            StandardCommandItemPaste = reader.ReadString(nameof(StandardCommandItemPaste));
            StandardCommandItemSelectAll = reader.ReadString(nameof(StandardCommandItemSelectAll));
            StandardCommandItemUndo = reader.ReadString(nameof(StandardCommandItemUndo));
            StandardCommandItemDelete = reader.ReadString(nameof(StandardCommandItemDelete));
            StandardCommandItemSearch = reader.ReadString(nameof(StandardCommandItemSearch));
            StandardCommandItemFind = reader.ReadString(nameof(StandardCommandItemFind));
            StandardCommandItemFindNext = reader.ReadString(nameof(StandardCommandItemFindNext));
            StandardCommandItemReplace = reader.ReadString(nameof(StandardCommandItemReplace));
            StandardCommandItemGoTo = reader.ReadString(nameof(StandardCommandItemGoTo));
            StandardCommandItemFormat = reader.ReadString(nameof(StandardCommandItemFormat));
            StandardCommandItemBold = reader.ReadString(nameof(StandardCommandItemBold));
            StandardCommandItemItalic = reader.ReadString(nameof(StandardCommandItemItalic));
            StandardCommandItemUnderline = reader.ReadString(nameof(StandardCommandItemUnderline));
            StandardCommandItemStrikeOut = reader.ReadString(nameof(StandardCommandItemStrikeOut));
            StandardCommandItemAlignLeft = reader.ReadString(nameof(StandardCommandItemAlignLeft));
            StandardCommandItemAlignCenter = reader.ReadString(nameof(StandardCommandItemAlignCenter));
            // Alignment texts are read Left, Center, Right, Full, the same sequence as in
            // WriteProperties.
            StandardCommandItemAlignRight = reader.ReadString(nameof(StandardCommandItemAlignRight));
            StandardCommandItemAlignFull = reader.ReadString(nameof(StandardCommandItemAlignFull));
            StandardCommandItemWindow = reader.ReadString(nameof(StandardCommandItemWindow));
            StandardCommandItemCloseWindow = reader.ReadString(nameof(StandardCommandItemCloseWindow));
            StandardCommandItemCascade = reader.ReadString(nameof(StandardCommandItemCascade));
            StandardCommandItemTileHorz = reader.ReadString(nameof(StandardCommandItemTileHorz));
            StandardCommandItemTileVert = reader.ReadString(nameof(StandardCommandItemTileVert));
            StandardCommandItemMinimizeAll = reader.ReadString(nameof(StandardCommandItemMinimizeAll));
            StandardCommandItemArrange = reader.ReadString(nameof(StandardCommandItemArrange));
            StandardCommandItemHelp = reader.ReadString(nameof(StandardCommandItemHelp));
            StandardCommandItemContents = reader.ReadString(nameof(StandardCommandItemContents));
            StandardCommandItemTopicSearch = reader.ReadString(nameof(StandardCommandItemTopicSearch));
            StandardCommandItemRegister = reader.ReadString(nameof(StandardCommandItemRegister));
            StandardCommandItemHomePage = reader.ReadString(nameof(StandardCommandItemHomePage));
            StandardCommandItemAbout = reader.ReadString(nameof(StandardCommandItemAbout));
            StandardCommandItemDataSet = reader.ReadString(nameof(StandardCommandItemDataSet));
            StandardCommandItemFirst = reader.ReadString(nameof(StandardCommandItemFirst));
            StandardCommandItemPrior = reader.ReadString(nameof(StandardCommandItemPrior));
            StandardCommandItemNext = reader.ReadString(nameof(StandardCommandItemNext));
            StandardCommandItemLast = reader.ReadString(nameof(StandardCommandItemLast));
            StandardCommandItemInsert = reader.ReadString(nameof(StandardCommandItemInsert));
            // Delete2 and Edit2 are read right after Insert, in the same position WriteProperties
            // writes them.
            StandardCommandItemDelete2 = reader.ReadString(nameof(StandardCommandItemDelete2));
            StandardCommandItemEdit2 = reader.ReadString(nameof(StandardCommandItemEdit2));
            StandardCommandItemPost = reader.ReadString(nameof(StandardCommandItemPost));
            StandardCommandItemCancel = reader.ReadString(nameof(StandardCommandItemCancel));
            StandardCommandItemRefresh = reader.ReadString(nameof(StandardCommandItemRefresh));
            // Reading switches from item texts to caption and label texts here, mirroring the
            // declaration order.
            NewCommandFormCaption = reader.ReadString(nameof(NewCommandFormCaption));
            CommandPropertiesLabel = reader.ReadString(nameof(CommandPropertiesLabel));
            NewCommandLabel = reader.ReadString(nameof(NewCommandLabel));
            ExistingCommandLabel = reader.ReadString(nameof(ExistingCommandLabel));
            StandardCommandLabel = reader.ReadString(nameof(StandardCommandLabel));
            TextLabel = reader.ReadString(nameof(TextLabel));
            NameLabel = reader.ReadString(nameof(NameLabel));
            DialogOK = reader.ReadString(nameof(DialogOK));
            // Last read; a key added to WriteProperties needs a matching read here, or its value
            // stays unset on the receiving side.
            DialogCancel = reader.ReadString(nameof(DialogCancel));
        }

        /// <summary>
        /// Writes every property as a named string, in the same order ReadProperties reads them;
        /// each value is passed as it stands, with no null check or default applied here.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            // Writes the value under "StandardCommandItemFile", the same key the first ReadString
            // call asks for.
            writer.Write(nameof(StandardCommandItemFile), StandardCommandItemFile);
            writer.Write(nameof(StandardCommandItemNew), StandardCommandItemNew);
            writer.Write(nameof(StandardCommandItemOpen), StandardCommandItemOpen);
            writer.Write(nameof(StandardCommandItemClose), StandardCommandItemClose);
            writer.Write(nameof(StandardCommandItemSave), StandardCommandItemSave);
            writer.Write(nameof(StandardCommandItemSaveAs), StandardCommandItemSaveAs);
            writer.Write(nameof(StandardCommandItemSaveAll), StandardCommandItemSaveAll);
            writer.Write(nameof(StandardCommandItemPrint), StandardCommandItemPrint);
            writer.Write(nameof(StandardCommandItemExit), StandardCommandItemExit);
            writer.Write(nameof(StandardCommandItemEdit), StandardCommandItemEdit);
            writer.Write(nameof(StandardCommandItemCut), StandardCommandItemCut);
            writer.Write(nameof(StandardCommandItemCopy), StandardCommandItemCopy);
            writer.Write(nameof(StandardCommandItemPaste), StandardCommandItemPaste);
            writer.Write(nameof(StandardCommandItemSelectAll), StandardCommandItemSelectAll);
            writer.Write(nameof(StandardCommandItemUndo), StandardCommandItemUndo);
            writer.Write(nameof(StandardCommandItemDelete), StandardCommandItemDelete);
            writer.Write(nameof(StandardCommandItemSearch), StandardCommandItemSearch);
            writer.Write(nameof(StandardCommandItemFind), StandardCommandItemFind);
            // FindNext is written right after Find, so "StandardCommandItemFindNext" directly
            // follows "StandardCommandItemFind".
            writer.Write(nameof(StandardCommandItemFindNext), StandardCommandItemFindNext);
            writer.Write(nameof(StandardCommandItemReplace), StandardCommandItemReplace);
            writer.Write(nameof(StandardCommandItemGoTo), StandardCommandItemGoTo);
            writer.Write(nameof(StandardCommandItemFormat), StandardCommandItemFormat);
            writer.Write(nameof(StandardCommandItemBold), StandardCommandItemBold);
            writer.Write(nameof(StandardCommandItemItalic), StandardCommandItemItalic);
            writer.Write(nameof(StandardCommandItemUnderline), StandardCommandItemUnderline);
            writer.Write(nameof(StandardCommandItemStrikeOut), StandardCommandItemStrikeOut);
            writer.Write(nameof(StandardCommandItemAlignLeft), StandardCommandItemAlignLeft);
            writer.Write(nameof(StandardCommandItemAlignCenter), StandardCommandItemAlignCenter);
            writer.Write(nameof(StandardCommandItemAlignRight), StandardCommandItemAlignRight);
            writer.Write(nameof(StandardCommandItemAlignFull), StandardCommandItemAlignFull);
            // Window texts follow the alignment texts, as in the declarations and in
            // ReadProperties.
            writer.Write(nameof(StandardCommandItemWindow), StandardCommandItemWindow);
            writer.Write(nameof(StandardCommandItemCloseWindow), StandardCommandItemCloseWindow);
            writer.Write(nameof(StandardCommandItemCascade), StandardCommandItemCascade);
            writer.Write(nameof(StandardCommandItemTileHorz), StandardCommandItemTileHorz);
            writer.Write(nameof(StandardCommandItemTileVert), StandardCommandItemTileVert);
            writer.Write(nameof(StandardCommandItemMinimizeAll), StandardCommandItemMinimizeAll);
            writer.Write(nameof(StandardCommandItemArrange), StandardCommandItemArrange);
            writer.Write(nameof(StandardCommandItemHelp), StandardCommandItemHelp);
            writer.Write(nameof(StandardCommandItemContents), StandardCommandItemContents);
            writer.Write(nameof(StandardCommandItemTopicSearch), StandardCommandItemTopicSearch);
            writer.Write(nameof(StandardCommandItemRegister), StandardCommandItemRegister);
            writer.Write(nameof(StandardCommandItemHomePage), StandardCommandItemHomePage);
            writer.Write(nameof(StandardCommandItemAbout), StandardCommandItemAbout);
            writer.Write(nameof(StandardCommandItemDataSet), StandardCommandItemDataSet);
            writer.Write(nameof(StandardCommandItemFirst), StandardCommandItemFirst);
            writer.Write(nameof(StandardCommandItemPrior), StandardCommandItemPrior);
            writer.Write(nameof(StandardCommandItemNext), StandardCommandItemNext);
            writer.Write(nameof(StandardCommandItemLast), StandardCommandItemLast);
            writer.Write(nameof(StandardCommandItemInsert), StandardCommandItemInsert);
            // Delete2 and Edit2 keep their own keys, so the receiver holds these alongside the
            // plain Delete and Edit texts.
            writer.Write(nameof(StandardCommandItemDelete2), StandardCommandItemDelete2);
            writer.Write(nameof(StandardCommandItemEdit2), StandardCommandItemEdit2);
            writer.Write(nameof(StandardCommandItemPost), StandardCommandItemPost);
            writer.Write(nameof(StandardCommandItemCancel), StandardCommandItemCancel);
            writer.Write(nameof(StandardCommandItemRefresh), StandardCommandItemRefresh);
            // First non-item text written; from here the order again mirrors ReadProperties one
            // for one.
            writer.Write(nameof(NewCommandFormCaption), NewCommandFormCaption);
            writer.Write(nameof(CommandPropertiesLabel), CommandPropertiesLabel);
            writer.Write(nameof(NewCommandLabel), NewCommandLabel);
            writer.Write(nameof(ExistingCommandLabel), ExistingCommandLabel);
            writer.Write(nameof(StandardCommandLabel), StandardCommandLabel);
            writer.Write(nameof(TextLabel), TextLabel);
            writer.Write(nameof(NameLabel), NameLabel);
            writer.Write(nameof(DialogOK), DialogOK);
            // Final write, so the object ends with DialogCancel.
            writer.Write(nameof(DialogCancel), DialogCancel);
        }
    }
}
