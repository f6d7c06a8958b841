using System.Windows;

namespace C1.WPF.Core
{
	/// <summary>
	/// DataTemplateEx allows you to load a <see cref="DataTemplate"/> as DependencyObject.
	/// </summary>
	internal static class DataTemplateEx
	{
		/// <summary>
		/// Loads currnet <see cref="DataTemplate"/> <see cref="DataTemplate.VisualTree"/>
		/// which is content expected to be root element
		/// and return as <see cref="DependencyObject"/>.
		/// </summary>
		public static DependencyObject CreateContent(this DataTemplate dataTemplate)
		{
			// Each call builds a new visual tree from the template.
			return dataTemplate.LoadContent();
		}

		/// <summary>
		/// Loads currnet <see cref="DataTemplate"/> <see cref="DataTemplate.VisualTree"/>
		/// which is content expected to be root element
		/// and return as <see cref="DependencyObject"/>.
		/// </summary>
		public static T? CreateContent<T>(this DataTemplate dataTemplate) where T : DependencyObject
		{
			// Returns null when the template root is not of type T, rather than throwing.
			return dataTemplate.LoadContent() as T;
		}
	}
}
