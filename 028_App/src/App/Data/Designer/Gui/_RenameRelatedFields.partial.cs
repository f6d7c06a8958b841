/*
 * Enumerates three options, numbered 0 to 2, for renaming related fields.
 */
namespace C1.Data.Designer.Gui
{
    public enum RenameRelatedFields
    {
        All = 0,
        ContainingOriginalName = 1,
        AskConfirmation = 2,
    }
}
