using System.Windows;

namespace PropertyGridStudy20211011 {
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class App : Application {
	}
}
