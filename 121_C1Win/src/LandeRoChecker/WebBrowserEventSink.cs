/*
 * Keeps one EditorSpellMonitor for each body document in a browser control and its nested frames.
 * The constructor collects the documents and registers this object on the browser's connection
 * point. After that, the browser's DocumentComplete and DownloadComplete events run the same sync
 * again. Check walks the documents, disposes monitors whose document is gone and creates monitors
 * for documents not yet watched. Dispose disposes every monitor, removes the HtmlSpellEditor
 * instances for the control and unregisters from the connection point.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using IHTMLDocument2 = C1.Win.LandeRoChecker.Interfaces.IHTMLDocument2;
using IWebBrowser2 = C1.Win.LandeRoChecker.Interfaces.IWebBrowser2;
using DWebBrowserEvents2 = C1.Win.LandeRoChecker.Interfaces.DWebBrowserEvents2;
using ReadyState = C1.Win.LandeRoChecker.Interfaces.ReadyState;
using System.Runtime.InteropServices;

#pragma warning disable 1591


namespace C1.Win.LandeRoChecker
{
	internal class WebBrowserEventSink : NativeWindow, ISpellMonitor, DWebBrowserEvents2
	{
		#region Fields

		List<EditorSpellMonitor> _SpellMonitors = new List<EditorSpellMonitor>();

		/// <summary>
		/// Working list for Check: Recursion fills it, then it is cut down to the documents that
		/// still need a monitor.
		/// </summary>
		List<IHTMLDocument2> _Documents = new List<IHTMLDocument2>();

		LandeRoChecker _SpellChecker;
		Control _Control;

		/// <summary>
		/// Cookie returned by Advise; Unadvise passes it back to the same connection point.
		/// </summary>
		int _Cookie;
		IWebBrowser2 _WebBrowser;
		IConnectionPoint _Point;

		#endregion Fields

		#region Methods

		public WebBrowserEventSink(LandeRoChecker spellChecker, Control control, IWebBrowser2 webBrowser)
			: base()
		{
			_SpellChecker = spellChecker;
			_Control = control;
			_WebBrowser = webBrowser;

			this.ReloadDocuments(webBrowser);
			this.Advise();
		}

		public void Dispose()
		{
			this.Stop();
			this.UnCheck();
			this.Unadvise();

			if (_Documents != null)
			{
				_Documents.Clear();
				_Documents = null;
			}
		}

		private void Advise()
		{
			// The connection point is looked up on the browser by this interface id, and the
			// cookie it returns is kept for Unadvise.
			Guid guid = new Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D");

			IConnectionPointContainer cpc = _WebBrowser as IConnectionPointContainer;

			cpc.FindConnectionPoint(ref guid, out _Point);
			_Point.Advise(this, out _Cookie);
		}

		private void Unadvise()
		{
			_Point.Unadvise(_Cookie);
		}

		/// <summary>
		/// Navigation events with no work here do nothing.
		/// </summary>
		void DWebBrowserEvents2.BeforeNavigate2([MarshalAs(UnmanagedType.IDispatch)]object pDisp, [In]ref object url, [In]ref object flags, [In]ref object targetFrameName, [In]ref object postData, [In]ref object headers, [In, Out, MarshalAs(UnmanagedType.VariantBool)]ref bool cancel)
		{
		}

		void DWebBrowserEvents2.NavigateComplete2([MarshalAs(UnmanagedType.IDispatch)]object pDisp, [In]ref object url)
		{
		}

		void DWebBrowserEvents2.DocumentComplete([MarshalAs(UnmanagedType.IDispatch)]object pDisp, [In]ref object url)
		{
			// pDisp is cast to the browser interface; ReloadDocuments acts only once it reports
			// Complete.
			this.ReloadDocuments((IWebBrowser2)pDisp);
		}

		void DWebBrowserEvents2.DownloadComplete([MarshalAs(UnmanagedType.IDispatch)]object pDisp, [In]ref object url)
		{
			// Unlike DocumentComplete, this passes false, so the document list is not cleared
			// first and no ready-state test is made.
			this.Check((IWebBrowser2)pDisp, false);
		}

		void DWebBrowserEvents2.NavigateError([MarshalAs(UnmanagedType.IDispatch)]object pDisp, [In]ref object url, [In]ref object frame, [In]ref object statusCode, [In, Out, MarshalAs(UnmanagedType.VariantBool)]ref bool cancel)
		{
		}

		public void ApplyRefresh(bool localizing)
		{
		}

		void ISpellMonitor.Start(bool localizing)
		{
			this.ApplyRefresh(localizing);
		}

		public void Stop()
		{
		}


		private void ReloadDocuments(IWebBrowser2 webBrowser)
		{
			// Nothing is collected until the browser reports Complete.
			if (webBrowser.ReadyState != ReadyState.Complete)
				return;

			this.Check(webBrowser, true);
		}

		private void Check(IWebBrowser2 webBrowser, bool check)
		{
			// Get new documents
			this.Recursion(check);

			// Remove old documents
			int i = 0;
			while (i < _SpellMonitors.Count)
			{
				EditorSpellMonitor sm = _SpellMonitors[i];
				// A monitor whose document is missing from the new list is disposed. A matched
				// document is taken off the list, so only unwatched documents remain for the loop
				// below. i moves forward only when nothing was removed.
				if (!_Documents.Contains(sm.GetDocument()))
				{
					sm.Dispose();
					_SpellMonitors.RemoveAt(i);
				}
				else
				{
					_Documents.Remove(sm.GetDocument());
					i++;
				}
			}

			// Add remain documents
			bool wasMonitored;
			foreach (IHTMLDocument2 document in _Documents)
			{
				HtmlSpellEditor editor = HtmlSpellEditor.FindOrCreate(_Control, document, out wasMonitored);
				EditorSpellMonitor spellMonitor = new EditorSpellMonitor(_SpellChecker, editor);
				// Each remaining document gets a new monitor, which starts a full check at once.
				spellMonitor.HandleSpellingChanged(true);
				_SpellMonitors.Add(spellMonitor);
			}
		}

		private void UnCheck()
		{
			foreach (EditorSpellMonitor sm in _SpellMonitors)
			{
				// Highlights are cleared before each monitor is disposed.
				sm.RefreshSpelling();
				sm.Dispose();
			}

			_SpellMonitors.Clear();
			_SpellMonitors = null;

			// Drops the HtmlSpellEditor instances kept for this control.
			HtmlSpellEditor.RemoveForControl(_Control);
		}

		private void GoDeep(IHTMLDocument2 document)
		{
			// Documents already listed are skipped; one whose body tag is not body is not added
			// but is still searched for frames.
			if (!_Documents.Contains(document) && document.body != null && document.body.tagName.ToLower() == "body")
				_Documents.Add(document);

			Interfaces.IOleContainer container = document as Interfaces.IOleContainer;
			Interfaces.IEnumUnknown enumerator = null;
			container.EnumObjects(Interfaces.OleConstants.Embeddings, out enumerator);
			Marshal.ReleaseComObject(container);

			uint fetched;
			object pUnk;
			fetched = 0;
			do
			{
				enumerator.RemoteNext(1, out pUnk, out fetched);
				if (fetched > 0 && pUnk != null)
				{
					IWebBrowser2 webBrowser = null;
					webBrowser = pUnk as IWebBrowser2;

					IHTMLDocument2 doc2 = null;
					try
					{
						if (webBrowser != null && webBrowser.Document != null)
						{
							doc2 = webBrowser.Document as IHTMLDocument2;
						}
						if (doc2 != null)
						{
							GoDeep(doc2);
						}
					}
					catch // The document can be uninitialized
					{
					}
				}
			}
			while (fetched > 0);
		}

		private void Recursion(bool clear)
		{
			// With clear false, documents already in the list stay and only new ones are added.
			if (clear)
				_Documents.Clear();

			if (_WebBrowser != null && _WebBrowser.Document != null)
			{
				// The walk always starts from the browser given to the constructor, not the one
				// passed to Check.
				this.GoDeep(_WebBrowser.Document as IHTMLDocument2);
			}
		}

		#endregion Methods
	}
}
