/*
 * A number-only text box on the page settings flyout edits the column count. Each edit is checked,
 * and only a valid count is written to the page settings.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.SsrsViewer
{
	internal class ColumnsSetting : BaseSetting
	{
		internal ColumnsSetting(PageSettingsFlyout flyout, int errFlag, string prompt)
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
			// The Initializing check skips validation while InitValue sets the text itself, so
			// loading a value never writes back or shows an error.
			tb.TextChanged += delegate (object sender, TextChangedEventArgs e)
			{
				if (!Initializing)
					CheckValue();
			};
			return tb;
		}

		internal override void InitValue(PageSettings ps)
		{
			Initializing = true;
			((TextBox)InputElement).Text = ps.Columns.ToString();
			Initializing = false;
			// Clears any error left from an earlier edit once the stored value is shown.
			ClearError();
		}

		protected override bool CheckValue()
		{
			int t;
			string s = ((TextBox)InputElement).Text;
			// int.TryParse uses the current culture, and text outside the int range fails here.
			if (s.Length == 0 || !int.TryParse(s, out t))
			{
				if (s.Length == 0)
					SetError(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.EmptyNotValid);
				else
					SetError(string.Format(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorParsingInt, s));
				return false;
			}
			// Only 1 to 5 columns are accepted. For example, "6" shows the column-count error and
			// leaves PageSettings.Columns unchanged.
			if (t < 1 || t > 5)
			{
				SetError(Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ErrorColumnCount);
				return false;
			}

			PageSettings.Columns = t;

			this.ClearError();
			return true;
		}
	}
}
