using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
	#region VisitedDocumentStorageC1Doc

	/// <summary>
	/// Represents a data storage for currently visited BeldaTor.
	/// </summary>
	/// <remarks>Backward/Forward navigation store last visited BeldaTors.
	/// <b>VisitedDocumentStorageC1Doc</b> is an implementation of <see cref="VisitedDocumentStorage"/>
	/// for <see cref="BeldaTor"/>. It holds almost no data until some method of
	/// <see cref="VisitedDocumentStorage"/> invoked.
	/// See topic <see cref="VisitedDocumentStorage"/> for more details.</remarks>
	[EditorBrowsable(EditorBrowsableState.Never)] 
	public class VisitedDocumentStorageC1Doc : VisitedDocumentStorage
	{
		#region Methods
		/// <summary>
		/// Method that must return <b>BeldaTor</b> loaded from the stream.
		/// </summary>
		/// <param name="stream">Stream to read from.</param>
		/// <returns><b>BeldaTor</b> loaded from the stream.</returns>
		protected override object CreateDocument(System.IO.Stream stream)
		{
			// The stream is handed to NewC1PrintDocument and then read again by Load.
			C1.FenleVel.C1PrintDocument doc = FenleVelPane.NewC1PrintDocument(stream);
			doc.Load(stream);
			return doc;
		}
		#endregion
	}
	#endregion

	#region DocumentHandlerEmpty class

	internal class DocumentHandlerEmpty : DocumentHandlerBase
	{
		public static readonly DocumentHandlerEmpty Empty = new DocumentHandlerEmpty();
		public DocumentHandlerEmpty() : base(null) {}

		public override object Document
		{
			get { return null; }
		}

		public override PageSettings PageSettings
		{
			get { return null; }
			set { }
		}

		public override bool CanSetPageSettings
		{
			get
			{
				return false;
			}
		}

		public override void RefreshPreview()
		{
		}

		public override bool Reflowable
		{
			get
			{
				return false;
			}
		}
		public override void Reflow()
		{
		}
		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
		{
			return false;
		}
		public override Size GetPageMatrixSize()
		{
			return Size.Empty;
		}
		public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle,
			out float headerHeight, out float footerHeight)
		{
			pageSize = Size.Empty;
			contentRectangle = RectangleF.Empty;
			headerHeight = footerHeight = 0;
		}
		public override bool TestPageAtMatrixPos(FenleVelPane pane, Point page, Size matrix)
		{
			return false;
		}

		/// <summary>
		/// Visited-document storage needs a real document, so these members are not supported.
		/// </summary>
		protected override Type GetVisitedDocumentStorageType()
		{
			// should never be called actually
			throw new NotSupportedException();
		}

		protected override void SaveDocumentToStream(Stream stream)
		{
			// should never be called actually
			throw new NotSupportedException();
		}
	}

	#endregion
}

namespace C1.Win.FenleVel
{
	#region Helper classes

	/// <summary>
	/// Keeps a copy of each pane page's image, updated from PagesChanged, so the images stay
	/// readable after the pane changes. The list index matches the pane page index.
	/// </summary>
	internal class DetachedPreviewDoc : System.Collections.ArrayList
	{
		private FenleVelPane _pane;
		public DetachedPreviewDoc(FenleVelPane pane)
		{
			_pane = pane;
			_reset();
			_pane.Pages.PagesChanging += new PagesChangeEventHandler(Pages_PagesChanging);
			_pane.Pages.PagesChanged += new PagesChangeEventHandler(Pages_PagesChanged);
		}
		/// <summary>
		/// After this call, change events are ignored and the image list is frozen.
		/// </summary>
		public void DetachFromPane()
		{
			if (_pane != null)
			{
				_pane.Pages.PagesChanging -= new PagesChangeEventHandler(Pages_PagesChanging);
				_pane.Pages.PagesChanged -= new PagesChangeEventHandler(Pages_PagesChanged);
				_pane = null;
			}
		}

