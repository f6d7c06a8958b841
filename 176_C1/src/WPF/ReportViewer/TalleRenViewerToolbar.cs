/*
 * A templated toolbar that drives a TalleRenViewer assigned through the Viewer dependency
 * property. When Viewer changes, the change-event handlers move from the old viewer to the new
 * one, and they refresh the zoom combo, the view toggles, the two-page button and the find-results
 * text. OnApplyTemplate looks up each named template part, treats every part as optional, and
 * wires the parts it finds so that user input reaches the viewer: a typed page number, a zoom or
 * view-mode choice, search text with find next or previous, and toggle clicks. If the part lookup
 * reports problems, _isLoaded is reset and, when a template is present and the control is not in
 * design mode, an InvalidOperationException is thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Globalization;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using C1.Silverlight.ReportViewer.Resources;
using System.Windows.Data;
using System.Windows.Input;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Represents a <see cref="TalleRenViewerToolbar"/> control, which is the part of the TalleRenViewer control providing controls representing the tool settings and providing the access to it.
    /// </summary>
    [TemplatePart(Name = FitWidthElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = ZoomElementName, Type = typeof(C1ComboBox))]
    [TemplatePart(Name = FindElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = OnePageElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = TwoPagesElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = PageNumberElementName, Type = typeof(TextBox))]
    public partial class TalleRenViewerToolbar : Control
    {
        /// <summary>
        /// These names must match the x:Name of elements in the control template, and they are the
        /// names declared in the TemplatePart attributes above.
        /// </summary>
        internal const string PageNumberElementName = "PageNumber";
        internal const string ZoomElementName = "Zoom";
        internal const string FindElementName = "Find";
        internal const string FitWidthElementName = "FitWidth";
        internal const string OnePageElementName = "OnePage";
        internal const string TwoPagesElementName = "TwoPages";

        #region ** fields

        /// <summary>
        /// Set to true when a template is applied and back to false when the part lookup reports
        /// problems.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Each part stays null until OnApplyTemplate runs, and stays null if the template lacks
        /// it, so callers check for null before using one.
        /// </summary>
        internal TextBox _elementPageNumber;
        internal C1ComboBox _elementZoom;
        internal TextBox _elementFind;
        internal ToggleButton _elementFitWidth;
        internal ToggleButton _elementOnePage;
        internal ToggleButton _elementTwoPages;

        #endregion

        #region ** constructor

        /// <summary>
        /// Initializes an instance of the <see cref="TalleRenViewerToolbar"/> type.
        /// </summary>
        public TalleRenViewerToolbar()
        {
            // Makes WPF look up this control's default style, and with it the template, under this
            // type's key.
            this.DefaultStyleKey = typeof(TalleRenViewerToolbar);
        }
        #endregion

        #region ** viewer event handler

        /// <summary>
        /// Unsubscribes from the old viewer first, so a replaced viewer no longer updates this
        /// toolbar. A new viewer's two-page button state and zoom list are refreshed at once, so
        /// they show its current state without waiting for a change event.
        /// </summary>
        private void OnViewerChanged(TalleRenViewer old)
        {
            if (old != null)
            {
                old.ZoomChanged -= ReportViewer_ZoomChanged;
                old.IsFlowingChanged -= ReportViewer_IsFlowingChanged;
                old.ViewModeChanged -= ReportViewer_ViewModeChanged;
                old.FindCountChanged -= ReportViewer_FindCountChanged;
                old.FindTextChanged -= ReportViewer_FindTextChanged;
                old.FindNumberChanged -= ReportViewer_FindNumberChanged;
                old.PageCountChanged -= Viewer_PageCountChanged;
            }
            if (this.Viewer != null)
            {
                this.Viewer.ZoomChanged += ReportViewer_ZoomChanged;
                this.Viewer.IsFlowingChanged += ReportViewer_IsFlowingChanged;
                this.Viewer.ViewModeChanged += ReportViewer_ViewModeChanged;
                this.Viewer.FindCountChanged += ReportViewer_FindCountChanged;
                this.Viewer.FindTextChanged += ReportViewer_FindTextChanged;
                this.Viewer.FindNumberChanged += ReportViewer_FindNumberChanged;
                this.Viewer.PageCountChanged += Viewer_PageCountChanged;
                this.UpdateTwoPageButton();
                this.UpdateZoomCombo();
            }
        }

        /// <summary>
        /// Passing true forces the zoom list to be rebuilt, so the TwoPages entry follows the new
        /// page count.
        /// </summary>
        private void Viewer_PageCountChanged(object sender, PropertyChangedEventArgs<int> e)
        {
            this.UpdateTwoPageButton();
            this.UpdateZoomCombo(true);
        }

        /// <summary>
        /// All three find events rebuild the same FindResults text from FindText, FindNumber and
        /// FindCount.
        /// </summary>
        private void ReportViewer_FindNumberChanged(object sender, PropertyChangedEventArgs<int> e)
        {
            this.UpdateFindResults();
        }

        private void ReportViewer_FindTextChanged(object sender, PropertyChangedEventArgs<string> e)
        {
            this.UpdateFindResults();
        }

        private void ReportViewer_FindCountChanged(object sender, PropertyChangedEventArgs<int> e)
        {
            UpdateFindResults();
        }

        /// <summary>
        /// A view-mode change affects both the combo selection and the checked state of the
        /// toggles.
        /// </summary>
        private void ReportViewer_ViewModeChanged(object sender, PropertyChangedEventArgs<ViewMode> e)
        {
            this.UpdateZoomCombo();
            this.UpdateViewToggles();
        }

        private void ReportViewer_IsFlowingChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            this.UpdateZoomCombo();
        }

        /// <summary>
        /// Below a zoom of 0.25 the find box is cleared and disabled; clearing Text raises
        /// TextChanged, which also empties Viewer.FindText. Example: a zoom of 0.2 disables the
        /// box, and a later zoom of 0.5 re-enables it, but the box stays empty.
        /// </summary>
        private void ReportViewer_ZoomChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            UpdateZoomCombo();
            if (this._elementFind == null) return;
            if (e.NewValue < .25)
            {
                this._elementFind.Text = "";
                this._elementFind.IsEnabled = false;
            }
            else if (this._elementFind.IsEnabled == false)
            {
                this._elementFind.IsEnabled = true;
            }
        }
        #endregion

        #region ** parts initialize

        /// <summary>
        /// Pressing Enter parses the typed text as an integer and calls GoToPage; text that is not
        /// a number is ignored.
        /// </summary>
        private void InitializePageNumberPart()
        {
            this._elementPageNumber.KeyDown += (s, e) =>
                {
                    if (this.Viewer == null) return;
                    int pageNumber;
                    if (e.Key == Key.Return && int.TryParse(this._elementPageNumber.Text, out pageNumber))
                    {
                        this.Viewer.GoToPage(pageNumber);
                    }
                };
            // The box shows Viewer.PageNumber of this toolbar through a one-way binding formatted
            // with {0:d}.
            var binding = new Binding() { StringFormat = "{0:d}", Mode = BindingMode.OneWay }.From(this, x => x.Viewer.PageNumber, null);
            this._elementPageNumber.SetBinding(TextBox.TextProperty, binding);
            // The same binding is applied again on LostFocus, so after editing the box goes back
            // to showing the viewer's page number.
            this._elementPageNumber.LostFocus += (s,e)=>
            {
                this._elementPageNumber.SetBinding(TextBox.TextProperty, binding);
            };
            // Selecting everything on focus lets typing replace the old page number.
            this._elementPageNumber.GotFocus += (s, e) =>
                {
                    this._elementPageNumber.SelectAll();
                };
        }

        /// <summary>
        /// The combo is editable and uses ZoomTypeConverter, so typed text such as "150%" becomes
        /// the zoom 1.5. A double selection sets a numeric zoom and a ViewMode selection sets only
        /// the view mode; other item types are ignored.
        /// </summary>
        private void InitializeZoomPart()
        {
            this._elementZoom.IsEditable = true;
            this._elementZoom.ItemConverter = new ZoomTypeConverter();
            this._elementZoom.SelectedItemChanged += (s, e) =>
            {
                if (this.Viewer == null) return;
                var item = this._elementZoom.SelectedItem;
                if (item is double)
                {
                    // Normal is set before Zoom, so the next run of UpdateZoomCombo takes its zoom
                    // branch and keeps the numeric selection instead of replacing it with a view
                    // mode.
                    this.Viewer.ViewMode = ViewMode.Normal;
                    this.Viewer.Zoom = (double)item;
                }
                else if(item is ViewMode)
                {
                    this.Viewer.ViewMode = (ViewMode)item;
                }
            };
            // Fills the list as soon as the part is found; it does nothing while Viewer is still
            // null.
            this.UpdateZoomCombo();
        }

        /// <summary>
        /// Enter or F3 searches forward and, with Shift held, backward. Every edit is copied to
        /// Viewer.FindText at once, not only when Enter is pressed.
        /// </summary>
        private void InitializeFindPart()
        {
            this._elementFind.KeyDown += (s, e) =>
            {
                if (this.Viewer == null) return;
                if (e.Key == Key.Return || e.Key == Key.F3)
                {
                    if (KeyboardUtil.Shift)
                    {
                        this.Viewer.FindPrevious();
                    }
                    else
                    {
                        this.Viewer.FindNext();
                    }
                }
            };
            this._elementFind.TextChanged += (s, e) =>
            {
                if (this.Viewer == null) return;
                this.Viewer.FindText = this._elementFind.Text;
            };
            this._elementFind.GotFocus += (s, e) =>
            {
                this._elementFind.SelectAll();
            };
        }

        /// <summary>
        /// Unchecking falls back to Normal. The other toggles are brought in line by
        /// ReportViewer_ViewModeChanged once the viewer reports the change.
        /// </summary>
        private void InitializeFitWidthPart()
        {
            this._elementFitWidth.Click += (s, a) =>
                {
                    if (this.Viewer != null)
                    {
                        this.Viewer.ViewMode = this._elementFitWidth.IsChecked == true ? ViewMode.FitWidth : ViewMode.Normal;
                    }
                };
        }

        private void InitializeOnePagePart()
        {
            this._elementOnePage.Click += (s, a) =>
            {
                if (this.Viewer != null)
                {
                    this.Viewer.ViewMode = this._elementOnePage.IsChecked == true ? ViewMode.OnePage : ViewMode.Normal;
                }
            };
        }

        private void InitializeTwoPagesPart()
        {
            this._elementTwoPages.Click += (s, a) =>
            {
                if (this.Viewer != null)
                {
                    this.Viewer.ViewMode = this._elementTwoPages.IsChecked == true ? ViewMode.TwoPages : ViewMode.Normal;
                }
            };
            // Enables the button from the current page count as soon as the part is found.
            this.UpdateTwoPageButton();
        }

        #endregion

        #region ** methods

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        ///             </summary>
        public override void OnApplyTemplate()
        {
            // Collects problem descriptions from VerifyTemplateChild across all parts; a non-empty
            // value means at least one part was reported.
            var errors = string.Empty;

            base.OnApplyTemplate();

            this._isLoaded = true;

            // Every part is looked up with required set to false, and each one is initialized as
            // soon as it is found, before the next part is looked up.
            this._elementPageNumber = this.GetTemplateChild<TextBox>(PageNumberElementName, false, ref errors);
            if (this._elementPageNumber != null)
            {
                this.InitializePageNumberPart();
            }
            this._elementZoom = this.GetTemplateChild<C1ComboBox>(ZoomElementName, false, ref errors);
            if (this._elementZoom != null)
            {
                this.InitializeZoomPart();
            }
            this._elementFind = this.GetTemplateChild<TextBox>(FindElementName, false, ref errors);
            if (this._elementFind != null)
            {
                this.InitializeFindPart();
            }
            this._elementFitWidth = this.GetTemplateChild<ToggleButton>(FitWidthElementName, false, ref errors);
            if (this._elementFitWidth != null)
            {
                this.InitializeFitWidthPart();
            }
            this._elementOnePage = this.GetTemplateChild<ToggleButton>(OnePageElementName, false, ref errors);
            if (this._elementOnePage != null)
            {
                this.InitializeOnePagePart();
            }
            this._elementTwoPages = this.GetTemplateChild<ToggleButton>(TwoPagesElementName, false, ref errors);
            if (this._elementTwoPages != null)
            {
                this.InitializeTwoPagesPart();
            }

            // With no template at all the method returns quietly, and in the designer it does not
            // throw, so an incomplete template still renders there.
            if (!string.IsNullOrEmpty(errors))
            {
                this._isLoaded = false;
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to TalleRenViewerToolbar.\nDetails: {0}", errors));
                }
            }
        }

        /// <summary>
        /// The helper records a problem with the named element into errors; the return is null when
        /// the element is absent or is not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// The resource lookup counterpart of GetTemplateChild&lt;T&gt;, reading from
        /// root.Resources; the Storyboard overload below is a shorthand for it.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion

        #region Viewer

        /// <summary>
        ///  Identifies the <see cref="Viewer"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewerProperty =
            DependencyProperty.Register("Viewer", typeof(TalleRenViewer), typeof(TalleRenViewerToolbar), new PropertyMetadata(OnViewerPropertyChanged));

        /// <summary>
        /// Gets or sets the viewer.
        /// </summary>
        public TalleRenViewer Viewer
        {
            get { return (TalleRenViewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }

        /// <summary>
        /// Forwards to the instance with the old viewer; OnViewerChanged reads the new one from the
        /// Viewer property.
        /// </summary>
        private static void OnViewerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TalleRenViewerToolbar;
            var oldViewer = (TalleRenViewer)e.OldValue;

            control.OnViewerChanged(oldViewer);
        }
        #endregion
    }
}
