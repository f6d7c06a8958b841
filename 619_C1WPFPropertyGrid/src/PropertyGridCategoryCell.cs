using C1.Util.Licensing;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.ComponentModel;
using C1.WPF.Core;
using C1.CodeGeneration;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a category cell in the C1PropertyGrid control.
    /// </summary>
	/// <summary>
	/// 表示C1PropertyGrid控件的类别单元格。
	/// </summary>
    [C1ControlAttribute]
	[TemplatePart(Name = "ExpandButton", Type = typeof(C1ToggleButton))]
	[C1TemplatePart(Name = "ExpandButton", Type = typeof(C1ToggleButton))]

    public class PropertyGridCategoryCell : C1View, IComponent, IDisposable
    {
        #region ** fields

        [C1DependencyProperty]
        private bool _isExpanded;
        [C1DependencyProperty]
        private string _title;

        private C1ToggleButton _elementExpandButton;

        /// <summary>
        /// Identifies the IsExpanded dependency property.
        /// </summary>
        /// <summary>
        /// 标识IsExpanded依赖项属性。
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyPropertyEx.Register<PropertyGridCategoryCell, bool>(nameof(IsExpanded), false,
                null, (c, o, n) => { } );

        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        /// <summary>
        /// 标识“标题”依赖属性。
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyPropertyEx.Register<PropertyGridCategoryCell, string>(nameof(Title), (string)null,
                null, (c, o, n) => { } );
        #endregion

        /// <summary>
        /// Occurs when the property
        /// <see cref="P:C1.WPF.PropertyGrid.PropertyGridCategoryCell.IsExpanded" /> was changed.
        /// </summary>
		/// <summary>
		/// 发生属性<see cref = "P：C1.WPF.PropertyGrid.PropertyGridCategoryCell.IsExpanded" />发生更改时。
		/// </summary>
        public event EventHandler IsExpandedChanged;

        /// <summary>
        /// The same handler serves both Checked and Unchecked, so it fires on every change of
        /// IsExpanded made through the button.
        /// </summary>
        private void OnCheckedCahnged(object sender, RoutedEventArgs e)
        {
            IsExpandedChanged?.Invoke(this, e);
        }

        #region ** ctor

        /// <summary>
        /// This makes the control pick up its default style keyed by its own type.
        /// </summary>
        static PropertyGridCategoryCell()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGridCategoryCell), new FrameworkPropertyMetadata(typeof(PropertyGridCategoryCell)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.WPF.PropertyGrid.PropertyGridCategoryCell" /> class.
        /// </summary>
		/// <summary>
		/// 初始化<see cref = "C1.WPF.PropertyGrid.PropertyGridCategoryCell" />类的新实例。
		/// </summary>
        public PropertyGridCategoryCell()
        {
            // The license check runs on every construction.
            LicenseHelper.Validate(typeof(PropertyGridCategoryCell), this);
        }

        #endregion ** ctor

        #region ** Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application
        /// code or internal processes (such as a rebuilding layout pass) call
        /// System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this
        /// means the method is called just before a UI element displays in
        /// an application. For more information, see Remarks.
        /// </summary>
		/// <summary>
		/// 在派生类中被重写时，将在应用程序代码或内部进程（例如重建布局过程）调用p:System.Windows.Controls.Control.ApplyTemplate（）时调用。
		/// 用最简单的话来说，这意味着在UI元素显示在应用程序中之前就调用了该方法。
		/// 有关更多信息，请参见“备注”。
		/// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

			// The flag is set before InitializeUI, so Dispose can tell that the template was
			// applied.
			this.IsUIInitialized = true;

            // The cast gives null when the template has no ExpandButton of type C1ToggleButton,
            // and InitializeUI then throws.
            _elementExpandButton = GetTemplateChild("ExpandButton") as C1ToggleButton;

            this.InitializeUI();
        }

        #endregion ** Overrides

		#region ** IDisposable
	    public bool IsDisposed { get; private set; }
	    public event EventHandler Disposed;
        /// <summary>
        /// Dispose does not remove the Checked and Unchecked handlers added in InitializeUI.
        /// </summary>
        public void Dispose()
		{
			if (this.IsUIInitialized)
			{
				this.IsUIInitialized = false;
			}
			
			base.Dispose();
			// Disposed is raised after the base cleanup, and a new EventArgs is passed each time.
			Disposed?.Invoke(this, new EventArgs());
		}

	    #endregion

		 
		private bool IsUIInitialized { get; set; }

        #region ** initialization

        private void InitializeUI()
        {
            // Two states only, so IsChecked is never null and always maps to the IsExpanded bool.
            _elementExpandButton.IsThreeState = false;
            // IsChecked is bound to IsExpanded, so toggling the button sets IsExpanded and setting
            // IsExpanded moves the button.
            _elementExpandButton.SetBinding(ToggleButton.IsCheckedProperty, this, "IsExpanded", BindingMode.Default, null, true);
            // Each template application adds these handlers again to the new button instance.
            _elementExpandButton.Checked += OnCheckedCahnged;
            _elementExpandButton.Unchecked += OnCheckedCahnged;
        }

		#endregion ** initialization

		#region ** Properties
        /// <summary>
        /// Gets or sets a bool which expressed the layout status of the cell. If the bool is True, then the cell is displayed expanded, otherwise it is collapsed.
        /// </summary>
        /// <summary>
        /// 获取或设置表示单元格的布局状态的bool值。如果为True，则单元格将被展开，否则将被折叠。
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return (bool)this.GetValue(IsExpandedProperty);
            }
            set
            {
                this.SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the title of the C1PropertyGridCategoryCell.
        /// </summary>
		/// <summary>
		/// 获取或设置C1PropertyGridCategoryCell的标题。
		/// </summary>
        public string Title
        {
            get
            {
                return (string)this.GetValue(TitleProperty);
            }
            set
            {
                this.SetValue(TitleProperty, value);
            }
        }

		#endregion ** Properties

        public ISite Site { get; set; }
    }
}
