/*
 * Reports LookAndFeelEnum.Office2010; all other behavior comes from OfficeRendererBase.
 */
namespace C1.Win.CalviNix
{
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;

	internal class Office2010Renderer3 : OfficeRendererBase
	{
		public override LookAndFeelEnum LookAndFeel
		{
			get { return LookAndFeelEnum.Office2010; }
		}
  }
}
