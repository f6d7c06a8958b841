// The MSHTML and Windows definitions the editor names in C1.Win.NormeRel.Internal.HTML beside its interop interfaces,
// written from their callers in 081_C1Win: the platform's public structures, enumerations, command and dispatch ids
// and interface ids (the Windows SDK's mshtml.idl, mshtmcid.h, mshtmdid.h, olectl.h, docobj.idl), the four element
// event sinks the event receiver implements, the Win32 and URL moniker functions it calls, and the HTML moniker the
// browser loads a string through. Only Windows' web browser engine calls through them.
using System;
using System.Runtime.InteropServices;
using IMoniker = System.Runtime.InteropServices.ComTypes.IMoniker;
using IBindCtx = System.Runtime.InteropServices.ComTypes.IBindCtx;

namespace C1.Win.NormeRel.Internal.HTML
{
    [StructLayout(LayoutKind.Sequential)]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public int Left { get { return left; } set { left = value; } }
        public int Top { get { return top; } set { top = value; } }
        public int Right { get { return right; } set { right = value; } }
        public int Bottom { get { return bottom; } set { bottom = value; } }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DOCHOSTUIINFO
    {
        public uint cbSize;
        public uint dwFlags;
        public uint dwDoubleClick;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pchHostCss;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pchHostNS;
    }

    public enum ELEMENT_ADJACENCY
    {
        ELEM_ADJ_BeforeBegin = 0,
        ELEM_ADJ_AfterBegin = 1,
        ELEM_ADJ_BeforeEnd = 2,
        ELEM_ADJ_AfterEnd = 3,
        ELEMENT_ADJACENCY_Max = 0x7FFFFFFF
    }

    public enum PointerAdjacency
    {
        POINTER_ADJACENCY_BeforeBegin = 0,
        POINTER_ADJACENCY_AfterBegin = 1,
        POINTER_ADJACENCY_BeforeEnd = 2,
        POINTER_ADJACENCY_AfterEnd = 3
    }

    public enum MARKUP_MOVEUNIT
    {
        MOVEUNIT_PREVCHAR = 0,
        MOVEUNIT_NEXTCHAR = 1,
        MOVEUNIT_PREVCLUSTERBEGIN = 2,
        MOVEUNIT_NEXTCLUSTERBEGIN = 3,
        MOVEUNIT_PREVCLUSTEREND = 4,
        MOVEUNIT_NEXTCLUSTEREND = 5,
        MOVEUNIT_PREVWORDBEGIN = 6,
        MOVEUNIT_NEXTWORDBEGIN = 7,
        MOVEUNIT_PREVWORDEND = 8,
        MOVEUNIT_NEXTWORDEND = 9,
        MOVEUNIT_PREVPROOFWORD = 10,
        MOVEUNIT_NEXTPROOFWORD = 11,
        MOVEUNIT_NEXTURLBEGIN = 12,
        MOVEUNIT_PREVURLBEGIN = 13,
        MOVEUNIT_NEXTURLEND = 14,
        MOVEUNIT_PREVURLEND = 15,
        MOVEUNIT_PREVSENTENCE = 16,
        MOVEUNIT_NEXTSENTENCE = 17,
        MOVEUNIT_PREVBLOCK = 18,
        MOVEUNIT_NEXTBLOCK = 19
    }

    public enum Display_Point
    {
        COORD_SYSTEM_GLOBAL = 0,
        COORD_SYSTEM_PARENT = 1,
        COORD_SYSTEM_CONTAINER = 2,
        COORD_SYSTEM_CONTENT = 3,
        COORD_SYSTEM_FRAME = 4,
        COORD_SYSTEM_CLIENT = 5
    }

    public enum DISPID
    {
        DISPID_AMBIENT_USERMODE = -709,
        DISPID_AMBIENT_DLCONTROL = -5512,
        DISPID_HTMLELEMENTEVENTS2_ONMOUSEDOWN = -605,
        DISPID_HTMLELEMENTEVENTS2_ONMOUSEMOVE = -606,
        DISPID_HTMLELEMENTEVENTS2_ONMOUSEUP = -607
    }

    /// <summary>The dispatch ids of the key and mouse events an edit designer is handed.</summary>
    internal static class DispId_Const
    {
        public const int KeyDown = -602;
        public const int KeyPress = -603;
        public const int KeyUp = -604;
        public const int MouseDown = -605;
        public const int MouseMove = -606;
        public const int MouseUp = -607;
    }

