/*
 * Page break kinds stored in NewPageBreak's NewPageType XML attribute.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace C1.FenleVelClient
{
	/// NewPageType enumeration
	internal enum NewPageTypeEnum
	{
		/// <summary>
		/// Zero value, so a NewPageBreak whose type is never set holds Default.
		/// </summary>
		Default,
		Vertical,
		Horizontal
	}
}
