/*
 * Describes a styled control. It exposes Font, ForeColor and BackColor, an accent color, a
 * LookAndFeelBase, and both VisualStyle and VisualStyleBase, along with a check for whether a
 * style is applied and calls such as RaiseBorderChanged and ResumeLocationTracking.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal interface IStyledControl
	{
		// Properties
        global::System.Drawing.Font Font { get; }
        global::System.Drawing.Color ForeColor { get; }
        global::System.Drawing.Color BackColor { get; }

		// Methods 
        [SpecialName]
        global::System.Drawing.Color IsFocusable();
        [SpecialName]
        global::System.Drawing.Color GetAccentColor();
        [SpecialName]
        LookAndFeelBase GetLookAndFeel();
        /// <summary>
        /// Both style properties can be set and use the public VisualStyle enum, whose default is
        /// Custom = 0.
        /// </summary>
        VisualStyle VisualStyleBase { get; set; }
        VisualStyle VisualStyle { get; set; }
        [SpecialName]
        bool IsStyleApplied();
		void RaiseBorderChanged();
		void ResumeLocationTracking();
        [SpecialName]
        Control SimulateMouseUp();
		void GetHorizontalPreferredSize();
	}
}
