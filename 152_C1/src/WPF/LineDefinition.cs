using System.Windows;

namespace C1.WPF
{
	/// <summary>
	/// Defines an area within an <see cref="C1LinePanel"/>. 
	/// </summary>
	public class LineDefinition
	{
		/// <summary>
		/// Specifies the length of an item in an <see cref="C1LinePanel"/>.
		/// </summary>
		public GridLength Length { get; set; }
	}
}
