// The Text Services Framework's constants, enumerations and structures that the IME text box (415_C1Xaml's
// TextStore, TextServiceEditor, TextBoxTextView) uses, declared as the Windows SDK defines them (msctf.h,
// textstor.h, tsattrs.h, inputscope.h, windef.h, oaidl.h). Written from the callers: no part holds them.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Xaml.TextServices
{
    /// <summary>
    /// Text Services Framework constants, enumerations and structures.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class NativeMethods
    {
        // CLSID_TF_ThreadMgr (msctf.h)
        public static readonly Guid CLSID_TF_ThreadMgr = new Guid("529a9e6b-6587-4f23-ab9e-9c7d683e3c50");
        // CLSID_TF_CategoryMgr (msctf.h)
        public static readonly Guid CLSID_TF_CategoryMgr = new Guid("a4b544a1-438d-4b41-9325-869523e2d6c7");
        // CLSID_TF_DisplayAttributeMgr (msctf.h)
        public static readonly Guid CLSID_TF_DisplayAttributeMgr = new Guid("3ce74de4-53d3-4d74-8b83-431b3828ba53");
        // IID_ITfThreadMgr2 (msctf.h)
        public static readonly Guid IID_ITfThreadMgr2 = new Guid("0ab198ef-6477-4ee8-8812-6780edb82d5e");
        // IID_ITfCategoryMgr (msctf.h)
        public static readonly Guid IID_ITfCategoryMgr = new Guid("c3acefb5-f69d-4905-938f-fcadcf4be830");
        // IID_ITfDisplayAttributeMgr (msctf.h)
        public static readonly Guid IID_ITfDisplayAttributeMgr = new Guid("8ded7393-5db1-475c-9e71-a39111b0ff67");
        // IID_ITextStoreACPSink (textstor.h)
        public static readonly Guid IID_ITextStoreACPSink = new Guid("22d44c94-a419-4542-a272-ae26093ececf");
        // GUID_PROP_INPUTSCOPE (msctf.h)
        public static readonly Guid GUID_PROP_INPUTSCOPE = new Guid("1713dd5a-68e7-4a5b-9af6-592a595c778d");
        // GUID_PROP_ATTRIBUTE (msctf.h): the display attribute property of the composition text
        public static readonly Guid GUID_PROP_ATTRIBUTE = new Guid("34b45670-7526-11d2-a147-00105a2799b5");

        /// <summary>CLSCTX (wtypesbase.h)</summary>
        [Flags]
        public enum CLSCTX
        {
            CLSCTX_INPROC_SERVER = 0x1,
        }

        /// <summary>TS_LF_* (textstor.h)</summary>
        [Flags]
        public enum LockFlags
        {
            TS_LF_SYNC = 0x1,
            TS_LF_READ = 0x2,
            TS_LF_WRITE = 0x4,
            TS_LF_READWRITE = 0x6,
        }

        /// <summary>TS_AS_* (textstor.h)</summary>
        [Flags]
        public enum AdviseFlags
        {
            TS_AS_TEXT_CHANGE = 0x1,
            TS_AS_SEL_CHANGE = 0x2,
            TS_AS_LAYOUT_CHANGE = 0x4,
            TS_AS_ATTR_CHANGE = 0x8,
            TS_AS_STATUS_CHANGE = 0x10,
        }

        /// <summary>TS_SS_* (textstor.h)</summary>
        [Flags]
        public enum StaticStatusFlags
        {
            TS_SS_DISJOINTSEL = 0x1,
            TS_SS_REGIONS = 0x2,
            TS_SS_TRANSITORY = 0x4,
            TS_SS_NOHIDDENTEXT = 0x8,
        }

        /// <summary>TS_ST_* (textstor.h)</summary>
        [Flags]
        public enum SetTextFlags
        {
            TS_ST_CORRECTION = 0x1,
        }

        /// <summary>TS_IAS_* (textstor.h)</summary>
        [Flags]
        public enum InsertAtSelectionFlags
        {
            TS_IAS_NOQUERY = 0x1,
            TS_IAS_QUERYONLY = 0x2,
        }

        /// <summary>TS_ATTR_FIND_* (textstor.h)</summary>
        [Flags]
        public enum AttributeFlags
        {
            TS_ATTR_FIND_BACKWARDS = 0x1,
            TS_ATTR_FIND_WANT_OFFSET = 0x2,
            TS_ATTR_FIND_UPDATESTART = 0x4,
            TS_ATTR_FIND_WANT_VALUE = 0x8,
            TS_ATTR_FIND_WANT_END = 0x10,
            TS_ATTR_FIND_HIDDEN = 0x20,
        }

        /// <summary>TS_TC_* (textstor.h)</summary>
        [Flags]
        public enum OnTextChangeFlags
        {
            TS_TC_CORRECTION = 0x1,
        }

        /// <summary>TsActiveSelEnd (textstor.h)</summary>
        public enum TsActiveSelEnd
        {
            TS_AE_NONE = 0,
            TS_AE_START = 1,
            TS_AE_END = 2,
        }

        /// <summary>TsRunType (textstor.h)</summary>
        public enum TsRunType
        {
            TS_RT_PLAIN = 0,
            TS_RT_HIDDEN = 1,
            TS_RT_OPAQUE = 2,
        }

        /// <summary>TsLayoutCode (textstor.h)</summary>
        public enum TsLayoutCode
        {
            TS_LC_CREATE = 0,
            TS_LC_CHANGE = 1,
            TS_LC_DESTROY = 2,
        }

        /// <summary>TfAnchor (msctf.h)</summary>
        public enum TfAnchor
        {
            TF_ANCHOR_START = 0,
            TF_ANCHOR_END = 1,
        }

        /// <summary>TF_DA_LINESTYLE (msctf.h)</summary>
        public enum TF_DA_LINESTYLE
        {
            TF_LS_NONE = 0,
            TF_LS_SOLID = 1,
            TF_LS_DOT = 2,
            TF_LS_DASH = 3,
            TF_LS_SQUIGGLE = 4,
        }

        /// <summary>TF_DA_COLORTYPE (msctf.h)</summary>
        public enum TF_DA_COLORTYPE
        {
            TF_CT_NONE = 0,
            TF_CT_SYSCOLOR = 1,
            TF_CT_COLORREF = 2,
        }

        /// <summary>RECT (windef.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>TS_STATUS (textstor.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TS_STATUS
        {
            public int dynamicFlags;
            public StaticStatusFlags staticFlags;
        }

        /// <summary>TS_SELECTIONSTYLE (textstor.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TS_SELECTIONSTYLE
        {
            public TsActiveSelEnd ase;
            [MarshalAs(UnmanagedType.Bool)]
            public bool interimChar;
        }

        /// <summary>TS_SELECTION_ACP (textstor.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TS_SELECTION_ACP
        {
            public int start;
            public int end;
            public TS_SELECTIONSTYLE style;
        }

        /// <summary>TS_TEXTCHANGE (textstor.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TS_TEXTCHANGE
        {
            public int start;
            public int oldEnd;
            public int newEnd;
        }

        /// <summary>TS_RUNINFO (textstor.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TS_RUNINFO
        {
            public int count;
            public TsRunType type;
        }

        /// <summary>TS_ATTRVAL (textstor.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TS_ATTRVAL
        {
            public Guid attributeId;
            public int overlappedId;
            public VARIANT val;
        }

        /// <summary>TF_DA_COLOR (msctf.h): a system colour index or a COLORREF (0x00BBGGRR).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TF_DA_COLOR
        {
            public TF_DA_COLORTYPE type;
            public int indexOrColorRef;
        }

        /// <summary>TF_DISPLAYATTRIBUTE (msctf.h)</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TF_DISPLAYATTRIBUTE
        {
            public TF_DA_COLOR crText;
            public TF_DA_COLOR crBk;
            public TF_DA_LINESTYLE lsStyle;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fBoldLine;
            public TF_DA_COLOR crLine;
            public int bAttr;
        }

        /// <summary>
        /// VARIANT (oaidl.h), as a class so that an IUnknown it holds is released when it is collected, unless
        /// its ownership went to the caller (<see cref="SuppressFinalize"/>).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public sealed class VARIANT
        {
            public VARENUM vt;
            public short reserved1;
            public short reserved2;
            public short reserved3;
            public Pointer data1;
            public Pointer data2;

            /// <summary>VARENUM (wtypes.h)</summary>
            public enum VARENUM : ushort
            {
                VT_EMPTY = 0,
                VT_I4 = 3,
                VT_UNKNOWN = 13,
            }

            /// <summary>A pointer-sized part of the VARIANT's data.</summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct Pointer
            {
                public IntPtr Value;
            }

            /// <summary>The caller owns what the VARIANT holds: it is not released here.</summary>
            public void SuppressFinalize()
            {
                GC.SuppressFinalize(this);
            }

            ~VARIANT()
            {
                if (vt == VARENUM.VT_UNKNOWN && data1.Value != IntPtr.Zero)
                {
                    Marshal.Release(data1.Value);
                }
                data1.Value = IntPtr.Zero;
                vt = VARENUM.VT_EMPTY;
            }
        }
    }
}
