using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.Const;

namespace C1.Win.NormeRel
{
    /// <summary>Represents the history of actions in the editor control.</summary>
    /// <remarks>
    /// <para>It allows you to undo and redo your last actions in editor control.</para>
    /// </remarks>
    public class History
    {
        /// <summary>
        /// Null until InitIfNeeded finds a browser document; Reset sets it back to null, so every
        /// MSHTML path checks it first.
        /// </summary>
        private HTML.IOleUndoManager m_undoManager = null;
        private C1WebBrowserBase m_webBrowser = null;
        private UndoRedoEditDesigner m_designer = null;
        /// <summary>
        /// Set while this class runs UndoTo or RedoTo, so that Ctrl+Z or Ctrl+Y keydowns raised
        /// during the pumped messages do not start a nested undo or redo.
        /// </summary>
        private bool m_disableDesinger = false;

        /// <summary>
        /// When set, every public operation goes to the source editor and the MSHTML undo manager
        /// is not used.
        /// </summary>
        private SourceEditor m_sourceEditor = null;

        #region ** constructor
        internal History()
        {
        }
        #endregion

        #region ** public interface
        /// <summary>Proceed <paramref name="count"/> undo-actions from the history to undo the last editor changes.</summary>
        /// <param name="count">A count of the actions for perform.</param>
        public void Undo(int count)
        {
            // The CanUndo check runs before the source-editor branch, so a count is passed on only
            // when at least one action exists.
            if (!CanUndo) { return; }

            if (m_sourceEditor != null) { m_sourceEditor.Undo(count); return; }

            // Only filled when one of the last count units carries a transaction description;
            // otherwise BeginUndoRedoAction gets null.
            string redoTransactionName = null;
            HTML.IOleUndoUnit undoUnit = GetIOleUndoUnit(count, out redoTransactionName);
            // Null when the stack holds fewer non-action units than count, so nothing is undone.
            if (undoUnit == null) { return; }

            try
            {
                m_disableDesinger = true;

                m_webBrowser.BeginUndoRedoAction(redoTransactionName);
                m_undoManager.UndoTo(undoUnit);
                // Lets queued messages from the undo run while the designer guard is still set.
                Application.DoEvents();
            }
            catch (Exception)
            {
            }
            finally
            {
                // The flag is cleared and the browser action is ended even when UndoTo throws,
                // because the exception is swallowed above.
                m_disableDesinger = false;
                m_webBrowser.EndUndoRedoAction();
            }
        }

        /// <summary>Proceed <paramref name="count"/> redo-actions from the history to redo the editor changes.</summary>
        /// <param name="count">A count of the actions for perform.</param>
        public void Redo(int count)
        {
            if (!CanRedo) { return; }

            if (m_sourceEditor != null) { m_sourceEditor.Redo(count); return; }

            string redoName = null;
            HTML.IOleUndoUnit redoUnit = GetIOleRedoUnit(count, out redoName);
            if (redoUnit == null) { return; }

            try
            {
                m_disableDesinger = true;

                // A redo gets the transaction name plus the redo postfix, so it can be told apart
                // from the undo of the same transaction.
                m_webBrowser.BeginUndoRedoAction(redoName == null ? null : redoName + IDs.TransactionRedoPostfix);
                m_undoManager.RedoTo(redoUnit);
                Application.DoEvents();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_disableDesinger = false;
                m_webBrowser.EndUndoRedoAction();
            }
        }

        /// <summary>Gets a string array for all actions, which can be undo by editor.</summary>
        /// <returns>A string array for all actions, which can be undo by editor.</returns>
        public string[] UndoList { get { return GetUndoList(true); } }

        /// <summary>Gets a string array for all actions, which can be redo by editor.</summary>
        /// <returns>A string array for all actions, which can be redo by editor.</returns>
        public string[] RedoList { get { return GetRedoList(true); } }

        internal void Undo()
        {
            Undo(1);
        }

        internal void Redo()
        {
            Redo(1);
        }

        internal bool CanUndo
        {
            get { return AreUndoActionsAvailable(); }
        }

        internal bool CanRedo
        {
            get { return AreRedoActionsAvailable(); }
        }

