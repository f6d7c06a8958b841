/*
 * Declares the late-bound COM event interface through which an HTML document reports clicks, key
 * presses, mouse movement, focus changes and data-binding notifications to managed code. A class
 * implementing HTMLDocumentEvents2 is called through IDispatch, so each call is routed by the
 * DispId taken from HTMLEventDispIds, not by method name or declaration order. Every handler gets
 * the event details as an IHTMLEventObj interface pointer that is passed in only. Handlers
 * declared bool send a VARIANT_BOOL back to the caller, while void handlers return nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.Win.NormeRel.Internal.HTML
{
    /// <summary>
    /// ComImport marks this as the description of an existing COM interface, and the Guid is the
    /// identifier it is matched under, so altering it breaks the binding; InterfaceIsIDispatch
    /// makes calls arrive through IDispatch.Invoke, so the DispId attributes, not member order,
    /// decide which method runs.
    /// </summary>
    [ComImport, ComVisible(true),
     Guid("3050f613-98b5-11cf-bb82-00aa00bdce0b"),
     InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface HTMLDocumentEvents2
    {
        /// <summary>
        /// VariantBool marshals the result as a 16-bit VARIANT_BOOL: returning true gives -1 and
        /// false gives 0 in the VARIANT the dispatch caller reads.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONHELP)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onhelp([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONCLICK)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onclick([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONDBLCLICK)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ondblclick([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        /// <summary>
        /// Key-down and key-up are void, so no value flows back; onkeypress below is the only
        /// keyboard handler with a bool result.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONKEYDOWN)]
        void onkeydown([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONKEYUP)]
        void onkeyup([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONKEYPRESS)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onkeypress([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        /// <summary>
        /// The five mouse handlers from here through onmouseover are all void; their ids must stay
        /// as HTMLEventDispIds defines them or the calls reach the wrong method.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONMOUSEDOWN)]
        void onmousedown([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONMOUSEMOVE)]
        void onmousemove([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONMOUSEUP)]
        void onmouseup([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONMOUSEOUT)]
        void onmouseout([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONMOUSEOVER)]
        void onmouseover([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONREADYSTATECHANGE)]
        void onreadystatechange([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        /// <summary>
        /// Of this update pair only the before handler returns a bool; onafterupdate is void, and
        /// the row pair that follows keeps the same split between onrowexit and onrowenter.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONBEFOREUPDATE)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onbeforeupdate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONAFTERUPDATE)]
        void onafterupdate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONROWEXIT)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onrowexit([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONROWENTER)]
        void onrowenter([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONDRAGSTART)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ondragstart([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONSELECTSTART)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onselectstart([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONERRORUPDATE)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onerrorupdate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONCONTEXTMENU)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool oncontextmenu([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONSTOP)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onstop([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        /// <summary>
        /// Every handler from here through onselectionchange is void and returns nothing to the
        /// event source.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONROWSDELETE)]
        void onrowsdelete([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONROWSINSERTED)]
        void onrowsinserted([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONCELLCHANGE)]
        void oncellchange([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONDATASETCHANGED)]
        void ondatasetchanged([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONDATAAVAILABLE)]
        void ondataavailable([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONDATASETCOMPLETE)]
        void ondatasetcomplete([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONBEFOREEDITFOCUS)]
        void onbeforeeditfocus([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONSELECTIONCHANGE)]
        void onselectionchange([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONCONTROLSELECT)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool oncontrolselect([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        /// <summary>
        /// Unlike the other mouse handlers above, onmousewheel returns a bool.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONMOUSEWHEEL)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onmousewheel([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONFOCUSIN)]
        void onfocusin([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONFOCUSOUT)]
        void onfocusout([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONACTIVATE)]
        void onactivate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONDEACTIVATE)]
        void ondeactivate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        /// <summary>
        /// Of the activation events only the two before-handlers return bool; onactivate and
        /// ondeactivate above are void.
        /// </summary>
        [DispId((int)HTMLEventDispIds.ID_ONBEFOREACTIVATE)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onbeforeactivate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);

        [DispId((int)HTMLEventDispIds.ID_ONBEFOREDEACTIVATE)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool onbeforedeactivate([In, MarshalAs(UnmanagedType.Interface)]IHTMLEventObj pEvtObj);
    }
}
