using System;
using System.Globalization;
using System.ComponentModel;
using System.Security;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
#endif

namespace C1.Xaml
{
    /// <summary>
    /// Represents a C1Separator.
    /// </summary>
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplatePart(Name = VerticalTemplateElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = HorizontalTemplateElementName, Type = typeof(FrameworkElement))]
    public class C1Separator : Control
    {
        internal FrameworkElement _elementVerticalTemplate;
        internal const string VerticalTemplateElementName = "VerticalTemplate";
        internal FrameworkElement _elementHorizontalTemplate;
        internal const string HorizontalTemplateElementName = "HorizontalTemplate";

        /// <summary>
        /// Identifies the <see cref="C1Separator.FirstLevelTemplate"/> dependency property.
        /// </summary>
        [Obsolete("Use C1Menu.SeparatorStyle instead.")]
        public static readonly DependencyProperty FirstLevelTemplateProperty =
            DependencyProperty.Register("FirstLevelTemplate", typeof(ControlTemplate),
                typeof(C1Separator), null);

        /// <summary>
        /// Identifies the <see cref="C1Separator.Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation),
                typeof(C1Separator), new PropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// Identifies the <see cref="C1Separator.IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver", typeof(bool),
                typeof(C1Separator), new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

        private bool _throwIsMouseOverChanged;

        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool),
                typeof(C1Separator), new PropertyMetadata(false, OnForceMouseOverPropertyChanged));


        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                {
                    C1.Xaml.VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                }
                else
                {
                    C1.Xaml.VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                C1.Xaml.VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        static C1Separator()
        {
        }

        private void SetCustomDefaultValues()
        {
            // default values 
            IsTabStop = false;
        }

        private void InitializeHorizontalTemplatePart()
        {
            // binding
            _elementHorizontalTemplate.SetBinding(FrameworkElement.VisibilityProperty, new Binding().From(this, (C1Separator x) => x.Orientation));
        }

        private void InitializeVerticalTemplatePart()
        {
            // binding
            _elementVerticalTemplate.SetBinding(FrameworkElement.VisibilityProperty, new Binding().From(this, (C1Separator x) => x.Orientation));
        }

        /// <summary>
        /// Gets or sets the control template that is used when this C1Separator is nested 
        /// inside a C1MainMenu.
        /// </summary>
        /// <value>
        /// The default is null.
        /// </value>
        [Obsolete("Use C1Menu.SeparatorStyle instead.")]
        public ControlTemplate FirstLevelTemplate
        {
            get { return (ControlTemplate)GetValue(FirstLevelTemplateProperty); }
            set { SetValue(FirstLevelTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation of this C1Separator.
        /// </summary>
        /// <value>
        /// The default is Horizontal.
        /// </value>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets the mouse over state for a C1Separator instance.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="C1.Xaml.C1Separator.IsMouseOver"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1Separator = d as C1Separator;
            if (c1Separator.IsMouseOverChanged != null && c1Separator._throwIsMouseOverChanged)
            {
                c1Separator.IsMouseOverChanged(c1Separator, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            }
            c1Separator.ChangeVisualStateCommon(true);
        }

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1Separator).ChangeVisualStateCommon(true);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="C1Separator"/> class.
        /// </summary>
        public C1Separator()
        {
            this._throwIsMouseOverChanged = true;
            DefaultStyleKey = typeof(C1Separator);

            this.IsEnabledChanged += (s, a) =>
            {
                if (!IsEnabled) { IsMouseOver = false; }
                ChangeVisualStateCommon(true);
            };
            SetCustomDefaultValues();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code 
        /// or internal processes (such as a rebuilding layout pass) call ApplyTemplate. 
        /// In simplest terms, this means the method is called just before a UI element 
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">A named C1 template part was not found.</exception>
        /// <exception cref="System.InvalidOperationException">the template part was of the correct type.</exception>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            // cache visual elements
            _elementVerticalTemplate = GetTemplateChild<FrameworkElement>(VerticalTemplateElementName, false, ref errors);
            if (_elementVerticalTemplate != null)
            {
                InitializeVerticalTemplatePart();
            }

            _elementHorizontalTemplate = GetTemplateChild<FrameworkElement>(HorizontalTemplateElementName, false, ref errors);
            if (_elementHorizontalTemplate != null)
            {
                InitializeHorizontalTemplatePart();
            }

            // report errors
            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null) return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Separator.\nDetails: {0}", errors));
            }
            else
            {
                ChangeVisualStateCommon(false);
            }
        }

        /// <summary>
        /// Returns a child of this element.
        /// </summary>
        /// <typeparam name="T">Type of the template's child.</typeparam>
        /// <param name="childName">The template child's name.</param>
        /// <param name="required">True if the child is required.</param>
        /// <param name="errors">The string containing invocation errors.</param>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            var obj = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T),
                "template part", childName, obj, required, ref errors);
            return obj as T;
        }

        /// <summary>
        /// Gets a resource from a FrameworkElement.
        /// </summary>
        /// <typeparam name="T">Type of the resource.</typeparam>
        /// <param name="root">The framework element.</param>
        /// <param name="resourceName">The resource name.</param>
        /// <param name="required">True if the resource is required.</param>
        /// <param name="errors">The string containing invocation errors.</param>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object obj = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T),
                "resource", resourceName, obj, required, ref errors);
            return obj as T;
        }

        /// <summary>
        /// Gets a <see cref="Storyboard"/> from a FrameworkElement.
        /// </summary>
        /// <param name="root">The framework element.</param>
        /// <param name="resourceName">The resource name.</param>
        /// <param name="required">True if the resource is required.</param>
        /// <param name="errors">The string containing invocation errors.</param>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

    }
}
