using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.CalviNix.Docking
{
	/// <summary>
	/// Specifies default behaviors for the floating window.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class FloatingWindowOptions
	{
		/// <summary>
		/// A new instance matches IsDefault: not closing a single tab, no Maximize button, and a
		/// fixed tool-window border.
		/// </summary>
		internal FloatingWindowOptions()
		{
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		}

		/// <summary>
		/// Determines if the floating window is closed or only one tab is, when user closes the floating window.
		/// </summary>
		[DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "C1DockingManager.FloatingWindowOptions.CloseSingleTab", "Defines whether a single page or the floating window should be closed.")]
		public bool CloseSingleTab { get; set; }

		/// <summary>
		/// Gets or sets the border style for floating window.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "C1DockingManager.FloatingWindowOptions.FormBorderStyle", "Border style of the floating window.")]
		[DefaultValue(FormBorderStyle.FixedToolWindow)]
		public FormBorderStyle FormBorderStyle { get; set; }
		
		/// <summary>
		/// Define whether the Maximize button is displayed.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "C1DockingManager.FloatingWindowOptions.MaximizeBox", "Specifies whether the Maximize button is displayed.")]
		[DefaultValue(false)]
		public bool MaximizeBox { get; set; }

		/// <summary>
		/// These values must match the DefaultValue attributes and IsDefault, so a designer treats
		/// a reset object as unchanged.
		/// </summary>
		internal void Reset()
		{
			this.MaximizeBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.CloseSingleTab = false;
		}

		/// <summary>
		/// Returns true only when all three options hold their default values.
		/// </summary>
		internal bool IsDefault()
		{
			return (!this.MaximizeBox
			&& !this.CloseSingleTab
			&& this.FormBorderStyle == FormBorderStyle.FixedToolWindow);
		}
	}
}
