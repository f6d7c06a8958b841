/*
 * Implements a WinForms record navigator that binds to a data source through a CurrencyManager and
 * drives it from two tool strips of buttons, an editable position box and two labels. Property
 * setters, button clicks, keyboard and mouse-wheel input all end in changes to the
 * CurrencyManager's Position or edit state. Its PositionChanged and ItemChanged events feed back
 * into btPositionChanged, which recomputes which buttons are enabled, the position text, the row
 * count and any row error. While inBeginInit is set (during construction and between BeginInit and
 * EndInit), binding, layout and image work are deferred, and EndInit performs them once. Holding
 * Previous or Next starts a one-shot timer that keeps repeating the move until the mouse is
 * released, and themes and visual styles restyle this control and its children through a renderer
 * object.
 */
#nullable disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo.UIAutomation;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Resources;
using System.Timers;

using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a data bound control supporting convenient navigation over data source rows and common data actions.
	/// </summary>
	[ToolboxBitmap(typeof(C1DbNavigator), "C1DbNavigator.png")]
	[LicenseProvider]
	[Designer(typeof(GenericControlDesigner))]
	[C1Description("C1DbNavigator", "Represents a data bound control supporting convenient navigation over data source rows and common data actions.")]
	public class C1DbNavigator : UserControl, ISupportInitialize, IFlagsUpdateValidatorHost, IVisualStyleHolder, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx
	{ 
		#region Fields

		/// <summary>
		/// Stock 16x16 images loaded from resources in InitializeComponent and reloaded by
		/// _InitializeImages. Themes may overwrite single entries, and CreateButtonImageLists
		/// copies them into the working Ex lists only at indices that the user-supplied lists leave
		/// unfilled.
		/// </summary>
		private System.Windows.Forms.ImageList colorImageList;
		private System.Windows.Forms.ImageList bwImageList;
		private C1Label labRecord;
		private C1Label labCount;
		private C1TextBox txtPosition;
		/// <summary>
		/// One-shot timer (AutoReset false) that drives auto-repeat of Previous/Next.
		/// SynchronizingObject is this control, so Elapsed runs on the UI thread. Each tick
		/// re-enables it at its end.
		/// </summary>
		private System.Timers.Timer selectTimer;
		private HighlightingToolBar navToolBar1;
		private HighlightingToolButton buttonFirst;
		private HighlightingToolButton buttonPrevious;
		private HighlightingToolBar navToolBar2;
		private HighlightingToolButton buttonNext;
		private HighlightingToolButton buttonLast;
		private HighlightingToolButton buttonAdd;
		private HighlightingToolButton buttonDelete;
		private HighlightingToolButton buttonEdit;
		private HighlightingToolButton buttonApply;
		private HighlightingToolButton buttonCancel;
		private HighlightingToolButton buttonUpdate;
		private HighlightingToolButton buttonRefresh;
		/// <summary>
		/// Fixed order of the focusable parts: buttons and the position box, as added in
		/// InitializeComponent. ProcessDialogKey walks this list to move focus on Tab and wraps to
		/// the start.
		/// </summary>
		private List<object> controlsList = new List<object>();
		/// <summary>
		/// Incremented once for each tool strip and button created in InitializeComponent, and each
		/// new value is passed to that item's constructor.
		/// </summary>
		private int obsoleteCode;
		private bool colorButtons;
		private bool colorWhenHover = true;
		private bool positionVisible = true;
		/// <summary>
		/// Bit masks of NavigatorButtonFlags. visibleButtons drives
		/// RecalcNavToolBar1Size/RecalcNavToolBar2Size. enabledButtons is combined with the data
		/// state in btPositionChanged, so a set bit alone never enables a button.
		/// </summary>
		private NavigatorButtonFlags visibleButtons = NavigatorButtonFlags.Navigation;
		private NavigatorButtonFlags enabledButtons = NavigatorButtonFlags.All;
		/// <summary>
		/// Obtained from FlagsConverter in the constructor and handed out by GetValidator by
		/// property name. The flag setters ask them whether a new mask needs an update before
		/// storing it.
		/// </summary>
		private IFlagsUpdateValidator updatePositionFlagsValidator;
		private IFlagsUpdateValidator updateEnabledFlagsValidator;
		private NavigatorButtonStyleEnum buttonStyle;
		private bool confirmDelete = true;
		/// <summary>
		/// Binding values cached while inBeginInit is set, so DataSource and DataMember can be
		/// assigned in any order during initialization. EndInit binds them together unless
		/// dataBindingAlreadySet shows that a CurrencyManager was assigned directly in the
		/// meantime.
		/// </summary>
		private object desiredDataSource;
		private string desiredDataMember;
		private bool dataBindingAlreadySet;
		private object dataSource;
		private string dataMember = "";
		private CurrencyManager currencyManager;
		private ErrorProvider errorProvider;
		/// <summary>
		/// Auto-repeat delays in milliseconds: the first interval after pressing Previous/Next,
		/// then the interval between later moves. Both setters reject values below 1.
		/// </summary>
		private int moveDelayFirst = 500;
		private int moveDelayNext = 250;
		/// <summary>
		/// During auto-repeat this stays true between timer ticks, so
		/// _OnButtonPrevious/_OnButtonNext do nothing when called from elsewhere. The tick handler
		/// clears it just before its own move and sets it again afterwards.
		/// </summary>
		private bool autoSelectLimitReached;
		/// <summary>
		/// Raised by SetPosition around programmatic writes to the position box, so
		/// _OnPositionTextChanged does not treat them as user input that moves the row.
		/// </summary>
		private bool disablePositionChangeMsg;
		private bool showTooltips = true;
		/// <summary>
		/// Starts true, so property setters running during construction skip layout and rebuild
		/// work. The constructor clears it at its end, BeginInit sets it again and EndInit clears
		/// it.
		/// </summary>
		private bool inBeginInit = true;
		private bool tabStop = true;
		private bool causesFormValidation = true;
		/// <summary>
		/// Set by EnabledButtons while auto-repeat is running in that direction and its bit is
		/// cleared. ClickButton and the timer then stop moving, while btPositionChanged keeps the
		/// held button enabled.
		/// </summary>
		private bool previousLimitReached;
		private bool nextLimitReached;
		private NavigatorVerticalAlignEnum verticalAlign = NavigatorVerticalAlignEnum.Middle;
		private Size buttonSize = defaultButtonSize;
		/// <summary>
		/// Working image lists actually assigned to the tool strips. CreateButtonImageLists
		/// rebuilds them from the user lists first and the stock lists second.
		/// </summary>
		private System.Windows.Forms.ImageList bwImageListEx = new System.Windows.Forms.ImageList();
		private System.Windows.Forms.ImageList colorImageListEx = new System.Windows.Forms.ImageList();
		/// <summary>
		/// User-supplied images (ImageList / ImageListHighlight properties). Their images take the
		/// first indices of the working lists and override the stock images at those indices.
		/// </summary>
		private System.Windows.Forms.ImageList monoImageList;
		private System.Windows.Forms.ImageList highlightImageList;
		private NavigatorButtonTextAlignEnum buttonTextAlign = NavigatorButtonTextAlignEnum.Underneath;
		/// <summary>
		/// Three string collections: button texts (all empty by default), button tooltips and the
		/// captions used by the labels, the position box and the delete confirmation. Their
		/// CollectionChanged handlers rebuild the matching UI.
		/// </summary>
		private UIStrings uiTexts = new UIStrings();
		private UIStrings uiToolTips = new UIStrings();
		private UIStrings uiCaptions = new UIStrings();
		/// <summary>
		/// Number of rows moved by PageUp/PageDown and Ctrl+mouse wheel in _MovePosition. A value
		/// of 0 is accepted and makes a page move jump to the first or last row.
		/// </summary>
		private int pageSize = 10;
		/// <summary>
		/// Font taken from the current theme. Kept so that ThemeChanged resets the font only when
		/// the current Font is still the one the theme applied, not one set by the user afterwards.
		/// </summary>
		private Font themeFont;

		internal const string DefaultThemePath = "GaldaZo\\C1DbNavigator\\";

		/// <summary>
		/// Default button size, 23x22. ButtonSize maps Size.Empty to this value, and with this size
		/// the buttons auto-size with 16x16 image scaling.
		/// </summary>
		private static readonly Size defaultButtonSize = new Size(23, 22);

		#endregion

		#region Visual Style

		/// <summary>
		/// visualStyle is the value the user chose. _vsProvider is the renderer that holds the base
		/// style and applies style property values. _vsListener watches the ambient "VisualStyle"
		/// value and is refreshed when the style is reset.
		/// </summary>
		private C1.Win.GaldaZo.VisualStyle visualStyle;
		private IVsrDbNavigator _vsProvider;
		private AmbientPropertyWatcher _vsListener;

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		
		[C1Category("Appearance"), 
		C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."), 
		RefreshProperties(RefreshProperties.Repaint),
		MergableProperty(true)]

		public VisualStyle VisualStyle
		{
			get { return visualStyle; }
            
			// With Custom, the renderer only resets properties. Any other value first replaces the
			// renderer through VisualStyleBaseStyle and then lets it push its property values onto
			// the control. Layout of this control and its children stays suspended throughout, so
			// the burst of property changes lays out once.
			set
			{
				if (VisualStyle != value)
				{
					visualStyle = value;
					this.SuspendLayout();
					labRecord.SuspendLayout();
					navToolBar1.SuspendLayout();
					txtPosition.SuspendLayout();
					navToolBar2.SuspendLayout();
					labCount.SuspendLayout();
					// VisualStyleBaseStyle's setter also raises VisualStyleChanged, but only when
					// the new base style differs from visualStyle. visualStyle has already been
					// assigned above, so the event is raised once, at the end of this setter.
					if (visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
						_vsProvider.ResetProperties(this);
					else
					{
						VisualStyleBaseStyle = value;
						_vsProvider.UpdateProperties(this);
					}

					#region Update Designer Styles
					// Child labels and the position box follow the navigator: System gives them
					// System style with no border, and an Office-like base style is copied to
					// them. A Custom base style leaves them unchanged.
					if (this.VisualStyle == C1.Win.GaldaZo.VisualStyle.System)
					{
						ControlPropertySetter.PropertyAssignment[] systemStyle = new ControlPropertySetter.PropertyAssignment[] {
							new ControlPropertySetter.PropertyAssignment("VisualStyle", C1.Win.GaldaZo.VisualStyle.System),
							new ControlPropertySetter.PropertyAssignment("BorderStyle", System.Windows.Forms.BorderStyle.None) };
						ControlPropertySetter.SetProperties(labRecord, systemStyle);
						ControlPropertySetter.SetProperties(labCount, systemStyle);
						ControlPropertySetter.SetProperties(txtPosition, systemStyle);
					}
					else if (this.VisualStyleBaseStyle != C1.Win.GaldaZo.VisualStyle.System && this.VisualStyleBaseStyle != C1.Win.GaldaZo.VisualStyle.Custom)
					{
						ControlPropertySetter.PropertyAssignment[] officeStyle = new ControlPropertySetter.PropertyAssignment[] {
							new ControlPropertySetter.PropertyAssignment("VisualStyle", this.VisualStyleBaseStyle) };
						ControlPropertySetter.SetProperties(labRecord, officeStyle);
						ControlPropertySetter.SetProperties(labCount, officeStyle);
						ControlPropertySetter.SetProperties(txtPosition, officeStyle);
					}
					#endregion

                    // Layout is resumed in the reverse order of suspension, and this control last,
                    // so its own layout sees the children already settled.
                    labCount.ResumeLayout(true);
                    navToolBar2.ResumeLayout(true);
                    txtPosition.ResumeLayout(true);
                    navToolBar1.ResumeLayout(true);
                    labRecord.ResumeLayout(true);
                    this.ResumeLayout(true);
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
        /// Reset VisualStyle to its default value.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{ 
			// Inside BeginInit/EndInit this does nothing. Otherwise it returns to Custom and
			// refreshes the ambient watcher, which may apply the parent's style again.
			if (inBeginInit) 
				return; 
			VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom; 
			_vsListener.Refresh(); 
		}
		/// <summary>
        /// Test whether the VisualStyle property has changed from its default value.
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeVisualStyle()
		{
            // Custom counts as the default, so only other styles are written by the designer, and
            // nothing is written while initializing.
            if (inBeginInit)
                return false;
            return VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom;
		}

		/// <summary>
        /// Gets or sets the base style of the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get { return _vsProvider.VisualStyle; }
			// A new renderer is fetched only when the base style really changes. This setter does
			// not apply the renderer's values; VisualStyle calls UpdateProperties after it.
			set 
			{
				if (_vsProvider.VisualStyle != value)
				{
					_vsProvider = (IVsrDbNavigator)VisualStyleDescriptor.GetRenderer(this.GetType(), value, null);
				}
				if (visualStyle != value)
					OnVisualStyleChanged(EventArgs.Empty); 
			}
		}

		/// <summary>
		/// Reset VisualStyleBaseStyle to its default value.
		/// </summary>
		protected virtual void ResetVisualStyleBaseStyle()
		{
            // System is the default base style, so a reset swaps to the System renderer unless
            // initialization is in progress.
            if (inBeginInit)
                return;
			VisualStyleBaseStyle = C1.Win.GaldaZo.VisualStyle.System;
		}

		/// <summary>
		/// Test whether the VisualStyleBaseStyle property has changed from its default value.
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
            if (inBeginInit)
                return false;
            return VisualStyleBaseStyle != C1.Win.GaldaZo.VisualStyle.System;
		}

		/// <summary>
		/// Raises the BackColorChanged event and updates the child controls.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// A BackColor that differs from the style's value switches the control to Custom, so a
			// manual color is not overwritten by a later style pass. Each child whose style
			// governs BackColor gets the new color only if it differs from that child's own style
			// value.
			if (_vsProvider.IsStyledProperty("BackColor") && !_vsProvider.PropertyHasStyleValue(this, "BackColor", BackColor))
				ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
			if (labRecord.RendererHost.IsStyledProperty("BackColor") && !labRecord.RendererHost.PropertyHasStyleValue(labRecord, "BackColor", BackColor))
				labRecord.BackColor = BackColor;
			if (txtPosition.RendererHost.IsStyledProperty("BackColor") && !txtPosition.RendererHost.PropertyHasStyleValue(txtPosition, "BackColor", BackColor))
				txtPosition.BackColor = BackColor;
			if (labCount.RendererHost.IsStyledProperty("BackColor") && !labCount.RendererHost.PropertyHasStyleValue(labCount, "BackColor", BackColor))
				labCount.BackColor = BackColor;
		}

		/// <summary>
		/// Raises the ForeColorChanged event and updates the child controls.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// Same rule as for BackColor: a ForeColor outside the style's value switches the
			// navigator to Custom, and styled children whose style value differs take the new
			// color.
			if (_vsProvider.IsStyledProperty("ForeColor") && !_vsProvider.PropertyHasStyleValue(this, "ForeColor", ForeColor))
				ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
			if (labRecord.RendererHost.IsStyledProperty("ForeColor") && !labRecord.RendererHost.PropertyHasStyleValue(labRecord, "ForeColor", ForeColor))
				labRecord.ForeColor = ForeColor;
			if (txtPosition.RendererHost.IsStyledProperty("ForeColor") && !txtPosition.RendererHost.PropertyHasStyleValue(txtPosition, "ForeColor", ForeColor))
				txtPosition.ForeColor = ForeColor;
			if (labCount.RendererHost.IsStyledProperty("ForeColor") && !labCount.RendererHost.PropertyHasStyleValue(labCount, "ForeColor", ForeColor))
				labCount.ForeColor = ForeColor;
		}
		#endregion
		
		/// <summary>
		/// Theme proxy set by ThemeChanged and cleared when no theme is active. useTheme is true
		/// only when a theme with a Custom visual style was applied, which changes image sizing and
		/// position box padding.
		/// </summary>
		private C1.Win.C1Themes.Shared.C1ThemeProxy theme;
        private bool useTheme = false;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DbNavigator"/> class.
		/// </summary>
		public C1DbNavigator()
		{
			// The localizer and the System renderer are set up before InitializeComponent, because
			// the VisualStyle and color setters that run during component creation consult
			// _vsProvider.
			ControlLocalizer.Initialize(typeof(C1DbNavigator), this);

			// Get default visual style
			_vsProvider = (IVsrDbNavigator)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.System, null);

			// Watches the ambient "VisualStyle" value for this control. ResetVisualStyle refreshes
			// it, and it is disposed in Dispose.
			_vsListener = new AmbientPropertyWatcher(this, "VisualStyle");

			InitializeComponent();

			#region Custom control initialization.

			// Replaces the system renderer so that enabled images are drawn straight from the tool
			// strip's ImageList and no border is drawn (see NavigatorRenderer).
			this.navToolBar1.Renderer = new NavigatorRenderer();
			this.navToolBar2.Renderer = new NavigatorRenderer();
			SuspendLayout();

			base.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// Validators for the two flag properties. GetValidator returns them by name, and the
			// setters call NeedsUpdate on them before storing a new mask.
			this.updatePositionFlagsValidator = FlagsConverter.NewUpdateValidator(this, "VisibleButtons");
			this.updateEnabledFlagsValidator = FlagsConverter.NewUpdateValidator(this, "EnabledButtons");

			// The tooltip table is a two-column array of key and text, so Length / 2 is its row
			// count; for example, 11 rows give Length 22. Button texts get the same keys with
			// empty values, so every button starts without a caption.
			for (int i = 0; i < GaldaZoStrings.NavigatorButtonTooltips.Length / 2; i++)
			{
				this.uiTexts.AddInOrder(GaldaZoStrings.NavigatorButtonTooltips[i, 0], "", GaldaZoStrings.strUIStringDescription);
				this.uiToolTips.AddInOrder(GaldaZoStrings.NavigatorButtonTooltips[i, 0], (string)GaldaZoStrings.NavigatorButtonTooltips[i, 1], GaldaZoStrings.strUIStringDescription);
			}
			for (int i = 0; i < GaldaZoStrings.NavigatorUIStrings.Length / 2; i++)
			{
				this.uiCaptions.AddInOrder(GaldaZoStrings.NavigatorUIStrings[i, 0], GaldaZoStrings.NavigatorUIStrings[i, 1], GaldaZoStrings.strUIStringDescription);
			}
			// Handlers are attached only after the defaults are loaded, so filling the collections
			// above does not trigger rebuilds.
			this.uiTexts.CollectionChanged += new EventHandler(UITextsChanged);
			this.uiToolTips.CollectionChanged += new EventHandler(UIToolTipsChanged);
			this.uiCaptions.CollectionChanged += new EventHandler(UICaptionsChanged);

			// Initial captions before any binding. Caption 1 is a format string whose {0} receives
			// the row count, here 0.
			this.labRecord.Text = uiCaptions.GetValueAt(0);
			this.txtPosition.Text = uiCaptions.GetValueAt(2);
			this.labCount.Text = string.Format(CultureInfo.CurrentCulture, uiCaptions.GetValueAt(1), 0);

			// Starting size. With AutoSize on, GetPreferredSize replaces it with CalcPreferredSize
			// once initialization has ended.
			Size = new Size(290, 24);
			this.AutoSize = true;

			this.labRecord.Click += new EventHandler(_OnLabelClick);
			this.txtPosition.MouseWheel += new MouseEventHandler(_OnPositionMouseWheel);

			// From here on setters perform layout and rebuild work, unless BeginInit sets the flag
			// again.
			inBeginInit = false;

			this.ResumeLayout(true);
			#endregion
		}
		
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1DbNavigator"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup only: the theme helper and style watcher first, then child controls
			// and components inside a layout suspension, then the UI Automation provider is
			// detached and every tool strip and button is disposed.
			if (disposing)
			{
				((IDisposable)cout)?.Dispose();

                _vsListener?.Dispose();

				#region Standard control disposal code. Do not change.
				SuspendLayout();
				this.Controls.Clear();
				if (components != null)
				{
					components.Dispose();
					components = null;
				}
				ResumeLayout(false);
				#endregion

                this.uiaElement?.Detach();

                this.navToolBar1?.Dispose();
                this.navToolBar2?.Dispose();
                this.buttonFirst?.Dispose();
                this.buttonPrevious?.Dispose();
                this.buttonNext?.Dispose();
                this.buttonLast?.Dispose();
                this.buttonAdd?.Dispose();
                this.buttonDelete?.Dispose();
                this.buttonEdit?.Dispose();
                this.buttonApply?.Dispose();
                this.buttonCancel?.Dispose();
                this.buttonUpdate?.Dispose();
                this.buttonRefresh?.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

        #region IC1GetAmbientValue Members

        /// <summary>
        /// Determines whether the property/event is affected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object IC1GetAmbientValue(string propertyName)
        {
            // Reports the current base style to ambient-property consumers when asked for
            // "VisualStyle", and null when no renderer exists yet. Every other name returns null.
            switch (propertyName)
            {
                case "VisualStyle":
                    if (this._vsProvider == null)
                        return null;
                    return this.VisualStyleBaseStyle;
            }

            return null;
        }

        IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string flagsEnumName)
		{
			// Maps the two flag property names to their validators. Any other name gets null.
			switch (flagsEnumName)
			{
				case "VisibleButtons":
					return updatePositionFlagsValidator;
				case "EnabledButtons":
					return updateEnabledFlagsValidator;
			}
            return null;
		}

        #endregion

        #region ** initialization

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Initialization

        /// <summary>
        /// Creates the children, loads the stock images, wires all event handlers and sets the
        /// designer layout. The positions and sizes set here are only initial values, because
        /// LayoutDBNavigator recomputes them after initialization.
        /// </summary>
        private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1DbNavigator));
			this.components = new System.ComponentModel.Container();
			this.labRecord = new C1.Win.GaldaZo.C1Label();
			this.txtPosition = new C1.Win.GaldaZo.C1TextBox();
			this.labCount = new C1.Win.GaldaZo.C1Label();
			this.colorImageList = new System.Windows.Forms.ImageList(this.components);
			this.bwImageList = new System.Windows.Forms.ImageList(this.components);
			this.selectTimer = new System.Timers.Timer();
			this.navToolBar1 = new HighlightingToolBar(++obsoleteCode);
			this.buttonFirst = new HighlightingToolButton(++obsoleteCode);
			this.buttonPrevious = new HighlightingToolButton(++obsoleteCode);
			this.navToolBar2 = new HighlightingToolBar(++obsoleteCode);
			this.buttonNext = new HighlightingToolButton(++obsoleteCode);
			this.buttonLast = new HighlightingToolButton(++obsoleteCode);
			this.buttonAdd = new HighlightingToolButton(++obsoleteCode);
			this.buttonDelete = new HighlightingToolButton(++obsoleteCode);
			this.buttonEdit = new HighlightingToolButton(++obsoleteCode);
			this.buttonApply = new HighlightingToolButton(++obsoleteCode);
			this.buttonCancel = new HighlightingToolButton(++obsoleteCode);
			this.buttonUpdate = new HighlightingToolButton(++obsoleteCode);
			this.buttonRefresh = new HighlightingToolButton(++obsoleteCode);
			((System.ComponentModel.ISupportInitialize)(this.selectTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// controlsList
			// 
			this.controlsList.AddRange(new Object[] {
														this.buttonFirst,
														this.buttonPrevious,
														this.txtPosition,
														this.buttonNext,
														this.buttonLast,
														this.buttonAdd,
														this.buttonDelete,
														this.buttonEdit,
														this.buttonApply,
														this.buttonCancel,
														this.buttonUpdate,
														this.buttonRefresh});
			// 
			// labRecord
			// 
			this.labRecord.TextDetached = true;
			this.labRecord.AutoSize = true;
			this.labRecord.BackColor = System.Drawing.Color.Transparent;
			this.labRecord.Location = new System.Drawing.Point(2, 5);
			this.labRecord.Name = "labRecord";
			this.labRecord.Size = new System.Drawing.Size(0, 13);
			this.labRecord.TabIndex = 0;
			// 
			// txtPosition
			// 
			this.txtPosition.TextDetached = true;
			this.txtPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPosition.Location = new System.Drawing.Point(99, 5);
			this.txtPosition.Name = "txtPosition";
			this.txtPosition.Size = new System.Drawing.Size(61, 13);
			this.txtPosition.TabIndex = 1;
			this.txtPosition.Text = "";
			this.txtPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtPosition.KeyDown += new System.Windows.Forms.KeyEventHandler(_OnPositionKeyDown);
			this.txtPosition.KeyPress += new System.Windows.Forms.KeyPressEventHandler(_OnPositionKeyPress);
			this.txtPosition.TextChanged += new System.EventHandler(_OnPositionTextChanged);
			this.txtPosition.GotFocus += new System.EventHandler(_OnPositionGotFocus);
			this.txtPosition.Click += new System.EventHandler(_OnPositionClick);
			this.txtPosition.Leave += new System.EventHandler(_OnPositionLeave);
			// 
			// labCount
			// 
			this.labCount.TextDetached = true;
			this.labCount.AutoSize = true;
			this.labCount.BackColor = System.Drawing.Color.Transparent;
			this.labCount.Location = new System.Drawing.Point(378, 5);
			this.labCount.Name = "labCount";
			this.labCount.Size = new System.Drawing.Size(0, 13);
			this.labCount.TabIndex = 2;
			// 
			// bwImageList
			// 
			this.bwImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.bwImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.bwImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bwImageList.ImageStream")));
			this.bwImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// colorImageList
			// 
			this.colorImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.colorImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.colorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("colorImageList.ImageStream")));
			this.colorImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// selectTimer
			// 
			this.selectTimer.AutoReset = false;
			this.selectTimer.SynchronizingObject = this;
			this.selectTimer.Elapsed += new System.Timers.ElapsedEventHandler(_OnSelectTimerElapsed);
			// 
			// navToolBar1
			// 
			this.navToolBar1.CanOverflow = false;
			this.navToolBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.navToolBar1.AutoSize = false;
			this.navToolBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						 this.buttonFirst,
																						 this.buttonPrevious});
			this.navToolBar1.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.navToolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.navToolBar1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.navToolBar1.ImageList = this.bwImageList;
			this.navToolBar1.ImageListHi = this.colorImageList;
			this.navToolBar1.Location = new System.Drawing.Point(48, 1);
			this.navToolBar1.Name = "navToolBar1";
			this.navToolBar1.ShowItemToolTips = true;
			this.navToolBar1.Size = new System.Drawing.Size(46, 22);
			this.navToolBar1.TabIndex = 31;
			this.navToolBar1.Padding = new System.Windows.Forms.Padding(0);
			this.navToolBar1.SkipTabHandling = true;
			this.navToolBar1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(_OnToolBarItemClicked);
			this.navToolBar1.MouseUp += new System.Windows.Forms.MouseEventHandler(_OnNavToolBarMouseUp);
			this.navToolBar1.MouseDown += new System.Windows.Forms.MouseEventHandler(_OnNavToolBarMouseDown);
			this.navToolBar1.BeforeMouseDown += new System.ComponentModel.CancelEventHandler(_OnBeforeToolBarMouseDown);
			// 
			// buttonFirst
			// 
			this.buttonFirst.AutoSize = true;
			this.buttonFirst.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonFirst.ImageIndex = 0;
			this.buttonFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonFirst.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonFirst.Size = new System.Drawing.Size(23, 22);
			this.buttonFirst.Margin = new System.Windows.Forms.Padding(0);
			this.buttonFirst.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonFirst.Name = "tbbFirst";
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.AutoSize = true;
			this.buttonPrevious.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonPrevious.ImageIndex = 1;
			this.buttonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonPrevious.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonPrevious.Size = new System.Drawing.Size(23, 22);
			this.buttonPrevious.Margin = new System.Windows.Forms.Padding(0);
			this.buttonPrevious.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonPrevious.Name = "tbbPrevious";
			// 
			// navToolBar2
			// 
			this.navToolBar2.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.navToolBar2.CanOverflow = false;
			this.navToolBar2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.navToolBar2.AutoSize = false;
			this.navToolBar2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						 this.buttonNext,
																						 this.buttonLast,
																						 this.buttonAdd,
																						 this.buttonDelete,
																						 this.buttonEdit,
																						 this.buttonApply,
																						 this.buttonCancel,
																						 this.buttonUpdate,
																						 this.buttonRefresh});
			this.navToolBar2.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.navToolBar2.Padding = new System.Windows.Forms.Padding(0);

			this.navToolBar2.Dock = System.Windows.Forms.DockStyle.None;
			this.navToolBar2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.navToolBar2.ImageList = this.bwImageList;
			this.navToolBar2.ImageListHi = this.colorImageList;
			this.navToolBar2.Location = new System.Drawing.Point(165, 1);
			this.navToolBar2.Name = "navToolBar2";
			this.navToolBar2.ShowItemToolTips = true;
			this.navToolBar2.Size = new System.Drawing.Size(207, 22);
			this.navToolBar2.TabIndex = 32;
			this.navToolBar2.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(_OnToolBarItemClicked);
			this.navToolBar2.SkipTabHandling = true;
			this.navToolBar2.MouseUp += new System.Windows.Forms.MouseEventHandler(_OnNavToolBarMouseUp);
			this.navToolBar2.MouseDown += new System.Windows.Forms.MouseEventHandler(_OnNavToolBarMouseDown);
			this.navToolBar2.BeforeMouseDown += new System.ComponentModel.CancelEventHandler(_OnBeforeToolBarMouseDown);
			// 
			// buttonNext
			// 
			this.buttonNext.AutoSize = true;
			this.buttonNext.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonNext.ImageIndex = 2;
			this.buttonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonNext.Size = new System.Drawing.Size(23, 22);
			this.buttonNext.Margin = new System.Windows.Forms.Padding(0);
			this.buttonNext.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonNext.Name = "tbbNext";
			// 
			// buttonLast
			// 
			this.buttonLast.AutoSize = true;
			this.buttonLast.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonLast.ImageIndex = 3;
			this.buttonLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonLast.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonLast.Size = new System.Drawing.Size(23, 22);
			this.buttonLast.Margin = new System.Windows.Forms.Padding(0);
			this.buttonLast.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonLast.Name = "tbbLast";
			// 
			// buttonAdd
			// 
			this.buttonAdd.AutoSize = true;
			this.buttonAdd.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonAdd.ImageIndex = 4;
			this.buttonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonAdd.Size = new System.Drawing.Size(23, 22);
			this.buttonAdd.Margin = new System.Windows.Forms.Padding(0);
			this.buttonAdd.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonAdd.Name = "tbbAdd";
			// 
			// buttonDelete
			// 
			this.buttonDelete.AutoSize = true;
			this.buttonDelete.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonDelete.ImageIndex = 5;
			this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonDelete.Size = new System.Drawing.Size(23, 22);
			this.buttonDelete.Margin = new System.Windows.Forms.Padding(0);
			this.buttonDelete.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonDelete.Name = "tbbDelete";
			// 
			// buttonEdit
			// 
			this.buttonEdit.AutoSize = true;
			this.buttonEdit.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonEdit.ImageIndex = 6;
			this.buttonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonEdit.Size = new System.Drawing.Size(23, 22);
			this.buttonEdit.Margin = new System.Windows.Forms.Padding(0);
			this.buttonEdit.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonEdit.Name = "tbbEdit";
			// 
			// buttonApply
			// 
			this.buttonApply.AutoSize = true;
			this.buttonApply.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonApply.ImageIndex = 7;
			this.buttonApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonApply.Size = new System.Drawing.Size(23, 22);
			this.buttonApply.Margin = new System.Windows.Forms.Padding(0);
			this.buttonApply.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonApply.Name = "tbbApply";
			// 
			// buttonCancel
			// 
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonCancel.ImageIndex = 8;
			this.buttonCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonCancel.Size = new System.Drawing.Size(23, 22);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
			this.buttonCancel.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonCancel.Name = "tbbCancel";
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.AutoSize = true;
			this.buttonUpdate.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonUpdate.ImageIndex = 9;
			this.buttonUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonUpdate.Size = new System.Drawing.Size(23, 22);
			this.buttonUpdate.Margin = new System.Windows.Forms.Padding(0);
			this.buttonUpdate.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonUpdate.Name = "tbbUpdate";
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.AutoSize = true;
			this.buttonRefresh.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.buttonRefresh.ImageIndex = 10;
			this.buttonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonRefresh.Size = new System.Drawing.Size(23, 22);
			this.buttonRefresh.Margin = new System.Windows.Forms.Padding(0);
			this.buttonRefresh.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.buttonRefresh.Name = "tbbRefresh";
			// 
			// C1DbNavigator
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.navToolBar1,
																		  this.navToolBar2,
																		  this.labCount,
																		  this.txtPosition,
																		  this.labRecord});
			this.Name = "C1DbNavigator";
			this.Size = new System.Drawing.Size(448, 24);
			((System.ComponentModel.ISupportInitialize)(this.selectTimer)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// see ISuppportInitialize.BeginInit()
		/// </summary>
		public void BeginInit()
		{
            // cache desired DataSource/DataMember properties
            desiredDataSource = dataSource;
            desiredDataMember = dataMember;
            // Any DataSource/DataMember assigned after this point goes into the desired fields. If
            // a CurrencyManager is assigned directly instead, its setter sets this flag back to
            // true.
            dataBindingAlreadySet = false;

            // lock recalculation, until initialization process done
            inBeginInit = true;
		}

		
		/// <summary>
		/// see ISuppportInitialize.EndInit()
		/// </summary>
		public void EndInit()
		{
            // finalize actions
			CreateButtonImageLists();
            // Image lists, captions and tooltips are built before inBeginInit is cleared, so the
            // layout triggered just after sees final sizes and texts.
            RecalcControlStrings();
			CreateUIToolTips();

            // unlock recalculation
            inBeginInit = false;
            this.PerformLayout();

            // Binding is deferred further if the source reports that it is not initialized yet:
            // _OnDataSourceInitialized binds once it is, then detaches itself. Sources without
            // that interface are bound at once.
            if (!dataBindingAlreadySet)
            {
                if (desiredDataSource is ISupportInitializeNotification)
                {
                    if (((ISupportInitializeNotification)desiredDataSource).IsInitialized)
                    {
                        _SetDataBinding(desiredDataSource, desiredDataMember);
                    }
                    else
                    {
                        ((ISupportInitializeNotification)desiredDataSource).Initialized += new EventHandler(_OnDataSourceInitialized);
                    }
                }
                else
                {
                    _SetDataBinding(desiredDataSource, desiredDataMember);
                }
            }
            else
            {
                // A CurrencyManager was assigned directly during initialization, so only the
                // button states and texts need refreshing.
                btPositionChanged();
            }

            // While the designer host is still loading, a LoadComplete handler is attached. That
            // handler only detaches itself again.
            if (this.DesignMode && Site != null)
            {
                IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
                if (host != null && host.Loading)
                {
                    host.LoadComplete += new EventHandler(OnLoadComplete);
                }
            }
		}

        /// <summary>
        /// One-shot handler. It detaches itself first, then binds the values cached during
        /// initialization.
        /// </summary>
        private void _OnDataSourceInitialized(object sender, EventArgs e)
        {
            ISupportInitializeNotification iniNot = sender as ISupportInitializeNotification;

            if (iniNot != null)
            {
                iniNot.Initialized -= new EventHandler(_OnDataSourceInitialized);
            }

            _SetDataBinding(desiredDataSource, desiredDataMember);
        }

        private void OnLoadComplete(object sender, EventArgs e)
        {
            IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                host.LoadComplete -= new EventHandler(OnLoadComplete);
            }
        }

        /// <summary>
        /// Rebuilds the two working image lists. User images fill the first indices, and stock
        /// images fill the remaining ones through CopyImagesToImageList. The normal list then goes
        /// to both tool strips, with the colored list as their ImageList when ColorButtons is set
        /// or as the hover list when ColorWhenHover is set.
        /// </summary>
        private void CreateButtonImageLists()
        {
            ControlBeginUpdate();
            this.bwImageListEx.Images.Clear();
            this.colorImageListEx.Images.Clear();

            // Images are 6 pixels smaller than the buttons in both directions: the default 23x22
            // gives 17x16. With a theme active, the stock image size is used instead.
            Size buttonSize = new Size(ButtonSize.Width - 6, ButtonSize.Height - 6);

            if (this.useTheme)
            {
                buttonSize = this.bwImageList.ImageSize;
            }

            this.bwImageListEx.ImageSize = buttonSize;
            this.colorImageListEx.ImageSize = buttonSize;

            // The working lists take the color depth of the user lists, so copied user images keep
            // their depth.
            if (monoImageList != null)
            {
                bwImageListEx.ColorDepth = monoImageList.ColorDepth;
            }
            if (highlightImageList != null)
            {
                colorImageListEx.ColorDepth = highlightImageList.ColorDepth;
            }

            if (monoImageList != null && monoImageList.Images.Count > 0)
            {
                CopyImagesToImageList(this.bwImageListEx, monoImageList);
            }
            if (highlightImageList != null && highlightImageList.Images.Count > 0)
            {
                CopyImagesToImageList(colorImageListEx, highlightImageList);
            }
            // When only a normal user list is given, its images also seed the colored list, so
            // hover does not switch to stock color images for those buttons.
            if (colorImageListEx.Images.Count == 0 && monoImageList != null && monoImageList.Images.Count > 0)
            {
                CopyImagesToImageList(colorImageListEx, monoImageList);
            }
            // Stock images are added last and only beyond the count already present. For example,
            // 4 user images plus 11 stock ones leave user images at 0-3 and stock images at 4-10.
            CopyImagesToImageList(bwImageListEx, bwImageList);
            CopyImagesToImageList(colorImageListEx, colorImageList);

            ImageList normalList, hotList;
            normalList = this.bwImageListEx;
            hotList = this.colorImageListEx;

            // ColorButtons makes the colored list the normal one, and hover highlighting is then
            // turned off because there is nothing different to show.
            if (this.colorButtons)
            {
                this.navToolBar1.ImageList = hotList;
                this.navToolBar2.ImageList = hotList;
            }
            else
            {
                this.navToolBar1.ImageList = normalList;
                this.navToolBar2.ImageList = normalList;
            }
            if (colorWhenHover && !colorButtons)
            {
                this.navToolBar1.ImageListHi = hotList;
                this.navToolBar2.ImageListHi = hotList;
                this.navToolBar1.UseImageListHi = true;
                this.navToolBar2.UseImageListHi = true;
            }
            else
            {
                this.navToolBar1.UseImageListHi = false;
                this.navToolBar2.UseImageListHi = false;
            }
            ControlEndUpdate(true);
        }
        #endregion

		#endregion

		#region ** properties

		/// <summary>
		/// <para>Gets or sets the text associated with this control.</para>
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			// The control's Text is the position box text while that box is visible, and an empty
			// string otherwise. Setting Text while the box is hidden does nothing.
			get
			{
				if (txtPosition.Visible)
					return txtPosition.Text;
				else
					return string.Empty;
			}

			set
			{
				if (txtPosition.Visible)
					txtPosition.Text = value;
			}
		}

		/// <summary>
		/// Occurs when the Text property value changes.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1DbNavigator.TextChanged", "Occurs when the Text property value changes.")]
		[Browsable(true)]public event EventHandler TextChanged;

		/// <summary>
		/// Raises the TextChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			// Raises this class's own TextChanged event. _OnPositionTextChanged calls this after
			// each edit of the position box.
			if (TextChanged != null) TextChanged(this, e);
		}

		/// <summary>
		/// <para>Gets or sets the foreground color of the control.</para>
		/// </summary>
		public override System.Drawing.Color ForeColor
		{
			get 
			{
				return base.ForeColor;
			}
			set 
			{
				// ForeColor is pushed straight to both labels and the position box.
				// OnForeColorChanged then applies the style checks.
				base.ForeColor = value;
				labRecord.ForeColor = value;
				labCount.ForeColor = value;
				txtPosition.ForeColor = value;
			}
		}

		/// <summary>
		/// <para>Gets or sets the background color of the control.</para>
		/// </summary>
		public override Color BackColor
		{
			get 
			{ 
				return base.BackColor;
			}
			set
			{
				// BackColor is pushed to the labels, the position box and both tool strips. The
				// strips go through SetStripProperty so that a default color restores their own
				// default.
				base.BackColor = value;
				labRecord.BackColor = value;
				labCount.BackColor = value;
				txtPosition.BackColor = value;
				SetStripProperty(navToolBar1, value);
				SetStripProperty(navToolBar2, value);
			}
		}
		/// <summary>
		/// <para>Sets the back color to its default value.</para>
		/// </summary>
		public override void ResetBackColor() 
		{
			base.ResetBackColor(); 
			navToolBar1.ResetBackColor(); 
			navToolBar2.ResetBackColor(); 
		}
		/// <summary>
		/// When the value equals the control default, the strip's BackColor is reset instead of
		/// being assigned, so the strip falls back to its own default color.
		/// </summary>
		private void SetStripProperty(System.Windows.Forms.ToolStrip ctl, Color value)
		{
			if (value == DefaultBackColor) ctl.ResetBackColor(); else ctl.BackColor = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Height and Width properties are automatically calculated and the control size updates when its content changes.
        /// </summary>
		[C1Description("C1DbNavigator.AutoSize", "Specifies if navigator buttons have color bitmaps."), 
		C1Category("Behavior"),
		DefaultValue(true)]
		public override bool AutoSize
		{ 
			get
			{
				return base.AutoSize; 
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <summary>
		/// Gets or sets an indicator specifying if navigator buttons have color bitmaps.
		/// </summary>
		
		[C1Description("C1DbNavigator.ColorButtons", "Specifies if navigator buttons have color bitmaps."), 
		C1Category("Appearance"),
		DefaultValue(false),
		Localizable(true)]
		public bool ColorButtons
		{
			get { return colorButtons;}
			set
			{
				// Changing this flag rebuilds the image lists, which swaps which list each strip
				// uses.
				if (colorButtons != value)
				{
					colorButtons = value;
                    this.CreateButtonImageLists();
				}
			}
		}

		/// <summary>
		/// Gets or sets an indicator specifying if navigator buttons show color bitmaps when the mouse hovers over them.
		/// </summary>
		/// 
		[C1Description("C1DbNavigator.ColorWhenHover", "If True, navigator buttons show color bitmaps when the mouse hovers over them."), 
		C1Category("Appearance"),
		DefaultValue(true),
		Localizable(true)]
		public bool ColorWhenHover
		{
			get { return colorWhenHover;}
			set
			{
				if (colorWhenHover != value)
				{
					// A value that differs from the current style's value switches the control to
					// Custom before it is stored.
					if (_vsProvider.IsStyledProperty("ColorWhenHover") && !_vsProvider.PropertyHasStyleValue(this, "ColorWhenHover", value))
						ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom); 
					colorWhenHover = value;
					this.CreateButtonImageLists();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of button style border for navigator buttons.
		/// </summary>
		
		[C1Description("C1DbNavigator.BorderStyle", "Navigator border style."), 
		C1Category("Appearance"),
		DefaultValue(BorderStyle.None),
		Localizable(true)]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set
			{
				if (base.BorderStyle != value)
				{
					// Same rule as ColorWhenHover: a border that differs from the style's value
					// moves the control to Custom.
					if (_vsProvider.IsStyledProperty("BorderStyle") && !_vsProvider.PropertyHasStyleValue(this, "BorderStyle", value))
						ControlPropertySetter.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom); 
					base.BorderStyle = value; 
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of button style for navigator buttons.
		/// </summary>
		
		[C1Description("C1DbNavigator.ButtonStyle", "Navigator button style."), 
		C1Category("Behavior"),
		DefaultValue(NavigatorButtonStyleEnum.Flat),
		Localizable(true),
		Obsolete("This property is deprecated and is no longer in use.")]
		public NavigatorButtonStyleEnum ButtonStyle
		{
			get { return buttonStyle; }
			set
			{
				if (buttonStyle != value)
				{
					this.SuspendLayout();
					this.navToolBar1.SuspendLayout();
					this.navToolBar2.SuspendLayout();
					buttonStyle = value;
					this.navToolBar2.ResumeLayout(false);
					this.navToolBar1.ResumeLayout(false);
					this.ResumeLayout(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets vertical alignment of navigator buttons.
		/// </summary>
		
		[C1Description("C1DbNavigator.VerticalAlign", "Vertical alignment of navigator buttons."), 
		C1Category("Appearance"),
		DefaultValue(NavigatorVerticalAlignEnum.Middle),
		Localizable(true)]
		public NavigatorVerticalAlignEnum VerticalAlign
		{
			get { return verticalAlign; }
			set
			{
				// Stores the alignment and forces a layout pass.
				if (verticalAlign != value)
				{
					verticalAlign = value;
					this.PerformLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets vertical margin between navigator border and the buttons.
		/// </summary>
		
		[C1Description("C1DbNavigator.VerticalIndent", "Vertical margin between the border and the buttons."), 
		C1Category("Appearance"),
		DefaultValue(0),
		Localizable(true),
		Obsolete("Use Padding if desired."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VerticalIndent
		{
			get { return 0;}
			set { }
		}

		/// <summary>
		/// Gets or sets horizontal margin between navigator border and the buttons.
		/// </summary>
		
		[C1Description("C1DbNavigator.HorizontalIndent", "Horizontal margin between the border and the buttons."), 
		C1Category("Appearance"),
		DefaultValue(2),
		Localizable(true),
		Obsolete("Use Padding if desired."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HorizontalIndent
		{
			get { return 0;}
			set { }
		}

		/// <summary>
		/// Gets or sets the ImageList to use when displaying button images without highlighting.
		/// </summary>
		
		[C1Description("C1DbNavigator.ImageList", "Gets or sets the ImageList to use when displaying button images without highlighting."), 
		C1Category("Behavior"),
		DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageList
		{
			get { return monoImageList; }
			set
			{
				// Changing the list rebuilds the working images at once, except during
				// initialization, when EndInit does it.
				if (!Equals(monoImageList, value))
				{
					monoImageList = value;
					if (!inBeginInit)
                    {
						CreateButtonImageLists();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the ImageList to use when displaying button images in highlighted state.
		/// </summary>
		
		[C1Description("C1DbNavigator.ImageListHighlight", "Gets or sets the ImageList to use when displaying button images in highlighted state."), 
		C1Category("Behavior"),
		DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageListHighlight
		{
			get { return highlightImageList; }
			set
			{
				if (!Equals(highlightImageList, value))
				{
					highlightImageList = value;
					if (!inBeginInit)
                    {
						CreateButtonImageLists();
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether tooltips are shown for the buttons.
		/// </summary>
		[C1Description("C1DbNavigator.ShowToolTips", "Indicates whether tooltips are shown for the buttons."), 
		C1Category("Behavior"),
		DefaultValue(true),
		Localizable(true)]
		public bool ShowToolTips
		{
			get { return showTooltips;}
			set
			{
				// Applied directly to both tool strips' tooltip switch; the texts themselves are
				// untouched.
				if (showTooltips != value)
				{
					showTooltips = value;
					this.navToolBar1.ShowItemToolTips = value;
					this.navToolBar2.ShowItemToolTips = value;
				}
			}
		}
		

		#region ** button appearance properties
		/// <summary>
		/// Gets or sets the start time delay in milliseconds for automatic navigation.
		/// </summary>
		
		[C1Description("C1DbNavigator.MoveDelayFirst", "Time delay in milliseconds after pressing Next/Previous button before automatic scrolling begins."), 
		C1Category("Behavior"),
		DefaultValue(500),
		Localizable(true)]
		public int MoveDelayFirst
		{
			get { return moveDelayFirst;}
			set
			{
				// Values of 0 or below throw ArgumentException, so the timer interval is always
				// positive.
				if (value > 0)
				{
					moveDelayFirst = value;
				}
				else 
                {
					throw new ArgumentException();
				}
			}
		}

		/// <summary>
		/// Gets or sets the time delay in milliseconds between row moves in automatic navigation.
		/// </summary>
		
		[C1Description("C1DbNavigator.MoveDelayNext", "Time delay in milliseconds between row moves in automatic scrolling."), 
		C1Category("Behavior"),
		DefaultValue(250),
		Localizable(true)]
		public int MoveDelayNext
		{
			get { return moveDelayNext;}
			set
			{
				if (value > 0)
				{
					moveDelayNext = value;
				}
				else 
                {
					throw new ArgumentException();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of rows to skip when the user presses PageUp/Down.
		/// </summary>
		
		[C1Description("C1DbNavigator.PageSize", "Number of rows to skip when the user presses PageUp/Down."), 
		C1Category("Behavior"),
		DefaultValue(10),
		Localizable(true)]
		public int PageSize
		{
			get { return pageSize; }
			// Negative values are ignored and the previous size is kept.
			set { if (value >= 0) pageSize = value; }
		}

		/// <summary>
		/// Specifies if the editable row position field and row captions are visible on the navigator.
		/// </summary>
		
		[C1Description("C1DbNavigator.PositionVisible", "Specifies whether the editable row position field and row captions are visible in the navigator."), 
		C1Category("Behavior"),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.All)]
		public bool PositionVisible
		{
			get { return positionVisible; }
			set
			{
				// Hiding the position parts also removes the control from the Tab order. Showing
				// them restores the TabStop value last requested through the TabStop property.
				if (positionVisible != value)
				{
					positionVisible = value;

					if (positionVisible)
					{
						base.TabStop = tabStop;
					}
					else
					{
                        base.TabStop = false;
					}

					this.PerformLayout();
				}
			}
		}


		/// <summary>
		/// Hide base's TabStop.
		/// </summary>
		[TypeConverter(typeof(TabStopPropertyConverter))]
		public new bool TabStop 
		{
			get { return base.TabStop; }
			set
			{
				// The requested value is remembered in tabStop but reaches the base property only
				// while the position parts are visible.
				if (value != tabStop)
				{
					tabStop = value;
					if (positionVisible)
					{
						base.TabStop = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets flags enumeration specifying which buttons are visible
		/// </summary>
		
		[C1Description("C1DbNavigator.VisibleButtons", "Flags enumeration specifying which buttons are visible."), 
		C1Category("Behavior"),
		DefaultValue(NavigatorButtonFlags.Navigation),
		Localizable(true)]
        public NavigatorButtonFlags VisibleButtons
        {
            get { return visibleButtons; }
            set
            {
                // A mask accepted by the validator is stored and triggers layout, which shows and
                // hides the buttons and resizes the tool strips.
                if (updatePositionFlagsValidator.NeedsUpdate(visibleButtons, value))
                {
                    visibleButtons = value;
                    this.PerformLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets flags enumeration specifying which buttons are enabled
        /// </summary>
        
        [C1Description("C1DbNavigator.EnabledButtons", "Flags enumeration specifying which buttons are enabled."), 
        C1Category("Behavior"),
        DefaultValue(NavigatorButtonFlags.All),
        Localizable(true)]
        public NavigatorButtonFlags EnabledButtons
        {
            get { return enabledButtons; }
            set
            {
                if (updateEnabledFlagsValidator.NeedsUpdate(enabledButtons, value))
                {
                    // During auto-repeat, clearing the bit of the button being held sets its limit
                    // flag instead of disabling it. Setting the bit again clears the flag.
                    // btPositionChanged then recomputes every state with the new mask.
                    if (autoRepeat == RepeatDirection.Previous)
                        previousLimitReached = (value & NavigatorButtonFlags.Previous) == 0;
                    if (autoRepeat == RepeatDirection.Next)
                        nextLimitReached = (value & NavigatorButtonFlags.Next) == 0;

                    enabledButtons = value;
                    btPositionChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether a confirmation dialog is shown before deleting a record.
        /// </summary>
        
        [C1Description("C1DbNavigator.ConfirmDelete", "Whether a confirmation dialog is shown before deleting a record."), 
        C1Category("Behavior"),
        DefaultValue(true),
        Localizable(true)]
        public bool ConfirmDelete
        {
            get { return confirmDelete; }
            set { confirmDelete = value; }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the control in focus should be validated before a button click 
        /// is handled by the navigator.
        /// </summary>
        
        [C1Description("C1DbNavigator.CausesFormValidation", "Whether the control in focus should be validated before a button click is handled by the navigator."), 
        C1Category("Behavior"),
        DefaultValue(true)]
        public bool CausesFormValidation
        {
            get { return causesFormValidation; }
            set { causesFormValidation = value; }
        }

        /// <summary>
        /// Gets or sets the data source that the control is bound to.
        /// </summary>
        
        [C1Description("C1DbNavigator.DataSource", "The data source object to which the control is bound."),
        C1Category("Data"),
        DefaultValue(null),
        TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"),
        RefreshProperties(RefreshProperties.Repaint),
        MergableProperty(false)]
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                // During initialization the value is only cached, and EndInit binds it. Otherwise
                // the new source is tried with the current DataMember; if that throws, it is tried
                // with an empty member, and a second failure is ignored.
                if (inBeginInit)
                {
                    desiredDataSource = value;
                    dataBindingAlreadySet = false;
                    return;
                }

                // Assigning null also clears DataMember, after _SetDataBinding has already dropped
                // the binding.
                if (!Equals(value, dataSource))
                {
                    try
                    {
                        _SetDataBinding(value, dataMember);
                        if (value == null)
                        {
                            dataMember = "";
                        }
                    }
                    catch (Exception)
                    {
                        try
                        {
                            _SetDataBinding(value, "");
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// For multi-table data sources, specifies a specific table to which the control is bound.
        /// </summary>
        
        [C1Description("C1DbNavigator.DataMember", "For multi-table data sources, specifies a specific table to which the control is bound."),
        C1Category("Data"),
        DefaultValue(""),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design",
        typeof(System.Drawing.Design.UITypeEditor)),
        MergableProperty(false)]
        public string DataMember
        {
            get { return dataMember; }
            set
            {
                // Cached during initialization like DataSource. With a source present, the change
                // goes through SetDataBinding, which rebinds the old values if the new member
                // fails. Without a source the member is just stored.
                if (inBeginInit)
                {
                    desiredDataMember = value;
                    dataBindingAlreadySet = false;
                    return;
                }

                if (dataSource != null)
                {
                    this.SetDataBinding(dataSource, value);
                }
                else
                {
                    dataMember = value;
                }
            }
        }

        /// <summary>
        /// Gets the number of rows currently displayed by the navigator.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowCount
        {
            get
            {
                // Row count of the bound list, or -1 when no CurrencyManager is set.
                if (currencyManager != null)
                {
                    return currencyManager.Count;
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets or sets the index of the current row.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Position
        {
            get
            {
                if (currencyManager != null)
                {
                    return currencyManager.Position;
                }
                return -1;
            }
            set
            {
                // Out-of-range values are clamped instead of rejected. With 5 rows, 9 becomes 4
                // and -3 becomes 0. With no rows, or an unchanged value, nothing happens.
                if ((currencyManager != null) && (currencyManager.Position != value))
                {
                    int cnt = currencyManager.Count;
                    if (cnt > 0)
                    {
                        if (value < 0)
                        {
                            currencyManager.Position = 0;
                        }
                        else if (value >= cnt)
                        {
                            currencyManager.Position = cnt - 1;
                        }
                        else
                        {
                            currencyManager.Position = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the object that implements the <see cref="System.Windows.Forms.CurrencyManager"/> instance used
        /// to track the data bound items.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CurrencyManager CurrencyManager
        {
            get
            {
                return currencyManager;
            }
            set
            {
                // Moving to another manager detaches both handlers from the old one before
                // attaching them to the new one, so events from a replaced manager no longer reach
                // the navigator.
                if (!Equals(currencyManager, value))
                {
                    if (currencyManager != null)
                    {
                        currencyManager.PositionChanged -= new EventHandler(_OnPositionChanged);
                        currencyManager.ItemChanged -= new ItemChangedEventHandler(_OnItemChanged);
                    }

                    currencyManager = value;

                    if (currencyManager != null)
                    {
                        currencyManager.PositionChanged += new EventHandler(_OnPositionChanged);
                        currencyManager.ItemChanged += new ItemChangedEventHandler(_OnItemChanged);
                    }

                    btPositionChanged();
                }
				// Set even when the manager is unchanged, so EndInit knows the binding was given
				// directly and skips the cached DataSource/DataMember.
				dataBindingAlreadySet = true;                
            }
        }

        /// <summary>
        /// Gets or sets the size of navigator button bitmaps.
        /// </summary>
        
        [C1Description("C1DbNavigator.ButtonSize", "The size of navigator buttons."),
        C1Category("Appearance"),
        RefreshProperties(RefreshProperties.Repaint),
        Localizable(true)]
        public Size ButtonSize
        {
            get { return buttonSize; }
            set
            {
                // Size.Empty restores the default. The default size makes the items auto-size with
                // 16x16 image scaling; any other size fixes every item at that size and scales
                // images to it. The image lists are then rebuilt for the new image size (button
                // size minus 6).
                if (value == Size.Empty)
                    value = defaultButtonSize;
                if (buttonSize != value)
                {
                    this.SuspendLayout();
                    buttonSize = value;
                    bool isDefaultButtonSize = false;
                    foreach (ToolStripItem item in this.navToolBar1.Items)
                    {
                        // isDefaultButtonSize is set only in this first loop, which is enough
                        // because the first tool strip always holds First and Previous.
                        if (this.buttonSize == defaultButtonSize)
                        {
                            item.Size = buttonSize;
                            item.AutoSize = true;
                            isDefaultButtonSize = true;
                        }
                        else
                        {
                            item.AutoSize = false;
                            item.Size = buttonSize;
                        }
                    }
                    foreach (ToolStripItem item in this.navToolBar2.Items)
                    {
                        if (this.buttonSize == defaultButtonSize)
                        {
                            item.Size = buttonSize;
                            item.AutoSize = true;
                        }
                        else
                        {
                            item.AutoSize = false;
                            item.Size = buttonSize;
                        }
                    }
                    if (isDefaultButtonSize)
                    {
                        this.navToolBar1.ImageScalingSize = new Size(16, 16);
                        this.navToolBar2.ImageScalingSize = new Size(16, 16);
                    }
                    else
                    {
                        this.navToolBar1.ImageScalingSize = buttonSize;
                        this.navToolBar2.ImageScalingSize = buttonSize;
                    }
                    this.CreateButtonImageLists();
                    this.ResumeLayout();
                    this.PerformLayout();
                }
            }
        }

        /// <summary>
        /// By default, ButtonSize resets to (23, 22).
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeButtonSize()
        {
            // Only sizes other than 23x22 are written by the designer.
            return buttonSize != defaultButtonSize;
        }

        /// <summary>
        /// Reset ButtonSize to its default value.
        /// </summary>
        protected void ResetButtonSize()
        {
            ButtonSize = defaultButtonSize;
        }

        /// <summary>
        /// Gets or sets how the text is positioned relative to the image on navigator buttons.
        /// </summary>
        
        [C1Description("C1DbNavigator.ButtonTextAlign", "Controls how the text is positioned relative to the image in navigator buttons."),
        C1Category("Appearance"),
        DefaultValue(NavigatorButtonTextAlignEnum.Underneath),
        Localizable(true)]
        public NavigatorButtonTextAlignEnum ButtonTextAlign
        {
            get
            {
                return buttonTextAlign;
            }
            set
            {
                if (buttonTextAlign != value)
                {
                    ControlBeginUpdate();
                    buttonTextAlign = value;
                    // Right puts the image before the text, and Underneath puts it above the text.
                    // Other enum values leave the items unchanged. Layout is suspended around the
                    // loops and a full navigator layout follows.
                    switch (buttonTextAlign)
                    {
                        case(NavigatorButtonTextAlignEnum.Right):
                            foreach (ToolStripItem item in this.navToolBar1.Items)
                            {
                                item.TextImageRelation = TextImageRelation.ImageBeforeText;
                                item.AutoSize = true;
                            }

                            foreach (ToolStripItem item in this.navToolBar2.Items)
                            {
                                item.TextImageRelation = TextImageRelation.ImageBeforeText;
                                item.AutoSize = true;
                            }
                            break;
                        case(NavigatorButtonTextAlignEnum.Underneath):
                            foreach (ToolStripItem item in this.navToolBar1.Items)
                            {
                                item.TextImageRelation = TextImageRelation.ImageAboveText;
                                item.AutoSize = true;
                            }

                            foreach (ToolStripItem item in this.navToolBar2.Items)
                            {
                                item.TextImageRelation = TextImageRelation.ImageAboveText;
                                item.AutoSize = true;
                            }
                            break;
                    }
                    this.ControlEndUpdate(true);
                    LayoutDBNavigator();
                }
            }
        }

        #endregion

        #region ** string properties
        /// <summary>
        /// <para>Gets or sets texts for navigator buttons</para>
        /// </summary>
        
        [C1Description("C1DbNavigator.ButtonTexts", "Gets or sets the texts displayed on the buttons."), 
        C1Category("Behavior"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)]
        public UIStrings ButtonTexts
        {
            get { return uiTexts; }
        }

        /// <summary>
        /// Determines whether ButtonTexts should be persisted.
        /// </summary>
        /// <returns>True if ButtonTexts should be persisted.</returns>
        protected bool ShouldSerializeButtonTexts()
        {
            // Each of the three collections decides for itself whether it holds anything other
            // than its defaults.
            return uiTexts.ShouldSerialize();
        }

        /// <summary>
        /// Reset ButtonTexts to its default value (empty collection).
        /// </summary>
        protected void ResetButtonTexts()
        {
            uiTexts.Reset();
        }

        /// <summary>
        /// Button texts change item widths, so the texts are rebuilt and the navigator is laid out
        /// again.
        /// </summary>
        private void UITextsChanged(object sender, EventArgs e)
        {
            CreateUITexts();
            this.PerformLayout();
        }

        /// <summary>
        /// <para>Gets or sets the table of tooltips for navigator buttons</para>
        /// </summary>
        
        [C1Description("C1DbNavigator.ButtonToolTips", "The string collection defining navigator button tooltips."), 
        C1Category("Behavior"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)]
        public UIStrings ButtonToolTips
        {
            get { return uiToolTips; }
        }

        /// <summary>
        /// Determines whether ButtonToolTips should be persisted.
        /// </summary>
        /// <returns>True if ButtonToolTips should be persisted.</returns>
        protected bool ShouldSerializeButtonToolTips()
        {
            return uiToolTips.ShouldSerialize();
        }

        /// <summary>
        /// Reset ButtonToolTips to its default value (empty collection).
        /// </summary>
        protected void ResetButtonToolTips()
        {
            uiToolTips.Reset();
        }

        private void UIToolTipsChanged(object sender, EventArgs e)
        {
            // Tooltips are rebuilt at once except during initialization; EndInit then calls
            // CreateUIToolTips.
            if (!inBeginInit)
            {
                CreateUIToolTips();
            }
        }

        /// <summary>
        /// <para>Gets or sets texts for navigator captions</para>
        /// </summary>
        
        [C1Description("C1DbNavigator.UIStrings", "Gets the collection of user interface strings."), 
        C1Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)]
        public UIStrings UIStrings
        {
            get { return uiCaptions; }
        }

        /// <summary>
        /// Determines whether UIStrings should be persisted.
        /// </summary>
        /// <returns>True if UIStrings should be persisted.</returns>
        protected bool ShouldSerializeUIStrings()
        {
            return uiCaptions.ShouldSerialize();
        }

        /// <summary>
        /// Reset UIStrings to its default value (empty collection).
        /// </summary>
        protected void ResetUIStrings()
        {
            uiCaptions.Reset();
        }

        private void UICaptionsChanged(object sender, EventArgs e)
        {
            // Captions are reapplied except during initialization; EndInit calls
            // RecalcControlStrings.
            if (!inBeginInit)
            {
                RecalcControlStrings();
            }
        }

        /// <summary>
        /// Gets or sets the navigator captions as a string array.
        /// <para>Please use the UIStrings property instead.</para>
        /// </summary>
        [Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(true)]
        public string[] Captions
        {
            // Array form of the caption values, used to read and write them all at once.
            get { return uiCaptions.SaveValuesToStringArray(); }
            set { uiCaptions.RestoreValuesFromStringArray(value); }
        }

        /// <summary>
        /// Gets or sets the button tooltips as a string array.
        /// <para>Please use the ButtonToolTips property instead.</para>
        /// </summary>
        [Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Localizable(true)]
        public string[] ToolTips
        {
            get { return uiToolTips.SaveValuesToStringArray(); }
            set { uiToolTips.RestoreValuesFromStringArray(value); }
        }

        /// <summary>
		/// Gets or sets an ErrorProvider object used to indicate error state of the current data row.
		/// </summary>
		
		[C1Description("C1DbNavigator.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the current data row."), 
		C1Category("Behavior"),
		TypeConverter(typeof(ErrorProviderConverter)),
		DefaultValue(null)]
		public ErrorProvider ErrorProvider
		{
			get
			{
				// The first read after assignment binds an ErrorProvider with no container to the
				// container found for this control.
				if (errorProvider != null && errorProvider.ContainerControl == null)
				{
					errorProvider.ContainerControl = StringHelper.FindContainerControl(this);
				} 
				return errorProvider; 
			}
			set { errorProvider = value; }
		}

		#endregion

		#region ** cursor

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse is over the navigator buttons.
		/// </summary>
		[C1Description("C1DbNavigator.ButtonCursor", "The cursor that is displayed when the mouse is over the navigator buttons."),
		C1Category("Appearance")]
        public Cursor ButtonCursor
        {
            get { return this.navToolBar1.Cursor; }
            set
            {
                // Both tool strips always share the same cursor, so the first one is read as the
                // current value and the change event is raised only on a real change.
                if (!Equals(value, this.navToolBar1.Cursor))
                {
                    this.navToolBar1.Cursor = value;
                    this.navToolBar2.Cursor = value;
                    OnButtonCursorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// By default, ButtonCursor resets to Cursors.Arrow.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeButtonCursor()
        {
            // Arrow is the default cursor, so only other cursors are serialized.
            return !System.Windows.Forms.Cursors.Arrow.Equals(this.navToolBar1.Cursor);
        }

        /// <summary>
        /// Reset ButtonCursor to its default value.
        /// </summary>
        protected void ResetButtonCursor()
        {
            ButtonCursor = System.Windows.Forms.Cursors.Arrow;
        }

        #endregion

        #region ** hiding base members

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set { base.RightToLeft = value; }
        }

        /// <summary>
        /// This event is not relevant for this class.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler RightToLeftChanged;

        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Raises the hiding RightToLeftChanged event declared by this class.
            if (RightToLeftChanged != null) RightToLeftChanged(this, e);
        }

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}

			set
			{
				base.AutoScroll = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}

			set
			{
				base.AutoScrollMargin = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}

			set
			{
				base.AutoScrollMinSize = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new Point AutoScrollPosition
		{
			get
			{
				return base.AutoScrollPosition;
			}
			set
			{
				base.AutoScrollPosition = value; 
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new DockPaddingEdges DockPadding
		{
			get { return base.DockPadding;}
		}

		#endregion

		#endregion

		#region ** methods

		private XpTheme cout;
		internal XpTheme XpTheme
		{
			get
			{
				// Created on first use and disposed in Dispose.
				if (cout == null)
					cout = new XpTheme(this, false);
				return cout;
			}
		}

		/// <summary>
		/// Invokes a specified action of controlled data source like it happens when the user clicks on the navigator button.
		/// </summary>
		/// <param name="button">NavigatorButtonEnum value specifying the action to be invoked.</param>
		public void ClickButton(NavigatorButtonEnum button)
		{
            // Form validation runs first, and a failed validation cancels the request. Each action
            // then runs only if its button is currently enabled, so programmatic clicks obey the
            // same state as mouse clicks. Previous and Next are also blocked while their
            // auto-repeat limit flag is set.
            if (!ValidateData())
				return;
            switch (button)
            {
                case (NavigatorButtonEnum.First):
                    if (buttonFirst.Enabled)
                        _OnButtonFirst();
                    break;
                case (NavigatorButtonEnum.Previous):
                    if (buttonPrevious.Enabled && !previousLimitReached)
                        _OnButtonPrevious();
                    break;
                case (NavigatorButtonEnum.Next):
                    if (buttonNext.Enabled && !nextLimitReached)
                        _OnButtonNext();
                    break;
                case (NavigatorButtonEnum.Last):
                    if (buttonLast.Enabled)
                        _OnButtonLast();
                    break;
                case (NavigatorButtonEnum.Add):
                    if (buttonAdd.Enabled)
                        _OnButtonAdd();
                    break;
                case (NavigatorButtonEnum.Delete):
                    if (buttonDelete.Enabled)
                        _OnButtonDelete();
                    break;
                case (NavigatorButtonEnum.Edit):
                    if (buttonEdit.Enabled)
                        _OnButtonEdit();
                    break;
                case (NavigatorButtonEnum.Apply):
                    if (buttonApply.Enabled)
                        _OnButtonApply();
                    break;
                case (NavigatorButtonEnum.Cancel):
                    if (buttonCancel.Enabled)
                        _OnButtonCancel();
                    break;
                case (NavigatorButtonEnum.Update):
                    if (buttonUpdate.Enabled)
                        _OnButtonUpdate();
                    break;
                case (NavigatorButtonEnum.Refresh):
                    if (buttonRefresh.Enabled)
                        _OnButtonRefresh();
                    break;
            }
        }

        #region Localized strings recalculation

        /// <summary>
        /// Caption 0 labels the record, caption 1 formats the count, caption 2 is shown with no
        /// binding or in design mode, and caption 3 is shown for an empty list. With rows present,
        /// the position text is left to btPositionChanged.
        /// </summary>
        private void RecalcControlStrings()
		{
			labRecord.Text = uiCaptions.GetValueAt(0);
			int cnt = 0;
			if (currencyManager != null && !DesignMode)
			{
				cnt = currencyManager.Count;
				if (cnt == 0)
				{
					SetPosition(uiCaptions.GetValueAt(3));
				}
			}
			else
			{
				SetPosition(uiCaptions.GetValueAt(2));
			}
            // The count is formatted with the current culture, and 0 is used when unbound or in
            // design mode.
            labCount.Text = string.Format(CultureInfo.CurrentCulture, uiCaptions.GetValueAt(1), cnt);

			if (PositionVisible)
			{
				this.PerformLayout();
			}
		}

		private void CreateUITexts()
		{
			// Once any button text is customized, every button left at its default gets a single
			// space as its text instead of an empty string, giving it a text line like the
			// customized ones.
			string space = uiTexts.ShouldSerialize() ? " " : "";
            buttonFirst.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.First) ? space : uiTexts[(int)NavigatorButtonEnum.First];
            buttonPrevious.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Previous) ? space : uiTexts[(int)NavigatorButtonEnum.Previous];
            buttonNext.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Next) ? space : uiTexts[(int)NavigatorButtonEnum.Next];
            buttonLast.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Last) ? space : uiTexts[(int)NavigatorButtonEnum.Last];
            buttonAdd.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Add) ? space : uiTexts[(int)NavigatorButtonEnum.Add];
            buttonDelete.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Delete) ? space : uiTexts[(int)NavigatorButtonEnum.Delete];
            buttonEdit.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Edit) ? space : uiTexts[(int)NavigatorButtonEnum.Edit];
            buttonApply.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Apply) ? space : uiTexts[(int)NavigatorButtonEnum.Apply];
            buttonCancel.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Cancel) ? space : uiTexts[(int)NavigatorButtonEnum.Cancel];
            buttonUpdate.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Update) ? space : uiTexts[(int)NavigatorButtonEnum.Update];
            buttonRefresh.Text = uiTexts.IsDefault((int)NavigatorButtonEnum.Refresh) ? space : uiTexts[(int)NavigatorButtonEnum.Refresh];
		}

		/// <summary>
		/// Tooltips are indexed by NavigatorButtonEnum values, so the collection order must match
		/// that enum.
		/// </summary>
		private void CreateUIToolTips()
		{
            buttonFirst.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.First];
            buttonPrevious.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Previous];
            buttonNext.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Next];
            buttonLast.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Last];
            buttonAdd.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Add];
            buttonDelete.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Delete];
            buttonEdit.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Edit];
            buttonApply.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Apply];
            buttonCancel.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Cancel];
            buttonUpdate.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Update];
            buttonRefresh.ToolTipText = uiToolTips[(int)NavigatorButtonEnum.Refresh];
		}
        #endregion

        #region Navigator layout

        /// <summary>
        /// Appends source images at the indices the target does not have yet, so images already in
        /// the target are never replaced. A source with no more images than the target adds
        /// nothing.
        /// </summary>
        private void CopyImagesToImageList(ImageList target, ImageList source)
        {
            if (target != null)
            {
                ImageList.ImageCollection targetImages = target.Images;
                ImageList.ImageCollection sourceImages = source.Images;
                while (targetImages.Count < sourceImages.Count)
                {
                    targetImages.Add(sourceImages[targetImages.Count]);
                }
            }
        }

        /// <summary>
		/// <para>Called when the control should layout its child controls, using its currently active layout engine.</para>
		/// </summary>
		/// <param name="e">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
            // Layout errors are swallowed so that a failed measurement during a layout pass does
            // not escape from OnLayout.
            try
            {
                LayoutDBNavigator();
            }
            catch { }
		}

		/// <summary>
		/// Measures text with the control's font. For labels, the mnemonic setting decides whether
		/// an ampersand counts as a hotkey prefix or as text.
		/// </summary>
		private static SizeF MeasureControl(string text, Control control)
		{
			using (Graphics gr = control.CreateGraphics())
			{
				using (StringFormat sf = new StringFormat())
				{
					if (control is Label)
					{
						if (!((Label)control).UseMnemonic)
							sf.HotkeyPrefix = HotkeyPrefix.None;
						else
							sf.HotkeyPrefix = HotkeyPrefix.Hide;
                    }
                    return gr.MeasureString(text, control.Font, PointF.Empty, sf);
				}
			}
        }

        /// <summary>
        /// Preferred size when AutoSize is on: the widths of the visible parts are summed the same
        /// way LayoutDBNavigator places them, and the height is the tallest part. During
        /// initialization it returns Size.Empty.
        /// </summary>
        private Size CalcPreferredSize()
        {
            if (inBeginInit)
                return Size.Empty;

            // Width starts at the left padding, and the right padding and both border widths are
            // added at the end.
            int width = ClientRectangle.Left + Padding.Left;
            int height = 0;

            if (positionVisible)
            {
                width += labRecord.Width;
                // Border widths are subtracted because LayoutDBNavigator overlaps adjacent parts
                // by their border width.
                width -= DrawUtil.GetBorderSize(labRecord.BorderStyle).Width;
                height = labRecord.PreferredHeight - labRecord.Padding.Vertical;
            }

            if (ShouldDisplayNavToolbar1())
            {
                width += this.navToolBar1.Width;
                height = Math.Max(height, this.navToolBar1.Height);
            }

            if (positionVisible)
            {
                width += this.txtPosition.Width;
                width -= DrawUtil.GetBorderSize(txtPosition.BorderStyle).Width * 2;
				// Adds the position box spacing: 8 pixels minus the box's own horizontal padding,
				// as in the layout code.
				width += 8 - this.txtPosition.Padding.Horizontal;
                height = Math.Max(height, txtPosition.PreferredHeight - txtPosition.Padding.Vertical);
            }

            if (ShouldDisplayNavToolbar2())
            {
                width += this.navToolBar2.Width;
                height = Math.Max(height, this.navToolBar2.Height);
            }

            if (positionVisible)
            {
                width += labCount.Width;
                width -= DrawUtil.GetBorderSize(labCount.BorderStyle).Width;
                height = Math.Max(height, labCount.PreferredHeight - labCount.Padding.Vertical);
            }

            Size size = DrawUtil.GetBorderSize(BorderStyle);
            return new Size(width + Padding.Right + size.Width * 2, height + Padding.Vertical + size.Height * 2);
        }

		/// <summary>
		/// Retrieves the size of a rectangular area into which the control can be fitted.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for the control.</param>
		/// <returns>An ordered pair of type Size representing the width and height of a rectangle.</returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// With AutoSize on the size comes from CalcPreferredSize and proposedSize is ignored.
			if (AutoSize)
				return CalcPreferredSize();
			return base.GetPreferredSize(proposedSize);
		}

		/// <summary>
		/// Places the parts from left to right: record label, first tool strip, position box,
		/// second tool strip, count label. cur_x advances by each part's width minus overlaps, and
		/// every part is centered vertically in the client height. The padding of labels and the
		/// position box is recomputed to center their text.
		/// </summary>
		private void LayoutDBNavigator()
		{
            if (inBeginInit)
                return;

            this.SuspendLayout();

			int height = ClientRectangle.Height;
            // X positions collected in the first pass and applied together at the end. -1 marks a
            // part that was not laid out.
            int lablx = -1;
			int navl1x = -1;
			int txtx = -1;
			int navl2x = -1;
			int rowx = -1;

			int cur_x = ClientRectangle.Left + Padding.Left;

            labRecord.Visible = positionVisible;
			if (positionVisible)
			{
                // Vertical padding that centers the label text: with height 24 and a text height
                // of 13 (PreferredHeight minus the current padding), top = (24 - 13) / 2 = 5 and
                // bottom = 24 - 13 - 5 = 6, so an odd remainder goes to the bottom.
                int preferredHeight = (height - labRecord.PreferredHeight + labRecord.Padding.Vertical) / 2;
                int bottomHeight = height - labRecord.PreferredHeight + labRecord.Padding.Vertical - preferredHeight;
                labRecord.Padding = new Padding(4, preferredHeight, 4, bottomHeight);

                labRecord.Height = labRecord.PreferredHeight;

				lablx = cur_x;
				// The next part starts one border width to the left, so adjacent borders overlap
				// instead of doubling.
				cur_x += labRecord.Width - DrawUtil.GetBorderSize(labRecord.BorderStyle).Width;
			}

            // Sizes the first tool strip from the visible buttons. It is placed even when hidden,
            // and its width then depends on what CalcDesiredSize returns.
            RecalcNavToolBar1Size();

			navl1x = cur_x;
            cur_x += this.navToolBar1.Width;

            txtPosition.Visible = positionVisible;
			if (positionVisible)
			{
				Size borderSize = DrawUtil.GetBorderSize(txtPosition.BorderStyle);
				// The box is as wide as nine zeros in its font, enough for positions with up to
				// nine digits.
				SizeF strSize = MeasureControl("000000000", txtPosition);
				Padding padding = new Padding();
				if(this._vsProvider != null)
				{
					padding = this._vsProvider.TextboxPadding; 
				}
				int paddingLeft = padding.Left;
				int paddingRight = padding.Right;
				int paddingTop = padding.Top;
				int paddingBottom = padding.Bottom;

				// int.MaxValue in the renderer's padding means no value: left and right become 4,
				// and top and bottom are computed below.
				if(paddingLeft == int.MaxValue) paddingLeft = 4;
				if(paddingRight == int.MaxValue) paddingRight = 4;

				// Without a theme, the box text is centered in the full control height and the box
				// is pulled left by its border. With a theme it is offset 4 pixels, centered
				// against the first tool strip's height, and gets no right padding.
				if (!this.useTheme)
				{
					if(paddingTop == int.MaxValue)
						paddingTop = (height - txtPosition.PreferredHeight + txtPosition.Padding.Vertical) / 2;
					if(paddingBottom == int.MaxValue)
						paddingBottom = height - txtPosition.PreferredHeight + txtPosition.Padding.Vertical - paddingTop;

					cur_x -= borderSize.Width;
					cur_x += 4 - paddingLeft;
				}
				else
				{
					cur_x += 4;
					if(paddingTop == int.MaxValue)
						paddingTop = (this.navToolBar1.Size.Height - txtPosition.PreferredHeight) / 2;
					if(paddingBottom == int.MaxValue)
						paddingBottom = this.navToolBar1.Size.Height - txtPosition.PreferredHeight - paddingTop;
					paddingRight = 0;
				}

				txtx = cur_x;
				// The box takes the full client height, and its padding rather than its height
				// centers the text.
				txtPosition.Size = new Size((int)Math.Round(strSize.Width), height);
                txtPosition.Padding = new Padding(paddingLeft, paddingTop, paddingRight, paddingBottom);

				// Advances past the box minus its border overlap, then adds a 4-pixel gap reduced
				// by the box's right padding.
				cur_x += txtPosition.Width - borderSize.Width;
				cur_x += 4 - txtPosition.Padding.Right;
			}

            RecalcNavToolBar2Size();

            navl2x = cur_x;
            // The second strip's width is added only when any of its buttons is visible. The count
            // label is otherwise placed right after the position box.
            if (ShouldDisplayNavToolbar2())
            {
                cur_x += this.navToolBar2.Width;
            }

            labCount.Visible = positionVisible;
			if (positionVisible)
			{
                int preferredHeight = (height - labCount.PreferredHeight + labCount.Padding.Vertical) / 2;
                int bottomHeight = height - labCount.PreferredHeight + labCount.Padding.Vertical - preferredHeight;
                labCount.Padding = new Padding(4, preferredHeight, 4, bottomHeight);

                labCount.Height = labCount.PreferredHeight;       

				// The count label is shifted left by its border width to overlap the previous
				// part.
				rowx = cur_x - DrawUtil.GetBorderSize(labCount.BorderStyle).Width;
			}

			if (positionVisible)
			{
				// Positions are applied only now, after all widths are known, and each part is
				// centered in the client height.
				labRecord.Location = new Point(lablx, (height - labRecord.Height) / 2);
				txtPosition.Location = new Point(txtx, (height - txtPosition.Height) / 2);
				labCount.Location = new Point(rowx, (height - labCount.Height) / 2);
			}

            if (this.ShouldDisplayNavToolbar1())
            {
                this.navToolBar1.Location = new Point(navl1x, (height - this.navToolBar1.Height) / 2);
            }

            if (this.ShouldDisplayNavToolbar2())
            {
                this.navToolBar2.Location = new Point(navl2x, (height - this.navToolBar2.Height) / 2);
            }

			this.ResumeLayout(true);
		}

		/// <summary>
		/// Indicates that the form should expect some significant attribute changes.
		/// </summary>
		private void ControlBeginUpdate()
		{
            // Suspends layout of this control and every child in the same order ControlEndUpdate
            // resumes them in reverse.
            SuspendLayout();
            labRecord.SuspendLayout();
            navToolBar1.SuspendLayout();
			txtPosition.SuspendLayout();
			navToolBar2.SuspendLayout();
			labCount.SuspendLayout();
		}

		/// <summary>
		/// Indicates that the expected changes are completed and the form should be redrawn.
		/// </summary>
		private void ControlEndUpdate(bool performLayout)
		{
			labCount.ResumeLayout(performLayout);
			navToolBar2.ResumeLayout(performLayout);
			txtPosition.ResumeLayout(performLayout);
            navToolBar1.ResumeLayout(performLayout);
			labRecord.ResumeLayout(performLayout);
			this.ResumeLayout(performLayout);
		}

        /// <summary>
        /// The first tool strip is needed when First or Previous is in the visible mask.
        /// </summary>
        private bool ShouldDisplayNavToolbar1()
        {
            return (visibleButtons & NavigatorButtonFlags.First) != 0 || (visibleButtons & NavigatorButtonFlags.Previous) != 0;
        }

        private bool ShouldDisplayNavToolbar2()
        {
            return (visibleButtons & NavigatorButtonFlags.Next) != 0 || (visibleButtons & NavigatorButtonFlags.Last) != 0
                || (visibleButtons & NavigatorButtonFlags.Add) != 0 || (visibleButtons & NavigatorButtonFlags.Delete) != 0 || (visibleButtons & NavigatorButtonFlags.Edit) != 0
                || (visibleButtons & NavigatorButtonFlags.Apply) != 0 || (visibleButtons & NavigatorButtonFlags.Cancel) != 0 || (visibleButtons & NavigatorButtonFlags.Update) != 0
                || (visibleButtons & NavigatorButtonFlags.Refresh) != 0;
        }

		private void RecalcNavToolBar1Size()
        {
            this.navToolBar1.SuspendLayout();
            // Each button's Tag receives the same boolean as its Visible flag. The strip's size is
            // then taken from CalcDesiredSize, and a Size.Empty result hides the whole strip.
            this.buttonFirst.Tag = this.buttonFirst.Visible = (visibleButtons & NavigatorButtonFlags.First) != 0;
            this.buttonPrevious.Tag = this.buttonPrevious.Visible = (visibleButtons & NavigatorButtonFlags.Previous) != 0;

            Size size1 = this.navToolBar1.CalcDesiredSize();
            this.navToolBar1.Visible = size1 != Size.Empty;
            this.navToolBar1.Size = size1;
            this.navToolBar1.ResumeLayout(true);
        }

		private void RecalcNavToolBar2Size()
        {
            this.navToolBar2.SuspendLayout();
            this.buttonNext.Tag = this.buttonNext.Visible = (visibleButtons & NavigatorButtonFlags.Next) != 0;
            this.buttonLast.Tag = this.buttonLast.Visible = (visibleButtons & NavigatorButtonFlags.Last) != 0;
            this.buttonAdd.Tag = this.buttonAdd.Visible = (visibleButtons & NavigatorButtonFlags.Add) != 0;
            this.buttonDelete.Tag = this.buttonDelete.Visible = (visibleButtons & NavigatorButtonFlags.Delete) != 0;
            this.buttonEdit.Tag = this.buttonEdit.Visible = (visibleButtons & NavigatorButtonFlags.Edit) != 0;
            this.buttonApply.Tag = this.buttonApply.Visible = (visibleButtons & NavigatorButtonFlags.Apply) != 0;
            this.buttonCancel.Tag = this.buttonCancel.Visible = (visibleButtons & NavigatorButtonFlags.Cancel) != 0;
            this.buttonUpdate.Tag = this.buttonUpdate.Visible = (visibleButtons & NavigatorButtonFlags.Update) != 0;
            this.buttonRefresh.Tag = this.buttonRefresh.Visible = (visibleButtons & NavigatorButtonFlags.Refresh) != 0;

            Size size2 = this.navToolBar2.CalcDesiredSize();
            this.navToolBar2.Visible = size2 != Size.Empty;
            this.navToolBar2.Size = size2;
            this.navToolBar2.ResumeLayout(true);
        }

		#endregion

		#region ** sets the position count

		/// <summary>
		/// Writes the position box while disablePositionChangeMsg is set, so the text change is not
		/// parsed back into a position move.
		/// </summary>
		private void SetPosition(string txt)
		{
			disablePositionChangeMsg = true;
			txtPosition.Text = txt;
			disablePositionChangeMsg = false;
		}

		#endregion

		#region ** navigation buttons state
		
		/// <summary>
		/// Recomputes every button state and the position, count and error display from the
		/// CurrencyManager. With rows, First/Previous need a row before the current one and
		/// Next/Last need a row after it. Add and Delete also follow the list's
		/// AllowNew/AllowRemove. In design mode, only the EnabledButtons mask counts. Unbound,
		/// everything except Update and Refresh is disabled.
		/// </summary>
		private void btPositionChanged()
		{
			if (inBeginInit)
				return;
			string error = "";
            ErrorProvider errorProvider;
			if (currencyManager != null && !DesignMode)
			{
				int cnt = currencyManager.Count;
				int pos = currencyManager.Position;

				// An out-of-range position is corrected and the method returns at once. The
				// corrected Position raises PositionChanged, whose handler calls this method again
				// with a valid position.
				if (cnt > 0)
				{
					if (pos < 0 || pos >= cnt)
					{
						if (pos < 0)
                        {
							currencyManager.Position = 0;
                        }
						else
                        {
							currencyManager.Position = cnt - 1;
                        }
						return;
					}
				}

				// notFirstRow first means "a row exists before this one". After the row block it
				// is reused to mean "a row exists after this one" for Next and Last. With 5 rows,
				// position 0 disables First and Previous, and position 4 disables Next and Last.
				bool notFirstRow = pos > 0;

				bool en = Enabled;
				buttonFirst.Enabled = (en && notFirstRow && ((enabledButtons & NavigatorButtonFlags.First) != 0));
				// Previous also stays enabled at row 0 while auto-repeating backward, and it stays
				// enabled when its limit flag is set even though its EnabledButtons bit is
				// cleared. The moves themselves are stopped by the flag checks in ClickButton and
				// the timer handler.
				buttonPrevious.Enabled = (en && (notFirstRow || autoRepeat == RepeatDirection.Previous) && (previousLimitReached || ((enabledButtons & NavigatorButtonFlags.Previous) != 0)));

				if (cnt > 0)
				{
					labRecord.Enabled = en;
					txtPosition.Enabled = en;
					labCount.Enabled = en;

					// The box shows the 1-based position in invariant culture, so position 4 is
					// displayed as "5".
					SetPosition((pos + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
					txtPosition.TextAlign = HorizontalAlignment.Right;

					buttonEdit.Enabled = (en && ((enabledButtons & NavigatorButtonFlags.Edit) != 0));
					buttonApply.Enabled = (en && ((enabledButtons & NavigatorButtonFlags.Apply) != 0));
					buttonCancel.Enabled = (en && ((enabledButtons & NavigatorButtonFlags.Cancel) != 0));

					// Row-level error text comes from the current item when it implements
					// IDataErrorInfo, and is shown through the ErrorProvider at the end.
					IDataErrorInfo di = currencyManager.List[pos] as IDataErrorInfo;
					if (di != null)
                    {
						error = di.Error;
                    }

					notFirstRow = pos < cnt - 1;
				}
				else
				{
					labRecord.Enabled = false;
					txtPosition.Enabled = false;
					labCount.Enabled = false;

					SetPosition(uiCaptions.GetValueAt(3));
					txtPosition.TextAlign = HorizontalAlignment.Center;

					buttonEdit.Enabled = false;
					buttonApply.Enabled = false;
					buttonCancel.Enabled = false;

					notFirstRow = false;
				}

				// Next follows the same pattern as Previous: it stays enabled at the last row
				// during forward auto-repeat, or while its limit flag is set.
				buttonNext.Enabled = (en && (notFirstRow || autoRepeat == RepeatDirection.Next) && (nextLimitReached || ((enabledButtons & NavigatorButtonFlags.Next) != 0)));
				buttonLast.Enabled = (en && notFirstRow && ((enabledButtons & NavigatorButtonFlags.Last) != 0));

				this.labCount.Text = string.Format(CultureInfo.CurrentCulture, uiCaptions.GetValueAt(1), cnt);

				// For an IBindingList, Add and Delete also require AllowNew and AllowRemove. Other
				// lists rely only on the mask, with Delete also needing at least one row.
				IBindingList list = currencyManager.List as IBindingList;

				if (list != null)
                {
					buttonAdd.Enabled = (en && list.AllowNew && ((enabledButtons & NavigatorButtonFlags.Add) != 0));
					buttonDelete.Enabled = (en && cnt > 0 && list.AllowRemove && ((enabledButtons & NavigatorButtonFlags.Delete) != 0));
                }
				else
				{
					buttonAdd.Enabled = (en && ((enabledButtons & NavigatorButtonFlags.Add) != 0));
					buttonDelete.Enabled = (en && cnt > 0 && ((enabledButtons & NavigatorButtonFlags.Delete) != 0));
				}

			}
			else if (DesignMode)
			{
				// In design mode the buttons reflect only the EnabledButtons mask, so the designer
				// shows the configured states without data.
				buttonFirst.Enabled = ((enabledButtons & NavigatorButtonFlags.First) != 0);
				buttonPrevious.Enabled = ((enabledButtons & NavigatorButtonFlags.Previous) != 0);
				buttonNext.Enabled = ((enabledButtons & NavigatorButtonFlags.Next) != 0);
				buttonLast.Enabled = ((enabledButtons & NavigatorButtonFlags.Last) != 0);
				buttonAdd.Enabled = ((enabledButtons & NavigatorButtonFlags.Add) != 0);
				buttonDelete.Enabled = ((enabledButtons & NavigatorButtonFlags.Delete) != 0);
				buttonEdit.Enabled = ((enabledButtons & NavigatorButtonFlags.Edit) != 0);
				buttonApply.Enabled = ((enabledButtons & NavigatorButtonFlags.Apply) != 0);
				buttonCancel.Enabled = ((enabledButtons & NavigatorButtonFlags.Cancel) != 0);
			}
			else
			{
				// No binding outside design mode: the position parts are disabled and the captions
				// for an unbound navigator are shown.
				labRecord.Enabled = false;
				txtPosition.Enabled = false;
				labCount.Enabled = false;

				SetPosition(uiCaptions.GetValueAt(2));
				txtPosition.TextAlign = HorizontalAlignment.Center;

				this.labCount.Text = string.Format(CultureInfo.CurrentCulture, uiCaptions.GetValueAt(1), 0);

				buttonFirst.Enabled = false;
				buttonPrevious.Enabled = false;
				buttonNext.Enabled = false;
				buttonLast.Enabled = false;
				buttonAdd.Enabled = false;
				buttonDelete.Enabled = false;
				buttonEdit.Enabled = false;
				buttonApply.Enabled = false;
				buttonCancel.Enabled = false;
			}

			// Update and Refresh depend only on Enabled and the mask, in every branch, since their
			// actions do not require rows.
			buttonUpdate.Enabled = (this.Enabled && ((enabledButtons & NavigatorButtonFlags.Update) != 0));
			buttonRefresh.Enabled = (this.Enabled && ((enabledButtons & NavigatorButtonFlags.Refresh) != 0));

			#region error
			// Reading the property also attaches a container to the provider on first use. An
			// empty error string clears the error mark.
			if ((errorProvider = this.ErrorProvider) != null)
			{
				errorProvider.SetError(this, error);
			}
			#endregion
		}

		#endregion

		/// <summary>
		/// Binds the navigator to a data source.
		/// </summary>
		/// <param name="dataSource">Data source of the navigator.</param>
		/// <param name="dataMember">Table of the data source of the navigator.</param>
		public void SetDataBinding(object dataSource, string dataMember)
		{
            // Public binding entry point: if the new pair fails, the previous source and member
            // are bound again. If that also throws, the exception propagates.
            object oldDataSource = this.dataSource;
			string oldDataMember = this.dataMember;
			try
			{
				_SetDataBinding(dataSource, dataMember);
			}
			catch (Exception)
			{
                _SetDataBinding(oldDataSource, oldDataMember);
			}
		}

		/// <summary>
		/// Moves the Disposed subscription from the old source to the new one, normalizes the
		/// member, and asks the BindingContext for the new source's CurrencyManager. Position and
		/// item events are moved to that manager if it changed, and btPositionChanged refreshes the
		/// display.
		/// </summary>
		private void _SetDataBinding(object value, string dataMember)
		{
			#region Unsubscribe from data source events
			if (this.dataSource is IComponent)
			{
				((IComponent)this.dataSource).Disposed -= new EventHandler(_OnDataSourceDisposed);
			}
			#endregion

            this.dataSource = value;
            // BindingMemberInfo turns a null member into an empty string.
            this.dataMember = new BindingMemberInfo(dataMember).BindingMember;

			#region Subscribe to data source events
			if (this.dataSource is IComponent)
			{
				((IComponent)this.dataSource).Disposed += new EventHandler(_OnDataSourceDisposed);
			}
			#endregion

			CurrencyManager bm = null;
			try
			{
				object ds = this.dataSource;
				string dm = this.dataMember;
				// DataTable and ArrayList sources are looked up without the member. Other non-null
				// sources use the source and member pair, and a null source leaves no manager.
				if (this.dataSource is DataTable || this.dataSource is ArrayList)
				{
					bm = (CurrencyManager)BindingContext[ds];
				}
				else if (ds != null)
				{
					bm = (CurrencyManager)BindingContext[ds, dm];
				}
			}
			catch (InvalidCastException) { }
			// A manager that is not a CurrencyManager fails the cast above and leaves bm null,
			// which unbinds the navigator as if no source were set.
			if (!Equals(currencyManager, bm))
			{
				if (currencyManager != null)
				{
					currencyManager.PositionChanged -= new EventHandler(_OnPositionChanged);
					currencyManager.ItemChanged -= new ItemChangedEventHandler(_OnItemChanged);
				}
				currencyManager = bm;
				if (currencyManager != null)
				{
					currencyManager.PositionChanged += new EventHandler(_OnPositionChanged);
					currencyManager.ItemChanged += new ItemChangedEventHandler(_OnItemChanged);
				}
			}
			btPositionChanged();
		}

        private void _suspendSelection()
        {
        }

        /// <summary>
        /// After an action: if the position box has focus, its selection is collapsed to the start.
        /// Otherwise, when a design form is found, it gets a kill-focus then set-focus message
        /// pair.
        /// </summary>
        private void _resumeSelection()
        {
            const int WM_SETFOCUS = 0x0007;
            const int WM_KILLFOCUS = 0x0008;

            if (txtPosition.Focused)
            {
                txtPosition.Select(0, 0);
            }
            else
            {
                Control designForm = StringHelper.FindDesignForm(this);
                if (designForm != null)
                {
                    C1.Util.Win.Win32.SendMessage(designForm.Handle, WM_KILLFOCUS, IntPtr.Zero, IntPtr.Zero);
                    C1.Util.Win.Win32.SendMessage(designForm.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        private RepeatDirection autoRepeat = RepeatDirection.None;

        /// <summary>
        /// Ends auto-repeat: the timer is stopped, all limit flags are cleared, and the button
        /// states are recomputed because Previous/Next may have been kept enabled only by the
        /// repeat.
        /// </summary>
        private void StopAutoRepeat()
        {
            if (autoRepeat != RepeatDirection.None)
            {
                autoRepeat = RepeatDirection.None;
                selectTimer.Enabled = false;
                autoSelectLimitReached = false;
                previousLimitReached = false;
                nextLimitReached = false;
                btPositionChanged();
            }
        }

        /// <summary>
        /// Auto-repeat is stopped first, then the Error event lets handlers inspect the exception
        /// and decide whether a message box appears, with a default caption when none is given.
        /// Exceptions thrown by handlers or the message box are swallowed, so the caller's action
        /// path continues.
        /// </summary>
        private void _handle_Exception(NavigatorButtonEnum button, Exception e)
        {
            try
            {
                StopAutoRepeat();
                NavigatorErrorEventArgs args = new NavigatorErrorEventArgs(button, e);
                OnError(args);
                if (args.ShowErrorMessage)
                {
                    string caption = args.ErrorMessageCaption;
                    if (StringHelper.IsEmptyString(caption))
                    {
                        caption = GaldaZoStrings.errNavigatorErrorCaption;
                    }
                    System.Windows.Forms.MessageBox.Show(args.ErrorMessage, caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Performs focus transfer from the current control to 
        /// the form on the end of validation
        /// </summary>
        /// <returns></returns>
        private bool ValidateData()
        {
            // Walks Parent up to the topmost control and, if it is a ContainerControl, validates
            // it, so the focused editor commits or rejects its value before the navigator acts.
            // With CausesFormValidation off, or no container at the top, it returns true.
            if (causesFormValidation)
            {
                Control ctl = this;
                Control rootCtl = null;
                while (ctl != null)
                {
                    rootCtl = ctl;
                    ctl = ctl.Parent;
                }
                if (rootCtl is ContainerControl)
                {
                    return ((ContainerControl)rootCtl).Validate();
                }
            }
            return true;
        }

        /// <summary>
        /// Clamps an index that a BeforeAction handler may have changed to the current row range:
        /// with 5 rows, 7 becomes 4 and -2 becomes 0.
        /// </summary>
        private void CheckItemIndex(NavigatorBeforeActionEventArgs args)
        {
            if (args.Index < 0)
            {
                args.Index = 0;
            }
            if (args.Index > (currencyManager.Count - 1))
            {
                args.Index = currencyManager.Count - 1;
            }
        }

        /// <summary>
        /// Runs only when not already on row 0. BeforeAction proposes index 0, and a handler may
        /// change it or cancel. ButtonClick is raised even if the move threw, after the error was
        /// reported.
        /// </summary>
        private void _OnButtonFirst()
        {
            if (currencyManager != null && currencyManager.Position > 0)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.First, 0);
                this.OnBeforeAction(e1);
                if (!e1.Cancel)
                {
                    try
                    {
                        this._suspendSelection();
                        this.CheckItemIndex(e1);
                        currencyManager.Position = e1.Index;
                    }
                    catch (Exception ex)
                    {
                        _handle_Exception(NavigatorButtonEnum.First, ex);
                    }
                    OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.First));
                    this._resumeSelection();
                }
            }
        }

        /// <summary>
        /// Blocked while auto-repeat has its limit flag up, except when called from the tick
        /// handler, which clears that flag first. The proposed index is the current position minus
        /// 1.
        /// </summary>
        private void _OnButtonPrevious()
        {
            if (!autoSelectLimitReached && currencyManager != null && currencyManager.Position > 0)
            {
                try
                {
                    // The timer's Elapsed handler is detached while the move runs and reattached
                    // in finally, so a tick that arrives during BeforeAction or the position
                    // change finds no handler.
                    selectTimer.Elapsed -= new ElapsedEventHandler(_OnSelectTimerElapsed);
                    NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Previous, currencyManager.Position - 1);
                    this.OnBeforeAction(e1);
                    if (!e1.Cancel)
                    {
                        try
                        {
                            this._suspendSelection();
                            this.CheckItemIndex(e1);
                            currencyManager.Position = e1.Index;
                        }
                        catch (Exception exc)
                        {
                            _handle_Exception(NavigatorButtonEnum.Previous, exc);
                        }
                        OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Previous));
                        this._resumeSelection();
                    }
                }
                finally
                {
                    selectTimer.Elapsed += new ElapsedEventHandler(_OnSelectTimerElapsed);
                }
            }
        }

        /// <summary>
        /// Forward counterpart of _OnButtonPrevious. It runs only when a next row exists: with 5
        /// rows at position 3, pos becomes 4 &lt; 5 and the move proceeds; at position 4 nothing
        /// happens.
        /// </summary>
        private void _OnButtonNext()
        {
            if (!autoSelectLimitReached && currencyManager != null)
            {
                int cnt = currencyManager.Count;
                int pos = currencyManager.Position + 1;
                if (cnt > 0 && pos < cnt)
                {
                    try
                    {
                        selectTimer.Elapsed -= new ElapsedEventHandler(_OnSelectTimerElapsed);
                        NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Next, pos);
                        this.OnBeforeAction(e1);
                        if (!e1.Cancel)
                        {
                            try
                            {
                                this._suspendSelection();
                                this.CheckItemIndex(e1);
                                currencyManager.Position = e1.Index;
                            }
                            catch (Exception exc)
                            {
                                _handle_Exception(NavigatorButtonEnum.Next, exc);
                            }
                            OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Next));
                            this._resumeSelection();
                        }
                    }
                    finally
                    {
                        selectTimer.Elapsed += new ElapsedEventHandler(_OnSelectTimerElapsed);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when a row exists after the current one, and proposes Count - 1 as the target.
        /// </summary>
        private void _OnButtonLast()
        {
            if (currencyManager != null && currencyManager.Count > currencyManager.Position + 1)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Last, currencyManager.Count - 1);
                this.OnBeforeAction(e1);
                if (!e1.Cancel)
                {
                    try
                    {
                        this._suspendSelection();
                        this.CheckItemIndex(e1);
                        currencyManager.Position = e1.Index;
                    }
                    catch (Exception exc)
                    {
                        _handle_Exception(NavigatorButtonEnum.Last, exc);
                    }
                    OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Last));
                    this._resumeSelection();
                }
            }
        }

        /// <summary>
        /// BeforeAction is raised with index -1. For an IBindingList, the Adding event may cancel
        /// before CurrencyManager.AddNew creates the row. For other lists, only Adding is raised,
        /// so its handler must add the item itself, and the manager is refreshed afterwards.
        /// </summary>
        private void _OnButtonAdd()
        {
            if (currencyManager != null)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Add, -1);
                this.OnBeforeAction(e1);
                NavigatorAddingEventArgs ea = new NavigatorAddingEventArgs();
                if (!e1.Cancel && currencyManager != null)
                {
                    if (currencyManager.List is IBindingList)
                    {
                        OnAdding(ea);
                        if (!ea.Cancel)
                        {
                            try
                            {
                                this._suspendSelection();
                                currencyManager.AddNew();
                            }
                            catch (Exception exc)
                            {
                                _handle_Exception(NavigatorButtonEnum.Add, exc);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            this._suspendSelection();
                            OnAdding(ea);
                        }
                        catch (Exception exc)
                        {
                            _handle_Exception(NavigatorButtonEnum.Add, exc);
                        }
                        currencyManager.Refresh();
                    }
                    // ButtonClick is skipped when Adding was cancelled, for both list kinds.
                    if (!ea.Cancel)
                    {
                        OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Add));
                        this._resumeSelection();
                    }
                }
            }
        }

        /// <summary>
        /// BeforeAction proposes the current position, and its possibly changed Index is carried
        /// into the Deleting args. With ConfirmDelete on, a confirmation box using captions 5
        /// (text) and 4 (title) must return OK.
        /// </summary>
        private void _OnButtonDelete()
        {
            if (currencyManager != null && currencyManager.Count > 0)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Delete, currencyManager.Position);
                this.OnBeforeAction(e1);
                NavigatorDeletingEventArgs ed = new NavigatorDeletingEventArgs(e1.Index);
                if (!e1.Cancel && currencyManager != null && currencyManager.Count > 0)
                {
                    if (confirmDelete && System.Windows.Forms.MessageBox.Show(uiCaptions.GetValueAt(5),
                        uiCaptions.GetValueAt(4), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
					{
                        return;
					}
                    // For an IBindingList, the row at the Deleting args' index is removed unless
                    // Deleting cancels. For other lists, only Deleting is raised, so its handler
                    // must remove the item, and the manager is refreshed.
                    if (currencyManager.List is IBindingList)
                    {
                        OnDeleting(ed);
                        if (!ed.Cancel)
                        {
                            try
                            {
                                currencyManager.RemoveAt(ed.Index);
                            }
                            catch (Exception exc)
                            {
                                _handle_Exception(NavigatorButtonEnum.Delete, exc);
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            OnDeleting(ed);
                        }
                        catch (Exception exc)
                        {
                            _handle_Exception(NavigatorButtonEnum.Delete, exc);
                        }
                        currencyManager.Refresh();
                    }
                    if (!ed.Cancel)
                    {
                        OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Delete));
                        this._resumeSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Edit changes no data: it only raises Editing with the current position, between
        /// BeforeAction and ButtonClick.
        /// </summary>
        private void _OnButtonEdit()
        {
            if (currencyManager != null && currencyManager.Count > 0)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Edit, currencyManager.Position);
                this.OnBeforeAction(e1);
                if (!e1.Cancel)
                {
                    try
                    {
                        this._suspendSelection();
                        OnEditing(new NavigatorEditingEventArgs(currencyManager.Position));
                    }
                    catch (Exception exc)
                    {
                        _handle_Exception(NavigatorButtonEnum.Edit, exc);
                    }
                    OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Edit));
                    this._resumeSelection();
                }
            }
        }

        /// <summary>
        /// Commits the pending edit of the current row through EndCurrentEdit; a failure goes to
        /// the Error event, and ButtonClick still follows.
        /// </summary>
        private void _OnButtonApply()
        {
            if (currencyManager != null && currencyManager.Count > 0)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Apply, -1);
                this.OnBeforeAction(e1);
                if (!e1.Cancel)
                {
                    try
                    {
                        this._suspendSelection();
                        currencyManager.EndCurrentEdit();
                    }
                    catch (Exception exc)
                    {
                        _handle_Exception(NavigatorButtonEnum.Apply, exc);
                    }
                    OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Apply));
                    this._resumeSelection();
                }
            }
        }

        /// <summary>
        /// Discards the pending edit of the current row through CancelCurrentEdit.
        /// </summary>
        private void _OnButtonCancel()
        {
            if (currencyManager != null && currencyManager.Count > 0)
            {
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Cancel, -1);
                this.OnBeforeAction(e1);
                if (!e1.Cancel)
                {
                    try
                    {
                        currencyManager.CancelCurrentEdit();
                        this._suspendSelection();
                    }
                    catch (Exception exc)
                    {
                        _handle_Exception(NavigatorButtonEnum.Cancel, exc);
                    }
                    OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Cancel));
                    this._resumeSelection();
                }
            }
        }

        /// <summary>
        /// Runs even without a binding: the pending edit is committed if a manager exists, then
        /// UpdateData lets handlers save the data. The manager is refreshed even when the save
        /// threw.
        /// </summary>
        private void _OnButtonUpdate()
        {
            NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Update, -1);
            this.OnBeforeAction(e1);
            if (!e1.Cancel)
            {
                try
                {
                    this._suspendSelection();
                    if (currencyManager != null)
                    {
                        currencyManager.EndCurrentEdit();
                    }
                    OnUpdateData(EventArgs.Empty);
                }
                catch (Exception exc)
                {
                    _handle_Exception(NavigatorButtonEnum.Update, exc);
                }
                // Refreshing after the save lets the navigator and bound controls show rows
                // changed by the UpdateData handler.
                if (currencyManager != null)
                {
                    currencyManager.Refresh();
                }
                OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Update));
                this._resumeSelection();
            }
        }

        /// <summary>
        /// Pending edits are cancelled before RefreshData, so reloaded data is not overwritten by
        /// an uncommitted edit. The manager is refreshed even if the handler threw.
        /// </summary>
        private void _OnButtonRefresh()
        {
            NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Refresh, -1);
            this.OnBeforeAction(e1);
            if (!e1.Cancel)
            {
                try
                {
                    if (currencyManager != null)
                    {
                        currencyManager.CancelCurrentEdit();
                    }
                    this._suspendSelection();
                    OnRefreshData(EventArgs.Empty);
                }
                catch (Exception exc)
                {
                    _handle_Exception(NavigatorButtonEnum.Refresh, exc);
                }
                if (currencyManager != null)
                {
                    currencyManager.Refresh();
                }
                OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Refresh));
                this._resumeSelection();
            }
        }


		/// <summary>
		/// Moves by one row or by PageSize, and falls back to the first or last row when a full
		/// page does not fit. With PageSize 10: backward from 15 goes to 5, from 7 goes to 0. With
		/// 30 rows, forward from 25 goes to 29 because 25 &gt; 29 - 10. Already at the limit,
		/// nothing changes.
		/// </summary>
		private void _MovePosition(bool isBackwardDirection, bool isPageMove)
		{
			int curPos = currencyManager.Position;
			if (isBackwardDirection)
			{
				if (!isPageMove && curPos > 0)
				{
					currencyManager.Position = curPos - 1; return;
				}
				else if (isPageMove && curPos >= pageSize)
				{
					currencyManager.Position = curPos - pageSize; return;
				}
				else if (curPos != 0)
				{
					currencyManager.Position = 0; return;
				}
			}
			else
			{
				// lastRow is -1 for an empty list, but both callers return before this when Count
				// is 0.
				int lastRow = currencyManager.Count - 1;
				if (!isPageMove && curPos < lastRow)
				{
					currencyManager.Position = curPos + 1; return;
				}
				else if (isPageMove && curPos <= lastRow - pageSize)
				{
					currencyManager.Position = curPos + pageSize; return;
				}
				else if (curPos != lastRow)
				{
					currencyManager.Position = lastRow; return;
				}
			}
		}

		/// <summary>
		/// Custom non-client hit test. Points outside the window report nowhere. Points in the
		/// border band report client in design mode and transparent at run time, so clicks there
		/// pass to the window below. Interior points return false and go to the base handler.
		/// </summary>
		private bool _WmNCHitTest(ref Message m)
		{
			const int HTNOWHERE = 0;
			const int HTCLIENT = 1;
			const int HTTRANSPARENT = -1;

			Point p = PointToClient(new Point(C1.Util.Win.Win32.GET_X_LPARAM(m.LParam), C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam)));

			Size bsize = DrawUtil.GetBorderSize(BorderStyle);
			// The client-relative point is shifted by the border size, making it relative to the
			// outer window bounds.
			p.Offset(bsize.Width, bsize.Height);
			if (p.X < 0 || p.X >= Width || p.Y < 0 || p.Y >= Height)
				m.Result = (IntPtr)HTNOWHERE;
			else if (p.X < bsize.Width || p.Y < bsize.Height || p.X >= Width - bsize.Width || p.Y >= Height - bsize.Height)
				m.Result = DesignMode ? (IntPtr)HTCLIENT : (IntPtr)HTTRANSPARENT;
			else
				return false;
			return true;
		}

		/// <summary>
		/// Ensures a renderer exists when a non-client paint arrives, falling back to the System
		/// style.
		/// </summary>
		private void _CreateIfNeeded()
		{
			// the renderer of the navigator's style is created when there is none yet
			if (_vsProvider == null)
				_vsProvider = (IVsrDbNavigator)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.System, null);
		}



		/// <summary>
		/// <para>Processes Windows messages.</para>
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// WM_GETOBJECT for the UI Automation root returns this control's provider, except in
			// design mode. WM_NCHITTEST first tries the custom test. After the base handler, a
			// border hit becomes transparent and non-client paint is marked handled.
			const int WM_GETOBJECT = 0x003D;
			const int WM_NCHITTEST = 0x0084;
			const int WM_NCPAINT = 0x0085;
			const int UiaRootObjectId = -25;
			const int HTBORDER = 18;
			const int HTTRANSPARENT = -1;

			switch (m.Msg)
			{
				case WM_GETOBJECT:

					#region In the case it is necessary change the accessibility messages processing
					if (m.LParam == (IntPtr)UiaRootObjectId && DesignMode == false /* for compatibility with designer */)
					{
						m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, this.UiaElement);
						return;
					}
					#endregion

					break;

				case WM_NCHITTEST:
					{
						// When the custom test set a result, the base handler is skipped entirely.
						if (_WmNCHitTest(ref m))
							return;
						break;
					}
			}

			base.WndProc (ref m);

			switch (m.Msg)
			{
				case WM_NCHITTEST:
                    {
					if ((int)m.Result == HTBORDER)
						m.Result = (IntPtr)HTTRANSPARENT;
                    }
                    break;
				// The base has already processed the message; the renderer is only created if
				// missing, and the result is reported as handled.
				case WM_NCPAINT:
					this._CreateIfNeeded();
					m.Result = IntPtr.Zero;
					break;
			}
		}

        bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.UseTheme
        {
            get { return this.useTheme; }
        }

        bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.CanChangeProperty(string propertyName)
        {
            return true;
        }

        C1.Win.C1Themes.Shared.C1ThemeProxy C1.Win.C1Themes.Shared.IC1ThemeControlEx.ThemeProxy
        {
            get { return this.theme; }
        }

        private string themePath = null;
        /// <summary>
        /// Root path for theme lookups, used when no other path is set. ThemeChanged and
        /// _SetButtonImages build every key from it.
        /// </summary>
        internal string ThemePath
        {
            get
            {
                if (themePath == null)
                    return C1DbNavigator.DefaultThemePath;
                else
                    return themePath;
            }
            set
            {
                themePath = value;
            }
        }

        /// <summary>
        /// Reloads the stock image streams from resources, discarding images that an earlier theme
        /// wrote into the stock lists.
        /// </summary>
        private void _InitializeImages()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1DbNavigator));
            this.bwImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bwImageList.ImageStream")));
            this.colorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("colorImageList.ImageStream")));
        }

        /// <summary>
        /// For each button that the theme has an image for under Images\&lt;state&gt;\&lt;name&gt;,
        /// that image replaces the stock list entry at the button's ImageIndex. Buttons without a
        /// theme image keep the stock one.
        /// </summary>
        private void _SetButtonImages(String state, ImageList imageList)
        {
            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\First"))
            {
                imageList.Images[buttonFirst.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\First");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Previous"))
            {
                imageList.Images[buttonPrevious.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Previous");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Next"))
            {
                imageList.Images[buttonNext.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Next");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Last"))
            {
                imageList.Images[buttonLast.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Last");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Add"))
            {
                imageList.Images[buttonAdd.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Add");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Delete"))
            {
                imageList.Images[buttonDelete.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Delete");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Edit"))
            {
                imageList.Images[buttonEdit.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Edit");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Apply"))
            {
                imageList.Images[buttonApply.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Apply");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Cancel"))
            {
                imageList.Images[buttonCancel.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Cancel");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Update"))
            {
                imageList.Images[buttonUpdate.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Update");
            }

            if (this.theme.HasValue(this.ThemePath + "Images\\" + state + "\\Refresh"))
            {
                imageList.Images[buttonRefresh.ImageIndex] = this.theme.GetImage(this.ThemePath + "Images\\" + state + "\\Refresh");
            }
        }

        /// <summary>
        /// Applies the specified theme to the control.
        /// </summary>
        /// <param name="theme">The theme to apply, or null to remove the current theme.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // Resolves the proxy and descriptor for the theme, then restores the stock images
            // before any theme images are applied.
            ThemeDescriptor themeData;
            ThemeDescriptor.GetThemeProxyAndDescriptor(theme, this.ThemePath, out this.theme, out themeData);

            this._InitializeImages();

            // Removing a theme: a font that still equals the theme font is reset on the control
            // and both labels, children drop their theme, and the control and its children are set
            // to Office2010Blue with no padding.
            if (theme == null)
            {
                this.useTheme = false;

                if (this.Font.Equals(this.themeFont))
                {
                    this.ResetFont();
                    labCount.Font = this.Font;
                    labRecord.Font = this.Font;
                    this.themeFont = null;
                }

                txtPosition.ThemeChanged(theme);
                navToolBar1.ThemeChanged(theme);
                navToolBar2.ThemeChanged(theme);

                // Setting Office2010Blue and then Custom makes the renderer apply the Office
                // values once and then leaves the control on Custom with those values in place.
                VisualStyle vs = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
                this.VisualStyle = vs;

                // update to style object
                this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;

                labCount.VisualStyle = vs;
                labRecord.VisualStyle = vs;
                this.Padding = new Padding();
                txtPosition.VisualStyle = vs;
                navToolBar1.VisualStyle = vs;
                navToolBar2.VisualStyle = vs;
                this.theme = null;
            }
            else
            {
                // A theme that names a visual style other than Custom only switches styles (the
                // else branch below). Custom means the theme's own colors, fonts and images are
                // applied.
                VisualStyle vs = this.theme.GetEnum<VisualStyle>(this.ThemePath + "VisualStyle", C1.Win.GaldaZo.VisualStyle.Custom);
                if (vs == C1.Win.GaldaZo.VisualStyle.Custom)
                {
                    this.SuspendLayout();

                    // update to style object
                    this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
                    this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;

                    // A themed navigator gets a single border and 4-pixel padding on every side.
                    this.BorderStyle = BorderStyle.FixedSingle;
                    this.Padding = new Padding(4);

                    // The theme font is recorded in themeFont so a later theme change or removal
                    // can tell it apart from a font set by the user.
                    if (this.theme.HasValue(this.ThemePath + "Font"))
                    {
                        this.Font = this.themeFont = this.theme.GetFont(this.ThemePath + "Font");
                        labCount.Font = this.Font;
                        labRecord.Font = this.Font;
                    }
                    else if (this.Font.Equals(this.themeFont))
                    {
                        this.ResetFont();
                        labCount.Font = this.Font;
                        labRecord.Font = this.Font;
                        this.themeFont = null;
                    }

                    this.useTheme = true;
                    // The renderer is rebuilt from the Office2010Blue base with the theme
                    // descriptor, so style values come from the theme.
                    this._vsProvider = (IVsrDbNavigator)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, themeData);
                    this._vsProvider.UpdateProperties(this);

                    if (this.theme.HasValue(this.ThemePath + "ForeColor"))
                    {
                        this.ForeColor = this.theme.GetColor(this.ThemePath + "ForeColor");
                    }
                    if (this.theme.HasValue(this.ThemePath + "BackColor"))
                    {
                        this.BackColor = this.theme.GetColor(this.ThemePath + "BackColor");
                    }
                    if (this.theme.HasValue(this.ThemePath + "BackgroundImage"))
                    {
                        this.BackgroundImage = this.theme.GetImage(this.ThemePath + "BackgroundImage");
                    }
                    if (this.theme.HasValue(this.ThemePath + "BackgroundImageLayout"))
                    {
                        this.BackgroundImageLayout = this.theme.GetEnum<ImageLayout>(this.ThemePath + "BackgroundImageLayout", ImageLayout.None);
                    }

                    if (this.theme.HasValue(this.ThemePath + "Label\\ForeColor"))
                    {
                        this.labRecord.ForeColor = this.theme.GetColor(this.ThemePath + "Label\\ForeColor");
                        this.labCount.ForeColor = labRecord.ForeColor;
                    }

                    // Labels are made transparent so the themed background shows through.
                    this.labRecord.BackColor = Color.Transparent;
                    this.labCount.BackColor = Color.Transparent;

                    ((C1.Win.C1Themes.Shared.IC1ThemeControlEx2)this.txtPosition).RootPath = this.ThemePath + "TextBox\\";
                    // The position box reads its theme settings below the TextBox sub-path. Then
                    // the tool strips apply the theme, the stock lists receive the theme's
                    // "Default" and "Hot" images, and hover coloring is turned on.
                    this.txtPosition.ThemeChanged(theme);
                    this.navToolBar1.ThemeChanged(theme);
                    this.navToolBar2.ThemeChanged(theme);

                    // 
                    // bwImageList
                    // 
                    this._SetButtonImages("Default", this.bwImageList);

                    // 
                    // colorImageList
                    // 
                    this._SetButtonImages("Hot", this.colorImageList);

                    // 
                    // UseColorWhenHot
                    // 
                    this.ColorWhenHover = true;

                    this.ResumeLayout();
                }
                else
                {
                    // Themes that name a built-in style only switch the control and its children
                    // to that style, without theme-specific images or padding.
                    this.useTheme = false;

                    this.VisualStyle = vs;
                    labCount.VisualStyle = vs;
                    labRecord.VisualStyle = vs;
                    this.Padding = new Padding();
                    txtPosition.VisualStyle = vs;
                    navToolBar1.VisualStyle = vs;
                    navToolBar2.VisualStyle = vs;
                    this.theme = null;
                }
            }

            // Repaints once, after any of the three branches.
            this.Invalidate();
        }
        #endregion ** methods

        #region ** events

        #region Visual Style
        /// <summary>
        /// Every event below is stored in the control's Events list under a private static key, and
        /// each On... method raises it only when a handler is attached.
        /// </summary>
        private static readonly object EVENT_VisualStyleChanged = new object();

        /// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Category("Property Changed"), C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add { Events.AddHandler(EVENT_VisualStyleChanged, value); }
			remove { Events.RemoveHandler(EVENT_VisualStyleChanged, value); }
		}

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler eh = Events[EVENT_VisualStyleChanged] as EventHandler;
			if (eh != null) eh(this, e);
		}
		#endregion

        private static readonly object EVENT_PositionChanged = new object();
        /// <summary>
        /// Occurs when the Position has changed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.PositionChanged", "Occurs when the Position has changed.")]
        public event EventHandler PositionChanged
        {
            add { Events.AddHandler(EVENT_PositionChanged, value); }
            remove { Events.RemoveHandler(EVENT_PositionChanged, value); }
        }
        /// <summary>
        /// Raises the PositionChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnPositionChanged(EventArgs e)
        {
            EventHandler eh = Events[EVENT_PositionChanged] as EventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_ItemChanged = new object();
        /// <summary>
        /// Occurs when the current row has been modified, some of its fields changed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.ItemChanged", "Occurs when the current row has been modified, some of its fields changed.")]
        public event ItemChangedEventHandler ItemChanged
        {
            add { Events.AddHandler(EVENT_ItemChanged, value); }
            remove { Events.RemoveHandler(EVENT_ItemChanged, value); }
        }
        /// <summary>
        /// Raises the ItemChanged event.
        /// </summary>
        /// <param name="e">A ItemChangedEventArgs that contains the event data.</param>
        protected virtual void OnItemChanged(ItemChangedEventArgs e)
        {
            ItemChangedEventHandler eh = Events[EVENT_ItemChanged] as ItemChangedEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_BeforeAction = new object();
        /// <summary>
        /// Occurs when a button is clicked, before the action is executed.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1DbNavigator.BeforeAction", "Occurs when a button is clicked, before the action is executed.")]
        public event NavigatorBeforeActionEventHandler BeforeAction
        {
            add { Events.AddHandler(EVENT_BeforeAction, value); }
            remove { Events.RemoveHandler(EVENT_BeforeAction, value); }
        }
        /// <summary>
        /// Raises the BeforeAction event.
        /// </summary>
        /// <param name="e">A NavigatorBeforeActionEventArgs that contains the event data.</param>
        protected virtual void OnBeforeAction(NavigatorBeforeActionEventArgs e)
        {
            NavigatorBeforeActionEventHandler eh = Events[EVENT_BeforeAction] as NavigatorBeforeActionEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_Adding = new object();
        /// <summary>
        /// Occurs when Add button is pressed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.Adding", "Occurs when Add button is pressed.")]
        public event NavigatorAddingEventHandler Adding
        {
            add { Events.AddHandler(EVENT_Adding, value); }
            remove { Events.RemoveHandler(EVENT_Adding, value); }
        }
        /// <summary>
        /// Raises the Adding event.
        /// </summary>
        /// <param name="e">A NavigatorAddingEventArgs that contains the event data.</param>
        protected virtual void OnAdding(NavigatorAddingEventArgs e)
        {
            NavigatorAddingEventHandler eh = Events[EVENT_Adding] as NavigatorAddingEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_Deleting = new object();
        /// <summary>
        /// Occurs when Delete button is pressed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.Deleting", "Occurs when Delete button is pressed.")]
        public event NavigatorDeletingEventHandler Deleting
        {
            add { Events.AddHandler(EVENT_Deleting, value); }
            remove { Events.RemoveHandler(EVENT_Deleting, value); }
        }
        /// <summary>
        /// Raises the Deleting event.
        /// </summary>
        /// <param name="e">A NavigatorDeletingEventArgs that contains the event data.</param>
        protected virtual void OnDeleting(NavigatorDeletingEventArgs e)
        {
            NavigatorDeletingEventHandler eh = Events[EVENT_Deleting] as NavigatorDeletingEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_Editing = new object();
        /// <summary>
        /// Occurs when Edit button is pressed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.Editing", "Occurs when Edit button is pressed.")]
        public event NavigatorEditingEventHandler Editing
        {
            add { Events.AddHandler(EVENT_Editing, value); }
            remove { Events.RemoveHandler(EVENT_Editing, value); }
        }
        /// <summary>
        /// Raises the Editing event.
        /// </summary>
        /// <param name="e">A NavigatorEditingEventArgs that contains the event data.</param>
        protected virtual void OnEditing(NavigatorEditingEventArgs e)
        {
            NavigatorEditingEventHandler eh = Events[EVENT_Editing] as NavigatorEditingEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_UpdateData = new object();
        /// <summary>
        /// Occurs when Update button is pressed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.UpdateData", "Occurs when Update button is pressed.")]
        public event EventHandler UpdateData
        {
            add { Events.AddHandler(EVENT_UpdateData, value); }
            remove { Events.RemoveHandler(EVENT_UpdateData, value); }
        }
        /// <summary>
        /// Raises the UpdateData event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnUpdateData(EventArgs e)
        {
            EventHandler eh = Events[EVENT_UpdateData] as EventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_RefreshData = new object();
        /// <summary>
        /// Occurs when Refresh button is pressed.
        /// </summary>
        [C1Category("Data"), C1Description("C1DbNavigator.RefreshData", "Occurs when Refresh button is pressed.")]
        public event EventHandler RefreshData
        {
            add { Events.AddHandler(EVENT_RefreshData, value); }
            remove { Events.RemoveHandler(EVENT_RefreshData, value); }
        }
        /// <summary>
        /// Raises the RefreshData event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnRefreshData(EventArgs e)
        {
            EventHandler eh = Events[EVENT_RefreshData] as EventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_ButtonClick = new object();
        /// <summary>
        /// Occurs when a navigator button has been pressed, after the button action is performed.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1DbNavigator.ButtonClick", "Occurs when a navigator button has been pressed, after the button action is performed.")]
        public event NavigatorButtonClickEventHandler ButtonClick
        {
            add { Events.AddHandler(EVENT_ButtonClick, value); }
            remove { Events.RemoveHandler(EVENT_ButtonClick, value); }
        }
        /// <summary>
        /// Raises the ButtonClick event.
        /// </summary>
        /// <param name="e">A NavigatorButtonClickEventArgs that contains the event data.</param>
        protected virtual void OnButtonClick(NavigatorButtonClickEventArgs e)
        {
            NavigatorButtonClickEventHandler eh = Events[EVENT_ButtonClick] as NavigatorButtonClickEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_Error = new object();
        /// <summary>
        /// Occurs when an exceptions is thrown performing an action on button click.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1DbNavigator.Error", "Occurs when an exceptions is thrown performing an action on button click.")]
        public event NavigatorErrorEventHandler Error
        {
            add { Events.AddHandler(EVENT_Error, value); }
            remove { Events.RemoveHandler(EVENT_Error, value); }
        }
        /// <summary>
        /// Raises the Error event.
        /// </summary>
        /// <param name="e">A NavigatorErrorEventArgs that contains the event data.</param>
        protected virtual void OnError(NavigatorErrorEventArgs e)
        {
            // Handlers receive the button and exception and may change ShowErrorMessage,
            // ErrorMessage and ErrorMessageCaption before _handle_Exception decides whether to
            // show a message box.
            NavigatorErrorEventHandler eh = Events[EVENT_Error] as NavigatorErrorEventHandler;
            if (eh != null) eh(this, e);
        }
        private static readonly object EVENT_ButtonCursorChanged = new object();
        /// <summary>
        /// Event fired when the value of ButtonCursor property is changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1DbNavigator.ButtonCursorChanged", "Event fired when the value of ButtonCursor property is changed.")]
        public event System.EventHandler ButtonCursorChanged
        {
            add { Events.AddHandler(EVENT_ButtonCursorChanged, value); }
            remove { Events.RemoveHandler(EVENT_ButtonCursorChanged, value); }
        }
        /// <summary>
        /// Raises the ButtonCursorChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected virtual void OnButtonCursorChanged(System.EventArgs e)
        {
            System.EventHandler eh = Events[EVENT_ButtonCursorChanged] as System.EventHandler;
            if (eh != null) eh(this, e);
        }

		#endregion

		#region ** event handlers

        /// <summary>
        /// Wheel delta above 0 moves backward, and holding Ctrl moves a full page. The position
        /// text is selected again afterwards, since the move rewrote it.
        /// </summary>
        private void _OnPositionMouseWheel(object sender, MouseEventArgs e)
        {
            if (currencyManager == null || currencyManager.Count == 0)
                return;
            this._MovePosition(e.Delta > 0, (ModifierKeys & Keys.Control) == Keys.Control);
            txtPosition.SelectAll();
        }

        /// <summary>
        /// Clicking the record label moves focus to the position box.
        /// </summary>
        private void _OnLabelClick(object sender, EventArgs e)
		{
			txtPosition.Focus();
		}

        /// <summary>
        /// Up/Down move one row, Home/End jump to the ends, and PageUp/PageDown move by PageSize.
        /// Other keys return without marking the event handled, so typing still reaches the box.
        /// </summary>
        private void _OnPositionKeyDown(object sender, KeyEventArgs e)
        {
            if (currencyManager == null || currencyManager.Count == 0)
                return;

            if (e.KeyCode == Keys.Up)
            {
                this._MovePosition(true, false);
            }
            else if (e.KeyCode == Keys.Down)
            {
                this._MovePosition(false, false);
            }
            else if (e.KeyCode == Keys.Home)
            {
                currencyManager.Position = 0;
            }
            else if (e.KeyCode == Keys.End)
            {
                currencyManager.Position = currencyManager.Count - 1;
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                this._MovePosition(true, true);
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                this._MovePosition(false, true);
            }
            else
                return;

            // After a move the whole position text is selected, so the next digits typed replace
            // it.
            txtPosition.SelectAll();
            e.Handled = true;
        }

        /// <summary>
        /// Accepts control characters (below space, such as Backspace) and digits, and swallows
        /// every other character.
        /// </summary>
        private void _OnPositionKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < ' ' || Char.IsDigit(e.KeyChar))
                return;

            e.Handled = true;
        }

        /// <summary>
        /// When the bound component is disposed, the navigator unbinds completely.
        /// </summary>
        private void _OnDataSourceDisposed(object sender, EventArgs e)
        {
            _SetDataBinding(null, "");
        }

        private void _OnItemChanged(object sender, ItemChangedEventArgs e)
        {
            btPositionChanged();
            OnItemChanged(e);
        }

        /// <summary>
        /// The display is refreshed before subscribers hear about the move, so their handlers read
        /// updated button states.
        /// </summary>
        private void _OnPositionChanged(object sender, EventArgs e)
        {
            btPositionChanged();
            OnPositionChanged(e);
        }

        /// <summary>
        /// User edits of the position box are parsed as 1-based row numbers. Text that does not
        /// parse gives -1. Targets outside the rows reach BeforeAction already cancelled: with 5
        /// rows, "12" gives index 11 and is cancelled.
        /// </summary>
        private void _OnPositionTextChanged(object sender, EventArgs e)
        {
            if (!disablePositionChangeMsg && currencyManager != null)
            {
                int newPos;
                try
                {
                    // The box shows 1-based numbers, so 1 is subtracted: "3" selects index 2.
                    newPos = Int32.Parse(txtPosition.Text, System.Globalization.CultureInfo.InvariantCulture) - 1;
                }
                catch (Exception)
                {
                    newPos = -1;
                }
                NavigatorBeforeActionEventArgs e1 = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Position, newPos);
                if (newPos < 0 || newPos >= currencyManager.Count)
                    e1.Cancel = true;
                this.OnBeforeAction(e1);
                if (!e1.Cancel)
                {
                    currencyManager.Position = e1.Index;
                }
            }
            OnTextChanged(e);
        }

        /// <summary>
        /// Clicks from both tool strips arrive here and are dispatched by comparing the clicked
        /// item with each button.
        /// </summary>
        private void _OnToolBarItemClicked(object sender, ToolStripItemClickedEventArgs cea)
        {
			if(cea.ClickedItem.Equals(this.buttonFirst))
            {
				this._OnButtonFirst();
			}
			else if(cea.ClickedItem.Equals(this.buttonPrevious))
            {
				this._OnButtonPrevious();
			}
			else if(cea.ClickedItem.Equals(this.buttonNext))
            {
				this._OnButtonNext();
			}
			else if(cea.ClickedItem.Equals(this.buttonLast))
            {
				this._OnButtonLast();
			}
			else if(cea.ClickedItem.Equals(this.buttonAdd))
            {
				this._OnButtonAdd();
			}
			else if(cea.ClickedItem.Equals(this.buttonDelete))
            {
				this._OnButtonDelete();
			}
			else if(cea.ClickedItem.Equals(this.buttonEdit))
            {
				this._OnButtonEdit();
			}
			else if(cea.ClickedItem.Equals(this.buttonApply))
            {
				this._OnButtonApply();
			}
			else if(cea.ClickedItem.Equals(this.buttonCancel))
            {
				this._OnButtonCancel();
			}
			else if(cea.ClickedItem.Equals(this.buttonUpdate))
            {
				this._OnButtonUpdate();
			}
			else if(cea.ClickedItem.Equals(this.buttonRefresh))
            {
				this._OnButtonRefresh();
			}
        }

		/// <summary>
		/// Auto-repeat tick. It stops when the left button is up or the form is not active.
		/// Otherwise it switches to the shorter interval and moves in the held direction if the
		/// pointer is still over that button, then restarts the one-shot timer.
		/// </summary>
		private void _OnSelectTimerElapsed(object sender, ElapsedEventArgs e)
		{
			const int WM_LBUTTONUP = 0x0202;

			if (autoRepeat == RepeatDirection.None)
            {
				return;
            }

            // The tool strip owning the held button; it is used for the pointer test and receives
            // the synthetic button-up when the repeat stops.
            HighlightingToolBar toolBar = (HighlightingToolBar)(autoRepeat == RepeatDirection.Previous ? this.buttonPrevious.Owner : this.buttonNext.Owner);
			Form form = FindForm();
			Form activeForm = Form.ActiveForm;
			bool isOurFormInactive = false;
			// Walks up through parent forms to decide whether this form is active. An MDI child
			// counts only if its MDI parent is the active form and it is the active child; a
			// top-level form must itself be the active form.
			while (true)
			{
				if (form.IsMdiChild)
				{
					isOurFormInactive = form.MdiParent != activeForm || form.MdiParent.ActiveMdiChild != form;
					break;
				}
				else if (form.Parent == null)
				{
					isOurFormInactive = form != activeForm;
					break;
				}
				form = form.Parent.FindForm();
			}

			// stop when the left button is released or the form is not active
			if ((((MouseButtons & MouseButtons.Left) == 0)) || isOurFormInactive)
			{
				// Setting the flag here blocks the click that follows the synthetic button-up,
				// because _OnButtonPrevious/_OnButtonNext return while it is set. The strip's
				// handle is then recreated and the timer is not restarted.
				autoSelectLimitReached = true;
				C1.Util.Win.Win32.SendMessage(toolBar.Handle, WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
                toolBar.DoRecreateHandle();
                return;
			}

			// Only the first tick runs with the flag cleared (by the mouse-down handler), so it
			// switches the interval from MoveDelayFirst to MoveDelayNext; later ticks keep that
			// interval.
			if (!autoSelectLimitReached)
            {
				selectTimer.Interval = moveDelayNext;
            }

			// Cleared just before the move so the button methods act for this tick. The finally
			// block sets it back while the repeat is still running.
			autoSelectLimitReached = false;
			try
			{
				if (autoRepeat == RepeatDirection.Previous
					&& buttonPrevious.Enabled 
                    && !previousLimitReached)
				{
					if (buttonPrevious.Bounds.Contains(toolBar.PointToClient(MousePosition)))
					{
						this._OnButtonPrevious();
					}
				}

				if (autoRepeat == RepeatDirection.Next
					&& buttonNext.Enabled 
                    && !nextLimitReached)
				{
					if (buttonNext.Bounds.Contains(toolBar.PointToClient(MousePosition)))
					{
						this._OnButtonNext();
					}
				}

			}
			finally
			{
				// prohibit this for continued automatic repeat
				autoSelectLimitReached = autoRepeat != RepeatDirection.None;
			}

			// Toggling Enabled on and off first restarts the timer's countdown when
			// StringHelper.ResetTimerOnTick asks for it.
			if (StringHelper.ResetTimerOnTick)
			{
				selectTimer.Enabled = true;
				selectTimer.Enabled = false;
			}

			selectTimer.Enabled = true;  // invoke the timer once more to start the next tick
		}

        /// <summary>
        /// Cancels the mouse-down on a tool strip when form validation fails, so no button acts
        /// while a focused editor holds an invalid value.
        /// </summary>
        private void _OnBeforeToolBarMouseDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !ValidateData();
        }

        /// <summary>
        /// A left press on Previous or Next arms the auto-repeat timer with the first delay and
        /// records the direction. Presses elsewhere, or while the timer is already running, do
        /// nothing here.
        /// </summary>
        private void _OnNavToolBarMouseDown(object sender, MouseEventArgs cea)
		{
			if ((cea.Button & MouseButtons.Left) != 0 && !selectTimer.Enabled)
			{
				HighlightingToolBar toolBar = (HighlightingToolBar)sender;
				Point p = toolBar.PointToClient(MousePosition);
				// Each button is checked only on the strip that owns it, since both strips share
				// this handler.
				bool mouseOnPrevious = toolBar.Items.Contains(this.buttonPrevious) && this.buttonPrevious.Bounds.Contains(p);
				bool mouseOnNext = toolBar.Items.Contains(this.buttonNext) && this.buttonNext.Bounds.Contains(p);
				if (!mouseOnPrevious && !mouseOnNext)
					return;

				if (moveDelayFirst > 0)
				{
					selectTimer.Interval = moveDelayFirst;
					autoSelectLimitReached = false;
					autoRepeat = mouseOnPrevious ? RepeatDirection.Previous : RepeatDirection.Next;
					selectTimer.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Releasing the mouse on either strip ends any auto-repeat.
		/// </summary>
		private void _OnNavToolBarMouseUp(object sender, MouseEventArgs cea)
		{
			this.StopAutoRepeat();
		}

		/// <summary>
		/// The caret hidden on focus is shown again when the box loses focus.
		/// </summary>
		private void _OnPositionLeave(object sender, EventArgs e)
		{
			C1.Util.Win.Win32.ShowCaret(txtPosition.Handle);
		}

		/// <summary>
		/// Focusing the box selects its whole text and hides the caret.
		/// </summary>
		private void _OnPositionGotFocus(object sender, EventArgs e)
		{
			txtPosition.SelectAll();
			C1.Util.Win.Win32.HideCaret(txtPosition.Handle);
		}

		private void _OnPositionClick(object sender, EventArgs e)
		{
            txtPosition.SelectAll();
		}

		/// <summary>
		/// Raises the EnabledChanged event and updates the button states.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// Button states depend on Enabled, so they are recomputed after the base handler.
			base.OnEnabledChanged (e);
			btPositionChanged();
		}

		#endregion

        #region Visual Style
        /// <summary>
        /// Explicit interface members that forward to the protected reset and serialization
        /// methods.
        /// </summary>
        void IVisualStyleHolder.ResetVisualStyle() { this.ResetVisualStyle(); }
        void IVisualStyleHolder.ResetVisualStyleBaseStyle() { this.ResetVisualStyleBaseStyle(); }
        bool IVisualStyleHolder.ShouldSerializeVisualStyle() { return this.ShouldSerializeVisualStyle(); }
        bool IVisualStyleHolder.ShouldSerializeVisualStyleBaseStyle() { return this.ShouldSerializeVisualStyleBaseStyle(); }
        #endregion Visual Style

        #region Accessibility Element

        /// <summary>
        /// Created on first access and attached then; Dispose detaches it.
        /// </summary>
        internal NavigatorProvider UiaElementProvider
        {
            get
            {
                if (this.uiaElement == null)
                {
                    this.uiaElement = new NavigatorProvider(this);
                    this.uiaElement.Attach();
                }
                return this.uiaElement;
            }
        }

        private NavigatorProvider uiaElement;

        /// <summary>
        /// Gets the UI Automation provider of the control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public IRawElementProviderSimple UiaElement
        {
            get { return this.UiaElementProvider; }
        }

        /// <summary>
        /// Moves the focus between the navigator buttons and the position field on Tab.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Only plain Tab (no Ctrl or Alt) is handled: the focused button or box is located in
            // controlsList, and focus moves to the next visible entry. When none follows, or
            // nothing in the list had focus, focus wraps to the first visible entry.
            Keys key = (keyData & Keys.KeyCode);

            if ((keyData & (Keys.Control | Keys.Alt)) == 0 && key == Keys.Tab)
            {
                int i = 0;

                // locate current focus
                for (; i < controlsList.Count; i++)
                {
                    HighlightingToolButton tsi1 = controlsList[i] as HighlightingToolButton;
                    if (tsi1 != null && tsi1.Selected)
                        break;
                    C1TextBox tsi2 = controlsList[i] as C1TextBox;
                    if (tsi2 != null && tsi2.Focused)
                        break;
                }

                // locate the next accessible control
                HighlightingToolButton item;
                C1TextBox textBox;
                // A button takes focus through its tool strip: the strip is focused, told which
                // button to focus, and the item is selected.
                while (++i < controlsList.Count)
                {
                    item = controlsList[i] as HighlightingToolButton;
                    {
                        if (item != null && item.Visible)
                        {
                            item.GetCurrentParent().Focus();
                            (item.GetCurrentParent() as HighlightingToolBar).FocusButton(item);
                            item.Select();
                            return true;
                        }
                    }
                    textBox = controlsList[i] as C1TextBox;
                    {
                        if (textBox != null && textBox.Visible)
                        {
                            textBox.Focus();
                            return true;
                        }
                    }
                }
                // locate the first accessible control
                i = 0;
                // Wrap-around pass from the start of the list. Falling through to the base handler
                // happens only when no entry is visible.
                while (i < controlsList.Count)
                {
                    item = controlsList[i] as HighlightingToolButton;
                    {
                        if (item != null && item.Visible)
                        {
                            item.GetCurrentParent().Focus();
                            (item.GetCurrentParent() as HighlightingToolBar).FocusButton(item);
                            item.Select();
                            return true;
                        }
                    }
                    textBox = controlsList[i] as C1TextBox;
                    {
                        if (textBox != null && textBox.Visible)
                        {
                            textBox.Focus();
                            return true;
                        }
                    }
                    i++;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Lets other code route a key through the same Tab handling.
        /// </summary>
        internal void ProcessKey(Keys key)
        {
            this.ProcessDialogKey(key);
        }
        #endregion

        /// <summary>
        /// Renderer for both tool strips. Enabled items draw their image straight from the strip's
        /// current ImageList at the item's ImageIndex, so swapping lists in CreateButtonImageLists
        /// changes what is drawn. Disabled items use the base renderer.
        /// </summary>
        private class NavigatorRenderer : ToolStripSystemRenderer
        {
            protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
            {
                if (e.Item.Enabled)
                {
                    HighlightingToolBar toolBar = e.ToolStrip as HighlightingToolBar;
                    e.Graphics.DrawImage(toolBar.ImageList.Images[e.Item.ImageIndex], e.ImageRectangle);
                }else
                    base.OnRenderItemImage(e);
            }

            /// <summary>
            /// Left empty so the tool strips draw no border.
            /// </summary>
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                //  no border drawing
            }
        }

        /// <summary>
        /// Direction of the running auto-repeat. None means no repeat; it is set on mouse-down over
        /// Previous or Next and reset by StopAutoRepeat.
        /// </summary>
        private enum RepeatDirection
        {
            None = 0,
            Previous = 1,
            Next = 2,
        }
    }
}
