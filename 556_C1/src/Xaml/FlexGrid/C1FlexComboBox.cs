using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI;
using System.Collections;
using System.Runtime.InteropServices;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a combined TextBox and ListBox control that allows the user 
    /// to select an item in the ListBox or enter a value in the TextBox.
    /// </summary>
    public class C1FlexComboBox : TextBox
    {
        /// <summary>
        /// Created lazily and cached, so every call after the first returns the same peer instance.
        /// </summary>
        AutomationPeer _peer;
        Border _btn;
        DropDownProvider _ddp;
        /// <summary>
        /// Arrow opacity when the pointer is outside the button; ON is used while the pointer is
        /// over it.
        /// </summary>
        const double OFF = 0.3;
        const double ON = 0.8;

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // get the automation peer from factory
            if (this._peer == null)
            {
                // The factory may return null, in which case the check below falls back to the
                // base peer; a null result is not cached, so the factory is asked again next time.
                this._peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1FlexComboBox));
            }
            // if cant get from the factory, us the defualt peer
            if (this._peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            // else return the peer
            return this._peer;
        }

        public C1FlexComboBox()
        {
            this.Background = null;
            this.BorderThickness = Util.Util.ThicknessEmpty;
            // The provider owns the items, selection and drop-down state; the properties below
            // only forward to it.
            _ddp = new DropDownProvider(this);
            // Re-raises the provider's event so that handlers see this control as the sender.
            _ddp.IsDroppedDownChanged += (s, e) => OnIsDroppedDownChanged(e);
        }

        #region Public Features.

        /// <summary>
        /// Gets or sets a collection used to generate the content of the combobox list.
        /// </summary>
        public ICollection<object> DropDownItems
        {
            get
            {
                return _ddp.DropDownItems;
            }
            set
            {
                _ddp.DropDownItems = value;
                // Button visibility depends on whether items exist, so it must be refreshed
                // whenever the item collection is replaced.
                UpdateButtonVisibility();
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _ddp.SelectedIndex;
            }
            set
            {
                _ddp.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down portion of the control is currently visible.
        /// </summary>
        public bool IsDroppedDown
        {
            get
            {
                return _ddp.IsDroppedDown;
            }
            set
            {
                _ddp.IsDroppedDown = value;
            }
        }

        public event EventHandler IsDroppedDownChanged;
        protected virtual void OnIsDroppedDownChanged(EventArgs e)
        {
            if (IsDroppedDownChanged != null) IsDroppedDownChanged(this, e);
        }

        /// <summary>
        /// Gets or sets the maximum height of the drop-down portion of the control.
        /// </summary>
        public double MaxDropDownHeight
        {
            get
            {
                return _ddp.MaxDropDownHeight;
            }
            set
            {
                _ddp.MaxDropDownHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the textbox portion of the control can be edited.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return _ddp.IsEditable;
            }
            set
            {
                _ddp.IsEditable = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dropdown portion is enabled.
        /// </summary>
        public bool IsDropDownEnabled
        {
            get
            {
                return _ddp.IsDropDownEnabled;
            }
            set
            {
                // The guard skips the visibility refresh when the value does not change.
                if (value != _ddp.IsDropDownEnabled)
                {
                    _ddp.IsDropDownEnabled = value;
                    UpdateButtonVisibility();
                }
            }
        }

        /// <summary>
        /// Gets a reference to the inner ListBox control.
        /// </summary>
        public ListBox ListBox
        {
            get
            {
                return _ddp.ListBox;
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. 
        /// In simplest terms, this means the method is called just before a UI element displays in an application. 
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // hide all border-based decorations!
            foreach (string name in "FocusVisualElement,MouseOverBorder".Split(','))
            {
                Border b = GetTemplateChild(name) as Border;
                if (b != null)
                {
                    b.BorderThickness = new Thickness(0);
                }
            }

            // get drop-down button
            _btn = CreateDropDownButton();
            // Starts collapsed; UpdateButtonVisibility shows it only when the drop-down is enabled
            // and there are items.
            _btn.Visibility = Visibility.Collapsed;
            _btn.PointerPressed += (s, e) =>
            {
                // Marked handled so the press does not also reach the text box, and focus is then
                // put back on the editor.
                e.Handled = true;
                IsDroppedDown = !IsDroppedDown;
                Util.Util.SetFocus(this); 
            };

            // position it where the delete button used to be
            var old = GetTemplateChild("DeleteButton") as Button;
            // Assumes the template has a "DeleteButton" whose parent is a Grid; if either is
            // missing, this throws.
            var p = old.Parent as Grid;
            _btn.SetValue(Grid.RowProperty, old.GetValue(Grid.RowProperty));
            _btn.SetValue(Grid.ColumnProperty, old.GetValue(Grid.ColumnProperty));
            // The arrow takes over the delete button's row and column, so the removed button's
            // cell is reused.
            p.Children.Remove(old);
            p.Children.Add(_btn);
            // The first call that can actually change the button, because _btn is null until the
            // template has been applied.
            UpdateButtonVisibility();

            // do the rest
            base.OnApplyTemplate();
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Closes the list whenever the editor loses focus, so it never stays open after focus
            // has moved elsewhere.
            IsDroppedDown = false;
            base.OnLostFocus(e);
        }

        // create a button for the inner combo box based on the underlying ComboBox's delete button
        internal static Border CreateDropDownButton()
        {
            // create an arrow
            Polygon p = Util.Util.CreatePolygon(
                Util.Util.BlackBrush, 
                new double[] { 0, 0, 7, 0, 3.5, 4 });
            p.VerticalAlignment = VerticalAlignment.Center;
            p.Margin = new Thickness(4, 0, 4, 0);
            p.Opacity = OFF;

            // put it in a border
            Border b = new Border()
            {
                VerticalAlignment = VerticalAlignment.Stretch,                
                Background = new SolidColorBrush(Colors.Transparent), // need this so mouse events work...
                Child = p
            };

            // make button more responsive by showing visual cue on pointer entered
            b.PointerEntered += (s, e) =>
            {
                p.Opacity = ON;
            };
            b.PointerExited += (s, e) =>
            {
                p.Opacity = OFF;
            };

            // done
            return b;
        }
        internal bool HasItems()
        {
            return _ddp.HasItems();
        }
        void UpdateButtonVisibility()
        {
            // Setting the items before the template is applied does nothing here; OnApplyTemplate
            // repeats the update later.
            if (_btn != null)
            {
                if (IsDropDownEnabled && HasItems())
                {
                    _btn.Visibility = Visibility.Visible;
                    // Stretches the editor when its parent is a Border, so the arrow lines up with
                    // the right edge of the host.
                    if (Parent is Border) // in case the editor is rendered inside a control
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch;
                    }
                }
                else
                {
                    _btn.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion
    }
}
