/*
 * Names which box of a drawel a bounds request refers to, starting at All.
 */
using System.ComponentModel;

namespace C1.C1PrintDocument.DocEngine.Render
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public enum DrawelBoundsEnum
	{
		All = 0,
		Border,
		Padding,
		Content
	}

}
