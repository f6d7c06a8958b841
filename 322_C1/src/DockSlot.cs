/*
 * Pairs a dock side with an integer position and reports whether that side lays items out
 * horizontally.
 */
using System.Windows.Forms;

internal class DockSlot
{
	DockStyle mPos = DockStyle.None;
	int mSpace = 0;

	public DockSlot(int space, DockStyle pos)
	{
		mSpace = space;
		mPos = pos;
	}

	// Properties

	public int Position 
	{
		get{ return mSpace; }
	}

	public DockStyle Dock 
	{
		get{ return mPos; }
	}

	/// <summary>
	/// Fill counts as horizontal along with Top and Bottom.
	/// </summary>
	public bool IsHorizontal 
	{
		get
		{
			return mPos == DockStyle.Top || mPos == DockStyle.Bottom || mPos == DockStyle.Fill;
		}
	}
}
