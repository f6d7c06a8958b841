/*
 * Drives navigation between menu levels. OpenSubmenu raises ItemOpening and ItemOpened around
 * SetCurrentItem, and GoBack undoes one step. SetCurrentItem sends color items to the color
 * presenter and numeric items to the radial slider. Both of these only overlay the current level
 * and set a flag, so CurrentItem stays the same. Any other item replaces CurrentItem after the
 * close animation, which makes OnCurrentItemChanged push the old level onto _history. GoBack
 * therefore checks the two overlay flags before it pops _history.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    public partial class C1RadialMenu : ItemsControl, IC1ContextMenu
    {
        #region Base ContextMenu logic

        /// <summary>
        /// Only an item with children that is not already the current level can open.
        /// </summary>
        internal void OpenSubmenu(C1RadialMenuItem item)
        {
            // _openingItem is cleared by OnCurrentItemChanged, so it stays set only while a
            // submenu close animation is still running. That blocks a second open of the same item
            // during the animation. Color and numeric items never change CurrentItem, so they are
            // exempt, because their flag would otherwise never be cleared.
            if (item.HasItems && CurrentItem != item)
            {
                // WORKAROUND: wordaround for unnessesary open and close submenu
                if (_openingItem != item || _openingItem is C1RadialColorItem || _openingItem is C1RadialNumericItem)
                {
                    var e = new CancelSourceEventArgs();
                    e.Source = item;
                    OnItemOpening(e);
                    // If an ItemOpening handler cancels, nothing changes and ItemOpened is not
                    // raised.
                    if (!e.Cancel)
                    {
                        _openingItem = item;
                        SetCurrentItem(item);
                        // This is raised right away, possibly before the animated swap of
                        // CurrentItem has finished.
                        OnItemOpened(new SourcedEventArgs() { Source = e.Source });
                    }
                }
            }
        }

        /// <summary>
        /// Close the currenet submenu, and show the parent submenu.
        /// </summary>
        public void GoBack()
        {
            // Overlays close first, because they sit on top of the current level without having
            // been pushed onto _history.
            if (_colorPresenterIsOpen)
            {
                var e = new CancelSourceEventArgs();
                e.Source = _elementColorPresenter.CurrentItem;
                OnItemClosing(e);
                if (!e.Cancel)
                {
                    // Animate
                    if (_elementColorSubmenuClose != null)
                    {
                        _elementColorSubmenuClose.Begin();
                        if (IsCollapsed)
                        {
                            // Collapse calls GoBack after IsCollapsed is set, so the storyboard
                            // jumps to its end state instead of playing out.
                            _elementColorSubmenuClose.SkipToFill();
                        }
                    }
                    else
                    {
                        // With no storyboard, the end state of the close animation is set
                        // directly.
                        _elementColorPresenter.Opacity = 0;
                        _elementCurrentItemPresenter.Visibility = Visibility.Visible;
                    }

                    _colorPresenterIsOpen = false;
                    _elementColorPresenter.IsHitTestVisible = false;

                    OnItemClosed(new SourcedEventArgs() { Source = e.Source });

                    // Update Current Icon
                    object icon;
                    // The back icon stays while a submenu is still current; at the root, the
                    // menu's own Icon comes back.
                    if (CurrentItem != this)
                    {
                        icon = BackIcon ?? defaultBackIcon;
                    }
                    else
                    {
                        icon = Icon;
                    }

                    UpdateIcon(icon);
                }
            }
            else if (_radialSliderIsOpen)
            {
                var e = new CancelSourceEventArgs();
                e.Source = _elementRadialSlider.RadialNumericItem;
                OnItemClosing(e);
                if (!e.Cancel)
                {
                    // Animate
                    if (_elementRadialSliderClose != null)
                    {
                        _elementRadialSliderClose.Begin();
                        if (IsCollapsed)
                        {
                            _elementRadialSliderClose.SkipToFill();
                        }
                    }
                    else
                    {
                        _elementCurrentItemPresenter.Visibility = Visibility.Visible;
                        // This Opacity value is also what OnIconChanged and the navigation button
                        // check to see whether the slider is showing.
                        _elementRadialSlider.Opacity = 0;
                    }

                    _radialSliderIsOpen = false;
                    _elementRadialSlider.IsHitTestVisible = false;

                    OnItemClosed(new SourcedEventArgs() { Source = e.Source });

                    // Update Current Icon
                    object icon;
                    if (CurrentItem != this)
                    {
                        icon = BackIcon ?? defaultBackIcon;
                    }
                    else
                    {
                        icon = Icon;
                    }

                    UpdateIcon(icon);
                }
            }
            else if (_history.Count > 0)
            {
                // The popped parent becomes current. OnCurrentItemChanged pushes only when the new
                // item's ParentItem equals the old value, so going back pushes nothing. Returning
                // to the menu itself clears the stack.
                ItemsControl submenu = _history.Pop();
                if (submenu != null)
                {
                    var e = new CancelSourceEventArgs();
                    e.Source = CurrentItem;
                    OnItemClosing(e);
                    if (!e.Cancel)
                    {

                        SetCurrentItem(submenu);
                        OnItemClosed(new SourcedEventArgs() { Source = e.Source });
                    }
                }
            }
        }
        #endregion

        #region Set the currennt item animation visibility and hiden logic

        private void UpdateRing()
        {
            if (_elementCurrentItemRing != null)
            {
                // The ring shows the entries of the level that is now current.
                _elementCurrentItemRing.ItemsSource = CurrentItem.Items;
            }
        }

        private void SetCurrentItem(ItemsControl newValue)
        {
            if (newValue is C1RadialColorItem)
            {
                _elementColorPresenter.CurrentItem = newValue;
                _elementColorPresenter.ItemsSource = newValue.Items;
                _elementColorPresenter.IsHitTestVisible = true;
                // Animate
                if (!IsCollapsed && _elementColorSubmenuOpen != null)
                {
                    // When the menu is collapsed or has no storyboard, the final state is set at
                    // once.
                    _elementColorSubmenuOpen.Begin();
                }
                else
                {
                    _elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
                    _elementColorPresenter.Opacity = 1;
                }

                _colorPresenterIsOpen = true;

                UpdateIcon(BackIcon ?? defaultBackIcon);

                return;
            }
            else if (newValue is C1RadialNumericItem)
            {
                // Unlike the color branch, the open storyboard runs here even while the menu is
                // collapsed.
                _elementRadialSlider.RadialNumericItem = (C1RadialNumericItem)newValue;

                // WORKAROUND: hide tool tip to not let it cover active slider
                HideTip();

                // Animate
                if (_elementRadialSliderOpen != null)
                {
                    _elementRadialSliderOpen.Begin();
                }
                else
                {
                    _elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
                    _elementRadialSlider.Opacity = 1;
                }

                _radialSliderIsOpen = true;
                _elementRadialSlider.IsHitTestVisible = true;

                UpdateIcon(BackIcon ?? defaultBackIcon);

                return;
            }

            // Animate
            if (!IsCollapsed && _elementSubmenuClose != null)
            {
                // The steps are chained: the close animation runs, then the old level is cleaned
                // up and CurrentItem is swapped, then the open animation runs, and UpdateRing runs
                // last. Each handler removes itself, so reusing the storyboard does not stack
                // handlers.
                EventHandler handler = null; 
                handler = (s, e) =>
                {
                    _elementSubmenuClose.Completed -= handler;
                    Cleanup();
                    CurrentItem = newValue;
                    if (_elementSubmenuOpen != null)
                    {
                        EventHandler handler1 = null; 
                        handler1 = (s1, e1) =>
                        {
                            _elementSubmenuOpen.Completed -= handler1;
                            UpdateRing();
                        };
                        _elementSubmenuOpen.Completed += handler1;
                        _elementSubmenuOpen.Begin();
                    }
                    else
                    {
                        UpdateRing();
                    }
                };
                _elementSubmenuClose.Completed += handler;
                _elementSubmenuClose.Begin();
            }
            else
            {
                // No animation runs here, and the ring is not refreshed either; Expand calls
                // UpdateRing when the menu opens.
                Cleanup();
                CurrentItem = newValue;
            }
        }

        /// <summary>
        /// This must run before CurrentItem changes so that it resets the containers of the level
        /// being left. It also clears the highlight, which un-highlights the previous item through
        /// HighlightedItem's setter.
        /// </summary>
        private void Cleanup()
        {
            HighlightedItem = null;
            if (CurrentItem is C1RadialMenuItem)
            {
                foreach (var item in ((C1RadialMenuItem)CurrentItem).MenuItems)
                {
                    item.Cleanup();
                }
            }
            else if (CurrentItem == this)
            {
                foreach (var item in MenuItems)
                {
                    item.Cleanup();
                }
            }
        }
        #endregion
    }
}
