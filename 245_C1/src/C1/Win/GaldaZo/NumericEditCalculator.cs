/*
 * Implements the keypad calculator that edits the value of a C1NumericEdit from a drop-down.
 * AttachEditor binds the editor, copies its culture and current value, and pushes text back
 * through _updateView. Keys from ProcessKeyDown and ProcessKeyPress, and button presses, become
 * CalcCommandEnum values for ExecuteCommand. ExecuteCommand advances a state machine stored in
 * _state, then sends the command to _addDecimalValue, _specialCommand or Calculate, which share
 * the two operand slots in _value and _blank. The buttons and context menu exist only after
 * EnsureInitialized, so it must run before AttachEditor. Eight static memory slots, reached
 * through the context menu, are shared by every instance.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using C1.Win.GaldaZo.Localization;
using C1.Util.Win;
using C1.Win.Themes.Shared;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Calculator surface: 28 CalcButtons and a memory label laid out on a fixed 254x170 grid, plus
	/// an optional theme and visual style.
	/// </summary>
	[ToolboxItem(false)]
	public class NumericEditCalculator : Control, IThemeHost, IC1ThemeControl
	{
		#region Properties
		/// <summary>
		/// When true, pressing the point key shows the separator at once; when false it appears
		/// only with the first fractional digit. _addDecimalValue and its backspace branch both
		/// depend on this.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("NumericEditCalculator.ShowDecimalSeparator", "Gets or sets a value indicating whether to display a decimal separator when typing a number if no decimal part of the number is entered.")]
		[DefaultValue(false)]
		public bool ShowDecimalSeparator { get; set; }

		/// <summary>
		/// Empty corners make OnPaint draw a plain one-pixel rectangle; any other value makes it
		/// fill a border path with rounded corners. ThemeChanged sets it from the theme.
		/// </summary>
		internal C1.Framework.Corners BorderCorners
		{
			get
			{ 
				return _corners; 
			}
			set
			{ 
				_corners = value; 
			}
		}
		#endregion

		#region Visual style
		/// <summary>
		/// Set once by EnsureInitialized so the buttons are built only once; SetPropertyInButtons
		/// does nothing until it is true.
		/// </summary>
		private bool _styleApplied;
		private VisualStyle _visualStyle;

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."),
		RefreshProperties(RefreshProperties.Repaint),
		MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			// Custom copies the control's current properties into the renderer. Any other style
			// first swaps the renderer, then applies it to the control. The change event is raised
			// after the layout pass has resumed.
			set
			{
				if (_visualStyle != value)
				{
					_visualStyle = value;

					this.SuspendLayout();

					if (_visualStyle == VisualStyle.Custom)
						_vsHelper.CopyPropertiesFrom(this);
					else
					{
						// Must come before ApplyVisualStyle, because this setter replaces
						// _vsHelper with the renderer for the new style. Applying first would use
						// the old renderer. _visualStyle already equals value at this point, so
						// this setter does not raise the change event a second time.
						VisualStyleBaseStyle = value;
						_vsHelper.ApplyVisualStyle(this);
					}

					this.ResumeLayout(false);
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// Leaves the style alone while the ambient watcher can supply it. Otherwise it falls back
		/// to Custom and lets the watcher re-read the ambient value.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			if (_ambientVisualStyleHandler.CanApply)
				return;

            this.VisualStyle = VisualStyle.Custom;
			_ambientVisualStyleHandler.Refresh();
        }
        /// <summary>
        /// The style is not serialized when it comes from the ambient watcher or when it is Custom.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle()
        {
			if (_ambientVisualStyleHandler.CanApply)
				return false;

            return this.VisualStyle != VisualStyle.Custom;
        }

		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// Handlers are stored in the control's Events list under the static key below, so an
			// instance with no subscribers holds no delegate field.
			EventHandler eh = this.Events[EVENT_VISUALSTYLECHANGED] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		private static readonly object EVENT_VISUALSTYLECHANGED = new object();

		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed."),
		C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
			add { base.Events.AddHandler(EVENT_VISUALSTYLECHANGED, value); }
			remove { base.Events.RemoveHandler(EVENT_VISUALSTYLECHANGED, value); }
		}
		#endregion

		#region VisualStyle Support

		/// <summary>
		/// The getter reads the style of the active renderer. The setter builds a new renderer only
		/// when the base style really changes. It raises VisualStyleChanged when the new base
		/// differs from VisualStyle.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(VisualStyle.System)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				return _vsHelper.BaseStyle;
			}
			set
			{
				if (_vsHelper.BaseStyle != value)
					_vsHelper = (IEmptyRenderer)ControlAppearance.GetRenderer(this.GetType(), value, null);

				if (_visualStyle != value)
					OnVisualStyleChanged(EventArgs.Empty);

			}
		}		
		#endregion		

		#region Style fields

		/// <summary>
		/// Ambient property handler for VisualStyle
		/// </summary>
		private AmbientPropertyWatcher _ambientVisualStyleHandler;
		/// <summary>
		/// Renderer for the current base style. The constructor sets it, VisualStyleBaseStyle
		/// replaces it, and Dispose releases it.
		/// </summary>
		private IEmptyRenderer _vsHelper;
		private FlatStyle _vsButtonFlatStyle = FlatStyle.Standard;
		#endregion

		#region custom properties

		/// <summary>
		/// Determines the style of the dropdown calculator buttons.
		/// </summary>
		[C1Description("NumericEditCalculator.ButtonFlatStyle", "Determines the style of the dropdown calculator buttons.")]
		[DefaultValue(FlatStyle.Standard)]
		[Localizable(true)]
		public FlatStyle ButtonFlatStyle
		{
			get { return _vsButtonFlatStyle; }
			// Updates the CalcButtons that already exist. If the buttons are not built yet,
			// Controls is empty, and EnsureInitialized later copies a non-Standard value to them.
			set
			{
				if (_vsButtonFlatStyle != value)
				{
					_vsButtonFlatStyle = value;
					foreach (object o in Controls)
					{
						if (o is CalcButton)
							((CalcButton)o).FlatStyle = value;
					}
				}
			}
		}
		

		/// <summary>
		/// Custom format specifier used to format the value displayed in the dropdown calculator.
		/// </summary>
		[C1Description("NumericEditCalculator.DisplayFormat", "Custom format specifier used to format the value displayed in the dropdown calculator.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string DisplayFormat
		{
			get { return _displayFormat; }
			set
			{
				// Null is stored as an empty string. Empty makes _doFormat() use the culture's
				// default decimal formatting instead of a custom format.
				_displayFormat = value != null ? value : "";
			}
		}
		private string _displayFormat = "";

		/// <summary>
		/// Custom format specifier used to format the stored value of the dropdown calculator.
		/// </summary>
		[C1Description("NumericEditCalculator.StoredFormat", "Custom format specifier used to format the stored value of the dropdown calculator.")]
		[DefaultValue("F")]
		[Localizable(true)]
		public string StoredFormat
		{
			get { return _storedFormat; }
			set
			{
				// A non-empty StoredFormat shows the Fmt button in place of MC, in AttachEditor.
				// It is also what the Format command and ApplyStoredFormat use. Null is stored as
				// empty.
				_storedFormat = value != null ? value : "";
			}
		}
		private string _storedFormat = "F";

		/// <summary>
		/// Gets or sets whether StoredFormat should be applied to the value entered in the dropdown calculator.
		/// </summary>
		[C1Description("NumericEditCalculator.FormatOnClose", "Gets or sets whether StoredFormat should be applied to the value entered in the dropdown calculator.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool FormatOnClose
		{
			get { return _formatOnClose; }
			set
			{
				_formatOnClose = value;
			}
		}
		private bool _formatOnClose = true;
		#endregion

		#region Overrides

		/// <summary>
		/// Gets or sets the RightToLeft of the calculator, its buttons and its context menu.
		/// </summary>
		public new RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			// The context menu and every child control get the same value, so the buttons follow
			// the calculator's direction.
			set
			{
				base.RightToLeft = value;
				_cm.RightToLeft = value;
				for (int i = 0; i < this.Controls.Count; i++)
					Controls[i].RightToLeft = value;
			}
		}		

		[C1Description("NumericEditCalculator.UIStrings", "The collection of user interface strings.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public UIStrings UIStrings
		{
			get { return _uiStrings; }
		}
		/// <summary>
		/// Serialization and reset are delegated to the string collection, which tracks its own
		/// changes.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return _uiStrings.ShouldSerialize();
		}
		protected void ResetUIStrings()
		{
			_uiStrings.Reset();
		}
		#endregion
		
		/// <summary>
		/// Buttons are not created here; EnsureInitialized builds them later. CalculatorLabels is a
		/// two-column table, so Length / 2 is its row count: for example 10 elements give 5
		/// entries. _cm_Opening later reads these entries as positions 0 to 4.
		/// </summary>
		public NumericEditCalculator()
		{
			_vsHelper = (IEmptyRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);
			_ambientVisualStyleHandler = new AmbientPropertyWatcher(this, "VisualStyle");

			for (int i = 0; i < (GaldaZoStrings.CalculatorLabels.Length / 2); i++)
                _uiStrings.AddInOrder(GaldaZoStrings.CalculatorLabels[i, 0], GaldaZoStrings.CalculatorLabels[i, 1], GaldaZoStrings.strUIStringDescription);
		}

		/// <summary>
		/// Idempotent. The flag is set before SetPropertyInButtons, which checks it. Standard is
		/// skipped because only a non-default flat style set before the buttons existed needs
		/// copying onto them.
		/// </summary>
		internal void EnsureInitialized()
		{
			if (_styleApplied)
				return;

			_styleApplied = true;

			_InitializeComponent();
			if (ButtonFlatStyle != FlatStyle.Standard)
				SetPropertyInButtons("FlatStyle", ButtonFlatStyle);
		}

		/// <summary>
		/// The ambient watcher, the renderer and the drop-down form subscription are released only
		/// when an editor had been attached. The automation provider is unsubscribed whenever it
		/// was created.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_txtEdit != null)
				{
					_txtEdit = null;

					if (_ambientVisualStyleHandler != null)
					{
						_ambientVisualStyleHandler.Dispose();
						_ambientVisualStyleHandler = null;
					}

					if (_vsHelper != null)
						_vsHelper = null;

					if (_cForm != null)
					{
						_cForm.VisibleChanged -= new EventHandler(_dropDownVisibleChanged);
						_cForm = null;
					}
				}

				if (uiaElement != null)
					uiaElement.Unsubscribe();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the button grid at fixed pixel positions. btnFormat and btnMC share the same spot
		/// (6,40), and AttachEditor shows only one of them. The context menu has a Static Memory
		/// submenu with eight Set items, eight display items and Clear All. Every item is routed to
		/// _miSet_Click, which tells them apart by sender. Their placeholder texts are replaced
		/// from UIStrings each time the menu opens.
		/// </summary>
		private void _InitializeComponent()
		{
			this.btnBackspace = new CalcButton();
			this.btnFour = new CalcButton();
			this.btnNine = new CalcButton();
			this.btnMinus = new CalcButton();
			this.btnPoint = new CalcButton();
			this.btnClear = new CalcButton();
			this.btnFormat = new CalcButton();
			this.btnSeven = new CalcButton();
			this.btnMC = new CalcButton();
			this.btnMultiply = new CalcButton();
			this.btnDivide = new CalcButton();
			this.btnMPlus = new CalcButton();
			this.btnPlus = new CalcButton();
			this.btnReciprocal = new CalcButton();
			this.btnCE = new CalcButton();
			this.btnMR = new CalcButton();
			this.btnPercent = new CalcButton();
			this.btnEight = new CalcButton();
			this.btnMS = new CalcButton();
			this.btnThree = new CalcButton();
			this.btnOne = new CalcButton();
			this.btnTwo = new CalcButton();
			this.btnChangeSign = new CalcButton();
			this.btnSix = new CalcButton();
			this.btnSqrt = new CalcButton();
			this.btnZero = new CalcButton();
			this.btnFive = new CalcButton();
			this.btnEqual = new CalcButton();
			this.SuspendLayout();
			//
			// labMemory
			//
			this.labMemory = new C1Label(true);
			this.labMemory.TextDetached = true;
			this.labMemory.Anchor = AnchorStyles.None;
			this.labMemory.BorderStyle = BorderStyle.Fixed3D;
			this.labMemory.Location = new Point(4,8);
			this.labMemory.Name = "labMemory";
			this.labMemory.Size = new Size(40,24);
			this.labMemory.TextAlign = ContentAlignment.MiddleCenter;
			//
			// btnBackspace
			//
			this.btnBackspace.Location = new Point(52,6);
			this.btnBackspace.ButtonName = "btnBackspace";
			this.btnBackspace.Size = new Size(71, 28);
			this.btnBackspace.Text = "Backspace";
			//
			// btnFour
			//
			this.btnFour.Location = new Point(52, 72);
			this.btnFour.ButtonName = "btnFour";
			this.btnFour.Size = new Size(36, 28);
			this.btnFour.Text = "4";
			//
			// btnNine
			//
			this.btnNine.Location = new Point(132,40);
			this.btnNine.ButtonName = "btnNine";
			this.btnNine.Size = new Size(36, 28);
			this.btnNine.Text = "9";
			//
			// btnMinus
			//
			this.btnMinus.Location = new Point(172,104);
			this.btnMinus.ButtonName = "btnMinus";
			this.btnMinus.Size = new Size(36, 28);
			this.btnMinus.Text = "-";
			//
			// btnPoint
			//
			this.btnPoint.Location = new Point(132, 136);
			this.btnPoint.ButtonName = "btnPoint";
			this.btnPoint.Size = new Size(36, 28);
			this.btnPoint.Text = ".";
			//
			// btnClear
			//
			this.btnClear.Location = new Point(188,6);
			this.btnClear.ButtonName = "btnClear";
			this.btnClear.Size = new Size(60, 28);
			this.btnClear.Text = "C";
			//
			// btnFormat
			//
			this.btnFormat.Location = new Point(6,40);
			this.btnFormat.ButtonName = "btnFormat";
			this.btnFormat.Size = new Size(36, 28);
			this.btnFormat.Text = "Fmt";
			//
			// btnSeven
			//
			this.btnSeven.Location = new Point(52,40);
			this.btnSeven.ButtonName = "btnSeven";
			this.btnSeven.Size = new Size(36, 28);
			this.btnSeven.Text = "7";
			//
			// btnMC
			//
			this.btnMC.Location = new Point(6,40);
			this.btnMC.ButtonName = "btnMC";
			this.btnMC.Size = new Size(36, 28);
			this.btnMC.Text = "MC";
			//
			// btnMultiply
			//
			this.btnMultiply.Location = new Point(172,72);
			this.btnMultiply.ButtonName = "btnMultiply";
			this.btnMultiply.Size = new Size(36, 28);
			this.btnMultiply.Text = "*";
			//
			// btnDivide
			//
			this.btnDivide.Location = new Point(172, 40);
			this.btnDivide.ButtonName = "btnDivide";
			this.btnDivide.Size = new Size(36, 28);
			this.btnDivide.Text = "/";
			//
			// btnMPlus
			//
			this.btnMPlus.ImeMode = ImeMode.NoControl;
			this.btnMPlus.Location = new Point(6,136);
			this.btnMPlus.ButtonName = "btnMPlus";
			this.btnMPlus.Size = new Size(36, 28);
			this.btnMPlus.Text = "M+";
			//
			// btnPlus
			//
			this.btnPlus.Location = new Point(172,136);
			this.btnPlus.ButtonName = "btnPlus";
			this.btnPlus.Size = new Size(36, 28);
			this.btnPlus.Text = "+";
			//
			// btnReciprocal
			//
			this.btnReciprocal.Location = new Point(212, 104);
			this.btnReciprocal.ButtonName = "btnReciprocal";
			this.btnReciprocal.Size = new Size(36, 28);
			this.btnReciprocal.Text = "1/x";
			//
			// btnCE
			//
			this.btnCE.Location = new Point(125, 6);
			this.btnCE.ButtonName = "btnCE";
			this.btnCE.Size = new Size(61, 28);
			this.btnCE.Text = "CE";
			//
			// btnMR
			//
			this.btnMR.Location = new Point(6,72);
			this.btnMR.ButtonName = "btnMR";
			this.btnMR.Size = new Size(36, 28);
			this.btnMR.Text = "MR";
			//
			// btnPercent
			//
			this.btnPercent.Location = new Point(212,72);
			this.btnPercent.ButtonName = "btnPercent";
			this.btnPercent.Size = new Size(36, 28);
			this.btnPercent.Text = "%";
			//
			// btnEight
			//
			this.btnEight.Location = new Point(92, 40);
			this.btnEight.ButtonName = "btnEight";
			this.btnEight.Size = new Size(36, 28);
			this.btnEight.Text = "8";
			//
			// btnMS
			//
			this.btnMS.Location = new Point(6,104);
			this.btnMS.ButtonName = "btnMS";
			this.btnMS.Size = new Size(36, 28);
			this.btnMS.Text = "MS";
			//
			// btnThree
			//
			this.btnThree.Location = new Point(132, 104);
			this.btnThree.ButtonName = "btnThree";
			this.btnThree.Size = new Size(36, 28);
			this.btnThree.Text = "3";
			//
			// btnOne
			//
			this.btnOne.Location = new Point(52,104);
			this.btnOne.ButtonName = "btnOne";
			this.btnOne.Size = new Size(36, 28);
			this.btnOne.Text = "1";
			//
			// btnTwo
			//
			this.btnTwo.ImeMode = ImeMode.NoControl;
			this.btnTwo.Location = new Point(92,104);
			this.btnTwo.ButtonName = "btnTwo";
			this.btnTwo.Size = new Size(36, 28);
			this.btnTwo.Text = "2";
			//
			// btnChangeSign
			//
			this.btnChangeSign.ButtonName = "btnChangeSign";
			this.btnChangeSign.Size = new Size(36, 28);
			this.btnChangeSign.Location = new Point(92,136);
			this.btnChangeSign.Text = "+/-";
			//
			// btnSix
			//
			this.btnSix.Location = new Point(132,72);
			this.btnSix.ButtonName = "btnSix";
			this.btnSix.Size = new Size(36, 28);
			this.btnSix.Text = "6";
			//
			// btnSqrt
			//
			this.btnSqrt.Location = new Point(212,40);
			this.btnSqrt.ButtonName = "btnSqrt";
			this.btnSqrt.Size = new Size(36, 28);
			this.btnSqrt.Text = "sqrt";
			//
			// btnZero
			//
			this.btnZero.Location = new Point(52, 136);
			this.btnZero.ButtonName = "btnZero";
			this.btnZero.Size = new Size(36, 28);
			this.btnZero.Text = "0";
			//
			// btnFive
			//
			this.btnFive.Location = new Point(92, 72);
			this.btnFive.ButtonName = "btnFive";
			this.btnFive.Size = new Size(36, 28);
			this.btnFive.Text = "5";
			//
			// btnEqual
			//
			this.btnEqual.Location = new Point(212, 136);
			this.btnEqual.ButtonName = "btnEqual";
			this.btnEqual.Size = new Size(36, 28);
			this.btnEqual.Text = "=";
			//
			// NumericEditCalculator context menu strip
			//
			_miStaticMemory = new ToolStripMenuItem();
			_miSetM1 = new ToolStripMenuItem();
			_miSetM2 = new ToolStripMenuItem();
			_miSetM3 = new ToolStripMenuItem();
			_miSetM4 = new ToolStripMenuItem();
			_miSetM5 = new ToolStripMenuItem();
			_miSetM6 = new ToolStripMenuItem();
			_miSetM7 = new ToolStripMenuItem();
			_miSetM8 = new ToolStripMenuItem();
			_miSeparator1 = new ToolStripSeparator();
			_miDisplayA1 = new ToolStripMenuItem();
			_miDisplayA2 = new ToolStripMenuItem();
			_miDisplayA3 = new ToolStripMenuItem();
			_miDisplayA4 = new ToolStripMenuItem();
			_miDisplayA5 = new ToolStripMenuItem();
			_miDisplayA6 = new ToolStripMenuItem();
			_miDisplayA7 = new ToolStripMenuItem();
			_miDisplayA8 = new ToolStripMenuItem();
			_miSeparator2 = new ToolStripSeparator();
			_miClearAll = new ToolStripMenuItem();

			_cm.Items.AddRange(new ToolStripItem[] { _miStaticMemory, _miSeparator1, _miDisplayA1, _miDisplayA2, _miDisplayA3, _miDisplayA4, _miDisplayA5, _miDisplayA6, _miDisplayA7, _miDisplayA8, _miSeparator2, _miClearAll });
			_cm.Opening += new System.ComponentModel.CancelEventHandler(_cm_Opening);

			_miStaticMemory.DropDownItems.AddRange(new ToolStripMenuItem[] { _miSetM1, _miSetM2, _miSetM3, _miSetM4, _miSetM5, _miSetM6, _miSetM7, _miSetM8 });
			_miStaticMemory.Text = "&Static Memory";
			_miSetM1.Text = "Set M&1";
			_miSetM1.Click += new System.EventHandler(_miSet_Click);
			_miSetM2.Text = "Set M&2";
			_miSetM2.Click += new System.EventHandler(_miSet_Click);
			_miSetM3.Text = "Set M&3";
			_miSetM3.Click += new System.EventHandler(_miSet_Click);
			_miSetM4.Text = "Set M&4";
			_miSetM4.Click += new System.EventHandler(_miSet_Click);
			_miSetM5.Text = "Set M&5";
			_miSetM5.Click += new System.EventHandler(_miSet_Click);
			_miSetM6.Text = "Set M&6";
			_miSetM6.Click += new System.EventHandler(_miSet_Click);
			_miSetM7.Text = "Set M&7";
			_miSetM7.Click += new System.EventHandler(_miSet_Click);
			_miSetM8.Text = "Set M&8";
			_miSetM8.Click += new System.EventHandler(_miSet_Click);
			_miSeparator1.Text = "-";
			_miDisplayA1.Text = "M&1: (empty)";
			_miDisplayA1.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA2.Text = "M&2: (empty)";
			_miDisplayA2.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA3.Text = "M&3: (empty)";
			_miDisplayA3.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA4.Text = "M&4: (empty)";
			_miDisplayA4.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA5.Text = "M&5: (empty)";
			_miDisplayA5.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA6.Text = "M&6: (empty)";
			_miDisplayA6.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA7.Text = "M&7: (empty)";
			_miDisplayA7.Click += new System.EventHandler(_miSet_Click);
			_miDisplayA8.Text = "M&8: (empty)";
			_miDisplayA8.Click += new System.EventHandler(_miSet_Click);
			_miSeparator2.Text = "-";
			_miClearAll.Text = "&Clear All";
			_miClearAll.Click += new System.EventHandler(_miSet_Click);
			//
			// NumericEditCalculator control
			//
			this.Controls.AddRange(new Control[] { 
				this.labMemory,
				this.btnBackspace, this.btnCE, this.btnClear, this.btnFormat, this.btnMC, this.btnSeven, this.btnEight, this.btnNine, 
				this.btnDivide, this.btnSqrt, this.btnMR, this.btnFour, this.btnFive, this.btnSix, this.btnMultiply, 
				this.btnPercent, this.btnMS, this.btnOne, this.btnTwo, this.btnThree, this.btnMinus, this.btnReciprocal, this.btnMPlus, 
				this.btnZero, this.btnChangeSign, this.btnPoint, this.btnPlus, this.btnEqual });

			Size = this._size;
			this.ContextMenuStrip = _cm;

			this.ResumeLayout(false);
		}

		#region IC1AmbientPropertyProvider Members		

        /// <summary>
        /// Child controls ask for the ambient VisualStyle through this method. Custom is reported
        /// as the underlying base style, and any other property name yields null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public object IC1GetAmbientValue(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				if (_visualStyle != VisualStyle.Custom)
					return _visualStyle;
				else
					return VisualStyleBaseStyle;
			}

			return null;
		}

		public override Font Font
		{
			get { return base.Font; }
			// Buttons are built before the font changes, so they exist when the new font reaches
			// them.
			set
			{
				if (!Object.Equals(base.Font, value))
				{
					EnsureInitialized();
					base.Font = value;
				}				
			}
		}
		#endregion
		#region helper properties
		/// <summary>
		/// Each read goes through AccessibilityProvider, which subscribes the provider again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get { return AccessibilityProvider; }
		}

		/// <summary>
		/// The properties from here to the events region only hide base members from the designer
		/// and IntelliSense; each one passes straight through to the base control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new ImeMode ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			set
			{
				base.ImeMode = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new ControlBindingsCollection DataBindings
		{
			get
			{
				return base.DataBindings;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new ControlCollection Controls
		{
			get
			{
				return base.Controls;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new String Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
				base.MaximumSize = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
				base.MinimumSize = value;
			}
		}


		#endregion
		#region helper events
		/// <summary>
		/// Inherited events are hidden from the designer in the same way; add and remove forward to
		/// the base event.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BindingContextChanged
		{
			add
			{
				base.BindingContextChanged += value;
			}
			remove
			{
				base.BindingContextChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CausesValidationChanged
		{
			add
			{
				base.CausesValidationChanged += value;
			}
			remove
			{
				base.CausesValidationChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DockChanged
		{
			add
			{
				base.DockChanged += value;
			}
			remove
			{
				base.DockChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragDrop
		{
			add
			{
				base.DragDrop += value;
			}
			remove
			{
				base.DragDrop -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{
			add
			{
				base.DragEnter += value;
			}
			remove
			{
				base.DragEnter -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DragLeave
		{
			add
			{
				base.DragLeave += value;
			}
			remove
			{
				base.DragLeave -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragOver
		{
			add
			{
				base.DragOver += value;
			}
			remove
			{
				base.DragOver -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler EnabledChanged
		{
			add
			{
				base.EnabledChanged += value;
			}
			remove
			{
				base.EnabledChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Enter
		{
			add
			{
				base.Enter += value;
			}
			remove
			{
				base.Enter -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Leave
		{
			add
			{
				base.Leave += value;
			}
			remove
			{
				base.Leave -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event GiveFeedbackEventHandler GiveFeedback
		{
			add
			{
				base.GiveFeedback += value;
			}
			remove
			{
				base.GiveFeedback -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			add
			{
				base.ImeModeChanged += value;
			}
			remove
			{
				base.ImeModeChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyDown
		{
			add
			{
				base.KeyDown += value;
			}
			remove
			{
				base.KeyDown -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyUp
		{
			add
			{
				base.KeyUp += value;
			}
			remove
			{
				base.KeyUp -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyPressEventHandler KeyPress
		{
			add
			{
				base.KeyPress += value;
			}
			remove
			{
				base.KeyPress -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event QueryContinueDragEventHandler QueryContinueDrag
		{
			add
			{
				base.QueryContinueDrag += value;
			}
			remove
			{
				base.QueryContinueDrag -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add
			{
				base.TabIndexChanged += value;
			}
			remove
			{
				base.TabIndexChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add
			{
				base.TabStopChanged += value;
			}
			remove
			{
				base.TabStopChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value;
			}
			remove
			{
				base.TextChanged -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event CancelEventHandler Validating
		{
			add
			{
				base.Validating += value;
			}
			remove
			{
				base.Validating -= value;
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Validated
		{
			add
			{
				base.Validated += value;
			}
			remove
			{
				base.Validated -= value;
			}
		}
		#endregion
		#region hot keys

		/// <summary>
		/// Gives visual feedback for a keyboard command. Pressing the key of the button already
		/// held returns at once; any other held button is released first. Callers pass only
		/// commands listed in the switch below.
		/// </summary>
		private void _pressButton(CalcCommandEnum command)
		{
			if (_activeButton != null)
			{
				if (_activeButton.Command == command)
					return;
				_activeButton.Release();
				_activeButton = null;
			}

			switch (command)
			{
				case CalcCommandEnum.Zero:
					_activeButton = btnZero;
					break;
				case CalcCommandEnum.Backspace:
					_activeButton = btnBackspace;
					break;
				case CalcCommandEnum.Clear:
					_activeButton = btnClear;
					break;
				case CalcCommandEnum.CE:
					_activeButton = btnCE;
					break;
				case CalcCommandEnum.ChangeSign:
					_activeButton = btnChangeSign;
					break;
				case CalcCommandEnum.Divide:
					_activeButton = btnDivide;
					break;
				case CalcCommandEnum.Eight:
					_activeButton = btnEight;
					break;
				case CalcCommandEnum.Equal:
					_activeButton = btnEqual;
					break;
				case CalcCommandEnum.Five:
					_activeButton = btnFive;
					break;
				case CalcCommandEnum.Format:
					_activeButton = btnFormat;
					break;
				case CalcCommandEnum.Four:
					_activeButton = btnFour;
					break;
				case CalcCommandEnum.Minus:
					_activeButton = btnMinus;
					break;
				case CalcCommandEnum.MC:
					_activeButton = btnMC;
					break;
				case CalcCommandEnum.MPlus:
					_activeButton = btnMPlus;
					break;
				case CalcCommandEnum.MR:
					_activeButton = btnMR;
					break;
				case CalcCommandEnum.MS:
					_activeButton = btnMS;
					break;
				case CalcCommandEnum.Multiply:
					_activeButton = btnMultiply;
					break;
				case CalcCommandEnum.Nine:
					_activeButton = btnNine;
					break;
				case CalcCommandEnum.One:
					_activeButton = btnOne;
					break;
				case CalcCommandEnum.Percent:
					_activeButton = btnPercent;
					break;
				case CalcCommandEnum.Plus:
					_activeButton = btnPlus;
					break;
				case CalcCommandEnum.Point:
					_activeButton = btnPoint;
					break;
				case CalcCommandEnum.Reciprocal:
					_activeButton = btnReciprocal;
					break;
				case CalcCommandEnum.Seven:
					_activeButton = btnSeven;
					break;
				case CalcCommandEnum.Six:
					_activeButton = btnSix;
					break;
				case CalcCommandEnum.Sqrt:
					_activeButton = btnSqrt;
					break;
				case CalcCommandEnum.Three:
					_activeButton = btnThree;
					break;
				case CalcCommandEnum.Two:
					_activeButton = btnTwo;
					break;
			}

			// A hidden or disabled button is not shown as pressed, even though the command has
			// already run. For example, Ctrl+L still runs MC while the Fmt button occupies that
			// spot.
			if (_activeButton.Visible && _activeButton.Enabled)
				_activeButton.Press();
			else
				_activeButton = null;
		}

		/// <summary>
		/// Handles keys that produce no useful character: bare keys, or keys held with Ctrl alone.
		/// _keyHandled makes ProcessKeyPress drop the character that the same keystroke produces,
		/// such as '\b' after Back. Any other modifier combination maps to None and returns false.
		/// </summary>
		internal bool ProcessKeyDown(KeyEventArgs e)
		{
			_keyHandled = false;
			CalcCommandEnum command = CalcCommandEnum.None;
			if (e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					case Keys.Decimal:
						command = CalcCommandEnum.Point;
						break;
					case Keys.Delete:
						command = CalcCommandEnum.CE;
						break;
					case Keys.F9:
						command = CalcCommandEnum.ChangeSign;
						break;
					case Keys.Back:
						command = CalcCommandEnum.Backspace;
						break;
					case Keys.R:
						command = CalcCommandEnum.Reciprocal;
						break;
					case Keys.C:
						command = CalcCommandEnum.Clear;
						break;
					case Keys.F:
						command = CalcCommandEnum.Format;
						break;
				}
			}
			else if (e.Modifiers == Keys.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.L:
						command = CalcCommandEnum.MC;
						break;
					case Keys.M:
						command = CalcCommandEnum.MS;
						break;
					case Keys.P:
						command = CalcCommandEnum.MPlus;
						break;
					case Keys.R:
						command = CalcCommandEnum.MR;
						break;
					case Keys.Return:
						command = CalcCommandEnum.Equal;
						break;
				}
			}

			if (command != CalcCommandEnum.None)
			{
				// The command runs before the button is drawn pressed, so the display already
				// shows the result when the feedback appears.
				ExecuteCommand(command);
				_pressButton(command);
				_keyHandled = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Releases the button held by _pressButton, if any.
		/// </summary>
		internal void ClearActiveButton()
		{
			if (_activeButton != null)
			{
				_activeButton.Release();
				_activeButton = null;
			}
		}

		/// <summary>
		/// Maps typed characters to commands. It returns false only for carriage return and Escape
		/// (27), leaving those to the caller. Every other character, mapped or not, is reported as
		/// handled.
		/// </summary>
		internal bool ProcessKeyPress(char ch)
		{
			if (_keyHandled)
			{
				// This character belongs to a keystroke that ProcessKeyDown already executed.
				_keyHandled = false;
				return true;
			}

			CalcCommandEnum command = CalcCommandEnum.None;
			switch (ch)
			{
				case '1':
					command = CalcCommandEnum.One;
					break;
				case '2':
					command = CalcCommandEnum.Two;
					break;
				case '3':
					command = CalcCommandEnum.Three;
					break;
				case '4':
					command = CalcCommandEnum.Four;
					break;
				case '5':
					command = CalcCommandEnum.Five;
					break;
				case '6':
					command = CalcCommandEnum.Six;
					break;
				case '7':
					command = CalcCommandEnum.Seven;
					break;
				case '8':
					command = CalcCommandEnum.Eight;
					break;
				case '9':
					command = CalcCommandEnum.Nine;
					break;
				case '0':
					command = CalcCommandEnum.Zero;
					break;
				case '*':
					command = CalcCommandEnum.Multiply;
					break;
				case '/':
					command = CalcCommandEnum.Divide;
					break;
				case '@':
					command = CalcCommandEnum.Sqrt;
					break;
				case '=':
					command = CalcCommandEnum.Equal;
					break;
				case '%':
					command = CalcCommandEnum.Percent;
					break;
				case '+':
					command = CalcCommandEnum.Plus;
					break;
				case '-':
					command = CalcCommandEnum.Minus;
					break;
				default:
					// The point key is the first character of the culture's decimal separator, for
					// example ',' for a comma culture. The numeric keypad's decimal key is mapped
					// in ProcessKeyDown instead.
					if (ch == _pointChar)
						command = CalcCommandEnum.Point;
					break;
			}

			if (command != CalcCommandEnum.None)
			{
				ExecuteCommand(command);
				_pressButton(command);
			}
			return ch != '\r' && ch != (char)27;
		}
		#endregion

		#region UIAutomation

		/// <summary>
		/// Outside design mode, the UI Automation root request (object id -25) is answered with
		/// this control's provider; every other message goes to the base window procedure.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// WM_GETOBJECT asking for the UI Automation root object.
			if (m.Msg == 0x3D
				&&
				m.LParam == (IntPtr)(-25)
				&&
				!this.DesignMode
				)
			{
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
				return;
			}

			base.WndProc(ref m);
		}

		#endregion

		#region EventHandlers

		/// <summary>
		/// Draws the border last, over the base painting.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (BorderCorners.IsEmpty)
			{
				// The system pen is cloned so that the using block disposes only a private copy;
				// other colors get a new pen.
				using (Pen pen = _skinBorderColor == SystemColors.ControlLightLight ? (Pen)SystemPens.ControlLightLight.Clone() : new Pen(_skinBorderColor))
				{
					e.Graphics.DrawRectangle(pen, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
				}
				return;
			}

			// The rectangle is shrunk by one pixel so the right and bottom edges of the border
			// path fall inside the client area.
			Rectangle rect = ClientRectangle;
			rect.Height -= 1;
			rect.Width -= 1;
			using (GraphicsPath path = C1.Framework.DrawUtil.CreateBorderPath(BorderCorners, false, rect, (C1.Framework.Thickness)1))
			{
				using (SolidBrush brush = new SolidBrush(_skinBorderColor))
				{
					e.Graphics.FillPath(brush, path);
				}
			}
		}

		/// <summary>
		/// The hosting parent is resized to match, so the drop-down always wraps the calculator
		/// exactly.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			if (Parent != null)
				Parent.ClientSize = Size;
		}

		/// <summary>
		/// ForeColor is pushed to each child explicitly, not left to inheritance.
		/// </summary>
		protected override void OnForeColorChanged(System.EventArgs e)
		{
			for (int i = 0; i < this.Controls.Count; i++)
				Controls[i].ForeColor = ForeColor;
			base.OnForeColorChanged(e);
		}

		/// <summary>
		/// The containing form takes the same font, keeping the drop-down and the calculator
		/// consistent.
		/// </summary>
		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			Form form = FindForm();
			if (form != null)
				form.Font = Font;
		}
		#endregion

		#region Private Methods, Properties
		private CalcButton btnBackspace;
		private CalcButton btnFour;
		private CalcButton btnNine;
		private CalcButton btnMinus;
		private CalcButton btnPoint;
		private CalcButton btnClear;
		private CalcButton btnFormat;
		private CalcButton btnSeven;
		private CalcButton btnMC;
		private CalcButton btnMultiply;
		private CalcButton btnDivide;
		private CalcButton btnMPlus;
		private CalcButton btnPlus;
		private CalcButton btnReciprocal;
		private CalcButton btnCE;
		private CalcButton btnMR;
		private CalcButton btnPercent;
		private CalcButton btnEight;
		private CalcButton btnMS;
		private CalcButton btnThree;
		private CalcButton btnOne;
		private CalcButton btnTwo;
		private CalcButton btnChangeSign;
		private CalcButton btnSix;
		private CalcButton btnSqrt;
		private CalcButton btnZero;
		private CalcButton btnFive;
		private CalcButton btnEqual;
		private C1Label labMemory;

		private ToolStripMenuItem _miSetM1;
		private ToolStripMenuItem _miSetM2;
		private ToolStripMenuItem _miSetM3;
		private ToolStripMenuItem _miSetM4;
		private ToolStripMenuItem _miSetM5;
		private ToolStripMenuItem _miSetM6;
		private ToolStripMenuItem _miSetM7;
		private ToolStripMenuItem _miSetM8;
		private ToolStripSeparator _miSeparator1;
		private ToolStripMenuItem _miDisplayA1;
		private ToolStripMenuItem _miDisplayA2;
		private ToolStripMenuItem _miDisplayA3;
		private ToolStripMenuItem _miDisplayA4;
		private ToolStripMenuItem _miDisplayA5;
		private ToolStripMenuItem _miDisplayA6;
		private ToolStripMenuItem _miDisplayA7;
		private ToolStripMenuItem _miDisplayA8;
		private ToolStripSeparator _miSeparator2;
		private ToolStripMenuItem _miClearAll;

		/// <summary>
		/// Fits the grid: the rightmost button ends at 212+36=248 and the lowest at 136+28=164,
		/// leaving a small margin.
		/// </summary>
		private readonly Size _size = new Size(254, 170);		

		private bool _useStaticMemory = true;
		private UIStrings _uiStrings = new UIStrings();

		/// <summary>
		/// Static, so all calculators share the eight memory slots. In the second array, true marks
		/// a filled slot: DisplayMemories shows its value and enables the item.
		/// </summary>
		private static decimal[] __dispValue = new decimal[8];
		private static bool[] __displayValueIsBlank = new bool[8];

		private NumericEditCalculatorProvider uiaElement;
		private CultureInfo _culture;
		private C1NumericEdit _txtEdit;
		/// <summary>
		/// First character of the editor culture's decimal separator. It is set in AttachEditor and
		/// matched by ProcessKeyPress and the digit entry code.
		/// </summary>
		private char _pointChar;
		private CalcButton _activeButton;
		/// <summary>
		/// Set by ProcessKeyDown and cleared by the next ProcessKeyPress, so one keystroke runs
		/// only once.
		/// </summary>
		private bool _keyHandled;
		/// <summary>
		/// Binary operator waiting to be applied by Calculate. It persists after Equal, so pressing
		/// Equal again repeats the operation.
		/// </summary>
		private CalcCommandEnum _operation;
		private CalcCommandEnum _command;
		/// <summary>
		/// Calculator stage. ItemKind values are reused as states: Unknown is the start, Text is
		/// typing the first operand, Number means an operator was chosen, Date is typing the second
		/// operand, Time is an operator after the second operand, Boolean follows Equal, and Other
		/// is an error.
		/// </summary>
		private ItemKind _state;
		/// <summary>
		/// Text that _updateView sends to the editor; _exchValue parses it back into a number.
		/// </summary>
		private string _valueString;
		/// <summary>
		/// Operand index (0 or 1) where the error happened. CE in the error state returns to Text
		/// or Date according to it.
		/// </summary>
		private int _position;
		private decimal _currentValue;
		/// <summary>
		/// True while the editor still shows the value it had on attach; the first digit or point
		/// then starts a new number.
		/// </summary>
		private bool _displayIsOriginal;
		private decimal _memoryValue;
		/// <summary>
		/// Single calculator memory (MS, M+, MR, MC), shown as "M" in labMemory. It is separate
		/// from the eight static slots.
		/// </summary>
		private bool _memory;
		/// <summary>
		/// True once the point was pressed. _digitsAfterDecimalNum counts the fractional digits
		/// typed since then, so the separator can be added and removed at the right moment.
		/// </summary>
		private bool _decimalNumAdded;
		private int _digitsAfterDecimalNum;
		/// <summary>
		/// Set by every command that changes the display; ExecuteCommand flushes it through
		/// _updateView once per command.
		/// </summary>
		private bool _updatePending;
		/// <summary>
		/// True when the editor value was DBNull or could not be converted to decimal.
		/// </summary>
		private bool _valueBlank;
		private Form _cForm;
		/// <summary>
		/// Slot 0 holds the first operand and the accumulated result; slot 1 holds the second
		/// operand. A true _blank[i] means slot i holds a result, so the next digit starts a new
		/// number instead of appending.
		/// </summary>
		private decimal[] _value = new decimal[2];
		private bool[] _blank = new bool[2];
		private C1.Framework.Corners _corners = C1.Framework.Corners.Empty;
		private Color _skinBorderColor = SystemColors.ControlLightLight;
		private ThemeProxy _themeProxy;
		private Font _skinFont;

		/// <summary>
		/// The context menu is created with the control, but its items are added only by
		/// _InitializeComponent.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip _cm = new System.Windows.Forms.ContextMenuStrip();
		private System.Windows.Forms.ToolStripMenuItem _miStaticMemory;
		internal const string DefaultThemePath = "GaldaZoLegacy\\C1NumericEdit\\Calculator\\";
		private string _rootPath;
		private bool _useTheme = false;

		/// <summary>
		/// Gets or sets whether Static Memory context menu should appear for the dropdown calculator.
		/// </summary>
		[C1Description("NumericEditCalculator.UseStaticMemory", "Gets or sets whether Static Memory context menu should appear for the dropdown calculator.")]
		[DefaultValue(true)]
		public bool UseStaticMemory
		{
			get { return _useStaticMemory; }
			// Attaches the built-in menu only when no menu is set. It detaches only the built-in
			// one, so a menu supplied by the user is never removed.
			set
			{
				_useStaticMemory = value;
				if (value && base.ContextMenuStrip == null)
				{
					base.ContextMenuStrip = _cm;
					return;
				}
				if (!value && base.ContextMenuStrip == _cm)
					base.ContextMenuStrip = null;
			}
		}

		/// <summary>
		/// Returns default size of the calculator control.
		/// </summary>
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return this._size;
			}
		}

		/// <summary>
		/// Gets whether the Focus cues should be drawn.
		/// </summary>
		protected override bool ShowFocusCues
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets or sets context menu for dropdown calculator.
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.ReferenceConverter))]
		public override ContextMenuStrip ContextMenuStrip
		{
			// Reports no menu while the built-in one is attached and no editor has been attached
			// yet.
			get
			{
				ContextMenuStrip cm = base.ContextMenuStrip;
				return ((cm == _cm && _txtEdit == null) ? null : cm);
			}
			set
			{
				base.ContextMenuStrip = value;
			}
		}

		internal bool DisplayIsOriginal
		{
			get
			{
				return _displayIsOriginal;
			}
		}

		/// <summary>
		/// True in the error state, which ExecuteCommand leaves only on CE or Clear.
		/// </summary>
		internal bool HasError
		{
			get
			{
				return _state == ItemKind.Other;
			}
		}
		internal decimal CurrentValue
		{
			get
			{
				return _currentValue;
			}
		}
		/// <summary>
		/// Rebuilds the display text from _currentValue. Without DisplayFormat, the decimal's own
		/// scale is kept: 2.50 shows as "2.50" in an invariant-style culture.
		/// </summary>
		private void _doFormat()
		{
			if (_displayFormat.Length > 0)
				_valueString = _doFormat(_currentValue, _displayFormat);
			else
				_valueString = _currentValue.ToString(_culture);
		}

		/// <summary>
		/// Binds the calculator to an editor and starts a fresh calculation from the editor's
		/// value. It reads btnPoint, btnMC and btnFormat, so EnsureInitialized must already have
		/// built them.
		/// </summary>
		internal void AttachEditor(C1NumericEdit ctrl)
		{
			_txtEdit = ctrl;
			_culture = ctrl.CultureInfo;
			// The point button shows the editor culture's separator, and its first character
			// becomes the typed point key.
			btnPoint.Text = _culture.NumberFormat.NumberDecimalSeparator;
			_pointChar = btnPoint.Text[0];

			// Fmt and MC occupy the same grid cell, so exactly one of them is made visible.
			if (_storedFormat.Length > 0)
			{
				btnMC.Visible = false;
				btnFormat.Visible = true;
			}
			else
			{
				btnFormat.Visible = false;
				btnMC.Visible = true;
			}

			foreach (Control c in this.Controls)
			{
				if (c is CalcButton)
				{
					c.Cursor = ctrl.ButtonCursor;
				}
			}

			decimal val = 0;
			_valueBlank = true;
			// DBNull, or a value that fails to convert, leaves val at 0 with _valueBlank true; the
			// exception is swallowed.
			try
			{
				object o = ctrl.Value;
				if (!(o is DBNull))
				{
					val = Convert.ToDecimal(o, _culture);
					_valueBlank = false;
				}
			}
			catch (Exception) { }
			if (!ctrl.MaskInfo.IsMaskedMode())
				ctrl.SuspendNumericInput(true, true);

			// The editor's format-pending flag is forced on while the calculator writes its text.
			// The finally block restores it even if _updateView throws.
			bool ep = ((C1TextBox)ctrl).IsFormatPending;
			((C1TextBox)ctrl).IsFormatPending = true;
			try
			{
				_memoryValue = 0;
				_memory = false;
				// _resetState reads _valueBlank and the editor's NullText, so _valueBlank must be
				// computed before this call.
				_resetState();

				_currentValue = val;
				_displayIsOriginal = _valueBlank;
				_value[0] = val;
				// For a non-blank value the state becomes Text with _blank[0] false, so typing
				// continues the shown number: an editor holding 12 becomes 123 after pressing 3. A
				// blank value stays in Unknown and shows the editor's null text.
				_blank[0] = false;
				if (!_valueBlank)
				{
					_doFormat();
					_state = ItemKind.Text;
				}
				_updateView();
				_updatePending = false;
			}
			finally
			{
				((C1TextBox)ctrl).IsFormatPending = ep;
			}

			// The point button is enabled unless the editor's numeric input forbids a decimal
			// part.
			btnPoint.Enabled = !_txtEdit.NumericInput || _txtEdit.HasNumericInputKey(NumericInputKeyFlags.Decimal);
		}	
			
		/// <summary>
		/// Writes _valueString to the editor and refreshes the memory label. If the editor rejects
		/// the text and it is longer than the mask allows, the text is cut to the mask length,
		/// parsed again, and the calculator enters the error state at operand 0. Any other
		/// rejection is rethrown. In the error state the label shows the error text, and the editor
		/// may beep and pause 200 ms.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		private void _updateView()
		{
			try
			{
				((IInputBehavior)_txtEdit).SetText(_valueString, true);
			}
			catch
			{
				int max = ((IInputBehavior)_txtEdit).GetMaskLength();
				if (_valueString.Length > max)
				{
					_valueString = _valueString.Substring(0, max);
					_currentValue = _exchValue(_valueString, 0, _valueString);
					((IInputBehavior)_txtEdit).SetText(_valueString, true);
					_position = 0;
					_state = ItemKind.Other;
				}
				else
					throw;
			}
			labMemory.Text = _memory ? "M" : "";
			if (_state == ItemKind.Other)
			{
				labMemory.Text = GaldaZoStrings.strError;
				if (_txtEdit.ErrorInfo.BeepOnError)
				{
					C1.Util.Win.Win32.MessageBeep(-1);
					System.Threading.Thread.Sleep(200);
				}
			}
		}

		/// <summary>
		/// Flag test: true when every bit of _command is inside val. With _command Plus and val
		/// Plus|Minus, (Plus &amp; val) == Plus gives true. This lets composite masks such as Digit
		/// or Operation match any of their members.
		/// </summary>
		private bool _assert(CalcCommandEnum val)
		{
			return (CalcCommandEnum)(_command & val) == _command;
		}

		/// <summary>
		/// Zeros one operand and the typing state. _valueString becomes "0", so the next digit
		/// replaces it.
		/// </summary>
		private void _clearResult(int level)
		{
			this._value[level] = 0;
			this._blank[level] = false;
			this._currentValue = 0;
			this._decimalNumAdded = false;
			this._digitsAfterDecimalNum = 0;
			this._valueString = "0";
		}

		/// <summary>
		/// Applies _command to operand level (0 or 1). modifyValue re-parses _valueString into the
		/// operand. updateCalcResult rebuilds the text from the new value. updateLogicalView means
		/// nothing changed, so no update is scheduled. Otherwise _currentValue takes the operand
		/// and _updatePending is set.
		/// </summary>
		private void _addDecimalValue(int level)
		{
			bool updateCalcResult = false;
			bool updateLogicalView = false;
			string valString = this._valueString;
			bool modifyValue = false;
			if (_assert(CalcCommandEnum.Digit))
			{
				// A digit after a result, or after the original editor value, starts a new number
				// instead of appending.
				if (_displayIsOriginal || _blank[level])
				{
					_displayIsOriginal = false;
					_clearResult(level);
				}

				string digit = null;
				switch (_command)
				{
					case CalcCommandEnum.Zero:
						digit = "0";
						break;
					case CalcCommandEnum.One:
						digit = "1";
						break;
					case CalcCommandEnum.Two:
						digit = "2";
						break;
					case CalcCommandEnum.Three:
						digit = "3";
						break;
					case CalcCommandEnum.Four:
						digit = "4";
						break;
					case CalcCommandEnum.Five:
						digit = "5";
						break;
					case CalcCommandEnum.Six:
						digit = "6";
						break;
					case CalcCommandEnum.Seven:
						digit = "7";
						break;
					case CalcCommandEnum.Eight:
						digit = "8";
						break;
					case CalcCommandEnum.Nine:
						digit = "9";
						break;
				}
				// The separator is added only with the first fractional digit. With
				// ShowDecimalSeparator false, "12" followed by point and 5 becomes "12.5" and the
				// fractional digit count becomes 1. If the separator is already shown, it is not
				// added twice.
				if (_decimalNumAdded)
				{
					if (_digitsAfterDecimalNum == 0)
					{
						int i = this._valueString.Length;
						if (i > 0 && this._valueString[i - 1] != this._pointChar)
							this._valueString = this._valueString + this._pointChar;
					}
					_digitsAfterDecimalNum++;
					_valueString = _valueString + digit;
				}
				else if (_valueString == "0")
					_valueString = digit;
				else
					_valueString = _valueString + digit;

				modifyValue = true;
			}
			else if (_assert(CalcCommandEnum.Point))
			{
				// The point is ignored when the editor's numeric input forbids decimals. A second
				// point in the same number changes nothing.
				if (!_txtEdit.NumericInput || _txtEdit.HasNumericInputKey(NumericInputKeyFlags.Decimal))
				{
					if (_displayIsOriginal || _blank[level])
					{
						_displayIsOriginal = false;
						_clearResult(level);
					}
					if (!_decimalNumAdded)
					{
						_decimalNumAdded = true;
						_digitsAfterDecimalNum = 0;
						if (ShowDecimalSeparator)
							this._valueString += _pointChar;
					}
					else
						updateLogicalView = true;
				}
			}
			else if (_assert(CalcCommandEnum.ChangeSign))
			{
				// A zero operand is negated only while a decimal is being typed, so "0." can
				// become "-0." while a plain zero stays unsigned. The operand is negated directly
				// and the text gets or loses its leading minus, without re-parsing.
				if (_value[level] != 0 || (!_blank[level] && this._decimalNumAdded))
				{
					_value[level] = -_value[level];

					if (this._valueString[0] == '-')
						this._valueString = this._valueString.Substring(1);
					else
						this._valueString = "-" + this._valueString;
				}
				else
					updateLogicalView = true;
			}
			else if (_assert(CalcCommandEnum.ChangeMemory))
			{
				// Memory commands mark the operand as a result. M+ adds only when memory is set; a
				// decimal overflow puts the operand in the error state. M+ without memory falls
				// through and stores like MS. MC, or storing a zero, clears memory. Storing a
				// value equal to the current memory changes nothing.
				_blank[level] = true;
				if (_command == CalcCommandEnum.MPlus && _memory)
				{
					if (_command == CalcCommandEnum.MPlus)
					{
						try
						{
							_memoryValue += _value[level];
							updateLogicalView = true;
						}
						catch (Exception)
						{
							_position = level;
							_state = ItemKind.Other;
						}
					}
				}
				else if (_command == CalcCommandEnum.MC || _value[level] == 0)
				{
					if (_memory)
					{
						_memory = false;
						_memoryValue = 0;
					}
					else
						updateLogicalView = true;
				}
				else if (!_memory || _memoryValue != _value[level])
				{
					_memory = true;
					_memoryValue = _value[level];
				}
				else
					updateLogicalView = true;
			}
			else if (_assert(CalcCommandEnum.MR))
			{
				// MR loads memory into the operand as a result. Without memory it does nothing.
				if (_memory)
				{
					_displayIsOriginal = false;
					_value[level] = _memoryValue;
					_blank[level] = true;
					updateCalcResult = true;
				}
				else
					updateLogicalView = true;
			}
			else if (_assert(CalcCommandEnum.Equal | CalcCommandEnum.Percent | CalcCommandEnum.Reciprocal
				| CalcCommandEnum.Sqrt | CalcCommandEnum.Format))
			{
				// Each of these commands leaves a result in the operand, so the next digit starts
				// a new number.
				_blank[level] = true;
				switch (_command)
				{
					case CalcCommandEnum.Equal:
						updateLogicalView = true;
						break;
					case CalcCommandEnum.Format:
						// Reformats the operand with StoredFormat, then re-parses the text so the
						// operand matches what is shown, for example after rounding.
						if (_storedFormat.Length > 0)
						{
							this._valueString = _doFormat(_value[level], _storedFormat);
							modifyValue = true;
						}
						else
							updateLogicalView = true;
						break;
					case CalcCommandEnum.Sqrt:
						// A negative value is an error. Otherwise the square root is computed in
						// double and converted back, so it carries double precision.
						if (_value[level] < 0)
						{
							_position = level;
							_state = ItemKind.Other;
						}
						else
						{
							_value[level] = (decimal)Math.Sqrt((double)_value[level]);
							updateCalcResult = true;
						}
						break;
					case CalcCommandEnum.Reciprocal:
						// Zero is an error, and a decimal overflow on a tiny value is caught and
						// treated as an error too.
						if (_value[level] == 0)
						{
							_position = level;
							_state = ItemKind.Other;
						}
						else
						{
							try
							{
								_value[level] = 1.0M / _value[level];
								updateCalcResult = true;
							}
							catch (Exception)
							{
								_position = level;
								_state = ItemKind.Other;
							}
						}
						break;
					case CalcCommandEnum.Percent:
						// Under × or ÷ the operand becomes a fraction: 50 × 20% gives 0.2, and
						// Equal then yields 10. Under + or − it becomes a share of the first
						// operand: 200 + 10% gives 200 × 0.1 = 20, and Equal yields 220.
						if (_operation == CalcCommandEnum.Multiply || _operation == CalcCommandEnum.Divide)
							_value[level] = _value[level] / 100.0M;
						else
							_value[level] = _value[0] * (_value[1] / 100.0M);
						updateCalcResult = true;
						break;
				}
			}
			else if (_assert(CalcCommandEnum.CE))
				_clearResult(level);
			else if (_assert(CalcCommandEnum.Backspace))
			{
				// Backspace does nothing on a result. In decimal mode with no fractional digits it
				// leaves decimal mode and drops a visible separator. Otherwise it removes one
				// fractional digit, and also the hidden separator when that was the last one:
				// "12.5" becomes "12" with ShowDecimalSeparator off and "12." with it on. In
				// integer mode a single digit or "-d" becomes "0".
				if (_blank[level])
					updateLogicalView = true;
				else
				{
					if (_decimalNumAdded)
					{
						if (_digitsAfterDecimalNum == 0)
						{
							_decimalNumAdded = false;
							if (this.ShowDecimalSeparator)
								this._valueString = this._valueString.Substring(0, this._valueString.Length - 1);
							else
								updateLogicalView = true;
						}
						else
						{
							_digitsAfterDecimalNum--;
							this._valueString = this._valueString.Substring(0,
								this._valueString.Length - (_digitsAfterDecimalNum == 0 && !this.ShowDecimalSeparator ? 2 : 1));
							modifyValue = true;
						}
					}
					else
					{
						int i = this._valueString.Length;
						if (i == 1 || (i == 2 && this._valueString[0] == '-'))
						{
							if (this._valueString == "0")
								updateLogicalView = true;
							else
								this._valueString = "0";
						}
						else
						{
							this._valueString = this._valueString.Substring(0, i - 1);
						}
						modifyValue = true;
					}
				}
			}

			// Unless nothing changed, the operand is refreshed from the text and becomes the
			// displayed value.
			if (!updateLogicalView)
			{
				if (modifyValue)
					this._value[level] = _exchValue(_valueString, level, valString);
						
				_currentValue = this._value[level];
				if (updateCalcResult)
					_doFormat();
				this._updatePending = true;
			}
		}

		/// <summary>
		/// Records the operator and copies the first operand into the second slot as a result.
		/// Equal right after an operator therefore reuses the first value: 5 + = gives 10.
		/// </summary>
		private void _specialCommand()
		{
			if (_assert(CalcCommandEnum.Operation))
			{
				_operation = _command;
				this._value[1] = this._value[0];
				this._blank[1] = true;
			}
		}		

		/// <summary>
		/// Applies the pending operator to the two slots and keeps the result in slot 0. Division
		/// by zero or overflow is caught and puts operand 0 in the error state. Because _operation
		/// and slot 1 remain, pressing Equal again repeats the operation: 5 + 3 = = gives 8, then
		/// 11.
		/// </summary>
		private void Calculate()
		{
			_blank[0] = true;
			if (_operation != CalcCommandEnum.None)
			{
				try
				{
					switch (_operation)
					{
						case CalcCommandEnum.Plus:
							_value[0] = _value[0] + _value[1];
							break;
						case CalcCommandEnum.Minus:
							_value[0] = _value[0] - _value[1];
							break;
						case CalcCommandEnum.Multiply:
							_value[0] = _value[0] * _value[1];
							break;
						case CalcCommandEnum.Divide:
							_value[0] = _value[0] / _value[1];
							break;
					}
					_currentValue = _value[0];
					_doFormat();
				}
				catch (Exception)
				{
					_position = 0;
					_state = ItemKind.Other;
				}
				_updatePending = true;
			}
		}


		/// <summary>
		/// Runs one command. First the current state and the command choose the next state; then
		/// the new state picks the action; finally any pending display update is flushed once.
		/// Trace: 5 leads to Text and slot 0 = 5; + leads to Number with _operation Plus; 3 leads
		/// to Date and slot 1 = 3; = leads to Boolean and Calculate gives 8. A second operator in
		/// Date leads to Time, which calculates and then records the new operator.
		/// </summary>
		internal void ExecuteCommand(CalcCommandEnum val)
		{
			_command = val;
			if (val == CalcCommandEnum.Clear)
			{
				// Clear resets both operands and the state but keeps the calculator memory and the
				// static slots.
				_state = ItemKind.Unknown;
				_resetState();
			}
			else
				switch (_state)
				{
					case ItemKind.Unknown:
						if (_assert(CalcCommandEnum.One | CalcCommandEnum.Two | CalcCommandEnum.Three | CalcCommandEnum.Four
							| CalcCommandEnum.Five | CalcCommandEnum.Six | CalcCommandEnum.Seven | CalcCommandEnum.Eight
							| CalcCommandEnum.Nine | CalcCommandEnum.Zero | CalcCommandEnum.Point))
							_state = ItemKind.Text;
						else if (_memory)
						{
							if (_assert(CalcCommandEnum.MR))
								_state = ItemKind.Text;
							else if (_assert(CalcCommandEnum.MS | CalcCommandEnum.MC))
							{
								// In the start state, MS or MC only clears an existing memory.
								_memory = false;
								_memoryValue = 0;
								_updatePending = true;
							}
						}
						break;
					case ItemKind.Text:
					case ItemKind.Boolean:
						if (_assert(CalcCommandEnum.Operation))
							_state = ItemKind.Number;
						else if (_assert(CalcCommandEnum.Equal))
							_state = ItemKind.Boolean;
						else
						{
							// Percent has no first operand to take a share of while the first
							// number is typed, so it acts as CE.
							if (_assert(CalcCommandEnum.Percent))
								_command = CalcCommandEnum.CE;
							_state = ItemKind.Text;
						}
						break;
					case ItemKind.Number:
					case ItemKind.Time:
						if (_assert(CalcCommandEnum.Plus | CalcCommandEnum.Minus | CalcCommandEnum.Multiply | CalcCommandEnum.Divide
							| CalcCommandEnum.MS | CalcCommandEnum.MPlus | CalcCommandEnum.MC))
							_state = ItemKind.Number;
						else if (_assert(CalcCommandEnum.Equal))
							_state = ItemKind.Boolean;
						else
							_state = ItemKind.Date;
						break;
					case ItemKind.Date:
						if (_assert(CalcCommandEnum.Operation))
							_state = ItemKind.Time;
						else if (_assert(CalcCommandEnum.Equal))
							_state = ItemKind.Boolean;
						else
							_state = ItemKind.Date;
						break;
					case ItemKind.Other:
						// Only CE leaves the error state, going back to the operand where the
						// error happened; every other command is ignored.
						if (_assert(CalcCommandEnum.CE))
						{
							if (this._position == 0)
								_state = ItemKind.Text;
							else
								_state = ItemKind.Date;
						}
						else
							_state = ItemKind.Other;
						break;
				}

			switch (_state)
			{
				case ItemKind.Text:
					_addDecimalValue(0);
					break;
				case ItemKind.Number:
					_specialCommand();
					break;
				case ItemKind.Date:
					_addDecimalValue(1);
					break;
				case ItemKind.Time:
					Calculate();
					_specialCommand();
					break;
				case ItemKind.Boolean:
					Calculate();
					break;
			}
			if (_updatePending)
			{
				_updateView();
				_updatePending = false;
			}
		}


		/// <summary>
		/// Handles all context menu items. Clear All empties the eight slots. A Set item stores the
		/// current value in its slot. A display item loads a filled slot into the operand being
		/// edited.
		/// </summary>
		private void _miSet_Click(object sender, System.EventArgs e)
		{
			int addPosition = -1;
			int fetchPosition = -1;

			// Clear all memory slots
			if (sender == _miClearAll)
			{
				for (int i = 0; i < 8; ++i)
				{
					__dispValue[i] = 0;
					__displayValueIsBlank[i] = false;
				}
				return;
			}
			else if (sender == _miSetM1)
				addPosition = 0;
			else if (sender == _miSetM2)
				addPosition = 1;
			else if (sender == _miSetM3)
				addPosition = 2;
			else if (sender == _miSetM4)
				addPosition = 3;
			else if (sender == _miSetM5)
				addPosition = 4;
			else if (sender == _miSetM6)
				addPosition = 5;
			else if (sender == _miSetM7)
				addPosition = 6;
			else if (sender == _miSetM8)
				addPosition = 7;
			else if (sender == _miDisplayA1)
				fetchPosition = 0;
			else if (sender == _miDisplayA2)
				fetchPosition = 1;
			else if (sender == _miDisplayA3)
				fetchPosition = 2;
			else if (sender == _miDisplayA4)
				fetchPosition = 3;
			else if (sender == _miDisplayA5)
				fetchPosition = 4;
			else if (sender == _miDisplayA6)
				fetchPosition = 5;
			else if (sender == _miDisplayA7)
				fetchPosition = 6;
			else if (sender == _miDisplayA8)
				fetchPosition = 7;

			// Store Memory
			if (addPosition != -1)
			{
				// In the start state the slot is emptied. While either operand is edited, the
				// shown value is stored and the operand is marked as a result. In other states
				// nothing is stored.
				switch (this._state)
				{
					case ItemKind.Unknown:
						__dispValue[addPosition] = 0;
						__displayValueIsBlank[addPosition] = false;
						break;
					case ItemKind.Text:
					case ItemKind.Boolean:
						this._blank[0] = true;
						__dispValue[addPosition] = this._currentValue;
						// The slot counts as filled only when the display no longer shows the
						// original editor value.
						__displayValueIsBlank[addPosition] = !this._displayIsOriginal;
						break;
					case ItemKind.Date:
						this._blank[1] = true;
						__dispValue[addPosition] = this._currentValue;
						__displayValueIsBlank[addPosition] = !this._displayIsOriginal;
						break;
				}
				return;
			}

			// Fetch Memory
			if (fetchPosition != -1)
			{
				// Empty slots are ignored; their menu items are disabled anyway by
				// DisplayMemories.
				if (!__displayValueIsBlank[fetchPosition])
					return;

				// Before an operator the value goes to slot 0; after an operator it goes to slot 1
				// as the second operand. In the error state the fetch is ignored.
				switch (this._state)
				{
					case ItemKind.Unknown:
					case ItemKind.Text:
					case ItemKind.Boolean:
						this._state = ItemKind.Text;
						this._value[0] = __dispValue[fetchPosition];
						this._blank[0] = true;
						this._currentValue = this._value[0];
						break;
					case ItemKind.Number:
					case ItemKind.Date:
					case ItemKind.Time:
						this._state = ItemKind.Date;
						this._value[1] = __dispValue[fetchPosition];
						this._blank[1] = true;
						this._currentValue = this._value[1];
						break;
					case ItemKind.Other:
						return;
				}
				this._displayIsOriginal = false;
				_doFormat();
				_updateView();
			}
		}

		/// <summary>
		/// The format gets the 1-based slot number as {0}, and the value or emptyText as {1}, using
		/// the editor culture. Empty slots are shown disabled.
		/// </summary>
		private void DisplayMemories(ToolStripMenuItem r, int i, string menuText, string emptyText)
		{
			if (__displayValueIsBlank[i])
			{
				r.Text = string.Format(this._culture, menuText, i + 1, __dispValue[i]);
				r.Enabled = true;
			}
			else
			{
				r.Text = string.Format(this._culture, menuText, i + 1, emptyText);
				r.Enabled = false;
			}
		}

		/// <summary>
		/// Texts are rebuilt from UIStrings positions 0 to 4 each time the menu opens, so localized
		/// strings and slot contents are always current. Clear All is enabled only if at least one
		/// slot is filled.
		/// </summary>
		private void _cm_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_miStaticMemory.Text = _uiStrings.GetValueAt(0);
			string emptyText = _uiStrings.GetValueAt(2);
			string menuText = _uiStrings.GetValueAt(1);
			DisplayMemories(_miDisplayA1, 0, menuText, emptyText);
			DisplayMemories(_miDisplayA2, 1, menuText, emptyText);
			DisplayMemories(_miDisplayA3, 2, menuText, emptyText);
			DisplayMemories(_miDisplayA4, 3, menuText, emptyText);
			DisplayMemories(_miDisplayA5, 4, menuText, emptyText);
			DisplayMemories(_miDisplayA6, 5, menuText, emptyText);
			DisplayMemories(_miDisplayA7, 6, menuText, emptyText);
			DisplayMemories(_miDisplayA8, 7, menuText, emptyText);
			menuText = _uiStrings.GetValueAt(3);
			_miSetM1.Text = string.Format(this._culture, menuText, 1);
			_miSetM2.Text = string.Format(this._culture, menuText, 2);
			_miSetM3.Text = string.Format(this._culture, menuText, 3);
			_miSetM4.Text = string.Format(this._culture, menuText, 4);
			_miSetM5.Text = string.Format(this._culture, menuText, 5);
			_miSetM6.Text = string.Format(this._culture, menuText, 6);
			_miSetM7.Text = string.Format(this._culture, menuText, 7);
			_miSetM8.Text = string.Format(this._culture, menuText, 8);
			_miClearAll.Text = _uiStrings.GetValueAt(4);
			bool dispValueHasSome = false;
			for (int i = 0; i < 8; ++i)
				dispValueHasSome = dispValueHasSome || __displayValueIsBlank[i];
			_miClearAll.Enabled = dispValueHasSome;
		}

		/// <summary>
		/// Converts to the editor's value type before formatting, so the format applies to that
		/// type. Conversions to integer types round to the nearest even number (2.5 gives 2) and
		/// throw when the value is out of range. Unlisted types yield an empty string.
		/// </summary>
		private string _doFormat(decimal val, string format)
		{
			string ret = "";
			Type type = ((IInputBehavior)_txtEdit).GetValueType();
			if (type.Equals(typeof(decimal)))
				ret = val.ToString(format, _culture);
			else if (type.Equals(typeof(double)))
				ret = Convert.ToDouble(val).ToString(format, _culture);
			else if (type.Equals(typeof(short)))
				ret = Convert.ToInt16(val).ToString(format, _culture);
			else if (type.Equals(typeof(int)))
				ret = Convert.ToInt32(val).ToString(format, _culture);
			else if (type.Equals(typeof(long)))
				ret = Convert.ToInt64(val).ToString(format, _culture);
			else if (type.Equals(typeof(float)))
				ret = Convert.ToSingle(val).ToString(format, _culture);
			else if (type.Equals(typeof(byte)))
				ret = Convert.ToByte(val).ToString(format, _culture);
			return ret;
		}

		/// <summary>
		/// Parses the current _valueString after removing the culture's percent symbol. It tries
		/// decimal, then double, then long, then hexadecimal long. If every parse fails, it sets
		/// the error state at the given operand, restores oldstring and returns 0.
		/// </summary>
		private decimal _exchValue(string str, int position, string oldstring)
		{
			decimal result = 0;
			string strValue = this._valueString;
			strValue = strValue.Replace(this._culture.NumberFormat.PercentSymbol, "");
			try
			{
				result = decimal.Parse(strValue, NumberStyles.Any, _culture);
			}
			catch (Exception)
			{
				try
				{
					result = (decimal)double.Parse(strValue, NumberStyles.Any,
						_culture);
				}
				catch (Exception)
				{
					try
					{
						result = (decimal)long.Parse(strValue, NumberStyles.Any,
							_culture);
					}
					catch (Exception)
					{
						try
						{
							result = (decimal)long.Parse(strValue, NumberStyles.AllowHexSpecifier,
								_culture);
						}
						catch (Exception)
						{
							this._position = position;
							this._state = ItemKind.Other;
							this._valueString = oldstring;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Sets a property on every CalcButton by name through TypeDescriptor. It does nothing
		/// until the buttons have been built.
		/// </summary>
		private void SetPropertyInButtons(string name, object value)
		{
			if (!this._styleApplied)
				return;

			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(typeof(CalcButton))[name];
			foreach(object p in this.Controls)
				if(p is CalcButton)
					descriptor.SetValue(p, value);
		}

		/// <summary>
		/// Tracks the parent only when it is a Form: it unsubscribes from the old form and
		/// subscribes to the new one, so hiding the drop-down can close the context menu.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);

			if (this.Parent != this._cForm)
			{
				if (this._cForm != null)
					this._cForm.VisibleChanged -= new EventHandler(_dropDownVisibleChanged);

				this._cForm = this.Parent as Form;

				if (this._cForm != null)
					this._cForm.VisibleChanged += new EventHandler(_dropDownVisibleChanged);
			}
		}

		private void _dropDownVisibleChanged(object sender, EventArgs e)
		{
			// Close the context menu when the drop down closes.
			_cm?.Close();
		}

		/// <summary>
		/// The provider is created on first use and subscribed again on every access.
		/// </summary>
		internal NumericEditCalculatorProvider AccessibilityProvider
		{
			get
			{
				if (this.uiaElement == null)
					this.uiaElement = new NumericEditCalculatorProvider(this);

				this.uiaElement.Subscribe();

				return this.uiaElement;
			}
		}

		/// <summary>
		/// Resets both operands, the typing state and the operator, and schedules a display update.
		/// The text becomes the editor's null text, so _txtEdit must be attached. The calculator
		/// memory and the static slots are left unchanged.
		/// </summary>
		private void _resetState()
		{
			this._value[0] = 0;
			this._blank[0] = false;
			this._value[1] = 0;
			this._blank[1] = false;
			this._decimalNumAdded = false;
			this._digitsAfterDecimalNum = 0;
			this._valueString = _txtEdit.EditFormat.NullText;
			this._state = ItemKind.Unknown;
			this._currentValue = 0;
			this._displayIsOriginal = this._valueBlank;
			this._operation = CalcCommandEnum.None;
			this._updatePending = true;
		}
		/// <summary>
		/// Runs only when the user changed the value. It reformats the display with StoredFormat
		/// but leaves _currentValue unchanged.
		/// </summary>
		internal void ApplyStoredFormat()
		{
			if (!_displayIsOriginal)
			{
				if (this._storedFormat.Length > 0)
				{
					this._valueString = _doFormat(_currentValue, _storedFormat);
					_updateView();
				}
			}
		}
		#endregion

		#region IC1ThemeController Members

		bool IThemeHost.UseTheme
		{
			get { return _useTheme; }
		}

		bool IThemeHost.CanChangeProperty(string propertyName)
		{
			return true;
		}

		ThemeProxy IThemeHost.ThemeProxy
		{
			get { return _themeProxy; }
		}

		/// <summary>
		/// Falls back to the default theme path when no root has been set. Child buttons and the
		/// label use subpaths of it.
		/// </summary>
		internal string ThemeRootPath
		{
			get
			{
				return this._rootPath == null ? DefaultThemePath : this._rootPath;
			}
			set
			{
				_rootPath = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			ThemeChanged(theme, VisualStyle.Custom);
		}

		/// <summary>
		/// Builds the theme proxy. A null theme restores system colors, corners and a theme-set
		/// font, and passes the null theme to the children. With Custom, theme keys override font,
		/// colors, background, border and corners, and each button and label gets its own subpath.
		/// Any other visual style just applies that style and drops the proxy.
		/// </summary>
		public void ThemeChanged(object theme, VisualStyle visualStyle)
		{
			VisualStyle2 toolStripStyle;
			VisualStyle2.Create(theme, ThemeRootPath, out _themeProxy, out toolStripStyle);


			if (theme == null)
			{
				this._useTheme = false;
				this._skinBorderColor = SystemColors.ControlLightLight;
				BorderCorners = C1.Framework.Corners.Empty;

				// The font is reset only when it is still the font the theme set earlier; a user
				// font stays.
				if (Object.Equals(this.Font, _skinFont))
				{
					_skinFont = null;
					this.Font = Control.DefaultFont;
				}
				foreach (Control c in this.Controls)
				{
					if (c is C1Button)
						((C1Button)c).ThemeChanged(theme);

					if (c is C1Label)
						((C1Label)c).ThemeChanged(theme);
				}
			}
			else
			{
				this._useTheme = false;
				if (visualStyle == VisualStyle.Custom)
				{
					this.SuspendLayout();
					if (!this._styleApplied)
						EnsureInitialized();

					//reset
					this.VisualStyle = VisualStyle.Office2010Blue;

					this.VisualStyle = VisualStyle.Custom;
					this._useTheme = true;

					// Without a theme font, a font that came from an earlier theme is reset on
					// both the form and the control.
					if (_themeProxy.HasValue(ThemeRootPath + "Buttons\\Font"))
						this.Font = _skinFont = _themeProxy.GetFont(ThemeRootPath + "Buttons\\Font");
					else if (Object.Equals(Font, _skinFont))
					{
						_skinFont = null;
						this.FindForm()?.ResetFont();
						this.ResetFont();
					}

					if (_themeProxy.HasValue(ThemeRootPath + "BackColor"))
					{
						Color color = _themeProxy.GetColor(ThemeRootPath + "BackColor");
						// A transparent theme color is ignored, keeping the current background.
						if (color != Color.Transparent)
							BackColor = color;
					}

					// Always assigned, so a theme without an image clears any earlier one.
					BackgroundImage = _themeProxy.GetImage(ThemeRootPath + "BackgroundImage", null);

					if (_themeProxy.HasValue(ThemeRootPath + "BackgroundImageLayout"))
						BackgroundImageLayout = _themeProxy.GetEnum<ImageLayout>(ThemeRootPath + "BackgroundImageLayout", ImageLayout.None);

					if (_themeProxy.HasValue(ThemeRootPath + "BorderColor"))
						_skinBorderColor = _themeProxy.GetColor(ThemeRootPath + "BorderColor");

					if (_themeProxy.HasValue(ThemeRootPath + "Corners"))
						BorderCorners = (C1.Framework.Corners)_themeProxy.GetInt(ThemeRootPath + "Corners");

					foreach (Control c in this.Controls)
					{
						//ThemeChanged for C1Button
						if (c is C1Button)
						{
							((C1Button)c).RootPath = ThemeRootPath + "Buttons\\";
							((C1Button)c).ThemeChanged(theme);
						}

						//ThemeChanged for C1Label
						if (c is C1Label)
						{
							((C1Label)c).ThemeRootPath = ThemeRootPath + "Label\\";
							((C1Label)c).ThemeChanged(theme);
						}
					}
				}
				else
				{
					_useTheme = false;
					VisualStyle = visualStyle;
					_themeProxy = null;
				}

				this.ResumeLayout();
			}

			// Repaints so the border color and corners from the theme take effect.
			this.Invalidate();
		}
		#endregion
	}
}
