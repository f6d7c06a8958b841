/*
 * Exposes the calendar view control to accessibility clients under the fixed default name
 * "CalendarView" with the pane role, leaving all other accessible behaviour to the base control
 * accessible object.
 */
using System.Windows.Forms;
using C1.Framework.Accessibility;
namespace C1.Win.Calendar.Accessibility
{
    internal class CalendarViewAccessibleObject : C1ControlAccessibleObject
    {
        public CalendarViewAccessibleObject(C1CalendarView ownerControl)
            : base(ownerControl)
        {
        }

        protected override string DefaultName
        {
            get
            {
                return "CalendarView";
            }
        }

        public override System.Windows.Forms.AccessibleRole Role
        {
            get
            {
                // Pane is the role for a region that contains other accessible parts, not for a
                // single actionable element.
                return System.Windows.Forms.AccessibleRole.Pane;
            }
        }
    }
}