    public enum MSHTML_COMMAND_IDS
    {
        IDM_COPY = 15,
        IDM_PASTE = 26,
        IDM_PRINT = 27,
        IDM_SELECTALL = 31,
        IDM_PRINTPREVIEW = 2003,
        IDM_PAGESETUP = 2004,
        IDM_EMPTYGLYPHTABLE = 2394,
        IDM_ADDTOGLYPHTABLE = 2395,
        IDM_LIVERESIZE = 2398,
        IDM_AUTOURLDETECT_MODE = 2400,
        IDM_DISABLE_EDITFOCUS_UI = 2404,
        IDM_OVERRIDE_CURSOR = 2420
    }

    /// <summary>The interface and service ids the browser and its event receiver ask for.</summary>
    internal static class Iid_Clsids
    {
        private const string Suffix = "-98B5-11CF-BB82-00AA00BDCE0B";
        public static Guid IID_IHTMLEditHost = new Guid("3050F6A0" + Suffix);
        public static Guid SID_SHTMLEditHost = new Guid("3050F6A0" + Suffix);
        public static Guid DIID_HTMLElementEvents2 = new Guid("3050F60F" + Suffix);
        public static Guid DIID_HTMLAnchorEvents2 = new Guid("3050F610" + Suffix);
        public static Guid DIID_HTMLAreaEvents2 = new Guid("3050F611" + Suffix);
        public static Guid DIID_HTMLControlElementEvents2 = new Guid("3050F612" + Suffix);
        public static Guid DIID_HTMLFormElementEvents2 = new Guid("3050F614" + Suffix);
        public static Guid DIID_HTMLImgEvents2 = new Guid("3050F616" + Suffix);
        public static Guid DIID_HTMLButtonElementEvents2 = new Guid("3050F617" + Suffix);
        public static Guid DIID_HTMLInputTextElementEvents2 = new Guid("3050F618" + Suffix);
        public static Guid DIID_HTMLInputFileElementEvents2 = new Guid("3050F61A" + Suffix);
        public static Guid DIID_HTMLInputImageEvents2 = new Guid("3050F61B" + Suffix);
        public static Guid DIID_HTMLLabelEvents2 = new Guid("3050F61C" + Suffix);
        public static Guid DIID_HTMLLinkElementEvents2 = new Guid("3050F61D" + Suffix);
        public static Guid DIID_HTMLMapEvents2 = new Guid("3050F61E" + Suffix);
        public static Guid DIID_HTMLMarqueeElementEvents2 = new Guid("3050F61F" + Suffix);
        public static Guid DIID_HTMLScriptEvents2 = new Guid("3050F621" + Suffix);
        public static Guid DIID_HTMLSelectElementEvents2 = new Guid("3050F622" + Suffix);
        public static Guid DIID_HTMLTableEvents2 = new Guid("3050F623" + Suffix);
        public static Guid DIID_HTMLTextContainerEvents2 = new Guid("3050F624" + Suffix);
        public static Guid DIID_HTMLFrameSiteEvents2 = new Guid("3050F7FF" + Suffix);
        public static Guid DIID_HTMLStyleElementEvents2 = new Guid("3050F615" + Suffix);
    }

    /// <summary>The Win32 and URL moniker functions the browser base calls.</summary>
    internal static class WinApis
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

