/*
 * Array editor for double values, using the base list round trip.
 */
namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	public class DoubleArrayEditor : BaseArrayEditor<double>
	{
	}
}
