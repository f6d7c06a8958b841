using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using C1.Silverlight;

#if NETFX_CORE
using System.Windows.ApplicationModel;
#endif

namespace C1.Silverlight
{
	public partial class C1Menu
	{
		private Canvas _leftArea;
		private Canvas _rightArea;
		private Canvas _topArea;
		private Canvas _bottomArea;
		private Canvas _mainArea;
		private Popup _autoClosePopup;
		private double _prevRootWidth;
		private double _prevRootHeight;
		private double _prevMenuWidth;
		private double _prevMenuHeight;

		internal virtual void ShowAutoCloseAreas()
		{
			if (AutoClose)
			{
				if (_autoClosePopup == null)
				{
					CreateAutoCloseAreas();
				}

				UpdateAutoCloseAreas();
				AttachAutoCloseAreas();

				_autoClosePopup.IsOpen = true;
			}
		}

		internal void HideAutoCloseAreas()
		{
			if (_autoClosePopup != null && !IsSubmenuOpen)
			{
				DetachAutoCloseAreas();

				_autoClosePopup.IsOpen = false;
			}
		}


		private void CreateAutoCloseAreas()
		{
			_mainArea = new Canvas();
			_leftArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
			_rightArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
			_topArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
			_bottomArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };

			_mainArea.Children.Add(_leftArea);
			_mainArea.Children.Add(_rightArea);
			_mainArea.Children.Add(_topArea);
			_mainArea.Children.Add(_bottomArea);

			_autoClosePopup = new Popup();
			_autoClosePopup.IsOpen = true;
			_autoClosePopup.Child = _mainArea;

		}

		internal virtual void UpdateAutoCloseAreas()
		{
			if (PlatformIndependent.IsInVisualTree(this))
			{
				var rootVisual = UIElementEx.C1GetRootVisual(this) as FrameworkElement;

				Point menuTopLeft = this.TransformToVisual(UIElementEx.C1GetRootVisual(this)).Transform(new Point(0, 0));
				Point menuBottomRight = new Point(menuTopLeft.X + this.ActualWidth, menuTopLeft.Y + this.ActualHeight);

				// Area init.
				_mainArea.Height = rootVisual.ActualHeight;
				_mainArea.Width = rootVisual.ActualWidth;

				// Area preparation.
				menuTopLeft.X = menuTopLeft.X < 0 ? 0 : menuTopLeft.X;
				menuTopLeft.X = menuTopLeft.X > rootVisual.ActualWidth ? rootVisual.ActualWidth : menuTopLeft.X;

				menuTopLeft.Y = menuTopLeft.Y < 0 ? 0 : menuTopLeft.Y;
				menuTopLeft.Y = menuTopLeft.Y > rootVisual.ActualHeight ? rootVisual.ActualHeight : menuTopLeft.Y;

				menuBottomRight.X = menuBottomRight.X < 0 ? 0 : menuBottomRight.X;
				menuBottomRight.X = menuBottomRight.X > rootVisual.ActualWidth ? rootVisual.ActualWidth : menuBottomRight.X;

				menuBottomRight.Y = menuBottomRight.Y < 0 ? 0 : menuBottomRight.Y;
				menuBottomRight.Y = menuBottomRight.Y > rootVisual.ActualHeight ? rootVisual.ActualHeight : menuBottomRight.Y;

				// Left Area:
				_leftArea.Height = rootVisual.ActualHeight;
				_leftArea.Width = menuTopLeft.X;

				// Right Area:
				_rightArea.Height = rootVisual.ActualHeight;
				_rightArea.Width = rootVisual.ActualWidth - menuBottomRight.X;

				_rightArea.SetValue(Canvas.LeftProperty, menuBottomRight.X);

				// Top Area:
				_topArea.Height = menuTopLeft.Y;
				_topArea.Width = menuBottomRight.X - menuTopLeft.X;

				_topArea.SetValue(Canvas.LeftProperty, menuTopLeft.X);

				// Bottom Area:
				_bottomArea.Height = rootVisual.ActualHeight - menuBottomRight.Y;
				_bottomArea.Width = menuBottomRight.X - menuTopLeft.X;

				_bottomArea.SetValue(Canvas.LeftProperty, menuTopLeft.X);
				_bottomArea.SetValue(Canvas.TopProperty, menuBottomRight.Y);
			}
		}

		private void AttachAutoCloseAreas()
		{
			_leftArea.MouseLeftButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_rightArea.MouseLeftButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_topArea.MouseLeftButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_bottomArea.MouseLeftButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);

			_leftArea.MouseRightButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_rightArea.MouseRightButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_topArea.MouseRightButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_bottomArea.MouseRightButtonDown += new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);

			LayoutUpdated += new EventHandler(C1Menu_LayoutUpdated);
		}
		private void DetachAutoCloseAreas()
		{
			_leftArea.MouseLeftButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_rightArea.MouseLeftButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_topArea.MouseLeftButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_bottomArea.MouseLeftButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);

			_leftArea.MouseRightButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_rightArea.MouseRightButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_topArea.MouseRightButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);
			_bottomArea.MouseRightButtonDown -= new MouseButtonEventHandler(AutoCloseArea_MouseLeftButtonDown);

			LayoutUpdated -= new EventHandler(C1Menu_LayoutUpdated);
		}

		private void AutoCloseArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs() { Cancel = false };

			OnAutoClosing(args);

			if (!args.Cancel)
			{
				DetachAutoCloseAreas();
				CloseMenu();
				OnAutoClosed(new EventArgs());
			}
		}

		/// <summary>
		/// Occurs before the C1Menu automatically closes its submenus.
		/// </summary>
		public event EventHandler<CancelEventArgs> AutoClosing;
		protected virtual void OnAutoClosing(CancelEventArgs e)
		{
			if (this.AutoClosing != null)
			{
				this.AutoClosing(this, e);
			}
		}

		/// <summary>
		/// Occurs after the C1Menu automatically closes its submenus.
		/// </summary>
		public event EventHandler<EventArgs> AutoClosed;
		protected virtual void OnAutoClosed(EventArgs e)
		{
			if (this.AutoClosed != null)
			{
				this.AutoClosed(this, e);
			}
		}
		private void C1Menu_LayoutUpdated(object sender, EventArgs e)
		{
			var rootVisual = UIElementEx.C1GetRootVisual(this) as FrameworkElement;
			if (_prevRootHeight != rootVisual.ActualHeight ||
				_prevRootWidth != rootVisual.ActualWidth ||
				_prevMenuWidth != this.ActualWidth ||
				_prevMenuHeight != this.ActualHeight)
			{
				_prevRootHeight = rootVisual.ActualHeight;
				_prevRootWidth = rootVisual.ActualWidth;
				_prevMenuWidth = this.ActualWidth;
				_prevMenuHeight = this.ActualHeight;
				UpdateAutoCloseAreas();
			}
		}
	}
}
