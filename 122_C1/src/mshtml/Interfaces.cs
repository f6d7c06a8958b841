/*
 * Declares trimmed COM interop views of MSHTML interfaces so managed code can reach the HTML
 * document, its body, current style, selection, caret, display pointers and document events. Each
 * interface keeps only the members it uses and fills the slots between them with _VtblGap methods.
 * On TypeIdentifier types the runtime turns each of these into the named number of empty vtable
 * slots, so a kept member works only if every gap before it has the right count and order. Dual
 * and IUnknown interfaces are called by vtable position, while the IDispatch-only event interface
 * is matched by DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace C1.Win.LandeRoChecker.Interfaces
{
    // mshtml TLB definitions
    #region TLB

    #region New definitions of Original interfaces

    // Original definition: "IHTMLDocument2" derives from "IDispatch" -> we have to fix it in a way to derive from 
    // "IHTMLDocument"
    [ComImport()]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        // We want skip all members except first 2 - we have to skip IDispatch members first.
        new void _VtblGap1_2();

        /// <summary>
        /// With no InterfaceType attribute the interface is dual, so vtable calls count from the
        /// first slot after IUnknown and IDispatch. The two gap slots put body at offset 2 from
        /// there. The DispId is used only on late-bound calls and has to match the type library.
        /// </summary>
        [DispId(1004)]
        IHTMLElement body
        {
            // InternalCall marks the getter as having no managed body; the runtime forwards it to
            // the COM slot. PreserveSig is not set, so a failing HRESULT surfaces as a
            // COMException.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1004)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        // ...(members skipped) ...
        new void _VtblGap2_11();

        /// <summary>
        /// The eleven gap slots fill offsets 3 through 13, which places selection at offset 14 and
        /// readyState directly after it at 15. Adding or removing a member between them shifts
        /// both.
        /// </summary>
        [DispId(1017)]
        IHTMLSelectionObject selection
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1017)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1018)]
        string readyState
        {
            // The marshaler converts the native BSTR into a managed string.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1018)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        // ...(members skipped) ...
        new void _VtblGap3_85();
         
        /// <summary>
        /// Another 85 reserved slots, offsets 16 through 100, come before parentWindow, so it sits
        /// at offset 101. The gap count is the only thing tying it to the right native method.
        /// </summary>
        [DispId(1034)]
        IHTMLWindow2 parentWindow
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1034)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    #endregion

    #region IHTMLDocument4

    /// <summary>
    /// Only createRenderStyle can be called here; the ten gap slots cover every earlier member of
    /// the native interface.
    /// </summary>
    [ComImport()]
    [Guid("3050F69A-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLDocument4
    {
        // We planned to implement only one member from biglist, skip all members
        // before createRenderStyle.
        new void _VtblGap1_10();

        /// <summary>
        /// Sits at offset 10 after the dual header. The string argument goes in as a BSTR, and the
        /// render style comes back as an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1096)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLRenderStyle createRenderStyle([In][MarshalAs(UnmanagedType.BStr)] string v);
    }

    #endregion

    #region IHTMLDocumentEvents2

    /// <summary>
    /// Declared as a pure dispinterface, so the event source calls these members through
    /// IDispatch::Invoke by DispId. Declaration order and vtable position do not matter here, but
    /// each DispId must equal the one the source raises. A member whose DispId does not match is
    /// never invoked for that event.
    /// </summary>
    [ComImport()]
    [Guid("3050F613-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface HTMLDocumentEvents2
    {
        /// <summary>
        /// PreserveSig hands the declared return value back as is instead of treating it as an
        /// HRESULT. Members declared bool give the event source a return value; those declared void
        /// return nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418102)]
        bool onhelp([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        /// <summary>
        /// The event object arrives as an interface pointer, in the same way for every handler in
        /// this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-600)]
        bool onclick([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-601)]
        bool ondblclick([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-602)]
        void onkeydown([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-604)]
        void onkeyup([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-603)]
        bool onkeypress([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-605)]
        void onmousedown([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-606)]
        void onmousemove([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-607)]
        void onmouseup([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418103)]
        void onmouseout([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418104)]
        void onmouseover([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-609)]
        void onreadystatechange([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418108)]
        bool onbeforeupdate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418107)]
        void onafterupdate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418106)]
        bool onrowexit([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418105)]
        void onrowenter([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418101)]
        bool ondragstart([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418100)]
        bool onselectstart([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418099)]
        bool onerrorupdate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        /// <summary>
        /// From here on several members use positive DispIds. The sign of the id does not change
        /// how Invoke routes the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1023)]
        bool oncontextmenu([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1026)]
        bool onstop([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418080)]
        void onrowsdelete([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418079)]
        void onrowsinserted([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418078)]
        void oncellchange([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418093)]
        void onpropertychange([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418098)]
        void ondatasetchanged([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
       
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418097)]
        void ondataavailable([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-2147418096)]
        void ondatasetcomplete([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1027)]
        void onbeforeeditfocus([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1037)]
        void onselectionchange([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
       
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1036)]
        bool oncontrolselect([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1033)]
        bool onmousewheel([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1048)]
        void onfocusin([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1049)]
        void onfocusout([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1044)]
        void onactivate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1045)]
        void ondeactivate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1047)]
        bool onbeforeactivate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);
        
        /// <summary>
        /// DispIds only need to be unique within this dispinterface. The value 1034 is also used by
        /// parentWindow on IHTMLDocument2 without conflict, because each interface has its own
        /// dispatch id space.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1034)]
        bool onbeforedeactivate([In, MarshalAs(UnmanagedType.Interface)] IHTMLEventObj pEvtObj);

    }


    #endregion

    #region IHTMLChangeSink


    /// <summary>
    /// Derives only from IUnknown, so Notify takes the first slot after the three IUnknown methods
    /// and is reached by position, not by dispatch id.
    /// </summary>
    [ComImport()]
    [Guid("3050F64A-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IHTMLChangeSink
    {
        /// <summary>
        /// Takes no arguments and returns nothing beyond the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Notify();

    }
    #endregion

    #region IHTMLCurrentStyle

    /// <summary>
    /// Dual interface in which display and visibility are the only readable members, at offsets 35
    /// and 36 after the IDispatch slots.
    /// </summary>
    [ComImport()]
    [Guid("3050F3DB-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLCurrentStyle
    {
        // We planned to implement only one member from biglist, skip all members
        // before "display" (IHTMLCurrentStyle::_VtblGap1_35 )
        new void _VtblGap1_35();

        [DispId(-2147413041)]
        string display {
            // Returns the value as a string marshaled from a BSTR.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147413041)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Must stay directly after display, because its slot is found only by following the
        /// previous member.
        /// </summary>
        [DispId(-2147413032)]
        string visibility {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-2147413032)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }


    #endregion

    #region IDisplayPointer

    /// <summary>
    /// Reached by vtable position only. Counting from the slot after IUnknown: moveToPoint 0, gap
    /// 1, PositionMarkupPointer 2, gap 3, SetPointerGravity 4, gap 5 to 13, MoveToMarkupPointer 14,
    /// gap 15 and GetLineInfo 16, which is absolute vtable slot 19.
    /// </summary>
    [ComImport()]
    [Guid("3050F69E-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IDisplayPointer
    {
        /// <summary>
        /// The point and coordinate system are passed by value, with an optional context element.
        /// The hit-test flags go in unchanged as an unsigned value, and the result flags come back
        /// through the out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void moveToPoint([In] tagPOINT ptPoint, [In] _COORD_SYSTEM eCoordSystem, [In, MarshalAs(UnmanagedType.Interface)] IHTMLElement pElementContext, [In] System.UInt32 dwHitTestOptions, out System.UInt32 pdwHitTestResults);

        // Skip members before PositionMarkupPointer
        new void _VtblGap1_1();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PositionMarkupPointer([In, MarshalAs(UnmanagedType.Interface)] IMarkupPointer pMarkupPointer);

        // Skip members before SetPointerGravity
        new void _VtblGap2_1();

        /// <summary>
        /// The gravity enum value is passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPointerGravity([In] _POINTER_GRAVITY eGravity);

        /// <summary>
        /// Nine reserved slots, offsets 5 through 13.
        /// </summary>
        new void _VtblGap3_9();

        /// <summary>
        /// The second argument supplies a display pointer used as line context. Both arguments are
        /// marshaled as interface pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveToMarkupPointer([In, MarshalAs(UnmanagedType.Interface)] IMarkupPointer pPointer, [In, MarshalAs(UnmanagedType.Interface)] IDisplayPointer pDispLineContext);

        new void _VtblGap4_1();

        /// <summary>
        /// The line information object comes back through the out parameter, while the hidden
        /// HRESULT return turns failures into exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLineInfo(
            [MarshalAs(UnmanagedType.Interface)]out ILineInfo ppLineInfo);
    }

    #endregion

    #region IDisplayServices
    
    /// <summary>
    /// CreateDisplayPointer is at offset 0 and GetCaret at offset 3, with the two gap slots between
    /// them.
    /// </summary>
    [ComImport()]
    [Guid("3050F69D-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IDisplayServices
    {
        /// <summary>
        /// A new display pointer comes back through the out parameter, ready to be positioned with
        /// IDisplayPointer members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateDisplayPointer([MarshalAs(UnmanagedType.Interface)] out IDisplayPointer ppDispPointer);

        // Skip members before IDisplayServices.GetCaret
        new void _VtblGap1_2();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCaret([MarshalAs(UnmanagedType.Interface)] out IHTMLCaret ppCaret);
    }



    #endregion

    #region IHTMLBodyElement
    
    /// <summary>
    /// Dual interface whose 34 gap slots place createTextRange at offset 34 after the IDispatch
    /// header.
    /// </summary>
    [ComImport()]
    [Guid("3050F1D8-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLBodyElement
    {
        // Skip all members before createTextRange
        new void _VtblGap1_34();

        /// <summary>
        /// The text range comes back as an interface pointer. DispId 2013 matters only on
        /// late-bound calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2013)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLTxtRange createTextRange();
    }


    #endregion

    #region IHTMLCaret
    /// <summary>
    /// Offsets from the slot after IUnknown: gap 0 to 1, MoveMarkupPointerToCaret 2,
    /// MoveDisplayPointerToCaret 3, gap 4 to 8 and GetLocation 9.
    /// </summary>
    [ComImport()]
    [Guid("3050F604-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IHTMLCaret
    {
        // Skip all members before IHTMLCaret_MoveMarkupPointerToCaret
        new void _VtblGap1_2();

        /// <summary>
        /// The caller supplies an existing markup pointer, which this call moves rather than
        /// creates.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveMarkupPointerToCaret([In, MarshalAs(UnmanagedType.Interface)]
			IMarkupPointer pIMarkupPointer);

        /// <summary>
        /// Takes a display pointer in the same way, for example one made by
        /// IDisplayServices.CreateDisplayPointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveDisplayPointerToCaret([In, MarshalAs(UnmanagedType.Interface)]
			IDisplayPointer pDispPointer);

        /// <summary>
        /// Five reserved slots, offsets 4 through 8.
        /// </summary>
        new void _VtblGap2_5();

        /// <summary>
        /// The position comes back in pPoint. fTranslate is passed through as a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLocation(out tagPOINT pPoint, [In] int fTranslate);
    }

    #endregion

    #region IEnumUnknown

    /// <summary>
    /// Only the first method after IUnknown is declared. The enumerator's later slots have no
    /// members in this view, so nothing beyond RemoteNext can be called through it.
    /// </summary>
    [ComImport()]
    [Guid("00000100-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IEnumUnknown
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT, which default bool marshaling reads as a 4-byte
        /// value: zero becomes false and any nonzero code becomes true. rgelt is a single object,
        /// so the declaration has room for one element per call, and pceltFetched reports how many
        /// were written.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool RemoteNext([In] uint celt, [MarshalAs(UnmanagedType.IUnknown)] out object rgelt, out uint pceltFetched);

    }
    #endregion

    #endregion
}
