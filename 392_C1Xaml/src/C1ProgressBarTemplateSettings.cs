// Written for the build from its caller (C1ProgressBar.SetCustomDefaultValues): the constructor of the template
// settings' other half, which ties them to their progress bar.
namespace C1.Xaml
{
    public partial class C1ProgressBarTemplateSettings
    {
        internal C1ProgressBarTemplateSettings(C1ProgressBar progressBar)
        {
            _progressBar = progressBar;
        }
    }
}