        internal string LastUndoName
        {
            get
            {
                // An empty string means there is no action, not that the action has no name.
                if (!CanUndo) { return ""; }
                
                if (m_sourceEditor != null) { return m_sourceEditor.LastUndoName; }

                string lastDescription = m_undoManager.GetLastUndoDescription();
                // Plain MSHTML action entries are skipped. Only the enumerator finds the nearest
                // named unit below them.
                if (lastDescription != MSHTMLSpecialActions.Action) { return GetReadableTransactionName(lastDescription); }

                HTML.IEnumOleUndoUnits undoEnum = m_undoManager.EnumUndoable();
                lastDescription = GetTransactionName(undoEnum);
                Common.ReleaseComObject(undoEnum);
                return GetReadableTransactionName(lastDescription);
            }
        }
        internal string LastRedoName
        {
            get
            {
                if (!CanRedo) { return ""; }
                
                if (m_sourceEditor != null) { return m_sourceEditor.LastRedoName; }

                string lastDescription = m_undoManager.GetLastRedoDescription();
                // Here the readable form is applied only to the direct description, while the
                // enumerated name from GetTransactionName is already readable.
                if (lastDescription != MSHTMLSpecialActions.Action) { return GetReadableTransactionName(lastDescription); }

                HTML.IEnumOleUndoUnits redoEnum = m_undoManager.EnumRedoable();
                string ret = GetTransactionName(redoEnum);
                Common.ReleaseComObject(redoEnum);
                return ret;
            }
        }

        #endregion

        #region ** internal

        internal void InitIfNeeded(SourceEditor sourceEditor)
        {
            // A source editor that has its own browser uses the MSHTML history; only a browserless
            // one is kept as the delegate.
            if (sourceEditor.WebBrowser != null) { InitIfNeeded(sourceEditor.WebBrowser); return; }
            m_sourceEditor = sourceEditor;
        }

        internal void InitIfNeeded(C1WebBrowserBase browser)
        {
            // Runs once: later calls do nothing until Reset clears the manager. Without a loaded
            // document there is nothing to query.
            if (m_undoManager != null || browser == null || browser.Document == null) { return; }

            m_webBrowser = browser;

            // Get the IOleUndoManager:
            HTML.IServiceProvider documentService = m_webBrowser.Document as HTML.IServiceProvider;
            // The interface GUID is used both as the service ID and as the requested interface ID.
            Guid SID_SOleUndoManager = typeof (HTML.IOleUndoManager).GUID;
            Guid IID_IUnknown = typeof(HTML.IOleUndoManager).GUID;
            IntPtr manager;

            documentService.QueryService(ref SID_SOleUndoManager, ref IID_IUnknown, out manager);
            // Wrap RCW with undo manager interface:
            m_undoManager = (HTML.IOleUndoManager)Marshal.GetObjectForIUnknown(manager);
            // GetObjectForIUnknown holds its own reference, so the one added by QueryService is
            // dropped here.
            Marshal.Release(manager);

            if (m_undoManager == null) { return; }

            // Create designer and register it
            m_designer = new UndoRedoEditDesigner(this);
            // The designer is registered only after the manager is obtained, so its Ctrl+Z and
            // Ctrl+Y handling always has a manager to work with.
            Common.RegisterDesigner(m_webBrowser.Document, m_designer);
        }

        /// <summary>Initialize history as new.</summary>
        /// <remarks>For current frames.</remarks>
        internal void Reset()
        {
            // For the source editor, Reset clears its history instead of dropping a COM manager.
            if (m_sourceEditor != null) { m_sourceEditor.ClearHistory(); return; }
            if (m_undoManager != null)
            {
                Common.ReleaseComObject(m_undoManager);
                m_undoManager = null;
            }
        }

        /// <summary>
        /// The result lists the most recent action first, because each entry is inserted at the
        /// front.
        /// </summary>
        internal string[] GetUndoList(bool getReadableDescriptions)
        {
            if (m_sourceEditor != null) { return m_sourceEditor.UndoList; }
            // An empty array, not null, is returned before initialization.
            if (m_undoManager == null) { return new string[] { }; }
            HTML.IEnumOleUndoUnits undoEnum = m_undoManager.EnumUndoable();
            string[] ret = GetTransactionNameArray(undoEnum, getReadableDescriptions);
            Common.ReleaseComObject(undoEnum);
            return ret;
        }
        internal string[] GetRedoList(bool getReadableDescriptions)
        {
            if (m_sourceEditor != null) { return m_sourceEditor.RedoList; }
            if (m_undoManager == null) { return new string[] { }; }
            HTML.IEnumOleUndoUnits redoEnum = m_undoManager.EnumRedoable();
            string[] ret = GetTransactionNameArray(redoEnum, getReadableDescriptions);
            Common.ReleaseComObject(redoEnum);
            return ret;
        }

