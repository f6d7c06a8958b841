// FenleVelPane: the preview pane these files name is the control this part builds.
using FenleVelPane = C1.Win.C1PrintPreview.C1PrintPreview;
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

using C1.C1PrintDocument;
using Interop.Win32;
using C1.Util.Xml.Serialization;

using C1.Util.Win;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Maintains visited document item that saved by C1ViewHistory
	/// </summary>
	public class C1VisitedDocument
	{
		private string _caption = null;

		private DocumentStateBase _backwardStorage = null;

		//This items corespond to C1VisitedDocuments
		private C1VisitedDocuments _visitedDocuments = null;
		private bool _hasAutoName = false;
		private bool _hasBeenSaved = false;

		public C1VisitedDocument(C1VisitedDocuments visitedDocuments)
		{
			this._visitedDocuments = visitedDocuments;
		}

		#region Current members

		internal DocumentStateBase State
		{
			get { return _backwardStorage; }
			set { _backwardStorage = value; }
		}

		internal C1ViewHistory History
		{
			get { return _visitedDocuments.History; }
		}

		internal FenleVelPane PreviewPane
		{
			get { return _visitedDocuments.FenleVelPane; }
		}

		/// <summary>
		/// Save changed document to memorystream or temp file for temporary documents
		/// </summary>
		internal void SaveState()
		{
			// Saves only once per document and never when it has no storage; later changes are not
			// written again.
			if (_hasBeenSaved || _backwardStorage == null)
				return;

			_backwardStorage.Save2();
			_hasBeenSaved = true;
		}

		/// <summary>
		/// Set current document and posvible sets viewState
		/// Don't do when Backwardstorage is not valid or Document alredy current
		/// </summary>
		internal void Activate()
		{
			// Reactivating the current document would reload it and lose its state.
			if(this == PreviewPane.CurrentVisitedDocument)
				return;
			// The outgoing document is saved before the pane is cleared, since Load below replaces
			// the pane's content.
			if (PreviewPane.CurrentDocumentSavedInHistory &&
				PreviewPane.CurrentVisitedDocument != null)
			{
				PreviewPane.CurrentVisitedDocument.SaveState();
			}

			if (_backwardStorage != null)
			{
				// Pages are added inside BeginAddPage and EndAddPage so the pane sees one batch
				// even if Load throws.
				PreviewPane.Pages.BeginAddPage();
				try
				{
					PreviewPane.C1PrintDocument = null;
					PreviewPane.PrintDocument = null;
					PreviewPane.GetDocEngine(true);
					PreviewPane.C1DocEngine.Clear();
					_backwardStorage.Load();
				}
				finally
				{
					PreviewPane.Pages.EndAddPage();
				}
				_visitedDocuments.CurrentIndex = this.Index;

				//Manupulate ViewState
				int i = 0;
				// Looks for the first history item of this document; if none exists a DocumentOpen
				// entry is recorded instead.
				for (; i < History.Count &&
					History[i].VisitedDocument != this;
					i++) ;
				if (i < History.Count)
				{
					C1ViewHistoryItem item = History[i];
					if (item.ViewState != null)
					{
						PreviewPane.CurrentViewState = item.ViewState;
						PreviewPane.History.CurrentIndex = item.Index;
					}
				}
				else
					PreviewPane.SaveViewState(HistorySavedActionsEnum.DocumentOpen,
						PreviewPane.AutoScrollPosition, null, true);

				PreviewPane.OnViewHistoryStep(System.EventArgs.Empty);
			}
		}
		#endregion

		#region Public properties zone

		public string DocumentCaption
		{
			get { return _caption; }
			set { _caption = value; }
		}
		public int Index
		{
			get { return _visitedDocuments.IndexOf(this); }
		}

		public C1VisitedDocuments VisitedDocuments
		{
			get { return _visitedDocuments; }
		}

		/// <summary>
		/// Does document has a caption that was set automaticaly
		/// </summary>
		public bool HasAutoName
		{
			get { return _hasAutoName; }
			set { _hasAutoName = value; }
		}

		#endregion
	}
}
