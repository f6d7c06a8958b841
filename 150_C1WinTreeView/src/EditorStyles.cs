using C1.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.TreeView
{
	/// <summary>
	/// defines the style of text field and left arrow.
	/// </summary>
	internal class EditorStyle
	{
		/// <summary>
		/// Each style owns its own brush provider. The colours stay Color.Empty until set.
		/// </summary>
		public EditorStyle()
		{
			this.BBProvider = new BackgroundBrushProvider();
		}
		public BackgroundBrushProvider BBProvider { get; set; }
		/// <summary>
		/// Arrow color for editor.
		/// </summary>
		public Color ArrowColor
		{ get; set; }
		/// <summary>
		/// border color for editor.
		/// </summary>
		public Color BorderColor { get; set; }
	}
	/// <summary>
	/// Editor container styles
	/// </summary>
	internal class EditorStyles
	{
		/// <summary>
		/// Default and Hot are separate instances, so changing one never affects the other.
		/// </summary>
		public EditorStyles()
		{
			this.Default = new EditorStyle();
			this.Hot = new EditorStyle();
		}
		/// <summary>
		/// Provider for default editor.
		/// </summary>
		public EditorStyle Default
		{ get; set; }
		/// <summary>
		/// Provider for hot editor.
		/// </summary>
		public EditorStyle Hot
		{ get; set; }
	}
}
