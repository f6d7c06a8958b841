/*
 * Keeps an XML document store and the HTML shown in a browser control in step, and holds one undo
 * point. Browser command events are applied to the store's XML through HtmlSynchronizer. Store
 * insert and remove notifications are turned into XML by DomChangeApplier, which UpdateDocument
 * applies to the browser document. The isUpdating flag keeps store changes caused by a browser
 * command from being pushed back into the browser. PushState clones the document root as a
 * snapshot, and Discard puts that clone back and drops the changes recorded after it. Store access
 * is bracketed by store.e() and store.f(), with f() in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class DocumentSync : IDisposable
{
	private List<HistoryEntry> history;
	/// <summary>
	/// True while a browser command is being applied to the store. UpdateDocument returns early
	/// during that time.
	/// </summary>
	private bool isUpdating;
	private bool xmlChanging;
	/// <summary>
	/// Store text read at the first change notification of a run. UpdateDocument clears it together
	/// with xmlChanging.
	/// </summary>
	private string xmlBeforeChanging;
	private NormeRel editor;
	private C1WebBrowserBase browser;
	private DocumentStore store;
	private DomChangeApplier changeApplier;
	private HtmlSynchronizer synchronizer;

	internal event EventCallback DocumentChanged;

	public DocumentSync(NormeRel editor, C1WebBrowserBase browser, DocumentStore store)
	{
		this.editor = editor;
		this.browser = browser;
		this.store = store;
		this.browser.a += EditorBrowserExRunEvent;
		this.store.a += XmlOnInserted;
		this.store.b += XmlOnChanged;
		isUpdating = false;
		xmlChanging = false;
		xmlBeforeChanging = null;
		changeApplier = new DomChangeApplier(editor, browser);
		synchronizer = new HtmlSynchronizer(editor);
		history = new List<HistoryEntry>();
	}

	public void PushState(string name)
	{
		// Only an empty history accepts an entry. Pending recorded changes are dropped first, and
		// a second PushState before Discard or Undo throws.
		if (history.Count == 0)
		{
			changeApplier.DiscardChangesFrom(0);
		}

		if (history.Count == 1)
		{
			throw new InvalidOperationException(LocalizedStrings.ErrorNestingTransactionMessage);
		}

		// PendingCount is stored so that Discard later drops only the changes recorded after this
		// point.
		HistoryEntry entry = new HistoryEntry(name, changeApplier.PendingCount);
		XmlDocumentFragment fragment = null;
		// With no child in the store, the snapshot stays null, and Discard then removes whatever
		// root exists at that time.
		if (store != null && store.ci_ != null && store.ci_.FirstChild != null)
		{
			try
			{
				store.e();
				fragment = store.ci_.CreateDocumentFragment();
				fragment.AppendChild(store.ci_.DocumentElement.CloneNode(true));
			}
			finally
			{
				store.f();
			}
		}

		entry.snapshot = fragment;
		history.Add(entry);
	}

	public void Undo()
	{
		if (history.Count > 0)
		{
			string text = history[history.Count - 1].text;
			history.RemoveAt(history.Count - 1);
			if (history.Count == 0)
			{
				UpdateDocument(text, true);
			}
		}
	}

	public void Discard()
	{
		if (history.Count > 0)
		{
			RestoreSnapshot();
			history.RemoveAt(history.Count - 1);
		}
	}

	public bool HasHistory()
	{
		return history.Count > 0;
	}

	private void EditorBrowserExRunEvent(object sender, CommandEventArgs args)
	{
		isUpdating = true;
		store.e();
		try
		{
			bool handled = false;
			if (args.q != null)
			{
				store.h(args.q);
			}

			synchronizer.ApplyMarkupChanges(sender as C1WebBrowserBase, store.ci_, args, out handled);
		}
		catch (EditorException)
		{
			synchronizer.LoadBodyContent(sender as C1WebBrowserBase, store.ci_);
		}
		catch
		{
			throw;
		}
		finally
		{
			if (args.o == null)
			{
				IHTMLDocument2 document = browser.Document;
			}
			isUpdating = false;
			store.f();
		}
	}

	private void XmlOnInserted(object sender, XmlNodeChangedEventArgs e)
	{
		string xml = changeApplier.RecordNodeChange(e);
		// While an entry is pushed, changes stay recorded in changeApplier and are not applied to
		// the browser.
		if (xml != null && history.Count == 0)
		{
			UpdateDocument(xml, !(e.Action == XmlNodeChangedAction.Remove));
		}
	}

	private void XmlOnChanged(object sender, XmlNodeChangedEventArgs e)
	{
		// Only the first notification of a run captures the store text, so the text from before
		// the whole run is kept.
		if (!xmlChanging)
		{
			xmlBeforeChanging = store.g(AttributeKeys.AttributeNames.l, true, false);
		}

		xmlChanging = true;
	}

	private void UpdateDocument(string xml, bool inserted)
	{
		// Read before xmlChanging is cleared below, so DocumentChanged reports whether a run of
		// store changes preceded this update.
		bool changed = xmlChanging;
		if (isUpdating)
		{
			return;
		}

		editor.Selection.n();
		try
		{
			try
			{
				string newXml = null;
				// When a run was captured, the placeholder AttributeKeys.AttributeNames.l in the
				// captured text is replaced by xml, and the store gets both the old and the new
				// text.
				if (xmlBeforeChanging != null)
				{
					newXml = xmlBeforeChanging.Replace(AttributeKeys.AttributeNames.l, xml);
					store.i(xmlBeforeChanging, newXml);
				}
				else
				{
					newXml = xml;
				}

				// LockNotifyChanges is always paired with UnlockNotifyChanges in the finally
				// block, even if applying the changes throws.
				browser.LockNotifyChanges();
				IHTMLDocument2 document = browser.Document;
				changeApplier.ApplyChanges(document, newXml);
				changeApplier.DiscardChangesFrom(0);
				if (xmlChanging)
				{
					store.g(xml, false, true);
					store.j();
				}

				xmlChanging = false;
				xmlBeforeChanging = null; // Clear pre-edit xml content
			}
			finally
			{
				browser.UnlockNotifyChanges();
			}
		}
		finally
		{
			try
			{
				// Selection.n() and Selection.o() bracket the whole update, and a failure in o()
				// is ignored.
				editor.Selection.o();
			}
			catch
			{
			}
		}

		try
		{
			if (DocumentChanged != null)
			{
				// Exceptions thrown by DocumentChanged handlers are swallowed, so they never reach
				// the code that changed the store.
				DocumentChanged(this, new FlagEventArgs(changed));
			}
		}
		catch
		{
		}
	}

	private void RestoreSnapshot()
	{
		try
		{
			store.e();
			HistoryEntry entry = history[history.Count - 1];
			XmlDocumentFragment fragment = entry.snapshot;
			if (fragment != null && fragment.FirstChild != null)
			{
				XmlNode node = fragment.FirstChild;
				if (store != null && store.ci_ != null)
				{
					if (store.ci_.DocumentElement != null)
					{
						XmlNode oldNode = store.ci_.DocumentElement;
						// ReplaceChild moves the snapshot node out of its fragment into the
						// document, so a snapshot can be restored only once. Discard removes the
						// entry right after this.
						store.ci_.ReplaceChild(node, oldNode);
					}
					else
					{
						store.ci_.AppendChild(node);
					}
				}
			}
			else if (store != null && store.ci_ != null && store.ci_.DocumentElement != null)
			{
				store.ci_.RemoveChild(store.ci_.DocumentElement);
			}
			// Drops the changes recorded after the entry was pushed. Earlier pending changes are
			// kept.
			changeApplier.DiscardChangesFrom(entry.position);
		}
		finally
		{
			store.f();
		}
	}

	public void Dispose()
	{
		if (browser != null)
		{
			browser.a -= EditorBrowserExRunEvent;
		}
	}

	private class HistoryEntry
	{
		public HistoryEntry(string name, int position)
		{
			// A null or empty name falls back to the localized default transaction name.
			text = !string.IsNullOrEmpty(name) ? name : LocalizedStrings.TransactionDefaultName;
			this.position = position;
		}

		public XmlDocumentFragment snapshot;
		public string text;
		public int position;
	}
}
