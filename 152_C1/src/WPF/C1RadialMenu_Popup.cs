using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF
{
    public partial class C1RadialMenu : ItemsControl, IC1ContextMenu
    {
        #region Show/Hide
        /// <summary>
        /// Shows the menu relative to the specified FrameworkElement and offset.
        /// </summary>
        /// <param name="placementTarget">
        /// Specifies the element in relation to which the menu should be displayed.
        /// </param>
        /// <param name="offset">
        /// Specifies the x and y offset, relative to the specified element.
        /// </param>
        /// <remarks>
        /// This method is provided because the WPF version of ContextMenu requires that the menu be shown from the 
        /// OnMouseHover method of the target control. Since that is not a requirement here, it is easier to provide an alternate
        /// method to allow users to see the menu at design time.
        /// </remarks>
        public void Show(FrameworkElement placementTarget, Point offset)
        {
            Show(placementTarget, offset, false);
        }

        /// <summary>
        /// Shows the menu relative to the specified FrameworkElement and offset.
        /// </summary>
        /// <param name="placementTarget">
        /// Specifies the element in relation to which the menu should be displayed.
        /// </param>
        /// <param name="offset">
        /// Specifies the x and y offset, relative to the specified element.
        /// </param>
        /// <param name="expand">
        /// Specifies the parameter, indicate whether the menu should be displayed expanded or collapsed..
        /// </param>
        public void Show(FrameworkElement placementTarget, Point offset, bool expand)
        {
            PlacementTarget = placementTarget;

            // A collapsed menu always reopens at its root level.
            if (IsCollapsed || CurrentItem == null)
            {
                CurrentItem = this;
            }

            var e = new System.ComponentModel.CancelEventArgs() { Cancel = false };
            OnOpening(e);
            if (!e.Cancel)
            {
                //Check parent
                if (Parent == null && VisualTreeHelper.GetParent(this) == null)
                {
                    var parent = placementTarget ?? _root;
                    Panel parentPanel = parent as Panel;
                    if (parentPanel == null)
                    {
                        parentPanel = parent.GetChildren<Panel>().FirstOrDefault();
                    }
                    if (parentPanel == null)
                    {
                        var parents = parent.GetAllParents();
                        parentPanel = parents.FirstOrDefault(fe => (fe is Panel)) as Panel;
                    }
                    if (parentPanel != null)
                    {
                        try
                        {
                            parentPanel.Children.Add(this);
                        }
                        catch { parentPanel = null; }
                    }

                    if (parentPanel == null)
                    {
                        var popup = new Popup();
                        popup.FlowDirection = FlowDirection;
                        popup.Child = this;
                        popup.IsOpen = (Visibility == System.Windows.Visibility.Visible);   
                    }

                    // The template is applied explicitly so the named parts exist before _isLoaded
                    // is checked.
                    ApplyTemplate();
                }

                if (_isLoaded)
                {
                    OnAutoCollapseChanged(false);
                    if (_needsInitialization)
                    {
                        _needsInitialization = false;
                    }
                    _elementContextMenuPopup.IsOpen = (Visibility == System.Windows.Visibility.Visible);
                    _elementMainPanel.IsHitTestVisible = IsHitTestVisible;

                    offset.X += Offset.X;
                    // The offset is moved up by half the height so the menu is centred vertically
                    // on the given point.
                    offset.Y += Offset.Y - Height / 2;
                    // Positioning is skipped when the root is smaller than the menu; later size
                    // changes position it instead.
                    if (_root.ActualHeight >= Height && _root.ActualWidth >= Width)
                    {
                        UpdateMenuLocation(placementTarget, offset);
                    }

                    _isMousePosDirty = false;
                    OnOpened(new EventArgs());
                }
            }

            // Expand if requested.
            if (expand && !e.Cancel)
            {
                Expand();
            }
        }

        /// <summary>
        /// Hides the menu.
        /// </summary>
        public void Hide()
        {
            if (_isLoaded)
            {
                if (_elementContextMenuPopup.IsOpen)
                {
                    var e = new System.ComponentModel.CancelEventArgs() { Cancel = false };
                    OnClosing(e);
                    if (!e.Cancel)
                    {
                        // Hiding collapses first, so the history and overlays unwind before the
                        // popup closes.
                        Collapse();
                        // A dirty mouse position makes the next right tap on the panel be ignored
                        // rather than move the menu.
                        _isMousePosDirty = true;
                        _elementContextMenuPopup.IsOpen = false;
                        OnClosed(new EventArgs());
                    }
                }
            }
        }

        #endregion

        #region Expand/Collapse
        /// <summary>
        /// Expands the root menu.
        /// </summary>
        public void Expand()
        {
            if (IsCollapsed)
            {
                var e = new System.ComponentModel.CancelEventArgs() { Cancel = false };
                OnExpanding(e);
                if (!e.Cancel)
                {
                    // Animate itemsSource
                    if (_elementExpand != null)
                    {
                        _elementExpand.Begin();
                    }
                    else
                    {
                        _elementItemsContainer.Visibility = Visibility.Visible;
                    }

                    // Animate items
                    foreach (var item in MenuItems)
                    {
                        item.AnimateEnter();
                    }
                        
                    // Focus is taken so that keyboard handling (Escape, arrows) reaches OnKeyDown.
                    Focus();

                    // IsCollapsed is cleared only after the animations begin, and before the
                    // auto-collapse background is refreshed, since that reads it.
                    IsCollapsed = false;
                    OnAutoCollapseChanged(false);
                    OnExpanded(new EventArgs());

                    UpdateRing();
                }
            }
        }

        /// <summary>
        /// Collapses the root menu
        /// </summary>
        public void Collapse()
        {
            if (!IsCollapsed)
            {
                var e = new System.ComponentModel.CancelEventArgs() { Cancel = false };
                OnCollapsing(e);
                if (!e.Cancel)
                {
                    // Animate
                    _elementNavigationButton.Content = Icon;
                    EventHandler handler = null; 
                    handler = (s, ea) =>
                    {
                        if (_elementCollapse != null)
                        {
                            _elementCollapse.Completed -= handler;
                        }
                        // IsCollapsed is set before GoBack so that overlay close animations skip
                        // straight to their fill.
                        IsCollapsed = true;
                        if (_radialSliderIsOpen || _colorPresenterIsOpen)
                        {
                            // An open overlay is closed before the history is unwound, because
                            // GoBack closes overlays first.
                            GoBack();
                        }
                        // If an ItemClosing handler cancels, GoBack leaves the history as it is;
                        // because the stack is popped before that event, the loop still ends. It
                        // stops while a presenter whose closing was cancelled stays open.
                        while (_history.Count > 0 && !_radialSliderIsOpen && !_colorPresenterIsOpen)
                        {
                            GoBack();
                        }
                        OnAutoCollapseChanged(false);
                        HighlightedItem = null;
                        OnCollapsed(new EventArgs());
                    };

                    if (_elementCollapse != null)
                    {
                        _elementCollapse.Completed += handler;
                        _elementCollapse.Begin();
                    }
                    else
                    {
                        _elementItemsContainer.Visibility = Visibility.Collapsed;
                        // Without a storyboard, the handler is called right away with null event
                        // args.
                        handler(this, null);
                    }
                }
            }
        }
        #endregion
    }
}
