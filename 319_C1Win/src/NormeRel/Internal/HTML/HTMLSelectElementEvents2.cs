/*
 * Declares the dispatchable event interface for select elements, whose property-change handler
 * takes the event object explicitly marshaled as a COM interface pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal.HTML
{
    [ComImport, ComVisible(true),
     Guid("3050f622-98b5-11cf-bb82-00aa00bdce0b"),
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface HTMLSelectElementEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange([MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);
    }
}
