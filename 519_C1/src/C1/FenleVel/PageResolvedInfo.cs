#region Using directives

using System.Xml.Serialization;

using C1.FenleVel.Localization;
using C1.FenleVel.Scripting;
#endregion

namespace C1.FenleVel
{
	#region Class PageResolvedInfo
	/// <summary>
	/// Represents a page metrics resolved information of <see cref="C1PrintDocument"/>.
	/// </summary>
	public class PageResolvedInfo
	{
		ResolvedPage m_page;
		//---------------------------------------------------------------------
		internal PageResolvedInfo(ResolvedPage page)	{ m_page = page; }
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the <see cref="C1.FenleVel.C1Page"/> this instance has metrics.
		/// </summary>
		public C1Page Page
		{
			get { return m_page.Page; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the physical page size which <see cref="PageResolvedInfo.Page"/> be printed with.
		/// </summary>
		public SizeD PageSize
		{
			get { return new SizeD(m_page.FullWidth, m_page.FullHeight); }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the total area of the <see cref="PageResolvedInfo.Page"/>.
		/// </summary>
		/// <remarks>This RectangleF start with <see cref="PageResolvedInfo.Page"/>.PageSettings.LeftMargin and 
		/// <see cref="PageResolvedInfo.Page"/>.PageSettings.TopMargin.
		/// The Size of RectangleF is the Width and Height of page minus the left, 
		/// top, right, and bottom margins specified in the page settings.
		/// </remarks>
		public RectangleD PageBounds
		{
			get { return m_page.Bounds; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the page margins.
		/// </summary>
		public OffsetsD PageMargins
		{
			get
			{
				// Margins are derived from the resolved bounds, so right and bottom are whatever
				// remains of the full page size, e.g. width 850 with bounds 50..750 gives a right
				// margin of 100.
				return new OffsetsD
				{
					Left = m_page.Bounds.Left,
					Top = m_page.Bounds.Top,
					Right = m_page.FullWidth - m_page.Bounds.Right,
					Bottom = m_page.FullHeight - m_page.Bounds.Bottom,
				};
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the count of columns in body area.
		/// </summary>
		public int ColumnCount
		{
			get { return m_page.Body.ColumnCount; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the column bounds of body area.
		/// </summary>
		public RectangleD[] ColumnBounds
		{
			get
			{
				// A new array is built on every call, so callers may modify it without affecting
				// the body's columns.
				RectangleD[] r = new RectangleD[m_page.Body.ColumnCount];
				for (int i = 0; i < r.Length; i++ )
				{
					r[i] = m_page.Body[i].Bounds;
				}
				return r;
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the page header bounds.
		/// </summary>
		public RectangleD PageHeaderBounds
		{
			get { return m_page.Header.Bounds; }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// Accesses to the page footer bounds.
		/// </summary>
		public RectangleD PageFooterBounds
		{
			get { return m_page.Footer.Bounds; }
		}
	}
	#endregion // class PageResolvedInfo
}
