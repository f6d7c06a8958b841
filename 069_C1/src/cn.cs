/*
 * Supplies flat buttons for a designer. The base button paints a combo-style drop-down arrow at
 * its right edge. The compass button shows its current position in its text and, when clicked,
 * hands its compass value and direction flag to an editor form, then reads the chosen compass
 * back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.DorviRo;

#region class ComboStyleButton : Button
/// <summary>
/// Flat button that paints a combo box drop-down arrow.
/// </summary>
internal class ComboStyleButton : Button
{
	protected bool isDroppedDown;

	public bool IsDroppedDown
	{
		get
		{
			return isDroppedDown;
		}
	}

	public ComboStyleButton()
	{
		FlatStyle = FlatStyle.Flat;
	}

	protected override void OnPaint (PaintEventArgs e)
	{
		base.OnPaint (e);
		Rectangle r;
		// The arrow box is 15 pixels wide, starts 17 pixels from the right edge and is inset by 2
		// pixels at the top and bottom.
		r = new Rectangle(ClientRectangle.Right-17,ClientRectangle.Top+2,15,ClientRectangle.Height-4);
		ControlPaint.DrawComboButton (e.Graphics, r, ButtonState.Flat);
	}
}
#endregion class ComboStyleButton : Button

#region class CompassSelectorButton : ComboStyleButton

// -----------------------
//
// Compass
//
// -----------------------

internal class CompassSelectorButton : ComboStyleButton
{
	private bool m_bOneDirection;
	private CompassEnum m_compass = CompassEnum.East;

	public bool IsOneDirection
	{
		set
		{
			m_bOneDirection = value;
		}
	}

	public CompassEnum Compass
	{
		get
		{
			return m_compass;
		}
		set
		{
			m_compass = value;
			// The label is rebuilt on every set, so the displayed text always follows the current
			// value.
			Text = C1.Util.Localization.LocalizationManager.GetString("Position: ") + m_compass.ToString();
			Invalidate();
		}
	}

	protected override void OnClick(EventArgs e)
	{
		C1.Win.DorviRo.Designer.CompassEditorForm dlChart = new C1.Win.DorviRo.Designer.CompassEditorForm(this);

		dlChart.Compass = Compass;
		dlChart.IsOneDirection = m_bOneDirection;
		// The result is read back from the form after this call and assigned through the Compass
		// setter, which refreshes the label.
		dlChart.b();
		Compass = dlChart.Compass;

		base.OnClick(e);
	}
}
#endregion class CompassSelectorButton : ComboStyleButton
