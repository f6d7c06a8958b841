/*
 * Two input controls for a chart designer: a text box that lets through only digits and number
 * signs and never stays empty, and a button that opens a font dialog and shows the chosen font's
 * name and size as its caption.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


internal class NumericTextBox : TextBox
{

	string percentChars = "e+-.01234567890"; 


	public NumericTextBox()
	{
		this.Text = "0";
		this.TextAlign = HorizontalAlignment.Right;
	}

	protected override void OnTextChanged(EventArgs e)
	{
		if (this.Text.Length == 0)
			this.Text = "0";

		base.OnTextChanged (e);
	}
	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		// Characters with code 32 or below (space, backspace and other control keys) always pass;
		// any other character must appear in percentChars.
		if ( e.KeyChar > 32 && percentChars.IndexOf(e.KeyChar) < 0 ) 
		{
			e.Handled = true;
			return;
		}
		base.OnKeyPress (e);
	}

}



internal class FontPickerButton : Button
{

	Font alertFont;

	public Font SelectedFont
	{
		get
		{
			return alertFont;
		}
		set
		{
			alertFont = value;
			if ( alertFont != null )
			{
				this.Text = string.Format("{0}\n{1}pt", 
					alertFont.Name,
					alertFont.SizeInPoints);
				this.Font = new Font(
					alertFont.FontFamily, 
					this.Font.Size, 
					alertFont.Style, 
					this.Font.Unit);
			}
		}
	}


	public FontPickerButton()
	{

	}

	protected override void OnClick(EventArgs e)
	{
		System.Windows.Forms.FontDialog dlg = new System.Windows.Forms.FontDialog();
		dlg.Font = alertFont;
		// A cancelled dialog returns before base.OnClick, so Click handlers run only after a font
		// was picked.
		if ( dlg.ShowDialog() != DialogResult.OK )
			return;
		this.SelectedFont = dlg.Font;
		base.OnClick (e);
	}
}
