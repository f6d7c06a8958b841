/*
 * Keeps an XML document model and a browser's HTML document in step in both directions, with
 * single-level transactions that can be rolled back. Browser change notifications are applied to
 * the XML under its lock. XML change events are collected in a changed-elements list and pushed to
 * the browser either at once or, inside a transaction, on commit. A flag set during HTML-to-XML
 * syncing and a browser notification lock during XML-to-HTML syncing stop each direction from
 * echoing into the other. Head-section edits are tracked through named XML versions saved before
 * the first such edit and renamed with the undo title when synced.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{    
    internal class Synchronizer : IDisposable
    {        
        NormeRel _editor;
        C1WebBrowserBase _browser;
        EditorXmlDocument _xmlDocument;
        XmlChangedElements _xmlChangedElements;        
        HTMLSynchronizer _htmlSynchronizer;
        List<Transaction> _transactions;//Transaction undo unit
        /// <summary>
        /// True while browser changes are being applied to the XML; SynchronizeXmlWithBrowser
        /// returns early while it is set, so XML events raised by that work are not pushed back to
        /// the browser.
        /// </summary>
        bool _synchronizingHtml;        
        /// <summary>
        /// Set by the first head-section change event and cleared after each sync, so only one
        /// version is saved per sync cycle.
        /// </summary>
        bool _headSectionChanged;
        /// <summary>
        /// Name of the version saved before the first head-section change, holding the title
        /// placeholder until a sync replaces it with the undo unit title; null when no such version
        /// is pending.
        /// </summary>
        string _xmlDocumentVersionName;
		
		internal event DocumentChangedEventHandler OnXmlDocumentChanged;
		
        public Synchronizer(NormeRel editor, C1WebBrowserBase browser, EditorXmlDocument xmlDocument)
        {
            _editor = editor;
            _browser = browser;
            _xmlDocument = xmlDocument;
            _browser.OnNotifyChange += new NotifyChangeEventHandler(OnHTMLDocumentChange);
            _xmlDocument.OnChange += new XmlNodeChangedEventHandler(OnXmlDocumentChange);
            _xmlDocument.OnBeforeChangeHeadSection += new XmlNodeChangedEventHandler(OnBeforeXmlDocumentChangeHeadSection);
            _synchronizingHtml = false;
            _headSectionChanged = false;
            _xmlDocumentVersionName = null;

            _xmlChangedElements = new XmlChangedElements(editor, browser);            
            _htmlSynchronizer = new HTMLSynchronizer(editor);
            _transactions = new List<Transaction>();
        }

        public void BeginTransaction(string title)
        {
            // Starting a transaction with none open discards changes collected earlier, so the
            // transaction records only its own changes.
            if (_transactions.Count == 0)
            {
                _xmlChangedElements.RemoveFrom(0);
            }            
            // Only one level is allowed: a second Begin while one is open throws, so the list
            // holds at most one transaction.
            if (_transactions.Count == 1)
            {
                throw new InvalidOperationException(StringResources.sErrorNestedTransaction);
            }
            // The current changed-elements count marks where this transaction's changes begin, so
            // a rollback can cut the list back to it.
            Transaction transactionObj = new Transaction(title, _xmlChangedElements.Count);

            XmlDocumentFragment cloneDocument = null;
            // The root element is snapshotted under the document lock; when the document has no
            // child, the clone stays null and a rollback removes the root instead.
            if (_xmlDocument != null && _xmlDocument.Document != null && _xmlDocument.Document.FirstChild != null)
            {
                try
                {
                    _xmlDocument.Lock();
                    cloneDocument = _xmlDocument.Document.CreateDocumentFragment();
                    cloneDocument.AppendChild(_xmlDocument.Document.DocumentElement.CloneNode(true));
                }
                finally
                {
                    _xmlDocument.Unlock();
                }
            }
            transactionObj.XmlCloneDocument = cloneDocument;

            _transactions.Add(transactionObj);
        }

        public void CommitTransaction()
        {
            if (_transactions.Count > 0)
            {
                string title = _transactions[_transactions.Count - 1].Title;
                _transactions.RemoveAt(_transactions.Count - 1);
                if (_transactions.Count == 0) //non-nested transaction
                {
                    // All changes collected since Begin go to the browser as one undo unit under
                    // the transaction title.
                    SynchronizeXmlWithBrowser(title, true);
                }
            }
        }

        public void RollbackTransaction()
        {
            if (_transactions.Count > 0)
            {
                // Must run before RemoveAt, since it reads the last transaction from the list.
                RollbackLastTransaction();
                _transactions.RemoveAt(_transactions.Count - 1);
            }
        }

        public bool HasOpenTransaction()
        {
            return (_transactions.Count > 0);
        }
        
        //synchronize xml with HTML
        void OnHTMLDocumentChange(object sender, NotifyChangeEventArgs args)
        {
            // The lock and the flag cover the whole sync and are released in finally, even when
            // the sync throws.
            _xmlDocument.Lock();
            _synchronizingHtml = true;
            try
            {
                bool htmlNodeChanged = false;
                // A change that names a source action first restores the XML version saved under
                // that name, which matches the names given to versions in
                // SynchronizeXmlWithBrowser.
                if (args.SourceChangeActionDescription != null )
                {
                    _xmlDocument.RestoreVersion(args.SourceChangeActionDescription);
                }
                
                _htmlSynchronizer.Synchronize(sender as C1WebBrowserBase, _xmlDocument.Document, 
                                               args, out htmlNodeChanged);
            }
            catch (SyncException)
            {
                // If the incremental sync fails with SyncException, the overload without change
                // arguments is used as the fallback.
                _htmlSynchronizer.Synchronize(sender as C1WebBrowserBase, _xmlDocument.Document);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (args.PropertyName == null)
                {
                    IHTMLDocument2 htmlDoc = _browser.Document;
                }
                _synchronizingHtml = false;
                _xmlDocument.Unlock();
            }
        }

        //synchronize HTML with Xml
        void OnXmlDocumentChange(object sender, XmlNodeChangedEventArgs e)
        {
            // Add returns an undo unit title or null; a sync happens only for a non-null title
            // with no open transaction, otherwise changes accumulate until commit.
            string undoUnitTitle = _xmlChangedElements.Add(e);
            if (undoUnitTitle != null && _transactions.Count == 0)
            {
                SynchronizeXmlWithBrowser(undoUnitTitle, e.Action != XmlNodeChangedAction.Remove);
            }
        }

        void OnBeforeXmlDocumentChangeHeadSection(object sender, XmlNodeChangedEventArgs e)
        {
            // Only the first head-section change before a sync saves a version, so the saved state
            // precedes all those changes; later changes just keep the flag set.
            if (!_headSectionChanged) 
            {
                _xmlDocumentVersionName = _xmlDocument.SaveVersion(C1.Win.Xhtml.Const.IDs.TransactionTitleWildSpace, true, false);
            }
            _headSectionChanged = true;            
        }       

        void SynchronizeXmlWithBrowser(string undoUnitTitle, bool checkAreXmlAndHtmlSynchronized)
        {
            // Captured before the flag is reset below, so the DocumentChanged event can still
            // report whether the head section changed.
            bool headSectionChanged = _headSectionChanged;

            // Returns during HTML-to-XML syncing without raising the event; the collected changes
            // stay in the list because nothing here clears them.
            if (_synchronizingHtml)
                return;

            // Table selection is stored before the browser is changed and restored in the outer
            // finally, with restore errors ignored.
            _editor.Selection.StoreTableSelection();
            try
            {
                try
                {                   
                
                    string newTransactionTitle = null;
                    // The placeholder in the pending version name is replaced with the undo title,
                    // so the version saved before the head change can later be restored by that
                    // title.
                    if (_xmlDocumentVersionName != null)
                    {                                                
                        newTransactionTitle = _xmlDocumentVersionName.Replace(C1.Win.Xhtml.Const.IDs.TransactionTitleWildSpace, undoUnitTitle);
                        _xmlDocument.ReplaceVersionName(_xmlDocumentVersionName, newTransactionTitle);
                        
                    }
                    else
                    {
                        newTransactionTitle = undoUnitTitle;
                    }
                    
                    // Browser notifications are locked while XML changes are applied, so this work
                    // does not trigger OnHTMLDocumentChange; UnlockNotifyChanges runs in finally.
                    _browser.LockNotifyChanges();

                    IHTMLDocument2 iHTMLDocument2 = _browser.Document;

                    //synchronize changed elements
                    _xmlChangedElements.Apply(iHTMLDocument2, newTransactionTitle);

                    // Applied changes are cleared so they are not applied again at the next sync.
                    _xmlChangedElements.RemoveFrom(0);

                    //synchronize the head section
                    if (_headSectionChanged)
                    {
                        // Saves a version under the plain undo title after the changes are
                        // applied, then drops versions no longer in use.
                        _xmlDocument.SaveVersion(undoUnitTitle, false, true);
                        _xmlDocument.CleanUnusedVersions();
                    }
                    _headSectionChanged = false;
                    _xmlDocumentVersionName = null;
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

            try
            {
                // The event is raised after the browser lock is released; exceptions from its
                // handlers are swallowed so they do not reach the XML change that triggered the
                // sync.
                if (OnXmlDocumentChanged != null)
                {
                    OnXmlDocumentChanged(this, new DocumentChangedEventArgs(headSectionChanged));
                }
            }
            catch
            {
            }
        }

        void RollbackLastTransaction()
        {            
            try
            {
                _xmlDocument.Lock();

                Transaction lastTransaction = _transactions[_transactions.Count - 1];

                XmlDocumentFragment cloneDocument = lastTransaction.XmlCloneDocument;

                // A null or empty snapshot means the document had no root at Begin, so the current
                // root is removed; otherwise the snapshot root replaces the current root, or is
                // appended if there is none.
                if (cloneDocument != null && cloneDocument.FirstChild != null)
                {
                    XmlNode clonedElement = cloneDocument.FirstChild;
                    if (_xmlDocument != null)
                        if (_xmlDocument.Document != null)
                        {
                            if (_xmlDocument.Document.DocumentElement != null)
                            {
                                XmlNode docElement = _xmlDocument.Document.DocumentElement;
                                // The clone was made from this same document, so it can be
                                // inserted without importing.
                                _xmlDocument.Document.ReplaceChild(clonedElement, docElement);                                
                            }
                            else
                            {
                                _xmlDocument.Document.AppendChild(clonedElement);
                            }
                        }
                }
                else
                {
                    if (_xmlDocument != null)
                        if (_xmlDocument.Document != null)
                            if (_xmlDocument.Document.DocumentElement !=null)
                            {
                                _xmlDocument.Document.RemoveChild(_xmlDocument.Document.DocumentElement);
                            }
                }

                // Changes recorded since the transaction began are dropped so they never reach the
                // browser; the transaction is still in the list here, so any change events raised
                // by the restore do not trigger a sync.
                _xmlChangedElements.RemoveFrom(lastTransaction.ChangedElementsIndex);
            }
            finally
            {
                _xmlDocument.Unlock();
            }
        }       

        public void Dispose()
        {
            if (_browser != null)
            {
                _browser.OnNotifyChange -= new NotifyChangeEventHandler(OnHTMLDocumentChange);
            }
        }

        /// <summary>
        /// Undo unit for the open transaction: its title, the XML root snapshot taken at Begin and
        /// the changed-elements index where its changes start.
        /// </summary>
        class Transaction
        {            
            public XmlDocumentFragment XmlCloneDocument;
            public string Title;
            public int ChangedElementsIndex;

            public Transaction(string title, int changedElementsIndex)
            {
                // A null or empty title falls back to the default transaction name.
                this.Title = !string.IsNullOrEmpty(title)? title : StringResources.sTransactionDefaultName;
                this.ChangedElementsIndex = changedElementsIndex;                
            }           
        }
    }
}
