using C1.Framework;
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;
using C1.Win.ExpressionEditor.Design;
using C1.Win.ExpressionEditor.Localization;
using C1.Win.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.UI;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// Represents a control that provides <see cref="C1ExpressionEditor"/> by panel of useful tools. It provides a list of predefined and dynamic elements that can be used in expression.
    /// </summary>
    [LicenseProvider(typeof(LicenseProvider))]
	[C1Description("C1ExpressionEditorPanel", "Represents a control that provides C1ExpressionEditor by panel of useful tools. It provides a list of predefined and dynamic elements that can be used in expression.")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1ExpressionEditorPanel), "C1ExpressionEditorPanel.png")]
	[Designer(typeof(C1ExpressionEditorPanelDesigner)), C1AboutName("C1.Win.ExpressionEditor.C1ExpressionEditorPanel")]
	public class C1ExpressionEditorPanel : Control, ISupportInitialize, IC1ThemeControl
    {
        #region Fields

        private XView _xView;
        private ExpressionEditorPanelElement _expressionEditorPanelElement;
        private PanelThemeProvider _themeProvider;
        private ExpressionEditorPanelViewModel _viewModel;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ExpressionEditorPanel"/> class.
        /// </summary>
        public C1ExpressionEditorPanel()
            : this(true)
        {
        }

        /// <summary>
        /// Initializes the object with the runtime key for licensing.
        /// </summary>
        /// <param name="runtimeKey">
        /// Runtime key specific to this product. 
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ExpressionEditorPanel(string runtimeKey)
            : this(false)
        {
            // The runtime-key path skips the default check in the chained constructor and
            // validates here against the calling assembly and the supplied key. GetCallingAssembly
            // must be called directly in this public constructor so that it reports the caller's
            // assembly.
            ProviderInfo.Validate(typeof(C1ExpressionEditorPanel), this, Assembly.GetCallingAssembly(), runtimeKey);
        }

        /// <summary>
        /// When validating is false, the licence check is skipped. The runtime-key constructor uses
        /// this and then validates on its own; the dialog passes its own flag through.
        /// </summary>
        internal C1ExpressionEditorPanel(bool validating)
        {
            // Must come before AttachEvents, because _xView is only created inside
            // InitializeComponent.
            InitializeComponent();
            
            if (validating)
            {
                ProviderInfo.Validate(typeof(C1ExpressionEditorPanel), this);
            }

            AttachEvents();
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_themeProvider != null)
                {
                    // The handler is unhooked before the provider is disposed, so nothing the
                    // provider raises during disposal reaches StylesChanged.
                    _themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;

                    _themeProvider.Dispose();
                    _themeProvider = null;
                }

                if (_viewModel != null)
                {
                    _viewModel.Dispose();
                    _viewModel = null;
                }

                // _xView is never set to null, so it is still valid to unhook from here.
                DetachEvents();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer Support

        /// <summary>
        /// The view model and theme provider are built first because the panel element needs both.
        /// The element is given to the view only after the view has been added as a child.
        /// </summary>
        private void InitializeComponent()
        {
            _viewModel = new ExpressionEditorPanelViewModel();
            _themeProvider = new PanelThemeProvider(this);
            _expressionEditorPanelElement = new ExpressionEditorPanelElement(_viewModel, _themeProvider);
            
            _xView = new XView 
                         { 
                             Dock = DockStyle.Fill,
                             BorderStyle = BorderStyle.None, 
                             AutoSizeElement = AutoSizeElement.Both, 
                             ScrollBars = ScrollBars.None, 
                             HandleElementFocus = true 
                         };

            Controls.Add(_xView);
            _xView.Element = _expressionEditorPanelElement;
            
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;

        }
        
        #endregion

        /// <summary>
        /// The event is generated if themes or some styles of expression panel changed.
        /// </summary>
        [C1Description("C1ExpressionEditor.StylesChanged", "Occurs when theme or some style has changed.")]
        [C1Category("Appearance")]
        public event EventHandler StylesChanged;

        /// <summary>
        /// Raises the StylesChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected void OnThemeChanged(EventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }

        /// <summary>
        /// Gives other types a way to raise StylesChanged, since OnThemeChanged is protected.
        /// </summary>
        internal void RaiseThemeChanged()
        {
            OnThemeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the ExpressionEditor property value changes.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ExpressionEditorPanel.EditorChanged", "Occurs when ExpressionEditor property changed.")]
        public event EventHandler EditorChanged;

        /// <summary>
        /// Raises the EditorChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected void OnEditorChanged(EventArgs e)
        {
            if (EditorChanged != null)
            {
                EditorChanged(this, e);
            }
        }
        ///<summary>
        ///  Indicates current theme of the ExpressionEditorPanel.
        ///</summary>
        [C1Category("Appearance"), C1Description("C1ExpressionEditor.Theme", "Gets or sets theme.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public ExpressionEditorPanelTheme Theme
        {
            // With Content serialization, the designer writes the theme's properties into the
            // existing theme object instead of assigning a new one.
            get { return _themeProvider.CurrentTheme; }
            set
            {
                _themeProvider.CurrentTheme = value;
            }
        }

        /// <summary>
        /// The designer finds ShouldSerializeTheme and ResetTheme by name through reflection, so
        /// these names must not change. The theme is written only when it differs from the default.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal bool ShouldSerializeTheme()
        {
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        internal void ResetTheme()
        {
            // Resets the current theme object in place rather than replacing it.
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Gets an <see cref="ExpressionItemCategoriesCollection"/> in a panel.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ExpressionEditorPanel.Categories", "Gets the expression item categories.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExpressionItemCategoriesCollection Categories
        {
            // Get-only. The designer fills this existing collection rather than assigning a new
            // one.
            get { return _viewModel.Categories; }
        }

        /// <summary>
        /// Determines whether the <see cref="ExpressionItemCategoriesCollection"/> should be serialized.
        /// </summary>        
        protected bool ShouldSerializeCategories()
        {
            // The categories are always written, even when they are unchanged or empty.
            return true;
        }

        /// <summary>
        /// Resets the <see cref="ExpressionItemCategoriesCollection"/> of the panel.
        /// </summary>
        protected void ResetCategories()
        {
            _viewModel.ResetCategories();
        }

        #region Data
        private C1ExpressionEditor _editor;

        /// <summary>
        /// Gets or sets a value that represents the <see cref="C1ExpressionEditor" />.
        /// </summary>
        [C1Description("ExpressionEditorPanel.ExpressionEditor", "Gets or sets related expression editor control.")]
        [C1Category("Data")]
        public C1ExpressionEditor ExpressionEditor
        {
            get
            {
                return _editor;
            }
            set
            {
                // Assigning the current editor again does nothing and raises no event. Any other
                // value, including null, raises EditorChanged.
                if (_editor != value)
                {
                    _editor = value;
                                        
                    // Update editor here
                    if (_editor != null)
                    {
                        _viewModel.SetEditorViewModel(_editor.ViewModel);
                    }

                    OnEditorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Shows the About Box for this control if it contains licensing information.
        /// </summary>
        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        #region Event Handlers (Subscribed)

        private void AttachEvents()
        {
            // The view fills the whole control, so the panel itself gets no mouse input. These
            // handlers re-raise the view's mouse events as the panel's own, so subscribers to the
            // panel receive them.
            _xView.MouseDown += _xView_MouseDown;
            _xView.MouseClick += _xView_MouseClick;
            _xView.MouseDoubleClick += _xView_MouseDoubleClick;
            _xView.MouseEnter += _xView_MouseEnter;
            _xView.MouseHover += _xView_MouseHover;
            _xView.MouseLeave += _xView_MouseLeave;
            _xView.MouseUp += _xView_MouseUp;
            _xView.MouseWheel += _xView_MouseWheel;
        }

        private void DetachEvents()
        {
            _xView.MouseDown -= _xView_MouseDown;
            _xView.MouseClick -= _xView_MouseClick;
            _xView.MouseDoubleClick -= _xView_MouseDoubleClick;
            _xView.MouseEnter -= _xView_MouseEnter;
            _xView.MouseHover -= _xView_MouseHover;
            _xView.MouseLeave -= _xView_MouseLeave;
            _xView.MouseUp -= _xView_MouseUp;
            _xView.MouseWheel -= _xView_MouseWheel;
        }

        private void _xView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        private void _xView_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        private void _xView_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void _xView_MouseWheel(object sender, MouseEventArgs e)
        {
            OnMouseWheel(e);
        }

        private void _xView_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        private void _xView_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        private void _xView_MouseHover(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        private void _xView_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseThemeChanged();
        }

        #endregion
        
        #region Public and Protected Members
        #region Overriden

        /// <summary>
        /// Handles Default Size from windows forms control
        /// </summary>
        protected override Size DefaultSize
        {
            // Used when no explicit size is given: 430 x 250 pixels.
            get { return new Size(430, 250); }
        }

        /// <summary>
        /// Raises the <see cref="Control.RightToLeftChanged" /> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs" /> that contains the event data.
        /// </param>        
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);

            // The view takes the RightToLeft enum, while the element takes a bool. Any value other
            // than Yes is treated as left-to-right for the element.
            _xView.RightToLeft = RightToLeft;
            _expressionEditorPanelElement.RightToLeft = RightToLeft == System.Windows.Forms.RightToLeft.Yes;                      
        }
        #endregion
        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Signal the object that initialization is starting.
        /// </summary>
        public virtual void BeginInit()
        {
            // BeginInit and EndInit bracket designer loading of Categories. EndInit is told
            // whether the control is in design mode.
            Categories.BeginInit();
        }

        /// <summary>
        /// Signal the object that initialization is complete.
        /// </summary>
        public virtual void EndInit()
        {
            Categories.EndInit(DesignMode);
        }
        #endregion

        #region IC1ThemeControl members
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // Scroll bars are themed before the provider applies the theme. A null theme gives the
            // loader a null proxy, and only in that case is the element updated here.
            C1ThemeProxy newThemeProxy = null;
            if (newTheme != null)
                newThemeProxy = new C1ThemeProxy(newTheme);
            ScrollBarThemeLoader loader = new ScrollBarThemeLoader(newThemeProxy);
            loader.ApplyScrollBarsTheme(_expressionEditorPanelElement.ScrollBars);
            _themeProvider.ApplyTheme(newTheme);
            if (newThemeProxy == null)
                _expressionEditorPanelElement.Update();
        }
        #endregion
    }
}
