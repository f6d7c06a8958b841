using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
	/// <summary>
	/// Provides a way to choose a <see cref="Style"/> 
	/// based on the  object <see cref="Object"/>.
	/// </summary>
	public class C1StyleSelector : StyleSelector
	{
		/// <summary>
		/// Resources
		/// </summary>
		public virtual ResourceDictionary Resources { get; set; }
	}
}
