/*
 * Reserves margin space without painting: it sets no FillBrush, so BorderInfo.Draw returns at
 * once, and in a composite it only separates the bands around it.
 */
using System.Drawing.Printing;

#region MarginSpacer
internal class MarginSpacer : BorderInfo
{
	internal MarginSpacer()
	{
	}
	internal MarginSpacer(int margin)
	{
		this.Margins = new Margins(margin, margin, margin, margin);
	}
	internal MarginSpacer(int left, int right, int top, int bottom)
	{
		this.Margins = new Margins(left, right, top, bottom);
	}
}
#endregion
