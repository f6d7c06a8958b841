using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Defines a view.
	/// </summary>
	public interface IView
	{
		/// <summary>
		/// Gets the device dpi.
		/// </summary>
		int DeviceDpi { get; }
		/// <summary>
		/// Gets or sets a whether or not the view will handle elements focus.
		/// </summary>
		bool HandleElementFocus { get; set; }
		/// <summary>
		/// Gets the focused element.
		/// </summary>
		Element FocusedElement { get; }
        /// <summary>
        /// Returns true if the view is focused. 
        /// </summary>
        bool Focused { get; }
        /// <summary>
        /// Sets the focus to the specified item (the item should be focusable).
        /// </summary>
        /// <param name="e">The element to focus.</param>
        /// <returns>True if the specified element is focused. False if failed.</returns>
        bool Focus(Element e);
        /// <summary>
        /// Get or set the element to display.
        /// </summary>
        Element Element { get; set; }
        /// <summary>
        /// Gets the bounds of the specified element.
        /// </summary>
        /// <param name="e">The element.</param>
        /// <returns>The bounds of element.</returns>
        Rectangle GetBounds(Element e);
        /// <summary>
        /// Gets the bounds of the specified element.
        /// </summary>
        /// <param name="e">The element.</param>
        /// <param name="contentArea">Whether or not to return the area of the content only (not including any chrome).</param>
        /// <param name="clip">Clip to the current clipping rectangle.</param>
        /// <returns>The bounds of element.</returns>
        Rectangle GetBounds(Element e, bool contentArea, bool clip);
        /// <summary>
        /// Checks if the hover state changed for any element.
        /// </summary>
        void CheckHover();
        /// <summary>
        /// Clears the <see cref="DisabledElement"/>.
        /// </summary>
        void ResetDisabledElement();
        /// <summary>
        /// Tells whether key is supported for native handling.
        /// <para>WinRT: LeftArrow, RightArrow and Return (toggle, select)</para>.
        /// </summary>
        /// <param name="ctl">Reference to the native view (grid, tile zone).</param>
        /// <param name="keyData">The key being processed.</param>
        /// <returns>
        /// True if key is supported and handled natively, false otherwise.
        /// </returns>
        bool IsInputKey(Control ctl, Keys keyData);
        /// <summary>
        /// Does <see cref="C1.Framework.HitTest"/>.
        /// </summary>
        /// <returns>
        /// The result of hit test.
        /// </returns>
        Element HitTest();
        /// <summary>
        /// Invalidates element.
        /// </summary>
        /// <param name="element">Element to be invalidated.</param>
        void Invalidate(Element element);
        /// <summary>
        /// Forces updating of the view.
        /// </summary>
        void Update();
		/// <summary>
		/// Performs conversions of logical units to device units
		/// </summary>
		/// <param name="value">Value to convert</param>
		int LogicalToDeviceUnits(int value);
    }
}
