// The members C1NumericEdit and its drop-down form (DropDownCalculator, 383_C1WinGaldaZo) call on the
// calculator and that this copy of the class names otherwise or lacks, written from those callers: the
// constructor (the user-interface strings of the memory menu, the buttons), Initialize (AttachEdit), the key
// handlers, the current value, and the visual style and theme the editor passes on.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	public partial class NumericEditCalculator
	{
		internal const string DefaultRootPath = "GaldaZo\\C1NumericEdit\\Calculator\\";
		private VisualStyle _visualStyle = VisualStyle.Custom;

		public NumericEditCalculator()
		{
			m_UIStrings = new UIStrings();
			for (int i = 0; i < GaldaZoStrings.CalculatorUIStrings.Length / 2; i++)
				m_UIStrings.AddInOrder(GaldaZoStrings.CalculatorUIStrings[i, 0], GaldaZoStrings.CalculatorUIStrings[i, 1], GaldaZoStrings.strUIStringDescription);
			InitializeComponent();
		}

		/// <summary>Creates the calculator's window and buttons, so that its size is known before it is shown.</summary>
		internal void PostInitialize()
		{
			if (!IsHandleCreated)
				CreateControl();
		}

		/// <summary>Takes the culture, the formats and the value of the editor the calculator drops down from.</summary>
		internal void Initialize(C1NumericEdit edit)
		{
			AttachEdit(edit);
		}

		internal bool CalcKeyDown(KeyEventArgs e)
		{
			return ProcessKeyDown(e);
		}

		internal bool CalcKeyPress(char keyChar)
		{
			return ProcessKeyPress(keyChar);
		}

		internal void CalcKeyUp()
		{
			ReleaseActiveButton();
		}

		/// <summary>Whether no value has been entered.</summary>
		internal bool ValueIsNull
		{
			get { return IsValueEmpty; }
		}

		/// <summary>The value shown.</summary>
		internal decimal CurValue
		{
			get { return CurrentValue; }
		}

		/// <summary>The visual style of the editor the calculator belongs to.</summary>
		internal VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set { _visualStyle = value; }
		}

		/// <summary>Takes the editor's visual style and the colours the theme gives the calculator.</summary>
		internal void ThemeChanged(object theme, VisualStyle visualStyle)
		{
			_visualStyle = visualStyle;
			if (theme == null)
			{
				ResetBackColor();
				ResetForeColor();
				return;
			}
			C1ThemeProxy proxy = new C1ThemeProxy(theme);
			BackColor = proxy.GetColor(DefaultRootPath + "BackColor", BackColor);
			ForeColor = proxy.GetColor(DefaultRootPath + "ForeColor", ForeColor);
		}
	}
}
