using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework.Accessibility
{
    /// <summary>
    /// Represents an accessible object for the gauge element.
    /// </summary>
    public class ElementAccessibleObject : AccessibleObject
    {
        private IAccessibleElement _element;

        /// <summary>
        /// Creates an instance of the <see cref="ElementAccessibleObject"/> class with the specified accessible element.
        /// </summary>
        /// <param name="element">The accessible element.</param>
        public ElementAccessibleObject(IAccessibleElement element)
        {
            _element = element;
        }

        /// <summary>
        /// Gets accessible name.
        /// </summary>
        public override string Name
        {
            get => _element.Name;
            // Setter ignores assignments; the name always comes from the element.
            set { }
        }

        /// <summary>
        /// Gets or set accessible value.
        /// </summary>
        public override string Value
        {
            get => _element.Value;
            // Writes go straight to the element, letting accessibility tools change the value.
            set => _element.Value = value;
        }

        /// <summary>
        /// Gets accessible role.
        /// </summary>
        public override AccessibleRole Role => _element.Role;

        /// <summary>
        /// Gets accessible state.
        /// </summary>
        public override AccessibleStates State => _element.State;

        /// <summary>
        /// Gets accessible bounds.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                var sourceElement = _element.Element;
                // Hidden elements, or hosts that are not an IView, report an empty rectangle so
                // hit testing and screen readers skip them.
                if (sourceElement.IsVisible && sourceElement.HostControl is IView view)
                {
                    // View bounds are in host client coordinates and are converted to screen
                    // coordinates, which accessibility clients expect.
                    return sourceElement.HostControl.RectangleToScreen(view.GetBounds(sourceElement));
                }

                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Gets the parent accessible object.
        /// </summary>
        public override AccessibleObject Parent
        {
            get
            {
                // Walks up past non-accessible ancestors so the nearest accessible one becomes the
                // parent; with none, the host control's accessibility object is used.
                for(var parent = _element.Element.Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is IAccessibleElement accessibleElement)
                        return accessibleElement.AccessibleObject;
                }
                var hostControl = _element.Element.HostControl;
                return hostControl?.AccessibilityObject;
            }
        }

        /// <summary>
        /// Gets the element's default action.
        /// </summary>
        public override string DefaultAction => _element.DefaultAction;

        /// <summary>
        /// Gets the accessible object of the child at the specified index.
        /// </summary>
        /// <param name="index">The child's index.</param>
        /// <returns>The accessible object.</returns>
        public override AccessibleObject GetChild(int index)
        {
            List<IAccessibleElement> children = _element.Children;
            // Out-of-range or missing children yield null rather than an exception.
            if (children != null && index >= 0 && index < children.Count)
            {
                return children[index].AccessibleObject;
            }
            return null;
        }

        /// <summary>
        /// Gets the accessible object at the specified position.
        /// </summary>
        /// <param name="x">The x position.</param>
        /// <param name="y">The y position.</param>
        /// <returns>The accessible object.</returns>
        public override AccessibleObject HitTest(int x, int y)
        {
            List<IAccessibleElement> children = _element.Children;
            if (children != null)
            {
                // Children are tested first, in list order, so the deepest matching element wins
                // and an earlier sibling wins on overlap.
                for (int i = 0; i < children.Count; i++)
                {
                    var child = children[i].AccessibleObject.HitTest(x, y);
                    if (child != null)
                        return child;
                }
            }

            // Falls back to this element only when the point lies within its own screen bounds.
            return !Bounds.Contains(x, y) ? null : this;
        }

        /// <summary>
        /// Navigate to the specified accessible object.
        /// </summary>
        /// <param name="navdir">The navigation direction.</param>
        /// <returns>The accessible object.</returns>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            AccessibleObject result = null;

            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                case AccessibleNavigation.LastChild:
                    List<IAccessibleElement> children = _element.Children;
                    if (children != null && children.Count > 0)
                    {
                        // Null when there are no children.
                        result = navdir == AccessibleNavigation.FirstChild ? children[0].AccessibleObject : children[children.Count - 1].AccessibleObject;
                    }

                    break;
                default:
                    List<IAccessibleElement> elements = null;
                    // Siblings come from the parent element's children, or from the control's
                    // holder when the parent is the control itself.
                    var parent = this.Parent;
                    if (parent is ElementAccessibleObject elementAccessibleObject)
                    {
                        elements = elementAccessibleObject._element.Children;
                    }
                    else if (parent is C1ControlAccessibleObject c1ControlAccessibleObject)
                    {
                        elements = c1ControlAccessibleObject.ElementsHolder?.GetAccessibleElements();
                    }

                    if (elements != null)
                    {
                        int thisIndex = -1;
                        for (int i = 0; i < elements.Count; i++)
                        {
                            // Matched by reference, so each element must return the same
                            // accessible object instance every time.
                            if (this == elements[i].AccessibleObject)
                            {
                                thisIndex = i;
                                break;
                            }
                        }

                        if (thisIndex >= 0)
                        {
                            // Previous, Left and Up move back; every other direction moves
                            // forward. At either end the result stays null.
                            if (navdir == AccessibleNavigation.Previous ||
                                navdir == AccessibleNavigation.Left || navdir == AccessibleNavigation.Up)
                            {
                                if (thisIndex > 0)
                                    result = elements[thisIndex - 1].AccessibleObject;
                            }
                            else if (thisIndex < elements.Count - 1)
                            {
                                result = elements[thisIndex + 1].AccessibleObject;
                            }
                        }
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Selects the accessible object.
        /// </summary>
        /// <param name="flags">The selection flags.</param>
        public override void Select(AccessibleSelection flags)
        {
            // Focus requests go to the element and skip the base selection handling.
            if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
            {
                _element.Focus();
                return;
            }

            base.Select(flags);
        }

        /// <summary>
        /// Gets child count.
        /// </summary>
        /// <returns></returns>
        public override int GetChildCount()
        {
            return _element.Children?.Count ?? 0;
        }

        /// <summary>
        /// Perform the accessible object default action.
        /// </summary>
        public override void DoDefaultAction()
        {
            _element.DoDefaultAction();
        }

    }
}
