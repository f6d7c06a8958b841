/*
 * Edits one page margin, selected by ErrFlag: 4 top, 8 bottom, 16 left, 32 right. InitValue shows
 * the current margin in inches in a numeric text box; each user edit then runs CheckValue, which
 * validates the text and writes the converted value back into the page settings only when it is
 * valid.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexViewer
{
	internal class SpacingSetting : BaseSetting
	{
		internal SpacingSetting(C1.Xaml.FlexViewer.Views.PageSettingView psv, Int32 errFlag, string prompt)
			: base(psv, errFlag, prompt)
		{
		}

		/// <summary>
		/// 实例化此设定对应的输入元素
		/// </summary>
		/// <returns>输入元素</returns>
		protected override Windows.UI.Xaml.Controls.Control CreateInputElement()
		{
			TextBox tb = new TextBox();

      // The number input scope requests a numeric on-screen keyboard.
      tb.InputScope = new Windows.UI.Xaml.Input.InputScope
      {
        Names =
        { 
          new Windows.UI.Xaml.Input.InputScopeName
          {
            NameValue = Windows.UI.Xaml.Input.InputScopeNameValue.Number
          }
        }
      };

      tb.TextChanged += (sender, e) =>
			{
				// Initializing is set while InitValue assigns Text, so that programmatic change is
				// neither validated nor written back.
				if (this.Initializing == false)
				{
					this.CheckValue();
				}
			};
			
			return tb;
		}

		/// <summary>
		/// 初始化输入表单元素的值
		/// </summary>
		internal override void InitValue(PageSettings ps)
		{
			double num = 0;

			// Any other flag leaves num at 0.
			switch (this.ErrFlag)
			{
				case 4:
					num = ps.TopMargin;
					break;
				case 8:
					num = ps.BottomMargin;
					break;
				case 16:
					num = ps.LeftMargin;
					break;
				case 32:
					num = ps.RightMargin;
					break;
			}
			this.Initializing = true;
			(this.InputElement as TextBox).Text = PageSettings.ToInch(num).ToString("0.0###");
			this.Initializing = false;
			this.ClearError();
		}

		/// <summary>
		/// 是否出错，并设置错误属性
		/// </summary>
		/// <returns>值有效返回true，值无效返回false</returns>
		protected override bool CheckValue()
		{
			double num;
			
			string strValue = (this.InputElement as TextBox).Text;
			// Empty text and unparsable text get separate messages, the latter quoting the text.
			if (strValue.Length == 0 || double.TryParse(strValue, out num) == false)
			{
				if (strValue.Length == 0)
				{
					this.SetError(Resources.C1_UWP_FlexViewer.EmptyNotValid);
				}
				else
				{
					this.SetError(String.Format(Resources.C1_UWP_FlexViewer.ErrorParsingNumeric, strValue));
				}
				return false;
			}
			// Valid range is 0 to 15 inches inclusive, checked before converting out of inches.
			if (num < 0 || num > 15)
			{
				this.SetError(Resources.C1_UWP_FlexViewer.ErrorSpacing);
				return false;
			}
			num = PageSettings.FromInch(num);

			PageSettings ps = this.PageSettings;
			// Only the margin matching the flag is changed; invalid input returns earlier and
			// leaves the settings untouched.
			switch (this.ErrFlag)
			{
				case 4:
					ps.TopMargin = num;
					break;
				case 8:
					ps.BottomMargin = num;
					break;
				case 16:
					ps.LeftMargin = num;
					break;
				case 32:
					ps.RightMargin = num;
					break;
			}
			this.ClearError();

			return true;
		}
	}
}
