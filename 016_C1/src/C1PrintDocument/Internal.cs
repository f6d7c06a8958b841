/*
 * Defines page-layout helper types and the running header and footer elements. PageSortKey records
 * a page's grid row and column, depth, page count and visibility, and its nested comparer orders
 * keys by row and then by column. PageMetrics holds a width, a height and an auto-fit flag.
 * PageHeader and PageFooter share RunningTitle. On construction it clears spacing, padding,
 * borders and inheritance from each active style, and it sizes its content to the document's
 * printable width.
 */
using System;
using System.Collections;

namespace C1.C1PrintDocument
{
#region Internal Classes
internal class PageSortKey
{
	private int			m_row = 0;
	private int			m_col = 0;
	private int			m_depth = 0;
	private int			m_pageCount = 0;
	private bool		m_isVisible = false;

	public PageSortKey()
	{
	}

	public int Row
	{
		get
		{
			return m_row;
		}
		set
		{
			m_row = value;
		}
	}

	public int Column
	{
		get
		{
			return m_col;
		}
		set
		{
			m_col = value;
		}
	}

	public int Depth
	{
		get
		{
			return m_depth;
		}
		set
		{
			m_depth = value;
		}
	}

	public int PageCount
	{
		get
		{
			return m_pageCount;
		}
		set
		{
			m_pageCount = value;
		}
	}

	/// <summary>
	/// Only a PageCount above 1 counts, so 0 and 1 both give false.
	/// </summary>
	public bool HasMultiplePages
	{
		get
		{
			return PageCount > 1;
		}
	}

	public bool IsVisible
	{
		get
		{
			return m_isVisible;
		}
		set
		{
			m_isVisible = value;
		}
	}

	public class PageKeyComparer : System.Collections.IComparer 
	{
		public PageKeyComparer(){}
		/// <summary>
		/// Depth, PageCount and IsVisible play no part in the order. For example, keys (2,5) and
		/// (2,3) tie on row, then give 5-3=2, so (2,3) sorts first. Both arguments must be
		/// PageSortKey, or the cast throws.
		/// </summary>
		public int Compare(Object x, Object y) 
		{
			// SORT BY ROW
			int rslt = ((PageSortKey)x).Row - ((PageSortKey)y).Row;
			if (rslt != 0) return rslt;

			// SORT BY COLUMN
			return ((PageSortKey)x).Column - ((PageSortKey)y).Column;
		}
	}
}

internal class PageMetrics
{
	private double		m_width = 0;
	private double		m_height = 0;
	private bool		m_isAutoFit = false;

	public PageMetrics()
	{
	}

	public double Width
	{
		get
		{
			return m_width;
		}
		set
		{
			m_width = value;
		}
	}

	public double Height
	{
		get
		{
			return m_height;
		}
		set
		{
			m_height = value;
		}
	}

	public bool IsAutoFit
	{
		get
		{
			return m_isAutoFit;
		}
		set
		{
			m_isAutoFit = value;
		}
	}
}
#endregion

/// <summary>
/// Represent the Page Header
/// </summary>
public class PageHeader : RunningTitle, IPageHeader 
{
	public  PageHeader ( C1PrintDocument document) : base(document) { }

	/// <summary>
	/// Explicit interface member that forwards to the inherited Height.
	/// </summary>
	double IDocumentElementBase.Height
	{
		get { return this.Height; }
		set { this.Height = value; }
	}
}
/// <summary>
/// Represent the Page Footer
/// </summary>
public class PageFooter : RunningTitle, IPageFooter
{	
	public  PageFooter ( C1PrintDocument document) : base(document) { }

	double IDocumentElementBase.Height
	{
		get { return this.Height; }
		set { this.Height = value; }
	}
}
/// <summary>
/// common functionality of Page Headers/Footers
/// </summary>
public abstract class RunningTitle : DocumentElementWithRO
{
	public RunningTitle ( C1PrintDocument document) : base(document)
	{			
		// init default values
		IDictionaryEnumerator dsChildren = DocStylesActive.GetEnumerator();
		// Each value in DocStylesActive is cast to C1DocStyle.
		while ( dsChildren.MoveNext() ) 
		{
			C1DocStyle style = (C1DocStyle)dsChildren.Value;
			style.Spacing.All = 0;
			style.Padding.All = 0;
			style.Borders.AllEmpty = true;
			style.InheritNone();
		}
	}
	public override bool AutoWidth
	{
		// The getter ignores the setter's stored value, so the width branch in
		// CalcContentAutoSizeMm always runs.
		get { return true; }
		set { base.AutoWidth = value; }
	}
	public override bool AutoHeight
	{
		get { return false; }
		set { base.AutoHeight = value; }
	}
	public C1DocStyle Style
	{
		get { return this.StyleProtected; }
		set { this.StyleProtected = value; }
	}

	public C1DocStyle StyleNested
	{
		get { return this.StyleNestedProtected; }
		set { this.StyleNestedProtected =value; }
	}

	/// <summary>
	/// The base computes both sizes first, then the width is replaced with the printable-area width
	/// and the base height is kept.
	/// </summary>
	protected override void CalcContentAutoSizeMm(out double widthMm, out double heightMm, object customCookie)
	{
		base.CalcContentAutoSizeMm(out widthMm, out heightMm, customCookie);
		if (AutoWidth)
		{
			widthMm = this.Document.GetPrintableAreaSizeMm().Width;
		}
	}
	
	protected override bool IDocumentElement_IsRootElement 
	{
		get { return true; }
	}
}
}
