/*
 * Abstracts a floating window that hosts docked content: position, size and their dependency
 * properties, show, hide and close, a cancellable Closing event, and its DockAdapter.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Docking
{
	internal interface IWindow
	{
		ContentControl AsControl { get; }
		double Left { get; set; }
		double Top { get; set; }
		double Width { get; set; }
		double Height { get; set; }
		DependencyProperty WidthProperty { get; }
		DependencyProperty HeightProperty { get; }

		void Show();
		void Hide();
		void Close();
		ContentType ContentType { set; }
		event CancelEventHandler Closing;

		DockAdapter Adapter { get; set; }
	}
}
