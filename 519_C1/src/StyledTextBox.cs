using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.FenleVel;

/// <summary>
/// Styled text box that repaints on focus and hover changes.
/// </summary>
[ToolboxItem(false)]
internal class StyledTextBox : PreviewTextBox
{

	public StyledTextBox()
		: base()
	{
	}

	protected override void OnEnter(EventArgs e)
	{
		// Invalidate(true) repaints child controls too, so the focus and hover look updates
		// everywhere.
		Invalidate(true);

		base.OnEnter(e);
	}

	protected override void OnLeave(EventArgs e)
	{
		Invalidate(true);

		base.OnLeave(e);
	}

	protected override void OnMouseEnter(EventArgs e)
	{
		Invalidate(true);

		base.OnMouseEnter(e);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		Invalidate(true);

		base.OnMouseLeave(e);
	}

	/// <summary>
	/// Get "preferred" size of control.
	/// </summary>
	public static Size MeasureEditText(string text, Font font, bool border)
	{
		Size preferredSize = new Size();

		using (System.Windows.Forms.TextBox realControl = new System.Windows.Forms.TextBox())
		{
			realControl.Font = font;
			realControl.Text = text;
			if (border)
				realControl.BorderStyle = BorderStyle.Fixed3D;
			else
				realControl.BorderStyle = BorderStyle.None;

			// The size comes from a real TextBox with the same font, text and border style.
			preferredSize = realControl.PreferredSize;

			// set default width if text is empty:
			if (text == null || text.Length <= 0)
			{
				// Empty text still gets a 24 pixel width so the field stays clickable.
				preferredSize.Width = 24;
			}
			
			return preferredSize;
		}
	}
}
