/*
 * Drives printing and report rendering for the viewer. Print opens the system print dialog, and
 * OnOptionChanged handles the print range options: it shows or hides the custom range box, checks
 * the typed range against the PDF page count and refreshes the print preview. RenderReport runs
 * UpdateParameters first, which checks the parameter sections locally and then against the report
 * source. Only then does it clear the rendered pages and build either the paginated PDF view or
 * the continuous view. The methods share the flag bits, _pageIndex, _renderer and the page
 * containers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.UI.Core;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer
    {
        private async Task Print()
        {
            // Any exception from opening the print UI becomes an error dialog and is not passed to
            // the caller.
            try
            {
                await Windows.Graphics.Printing.PrintManager.ShowPrintUIAsync();
            }
            catch (Exception)
            {
                // Printing cannot be started right now
                Windows.UI.Popups.MessageDialog dialog = new Windows.UI.Popups.MessageDialog("Printing is not available for this application", "Error");
                await dialog.ShowAsync();
            }
        }

        private async void OnOptionChanged(Windows.Graphics.Printing.OptionDetails.PrintTaskOptionDetails sender, Windows.Graphics.Printing.OptionDetails.PrintTaskOptionChangedEventArgs args)
        {
            // While this stays null, option changes that arrive before a print source exists or
            // that carry no id change nothing.
            string errorText = null;
            if (args.OptionId != null && _printDocSource != null)
            {
                // An empty string clears any error left on the option by an earlier invalid entry.
                errorText = string.Empty;
                string optionId = args.OptionId.ToString();
                string value = sender.Options[optionId].Value.ToString();

                switch (optionId)
                {
                    case "idPrintRange":
                        switch (value)
                        {
                            case "idPrintAll":
                                // The check first avoids removing an entry that is not present,
                                // for example when the print range is set to all twice in a row.
                                if (sender.DisplayedOptions.Contains("idCustomRangeEdit"))
                                    sender.DisplayedOptions.Remove("idCustomRangeEdit");
                                _printAllPages = true;
                                break;
                            case "idPrintCustom":
                                sender.DisplayedOptions.Add("idCustomRangeEdit");
                                _printAllPages = false;
                                break;
                        }
                        break;
                    case "idCustomRangeEdit":
                        if (_pdfPrintDoc != null)
                        {
                            // The typed text is parsed against the current PDF page count, so a
                            // range such as 3-9 on a five-page document gives IsValid false.
                            _customPageRange = new CustomPageRange(value, _pdfPrintDoc.PageCount);
                            if (!_customPageRange.IsValid)
                            {
                                // Awaiting the dispatcher call ensures errorText is set before it
                                // is assigned to the option below.
                                await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () => errorText = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.CustomRangeError);
                            }
                        }
                        break;
                    // Options other than the two range options return here, so their error text
                    // and the preview are left untouched.
                    default:
                        return;
                }

                sender.Options[optionId].ErrorText = errorText;

                // The preview is rebuilt only for all pages or a valid custom range, so an invalid
                // range keeps the previous preview.
                if (_printDocSource != null && _printDocSource.DxgiPackageTarget != null)
                    if (_printAllPages || (_customPageRange != null && _customPageRange.IsValid))
                        _printDocSource.DxgiPackageTarget.InvalidatePreview();
            }
        }

        private async Task RefreshPdfView()
        {
            // The rest of the method runs only when this SetFlags call returns true.
            if (!SetFlags(4u, false))
                return;
            // The PDF is marked dirty before the guard, so a view skipped here stays marked for a
            // later rebuild.
            SetFlags(FLAG_DirtyPdf, true);
            if (!Paginated || IsLoading || !GetFlags(FLAG_ParametersSet) || _pageSettings.ErrBits != 0)
                return;

            // Returning to the first item is wrapped in FLAG_InShowPage, with touch animations
            // turned off only for this change.
            if (_pageIndex > 0)
            {
                SetFlags(FLAG_InShowPage, true);
                _pdfContainer.UseTouchAnimationsForAllNavigation = false;
                _pdfContainer.SelectedIndex = 0;
                _pdfContainer.UseTouchAnimationsForAllNavigation = true;
                SetFlags(FLAG_InShowPage, false);
            }
            _pdfContainer.ItemsSource = null;
            _renderer.ClearPages();
            // -1 means no page is shown, so the next view starts from scratch.
            _pageIndex = -1;
            SetFlags(FLAG_DirtyPdf, true);
            await GeneratePaginatedView();
        }

        internal async Task<bool> UpdateParameters(BaseParamSection section)
        {
            bool valid = true;
            bool hasError = false;
            try
            {
                // When one section is given, only the other sections are rechecked. valid stays
                // true, so the server check always runs.
                if (section != null)
                {
                    hasError = section.IsError;
                    foreach (var param in _params)
                        if (param != section)
                            param.CheckValue();
                }
                else
                {
                    // Every section is checked, and the first one in error receives focus.
                    foreach (var param in _params)
                    {
                        if (!param.CheckValue())
                            valid = false;
                        if (param.IsError && !hasError)
                        {
                            hasError = true;
                            param.Focus();
                        }
                    }
                }

                if (valid)
                {
                    List<ParameterValidationError> errors = await _ssrsSource.ValidateParametersAsync();
                    if (errors != null && errors.Count > 0)
                    {
                        foreach (var error in errors)
                        {
                            BaseParamSection errorSection = null;
                            foreach (var param in _params)
                            {
                                // A server error is matched to its section by the same Parameter
                                // instance.
                                if (param.Parameter == error.Parameter)
                                {
                                    errorSection = param;
                                    break;
                                }
                            }
                            if (errorSection != null)
                            {
                                // In full validation every matching section shows its message.
                                // True is passed only while no earlier error exists.
                                if (section == null)
                                {
                                    if (!errorSection.IsError)
                                        errorSection.ShowErrText(error.ErrorMessage, !hasError);
                                    hasError = true;
                                }
                                else if (errorSection.Index == section.Index)
                                {
                                    if (!errorSection.IsError)
                                        errorSection.ShowErrText(error.ErrorMessage, false);
                                    break;
                                }
                            }
                        }
                        // Any server error makes the result false, even if no section matched it.
                        hasError = true;
                    }

                    // Values are copied into the sections only when the local checks passed.
                    foreach (var param in _params)
                        param.CopyValueToSection();
                }
            }
            catch
            {
            }
            // Exceptions are swallowed above, so the result reflects only the errors found before
            // the failure.
            return !hasError;
        }

        private async Task RenderReport()
        {
            if (IsLoading || _pageSettings.ErrBits != 0)
                return;

            bool parametersFirstSet = false;
            if (_ssrsSource.IsBusy)
                return;
            if (!await UpdateParameters(null))
                return;

            // The flag result decides whether the thumbnail and pagination settings are compared
            // against their stored flags.
            parametersFirstSet = SetFlags(FLAG_ParametersSet, true);
            _pdfContainer.ItemsSource = null;
            _renderer.ClearPages();
            _pageIndex = -1;
            SetFlags(FLAG_DirtyPdf, true);

            if (parametersFirstSet)
            {
                // If the stored state differs, the change handler takes over the render and this
                // method stops.
                if (IsThumbnailsVisible != GetFlags(FLAG_ThumbnailsView))
                {
                    OnIsThumbnailsVisibleChanged();
                    return;
                }
                if (Paginated != GetFlags(FLAG_Paginated))
                {
                    OnPaginatedChanged();
                    return;
                }
            }

            if (Paginated)
            {
                await GeneratePaginatedView();
                return;
            }

            // On the continuous path the source generates the whole report. On failure the
            // exception goes to SetDirty, and outlines and navigation are not updated.
            IsLoading = true;
            try
            {
                await _ssrsSource.GenerateAsync();
            }
            catch (Exception ex)
            {
                SetDirty(ex);
                return;
            }
            UpdateOutlines();
            IsLoading = false;
            UpdateNavigationButtons();
            // The view is reset to scale 1 only when the first page is actually shown.
            if (await ShowPage(0, true, false))
                RestoreDefaultView(_rplContainer, 1f);
        }
    }
}
