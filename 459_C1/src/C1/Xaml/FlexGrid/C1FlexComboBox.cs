using System;
using System.Collections.Generic;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media.Media3D;
using C1.Util;
using Windows.UI.Xaml.Automation.Peers;

namespace C1.Xaml.FlexGrid
{
	/// <summary>
	/// A text box that shows a drop-down list of items.
	/// Items can be assigned through the <see cref="DropDownItems"/> property.
	/// </summary>
	public class C1FlexComboBox : TextBox
	{
		private const double OFF = 0.3, ON = 0.8;

		private static SolidColorBrush _black = new SolidColorBrush(Colors.Black);
		private AutomationPeer _peer;

		/// <summary>
		/// Called when the peer object is needed for this class.
		/// </summary>
		/// <returns>The System.Windows.Automation.Peers.AccessibilityControlType automation peer for this class.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// The peer is created once and cached; if the factory returns null nothing is cached,
			// so the factory is asked again on the next call.
			if (_peer == null)
			{
				_peer = BrateTra.AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1FlexComboBox));
				if (_peer == null)
					return base.OnCreateAutomationPeer();
			}
			return _peer;
		}

		Border _btn;
		DropDownProvider _ddp;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1FlexComboBox"/> class.
		/// </summary>
		public C1FlexComboBox()
		{
			// A null background keeps the editor transparent so the cell underneath shows through.
			this.Background = null; // otherwise editor background is not transparent
            this.BorderThickness = C1.Util.Util.ThicknessEmpty;

			// All drop-down state lives in the provider; the properties below only forward to it.
			_ddp = new DropDownProvider(this);
			_ddp.IsDroppedDownChanged += delegate(object s, EventArgs e)
			{
				OnIsDroppedDownChanged(e);
			};
		}

		/// <summary>
		/// Gets the items in a C1FlexComboBox.
		/// </summary>
		public ICollection<object> DropDownItems
		{
			get { return _ddp.DropDownItems; }
			set
			{
				// Replacing the items can change whether there is anything to show, so the button
				// visibility is rechecked.
				_ddp.DropDownItems = value;
				UpdateButtonVisibility();
			}
		}

		/// <summary>
		/// Gets or sets the lowest-indexed item in the C1FlexComboBox list.
		/// </summary>
		public int SelectedIndex
		{
			get { return _ddp.SelectedIndex; }
			set { _ddp.SelectedIndex = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a <see cref="ComboBox"/> drop-down list is displayed.
		/// </summary>
		public bool IsDroppedDown
		{
			get { return _ddp.IsDroppedDown; }
			set { _ddp.IsDroppedDown = value; }
		}

		/// <summary>
		/// Occurs when the <see cref="IsDroppedDown"/> property changes.
		/// </summary>
		public event EventHandler IsDroppedDownChanged;

		/// <summary>
		/// Raised when the <see cref="IsDroppedDown"/> property changes.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void OnIsDroppedDownChanged(EventArgs e)
		{
			if (IsDroppedDownChanged != null)
			{
				IsDroppedDownChanged(this, e);
			}
		}

		/// <summary>
		/// Gets or sets the maximum height of the drop-down portion of the <see cref="C1FlexComboBox" />.
		/// </summary>
		public double MaxDropDownHeight
		{
			get { return _ddp.MaxDropDownHeight; }
			set { _ddp.MaxDropDownHeight = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether text edit is enabled.
		/// </summary>
		public bool IsEditable
		{
			get { return _ddp.IsEditable; }
			set { _ddp.IsEditable = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can drop down combo box to select predefined values.
		/// </summary>
		public bool IsDropDownEnabled
		{
			get { return _ddp.IsDropDownEnabled; }
			set
			{
				// The visibility update runs only when the value actually changes.
				if (value != _ddp.IsDropDownEnabled)
				{
					_ddp.IsDropDownEnabled = value;
					UpdateButtonVisibility();
				}
			}
		}

		/// <summary>
		/// Gets the underlying <see cref="ListBox"/> control.
		/// </summary>
		public ListBox ListBox
		{
			get { return _ddp.ListBox; }
		}

		/// <summary>
		/// Occurs when ApplyTemplate is called.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// Removes the focus and hover borders from the template so the editor blends into the
			// grid cell.
			foreach (string s in "FocusVisualElement,MouseOverBorder".Split(','))
			{
				var border = GetTemplateChild(s) as Border;
				if (border != null)
				{
					border.BorderThickness = new Thickness(0);
				}
			}

			// add drop-down button (if any)
			_btn = CreateDropDownButton();
			// The button starts collapsed and is shown only when UpdateButtonVisibility finds
			// items and the drop-down enabled.
			_btn.Visibility = Visibility.Collapsed;
			_btn.PointerPressed += cb;
			// position it where the delete button used to be
			var old = GetTemplateChild("DeleteButton") as FrameworkElement;
			var root = old != null ? old.Parent as Panel : null;
			if (root != null)
			{
				Grid.SetRow(_btn, Grid.GetRow(old));
				Grid.SetColumn(_btn, Grid.GetColumn(old));
				root.Children.Remove(old);
				root.Children.Add(_btn);
			}
		    UpdateButtonVisibility();

		    base.OnApplyTemplate();
		}

		/// <summary>
		/// Occurs just before the <see cref="UIElement.LostFocus"/>.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			// Closing the list on focus loss keeps it from staying open after the editor is gone.
			IsDroppedDown = false;
			base.OnLostFocus(e);
		}

		// ** implementation

		#region ** Visual Styling Support

		internal static Border CreateDropDownButton()
		{
			// A small downward triangle, 7 wide and 4 high, drawn at the dim OFF opacity until the
			// pointer is over it.
			var polygon = C1.Util.Util.CreatePolygon(_black, 0, 0, 7, 0, 3.5, 4);
			polygon.VerticalAlignment = VerticalAlignment.Center;
			polygon.Margin = new Thickness(4, 0, 4, 0);
			polygon.Opacity = OFF;

			var btn = new Border
			{
				VerticalAlignment = VerticalAlignment.Stretch,
				Background = new SolidColorBrush(Colors.Transparent),
				Child = polygon
			};

			btn.PointerEntered += delegate(Object s, PointerRoutedEventArgs e)
			{
				polygon.Opacity = ON;
			};

			btn.PointerExited += delegate(Object s, PointerRoutedEventArgs e)
			{
				polygon.Opacity = OFF;
			};

			return btn;
		}

		internal bool HasItems()
		{
			return _ddp.HasItems();
		}

		#endregion

		#region ** private

		private void UpdateButtonVisibility()
		{
			// Before the template is applied there is no button yet, so this does nothing;
			// OnApplyTemplate calls it again afterwards.
			if (_btn != null)
			{
				if (IsDropDownEnabled && HasItems())
				{
					_btn.Visibility = Visibility.Visible;

					// Stretches the editor when it sits inside a Border so the button can reach
					// the cell's edge.
					if (Parent is Border)
					{
						// left edge border
						HorizontalAlignment = HorizontalAlignment.Stretch;
					}
				}
				else
				{
					_btn.Visibility = Visibility.Collapsed;

				}
			}
		}

		void cb(object s, PointerRoutedEventArgs e)
		{
            // Marks the press as handled so the grid underneath does not also process it, then
            // toggles the list and keeps focus in the editor.
            e.Handled = true;
            IsDroppedDown = !IsDroppedDown;
            C1.Util.Util.SetFocus(this);
		}

		#endregion
	}
}
