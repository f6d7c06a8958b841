using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.UI.ViewManagement;

namespace C1.Xaml
{
    #region TextStore

    /// <summary>
    /// Represents a view of the contents of a document in a TSF based application and used for passing text around the Text Services Framework (TSF).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class TextStore : UnsafeNativeMethods.ITextStoreACP2, UnsafeNativeMethods.ITfContextOwnerCompositionSink, UnsafeNativeMethods.ITfTextEditSink, IDisposable
    {
        #region Constants
        // Standard HRESULT Codes
        internal const Int32 E_INVALIDARG = unchecked((int)0x80070057);
        internal const Int32 E_FAIL = unchecked((int)0x80004005);
        internal const Int32 E_OUTOFMEMORY = unchecked((int)0x8007000E);
        const Int32 S_OK = 0;
        const Int32 S_FALSE = 1;
        const Int32 TF_DA_NOATTRVALS = 1;
                
        // HRESULT Codes specific to TSF
        const Int32 TS_E_INVALIDPOS = unchecked((int)0x80040200);
        const Int32 TS_E_NOLOCK = unchecked((int)0x80040201);
        const Int32 TS_E_NOOBJECT = unchecked((int)0x80040202);
        const Int32 TS_E_NOSERVICE = unchecked((int)0x80040203);
        const Int32 TS_E_NOINTERFACE = unchecked((int)0x80040204);
        const Int32 TS_E_NOSELECTION = unchecked((int)0x80040205);
        const Int32 TS_E_NOLAYOUT = unchecked((int)0x80040206);
        const Int32 TS_E_INVALIDPOINT = unchecked((int)0x80040207);
        const Int32 TS_E_SYNCHRONOUS = unchecked((int)0x80040208);
        const Int32 TS_E_READONLY = unchecked((int)0x80040209);
        const Int32 TS_E_FORMAT = unchecked((int)0x8004020A);
        const Int32 TS_S_ASYNC = 0x40300;

        const Int32 TS_DEFAULT_SELECTION = -1;
        const Int32 EDIT_VIEW_COOKIE = 0;

        private NativeMethods.TsActiveSelEnd _activeSelectionEnd = NativeMethods.TsActiveSelEnd.TS_AE_START;
        #endregion

        #region Fields
        private AdviseSinkInstance   _sink;
        private bool                 _isLocked;
        private NativeMethods.LockFlags _lockFlags;
        private NativeMethods.LockFlags _internalLockFlags;
        private bool                 _hasSink;
        private bool                 _pendingLockUpgrade;
        private bool                 _layoutChanged;
        private int                  _acpStart;
        private int                  _acpEnd;
        private int                  _textOldLength;
        private bool                 _hasIntermediateChar;
        private ITextView            _textView;
        private ArrayList            _preparedattributes;
        private int                  _editViewCookie;
        internal bool                _inputWithTouchKeypad;
        private bool                 _disposed;
        private bool                 _textChangedNotify = true;
        private bool                 _selectionChangedNotify = true;
        #endregion

        /// <summary>
        /// Creates a new instance of TextStore and initializes it with a TextBox.
        /// </summary>
        /// <param name="textView"> The ITextView that implements the TextStore interface. </param>
        public TextStore(ITextView textView)
        {
            _textView               = textView;
        }

#region ITSFStore
        
        /// <summary>
        /// Creates a connection between the object and the caller.
        /// </summary>
        /// <param name="riid"> Reference to the identifier of the interface that the caller wants to connect. Usually IID_ITextStoreSink. </param>
        /// <param name="obj"> Pointer to the object that is connected. </param>
        /// <param name="flags"> The sink mask. Indicates the notification messages that the sink is interested in. </param>
        [System.Security.SecurityCritical]
        public void AdviseSink(ref Guid riid, object obj, NativeMethods.AdviseFlags flags)
        {
            if (riid != NativeMethods.IID_ITextStoreACPSink)
            {
                throw new COMException("TextStore CONNECT_E_CANNOTCONNECT");
            }

            UnsafeNativeMethods.ITextStoreACPSink textStoreACPSink = obj as UnsafeNativeMethods.ITextStoreACPSink;

            if (textStoreACPSink == null)
            {
                throw new COMException("TextStore E_NOINTERFACE");
            }

            // The mask is updated even when the same sink is advised again, so a repeated
            // AdviseSink call only changes which notifications it asks for.
            _sink.Mask = flags;
            if (_sink.Unknown == obj)
            {
                return;
            }
            
            // Only one sink is kept; the previous one is released before the new one replaces it.
            if (_sink.Unknown != null)
            {
                Marshal.ReleaseComObject(_sink.Unknown);
            }

            _sink.Unknown = obj;
            _sink.TextStoreACPSink = textStoreACPSink;
            _hasSink = true;

        }

        /// <summary>
        /// Cancels an application's sink status as an observer on a text store.
        /// </summary>
        /// <param name="obj"> The sink to remove. </param>
        [System.Security.SecurityCritical]
        public void UnadviseSink(object obj)
        {
            // Only the sink object that is currently advised can be removed; any other object is
            // rejected.
            if (obj != _sink.Unknown)
            {
                throw new COMException("TextStore CONNECT_E_NOCONNECTION");
            }
                        
            Marshal.ReleaseComObject(_sink.Unknown);
            _sink.Unknown = null;
            _sink.TextStoreACPSink = null;
            _sink.Mask = 0;
            _hasSink = false;            
        }

        /// <summary>
        /// Requests a lock on the document and provides the caller with the appropriate access to the document.
        /// </summary>
        /// <param name="flags"> The requested lock type. </param>
        /// <param name="hrSession"> E_FAIL if the document is locked, TS_E_SYNCHRONOUS if TS_LF_SYNC is set and the write lock request failed, or those for RequestLock(). </param>
        public void RequestLock(NativeMethods.LockFlags flags, out int hrSession)
        {
            // Granting a lock calls back into the sink, so a lock cannot be requested before a
            // sink is advised.
            if (_sink.Unknown == null)
            {
                throw new COMException("TextStore E_UNEXPECTED", E_INVALIDARG);
            }

            if (flags == 0)
            {
                throw new COMException("Bad Request Lock Flags", E_INVALIDARG);
            }

            hrSession = E_FAIL;

            // A synchronous request cannot wait for the current lock to end, so it fails at once.
            if (_isLocked)
            {
                if ((flags & NativeMethods.LockFlags.TS_LF_SYNC) == NativeMethods.LockFlags.TS_LF_SYNC)
                {
                    hrSession = TS_E_SYNCHRONOUS;
                    return;
                }

                // A read lock held now can be upgraded: the write request is queued and granted
                // from UnlockDocument once the current lock is released, so the caller gets
                // TS_S_ASYNC instead of a failure.
                if ((_lockFlags & NativeMethods.LockFlags.TS_LF_READWRITE) == NativeMethods.LockFlags.TS_LF_READ &&
                    (flags & NativeMethods.LockFlags.TS_LF_READWRITE) == NativeMethods.LockFlags.TS_LF_READWRITE)
                {
                    _pendingLockUpgrade = true;
                    hrSession = TS_S_ASYNC;
                }
                else
                {
                    throw new COMException("TextStore LOCK Fail", E_FAIL);
                }
            }
            else
            {
                // The lock is held only for the duration of OnLockGranted; the sink does all its
                // reads and writes inside that callback, and the lock is dropped as soon as it
                // returns.
                LockDocument(flags);
                hrSession = _sink.TextStoreACPSink.OnLockGranted(flags);
                UnlockDocument();
            }

        }

        /// <summary>
        /// Retrieves the dynamic and static properties of a document.
        /// </summary>
        /// <param name="status"> Flags that indicate the current status. </param>
        public void GetStatus(out NativeMethods.TS_STATUS status)
        {
            status             = new NativeMethods.TS_STATUS();
            status.dynamicFlags = 0;
            status.staticFlags  = NativeMethods.StaticStatusFlags.TS_SS_REGIONS;
        }

        /// <summary>
        /// Determines if a proposed insertion into a document is valid.
        /// </summary>
        /// <param name="start"> The starting offset from which to determine whether the proposed text can be inserted. </param>
        /// <param name="end"> The ending offset from which to determine whether the proposed text can be inserted. This can be greater or less than the starting point. </param>
        /// <param name="cch"> The number of characters in psz. </param>
        /// <param name="startResult"> The starting point, on return, of the range where the text can be inserted. </param>
        /// <param name="endResult"> The ending point, on return, of the range where the text can be inserted. </param>
        public void QueryInsert(int start, int end, int cch, out int startResult, out int endResult)
        {
            int textLength = TextLength;
            if (start > end)
            {
                throw new COMException("TextStore: Insert Range is out of the range of Document.", E_INVALIDARG);
            }

            // Offsets past the end are clamped to the text length; for example, with 5 characters,
            // a range of 3 to 9 becomes 3 to 5.
            startResult = Math.Min(start, textLength);
            endResult   = Math.Min(end,   textLength);                       
        }

        /// <summary>
        /// Retrieves the text selection (or selections) that has the sink focus.
        /// </summary>
        /// <param name="index"> Index of the selection to retrieve. </param>
        /// <param name="count"> Number of elements in pSelection. </param>
        /// <param name="selection"> Buffer to hold the active text selection. </param>
        /// <param name="fetched"> The number of valid elements in the pSelection array which are returned. </param>
        public void GetSelection(int index, int count, NativeMethods.TS_SELECTION_ACP[] selection, out int fetched)
        {
            if (selection == null)
            {
                throw new COMException("TextStore: Empty Selection Argument", E_INVALIDARG);
            }
            fetched = 0;

            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READ))
            {
                throw new COMException("TextStore: Caller does not have a lock.", TS_E_NOLOCK);
            }

