/*
 * Keeps an XML document and the browser's HTML view in step, and groups edits into named undo
 * transactions. Node change events from the document manager are recorded and, unless a
 * transaction is open, replayed into the browser at once. Browser change notifications flow the
 * other way, into the document. PushSnapshot opens a single-level transaction whose replay waits
 * for CommitSnapshot, or which RevertSnapshot rolls back. The suppressSync flag and browser
 * notification locking stop each direction from echoing into the other.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
using MarkupNames = Presentation.Win.Xhtml.XhtmlConstants.MarkupNames;

namespace C1.Win.NormeRel.Internal
{
	internal class EditorCommands : IDisposable
	{
		internal void AddContentChangedHandler(C1.Win.NormeRel.ChangedEventHandler handler)
		{
			this.contentChanged = (C1.Win.NormeRel.ChangedEventHandler)Delegate.Combine(this.contentChanged, handler);
		}
		internal void RemoveContentChangedHandler(C1.Win.NormeRel.ChangedEventHandler handler)
		{
			this.contentChanged = (C1.Win.NormeRel.ChangedEventHandler)Delegate.Remove(this.contentChanged, handler);
		}
		/// <summary>
		/// Dispose undoes only the browser subscription; the document manager handlers added here
		/// stay attached.
		/// </summary>
		public EditorCommands(NormeRel editor, C1WebBrowserBase source, DocumentManager ds)
		{
			this.editor = editor;
			this.browser = source;
			this.documentManager = ds;
			this.browser.OnNotifyChange += new NotifyChangeHandler(this.OnBrowserNotifyChange);
			this.documentManager.AddChangedHandler(new XmlNodeChangedEventHandler(this.OnNodeChanged));
			this.documentManager.AddChangingHandler(new XmlNodeChangedEventHandler(this.OnNodeChanging));
			this.suppressSync = false;
			this.snapshotCreated = false;
			this.pendingSnapshot = null;
			this.synchronizer = new ChangeSynchronizer(editor, source);
			this.htmlSynchronizer = new HtmlXmlSynchronizer(editor);
			this.snapshots = new List<SnapshotEntry>();
		}
		public void PushSnapshot(string name)
		{
			// Opening a transaction first discards recorded but unapplied changes, so the entry's
			// Version counts from that truncated state.
			if (this.snapshots.Count == 0)
			{
				this.synchronizer.TruncateChanges(0);
			}
			// Only one level is allowed: a push while an entry is open throws, so the list holds
			// zero or one entry.
			if (this.snapshots.Count == 1)
			{
				throw new InvalidOperationException(StringResources.MessageErrorNestingTransaction);
			}
			SnapshotEntry entry = new SnapshotEntry(name, this.synchronizer.GetChangeCount());
			XmlDocumentFragment frag = null;
			// For an empty document no clone is made and Fragment stays null, so a later revert
			// removes the root instead of restoring one.
			if (this.documentManager != null && this.documentManager.Document != null && this.documentManager.Document.FirstChild != null)
			{
				try
				{
					// Suppression keeps the fragment work from raising node events that would be
					// recorded as edits.
					this.documentManager.BeginSuppress();
					frag = this.documentManager.Document.CreateDocumentFragment();
					frag.AppendChild(this.documentManager.Document.DocumentElement.CloneNode(true));
				}
				finally
				{
					this.documentManager.EndSuppress();
				}
			}
			entry.Fragment = frag;
			this.snapshots.Add(entry);
		}
		public void CommitSnapshot()
		{
			if (this.snapshots.Count > 0)
			{
				string name = this.snapshots[this.snapshots.Count - 1].Text;
				// With the single entry still open, the deferred changes are replayed under the
				// transaction's name before the entry is popped.
				if (this.snapshots.Count == 1)
				{
					this.SynchronizeChanges(name, true);
				}
				this.snapshots.RemoveAt(this.snapshots.Count - 1);
			}
		}
		public void RevertSnapshot()
		{
			if (this.snapshots.Count > 0)
			{
				this.RestoreLastSnapshot();
				this.snapshots.RemoveAt(this.snapshots.Count - 1);
			}
		}
		public bool HasSnapshots()
		{
			return this.snapshots.Count > 0;
		}
		private void OnBrowserNotifyChange(object sender, MarkupEditArgs args)
		{
			// Both guards stop the document edits made here from being replayed into the browser
			// they came from.
			this.documentManager.BeginSuppress();
			this.suppressSync = true;
			try
			{
				bool flag = false;
				if (args.Label != null)
				{
					this.documentManager.RestoreSnapshot(args.Label);
				}
				this.htmlSynchronizer.SyncRange(sender as C1WebBrowserBase, this.documentManager.Document, args, out flag);
			}
			catch (HtmlEditException)
			{
				// If syncing just the changed range fails, the whole body is resynchronized
				// instead.
				this.htmlSynchronizer.ProcessBody(sender as C1WebBrowserBase, this.documentManager.Document);
			}
			finally
			{
				if (args.ElementName == null)
				{
					IHTMLDocument2 document = this.browser.Document;
				}
				this.suppressSync = false;
				this.documentManager.EndSuppress();
			}
		}
		private void OnNodeChanged(object sender, XmlNodeChangedEventArgs e)
		{
			string text = this.synchronizer.RecordChange(e);
			// While a transaction is open, changes accumulate and are replayed only at commit; a
			// null name means there is nothing to replay.
			if (text != null && this.snapshots.Count == 0)
			{
				this.SynchronizeChanges(text, e.Action != XmlNodeChangedAction.Remove);
			}
		}
		private void OnNodeChanging(object sender, XmlNodeChangedEventArgs e)
		{
			// Only the first change since the last sync creates a pending snapshot, titled with a
			// placeholder that SynchronizeChanges later swaps for the change name.
			if (!this.snapshotCreated)
			{
				this.pendingSnapshot = this.documentManager.CreateSnapshot(MarkupNames.TransactionTitlePlaceholder, true, false);
			}
			this.snapshotCreated = true;
		}
		private void SynchronizeChanges(string name, bool isInsert)
		{
			// Captured before the reset below so ContentChanged listeners learn whether a pending
			// snapshot was taken for this sync.
			bool flag = this.snapshotCreated;
			if (this.suppressSync)
			{
				return;
			}
			this.editor.Selection.t();
			try
			{
				try
				{
					string text = null;
					if (this.pendingSnapshot != null)
					{
						text = this.pendingSnapshot.Replace(MarkupNames.TransactionTitlePlaceholder, name);
						this.documentManager.RenameSnapshot(this.pendingSnapshot, text);
					}
					else
					{
						text = name;
					}
					// Locking keeps the browser edits made by ApplyChanges from firing
					// OnBrowserNotifyChange.
					this.browser.LockNotifyChanges();
					IHTMLDocument2 hTMLDocument = this.browser.Document;
					this.synchronizer.ApplyChanges(hTMLDocument, text);
					this.synchronizer.TruncateChanges(0);
					if (this.snapshotCreated)
					{
						this.documentManager.CreateSnapshot(name, false, true);
						this.documentManager.PurgeSnapshots();
					}
					this.snapshotCreated = false;
					this.pendingSnapshot = null;
				}
				finally
				{
					this.browser.UnlockNotifyChanges();
				}
			}
			finally
			{
				try
				{
					this.editor.Selection.r();
				}
				catch
				{
				}
			}
			try
			{
				// Listener exceptions are swallowed so a failing handler cannot interrupt editing.
				if (this.contentChanged != null)
				{
					this.contentChanged(this, new FlagEventArgs(flag));
				}
			}
			catch
			{
			}
		}
		private void RestoreLastSnapshot()
		{
			try
			{
				this.documentManager.BeginSuppress();
				SnapshotEntry entry = this.snapshots[this.snapshots.Count - 1];
				XmlDocumentFragment fragment = entry.Fragment;
				// A null or empty fragment means the document had no content at push time, so the
				// current root is removed.
				if (fragment != null && fragment.FirstChild != null)
				{
					XmlNode node = fragment.FirstChild;
					if (this.documentManager != null && this.documentManager.Document != null)
					{
						if (this.documentManager.Document.DocumentElement != null)
						{
							XmlNode oldChild = this.documentManager.Document.DocumentElement;
							this.documentManager.Document.ReplaceChild(node, oldChild);
						}
						else
						{
							this.documentManager.Document.AppendChild(node);
						}
					}
				}
				else if (this.documentManager != null && this.documentManager.Document != null && this.documentManager.Document.DocumentElement != null)
				{
					this.documentManager.Document.RemoveChild(this.documentManager.Document.DocumentElement);
				}
				// Drops changes recorded after the push, so a later replay skips the edits undone
				// here.
				this.synchronizer.TruncateChanges(entry.Version);
			}
			finally
			{
				this.documentManager.EndSuppress();
			}
		}
		public void Dispose()
		{
			if (this.browser != null)
			{
				this.browser.OnNotifyChange -= new NotifyChangeHandler(this.OnBrowserNotifyChange);
			}
		}
		private C1.Win.NormeRel.ChangedEventHandler contentChanged;
		private NormeRel editor;
		private C1WebBrowserBase browser;
		private DocumentManager documentManager;
		private ChangeSynchronizer synchronizer;
		private HtmlXmlSynchronizer htmlSynchronizer;
		private List<SnapshotEntry> snapshots;
		private bool suppressSync;
		private bool snapshotCreated;
		private string pendingSnapshot;
		/// <summary>
		/// Version holds the synchronizer's change count at push time; RestoreLastSnapshot
		/// truncates back to it.
		/// </summary>
		private class SnapshotEntry
		{
			public SnapshotEntry(string text, int version)
			{
				this.Text = (!string.IsNullOrEmpty(text) ? text : StringResources.TransactionDefaultName);
				this.Version = version;
			}
			public XmlDocumentFragment Fragment;
			public string Text;
			public int Version;
		}
	}
}
