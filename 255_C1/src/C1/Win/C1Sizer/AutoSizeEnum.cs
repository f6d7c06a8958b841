using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// The <see cref="C1.Win.C1Sizer.AutoSizeEnum"/> enumeration contains values that define how a component is
	/// automatically sized to fit the contents of its <see cref="Grid"/>.
	/// </summary>
	public enum AutoSizeEnum
	{
		/// <summary>
		/// Component does not automatically size to fit its <see cref="Grid"/>.
		/// </summary>
		None,

		/// <summary>
		/// Component automatically sizes to fit its <see cref="Grid"/>.
		/// </summary>
		Grid,
	};
}