            // TS_DEFAULT_SELECTION (-1) maps to the single selection at index 0.
            if (index == TS_DEFAULT_SELECTION)
            {
                index = 0;
            }
            else if (index > 1)     //Only one selection area
            {
                throw new COMException("TextStore: Only support one selectuion range.", E_INVALIDARG);
            }

            // The selection is read again from the view, because the control may have moved it
            // since the last call.
            GetCurrentSelection();
            int caretPos = _textView.GetCaretPos();
            // When the caret sits at the start of the selection, the start is the active end;
            // otherwise the end is.
            if (_acpStart == caretPos)
            {
                _activeSelectionEnd = NativeMethods.TsActiveSelEnd.TS_AE_START;
            }
            else
            {
                _activeSelectionEnd = NativeMethods.TsActiveSelEnd.TS_AE_END;
            }

            selection[0].start                  = _acpStart;
            selection[0].end                    = _acpEnd;
            selection[0].style.interimChar      = _hasIntermediateChar;

            // While an interim character is shown, no end of the selection is active.
            if (_hasIntermediateChar)
            {
                selection[0].style.ase          = NativeMethods.TsActiveSelEnd.TS_AE_NONE;
            }
            else
            {
                selection[0].style.ase          = _activeSelectionEnd;
            }

            fetched = 1;           //Only one selection
        }

        /// <summary>
        /// Changes the current selection in a document or text store.
        /// </summary>
        /// <param name="count"> The number of selections contained in the pSelection array. </param>
        /// <param name="selection"> The array of selections to use in this selection operation, which cannot be NULL. </param>
        public void SetSelection(int count, NativeMethods.TS_SELECTION_ACP[] selection)
        {
            if (selection == null)
            {
                throw new COMException("TextStore: Empty Selection Argument", E_INVALIDARG);
            }

            if (count > 1)
            {
                throw new COMException("TextStore: Only support one selectuion range.", E_INVALIDARG);
            }

            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READWRITE))
            {
                throw new COMException("TextStore: The caller does not have a read-write lock.", TS_E_NOLOCK);
            }                                                    

            _acpStart               = selection[0].start;
            _acpEnd                 = selection[0].end;
            _hasIntermediateChar    = selection[0].style.interimChar;

            if (_hasIntermediateChar)
            {
                _activeSelectionEnd = NativeMethods.TsActiveSelEnd.TS_AE_NONE;
            }
            else
            {
                _activeSelectionEnd = selection[0].style.ase;
            }
                                                      
            int selectionStart = _acpStart;
            int selectionEnd   = _acpEnd;

            //Make sure caret is in the correct position.
            if (_activeSelectionEnd == NativeMethods.TsActiveSelEnd.TS_AE_START)
            {
                selectionStart = _acpEnd;       
                selectionEnd   = _acpStart;
            }
                       
            //For Textbox ITextStoreACP2 sometime wants to change the selection.
            //This is not desirable behavior for Textbox control: So supress Selection events
            _selectionChangedNotify = false;
            InternalSelect(selectionStart, selectionEnd);                                    
        }
     
        /// <summary>
        /// Retrieves a range of the contents of a text store and retrieves information about the formatting of the text.
        /// If text does not fill the buffer, the function returns the required size of the buffer.
        /// </summary>
        /// <param name="start"> The character at which to start retrieving text. Defaults to the beginning of the text store, if this parameter is zero; or the endpoint of the last sequence read, if this parameter is -1. </param>
        /// <param name="end"> The character at which to end retrieving text. Defaults to the end of the text store, if this parameter is -1; or the start parameter, is this parameter is zero. </param>
        /// <param name="text"> Holds the returned text. </param>
        /// <param name="cchReq"> The number of characters to retrieve. The given text array must be at least this large. </param>
        /// <param name="charsCopied"> The number of characters copied into the pchPlain running buffer. </param>
        /// <param name="runInfo"> An array of size cRunInfoReq that is filled with the formatting information. </param>
        /// <param name="cRunInfoReq"> The number of elements to retrieve in the runInfo array.</param>
        /// <param name="cRunInfoRcv"> The number of valid elements written to the pRunInfo array. </param>
        /// <param name="nextCp"> The character position just after the end of the formatted text run. </param>        
        public void GetText(int start, int end,
                            char[] text, int cchReq, out int charsCopied,
                            NativeMethods.TS_RUNINFO[] runInfo, int cRunInfoReq, out int cRunInfoRcv, out int nextCp)
        {

            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READ))
            {
                throw new COMException("TextStore: The caller does not have a correct read lock.", TS_E_NOLOCK);
            }

            bool wantText       = cchReq > 0;
            bool wantRunInfo    = cRunInfoReq > 0;

            charsCopied         = 0;
            cRunInfoRcv         = 0;
            nextCp              = start;

            int textLength      = TextLength;
            string textBuffer   = Text;

            if (start < 0 || start > textLength)
            {
                throw new COMException("TextStore: Invalid char position", TS_E_INVALIDPOS);
            }
                        
            // Reading at the very end of the text copies nothing; charsCopied stays 0 and nextCp
            // equals start.
            if (start != textLength)
            {
                Int32 numOfChars = 0;

                // An end before start, such as -1, means reading up to the end of the text; for
                // example, start 2 with end -1 in a 10-character text reads 8 characters.
                if (end >= start)
                {
                    numOfChars = end - start;
                }
                else
                {
                    numOfChars = textLength - start;
                }

                if (wantText)
                {
                    // The copy never goes past the caller's buffer size, so nextCp moves ahead
                    // only by the number of characters actually copied.
                    if (numOfChars > cchReq)
                    {
                        numOfChars = cchReq;
                    }

                    char[] textOfInterest = textBuffer.Substring(start, numOfChars).ToCharArray();
                    for (int i = 0; i < textOfInterest.Length; i++)
                    {
                        text[i] = textOfInterest[i];
                    }
                }

                charsCopied         = numOfChars;

                // All text is reported as one plain run that covers every returned character.
                if (wantRunInfo)
                {
                    cRunInfoRcv     = 1;                                //only one set of attributes
                    runInfo[0].type = NativeMethods.TsRunType.TS_RT_PLAIN;
                    runInfo[0].count= numOfChars;                       //All of them have the same set of attributes.
                }

                nextCp              = start + numOfChars;
            }            
        }

        /// <summary>
        /// Replaces content in a specified range with new content.
        /// </summary>
        /// <param name="flags"> Flags that control the way in which the new content replaces the existing content. </param>
        /// <param name="start"> The text offset where the replacement will begin. </param>
        /// <param name="end"> The text offset where the replacement will end. </param>
        /// <param name="text"> The replacement text. </param>
        /// <param name="cch"> The number of characters. </param>
        /// <param name="change"> The structure that contains the net change of the text. </param>
        public void SetText(NativeMethods.SetTextFlags flags, int start, int end, char[] text, int cch, out NativeMethods.TS_TEXTCHANGE change)
        {
            NativeMethods.TS_SELECTION_ACP setSelection;
            setSelection                = new NativeMethods.TS_SELECTION_ACP();
            setSelection.start          = start;
            setSelection.end            = end;
            setSelection.style.ase      = NativeMethods.TsActiveSelEnd.TS_AE_START;
            setSelection.style.interimChar = false;

            NativeMethods.TS_SELECTION_ACP[] selets = new NativeMethods.TS_SELECTION_ACP[] { setSelection };

            // SetText is a selection change followed by an insert; the selection change it makes
            // internally should not raise selection notifications.
            _selectionChangedNotify     = false;

            SetSelection(1, selets);

            _selectionChangedNotify     = true;

            int startResult, endResult;
            //Default Changed
            InsertTextAtSelection(NativeMethods.InsertAtSelectionFlags.TS_IAS_NOQUERY, text, cch, out startResult, out endResult, out change);            
        }

        /// <summary>
        /// Retrieves a specified range of text and its formatting in an application-defined data object.
        /// </summary>
        /// <param name="start"> The position where retrieval is to begin. </param>
        /// <param name="end"> The position where retrieval is to end. </param>
        /// <param name="obj"> Receives a pointer to the data object that implements IDataObject. </param>
        public void GetFormattedText(int start, int end, out object obj)
        {
            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READ))
            {
                throw new COMException("TextStore: The caller does not have a read lock.", TS_E_NOLOCK);
            }

            TSFDataObject dataObj   = new TSFDataObject();

            int lcch, bufferCchReq, runincReq;
            // With an end of -1, a first GetText call with no buffer works out how many characters
            // remain, and the buffer is then sized to that count.
            if (end == -1)
            {
                GetText(start, end, null, 0, out bufferCchReq, null, 0, out lcch, out runincReq);            
            }
            else
            {
                bufferCchReq = end - start;
            }

            // The buffer is one character longer than needed, so the string passed to SetText ends
            // in a trailing '\0'.
            char[] bufferString      = new char[bufferCchReq + 1];            
            GetText(start, end, bufferString, bufferCchReq, out bufferCchReq, null, 0, out lcch, out runincReq);
            dataObj.SetText(new string(bufferString));
            obj                      = dataObj;
        }

        /// <summary>
        /// Retrieves an object that represents a specified service that is associated with the specific text position.
        /// </summary>
        /// <param name="position"> The index corresponding to the embedded object's position in the text store. </param>
        /// <param name="guidService"> Reference to the GUID of the service to retrieve. </param>
        /// <param name="riid"> Reference to the GUID of the interface to retrieve. </param>
        /// <param name="obj"> A pointer to the embedded object. </param>
        public void GetEmbedded(int position, ref Guid guidService, ref Guid riid, out object obj)
        {
            obj                     = null;
        }

        /// <summary>
        /// Determines if an object can be embedded in the document at the specified location.
        /// </summary>
        /// <param name="guidService"> Reference to the GUID_NULL. </param>
        /// <param name="formatEtc"> Pointer to an instance of the current Windows Clipboard format (FORMATETC). </param>
        /// <param name="insertable"> true, if it can be inserted; otherwise, false. </param>
        public void QueryInsertEmbedded(ref Guid guidService, int formatEtc, out bool insertable)
        {
            insertable              = false;
        }

        /// <summary>
        /// Inserts text into the current selection and returns the range of the inserted text.
        /// </summary>
        /// <param name="flags"> Not used. </param>
        /// <param name="text"> The text string to insert. </param>
        /// <param name="cch"> The length of the text to insert. </param>
        /// <param name="start"> The start character of the insertion range.</param>
        /// <param name="end"> The end character of the insertion range is output to this parameter.</param>
        /// <param name="change"> The structure that contains details about the change. </param>
        public void InsertTextAtSelection(NativeMethods.InsertAtSelectionFlags flags, char[] text, int cch, out int start, out int end, out NativeMethods.TS_TEXTCHANGE change)
        {

            // A null text means nothing is inserted; the current selection is returned as an
            // unchanged range.
            if (text ==  null)
            {
                start       = _acpStart;
                end         = _acpEnd;
                change      = new NativeMethods.TS_TEXTCHANGE();
                change.start= start;
                change.newEnd = change.oldEnd = end;
                return;
            }

            //Some apps allow to insert asynchronously but we don't support that.
            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READWRITE))
            {
                throw new COMException("TextStore: The caller does not have a read+write lock.", TS_E_NOLOCK);
            }

            start = end = 0;                        //Just initialize output

            int startResult, endResult;
            int oldEnd = _acpEnd;
            // The new range runs from the selection start over cch characters; for example, with a
            // selection from 4 to 7 and cch 2, the range is 4 to 6 and oldEnd is 7.
            TestInsert(_acpStart, _acpEnd, cch, out startResult, out endResult);
            change = new NativeMethods.TS_TEXTCHANGE();

            // A query-only call reports the range without touching the text.
            if ((flags & NativeMethods.InsertAtSelectionFlags.TS_IAS_QUERYONLY) == NativeMethods.InsertAtSelectionFlags.TS_IAS_QUERYONLY)
            {
                //Just return the new grounds for selection and text.
                start   = startResult;
                end     = oldEnd;      
                return;
            }

            // Both notifications are turned off around the control's own edit so that the change
            // is not echoed back to the sink; the change is reported through the change output
            // instead.
            _textChangedNotify      = false;
            _selectionChangedNotify = false;
            _textView.InsertTextAtSelection(new string(text), startResult, oldEnd);
            _selectionChangedNotify = true;
            _textChangedNotify      = true;


            GetCurrentSelection();
            if ((flags & NativeMethods.InsertAtSelectionFlags.TS_IAS_NOQUERY) != NativeMethods.InsertAtSelectionFlags.TS_IAS_NOQUERY)
            {
                start               = startResult;
                end                 = endResult;
            }
            //Just let now tsf know how different we are since last time

            change.start            = startResult;
            change.newEnd           = endResult;
            change.oldEnd           = oldEnd;
            // The layout change is raised from UnlockDocument once the lock ends, and not while it
            // is held.
            _layoutChanged          = true;
        }

        /// <summary>
        /// Maintains the collection of text properties that are to be requested by the RequestAttrsAtPosition and RequestAttrsTransitioningAtPosition functions.
        /// </summary>
        /// <param name="flags"> A flag that specifies the request to be performed. </param>
        /// <param name="count"> The number of elements in filterAttributes. </param>
        /// <param name="filterAttributes"> An attribute array to which the method adds given attributes. </param>
        public int RequestSupportedAttrs(NativeMethods.AttributeFlags flags, int count, Guid[] filterAttributes)
        {
            // With a count of 0, every supported attribute is prepared; otherwise only the
            // supported ones that are listed in filterAttributes.
            PrepareAttributes(_textView.GetInputScope(), count, filterAttributes);

            if (_preparedattributes.Count == 0)
            {
                return TF_DA_NOATTRVALS;
            }
            else
            {
                return S_OK;
            }
        }

        /// <summary>
        /// Returns an array of values for the requested attributes beginning at the specified position.
        /// </summary>
        /// <param name="position"> The position of text to examine. </param>
        /// <param name="count"> The number of elements in filterAttributes. </param>
        /// <param name="filterAttributes"> An array of attribute GUIDs for which to retrieve values. </param>
        /// <param name="flags"> A flag that specifies options for the retrieval operation. </param>
        /// <returns> TFA_DA_ENUM , TF_DA_NOATTRVALS. </returns>
        public int RequestAttrsAtPosition(int position, int count, Guid[] filterAttributes, NativeMethods.AttributeFlags flags)
        {
            if (position < 0 || position > TextLength)
            {
                throw new COMException("TextStore: Position out of range.", TS_E_INVALIDPOS);
            }

            PrepareAttributes(_textView.GetInputScope(), count, filterAttributes);
            
            if (_preparedattributes.Count == 0)
            {
                return TF_DA_NOATTRVALS;
            }
            else
            {
                return S_OK;
            }
        }

        /// <summary>
        /// Retrieves current values for attributes that were previously requested. AlsoThe RequestSupportedAttrs, RequestAttrsAtPosition and RequestAttrsTransitioningAtPosition methods.
        /// </summary>
        /// <param name="count"> The number of elements in attributeVals. </param>
        /// <param name="attributeVals"> The array of text attribute values. The number of elements in the array is given by cInputScopes. </param>
        /// <param name="countFetched"> Number of values that are returned in attributeVals. </param>
        public void RetrieveRequestedAttrs(int count, NativeMethods.TS_ATTRVAL[] attributeVals, out int countFetched)
        {
            countFetched = 0;
            for (int ii = 0; ii < count; ii++)
            {
                // No more values are returned than were prepared, even when count is larger.
                if (ii >= _preparedattributes.Count)
                {
                    break;
                }

                attributeVals[ii] = (NativeMethods.TS_ATTRVAL)_preparedattributes[ii];
                countFetched += 1;
            }

            //Already used.
            _preparedattributes.Clear();
            _preparedattributes = null;
        }
        
        /// <summary>
        /// Returns the position of the end of the locked document, even if there is no document locked.
        /// </summary>
        /// <param name="end"> End position of the document. </param>
        public void GetEnd(out int end)
        {
            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READ))
            {
                throw new COMException("TextStore: The caller does not have a lock.", TS_E_NOLOCK);
            }

            GetCurrentSelection();
            end = Text.Length;
        }
              
        /// <summary>
        /// Retrieves the active view identifier.
        /// </summary>
        /// <param name="viewCookie"> Pointer that receives an active view identifier. </param>
        public void GetActiveView(out int viewCookie)
        {
            viewCookie = _editViewCookie;
        }

        /// <summary>
        /// Gets the screen coordinates of a given range.
        /// </summary>
        /// <param name="viewCookie"> The view cookie. </param>
        /// <param name="start"> The character position associated with the starting point of the text range. </param>
        /// <param name="end"> The character position end point of the text range. </param>
        /// <param name="rect"> Receives the screen coordinates of the text range. </param>
        /// <param name="clipped"> A flag that indicates whether the rectangle fell beyond the bounds of the visible view. </param>
        public void GetTextExt(int viewCookie, int start, int end, out NativeMethods.RECT rect, out bool clipped)
        {
            if (_editViewCookie != viewCookie)
            {
                throw new COMException("TextStore: Invalid ViewCookie.", E_INVALIDARG);
            }

            if (!IsLocked(NativeMethods.LockFlags.TS_LF_READ))
            {
                throw new COMException("TextStore: The caller does not have a read lock.", TS_E_NOLOCK);
            }

            _textView.GetTextExt(start, end, out rect, out clipped);
        }

        /// <summary>
        /// Returns the bounding box, in screen coordinates, of the visible portion of the specified view.
        /// </summary>
        /// <param name="viewCookie"> The view cookie. </param>
        /// <param name="rect"> Receives the bounding rectangle coordinates. </param>
        public void GetScreenExt(int viewCookie, out NativeMethods.RECT rect)
        {
            rect = new NativeMethods.RECT();
            if (_editViewCookie != viewCookie)
            {
                throw new COMException("TextStore: Invalid ViewCookie.", E_INVALIDARG);
            }

            _textView.GetScreenExt(out rect);
        }

        /// <summary>
        /// Forces the control to unlock the document.
        /// </summary>
        void UnlockDocument()
        {
            _isLocked                   = false;
            _lockFlags                  = 0;

            // The queued read-to-write upgrade is granted here, after _isLocked is cleared, so
            // that RequestLock takes its unlocked branch and calls OnLockGranted again with a
            // read-write lock.
            if (_pendingLockUpgrade)
            {
                _pendingLockUpgrade     = false;
                int hr;
                RequestLock(NativeMethods.LockFlags.TS_LF_READWRITE, out hr);
            }

            // Layout changes made under the lock are reported only after the lock is released, so
            // the sink can requery the text extents with a fresh lock.
            if (_layoutChanged)
            {
                _layoutChanged          = false;
                _sink.TextStoreACPSink.OnLayoutChange(NativeMethods.TsLayoutCode.TS_LC_CHANGE, _editViewCookie);
            }
            
            OnDocumentUnLocked(EventArgs.Empty);
        }

        /// <summary>
        /// Attempts to lock the document with the params received..
        /// </summary>
        /// <param name="flags"> Flags indicate the type of lock desired. </param>
        /// <returns> Returns true if the document lock is successful.</returns>
        bool LockDocument(NativeMethods.LockFlags flags)
        {
            if (_isLocked)
            {
                return false;
            }
            
            _isLocked       = true;
            _lockFlags      = flags;

            return true;
        }

        /// <summary>
        /// Attempts to lock the document with the params received..
        /// </summary>
        /// <param name="flags"> Flags indicate the type of lock desired. </param>
        /// <returns> Returns true if the document lock is successful.</returns>
        internal bool InternalLockDocument(NativeMethods.LockFlags flags)
        {
            _internalLockFlags    = flags;
            return true;
        }

        /// <summary>
        /// Forces the control to unlock the document.
        /// </summary>
        internal void InternalUnlockDocument()
        {            
            _internalLockFlags    = 0;
        }

        /// <summary>
        /// Determines if document is locked.
        /// </summary>
        /// <returns> Returns true if the document is LOCKED.</returns>
        bool IsLocked(NativeMethods.LockFlags lockFlags)
        {
            // Any internal lock held by the control passes every lock check, read or read-write,
            // whatever flags were requested.
            if (_internalLockFlags != 0)
            {   //For every operations Controls need to issue internal locks
                //In this phase it is implicity READWIRTE
                return true;
            }

            // Every requested bit must be present: a read-only lock fails a TS_LF_READWRITE check,
            // while a read-write lock passes a TS_LF_READ check.
            return (_lockFlags & lockFlags) == lockFlags;
        }
                
        void InternalSelect(int selectionStart, int selectionEnd)
        {           
            _textView.Select(selectionStart, selectionEnd);
        }
        
        /// <summary>
        /// Tests the range of text where text will be inserted or replaced.
        /// </summary>
        /// <param name="acpTestStart"> Starting position of the replacement in cch units. </param>
        /// <param name="acpTestEnd"> ending position of the replacement in cch units, or -1 to indicate basic insertion point. </param>
        /// <param name="cch"> Number of helper to be replaced. </param>
        /// <param name="acpStart"> The starting position of the text that is inserted or replaced after the method returns. </param>
        /// <param name="acpEnd"> The ending position of the text that is inserted or replaced after the method returns. </param>
        void TestInsert(int acpTestStart, int acpTestEnd, int cch, out int acpStart, out int acpEnd)
        {
            if (acpTestStart > acpTestEnd)
            {
                throw new COMException("TextStore: Invalid arguments.", E_INVALIDARG);
            }
            
            // Just conform to the rules. We don't enforce any rules.
            acpStart            = acpTestStart;
            acpEnd              = acpTestStart + cch;                                                
        }

        /// <summary>
        /// Initializes TextStore and adds itself as the only document to the TSF.
        /// </summary>
        /// <param name="_threadMgr"> The thread manager to associate this TextStore with. </param>
        /// <param name="_categoryMgr"> The category manager that specifies the objects that belong to a category. </param>
        /// <param name="_clientID"> The client identifier. </param>
        internal void Initialize(UnsafeNativeMethods.ITfThreadMgr2 _threadMgr, UnsafeNativeMethods.ITfCategoryMgr _categoryMgr, int _clientID)
        {      
        }
        #endregion

        internal void NotifySelectionChanged()
        {
            //Let TSF-Core(if any) recognize selection change
            if (HasSink)
            {
                _sink.TextStoreACPSink.OnSelectionChange();
            }
        }

        void GetCurrentSelection()
        {
            //Retreive actual selection in the view
            _acpStart   = _textView.SelectionStartACP;
            _acpEnd     = _textView.SelectionEndACP;
        }

        internal void NotifyTextChanged()
        {
            // A text change that the store made itself only re-arms the flag, and no notification
            // goes to the sink.
            if (!_textChangedNotify)
            {
                //If not changed in AcpTextview, re-enable for future changes.
                _textChangedNotify = true;
                return;
            }

            //With TSF Core
            if (HasSink)
            {
                // The whole document is reported as changed, from offset 0 through the length last
                // reported to the new length.
                NativeMethods.TS_TEXTCHANGE change  = new NativeMethods.TS_TEXTCHANGE();

                change.oldEnd   = _textOldLength;
                change.start    = 0;
                change.newEnd   = TextLength; 

                //Ideally this should happen inside an exclusive lock.
                _sink.TextStoreACPSink.OnTextChange(0, ref change);
                // The current length is kept as the old end for the next whole-document
                // notification.
                _textOldLength  = TextLength;
            }
        }

        internal void NotifyTextChanged(int selectionStart, int oldEnd, int newEnd)
        {
            if (HasSink)
            {
                NativeMethods.TS_TEXTCHANGE    change;
                change              = new NativeMethods.TS_TEXTCHANGE();
                // A negative old end is raised to 0 before it is passed to the sink.
                if (oldEnd < 0)
                {
                    oldEnd          = 0;
                }

                change.oldEnd       = oldEnd;
                change.start        = selectionStart;
                change.newEnd       = newEnd;
                _sink.TextStoreACPSink.OnTextChange(0, ref change);
            }
        }

        /// <summary>
        /// Rebuilds the list of attribute values that RetrieveRequestedAttrs hands out; the list is
        /// reused when it already exists.
        /// </summary>
        private void PrepareAttributes(Windows.UI.Xaml.Input.InputScope inputScope, int count, Guid[] filterAttributes)
        {
            //Description"
            // filterAttributes specifies which attributes the TIP is interested in. 
            // If the array, count is 0 and the TIP is interested in all the attribute which TS supports.
            // If the array, count is not 0 and the TIP is only interested in the given attributes.
            // So the control must exam TIPs interests when enumerating one attribute at a time starting from attribute 0. 
            
            if (_preparedattributes != null)
            {
                _preparedattributes.Clear();
            }
            else
            {
                _preparedattributes = new ArrayList(count);
            }

            for (int ii = 0; ii < _supportingattributes.Length; ii++)
            {
                if (count != 0)
                {
                    bool found = false;

                    // A supported attribute is kept only when its GUID appears in the filter.
                    for (int j = 0; j < count; j++)
                    {
                        if (_supportingattributes[ii].Guid.Equals(filterAttributes[j]))
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        continue;
                    }
                }

                // ATTRVAL is a filter on attributes.
                //tagTS_ATTRVAL in TSATTRS.H
                NativeMethods.TS_ATTRVAL attrItem = new NativeMethods.TS_ATTRVAL();
                attrItem.attributeId                = _supportingattributes[ii].Guid;
                attrItem.overlappedId               = (int)_supportingattributes[ii].Style;
                attrItem.val                        = new NativeMethods.VARIANT();
                // The VARIANT must not be finalized here, because it carries an IUnknown pointer
                // for the caller.
                attrItem.val.SuppressFinalize();

                switch (_supportingattributes[ii].Style)
                {
                    case AttributeStyle.InputScope:     //InputScope
                        InputScopeAttribute scope       = new InputScopeAttribute(inputScope);
                        attrItem.val.vt                 = NativeMethods.VARIANT.VARENUM.VT_UNKNOWN;
                        // The input scope goes to the caller as a COM IUnknown pointer stored in
                        // the VARIANT.
                        attrItem.val.data1.Value        = Marshal.GetIUnknownForObject(scope);
                         
                        UnsafeNativeMethods.ITfInputScope IScope = scope as UnsafeNativeMethods.ITfInputScope;
                        IntPtr ppph;
                        int pc;
                        IScope.GetPhrase(out ppph, out pc);

                        break;
                    default:
                        break;
                }

                _preparedattributes.Add(attrItem);
            }
        }

        /// <summary>
        /// The touch keyboard counts as visible when the input pane covers some part of the view,
        /// meaning its occluded height is greater than zero.
        /// </summary>
        private bool IsTouchKeypadVisible()
        {
            InputPane currentInputPane = InputPane.GetForCurrentView();
            if(currentInputPane == null)
            {
                return false;
            }

            Windows.Foundation.Rect occludedRect = currentInputPane.OccludedRect;
            return occludedRect.Height > 0;
        }

        /// <summary>
        /// Associates the EditSessionCollection with the TextStore.
        /// </summary>
        /// <param name="editCookie"> Value representing an unique identifier for the TextStore. </param>
        public void SetEditCookie(int editCookie)
        {
            _editViewCookie = editCookie;
        }

        #region Properties
        /// <summary>
        /// Gets the text of the associated view.
        /// </summary>
        public string Text
        {
            get
            {
                return _textView.Text;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the length of the text of the associated view.
        /// </summary>
        public int TextLength
        {
            get
            {
                return Text.Length;
            }
        }

        /// <summary>
        /// Gets whether an advise sink is connected.
        /// </summary>
        public bool HasSink
        {
            get
            {
                return _hasSink;
            }
        }

        /// <summary>
        /// Gets whether the current selection holds an intermediate character.
        /// </summary>
        public bool HasIntermediateChar
        {
            get
            {
                return _hasIntermediateChar;
            }
        }

        /// <summary>
        /// Gets whether text changes are notified.
        /// </summary>
        public bool TextChangedNotify
        {
            get
            {
                return _textChangedNotify;
            }
        }

        /// <summary>
        /// Gets whether selection changes are notified.
        /// </summary>
        public bool SelectionChangedNotify
        {
            get
            {
                return _selectionChangedNotify;
            }
        }

        /// <summary>
        /// Gets whether the document is locked by TSF.
        /// </summary>
        public bool IsLockedByTSF
        {
            get
            {
                return _isLocked;
            }
        }

        internal AdviseSinkInstance SINK
        {
            get
            {
                return _sink;
            }
        }
        #endregion

        internal class InputScopeAttribute : UnsafeNativeMethods.ITfInputScope
        {
            private Windows.UI.Xaml.Input.InputScope _inputScope;
            
            internal InputScopeAttribute(Windows.UI.Xaml.Input.InputScope inputscope)
            {
                _inputScope = inputscope;
            }
            
            [System.Security.SecurityCritical]
            public void GetInputScopes(out IntPtr ppinputscopes, out int count)
            {
                // Each input scope name is written into a CoTaskMem array as a 32-bit value; the
                // caller takes ownership of that memory.
                if (_inputScope != null)
                {
                    int offset = 0;

                    count = _inputScope.Names.Count;
                    try
                    {
                        ppinputscopes = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int32)) * count);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw new COMException("InputScopeAttribute_E_OUTOFMEMORY", E_OUTOFMEMORY);
                    }
                    
                    for (int ii = 0; ii < count; ii++)
                    {
                        Marshal.WriteInt32(ppinputscopes, offset, (int)_inputScope.Names[ii].NameValue);
                        offset += Marshal.SizeOf(typeof(Int32));
                    }
                    return;
                }

                //setting Inputscope with ii=0 for text content scope if InputScope is not set
                ppinputscopes = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int32)));
                Marshal.WriteInt32(ppinputscopes, 0);
                count = 1;
            }

            [System.Security.SecurityCritical]
            public int GetPhrase(out IntPtr ppbstrPhrases, out int count)
            {
                ppbstrPhrases   = IntPtr.Zero;
                count           = 0;

                return S_FALSE;
            }

            public int GetRegularExpression(out String desc)
            {
                desc            = null;

                return S_FALSE;
            }

            public int GetSRGC(out String desc)
            {
                desc            = null;

                return S_FALSE;
            }

            public int GetXML(out String desc)
            {
                desc            = null;

                return S_FALSE;
            }
        }

        #region Private Structs/ Enums and map for attributes

        private struct TextServicesAttribute
        {
            private Guid        _guid;
            private AttributeStyle   _style;

            internal TextServicesAttribute(Guid guid, AttributeStyle style)
            {
                _guid   = guid;
                _style  = style;
            }

            internal Guid Guid
            {
                get 
                {
                    return _guid;
                }
            }

            internal AttributeStyle Style
            {
                get 
                {
                    return _style;
                }
            }
        }

        //Add with new attribute styles
        private enum AttributeStyle
        {
            InputScope                  = 0,
        }
        #endregion
        
        #region TextServicesAttributes Supported
        private static readonly TextServicesAttribute[] _supportingattributes = 
        {
            new TextServicesAttribute(NativeMethods.GUID_PROP_INPUTSCOPE,
                                      AttributeStyle.InputScope),
        };
        #endregion

        #region IITfContextOwnerCompositionSink

        // Notification for composition start position update. The new composition 
        // position is passed in the parameter.
        // It returns false if we don't want to handle the composition there.
        // Otherwise returns true.
        public void OnStartComposition(UnsafeNativeMethods.ITfCompositionView view, out bool ok)
        {
            ok = true;
            // Each new composition starts out flagged as not coming from the touch keyboard;
            // OnUpdateComposition sets the flag again.
            _inputWithTouchKeypad = false;
            NotifyStartComposition(new CompositionEventArgs(view));
        }

        // Notification for composition end position update. The new composition 
        // position is passed in the parameter.
        public void OnUpdateComposition(UnsafeNativeMethods.ITfCompositionView view, UnsafeNativeMethods.ITfRange rangeNew)
        {
            // A null rangeNew means the composition range itself changed, so it is read from the
            // view; only this path checks whether the touch keyboard is being used.
            if (rangeNew == null)
            {
                view.GetRange(out rangeNew);
                _inputWithTouchKeypad = this.IsTouchKeypadVisible();
            }
            NotifyUpdateComposition(new CompositionEventArgs(view, rangeNew));
        }

        // Notification for composition end position update. The new composition 
        // position is passed in the parameter.
        public void OnEndComposition(UnsafeNativeMethods.ITfCompositionView view)
        {
            NotifyEndComposition(new CompositionEventArgs(view));
        }
        #endregion

        #region TIPs TextStore interface

        // Property range manager.
        TextServicesDisplayAttributePropertyRanges _propertyRanges;
        /// <summary>
        /// The property range manager is created on first use.
        /// </summary>
        private TextServicesDisplayAttributePropertyRanges PropertyRanges
        {
            get 
            {
                if (_propertyRanges == null)
                {
                    _propertyRanges = new TextServicesDisplayAttributePropertyRanges(this);
                }

                return _propertyRanges;
            }
        }
        
        /// <summary>
        /// Sent by a Text Services Framework (TSF) manager when it has finished making text that is held by the document.
        /// </summary>
        /// <param name="context"> A pointer to the ITfContext interface representing the document context for the edit session. </param>
        /// <param name="ecReadOnly"> An edit cookie bit flag. A text service should call the TF_TEXTEDIT_ENDREADONLY inline function to get this value from the ecReadOnly parameter of OnEndEditCall. </param>
        /// <param name="editRecord"> A pointer to an ITfRange object that represents a range of the text document that is currently locked and is the subject of the edit operation wrapped by this call to OnEndEdit. The receiver of this method should not store an edit record or use an edit record outside the context of a text service sink callback such as OnEndEdit. </param>
        public void OnEndEdit(UnsafeNativeMethods.ITfContext context, int ecReadOnly, UnsafeNativeMethods.ITfEditRecord editRecord)
        {
            // The property ranges are updated before EndEdit is raised, so handlers see the ranges
            // that belong to this edit.
            PropertyRanges.OnEndEdit(context, ecReadOnly, editRecord);
            this.NotifyEndEdit();
        }
        
        /// <summary>
        /// Represents the exclusion period of time where the exclusive lock on document.
        /// </summary>
        public event EventHandler EndEdit;

        void NotifyEndEdit()
        {
            if (EndEdit != null)
            {
                EndEdit(this, EventArgs.Empty);
            }
        }
        #endregion

        #region CompositionView
        /// <summary>
        /// Gets the list of TextRange for the text changed by the composition. 
        /// This is the read only info about the text changed by composition.
        /// </summary>
        public List<TextRange> Ranges
        {
            get 
            {
                return PropertyRanges.Ranges;
            }
        }

        #region Text Composition
        /// <summary>
        /// Represents the start of the composition
        /// </summary>
        public event EventHandler<CompositionEventArgs> StartComposition;
        /// <summary>
        /// Notifies the start of composition.
        /// </summary>
        /// <param name="e"> Represents info about the text selection and composition</param>
        protected virtual void NotifyStartComposition(CompositionEventArgs e)
        {
            if (StartComposition != null)
                StartComposition(this, e);
        }

        /// <summary>
        /// Event to notify the update of composition.
        /// </summary>
        public event EventHandler<CompositionEventArgs> UpdateComposition;
        /// <summary>
        /// Notifies the update of the composition
        /// </summary>
        /// <param name="e"> represents info about the text range that is updated by the composition. </param>
        protected virtual void NotifyUpdateComposition(CompositionEventArgs e)
        {
            if (UpdateComposition != null)
                UpdateComposition(this, e);
        }

        /// <summary>
        /// Represents the exclusion period of time where the composition ends.
        /// </summary>
        public event EventHandler<CompositionEventArgs> EndComposition;

        /// <summary>
        /// Raises events representing the end of composition.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void NotifyEndComposition(CompositionEventArgs e)
        {
            if (EndComposition != null)
                EndComposition(this, e);
        }
        #endregion CompositionView

        #region DocumentUnLockEvent
        /// <summary>
        /// Represents the freedom from the exclusive lock on the document.
        /// </summary>
        public event EventHandler DocumentUnLocked;
        /// <summary>
        /// Raises the event for the exclusion period after exclusive lock is freed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDocumentUnLocked(EventArgs e)
        {
            if (DocumentUnLocked != null)
            {
                DocumentUnLocked(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Member represting composition events information.
        /// </summary>
        public class CompositionEventArgs
        {
            private UnsafeNativeMethods.ITfCompositionView _view;
            private UnsafeNativeMethods.ITfRange _rangeNew;

            /// <summary>
            /// Event representing the Composition start and composition completion.
            /// </summary>
            /// <param name="compositionView"> Represents the composition view for the composition. </param>
            public CompositionEventArgs(UnsafeNativeMethods.ITfCompositionView compositionView)
            {
                _view = compositionView;
                _rangeNew = null;
            }

            /// <summary>
            /// Event representing the Composition start and composition completion.
            /// </summary>
            /// <param name="compositionView"> Represents the composition view for the composition. </param>
            /// <param name="rangeNew"> Range which is affected by the composition. </param>
            public CompositionEventArgs(UnsafeNativeMethods.ITfCompositionView compositionView, UnsafeNativeMethods.ITfRange rangeNew)
            {
                _view = compositionView;
                _rangeNew = rangeNew;
            }

            /// <summary>
            /// Monitors the change in the composition of the text view.
            /// </summary>
            public UnsafeNativeMethods.ITfCompositionView CompositionView
            {
                get
                {
                    return _view;
                }
            }

            /// <summary>
            /// Gets the ITfRange representing the Range which is changed by the composition.
            /// </summary>
            public UnsafeNativeMethods.ITfRange RangeNew
            {
                get
                {
                    return _rangeNew;
                }
            }
        } 
        #endregion CompositionView

        #region AdviseSink Instance
        /// <summary>
        /// A simple struct for advise sink.
        /// </summary>
        public struct AdviseSinkInstance
        {
            public object Unknown;
            public UnsafeNativeMethods.ITextStoreACPSink TextStoreACPSink;
            public NativeMethods.AdviseFlags Mask;
        }
        #endregion

#region IDisposable
        /// <summary>
        /// Explicit called to clean up unmanaged resources in TextStore
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. Only unmanaged resources can be disposed.</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Disposing a second time does nothing, because the sink references are already
            // cleared.
            if (!this._disposed)
            {
                // Remove the advise sink
                if (this._sink.TextStoreACPSink != null)
                {
                    // The sink is released through both of its stored references, the typed
                    // interface and the object, and each is fully released.
                    Marshal.FinalReleaseComObject(this._sink.TextStoreACPSink);
                }
                if (this._sink.Unknown != null)
                {
                    Marshal.FinalReleaseComObject(this._sink.Unknown);
                }
                this._sink.Unknown = null;
                this._sink.TextStoreACPSink = null;
                this._sink.Mask = 0;
                this._hasSink = false;

                _disposed = true;
            }
        }
#endregion
    }
#endregion

}
