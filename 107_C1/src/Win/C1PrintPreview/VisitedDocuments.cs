/*
 * Event delegates for adding, saving and loading visited documents, and a three-way choice of
 * storage: File, Memory or User.
 */
namespace C1.Win.C1PrintPreview {
    public delegate void VisitedDocumentAddingEventHandler(
        object source,
        VisitedDocumentAddingEventArgs e);

    public delegate void VisitedDocumentSaveLoadEventHandler(
        object source,
        VisitedDocumentSaveLoadEventArgs e);

    public enum VisitedDocumentStorageEnum : int {
        File = 0,
        Memory = 1,
        User = 2,
    }
}
