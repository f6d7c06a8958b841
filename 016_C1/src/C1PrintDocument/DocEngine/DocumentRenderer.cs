using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.DocEngine.Render;
using C1.Util;

namespace C1.C1PrintDocument.DocEngine
{
	/// <summary>
	/// Сonverter from the source document into a rendered document.
	/// </summary>
	internal sealed class DocumentRenderer
	{
		#region Fields
		private PageAddedHandler m_PageAdded;
		private PageChangedHandler m_PageChanged;
		private IOnLongOpInProgressProvider m_LongOpProvider = null;
		private DrawelRoot m_SourceRootDrawel = null;
		private PageLayout m_Converter = null;
		private RenderEngine m_Renderer = null;
		#endregion

		#region Construction
		/// <summary>
		/// Initialize a new instance of the DocumentRenderer class.
		/// </summary>
		/// <param name="rt">Source tree of drawels.</param>
		/// <param name="longOpInProgressProvider">Long op handler.</param>
		public DocumentRenderer(DrawelRoot rt, IOnLongOpInProgressProvider longOpInProgressProvider)
		{
			this.m_LongOpProvider = longOpInProgressProvider;
			this.m_SourceRootDrawel = rt;
		}
		#endregion

		#region Conversion

		/// <summary>
		/// Convertes source document to render document.
		/// </summary>
		/// <returns>Converted document.</returns>
		public Root Build()
		{
			StartLayout();
			return FinishRender();
		}

		/// <summary>
		/// Initializes conversion from source document to render document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Call ContinueLayout to produce further pages and FinishRender to take the remaining
		/// pages and get the converted document.
		/// </para>
		/// </remarks>
		public void StartLayout()
		{
			// A layout may be started only once; FinishRender clears both fields so a new layout
			// can begin.
			if (m_Converter != null || m_Renderer != null)
				throw new System.InvalidOperationException();

			m_Converter = new PageLayout(m_SourceRootDrawel, m_LongOpProvider);
			m_Converter.PageAdded += new PageLayout.PageAddedHandler(HandlerPageAdded);

			m_Renderer = new RenderEngine();
			m_Renderer.SetSource(m_SourceRootDrawel);
			// The page-added handler is wired before traversal begins, so every page produced by
			// the layout gets rendered.
			m_Converter.BeginTraverse();
		}

		/// <summary>
		/// Continues conversion from source document to render document.
		/// </summary>
		/// <see cref="StartLayout">StartLayout</see>
		public void ContinueLayout()
		{
			m_Converter.Advance();
		}

		/// <summary>
		/// Finishes conversion from source document to render document.
		/// </summary>
		/// <returns>Converted document.</returns>
		/// <see cref="StartLayout">StartLayout</see>
		public Root FinishRender()
		{
			m_Converter.RunToEnd();
			PageInfos sourcePages = m_Converter.PageInfos;
			Root document = m_Renderer.TakeRoot();

			// Changed-page fixups run before page counts, because text page numbers need the final
			// total page count.
			PostProcessChangedPages(sourcePages, document);

			// CustPageCount processing:
			int startRangeIndex = 0;
			// A section ends before any page flagged NewSection, and at the end of the document.
			// Its page count is the first page's custom number plus its length minus 1. For
			// example, pages starting at 5 with 3 pages in the section give a count of 7.
			for (int i = 1; i <= document.Pages.Count; i++)
			{
				// process page numbers for pages in current section:
				if (i == document.Pages.Count || ((Page)document.Pages[i]).NewSection) 
				{
					int pageNumOfFirstPageInSection = ((Page)document.Pages[startRangeIndex]).CustomPageNo;

					int customPageCount = pageNumOfFirstPageInSection + (i - 1 - startRangeIndex);

					for (int j = startRangeIndex; j < i; j++) 
					{
						Page page = (Page)document.Pages[j];
						// A page-changed event fires only when the count actually differs. These
						// events carry no changed-drawels list.
						if (page.CustomPageCount != customPageCount) 
						{
							page.CustomPageCount = customPageCount;
							IssuePageChanged(page, null);
						}
					}
					startRangeIndex = i;
				}
			}
			
			m_Renderer = null;
			m_Converter = null;

			return document;
		}

		private void HandlerPageAdded(object sender, PageLayout.PageAddedEventArgs e)
		{
			Page page = m_Renderer.RenderPage(e.Info);
			// A page whose drawels moved is flagged as possibly changing later, since its page
			// numbers may still be updated.
			IssuePageAdded(page, !e.Info.DrawelsMoved.IsEmpty);
		}

		#endregion

		#region Post Processing

		private void PostProcessChangedPages(PageInfos sourcePages, Root convertedDocument)
		{
			foreach (PageInfo page in sourcePages)
			{
				if (RenderEngine.UpdateTextPageNumbers(page.DrawelsMoved, convertedDocument.Pages.Count))
					IssuePageChanged(page.RenderPage, page.DrawelsMoved);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// The PageAdded event is raised when new page appears in the document.
		/// </summary>
		/// <remarks>
		/// <para>
		/// You can subscribe to this event to monitor the rendering progress.
		/// </para>
		/// </remarks>
		/// <seealso cref="PageAddedArgs"/>
		public event PageAddedHandler PageAdded
		{
			// Synchronized accessors lock on this instance, so subscribing from several threads
			// cannot lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_PageAdded += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_PageAdded -= value;
			}
		}

		private void IssuePageAdded(Page newPage, bool pageCanChangeLater)
		{
			if (m_PageAdded != null)
			{
				PageAddedArgs args = new PageAddedArgs();
				args.RenderPage = newPage;
				args.PageCanChangeLater = pageCanChangeLater;
				m_PageAdded(this, args);
			}
		}

		/// <summary>
		/// The PageChanged event is raised when page is changed after rendering.
		/// </summary>
		/// <remarks>
		/// Page can be changed eg after postprocessing operations, such as updating page counts of a section.
		/// </remarks>
		/// <seealso cref="PageChangedArgs"/>
		public event PageChangedHandler PageChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_PageChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_PageChanged -= value;
			}
		}

		private void IssuePageChanged(Page newPage, C1.Util.C1Stack changedDrawels)
		{
			if (m_PageChanged != null)
			{
				PageChangedArgs args = new PageChangedArgs();
				args.RenderPage = newPage;
				args.PageNo = newPage.PageNo;
				args.PageCanChangeLater = false;
				args.SimilarPage = true;
				args.ChangedDrawels = changedDrawels;
				m_PageChanged(this, args);
			}
		}

		#endregion

		public delegate void PageAddedHandler(object sender, PageAddedArgs e);
		public delegate void PageChangedHandler(object sender, PageChangedArgs e);
	}
}
