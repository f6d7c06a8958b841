/*
 * Keeps an XML document and a browser's HTML document in step in both directions, and groups XML
 * edits into a single transaction that can be committed or rolled back. Browser change
 * notifications reach OnOnNotifyChange, which locks the XML document and lets HTMLSynchronizer
 * update it from the browser. XML node changes reach OnChange, which records them in
 * XmlChangedElements and, outside a transaction, pushes them to the browser through Synchronize.
 * The _syncInProgress flag makes Synchronize return early while browser-originated changes are
 * being written into the XML. Callers pair BeginTransaction with CommitTransaction or
 * RollbackTransaction.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using System.Windows.Forms;
using System.Xml;


namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Provides mutual synchronization for <see cref="System.Xml.XmlDocument"/> and MSHTML document
    /// </summary>
    internal class Synchronizer : IDisposable
    {
        /// <summary>
        /// Snapshot taken by BeginTransaction: a deep clone of the root element used by rollback,
        /// the title used as version name on commit, and the number of recorded changes at that
        /// moment, so rollback discards only the later ones.
        /// </summary>
        class Transaction
        {
            public XmlDocumentFragment XmlCloneDocument;
            public string Title;
            public int ChangedElementsIndex;

            public Transaction(string title, int changedElementsIndex)
            {
                // A null or empty title falls back to the default transaction name from the string
                // resources.
                Title = !string.IsNullOrEmpty(title) ? title : StringResources.sTransactionDefaultName;
                ChangedElementsIndex = changedElementsIndex;
            }
        }

        /// <summary>
        /// Occurs after document changed by Xml or browser
        /// </summary>
        internal event DocumentChangedEventHandler OnXmlDocumentChanged;

        NormeRel _editor;
        C1WebBrowserBase _browser;
        EditorXmlDocument _xmlDocument;

        XmlChangedElements _changedElements;
        HTMLSynchronizer _htmlSynchronizer;

        List<Transaction> _transactions;

        /// <summary>
        /// True only while OnOnNotifyChange runs; Synchronize returns early while it is set, so XML
        /// changes caused by browser edits are not applied back to the browser.
        /// </summary>
        bool _syncInProgress;

        /// <summary>
        /// Set by OnPreChange once an initial version has been saved and cleared by Synchronize; it
        /// decides whether Synchronize saves a new version, and its value is reported to
        /// OnXmlDocumentChanged handlers.
        /// </summary>
        bool _wasCloneDocumentCached;

        //  Filled only when _wasCloneDocumentCached == true and
        //  initial clone document was saved by the version with this name.
        string _tempVersionName;

        /// <summary>
        /// Initializes a new instance of the <see cref="Synchronizer"/> class.
        /// </summary>
        /// <param name="browser">The browser.</param>
        /// <param name="xmlDocument">The XML document.</param>
        public Synchronizer(NormeRel editor, C1WebBrowserBase browser, EditorXmlDocument xmlDocument)
        {
            _editor = editor;
            _browser = browser;
            _xmlDocument = xmlDocument;

            // Browser notifications drive XML updates, XML change events drive browser updates,
            // and the head-section pre-change event triggers the initial version save.
            _browser.OnNotifyChange += new NotifyChangeEventHandler(OnOnNotifyChange);
            _xmlDocument.OnChange += new XmlNodeChangedEventHandler(OnChange);
            _xmlDocument.OnBeforeChangeHeadSection += new XmlNodeChangedEventHandler(OnPreChange);

            _syncInProgress = false;
            _wasCloneDocumentCached = false;
            _tempVersionName = null;

            _changedElements = new XmlChangedElements(editor, browser);

            _htmlSynchronizer = new HTMLSynchronizer(editor);

            _transactions = new List<Transaction>();
        }

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        /// <param name="title">The title of transaction.</param>
        public void BeginTransaction(string title)
        {
            //  If this is the first transaction then clear all before changes state
            if (_transactions.Count == 0)
                _changedElements.RemoveFrom(0);

            //  Do not nest transactions.
            if (_transactions.Count == 1)
                throw new InvalidOperationException(StringResources.sErrorNestedTransaction);

            // The current change count marks where this transaction's records begin; with one
            // transaction already open the check above throws, so at most one transaction exists
            // at a time.
            Transaction transaction = new Transaction(title, _changedElements.Count);
            XmlDocumentFragment cloneDocument = null;

            // When the document has no child nodes no snapshot is taken and XmlCloneDocument stays
            // null, which makes a rollback remove whatever root element exists by then.
            if (_xmlDocument != null && _xmlDocument.Document != null && _xmlDocument.Document.FirstChild != null)
            {
                try
                {
                    // The clone is taken under the document's lock, and the finally block releases
                    // it even if cloning throws.
                    _xmlDocument.Lock();

                    //  "cloneDocument" is a document fragment. It's a trick that allows to have several 
                    //  root nodes.
                    cloneDocument = _xmlDocument.Document.CreateDocumentFragment();
                    // The deep clone copies the whole root subtree, so later edits to the live
                    // document leave the snapshot untouched; top-level nodes other than the root
                    // element are not captured.
                    cloneDocument.AppendChild(_xmlDocument.Document.DocumentElement.CloneNode(true));
                }
                finally
                {
                    _xmlDocument.Unlock();
                }
            }

            transaction.XmlCloneDocument = cloneDocument;

            _transactions.Add(transaction);
        }

        /// <summary>
        /// Commits the transaction.
        /// </summary>
        public void CommitTransaction()
        {
            if (_transactions.Count > 0)
            {
                // The title is read before the entry is removed because Synchronize uses it as the
                // version name; committing with no open transaction does nothing.
                string last_title = _transactions[_transactions.Count - 1].Title;

                // Since nesting is refused the count is 1 here, so a commit always pushes the
                // changes recorded during the transaction to the browser.
                if (_transactions.Count == 1)
                    Synchronize(last_title, true);

                _transactions.RemoveAt(_transactions.Count - 1);
            }
        }

        /// <summary>
        /// Rollback the transaction.
        /// </summary>
        public void RollbackTransaction()
        {
            if (_transactions.Count > 0)
            {
                // RollbackCloneDocument reads the last transaction, so it must run before
                // RemoveAt; the browser is not synchronized by a rollback.
                RollbackCloneDocument();
                _transactions.RemoveAt(_transactions.Count - 1);
            }
        }

        /// <summary>
        /// Verifies that transaction in progress.
        /// </summary>
        /// <returns>true if transaction in progress, false otherwise</returns>
        public bool HasOpenTransaction()
        {
            return _transactions.Count > 0;
        }

        /// <summary>
        /// Notifies changes in MSHTML document. Synchronizes XmlDocuments.
        /// </summary>
        void OnOnNotifyChange(object sender, NotifyChangeEventArgs e)
        {
            // The lock and the flag are set before the try block and are both undone in finally,
            // including when synchronization throws.
            _xmlDocument.Lock();
            _syncInProgress = true;

            try
            {
                bool bSuccess = false;

                // When the notification carries a source action description, the XML version with
                // that name is restored before the browser's change is applied on top of it.
                if (e.SourceChangeActionDescription != null)
                    _xmlDocument.RestoreVersion(e.SourceChangeActionDescription);

                //  If a SyncException occurs in Synchronize call, the whole document is synchronized.
                _htmlSynchronizer.Synchronize(sender as C1WebBrowserBase, _xmlDocument.Document, e, out bSuccess);
            }
            catch (SyncException)
            {
                // A SyncException from the incremental overload falls back to synchronizing the
                // whole document.
                _htmlSynchronizer.Synchronize(sender as C1WebBrowserBase, _xmlDocument.Document);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (e.PropertyName == null)
                {
                    IHTMLDocument2 document = _browser.Document;
                }

                _syncInProgress = false;
                _xmlDocument.Unlock();
            }
        }

        void OnChange(object sender, XmlNodeChangedEventArgs e)
        {
            // Add returns a version name when the change should be applied; inside a transaction
            // changes only accumulate and are applied at commit.
            string newVersionName = _changedElements.Add(e);

            if (newVersionName != null && _transactions.Count == 0)
                Synchronize(newVersionName, e.Action != XmlNodeChangedAction.Remove);
        }

        void OnPreChange(object sender, XmlNodeChangedEventArgs e)
        {
            // Only the first pre-change since the last synchronization saves a version, named with
            // the placeholder title that Synchronize later replaces with the real title.
            if (!_wasCloneDocumentCached)
                //  Save initial version of document
                _tempVersionName = _xmlDocument.SaveVersion(Const.IDs.TransactionTitleWildSpace, true, false);

            _wasCloneDocumentCached = true;
        }

        void Synchronize(string versionName, bool importToBrowser)
        {
            // Captured before the flag is reset below, so the event reports whether an initial
            // version had been saved.
            bool bWasCloneDocumentCached = _wasCloneDocumentCached;

            // An early return also skips the OnXmlDocumentChanged event.
            if (_syncInProgress)
                return;

            // The table selection is stored before the browser document is changed and restored in
            // the outer finally; errors from restoring are swallowed.
            _editor.Selection.StoreTableSelection();
            try
            {
                try
                {
                    string r_versionName = null;

                    if (_tempVersionName != null)
                    {
                        // The placeholder inside the saved version's name is replaced by the real
                        // title, and the stored version is renamed to match before the changes are
                        // applied under that name.
                        r_versionName = _tempVersionName.Replace(Const.IDs.TransactionTitleWildSpace, versionName);
                        _xmlDocument.ReplaceVersionName(_tempVersionName, r_versionName);
                    }
                    else
                        r_versionName = versionName;

                    // Notifications are locked while changes are applied and unlocked in finally
                    // even if applying throws.
                    _browser.LockNotifyChanges();

                    IHTMLDocument2 doc = _browser.Document;

                    _changedElements.Apply(doc, r_versionName);
                    // All recorded changes are cleared once applied, so the next synchronization
                    // starts from an empty list.
                    _changedElements.RemoveFrom(0);

                    //  Save actual version of document
                    if (_wasCloneDocumentCached)
                    {
                        // The new state is saved under the plain title only when an initial
                        // version was saved first, then versions no longer needed are cleaned up.
                        _xmlDocument.SaveVersion(versionName, false, true);
                        _xmlDocument.CleanUnusedVersions();
                    }

                    _wasCloneDocumentCached = false;
                    _tempVersionName = null;
                }
                finally
                {
                    _browser.UnlockNotifyChanges();
                }
            }
            finally
            {
                try
                {
                    _editor.Selection.RestoreTableSelection();
                }
                catch
                {
                }
            }

            //  Raise synchronization event
            try
            {
                // Exceptions thrown by handlers are swallowed so they cannot undo a completed
                // synchronization.
                if (OnXmlDocumentChanged != null)
                    OnXmlDocumentChanged(this, new DocumentChangedEventArgs(bWasCloneDocumentCached));
            }
            catch
            {
            }
        }

        void RollbackCloneDocument()
        {
            try
            {
                _xmlDocument.Lock();

                Transaction last_transaction = _transactions[_transactions.Count - 1];

                XmlDocumentFragment cloneDocument = last_transaction.XmlCloneDocument;

                // With a snapshot, the live root element is replaced by the cloned one, or the
                // clone is appended if the document has lost its root; without one, the current
                // root is removed so the document returns to its empty starting state.
                if (cloneDocument != null && cloneDocument.FirstChild != null)
                {
                    XmlNode cloneRootNode = cloneDocument.FirstChild;

                    if (_xmlDocument != null && _xmlDocument.Document != null)
                        if (_xmlDocument.Document.DocumentElement != null)
                        {
                            XmlNode oldRootNode = _xmlDocument.Document.DocumentElement;
                            _xmlDocument.Document.ReplaceChild(cloneRootNode, oldRootNode);
                        }
                        else
                            _xmlDocument.Document.AppendChild(cloneRootNode);
                }
                else
                    if (_xmlDocument != null && _xmlDocument.Document != null && _xmlDocument.Document.DocumentElement != null)
                        _xmlDocument.Document.RemoveChild(_xmlDocument.Document.DocumentElement);

                // Only change records added after the transaction began are discarded; earlier
                // ones stay.
                _changedElements.RemoveFrom(last_transaction.ChangedElementsIndex);
            }
            finally
            {
                _xmlDocument.Unlock();
            }
        }

        /// <summary>
        /// Only the browser notification handler is unsubscribed here.
        /// </summary>
        public void Dispose()
        {
            if (_browser != null)
                _browser.OnNotifyChange -= new NotifyChangeEventHandler(OnOnNotifyChange);
        }
    }
}
