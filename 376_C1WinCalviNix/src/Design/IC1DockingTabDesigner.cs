/*
 * Designer hooks that a docking tab calls on a left mouse-down and when its parent changes.
 */
namespace C1.Win.CalviNix.Design 
{
  internal interface IC1DockingTabDesigner
  {
    void OnBarMouseDownLeft(int idx);
    void OnParentChangedCore();
  }
}
