/*
 * Connects the control to its template. Each time a template is applied, it first detaches
 * handlers from the parts of the previous template. It then looks up the required scroll viewer
 * and caption check box. If a part is missing it throws, except at design time; otherwise it wires
 * the parts to the control. The scroll viewer takes its zoom and scroll-bar settings from the
 * control, feeds its offsets back into the control's offset properties, and hosts the panel as its
 * content. The _isLoaded flag records a completed setup, so FinalizeUI only undoes wiring that
 * InitializeUI actually made.
 */
using C1.WPF.Core;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace C1.WPF.ListView
{
    partial class C1ListView
    {
        #region Template Elements
        /// <summary>
        /// Part name that OnApplyTemplate requires to resolve to a C1ScrollViewer, matching the
        /// TemplatePart attribute on the class.
        /// </summary>
        internal const string ScrollViewerElementName = "ScrollViewer";
        /// <summary>
        /// Null until a template supplies the part; most scrolling and viewport code checks for
        /// null first.
        /// </summary>
        internal C1ScrollViewer _elementScrollViewer;

        internal const string CaptionElementName = "Caption";
        /// <summary>
        /// The check box works as the select-all toggle. It stays null when the template has no
        /// caption part, and caption code then does nothing.
        /// </summary>
        internal CheckBox _elementCaption;
        #endregion

        /// <summary>
        /// Set only after both parts were found and InitializeUI ran. OnShowSelectAllChanged also
        /// reads it, to disable the caption on an empty list.
        /// </summary>
        internal bool _isLoaded = false;

        /// <summary>
        /// At design time it first fills Items with placeholder entries, then wires whichever parts
        /// exist.
        /// </summary>
        void InitializeUI()
        {
            if (this.IsDesignTime())
            {
                LoadDesignTimeData();
            }

            if (_elementScrollViewer != null)
            {
                // The scroll viewer sits inside this control's template, so TemplatedParent
                // resolves to this C1ListView. These bindings make its zoom mode, zoom limits and
                // scroll-bar visibility follow the control's properties.
                _elementScrollViewer.SetBinding(C1ScrollViewer.ZoomModeProperty, new Binding("ZoomMode") { RelativeSource = RelativeSource.TemplatedParent });
                _elementScrollViewer.SetBinding(C1ScrollViewer.MinZoomFactorProperty, new Binding("MinZoom") { RelativeSource = RelativeSource.TemplatedParent });
                _elementScrollViewer.SetBinding(C1ScrollViewer.MaxZoomFactorProperty, new Binding("MaxZoom") { RelativeSource = RelativeSource.TemplatedParent });
                _elementScrollViewer.SetBinding(C1ScrollViewer.HorizontalScrollBarVisibilityProperty, new Binding("HorizontalScrollBarVisibility") { RelativeSource = RelativeSource.TemplatedParent });
                _elementScrollViewer.SetBinding(C1ScrollViewer.VerticalScrollBarVisibilityProperty, new Binding("VerticalScrollBarVisibility") { RelativeSource = RelativeSource.TemplatedParent });
                // Opposite direction: the control's internal offset properties follow the scroll
                // viewer. Their change callbacks rebuild the panel viewport and raise the public
                // offset events.
                this.SetBinding(HorizontalOffsetProperty, new Binding(nameof(_elementScrollViewer.HorizontalOffset)) { Source = _elementScrollViewer });
                this.SetBinding(VerticalOffsetProperty, new Binding(nameof(_elementScrollViewer.VerticalOffset)) { Source = _elementScrollViewer });
                _elementScrollViewer.ViewChanging += OnScrollViewerViewChanging;
                _elementScrollViewer.ViewChanged += OnScrollViewerViewChanged;
                // Reading Panel creates the panel on first access, which runs InitializePanel and
                // attaches the tap and drag helpers.
                _elementScrollViewer.Content = Panel;
            }
            if (_elementCaption != null)
            {
                // Puts the caption into the visual state that fits the current ShowSelectAll and
                // SelectionMode for the newly applied template.
                OnShowSelectAllChanged(!ShowSelectAll);
                _elementCaption.Click += SelectAll_Click;
                _elementCaption.IsEnabledChanged += SelectAll_IsEnabledChanged;
            }
        }
        void FinalizeUI()
        {
            // Clearing the field makes the next read of Panel build a fresh panel with fresh
            // helpers for the next template.
            _panel = null;
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ViewChanging -= OnScrollViewerViewChanging;
                _elementScrollViewer.ViewChanged -= OnScrollViewerViewChanged;
            }

            if (_elementCaption != null)
            {
                _elementCaption.Click -= SelectAll_Click;
                _elementCaption.IsEnabledChanged -= SelectAll_IsEnabledChanged;
            }

            if (_tapHelper != null)
            {
                _tapHelper.Tapped -= OnPanelTapped;
                _tapHelper.Holding -= OnPanelHolding;
                _tapHelper.FinalizeHelper();
            }
            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -= OnDragStarted;
                _dragHelper.DragDelta -= OnDragDelta;
                _dragHelper.DragCompleted -= OnDragCompleted;
                _dragHelper.FinalizeHelper();
            }
        }
        /// <summary>
        /// When implemented in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Handlers from a previous successful application are still attached to the old parts;
            // they are removed before the fields are overwritten.
            if (_isLoaded)
            {
                _isLoaded = false;
                FinalizeUI();
            }

            // Collects a message for each required part that is missing or has the wrong type.
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            // Template parts:
            _elementScrollViewer = GetTemplateChild<C1ScrollViewer>(ScrollViewerElementName, true, ref errors);
            _elementCaption = GetTemplateChild<CheckBox>(CaptionElementName, true, ref errors);

            // Handle errors:
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template at all there is nothing to report; the control just stays
                // unloaded.
                if (Template == null) return;
                // In a designer a broken template is tolerated, leaving the control unloaded
                // instead of throwing.
                if (!this.IsDesignTime())
                {
                    throw new System.InvalidOperationException(string.Format(
                      CultureInfo.InvariantCulture, "Template cannot be applied to C1ListView.\nDetails: {0}", errors));
                }
            }

            else
            {
                InitializeUI();
            }
        }

        /// <summary>
        /// Looks up a named part and hands it to ApplyTemplateHelper.VerifyTemplateChild together
        /// with the required flag, which can add to errors. It returns the part cast to T, or null
        /// when the part is absent or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject templateChild = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        /// <summary>
        /// Same check as GetTemplateChild, but against an entry in root's resource dictionary
        /// rather than a named template element.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Shortcut for fetching a Storyboard resource.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }
}
