/*
 * Runs a spell check over a set of files on a thread-pool thread and reports progress as each file
 * finishes. Start resets the counters and launches ProcessFiles through an asynchronous delegate
 * call. ProcessFiles hands each file to CheckFile and passes every result to OnFileChecked, which
 * updates the counts, the progress bar and the task list. OnCompleted runs when the loop ends,
 * clears the running and stop flags under syncRoot and raises Completed. Stop sets stopRequested,
 * which is passed into each file check and read by OnFileChecked and ViewRefresher, and it can
 * block until Completed fires.
 */
namespace C1.MellaTro
{
    using C1.MellaTro.Properties;
    using C1.Win.LandeRoChecker;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Remoting.Messaging;
    using System.Threading;
    using System.Windows.Forms;

    internal class BackgroundSpellChecker
    {
        /// <summary>
        /// Set by Stop and cleared by OnCompleted, both under syncRoot; the worker and view-refresh
        /// code read it without the lock.
        /// </summary>
        private bool stopRequested;
        private bool running;
        /// <summary>
        /// Progress counters reset by Start; checkedCount and issueCount grow in OnFileChecked and
        /// feed the status message.
        /// </summary>
        private uint checkedCount;
        private uint totalCount;
        private uint issueCount;
        public EventHandler Started;
        public EventHandler Completed;
        /// <summary>
        /// Static, so every instance shares it; it orders Stop against OnCompleted, so a stop
        /// request that arrives after the flags are cleared sees running as false and does nothing.
        /// </summary>
        private static object syncRoot = new object();

        public bool IsRunning()
        {
            return this.running;
        }

        private bool IsStopRequested()
        {
            return this.stopRequested;
        }

        public void Start(CaseInsensitiveDictionary files, bool crossAll)
        {
            // A second Start while a run is active throws; a null files argument returns without
            // raising Started or changing any state.
            if (!this.IsRunning())
            {
                if (files != null)
                {
                    if (this.Started != null)
                    {
                        this.Started(this, EventArgs.Empty);
                    }
                    // These task-list calls run before the run starts; Refresh runs here only when
                    // crossAll is set, and crossAll is also carried as the async state to
                    // OnCompleted.
                    PackageServices.GetSpellCheckManager().FileTasks().b();
                    PackageServices.GetSpellCheckManager().RefreshTasks2();
                    if (crossAll)
                    {
                        PackageServices.GetSpellCheckManager().Refresh();
                    }
                    ProcessFilesDelegate del = new ProcessFilesDelegate(this.ProcessFiles);
                    this.running = true;
                    this.issueCount = 0;
                    this.checkedCount = 0;
                    // Counters are reset before BeginInvoke so OnFileChecked never sees the
                    // previous run's values; progress starts at 0 of files.Count.
                    this.totalCount = (uint) files.Count;
                    PackageServices.ReportProgress(false, string.Empty, this.checkedCount, this.totalCount);
                    if (del != null)
                    {
                        // BeginInvoke runs ProcessFiles on a thread-pool thread, with
                        // OnFileChecked as the per-file callback, OnCompleted as the completion
                        // callback and crossAll as AsyncState.
                        del.BeginInvoke(files, new ProcessFileDelegate(this.OnFileChecked), new AsyncCallback(this.OnCompleted), crossAll);
                    }
                }
            }
            else
            {
                throw new InvalidOperationException(Resources.AlreadyRunning);
            }
        }

        public void Stop(bool wait)
        {
            // A fresh, unsignaled event for each call; Signal sets it when Completed is raised.
            WaitHandleSignaler signaler = new WaitHandleSignaler();
            signaler.Event = new ManualResetEvent(false);
            if (wait)
            {
                // The handler is attached before the running check, so a run that ends right after
                // the check still signals this event when OnCompleted raises Completed.
                this.Completed = (EventHandler) Delegate.Combine(this.Completed, new EventHandler(signaler.Signal));
            }
            lock (syncRoot)
            {
                if (this.IsRunning())
                {
                    this.stopRequested = true;
                }
                else
                {
                    // Nothing is running, so the method returns without waiting even when wait is
                    // true.
                    return;
                }
            }
            if (wait)
            {
                // Blocks the calling thread until OnCompleted raises Completed.
                signaler.Event.WaitOne();
            }
        }

        private void ProcessFiles(CaseInsensitiveDictionary files, ProcessFileDelegate callback)
        {
            // The loop itself does not test stopRequested; each remaining pair is still passed to
            // CheckFile, with IsStopRequested handed over as the aq callback.
            foreach (KeyValuePair<string, string> pair in files)
            {
                DocumentChecker document = PackageServices.GetMarkerRecreator().CheckFile(pair.Key, pair.Value, new aq(this.IsStopRequested));
                if (callback != null)
                {
                    callback(document);
                }
            }
        }

