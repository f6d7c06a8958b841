using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
	/// <summary>
	/// Provides a way to choose a <see cref="DataTemplate"/> 
	/// based on the data <see cref="Object"/> 
	/// and the <see cref="DependencyObject"/> to which the
	/// <see cref="DataTemplate"/> applies.
	/// </summary>
	public class C1DataTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Resources
		/// </summary>
		public virtual ResourceDictionary Resources { get; set; }
	}
}
