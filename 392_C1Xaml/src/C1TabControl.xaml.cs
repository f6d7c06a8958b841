using System;
using System.Windows;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media.Animation;
using Sizes = Windows.Foundation.Size;

namespace C1.Xaml
{
    public partial class C1TabControl
    {
        #region Template parts

        internal Action InternalMouseLeftButtonUp;
        internal bool _isLoaded;

        internal C1TabPanel _elementTabPanel;
        internal const string TabPanelElementName = "TabPanel";

        internal Button _elementCloseButton;
        internal const string CloseButtonElementName = "CloseButton";

        internal ContentPresenter _elementSelectedItemContent;
        internal const string SelectedItemContentElementName = "SelectedItemContent";

        internal ButtonBase _elementPreviousButton;
        internal const string PreviousButtonElementName = "PreviousButton";

        internal ButtonBase _elementNextButton;
        internal const string NextButtonElementName = "NextButton";

        internal C1Menu _elementMenu;
        internal const string MenuElementName = "Menu";

        internal C1DropDownButton _elementTabStripDropDown;
        internal const string TabStripDropDownElementName = "TabStripDropDown";

        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TabControl"/> class.
        /// </summary>
        public C1TabControl()
        {           
            Ranking = new Ranking();
            IndexToRecapture = -1;
            _desiredIndex = -1;
            SelectedRank = -1;
            InternalMouseLeftButtonUp = delegate { };
            DefaultStyleKey = typeof(C1TabControl);
            // When the control is disabled, the hover state is cleared so that it does not come
            // back after the control is enabled again.
            IsEnabledChanged += delegate(object s, DependencyPropertyChangedEventArgs a)
            {
                if (!IsEnabled)
                    IsMouseOver = false;
                ChangeVisualStateCommon(true);
            };            
            SetCustomDefaultValues();
        }
        #endregion

        #region Control overrides

        /// <summary>
        /// Parts are fetched and wired one by one, and errors for required parts build up in one
        /// string. On any error _isLoaded is reset and, outside design mode, an exception is
        /// thrown; with no Template at all it returns quietly. Only a complete template gets visual
        /// states and the item setup.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            OnBeforeApplyTemplate();

            var errors = string.Empty;

            base.OnApplyTemplate();
            // Set before the parts are wired because the initializers can call UpdateCloseButtons,
            // which runs only once _isLoaded is true.
            _isLoaded = true;
            // Get TabPanel

            _elementTabPanel = GetTemplateChild<C1TabPanel>(TabPanelElementName, true, ref errors);
            if (_elementTabPanel != null)
                InitializeTabPanelPart();

            // Get CloseButton
            _elementCloseButton = GetTemplateChild<Button>(CloseButtonElementName, true, ref errors);
            if (_elementCloseButton != null)
                InitializeCloseButtonPart();

            // Get SelectedItemContent
            _elementSelectedItemContent = GetTemplateChild<ContentPresenter>(SelectedItemContentElementName, true, ref errors);
            if (_elementSelectedItemContent != null)
                InitializeSelectedItemContentPart();

            // Get PreviousButton
            _elementPreviousButton = GetTemplateChild<ButtonBase>(PreviousButtonElementName, true, ref errors);
            if (_elementPreviousButton != null)
                InitializePreviousButtonPart();
       
            // Get NextButton
            _elementNextButton = GetTemplateChild<ButtonBase>(NextButtonElementName, true, ref errors);
            if (_elementNextButton != null)
                InitializeNextButtonPart();

            // Get Menu
            _elementMenu = GetTemplateChild<C1Menu>(MenuElementName, false, ref errors);
            if (_elementMenu != null)
                InitializeMenuPart();
            // Get TabStripDropDown           
            _elementTabStripDropDown = GetTemplateChild<C1DropDownButton>(TabStripDropDownElementName, false, ref errors);
            if (_elementTabStripDropDown != null)
                InitializeTabStripDropDownPart();

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1TabControl.\nDetails: {0}", errors));
                }
            }
            else
            {
                ChangeVisualStateShape(false);
                ChangeVisualStateCommon(false);
                OnAfterApplyTemplate();
            }           
        }

        /// <summary>
        /// Returns ElementChild with childName from template.
        /// </summary>
        /// <remarks>
        /// Returns null if control is not template, element does not exist in template or element has invalid type. 
        /// </remarks>
        /// <typeparam name="T">Type of ElementChild.</typeparam>
        /// <param name="childName">Name of ElementChild.</param>
        /// <param name="required">Determines whether this element is required to be in template.</param>
        /// <param name="errors">String to which appended errors occurring while obtaining ElementChild.</param>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Missing or wrongly typed parts add a message to errors and give null.
            var child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Returns ElementChild with childName from template resources.
        /// </summary>
        /// <remarks>
        /// Returns null if control is not template, element does not exist in template or element has invalid type. 
        /// </remarks>
        /// <typeparam name="T">Type of ElementChild.</typeparam>
        /// <param name="resourceName">Element key.</param>
        /// <param name="required">Determines whether this element is required to be in template.</param>
        /// <param name="errors">String to which appended errors occurring while obtaining ElementChild.</param>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName,
            bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
