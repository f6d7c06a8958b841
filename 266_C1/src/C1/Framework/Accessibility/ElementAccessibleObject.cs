/*
 * Exposes an IAccessibleElement to Windows Forms accessibility by passing name, value, role,
 * state, default action, focus and children through to it, while bounds, parent, hit testing and
 * sibling navigation are worked out from the Element tree. The parent is the nearest ancestor that
 * is itself an IAccessibleElement, or else the host control's accessibility object. Navigation
 * finds this object in the parent's list by reference, so an element should hand out the same
 * AccessibleObject instance each time.
 */
#nullable enable

using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework.Accessibility
{
    ///<summary>
    /// Represents accessible object for elements
    ///</summary>
    public class ElementAccessibleObject : AccessibleObject
    {
        #region fields

        /// <summary>
        /// The wrapped element; Navigate also reads this field on a parent ElementAccessibleObject
        /// to get the sibling list.
        /// </summary>
        private IAccessibleElement _elementInternal;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ElementAccessibleObject"/> class.
        /// </summary>
        /// <param name="element">The element holds the accessibility object.</param>
        public ElementAccessibleObject(IAccessibleElement element)
        {
            _elementInternal = element;
        }

        #endregion

        #region AccessibleObject overriddes

        /// <inheritdoc/>
        public override string Name
        {
            get => _elementInternal.Name;
            set { } // C1 elements can not be renamed
        }

        /// <inheritdoc/>
        public override string? Value
        {
            get => _elementInternal.Value;
            // Unlike Name, assignments to Value are passed on to the element.
            set => _elementInternal.Value = value;
        }

        /// <inheritdoc/>
        public override AccessibleRole Role => _elementInternal.Role;

        /// <inheritdoc/>
        public override AccessibleStates State => _elementInternal.State;

        /// <inheritdoc/>
        public override Rectangle Bounds
        {
            get
            {
                // Bounds are reported only for a visible element whose host control implements
                // IView; the view's client rectangle is turned into the screen coordinates that
                // accessibility clients use. Otherwise Rectangle.Empty is returned, so HitTest on
                // this object misses.
                var element = _elementInternal.Element;
                if (element.IsVisible)
                {
                    if (element.HostControl is IView view)
                    {
                        return element.HostControl.RectangleToScreen(view.GetBounds(element));
                    }
                }
                return Rectangle.Empty;
            }
        }

        /// <inheritdoc/>
        public override AccessibleObject? Parent
        {
            get
            {
                // Ancestors that are not IAccessibleElement are skipped, so they never appear in
                // the accessible tree; with no accessible ancestor and no host control the result
                // is null.
                for (Element? parent = _elementInternal.Element.Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is IAccessibleElement accessibleElement)
                    {
                        return accessibleElement.AccessibleObject;
                    }
                }
                return _elementInternal.Element.HostControl?.AccessibilityObject;
            }
        }

        /// <inheritdoc/>
        public override string? DefaultAction => _elementInternal.DefaultAction;

        /// <inheritdoc/>
        public override AccessibleObject? GetChild(int index)
        {
            var children = _elementInternal.Children;
            if (children != null && index >= 0 && index < children.Count)
            {
                return children[index].AccessibleObject;
            }
            return null;
        }

        /// <inheritdoc/>
        public override AccessibleObject? HitTest(int x, int y)
        {
            var children = _elementInternal.Children;
            if (children != null)
            {
                // Children are tested first, in list order and recursively, so the deepest match
                // wins and the earlier of two overlapping children is returned; only if none
                // claims the point is this object's own Bounds checked.
                for (var i = 0; i < children.Count; i++)
                {
                    var accessibleObject = children[i].AccessibleObject.HitTest(x, y);
                    if (accessibleObject != null)
                    {
                        return accessibleObject;
                    }
                }
            }
            return Bounds.Contains(x, y) ? this : null;
        }

        /// <inheritdoc/>
        #nullable enable
        public override AccessibleObject? Navigate(AccessibleNavigation navdir)
        {
            AccessibleObject? item = null;
            if (navdir == AccessibleNavigation.FirstChild || navdir == AccessibleNavigation.LastChild)
            {
                var children = _elementInternal.Children;
                if (children != null && children.Count > 0)
                {
                    item = navdir == AccessibleNavigation.FirstChild ?
                        children[0].AccessibleObject : children[children.Count - 1].AccessibleObject;
                }
            }
            else
            {
                // find siblings and navigate
                System.Collections.Generic.List<IAccessibleElement>? siblings = null;
                var parent = Parent!;
                // An element parent supplies its Children and a control parent supplies the
                // elements from its ElementsHolder; any other parent leaves siblings null, and the
                // method returns null.
                if (parent is ElementAccessibleObject parentUIItemInfo)
                {
                    siblings = parentUIItemInfo._elementInternal.Children;
                }
                else if (parent is C1ControlAccessibleObject controlUIItemInfo)
                {
                    siblings = controlUIItemInfo.ElementsHolder?.GetAccessibleElements();
                }

                if (siblings != null)
                {
                    var currentIndex = -1;
                    for (var i = 0; i < siblings.Count; i++)
                    {
                        // If the sibling hands out a different AccessibleObject instance,
                        // currentIndex stays -1 and nothing is returned.
                        if (this == siblings[i].AccessibleObject)
                        {
                            currentIndex = i;
                            break;
                        }
                    }
                    if (currentIndex >= 0)
                    {
                        // Previous, Left and Up step back one sibling, and every other direction
                        // steps forward, without wrapping: Next on the last of three siblings
                        // (index 2) returns null.
                        if (navdir == AccessibleNavigation.Previous || navdir == AccessibleNavigation.Left || navdir == AccessibleNavigation.Up)
                        {
                            if (currentIndex > 0)
                            {
                                item = siblings[currentIndex - 1].AccessibleObject;
                            }
                        }
                        else
                        {
                            if (currentIndex < siblings.Count - 1)
                            {
                                item = siblings[currentIndex + 1].AccessibleObject;
                            }
                        }
                    }
                }
            }
            return item;
        }
        #nullable restore

        /// <inheritdoc/>
        public override void Select(AccessibleSelection flags)
        {
            // With TakeFocus set, only the element's Focus is called, and any other flags in the
            // same call are not passed on to the base class.
            if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
            {
                _elementInternal.Focus();
                return;
            }
            base.Select(flags);
        }

        /// <inheritdoc/>
        public override int GetChildCount()
        {
            return _elementInternal.Children?.Count ?? 0;
        }

        /// <inheritdoc/>
        public override void DoDefaultAction()
        {
            _elementInternal.DoDefaultAction();
        }

        #endregion
    }
}
