// The Text Services Framework's COM interfaces and the COM activation call that the IME text box (415_C1Xaml's
// TextStore, TextServiceEditor) and its display attribute ranges use, declared as the Windows SDK defines them
// (msctf.h, textstor.h, inputscope.h): the IIDs and the order of the vtable methods follow the headers. An
// interface that the text box implements has all its methods; one that it only calls has its methods up to the
// last one called (pointers it does not use are IntPtr). Written from the callers: no part holds them.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Xaml.TextServices
{
    /// <summary>
    /// Text Services Framework COM interfaces.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class UnsafeNativeMethods
    {
        /// <summary>
        /// CoCreateInstance (combaseapi.h), which Windows Store apps may call for the in-process TSF managers.
        /// </summary>
        [DllImport("api-ms-win-core-com-l1-1-0.dll", EntryPoint = "CoCreateInstance", ExactSpelling = true)]
        public static extern int CoCreateInstanceForWindowsStoreApp(
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid,
            [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter,
            NativeMethods.CLSCTX dwClsContext,
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid,
            out IntPtr ppv);

        /// <summary>ITfThreadMgr2 (msctf.h), up to SetFocus.</summary>
        [ComImport, Guid("0ab198ef-6477-4ee8-8812-6780edb82d5e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfThreadMgr2
        {
            void Activate(out int clientId);
            void Deactivate();
            void CreateDocumentMgr(out ITfDocumentMgr docMgr);
            void EnumDocumentMgrs(out IntPtr enumDocMgrs);
            void GetFocus(out ITfDocumentMgr docMgr);
            void SetFocus(ITfDocumentMgr docMgr);
        }

        /// <summary>ITfDocumentMgr (msctf.h), up to Push.</summary>
        [ComImport, Guid("aa80e7f4-2021-11d2-93e0-0060b067b86e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfDocumentMgr
        {
            void CreateContext(int clientId, int flags, [MarshalAs(UnmanagedType.Interface)] object punk,
                out ITfContext context, out int editCookie);
            void Push(ITfContext context);
        }

        /// <summary>ITfContext (msctf.h), up to GetProperty.</summary>
        [ComImport, Guid("aa80e7fd-2021-11d2-93e0-0060b067b86e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfContext
        {
            void RequestEditSession(int clientId, IntPtr editSession, int flags, out int hrSession);
            void InWriteSession(int clientId, [MarshalAs(UnmanagedType.Bool)] out bool writeSession);
            void GetSelection(int ec, int index, int count, IntPtr selection, out int fetched);
            void SetSelection(int ec, int count, IntPtr selection);
            void GetStart(int ec, out ITfRange start);
            void GetEnd(int ec, out ITfRange end);
            void GetActiveView(out IntPtr view);
            void EnumViews(out IntPtr enumViews);
            void GetStatus(out IntPtr status);
            void GetProperty(ref Guid guidProp, out ITfProperty property);
        }

        /// <summary>ITfSource (msctf.h)</summary>
        [ComImport, Guid("4ea48a35-60ae-446f-8fd6-e6a8d82459f7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfSource
        {
            void AdviseSink(ref Guid riid, [MarshalAs(UnmanagedType.Interface)] object punk, out int cookie);
            void UnadviseSink(int cookie);
        }

        /// <summary>ITfRange (msctf.h), up to CompareStart.</summary>
        [ComImport, Guid("aa80e7ff-2021-11d2-93e0-0060b067b86e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfRange
        {
            void GetText(int ec, int flags,
                [Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2, SizeParamIndex = 3)] char[] text,
                int cchMax, out int cch);
            void SetText(int ec, int flags, IntPtr text, int cch);
            void GetFormattedText(int ec, out IntPtr dataObject);
            void GetEmbedded(int ec, ref Guid guidService, ref Guid riid, out IntPtr unk);
            void InsertEmbedded(int ec, int flags, IntPtr dataObject);
            void ShiftStart(int ec, int cchReq, out int cch, IntPtr halt);
            void ShiftEnd(int ec, int cchReq, out int cch, IntPtr halt);
            void ShiftStartToRange(int ec, ITfRange range, NativeMethods.TfAnchor position);
            void ShiftEndToRange(int ec, ITfRange range, NativeMethods.TfAnchor position);
            void ShiftStartRegion(int ec, int direction, [MarshalAs(UnmanagedType.Bool)] out bool noRegion);
            void ShiftEndRegion(int ec, int direction, [MarshalAs(UnmanagedType.Bool)] out bool noRegion);
            void IsEmpty(int ec, [MarshalAs(UnmanagedType.Bool)] out bool empty);
            void Collapse(int ec, NativeMethods.TfAnchor position);
            void IsEqualStart(int ec, ITfRange with, NativeMethods.TfAnchor position, [MarshalAs(UnmanagedType.Bool)] out bool equal);
            void IsEqualEnd(int ec, ITfRange with, NativeMethods.TfAnchor position, [MarshalAs(UnmanagedType.Bool)] out bool equal);
            void CompareStart(int ec, ITfRange with, NativeMethods.TfAnchor position, out int result);
        }

        /// <summary>
        /// ITfRangeACP (msctf.h): a COM interface declared in C# does not take its base's vtable, so ITfRange's 22
        /// methods are declared again before GetExtent.
        /// </summary>
        [ComImport, Guid("057a6296-029b-4154-b79a-0d461d4ea94c"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfRangeACP
        {
            void GetText(int ec, int flags, IntPtr text, int cchMax, out int cch);
            void SetText(int ec, int flags, IntPtr text, int cch);
            void GetFormattedText(int ec, out IntPtr dataObject);
            void GetEmbedded(int ec, ref Guid guidService, ref Guid riid, out IntPtr unk);
            void InsertEmbedded(int ec, int flags, IntPtr dataObject);
            void ShiftStart(int ec, int cchReq, out int cch, IntPtr halt);
            void ShiftEnd(int ec, int cchReq, out int cch, IntPtr halt);
            void ShiftStartToRange(int ec, IntPtr range, NativeMethods.TfAnchor position);
            void ShiftEndToRange(int ec, IntPtr range, NativeMethods.TfAnchor position);
            void ShiftStartRegion(int ec, int direction, out int noRegion);
            void ShiftEndRegion(int ec, int direction, out int noRegion);
            void IsEmpty(int ec, out int empty);
            void Collapse(int ec, NativeMethods.TfAnchor position);
            void IsEqualStart(int ec, IntPtr with, NativeMethods.TfAnchor position, out int equal);
            void IsEqualEnd(int ec, IntPtr with, NativeMethods.TfAnchor position, out int equal);
            void CompareStart(int ec, IntPtr with, NativeMethods.TfAnchor position, out int result);
            void CompareEnd(int ec, IntPtr with, NativeMethods.TfAnchor position, out int result);
            void AdjustForInsert(int ec, int cchInsert, out int insertOk);
            void GetGravity(out int gravityStart, out int gravityEnd);
            void SetGravity(int ec, int gravityStart, int gravityEnd);
            void Clone(out IntPtr clone);
            void GetContext(out IntPtr context);
            void GetExtent(out int acpAnchor, out int cch);
        }

        /// <summary>IEnumTfRanges (msctf.h), up to Next.</summary>
        [ComImport, Guid("f99d3f40-8e32-11d2-bf46-00105a2799b5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IEnumTfRanges
        {
            void Clone(out IEnumTfRanges enumRanges);
            [PreserveSig]
            int Next(int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] ITfRange[] ranges, out int fetched);
        }

        /// <summary>ITfProperty (msctf.h), up to ITfReadOnlyProperty's GetValue.</summary>
        [ComImport, Guid("e2449660-9542-11d2-bf46-00105a2799b5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfProperty
        {
            void GetType(out Guid guid);
            void EnumRanges(int ec, out IEnumTfRanges enumRanges, ITfRange targetRange);
            void GetValue(int ec, ITfRange range, out object value);
        }

        /// <summary>ITfCompositionView (msctf.h)</summary>
        [ComImport, Guid("d7540241-f9a1-4364-befc-dbcd2c4395b7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfCompositionView
        {
            void GetOwnerClsid(out Guid clsid);
            void GetRange(out ITfRange range);
        }

        /// <summary>ITfEditRecord (msctf.h): passed to OnEndEdit; the text box calls none of its methods.</summary>
        [ComImport, Guid("42d4d099-7c1a-4a89-b836-6c6f22160df0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfEditRecord
        {
        }

        /// <summary>ITfCategoryMgr (msctf.h), up to GetGUID.</summary>
        [ComImport, Guid("c3acefb5-f69d-4905-938f-fcadcf4be830"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfCategoryMgr
        {
            void RegisterCategory(ref Guid clsid, ref Guid catid, ref Guid guid);
            void UnregisterCategory(ref Guid clsid, ref Guid catid, ref Guid guid);
            void EnumCategoriesInItem(ref Guid guid, out IntPtr enumGuids);
            void EnumItemsInCategory(ref Guid catid, out IntPtr enumGuids);
            void FindClosestCategory(ref Guid guid, out Guid catid, IntPtr catidList, int count);
            void RegisterGUIDDescription(ref Guid clsid, ref Guid guid, IntPtr description, int cch);
            void UnregisterGUIDDescription(ref Guid clsid, ref Guid guid);
            void GetGUIDDescription(ref Guid guid, out IntPtr description);
            void RegisterGUIDDWORD(ref Guid clsid, ref Guid guid, int value);
            void UnregisterGUIDDWORD(ref Guid clsid, ref Guid guid);
            void GetGUIDDWORD(ref Guid guid, out int value);
            void RegisterGUID(ref Guid guid, out int guidAtom);
            void GetGUID(int guidAtom, out Guid guid);
        }

        /// <summary>ITfDisplayAttributeMgr (msctf.h), up to GetDisplayAttributeInfo.</summary>
        [ComImport, Guid("8ded7393-5db1-475c-9e71-a39111b0ff67"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfDisplayAttributeMgr
        {
            void OnUpdateInfo();
            void EnumDisplayAttributeInfo(out IntPtr enumInfo);
            void GetDisplayAttributeInfo(ref Guid guid, out ITfDisplayAttributeInfo info, out Guid clsidOwner);
        }

        /// <summary>ITfDisplayAttributeInfo (msctf.h), up to GetAttributeInfo.</summary>
        [ComImport, Guid("70528852-2f26-4aea-8c96-215150578932"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfDisplayAttributeInfo
        {
            void GetGUID(out Guid guid);
            void GetDescription([MarshalAs(UnmanagedType.BStr)] out string description);
            void GetAttributeInfo(out NativeMethods.TF_DISPLAYATTRIBUTE attribute);
        }

        /// <summary>ITextStoreACPSink (textstor.h), up to OnLockGranted.</summary>
        [ComImport, Guid("22d44c94-a419-4542-a272-ae26093ececf"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITextStoreACPSink
        {
            void OnTextChange(NativeMethods.OnTextChangeFlags flags, ref NativeMethods.TS_TEXTCHANGE change);
            void OnSelectionChange();
            void OnLayoutChange(NativeMethods.TsLayoutCode code, int viewCookie);
            void OnStatusChange(int flags);
            void OnAttrsChange(int start, int end, int count, IntPtr attributes);
            [PreserveSig]
            int OnLockGranted(NativeMethods.LockFlags flags);
        }

        /// <summary>ITextStoreACP2 (textstor.h), implemented by TextStore.</summary>
        [ComImport, Guid("f86ad89f-5fe4-4b8d-bb9f-ef3797a84f1f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITextStoreACP2
        {
            void AdviseSink(ref Guid riid, [MarshalAs(UnmanagedType.Interface)] object obj, NativeMethods.AdviseFlags flags);
            void UnadviseSink([MarshalAs(UnmanagedType.Interface)] object obj);
            void RequestLock(NativeMethods.LockFlags flags, out int hrSession);
            void GetStatus(out NativeMethods.TS_STATUS status);
            void QueryInsert(int start, int end, int cch, out int startResult, out int endResult);
            void GetSelection(int index, int count,
                [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] NativeMethods.TS_SELECTION_ACP[] selection,
                out int fetched);
            void SetSelection(int count,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] NativeMethods.TS_SELECTION_ACP[] selection);
            void GetText(int start, int end,
                [In, Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2, SizeParamIndex = 3)] char[] text,
                int cchReq, out int charsCopied,
                [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] NativeMethods.TS_RUNINFO[] runInfo,
                int cRunInfoReq, out int cRunInfoRcv, out int nextCp);
            void SetText(NativeMethods.SetTextFlags flags, int start, int end,
                [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2, SizeParamIndex = 4)] char[] text,
                int cch, out NativeMethods.TS_TEXTCHANGE change);
            void GetFormattedText(int start, int end, [MarshalAs(UnmanagedType.Interface)] out object obj);
            void GetEmbedded(int position, ref Guid guidService, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object obj);
            void QueryInsertEmbedded(ref Guid guidService, int formatEtc, [MarshalAs(UnmanagedType.Bool)] out bool insertable);
            void InsertEmbedded(int flags, int start, int end, [MarshalAs(UnmanagedType.Interface)] object obj,
                out NativeMethods.TS_TEXTCHANGE change);
            void InsertTextAtSelection(NativeMethods.InsertAtSelectionFlags flags,
                [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U2, SizeParamIndex = 2)] char[] text,
                int cch, out int start, out int end, out NativeMethods.TS_TEXTCHANGE change);
            void InsertEmbeddedAtSelection(NativeMethods.InsertAtSelectionFlags flags, [MarshalAs(UnmanagedType.Interface)] object obj,
                out int start, out int end, out NativeMethods.TS_TEXTCHANGE change);
            [PreserveSig]
            int RequestSupportedAttrs(NativeMethods.AttributeFlags flags, int count,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] Guid[] filterAttributes);
            [PreserveSig]
            int RequestAttrsAtPosition(int position, int count,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] Guid[] filterAttributes,
                NativeMethods.AttributeFlags flags);
            void RequestAttrsTransitioningAtPosition(int position, int count,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] Guid[] filterAttributes,
                NativeMethods.AttributeFlags flags);
            void FindNextAttrTransition(int start, int halt, int count,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] Guid[] filterAttributes,
                NativeMethods.AttributeFlags flags, out int acpNext, [MarshalAs(UnmanagedType.Bool)] out bool found,
                out int foundOffset);
            void RetrieveRequestedAttrs(int count,
                [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] NativeMethods.TS_ATTRVAL[] attributeVals,
                out int countFetched);
            void GetEnd(out int end);
            void GetActiveView(out int viewCookie);
            void GetACPFromPoint(int viewCookie, IntPtr point, int flags, out int offset);
            void GetTextExt(int viewCookie, int start, int end, out NativeMethods.RECT rect,
                [MarshalAs(UnmanagedType.Bool)] out bool clipped);
            void GetScreenExt(int viewCookie, out NativeMethods.RECT rect);
        }

        /// <summary>ITfContextOwnerCompositionSink (msctf.h), implemented by TextStore.</summary>
        [ComImport, Guid("5f20aa40-b57a-4f34-96ab-3576f377cc79"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfContextOwnerCompositionSink
        {
            void OnStartComposition(ITfCompositionView view, [MarshalAs(UnmanagedType.Bool)] out bool ok);
            void OnUpdateComposition(ITfCompositionView view, ITfRange rangeNew);
            void OnEndComposition(ITfCompositionView view);
        }

        /// <summary>ITfTextEditSink (msctf.h), implemented by TextStore.</summary>
        [ComImport, Guid("8127d409-ccd3-4683-967a-b43d5b482bf7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfTextEditSink
        {
            void OnEndEdit(ITfContext context, int ecReadOnly, ITfEditRecord editRecord);
        }

        /// <summary>ITfKeyTraceEventSink (msctf.h), implemented by TextServiceEditor's key tracer.</summary>
        [ComImport, Guid("1cd4c13b-1c36-4191-a70a-7f3e611f367d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfKeyTraceEventSink
        {
            void OnKeyTraceDown(IntPtr wParam, IntPtr lParam);
            void OnKeyTraceUp(IntPtr wParam, IntPtr lParam);
        }

        /// <summary>ITfInputScope (inputscope.h), implemented by TextStore's input scope attribute.</summary>
        [ComImport, Guid("fde1eaee-6924-4cdf-91e7-da38cff5559d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITfInputScope
        {
            void GetInputScopes(out IntPtr ppinputscopes, out int count);
            [PreserveSig]
            int GetPhrase(out IntPtr ppbstrPhrases, out int count);
            [PreserveSig]
            int GetRegularExpression([MarshalAs(UnmanagedType.BStr)] out string desc);
            [PreserveSig]
            int GetSRGC([MarshalAs(UnmanagedType.BStr)] out string desc);
            [PreserveSig]
            int GetXML([MarshalAs(UnmanagedType.BStr)] out string desc);
        }
    }
}
