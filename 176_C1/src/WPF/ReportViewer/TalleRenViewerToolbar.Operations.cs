/*
 * Keeps the toolbar's zoom combo box and view-mode toggle buttons in step with the bound viewer.
 * UpdateZoomCombo fills the combo with only the fixed zoom factors while the viewer is flowing, or
 * with fit-width, one-page, an optional two-pages entry and the fixed zooms otherwise, then
 * selects either the clamped zoom or the current view mode. The toggle methods derive IsChecked
 * and IsEnabled from ViewMode and PageCount. Each returns without effect while Viewer or its
 * template part is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Represents a <see cref="TalleRenViewerToolbar"/> control, which is the part of the TalleRenViewer control providing controls representing the tool settings and providing the access to it.
    /// </summary>
    public partial class TalleRenViewerToolbar
    {
        private double[] FixedZooms
        {
            get { return TalleRenViewer.FixedZooms; }
        }

        /// <summary>
        /// The paged item list is rebuilt only when FitWidth is missing from it, as after leaving
        /// flowing mode, or when hasChangedPageCount is true, so TwoPages is added or dropped as
        /// the page count crosses 1.
        /// </summary>
        private void UpdateZoomCombo(bool hasChangedPageCount = false)
        {
            if (Viewer == null || _elementZoom == null) return; 

            if (Viewer.IsFlowing){
                // While flowing, a FitWidth entry means the list still holds paged items, so it is
                // replaced by the fixed zooms alone.
                if (_elementZoom.Items.Contains(ViewMode.FitWidth) || _elementZoom.Items.Count == 0 || _elementZoom.ItemsSource == null)
                {
                    _elementZoom.ItemsSource = FixedZooms.Cast<object>();
                }
            }else {
                if (_elementZoom.Items.Contains(ViewMode.FitWidth) == false || hasChangedPageCount)
                {
                    List<object> objs = new List<object>();
                    objs.Add(ViewMode.FitWidth);
                    objs.Add(ViewMode.OnePage);
                    if (Viewer.PageCount > 1)
                    {
                        objs.Add(ViewMode.TwoPages);
                    }
                    objs.AddRange(FixedZooms.Cast<object>());
                    _elementZoom.ItemsSource = objs;
                }
            }

            if (Viewer.ViewMode == ViewMode.Normal || Viewer.IsFlowing)
            {
                // The zoom is kept within the span of the fixed zooms; for example, with a
                // smallest fixed zoom of 0.5, a viewer zoom of 0.3 selects 0.5. Values in between
                // are selected unchanged.
                var zoom = double.Parse(Viewer.Zoom.ToString());
                var min = FixedZooms.Min();
                var max = FixedZooms.Max();

                if (zoom < min)
                {
                    zoom = min;
                }
                else if (zoom > max)
                {
                    zoom = max;
                }
                this._elementZoom.SelectedItem = zoom;
            }
            else if (_elementZoom.SelectedItem == null || _elementZoom.SelectedItem != null && !_elementZoom.SelectedItem.Equals(Viewer.ViewMode))
            {
                // The zoom part's SelectedItemChanged handler writes this selection back to
                // Viewer.ViewMode, so the value set here matches what the viewer already holds.
                this._elementZoom.SelectedItem = Viewer.ViewMode;
            }
        }

        void UpdateViewToggles()
        {
            if (Viewer == null) return;
            if (_elementFitWidth != null)
            {
                this._elementFitWidth.IsChecked = Viewer.ViewMode == ViewMode.FitWidth;
            }
            if (_elementOnePage != null)
            {
                this._elementOnePage.IsChecked = Viewer.ViewMode == ViewMode.OnePage;
            }
            if (_elementTwoPages != null)
            {
                this._elementTwoPages.IsChecked = Viewer.ViewMode == ViewMode.TwoPages;
            }
        }

        void UpdateTwoPageButton()
        {
            if (_elementTwoPages != null && Viewer != null)
            {
                this._elementTwoPages.IsEnabled = Viewer.PageCount > 1;
                // TwoPages stays unchecked while the button is disabled, even if the viewer's
                // ViewMode is TwoPages.
                this._elementTwoPages.IsChecked = Viewer.ViewMode == ViewMode.TwoPages && _elementTwoPages.IsEnabled;
            }
        }
    }
}
