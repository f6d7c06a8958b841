/*
 * Declares the dual, dispatchable event interface for script elements with one property-change
 * handler whose event object is marshaled in as an interface pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal.HTML
{
    [ComImport, ComVisible(true),
     Guid("3050f621-98b5-11cf-bb82-00aa00bdce0b"),
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface HTMLScriptEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);
    }
}