        internal void Clear()
        {
            if (m_sourceEditor != null) { m_sourceEditor.ClearHistory(); return; }
            if (m_undoManager == null) { return; }
            // Turning the manager off and on again drops both the undo stack and the redo stack.
            m_undoManager.Enable(false);
            m_undoManager.Enable(true);
        }

        #endregion


        #region ** private

        private string[] GetTransactionNameArray(HTML.IEnumOleUndoUnits list, bool getReadableDescriptions)
        {
            List<string> ret = new List<string>();

            string strDescription = null;
            IntPtr pContainer = IntPtr.Zero;
            while (true)
            {
                int fetched;
                list.Next(1, out pContainer, out fetched);
                // The loop ends when the enumerator yields no more units.
                if (fetched != 1 || pContainer == IntPtr.Zero) { break; }

                HTML.IOleUndoUnit unit = (HTML.IOleUndoUnit) System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pContainer);
                unit.GetDescription(out strDescription);
                if (strDescription != MSHTMLSpecialActions.Action)
                {
                    // Plain MSHTML action entries are left out. Example: units A, action, B are
                    // returned as B, A.
                    ret.Insert(0, getReadableDescriptions ? GetReadableTransactionName(strDescription) : strDescription);
                }
                Common.ReleaseComObject(unit);
            }

            return ret.ToArray();
        }

        private string GetTransactionName(HTML.IEnumOleUndoUnits list)
        {
            string strDescription = "";
            IntPtr pContainer = IntPtr.Zero;
            int fetched = 0;
            HTML.IOleUndoUnit unit = null;

            bool isFind = false;
            while (!isFind)
            {
                list.Next(1, out pContainer, out fetched);
                // If only action entries remain, isFind stays false and the method returns an
                // empty string.
                if (fetched != 1 || pContainer == IntPtr.Zero) { break; }

                unit = (HTML.IOleUndoUnit) System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pContainer);
                unit.GetDescription(out strDescription);

                // Skip all non-transaction actions of MSHTML.
                isFind = (strDescription != MSHTMLSpecialActions.Action);
                Common.ReleaseComObject(unit);
            }

