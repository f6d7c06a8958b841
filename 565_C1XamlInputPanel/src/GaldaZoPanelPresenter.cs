using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Collections;

namespace C1.Xaml.InputPanel
{
    /// <summary>
    /// Represents the control that generates input control element for a specified object.
    /// This presenter is used in <see cref="GaldaZoPanel"/> to generate FrameworkElements associated with <see cref="GaldaZoBase"/>.
    /// </summary>
    [TemplatePart(Name = ItemsElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ContentElementName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "Auto", GroupName = "GenerateStatesStates")]
    [TemplateVisualState(Name = "Customized", GroupName = "GenerateStatesStates")]
    public class GaldaZoPanelPresenter : Control
    {
        internal bool _isLoaded;

        internal FrameworkElement _elementItems;
        internal const string ItemsElementName = "Items";

        internal ContentPresenter _elementContent;
        internal const string ContentElementName = "Content";
        
        /// <summary>
        /// Identifies <see cref="InputControls"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty InputControlsProperty =
           DependencyProperty.Register(
               "InputControls",
               typeof(ObservableCollection<GaldaZoBase>),
               typeof(GaldaZoPanelPresenter),
               null);

        /// <summary>
        /// Identifies <see cref="AutoGenerate"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateProperty =
            DependencyProperty.Register(
                "AutoGenerate",
                typeof(bool),
                typeof(GaldaZoPanelPresenter),
                new PropertyMetadata(false, (d, e) => (d as GaldaZoPanelPresenter).OnAutoGenerateChanged((bool)e.OldValue)));

        /// <summary>
        /// Identifies <see cref="CurrentItem"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(
                "CurrentItem",
                typeof(object),
                typeof(GaldaZoPanelPresenter),
                new PropertyMetadata(null, (d, e) => (d as GaldaZoPanelPresenter).OnCurrentItemChanged(e.OldValue)));

        /// <summary>
        /// Identifies <see cref="ItemsTemplate"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ItemsTemplateProperty =
            DependencyProperty.Register(
                "ItemsTemplate",
                typeof(DataTemplate),
                typeof(GaldaZoPanelPresenter),
                new PropertyMetadata(null, (d, e) => (d as GaldaZoPanelPresenter).OnItemsTemplateChanged((DataTemplate)e.OldValue)));

        /// <summary>
        /// Identifies <see cref="ItemsPanelTemplate"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ItemsPanelTemplateProperty =
            DependencyProperty.Register(
                "ItemsPanelTemplate",
                typeof(ItemsPanelTemplate),
                typeof(GaldaZoPanelPresenter),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies <see cref="GenerateState"/> DependencyProperty.
        /// </summary>
        internal static readonly DependencyProperty GenerateStateProperty =
            DependencyProperty.Register(
                "GenerateState",
                typeof(GenerateState),
                typeof(GaldaZoPanelPresenter),
                new PropertyMetadata(GenerateState.Auto, (d, e) => (d as GaldaZoPanelPresenter).ChangeVisualStateGenerateStates(true)));

        /// <summary>
        /// Identifies <see cref="IsReadOnly"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(GaldaZoPanelPresenter),
                new PropertyMetadata(false, (d, e) => (d as GaldaZoPanelPresenter).OnIsReadOnlyChanged(e.OldValue)));

