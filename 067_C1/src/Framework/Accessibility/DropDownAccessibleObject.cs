using System.Windows.Forms;

namespace C1.Framework.Accessibility
{
    /// <summary>
    /// Represents a drop down panel accessible object.
    /// </summary>
    public class DropDownAccessibleObject : C1ControlAccessibleObject
    {
        /// <summary>
        /// Captured once at construction, so a later change of the owner's element is not reflected
        /// here.
        /// </summary>
        private readonly IAccessibleElementsHolder _holder;

        /// <summary>
        /// Creates an isntance of the <see cref="DropDownAccessibleObject"/> class with the specified owner view.
        /// </summary>
        /// <param name="ownerControl"></param>
        public DropDownAccessibleObject(XView ownerControl) : base(ownerControl)
        {
            // The cast yields null when the owner's element does not implement the holder
            // interface, and ElementsHolder then returns null, so navigation code reading the
            // holder must tolerate that.
            _holder = ownerControl.Element as IAccessibleElementsHolder;
        }

        /// <summary>
        /// Gets default accessible name.
        /// </summary>
        protected override string DefaultName => "Drop down panel";

        /// <summary>
        /// Gets the accessible role.
        /// </summary>
        public override AccessibleRole Role => AccessibleRole.Pane;

        /// <summary>
        /// Gets the accessible state.
        /// </summary>
        public override AccessibleStates State => AccessibleStates.Expanded;

        /// <summary>
        /// Gets the gauge's elements holder.
        /// </summary>
        public override IAccessibleElementsHolder ElementsHolder => _holder;
    }
}
