// The MSHTML and OLE interop declarations of the editor (namespace C1.Win.NormeRel.Internal.HTML), written from
// their callers in 081_C1Win/319_C1Win: the platform's public COM interfaces of the HTML document object model (the
// Windows SDK's mshtml.idl, ocidl.idl, docobj.idl, mshtmhst.idl), with the members the editor calls or implements.
// The automation interfaces (IHTMLElement, IHTMLDocument2, IHTMLTxtRange, ...) are declared dispatch-only, so the
// runtime binds each member by its name through IDispatch and the member order does not matter; the IUnknown-based
// interfaces (markup services and pointers, edit designers, host and OLE site interfaces, painters, behaviors) keep
// the SDK's vtable order. Only Windows' web browser engine hands out such objects: Mono's WebBrowser has no engine,
// so on this platform no document object model exists and the design view does not run.
using System;
using System.Runtime.InteropServices;
using IMoniker = System.Runtime.InteropServices.ComTypes.IMoniker;
using IBindCtx = System.Runtime.InteropServices.ComTypes.IBindCtx;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace C1.Win.NormeRel.Internal.HTML
{
    // ---- automation (dispatch) interfaces: members bound by name; a member named otherwise than the DOM's
    // ---- carries the DOM member's dispatch id

    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
        object getAttribute(string strAttributeName, int lFlags);
        bool removeAttribute(string strAttributeName, int lFlags);
        string className { get; set; }
        string id { get; set; }
        string tagName { get; }
        IHTMLElement parentElement { get; }
        IHTMLStyle style { get; }
        object document { get; }
        void scrollIntoView(object varargStart);
        bool contains(IHTMLElement pChild);
        int sourceIndex { get; }
        int offsetLeft { get; }
        int offsetTop { get; }
        int offsetWidth { get; }
        int offsetHeight { get; }
        IHTMLElement offsetParent { get; }
        string innerHTML { get; set; }
        string innerText { get; set; }
        string outerHTML { get; set; }
        void insertAdjacentHTML(string where, string html);
        void insertAdjacentText(string where, string text);
        object children { get; }
        object all { get; }
    }

    [ComImport, Guid("3050F434-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement2
    {
        IHTMLCurrentStyle currentStyle { get; }
        IHTMLRectCollection getClientRects();
        void focus();
        int addBehavior(string bstrUrl, ref object pvarFactory);
        bool removeBehavior(int cookie);
        object createControlRange();
        IHTMLElementCollection getElementsByTagName(string v);
    }

    [ComImport, Guid("3050F25E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyle
    {
        string cssText { get; set; }
        object width { get; set; }
        object height { get; set; }
        object marginLeft { get; set; }
        object marginRight { get; set; }
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
        object getAttribute(string strAttributeName, int lFlags);
        bool removeAttribute(string strAttributeName, int lFlags);
    }

    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument2
    {
        IHTMLElementCollection all { get; }
        IHTMLElement body { get; }
        IHTMLSelectionObject selection { get; }
        string readyState { get; }
        string url { get; set; }
        object styleSheets { get; }
        bool execCommand(string cmdID, bool showUI, object value);
        bool queryCommandEnabled(string cmdID);
        IHTMLElement createElement(string eTag);
        IHTMLElement elementFromPoint(int x, int y);
    }

    [ComImport, Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument3
    {
        IHTMLElement documentElement { get; }
        IHTMLElement getElementById(string v);
        IHTMLElementCollection getElementsByTagName(string v);
    }

    [ComImport, Guid("3050F69A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument4
    {
        IHTMLRenderStyle createRenderStyle(IntPtr v);
    }

    [ComImport, Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTxtRange
    {
        string htmlText { get; }
        string text { get; set; }
        IHTMLElement parentElement();
        IHTMLTxtRange duplicate();
        bool inRange(IHTMLTxtRange range);
        void scrollIntoView(bool fStart);
        void collapse(bool Start);
        int move(string unit, int Count);
        int moveStart(string unit, int Count);
        int moveEnd(string unit, int Count);
        void select();
        void pasteHTML(string html);
        void moveToElementText(IHTMLElement element);
        void setEndPoint(string how, IHTMLTxtRange SourceRange);
        int compareEndPoints(string how, IHTMLTxtRange SourceRange);
        bool findText(string String, int Count, int Flags);
        void moveToPoint(int x, int y);
    }

    [ComImport, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLEventObj
    {
        IHTMLElement SrcElement { get; }
        bool AltKey { get; }
        bool CtrlKey { get; }
        bool ShiftKey { get; }
        bool CancelBubble { get; set; }
        IHTMLElement FromElement { get; }
        IHTMLElement ToElement { get; }
        int keyCode { get; set; }
        int Button { get; }
        [DispId(1013)] string EventType { get; }
        int X { get; }
        int Y { get; }
        int ClientX { get; }
        int ClientY { get; }
        int OffsetX { get; }
        int OffsetY { get; }
        int ScreenX { get; }
        int ScreenY { get; }
    }

    [ComImport, Guid("3050F48B-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLEventObj2
    {
        string propertyName { get; set; }
    }

    [ComImport, Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLSelectionObject
    {
        object CreateRange();
        void Empty();
        [DispId(1004)] string EventType { get; }
        object createRange();
    }

    [ComImport, Guid("3050F7EC-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLSelectionObject2
    {
        object createRangeCollection();
    }

    [ComImport, Guid("3050F7ED-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTxtRangeCollection
    {
        int length { get; }
        object item(ref object pvarIndex);
        [DispId(-4)] System.Collections.IEnumerator GetEnumerator();
    }

    [ComImport, Guid("3050F5DA-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDOMNode
    {
        int nodeType { get; }
        IHTMLDOMNode parentNode { get; }
        IHTMLDOMChildrenCollection childNodes { get; }
        IHTMLAttributeCollection attributes { get; }
        IHTMLDOMNode insertBefore(IHTMLDOMNode newChild, object refChild);
        IHTMLDOMNode removeChild(IHTMLDOMNode oldChild);
        IHTMLDOMNode removeNode(bool fDeep);
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
        object nodeValue { get; set; }
        IHTMLDOMNode firstChild { get; }
        IHTMLDOMNode previousSibling { get; }
        IHTMLDOMNode nextSibling { get; }
    }

    [ComImport, Guid("3050F5AB-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDOMChildrenCollection
    {
        int length { get; }
        [DispId(-4)] System.Collections.IEnumerator GetEnumerator();
        object item(int index);
    }

    [ComImport, Guid("3050F4C3-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLAttributeCollection
    {
        int length { get; }
        object item(object name);
    }

    [ComImport, Guid("3050F4B0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDOMAttribute
    {
        string nodeName { get; }
        object nodeValue { get; set; }
        bool specified { get; }
    }

    [ComImport, Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElementCollection
    {
        int length { get; set; }
        [DispId(-4)] System.Collections.IEnumerator GetEnumerator();
        object item(object name, object index);
    }

    [ComImport, Guid("3050F1D8-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLBodyElement
    {
        bool noWrap { get; set; }
        IHTMLTxtRange createTextRange();
    }

    [ComImport, Guid("3050F4E9-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLControlElement
    {
        int tabIndex { get; set; }
    }

    [ComImport, Guid("3050F29C-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLControlRange
    {
        void select();
        void add(IHTMLControlElement item);
        void remove(int index);
        IHTMLElement item(int index);
        void scrollIntoView(object varargStart);
        int length { get; }
        void Select();
        void Add(IHTMLControlElement item);
        IHTMLElement Item(int index);
        void ScrollIntoView(object varargStart);
        int Length { get; }
    }

    [ComImport, Guid("3050F21E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTable
    {
        object border { get; set; }
        IHTMLTableCaption caption { get; }
        IHTMLElementCollection rows { get; }
    }

    [ComImport, Guid("3050F2EB-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTableCaption
    {
        string align { get; set; }
    }

    [ComImport, Guid("3050F23C-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTableRow
    {
        int rowIndex { get; }
        int sectionRowIndex { get; }
        IHTMLElementCollection cells { get; }
    }

    [ComImport, Guid("3050F23D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTableCell
    {
        int rowSpan { get; set; }
        int colSpan { get; set; }
        int cellIndex { get; }
    }

    [ComImport, Guid("3050F240-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLImgElement
    {
        string src { get; set; }
        int width { get; set; }
        int height { get; set; }
    }

    [ComImport, Guid("3050F5D2-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLInputElement
    {
        string type { get; set; }
        string value { get; set; }
    }

    [ComImport, Guid("3050F28B-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLScriptElement
    {
        string src { get; set; }
        string text { get; set; }
    }

    [ComImport, Guid("3050F322-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLTitleElement
    {
        string text { get; set; }
    }

    [ComImport, Guid("3050F2E3-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyleSheet
    {
        string id { get; }
        string cssText { get; set; }
        IHTMLStyleSheetRulesCollection rules { get; }
    }

    [ComImport, Guid("3050F37E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyleSheetsCollection
    {
        int length { get; }
        object item(ref object pvarIndex);
        [DispId(-4)] System.Collections.IEnumerator GetEnumerator();
    }

    [ComImport, Guid("3050F357-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyleSheetRule
    {
        string selectorText { get; set; }
        IHTMLRuleStyle style { get; }
    }

    [ComImport, Guid("3050F2E5-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyleSheetRulesCollection
    {
        int length { get; }
        IHTMLStyleSheetRule item(object index);
    }

    [ComImport, Guid("3050F3CF-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLRuleStyle
    {
        object marginLeft { get; set; }
        object marginRight { get; set; }
        string cssText { get; set; }
    }

    [ComImport, Guid("3050F3DB-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLCurrentStyle
    {
        object color { get; }
        object backgroundColor { get; }
        string fontFamily { get; }
        string fontStyle { get; }
        object fontWeight { get; }
        object fontSize { get; }
        string textAlign { get; }
        string textDecoration { get; }
    }

    [ComImport, Guid("3050F4A3-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLRect
    {
        int left { get; set; }
        int top { get; set; }
        int right { get; set; }
        int bottom { get; set; }
    }

    [ComImport, Guid("3050F4A4-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLRectCollection
    {
        int length { get; }
        [DispId(-4)] System.Collections.IEnumerator GetEnumerator();
        object item(ref object pvarIndex);
    }

    [ComImport, Guid("3050F6AE-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLRenderStyle
    {
        string textBackgroundColor { get; set; }
        string textColor { get; set; }
        string textDecoration { get; set; }
        string textDecorationColor { get; set; }
        string textUnderlineStyle { get; set; }
        string defaultTextSelection { get; set; }
        int renderingPriority { get; set; }
    }

    // ---- IUnknown-based interfaces, in the vtable order of the SDK; a slot the editor does not call keeps its
    // ---- place under a placeholder name

    [ComImport, Guid("3050F4A0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMarkupServices
    {
        [PreserveSig] int CreateMarkupPointer(out IMarkupPointer ppPointer);
        void _CreateMarkupContainer();
        void _CreateElement();
        void _CloneElement();
        void _InsertElement();
        void _RemoveElement();
        void _Remove();
        void _Copy();
        void _Move();
        void _InsertText();
        void _ParseString();
        void _ParseGlobal();
        void _IsScopedElement();
        void _GetElementTagId();
        void _GetTagIDForName();
        void _GetNameForTagID();
        [PreserveSig] int MovePointersToRange(IHTMLTxtRange pIRange, IMarkupPointer pPointerStart, IMarkupPointer pPointerFinish);
        [PreserveSig] int MoveRangeToPointers(IMarkupPointer pPointerStart, IMarkupPointer pPointerFinish, IHTMLTxtRange pIRange);
    }

    [ComImport, Guid("3050F49F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMarkupPointer
    {
        [PreserveSig] int OwningDoc(out IHTMLDocument2 ppDoc);
        [PreserveSig] int Gravity(out _POINTER_GRAVITY pGravity);
        [PreserveSig] int SetGravity(_POINTER_GRAVITY Gravity);
        [PreserveSig] int Cling(out bool pfCling);
        [PreserveSig] int SetCling(bool fCLing);
        [PreserveSig] int Unposition();
        [PreserveSig] int IsPositioned(out bool pfPositioned);
        [PreserveSig] int GetContainer(out IMarkupContainer ppContainer);
        [PreserveSig] int MoveAdjacentToElement(IHTMLElement pElement, _ELEMENT_ADJACENCY eAdj);
        [PreserveSig] int MoveToPointer(IMarkupPointer pPointer);
        [PreserveSig] int MoveToContainer(IMarkupContainer pContainer, bool fAtStart);
        [PreserveSig] int Left(bool fMove, out MARKUP_CONTEXT_TYPE pContext, out IHTMLElement ppElement, ref int pcch, [MarshalAs(UnmanagedType.LPWStr)] out string pchText);
        [PreserveSig] int Right(bool fMove, out MARKUP_CONTEXT_TYPE pContext, out IHTMLElement ppElement, ref int pcch, [MarshalAs(UnmanagedType.LPWStr)] out string pchText);
        [PreserveSig] int CurrentScope(out IHTMLElement ppElemCurrent);
        [PreserveSig] int IsLeftOf(IMarkupPointer pPointerThat, out bool pfResult);
        [PreserveSig] int IsLeftOfOrEqualTo(IMarkupPointer pPointerThat, out bool pfResult);
        [PreserveSig] int IsRightOf(IMarkupPointer pPointerThat, out bool pfResult);
        [PreserveSig] int IsRightOfOrEqualTo(IMarkupPointer pPointerThat, out bool pfResult);
        [PreserveSig] int IsEqualTo(IMarkupPointer pPointerThat, out bool pfAreEqual);
        [PreserveSig] int MoveUnit(int muAction);
    }

    [ComImport, Guid("3050F5F9-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMarkupContainer
    {
        [PreserveSig] int OwningDoc(out IHTMLDocument2 ppDoc);
    }

    [ComImport, Guid("3050F648-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMarkupContainer2 : IMarkupContainer
    {
        [PreserveSig] new int OwningDoc(out IHTMLDocument2 ppDoc);
        void _CreateChangeLog();
        [PreserveSig] int RegisterForDirtyRange(IHTMLChangeSink pChangeSink, out uint pdwCookie);
        [PreserveSig] int UnRegisterForDirtyRange(uint dwCookie);
        [PreserveSig] int GetAndClearDirtyRange(uint dwCookie, IMarkupPointer pIPointerBegin, IMarkupPointer pIPointerEnd);
    }

    [ComImport, Guid("3050F64A-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLChangeSink
    {
        void Notify();
    }

    [ComImport, Guid("3050F662-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLEditDesigner
    {
        [PreserveSig] int PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj);
        [PreserveSig] int PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj);
        [PreserveSig] int TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj);
        [PreserveSig] int PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj);
    }

    [ComImport, Guid("3050F663-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLEditServices
    {
        [PreserveSig] int AddDesigner(IHTMLEditDesigner pIDesigner);
        [PreserveSig] int RemoveDesigner(IHTMLEditDesigner pIDesigner);
        [PreserveSig] int GetSelectionServices(IMarkupContainer pIContainer, out ISelectionServices ppSelSvc);
    }

    [ComImport, Guid("3050F6A0-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLEditHost
    {
        [PreserveSig] int SnapRect(IHTMLElement pIElement, ref tagRECT prcNew, int eHandle);
    }

    [ComImport, Guid("3050F684-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISelectionServices
    {
        void _SetSelectionType();
        void _GetMarkupContainer();
        [PreserveSig] int AddSegment(IMarkupPointer pIStart, IMarkupPointer pIEnd, out ISegment ppISegmentAdded);
        void _AddElementSegment();
        [PreserveSig] int RemoveSegment(ISegment pISegment);
    }

    [ComImport, Guid("3050F683-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISegment
    {
        [PreserveSig] int GetPointers(IMarkupPointer pIStart, IMarkupPointer pIEnd);
    }

    [ComImport, Guid("3050F605-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISegmentList
    {
        [PreserveSig] int CreateIterator(out ISegmentListIterator ppIIter);
    }

    [ComImport, Guid("3050F692-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISegmentListIterator
    {
        [PreserveSig] int Current(out ISegment ppISegment);
        [PreserveSig] int First();
        [PreserveSig] int IsDone();
        [PreserveSig] int Advance();
    }

    [ComImport, Guid("3050F606-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHighlightRenderingServices
    {
        [PreserveSig] int AddSegment(IDisplayPointer pDispPointerStart, IDisplayPointer pDispPointerEnd, IHTMLRenderStyle pIRenderStyle, out IHighlightSegment ppISegment);
        void _MoveSegmentToPointers();
        [PreserveSig] int RemoveSegment(IHighlightSegment pISegment);
    }

    [ComImport, Guid("3050F690-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHighlightSegment : ISegment
    {
        [PreserveSig] new int GetPointers(IMarkupPointer pIStart, IMarkupPointer pIEnd);
    }

    [ComImport, Guid("3050F69D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDisplayServices
    {
        [PreserveSig] int CreateDisplayPointer(out IDisplayPointer ppDispPointer);
        [PreserveSig] int TransformRect(ref tagRECT pRect, uint eSource, uint eDestination, IHTMLElement pIElement);
        [PreserveSig] int TransformPoint(out tagPOINT pPoint, uint eSource, uint eDestination, IHTMLElement pIElement);
        [PreserveSig] int GetCaret(out IHTMLCaret ppCaret);
    }

    [ComImport, Guid("3050F69E-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDisplayPointer
    {
        [PreserveSig] int MoveToPoint(tagPOINT ptPoint, int eCoordSystem, IHTMLElement pElementContext, uint dwHitTestOptions, out uint pdwHitTestResults);
        void _MoveUnit();
        [PreserveSig] int PositionMarkupPointer(IMarkupPointer pMarkupPointer);
        void _MoveToPointer();
        void _SetPointerGravity();
        void _GetPointerGravity();
        void _SetDisplayGravity();
        void _GetDisplayGravity();
        [PreserveSig] int IsPositioned(out bool pfPositioned);
        void _Unposition();
        void _IsEqualTo();
        void _IsLeftOf();
        void _IsRightOf();
        void _IsAtBOL();
        [PreserveSig] int MoveToMarkupPointer(IMarkupPointer pPointer, IDisplayPointer pDispLineContext);
        void _ScrollIntoView();
        [PreserveSig] int GetLineInfo(out ILineInfo ppLineInfo);
        [PreserveSig] int GetFlowElement(out IHTMLElement ppLayoutElement);
    }

    [ComImport, Guid("3050F7E2-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILineInfo
    {
        int x { get; }
        int baseLine { get; }
        int textDescent { get; }
        int textHeight { get; }
    }

    [ComImport, Guid("3050F604-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLCaret
    {
        [PreserveSig] int MoveCaretToPointer(IDisplayPointer pDispPointer, bool fScrollIntoView, int eDir);
        [PreserveSig] int MoveCaretToPointerEx(IDisplayPointer pDispPointer, bool fVisible, bool fScrollIntoView, int eDir);
        [PreserveSig] int MoveMarkupPointerToCaret(IMarkupPointer pIMarkupPointer);
        void _MoveDisplayPointerToCaret();
        [PreserveSig] int IsVisible(out bool pIsVisible);
        [PreserveSig] int Show(bool fScrollIntoView);
        [PreserveSig] int Hide();
        void _InsertText();
        void _ScrollIntoView();
        void _GetLocation();
        [PreserveSig] int GetCaretDirection(out int peDir);
    }

    [ComImport, Guid("3050F6A6-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLPainter
    {
        void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, int leftUpdate, int topUpdate, int rightUpdate, int bottomUpdate, int lDrawFlags, IntPtr hdc, IntPtr pvDrawObject);
        void OnResize(int cx, int cy);
        void GetPainterInfo([In, Out] HTML_PAINTER_INFO pInfo);
        bool HitTestPoint(int ptx, int pty, [Out] int[] pbHit, [Out] int[] plPartID);
    }

    [ComImport, Guid("3050F6A7-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHTMLPaintSite
    {
        [PreserveSig] int InvalidatePainterInfo();
    }

    [ComImport, Guid("3050F425-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IElementBehavior
    {
        void Init(IElementBehaviorSite pBehaviorSite);
        void Notify(int dwEvent, IntPtr pVar);
        void Detach();
    }

    [ComImport, Guid("3050F427-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IElementBehaviorSite
    {
        [PreserveSig] int GetElement(out IHTMLElement ppElement);
        [PreserveSig] int RegisterNotification(int lEvent);
    }

    [ComImport, Guid("3050F429-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IElementBehaviorFactory
    {
        IElementBehavior FindBehavior([MarshalAs(UnmanagedType.BStr)] string bstrBehavior, [MarshalAs(UnmanagedType.BStr)] string bstrBehaviorUrl, IElementBehaviorSite pSite);
    }

    [ComImport, Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDocHostUIHandler
    {
        [PreserveSig] int ShowContextMenu(uint dwID, ref tagPOINT pt, [MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved, [MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);
        [PreserveSig] int GetHostInfo(ref DOCHOSTUIINFO info);
        [PreserveSig] int ShowUI(int dwID, IOleInPlaceActiveObject activeObject, IOleCommandTarget commandTarget, IOleInPlaceFrame frame, IOleInPlaceUIWindow doc);
        [PreserveSig] int HideUI();
        [PreserveSig] int UpdateUI();
        [PreserveSig] int EnableModeless(bool fEnable);
        [PreserveSig] int OnDocWindowActivate(bool fActivate);
        [PreserveSig] int OnFrameWindowActivate(bool fActivate);
        [PreserveSig] int ResizeBorder(ref tagRECT rect, IOleInPlaceUIWindow doc, bool fFrameWindow);
        [PreserveSig] int TranslateAccelerator(ref tagMSG msg, ref Guid group, uint nCmdID);
        [PreserveSig] int GetOptionKeyPath([MarshalAs(UnmanagedType.LPWStr)] out string pbstrKey, uint dw);
        [PreserveSig] int GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget);
        [PreserveSig] int GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch);
        [PreserveSig] int TranslateUrl(uint dwTranslate, [MarshalAs(UnmanagedType.LPWStr)] string strURLIn, [MarshalAs(UnmanagedType.LPWStr)] out string pstrURLOut);
        [PreserveSig] int FilterDataObject(IDataObject pDO, out IDataObject ppDORet);
    }

    [ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleClientSite
    {
        [PreserveSig] int SaveObject();
        [PreserveSig] int GetMoniker(uint dwAssign, uint dwWhichMoniker, out IMoniker ppmk);
        [PreserveSig] int GetContainer(out IOleContainer ppContainer);
        [PreserveSig] int ShowObject();
        [PreserveSig] int OnShowWindow(bool fShow);
        [PreserveSig] int RequestNewObjectLayout();
    }

    [ComImport, Guid("0000011B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleContainer
    {
    }

    [ComImport, Guid("00000112-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleObject
    {
        [PreserveSig] int SetClientSite(IOleClientSite pClientSite);
        void _GetClientSite();
        void _SetHostNames();
        void _Close();
        void _SetMoniker();
        void _GetMoniker();
        void _InitFromData();
        void _GetClipboardData();
        void _DoVerb();
        void _EnumVerbs();
        void _Update();
        void _IsUpToDate();
        void _GetUserClassID();
        void _GetUserType();
        void _SetExtent();
        void _GetExtent();
        void _Advise();
        [PreserveSig] int Unadvise(uint dwConnection);
    }

    [ComImport, Guid("00000117-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceActiveObject
    {
    }

    [ComImport, Guid("00000115-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceUIWindow
    {
    }

    [ComImport, Guid("00000116-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceFrame
    {
    }

    [ComImport, Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
        void _QueryStatus();
        [PreserveSig] int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, ref object pvaIn, ref object pvaOut);
    }

    [ComImport, Guid("00000122-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDropTarget
    {
        [PreserveSig] int DragEnter(IDataObject pDataObj, uint grfKeyState, tagPOINT pt, ref uint pdwEffect);
        [PreserveSig] int DragOver(uint grfKeyState, tagPOINT pt, ref uint pdwEffect);
        [PreserveSig] int DragLeave();
        [PreserveSig] int Drop(IDataObject pDataObj, uint grfKeyState, tagPOINT pt, ref uint pdwEffect);
    }

    [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceProvider
    {
        [PreserveSig] int QueryService(ref Guid sid, ref Guid iid, out IntPtr service);
    }

    [ComImport, Guid("0000010C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersist
    {
        void GetClassID(out Guid pClassID);
    }

    [ComImport, Guid("79EAC9C9-BAF9-11CE-8C82-00AA004BA90B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersistMoniker
    {
        void GetClassID(out Guid pClassID);
        [PreserveSig] int IsDirty();
        [PreserveSig] int Load(int fFullyAvailable, IMoniker pimkName, IBindCtx pibc, uint grfMode);
    }
}
