using HPosition = C1.Web.Wijmo.Extenders.PositionHorizontal;
using VPosition = C1.Web.Wijmo.Extenders.PositionVertical;
using System.Web.UI.WebControls;
using System.ComponentModel;
using C1.Web.Wijmo.Extenders.Localization;


namespace C1.Web.Wijmo.Extenders.C1Carousel
{
	public partial class C1CarouselExtender
	{
		#region Serialization Helper

		/// <summary>
		/// Determines whether to serialize the PagerPosition.
		/// </summary>
		/// <returns>Returns true if the PagerPosition has been modified; otherwise, false.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePagerPosition()
		{
			// This returns true when any position part differs from the values checked here, so an
			// unchanged pager position is left out of the markup. Any new default set in the
			// constructor needs a matching term here.
			return this.PagerPosition.My.Left != HPosition.Right || (int)this.PagerPosition.My.Top != 0
			   || this.PagerPosition.At.Left != HPosition.Right || this.PagerPosition.At.Top != VPosition.Bottom
			   || this.PagerPosition.Offset.Top != 0 || this.PagerPosition.Offset.Left != 0;
		}
		#endregion
	}
}
