using System;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a cell of <see cref="C1.Android.Grid.FlexGrid" /> and is displayed in
    /// the <see cref="C1.Android.Grid.DetailProviderRowHeaderCell" />.
    /// </summary>
    public class DetailProviderRowHeaderCell : C1Border
    {
        /// <summary>
        /// Gets or sets whether the toggle button is checked.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyPropertyEx.Register<DetailProviderRowHeaderCell, bool>(
            nameof(IsExpanded),
            true,
            null,
            (s, o, n) => s.UpdateIsExpanded());

        /// <summary>
        /// Gets or sets the icon template of DetailButton in its expanded state.
        /// </summary>
        public static readonly DependencyProperty ExpandedIconTemplateProperty = DependencyPropertyEx.Register<DetailProviderRowHeaderCell, C1IconTemplate>(
            nameof(ExpandedIconTemplate),
            null,
            null,
            (s, o, n) => s.UpdateIcons());

        /// <summary>
        /// Gets or sets the icon template of DetailButton in its Collapsed state.
        /// </summary>
        public static readonly DependencyProperty CollapsedIconTemplateProperty = DependencyPropertyEx.Register<DetailProviderRowHeaderCell, C1IconTemplate>(
            nameof(CollapsedIconTemplate),
            null,
            null,
            (s, o, n) => s.UpdateIcons());

        private C1ToggleButton _expandButton;

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }


        /// <summary>
        /// Initializes a new instance of a <see cref="C1.Android.Grid.DetailProviderRowHeaderCell" />.
        /// </summary>
        /// <param name="context">contexte of activity where this control will be hosted</param>
        public DetailProviderRowHeaderCell(global::Android.Content.Context context)
            : base(context)
        {
            Initialize();
        }

        private void Initialize()
        {
            _expandButton = new C1ToggleButton(Context);
            _expandButton.SetBackground(ColorEx.Transparent);
            _expandButton.BorderWidth = 0;
            // The button must exist before UpdateIsExpanded runs; this also applies the default
            // expanded state of true.
            UpdateIsExpanded();
            // Subscribed after the initial state is set, so setup does not raise ExpandedChanged.
            _expandButton.Checked += OnExpandButtonChecked;

            UpdateIcons();

            // Icons are built before the button becomes the content, so it never shows without an
            // icon.
            Content = _expandButton;
        }

        /// <summary>
        /// Gets or sets whether DetailButton is Expanded or not.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the icon of DetailButton in its expanded state.
        /// </summary>
        public C1IconTemplate ExpandedIconTemplate
        {
            get
            {
                return (C1IconTemplate)GetValue(ExpandedIconTemplateProperty);
            }
            set
            {
                SetValue(ExpandedIconTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the icon of DetailButton in its collapsed state.
        /// </summary>
        public C1IconTemplate CollapsedIconTemplate
        {
            get
            {
                return (C1IconTemplate)GetValue(CollapsedIconTemplateProperty);
            }
            set
            {
                SetValue(CollapsedIconTemplateProperty, value);
            }
        }

        /// <summary>
        /// This event is raised after expansion or collapse of RowHeader.
        /// </summary>
        public event EventHandler ExpandedChanged;

        /// <summary>
        /// Raises the <see cref="ExpandedChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> object that contains the event data.</param>
        protected internal void OnExpandedChanged(EventArgs e)
        {
            ExpandedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Set from outside this file; records which grid row this header cell belongs to.
        /// </summary>
        internal int RowIndex { get; set; }

        private void UpdateIsExpanded()
        {
            _expandButton.IsChecked = IsExpanded;
        }

        private void UpdateIcons()
        {
            // When only one template is set, both states use it; otherwise the defaults are
            // ChevronUp for expanded and ChevronDown for collapsed.
            var expandedIconTemplate = ExpandedIconTemplate ?? CollapsedIconTemplate ?? C1IconTemplate.ChevronUp;
            var collapsedIconTemplate = CollapsedIconTemplate ?? ExpandedIconTemplate ?? C1IconTemplate.ChevronDown;

            var expandedIcon = expandedIconTemplate.CreateIcon();
            var collapsedIcon = collapsedIconTemplate.CreateIcon();

            // Both icons are 20 dip square; at density 3.0 that is 60 by 60 pixels.
            expandedIcon.SetRenderSize(Context.ConvertDipsToPixels(20f), Context.ConvertDipsToPixels(20f));
            collapsedIcon.SetRenderSize(Context.ConvertDipsToPixels(20f), Context.ConvertDipsToPixels(20f));

            // The shared icon is flipped vertically so the two states still look different when
            // only one template is given.
            if (ExpandedIconTemplate == null && CollapsedIconTemplate != null)
            {
                expandedIcon.SetRenderScaleY(-1);
            }
            if (CollapsedIconTemplate == null && ExpandedIconTemplate != null)
            {
                collapsedIcon.SetRenderScaleY(-1);
            }

            _expandButton.CheckedContent = expandedIcon;
            _expandButton.UncheckedContent = collapsedIcon;
        }

        private void OnExpandButtonChecked(object sender, EventArgs e)
        {
            // Copies the button state into the property; the change callback then sets IsChecked
            // to the value it already has.
            IsExpanded = _expandButton.IsChecked;

            // Raised on every button toggle, after IsExpanded has been updated.
            OnExpandedChanged(new EventArgs());
        }
    }
}
