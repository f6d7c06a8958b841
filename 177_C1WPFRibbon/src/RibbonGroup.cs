// Written from its callers (RibbonTabItem, RibbonPanel, RibbonGroupSizeDefinition.cs, the tools' comments): a named
// group of tools on a ribbon tab. No part holds it.
using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// A named group of tools on a <see cref="RibbonTabItem"/>. The tab's <see cref="RibbonPanel"/> gives each
    /// group a width constraint: <see cref="RibbonGroupWidthConstraint.Full"/> shows the tools as the first of the
    /// <see cref="GroupSizeDefinitions"/> says (large with their labels when there is none),
    /// <see cref="RibbonGroupWidthConstraint.Reduced"/> as the last one says (small with their labels when there
    /// is none), and <see cref="RibbonGroupWidthConstraint.Collapsed"/> shows the group as one drop-down whose
    /// popup (styled with <see cref="PopupStyle"/>) holds the tools.
    /// </summary>
    [TemplateVisualState(Name = "Expanded", GroupName = "CollapsedStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "CollapsedStates")]
    public class RibbonGroup : ItemsControl
    {
        /// <summary>
        /// The icon size of a tool that the size definitions make large.
        /// </summary>
        internal const double LargeIconSize = 32;

        /// <summary>
        /// The icon size of a tool that the size definitions make small.
        /// </summary>
        internal const double SmallIconSize = 16;

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyPropertyEx.Register<RibbonGroup, object>(nameof(Header), null);

        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty = DependencyPropertyEx.Register<RibbonGroup, Style>(nameof(PopupStyle), null);

        /// <summary>
        /// Identifies the <see cref="IsCollapsed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty = DependencyPropertyEx.Register<RibbonGroup, bool>(nameof(IsCollapsed), false, (c, o, n) => c.GoToCollapsedState(true));

        static RibbonGroup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroup), new FrameworkPropertyMetadata(typeof(RibbonGroup)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGroup"/> class.
        /// </summary>
        public RibbonGroup()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(RibbonGroup), this);
            GroupSizeDefinitions.DefinitionsChanged += (s, e) => ApplyToolSizes();
        }

        /// <summary>
        /// Gets or sets the group's caption.
        /// </summary>
        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Gets or sets the style of the popup that shows the tools of a collapsed group.
        /// </summary>
        public Style PopupStyle
        {
            get => (Style)GetValue(PopupStyleProperty);
            set => SetValue(PopupStyleProperty, value);
        }

        /// <summary>
        /// Gets whether the group shows as one drop-down (its width constraint is Collapsed).
        /// </summary>
        public bool IsCollapsed
        {
            get => (bool)GetValue(IsCollapsedProperty);
            private set => SetValue(IsCollapsedProperty, value);
        }

        /// <summary>
        /// Gets the sizes of the group's tools, from the widest definition to the narrowest.
        /// </summary>
        public RibbonGroupSizeDefinitionCollection GroupSizeDefinitions { get; } = new RibbonGroupSizeDefinitionCollection();

        /// <summary>
        /// Gets the width constraint the tab's panel gave the group last.
        /// </summary>
        internal RibbonGroupWidthConstraint WidthConstraint { get; private set; } = RibbonGroupWidthConstraint.Full;

        /// <summary>
        /// Sets the width the group may take; the tools are sized again when it changes.
        /// </summary>
        internal void SetWidthConstraint(RibbonGroupWidthConstraint constraint)
        {
            if (WidthConstraint == constraint)
                return;
            WidthConstraint = constraint;
            IsCollapsed = constraint == RibbonGroupWidthConstraint.Collapsed;
            ApplyToolSizes();
            InvalidateMeasure();
        }

        /// <summary>
        /// The size definition the current width constraint takes: the first for Full, the last for Reduced and
        /// Collapsed; null when there is none.
        /// </summary>
        internal RibbonGroupSizeDefinition CurrentSizeDefinition
        {
            get
            {
                if (GroupSizeDefinitions.Count == 0)
                    return null;
                return WidthConstraint == RibbonGroupWidthConstraint.Full ? GroupSizeDefinitions[0] : GroupSizeDefinitions[GroupSizeDefinitions.Count - 1];
            }
        }

        /// <summary>
        /// Gives each tool the size and label visibility that the current definition names for its position.
        /// </summary>
        private void ApplyToolSizes()
        {
            var definition = CurrentSizeDefinition;
            var tools = 0;
            foreach (var item in Items)
            {
                if (!(item is C1Tool tool))
                    continue;
                var size = definition != null && tools < definition.ToolSizes.Count ? definition.ToolSizes[tools] : null;
                tools++;
                var large = size != null ? size.Size == RibbonToolSize.Large : WidthConstraint == RibbonGroupWidthConstraint.Full;
                var labelVisible = size == null || size.IsLabelVisible;
                tool.Orientation = large ? Orientation.Vertical : Orientation.Horizontal;
                tool.IconSize = large ? LargeIconSize : SmallIconSize;
                tool.SetInheritedLabelVisibility(labelVisible ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        protected override bool IsItemItsOwnContainerOverride(object item) => item is C1Tool || item is C1ToolSeparator;

        protected override DependencyObject GetContainerForItemOverride() => new C1ContentControlTool { Padding = new Thickness(0) };

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ApplyToolSizes();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            GoToCollapsedState(false);
        }

        private void GoToCollapsedState(bool useTransitions)
        {
            VisualStateManagerEx.GoToState(this, IsCollapsed ? "Collapsed" : "Expanded", useTransitions);
        }
    }
}
