using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Combobox control that is used as an inline editor in <see cref="BrateTra"/> controls.
    /// </summary>
    /// <remarks>
    /// The C1FlexComboBox control shows a drop-down allowing the user to choose from a list 
    /// of items. It shows a button next to the editing region (represented by a TextBox) that
    /// opens a dropdown control. The ListBox can be bound to a collection of items or can 
    /// be statically populated with items.
    /// </remarks>
    [LicenseProvider]
    public class C1FlexComboBox : TextBox
    {
        private System.Windows.Automation.Peers.AutomationPeer _peer;

        #region ** Automation

        /// <summary>
        /// If AutomationPeer is null, then creates automation peer for this control.
        /// Currently, the control is described as Button in AutomationPeer.
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                // Same lazy peer caching as GridPanel; a null result falls back to the TextBox
                // peer.
                _peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1FlexComboBox));
            }
            if (_peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            else
            {
                return _peer;
            }
        }

        #endregion

        //----------------------------------------------------
        #region ** fields

        const double OFF = 0.3;
        const double ON = 0.8;

        Border _btn;
        DropDownProvider _ddp;

		#endregion

		//------------------------------------------------------------------
		#region ** ctor

		/// <summary>
		/// Initializes a new instance of a <see cref="C1FlexComboBox"/> control.
		/// </summary>
		public C1FlexComboBox()
		{
            // A null background lets the grid cell behind the editor show through.
            Background = null; // use default transparent
            BorderThickness = Util.Util.ThicknessEmpty;

            _ddp = new DropDownProvider(this);
            // Re-raises the provider's event with this control as the sender.
            _ddp.IsDroppedDownChanged += (s, e) => { OnIsDroppedDownChanged(e); };
		}

        #endregion

        //------------------------------------------------------------------
        #region ** object model

		/// <summary>
		/// Gets or sets the items to be displayed in the drop down list.
		/// </summary>
        public ICollection DropDownItems
        {
            get
            {
                return _ddp.DropDownItems;
            }
            set
            {
                _ddp.DropDownItems = value;
                // The button is shown only when there are items, so assigning the list
                // re-evaluates it.
                UpdateButtonVisibility();
            }
        }

		/// <summary>
		/// Gets or sets the position of the currently selected item.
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
		/// Gets or sets a value indicating whether the drop-down portion of the control is open or closed.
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

		/// <summary>
		/// Fires after the value of <see cref="IsDroppedDown"/> has changed.
		/// </summary>
        public event EventHandler IsDroppedDownChanged;

        /// <summary>
        /// Raises the <see cref="IsDroppedDownChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnIsDroppedDownChanged(EventArgs e)
        {
            if (IsDroppedDownChanged != null)
                IsDroppedDownChanged(this, e);
        }

		/// <summary>
		/// Gets or sets the maximum height (in pixels) of the drop-down list.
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
		/// Gets or sets a value indicating whether the combobox allows user input.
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
		/// Gets or sets a value indicating whether the drop-down button is shown or not.
		/// </summary>
        public bool IsDropDownEnabled
        {
            get
            {
                return _ddp.IsDropDownEnabled;
            }
            set
            {
                if (value != _ddp.IsDropDownEnabled)
                {
                    _ddp.IsDropDownEnabled = value;
                    UpdateButtonVisibility();
                }
            }
        }

		/// <summary>
		/// Gets a reference to the internal ListBox being used to display the drop down list.
		/// </summary>
        public ListBox ListBox
        {
            get
            {
                return _ddp.ListBox;
            }
        }

        #endregion

        //------------------------------------------------------------------
        #region ** overrides

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
		/// </summary>
        public override void OnApplyTemplate()
        {
			// remove border from template (keep background)
			const string names = "FocusVisualElement,MouseOverBorder";
			// The template parts are optional; missing names are skipped.
			foreach (var name in names.Split(','))
			{
				var border = GetTemplateChild(name) as Border;
				if (border != null)
					border.BorderThickness = new Thickness(0);
			}
			
            // add 'dropdown' button to combobox template
            _btn = CreateDropDownButton();
            _btn.Visibility = Visibility.Collapsed;
            _btn.MouseLeftButtonDown += (s, e) => 
            { 
                // Marks the click handled so the TextBox does not take it as a caret click. Focus
                // is restored to the text so typing continues.
                e.Handled = true; 
                IsDroppedDown = !IsDroppedDown;
				Util.Util.SetFocus(this);
            };
			var grid = new Grid();
			var cd = grid.ColumnDefinitions;
			cd.Add(new ColumnDefinition());
			cd.Add(new ColumnDefinition());
			// Column 0 stars to fill the text area and column 1 sizes to the button.
			cd[1].Width = new GridLength(1, GridUnitType.Auto);
			// This assumes the template has a PART_ContentHost ScrollViewer; without one the
			// dereference that follows throws.
			var sv = GetTemplateChild("PART_ContentHost") as ScrollViewer;
			var panel = sv.Parent as Decorator;
			// If the host's parent is not a Decorator, the button never enters the visual tree and
			// stays hidden.
			if (panel != null)
			{
				// remove ScrollViewer
				var child = panel.Child;						
				panel.Child = grid;

				// put ScrollViewer and BTN in a Grid
				grid.Children.Add(child);
				grid.Children.Add(_btn);
				_btn.SetValue(Grid.ColumnProperty, 1);
			}

			// done
			UpdateButtonVisibility();
			base.OnApplyTemplate();
        }

		/// <summary>
		/// Hides the drop-down area when the combo box loses focus.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Closes the list whenever focus leaves, including to another cell.
            IsDroppedDown = false;
            base.OnLostFocus(e);
        }
		#endregion

		//------------------------------------------------------------------
		#region ** public static

		internal static Border CreateDropDownButton()
        {
            // polygon

            var brush = _black;
            // A downward triangle 7 px wide and 4 px high.
            var poly = Util.Util.CreatePolygon(brush,
                0, 0,
                7, 0,
                3.5, 4);
            poly.VerticalAlignment = VerticalAlignment.Center;
            poly.Margin = new Thickness(4,0,4,0);
            poly.Opacity = OFF;
            
            // button

            var btn = new Border();
            btn.VerticalAlignment = VerticalAlignment.Stretch; // not so good without this! small values move it down
            btn.Background = new SolidColorBrush(Colors.Transparent); // make whole area clickable
            btn.Child = poly;
            btn.MouseEnter += (s, e) => { poly.Opacity = ON; };
            btn.MouseLeave += (s, e) => { poly.Opacity = OFF; };
            
            return btn;
        }
        internal bool HasItems()
        {
            return _ddp.HasItems();
        }
        #endregion

        //------------------------------------------------------------------
		#region ** private implementation
        void UpdateButtonVisibility()
        {
            if (_btn != null)
            {
				// Stretching applies only when the editor is hosted in a Border, which is how the
				// grid wraps in-cell editors.
				if (IsDropDownEnabled && HasItems())
				{
					_btn.Visibility = Visibility.Visible;
					if (Parent is Border)
					{
						// HACK: stretch to edit the whole cell - TFS 59267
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
		/// <summary>
		/// A shared brush instance, used by every drop-down button.
		/// </summary>
		private static SolidColorBrush _black = new SolidColorBrush(Colors.Black);
	}
}
