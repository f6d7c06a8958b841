using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Framework.Accessibility
{
    /// <summary>
    /// Declares a set of functionality every ActiveX like object has to implement.
    /// </summary>
    public interface IAccessibleElement
    {
        /// <summary>
        /// Gets the hosting <see cref="Element"/>.
        /// </summary>
        Element Element { get; }

        /// <summary>
        /// Gets an instance of <see cref="System.Windows.Forms.AccessibleObject"/>.
        /// </summary>
        AccessibleObject AccessibleObject { get; }

        /// <summary>
        /// Gets the role of the accessible object .
        /// </summary>
        AccessibleRole Role { get; }

        /// <summary>
        /// Gets the name of the accessible object.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the value of an accessible object.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Gets the state of this accessible object.
        /// </summary>
        AccessibleStates State { get; }

        /// <summary>
        /// Gets a collection of accessible objects that are children of this object.
        /// </summary>
        List<IAccessibleElement> Children { get; }

        /// <summary>
        /// Gets a string describing the default action of this object.
        /// </summary>
        string DefaultAction { get; }

        /// <summary>
        /// Performs the object's default action if appropriate.
        /// </summary>
        void DoDefaultAction();
        /// <summary>
        /// Moves focus to this accessible object; unlike the other members it takes no arguments
        /// and returns nothing.
        /// </summary>
        void Focus();
    }
}
