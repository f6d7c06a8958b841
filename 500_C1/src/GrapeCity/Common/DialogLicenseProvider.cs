/*
 * Implements ShowLicenseDialog by opening a modal LicenseDialog whose activation action calls the
 * subclass's LaunchLicenseManager.
 */
using System;

namespace GrapeCity.Common
{
	internal abstract class DialogLicenseProvider<T> : LicenseProviderBase<T> where T : ProductInfo, new()
	{
		protected new abstract void LaunchLicenseManager();

		protected override void ShowLicenseDialog(T product, LicenseKind kind, ILicenseState<T> license, object instance)
		{
			new LicenseDialog<T>(product, license, new Action(this.LaunchLicenseManager)).ShowDialog();
		}
	}
}
