/*
 * Adds an empty parameterless constructor to the partial LocalizationSwitch class.
 */
namespace C1.Util.Localization {
	internal partial class LocalizationSwitch {
		public LocalizationSwitch() {
		}
	}
}
