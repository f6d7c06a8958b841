// Written from its caller (no part holds it): the Windows message and object id the column picker's list view
// (296's ColumnPickerListView.WndProc) answers with its UI Automation provider.
namespace C1.Win.BrateTra
{
    internal static class NativeMethods
    {
        internal static class WM
        {
            internal const int GETOBJECT = 0x003D;
        }

        internal enum UiaObjId
        {
            UiaRootObjectId = -25
        }
    }
}