            if (!isFind) { return ""; }
            return GetReadableTransactionName(strDescription);
        }

        private bool AreUndoActionsAvailable()
        {
            if (m_sourceEditor != null) { return m_sourceEditor.CanUndo; }

            if (m_undoManager == null) { return false; }

            HTML.IEnumOleUndoUnits undoList = m_undoManager.EnumUndoable();
            bool ret = HasAnyActions(undoList);
            Common.ReleaseComObject(undoList);
            return ret;
        }

        private bool AreRedoActionsAvailable()
        {
            if (m_sourceEditor != null) { return m_sourceEditor.CanRedo; }

            if (m_undoManager == null) { return false; }
            
            HTML.IEnumOleUndoUnits redoList = m_undoManager.EnumRedoable();
            bool ret = HasAnyActions(redoList);
            Common.ReleaseComObject(redoList);
            return ret;
        }

        /// <summary>
        /// Reads one unit only. It answers whether the stack is non-empty, not how many units it
        /// holds.
        /// </summary>
        private bool HasAnyActions(HTML.IEnumOleUndoUnits unitsList)
        {
            IntPtr pContainer = IntPtr.Zero;
            int fetched;
            unitsList.Next(1, out pContainer, out fetched);
            if (fetched == 1 && pContainer != IntPtr.Zero)
            {
                // "Release" the returned unit, so it won't appear in the count any more.
                System.Runtime.InteropServices.Marshal.Release(pContainer);
            }

            // The result depends on fetched alone, even if the returned pointer is null.
            return (fetched == 1);
        }

        /// <summary>
        /// Returns the unit to undo to, counting only named units. For a count of 2 it is the
        /// second-newest named unit; the name goes out through redoTransactionName.
        /// </summary>
        private HTML.IOleUndoUnit GetIOleUndoUnit(int requiredNumber, out string redoTransactionName)
        {
            redoTransactionName = null;
            HTML.IEnumOleUndoUnits list = m_undoManager.EnumUndoable();

            // A ring sized to count keeps only the last count units seen, which are the newest in
            // this order.
            Common.LoopList containers = new Common.LoopList(requiredNumber, true);
            IntPtr pContainer = IntPtr.Zero;
            int fetched;
            string strDescription = null;
            
            while (true)
            {
                int ret = list.Next(1, out pContainer, out fetched);
                if (ret != 0 || fetched != 1 || pContainer == IntPtr.Zero) { break; }

                HTML.IOleUndoUnit unit = (HTML.IOleUndoUnit) Marshal.GetObjectForIUnknown(pContainer);
                // We want only one release, for the enumerator.
                Marshal.Release(pContainer);
                unit.GetDescription(out strDescription);
                if (strDescription != MSHTMLSpecialActions.Action)
                {
                    containers.Add(unit);
                }
                else
                {
                    Common.ReleaseComObject(unit);
                }
            }
            // All transactions (as Units) will removed, so free interface.
            Common.ReleaseComObject(list);

            for (int i = requiredNumber; i > 0; i--)
            {
                // Searches from the oldest of the kept units toward the newest for the first
                // transaction-named unit.
                HTML.IOleUndoUnit curUnit = containers.GetValue(containers.Count - i, false) as HTML.IOleUndoUnit;
                if (curUnit == null) { continue; }
                curUnit.GetDescription(out strDescription);
                if (strDescription.StartsWith(IDs.TransactionID))
                {
                    redoTransactionName = strDescription;
                    break;
                }
            }
            
            // Index Count - count is the oldest kept unit, the target for UndoTo. The true
            // argument presumably takes the ownership out of the ring.
            return containers.GetValue(containers.Count - requiredNumber, true) as HTML.IOleUndoUnit;
        }

        /// <summary>
        /// Like GetIOleUndoUnit, but a unit that follows a plain MSHTML action is dropped and
        /// released rather than kept.
        /// </summary>
        private HTML.IOleUndoUnit GetIOleRedoUnit(int requiredNumber, out string redoTransactionName)
        {
            redoTransactionName = null;
            HTML.IEnumOleUndoUnits list = m_undoManager.EnumRedoable();

            Common.LoopList containers = new Common.LoopList(requiredNumber, true);
            IntPtr pContainer = IntPtr.Zero;
            int fetched;
            string strDescription = null;
            bool doNeedLastTransaction = false;

            while (true)
            {
                int ret = list.Next(1, out pContainer, out fetched);
                if (ret != 0 || fetched != 1 || pContainer == IntPtr.Zero) { break; }

                HTML.IOleUndoUnit unit = (HTML.IOleUndoUnit) Marshal.GetObjectForIUnknown(pContainer);
                // We want only one release, for the enumerator.
                Marshal.Release(pContainer);
                unit.GetDescription(out strDescription);
                if (!doNeedLastTransaction) { containers.Add(unit); }
                else { Common.ReleaseComObject(unit); }
                // Decides whether the next unit is kept: only a unit preceded by a non-action
                // entry is added.
                doNeedLastTransaction = (strDescription == MSHTMLSpecialActions.Action);
            }
            // All transactions (as Units) will removed, so free interface.
            Common.ReleaseComObject(list);

            for (int i = requiredNumber; i > 0; i--)
            {
                HTML.IOleUndoUnit curUnit = containers.GetValue(containers.Count - i, false) as HTML.IOleUndoUnit;
                if (curUnit == null) { continue; }
                curUnit.GetDescription(out strDescription);
                if (strDescription.StartsWith(IDs.TransactionID))
                {
                    redoTransactionName = strDescription;
                    break;
                }
            }
            
            return containers.GetValue(containers.Count - requiredNumber, true) as HTML.IOleUndoUnit;
        }


        /// <summary>
        /// Strips the transaction prefix and everything up to the first dash. Example: prefix +
        /// "7-Bold" becomes "Bold". Other strings come back unchanged.
        /// </summary>
        private string GetReadableTransactionName(string fromIE)
        {
            if (fromIE.StartsWith(IDs.TransactionID))
            {
                string ret = fromIE.Substring(IDs.TransactionID.Length);
                int pos = ret.IndexOf("-");
                if (pos >= 0) { ret = ret.Substring(pos + 1); }
                return ret;
            }

            return fromIE;
        }

        #endregion

        #region ** internal classes

        private void Undo_Opened(object sender, EventArgs e)
        {
            Undo();
        }

        private void Redo_Opened(object sender, EventArgs e)
        {
            Redo();
        }
        #endregion




        /// <summary>
        /// Edit designer that takes over the Ctrl+Z and Ctrl+Y keys so that undo goes through this
        /// history rather than MSHTML's own handling.
        /// </summary>
        private class UndoRedoEditDesigner : HTML.IHTMLEditDesigner
        {
            private History m_parent;

            public UndoRedoEditDesigner(History parent)
            {
                m_parent = parent;
            }

            #region IHTMLEditDesigner Members

            /// <summary>Preliminary event handling that occurs before the built-in event handling occurs.</summary>
            /// <param name="inEvtDispId">The dispatch ID of the event.</param>
            /// <param name="pIEventObj">A pointer to the event object.</param>
            /// <returns>
            /// An HRESULT value indicating the operation is successful or fails. 
            /// A value of S_FALSE tells the MSHTML to call the built-in event handler after the event handler has finished processing.
            /// </returns>
            public int PreHandleEvent(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                // S_FALSE lets MSHTML go on with its own handling of every event.
                return (int)HTML.HTMLEditDesignerApiConstants.S_FALSE;
            }



            /// <summary>Additional event handling that occurs after the built-in event occurs.</summary>
            /// <param name="inEvtDispId">
            /// The dispatch ID of the event.
            /// </param>
            /// <param name="pIEventObj">
            /// A pointer to the event object.
            /// </param>
            /// <returns>
            /// 
            /// An HRESULT value indicating the operation is successful or fails. A value of S_FALSE tells the MSHTML to call 
            /// the built-in event handler after the event handler has finished processing.
            /// 
            /// </returns>
            public int PostHandleEvent(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                return (int)HTML.HTMLEditDesignerApiConstants.S_FALSE;
            }

            /// <summary>Handles predefined accelerator  keys before MSHTML handles them.</summary>
            /// <param name="inEvtDispId">
            /// The dispatch ID of the event.
            /// </param>
            /// <param name="pIEventObj">
            /// A pointer to the event object.
            /// </param>
            /// <returns>
            /// 
            /// An HRESULT value indicating the operation is successful or fails. A value of S_FALSE tells the MSHTML to call 
            /// the built-in event handler after the event handler has finished processing.
            /// 
            /// </returns>
            public int TranslateAccelerator(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                if (pIEventObj.CtrlKey)
                {
                    if (pIEventObj.keyCode == 'Z' || pIEventObj.keyCode == 'Y')
                    {
                        // Only the keydown runs the action; keyup and keypress are still reported
                        // as handled below.
                        if (pIEventObj.EventType == "keydown" && !m_parent.m_disableDesinger)
                        {
                            if (pIEventObj.keyCode == 'Z') { m_parent.Undo(); }
                            if (pIEventObj.keyCode == 'Y') { m_parent.Redo(); }
                        }
                        
                        // S_OK marks the key as handled, so MSHTML does not also run its built-in
                        // undo or redo.
                        return (int)HTML.HTMLEditDesignerApiConstants.S_OK;
                    }
                }

                return (int)HTML.HTMLEditDesignerApiConstants.S_FALSE;
            }

            /// <summary>
            /// Handles notifications that occur after the built-in event handling occurs.
            /// </summary>
            /// <param name="inEvtDispId">
            /// 
            /// The dispatch ID of the event.
            /// 
            /// </param>
            /// <param name="pIEventObj">
            /// 
            /// A pointer to the event object.
            /// 
            /// </param>
            /// <returns>
            /// 
            /// An HRESULT value indicating the operation is successful or fails. A value of S_FALSE tells the MSHTML to call 
            /// the built-in event handler after the event handler has finished processing.
            /// 
            /// </returns>
            public int PostEditorEventNotify(int inEvtDispId, HTML.IHTMLEventObj pIEventObj)
            {
                return (int)HTML.HTMLEditDesignerApiConstants.S_FALSE;
            }

            #endregion
        }
    }
}