        private void OnFileChecked(DocumentChecker document)
        {
            // Bundles the document with this instance so ViewRefresher can read the owner's
            // stopRequested.
            FileCheckState state = new FileCheckState();
            state.Document = document;
            state.Owner = this;
            // After a stop request the result is dropped, and the counts, progress and tasks stay
            // as they were.
            if (!this.stopRequested)
            {
                this.issueCount += (uint) state.Document.h().Count;
                string format = Resources.StatusSpellCheck;
                uint num = this.checkedCount + 1;
                this.checkedCount = num;
                // For example, the third file of 10, adding 2 issues to 5 earlier ones, formats
                // the status with 3, 10 and 7.
                string strMessage = string.Format(format, num, this.totalCount, this.issueCount);
                PackageServices.ReportProgress(false, strMessage, this.checkedCount, this.totalCount);
                // Only documents whose h() collection is non-empty are registered with FileTasks
                // and redrawn in an open editor.
                if (state.Document.h().Count > 0)
                {
                    PackageServices.GetSpellCheckManager().FileTasks().a(state.Document);
                    IVsWindowFrame frame;
                    // Markers are redrawn only when the file is open in a text view frame and both
                    // the view and its lines can be obtained.
                    if (DocumentTableHelper.a(state.Document.g(), VSConstants.LOGVIEWID_TextView, out frame) && (frame != null))
                    {
                        ViewRefresher refresher = new ViewRefresher();
                        refresher.State = state;
                        if ((DocumentTableHelper.a(frame, out refresher.View, out refresher.Lines) == 0) && ((refresher.View != null) && (refresher.Lines != null)))
                        {
                            // The redraw is handed to the package's Invoke rather than run on this
                            // worker thread.
                            PackageServices.GetPackage().Invoke(new SendOrPostCallback(refresher.Refresh), null);
                        }
                    }
                    PackageServices.GetSpellCheckManager().RefreshTasks2();
                }
            }
        }

        private void OnCompleted(IAsyncResult result)
        {
            // EndInvoke rethrows any exception that ProcessFiles threw; the exception is kept and
            // shown only after the lock is released and the run is marked finished.
            Exception error = null;
            try
            {
                ((ProcessFilesDelegate) ((AsyncResult) result).AsyncDelegate).EndInvoke(result);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            lock (syncRoot)
            {
                this.running = false;
                this.stopRequested = false;
                // A full Refresh runs when the run was started with crossAll, which is the async
                // state, or when the manager still holds tasks.
                if (((bool) result.AsyncState) || (PackageServices.GetSpellCheckManager().GetTaskCount() > 0))
                {
                    PackageServices.GetSpellCheckManager().Refresh();
                }
                PackageServices.ReportProgress(true, string.Empty, 0, 0);
                if (this.Completed != null)
                {
                    // Completed is raised inside the lock after running is cleared, so a Stop that
                    // is waiting is released only once a new Start can succeed.
                    this.Completed(this, EventArgs.Empty);
                }
                // With CheckTyping on, the document given by DocumentTableHelper.a is opened again
                // by its canonical name.
                if (PackageServices.GetOptions(false).CheckTyping)
                {
                    IVsHierarchy hierarchy;
                    uint itemId;
                    DocumentTableHelper.a(out hierarchy, out itemId);
                    string canonicalName;
                    if ((hierarchy != null) && (hierarchy.GetCanonicalName(itemId, out canonicalName) == 0))
                    {
                        VsShellUtilities.OpenDocument(PackageServices.GetServiceProvider(), canonicalName);
                    }
                }
                SpellToolWindow.ShowResult(SpellCheckResult.b);
            }
            if (error != null)
            {
                MessageBox.Show(error.Message);
            }
        }

        /// <summary>
        /// Adapts the Completed event to a ManualResetEvent for Stop(true).
        /// </summary>
        private sealed class WaitHandleSignaler
        {
            public ManualResetEvent Event;

            internal void Signal(object sender, EventArgs e)
            {
                this.Event.Set();
            }
        }

        private sealed class FileCheckState
        {
            public DocumentChecker Document;
            public BackgroundSpellChecker Owner;
        }

        /// <summary>
        /// Runs through the package's Invoke and holds the view, its lines and the checked document
        /// so their markers can be redrawn.
        /// </summary>
        private sealed class ViewRefresher
        {
            public IVsTextView View;
            public IVsTextLines Lines;
            public FileCheckState State;

            internal void Refresh(object state)
            {
                lock (Locks.gh)
                {
                    // Count is read again on each pass, and the loop quits early once the owner's
                    // stop is requested; all the work is done under Locks.gh.
                    for (int i = 0; (i < this.State.Document.h().Count) && !this.State.Owner.stopRequested; i++)
                    {
                        PackageServices.GetSuppressionState().a(this.State.Document.h().a(i), this.View, this.Lines);
                    }
                }
            }
        }

        private delegate void ProcessFilesDelegate(CaseInsensitiveDictionary files, ProcessFileDelegate callback);

        private delegate void ProcessFileDelegate(DocumentChecker document);
    }
}
