/*
 * Declares a dispatch-only COM event interface for HTML elements that handles the before-copy,
 * before-cut and before-paste events, each returning a bool to the caller, plus a void
 * property-change handler; every call is matched to its method by the DispId from
 * HTMLEventDispIds.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal.HTML
{
    [ComImport, ComVisible(true),
     Guid("3050F60F-98B5-11CF-BB82-00AA00BDCE0B"),
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface HTMLElementEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONBEFORECOPY)]
        bool onbeforecopy(IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONBEFORECUT)]
        bool onbeforecut(IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONBEFOREPASTE)]
        bool onbeforepaste(IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange(IHTMLEventObj pEvtObj);

    }
}
