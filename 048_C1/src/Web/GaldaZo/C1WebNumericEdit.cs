// Written from their callers: no part holds the numeric editors. ResourcesWorker names the numeric editor (and,
// through "is", its kinds) with the masked edit's scripts and its own; the toolbox markup in Constants names the
// numeric, percent and currency editors' tags, C1NumericControlType their kinds. The posted text is read and written
// back by C1NumericToStringFormat in the editor's culture.
using System;
using System.ComponentModel;
using System.Web.UI;
using C1.Web.GaldaZo.Common;

namespace C1.Web.GaldaZo
{
	/// <summary>
	/// A web text box that takes a number.
	/// </summary>
	[ToolboxData(Constants.C1WebNumericEditToolboxData)]
	[Designer(typeof(C1.Web.GaldaZo.Design.C1WebInputDesigner))]
	public class C1WebNumericEdit : C1WebMaskEdit
	{
		internal readonly C1NumericControlType NumericType;

		public C1WebNumericEdit() : this(C1NumericControlType.Numeric)
		{
		}

		internal C1WebNumericEdit(C1NumericControlType numericType)
		{
			NumericType = numericType;
		}

		/// <summary>
		/// The number.
		/// </summary>
		[Category("Behavior"), DefaultValue(0d)]
		public double Value
		{
			get { object o = ViewState["Value"]; return o == null ? 0d : (double)o; }
			set
			{
				ViewState["Value"] = value;
				base.Text = C1NumericToStringFormat.formatValue(value, Culture, NumericType, DecimalPlaces, ShowThousandsSeparator);
			}
		}

		/// <summary>
		/// The digits written after the decimal separator.
		/// </summary>
		[Category("Behavior"), DefaultValue(2)]
		public int DecimalPlaces
		{
			get { object o = ViewState["DecimalPlaces"]; return o == null ? 2 : (int)o; }
			set { ViewState["DecimalPlaces"] = value; }
		}

		/// <summary>
		/// Whether the digits are grouped by the culture's group separator.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool ShowThousandsSeparator
		{
			get { object o = ViewState["ShowThousandsSeparator"]; return o == null || (bool)o; }
			set { ViewState["ShowThousandsSeparator"] = value; }
		}

		/// <summary>
		/// The smallest number taken.
		/// </summary>
		[Category("Behavior")]
		public double MinValue
		{
			get { object o = ViewState["MinValue"]; return o == null ? double.MinValue : (double)o; }
			set { ViewState["MinValue"] = value; }
		}

		/// <summary>
		/// The greatest number taken.
		/// </summary>
		[Category("Behavior")]
		public double MaxValue
		{
			get { object o = ViewState["MaxValue"]; return o == null ? double.MaxValue : (double)o; }
			set { ViewState["MaxValue"] = value; }
		}

		/// <summary>
		/// Reads the posted text as a number of the culture and of the editor's kind: one that is no number or
		/// stands outside MinValue..MaxValue is refused; one that is taken is written back in the editor's format.
		/// </summary>
		protected override bool ParseText(string postedText, out string text)
		{
			double value = C1NumericToStringFormat.deFormatValue(postedText, Culture, NumericType, DecimalPlaces);
			if (double.IsNaN(value) || value < MinValue || value > MaxValue)
			{
				text = postedText;
				return false;
			}
			value = Math.Round(value, DecimalPlaces);
			ViewState["Value"] = value;
			text = C1NumericToStringFormat.formatValue(value, Culture, NumericType, DecimalPlaces, ShowThousandsSeparator);
			return true;
		}

		protected override string GetDisplayText()
		{
			return Text;
		}
	}

	/// <summary>
	/// A web text box that takes a percentage.
	/// </summary>
	[ToolboxData(Constants.C1WebPercentEditToolboxData)]
	public class C1WebPercentEdit : C1WebNumericEdit
	{
		public C1WebPercentEdit() : base(C1NumericControlType.Percent)
		{
		}
	}

	/// <summary>
	/// A web text box that takes an amount of money.
	/// </summary>
	[ToolboxData(Constants.C1WebCurrencyEditToolboxData)]
	public class C1WebCurrencyEdit : C1WebNumericEdit
	{
		public C1WebCurrencyEdit() : base(C1NumericControlType.Currency)
		{
		}
	}
}
