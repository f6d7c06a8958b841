/*
 * A drop-down calculator control that edits the value of a C1NumericEdit. EnsureInitialized lazily
 * builds the grid of CalcButton children and the static-memory context menu, and Attach then binds
 * the calculator to an editor, loading the editor's value and culture. Keystrokes forwarded
 * through ProcessKeyDown and ProcessKeyPress become commands for HandleCommand. HandleCommand runs
 * a state machine (Ready, EnteringFirst, OperationPending, EnteringSecond, SecondOperation,
 * ShowingResult, ErrorState) over two decimal operands, and CalculatorText_Display writes the
 * resulting text back into the editor. The class also keeps a single memory register and eight
 * static slots that every instance shares, and it applies visual styles and themes to itself and
 * its children.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Security.Permissions;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;
using ThemesShared = C1.Win.C1Themes.Shared;
using Drawing2D = System.Drawing.Drawing2D;

namespace C1.Win.GaldaZo 
{
    /// <summary>
    /// Represents a control for arithmetic calculations.
    /// </summary>
    [ToolboxItem(false)]
    public class NumericEditCalculator 
        : System.Windows.Forms.Control, IThemeAware, ThemesShared.IC1ThemeControl
    {
        /// <summary>
        /// Path used by ThemeRootPath while _rootPath is null. ThemeChanged appends keys such as
        /// "Buttons\\Font", "BackColor" and "Corners" to whichever path is in effect, and gives the
        /// children the "Buttons\\" and "Label\\" sub-paths.
        /// </summary>
        internal const string DefaultRootPath = "GaldaZo\\C1NumericEdit\\Calculator\\";
        private string _rootPath;
        /// <summary>
        /// Becomes true only after ThemeChanged has applied a theme with the Custom visual style.
        /// It is reported through IThemeAware.UseTheme and is set back to false when a theme is
        /// cleared or a built-in style is chosen.
        /// </summary>
        private bool _cached = false;
        private ThemeProxy _themeProxy;
        /// <summary>
        /// Font most recently taken from a theme. ThemeChanged compares the current Font with it,
        /// so it only resets a font that the theme put there and leaves a font assigned by other
        /// code alone.
        /// </summary>
        private Font _themeFont;

        private static readonly object EventVisualStyleChanged = new object();
        /// <summary>
        /// Eight static-memory slots, index 0 to 7 for the menu entries M1 to M8. Because the
        /// arrays are static, every calculator instance in the process shares them, so a value
        /// saved from one drop-down can be recalled in another. _userStaticMemoryValid marks which
        /// slots hold a value; a slot marked false is shown as empty, and its recall item is
        /// disabled.
        /// </summary>
        private static decimal[] _userStaticMemoryValue = new decimal[8];
        private static bool[] _userStaticMemoryValid = new bool[8];

        /// <summary>
        /// Returned by DefaultSize and applied by InitButtons. The button coordinates laid out in
        /// InitButtons all fit inside 254 by 170 pixels.
        /// </summary>
        private readonly System.Drawing.Size _defaultSize = new System.Drawing.Size(254, 170);
        private bool _showDefaultMenu = true;
        private UIStrings _uiStrings = new UIStrings();
        private FlatStyle _flatStyle = FlatStyle.Standard;
        /// <summary>
        /// When empty, CreateTextRec uses the culture's default decimal text. Otherwise the value
        /// is passed through FormattingDisplayValue with this format.
        /// </summary>
        private string _displayformat = "";
        /// <summary>
        /// When non-empty, Attach shows the Fmt button in place of MC, the Format command rewrites
        /// the current operand with this format, and ReformatValue applies it. When empty, all
        /// three of those paths do nothing.
        /// </summary>
        private string _storedformat = "F";
        private bool _formatonclose = true;
        /// <summary>
        /// Index 0 holds the first operand and, after Calculate, the running result; index 1 holds
        /// the second operand. When _operand_isbegin[i] is true, the value in slot i came from a
        /// result, memory or reformatting, so the next digit or point clears the slot and starts a
        /// new number instead of appending.
        /// </summary>
        private decimal[] _operand = new decimal[2];
        private bool[] _operand_isbegin = new bool[2];
        /// <summary>
        /// Built-in static-memory menu. It is filled by InitButtons, refreshed on every opening by
        /// _ctxMenu_Popup, and swapped in and out by UseStaticMemory.
        /// </summary>
        ContextMenuStrip _cm = new ContextMenuStrip();

        private C1.Framework.Corners _corners = C1.Framework.Corners.Empty;
        private Color _contentBorder = SystemColors.ControlLightLight;

        /// <summary>
        /// Set to true by EnsureInitialized once the buttons exist. It stops the buttons from being
        /// built twice, and ApplyButtonStyles does nothing until it is set.
        /// </summary>
        private bool invalidated;
        private CultureInfo _culture;
        private C1NumericEdit _edit;
        /// <summary>
        /// First character of the culture's decimal separator, taken in Attach from the point
        /// button's text. ProcessKeyPress maps this character to Point, and State_Operand appends
        /// it when a fraction begins.
        /// </summary>
        private char _NumberDecimalSeparatorChar;
        /// <summary>
        /// Button currently drawn as pressed for keyboard feedback. SetCommandButton starts it, and
        /// ReleaseButton or the next different command finishes it.
        /// </summary>
        private CalcButton _pressbutton;
        /// <summary>
        /// Set when ProcessKeyDown has consumed a key, so that ProcessKeyPress swallows the
        /// character produced by the same keystroke.
        /// </summary>
        private bool _KeyPress_handled;
        /// <summary>
        /// Binary operator waiting for Calculate. It is None until an operator is entered. It is
        /// kept after Equal, so a repeated Equal applies the same operation again.
        /// </summary>
        private CalcCommandEnum _previous_operand;
        /// <summary>
        /// Command being handled by HandleCommand. IsAction tests it against masks, and
        /// HandleCommand may rewrite it before dispatching (Percent becomes CE in the first-operand
        /// states).
        /// </summary>
        private CalcCommandEnum _this_Action;
        /// <summary>
        /// Current node of the state machine driven by HandleCommand. OnItem_Click also reads and
        /// changes it when a static slot is saved or recalled.
        /// </summary>
        private CalcState _state;
        /// <summary>
        /// Text shown in the editor for the current entry. Digit, point, sign and backspace
        /// commands edit this string, and CalcTextRecToDecimal parses it back into the operand, so
        /// while typing the text, not the decimal, is what gets edited.
        /// </summary>
        private string _number;
        /// <summary>
        /// Operand (0 or 1) being worked on when ErrorState was entered. CE uses it to return to
        /// entering that operand.
        /// </summary>
        private int _errortextindex;
        private decimal _currentresult;
        /// <summary>
        /// True while there is no usable value, for example after Attach with a DBNull editor
        /// value. The next digit or point then clears the operand first. IsInputPending exposes
        /// this flag.
        /// </summary>
        private bool _status_currentResultInvalid;
        /// <summary>
        /// Single memory register used by MS, M+, MR and MC. _status_memoryUsed tells whether it
        /// holds a value and decides whether the memory label shows "M".
        /// </summary>
        private decimal _memoryvalue;
        private bool _status_memoryUsed;
        /// <summary>
        /// _fractiondigit becomes true after Point and stays true until Backspace removes the
        /// fraction. _fractiondigitcount counts the digits typed after the separator, so Backspace
        /// knows how much text to remove.
        /// </summary>
        private bool _fractiondigit;
        private int _fractiondigitcount;
        /// <summary>
        /// Refresh flag. Every step that changes what should be displayed sets it, and at the end
        /// of each command HandleCommand pushes _number to the editor and clears it.
        /// </summary>
        private bool _calunline_called;
        /// <summary>
        /// Set in Attach when the editor's value is DBNull or cannot be converted. State_Initial
        /// copies it into _status_currentResultInvalid, so a null value still counts as having no
        /// result after Clear.
        /// </summary>
        private bool _status_memoryNull;
        /// <summary>
        /// Form hosting this control, tracked so that its VisibleChanged handler can be detached
        /// when the parent changes or when the control is disposed.
        /// </summary>
        private Form otherForm;

        private CalcButton _button_backspace;
        private CalcButton _button_CE;
        private CalcButton _button_C;
        private CalcButton _button_FORMAT;
        private CalcButton _button_MCLEAR;
        private CalcButton _button_7;
        private CalcButton _button_8;
        private CalcButton _button_9;
        private CalcButton _button_MRECALL;
        private CalcButton _button_4;
        private CalcButton _button_5;
        private CalcButton _button_6;
        private CalcButton _button_1;
        private CalcButton _button_2;
        private CalcButton _button_3;
        private CalcButton _button_ZERO;
        private CalcButton _button_MSET;
        private CalcButton _button_MADD;
        private CalcButton _button_CHS;
        private CalcButton _point_btn;
        private CalcButton _button_DIV;
        private CalcButton _button_SQRT;
        private CalcButton _button_MUL;
        private CalcButton _button_PERCENT;
        private CalcButton _button_MINUS;
        private CalcButton _button_RECIPROCAL;
        private CalcButton _button_PLUS;
        private CalcButton _button_RETURN;
        private C1Label _labMemory;

        private ToolStripMenuItem staticMemoryItem;
        private ToolStripMenuItem m1Item;
        private ToolStripMenuItem m2Item;
        private ToolStripMenuItem saveM1Item;
        private ToolStripMenuItem saveM2Item;
        private ToolStripMenuItem saveM3Item;
        private ToolStripMenuItem saveM4Item;
        private ToolStripMenuItem saveM5Item;
        private ToolStripMenuItem saveM6Item;
        private ToolStripMenuItem saveM7Item;
        private ToolStripMenuItem saveM8Item;
        private ToolStripSeparator separator1;
        private ToolStripMenuItem m3Item;
        private ToolStripMenuItem m4Item;
        private ToolStripMenuItem m5Item;
        private ToolStripMenuItem m6Item;
        private ToolStripMenuItem m7Item;
        private ToolStripMenuItem m8Item;
        private ToolStripSeparator separator2;
        private ToolStripMenuItem clearMemoryItem;

        public NumericEditCalculator()
        {
		    // Starts with the renderer for the System visual style. The VisualStyleBaseStyle
		    // setter replaces it whenever another base style is chosen.
		    _impl = (VisualStyleProvider)ThemeFactory.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.System, null);

			// Tracks whether VisualStyle is supplied as an ambient value. When it is,
			// ResetVisualStyle does nothing and ShouldSerializeVisualStyle returns false.
			_presenter = new AmbientValueTracker(this,"VisualStyle");

            // We allow to override the resources.
            for (int i = 0; i < GaldaZoStrings.CalculatorLabels.Length / 2; ++i)
            {
                // CalculatorLabels is a two-column array, so Length / 2 is its row count: five
                // rows give a Length of 10 and five entries. _ctxMenu_Popup reads the entries back
                // by position 0 to 4 (menu caption, recall format, empty-slot text, save format,
                // clear-all caption), so the order of the AddInOrder calls matters.
                _uiStrings.AddInOrder(GaldaZoStrings.CalculatorLabels[i, 0],
                                      GaldaZoStrings.CalculatorLabels[i, 1],
                                      GaldaZoStrings.strUIStringDescription);
            }
        }

        /// <summary>
        /// Builds the child buttons and the menu on first use. The Font setter and ThemeChanged
        /// call it, and Attach reads _point_btn and the memory buttons, so Attach depends on this
        /// having run. The flag is set before InitButtons so that the ApplyButtonStyles call below
        /// passes its check.
        /// </summary>
        internal void EnsureInitialized()
        {
            if (invalidated)
                return;
            invalidated = true;

            InitButtons();
            // A ButtonFlatStyle assigned before initialization found no buttons to update, so any
            // non-default style is applied here once the buttons exist.
            if (ButtonFlatStyle != FlatStyle.Standard)
                ApplyButtonStyles("FlatStyle", ButtonFlatStyle);
        }

        /// <summary>
        /// Releases the ambient tracker, the renderer and the form's VisibleChanged subscription
        /// only when an editor is attached. The UI Automation provider is reset whenever disposing
        /// is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._edit != null)
                {
                    this._edit = null;

                    if (_presenter != null)
                    {
                        _presenter.Dispose();
                        _presenter = null;
                    }

                    if (!(_impl == null))
                    {
                        _impl = null;
                    }

                    if (otherForm != null)
                    {
                        otherForm.VisibleChanged -= OnFormVisibleChanged;
                        otherForm = null;
                    }
                }

                if (_uiaElement != null) { _uiaElement.Reset(); }
            }

            base.Dispose(disposing);
        }

		#region C1NumericEditCalculator implementation

		#region InitButtons
		/// <summary>
		/// Creates every CalcButton, the memory label and the context menu, places them on a fixed
		/// grid and adds them to Controls. It runs once, through EnsureInitialized. Each button's
		/// Text here is only a starting caption, and Attach later replaces the point button's text
		/// with the culture's separator.
		/// </summary>
		private void InitButtons()
		{
			_button_backspace = new CalcButton();
			_button_C = new CalcButton();
			_button_RETURN = new CalcButton();
			_button_CE = new CalcButton();
			_point_btn = new CalcButton();
			_button_DIV = new CalcButton();
			_button_8 = new CalcButton();
			_button_5 = new CalcButton();
			_button_4 = new CalcButton();
			_button_CHS = new CalcButton();
			_button_FORMAT = new CalcButton();
			_button_MCLEAR = new CalcButton();
			_button_MINUS = new CalcButton();
			_button_MRECALL = new CalcButton();
			_button_MSET = new CalcButton();
			_button_MUL = new CalcButton();
			_button_9 = new CalcButton();
			_button_1 = new CalcButton();
			_button_RECIPROCAL = new CalcButton();
			_button_PERCENT = new CalcButton();
			_button_PLUS = new CalcButton();
			_button_7 = new CalcButton();
			_button_6 = new CalcButton();
			_button_SQRT = new CalcButton();
			_button_3 = new CalcButton();
			_button_2 = new CalcButton();
			_button_ZERO = new CalcButton();
			_button_MADD = new CalcButton();
			_labMemory = new C1Label(true);

            #region Context Menu
            // Creates a "Static Memory" submenu holding eight save items, followed by eight recall
            // items and a clear-all item. The captions assigned below are placeholders, because
            // _ctxMenu_Popup rewrites every caption from UIStrings each time the menu opens.
            staticMemoryItem = new ToolStripMenuItem();
            saveM1Item = new ToolStripMenuItem();
            saveM2Item = new ToolStripMenuItem();
            saveM3Item = new ToolStripMenuItem();
            saveM4Item = new ToolStripMenuItem();
            saveM5Item = new ToolStripMenuItem();
            saveM6Item = new ToolStripMenuItem();
            saveM7Item = new ToolStripMenuItem();
            saveM8Item = new ToolStripMenuItem();
            separator1 = new ToolStripSeparator();
            m1Item = new ToolStripMenuItem();
            m2Item = new ToolStripMenuItem();
            m3Item = new ToolStripMenuItem();
            m4Item = new ToolStripMenuItem();
            m5Item = new ToolStripMenuItem();
            m6Item = new ToolStripMenuItem();
            m7Item = new ToolStripMenuItem();
            m8Item = new ToolStripMenuItem();
            separator2 = new ToolStripSeparator();
            clearMemoryItem = new ToolStripMenuItem();
            // Paired with ResumeLayout(false) at the end of the method, so adding the children and
            // resizing the control do not cause a layout pass for each step.
            this.SuspendLayout();
            this._cm.Items.AddRange(new ToolStripItem[] {
			        this.staticMemoryItem,
			        this.separator1,
			        this.m1Item,
			        this.m2Item,
			        this.m3Item,
			        this.m4Item,
			        this.m5Item,
			        this.m6Item,
			        this.m7Item,
			        this.m8Item,
			        this.separator2,
			        this.clearMemoryItem});
            // Refreshes slot values, captions and enabled states just before the menu is shown, so
            // changes made by other instances to the shared slots become visible.
            this._cm.Opening += new CancelEventHandler(_ctxMenu_Popup);
            // 
            // staticMemoryItem
            // 
            this.staticMemoryItem.DropDownItems.AddRange(new ToolStripMenuItem[] {
			        this.saveM1Item,
			        this.saveM2Item,
			        this.saveM3Item,
			        this.saveM4Item,
			        this.saveM5Item,
			        this.saveM6Item,
			        this.saveM7Item,
			        this.saveM8Item});
            this.staticMemoryItem.Text = "&Static Memory";
            // 
            // saveM1Item
            // 
            this.saveM1Item.Text = "Set M&1";
            // Every item shares OnItem_Click, which identifies the clicked item by comparing the
            // sender against these fields.
            this.saveM1Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM2Item
            // 
            this.saveM2Item.Text = "Set M&2";
            this.saveM2Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM3Item
            // 
            this.saveM3Item.Text = "Set M&3";
            this.saveM3Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM4Item
            // 
            this.saveM4Item.Text = "Set M&4";
            this.saveM4Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM5Item
            // 
            this.saveM5Item.Text = "Set M&5";
            this.saveM5Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM6Item
            // 
            this.saveM6Item.Text = "Set M&6";
            this.saveM6Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM7Item
            // 
            this.saveM7Item.Text = "Set M&7";
            this.saveM7Item.Click += new EventHandler(OnItem_Click);
            // 
            // saveM8Item
            // 
            this.saveM8Item.Text = "Set M&8";
            this.saveM8Item.Click += new EventHandler(OnItem_Click);
            // 
            // separator1
            // 
            separator1.Text = "-";
            // 
            // m1Item
            // 
            this.m1Item.Text = "M&1: (empty)";
            this.m1Item.Click += new EventHandler(OnItem_Click);
            // 
            // m2Item
            // 
            this.m2Item.Text = "M&2: (empty)";
            this.m2Item.Click += new EventHandler(OnItem_Click);
            // 
            // m3Item
            // 
            this.m3Item.Text = "M&3: (empty)";
            this.m3Item.Click += new EventHandler(OnItem_Click);
            // 
            // m4Item
            // 
            this.m4Item.Text = "M&4: (empty)";
            this.m4Item.Click += new EventHandler(OnItem_Click);
            // 
            // m5Item
            // 
            this.m5Item.Text = "M&5: (empty)";
            this.m5Item.Click += new EventHandler(OnItem_Click);
            // 
            // m6Item
            // 
            this.m6Item.Text = "M&6: (empty)";
            this.m6Item.Click += new EventHandler(OnItem_Click);
            // 
            // m7Item
            // 
            this.m7Item.Text = "M&7: (empty)";
            this.m7Item.Click += new EventHandler(OnItem_Click);
            // 
            // m8Item
            // 
            this.m8Item.Text = "M&8: (empty)";
            this.m8Item.Click += new EventHandler(OnItem_Click);
            // 
            // separator2
            // 
            separator2.Text = "-";
            // 
            // clearMemoryItem
            // 
            this.clearMemoryItem.Text = "&Clear All";
            this.clearMemoryItem.Click += new EventHandler(OnItem_Click);
            #endregion

			// Grid layout: columns at x 6 (memory keys), 52, 92 and 132 (digits), 172 (binary
			// operators) and 212 (functions); rows at y 40, 72, 104 and 136, 32 pixels apart for
			// 28-pixel-high buttons. The top row at y 6 holds the wider Backspace, CE and C keys.
			this._button_backspace.Location = new System.Drawing.Point(52,6);
			this._button_backspace.ButtonName = "btnBackspace";
			this._button_backspace.Size = new System.Drawing.Size(71,28);
			this._button_backspace.Text = "Backspace";

			this._button_C.Location = new System.Drawing.Point(188,6);
			this._button_C.ButtonName = "btnClear";
			this._button_C.Size = new System.Drawing.Size(60,28);
			this._button_C.Text = "C";

			this._button_RETURN.Location = new System.Drawing.Point(212,136);
			this._button_RETURN.ButtonName = "btnEqual";
			this._button_RETURN.Size = new System.Drawing.Size(36,28);
			this._button_RETURN.Text = "=";

			this._button_CE.Location = new System.Drawing.Point(125,6);
			this._button_CE.ButtonName = "btnCE";
			this._button_CE.Size = new System.Drawing.Size(61,28);
			this._button_CE.Text = "CE";

			this._point_btn.Location = new System.Drawing.Point(132,136);
			this._point_btn.ButtonName = "btnPoint";
			this._point_btn.Size = new System.Drawing.Size(36,28);
			this._point_btn.Text = ".";

			this._button_8.Location = new System.Drawing.Point(92,40);
			this._button_8.ButtonName = "btnEight";
			this._button_8.Size = new System.Drawing.Size(36,28);
			this._button_8.Text = "8";

			this._button_5.Location = new System.Drawing.Point(92,72);
			this._button_5.ButtonName = "btnFive";
			this._button_5.Size = new System.Drawing.Size(36,28);
			this._button_5.Text = "5";

			this._button_4.Location = new System.Drawing.Point(52,72);
			this._button_4.ButtonName = "btnFour";
			this._button_4.Size = new System.Drawing.Size(36,28);
			this._button_4.Text = "4";

			this._button_CHS.ButtonName = "btnChangeSign";
			this._button_CHS.Size = new System.Drawing.Size(36,28);
			this._button_CHS.Location = new System.Drawing.Point(92,136);
			this._button_CHS.Text = "+/-";

			// Fmt and MC share the location (6,40). Attach makes exactly one of them visible,
			// depending on whether StoredFormat is empty.
			this._button_FORMAT.Location = new System.Drawing.Point(6,40);
			this._button_FORMAT.ButtonName = "btnFormat";
			this._button_FORMAT.Size = new System.Drawing.Size(36,28);
			this._button_FORMAT.Text = "Fmt";

			this._button_MCLEAR.Location = new System.Drawing.Point(6,40);
			this._button_MCLEAR.ButtonName = "btnMC";
			this._button_MCLEAR.Size = new System.Drawing.Size(36,28);
			this._button_MCLEAR.Text = "MC";

			this._button_MUL.Location = new System.Drawing.Point(172,72);
			this._button_MUL.ButtonName = "btnMultiply";
			this._button_MUL.Size = new System.Drawing.Size(36,28);
			this._button_MUL.Text = "*";

			this._button_MINUS.Location = new System.Drawing.Point(172,104);
			this._button_MINUS.ButtonName = "btnMinus";
			this._button_MINUS.Size = new System.Drawing.Size(36,28);
			this._button_MINUS.Text = "-";

			this._button_DIV.Location = new System.Drawing.Point(172,40);
			this._button_DIV.ButtonName = "btnDivide";
			this._button_DIV.Size = new System.Drawing.Size(36,28);
			this._button_DIV.Text = "/";

			this._button_PLUS.Location = new System.Drawing.Point(172,136);
			this._button_PLUS.ButtonName = "btnPlus";
			this._button_PLUS.Size = new System.Drawing.Size(36,28);
			this._button_PLUS.Text = "+";

			this._button_MRECALL.Location = new System.Drawing.Point(6,72);
			this._button_MRECALL.ButtonName = "btnMR";
			this._button_MRECALL.Size = new System.Drawing.Size(36,28);
			this._button_MRECALL.Text = "MR";

			this._button_MSET.Location = new System.Drawing.Point(6,104);
			this._button_MSET.ButtonName = "btnMS";
			this._button_MSET.Size = new System.Drawing.Size(36,28);
			this._button_MSET.Text = "MS";

			this._button_9.Location = new System.Drawing.Point(132,40);
			this._button_9.ButtonName = "btnNine";
			this._button_9.Size = new System.Drawing.Size(36,28);
			this._button_9.Text = "9";

			this._button_1.ButtonName = "btnOne";
			this._button_1.Size = new System.Drawing.Size(36,28);
			this._button_1.Location = new System.Drawing.Point(52,104);
			this._button_1.Text = "1";

			this._button_RECIPROCAL.Location = new System.Drawing.Point(212,104);
			this._button_RECIPROCAL.ButtonName = "btnReciprocal";
			this._button_RECIPROCAL.Size = new System.Drawing.Size(36,28);
			this._button_RECIPROCAL.Text = "1/x";

			this._button_PERCENT.Location = new System.Drawing.Point(212,72);
			this._button_PERCENT.ButtonName = "btnPercent";
			this._button_PERCENT.Size = new System.Drawing.Size(36,28);
			this._button_PERCENT.Text = "%";

			this._button_7.Location = new System.Drawing.Point(52,40);
			this._button_7.ButtonName = "btnSeven";
			this._button_7.Size = new System.Drawing.Size(36,28);
			this._button_7.Text = "7";

			this._button_6.Location = new System.Drawing.Point(132,72);
			this._button_6.ButtonName = "btnSix";
			this._button_6.Size = new System.Drawing.Size(36,28);
			this._button_6.Text = "6";

			this._button_SQRT.Location = new System.Drawing.Point(212,40);
			this._button_SQRT.ButtonName = "btnSqrt";
			this._button_SQRT.Size = new System.Drawing.Size(36,28);
			this._button_SQRT.Text = "sqrt";

			this._button_3.Location = new System.Drawing.Point(132,104);
			this._button_3.ButtonName = "btnThree";
			this._button_3.Size = new System.Drawing.Size(36,28);
			this._button_3.Text = "3";

			this._button_2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._button_2.Location = new System.Drawing.Point(92,104);
			this._button_2.ButtonName = "btnTwo";
			this._button_2.Size = new System.Drawing.Size(36,28);
			this._button_2.Text = "2";

			this._button_ZERO.Location = new System.Drawing.Point(52,136);
			this._button_ZERO.ButtonName = "btnZero";
			this._button_ZERO.Size = new System.Drawing.Size(36,28);
			this._button_ZERO.Text = "0";

			this._button_MADD.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._button_MADD.Location = new System.Drawing.Point(6,136);
			this._button_MADD.ButtonName = "btnMPlus";
			this._button_MADD.Size = new System.Drawing.Size(36,28);
			this._button_MADD.Text = "M+";

			// Shows "M" while the memory register holds a value, or the error string while in
			// ErrorState. CalculatorText_Display sets it after each refresh.
			this._labMemory.TextDetached = true;
			this._labMemory.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._labMemory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._labMemory.Location = new System.Drawing.Point(4,8);
			this._labMemory.Name = "labMemory";
			this._labMemory.Size = new System.Drawing.Size(40,24);
			this._labMemory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// ButtonFlatStyle, RightToLeft, ForeColor, ApplyButtonStyles and ThemeChanged all walk
			// Controls, so every child added here receives their changes.
			this.Controls.AddRange(new Control[]
									   {
										   this._labMemory, this._button_backspace,
										   this._button_CE, this._button_C, this._button_FORMAT,
										   this._button_MCLEAR, this._button_7, this._button_8, this._button_9,
										   this._button_DIV, this._button_SQRT, this._button_MRECALL,
										   this._button_4, this._button_5, this._button_6, this._button_MUL,
										   this._button_PERCENT, this._button_MSET, this._button_1,
										   this._button_2, this._button_3, this._button_MINUS,
										   this._button_RECIPROCAL, this._button_MADD, this._button_ZERO,
										   this._button_CHS, this._point_btn, this._button_PLUS,
										   this._button_RETURN
									   }
				);
			// A size change raises OnResize, which resizes the parent's client area to match this
			// control.
			this.Size = new System.Drawing.Size(this._defaultSize.Width,this._defaultSize.Height);
			// Installs the built-in menu. UseStaticMemory later removes it or restores it.
			this.ContextMenuStrip = _cm;
			this.ResumeLayout(false);
		}
		#endregion		

        [EditorBrowsable(EditorBrowsableState.Never)]
		public object IC1GetAmbientValue(String propertyName)
		{
			// Answers only "VisualStyle". For Custom it reports the base style behind the custom
			// look; for any other name it returns null.
			return (propertyName == "VisualStyle") ?
				((_visualStyle == C1.Win.GaldaZo.VisualStyle.Custom) ? VisualStyleBaseStyle : _visualStyle) :
				null;
		}

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The buttons are built before the base font changes, so the new font reaches
                // them. Assigning an equal font does nothing.
                if (!object.Equals(base.Font, value))
                {
                    this.EnsureInitialized();
                    base.Font = value;
                }
            }
        }

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
            // Copies the font to the hosting form so the drop-down window and the calculator stay
            // in the same font.
            Form form = FindForm();
			if ( form != null )
                form.Font = this.Font;
		}

        /// <summary>
        /// Gets or sets whether to display a decimal separator when typing a number if no decimal part of the number is entered.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("NumericEditCalculator.ShowDecimalSeparator", "Gets or sets a value indicating whether to display a decimal separator when typing a number if no decimal part of the number is entered."),
        DefaultValue(false)]
        public bool ShowDecimalSeparator
        {
            // Read by State_Operand. When true, Point appends the separator at once, so 12
            // followed by Point shows "12.". When false, the separator appears only with the first
            // fraction digit, and Backspace trims the text to match.
            get;
            set;
        }

        /// <summary>
        /// Empty makes OnPaint draw a plain rectangle border. Any other value makes OnPaint fill a
        /// border path with these corners; ThemeChanged sets it from the theme's "Corners" key.
        /// </summary>
        internal C1.Framework.Corners FrameCorners
        {
            get
            {
                return this._corners;
            }
            set
            {
                this._corners = value;
            }
        }

        #region VisualStyles support

		/// <summary>
		/// _visualStyle is the value the user chose. _impl renders it, and _presenter tracks
		/// whether it comes from an ambient source.
		/// </summary>
		C1.Win.GaldaZo.VisualStyle _visualStyle;
		VisualStyleProvider _impl;
		AmbientValueTracker _presenter;

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public C1.Win.GaldaZo.VisualStyle VisualStyle
		{
			get 
			{
				return _visualStyle;
			}
			set
			{
				// An equal value returns before any work. ThemeChanged relies on this when it
				// switches to another style first to force the Custom branch to run again.
				if (_visualStyle == value)
					return;
			
				_visualStyle = value;

				SuspendLayout();
				// Custom resets the control through the current renderer. Any other style first
				// becomes the base style, which may swap the renderer, and is then applied.
				// Because _visualStyle is already assigned, the base-style setter raises no change
				// event of its own, so only one event is raised per change.
				if (_visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
				{
					_impl.Reset(this);
				}
				else
				{
					VisualStyleBaseStyle = value;
					_impl.ApplyControlStyle(this);
				}
				ResumeLayout(false);

				OnVisualStyleChanged(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Resets current VisualStyle property.
        /// </summary>
        protected virtual void ResetVisualStyle()
		{
			// An ambient style is left alone. Otherwise the control goes back to Custom, and the
			// tracker is told that the value no longer has to be serialized.
			if (_presenter.AmbientSet )
				return;

			VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
			_presenter.SetAlwaysSerialize(false);
		}

        /// <summary>
        /// Determines whether the VisualStyle property should be persisted.
        /// </summary>
        /// <returns>True if VisualStyle should be persisted; otherwise, False.</returns>
        protected virtual bool ShouldSerializeVisualStyle()
		{
			// An ambient value is never persisted. A locally set style is persisted unless it is
			// Custom.
			if (_presenter.AmbientSet)
				return false;

			return VisualStyle != VisualStyle.Custom;
		}
		
        /// <summary>
        /// Raises the VisualStyleChanged event.
        /// </summary>
        /// <param name="e">An EventArgs containing event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// The handler is kept in the control's Events list under a static key, so instances
			// without subscribers store no delegate field.
			EventHandler handler = Events[EventVisualStyleChanged] as EventHandler;
			if ( handler != null )
				handler(this,e);
		}

        /// <summary>
        /// Occurs when the VisualStyle property has changed.
        /// </summary>
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
            add { Events.AddHandler(EventVisualStyleChanged, value); }
            remove { Events.RemoveHandler(EventVisualStyleChanged, value); }
		}

        /// <summary>
        /// Gets or sets the value specifying the visual style used when the custom visual style is assigned to the VisualStyle property.
        /// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(C1.Win.GaldaZo.VisualStyle.System),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public C1.Win.GaldaZo.VisualStyle VisualStyleBaseStyle
		{
			get 
			{
				// The base style is whatever the current renderer was created for, so there is no
				// separate field to keep in step.
				return _impl.BaseValue;
			}
			set
			{
				// The renderer is rebuilt only when the base style actually differs, which avoids
				// creating a new one on every assignment.
				if ( _impl.BaseValue != value )
					this._impl = (VisualStyleProvider)ThemeFactory.GetRenderer(this.GetType(), value, null);

				// When called from the VisualStyle setter, _visualStyle already equals value, so
				// no event is raised here. A direct assignment of a different base style does
				// raise one.
				if (_visualStyle != value)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}
        #endregion

        /// <summary>
        /// Determines the style of the dropdown calculator buttons.
        /// </summary>
        [C1Description("NumericEditCalculator.ButtonFlatStyle", "Determines the style of the dropdown calculator buttons."),
        DefaultValue(FlatStyle.Standard),
        Localizable(true)]
        public FlatStyle ButtonFlatStyle
        {
            get
            {
                return this._flatStyle;
            }
            set
            {
                // Only buttons that already exist are updated. Before EnsureInitialized there are
                // none, and the stored value is applied when the buttons are built.
                if (_flatStyle == value)
                    return;

                this._flatStyle = value;

                foreach (object ctrl in this.Controls)
                {
                    if (ctrl is CalcButton)
                        ((CalcButton)ctrl).FlatStyle = value;
                }
            }
        }

		[
        C1Description("NumericEditCalculator.DisplayFormat", "Custom format specifier used to format the value displayed in the dropdown calculator."),
        DefaultValue(""),
        Localizable(true)]
		public string DisplayFormat
		{
			get
			{
				return this._displayformat;
			}
			set
			{
				// Null becomes "", so code elsewhere can test Length without a null check.
				this._displayformat = value != null ? value : "";
			}
		}

		[
        C1Description("NumericEditCalculator.StoredFormat", "Custom format specifier used to format the stored value of the dropdown calculator."),
        DefaultValue("F"),
        Localizable(true)]
		public string StoredFormat
		{
			get
			{
				return this._storedformat;
			}
			set
			{
				// As with DisplayFormat, null becomes "". An empty StoredFormat hides Fmt in
				// favour of MC and turns the Format command into a no-op.
				this._storedformat = value != null ? value : "";
			}
		}

        /// <summary>
        /// Gets or sets whether StoredFormat should be applied to the value entered in the dropdown calculator.
        /// </summary>
        [C1Description("NumericEditCalculator.FormatOnClose", "Gets or sets whether StoredFormat should be applied to the value entered in the dropdown calculator."),
        DefaultValue(true),
        Localizable(true)]
        public bool FormatOnClose
        {
            get
            {
                return this._formatonclose;
            }
            set
            {
                this._formatonclose = value;
            }
        }

		public new RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                // The menu and the direct children receive the same value. Deeper descendants are
                // not visited.
                base.RightToLeft = value;

                this._cm.RightToLeft = value;

                for (int i = 0; i < this.Controls.Count; i++)
                {
                    Controls[i].RightToLeft = value;
                }
            }
        }

        /// <summary>
        /// Gets the collection of user interface strings.
        /// </summary>
		[Localizable(true)]
		[C1Description("NumericEditCalculator.UIStrings", "The collection of user interface strings.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] 
		public UIStrings UIStrings
		{
			get
			{
                return this._uiStrings;
			}
		}

		protected bool ShouldSerializeUIStrings()
		{
			// The collection decides for itself whether it differs from its defaults and needs
			// designer serialization.
			return this._uiStrings.ShouldSerialize();
		}

		protected void ResetUIStrings()
		{
            this._uiStrings.Reset();
		}

		[TypeConverter(typeof(ReferenceConverter))]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				// Reports null while the built-in menu is installed but no editor has been
				// attached. Once Attach has run, the built-in menu is returned like any other.
				ContextMenuStrip cm = base.ContextMenuStrip;
				if (cm == this._cm && this._edit==null)
					return null;
				
				return cm;
			}
			set
			{
				base.ContextMenuStrip = value;
			}
		}

        /// <summary>
        /// Gets or sets whether Static Memory context menu should appear for the dropdown calculator.
        /// </summary>
		[C1Description("NumericEditCalculator.UseStaticMemory", "Gets or sets whether Static Memory context menu should appear for the dropdown calculator."),
        DefaultValue(true)]
		public bool UseStaticMemory
		{
			get
			{
				return this._showDefaultMenu;
			}
			set
			{
                // Installs the built-in menu only when no menu is set, and removes it only when it
                // is the one installed, so a menu assigned by the user is never replaced.
                this._showDefaultMenu = value;

                if (value && base.ContextMenuStrip == null)
                {
                    base.ContextMenuStrip = this._cm;
                }
                else if (!value && base.ContextMenuStrip == this._cm)
                {
                    base.ContextMenuStrip = null;
                }
			}
		}

        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                return this._defaultSize;
            }
        }

        protected override bool ShowFocusCues
        {
            get
            {
                return true;
            }
        }

		internal bool IsInputPending 
		{
			get
			{
                // True while the calculator has no usable value, as after attaching to a null
                // editor value.
                return this._status_currentResultInvalid;
			}
		}
		
		internal bool IsErrorState 
		{
			get
			{
				return this._state == CalcState.ErrorState; 
			}
		}

		internal decimal CurrentValue 
		{
			get
			{
				return this._currentresult; 
			}
		}

        #endregion

        /// <summary>
        /// Rebuilds _number from _currentresult, so callers must store the value in _currentresult
        /// first. DisplayFormat takes priority; otherwise the culture's plain decimal text is used.
        /// </summary>
        void CreateTextRec()
        {
            if (this._displayformat.Length > 0)
                _number = FormattingDisplayValue(this._currentresult, this._displayformat);
            else
                _number = this._currentresult.ToString(this._culture);
        }

        /// <summary>
        /// Binds the calculator to an editor and loads its current value. It relies on
        /// EnsureInitialized having built the buttons. A non-null value puts the calculator in
        /// EnteringFirst with _operand_isbegin[0] false, so typing continues the shown number: a
        /// value of 12 followed by the key 3 becomes 123. A null or unconvertible value leaves the
        /// state at Ready with the editor's null text shown.
        /// </summary>
        internal void Attach(C1NumericEdit c1NumericEdit)
        {
            this._edit = c1NumericEdit;
            _culture = c1NumericEdit.CultureInfo;
            _point_btn.Text = this._culture.NumberFormat.NumberDecimalSeparator;
            // Only the first character of the separator is matched by ProcessKeyPress and used
            // when building fractions.
            this._NumberDecimalSeparatorChar = _point_btn.Text[0];
            // Fmt and MC occupy the same spot, and this picks which one is visible.
            if (this._storedformat.Length > 0)
            {
                _button_MCLEAR.Visible = false;
                _button_FORMAT.Visible = true;
            }
            else
            {
                _button_FORMAT.Visible = false;
                _button_MCLEAR.Visible = true;
            }
            decimal value;
            foreach (object ctrl in this.Controls)
            {
                if (ctrl is CalcButton)
                {
                    ((CalcButton)ctrl).Cursor = c1NumericEdit.ButtonCursor;
                }
            }
            // Starts as "no value": a DBNull value, or a conversion that throws, leaves value at 0
            // with the null flag still set, and the exception is swallowed.
            value = default(decimal);
            this._status_memoryNull = true;
            try
            {
                object val = c1NumericEdit.Value;
                if (!(val is DBNull))
                {
                    value = Convert.ToDecimal(val, this._culture);
                    this._status_memoryNull = false;
                }
            }
            catch (Exception)
            {
            }
            // Called only when the editor is not in masked mode.
            if (!c1NumericEdit.MaskInfo.IsMaskedMode())
            {
                c1NumericEdit.SuspendNumericInput(true, true);
            }
            // Editor refresh is held off while the text is rewritten, and the finally block
            // restores the previous setting even if the display call throws.
            bool saveRefresh = c1NumericEdit._disableRefresh;
            c1NumericEdit._disableRefresh = true;
            try
            {
                this._memoryvalue = default(decimal);
                this._status_memoryUsed = false;
                // State_Initial clears both operands and sets the text to the editor's null text;
                // the loaded value then overwrites operand 0. The refresh flag it sets is cleared
                // below, because CalculatorText_Display has already been called directly.
                this.State_Initial();
                this._currentresult = value;
                this._status_currentResultInvalid = this._status_memoryNull;
                this._operand[0] = value;
                this._operand_isbegin[0] = false;
                if (!this._status_memoryNull)
                {
                    CreateTextRec();
                    this._state = CalcState.EnteringFirst;
                }
                CalculatorText_Display();
                this._calunline_called = false;
            }
            finally
            {
                c1NumericEdit._disableRefresh = saveRefresh;
            }
            // The point button works unless numeric input is on and has no decimal key defined.
            // State_Operand applies the same rule to the Point command.
            this._point_btn.Enabled = !_edit.NumericInput || _edit.NumericInputKeyDefined(NumericInputKeyFlags.Decimal);
        }

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The border is drawn over the base painting: a one-pixel rectangle when there are no
            // corners, or a filled border path when there are.
            base.OnPaint(e);
            if (this.FrameCorners.IsEmpty)
            {
                // Pens from SystemPens may not be disposed, so the default colour uses a clone
                // that the using block can dispose; any other colour gets a new pen.
                using (var borderPen = (this._contentBorder == SystemColors.ControlLightLight ? (Pen)SystemPens.ControlLightLight.Clone() : new Pen(this._contentBorder)))
                {
                    e.Graphics.DrawRectangle(borderPen, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                }
            }
            else
            {
                // Width and height are reduced by one so that the right and bottom edges fall
                // inside the client area.
                var borderRect = ClientRectangle;
                borderRect.Height--;
                borderRect.Width--;
                using (var borderPath = C1.Framework.DrawUtil.CreateBorderPath(this.FrameCorners, false, borderRect, (C1.Framework.Thickness)1))
                {
                    using (var borderBrush = new SolidBrush(this._contentBorder))
                    {
                        e.Graphics.FillPath(borderBrush, borderPath);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the Resize event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The host is sized to this control, so resizing the calculator resizes its drop-down
            // container.
            Parent.ClientSize = this.Size;
        }

        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            // Children get the new colour before the event is raised, so handlers see the buttons
            // already updated.
            for (int i = 0; i < base.Controls.Count; ++i)
                base.Controls[i].ForeColor = this.ForeColor;
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Shows a pressed look on the button matching a keyboard command. Repeating the command on
        /// the button that is already pressed keeps it pressed; a different command releases the
        /// previous button first. Each command that ProcessKeyDown and ProcessKeyPress pass in has
        /// a case below, so a button is always found before its Visible and Enabled are read.
        /// </summary>
        void SetCommandButton(CalcCommandEnum ac)
        {
            if (this._pressbutton != null)
            {
                if (this._pressbutton.Command == ac)
                    return;
                this._pressbutton.Finish();
                this._pressbutton = null;
            }
            switch (ac)
            {
                case CalcCommandEnum.Zero:
                    this._pressbutton = this._button_ZERO;
                    break;
                case CalcCommandEnum.Backspace:
                    this._pressbutton = this._button_backspace;
                    break;
                case CalcCommandEnum.Clear:
                    this._pressbutton = this._button_C;
                    break;
                case CalcCommandEnum.CE:
                    this._pressbutton = this._button_CE;
                    break;
                case CalcCommandEnum.ChangeSign:
                    this._pressbutton = this._button_CHS;
                    break;
                case CalcCommandEnum.Divide:
                    this._pressbutton = this._button_DIV;
                    break;
                case CalcCommandEnum.Eight:
                    this._pressbutton = this._button_8;
                    break;
                case CalcCommandEnum.Equal:
                    this._pressbutton = this._button_RETURN;
                    break;
                case CalcCommandEnum.Five:
                    this._pressbutton = this._button_5;
                    break;
                case CalcCommandEnum.Format:
                    this._pressbutton = this._button_FORMAT;
                    break;
                case CalcCommandEnum.Four:
                    this._pressbutton = this._button_4;
                    break;
                case CalcCommandEnum.Minus:
                    this._pressbutton = this._button_MINUS;
                    break;
                case CalcCommandEnum.MC:
                    this._pressbutton = this._button_MCLEAR;
                    break;
                case CalcCommandEnum.MPlus:
                    this._pressbutton = this._button_MADD;
                    break;
                case CalcCommandEnum.MR:
                    this._pressbutton = this._button_MRECALL;
                    break;
                case CalcCommandEnum.MS:
                    this._pressbutton = this._button_MSET;
                    break;
                case CalcCommandEnum.Multiply:
                    this._pressbutton = this._button_MUL;
                    break;
                case CalcCommandEnum.Nine:
                    this._pressbutton = this._button_9;
                    break;
                case CalcCommandEnum.One:
                    this._pressbutton = this._button_1;
                    break;
                case CalcCommandEnum.Percent:
                    this._pressbutton = this._button_PERCENT;
                    break;
                case CalcCommandEnum.Plus:
                    this._pressbutton = this._button_PLUS;
                    break;
                case CalcCommandEnum.Point:
                    this._pressbutton = this._point_btn;
                    break;
                case CalcCommandEnum.Reciprocal:
                    this._pressbutton = this._button_RECIPROCAL;
                    break;
                case CalcCommandEnum.Seven:
                    this._pressbutton = this._button_7;
                    break;
                case CalcCommandEnum.Six:
                    this._pressbutton = this._button_6;
                    break;
                case CalcCommandEnum.Sqrt:
                    this._pressbutton = this._button_SQRT;
                    break;
                case CalcCommandEnum.Three:
                    this._pressbutton = this._button_3;
                    break;
                case CalcCommandEnum.Two:
                    this._pressbutton = this._button_2;
                    break;

            }
            // A hidden or disabled button, such as Fmt while MC is shown, gets no pressed look and
            // is not remembered.
            if (this._pressbutton.Visible && this._pressbutton.Enabled)
            {
                this._pressbutton.Start();
                return;
            }
            this._pressbutton = null;
        }

        /// <summary>
        /// Handles keys that have no useful character. With no modifier: Back, C, numeric-pad
        /// Decimal, Delete (CE), F9 (sign), R (reciprocal) and F (format). With Ctrl: M, P, R and L
        /// for the memory keys and Enter for Equal. Any other key returns false and is left to
        /// ProcessKeyPress or the caller.
        /// </summary>
        internal bool ProcessKeyDown(KeyEventArgs e)
        {
            this._KeyPress_handled = false;
            CalcCommandEnum ck = CalcCommandEnum.None;
            // Shift or Alt combinations, and Ctrl combined with other modifiers, match neither
            // branch and map to nothing.
            if (e.Modifiers == 0)
            {
                switch (e.KeyCode)
                {
                    case Keys.Back:
                        ck = CalcCommandEnum.Backspace;
                        break;
                    case Keys.C:
                        ck = CalcCommandEnum.Clear;
                        break;
                    case Keys.Decimal:
                        ck = CalcCommandEnum.Point;
                        break;
                    case Keys.Delete:
                        ck = CalcCommandEnum.CE;
                        break;
                    case Keys.F9:
                        ck = CalcCommandEnum.ChangeSign;
                        break;
                    case Keys.R:
                        ck = CalcCommandEnum.Reciprocal;
                        break;
                    case Keys.F:
                        ck = CalcCommandEnum.Format;
                        break;
                }
            }
            else if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.M:
                        ck = CalcCommandEnum.MS;
                        break;
                    case Keys.P:
                        ck = CalcCommandEnum.MPlus;
                        break;
                    case Keys.R:
                        ck = CalcCommandEnum.MR;
                        break;
                    case Keys.L:
                        ck = CalcCommandEnum.MC;
                        break;
                    case Keys.Return:
                        ck = CalcCommandEnum.Equal;
                        break;
                }
            }
            // The command runs before the button is pressed visually. The flag makes the KeyPress
            // that follows for the same key (for example 'c' after Keys.C, or the separator after
            // numeric-pad Decimal) be swallowed, so the command does not run twice.
            if (ck != CalcCommandEnum.None)
            {
                this.HandleCommand(ck);
                this.SetCommandButton(ck);
                this._KeyPress_handled = true;
                return true;
            }
            return false;
        }

        internal void ReleaseButton()
        {
            if (this._pressbutton != null)
            {
                this._pressbutton.Finish();
                this._pressbutton = null;
            }
        }

        /// <summary>
        /// Maps typed characters to commands: digits, the operators * / + -, '=' for Equal, '%' for
        /// Percent and '@' for Sqrt. It returns true when the key is consumed.
        /// </summary>
        internal bool ProcessKeyPress(char ch)
        {
            // The character belongs to a keystroke ProcessKeyDown already handled, so it is
            // consumed once and the flag is cleared.
            if (this._KeyPress_handled)
            {
                this._KeyPress_handled = false;
                return true;
            }
            CalcCommandEnum ck = CalcCommandEnum.None;
            switch (ch)
            {
                case '1':
                    ck = CalcCommandEnum.One;
                    break;
                case '2':
                    ck = CalcCommandEnum.Two;
                    break;
                case '3':
                    ck = CalcCommandEnum.Three;
                    break;
                case '4':
                    ck = CalcCommandEnum.Four;
                    break;
                case '5':
                    ck = CalcCommandEnum.Five;
                    break;
                case '6':
                    ck = CalcCommandEnum.Six;
                    break;
                case '7':
                    ck = CalcCommandEnum.Seven;
                    break;
                case '8':
                    ck = CalcCommandEnum.Eight;
                    break;
                case '9':
                    ck = CalcCommandEnum.Nine;
                    break;
                case '0':
                    ck = CalcCommandEnum.Zero;
                    break;
                case '*':
                    ck = CalcCommandEnum.Multiply;
                    break;
                case '/':
                    ck = CalcCommandEnum.Divide;
                    break;
                case '=':
                    ck = CalcCommandEnum.Equal;
                    break;
                case '%':
                    ck = CalcCommandEnum.Percent;
                    break;
                case '+':
                    ck = CalcCommandEnum.Plus;
                    break;
                case '-':
                    ck = CalcCommandEnum.Minus;
                    break;
                case '@':
                    ck = CalcCommandEnum.Sqrt;
                    break;
                default:
                    // Checked in default rather than as a case because the separator depends on
                    // the culture; with ',' as separator, ',' produces Point.
                    if (ch == this._NumberDecimalSeparatorChar)
                        ck = CalcCommandEnum.Point;
                    break;
            }
            if (ck != CalcCommandEnum.None)
            {
                this.HandleCommand(ck);
                this.SetCommandButton(ck);
            }
            // Every character except Enter and Escape counts as consumed, even characters with no
            // command, so stray letters do not reach the editor; Enter and Escape are left to the
            // caller.
            return ch != '\r' && ch != '\x1B';
        }

        /// <summary>
        /// Resets one operand to zero with the text "0" and leaves fraction mode. _currentresult is
        /// zeroed too, so the display matches the cleared operand.
        /// </summary>
        void IntContext_Clear(int i)
        {
            this._operand[i] = default(decimal);
            this._operand_isbegin[i] = false;
            this._currentresult = default(decimal);
            this._fractiondigit = false;
            this._fractiondigitcount = 0;
            this._number = "0";
        }

        /// <summary>
        /// Full reset used by Clear and Attach: both operands zero, no pending operator, Ready
        /// state and the editor's null text shown. It reads _edit.EditFormat, so an editor must be
        /// attached. The memory register is kept.
        /// </summary>
        void State_Initial()
        {
            this._operand[0] = default(decimal);
            this._operand_isbegin[0] = false;
            this._operand[1] = default(decimal);
            this._operand_isbegin[1] = false;
            this._fractiondigit = false;
            this._fractiondigitcount = 0;
            this._number = this._edit.EditFormat.NullText;
            this._state = CalcState.Ready;
            this._currentresult = default(decimal);
            this._status_currentResultInvalid = this._status_memoryNull;
            this._previous_operand = CalcCommandEnum.None;
            this._calunline_called = true;
        }

        internal void ReformatValue()
        {
            // Does nothing while there is no value or when StoredFormat is empty. Only the text
            // changes; _currentresult is not parsed back.
            if (!this._status_currentResultInvalid && this._storedformat.Length > 0)
            {
                this._number = FormattingDisplayValue(this._currentresult, this._storedformat);
                this.CalculatorText_Display();
            }
        }

		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted=true)]
        void CalculatorText_Display()
        {
            // Pushes _number to the editor. If the editor rejects text longer than CalcTextLength,
            // the text is cut to that length, parsed again and shown, and the calculator enters
            // ErrorState for operand 0. Any other failure is rethrown.
            try
            {
                ((NumericEditHost)this._edit)._SetCalculatorText(this._number, true);
            }
            catch
            {
                // With a limit of 10 and the text "12345678901234", the display becomes
                // "1234567890" and _currentresult becomes 1234567890.
                int max = ((NumericEditHost)this._edit).CalcTextLength();
                if (this._number.Length > max)
                {
                    _number = _number.Substring(0, max);
                    this._currentresult = CalcTextRecToDecimal(_number, 0, _number);
                    ((NumericEditHost)this._edit)._SetCalculatorText(this._number, true);
                    this._errortextindex = 0;
                    this._state = CalcState.ErrorState;
                }
                else
                {
                    throw;
                }
            }
			// The memory label is updated on every refresh, and ErrorState then overrides it with
			// the error string.
			this._labMemory.Text = this._status_memoryUsed?"M":"";
            if (_state == CalcState.ErrorState)
            {
                this._labMemory.Text = GaldaZoStrings.strError;
                if (_edit.ErrorInfo.BeepOnError)
                {
                    // When the editor's error settings ask for a beep, this requests the default
                    // beep and pauses the calling thread for 200 milliseconds.
                    Win32.MessageBeep(-1);
                    Thread.Sleep(200);
                }
            }
        }

        bool IsAction(CalcCommandEnum ComToCheck)
        {
            // True when every bit set in the current command is also set in the mask, so a mask
            // built with | matches any of its members.
            return (this._this_Action & ComToCheck) == this._this_Action;
        }

        /// <summary>
        /// Applies one command to operand index (0 or 1). Each branch either edits the text and
        /// marks it for parsing, sets a new value and marks the text for regeneration, or declares
        /// a no-op. The common tail then stores the operand in _currentresult and requests a
        /// display refresh.
        /// </summary>
        void State_Operand(int index)
        {
            bool setnumericvalue = false;
            bool decimalrecalculated = false;
            // Text from before this command, handed to CalcTextRecToDecimal so that text which
            // fails to parse can be put back.
            string numerictext = this._number;
            bool donotchangecommandtype = false;
            if (IsAction(CalcCommandEnum.Digit))
            {
                // A digit after a result, a memory recall or a null value starts a new number
                // instead of appending to the old one.
                if (this._status_currentResultInvalid || this._operand_isbegin[index])
                {
                    this._status_currentResultInvalid = false;
                    this.IntContext_Clear(index);
                }
                string symb = null;
                switch (_this_Action)
                {
                    case CalcCommandEnum.Zero:
                        symb = "0";
                        break;
                    case CalcCommandEnum.One:
                        symb = "1";
                        break;
                    case CalcCommandEnum.Two:
                        symb = "2";
                        break;
                    case CalcCommandEnum.Three:
                        symb = "3";
                        break;
                    case CalcCommandEnum.Four:
                        symb = "4";
                        break;
                    case CalcCommandEnum.Five:
                        symb = "5";
                        break;
                    case CalcCommandEnum.Six:
                        symb = "6";
                        break;
                    case CalcCommandEnum.Seven:
                        symb = "7";
                        break;
                    case CalcCommandEnum.Eight:
                        symb = "8";
                        break;
                    case CalcCommandEnum.Nine:
                        symb = "9";
                        break;
                }

                // In fraction mode the separator is added before the first fraction digit unless
                // ShowDecimalSeparator already put it there: "12" then Point then 5 gives "12.5"
                // either way.
                if (this._fractiondigit)
                {
                    if (this._fractiondigitcount == 0)
                    {
                        int len = this._number.Length;
                        if (len > 0 && this._number[len - 1] != _NumberDecimalSeparatorChar)
                        {
                            this._number += _NumberDecimalSeparatorChar.ToString();
                        }
                    }
                    this._fractiondigitcount++;
                    this._number += symb;

                }
                else if (this._number == "0")
                {
                    // A lone "0" is replaced rather than extended, so typing 0 and then 7 gives
                    // "7", not "07".
                    this._number = symb;
                }
                else
                {
                    this._number += symb;
                }
                decimalrecalculated = true;
            }
            else 
            {
                // Point is ignored when numeric input is on without a decimal key, matching the
                // point button's Enabled rule from Attach.
                if (this.IsAction(CalcCommandEnum.Point) && (!_edit.NumericInput || _edit.NumericInputKeyDefined(NumericInputKeyFlags.Decimal)))
                {
                    if (this._status_currentResultInvalid || this._operand_isbegin[index])
                    {
                        this._status_currentResultInvalid = false;
                        this.IntContext_Clear(index);
                    }
                    if (!this._fractiondigit)
                    {
                        this._fractiondigit = true;
                        this._fractiondigitcount = 0;
                        if (this.ShowDecimalSeparator)
                        {
                            this._number += _NumberDecimalSeparatorChar.ToString();
                        }
                    }
                    else
                    {
                        // A second Point in the same number changes nothing and causes no refresh.
                        donotchangecommandtype = true;
                    }
                } 
                else if (IsAction(CalcCommandEnum.ChangeSign))
                {
                    // Sign changes when the operand is non-zero, or while a fraction such as "0."
                    // is being typed, so "-0." can be entered. The operand is negated directly and
                    // only the leading '-' of the text is toggled, without parsing again.
                    if (this._operand[index] != decimal.Zero || (!this._operand_isbegin[index] && this._fractiondigit))
                    {
                        this._operand[index] = -this._operand[index];
                        if (this._number[0] == '-')
                            this._number = this._number.Substring(1);
                        else
                            this._number = "-" + this._number;
                    }
                    else
                    {
                        donotchangecommandtype = true;
                    }
                } 
                else if (IsAction(CalcCommandEnum.ChangeMemory))
                {
                    // After any memory command the next digit starts a new number.
                    this._operand_isbegin[index] = true; 
                    // This branch covers MS, MC and an M+ while memory is empty. MC, or storing a
                    // zero, empties memory, and does nothing when memory is already empty. A
                    // non-zero value is stored unless memory already holds the same value. So M+
                    // on empty memory acts like MS, and MS with 0 acts like MC.
                    if (this._this_Action != CalcCommandEnum.MPlus || !this._status_memoryUsed)
                    {
                        if (this._this_Action == CalcCommandEnum.MC || this._operand[index] == decimal.Zero)
                        {
                            if (this._status_memoryUsed)
                            {
                                this._status_memoryUsed = false;
                                this._memoryvalue = default(decimal);
                            }
                            else
                                donotchangecommandtype = true;

                        }
                        else if (!this._status_memoryUsed || this._memoryvalue != this._operand[index])
                        {
                            this._status_memoryUsed = true;
                            this._memoryvalue = this._operand[index];
                        }
                        else
                        {
                            donotchangecommandtype = true;
                        }
                    }
                    else if (this._this_Action == CalcCommandEnum.MPlus)
                    {
                        // M+ adds to memory without refreshing the display; a decimal overflow
                        // puts the calculator in ErrorState for this operand.
                        try
                        {
                            this._memoryvalue += this._operand[index];
                            donotchangecommandtype = true;
                        }
                        catch (Exception)
                        {
                            this._errortextindex = index;
                            this._state = CalcState.ErrorState;
                        }
                    }

                }
                else if (this.IsAction(CalcCommandEnum.MR))
                {
                    // Recall loads memory into the operand and regenerates the text from it. With
                    // empty memory nothing happens.
                    if (this._status_memoryUsed)
                    {
                        this._status_currentResultInvalid = false;
                        this._operand[index] = this._memoryvalue;
                        this._operand_isbegin[index] = true;
                        setnumericvalue = true;
                    }
                    else
                    {
                        donotchangecommandtype = true;
                    }
                } 
                else if (IsAction(CalcCommandEnum.Equal | CalcCommandEnum.Percent | CalcCommandEnum.Reciprocal | CalcCommandEnum.Sqrt | CalcCommandEnum.Format))
                {
                    // Each of these commands finishes the operand, so a digit typed next starts a
                    // new number.
                    this._operand_isbegin[index] = true;
                    switch (_this_Action)
                    {
                        case CalcCommandEnum.Equal:
                            donotchangecommandtype = true;
                            break;
                        case CalcCommandEnum.Format:
                            // The operand is rewritten with StoredFormat and parsed back, so it
                            // takes the rounding of that format: with "F2", 2.3456 becomes 2.35.
                            if (this._storedformat.Length > 0)
                            {
                                this._number = FormattingDisplayValue(this._operand[index], this._storedformat);
                                decimalrecalculated = true;
                            }
                            else
                            {
                                donotchangecommandtype = true;
                            }
                            break;
                        // Negative input enters ErrorState. Otherwise the square root is taken in
                        // double and converted back, so the result carries only double precision.
                        case CalcCommandEnum.Sqrt:
                            if (this._operand[index] < decimal.Zero)
                            {
                                this._errortextindex = index;
                                this._state = CalcState.ErrorState;
                            }
                            else
                            {
                                this._operand[index] = (decimal)Math.Sqrt((double)_operand[index]);
                                setnumericvalue = true;
                            }
                            break;
                        // Zero enters ErrorState before dividing. Otherwise 1.0 / x, for example
                        // 1/8 = 0.125; a quotient too large for decimal also enters ErrorState.
                        case CalcCommandEnum.Reciprocal:
                            if (this._operand[index] == decimal.Zero)
                            {
                                this._errortextindex = index;
                                this._state = CalcState.ErrorState;
                            }
                            else
                            {
                                try
                                {
                                    this._operand[index] = new decimal(10, 0, 0, false, 1) / this._operand[index]; //1.0
                                    setnumericvalue = true;
                                }
                                catch (Exception)
                                {
                                    this._errortextindex = index;
                                    this._state = CalcState.ErrorState;
                                }
                            }
                            break;
                        // After * or / the operand becomes a fraction: 200 * 15 % makes operand 1
                        // equal 0.15, and = then gives 30. After + or - it becomes that percentage
                        // of operand 0: 200 + 15 % makes operand 1 equal 30, and = then gives 230.
                        case CalcCommandEnum.Percent:
                            if (this._previous_operand == CalcCommandEnum.Multiply || this._previous_operand == CalcCommandEnum.Divide)
                            {
                                this._operand[index] /= new decimal(1000, 0, 0, false, 1); //100.0
                            }
                            else
                            {
                                this._operand[index] = _operand[0] * (_operand[1] / new decimal(1000, 0, 0, false, 1)); //100.0
                            }
                            setnumericvalue = true;
                            break;
                    }
                }
                else if (this.IsAction(CalcCommandEnum.CE))
                {
                    // CE clears only the operand being entered; the other operand and the pending
                    // operator stay.
                    this.IntContext_Clear(index);
                }
                else if (this.IsAction(CalcCommandEnum.Backspace))
                {
                    // Nothing is removed from a value that came from a result or memory. Otherwise
                    // characters are trimmed according to how the number was typed.
                    if (this._operand_isbegin[index])
                    {
                        donotchangecommandtype = true;
                    }
                    else if (this._fractiondigit)
                    {
                        // With no fraction digits, Backspace leaves fraction mode, removing the
                        // trailing separator when ShowDecimalSeparator displayed it, and doing
                        // nothing visible when it was hidden.
                        if (this._fractiondigitcount == 0)
                        {
                            this._fractiondigit = false;
                            if (this.ShowDecimalSeparator)
                            {
                                this._number = this._number.Substring(0, this._number.Length - 1);
                            }
                            else
                            {
                                donotchangecommandtype = true;
                            }
                        }
                        else
                        {
                            // With ShowDecimalSeparator false, "12.5" becomes "12", because the
                            // separator goes with the last fraction digit; with true it becomes
                            // "12." and a further Backspace gives "12".
                            this._fractiondigitcount--;
                            this._number = this._number.Substring(0
                                    , this._number.Length - (this._fractiondigitcount == 0 && !this.ShowDecimalSeparator ? 2 : 1)
                                    );
                            decimalrecalculated = true;
                        } 
                    }
                    else
                    {
                        // A single digit, or a minus sign followed by one digit, falls back to
                        // "0"; a text that is already "0" is left alone.
                        int len = this._number.Length;
                        if (len == 1 || (len == 2 && this._number[0] == '-'))
                        {
                            if (this._number == "0")
                            {
                                donotchangecommandtype = true;
                            }
                            else
                            {
                                this._number = "0";
                            }
                        }
                        else
                        {
                            this._number = this._number.Substring(0, this._number.Length - 1);
                        }
                        decimalrecalculated = true;
                    }

                }
            }
            // Parsing happens before _currentresult is assigned, so a parse failure that restores
            // the text and enters ErrorState still leaves the operand with CalcTextRecToDecimal's
            // return value.
            if (!donotchangecommandtype)
            {
                // process common operation
                if (decimalrecalculated)
                {
                    this._operand[index] = CalcTextRecToDecimal(this._number, index, numerictext);
                }
                this._currentresult = this._operand[index];
                if (setnumericvalue)
                {
                    this.CreateTextRec();
                }
                this._calunline_called = true;
            }

        }

        /// <summary>
        /// Makes the entered operator the pending one and copies operand 0 into operand 1, marked
        /// as begun. An Equal straight after "5 +" therefore computes 5 + 5. Commands outside the
        /// Operation mask leave everything as it is.
        /// </summary>
        void State_Operation()
        {
            if (IsAction(CalcCommandEnum.Operation))
            {
                this._previous_operand = this._this_Action;
                this._operand[1] = this._operand[0];
                this._operand_isbegin[1] = true;
            }

        }

        /// <summary>
        /// Applies the pending operator as operand 0 = operand 0 op operand 1 and shows the result.
        /// Operand 1 and the operator are kept, so 5 + 3 = gives 8, and pressing = again gives 11.
        /// Operand 0 is always marked as begun so the next digit starts a new number.
        /// </summary>
        void Calculate()
        {
            this._operand_isbegin[0] = true;
            if (_previous_operand != CalcCommandEnum.None)
            {
                try
                {
                    switch (_previous_operand)
                    {
                        case CalcCommandEnum.Plus:
                            this._operand[0] += this._operand[1];
                            break;
                        case CalcCommandEnum.Minus:
                            this._operand[0] -= this._operand[1];
                            break;
                        case CalcCommandEnum.Multiply:
                            this._operand[0] *= this._operand[1];
                            break;
                        case CalcCommandEnum.Divide:
                            // Division by zero or a decimal overflow throws, and the catch below
                            // turns that into ErrorState for operand 0. A formatting overflow in
                            // CreateTextRec is caught the same way.
                            this._operand[0] /= this._operand[1];
                            break;
                    }
                    this._currentresult = this._operand[0];
                    this.CreateTextRec();
                }
                catch (Exception)
                {
                    this._errortextindex = 0;
                    this._state = CalcState.ErrorState;
                }
                this._calunline_called = true;
            }

        }

        /// <summary>
        /// Entry point for every command. The first switch chooses the next state from the current
        /// state and the command; the second switch runs the work for that state; the display is
        /// refreshed at the end only when some step asked for it. Clear bypasses the table and
        /// always resets.
        /// </summary>
        internal void HandleCommand(CalcCommandEnum ac)
        {
            this._this_Action = ac;
            if (ac == CalcCommandEnum.Clear)
            {
                this._state = CalcState.Ready;
                this.State_Initial();
            }
            else
            {
                switch (this._state)
                {
                    // In Ready, only digits and Point start entry. MR starts entry only when
                    // memory holds a value, and MS or MC then empty memory. Everything else,
                    // operators included, is ignored, because the second switch has no Ready case.
                    case CalcState.Ready:
                        if (this.IsAction(CalcCommandEnum.One | CalcCommandEnum.Two | CalcCommandEnum.Three | CalcCommandEnum.Four | CalcCommandEnum.Five | CalcCommandEnum.Six | CalcCommandEnum.Seven | CalcCommandEnum.Eight | CalcCommandEnum.Nine | CalcCommandEnum.Zero | CalcCommandEnum.Point))
                        {
                            this._state = CalcState.EnteringFirst;
                        }
                        else if (this._status_memoryUsed)
                        {
                            if (this.IsAction(CalcCommandEnum.MR))
                            {
                                this._state = CalcState.EnteringFirst;
                            }
                            else if (this.IsAction(CalcCommandEnum.MS | CalcCommandEnum.MC))
                            {
                                this._status_memoryUsed = false;
                                this._memoryvalue = default(decimal);
                                this._calunline_called = true;
                            }
                        }
                        break;
                    // Any other command keeps editing operand 0. After a result, typing 10 and
                    // pressing = applies the kept operator again: 5 + 3 = 8, then 10 = gives 13.
                    case CalcState.EnteringFirst:
                    case CalcState.ShowingResult:
                        if (this.IsAction(CalcCommandEnum.Operation))
                        {
                            this._state = CalcState.OperationPending;
                        }
                        else if (this.IsAction(CalcCommandEnum.Equal))
                        {
                            this._state = CalcState.ShowingResult;
                        }
                        else
                        {
                            if (this.IsAction(CalcCommandEnum.Percent))
                            {
                                // Percent needs a second operand, so in these states it acts as CE
                                // and clears operand 0.
                                this._this_Action = CalcCommandEnum.CE;
                            }

                            this._state = CalcState.EnteringFirst;
                        }
                        break;
                    // A second operator, or a memory key, here stays in OperationPending;
                    // State_Operation then makes a new operator the pending one, so 5 + - means 5
                    // -. Digits and the other commands move on to operand 1.
                    case CalcState.OperationPending:
                    case CalcState.SecondOperation:
                        if (this.IsAction(CalcCommandEnum.Plus | CalcCommandEnum.Minus | CalcCommandEnum.Multiply | CalcCommandEnum.Divide | CalcCommandEnum.MS | CalcCommandEnum.MPlus | CalcCommandEnum.MC))
                        {
                            this._state = CalcState.OperationPending;
                        }
                        else if (this.IsAction(CalcCommandEnum.Equal))
                        {
                            this._state = CalcState.ShowingResult;
                        }
                        else
                        {
                            this._state = CalcState.EnteringSecond;
                        }
                        break;
                    case CalcState.EnteringSecond:
                        // An operator after the second operand first evaluates what came before,
                        // giving strict left-to-right order: 5 + 3 * 2 = computes 8 * 2 = 16.
                        if (this.IsAction(CalcCommandEnum.Operation))
                        {
                            this._state = CalcState.SecondOperation;
                        }
                        else if (this.IsAction(CalcCommandEnum.Equal))
                        {
                            this._state = CalcState.ShowingResult;
                        }
                        else
                        {
                            this._state = CalcState.EnteringSecond;
                        }
                        break;
                    case CalcState.ErrorState:
                        // Only CE leaves ErrorState (Clear is handled above), and it returns to
                        // entering whichever operand failed.
                        if (this.IsAction(CalcCommandEnum.CE))
                        {
                            if (this._errortextindex == 0)
                                this._state = CalcState.EnteringFirst;
                            else
                                this._state = CalcState.EnteringSecond;
                        }
                        else
                        {
                            this._state = CalcState.ErrorState;
                        }
                        break;
                }
            }

            // Ready and ErrorState have no work here; ErrorState refreshes only when an earlier
            // step set the refresh flag.
            switch (this._state)
            {
                case CalcState.EnteringFirst:
                    this.State_Operand(0);
                    break;
                case CalcState.OperationPending:
                    this.State_Operation();
                    break;
                case CalcState.EnteringSecond:
                    this.State_Operand(1);
                    break;
                case CalcState.SecondOperation:
                    this.Calculate();
                    this.State_Operation();
                    break;
                case CalcState.ShowingResult:
                    this.Calculate();
                    break;
            }

            if (this._calunline_called)
            {
                this.CalculatorText_Display();
                this._calunline_called = false;
            }

        }

        /// <summary>
        /// Handles every static-memory menu item. Clear All empties all eight slots; a save item
        /// stores the shown value in its slot; a recall item loads a filled slot into the operand
        /// being entered and displays it.
        /// </summary>
        void OnItem_Click(object sender, EventArgs e)
        {
            int index = -1;
            int index2 = -1;
            // Clearing needs no display refresh, because the slots are only shown in the menu.
            if (sender == this.clearMemoryItem)
            {
                for (int i = 0; i < 8; i++)
                {
                    _userStaticMemoryValue[i] = default(decimal);
                    _userStaticMemoryValid[i] = false;
                }
                return;
            }
            else if (sender == this.saveM1Item)
                index = 0;
            else if (sender == this.saveM2Item)
                index = 1;
            else if (sender == this.saveM3Item)
                index = 2;
            else if (sender == this.saveM4Item)
                index = 3;
            else if (sender == this.saveM5Item)
                index = 4;
            else if (sender == this.saveM6Item)
                index = 5;
            else if (sender == this.saveM7Item)
                index = 6;
            else if (sender == this.saveM8Item)
                index = 7;
            else if (sender == this.m1Item)
                index2 = 0;
            else if (sender == this.m2Item)
                index2 = 1;
            else if (sender == this.m3Item)
                index2 = 2;
            else if (sender == this.m4Item)
                index2 = 3;
            else if (sender == this.m5Item)
                index2 = 4;
            else if (sender == this.m6Item)
                index2 = 5;
            else if (sender == this.m7Item)
                index2 = 6;
            else if (sender == this.m8Item)
                index2 = 7;

            // In Ready the slot is emptied. While entering or showing operand 0 or 1, the shown
            // value is saved, and that operand is marked as begun so the next digit starts a new
            // number. In the pending-operator states and ErrorState nothing is saved.
            if (index != -1)
            {
                switch (_state)
                {
                    case CalcState.Ready:
                        _userStaticMemoryValue[index] = default(decimal);
                        _userStaticMemoryValid[index] = false;
                        break;
                    case CalcState.EnteringFirst:
                    case CalcState.ShowingResult:
                        _operand_isbegin[0] = true;
                        _userStaticMemoryValue[index] = _currentresult;
                        _userStaticMemoryValid[index] = !_status_currentResultInvalid;
                        break;
                    case CalcState.EnteringSecond:
                        _operand_isbegin[1] = true;
                        _userStaticMemoryValue[index] = this._currentresult;
                        _userStaticMemoryValid[index] = !_status_currentResultInvalid;
                        break;
                 }
            }
            else if (index2 != -1 && _userStaticMemoryValid[index2])
            {
                // Before an operator, the slot becomes operand 0; once an operator is pending, it
                // becomes operand 1. ErrorState ignores recall without refreshing anything.
                switch (_state)
                {
                    case CalcState.Ready:
                    case CalcState.EnteringFirst:
                    case CalcState.ShowingResult:
                        _state = CalcState.EnteringFirst;
                        _operand[0] = _userStaticMemoryValue[index2];
                        _operand_isbegin[0] = true;
                        _currentresult = _operand[0];
                        break;
                    
                    case CalcState.OperationPending:
                    case CalcState.EnteringSecond:
                    case CalcState.SecondOperation:
                        _state = CalcState.EnteringSecond;
                        _operand[1] = _userStaticMemoryValue[index2];
                        _operand_isbegin[1] = true;
                        _currentresult = _operand[1];
                        break;

                    case CalcState.ErrorState:
                        return;
                 }
                // The recalled value counts as valid, so a digit typed next replaces it rather
                // than clearing an invalid value first.
                _status_currentResultInvalid = false;
                CreateTextRec();
                CalculatorText_Display();
            }
        }

        /// <summary>
        /// Formats a recall caption with the culture, passing the one-based slot number and either
        /// the stored value or the empty-slot text as the two arguments. An empty slot's item is
        /// disabled.
        /// </summary>
        void RenewStaticMemoryItem(ToolStripMenuItem item, int index, string menustr, string menuinvalid)
        {
            if (_userStaticMemoryValid[index])
            {
                item.Text = string.Format(this._culture, menustr, index + 1, _userStaticMemoryValue[index]);
                item.Enabled = true;
                return;
            }
            item.Text = string.Format(this._culture, menustr, index + 1, menuinvalid);
            item.Enabled = false;
        }

        void _ctxMenu_Popup(object sender, CancelEventArgs e)
        {
            // Positions 0 to 4 in UIStrings match the order in which the constructor added the
            // calculator labels.
            this.staticMemoryItem.Text = _uiStrings.GetValueAt(0);
            string menustr = _uiStrings.GetValueAt(1);
            string menuinvalid = _uiStrings.GetValueAt(2);


            this.RenewStaticMemoryItem(this.m1Item, 0, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m2Item, 1, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m3Item, 2, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m4Item, 3, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m5Item, 4, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m6Item, 5, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m7Item, 6, menustr, menuinvalid);
            this.RenewStaticMemoryItem(this.m8Item, 7, menustr, menuinvalid);

            string savemenu = _uiStrings.GetValueAt(3);
            this.saveM1Item.Text = string.Format(this._culture, savemenu, 1);
            this.saveM2Item.Text = string.Format(this._culture, savemenu, 2);
            this.saveM3Item.Text = string.Format(this._culture, savemenu, 3);
            this.saveM4Item.Text = string.Format(this._culture, savemenu, 4);
            this.saveM5Item.Text = string.Format(this._culture, savemenu, 5);
            this.saveM6Item.Text = string.Format(this._culture, savemenu, 6);
            this.saveM7Item.Text = string.Format(this._culture, savemenu, 7);
            this.saveM8Item.Text = string.Format(this._culture, savemenu, 8);
            this.clearMemoryItem.Text = _uiStrings.GetValueAt(4);

            // Clear All is enabled only when at least one of the shared slots holds a value.
            bool b = false;
            for (int i = 0; i < 8; i++)
            {
                b = b || _userStaticMemoryValid[i];
            }
            this.clearMemoryItem.Enabled = b;
        }

        /// <summary>
        /// Formats a value as the editor's value type, so that a format like "N0" gives the same
        /// text the editor itself would produce. Conversion to an integer type rounds to the
        /// nearest value, with halves going to the even one (2.5 gives "2"). A value outside the
        /// type's range, such as 300 for byte, throws; a type outside this list yields "".
        /// </summary>
        string FormattingDisplayValue(decimal exactvalue, string format)
        {
            string ret = "";
            System.Type t = ((NumericEditHost)_edit)._ValueType();
            if (t.Equals(typeof(decimal)))
            {
                ret = exactvalue.ToString(format, _culture);
            }
            else if (t.Equals(typeof(double)))
            {
                ret = Convert.ToDouble(exactvalue).ToString(format, _culture);
            }
            else if (t.Equals(typeof(short)))
            {
                ret = Convert.ToInt16(exactvalue).ToString(format, _culture);
            }
            else if (t.Equals(typeof(int)))
            {
                ret = Convert.ToInt32(exactvalue).ToString(format, _culture);
            }
            else if (t.Equals(typeof(long)))
            {
                ret = Convert.ToInt64(exactvalue).ToString(format, _culture);
            }
            else if (t.Equals(typeof(float)))
            {
                ret = Convert.ToSingle(exactvalue).ToString(format, _culture);
            }
            else if (t.Equals(typeof(byte)))
            {
                ret = Convert.ToByte(exactvalue).ToString(format, _culture);
            }
            return ret;
        }

        /// <summary>
        /// Parses the _number field; both callers pass that same text as valuestr. The attempts run
        /// from decimal through double and long to hexadecimal long. When all of them fail, the
        /// calculator enters ErrorState for operand index, _number is set back to stringfornull,
        /// and 0 is returned.
        /// </summary>
        decimal CalcTextRecToDecimal(string valuestr, int index, string stringfornull)
        {
            decimal ret = default(decimal);
            string str = this._number;
            str = str.Replace(_culture.NumberFormat.PercentSymbol, ""); // To except percent symbol in the string.

            try
            {
                ret = decimal.Parse(str, System.Globalization.NumberStyles.Any, _culture);
            }
            catch (Exception)
            {
                try
                {
                    // A double outside the decimal range makes the cast throw, which falls through
                    // to the next attempt.
                    ret = (decimal)double.Parse(str, System.Globalization.NumberStyles.Any, _culture);
                }
                catch (Exception)
                {
                    try
                    {
                        ret = (decimal)long.Parse(str, System.Globalization.NumberStyles.Any, _culture);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            ret = (decimal)long.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier, _culture);
                        }
                        catch (Exception)
                        {
                            this._errortextindex = index;
                            this._state = CalcState.ErrorState;
                            this._number = stringfornull;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets a CalcButton property by name on every button child, through the component model.
        /// It does nothing before EnsureInitialized, and name must be a property of CalcButton.
        /// </summary>
        private void ApplyButtonStyles(string name, object value)
        {
            if (!this.invalidated)
                return;

            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(CalcButton))[name];
            foreach (object ctrl in Controls)
            {
                if (ctrl is CalcButton)
                {
                    property.SetValue(ctrl, value);
                }
            }
        }

        /// <summary>
        /// Follows the parent: the old form's VisibleChanged handler is removed and one is added to
        /// the new parent if it is a Form, so at most one form is subscribed.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if ( Parent != otherForm )
            {
                if (otherForm != null)
                    otherForm.VisibleChanged -= OnFormVisibleChanged;

                otherForm = Parent as Form;

                if (otherForm != null)
                    otherForm.VisibleChanged += OnFormVisibleChanged;
            }
        }

        #region Form Visibility changed handler

        /// <summary>
        /// Closes the static-memory menu whenever the hosting form is shown or hidden, so the menu
        /// does not outlive the drop-down.
        /// </summary>
        void OnFormVisibleChanged(object sender, EventArgs e)
        {
            if ( _cm != null )
                _cm.Close();
        }
        #endregion

        #region UI Automation

        /// <summary>
        /// Window message and object id that UI Automation uses to request a window's root
        /// provider; WndProc answers them.
        /// </summary>
        private const int WM_GETOBJECT = 0x003D;
        private const int UiaRootObjectId = -25;

        AccessibilityProvider _uiaElement;

        /// <summary>
        /// Creates the provider on first use and, on every access, lets it raise a
        /// structure-changed event if one is due.
        /// </summary>
        internal AccessibilityProvider UiaProvider
        {
            get
            {
                if (_uiaElement == null)
                {
                    _uiaElement = new AccessibilityProvider(this);
                }
                _uiaElement.TryRaiseStructureChangedEvent();
                return _uiaElement;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Automation.Provider.IRawElementProviderSimple UiaElement
        {
            get { return this.UiaProvider; }
        }

        /// <summary>
        /// The following overrides only forward to the base members; their attributes hide them
        /// from the property grid, from designer serialization and from IntelliSense.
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
        public new string Name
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
        public new System.Windows.Forms.Padding Margin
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

        /// <summary>
        /// Events re-declared so they can be hidden from the designer and IntelliSense; each
        /// accessor forwards to the base event.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler BindingContextChanged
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
        public new event System.EventHandler CausesValidationChanged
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
        public new event System.EventHandler DockChanged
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
        public new event System.Windows.Forms.DragEventHandler DragDrop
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
        public new  event System.Windows.Forms.DragEventHandler DragEnter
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
        public new  event System.EventHandler DragLeave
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
        public new  event System.Windows.Forms.DragEventHandler DragOver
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
        public new  event System.EventHandler EnabledChanged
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
        public new  event System.EventHandler Enter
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
        public new event System.EventHandler Leave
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
        public new event System.Windows.Forms.GiveFeedbackEventHandler GiveFeedback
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
        public new event System.EventHandler ImeModeChanged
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
        public new event System.Windows.Forms.KeyEventHandler KeyDown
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
        public new event System.Windows.Forms.KeyEventHandler KeyUp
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
        public new  event System.Windows.Forms.KeyPressEventHandler KeyPress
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
        public new event System.Windows.Forms.QueryContinueDragEventHandler QueryContinueDrag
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
        public new event System.EventHandler TabIndexChanged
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
        public new event System.EventHandler TabStopChanged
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
        public new event System.EventHandler TextChanged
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
        public new event System.ComponentModel.CancelEventHandler Validating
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
        public new event System.EventHandler Validated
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

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // At design time, and for any other message, the base handler runs.
            if (m.Msg == WM_GETOBJECT
                    && m.LParam == (IntPtr)UiaRootObjectId
                    && !DesignMode)
            {
                m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
            }
            else
            {
                base.WndProc(ref m);
            }
        }
        #endregion

        #region IThemeAware implementation
        bool IThemeAware.UseTheme
        {
            // True only while a Custom theme applied by ThemeChanged is in effect.
            get { return this._cached; }
        }

        bool IThemeAware.CanChangeProperty(string propertyName)
        {
            return true;
        }

        ThemeProxy IThemeAware.ThemeProxy
        {
            get { return this._themeProxy; }
        }

        internal string ThemeRootPath
        {
            // An unset path falls back to DefaultRootPath, so assigning null restores the default.
            get { return (_rootPath != null) ? _rootPath : DefaultRootPath; }
            set { _rootPath = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // A call with only a theme applies it as a Custom style.
            this.ThemeChanged(theme, C1.Win.GaldaZo.VisualStyle.Custom);
        }

        /// <summary>
		/// Handles theme change.
		/// </summary>
		/// <param name="theme">Changed theme.</param>
		/// <param name="visualStyle">visual style.</param>
        public void ThemeChanged(object theme, C1.Win.GaldaZo.VisualStyle visualStyle)
        {
            ThemeHelper tr;
            // Loads the theme and returns its proxy through the out parameter; the proxy is then
            // queried with keys under ThemeRootPath.
            ThemeHelper.Load(theme, this.ThemeRootPath, out this._themeProxy, out tr);

            // A null theme restores the system border, plain corners and the default font (only if
            // the current font is the theme's), and passes the null theme on to the button and
            // label children.
            if (theme == null)
            {
                this._cached = false;
                this._contentBorder = SystemColors.ControlLightLight;
                this.FrameCorners = C1.Framework.Corners.Empty;
                if (object.Equals(this.Font, this._themeFont))
                {
                    this._themeFont = null;
                    this.Font = Control.DefaultFont;
                }
                foreach (Control c in this.Controls)
                {
                    if (c is C1Button)
                    {
                        ((C1Button)c).ThemeChanged(theme);
                    }
                    if (c is C1Label)
                    {
                        ((C1Label)c).ThemeChanged(theme);
                    }
                }
            }
            else
            {
                // Cleared first so that UseTheme reports false while the new theme is being
                // applied.
                this._cached = false;

                if (visualStyle == C1.Win.GaldaZo.VisualStyle.Custom)
                {
                    this.SuspendLayout();

                    // The buttons must exist before the theme is applied, so that the loop below
                    // reaches them.
                    if (!invalidated)
                        this.EnsureInitialized();

                    // Forces to apply UI Updates from the theme
                    this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
                    // The VisualStyle setter returns early on an unchanged value, so switching to
                    // another style first makes this assignment reach the Custom branch and reset
                    // the renderer.
                    this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
                    
                    this._cached = true;

                    // Sets font
                    if (this._themeProxy.HasValue(this.ThemeRootPath + "Buttons\\Font"))
                    {
                        // The font is assigned and remembered as the theme font in one step. When
                        // the theme has no font, a font left over from a previous theme is cleared
                        // from the form and from this control.
                        this.Font = this._themeFont = this._themeProxy.GetFont(this.ThemeRootPath + "Buttons\\Font");
                    }
                    else if (object.Equals(this.Font, this._themeFont))
                    {
                        this._themeFont = null;
                        this.FindForm()?.ResetFont();
                        this.ResetFont();
                    }

                    // Sets backColor
                    if (this._themeProxy.HasValue(this.ThemeRootPath + "BackColor"))
                    {
                        Color backColor = this._themeProxy.GetColor(this.ThemeRootPath + "BackColor");

                        // A transparent theme colour is ignored and the current BackColor is kept.
                        if (backColor != Color.Transparent)
                            this.BackColor = backColor;
                    }

                    // Sets background
                    this.BackgroundImage = this._themeProxy.GetImage(this.ThemeRootPath + "BackgroundImage", null);

                    // Sets background layout
                    if (this._themeProxy.HasValue(this.ThemeRootPath + "BackgroundImageLayout"))
                    {
                        // The layout changes only when the theme defines it; otherwise the current
                        // layout stays.
                        this.BackgroundImageLayout = this._themeProxy.GetValue<ImageLayout>(this.ThemeRootPath + "BackgroundImageLayout", ImageLayout.None);
                    }

                    // Sets border color
                    if (this._themeProxy.HasValue(this.ThemeRootPath + "BorderColor"))
                    {
                        // Border colour used by OnPaint for both the rectangle and the
                        // rounded-path border.
                        this._contentBorder = this._themeProxy.GetColor(this.ThemeRootPath + "BorderColor");
                    }

                    // Corners
                    if (this._themeProxy.HasValue(this.ThemeRootPath + "Corners"))
                    {
                        // The theme stores corners as an integer, which is cast straight to
                        // Corners.
                        this.FrameCorners = (C1.Framework.Corners)this._themeProxy.GetInt(this.ThemeRootPath + "Corners");
                    }

                    // Sets button appearance
                    foreach (Control c in this.Controls)
                    {
                        // Buttons read their theme settings under "Buttons\\" and the memory label
                        // under "Label\\" below this control's path.
                        if (c is C1Button)
                        {
                            ((C1Button)c).RootPath = this.ThemeRootPath + "Buttons\\";
                            ((C1Button)c).ThemeChanged(theme);
                        }
                        if (c is C1Label)
                        {
                            ((C1Label)c).ThemeRootPath = this.ThemeRootPath + "Label\\";
                            ((C1Label)c).ThemeChanged(theme);
                        }
                    }
                }
                else
                {
                    // Setting initial theme
                    this._cached = false;
                    // A built-in style: it is applied directly and the proxy is dropped, so
                    // UseTheme stays false.
                    this.VisualStyle = visualStyle;
                    this._themeProxy = null;
                }
                this.ResumeLayout();
            }
            // Repaints so that a changed border or corners show without waiting for another paint
            // request.
            this.Invalidate();
        }
        #endregion
    }
}
