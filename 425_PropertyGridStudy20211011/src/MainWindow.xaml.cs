/*
 * Declares an empty main window code-behind and a Customer type holding a brush and a thickness.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PropertyGridStudy20211011 {
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window {
	}
	public class Customer
	{
		/// <summary>
		/// Plain auto-properties raise no change notification, so bindings won't see later
		/// assignments.
		/// </summary>
		public Brush Background { get; set; }

		public Thickness Margin { get; set; }
	}
}
