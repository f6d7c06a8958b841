/*
 * Declares the dispatch-only event interface for marquee elements, reduced to a property-change
 * handler that the COM side calls by DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal.HTML
{
    [ComImport, ComVisible(true),
     Guid("3050F61F-98B5-11CF-BB82-00AA00BDCE0B"),
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface HTMLMarqueeElementEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange(IHTMLEventObj pEvtObj);

    }
}
