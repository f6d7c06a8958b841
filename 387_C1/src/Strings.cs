// In no part: C1.Strings, the name under which 015's DocumentViewersActionList (built here) reads the print
// document's viewers smart-tag texts. This assembly's DesignStrings.C1PrintDocument holds those texts (each
// looked up by its own getter through 266's StringsManager), so the members below hand them on.
namespace C1
{
    internal static class Strings
    {
        internal static class C1PrintDocument
        {
            internal static class Design
            {
                public static string ViewersForDocumentCaption
                {
                    get { return C1.FenleVel.Design.DesignStrings.C1PrintDocument.ViewersForDocumentCaption; }
                }

                public static string MoreViewersExist
                {
                    get { return C1.FenleVel.Design.DesignStrings.C1PrintDocument.MoreViewersExist; }
                }
            }
        }
    }
}
