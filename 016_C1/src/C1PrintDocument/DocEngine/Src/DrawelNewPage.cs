using System;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Util;

using C1.C1PrintDocument.DocEngine.Formats;
using System.Drawing.Printing;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// Marks a point in the vertical flow at which C1PrintDocument should start a new page.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class DrawelNewPage : DrawelPageSetting, IDrawelNewPage
	{
		/// <summary>
		/// Int64.MaxValue means no page has been bound yet; MatchesPage and GetAutoHeight both test
		/// for it.
		/// </summary>
		private long currPageId = (long)Int64.MaxValue;
		private float currPageHeight = 0;

		public DrawelNewPage() : base("newPage")
		{
		}
		public DrawelNewPage(string name) : base(name)
		{
		}
		/// <summary>
		/// The first call binds the element to the page it starts on and records that page's
		/// remaining height; later calls are true only for that same page.
		/// </summary>
		internal bool MatchesPage(PageInfo pi)
		{
			if(currPageId == (long)Int64.MaxValue)
			{
				currPageId = pi.PageId;
				currPageHeight = pi.CurrPageHeight;
				return true;
			}
			return (currPageId == pi.PageId);
		}
		#region Drawel methoden
		/// <summary>
		///	Returns RelativeLength.Zero => This drawel autosizes horizontaly to 0 width.
		/// </summary>
		public override RelLength/*!*/ GetAutoWidth(PageInfo/*!*/ pi)
		{
			return RelativeLength.Zero;
		}
        
		/// <summary>
		/// Returns the current page height on the page where the new page starts, else RelativeLength.Zero.
		/// </summary>
		public override RelLength/*!*/ GetAutoHeight(PageInfo/*!*/ pi)
		{
			// Until a page is bound, the element claims the whole remaining height of the page
			// being laid out, which forces the break.
			if(currPageId == long.MaxValue)
			{
				return new RelativeLength(pi.CurrPageHeight, LengthUnit.Units.twips);
			}
			else if(pi.PageId == currPageId)
			{
				// On its own page it keeps the height recorded at binding, so it still fills the
				// rest of that page.
				return new RelativeLength(currPageHeight, LengthUnit.Units.twips);
			}
			// On any other page the element takes no space.
			return RelativeLength.Zero;
		}
		#endregion
		protected override void ResetGenerationInfo()
		{
			// Clears the page binding so the next generation pass binds again.
			currPageId = long.MaxValue;
			base.ResetGenerationInfo ();
		}
		protected override Pair SplitOrResize(PageInfo pi, float maxW, float maxH)
		{
			// Returns null because the element is never split or resized.
			return null;
		}
		protected override void SetSelfResolved(int pageId)
		{
			base.SetSelfResolved(pageId);
		}
		protected internal override void PrepareForRepeat (PageInfo pi)
		{
			base.PrepareForRepeat (pi);
		}
		PageSettings IDrawelPageSetting.PageSettings
		{
			get
			{
				return base.PageSettings;
			}
			set
			{
				base.PageSettings = value;
			}
		}
		int IDrawelPageSetting.PageNoBase
		{
			get
			{
				return base.PageNoBase;
			}
			set
			{
				base.PageNoBase = value;
			}
		}
		
	}
}
