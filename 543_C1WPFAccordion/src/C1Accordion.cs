using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.Accordion
{
    /// <summary>
    /// The <see cref="C1Accordion"/> element acts as a container for a set of <see cref="C1Expander"/> objects.
    /// </summary>
    [C1Control]
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1Expander))]
    public partial class C1Accordion : C1HeaderedItemsControl
    {
        #region contructors

        static C1Accordion()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Accordion),
                new FrameworkPropertyMetadata(typeof(C1Accordion)));
        }

        #endregion

        #region const & static

        /// <summary>
        /// indicates whether to adjust accordion item size to fillup the available space while auto sizing accordion item size.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyPropertyEx.Register<C1Accordion, bool>("Fill", false, null, (c, o, n) => { });

        /// <summary>
        /// expand direction for panel of header or content.
        /// </summary>
        public static readonly DependencyProperty ExpandDirectionProperty =
            DependencyPropertyEx.Register<C1Accordion, ExpandDirection>("ExpandDirection", ExpandDirection.Down, null, (c, o, n) => c.OnExpandDirectionChanged());

        /// <summary>
        /// Identifies the C1Expander ExpandMode dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandModeProperty =
            DependencyPropertyEx.Register<C1Accordion, ExpandMode>("ExpandMode", ExpandMode.One, null, (c, o, n) => c.OnExpandModeChanged());

        /// <summary>
        /// Identifies the C1Expander ExpandIconStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconStyleProperty =
            DependencyPropertyEx.Register<C1Accordion, Style>("ExpandIconStyle", null, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the C1Expander ExpandIconTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandIconTemplateProperty =
            DependencyPropertyEx.Register<C1Accordion, C1IconTemplate>("ExpandIconTemplate", C1IconTemplate.ChevronDown, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="C1Expander.ExpandIconAlignment"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ExpandIconAlignmentProperty =
            DependencyPropertyEx.Register<C1Accordion, ExpanderIconAlignment>("ExpandIconAlignment", ExpanderIconAlignment.Right, null, (c, o, n) => { });

        /// <summary>
        /// Identifies the <see cref="HeaderStyle" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderStyleProperty =
            DependencyPropertyEx.Register<C1Accordion, Style>("HeaderStyle", null, null, (c, o, n) => { });

        #endregion 

        #region public 

        /// <summary>
        /// Indicates whether to adjust accordion item size to fillup the available space.
        /// </summary>
        public bool Fill
        {
            get { return (bool)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the direction for expanding the items in the accordion.
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
            set { SetValue(ExpandDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether this control allows only one item of accordion or multi items
        /// </summary>
        public ExpandMode ExpandMode
        {
            get { return (ExpandMode)GetValue(ExpandModeProperty); }
            set { SetValue(ExpandModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Stle for C1Expander icon.
        /// </summary>
        public Style ExpandIconStyle
        {
            get { return (Style)GetValue(ExpandIconStyleProperty); }
            set { SetValue(ExpandIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon type of predefined icons list for expand icon
        /// </summary>
        public C1IconTemplate ExpandIconTemplate
        {
            get { return (C1IconTemplate)GetValue(ExpandIconTemplateProperty); }
            set { SetValue(ExpandIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alignment for ArrowIcon.
        /// </summary>
        public ExpanderIconAlignment ExpandIconAlignment
        {
            get { return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty); }
            set { SetValue(ExpandIconAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets the C1Expander which is in expanded state.
        /// </summary>
        public object ExpandedItem
        {
            get
            {
                // The index is looked up in the panel and then used against Items, which assumes
                // containers and items share the same order. If the container is not in the panel,
                // or the index is out of range, the result is null.
                if (_expanded == null || Panel == null)
                    return null;

                var ix = Panel.Children.IndexOf(_expanded);
                if (ix >= 0 && Items.Count > ix)
                {
                    return Items[ix];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the Style of the header.
        /// </summary>
        public Style HeaderStyle
        {
            get { return (Style)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        #endregion 


        #region private
        private C1Expander _expanded;
        private bool _updating;
        private AccordionPanel _panel;

        [C1DependencyProperty]
        private bool _fill;

        [C1DependencyProperty]
        private ExpandDirection _expandDirection;

        [C1DependencyProperty]
        private ExpandMode _expandMode;

        [C1DependencyProperty]
        private Style _expandIconStyle;

        [C1DependencyProperty]
        private Style _headerStyle;

        #endregion

        #region event

        /// <summary>
        /// event to notify expanded or collapsed a item of the accordion.
        /// </summary>
        public event EventHandler IsItemExpandedChanged;

        #endregion

        #region protected override 

        /// <summary>
        /// Determines whether the item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>
        /// true if the item is (or is eligible to be) its own container; otherwise, false.
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already C1Expander instances are used as they are, so they receive
            // the same bindings and handlers in PrepareContainerForItemOverride.
            return item is C1Expander;
        }


        /// <summary>
        ///  Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>
        /// The element that is used to display the given item.
        /// </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1Expander();
        }

        /// <summary>
        ///  Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">Element used to display the specified item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var expander = element as C1Expander;

            var ap = this.Panel;

            // Bindings are set after the base call so that they replace any values the base
            // preparation assigns.
            base.PrepareContainerForItemOverride(element, item);
            
            // The direction is copied rather than bound; OnExpandDirectionChanged pushes later
            // changes to existing children.
            expander.ExpandDirection = ExpandDirection;
            expander.IsExpandedChanging += OnIsItemExpandedChanging;
            expander.IsExpandedChanged += OnIsItemExpandedChanged;
            expander.SetBinding(Control.BackgroundProperty, this, "Background");
            expander.SetBinding(C1Expander.ExpandIconStyleProperty, this, "ExpandIconStyle");
            expander.SetBinding(C1Expander.ExpandIconTemplateProperty, this, "ExpandIconTemplate");
            expander.SetBinding(C1Expander.ExpandIconAlignmentProperty, this, "ExpandIconAlignment");
            expander.SetBinding(C1Expander.StyleProperty, this, "ItemContainerStyle");
            expander.SetBinding(C1Expander.HeaderStyleProperty, this, "HeaderStyle");

            // The first container prepared while nothing is tracked is opened, so a freshly filled
            // accordion starts with one open section. This happens in every ExpandMode, including
            // Any, where _expanded stays null only until the first change.
            if (_expanded == null)
            {
                expander.IsExpanded = true;
            }

            // This runs the mode rules for the new container: in One or Collapsible mode, an item
            // that arrives already expanded closes the previously open one.
            OnItemIsExpandedChanged(expander);
        }

        /// <summary>
        /// The handlers are detached first so that the removed container no longer drives the
        /// exclusivity logic.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            (element as C1Expander).IsExpandedChanging -= OnIsItemExpandedChanging;
            (element as C1Expander).IsExpandedChanged -= OnIsItemExpandedChanged;
            base.ClearContainerForItemOverride(element, item);

            // activate next one at last
            if (Panel != null)
            {
                C1Expander nextOne = null;
                foreach (var child in Panel.Children)
                {
                    var current = child as C1Expander;
                    if (current != null && element != current)
                    {
                        if (current.IsExpanded)
                        {
                            nextOne = null;
                            break;
                        }
                        if (nextOne == null) nextOne = current;
                    }
                }
                if (nextOne != null)
                {
                    nextOne.IsExpanded = true;
                }
            }
        }

        #endregion 

        #region active theme

        internal ThemeEx Theme { get; set; }

        #endregion

    }

    #region AccordionPanel

    public partial class C1Accordion
    {
        public AccordionPanel Panel
        {
            get
            {
                // The items host exists only after the template is applied, so the panel is
                // resolved lazily and cached. Its bindings are set up once, on the first
                // successful lookup.
                if (_panel == null)
                {
                    _panel = this.GetItemsHost(true) as AccordionPanel;
                    if (_panel != null)
                    {
                        InitializePanel();
                    }
                }
                return _panel;
            }
        }

        private void InitializePanel()
        {
            // Fill and ExpandDirection reach the panel through bindings, which is why the
            // accordion's own Fill change callback does nothing.
            Panel.SetBinding(AccordionPanel.FillProperty, this, "Fill", BindingMode.Default, null, true);
            Panel.SetBinding(AccordionPanel.ExpandDirectionProperty, this, "ExpandDirection", BindingMode.Default, null, true);
        }
    }
    #endregion

    public partial class C1Accordion
    {
        private void OnIsItemExpandedChanging(object sender, PropertyChangingEventArgs<bool> e)
        {
        }

        private void OnIsItemExpandedChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            OnItemIsExpandedChanged(sender as C1Expander);

            // occur IsItemExpanded event
            if (IsItemExpandedChanged != null)
            {
                IsItemExpandedChanged(sender, e);
            }
        }

        /// <summary>
        /// _updating stops re-entry. Setting IsExpanded on other items raises IsExpandedChanged
        /// again, and without the guard that would recurse into this method.
        /// </summary>
        internal void OnItemIsExpandedChanged(C1Expander sender)
        {
            if (_updating) return;
            _updating = true;
            // In One and Collapsible mode, opening an item closes the previously open one. Only
            // One forbids closing the open item, and it reverses that by setting it back to true.
            // Collapsible allows all items to be closed.
            if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
            {
                if (sender.IsExpanded)
                {
                    // Inactive previous actived one.
                    if (_expanded != null && _expanded != sender)
                    {
                        _expanded.IsExpanded = false;
                    }
                    _expanded = sender;
                }
                else if (sender == _expanded && ExpandMode == ExpandMode.One)
                {
                    _expanded.IsExpanded = true;
                }
                else if (sender == _expanded)
                {
                    // Collapsible: the open item was closed, so no item is open.
                    _expanded = null;
                }
            }
            else
            {
                // In Any mode, _expanded only records the item that changed most recently, whether
                // it was expanded or collapsed.
                _expanded = sender;
            }
            _updating = false;
        }

        private void OnExpandDirectionChanged()
        {
            if (Panel != null)
            {
                // The cast assumes every panel child is a C1Expander; any other child would throw
                // a null reference here.
                foreach (var expander in Panel.Children)
                {
                    (expander as C1Expander).ExpandDirection = ExpandDirection;
                }
            }
        }

        /// <summary>
        /// Switching to One keeps the open item if there is one; otherwise it picks the first
        /// expanded container, or the first container when none is expanded.
        /// Collapsible keeps the current _expanded.
        /// </summary>
        private void OnExpandModeChanged()
        {
            if (ExpandMode == ExpandMode.Any)
            {
                _expanded = null;
            }
            else if (ExpandMode == ExpandMode.One && (_expanded == null || !_expanded.IsExpanded))
            {
                var children = Panel != null ? Panel.Children.OfType<C1Expander>() : Items.OfType<C1Expander>();
                _expanded = children.FirstOrDefault(c => c.IsExpanded) ?? children.FirstOrDefault();
            }
            UpdateAccordionItemsIsExpanded();
        }

        /// <summary>
        /// This enforces the single-open rule after a mode change by opening only _expanded and
        /// closing every other child. It does not run in Any mode, so existing states are left as
        /// they are.
        /// </summary>
        private void UpdateAccordionItemsIsExpanded()
        {
            if (ExpandMode == ExpandMode.One || ExpandMode == ExpandMode.Collapsible)
            {
                if (Panel != null)
                {
                    foreach (C1Expander child in Panel.Children)
                    {
                        child.IsExpanded = (child == _expanded);
                    }
                }
            }
        }


    }

    #region Presenter

    public partial class C1Accordion
    {
        #region metadata

        [C1DependencyProperty]
        private C1IconTemplate _expandIconTemplate = C1IconTemplate.ChevronDown;


        [C1DependencyProperty]
        private ExpanderIconAlignment _expandIconAlignment = ExpanderIconAlignment.Right;
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Accordion" /> class.
        /// </summary>
        public C1Accordion()
        {
            Theme = ThemeEx.ApplicationTheme;
            LicenseHelper.Validate(typeof(C1Accordion), this);
            InitializeModel();
        }

        private bool _isTemplateApplied;

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.FrameworkElement.ApplyTemplate" />
        /// </summary>
        public override void OnApplyTemplate()
        {
            // When the template is reapplied, the cached panel reference is dropped so that Panel
            // looks up the new items host and sets up its bindings again.
            if (_isTemplateApplied)
                FinalizeUI();

            base.OnApplyTemplate();

            _isTemplateApplied = true;

            InitializeUI();
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {

        }

        private void FinalizeUI()
        {
            if (_panel != null)
            {
                _panel = null;
            }
        }

        #endregion
    }

    #endregion
}
