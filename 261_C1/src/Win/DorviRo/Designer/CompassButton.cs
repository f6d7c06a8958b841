/*
 * Holds a compass position and shows it in the button caption. On click it opens a
 * CompassEditorForm seeded with the current position and the one-direction flag, then keeps
 * whatever position the form ends with.
 */
using System;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Button that shows the current compass position and opens the compass editor.
	/// </summary>
	internal class CompassButton : PaintedButton
	{
		CompassEnum _compass = CompassEnum.East;

		private bool _isOneDirection = false;

		#region public methods.
		public CompassEnum GetPosition()
		{
			return _compass;
		}

		public void SetPosition(CompassEnum value)
		{
			_compass = value; this.Text = LocalizationStrings.GetString("Position: ") + _compass.ToString(); Invalidate();
		}

		public void SetIsOneDirection(bool value)
		{
			_isOneDirection = value;
		}
		#endregion

		#region private methods.
		protected override void OnClick(EventArgs e)
		{
			CompassEditorForm compassEditorForm = new CompassEditorForm(this);
			compassEditorForm.Compass = GetPosition();
			compassEditorForm.IsOneDirection = _isOneDirection;
			compassEditorForm.ShowEditor();
			// The form's Compass is read back even when the form closes without a button press, so
			// the old position is kept in that case.
			SetPosition(compassEditorForm.Compass);
			base.OnClick( e );
		}
		#endregion

		public CompassButton()
		{
		}
	}
}