        /// <summary>
        /// Identifies <see cref="LabelForeground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register(
                "LabelForeground",
                typeof(Brush),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Identifies <see cref="CornerRadius"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Identifies <see cref="MouseOverBrush"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
                "MouseOverBrush",
                typeof(Brush),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Identifies <see cref="PressedBrush"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register(
                "PressedBrush",
                typeof(Brush),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Identifies <see cref="FocusBrush"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register(
                "FocusBrush",
                typeof(Brush),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Identifies <see cref="ButtonBackground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register(
                "ButtonBackground",
                typeof(Brush),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Identifies <see cref="ButtonForeground"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyProperty.Register(
                "ButtonForeground",
                typeof(Brush),
                typeof(GaldaZoPanelPresenter),
                null);

        /// <summary>
        /// Runs once the content part exists, so the customized branch of UpdateGenerateState can
        /// reach _elementContent.
        /// </summary>
        private void InitializeContentPart()
        {
            UpdateGenerateState();
        }

        private void OnAfterApplyTemplate()
        {
            SetBindings();
        }

        private void SetBindings()
        {
            // The content presenter follows CurrentItem, so in customized mode ItemsTemplate is
            // applied to the live item.
            _elementContent.SetBinding(ContentPresenter.ContentProperty, Extensions.From(new Binding(), this, x => x.CurrentItem, null));
        }

        private void OnAutoGenerateChanged(bool oldValue)
        {
            UpdateGenerateState();
        }

        private void OnCurrentItemChanged(object oldValue)
        {
            UpdateGenerateState();
        }

        private void OnIsReadOnlyChanged(object oldValue)
        {
            UpdateGenerateState();
        }

        private void OnItemsTemplateChanged(object oldValue)
        {
            UpdateGenerateState();
        }

        /// <summary>
        /// Changes to the current state of the <see cref="GaldaZoPanelPresenter" /> control.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether to use state transitions.
        /// </param>
        protected void ChangeVisualStateGenerateStates(bool useTransitions)
        {
            // Any state other than Auto maps to the "Customized" visual state.
            switch (GenerateState)
            {
                case GenerateState.Auto:
                    VisualStateHelper.GoToState(this, "Auto", useTransitions);
                    break;

                default:
                    VisualStateHelper.GoToState(this, "Customized", useTransitions);
                    break;
            }
        }

        /// <summary>
        /// Picks between generating editors from the item's properties and leaving layout to
        /// ItemsTemplate, then applies read-only mode to whichever set is shown.
        /// </summary>
        internal void UpdateGenerateState()
        {
            if (AutoGenerate)
            {
                GenerateState = C1.Xaml.InputPanel.GenerateState.Auto;
                GenerateInputControls();
            }
            else
            {
                GenerateState = C1.Xaml.InputPanel.GenerateState.Customized;
                // Before the template is applied there is no content part; customized mode then
                // does nothing until OnApplyTemplate calls back in.
                if (_elementContent != null)
                {
                    // A null item clears the template so no empty template instance is shown.
                    _elementContent.ContentTemplate = CurrentItem == null ? null : ItemsTemplate;
                    CustomInputControls();
                }
            }
        }

        /// <summary>
        /// Rebuilds InputControls from CurrentItem; the collection is reused rather than replaced
        /// so bindings to it stay valid.
        /// </summary>
        private void GenerateInputControls()
        {
            if (CurrentItem == null)
            {
                // With no item the list is emptied, or left null if it was never created.
                InputControls?.Clear();
                return;
            }

            if (InputControls == null)
            {
                InputControls = new ObservableCollection<GaldaZoBase>();
            }

            InputControls.Clear();
            
            foreach (var inputControl in AutoGenerateControls(CurrentItem))
            {
                // Only sets read-only on; since editors are regenerated on each change, turning
                // IsReadOnly off yields new editors that were never set.
                if (IsReadOnly)
                {
                    inputControl.IsInternalReadOnly = true;
                }

                // Colour and corner settings are bound, not copied, so later changes on the
                // presenter reach editors already generated.
                inputControl.SetBinding(GaldaZoBase.LabelForegroundProperty, Extensions.From(new Binding(), this, x => x.LabelForeground, null));
                inputControl.SetBinding(GaldaZoBase.MouseOverBrushProperty, Extensions.From(new Binding(), this, x => x.MouseOverBrush, null));
                inputControl.SetBinding(GaldaZoBase.PressedBrushProperty, Extensions.From(new Binding(), this, x => x.PressedBrush, null));
                inputControl.SetBinding(GaldaZoBase.FocusBrushProperty, Extensions.From(new Binding(), this, x => x.FocusBrush, null));
                inputControl.SetBinding(GaldaZoBase.ButtonBackgroundProperty, Extensions.From(new Binding(), this, x => x.ButtonBackground, null));
                inputControl.SetBinding(GaldaZoBase.ButtonForegroundProperty, Extensions.From(new Binding(), this, x => x.ButtonForeground, null));
                inputControl.SetBinding(GaldaZoBase.CornerRadiusProperty, Extensions.From(new Binding(), this, x => x.CornerRadius, null));

                InputControls.Add(inputControl);
            }
        }

        /// <summary>
        /// In customized mode the editors come from the template, so read-only mode is pushed onto
        /// every GaldaZoBase found among the content's descendants.
        /// </summary>
        private void CustomInputControls()
        {
            if (CurrentItem == null)
            {
                return;
            }

            // Both flags true are passed here; their meaning lies in
            // FrameworkElementEx.GetChildren.
            foreach (var content in FrameworkElementEx.GetChildren(_elementContent, true, true))
            {
                if (content is GaldaZoBase childControl)
                {
                    childControl.IsInternalReadOnly = IsReadOnly;
                }
            }
        }

        /// <summary>
        /// Occurs before an input control is generated for a property of the <see cref="CurrentItem"/>.
        /// </summary>
        public event EventHandler<GeneratingInputEventArgs> GeneratingInput;

        internal virtual void OnGeneratingInput(GeneratingInputEventArgs e)
        {
            GeneratingInput?.Invoke(this, e);
        }

        /// <summary>
        /// Builds one editor per property whose auto-generate flag is not false. The host may
        /// cancel a property, supply a GaldaZoBase, or supply any other element, which is wrapped
        /// in a new GaldaZoBase.
        /// </summary>
        internal IList<GaldaZoBase> AutoGenerateControls(object currentItem)
        {
            var generatedControls = new List<GaldaZoBase>();
            var itemsProperties = PropertyHelper.GetItemProperties(currentItem);
            // Starts at -1 so the first property gets index 0; it counts skipped and cancelled
            // properties too, so with properties A, B (excluded), C the orders are 0 and 2.
            int order = -1;
            foreach (var itemProperty in itemsProperties)
            {
                order++;
                // Compared with false so that a null result still generates the field.
                if (PropertyHelper.GetAutoGenerateField(itemProperty) == false)
                {
                    continue;
                }

                var args = new GeneratingInputEventArgs
                {
                    Cancel = false,
                    PropertyName = itemProperty.Name,
                    PropertyType = itemProperty.PropertyType,
                    Editor = null
                };

                // The host sees every non-excluded property before any default editor is made, so
                // it can substitute or cancel it.
                OnGeneratingInput(args);

                if (args.Cancel)
                {
                    continue;
                }

                GaldaZoBase control = null;

                if (args.Editor is GaldaZoBase)
                {
                    control = args.Editor as GaldaZoBase;
                }
                else if (args.Editor != null)
                {
                    control = new GaldaZoBase()
                    {
                        Content = args.Editor
                    };
                }

                if (control == null)
                {
                    // Also used when the host left Editor null without cancelling.
                    control = InputControlGenerator.GetControlForPropertyInfo(itemProperty);
                }

                // Runs on host-supplied editors as well, so they get the same per-property setup
                // as generated ones.
                InputControlGenerator.InitializeInputControl(control, itemProperty);

                // A negative Order falls back to the property's index; a non-negative one is kept,
                // so explicit orders can interleave with or precede the defaults.
                if (control.Order < 0)
                {
                    control.Order = order;
                }

                // Each editor binds against the item, not the presenter's own DataContext.
                control.DataContext = currentItem;
                generatedControls.Add(control);
            }

            // OrderBy is stable, so editors with equal Order keep property order.
            return generatedControls.OrderBy(x => x.Order).ToList();
        }
        /// <summary>
        /// Gets or sets the sequence of <see cref="GaldaZoBase"/> items that represent generated input controls.
        /// </summary>
        public ObservableCollection<GaldaZoBase> InputControls
        {
            get
            {
                return (ObservableCollection<GaldaZoBase>)this.GetValue(InputControlsProperty);
            }
            set
            {
                this.SetValue(InputControlsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to automatically generate the input controls based on the properties of the input item.
        /// </summary>
        public bool AutoGenerate
        {
            get
            {
                return (bool)this.GetValue(AutoGenerateProperty);
            }
            set
            {
                this.SetValue(AutoGenerateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the item object to generate.
        /// </summary>
        public object CurrentItem
        {
            get
            {
                return this.GetValue(CurrentItemProperty);
            }
            set
            {
                this.SetValue(CurrentItemProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate" /> used to display each input control on the <see cref="GaldaZoPanelPresenter" />.
        /// </summary>
        public DataTemplate ItemsTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(ItemsTemplateProperty);
            }
            set
            {
                this.SetValue(ItemsTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the panel that is used to hold the generated <see cref="GaldaZoPanelPresenter" /> items.
        /// </summary>
        /// <value>The panel that is used to hold the generated <see cref="GaldaZoPanelPresenter" /> items.</value>
        public ItemsPanelTemplate ItemsPanelTemplate
        {
            get
            {
                return (ItemsPanelTemplate)this.GetValue(ItemsPanelTemplateProperty);
            }
            set
            {
                this.SetValue(ItemsPanelTemplateProperty, value);
            }
        }

        internal GenerateState GenerateState
        {
            get
            {
                return (GenerateState)this.GetValue(GenerateStateProperty);
            }
            set
            {
                this.SetValue(GenerateStateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="GaldaZoBase.IsReadOnly"/> property of all generated input controls is True.
        /// <para/>
        /// This property takes into account the <see cref="CurrentItem"/> again if it is changed.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (bool)this.GetValue(IsReadOnlyProperty);
            }
            set
            {
                this.SetValue(IsReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> that is used to paint the <see cref="GaldaZoBase"/> label on an instance of this class.
        /// </summary>
        public Brush LabelForeground
        {
            get
            {
                return (Brush)this.GetValue(LabelForegroundProperty);
            }
            set
            {
                this.SetValue(LabelForegroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="CornerRadius" /> that is used to render the editor in generated instance of <see cref="GaldaZoBase"/>.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(CornerRadiusProperty);
            }
            set
            {
                this.SetValue(CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> that is used to paint the <see cref="GaldaZoBase"/> editor on mouse hover event on an instance of this class.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)this.GetValue(MouseOverBrushProperty);
            }
            set
            {
                this.SetValue(MouseOverBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> that is used to paint the <see cref="GaldaZoBase"/> editor on mouse pressed event on an instance of this class.
        /// </summary>
        public Brush PressedBrush
        {
            get
            {
                return (Brush)this.GetValue(PressedBrushProperty);
            }
            set
            {
                this.SetValue(PressedBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> that is used to paint the <see cref="GaldaZoBase"/> editor on focus event on an instance of this class.
        /// </summary>
        public Brush FocusBrush
        {
            get
            {
                return (Brush)this.GetValue(FocusBrushProperty);
            }
            set
            {
                this.SetValue(FocusBrushProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> that is used to paint the <see cref="GaldaZoBase"/> button on an instance of this class.
        /// </summary>
        public Brush ButtonBackground
        {
            get
            {
                return (Brush)this.GetValue(ButtonBackgroundProperty);
            }
            set
            {
                this.SetValue(ButtonBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush" /> that is used to paint the <see cref="GaldaZoBase"/> button glyph on an instance of this class.
        /// </summary>
        public Brush ButtonForeground
        {
            get
            {
                return (Brush)this.GetValue(ButtonForegroundProperty);
            }
            set
            {
                this.SetValue(ButtonForegroundProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoPanelPresenter" /> class.
        /// </summary>
        public GaldaZoPanelPresenter()
        {
            DefaultStyleKey = typeof(GaldaZoPanelPresenter);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see
        /// cref="M:Windows.UI.Xaml.Controls.Control.ApplyTemplate" />. This implementation looks up the template parts,
        /// updates the generated content and sets the initial visual state.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Set before the parts are looked up and reset if any required part is missing.
            _isLoaded = true;

            // Both parts are required; a missing one adds to errors instead of throwing at once,
            // so every missing part is reported together.
            _elementItems = GetTemplateChild<FrameworkElement>(ItemsElementName, true, ref errors);

            _elementContent = GetTemplateChild<ContentPresenter>(ContentElementName, true, ref errors);
            if (_elementContent != null)
            {
                InitializeContentPart();
            }
            
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template at all nothing is thrown; the control just stays unloaded.
                if (Template == null)
                {
                    return;
                }
                // In the designer a broken template is tolerated; at run time it throws with the
                // collected details.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to GaldaZoPanelPresenter.\nDetails: {0}", errors));
                }

            }
            else
            {
                // Visual state and the content binding are set only when every part was found.
                ChangeVisualStateGenerateStates(false);
                OnAfterApplyTemplate();
            }
        }

        #region Dependency properties helper methods

        /// <summary>
        /// Looks up a named template part, records an error if it is required and missing or of the
        /// wrong type, and returns it cast or null.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject childPart = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, childPart, required, ref errors);
            return childPart as T;
        }

        /// <summary>
        /// Same check for a resource in the root's Resources; a missing key gives null and an error
        /// if required.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required,
            ref string errors) where T : class
        {
            object resource = null;
            resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required,
            ref string errors)
        {
            Storyboard resource = null;
            resource = GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
            return resource;
        }
        #endregion //Dependency properties helper methods
    }
}
