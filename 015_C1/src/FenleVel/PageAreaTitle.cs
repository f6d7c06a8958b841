using Strings = C1.FenleVel.Localization.Strings;
namespace C1.FenleVel
{
	/// <summary>
	/// Base class for areas that contain title part.
	/// </summary>
	public abstract class PageAreaTitle : ChildPageArea
	{
		internal PageAreaTitle() {}
		/// <summary>
		/// Constructors the area instance and sets it's parent.
		/// </summary>
		/// <param name="parent"></param>
		public PageAreaTitle(PageArea parent) : base(parent)
		{
		}

		internal abstract DocumentTitle DocumentTitle{get;}

		#region protected methods
		protected double CalcHeight()
		{
			if (DocumentTitle.Control == null)
			{
				return 0;
			}

			LengthBase prefHeight = DocumentTitle.Control.ActualHeight.AsUnit;
			if (!prefHeight.IsAbs && !prefHeight.IsAuto)
			{
				Document.AddWarning(GenerateErrorEnum.ResolvingDimension, DocumentTitle.Control, string.Format(Strings.PageAreaTitle.Errors.Height, prefHeight));
				prefHeight = LengthBase.Auto;
			}

			RenderFragment rf = DocumentTitle.RenderObject;
			FragmentResolvedInfo info = rf.RenderObject.ResolvedInfo;
				
			info.SetDim(RefDim.Width, ResolvedPage.Bounds.Width);
			rf.Resolve();
			rf.ResolveLength(RefDim.Height, prefHeight);
			return info.GetDim(RefDim.Height);
		}
		#endregion protected methods

	}

	/// <summary>
	/// Page header area. 
	/// </summary>
	public class PageAreaHeader : PageAreaTitle
	{
		internal PageAreaHeader() {}
		/// <summary>
		/// Constructs a page header area and sets it's parent.
		/// </summary>
		/// <param name="resolvedPage">Page that will contain the area.</param>
		public PageAreaHeader(ResolvedPage resolvedPage) : base(resolvedPage)
		{
		}

		#region overrides
		/// <summary>
		/// Resolves bounds of header area.
		/// </summary>
		protected override void InternalResolve()
		{
			double height = CalcHeight();			
			m_Bounds.X = ResolvedPage.Bounds.X;
			m_Bounds.Y = ResolvedPage.Bounds.Y;
			m_Bounds.Width = ResolvedPage.Bounds.Width;
			m_Bounds.Height = height;
		}

		internal override DocumentTitle DocumentTitle
		{
			get
			{
				return Page.Document.Header;
			}
		}
		#endregion overrides

	}

	/// <summary>
	/// Page footer area. 
	/// </summary>
	public class PageAreaFooter : PageAreaTitle
	{
		internal PageAreaFooter() {}
		/// <summary>
		/// Constructs a page footer area and sets it's parent.
		/// </summary>
		/// <param name="parent"></param>
		public PageAreaFooter(PageArea parent) : base(parent)
		{
		}

		#region overrides
		protected override void InternalResolve()
		{
			double height = CalcHeight();	
			m_Bounds.X = ResolvedPage.Bounds.X;
			m_Bounds.Y = ResolvedPage.Bounds.Bottom - height;
			m_Bounds.Width = ResolvedPage.Bounds.Width;
			m_Bounds.Height = height;
		}

		internal override DocumentTitle DocumentTitle
		{
			get
			{
				return Page.Document.Footer;
			}
		}
		#endregion overrides
	}
}
