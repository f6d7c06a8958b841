namespace C1.Web.UI.Interfaces
{
    /// <summary>
    /// IC1Dockable interface.
    /// </summary>
    public interface IC1Dockable
    {
        /// <summary>
        /// Gets or sets a value indicating which side of parent will control stick.
        /// </summary>
        C1.Web.UI.Dock Dock
        {
            // The side of the parent the control sticks to, or Dock.None.
            get;
            set;
        }
    }
}
