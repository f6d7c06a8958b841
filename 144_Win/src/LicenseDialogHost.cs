/*
 * Base for hosts that show license state in the modal LicenseDialog. ShowLicenseDialog passes
 * ShowAboutBox as the about action only when HasAboutBox returns true; otherwise it passes null,
 * which hides the about button. It blocks until the user closes the dialog.
 */
using System;

// This is the prototypical dialog-driven UI, so it's pretty straightforward
internal abstract class LicenseDialogHost<Product> : LicenseDialogBase<Product> where Product : LicensedComponent, new()
{
    protected abstract void ShowAboutBox();

    protected abstract bool HasAboutBox();

    protected override void ShowLicenseDialog(Product product, LicenseKind state, LicenseSession<Product> licenseInfo, object context)
    {
        LicenseDialog<Product> licenseDialog;
        if (HasAboutBox())
        {
            licenseDialog = new LicenseDialog<Product>(product, licenseInfo, new Action(ShowAboutBox));
        }
        else
        {
            licenseDialog = new LicenseDialog<Product>(product, licenseInfo, null);
        }

        licenseDialog.ShowDialog();
    }
}
