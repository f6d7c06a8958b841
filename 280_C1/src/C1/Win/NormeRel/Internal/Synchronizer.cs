using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Represents class to provide synchronization 
	/// between ActiveX and managed part.
	/// </summary>
	internal class Synchronizer : IDisposable
	{
        #region class Transaction
        /// <summary>
        /// Snapshot taken when a transaction begins, used to restore the document on rollback.
        /// </summary>
        private class Transaction
        {
            public XmlDocumentFragment XmlCloneDocument;
            public string Title;
            /// <summary>
            /// Count of recorded changes when the transaction began; rollback drops every change
            /// from this index on.
            /// </summary>
            public int ChangedElementsIndex;

            public Transaction(string title, int changedElementsIndex)
			{
                // A null or empty title falls back to the default transaction name, so a
                // transaction always has a title.
                this.Title = !string.IsNullOrEmpty(title) ? title : StringResources.sTransactionDefaultName;
				this.ChangedElementsIndex = changedElementsIndex;
			}
        }
		#endregion

		#region Events/Handlers
		internal event DocumentChangedEventHandler OnXmlDocumentChanged;


		#endregion // Events/Handlers

		#region Private fields

		// xml document 
		private NormeRel _editor = null;
		private C1WebBrowserBase _browser = null;
		private EditorXmlDocument  _EditorXmlDocument = null;
		private XmlChangedElements _xmlChangedElements = null;
		private HTMLSynchronizer   _HTMLSynchronizer = null;
		private List<Transaction>  _transactions;
		private bool			   _isDisableBrowserEvents;
		private bool			   _isHeadSectionChanged;
		private string			   _headSectionVersionName;
		#endregion


		#region Public methods
		public Synchronizer(NormeRel editor, C1WebBrowserBase browser, EditorXmlDocument xmlDocument) 
		{
			_editor        = editor;
			_browser       = browser;
			_EditorXmlDocument   = xmlDocument;
			// The constructor subscribes to three events, but Dispose removes only the browser
			// handler.
			_browser.OnNotifyChange += new NotifyChangeEventHandler(Browser_OnNotifyChange);	
			_EditorXmlDocument.OnChange += new XmlNodeChangedEventHandler(XmlDocument_OnChange);		
			_EditorXmlDocument.OnBeforeChangeHeadSection += new XmlNodeChangedEventHandler(OnEditorXmlBeforeChangeHeadSectionHandler);
			_isDisableBrowserEvents = false;
			_isHeadSectionChanged = false;
			_headSectionVersionName = null;
			_xmlChangedElements = new XmlChangedElements(editor, browser);
			_HTMLSynchronizer = new HTMLSynchronizer(editor);
			_transactions =	new List<Transaction>();
		}
        
		/// <summary>
		/// Begins transaction.
		/// </summary>
		/// <param name="title">Transaction title.</param>
        public void BeginTransaction(string title)
		{
            // With no open transaction, leftover changes are cleared so the new transaction
            // records only its own.
            if (_transactions.Count == 0)
				_xmlChangedElements.RemoveFrom(0);

			// Only one transaction can be open at a time; a second BeginTransaction throws.
			if (_transactions.Count == 1)
                throw new InvalidOperationException(StringResources.sErrorNestedTransaction);

			Transaction transaction = new Transaction(title, _xmlChangedElements.Count);

			XmlDocumentFragment xmlCloneDocument = null;
			// With no root node, the snapshot stays null, and rollback then removes whatever root
			// exists by then.
			if ((_EditorXmlDocument != null) && (_EditorXmlDocument.Document != null) && (_EditorXmlDocument.Document.FirstChild != null))
			{
				try
				{
					// The deep clone of the root is taken under the document lock so it is not
					// changed partway through cloning.
					_EditorXmlDocument.Lock();
					xmlCloneDocument = _EditorXmlDocument.Document.CreateDocumentFragment();
					xmlCloneDocument.AppendChild(_EditorXmlDocument.Document.DocumentElement.CloneNode(true));
				}
				finally
				{
					_EditorXmlDocument.Unlock();
				}
			}
			transaction.XmlCloneDocument = xmlCloneDocument;

			_transactions.Add(transaction);
		}

		/// <summary>
		/// Commits transaction.
		/// </summary>
		public void CommitTransaction()
		{
			if (_transactions.Count > 0)
			{
				string title = _transactions[_transactions.Count - 1].Title;
                // Changes are pushed to the browser with a change event only when the last open
                // transaction closes.
                if (_transactions.Count == 1)
                    commitEditorChanges(title, true);
				_transactions.RemoveAt(_transactions.Count - 1);
			}
		}

		/// <summary>
		/// Rolls back transaction.
		/// </summary>
		public void RollbackTransaction()
		{
			if (_transactions.Count > 0)
			{
				// This must run before RemoveAt, because rollbackTransaction reads the last
				// transaction in the list.
				rollbackTransaction();
				_transactions.RemoveAt(_transactions.Count - 1);
			}
		}

        /// <summary>
        /// Checks availability of the open transaction.
        /// </summary>
        /// <returns></returns>
        public bool HasOpenTransaction()
        {
            return _transactions.Count > 0;
        }
		#endregion // Public methods

		#region Private methods
		

		/// <summary>
		/// Handler for browser notificaation.
		/// </summary>
		private void Browser_OnNotifyChange(object eventSource, NotifyChangeEventArgs eventArgs)
		{
			_EditorXmlDocument.Lock();
			try
			{
				try {
					bool success = false;
					//создаем синхронитзацию с состоянием после события 
					if (eventArgs.SourceChangeActionDescription != null)
						_EditorXmlDocument.RestoreVersion(eventArgs.SourceChangeActionDescription);

                    _HTMLSynchronizer.Synchronize(eventSource as C1WebBrowserBase, _EditorXmlDocument.Document, eventArgs, out success);
				}
				catch (SyncException)
				{
					_HTMLSynchronizer.Synchronize(eventSource as C1WebBrowserBase, _EditorXmlDocument.Document);
				}
				catch
				{
					throw;
				}
				finally
				{
					// Reads the browser document only when the notice names no property; the value
					// is never used.
					if (eventArgs.PropertyName == null) { IHTMLDocument2 IntegrityCheckOnly = _browser.Document; }
				}
			}
			finally
			{
				_EditorXmlDocument.Unlock();
			}

			// Browser edits are already in the XML model, so the pending HEAD change state is
			// cleared.
			_isHeadSectionChanged = false;
		}

		/// <summary>
		/// Handles the Change event of XmlDocument.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Xml.XmlNodeChangedEventArgs"/> instance containing the event data.</param>
		private void XmlDocument_OnChange(object sender, XmlNodeChangedEventArgs e)
		{			
			// Changes are pushed only when Add returns a title and no transaction is open; inside
			// a transaction they pile up until commit.
			string title = _xmlChangedElements.Add(e);
			if (title != null && _transactions.Count == 0)
				commitEditorChanges(title, (e.Action != XmlNodeChangedAction.Remove) );
		}

		/// <summary>
		/// Handles the OnBeforeChangeHeadSectionHandler event of EditorXmlDocument.
		/// sets HEAD section changed to true
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Xml.XmlNodeChangedEventArgs"/> instance containing the event data.</param>
		private void OnEditorXmlBeforeChangeHeadSectionHandler(object sender, XmlNodeChangedEventArgs e)
		{
			// The version is saved only before the first HEAD change, so it holds the state before
			// any of them; later changes reuse it.
			if (!_isHeadSectionChanged)
			{
				//save state of the document to one version by wild space
				_headSectionVersionName = _EditorXmlDocument.SaveVersion(Const.IDs.TransactionTitleWildSpace, true, false);
			}
			_isHeadSectionChanged = true;
		}


		/// <summary>
		/// Commits the current xml document changes to ActiveX document.
		/// </summary>
		private void commitEditorChanges(string transactionTitle, bool sendChangeEvent)
		{
			//store the HEAD section change state, it is passed with the change event
            bool isEventSent = _isHeadSectionChanged;
			NormeRel editor = _editor;

			// Changes stay recorded, and _isHeadSectionChanged keeps its value, until a later
			// commit.
			if (_isDisableBrowserEvents)
				return;

			// Applying changes can disturb the table selection, so it is saved first and restored
			// in the finally block.
			editor.Selection.StoreTableSelection();
			try
			{
				try
				{
					string transaction = null;
					
					//save the SourceEditing state of the document
					if (_headSectionVersionName != null)
					{
						//replace the wildspace.
						transaction = _headSectionVersionName.Replace(Const.IDs.TransactionTitleWildSpace, transactionTitle);
						_EditorXmlDocument.ReplaceVersionName(_headSectionVersionName, transaction);						
					}
					else
					{
						transaction = transactionTitle;
					}

					//lock notify events in browser
					_browser.LockNotifyChanges();
                    //get document and assign changes
                    IHTMLDocument2 document = _browser.Document;
					_xmlChangedElements.Apply(document, transaction);
				   
					// removes all changes for history-transaction
					_xmlChangedElements.RemoveFrom(0);

					//if head section was changed then save new state of the document
					if (_isHeadSectionChanged)
					{
                        // The new document state is saved after the apply, and versions no longer
                        // used are then removed.
                        _EditorXmlDocument.SaveVersion(transactionTitle, false, true);
						_EditorXmlDocument.CleanUnusedVersions();
					}
					
					_isHeadSectionChanged = false;
					_headSectionVersionName = null;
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
					// Errors while restoring the selection are swallowed so they cannot hide the
					// outcome of the commit.
					editor.Selection.RestoreTableSelection();
				}
				catch{}
			}

			//throws DocumentChangedEvent
			try
			{
				// Errors thrown by subscribers are swallowed so they do not reach the editing
				// code.
				if (OnXmlDocumentChanged != null)
					OnXmlDocumentChanged(this, new DocumentChangedEventArgs(isEventSent));
			}
			catch{ }
		}

		/// <summary>
		/// Removes all changes for unfinishing transaction and restores old state of the document.
		/// </summary>
		private void rollbackTransaction()
		{
			try
			{
				_EditorXmlDocument.Lock();
				Transaction t = _transactions[_transactions.Count - 1];
				XmlDocumentFragment xmlCloneDocument = t.XmlCloneDocument;
				
				if ((xmlCloneDocument != null) && (xmlCloneDocument.FirstChild != null))
				{
					XmlNode newNode = xmlCloneDocument.FirstChild;
					if ((_EditorXmlDocument != null) && (_EditorXmlDocument.Document != null))
					{
						if (_EditorXmlDocument.Document.DocumentElement != null)
						{
							XmlNode oldNode = _EditorXmlDocument.Document.DocumentElement;
							// Replaces the current root with the snapshot's root, which belongs to
							// the same document because CreateDocumentFragment made the fragment.
							_EditorXmlDocument.Document.ReplaceChild(newNode, oldNode);
						}
						else
						{
							_EditorXmlDocument.Document.AppendChild(newNode);
						}
					}
				}
				else if((_EditorXmlDocument != null) && (_EditorXmlDocument.Document != null)
					&& (_EditorXmlDocument.Document.DocumentElement != null))
				{
					// A null snapshot means the document had no root when the transaction began,
					// so the root is removed.
					_EditorXmlDocument.Document.RemoveChild(_EditorXmlDocument.Document.DocumentElement);
				}

				_xmlChangedElements.RemoveFrom(t.ChangedElementsIndex);
			}
			finally
			{
				_EditorXmlDocument.Unlock();
			}
		}

		#endregion // Private methods

		#region IDisposable Members

		public void Dispose()
		{
			if (_browser != null)
				_browser.OnNotifyChange -= new NotifyChangeEventHandler(Browser_OnNotifyChange);
		}

		#endregion
	}
}
