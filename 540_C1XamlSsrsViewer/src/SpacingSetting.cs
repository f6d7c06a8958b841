/*
 * One number-only text box edits a single margin or the column spacing, chosen by ErrFlag. The
 * value is shown and typed in inches and stored after PageSettings.FromInch converts it. InitValue
 * fills the box under Initializing so the TextChanged handler skips validation. CheckValue accepts
 * 0 to 15 inches and writes back to the field that the same flag selects.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.SsrsViewer
{
	internal class SpacingSetting : BaseSetting
	{
		internal SpacingSetting(PageSettingsFlyout flyout, int errFlag, string prompt)
			: base(flyout, errFlag, prompt)
		{
		}

		protected override Windows.UI.Xaml.Controls.Control CreateInputElement()
		{
			TextBox tb = new TextBox();
			InputScope scope = new InputScope();
			InputScopeName name = new InputScopeName();
			name.NameValue = InputScopeNameValue.Number;
			scope.Names.Add(name);
			tb.InputScope = scope;
			tb.TextChanged += delegate (object sender, TextChangedEventArgs e)
			{
				if (!Initializing)
					CheckValue();
			};
			return tb;
		}

		internal override void InitValue(PageSettings ps)
		{
			double d = 0.0;
			// Each flag maps to one field. Any other flag leaves d at 0.
			switch (ErrFlag)
			{
				case 4:
					d = ps.TopMargin;
					break;
				case 8:
					d = ps.BottomMargin;
					break;
				case 16:
					d = ps.LeftMargin;
					break;
				case 32:
					d = ps.RightMargin;
					break;
				case 64:
					d = ps.ColumnSpacing;
					break;
			}

			Initializing = true;
			((TextBox)InputElement).Text = PageSettings.ToInch(d).ToString("0.0###");
			Initializing = false;
			ClearError();
		}

		protected override bool CheckValue()
		{
			double d;
			string s = ((TextBox)InputElement).Text;
			// double.TryParse reads the text in the current culture.
			if (s.Length == 0 || !double.TryParse(s, out d))
			{
				if (s.Length == 0)
					SetError(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid);
				else
					SetError(string.Format(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingNumeric, s));
				return false;
			}
			// The range is checked in inches before conversion, so 15.5 is rejected and nothing is
			// stored.
			if (d < 0 || d > 15)
			{
				SetError(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorSpacing);
				return false;
			}

			// Converts back from inches so the stored value uses the same unit that InitValue
			// read.
			d = PageSettings.FromInch(d);
			PageSettings ps = PageSettings;
			switch (ErrFlag)
			{
				case 4:
					ps.TopMargin = d;
					break;
				case 8:
					ps.BottomMargin = d;
					break;
				case 16:
					ps.LeftMargin = d;
					break;
				case 32:
					ps.RightMargin = d;
					break;
				case 64:
					ps.ColumnSpacing = d;
					break;
			}

			this.ClearError();
			return true;
		}
	}
}
