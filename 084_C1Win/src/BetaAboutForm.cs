/*
 * Declares a form whose constructor does no setup, leaving default form settings.
 */
using System.Windows.Forms;

namespace C1.Win
{
	class BetaAboutForm : Form
	{
		public BetaAboutForm()
		{
		}
	}
}
