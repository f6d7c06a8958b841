namespace C1.Util.Design.Floaties
{
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel.Design;

    /// <summary>
    /// An interface for an object which owns some floaties (toolset).
    /// </summary>
    internal interface IFloatieOwner
    {
        /// <summary>
        /// The members the floatie toolset reads from its owner to decide where, whether and how
        /// opaquely to show itself.
        /// </summary>
        Control Control { get;}
        bool ControlSelected { get;}
        Form OwnerForm { get;}
        IDesignerEventService DesignerEventService { get;}
        bool InsideOwner { get;}
        Point Position { get;}
        double Opacity { get;}
        /// <summary>
        /// Called around the floatie's visibility changes so the owner can react.
        /// </summary>
        void OnFloatieShowing();
        void OnFloatieHidden();
    }

    /// <summary>
    /// An extension for an IFloatieOwner interface.
    /// </summary>
    internal interface IFloatieOwnerExt
    {
        /// <summary>
        /// Optional extra context an owner may supply: the logical parent control and the designed
        /// component.
        /// </summary>
        Control LogicalParent { get;}
        System.ComponentModel.IComponent DesignedComponent { get;}
    }
}
