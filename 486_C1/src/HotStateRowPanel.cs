/*
 * Asks its owning ribbon element to refresh its style whenever the incoming hot flag differs from
 * the panel's current hot state.
 */
using C1.Framework;
using C1.Win.Ribbon;
using System.Windows.Forms;

internal class HotStateRowPanel : RowPanel
{
	internal HotStateRowPanel(XRibbonElement owner)
	{
		this.owner = owner;
		base.HitTestable = true;
	}

	protected override void OnStateChanged(ElementFlags flags)
	{
		base.OnStateChanged(flags);
		if (base.IsHot != ((flags & ElementFlags.Hot) == ElementFlags.Hot))
		{
			this.owner.InvalidateStyle(true);
		}
	}

	private XRibbonElement owner;
}
