/*
 * Implements a calculator panel that a numeric edit control hosts as a dropdown. Button clicks,
 * keystrokes and a context menu drive a small state machine over two decimal operands, and each
 * result is written back to the edit as text. AttachEdit must run first: it binds the edit, its
 * culture and its decimal separator, and seeds operand 0 from the edit's value. ProcessKeyDown and
 * ProcessKeyPress map keys to CalcCommandEnum values for ProcessCommand. ProcessCommand picks the
 * next CalcState, then calls ProcessStateChanges, ProcessOperation or ProcessEqual, and finally
 * DisplayResult. One memory register belongs to each instance, while the eight static-memory slots
 * are static and so are shared by every instance.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Threading;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;
	using C1.Util;
	using C1.Win.GaldaZo.Localization;

	[ToolboxItem(false)]
	public partial class NumericEditCalculator : Control
	{
		/// <summary>
		/// Static, so every calculator instance reads and writes the same eight slots; index 0 to 7
		/// matches menu items M1 to M8, and s_StaticFilled marks which slots hold a value, because
		/// a stored 0 is indistinguishable from an empty slot by value alone.
		/// </summary>
		private static decimal[]	s_StaticStates = new decimal[8];
		private static bool[]		s_StaticFilled = new bool[8];

		/// <summary>
		/// InitializeComponent sizes the control to this, and DefaultSize returns it.
		/// </summary>
		private readonly System.Drawing.Size m_DefaultSize = new System.Drawing.Size(248,168);

		private CultureInfo		m_CultureInfo;

		private C1NumericEdit	m_C1NumericEdit;

		private bool m_bUseStaticMemory = true;

		private UIStrings m_UIStrings;

		FlatStyle m_FlatStyle = FlatStyle.Standard;

		private string  m_strDisplayFormat = "";
		/// <summary>
		/// A non-empty stored format makes AttachEdit show the Fmt button in place of MC, lets the
		/// Format command reformat the operand, and lets ApplyStoredFormat run.
		/// </summary>
		private string m_strStoredFormat = "F";
		private bool m_bFormatOnClose = true;

		private char m_cDot;
		/// <summary>
		/// The button currently drawn pressed to echo a keyboard command; it is released when a
		/// different command arrives or when ReleaseActiveButton is called.
		/// </summary>
		private CalcButton m_btnFocusShow;
		/// <summary>
		/// Set after ProcessKeyDown handles a key, so ProcessKeyPress ignores the character that
		/// the same keystroke produces and the command does not run twice.
		/// </summary>
		private bool m_bFirstButtonShowFocus = false;

		/// <summary>
		/// Pending binary operator that ProcessEqual applies; None until an operator is entered,
		/// and kept after '=' so a repeated '=' repeats the last step.
		/// </summary>
		private CalcCommandEnum m_CE_Intermidiate_Operation;
		private CalcCommandEnum m_Command;
		private CalcState m_CE_State;
		/// <summary>
		/// Text shown in the edit; digits are appended to it and it is parsed back into the active
		/// operand.
		/// </summary>
		private string m_strCurValue;
		/// <summary>
		/// Index 0 holds the first operand or running result, index 1 the second operand.
		/// m_bStateFilled[i] true means the value came from a computation, the memory or a recall,
		/// so the next digit starts a new number instead of appending.
		/// </summary>
		private decimal[] m_dblState = new decimal[2];
		private bool[] m_bStateFilled = new bool[2];
		/// <summary>
		/// Operand index (0 or 1) that was active when the error occurred; CE in the Error state
		/// resumes editing that operand.
		/// </summary>
		private int m_nErrorMemIndex;
		private decimal m_dblCurrentValue;
		/// <summary>
		/// True while no value has been entered; the first digit, point or recall clears it, and
		/// InitStates sets it again.
		/// </summary>
		private bool m_bReset;
		/// <summary>
		/// Single memory register for MS, MR, MC and M+; m_bMemoryFilled controls the "M" shown in
		/// m_lblMemory.
		/// </summary>
		private decimal m_i64Memory;
		private bool m_bMemoryFilled;
		private bool m_bHasDot;
		/// <summary>
		/// Count of digits typed after the separator; with m_bHasDot true and a count of 0 the
		/// separator has been pressed but not yet written into m_strCurValue.
		/// </summary>
		private int m_nNumbersAfterDot;
		/// <summary>
		/// Set by the processing steps; ProcessCommand refreshes the edit once at its end when this
		/// is set, then clears it.
		/// </summary>
		private bool m_bNeedDisplayResult;

		private CalcButton m_btnBackspace;
		private CalcButton m_btnCE;
		private CalcButton m_btnClear;
		private CalcButton m_btnOne;
		private CalcButton m_btnTwo;
		private CalcButton m_btnFormat;
		private CalcButton m_btnMC;
		private CalcButton m_btnSeven;
		private CalcButton m_btnEight;
		private CalcButton m_btnNine;
		private CalcButton m_btnMR;
		private CalcButton m_btnFour;
		private CalcButton m_btnFive;
		private CalcButton m_btnSix;
		private CalcButton m_btnThree;
		private CalcButton m_btnMS;
		private CalcButton m_btnZero;
		private CalcButton m_btnPoint;
		private CalcButton m_btnChangeSign;
		private CalcButton m_btnPlus;
		private CalcButton m_btnMinus;
		private CalcButton m_btnSqrt;
		private CalcButton m_btnMultiply;
		private CalcButton m_btnPercent;
		private CalcButton m_btnReciprocal;
		private CalcButton m_btnDivide;
		private CalcButton m_btnMPlus;
		private CalcButton m_btnEqual;
		private Label m_lblMemory;
		private ContextMenu m_mnuContext;
		private MenuItem m_mnuItemStaticMemory;
		private MenuItem m_mnuItemStaticMemoryMR1;
		private MenuItem m_mnuItemStaticMemoryMR2;
		private MenuItem m_mnuItemStaticMemoryM1;
		private MenuItem m_mnuItemStaticMemoryM2;
		private MenuItem m_mnuItemStaticMemoryM3;
		private MenuItem m_mnuItemStaticMemoryM4;
		private MenuItem m_mnuItemStaticMemoryM5;
		private MenuItem m_mnuItemStaticMemoryM6;
		private MenuItem m_mnuItemStaticMemoryM7;
		private MenuItem m_mnuItemStaticMemoryM8;
		private MenuItem m_mnuItemSeparator1;
		private MenuItem m_mnuItemStaticMemoryMR3;
		private MenuItem m_mnuItemStaticMemoryMR4;
		private MenuItem m_mnuItemStaticMemoryMR5;
		private MenuItem m_mnuItemStaticMemoryMR6;
		private MenuItem m_mnuItemStaticMemoryMR7;
		private MenuItem m_mnuItemStaticMemoryMR8;
		private MenuItem m_mnuItemSeparator2;
		private MenuItem m_mnuItemStaticMemoryClearAll;

		/// <summary>
		/// Places every button at a fixed pixel position inside the default 248x168 size. MC and
		/// Fmt share the point (6,40), and AttachEdit makes only one of them visible. The '.'
		/// caption of the point button is replaced by the culture's separator in AttachEdit. The
		/// menu texts set here are overwritten from UIStrings each time the menu pops up.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnBackspace = new CalcButton();
			this.m_btnClear = new CalcButton();
			this.m_btnEqual = new CalcButton();
			this.m_btnCE = new CalcButton();
			this.m_btnPoint = new CalcButton();
			this.m_btnDivide = new CalcButton();
			this.m_btnEight = new CalcButton();
			this.m_btnFive = new CalcButton();
			this.m_btnFour = new CalcButton();
			this.m_btnChangeSign = new CalcButton();
			this.m_btnFormat = new CalcButton();
			this.m_btnMC = new CalcButton();
			this.m_btnMinus = new CalcButton();
			this.m_btnMR = new CalcButton();
			this.m_btnMS = new CalcButton();
			this.m_btnMultiply = new CalcButton();
			this.m_btnNine = new CalcButton();
			this.m_btnOne = new CalcButton();
			this.m_btnReciprocal = new CalcButton();
			this.m_btnPercent = new CalcButton();
			this.m_btnPlus = new CalcButton();
			this.m_btnSeven = new CalcButton();
			this.m_btnSix = new CalcButton();
			this.m_btnSqrt = new CalcButton();
			this.m_btnThree = new CalcButton();
			this.m_btnTwo = new CalcButton();
			this.m_btnZero = new CalcButton();
			this.m_btnMPlus = new CalcButton();
			this.m_lblMemory = new Label();
			this.m_mnuContext = new ContextMenu();
			this.m_mnuItemStaticMemory = new MenuItem();
			this.m_mnuItemStaticMemoryM1 = new MenuItem();
			this.m_mnuItemStaticMemoryM2 = new MenuItem();
			this.m_mnuItemStaticMemoryM3 = new MenuItem();
			this.m_mnuItemStaticMemoryM4 = new MenuItem();
			this.m_mnuItemStaticMemoryM5 = new MenuItem();
			this.m_mnuItemStaticMemoryM6 = new MenuItem();
			this.m_mnuItemStaticMemoryM7 = new MenuItem();
			this.m_mnuItemStaticMemoryM8 = new MenuItem();
			this.m_mnuItemSeparator1 = new MenuItem();
			this.m_mnuItemStaticMemoryMR1 = new MenuItem();
			this.m_mnuItemStaticMemoryMR2 = new MenuItem();
			this.m_mnuItemStaticMemoryMR3 = new MenuItem();
			this.m_mnuItemStaticMemoryMR4 = new MenuItem();
			this.m_mnuItemStaticMemoryMR5 = new MenuItem();
			this.m_mnuItemStaticMemoryMR6 = new MenuItem();
			this.m_mnuItemStaticMemoryMR7 = new MenuItem();
			this.m_mnuItemStaticMemoryMR8 = new MenuItem();
			this.m_mnuItemSeparator2 = new MenuItem();
			this.m_mnuItemStaticMemoryClearAll = new MenuItem();
			base.SuspendLayout();
			// 
			// m_btnBackspace
			// 
			this.m_btnBackspace.ForeColor = Color.Red;
			this.m_btnBackspace.Location = new Point(52, 6);
			this.m_btnBackspace.CommandName = "btnBackspace";
			this.m_btnBackspace.Size = new Size(71, 28);
			this.m_btnBackspace.Text = "Backspace";
			// 
			// m_btnClear
			// 
			this.m_btnClear.ForeColor = Color.Red;
			this.m_btnClear.Location = new Point(188, 6);
			this.m_btnClear.CommandName = "btnClear";
			this.m_btnClear.Size = new Size(60, 28);
			this.m_btnClear.Text = "C";
			// 
			// m_btnEqual
			// 
			this.m_btnEqual.ForeColor = Color.Red;
			this.m_btnEqual.Location = new Point(212, 136);
			this.m_btnEqual.CommandName = "btnEqual";
			this.m_btnEqual.Size = new Size(36, 28);
			this.m_btnEqual.Text = "=";
			// 
			// m_btnCE
			// 
			this.m_btnCE.ForeColor = Color.Red;
			this.m_btnCE.Location = new Point(125, 6);
			this.m_btnCE.CommandName = "btnCE";
			this.m_btnCE.Size = new Size(61, 28);
			this.m_btnCE.Text = "CE";
			// 
			// m_btnPoint
			// 
			this.m_btnPoint.ForeColor = Color.Blue;
			this.m_btnPoint.Location = new Point(132, 136);
			this.m_btnPoint.CommandName = "btnPoint";
			this.m_btnPoint.Size = new Size(36, 28);
			this.m_btnPoint.Text = ".";
			// 
			// m_btnEight
			// 
			this.m_btnEight.ForeColor = Color.Blue;
			this.m_btnEight.Location = new Point(92, 40);
			this.m_btnEight.CommandName = "btnEight";
			this.m_btnEight.Size = new Size(36, 28);
			this.m_btnEight.Text = "8";
			// 
			// m_btnFive
			// 
			this.m_btnFive.ForeColor = Color.Blue;
			this.m_btnFive.Location = new Point(92, 72);
			this.m_btnFive.CommandName = "btnFive";
			this.m_btnFive.Size = new Size(36, 28);
			this.m_btnFive.Text = "5";
			// 
			// m_btnFour
			// 
			this.m_btnFour.ForeColor = Color.Blue;
			this.m_btnFour.Location = new Point(52, 72);
			this.m_btnFour.CommandName = "btnFour";
			this.m_btnFour.Size = new Size(36, 28);
			this.m_btnFour.Text = "4";
			// 
			// m_btnChangeSign
			// 
			this.m_btnChangeSign.ForeColor = Color.Blue;
			this.m_btnChangeSign.CommandName = "btnChangeSign";
			this.m_btnChangeSign.Size = new Size(36, 28);
			this.m_btnChangeSign.Location = new Point(92, 136);
			this.m_btnChangeSign.Text = "+/-";
			// 
			// m_btnFormat
			// 
			this.m_btnFormat.ForeColor = Color.Blue;
			this.m_btnFormat.Location = new Point(6, 40);
			this.m_btnFormat.CommandName = "btnFormat";
			this.m_btnFormat.Size = new Size(36, 28);
			this.m_btnFormat.Text = "Fmt";
			// 
			// m_btnMC
			// 
			this.m_btnMC.ForeColor = Color.Red;
			this.m_btnMC.Location = new Point(6, 40);
			this.m_btnMC.CommandName = "btnMC";
			this.m_btnMC.Size = new Size(36, 28);
			this.m_btnMC.Text = "MC";
			// 
			// m_btnMultiply
			// 
			this.m_btnMultiply.ForeColor = Color.Red;
			this.m_btnMultiply.Location = new Point(172, 72);
			this.m_btnMultiply.CommandName = "btnMultiply";
			this.m_btnMultiply.Size = new Size(36, 28);
			this.m_btnMultiply.Text = "*";
			// 
			// m_btnMinus
			// 
			this.m_btnMinus.ForeColor = Color.Red;
			this.m_btnMinus.Location = new Point(172, 104);
			this.m_btnMinus.CommandName = "btnMinus";
			this.m_btnMinus.Size = new Size(36, 28);
			this.m_btnMinus.Text = "-";
			// 
			// m_btnDivide
			// 
			this.m_btnDivide.ForeColor = Color.Red;
			this.m_btnDivide.Location = new Point(172, 40);
			this.m_btnDivide.CommandName = "btnDivide";
			this.m_btnDivide.Size = new Size(36, 28);
			this.m_btnDivide.Text = "/";
			// 
			// m_btnPlus
			// 
			this.m_btnPlus.ForeColor = Color.Red;
			this.m_btnPlus.Location = new Point(172, 136);
			this.m_btnPlus.CommandName = "btnPlus";
			this.m_btnPlus.Size = new Size(36, 28);
			this.m_btnPlus.Text = "+";
			// 
			// m_btnMR
			// 
			this.m_btnMR.ForeColor = Color.Red;
			this.m_btnMR.Location = new Point(6, 72);
			this.m_btnMR.CommandName = "btnMR";
			this.m_btnMR.Size = new Size(36, 28);
			this.m_btnMR.Text = "MR";
			// 
			// m_btnMS
			// 
			this.m_btnMS.ForeColor = Color.Red;
			this.m_btnMS.Location = new Point(6, 104);
			this.m_btnMS.CommandName = "btnMS";
			this.m_btnMS.Size = new Size(36, 28);
			this.m_btnMS.Text = "MS";
			// 
			// m_btnNine
			// 
			this.m_btnNine.ForeColor = Color.Blue;
			this.m_btnNine.Location = new Point(132, 40);
			this.m_btnNine.CommandName = "btnNine";
			this.m_btnNine.Size = new Size(36, 28);
			this.m_btnNine.Text = "9";
			// 
			// m_btnOne
			// 
			this.m_btnOne.ForeColor = Color.Blue;
			this.m_btnOne.CommandName = "btnOne";
			this.m_btnOne.Size = new Size(36, 28);
			this.m_btnOne.Location = new Point(52, 104);
			this.m_btnOne.Text = "1";
			// 
			// m_btnReciprocal
			// 
			this.m_btnReciprocal.ForeColor = Color.Blue;
			this.m_btnReciprocal.Location = new Point(212, 104);
			this.m_btnReciprocal.CommandName = "btnReciprocal";
			this.m_btnReciprocal.Size = new Size(36, 28);
			this.m_btnReciprocal.Text = "1/x";
			// 
			// m_btnPercent
			// 
			this.m_btnPercent.ForeColor = Color.Blue;
			this.m_btnPercent.Location = new Point(212, 72);
			this.m_btnPercent.CommandName = "btnPercent";
			this.m_btnPercent.Size = new Size(36, 28);
			this.m_btnPercent.Text = "%";
			// 
			// m_btnSeven
			// 
			this.m_btnSeven.ForeColor = Color.Blue;
			this.m_btnSeven.Location = new Point(52, 40);
			this.m_btnSeven.CommandName = "btnSeven";
			this.m_btnSeven.Size = new Size(36, 28);
			this.m_btnSeven.Text = "7";
			// 
			// m_btnSix
			// 
			this.m_btnSix.ForeColor = Color.Blue;
			this.m_btnSix.Location = new Point(132, 72);
			this.m_btnSix.CommandName = "btnSix";
			this.m_btnSix.Size = new Size(36, 28);
			this.m_btnSix.Text = "6";
			// 
			// m_btnSqrt
			// 
			this.m_btnSqrt.ForeColor = Color.Blue;
			this.m_btnSqrt.Location = new Point(212, 40);
			this.m_btnSqrt.CommandName = "btnSqrt";
			this.m_btnSqrt.Size = new Size(36, 28);
			this.m_btnSqrt.Text = "sqrt";
			// 
			// m_btnThree
			// 
			this.m_btnThree.ForeColor = Color.Blue;
			this.m_btnThree.Location = new Point(132, 104);
			this.m_btnThree.CommandName = "btnThree";
			this.m_btnThree.Size = new Size(36, 28);
			this.m_btnThree.Text = "3";
			// 
			// m_btnTwo
			// 
			this.m_btnTwo.ForeColor = Color.Blue;
			this.m_btnTwo.ImeMode = ImeMode.NoControl;
			this.m_btnTwo.Location = new Point(92, 104);
			this.m_btnTwo.CommandName = "btnTwo";
			this.m_btnTwo.Size = new Size(36, 28);
			this.m_btnTwo.Text = "2";
			// 
			// m_btnZero
			// 
			this.m_btnZero.ForeColor = Color.Blue;
			this.m_btnZero.Location = new Point(52, 136);
			this.m_btnZero.CommandName = "btnZero";
			this.m_btnZero.Size = new Size(36, 28);
			this.m_btnZero.Text = "0";
			// 
			// m_btnMPlus
			// 
			this.m_btnMPlus.ForeColor = Color.Red;
			this.m_btnMPlus.ImeMode = ImeMode.NoControl;
			this.m_btnMPlus.Location = new Point(6, 136);
			this.m_btnMPlus.CommandName = "btnMPlus";
			this.m_btnMPlus.Size = new Size(36, 28);
			this.m_btnMPlus.Text = "M+";
			// 
			// m_lblMemory
			// 
			this.m_lblMemory.Anchor = AnchorStyles.None;
			this.m_lblMemory.BorderStyle = BorderStyle.Fixed3D;
			this.m_lblMemory.Location = new Point(4, 8);
			this.m_lblMemory.Name = "labMemory";
			this.m_lblMemory.Size = new Size(40, 24);
			this.m_lblMemory.RightToLeft = RightToLeft.No;
			this.m_lblMemory.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// m_mnuContext
			// 
			this.m_mnuContext.MenuItems.AddRange(new MenuItem[] {
				this.m_mnuItemStaticMemory,
				this.m_mnuItemSeparator1,
				this.m_mnuItemStaticMemoryMR1,
				this.m_mnuItemStaticMemoryMR2,
				this.m_mnuItemStaticMemoryMR3,
				this.m_mnuItemStaticMemoryMR4,
				this.m_mnuItemStaticMemoryMR5,
				this.m_mnuItemStaticMemoryMR6,
				this.m_mnuItemStaticMemoryMR7,
				this.m_mnuItemStaticMemoryMR8,
				this.m_mnuItemSeparator2,
				this.m_mnuItemStaticMemoryClearAll});
			this.m_mnuContext.Popup += new EventHandler(this.OnMenuPopup);
			// 
			// m_mnuItemStaticMemory
			// 
			this.m_mnuItemStaticMemory.Index = 0;
			this.m_mnuItemStaticMemory.MenuItems.AddRange(new MenuItem[] {
				this.m_mnuItemStaticMemoryM1,
				this.m_mnuItemStaticMemoryM2,
				this.m_mnuItemStaticMemoryM3,
				this.m_mnuItemStaticMemoryM4,
				this.m_mnuItemStaticMemoryM5,
				this.m_mnuItemStaticMemoryM6,
				this.m_mnuItemStaticMemoryM7,
				this.m_mnuItemStaticMemoryM8});
			this.m_mnuItemStaticMemory.Text = "&Static Memory";
			// 
			// m_mnuItemStaticMemoryM1..M8
			// 
			this.m_mnuItemStaticMemoryM1.Index = 0;
			this.m_mnuItemStaticMemoryM1.Text = "Set M&1";
			this.m_mnuItemStaticMemoryM1.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM2.Index = 1;
			this.m_mnuItemStaticMemoryM2.Text = "Set M&2";
			this.m_mnuItemStaticMemoryM2.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM3.Index = 2;
			this.m_mnuItemStaticMemoryM3.Text = "Set M&3";
			this.m_mnuItemStaticMemoryM3.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM4.Index = 3;
			this.m_mnuItemStaticMemoryM4.Text = "Set M&4";
			this.m_mnuItemStaticMemoryM4.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM5.Index = 4;
			this.m_mnuItemStaticMemoryM5.Text = "Set M&5";
			this.m_mnuItemStaticMemoryM5.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM6.Index = 5;
			this.m_mnuItemStaticMemoryM6.Text = "Set M&6";
			this.m_mnuItemStaticMemoryM6.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM7.Index = 6;
			this.m_mnuItemStaticMemoryM7.Text = "Set M&7";
			this.m_mnuItemStaticMemoryM7.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryM8.Index = 7;
			this.m_mnuItemStaticMemoryM8.Text = "Set M&8";
			this.m_mnuItemStaticMemoryM8.Click += new EventHandler(this.OnMenuItemClick);
			// 
			// m_mnuItemSeparator1
			// 
			this.m_mnuItemSeparator1.Index = 1;
			this.m_mnuItemSeparator1.Text = "-";
			// 
			// m_mnuItemStaticMemoryMR1..MR8
			// 
			this.m_mnuItemStaticMemoryMR1.Index = 2;
			this.m_mnuItemStaticMemoryMR1.Text = "M&1: (empty)";
			this.m_mnuItemStaticMemoryMR1.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR2.Index = 3;
			this.m_mnuItemStaticMemoryMR2.Text = "M&2: (empty)";
			this.m_mnuItemStaticMemoryMR2.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR3.Index = 4;
			this.m_mnuItemStaticMemoryMR3.Text = "M&3: (empty)";
			this.m_mnuItemStaticMemoryMR3.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR4.Index = 5;
			this.m_mnuItemStaticMemoryMR4.Text = "M&4: (empty)";
			this.m_mnuItemStaticMemoryMR4.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR5.Index = 6;
			this.m_mnuItemStaticMemoryMR5.Text = "M&5: (empty)";
			this.m_mnuItemStaticMemoryMR5.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR6.Index = 7;
			this.m_mnuItemStaticMemoryMR6.Text = "M&6: (empty)";
			this.m_mnuItemStaticMemoryMR6.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR7.Index = 8;
			this.m_mnuItemStaticMemoryMR7.Text = "M&7: (empty)";
			this.m_mnuItemStaticMemoryMR7.Click += new EventHandler(this.OnMenuItemClick);
			this.m_mnuItemStaticMemoryMR8.Index = 9;
			this.m_mnuItemStaticMemoryMR8.Text = "M&8: (empty)";
			this.m_mnuItemStaticMemoryMR8.Click += new EventHandler(this.OnMenuItemClick);
			// 
			// m_mnuItemSeparator2
			// 
			this.m_mnuItemSeparator2.Index = 10;
			this.m_mnuItemSeparator2.Text = "-";
			// 
			// m_mnuItemStaticMemoryClearAll
			// 
			this.m_mnuItemStaticMemoryClearAll.Index = 11;
			this.m_mnuItemStaticMemoryClearAll.Text = "&Clear All";
			this.m_mnuItemStaticMemoryClearAll.Click += new EventHandler(this.OnMenuItemClick);
			// 
			// NumericEditCalculator
			// 
			this.Controls.AddRange(new Control[] {
				this.m_lblMemory,
				this.m_btnBackspace,
				this.m_btnCE,
				this.m_btnClear,
				this.m_btnFormat,
				this.m_btnMC,
				this.m_btnSeven,
				this.m_btnEight,
				this.m_btnNine,
				this.m_btnDivide,
				this.m_btnSqrt,
				this.m_btnMR,
				this.m_btnFour,
				this.m_btnFive,
				this.m_btnSix,
				this.m_btnMultiply,
				this.m_btnPercent,
				this.m_btnMS,
				this.m_btnOne,
				this.m_btnTwo,
				this.m_btnThree,
				this.m_btnMinus,
				this.m_btnReciprocal,
				this.m_btnMPlus,
				this.m_btnZero,
				this.m_btnChangeSign,
				this.m_btnPoint,
				this.m_btnPlus,
				this.m_btnEqual});
			this.Size = new Size(m_DefaultSize.Width, m_DefaultSize.Height);
			this.ContextMenu = this.m_mnuContext;
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Determines the style of the dropdown calculator buttons.
		/// </summary>
		[DefaultValue(FlatStyle.Standard)]
		[Localizable(true), C1Description("NumericEditCalculator.ButtonFlatStyle", "Determines the style of the dropdown calculator buttons.")]
		public FlatStyle ButtonFlatStyle
		{
			get
			{
				return m_FlatStyle;
			}
			set
			{
				// Only a real change walks the children, and only CalcButton children receive the
				// style; the memory label is skipped.
				if (m_FlatStyle != value)
				{
					m_FlatStyle = value;
					foreach (Object obj in this.Controls)
					{
						if (obj is CalcButton)
						{
							((CalcButton)obj).FlatStyle = value;
						}
					}
				}
			}
		}

        /// <summary>
        /// Custom format specifier used to format the value displayed in the dropdown calculator.
        /// </summary>
		[DefaultValue("")]
        [Localizable(true), C1Description("NumericEditCalculator.DisplayFormat", "Custom format specifier used to format the value displayed in the dropdown calculator.")]
		public string DisplayFormat
		{
			get
			{
				return m_strDisplayFormat;
			}
			set
			{
				// Null is stored as "", so the Length checks elsewhere never see null. An empty
				// display format makes ConvertCurrentToString use the culture's plain decimal
				// ToString.
				m_strDisplayFormat = value == null? "" : value;
			}
		}

        /// <summary>
        /// Custom format specifier used to format the stored value of the dropdown calculator.
        /// </summary>
		[DefaultValue("F")]
        [Localizable(true), C1Description("NumericEditCalculator.StoredFormat", "Custom format specifier used to format the stored value of the dropdown calculator.")]
		public string StoredFormat
		{
			get
			{
				return m_strStoredFormat;
			}
			set
			{
				// An empty stored format hides the Fmt button at the next AttachEdit, turns the
				// Format command into a no-op, and makes ApplyStoredFormat do nothing.
				m_strStoredFormat = value == null? "" : value;
			}
		}

        /// <summary>
        /// Gets or sets whether StoredFormat should be applied to the value entered in the dropdown calculator.
        /// </summary>
		[DefaultValue(true)]
        [Localizable(true), C1Description("NumericEditCalculator.FormatOnClose", "Gets or sets whether StoredFormat should be applied to the value entered in the dropdown calculator.")]
		public bool FormatOnClose
		{
			get
			{
				return m_bFormatOnClose;
			}
			set
			{
				m_bFormatOnClose = value;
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
				// The direction is pushed to the context menu and to every child control,
				// including the memory label.
				base.RightToLeft = value;
				m_mnuContext.RightToLeft = value;
				for(int i = 0; i<this.Controls.Count; i++)
				{
					this.Controls[i].RightToLeft = value;
				}
			}
		}

		/// <summary>
		/// Gets a collection of properties related to multilingual user interface (MUI) strings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("NumericEditCalculator.UIStrings", "The collection of user interface strings.")]
		[Localizable(true)]
		public UIStrings UIStrings
		{
			get { return m_UIStrings; }
		}
		/// <summary>
		/// This method returns true when at least one UI string has been modified by the user.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return m_UIStrings.ShouldSerialize();
		}
		/// <summary>
		/// Resets user modified UI strings to their initial default values.
		/// </summary>
		protected void ResetUIStrings()
		{
			m_UIStrings.Reset();
		}

		/// <summary>
		/// Gets or sets the ContextMenu associated with the dropdown calculator.
		/// </summary>
		[TypeConverter(typeof(ReferenceConverter))]
		public override ContextMenu ContextMenu
		{
			get
			{
				ContextMenu menu = base.ContextMenu;
				// While the built-in static-memory menu is assigned but no edit has been attached,
				// the getter reports null; a menu assigned by the user is returned unchanged.
				if (menu == this.m_mnuContext && m_C1NumericEdit == null)
				{
					return null;
				}
				return menu;
			}
			set
			{
				base.ContextMenu = value;
			}
		}

        /// <summary>
        /// Gets or sets whether Static Memory context menu should appear for the dropdown calculator.
        /// </summary>
		[DefaultValue(true)]
        [C1Description("NumericEditCalculator.UseStaticMemory", "Gets or sets whether Static Memory context menu should appear for the dropdown calculator.")]
		public bool UseStaticMemory
		{
			get
			{
				return m_bUseStaticMemory;
			}
			set
			{
				// Enabling attaches the built-in menu only when no menu is set, so a custom menu
				// is kept. Disabling removes only the built-in menu.
				m_bUseStaticMemory = value;
				if (value)
				{
					if (base.ContextMenu == null)
					{
						base.ContextMenu = this.m_mnuContext;
					}
				}
				else
				{
					if (base.ContextMenu == this.m_mnuContext)
					{
						base.ContextMenu = null;
					}
				}
			}
		}

		protected override Size DefaultSize
		{
			get
			{
				return m_DefaultSize;
			}
		}

		protected override bool ShowFocusCues
		{
			get
			{
				// Always true, so focus cues are drawn even when the user has not used the
				// keyboard.
				return true;
			}
		}

		// true while no value has been entered.  used in C1NumericEdit
		internal bool IsValueEmpty
		{
			get
			{
				return m_bReset;
			}
		}

		// check if curr state is error.  used in C1NumericEdit
		internal bool IsInError
		{
			get
			{
				return m_CE_State == CalcState.Error;
			}
		}

		// access the decimal value of the current key.  used in C1NumericEdit
		internal decimal CurrentValue
		{
			get
			{
				return m_dblCurrentValue;
			}
		}

		// convert current value to the according string format
		private void ConvertCurrentToString()
		{
			// With a display format, StringFormat first converts the value to the edit's DataType;
			// otherwise the decimal is printed with the culture. For example, 2.5 with "0.00" in a
			// culture whose separator is '.' gives "2.50".
			if (this.m_strDisplayFormat.Length > 0)
			{
				this.m_strCurValue = this.StringFormat(this.m_dblCurrentValue, this.m_strDisplayFormat);
			}
			else
			{
				this.m_strCurValue = this.m_dblCurrentValue.ToString(this.m_CultureInfo);
			}
		}

		// initial settings
		internal void AttachEdit(C1NumericEdit parentControl)
		{
			this.m_C1NumericEdit = parentControl;
			this.m_CultureInfo = parentControl.CultureInfo;
			// The point button shows the culture's decimal separator. Only its first character is
			// kept in m_cDot, which is used for key matching and for building the typed text.
			this.m_btnPoint.Text = this.m_CultureInfo.NumberFormat.NumberDecimalSeparator;
			this.m_cDot = this.m_btnPoint.Text[0];
			if ( this.m_strStoredFormat.Length > 0 )
			{
				// has Fmt
				this.m_btnMC.Visible = false;
				this.m_btnFormat.Visible = true;
			}
			else
			{
				// needs MC
				this.m_btnFormat.Visible = false;
				this.m_btnMC.Visible = true;
			}

			foreach (Control ctl in this.Controls)
			{
				if (ctl is CalcButton)
				{
					ctl.Cursor = parentControl.ButtonCursor;
				}
			}
		
			// A DBNull value or a failed conversion leaves val at 0 and isNull true, so the
			// calculator starts empty instead of at zero.
			decimal val = 0;
			bool isNull = true;
			try
			{
				object value = parentControl.Value;
				if (value is System.DBNull)
				{
					// NOTHING
				}
				else
				{
					val = Convert.ToDecimal(value, this.m_CultureInfo);
					isNull = false;
				}
			}
			catch (Exception )
			{
				// NOTHING
			}

			if (!parentControl.MaskInfo.IsMaskedMode())
			{
				parentControl.SuspendNumericInput(true, true);
			}

			// The flag is forced to true while the initial value is displayed, and the previous
			// value is restored in finally even if the display throws.
			bool suspendNumberChanging = parentControl.m_SuspendNumberChanging;
			parentControl.m_SuspendNumberChanging = true;
			try
			{
				// Each attach clears the memory register and both operands. Operand 0 is then
				// seeded with the edit's value but left unfilled, so typing appends to it: a value
				// of 12 followed by the key 3 shows 123.
				this.m_i64Memory = 0;
				this.m_bMemoryFilled = false;
				this.InitStates();

				this.m_dblCurrentValue = val;
				this.m_bReset = isNull;
				this.m_dblState[0] = val;
				this.m_bStateFilled[0] = false;

				// When the value is null, the state stays Initial and the text stays the edit's
				// NullText set by InitStates.
				if (!isNull)
				{
					this.ConvertCurrentToString();
					this.m_CE_State = CalcState.FirstOperand;
				}

				DisplayResult();

				// DisplayResult has just run, so the flag that InitStates set is cleared to avoid
				// a second refresh.
				this.m_bNeedDisplayResult = false;
			}
			finally
			{
				parentControl.m_SuspendNumberChanging = suspendNumberChanging;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// Draws a one-pixel highlight frame just inside the client area.
			e.Graphics.DrawRectangle(SystemPens.ControlLightLight, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1); 
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The parent's client area follows this control's size, so the hosting container grows
			// and shrinks with the calculator.
			this.Parent.ClientSize = this.Size;
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			// Every child, including the memory label, takes the control's ForeColor, replacing
			// the red and blue set in InitializeComponent.
			for (int i = 0; i < this.Controls.Count; i++)
			{
				this.Controls[i].ForeColor = this.ForeColor;
			}
			base.OnForeColorChanged(e);
		}

		// process C1NumericEdit shortcuts
		private void ShowFocus(CalcCommandEnum cmd)
		{
			// Repeating the same command keeps its button pressed; any other command releases the
			// previously pressed button first.
			if (this.m_btnFocusShow != null)
			{
				if (this.m_btnFocusShow.Command == cmd)
				{
					return;
				}
				this.m_btnFocusShow.ReleaseButton();
				this.m_btnFocusShow = null;
			}

			switch (cmd)
			{
				case CalcCommandEnum.Zero:
					this.m_btnFocusShow = this.m_btnZero;
					break;
				case CalcCommandEnum.Backspace:
					this.m_btnFocusShow = this.m_btnBackspace;
					break;
				case CalcCommandEnum.Clear:
					this.m_btnFocusShow = this.m_btnClear;
					break;
				case CalcCommandEnum.CE:
					this.m_btnFocusShow = this.m_btnCE;
					break;
				case CalcCommandEnum.ChangeSign:
					this.m_btnFocusShow = this.m_btnChangeSign;
					break;
				case CalcCommandEnum.Divide:
					this.m_btnFocusShow = this.m_btnDivide;
					break;
				case CalcCommandEnum.Eight:
					this.m_btnFocusShow = this.m_btnEight;
					break;
				case CalcCommandEnum.Equal:
					this.m_btnFocusShow = this.m_btnEqual;
					break;
				case CalcCommandEnum.Five:
					this.m_btnFocusShow = this.m_btnFive;
					break;
				case CalcCommandEnum.Format:
					this.m_btnFocusShow = this.m_btnFormat;
					break;
				case CalcCommandEnum.Four:
					this.m_btnFocusShow = this.m_btnFour;
					break;
				case CalcCommandEnum.Minus:
					this.m_btnFocusShow = this.m_btnMinus;
					break;
				case CalcCommandEnum.MC:
					this.m_btnFocusShow = this.m_btnMC;
					break;
				case CalcCommandEnum.MPlus:
					this.m_btnFocusShow = this.m_btnMPlus;
					break;
				case CalcCommandEnum.MR:
					this.m_btnFocusShow = this.m_btnMR;
					break;
				case CalcCommandEnum.MS:
					this.m_btnFocusShow = this.m_btnMS;
					break;
				case CalcCommandEnum.Multiply:
					this.m_btnFocusShow = this.m_btnMultiply;
					break;
				case CalcCommandEnum.Nine:
					this.m_btnFocusShow = this.m_btnNine;
					break;
				case CalcCommandEnum.One:
					this.m_btnFocusShow = this.m_btnOne;
					break;
				case CalcCommandEnum.Percent:
					this.m_btnFocusShow = this.m_btnPercent;
					break;
				case CalcCommandEnum.Plus:
					this.m_btnFocusShow = this.m_btnPlus;
					break;
				case CalcCommandEnum.Point:
					this.m_btnFocusShow = this.m_btnPoint;
					break;
				case CalcCommandEnum.Reciprocal:
					this.m_btnFocusShow = this.m_btnReciprocal;
					break;
				case CalcCommandEnum.Seven:
					this.m_btnFocusShow = this.m_btnSeven;
					break;
				case CalcCommandEnum.Six:
					this.m_btnFocusShow = this.m_btnSix;
					break;
				case CalcCommandEnum.Sqrt:
					this.m_btnFocusShow = this.m_btnSqrt;
					break;
				case CalcCommandEnum.Three:
					this.m_btnFocusShow = this.m_btnThree;
					break;
				case CalcCommandEnum.Two:
					this.m_btnFocusShow = this.m_btnTwo;
					break;
			}

			// Every command the two key handlers produce has a case above, so the field is
			// non-null here. Whichever of MC and Fmt is hidden is not drawn pressed, and the field
			// is cleared instead.
			if (this.m_btnFocusShow.Visible)
			{
				this.m_btnFocusShow.PressButton();
			}
			else
			{
				this.m_btnFocusShow = null;
			}
		}

		/// <summary>
		/// Handles keys that need no character or need Ctrl, and returns true when a key maps to a
		/// command. Ctrl+N, Ctrl+O and Ctrl+Q are listed but map to nothing, so they return false.
		/// </summary>
		internal bool ProcessKeyDown(KeyEventArgs args)
		{
			this.m_bFirstButtonShowFocus = false;

			CalcCommandEnum cmd = CalcCommandEnum.None;
			if (args.Modifiers == Keys.None)
			{
				switch (args.KeyCode)
				{
					case Keys.Decimal: cmd = CalcCommandEnum.Point; break;
					case Keys.Delete: cmd = CalcCommandEnum.CE; break;
					case Keys.F9: cmd = CalcCommandEnum.ChangeSign; break;
					case Keys.Back: cmd = CalcCommandEnum.Backspace; break;
					case Keys.R: cmd = CalcCommandEnum.Reciprocal; break;
					case Keys.C: cmd = CalcCommandEnum.Clear; break;
					case Keys.F: cmd = CalcCommandEnum.Format; break;
				}
			}
			else if (args.Modifiers == Keys.Control)
			{
				switch (args.KeyCode)
				{
					case Keys.L: cmd = CalcCommandEnum.MC; break;
					case Keys.M: cmd = CalcCommandEnum.MS; break;
					case Keys.P: cmd = CalcCommandEnum.MPlus; break;
					case Keys.R: cmd = CalcCommandEnum.MR; break;
					case Keys.Enter: cmd = CalcCommandEnum.Equal; break;
					case Keys.N:
					case Keys.O:
					case Keys.Q:
						break;
				}
			}

			if (cmd != CalcCommandEnum.None)
			{
				this.ProcessCommand(cmd);
				this.ShowFocus(cmd);
				// For example, Keys.Decimal is followed by a '.' key press; the flag makes
				// ProcessKeyPress ignore that character, so the point is not entered twice.
				this.m_bFirstButtonShowFocus = true;
				return true;
			}
			return false;
		}

		internal void ReleaseActiveButton()
		{
			if (this.m_btnFocusShow != null)
			{
				this.m_btnFocusShow.ReleaseButton();
				this.m_btnFocusShow = null;
			}
		}

		internal bool ProcessKeyPress(char keyChar)
		{
			// Swallows exactly one character after a handled KeyDown and reports it as handled.
			if (this.m_bFirstButtonShowFocus)
			{
				this.m_bFirstButtonShowFocus = false;
				return true;
			}

			CalcCommandEnum cmd = CalcCommandEnum.None;
			switch (keyChar)
			{
				case '1': cmd = CalcCommandEnum.One; break;
				case '2': cmd = CalcCommandEnum.Two; break;
				case '3': cmd = CalcCommandEnum.Three; break;
				case '4': cmd = CalcCommandEnum.Four; break;
				case '5': cmd = CalcCommandEnum.Five; break;
				case '6': cmd = CalcCommandEnum.Six; break;
				case '7': cmd = CalcCommandEnum.Seven; break;
				case '8': cmd = CalcCommandEnum.Eight; break;
				case '9': cmd = CalcCommandEnum.Nine; break;
				case '0': cmd = CalcCommandEnum.Zero; break;
				case '*': cmd = CalcCommandEnum.Multiply; break;
				case '/': cmd = CalcCommandEnum.Divide; break;
				// '@' is the shortcut for square root.
				case '@': cmd = CalcCommandEnum.Sqrt; break;
				case '=': cmd = CalcCommandEnum.Equal; break;
				case '%': cmd = CalcCommandEnum.Percent; break;
				case '+': cmd = CalcCommandEnum.Plus; break;
				case '-': cmd = CalcCommandEnum.Minus; break;
				default:
					// The culture separator also maps to Point. In a culture whose separator is
					// ',', the '.' key therefore maps to no command.
					if (keyChar == this.m_cDot)
					{
						cmd = CalcCommandEnum.Point;
					}
					break;
			}

			if (cmd != CalcCommandEnum.None)
			{
				this.ProcessCommand(cmd);
				this.ShowFocus(cmd);
			}

			// Only Enter and Escape are reported unhandled so the host can act on them; every
			// other character, mapped or not, is reported as handled.
			return keyChar == '\r' || keyChar == '\x1b' ? false : true;
		}
		/// <summary>
		/// Restarts operand memNum at 0 with the text "0"; it runs before the first digit or point
		/// of a new number, or on CE.
		/// </summary>
		private void InitCurrentState(int memNum)
		{
			this.m_dblState[memNum] = 0;
			this.m_bStateFilled[memNum] = false;

			this.m_dblCurrentValue = 0;
			this.m_bHasDot = false;
			this.m_nNumbersAfterDot = 0;
			this.m_strCurValue = "0";
		}

		/// <summary>
		/// Full reset of both operands and the state machine. The text becomes the edit's NullText
		/// so the edit looks empty, and the memory register is left untouched.
		/// </summary>
		private void InitStates()
		{
			this.m_dblState[0] = 0;
			this.m_bStateFilled[0] = false;
			this.m_dblState[1] = 0;
			this.m_bStateFilled[1] = false;

			this.m_bHasDot = false;
			this.m_nNumbersAfterDot = 0;
			this.m_strCurValue = this.m_C1NumericEdit.EditFormat.NullText;
			this.m_CE_State = CalcState.Initial;
			this.m_dblCurrentValue = 0;
			this.m_bReset = true;
			this.m_CE_Intermidiate_Operation = CalcCommandEnum.None;
			this.m_bNeedDisplayResult = true;
		}

		// display to C1NumericEdit
		internal void ApplyStoredFormat()
		{
			// Nothing happens when no value has been entered or the stored format is empty. Only
			// the text changes; the operand value keeps its full precision.
			if (!this.m_bReset && this.m_strStoredFormat.Length > 0)
			{
				this.m_strCurValue = this.StringFormat(this.m_dblCurrentValue, this.m_strStoredFormat);
				this.DisplayResult();
			}
		}

		// display to C1NumericEdit
		private void DisplayResult()
		{
			// The memory label must be set after CE_Display; in the Error state the error string
			// replaces the "M" marker.
			this.m_C1NumericEdit.CE_Display(this.m_strCurValue);
			this.m_lblMemory.Text = this.m_bMemoryFilled? "M" : "";

			// the following lines have to be called AFTER the CE_Display() call.
			if (this.m_CE_State == CalcState.Error)
			{
				this.m_lblMemory.Text = GaldaZoStrings.strError;
				if (this.m_C1NumericEdit.ErrorInfo.BeepOnError)
				{
					// The beep is followed by a 200 ms sleep on the calling UI thread.
					Win32.MessageBeep(-1);
					Thread.Sleep(200);
				}
			}
		}

		private bool FlagSet(CalcCommandEnum val)
		{
			// True when every bit of m_Command lies inside val, so an OR of several commands tests
			// membership. For example, m_Command Plus against Plus|Minus gives (Plus & mask) ==
			// Plus, which is true. A zero m_Command passes every test.
			return (this.m_Command & val) == this.m_Command;
		}

		/// <summary>
		/// Applies the current command to operand memNum. Digit, point and backspace edit
		/// m_strCurValue, which is then parsed back; the other commands work on m_dblState
		/// directly. mustBeep marks commands that changed nothing, so the copy to the current value
		/// and the refresh are skipped.
		/// </summary>
		private void ProcessStateChanges(int memNum)
		{
			bool isNewValue = false;
			bool mustDisplayResult = false;
			String oldValue = this.m_strCurValue;
			bool mustBeep = false;
			if (this.FlagSet(CalcCommandEnum.Digit))
			{
				// A digit after a computed or recalled value, or on an empty calculator, starts a
				// new number from "0".
				if (this.m_bReset || this.m_bStateFilled[memNum])
				{
					this.m_bReset = false;
					this.InitCurrentState(memNum);
				}

				string newChar = null;
				switch (this.m_Command)
				{
					case CalcCommandEnum.Zero: newChar = "0"; break;
					case CalcCommandEnum.One: newChar = "1"; break;
					case CalcCommandEnum.Two: newChar = "2"; break;
					case CalcCommandEnum.Three: newChar = "3"; break;
					case CalcCommandEnum.Four: newChar = "4"; break;
					case CalcCommandEnum.Five: newChar = "5"; break;
					case CalcCommandEnum.Six: newChar = "6"; break;
					case CalcCommandEnum.Seven: newChar = "7"; break;
					case CalcCommandEnum.Eight: newChar = "8"; break;
					case CalcCommandEnum.Nine: newChar = "9"; break;
				}

				// The separator is written only together with the first fractional digit. Example
				// with a '.' culture: text "12", then Point, then 5 gives "12." and then "12.5",
				// with a count of 1.
				if (this.m_bHasDot)
				{
					// if no digit entered after the dot yet, append the decimal separator
					if (this.m_nNumbersAfterDot == 0)
					{
						int nDigits = this.m_strCurValue.Length;
						if (nDigits > 0 && this.m_strCurValue[nDigits - 1] != this.m_cDot)
							this.m_strCurValue += this.m_cDot;
					}
					++this.m_nNumbersAfterDot;
					this.m_strCurValue += newChar;
				}
				else if (this.m_strCurValue == "0")
				{
					// A lone "0" is replaced, so 0 followed by 7 shows "7" and never "07".
					this.m_strCurValue = newChar;
				}
				else
				{
					this.m_strCurValue += (newChar);
				}
				isNewValue = true;

			}
			else if (this.FlagSet(CalcCommandEnum.Point))
			{
				if (this.m_bReset || this.m_bStateFilled[memNum])
				{
					this.m_bReset = false;
					this.InitCurrentState(memNum);
				}

				// A second point in the same number changes nothing.
				if (!this.m_bHasDot)
				{
					this.m_bHasDot = true;
					this.m_nNumbersAfterDot = 0;
				}
				else
				{
					mustBeep = true;
				}
			}
			else if (this.FlagSet(CalcCommandEnum.ChangeSign))
			{
				// The sign flips when the operand is nonzero, or when a fraction is still being
				// typed at value zero, so that values like -0.05 can be entered. Both the stored
				// value and the text flip, by adding or removing a leading '-'.
				if (this.m_dblState[memNum] != 0 || (!this.m_bStateFilled[memNum] && this.m_bHasDot))
				{
					this.m_dblState[memNum] = -this.m_dblState[memNum];
					if (this.m_strCurValue[0] == '-')
						this.m_strCurValue = this.m_strCurValue.Substring(1);
					else
						this.m_strCurValue = "-"+(this.m_strCurValue);
				}
				else
				{
					mustBeep = true;
				}
			}
			else if (this.FlagSet(CalcCommandEnum.ChangeMemory))
			{
				// Memory commands mark the operand as filled, so the next digit starts a new
				// number.
				this.m_bStateFilled[memNum] = true;

				// MS, MC and the first M+ into an empty register take this branch. MC or a zero
				// operand empties the memory, and beeps when it is already empty. Otherwise the
				// operand is stored unless the memory already holds that same value.
				if (this.m_Command != CalcCommandEnum.MPlus ||
					(this.m_bMemoryFilled == false))
				{
					if (this.m_Command == CalcCommandEnum.MC || this.m_dblState[memNum] == 0)
					{
						if (this.m_bMemoryFilled)
						{
							this.m_bMemoryFilled = false;
							this.m_i64Memory = 0;
						}
						else
						{
							mustBeep = true;
						}
					}
					else if (!this.m_bMemoryFilled || (this.m_i64Memory != this.m_dblState[memNum]))
					{
						this.m_bMemoryFilled = true;
						this.m_i64Memory = this.m_dblState[memNum];
					}
					else
					{
						mustBeep = true;
					}
				}
				else if (this.m_Command == CalcCommandEnum.MPlus)
				{
					// M+ on a filled register adds the operand: memory 5 plus an operand of 5
					// gives 10. mustBeep skips the operand refresh, and a decimal overflow puts
					// the calculator in the Error state.
					try
					{
						this.m_i64Memory += this.m_dblState[memNum];
						mustBeep = true;
					}
					catch (Exception )
					{
						this.m_nErrorMemIndex = memNum;
						this.m_CE_State = CalcState.Error;
					}
				}
			}
			else if (this.FlagSet(CalcCommandEnum.MR))
			{
				// MR loads the register into the operand and regenerates its text; with an empty
				// register nothing changes.
				if (this.m_bMemoryFilled)
				{
					this.m_bReset = false;
					this.m_dblState[memNum] = this.m_i64Memory;
					this.m_bStateFilled[memNum] = true;
					mustDisplayResult = true;
				}
				else
				{
					mustBeep = true;
				}
			}

			else if (this.FlagSet(CalcCommandEnum.Equal | CalcCommandEnum.Percent | CalcCommandEnum.Reciprocal | CalcCommandEnum.Sqrt | CalcCommandEnum.Format))
			{
				// Unary results count as computed, so the next digit replaces them.
				this.m_bStateFilled[memNum] = true;
				switch (this.m_Command)
				{
					case CalcCommandEnum.Equal:
						mustBeep = true;
						break;
					case CalcCommandEnum.Format:
						if (this.m_strStoredFormat.Length > 0)
						{
							// The text is formatted with the stored format and parsed back, so the
							// operand takes the formatted value. For example, "F" in a culture
							// with two decimal digits turns 1.234 into "1.23" and the operand into
							// 1.23.
							this.m_strCurValue = this.StringFormat(this.m_dblState[memNum], this.m_strStoredFormat);
							isNewValue = true;
						}
						else
						{
							mustBeep = true;
						}

						break;
					case CalcCommandEnum.Sqrt:
						if (this.m_dblState[memNum] < 0)
						{
							this.m_nErrorMemIndex = memNum;
							this.m_CE_State = CalcState.Error;
						}
						else
						{
							// The square root is computed in double and converted back, so the
							// result has double precision rather than full decimal precision.
							this.m_dblState[memNum] = (decimal)Math.Sqrt((double)this.m_dblState[memNum]);
							mustDisplayResult = true;
						}

						break;
					case CalcCommandEnum.Reciprocal:
						if (this.m_dblState[memNum] == 0)
						{
							this.m_nErrorMemIndex = memNum;
							this.m_CE_State = CalcState.Error;
						}
						else
						{
							try
							{
								// Decimal division can overflow for very small operands; the catch
								// turns that overflow into the Error state.
								this.m_dblState[memNum] = (decimal) 1 / this.m_dblState[memNum];
								mustDisplayResult = true;
							}
							catch (Exception)
							{
								this.m_nErrorMemIndex = memNum;
								this.m_CE_State = CalcState.Error;
							}
						}

						break;
					case CalcCommandEnum.Percent:
						// Percent reaches this code only for operand 1, because ProcessCommand
						// turns it into CE when no operator is pending. After * or /, x% means
						// x/100: 200 * 5% makes operand 1 equal 0.05, and = gives 10. After + or
						// -, the operand becomes that percent of operand 0: 200 + 5% gives 10, and
						// = gives 210.
						if (this.m_CE_Intermidiate_Operation == CalcCommandEnum.Multiply ||
							this.m_CE_Intermidiate_Operation == CalcCommandEnum.Divide)
						{
							this.m_dblState[memNum] = this.m_dblState[memNum] / 100;
						}
						else
						{
							this.m_dblState[memNum] = this.m_dblState[0] * (this.m_dblState[1] / 100);
						}

						mustDisplayResult = true;
						break;
				}

			}
			else if (this.FlagSet(CalcCommandEnum.CE))
			{
				// CE clears only the operand being edited; the pending operator and the other
				// operand stay.
				this.InitCurrentState(memNum);
			}

			else if (this.FlagSet(CalcCommandEnum.Backspace))
			{
				// A computed value cannot be edited digit by digit, so backspace on it changes
				// nothing.
				if (this.m_bStateFilled[memNum] == true)
				{
					mustBeep = true; // it should be beep
				}
				else if (this.m_bHasDot)
				{
					// With no fractional digit typed yet, backspace only cancels the pending
					// separator. Otherwise removing the last fractional digit also removes the
					// separator: "12.5" becomes "12".
					if (this.m_nNumbersAfterDot == 0)
					{
						this.m_bHasDot = false;
						mustBeep = true;
					}
					else
					{
						--this.m_nNumbersAfterDot;
						this.m_strCurValue = this.m_strCurValue.Substring(0, this.m_strCurValue.Length - (this.m_nNumbersAfterDot == 0? 2 : 1));
						isNewValue = true;
					}
				}
				else
				{
					// In the integer part, a single digit or "-d" falls back to "0", and "0"
					// itself changes nothing. For example, "-7" becomes "0" and "123" becomes
					// "12".
					int CalcLength = this.m_strCurValue.Length;
					if ((CalcLength == 1) || ((CalcLength == 2) && (this.m_strCurValue[0] == '-')))
					{
						if (m_strCurValue == "0")
						{
							mustBeep = true;
						}
						else
						{
							this.m_strCurValue = "0";
						}
					}
					else
					{
						this.m_strCurValue = this.m_strCurValue.Substring(0, this.m_strCurValue.Length - 1);
					}

					isNewValue = true;
				}
			}
			if (!mustBeep)
			{
				if (isNewValue)
				{
					// Only text edits are parsed; on failure StrValToDouble switches to the Error
					// state and restores the previous text.
					this.m_dblState[memNum] = this.StrValToDouble(this.m_strCurValue, memNum, oldValue);
				}

				this.m_dblCurrentValue = this.m_dblState[memNum];
				// Computed values get fresh text from the display format, while typed text is kept
				// exactly as entered.
				if (mustDisplayResult)
				{
					this.ConvertCurrentToString();
				}

				this.m_bNeedDisplayResult = true;
			}
		}
		/// <summary>
		/// Records the operator and copies operand 0 into operand 1, marked filled. So "5 + =" uses
		/// 5 as the second operand and gives 10, while a digit typed after the operator replaces
		/// the copy.
		/// </summary>
		private void ProcessOperation()
		{
			if (this.FlagSet(CalcCommandEnum.Operation))
			{
				this.m_CE_Intermidiate_Operation = this.m_Command;
				this.m_dblState[1] = this.m_dblState[0];
				this.m_bStateFilled[1] = true;
			}
		}

		/// <summary>
		/// Applies the pending operator to operand 0 using operand 1 and keeps the operator, so a
		/// repeated '=' repeats the last step: 2 + 3 = gives 5, and another = gives 8. Division by
		/// zero or overflow throws, and the catch switches to the Error state for operand 0.
		/// </summary>
		private void ProcessEqual()
		{
			this.m_bStateFilled[0] = true;
			if (this.m_CE_Intermidiate_Operation != CalcCommandEnum.None)
			{
				try
				{
					switch (this.m_CE_Intermidiate_Operation)
					{
						case CalcCommandEnum.Plus:
							this.m_dblState[0] += this.m_dblState[1];
							break;
						case CalcCommandEnum.Minus:
							this.m_dblState[0] -= this.m_dblState[1];
							break;
						case CalcCommandEnum.Multiply:
							this.m_dblState[0] *= this.m_dblState[1];
							break;
						case CalcCommandEnum.Divide:
							this.m_dblState[0] /= this.m_dblState[1];
							break;
					}

					this.m_dblCurrentValue = this.m_dblState[0];
					this.ConvertCurrentToString();
				}
				catch (Exception )
				{
					this.m_nErrorMemIndex = 0;
					this.m_CE_State = CalcState.Error;
				}
				this.m_bNeedDisplayResult = true;
			}
		}

		/// <summary>
		/// Works in two phases: first the state transition for the command, then the action for the
		/// new state. The edit is refreshed at most once at the end.
		/// </summary>
		internal void ProcessCommand(CalcCommandEnum cmd)
		{
			this.m_Command = cmd;

			// Clear resets everything from any state, including Error, but keeps the memory
			// register.
			if (cmd == CalcCommandEnum.Clear)
			{
				this.m_CE_State = CalcState.Initial;
				this.InitStates();
			}
			else
			{
				switch (this.m_CE_State)
				{
					case CalcState.Initial:
						// In the Initial state, digits and point start the first operand. With the
						// memory filled, MR recalls it and MS or MC empties it. Every other
						// command, such as an operator or '=', is ignored.
						if (this.FlagSet(CalcCommandEnum.One | CalcCommandEnum.Two | CalcCommandEnum.Three | CalcCommandEnum.Four |
							CalcCommandEnum.Five | CalcCommandEnum.Six | CalcCommandEnum.Seven | CalcCommandEnum.Eight |
							CalcCommandEnum.Nine | CalcCommandEnum.Zero | CalcCommandEnum.Point))
						{
							this.m_CE_State = CalcState.FirstOperand;
						}
						else if (this.m_bMemoryFilled == true)
						{
							if (this.FlagSet(CalcCommandEnum.MR))
							{
								this.m_CE_State = CalcState.FirstOperand;
							}
							else if (this.FlagSet(CalcCommandEnum.MS | CalcCommandEnum.MC))
							{
								this.m_bMemoryFilled = false;
								this.m_i64Memory = 0;
								this.m_bNeedDisplayResult = true;
							}
						}

						break;
					case CalcState.FirstOperand:
					case CalcState.Result:
						// An operator moves to OperatorEntered and '=' repeats the last operation.
						// Other commands keep editing operand 0, with Percent turned into CE
						// because there is no base to take a percentage of.
						if (this.FlagSet(CalcCommandEnum.Operation))
						{
							this.m_CE_State = CalcState.OperatorEntered;
						}
						else if (this.FlagSet(CalcCommandEnum.Equal))
						{
							this.m_CE_State = CalcState.Result;
						}
						else 
						{
							if (this.FlagSet(CalcCommandEnum.Percent))
							{
								this.m_Command = CalcCommandEnum.CE;
							}

							this.m_CE_State = CalcState.FirstOperand;
						}

						break;
					case CalcState.OperatorEntered:
					case CalcState.ChainedOperator:
						// Another operator replaces the pending one, since ProcessOperation copies
						// operand 0 again. The memory commands listed here also stay in
						// OperatorEntered, where ProcessOperation acts only on Operation commands.
						if (this.FlagSet(CalcCommandEnum.Plus | CalcCommandEnum.Minus | CalcCommandEnum.Multiply |
							CalcCommandEnum.Divide | CalcCommandEnum.MS | CalcCommandEnum.MPlus | CalcCommandEnum.MC))
						{
							this.m_CE_State = CalcState.OperatorEntered;
						}
						else if (this.FlagSet(CalcCommandEnum.Equal))
						{
							this.m_CE_State = CalcState.Result;
						}
						else
						{
							this.m_CE_State = CalcState.SecondOperand;
						}

						break;
					case CalcState.SecondOperand:
						// An operator typed after the second operand evaluates the pending one
						// first: 2 + 3 * shows 5 and leaves * pending.
						if (this.FlagSet(CalcCommandEnum.Operation))
						{
							this.m_CE_State = CalcState.ChainedOperator;
						}
						else if (this.FlagSet(CalcCommandEnum.Equal))
						{
							this.m_CE_State = CalcState.Result;
						}
						else
						{
							this.m_CE_State = CalcState.SecondOperand;
						}

						break;
					case CalcState.Error:
						// Only CE leaves the Error state, returning to the operand that failed.
						// Clear is handled before this switch.
						if (this.FlagSet(CalcCommandEnum.CE))
						{
							if (this.m_nErrorMemIndex == 0)
							{
								this.m_CE_State = CalcState.FirstOperand;
							}
							else
							{
								this.m_CE_State = CalcState.SecondOperand;
							}
						}
						else
						{
							this.m_CE_State = CalcState.Error;
						}

						break;
				}
			}

			// The Initial and Error states perform no action here; their changes, if any, were
			// made in the transition switch above.
			switch (this.m_CE_State)
			{
				case CalcState.FirstOperand:
					ProcessStateChanges(0);
					break;
				case CalcState.OperatorEntered:
					ProcessOperation();
					break;
				case CalcState.SecondOperand:
					ProcessStateChanges(1);
					break;
				case CalcState.ChainedOperator:
					ProcessEqual();
					ProcessOperation();
					break;
				case CalcState.Result:
					ProcessEqual();
					break;
			}

			if (this.m_bNeedDisplayResult)
			{
				this.DisplayResult();
				this.m_bNeedDisplayResult = false;
			}
		}

		// context menu
		private void OnMenuItemClick(object sender, EventArgs e)
		{
			// Maps the clicked item to a write slot (M1 to M8) or a read slot (MR1 to MR8), with
			// -1 meaning none.
			int nMemWrite = -1;
			int nMemRead = -1;

			if (sender == this.m_mnuItemStaticMemoryClearAll)
			{
				// Clear All empties all eight shared slots, which affects every calculator
				// instance.
				for (int i = 0; i < 8; i++)
				{
					s_StaticStates[i] = 0;
					s_StaticFilled[i] = false;
				}
				return;
			}
			else if (sender == this.m_mnuItemStaticMemoryM1)
			{
				nMemWrite = 0;
			}
			else if (sender == this.m_mnuItemStaticMemoryM2)
			{
				nMemWrite = 1;
			}
			else if (sender == this.m_mnuItemStaticMemoryM3)
			{
				nMemWrite = 2;
			}
			else if (sender == this.m_mnuItemStaticMemoryM4)
			{
				nMemWrite = 3;
			}
			else if (sender == this.m_mnuItemStaticMemoryM5)
			{
				nMemWrite = 4;
			}
			else if (sender == this.m_mnuItemStaticMemoryM6)
			{
				nMemWrite = 5;
			}
			else if (sender == this.m_mnuItemStaticMemoryM7)
			{
				nMemWrite = 6;
			}
			else if (sender == this.m_mnuItemStaticMemoryM8)
			{
				nMemWrite = 7;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR1)
			{
				nMemRead = 0;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR2)
			{
				nMemRead = 1;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR3)
			{
				nMemRead = 2;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR4)
			{
				nMemRead = 3;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR5)
			{
				nMemRead = 4;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR6)
			{
				nMemRead = 5;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR7)
			{
				nMemRead = 6;
			}
			else if (sender == this.m_mnuItemStaticMemoryMR8)
			{
				nMemRead = 7;
			}

			if (nMemWrite != -1)
			{
				// Saving in the Initial state empties the slot. While an operand is active, the
				// current value is saved and the operand is marked filled so the next digit starts
				// a new number; the slot counts as filled only if a value was entered. After an
				// operator or in the Error state nothing is written.
				switch (m_CE_State)
				{
					case CalcState.Initial:
						s_StaticStates[nMemWrite] = 0;
						s_StaticFilled[nMemWrite] = false;
						break;
					case CalcState.FirstOperand:
					case CalcState.Result:
						m_bStateFilled[0] = true;
						s_StaticStates[nMemWrite] = m_dblCurrentValue;
						s_StaticFilled[nMemWrite] = !m_bReset;
						break;
					case CalcState.SecondOperand:
						m_bStateFilled[1] = true;
						s_StaticStates[nMemWrite] = m_dblCurrentValue;
						s_StaticFilled[nMemWrite] = !m_bReset;
						break;
					case CalcState.OperatorEntered:
					case CalcState.ChainedOperator:
					case CalcState.Error:
						break;
				}
			}
			else if (nMemRead != -1 && s_StaticFilled[nMemRead])
			{
				switch (m_CE_State)
				{
					case CalcState.Initial:
					case CalcState.FirstOperand:
					case CalcState.Result:
						m_CE_State = CalcState.FirstOperand;
						m_dblState[0] = s_StaticStates[nMemRead];
						m_bStateFilled[0] = true;
						m_dblCurrentValue = m_dblState[0];
						break;
					case CalcState.OperatorEntered:
					case CalcState.SecondOperand:
					case CalcState.ChainedOperator:
						m_CE_State = CalcState.SecondOperand;
						m_dblState[1] = s_StaticStates[nMemRead];
						m_bStateFilled[1] = true;
						m_dblCurrentValue = m_dblState[1];
						break;
					case CalcState.Error:
						return;
				}

				// The result is displayed right away, because this path does not go through
				// ProcessCommand and its m_bNeedDisplayResult check.
				m_bReset = false;
				ConvertCurrentToString();
				DisplayResult();
			}
		}

		// context menu
		private void GetModifySubMenuText(MenuItem mi, int index, string caption, string defCaption)
		{
			// The caption is a composite format that receives the 1-based slot number as argument
			// 0. Argument 1 is the stored value, or defCaption for an empty slot, and empty slots
			// are disabled so they cannot be recalled.
			if (s_StaticFilled[index])
			{
				mi.Text = string.Format(m_CultureInfo, caption, index + 1, s_StaticStates[index]);
				mi.Enabled = true;
			}
			else
			{
				mi.Text = string.Format(m_CultureInfo, caption, index + 1, defCaption);
				mi.Enabled = false;
			}
		}

		// context menu
		private void OnMenuPopup(object sender, EventArgs e)
		{
			// GetMainText
			this.m_mnuItemStaticMemory.Text = this.m_UIStrings.GetValueAt(0);
			// GetModifySubMenuText
			// get strings
			string caption = this.m_UIStrings.GetValueAt(1);
			// The texts are rebuilt from UIStrings indexes 0 to 4 on every popup, so slot values
			// saved by other instances and changed UI strings always show.
			string defCaption = this.m_UIStrings.GetValueAt(2);

			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR1, 0, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR2, 1, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR3, 2, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR4, 3, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR5, 4, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR6, 5, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR7, 6, caption, defCaption);
			this.GetModifySubMenuText(this.m_mnuItemStaticMemoryMR8, 7, caption, defCaption);

			// SetWriteText
			string InputFormatString = this.m_UIStrings.GetValueAt(3);
			this.m_mnuItemStaticMemoryM1.Text = string.Format(m_CultureInfo, InputFormatString, 1);
			this.m_mnuItemStaticMemoryM2.Text = string.Format(m_CultureInfo, InputFormatString, 2);
			this.m_mnuItemStaticMemoryM3.Text = string.Format(m_CultureInfo, InputFormatString, 3);
			this.m_mnuItemStaticMemoryM4.Text = string.Format(m_CultureInfo, InputFormatString, 4);
			this.m_mnuItemStaticMemoryM5.Text = string.Format(m_CultureInfo, InputFormatString, 5);
			this.m_mnuItemStaticMemoryM6.Text = string.Format(m_CultureInfo, InputFormatString, 6);
			this.m_mnuItemStaticMemoryM7.Text = string.Format(m_CultureInfo, InputFormatString, 7);
			this.m_mnuItemStaticMemoryM8.Text = string.Format(m_CultureInfo, InputFormatString, 8);
			// GetClearAllText
			this.m_mnuItemStaticMemoryClearAll.Text = this.m_UIStrings.GetValueAt(4);

			// Clear All is enabled only when at least one shared slot holds a value.
			bool fEnabled = false;

			for (int i = 0; i < 8; i++)
			{
				fEnabled |= s_StaticFilled[i];
			}

			this.m_mnuItemStaticMemoryClearAll.Enabled = fEnabled;
		}

		// convert value to string with format
		private String StringFormat(decimal value, String format)
		{
			string str = "";
			// The value is converted to the edit's DataType before formatting, so integer types
			// format without a fraction. Convert rounds to the nearest even integer and throws on
			// out-of-range values. For example, Int32 with 2.5 gives 2, which "F" prints as "2.00"
			// in a two-digit culture. Types not listed give "".
			System.Type type  = m_C1NumericEdit.DataType;
			if (type.Equals(typeof(decimal)))
			{
				str = value.ToString(format, this.m_CultureInfo);
			}
			else if (type.Equals(typeof(double)))
			{
				str = Convert.ToDouble(value).ToString(format, this.m_CultureInfo);
			}
			else if (type.Equals(typeof(Int16)))
			{
				str = Convert.ToInt16(value).ToString(format, this.m_CultureInfo);
			}
			else if (type.Equals(typeof(Int32)))
			{
				str = Convert.ToInt32(value).ToString(format, this.m_CultureInfo);
			}
			else if (type.Equals(typeof(Int64)))
			{
				str = Convert.ToInt64(value).ToString(format, this.m_CultureInfo);
			}
			else if (type.Equals(typeof(Single)))
			{
				str = Convert.ToSingle(value).ToString(format, this.m_CultureInfo);
			}
			else if (type.Equals(typeof(byte)))
			{
				str = Convert.ToByte(value).ToString(format, this.m_CultureInfo);
			}

			return str;
		}

		// convert the string to decimal.  on failure switch to the error state and restore the old string
		private decimal StrValToDouble(String strValue, int nMem, String oldValue)
		{
			decimal result = 0;
			string newStrValue = strValue;

			// remove percent symbol for a positive number of "x%"
			newStrValue = newStrValue.Replace(this.m_CultureInfo.NumberFormat.PercentSymbol, "");
			// Parsing falls back from decimal to double, then long, then hex. A double outside the
			// decimal range throws on the cast and moves on to the next try. If every parse fails,
			// the operand index is recorded, the state becomes Error, the old text returns, and 0
			// is returned.
			try
			{
				result = decimal.Parse(newStrValue, NumberStyles.Any, this.m_CultureInfo);
			}
			catch (Exception)
			{
				try
				{
					result = (decimal)double.Parse(newStrValue, NumberStyles.Any, this.m_CultureInfo);
				}
				catch (Exception)
				{
					try
					{
						result = (decimal) long.Parse(newStrValue, NumberStyles.Any, this.m_CultureInfo);
					}
					catch (Exception)
					{
						try
						{
							result = (decimal) long.Parse(newStrValue, NumberStyles.AllowHexSpecifier, this.m_CultureInfo);
						}
						catch (Exception)
						{
							m_nErrorMemIndex = nMem;
							m_CE_State = CalcState.Error;
							m_strCurValue = oldValue;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// This and the members that follow only forward to the base control; their attributes hide
		/// them from the designer, the property grid and code completion.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new ImeMode ImeMode
		{
			get { return base.ImeMode; }
			set { base.ImeMode = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override AnchorStyles Anchor
		{
			get { return base.Anchor; }
			set { base.Anchor = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point Location
		{
			get { return base.Location; }
			set { base.Location = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new ControlBindingsCollection DataBindings
		{
			get { return base.DataBindings; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Control.ControlCollection Controls
		{
			get { return base.Controls; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		/// <summary>
		/// The events that follow likewise forward to the base events and are hidden from the
		/// property grid and code completion.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler BindingContextChanged
		{
			add { base.BindingContextChanged += value; }
			remove { base.BindingContextChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler CausesValidationChanged
		{
			add { base.CausesValidationChanged += value; }
			remove { base.CausesValidationChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler DockChanged
		{
			add { base.DockChanged += value; }
			remove { base.DockChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event DragEventHandler DragDrop
		{
			add { base.DragDrop += value; }
			remove { base.DragDrop -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{
			add { base.DragEnter += value; }
			remove { base.DragEnter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler DragLeave
		{
			add { base.DragLeave += value; }
			remove { base.DragLeave -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event DragEventHandler DragOver
		{
			add { base.DragOver += value; }
			remove { base.DragOver -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler EnabledChanged
		{
			add { base.EnabledChanged += value; }
			remove { base.EnabledChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler Enter
		{
			add { base.Enter += value; }
			remove { base.Enter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler Leave
		{
			add { base.Leave += value; }
			remove { base.Leave -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event GiveFeedbackEventHandler GiveFeedback
		{
			add { base.GiveFeedback += value; }
			remove { base.GiveFeedback -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			add { base.ImeModeChanged += value; }
			remove { base.ImeModeChanged -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyDown
		{
			add { base.KeyDown += value; }
			remove { base.KeyDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event KeyEventHandler KeyUp
		{
			add { base.KeyUp += value; }
			remove { base.KeyUp -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyPressEventHandler KeyPress
		{
			add { base.KeyPress += value; }
			remove { base.KeyPress -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event QueryContinueDragEventHandler QueryContinueDrag
		{
			add { base.QueryContinueDrag += value; }
			remove { base.QueryContinueDrag -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler TabIndexChanged
		{
			add { base.TabIndexChanged += value; }
			remove { base.TabIndexChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler TabStopChanged
		{
			add { base.TabStopChanged += value; }
			remove { base.TabStopChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler TextChanged
		{
			add { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event CancelEventHandler Validating
		{
			add { base.Validating += value; }
			remove { base.Validating -= value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Validated
		{
			add { base.Validated += value; }
			remove { base.Validated -= value; }
		}
	}
}