        [DllImport("user32.dll")]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(uint reserved, out IBindCtx ppbc);
    }

    [ComImport, Guid("3050F610" + "-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface HTMLAnchorEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange(IHTMLEventObj pEvtObj);
    }

    [ComImport, Guid("3050F611" + "-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface HTMLAreaEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange(IHTMLEventObj pEvtObj);
    }

    [ComImport, Guid("3050F612" + "-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface HTMLControlElementEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange(IHTMLEventObj pEvtObj);
    }

    [ComImport, Guid("3050F617" + "-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
     TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface HTMLButtonElementEvents2
    {
        [DispId((int)HTMLEventDispIds.ID_ONPROPERTYCHANGE)]
        void onpropertychange(IHTMLEventObj pEvtObj);
    }
}

namespace C1.Win.NormeRel.Internal.HTML
{
    /// <summary>A rectangle by its edges (the SDK's RECT).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>What a rendering behaviour's painter tells MSHTML about itself (the SDK's HTML_PAINTER_INFO).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class HTML_PAINTER_INFO
    {
        public int lFlags;
        public int lZOrder;
        public Guid iidDrawObject;
        public RECT rcBounds;
    }
}

namespace C1.Win.NormeRel.Internal.HTML
{
    /// <summary>The sides of an element a markup pointer moves to (the SDK's _ELEMENT_ADJACENCY).</summary>
    public enum _ELEMENT_ADJACENCY
    {
        ELEM_ADJ_BeforeBegin = 0,
        ELEM_ADJ_AfterBegin = 1,
        ELEM_ADJ_BeforeEnd = 2,
        ELEM_ADJ_AfterEnd = 3,
        ELEMENT_ADJACENCY_Max = 0x7FFFFFFF
    }

    /// <summary>The sides of an element under the names the comment support uses.</summary>
    public enum Elem_Adjacency
    {
        BEFOREBEGIN = 0,
        AFTERBEGIN = 1,
        BEFOREEND = 2,
        AFTEREND = 3
    }

    public enum _POINTER_GRAVITY
    {
        POINTER_GRAVITY_Left = 0,
        POINTER_GRAVITY_Right = 1,
        POINTER_GRAVITY_Max = 0x7FFFFFFF
    }

    /// <summary>What a markup pointer passes over when it moves left or right.</summary>
    public enum MARKUP_CONTEXT_TYPE
    {
        CONTEXT_TYPE_None = 0,
        CONTEXT_TYPE_Text = 1,
        CONTEXT_TYPE_EnterScope = 2,
        CONTEXT_TYPE_ExitScope = 3,
        CONTEXT_TYPE_NoScope = 4,
        MARKUP_CONTEXT_TYPE_Max = 0x7FFFFFFF
    }

    public enum FINDTEXT
    {
        FINDTEXT_BACKWARDS = 0x00000001,
        FINDTEXT_WHOLEWORD = 0x00000002,
        FINDTEXT_MATCHCASE = 0x00000004
    }

    /// <summary>The mouse buttons of an event object's button property.</summary>
    public enum BUTTON_FLAGS
    {
        NOBUTTON = 0,
        LEFTBUTTON = 1,
        RIGHTBUTTON = 2,
        MIDDLEBUTTON = 4
    }

    /// <summary>What an edit designer's PreHandleEvent returns: S_OK when it handled the event, S_FALSE to let MSHTML.</summary>
    public enum HTMLEditDesignerWillHandleEvent
    {
        HandleInSelf = 0,
        HandleInDefaultProcessing = 1
    }

    /// <summary>The DOM node types the synchronizer tells apart.</summary>
    internal static class NODE_TYPES
    {
        public const int ELEMENT = 1;
        public const int TEXT = 3;
    }

    /// <summary>The HRESULTs the behaviours return.</summary>
    internal static class Result
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
    }

    /// <summary>The dispatch ids of the mouse events an edit designer is handed.</summary>
    internal static class DispatchConstants
    {
        public const int ONMOUSEDOWN = -605;
        public const int ONMOUSEMOVE = -606;
        public const int ONMOUSEUP = -607;
    }

    /// <summary>The window messages the hot key interceptors post.</summary>
    internal static class MessageId
    {
        public const int WM_KEYDOWN = 0x0100;
    }

    /// <summary>The tag names the behaviours compare with.</summary>
    internal static class HTMLTags
    {
        public const string HTML_TAG_A = "a";
        public const string HTML_TAG_DEL = "del";
        public const string HTML_TAG_IMG = "img";
        public const string HTML_TAG_INS = "ins";
        public const string HTML_TAG_OBJECT = "object";
    }

    /// <summary>What the table behaviours' event handler returns: go on with MSHTML's handling or stop it.</summary>
    public enum ReturnValue
    {
        ActionCancel = 0,
        ActionContinue = 1
    }

    /// <summary>A markup pointer moved beside an element by the other adjacency names the editor's files use.</summary>
    internal static class MarkupPointerExtensions
    {
        public static int MoveAdjacentToElement(this IMarkupPointer pointer, IHTMLElement element, int adjacency)
        {
            return pointer.MoveAdjacentToElement(element, (_ELEMENT_ADJACENCY)adjacency);
        }

        public static int MoveAdjacentToElement(this IMarkupPointer pointer, IHTMLElement element, uint adjacency)
        {
            return pointer.MoveAdjacentToElement(element, (_ELEMENT_ADJACENCY)adjacency);
        }

        public static int MoveAdjacentToElement(this IMarkupPointer pointer, IHTMLElement element, ELEMENT_ADJACENCY adjacency)
        {
            return pointer.MoveAdjacentToElement(element, (_ELEMENT_ADJACENCY)adjacency);
        }

        public static int MoveAdjacentToElement(this IMarkupPointer pointer, IHTMLElement element, PointerAdjacency adjacency)
        {
            return pointer.MoveAdjacentToElement(element, (_ELEMENT_ADJACENCY)adjacency);
        }
    }
}
