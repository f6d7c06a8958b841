/*
 * Adapts a web browser control so a spell checker can walk through each HTML document it holds,
 * including documents of embedded browsers found recursively. The constructor gathers the
 * documents into a list. Editor members then act on one document at a time through a wrapper that
 * is created on first use. HasMoreText ends spelling on that document, releases its wrapper and
 * moves to the next one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.LandeRoChecker.Interfaces;
using System.Runtime.InteropServices;

namespace C1.Win.LandeRoChecker
{
	internal class WebBrowserChecker : ISpellCheckableEditorEx, IDisposable
	{
		private Control ctrl;
		private IWebBrowser2 browser;
		/// <summary>
		/// Index into docs of the document being checked; once it reaches docs.Count, DocLoaded is
		/// false and the editor members return empty defaults.
		/// </summary>
		private int currDocIndex = 0;
		private ISpellCheckableEditor wrapper;
		/// <summary>
		/// Set by GetOrCreateWrapper; when true, HasMoreText disposes the wrapper before dropping
		/// it.
		/// </summary>
		private bool wrapperOwned = false;

		private List<IHTMLDocument2> docs = new List<IHTMLDocument2>();

		public WebBrowserChecker(Control control, IWebBrowser2 browser)
		{
			ctrl = control;
			this.browser = browser;
			Init();
		}

		public void Dispose()
		{
			if (docs != null)
			{
				docs.Clear();
				docs = null;
			}
			browser = null;
			wrapper = null;
			ctrl = null;
		}

		public Control Control
		{
			get { return ctrl; }
		}

		#region ISpellCheckableEditor Members

		bool ISpellCheckableEditor.HideSelection
		{
			get { return DocLoaded ? this.Wrapper.HideSelection : false; }
			set { }
		}

		public string SelectedText
		{
			get { return DocLoaded ? this.Wrapper.SelectedText : string.Empty; }
			set { if (DocLoaded) this.Wrapper.SelectedText = value; }
		}

		public int SelectionLength
		{
			get { return DocLoaded ? this.Wrapper.SelectionLength : 0; }
			set { if (DocLoaded) this.Wrapper.SelectionLength = value; }
		}

		int ISpellCheckableEditor.SelectionStart
		{
			get { return DocLoaded ? this.Wrapper.SelectionStart : 0; }
			set { if (DocLoaded) this.Wrapper.SelectionStart = value; }
		}

		public string Text
		{
			get { return DocLoaded ? this.Wrapper.Text : string.Empty; }
			set { if (DocLoaded) this.Wrapper.Text = value; }
		}

		public void BeginSpell()
		{ }

		public void EndSpell()
		{ }

		/// <summary>
		/// Returns false if no wrapper was created for the current document; otherwise it advances.
		/// For example, with 3 documents at index 1, the index becomes 2 and the result is true.
		/// </summary>
		bool ISpellCheckableEditor.HasMoreText()
		{
			if (wrapper == null)
				return false;
			if (DocLoaded)
				this.Wrapper.EndSpell();
			currDocIndex++;
			if (wrapperOwned)
				((IDisposable)wrapper).Dispose();
			wrapper = null;
			return currDocIndex < docs.Count;
		}

		void ISpellCheckableEditor.Select(int start, int length)
		{
			if (DocLoaded)
				this.Wrapper.Select(start, length);
		}

		#endregion

		#region ISpellCheckableEditorEx Members

		void ISpellCheckableEditorEx.IgnoreCurrentError()
		{
			if (this.Wrapper is ISpellCheckableEditorEx)
				((ISpellCheckableEditorEx)this.Wrapper).IgnoreCurrentError();
		}

		bool ISpellCheckableEditorEx.IsCurrentErrorIgnored()
		{
			return (this.Wrapper is ISpellCheckableEditorEx) ?
				((ISpellCheckableEditorEx)this.Wrapper).IsCurrentErrorIgnored() :
				false;
		}

		#endregion

		private bool DocLoaded { get { return docs.Count > currDocIndex; } }

		/// <summary>
		/// Lazily builds the wrapper for docs[currDocIndex] and starts spelling on it, so each
		/// document's BeginSpell runs only when it is first touched.
		/// </summary>
		private ISpellCheckableEditor Wrapper
		{
			get
			{
				if (wrapper == null)
				{
					wrapper = WebDocumentWrapper.GetOrCreateWrapper(ctrl, docs[currDocIndex], out wrapperOwned);
					wrapper.BeginSpell();
				}
				return wrapper;
			}
		}

		private void FillPage(IHTMLDocument2 html)
		{
			// Lists only new documents whose body element really is a body tag, but still searches
			// any document for embedded ones.
			if (!docs.Contains(html) && html.body != null && html.body.tagName.ToLower() == "body")
				docs.Add(html);
			IOleContainer oc = html as IOleContainer;
			IEnumUnknown enumObjects = null;
			oc.EnumObjects(OleConstants.Embeddings, out enumObjects);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(oc);

			object o;
			uint fetched = 0;
			// Fetches embedded objects one at a time until none is returned, recursing into each
			// that is a browser with an HTML document; errors from one embedding are swallowed so
			// the rest are still searched.
			do
			{
				enumObjects.RemoteNext(1, out o, out fetched);
				if (fetched > 0 && o != null)
				{
					IWebBrowser2 br = null;
					br  = o as IWebBrowser2;
					IHTMLDocument2 doc = null;
					try
					{
						if (br != null && br.Document != null)
							doc = br.Document as IHTMLDocument2;
						if (doc != null)
							FillPage(doc);
					}
					catch
					{ }
				}
			}
			while (fetched > 0);
		}

		private void Init()
		{
			docs.Clear();
			if (browser.Document == null)
				return;
			FillPage(browser.Document as IHTMLDocument2);
		}
	}
}
