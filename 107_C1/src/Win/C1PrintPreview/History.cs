/*
 * Delegate and flags enum for history actions; each action value is a distinct bit, so values
 * combine with bitwise OR.
 */
namespace C1.Win.C1PrintPreview {
    public delegate void HistoryItemAddingEventHandler(
        object source,
        HistoryItemAddingEventArgs e);

    [System.ComponentModel.TypeConverter(
        typeof(HistorySavedActionsEnumConverter))]
    [System.FlagsAttribute]
    public enum HistorySavedActionsEnum : int {
        None = 0,
        StartPageChange = 1, // 000001
        HyperlinkJump = 2, // 000010
        Zoom = 4, // 000100
        Scroll = 8, // 001000
        TextSearch = 16, // 010000
        DocumentOpen = 32, // 100000
        /// <summary>
        /// 63 = 1+2+4+8+16+32, so All sets exactly the six flags listed here.
        /// </summary>
        All = 63, // 111111
    }
}
