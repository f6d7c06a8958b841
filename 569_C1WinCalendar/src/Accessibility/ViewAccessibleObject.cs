/*
 * Wraps an XView control for accessibility clients, reporting a fixed default name and the pane
 * role. It also hands the control's element to the framework as the source of its accessible child
 * elements, but only when that element implements IAccessibleElementsHolder.
 */
using System.Windows.Forms;
using C1.Framework.Accessibility;
namespace C1.Win.Calendar.Accessibility
{
    internal class ViewAccessibleObject : C1ControlAccessibleObject
    {
        private readonly IAccessibleElementsHolder _holder;

        public ViewAccessibleObject(C1.Framework.XView ownerControl)
            : base(ownerControl)
        {
            // The as-cast leaves the holder null when the element does not implement the
            // interface, so ElementsHolder then returns null instead of throwing.
            _holder = ownerControl.Element as IAccessibleElementsHolder;
        }

        protected override string DefaultName
        {
            get
            {
                return "View";
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Pane;
            }
        }

        public override C1.Framework.Accessibility.IAccessibleElementsHolder ElementsHolder
        {
            get { return _holder; }
        }
    }
}
