#region Using directives.

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace C1.Win.BrateTra.Util.Styles
{
    /// <summary>
    /// Represents a line border style.
    /// </summary>
    internal class LineBorderStyle : MultiLevelBorder
	{
		#region Constructor

        /// <summary>Initializes a new instance of the <see cref="LineBorderStyle"/> class.</summary>
        /// <param name="color">A color.</param>
        /// <param name="value">A value.</param>
        internal LineBorderStyle(Color color, int value)
		{
            // Same as the other constructor with the maximum equal to the value.
            this.InitLevels(color, 2, value, value);
		}

        /// <summary>Initializes a new instance of the <see cref="LineBorderStyle"/> class.</summary>
        /// <param name="color">A color.</param>
        /// <param name="value">A value.</param>
        /// <param name="maximum">A maximum value.</param>
        internal LineBorderStyle(Color color, int value, int maximum)
		{
            // The second argument 2 is passed unchanged by both constructors.
            this.InitLevels(color, 2, value, maximum);
		}

		#endregion
	}
}
