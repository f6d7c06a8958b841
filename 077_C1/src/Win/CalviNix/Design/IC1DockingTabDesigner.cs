/*
 * Designer callbacks for a docking tab: a left mouse-down on a bar index, and a change of parent.
 */
namespace C1.Win.CalviNix.Design
{
	internal interface IC1DockingTabDesigner
	{
		void OnBarMouseDownLeft(int idx);
		void OnParentChangedCore();
	}
}