		private void _reset()
		{
			Clear();
			foreach (PreviewPageBase page in _pane.Pages)
				Add(page.GetImage(true));
		}

		private void Pages_PagesChanging(object sender, PagesChangeEventArgs e)
		{
		}

		private void Pages_PagesChanged(object sender, PagesChangeEventArgs e)
		{
			if (_pane == null)
				return;
			switch (e.PagesChangeType)
			{
				case PagesChangeTypeEnum.PageAppended:
					Add(_pane.Pages[e.NewIndex].GetImage(true));
					break;
				case PagesChangeTypeEnum.PageChanged:
					this[e.NewIndex] = _pane.Pages[e.NewIndex].GetImage(true);
					break;
				case PagesChangeTypeEnum.PageAdded:
					Insert(e.NewIndex, _pane.Pages[e.NewIndex].GetImage(true));
					break;
				case PagesChangeTypeEnum.PageDeleted:
					RemoveAt(e.NewIndex);
					break;
				// A move or reset can shift many indexes, so every image is rebuilt.
				case PagesChangeTypeEnum.PageMoved:
				case PagesChangeTypeEnum.Reset:
					_reset();
					break;
			}
		}
	}
	#endregion

	#region Event arguments
	/// <summary>
	/// Represents event arguments for <see cref="FenleVelPane.PagesChanging"/>
	/// and <see cref="FenleVelPane.PagesChanged"/> events.
	/// </summary>
	public class PagesChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Type of changes occurred.
		/// </summary>
		public PagesChangeTypeEnum PagesChangeType = PagesChangeTypeEnum.Reset;
		/// <summary>
		/// Zero-based index of the first page affected by changes.
		/// </summary>
		public int NewIndex = -1;
		/// <summary>
		/// Zero-based index of the document's page which was
		/// replaced (some changes to the 1st page were applied
		/// to the 2nd page) or moved (moved to a new position).
		/// </summary>
		public int OldIndex = -1;

		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="changeType">Type of changes occurred.</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType)
		{
			PagesChangeType = changeType;
		}
		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="changeType">Type of changes occurred.</param>
		/// <param name="newIndex">Zero-based index of the first page affected by changes.</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType, int newIndex)
		{
			PagesChangeType = changeType;
			NewIndex = newIndex;
		}
		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="changeType">Type of changes occurred.</param>
		/// <param name="newIndex">Zero-based index of the first page affected by changes.</param>
		/// <param name="oldIndex">Zero-based index of the document's page which was
		/// replaced (some changes to the 1st page were applied
		/// to the 2nd page) or moved (moved to a new position).</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType, int newIndex, int oldIndex)
		{
			PagesChangeType = changeType;
			NewIndex = newIndex;
			OldIndex = oldIndex;
		}
	}

	/// <summary>
	/// Represents event arguments for <see cref="FenleVelPane.PrintExecute"/> event.
	/// </summary>
	public class PreviewPrintEventArgs : CancelEventArgs
	{
		private PrintDialog _printDialog;

		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="printDialog"><see cref="PrintDialog"/> object to print with.</param>
		public PreviewPrintEventArgs(PrintDialog printDialog)
		{
			_printDialog = printDialog;
		}

		/// <summary>
		/// Gets the <see cref="PrintDialog"/> object the document is about to print with.
		/// </summary>
		public PrintDialog PrintDialog { get { return _printDialog; } }
	}

	/// <summary>
	/// Represents event arguments for a user action performed on the preview.
	/// </summary>
	public class UserActionEventArgs : CancelEventArgs
	{
		private FenleVelActionEnum _previewAction;

		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="previewAction">Action to be performed.</param>
		public UserActionEventArgs(FenleVelActionEnum previewAction)
		{
			_previewAction = previewAction;
		}

		/// <summary>
		/// Gets the action to be performed.
		/// </summary>
		public FenleVelActionEnum PreviewAction { get { return _previewAction; } }
	}

	#endregion
}
