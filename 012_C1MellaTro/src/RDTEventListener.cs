/*
 * Reacts to running document table events to keep spell-check tasks, markers and per-buffer change
 * listeners in step with editor windows. Showing a window may recheck the file and recreate its
 * markers, then attaches a TextLinesEventsListener to the task's buffer; hiding a window stops the
 * background checker and marker provider and detaches the task's listener and markers. The final
 * unlock records in MarkersPosChanged whether unsaved edits may have moved markers, and that flag
 * is what makes the next show recheck the file.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace C1.MellaTro
{
    /// <summary>
    /// RDT stands for Running Document Table.
    /// </summary>
    internal class RDTEventListener : IVsRunningDocTableEvents
    {
        private IServiceProvider _provider;
        private uint _cookie;
        
        public RDTEventListener(IServiceProvider provider)
        {
            _provider = provider;
            IVsRunningDocumentTable rdt = (IVsRunningDocumentTable)_provider.GetService(typeof(SVsRunningDocumentTable));
            // The cookie received here is what Unadvise later hands back to the table.
            rdt.AdviseRunningDocTableEvents(this, out _cookie);
        }

        /// <summary>
        /// The cookie and provider are cleared in finally, so even if unsubscribing throws, a
        /// second call does nothing.
        /// </summary>
        public void Unadvise()
        {
            try
            {
                if (_cookie != 0)
                {
                    IVsRunningDocumentTable rdt = _provider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                    if (rdt != null)
                        rdt.UnadviseRunningDocTableEvents(_cookie);
                }
            }
            finally
            {
                _cookie = 0;
                _provider = null;
            }
        }

        int IVsRunningDocTableEvents.OnAfterAttributeChange(uint docCookie, uint grfAttribs)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The stops run even when the document moniker cannot be read, and the result of that
        /// moniker query, not always S_OK, is returned.
        /// </summary>
        int IVsRunningDocTableEvents.OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame)
        {
            Helper.BackgroundChecker.Stop(false);
            object o = null;
            int rval = pFrame.GetProperty((int)__VSFPROPID.VSFPROPID_pszMkDocument, out o);
            if (rval == VSConstants.S_OK && o != null)
            {
                string doc = (string)o;
                FileTask item = Helper.TaskProvider.Tasks[doc];
                if (item != null)
                    item.TextLinesListener = null;
                
                Helper.MarkerProvider.ReleaseFileMarkers(doc);
            }
            
            Helper.MarkerProvider.Stop(true);
            return rval;
        }

        int IVsRunningDocTableEvents.OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
        {
            return VSConstants.S_OK;
        }

        int IVsRunningDocTableEvents.OnAfterSave(uint docCookie)
        {
            return VSConstants.S_OK;
        }

        int IVsRunningDocTableEvents.OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame)
        {
            int currentVisibility = pFrame.IsVisible();
            int currentOnScreenVisibility;
            pFrame.IsOnScreen(out currentOnScreenVisibility);
            string fileName;
            IVsHierarchy hier;
            uint id;
            IntPtr punkDocData;
            // Only the file name and hierarchy are used, so the document data pointer, returned
            // with a reference added, is released at once.
            int rval = DocHelper.GetDocumentInfo(docCookie, out fileName, out hier, out id, out punkDocData);
            if (rval == VSConstants.S_OK)
            {
                if (punkDocData != IntPtr.Zero)
                    Marshal.Release(punkDocData);
                FileTask fi = Helper.TaskProvider.Tasks[fileName];
                Options opt = Helper.GetOptions(false);
                // True when a known file's markers may have moved since it was last closed, or
                // when typing checks are on and the file has no task yet.
                bool toCheck = (fi != null && fi.MarkersPosChanged) || (opt.CheckTyping && fi == null);
                bool doCheck = false;
                // A visible frame is rechecked only on a later show that needs it; a hidden frame
                // is rechecked on its first show while not yet on screen, even with toCheck false.
                // For example, fFirstShow 1 on an off-screen frame gives doCheck true and passes
                // toCheck false to RecheckAndRecreateMarkers.
                if (currentVisibility == VSConstants.S_OK)
                {
                    doCheck = fFirstShow == 0 && toCheck;

                }
                else
                {
                    doCheck = currentOnScreenVisibility == 0 && fFirstShow == 1;
                }
                
                if (doCheck)
                {
                    Helper.WriteProgressBar(false, Properties.Resources.RecreatingMarkers, 1, 1);

                    // A file the options no longer accept loses its task instead of being
                    // rechecked.
                    if (opt.IsValidItem(fileName))
                    {
                        string projectName = DocHelper.GetProjectName(hier);
                        Helper.ProjectItemChecker.RecheckAndRecreateMarkers(fileName, projectName, pFrame, toCheck);
                    }
                    else if (fi != null)
                    {
                        Helper.TaskProvider.Tasks.Remove(fileName);
                    }
                }

                // Read the task again because the recheck may have just created one.
                if (opt.CheckTyping)
                    fi = Helper.TaskProvider.Tasks[fileName];
                
                // A null listener means none is attached yet or it was dropped when the window
                // hid, so each task gets one buffer listener at a time.
                if (fi != null && fi.TextLinesListener == null)
                {
                    IVsTextView textView = VsShellUtilities.GetTextView(pFrame);
                    if (textView != null)
                    {
                        IVsTextLines buffer = null;
                        if (textView.GetBuffer(out buffer) == VSConstants.S_OK && buffer != null)
                            fi.TextLinesListener = new TextLinesEventsListener(buffer);
                    }
                }

                // Clears the progress text set above; RefreshTimeout runs only when toCheck was
                // true.
                if (doCheck)
                {
                    Helper.WriteProgressBar(true, string.Empty, 0, 0);
                    if (toCheck)
                        Helper.TaskProvider.RefreshTimeout();
                }

            }
            return VSConstants.S_OK;
        }

        int IVsRunningDocTableEvents.OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
        {
            // Only the final unlock matters, when no read or edit locks remain.
            if (dwReadLocksRemaining == 0 && dwEditLocksRemaining == 0)
            {
                IVsHierarchy hier;
                string fileName;
                uint id;
                IntPtr punkDocData;
                if (DocHelper.GetDocumentInfo(docCookie, out fileName, out hier, out id, out punkDocData) == VSConstants.S_OK)
                {
                    IVsPersistDocData data = null;
                    if (punkDocData != IntPtr.Zero)
                    {
                        try
                        {
                            // The wrapper is obtained before the raw reference is released in
                            // finally, so the pointer is freed even if the conversion fails.
                            data = Marshal.GetObjectForIUnknown(punkDocData) as IVsPersistDocData;
                        }
                        finally
                        {
                            Marshal.Release(punkDocData);
                        }
                    }
                    int isDocDataDirty;
                    if (data != null && data.IsDocDataDirty(out isDocDataDirty) == VSConstants.S_OK)
                    {
                        FileTask fi = Helper.TaskProvider.Tasks[fileName];
                        // Closing with unsaved changes sets the flag so the next show rechecks the
                        // file; closing a clean document clears it.
                        if (fi != null)
                            fi.MarkersPosChanged = isDocDataDirty == 1;
                    }
                }
            }
            return VSConstants.S_OK;
        }
    }
}
