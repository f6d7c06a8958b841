/*
 * Hosts hand out per-property validators that decide whether changing oldValue to newValue needs
 * an update.
 */
using System.Windows.Forms;

using C1.Framework;


namespace C1.Win.GaldaZo
{
	internal interface IFlagsUpdateValidatorHost
	{
		IFlagsUpdateValidator GetValidator(string propertyName);
	}

	internal interface IFlagsUpdateValidator
	{
		bool NeedsUpdate(object oldValue, object newValue);
	}
}
