/*
 * Anything that exposes a read-only Font for drawing code to query.
 */
using System.Drawing;

namespace C1.Win.CalviNix.Docking.Drawing
{
	public interface IFontOwner
	{
		System.Drawing.Font Font
		{
			get;
		}

	}
}
